// The host's part: builds in code the scene that Unity would load from a scene file, with the game's
// scripts attached and their public fields set as the scene sets them. Textures and clips are blank
// placeholders with names. Layout: an orthographic camera at z -10 looks at the player at z 0; the
// screens and buttons sit at z about -9; the ground's top is y 0.
using UnityEngine;

public static class Scene
{
	static GameObject Obj(string name, GameObject parent, float x, float y, float z, float sx = 1, float sy = 1, float sz = 1)
	{
		var go = new GameObject(name);
		// SetParent with worldPositionStays false makes x, y, z local to the parent; a null parent
		// leaves a root, and roots are what Host.Show and Engine.Load start their walks from.
		go.transform.SetParent(parent?.transform, false);
		go.transform.localPosition = new Vector3(x, y, z);
		go.transform.localScale = new Vector3(sx, sy, sz);
		return go;
	}

	/// <summary>
	/// A 1×1 texture that carries only its name, which Host.Show prints in brackets.
	/// </summary>
	static Texture2D Tex(string name) => new Texture2D(1, 1) { name = name };

	/// <summary>
	/// One texture per name, in the given order, so index i of the array holds the i-th name.
	/// </summary>
	static Texture2D[] Textures(params string[] names) => System.Array.ConvertAll(names, Tex);

	// An object that renders, with a texture when one is named.
	static GameObject Img(string name, GameObject parent, float x, float y, float z, string texture = null, float sx = 1, float sy = 1)
	{
		// The depth scale is 0.1 unless a caller sets localScale again afterwards, as the ball
		// does.
		GameObject go = Obj(name, parent, x, y, z, sx, sy, 0.1f);
		// With no texture named, mainTexture stays null and Host.Show lists the path without
		// brackets.
		go.AddComponent<Renderer>().material.mainTexture = texture == null ? null : Tex(texture);
		return go;
	}

	// A name that taps are matched by: a collider where the camera sees it.
	static GameObject Button(string name, GameObject parent, float x, float y, float z, float sx = 2, float sy = 0.6f)
	{
		// Only a collider and no renderer: Host.Show does not list a button, but Host.Tap(name)
		// finds it, because Tap looks for an active object of that name that has a collider.
		GameObject go = Obj(name, parent, x, y, z, sx, sy, 0.1f);
		go.AddComponent<Collider>();
		return go;
	}

	static TextMesh Text(string name, GameObject parent, float x, float y, float z)
	{
		return Img(name, parent, x, y, z).AddComponent<TextMesh>();
	}

	static Transform Trigger(string name, GameObject parent, float x, float y, float sx, float sy)
	{
		// A trigger collider at z 0, the ball's depth; its name is what BallScript.location takes
		// when the ball enters it.
		Collider c = Obj(name, parent, x, y, 0, sx, sy, 0.6f).AddComponent<Collider>();
		c.isTrigger = true;
		return c.transform;
	}

	static GameObject Prefab(GameObject go)
	{
		go.prefab = true;
		return go;
	}

	static GameObject Row(string name)
	{
		// A root row template with a renderer and a TextMesh, marked with the prefab flag, used by
		// RankingList as numberPrefab, namePrefab and scorePrefab.
		GameObject go = Prefab(Img(name, null, 0, 0, 0));
		go.AddComponent<TextMesh>();
		return go;
	}

	static buttonSwitchSlide Switch(string name, GameObject parent, float y)
	{
		// The switch's own name is the option string Options.SetOption compares, "Sound" or
		// "Shadow", and the collider lets Host.Tap reach it by that name.
		GameObject go = Img(name, parent, 0, y, -0.2f, "switch", 1, 0.5f);
		go.AddComponent<Collider>();
		var s = go.AddComponent<buttonSwitchSlide>();
		// The knob starts at x -0.25, the same value as positionDesactive; positionActive is the
		// mirrored 0.25.
		s.Switch = Img("knob", go, -0.25f, 0, -0.5f, "knob", 0.4f, 1).transform;
		s.positionActive = 0.25f;
		s.positionDesactive = -0.25f;
		return s;
	}

