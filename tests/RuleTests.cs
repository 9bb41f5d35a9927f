using System.Linq;
using UnityEngine;
using Xunit;

// The rules the jobs rest on, related cases grouped.
public class RuleTests : GameTest
{
	// CheckRelease's gesture to move, with the ball held at knee height on the right foot's side:
	// the animator state tells the move; an upward swipe adds a tenth of its length to the force.
	[Theory]
	[InlineData(200, 240, 200, 240, 1, 2, 0)]       // tap on the left: kickUpR, knee
	[InlineData(600, 240, 600, 240, 1, 6, 0)]       // tap on the right: kickUpL, knee
	[InlineData(300, 240, 100, 240, 1, 7, 0)]       // left half, swipe left: kickR
	[InlineData(500, 240, 700, 240, 1, 8, 0)]       // right half, swipe right: kickL
	[InlineData(100, 240, 300, 240, 1, 18, 0)]      // left half, swipe right: crossedR
	[InlineData(700, 240, 500, 240, 1, 19, 0)]      // right half, swipe left: crossedL
	[InlineData(100, 240, 300, 240, 2, 20, 0)]      // two fingers right: crossedLspin
	[InlineData(300, 240, 100, 240, 2, 21, 0)]      // two fingers left: crossedRspin
	[InlineData(200, 300, 200, 100, 2, 14, 0)]      // two fingers down: 360Turn
	[InlineData(200, 100, 200, 400, 1, 2, 30)]      // swipe up: kickUpR with force
	public void CheckRelease_GestureChoosesTheMove(float x1, float y1, float x2, float y2, int fingers, int state, float forceAdd)
	{
		Start();
		PlayHolding(0.5f);
		Host.Drag(x1, y1, x2, y2, fingers);
		Assert.Equal((state, forceAdd), (ts.anim.GetInteger("State"), Get<float>(ts, "forceAdd")));
	}

	// DoMove: the ball's height chooses the body part; the part must meet the ball for the
	// move's points (foot, knee, shoulder, head 1, side kick 2, crossed kick 3; crossed low below
	// the knee marker).
	[Theory]
	[InlineData(0.15f, 200, 200, "hitFootR", 1, 1)]
	[InlineData(0.5f, 200, 200, "hitKneeR", 2, 1)]
	[InlineData(1.3f, 200, 200, "hitShoulderR", 15, 1)]
	[InlineData(1.6f, 200, 200, "hitHead", 10, 1)]
	[InlineData(0.15f, 300, 100, "hitFootR", 7, 2)]
	[InlineData(0.15f, 100, 300, "hitFootR", 22, 3)]
	[InlineData(0.9f, 100, 300, "hitFootR", 18, 0)]
	public void DoMove_HeightChoosesBodyPartAndPoints(float y, float x1, float x2, string part, int state, int points)
	{
		Start();
		PlayHolding(y);
		int before = Get<int>(ts, "currentPoints");
		Host.Drag(x1, 240, x2, 240);
		Assert.Equal((part, state), (Get<string>(ts, "correctHit"), ts.anim.GetInteger("State")));
		Host.Wait(0.1f);
		Assert.Equal(points, Get<int>(ts, "currentPoints") - before);
	}

	// AddScore: a move unlike the last fills the bar twice as fast and multiplies its points.
	[Theory]
	[InlineData(1, 2, 6, 0.03f)]
	[InlineData(2, 2, 3, 0.015f)]
	public void AddScore_NewMoveDoublesBarAndMultiplies(int lastMove, int move, int points, float bar)
	{
		Start();
		PlayHolding(3);
		int before = Get<int>(ts, "currentPoints");
		Set(ts, "bonusPoints", 0f);
		Set(ts, "lastCodeMove", lastMove);
		Set(ts, "codeMove", move);
		Set(ts, "point2Add", 3f);
		Set(ts, "currentBonus", 2f);
		ts.AddScore();
		Assert.Equal(points, Get<int>(ts, "currentPoints") - before);
		Assert.Equal(bar, Get<float>(ts, "bonusPoints"), 4);
	}

	// BonusBarControl: the bar's fill gives the multiplier; a new level shows its popup and sound once.
	[Theory]
	[InlineData(0.05f, 1)]
	[InlineData(0.1f, 2)]
	[InlineData(0.35f, 4)]
	[InlineData(0.55f, 6)]
	public void BonusBarControl_FillGivesMultiplier_OnePopupPerLevel(float fill, int bonus)
	{
		Start();
		PlayHolding(3);
		Set(ts, "bonusPoints", fill);
		Set(ts, "currentBonus", 1f);
		AudioSource sound = ts.GetComponent<AudioSource>();
		sound.lastOneShot = null;
		ts.BonusBarControl();
		Assert.Equal(bonus, Get<float>(ts, "currentBonus"));
		Assert.Equal(bonus > 1, ts.multiply.renderer.enabled);
		Assert.Equal(bonus > 1 ? ts.bonusAudio : null, sound.lastOneShot);
		if (bonus > 1) Assert.Equal("x" + bonus, ts.multiply.renderer.material.mainTexture.name);
		ts.multiply.renderer.enabled = false;
		ts.BonusBarControl();
		Assert.False(ts.multiply.renderer.enabled);
	}

	// GameOver in the demo restarts the ball, with no final screen (play and no-name: JobTests).
	[Fact]
	public void GameOver_InTheDemo_RestartsTheBall()
	{
		Start();
		Vector3 start = Get<Vector3>(ts, "startBallPos");
		Host.Wait(0.3f);
		Assert.NotEqual(start, ball.position);
		ts.StartCoroutine(ts.GameOver());
		Assert.Equal(start, ball.position);
		Assert.DoesNotContain("finalScreen", Screen);
		Assert.Contains("Game/menuScreen/content", Screen);
	}

