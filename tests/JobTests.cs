/*
 * Drives the example's scene one job at a time: menu language and prefs, quitting, kicks and
 * scoring, game over with the new best saved and posted, name entry, ranking lists and scrolling,
 * a failed server, options, tutorial, practice, moves menu, reset, animation events, effects,
 * anti-aliasing and ads. Each test gets a fresh engine and an empty score list from the GameTest
 * constructor, loads through Start, then acts with taps, keys, drags and waits. It checks the text
 * dump from Screen, fields read by reflection, PlayerPrefs and the scores the local RankingServer
 * received.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using UnityEngine;
using Xunit;

// One test a job of DESIGN.md, through the example's scene.
public class JobTests : GameTest
{
	// Plays a game of an opening kick and one knee hit, and lets the ball land.
	void PlayToGameOver()
	{
		Host.Tap("btPlay");
		Host.Wait(0.2f);
		Host.Tap(200, 240);
		// The same tap sequence in Play_TapsKickAndScoreWithPopup ends with correctHit hitKneeR
		// and a score of at least 2; the five-second wait then lets the ball land so the game is
		// over.
		TapWhenFalling(0.75f);
		Host.Wait(5);
	}

	/// <summary>
	/// GameTest.Get finds the field by name whether public or not, so renaming currentPoints breaks
	/// every test that reads the score.
	/// </summary>
	int Score => Get<int>(ts, "currentPoints");

	[Theory]
	[InlineData("en-US", "menuENG")]
	[InlineData("pt-BR", "menuBR")]
	public void Start_MenuInSystemLanguage_PrefsRead_DemoKicks(string culture, string menu)
	{
		// Set after the GameTest constructor chose the invariant culture, and before Start:
		// Application.systemLanguage gives Portuguese only for the two-letter name pt, so pt-BR
		// expects menuBR and en-US expects menuENG.
		CultureInfo.CurrentUICulture = new CultureInfo(culture);
		// Written before Start so the scene reads useShadow 1 at load and the Player/Shadow node
		// is shown.
		PlayerPrefs.SetInt("useShadow", 1);
		Start("Ana", 7);
		Assert.Contains("Game/menuScreen/content [" + menu + "]", Screen);
		Assert.Contains("Game/Player/Shadow", Screen);
		Assert.Equal(("Ana", 7), (ts.userName, ts.bestScore));
		float top = 0;
		// The iterator runs Engine.Frame after each sample, so the first height is read before any
		// frame; 180 frames of the menu demo must lift the ball above 1.
		for (int i = 0; i < 180; i++, Engine.Frame())
			top = Math.Max(top, ball.position.y);
		Assert.True(top > 1, "the demo kicks the ball up");
	}

	[Theory]
	[InlineData("btExit")]
	[InlineData("Escape")]
	public void Menu_ExitAndEscapeQuit(string how)
	{
		Start();
		// Escape goes through Host.Key, the button through Host.Tap; either one must set
		// Engine.quit.
		if (how == "Escape") Host.Key(how);
		else Host.Tap(how);
		Assert.True(Engine.quit);
	}

	[Fact]
	public void Play_TapsKickAndScoreWithPopup()
	{
		Start();
		Host.Tap("btPlay");
		Host.Wait(0.2f);
		Host.Tap(200, 240);
		// The opening kick alone already shows the +1 popup.
		Assert.Contains("Game/scoreTxt/_ScoreValue \"+1\"", Screen);
		TapWhenFalling(0.75f);
		Host.Wait(0.1f);
		Assert.Equal("hitKneeR", Get<string>(ts, "correctHit"));
		Assert.True(Score >= 2);
		// The score text only shows the final count after this extra 0.6 seconds.
		Host.Wait(0.6f);
		Assert.Contains("Game/scoreTxt \"" + Score + "\"", Screen);
		Assert.True(ts.bonusBar.renderer.material.mainTextureOffset.y > 0);
	}

	[Fact]
	public void GameOver_FinalScreenGreyNewBestSavedAndSent()
	{
		// A best of 1 is below the at least 2 points this play scores, so the game ends with a new
		// best that is saved and sent under this device's id.
		Start("Ana", 1);
		PlayToGameOver();
		string screen = Screen;
		Assert.Contains("Game/finalScreen [finalENG]", screen);
		Assert.Contains("Game/finalScreen/_ScoreTxt \"" + Score + "\"", screen);
		Assert.Contains("Game/finalScreen/bestScore \"BEST SCORE:" + Score + "\"", screen);
		Assert.True(ts.grayFx.enabled);
		Assert.Equal(Score, PlayerPrefs.GetInt("myBestScore"));
		Assert.Contains(server.scores, s => s.name == "Ana" && s.points == Score && s.phoneId == SystemInfo.deviceUniqueIdentifier);
	}

	[Fact]
	public void NameScreen_ConfirmSavesDeviceNameBestAndSends()
	{
		// An empty name with best 1 makes Start write the prefs, and the game ends on the name
		// screen; nothing is saved or sent until btConfirm, which takes the device name.
		Start("", 1);
		PlayToGameOver();
		Assert.Contains("Game/nameScreen", Screen);
		Assert.Equal(1, PlayerPrefs.GetInt("myBestScore"));
		Assert.Empty(server.scores);
		Host.Tap("btConfirm");
		Host.Wait(0.1f);
		Assert.DoesNotContain("Game/nameScreen", Screen);
		Assert.Equal((SystemInfo.deviceName, Score), (PlayerPrefs.GetString("userName"), PlayerPrefs.GetInt("myBestScore")));
		Assert.Contains(server.scores, s => s.name == SystemInfo.deviceName && s.points == Score);
	}

	[Theory]
	[InlineData("btPlayAgain", "Game/scoreTxt")]
	[InlineData("btMenu", "Game/menuScreen/content")]
	[InlineData("Escape", "Game/menuScreen/content")]
	public void AfterGameOver_PlayAgainOrBackToMenu(string how, string shown)
	{
		// A best of 50 is above what one knee hit scores, so the final screen keeps 50 and no
		// score reaches the server.
		Start("Ana", 50);
		PlayToGameOver();
		Assert.Contains("bestScore \"BEST SCORE:50\"", Screen);
		Assert.Empty(server.scores);
		if (how == "Escape") Host.Key(how);
		else Host.Tap(how);
		Assert.Contains(shown, Screen);
		Assert.DoesNotContain("Game/finalScreen", Screen);
	}

	/// <summary>
	/// Texts of the rows under RankingList/list/column in child order; rows past the last entry
	/// have empty text, which the "" entries in the assertions check.
	/// </summary>
	static List<string> Column(TouchScript ts, string list, string column)
	{
		Transform t = ts.ranking.transform.Find("RankingList").Find(list).Find(column);
		return Enumerable.Range(0, t.childCount).Select(i => t.GetChild(i).GetComponent<TextMesh>().text).ToList();
	}

	[Fact]
	public void Ranking_ListsThreePeriodsMarksThisDeviceSlidesAndReturns()
	{
		string me = SystemInfo.deviceUniqueIdentifier;
		// Ten days old: it is outside the week list but inside the month and all-time lists, hence
		// ("", "Old", "Old") below.
		server.scores.Add(new RankingServer.Score("Old", 90, "other", DateTime.UtcNow.AddDays(-10)));
		Start("Ana", 30);
		Host.Tap("btRanking");
		Assert.DoesNotContain("Game/", Screen);
		// Right after the tap the list sits at x 100; within 0.1 seconds it has slid to 0.
		Assert.Equal(100, ts.rankScr.transform.localPosition.x);
		Host.Wait(0.1f);
		Assert.Equal(0, ts.rankScr.transform.localPosition.x);
		Assert.Equal(("", "Old", "Old"), (Column(ts, "Week", "Names")[0], Column(ts, "Month", "Names")[0], Column(ts, "AllTime", "Names")[0]));

		server.scores.Add(new RankingServer.Score("Bob", 40, "other", DateTime.UtcNow));
		server.scores.Add(new RankingServer.Score("Ana", 30, me, DateTime.UtcNow));
		// The T key fetches the lists again, now with Bob and Ana added after the first load.
		Host.Key("t");
		Host.Wait(0.1f);
		// All time sorts by points: 90, 40, 30, with an empty fourth row.
		Assert.Equal(new[] { "Old", "Bob", "Ana", "" }, Column(ts, "AllTime", "Names").Take(4));
		Assert.Equal(new[] { "90", "40", "30", "" }, Column(ts, "AllTime", "Scores").Take(4));
		Assert.Equal(new[] { "1", "2", "3" }, Column(ts, "Month", "Numbers").Take(3));
		Assert.Equal(new[] { "Bob", "Ana", "" }, Column(ts, "Week", "Names").Take(3));
		// The third row is Ana's, whose score carries this device's id, so it is yellow and holds
		// one mask child.
		Transform anaRow = ts.rankScr.transform.Find("AllTime").Find("Names").GetChild(2);
		Assert.Equal(Color.yellow, anaRow.renderer.material.color);
		Assert.Equal(1, anaRow.Find("maskPos").childCount);
		Assert.Contains("ranking/RankingList/AllTime/Names/name/maskPos/mask [mask]", Screen);

		Host.Tap("Week");
		Host.Wait(1);
		// Tapping Week moves the all-time list aside to x 20 and brings the week list to 0.
		Assert.Equal((20f, 0f), (ts.rankScr.transform.Find("AllTime").localPosition.x, ts.rankScr.transform.Find("Week").localPosition.x));
		// A short upward drag leaves the list between 1.6 and 3.5 and it keeps moving after
		// release; the long drag at 910 stops it at the 3.5 limit.
		Host.Drag(400, 200, 400, 260);
		float y = ts.rankScr.transform.position.y;
		Assert.InRange(y, 1.6f, 3.5f);
		Host.Wait(0.1f);
		Assert.True(ts.rankScr.transform.position.y > y, "it goes on with inertia");
		Host.Drag(400, 100, 400, 470);
		Host.Wait(1);
		Assert.Equal(3.5f, ts.rankScr.transform.position.y);

		// With Cid at 60 all time reads Old 90, Cid 60, Bob 40, Ana 30, so the row object at index
		// 2 now shows Bob in white with no mask, and Ana's highlight moves to index 3.
		server.scores.Add(new RankingServer.Score("Cid", 60, "other", DateTime.UtcNow));
		Host.Key("t");
		Host.Wait(0.1f);
		Assert.Equal("Cid", Column(ts, "Week", "Names")[0]);
		Transform bobRow = anaRow, anaNow = ts.rankScr.transform.Find("AllTime").Find("Names").GetChild(3);
		Assert.Equal((Color.white, 0, Color.yellow, 1), (bobRow.renderer.material.color, bobRow.Find("maskPos").childCount, anaNow.renderer.material.color, anaNow.Find("maskPos").childCount));
		Host.Tap("Back");
		Assert.Contains("Game/menuScreen/content", Screen);
		Assert.DoesNotContain("ranking/", Screen);
	}

	[Fact]
	public void Ranking_ServerDown_ShowsErrorAndEscapeReturns()
	{
		// The proxy points at a port that was free a moment ago, so nothing answers and the
		// ranking request fails.
		HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + FreePort());
		Start();
		Host.Tap("btRanking");
		Host.Wait(0.1f);
		Assert.Contains("ranking/Error [errorENG]", Screen);
		Assert.DoesNotContain("ranking/loader", Screen);
		Host.Key("Escape");
		Assert.Contains("Game/menuScreen/content", Screen);
		// Escape on the ranking returns to the menu instead of quitting.
		Assert.False(Engine.quit);
	}

	[Fact]
	public void Options_SoundTapShadowDrag_SavedApplied_EscapeBackThenQuit()
	{
		Start();
		Host.Tap("btOptions");
		Assert.Contains("Game/optionsScreen/Bkg [optionsENG]", Screen);
		Host.Tap("Sound");
		// Tapping Sound turns it off: pref 0, AudioListener paused and ts.useSound false.
		Assert.Equal((0, true, false), (PlayerPrefs.GetInt("useSound"), AudioListener.pause, ts.useSound));
		// A 50-pixel drag to the right along y 224 turns the shadow on, stores it and shows the
		// Shadow node at once.
		Host.Drag(380, 224, 430, 224);
		Assert.Equal((1, true), (PlayerPrefs.GetInt("useShadow"), ts.useShadow));
		Assert.Contains("Game/Player/Shadow", Screen);
		// The first Escape only closes the options; the second, from the menu, quits.
		Host.Key("Escape");
		Assert.DoesNotContain("Game/optionsScreen", Screen);
		Assert.Contains("Game/menuScreen/content", Screen);
		Host.Key("Escape");
		Assert.True(Engine.quit);
	}

	[Fact]
	public void Tutorial_NewPlayer_HintsHitsFinishAndHandsBack()
	{
		// With no name and best 0, Start writes no prefs, so btPlay opens the tutorial's start
		// screen before any player is shown.
		Start("", 0);
		Host.Tap("btPlay");
		Assert.Contains("Game/tutorial/endTutorialBkg [startENG]", Screen);
		Assert.DoesNotContain("Game/Player", Screen);
		Host.Tap("blankBkg");
		Host.Wait(1.2f);
		Assert.Contains("Game/Player [player]", Screen);
		Assert.Contains("Game/tutorial/tapL/txt \"TAP\"", Screen);
		// During the first hint time runs at a tenth of normal speed.
		Assert.Equal(0.1f, Time.timeScale);
		Host.Tap(200, 240);
		TapWhenFalling(0.75f);
		Host.Wait(0.05f);
		Assert.Contains("Game/tutorial/instrTxt \"HITS 1 / 20\"", Screen);
		// One real knee hit plus 19 direct calls make the 20 the tutorial asks for.
		for (int i = 1; i < 20; i++) tut.Hit();
		Host.Wait(6);
		Assert.Contains("Game/tutorial/endTutorialBkg [finishedENG]", Screen);
		// Finishing the tutorial stores 1 as the best, so the player no longer counts as new.
		Assert.Equal(1, PlayerPrefs.GetInt("myBestScore"));
		Host.Tap("blankBkg");
		Assert.DoesNotContain("Game/tutorial", Screen);
		Assert.Contains("Game/scoreTxt", Screen);
		Assert.False(ts.tutorialMode);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void Practice_ShowsItsTextsAndExitsToMenu()
	{
		Start();
		Host.Tap("btPractice");
		Assert.Contains("Game/tutorial/instrTxt \"YOU CAN PRACTICE THE MOVES FREELY\"", Screen);
		Assert.Contains("Game/tutorial/moveName \"TAP HERE TO BACK\"", Screen);
		// The console is captured to check that leaving practice prints MENU exactly once.
		var log = new StringWriter();
		TextWriter console = Console.Out;
		Console.SetOut(log);
		Host.Tap("btExit");
		Console.SetOut(console);
		Assert.Single(log.ToString().Split('\n'), line => line.Trim() == "MENU");
		Assert.Contains("Game/menuScreen/content", Screen);
		Assert.DoesNotContain("Game/tutorial", Screen);
		Assert.False(Engine.quit);
	}

	[Theory]
	[InlineData("tap")]
	[InlineData("Escape")]
	public void MovesMenu_ShowsItsTextsAndReturns(string how)
	{
		Start();
		Host.Tap("btInstr");
		Assert.Contains("Game/tutorial/movesMenu [movesENG]", Screen);
		Assert.Contains("Game/tutorial/instrTxt \"TOUCH TO BACK\"", Screen);
		if (how == "Escape") Host.Key(how);
		else Host.Tap("blankBkg");
		Assert.Contains("Game/menuScreen/content", Screen);
		Assert.DoesNotContain("Game/tutorial", Screen);
		Assert.False(Engine.quit);
	}

	[Fact]
	public void Reset_ClearsNameAndBest_NextGameStartsTheTutorial()
	{
		// After practice and exit the menu is shown again; btZera then clears the name and the
		// best, so btPlay opens the tutorial as for a new player.
		Start("Ana", 9);
		Host.Tap("btPractice");
		Host.Tap("btExit");
		Host.Tap("btZera");
		Assert.Equal(("", 0), (PlayerPrefs.GetString("userName"), PlayerPrefs.GetInt("myBestScore")));
		Host.Tap("btPlay");
		Assert.Contains("Game/tutorial/endTutorialBkg [startENG]", Screen);
		Host.Tap("blankBkg");
		Host.Wait(1.2f);
		Assert.Contains("Game/tutorial/tapL/txt \"TAP\"", Screen);
	}

	[Fact]
	public void AnimEvents_IdleEndsTheMove_SandForASecond_Patches()
	{
		Start();
		AnimEvents ev = ts.animEvent;
		ev.PatchR();
		ev.PatchL();
		Assert.Contains("Game/Player/patch2", Screen);
		(ts.canHit, ts.actualMove, ts.tutorialMode, tut.canTip) = (true, "kickR", true, false);
		ts.anim.CrossFade("Idle1", 0.05f, 1);
		Assert.Equal((false, "none", true, true), (ts.canHit, ts.actualMove, tut.canTip, ev.inIdle));
		Assert.DoesNotContain("patch", Screen);
		// In tutorial mode ThrowSandL shows no sand; outside it ThrowSand shows the sand node for
		// less than 1.1 seconds.
		ev.StartCoroutine(ev.ThrowSandL());
		Assert.DoesNotContain("sandL", Screen);
		ts.tutorialMode = false;
		ev.StartCoroutine(ev.ThrowSand());
		Assert.Contains("Game/Player/sand [sand]", Screen);
		Host.Wait(1.1f);
		Assert.DoesNotContain("Game/Player/sand [sand]", Screen);
	}

	[Fact]
	public void Effects_RotateFadeAndTweensComeBack()
	{
		Start();
		// The part is expected at (20, 15, 5) degrees per second times the elapsed time.
		Assert.Equal(Quaternion.Euler(new Vector3(20, 15, 5) * Time.time), ts.part.transform.localRotation);
		var spinner = new GameObject("spinner");
		spinner.AddComponent<rotate>();
		var label = new GameObject("label");
		label.AddComponent<Renderer>();
		label.AddComponent<TextMesh>();
		var fade = label.AddComponent<TextFade>();
		fade.StartCoroutine(fade.ShowPoints("3", new Vector3(0, 1, 0)));
		Vector3 scoreSize = ts.scoreTxt.localScale, popupSize = ts.multiply.transform.localScale;
		ts.points.AddPoint();
		ts.multiply.StartCoroutine(ts.multiply.ShowX(3));
		Assert.Contains("Game/multiply [x3]", Screen);
		Host.Wait(0.15f);
		Assert.True(ts.scoreTxt.localScale.x > 1.5f);
		Assert.NotEqual(Quaternion.identity, spinner.transform.localRotation);
		// The spinner turns, yet its forward stays +z, so the turn leaves the z axis in place.
		Assert.Equal(Vector3.forward, spinner.transform.forward);
		Host.Wait(1.5f);
		// After 1.5 seconds the score text and the multiplier popup have tweened back to their
		// sizes from before the effects.
		Assert.Equal((scoreSize, popupSize), (ts.scoreTxt.localScale, ts.multiply.transform.localScale));
		Assert.True(ts.multiply.renderer.material.color.a <= 0);
		Assert.False(ts.multiply.fx.isPlaying);
		Assert.Equal("+3", label.GetComponent<TextMesh>().text);
		Assert.True(label.transform.position.y > 1.5f);
		Assert.True(label.renderer.material.color.a < 0.5f);
	}

	[Fact]
	public void Quality_AntiAliasingStepsThroughZeroTwoFourEight()
	{
		Start();
		var seen = new List<int>();
		// The iterator records the value after each call: four MoreAA calls give 2, 4, 8, 8 and
		// four LessAA calls give 4, 2, 0, 0, so both ends hold.
		for (int i = 0; i < 4; i++, seen.Add(QualitySettings.antiAliasing)) ts.MoreAA();
		for (int i = 0; i < 4; i++, seen.Add(QualitySettings.antiAliasing)) ts.LessAA();
		Assert.Equal(new[] { 2, 4, 8, 8, 4, 2, 0, 0 }, seen);
	}

	[Fact]
	public void Ads_LoadAfterASecond_NoneShowOnDesktop()
	{
		Start();
		Assert.True(ts.adMobAndroid.gameObject.activeSelf);
		ts.ShowAd();
		ts.HideAd();
		// On the desktop platform showing and hiding the ad must log no engine errors.
		Assert.NotEqual(RuntimePlatform.Android, Application.platform);
		Assert.Empty(Engine.errors);
	}
}