	static Transform Point(string name, GameObject parent, float x, float y, float z) => Obj(name, parent, x, y, z).transform;

	/// <summary>
	/// Program calls this before Engine.Load, so every object and field below exists before any
	/// Awake, OnEnable or Start runs.
	/// </summary>
	public static TouchScript Build()
	{
		// Gravity such that a kick up (6, the speed capped at 5) keeps the ball in the air long enough to
		// tap again.
		Physics.gravity = new Vector3(0, -6, 0);

		// With orthographicSize 3 the camera sees 3 units above and below its y of 1.5, so from y
		// -1.5 up to 4.5; the "Center" point below repeats this start position.
		GameObject camera = Obj("Camera", null, 0, 1.5f, -10);
		var cam = camera.AddComponent<Camera>();
		cam.orthographicSize = 3;
		var listener = camera.AddComponent<AudioListener>();
		var grayFx = camera.AddComponent<GrayscaleEffect>();
		var camScr = camera.AddComponent<CamScript>();
		// CamScript.changeTarget looks names up among the children of this object, so only "Top"
		// and "Center" resolve.
		GameObject camPoints = Obj("CamPoints", null, 0, 0, 0);
		Point("Top", camPoints, 0, 3, -10);
		Point("Center", camPoints, 0, 1.5f, -10);
		camScr.points = camPoints.transform;
		// This single AudioSource is handed to TouchScript, Tutorial and RankingList as their
		// soundTrack.
		var soundTrack = Obj("SoundTrack", null, 0, 0, 0).AddComponent<AudioSource>();

		GameObject game = Obj("Game", null, 0, 0, 0);
		var touchHandler = Obj("TouchHandler", game, 0, 0, 0).AddComponent<TouchHandler>();
		GameObject background = Img("Background", game, 0, 1.5f, 5, "gameBkg", 12, 7);
		// Centre y -0.5 and height 1 put the ground's top at y 0; its collider is not a trigger,
		// so the ball landing on it reaches BallScript.OnCollisionEnter.
		Obj("Ground", game, 0, -0.5f, 0, 20, 1, 2).AddComponent<Collider>();

		// The ball's parent lines up the numbers of AutoPlay and Tutorial.moveTips: local x 1.32 at the
		// player's centre, local y -12.6 at the top of the foot band and -12 at the top of the knee band.
		GameObject ballRoot = Obj("BallRoot", game, -1.32f, 12.9f, -29.39f);
		// World position: (-1.32 + 1.2, 12.9 - 12.79, -29.39 + 29.39) = (-0.12, 0.11, 0), which is
		// inside hitFootR (x -0.22 to -0.02, y 0 to 0.3) at the start.
		GameObject ball = Img("Ball", ballRoot, 1.2f, -12.79f, 29.39f, "ball", 0.22f, 0.22f);
		// Img gave a depth of 0.1; this makes the ball 0.22 on every axis.
		ball.transform.localScale = new Vector3(0.22f, 0.22f, 0.22f);
		ball.AddComponent<Rigidbody>();
		ball.AddComponent<Collider>();
		var ballScr = ball.AddComponent<BallScript>();

		GameObject player = Img("Player", game, 0, 0, 0, "player");
		var anim = player.AddComponent<Animator>();
		// Both idle clips are given the single event name "SetIdle".
		anim.clipEvents["Idle1"] = anim.clipEvents["IdleBack"] = new[] { "SetIdle" };
		GameObject neck = Obj("Neck", player, 0, 1.5f, 0);
		GameObject head = Obj("Head", neck, 0, 0.15f, 0);
		var headLook = player.AddComponent<HeadLook>();
		headLook.head = head.transform;
		headLook.neck = neck.transform;
		GameObject face = Obj("Face", head, 0, 0, 0);
		var faceAnim = face.AddComponent<FacialAnimations>();
		faceAnim.anim = face.AddComponent<Animator>();
		faceAnim.headLook = headLook;
		// R parts sit at negative x and L parts at positive x; the bands run in y from 0 to 0.3
		// for the feet, 0.3 to 0.8 for the knees, 1.25 to 1.55 for the shoulders and 1.55 to 1.85
		// for the head.
		Trigger("hitFootR", player, -0.12f, 0.15f, 0.2f, 0.3f);
		Trigger("hitFootL", player, 0.12f, 0.15f, 0.2f, 0.3f);
		Trigger("hitKneeR", player, -0.12f, 0.55f, 0.2f, 0.5f);
		Trigger("hitKneeL", player, 0.12f, 0.55f, 0.2f, 0.5f);
		Trigger("hitShoulderR", player, -0.2f, 1.4f, 0.2f, 0.3f);
		Trigger("hitShoulderL", player, 0.2f, 1.4f, 0.2f, 0.3f);
		Trigger("hitHead", player, 0, 1.7f, 0.2f, 0.3f);
		var animEvents = player.AddComponent<AnimEvents>();
		animEvents.sand = Img("sand", player, -0.3f, 0.05f, -0.1f, "sand");
		animEvents.sandL = Img("sandL", player, 0.3f, 0.05f, -0.1f, "sand");
		animEvents.patch1 = Img("patch1", player, -0.12f, 0.15f, -0.1f, "patch", 0.2f, 0.2f);
		animEvents.patch2 = Img("patch2", player, 0.12f, 0.15f, -0.1f, "patch", 0.2f, 0.2f);
		animEvents.patch1.SetActive(false);
		animEvents.patch2.SetActive(false);
		// The shadow starts hidden; Options.SetOption("Shadow", on) switches it through
		// TouchScript.shadowCaster.
		GameObject shadowCaster = Img("Shadow", player, 0, 0.01f, 0.2f, "shadow", 1, 0.05f);
		shadowCaster.SetActive(false);

		Transform lookTarget = Point("lookTarget", game, 0, 1.6f, -2);
		Transform centerTarget = Point("centerTarget", game, 0, 1.2f, -2);
		GameObject hitFx = Obj("HitFx", game, 0, 0, 0);
		GameObject partObj = Obj("part", hitFx, 0, 0, 0);
		var part = partObj.AddComponent<ParticleSystem>();
		partObj.AddComponent<SimpleRotate>();

		GameObject scoreTxt = Img("scoreTxt", game, 0, 0, 0);
		scoreTxt.AddComponent<EasyFontTextMesh>();
		Img("_ScoreValue", scoreTxt, 1, -0.4f, 0).AddComponent<EasyFontTextMesh>();
		var points = scoreTxt.AddComponent<ScoreAdd>();
		Transform txtBonus = Point("txtBonus", game, 0, 0, 0);
		GameObject bonusScreen = Obj("bonusScreen", game, 0, 0, 0);
		GameObject bonusBar = Img("bonusBar", bonusScreen, 0, 0, 0, "bonusBar", 0.3f, 2);
		GameObject multiplyObj = Img("multiply", game, 0, 3, -9.2f, null, 0.5f, 0.4f);
		var multiply = multiplyObj.AddComponent<showX>();
		// The textures go in the order x2 to x6, so index 0 is the x2 picture.
		multiply.textures = Textures("x2", "x3", "x4", "x5", "x6");
		multiply.fx = Obj("fx", multiplyObj, 0, 0, 0).AddComponent<ParticleSystem>();

		GameObject menuScreen = Obj("menuScreen", game, 0, 1.5f, -8.8f);
		Img("content", menuScreen, 0, 0, 0, null, 10, 6);
		Button("btPlay", menuScreen, 0, 1, -0.2f);
		Button("btPractice", menuScreen, 0, 0.2f, -0.2f);
		Button("btInstr", menuScreen, 0, -0.6f, -0.2f);
		Button("btRanking", menuScreen, -3, -1.5f, -0.2f);
		Button("btOptions", menuScreen, 3, -1.5f, -0.2f);
		// The tutorial also has a "btExit"; Host.Tap takes the first active object it meets with
		// that name, so which one answers depends on which screen is active.
		Button("btExit", menuScreen, -4, 2.5f, -0.2f, 1.5f);
		Button("btZera", menuScreen, 4, 2.5f, -0.2f, 1.5f);

		GameObject finalScreen = Img("finalScreen", game, 0, 1.5f, -8.8f);
		Img("menuBkg", finalScreen, 0, 0, 0.1f, null, 10, 6);
		Button("btPlayAgain", finalScreen, -1.5f, -1.5f, -0.2f);
		Button("btMenu", finalScreen, 1.5f, -1.5f, -0.2f);
		Img("_ScoreTxt", finalScreen, 0, 0.6f, -0.1f).AddComponent<EasyFontTextMesh>();
		TextMesh bestScoreTxt = Text("bestScore", finalScreen, 0, -0.2f, -0.1f);
		// At z -9.3 the name screen sits nearer the camera than the final screen at -8.8.
		GameObject nameScreen = Img("nameScreen", game, 0, 1.5f, -9.3f);
		Button("btConfirm", nameScreen, 0, -0.5f, -0.1f);

		// The game's script updates after the score's (ScoreAdd.Start runs first) and before the tutorial's.
		GameObject main = Obj("Main", game, 0, 0, 0);
		main.AddComponent<AudioSource>();
		var ts = main.AddComponent<TouchScript>();

		GameObject optionsScreen = Obj("optionsScreen", game, 0, 1.5f, -8.8f);
		// The two switches created next are named after the option strings this script handles.
		var options = optionsScreen.AddComponent<Options>();
		Img("Bkg", optionsScreen, 0, 0, 0.05f, null, 10, 6);
		buttonSwitchSlide optionsSound = Switch("Sound", optionsScreen, 0.8f);
		buttonSwitchSlide optionsShadow = Switch("Shadow", optionsScreen, -0.2f);

		GameObject tutorial = Obj("tutorial", game, 0, 1.5f, -8.8f);
		var tut = tutorial.AddComponent<Tutorial>();
		tutorial.AddComponent<AudioSource>();
		// A 10×6 collider behind the tutorial's other parts (local z 0.2), so a tap by the name
		// "blankBkg" lands on the tutorial's background.
		Button("blankBkg", tutorial, 0, 0, 0.2f, 10, 6);
		tut.endTutorialBkg = Img("endTutorialBkg", tutorial, 0, 0, -0.05f, null, 10, 6);
		tut.endTutorialBkg.SetActive(false);
		tut.btExit = Button("btExit", tutorial, 4, 2.5f, -0.3f, 1.5f);
		tut.movesMenu = Img("movesMenu", tutorial, 0, 0, -0.1f, null, 10, 6);
		tut.blocked = Img("blocked", tutorial, 0, 0, -0.12f, "blocked", 4, 2).transform;
		tut.blocked.gameObject.SetActive(false);
		tut.fadeObj = Img("fadeObj", tutorial, 0, 0, -0.4f, "fade", 10, 6);
		tut.fadeObj.SetActive(false);
		tut.touchImg = Img("touchImg", tutorial, 0, -1, -0.15f, "touch");
		tut.touchImgHold = Img("touchImgHold", tutorial, 0, -1, -0.15f, "touchHold");
		// The tapR and tapL markers sit at x 2.5 and -2.5, each with a child text named "txt".
		tut.tapR = Obj("tapR", tutorial, 2.5f, 1, -0.1f);
		Text("txt", tut.tapR, 0, 0, 0);
		tut.tapL = Obj("tapL", tutorial, -2.5f, 1, -0.1f);
		Text("txt", tut.tapL, 0, 0, 0);
		tut.instrTxt = Text("instrTxt", tutorial, 0, 2.5f, -0.1f);
		tut.moveName = Text("moveName", tutorial, 0, 2, -0.1f);
		tut.newMoveMsg = Img("newMoveMsg", tutorial, 0, 0, -0.2f, "newMove");
		tut.newMoveMsg.SetActive(false);
		tut.bottonBlack = Img("bottonBlack", tutorial, 0, -2.6f, -0.05f, "black", 10, 0.8f);
		tut.fx = Obj("fx", tutorial, 0, 0, 0).AddComponent<ParticleSystem>();
		tut.backGround = background;
		tut.bkgTutorial = Tex("bkgTutorial");
		tut.bloquedTex = Tex("blockedBR");
		tut.bloquedTexENG = Tex("blockedENG");
		tut.finishedBR = Tex("finishedBR");
		tut.finishedENG = Tex("finishedENG");
		tut.startBR = Tex("startBR");
		tut.startENG = Tex("startENG");
		tut.newMoveTexBR = Tex("newMoveBR");
		tut.newMoveTexENG = Tex("newMoveENG");
		// Clips carry only a name.
		tut.unlockAudio = new AudioClip { name = "unlock" };
		tut.bonusAudio = new AudioClip { name = "bonus" };
		tut.scoreTxt = scoreTxt;
		tut.finalScreen = finalScreen;
		tut.mMenu = menuScreen;
		tut.guiCam = cam;
		tut.bonusScreen = bonusScreen;
		tut.ballScr = ballScr;
		tut.ball = ball.transform;
		tut.touchHandler = touchHandler;
		tut.soundTrack = soundTrack;
		tut.player = player;

		GameObject adMob = Obj("AdMob", game, 0, 0, 0);
		var adMobAndroid = adMob.AddComponent<AdvertisementHandler>();
		// Inactive from the start, so Engine.Load does not call Awake or OnEnable on the handler.
		adMob.SetActive(false);

		// The ranking screen lies outside the game's root, which it hides while it shows.
		GameObject ranking = Obj("ranking", null, 0, 1.5f, -8.8f);
		Img("ButtonsImg", ranking, 0, 2.5f, -0.1f, null, 10, 0.8f);
		GameObject error = Img("Error", ranking, 0, 0, -0.2f, null, 6, 2);
		GameObject loader = Img("loader", ranking, 0, 0, -0.25f, "loader", 0.5f, 0.5f);
		loader.AddComponent<rotate>();
		Button("AllTime", ranking, -3, 2.5f, -0.3f);
		Button("Month", ranking, 0, 2.5f, -0.3f);
		Button("Week", ranking, 3, 2.5f, -0.3f);
		Button("Back", ranking, -4, -2.5f, -0.3f, 1.5f);
		GameObject board = Obj("RankingList", ranking, 0, 0, 0.3f);
		// A 9×4.4 collider over the list area; with gravity turned off, the rigidbody does not
		// fall under Physics.gravity.
		board.AddComponent<Collider>().size = new Vector3(9, 4.4f, 0.1f);
		board.AddComponent<Rigidbody>().useGravity = false;
		var rank = board.AddComponent<RankingList>();
		var lists = new GameObject[3];
		// Three columns per list, at index 3 * i + k with k 0 for numbers, 1 for names and 2 for
		// scores; for Month, i = 1 gives columns 3, 4 and 5, as assigned below.
		var columns = new GameObject[9];
		// These names repeat the tab buttons' names, but the list objects have no collider, so
		// Host.Tap("Month") still reaches the button.
		string[] listNames = { "AllTime", "Month", "Week" };
		for (int i = 0; i < 3; i++)
		{
			lists[i] = Obj(listNames[i], board, 0, 0, 0);
			columns[3 * i] = Obj("Numbers", lists[i], -4, 0, 0);
			columns[3 * i + 1] = Obj("Names", lists[i], -4, 0, 0);
			columns[3 * i + 2] = Obj("Scores", lists[i], -4, 0, 0);
		}
		rank.listArray = lists;
		// The all-time list is the one selected first.
		rank.selectedList = lists[0].transform;
		rank.allTimeNumbers = columns[0];
		rank.allTimeNames = columns[1];
		rank.allTimeScores = columns[2];
		rank.monthNumbers = columns[3];
		rank.monthNames = columns[4];
		rank.monthScores = columns[5];
		rank.weekNumbers = columns[6];
		rank.weekNames = columns[7];
		rank.weekScores = columns[8];
		rank.numberPrefab = Row("number");
		rank.namePrefab = Row("name");
		// A point inside the name row template, 1.5 to the right of its origin.
		Obj("maskPos", rank.namePrefab, 1.5f, 0, -0.05f);
		rank.scorePrefab = Row("score");
		rank.nameMask = Prefab(Img("mask", null, 0, 0, 0, "mask", 3, 0.35f)).transform;
		rank.ListSize = 10;
		rank.hideListPosX = 20;
		rank.FirstLinePos = 1.8f;
		rank.TextSpaceY = 0.4f;
		rank.NameSpaceX = 0.8f;
		rank.ScoreSpaceX = 6.5f;
		rank.LimiteMinY = 1.5f;
		rank.LimiteMaxY = 3.5f;
		rank.boosterVelocity = 30;
		rank.animationVelocity = 10;
		rank.errorMsg = error;
		rank.loader = loader.transform;
		rank.soundTrack = soundTrack;
		rank.menuScreen = menuScreen;
		rank.game = game;
		// Inactive at load, so RankingList is not woken until the ranking root is activated.
		ranking.SetActive(false);

		// Both languages list the same eight screens in the same order, so one index picks the
		// same screen in either array.
		ts.screensBR = Textures("finalBkgBR", "finalBR", "nameBR", "menuBR", "optionsBR", "errorBR", "rankingBR", "movesBR");
		ts.screensENG = Textures("finalBkgENG", "finalENG", "nameENG", "menuENG", "optionsENG", "errorENG", "rankingENG", "movesENG");
		ts.part = part;
		ts.ballHoldR = Point("ballHoldR", player, -0.15f, 0.35f, -0.2f);
		ts.ballHoldL = Point("ballHoldL", player, 0.15f, 0.35f, -0.2f);
		ts.ballHoldHead = Point("ballHoldHead", player, 0, 1.5f, 0.25f);
		ts.lookTargets = new[] { Point("look0", game, 0, 2.5f, -1), Point("look1", game, 0, 1.5f, -1), Point("look2", game, 0, 1.8f, 1) };
		// The level points' heights, 0, 0.3, 1.25 and 1.55, are the bottoms of the foot, knee,
		// shoulder and head trigger bands above.
		ts.levels = new[] { Point("levelFoot", player, 0, 0, 0), Point("levelKnee", player, 0, 0.3f, 0), Point("levelShoulder", player, 0, 1.25f, 0), Point("levelHead", player, 0, 1.55f, 0) };
		ts.headLookScr = headLook;
		ts.mainAudio = listener;
		ts.soundTrack = soundTrack;
		ts.kickAudio = new AudioClip { name = "kick" };
		ts.bonusAudio = tut.bonusAudio;
		ts.ballScr = ballScr;
		ts.anim = anim;
		ts.camScr = camScr;
		ts.points = points;
		ts.guiCam = cam;
		ts.scoreTxt = scoreTxt.transform;
		ts.txtBonus = txtBonus;
		ts.lookTarget = lookTarget;
		ts.centerTarget = centerTarget;
		ts.menuScreen = menuScreen;
		ts.shadowCaster = shadowCaster;
		ts.optionsShadow = optionsShadow;
		ts.optionsSound = optionsSound;
		ts.optionsScreen = optionsScreen;
		ts.bestScoreTxt = bestScoreTxt;
		ts.nameScreen = nameScreen;
		ts.bonusBar = bonusBar;
		ts.faceAnim = faceAnim;
		ts.animEvent = animEvents;
		ts.multiply = multiply;
		ts.touchHandler = touchHandler;
		ts.grayFx = grayFx;
		ts.finalScreen = finalScreen;
		ts.rankScr = rank;
		ts.tutorial = tutorial;
		ts.ranking = ranking;
		ts.loader = loader;
		ts.adMobAndroid = adMobAndroid;
		// The links back to TouchScript and between the player's scripts are set last, once every
		// object exists, and still before Engine.Load wakes anything.
		ballScr.touchScr = ts;
		options.touchScr = ts;
		animEvents.faceAnim = faceAnim;
		animEvents.mainScr = ts;
		animEvents.tutScr = tut;
		tut.touchScr = ts;
		// Program calls Build without keeping the returned script.
		return ts;
	}
}