	// SaveUsername: the placeholder gives the device's name.
	[Theory]
	[InlineData("INSERT YOUR NAME", null)]
	[InlineData("INSIRA SEU NOME", null)]
	[InlineData("Bob", "Bob")]
	public void SaveUsername_PlaceholderGivesDeviceName(string typed, string saved)
	{
		Start();
		ts.userName = typed;
		ts.SaveUsername();
		Assert.Equal(saved ?? SystemInfo.deviceName, PlayerPrefs.GetString("userName"));
	}

	// LoopInputNames: slots past the players are blanked; this device's rows turn yellow with a mask.
	[Fact]
	public void LoopInputNames_BlanksExtraSlotsAndMarksThisDevice()
	{
		Start();
		Set(ts.rankScr, "myDeviceID", SystemInfo.deviceUniqueIdentifier);
		TextMesh Slot(string name)
		{
			var go = (GameObject)Object.Instantiate(ts.rankScr.namePrefab, Vector3.zero, Quaternion.identity);
			TextMesh t = go.GetComponent<TextMesh>();
			t.text = "stale";
			return t;
		}
		TextMesh[] names = { Slot("a"), Slot("b"), Slot("c") }, scores = { Slot("d"), Slot("e"), Slot("f") };
		ts.rankScr.LoopInputNames(new[] { "Bob----40----other", "Ana----30----" + SystemInfo.deviceUniqueIdentifier }, names, scores);
		Assert.Equal(new[] { "Bob", "Ana", "" }, names.Select(n => n.text));
		Assert.Equal(new[] { "40", "30", "" }, scores.Select(n => n.text));
		Assert.Equal(new[] { Color.white, Color.yellow }, names.Take(2).Select(n => n.renderer.material.color));
		Assert.Equal(new[] { 0, 1 }, names.Take(2).Select(n => n.transform.Find("maskPos").childCount));
	}

	// buttonSwitchSlide: a tap flips the switch; a drag across the middle sets it by the side it ends on;
	// a short drag that stays on one side counts as a tap.
	[Theory]
	[InlineData(400, 400, false, true)]
	[InlineData(430, 370, true, false)]
	[InlineData(380, 395, false, true)]
	public void Switch_TapFlips_DragSetsBySide(float x1, float x2, bool on, bool after)
	{
		Start();
		Host.Tap("btOptions");
		if (!on) ts.optionsSound.Desactive();
		Host.Drag(x1, 304, x2, 304);
		Assert.Equal((after ? 1 : 0, after), (PlayerPrefs.GetInt("useSound"), ts.useSound));
		Assert.Equal(after ? 0.25f : -0.25f, ts.optionsSound.Switch.localPosition.x);
	}

	// Tutorial.ReadPrefs: with no name and no best score it writes the defaults (sound on); the
	// player is new while there is no best score.
	[Theory]
	[InlineData("", 0, 1, true)]
	[InlineData("Ana", 0, 0, true)]
	[InlineData("", 3, 0, false)]
	public void ReadPrefs_FirstStartWritesDefaults(string name, int best, int sound, bool newPlayer)
	{
		PlayerPrefs.SetString("userName", name);
		PlayerPrefs.SetInt("myBestScore", best);
		PlayerPrefs.SetInt("useSound", 0);
		ts = Scene.Build();
		Engine.Load();
		Tutorial t = ts.tutorial.GetComponent<Tutorial>();
		Assert.Equal((sound, newPlayer), (PlayerPrefs.GetInt("useSound"), Get<bool>(t, "newPlayer")));
	}

	// Tutorial.Tip: the ball's band (local x, y) chooses the hint, in slow motion; after nine hits a
	// falling kick asks for a swipe up.
	[Theory]
	[InlineData(1.2f, -12.7f, 0, "tapL", "TAP", false)]
	[InlineData(1.45f, -12.7f, 0, "tapR", "TAP", false)]
	[InlineData(1.2f, -12.7f, 9, "tapL", "SWIPE", true)]
	[InlineData(1.0f, -12.3f, 0, "tapL", "SWIPE", true)]
	[InlineData(1.55f, -12.3f, 0, "tapR", "SWIPE", true)]
	public void Tip_BallBandChoosesTheHint(float x, float y, int hits, string side, string text, bool swipe)
	{
		Start("", 0);
		Host.Tap("btPlay");
		Host.Tap("blankBkg");
		Host.Wait(1.2f);
		tut.Touched();
		Time.timeScale = 1;
		tut.canTip = true;
		Set(tut, "totalHits", hits);
		ball.rigidbody.isKinematic = true;
		ball.localPosition = new Vector3(x, y, 29.39f);
		tut.moveTips();
		Assert.Equal((true, swipe, 0.1f), (side == "tapL" ? tut.tapL.activeSelf : tut.tapR.activeSelf, tut.touchImg.activeSelf, Time.timeScale));
		Assert.Contains("Game/tutorial/" + side + "/txt \"" + text + "\"", Screen);
	}

	// rotate: the ranking's loader spins about its own forward axis, however it is placed.
	[Fact]
	public void Rotate_SpinsAboutItsOwnForwardAxis()
	{
		Start();
		Transform loader = ts.ranking.transform.Find("loader");
		loader.localRotation = Quaternion.Euler(new Vector3(0, 90, 0));
		Vector3 forward = loader.forward;
		for (int i = 0; i < 30; i++)
			loader.GetComponent<rotate>().Update();
		Assert.True(Vector3.Dot(forward, loader.forward) > 0.999f);
		Assert.NotEqual(Quaternion.Euler(new Vector3(0, 90, 0)), loader.localRotation);
	}
}
