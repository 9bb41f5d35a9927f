/*
 * Runs a ball-juggling game. It turns touch gestures into named moves, plays the matching
 * character animation, and, when the ball reaches the body part that move expects, pushes the ball
 * upward and awards points. Each frame, Update first pins the character and ball in place with
 * MotionFix, then reads touches through GetInputs, Pressed, Released, CheckRelease and DoMove; in
 * demo mode the AutoPlay coroutine picks the moves instead. FixedUpdate drains the bonus bar and
 * runs CheckHitBall, which reads the fields that DoMove set (correctHit, force, point2Add,
 * codeMove) and only acts while canHit is true. Menus, the tutorial and the ranking screen are
 * switched from ListenMenu, and settings and the best score are kept in PlayerPrefs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class TouchScript : MonoBehaviour
{
    public GameObject bannerTest;
	/// <summary>
	/// Screen position where the current touch began. Vector2.zero means no touch is being tracked:
	/// CheckSide skips its work on zero, and Released resets this value to zero.
	/// </summary>
	private Vector2 clickStart = Vector2.zero;
	private Vector2 clickEnd = Vector2.zero;
	/// <summary>
	/// Copy of clickEnd taken when a move starts in DoMove.
	/// </summary>
	private Vector2 clickOnMove = Vector2.zero;
	/// <summary>
	/// Smallest screen travel that counts as a sideways swipe. Vertical swipes in CheckRelease must
	/// travel twice this distance.
	/// </summary>
	private float setupDistance = 20f;
	/// <summary>
	/// Tolerance band for a tap: ±maxTwist vertically and ±2·maxTwist horizontally around
	/// clickStart.
	/// </summary>
	private float maxTwist = 200f;
	private Transform ball;
	public bool newGame = true;
	public bool canHit;
	/// <summary>
	/// Upward velocity change that CheckHitBall gives the ball. DoMove, KeyReleased and AutoPlay
	/// overwrite it, and forceAdd is added on top of it.
	/// </summary>
	private float force;
	private float forceAdd;
	private Quaternion startRotation;
	private Vector3 startPosition;
	/// <summary>
	/// Set to "r" or "l" by side and crossed moves. CheckHitBall reads it for the sideways push and
	/// then clears it.
	/// </summary>
	private string lateralMove = String.Empty;
	private float gyro;
	private Vector3 gyro2;
	/// <summary>
	/// Half the screen width in pixels. Touches right of it set touchSide to "R".
	/// </summary>
	private float middleScreen;
	private string touchSide;
	/// <summary>
	/// Name of the move DoMove is running, or "none" between moves. Outside the tutorial, DoMove
	/// ignores a request that repeats this name.
	/// </summary>
	public string actualMove = "none";
	/// <summary>
	/// Cap on the ball's upward speed, applied in MotionFix. A big kick raises it to 40.
	/// </summary>
	private float maxForce = 5;
	/// <summary>
	/// While true, MotionFix draws the ball onto followBall instead of letting it fly freely.
	/// </summary>
	private bool holdBall;
	private Transform followBall;
	/// <summary>
	/// Depth plane the ball is pulled back to whenever it is not held.
	/// </summary>
	private float startBallZ;
	private Vector3 startBallPos;
	private int currentPoints;
	/// <summary>
	/// Counts hits so that every third hit plays a random facial animation from sortAnim.
	/// </summary>
	private int kickAnimCount;
	private string[] sortAnim = new string[] { "focus", "normal", "littleSmile", "sideSmile" };
	/// <summary>
	/// Body state that changes move choice and the resets: "none", "turned", "holdFoot", "onBack",
	/// "big" or empty.
	/// </summary>
	private string pose = "none";
	/// <summary>
	/// Value that ballScr.location must equal for CheckHitBall to count a hit.
	/// </summary>
	private string correctHit = "none";
	private Transform boy;
	/// <summary>
	/// True while a touch is down and Pressed has already handled it.
	/// </summary>
	private bool holdButton;
	/// <summary>
	/// Set when a second finger lands. It turns sideways swipes into spin moves and a downward
	/// swipe into a 360 turn.
	/// </summary>
	private bool doubleFinger;
	private Vector3 finalScreenPos;
	private Transform playAgainBt;
	private Transform backMenuBt;
	private bool gameOver;
	/// <summary>
	/// While true, releases are sent to ListenMenu as button presses instead of game moves.
	/// </summary>
	public bool canRestart = true;
	private bool canTouch = true;
	/// <summary>
	/// Set by Pressed and cleared by Released. CheckRelease only starts a move while it is set, so
	/// a release with no matching press does nothing.
	/// </summary>
	private bool press2Action;
	private float power;
	private bool movingToHold;
	/// <summary>
	/// Farthest point reached during a sideways swipe. GestureCheckContinuum uses it to detect a
	/// swipe that doubles back.
	/// </summary>
	private Vector2 gestureSideValue = Vector2.zero;
	private bool gestureCurve;
	private bool gestureSide;
	private bool mousePlay;
	/// <summary>
	/// Base points per move. AddScore multiplies them when the move differs from the previous one.
	/// </summary>
	private int ptFoot = 1;
	private int ptKnee = 1;
	private int ptHead = 1;
	private int ptShoulder = 1;
	private int ptSideKick = 2;
	private int ptCrossSideKick = 3;
	private int pt360 = 2;
	private int ptGoundCross = 3;
	private int ptSideAnd360 = 3;
	private int ptHoldFoot = 2;
	private int ptHoldBack = 2;
	/// <summary>
	/// Points the current move is worth. DoMove sets it and AddScore may multiply it.
	/// </summary>
	private float point2Add;
	/// <summary>
	/// Numeric kind of the current move. AddScore compares it with lastCodeMove to reward changing
	/// moves.
	/// </summary>
	private int codeMove;
	/// <summary>
	/// Score multiplier from 1 to 6, derived from bonusPoints in BonusBarControl.
	/// </summary>
	private float currentBonus;
	private int lastCodeMove;
	public string userName;
	public int bestScore;
	private string phoneId;
	public bool useSound;
	public bool useShadow;
	public bool autoPlay;
	private Vector3 lookTargetIni;
	private Vector3 centerTargetIni;
	private GameObject bonusScreen;
	public bool tutorialMode;
	/// <summary>
	/// Fill level of the bonus bar, written straight into the bar texture's y offset. At 0.5 or
	/// more the multiplier is 6.
	/// </summary>
	private float bonusPoints;
	/// <summary>
	/// 1 selects the screensBR textures and 2 selects screensENG.
	/// </summary>
	public int selectedLanguage;
	public Texture2D[] screensBR;
	public Texture2D[] screensENG;
	public Texture2D[] screens;
	public ParticleSystem part;
	public ParticleSystem ballTrace;
	public Transform ballHoldR;
	public Transform ballHoldL;
	public Transform ballHoldHead;
	public Transform[] lookTargets;
	public HeadLook headLookScr;
	public AudioListener mainAudio;
	public AudioSource soundTrack;
	public AudioClip kickAudio;
	public AudioClip bonusAudio;
	public BallScript ballScr;
	public Transform[] levels;
	public Animator anim;
	public CamScript camScr;
	public ScoreAdd points;
	public Camera guiCam;
	public Transform scoreTxt;
	public Transform txtBonus;
	public Transform lookTarget;
	public Transform centerTarget;
	public GameObject menuScreen;
	public GameObject shadowCaster;
	public buttonSwitchSlide optionsShadow;
	public buttonSwitchSlide optionsSound;
	public GameObject optionsScreen;
	public TextMesh bestScoreTxt;
	public GameObject nameScreen;
	public GameObject bonusBar;
	public FacialAnimations faceAnim;
	public AnimEvents animEvent;
	public showX multiply;
	public TouchHandler touchHandler;
	public GrayscaleEffect grayFx;
	public GameObject finalScreen;
	public RankingList rankScr;
	public GameObject tutorial;
	public GameObject ranking;
	public GameObject loader;
	private Tutorial tutScr;
	public AdvertisementHandler adMobAndroid;
	/// <summary>
	/// Demo-mode flags. autoKick records that the opening kick was made, and canDoAuto turns true
	/// 0.4 s later so AutoPlay can react to the falling ball.
	/// </summary>
	private bool autoKick;
	private bool canDoAuto;
	/// <summary>
	/// Height band ("bot" or "mid") that the demo waits for before kicking. DoMove clears it at the
	/// end of each move so a new band is drawn.
	/// </summary>
	private string sortMove = String.Empty;
	/// <summary>
	/// Last multiplier announced, so ShowX and the bonus sound fire once per change.
	/// </summary>
	private int lastBonus;
	private float clickTime;
	private bool heading;
	private float distH;

	public virtual void Awake()
	{
		// Any system language other than Portuguese falls back to 2.
		string systemLanguage = Application.systemLanguage.ToString();
		if (systemLanguage == "Portuguese")
		{
			selectedLanguage = 1;
		}
		else
		{
			selectedLanguage = 2;
		}
		// The ad object is switched on one second later by LoadAdmob. Until then ShowAd and HideAd
		// do nothing.
		StartCoroutine_Auto( LoadAdmob() );
		// Must be set here because Start calls HudPosition and toggles bonusScreen.
		bonusScreen = bonusBar.transform.parent.gameObject;
	}

	/// <summary>
	/// Update starts this coroutine every frame while autoPlay is on, so each run makes at most one
	/// decision from the current ball position. The very first run kicks and waits 0.4 s before the
	/// demo reacts.
	/// </summary>
	public virtual IEnumerator AutoPlay()
	{
		float px = ball.localPosition.x;
		float py = ball.localPosition.y;
		if ( !autoKick )
		{
			StartCoroutine_Auto( DoMove("kickUpR") );
			autoKick = true;
			yield return ( new WaitForSeconds(0.4f) );
			canDoAuto = true;
		}
		// Only a falling ball gets kicked.
		if ( ball.rigidbody.velocity.y <= 0 && canDoAuto )
		{
			if ( sortMove == String.Empty )
			{
				float randForce = UnityEngine.Random.Range(0.2f, 1f);
				force = randForce * 20f;
				// Range(1, 5) returns 1 to 4, so "mid" is drawn one time in four and "bot"
				// otherwise. The force drawn here can be replaced by the value DoMove sets for the
				// move it starts.
				int randMove = UnityEngine.Random.Range(1, 5);
				if ( randMove == 4 )
				{
					sortMove = "mid";
				}
				else
				{
					sortMove = "bot";
				}
			}
			// Bands by local x. From 1.1 to 1.31 the demo uses a right kick-up, and from 1.32 to
			// 1.5 a left one. Below 1.1 it uses kickR. The last test only catches x ≥ 1.5, because
			// x = 1.48 already matched the left band. An x of 1.315 matches no band, so no kick is
			// made.
			if ( px >= 1.2f && px < 1.31f || px < 1.2f && px > 1.1f )
			{
				// "bot" waits until the ball falls below -12.6, while "mid" kicks earlier, below
				// -12.
				if ( sortMove == "bot" && py < -12.6f )
				{
					StartCoroutine_Auto( DoMove("kickUpR") );
				}
				else if ( sortMove == "mid" && py < -12f )
				{
					StartCoroutine_Auto( DoMove("kickUpR") );
				}
			}
			else if ( px >= 1.4f && px < 1.5f || px < 1.4f && px > 1.32f )
			{
				if ( sortMove == "bot" && py < -12.6f )
				{
					StartCoroutine_Auto( DoMove("kickUpL") );
				}
				else if ( sortMove == "mid" && py < -12f )
				{
					StartCoroutine_Auto( DoMove("kickUpL") );
				}
			}
			else if ( px < 1.1f )
			{
				if ( py < -12f )
				{
					StartCoroutine_Auto( DoMove("kickR") );
				}
			}
			else if ( px > 1.46f && py < -12f )
			{
				StartCoroutine_Auto( DoMove("kickL") );
			}
		}
	}

	public virtual IEnumerator StartAutoPlay()
	{
		// Short delay before the demo takes over again.
		yield return ( new WaitForSeconds(0.3f) );
		autoPlay = true;
	}

	/// <summary>
	/// Clears the per-round state. Setting newGame makes the next DoMove perform the opening kick.
	/// </summary>
	public virtual void ResetVariables()
	{
		lastCodeMove = 1;
		currentBonus = 1f;
		lastBonus = 0;
		clickStart = Vector2.zero;
		clickEnd = Vector2.zero;
		clickOnMove = Vector2.zero;
		canHit = false;
		actualMove = "none";
		holdBall = false;
		correctHit = "none";
		holdButton = false;
		grayFx.enabled = false;
		gameOver = false;
		currentPoints = 0;
		point2Add = 0f;
		// canRestart follows the menu's visibility, so while the menu shows, releases are taken as
		// button taps.
		if ( menuScreen.activeSelf )
		{
			canRestart = true;
		}
		else
		{
			canRestart = false;
		}
		bonusPoints = 0f;
		// Writes the zeroed bonusPoints into the texture offset so the bar shows empty.
		Vector2 barOffset = bonusBar.renderer.material.mainTextureOffset;
		barOffset.y = bonusPoints;
		bonusBar.renderer.material.mainTextureOffset = barOffset;
		newGame = true;
	}

	public virtual void ShowAd()
	{
		// Ads only show on Android, and only after LoadAdmob has activated the ad object.
		if ( Application.platform == RuntimePlatform.Android && adMobAndroid.gameObject.activeSelf )
		{
			AdvertisementHandler.ShowAds();
		}
	}

	public virtual void HideAd()
	{
		// Also skipped in demo mode, so ads stay up while the menu demo runs.
		if ( Application.platform == RuntimePlatform.Android && !autoPlay && adMobAndroid.gameObject.activeSelf )
		{
			AdvertisementHandler.HideAds();
		}
	}

	public virtual IEnumerator LoadAdmob()
	{
		yield return ( new WaitForSeconds(1) );
		adMobAndroid.gameObject.SetActive(true);
	}

	public virtual void Start()
	{
		// The screens array needs at least seven entries, indices 0 to 6, for the lookups below.
		if ( selectedLanguage == 1 )
		{
			screens = screensBR;
		}
		else if ( selectedLanguage == 2 )
		{
			screens = screensENG;
		}
		Transform menuContent = menuScreen.transform.Find("content");
		menuContent.renderer.material.mainTexture = screens[3];
		Transform finalBkg = finalScreen.transform.Find("menuBkg");
		finalBkg.renderer.material.mainTexture = screens[0];
		finalScreen.renderer.material.mainTexture = screens[1];
		nameScreen.renderer.material.mainTexture = screens[2];
		Transform rankingButtons = ranking.transform.Find("ButtonsImg");
		rankingButtons.renderer.material.mainTexture = screens[6];
		Transform rankingError = ranking.transform.Find("Error");
		rankingError.renderer.material.mainTexture = screens[5];
		Transform optionsBkg = optionsScreen.transform.Find("Bkg");
		optionsBkg.renderer.material.mainTexture = screens[4];
		phoneId = SystemInfo.deviceUniqueIdentifier;
		userName = PlayerPrefs.GetString("userName");
		bestScore = PlayerPrefs.GetInt("myBestScore");
		// GetInt returns 0 for a missing key, so sound and shadows stay off until a 1 has been
		// stored.
		int soundPref = PlayerPrefs.GetInt("useSound");
		int shadowPref = PlayerPrefs.GetInt("useShadow");
		if ( soundPref == 1 )
		{
			useSound = true;
			optionsSound.Active();
		}
		else
		{
			useSound = false;
			// Turning sound off pauses the whole AudioListener, not just the soundtrack.
			AudioListener.pause = true;
			optionsSound.Desactive();
		}
		if ( shadowPref == 1 )
		{
			useShadow = true;
			shadowCaster.SetActive(true);
			optionsShadow.Active();
		}
		else
		{
			// The shadow caster is only switched on in the branch above; this branch leaves it as
			// it is.
			useShadow = false;
		}
		HudPosition();
		Vector2 barOffset = bonusBar.renderer.material.mainTextureOffset;
		barOffset.y = bonusPoints;
		bonusBar.renderer.material.mainTextureOffset = barOffset;
		nameScreen.SetActive(false);
		bonusScreen.SetActive(false);
		optionsScreen.SetActive(false);
		tutScr = (Tutorial)tutorial.GetComponent(typeof(Tutorial));
		lookTargetIni = lookTarget.localPosition;
		centerTargetIni = centerTarget.localPosition;
		// Called while newGame still holds its initial true, so BackToMenu skips RestartGame. This
		// matters because ball is only assigned further down.
		BackToMenu();
		scoreTxt.gameObject.SetActive(false);
		QualitySettings.vSyncCount = 0;
		// Keeps the on-screen layout position, then parks the final screen at y = 20. Update lerps
		// it back to finalScreenPos on game over.
		finalScreenPos = finalScreen.transform.localPosition;
		Vector3 hiddenPos = finalScreen.transform.localPosition;
		hiddenPos.y = 20;
		finalScreen.transform.localPosition = hiddenPos;
		finalScreen.SetActive(false);
		playAgainBt = finalScreen.transform.Find("btPlayAgain");
		backMenuBt = finalScreen.transform.Find("btMenu");
		grayFx.enabled = false;
		part.Stop(true);
		anim.stabilizeFeet = true;
		// Layer 1 is the layer that ForceIdle cross-fades on.
		anim.SetLayerWeight(1, 1f);
		// Scene objects named "Ball" and "Player" must exist, or these lookups fail.
		ball = GameObject.Find("Ball").transform;
		boy = GameObject.Find("Player").transform;
		startBallZ = ball.position.z;
		startBallPos = ball.position;
		startRotation = anim.transform.rotation;
		startPosition = anim.transform.position;
		// Integer division, so a width of 1081 gives 540.
		middleScreen = Screen.width / 2;
		StartCoroutine_Auto( UnloadAssets() );
		StartCoroutine_Auto( StartAutoPlay() );
	}

	public virtual IEnumerator UnloadAssets()
	{
		yield return ( new WaitForSeconds( 3f ) );
		Resources.UnloadUnusedAssets();
	}

	public virtual void HudPosition()
	{
		// Takes the viewport corners just past the near plane so the HUD elements sit in front of
		// the GUI camera. The offsets that follow are in world units.
		Vector3 topLeft = guiCam.ViewportToWorldPoint(new Vector3( 0f, 1f, guiCam.nearClipPlane+0.1f));
		Vector3 topRight = guiCam.ViewportToWorldPoint(new Vector3( 1f, 1f, guiCam.nearClipPlane+0.1f));
		scoreTxt.position = new Vector3(topLeft.x + 0.3f, topLeft.y - 0.5f, topLeft.z);
		txtBonus.position = new Vector3(topRight.x - 0.7f, topRight.y - 0.5f, topRight.z);
		bonusScreen.transform.position = new Vector3(topLeft.x + 1, topLeft.y - 2.9f, topLeft.z);
	}

	public virtual void BonusBarControl()
	{
		// Runs from FixedUpdate. The bar does not move while the ball is held, in demo mode or in
		// the tutorial.
		if ( bonusPoints > 0f && !holdBall && !autoPlay && !tutorialMode )
		{
			Vector2 barOffset = bonusBar.renderer.material.mainTextureOffset;
			barOffset.y = bonusPoints;
			bonusBar.renderer.material.mainTextureOffset = barOffset;
			// Example: bonusPoints 0.35 gives ×4. Below 0.1 no branch runs, so currentBonus keeps
			// whatever value it had before.
			if ( bonusPoints >= 0.5f )
			{
				currentBonus = 6;
			}
			else if ( bonusPoints >= 0.4f )
			{
				currentBonus = 5;
			}
			else if ( bonusPoints >= 0.3f )
			{
				currentBonus = 4;
			}
			else if ( bonusPoints >= 0.2f )
			{
				currentBonus = 3;
			}
			else if ( bonusPoints >= 0.1f )
			{
				currentBonus = 2;
			}
			if ( currentBonus != lastBonus && currentBonus > 1f )
			{
				lastBonus = (int)currentBonus;
				StartCoroutine_Auto(multiply.ShowX((int)currentBonus));
				audio.PlayOneShot(bonusAudio, 0.6f);
			}
			// Drains currentBonus/600 per second. At ×6 the bar loses 0.01 per second, and at ×2
			// about 0.0033.
			bonusPoints -= currentBonus / 600f * Time.deltaTime;
		}
	}

	public virtual void Update()
	{
		// MotionFix runs before input so that moves start from the corrected positions.
		MotionFix();
		GetInputs();
		if ( gameOver )
		{
			if ( !canRestart )
			{
				finalScreen.transform.localPosition = Vector3.Lerp(finalScreen.transform.localPosition, finalScreenPos, Time.deltaTime * 5);
			}
			WaitRestart();
		}
		if ( autoPlay )
		{
			StartCoroutine_Auto( AutoPlay() );
		}
		// Escape quits only from the plain menu demo. Anywhere else it returns to the menu.
		if ( Input.GetKeyDown(KeyCode.Escape) )
		{
			if ( autoPlay && !optionsScreen.activeSelf )
			{
				Application.Quit();
			}
			else
			{
				ShowAd();
				BackToMenu();
				if ( useSound )
				{
					soundTrack.Play();
				}
			}
		}
		// Two different heights, 2.5 and 1.5, keep the face from flickering between expressions
		// near one threshold.
		if ( ball.position.y > 2.5f && faceAnim.actualAnim != "surprise" )
		{
			faceAnim.Do("surprise");
		}
		else if ( ball.position.y < 1.5f && faceAnim.actualAnim == "surprise" )
		{
			faceAnim.Do("littleSmile");
		}
	}

	public virtual void WaitRestart()
	{
	}

	public virtual void BackToMenu()
	{
		print("MENU");
		// The menu always runs the demo underneath it.
		autoPlay = true;
		menuScreen.SetActive(true);
		optionsScreen.SetActive(false);
		// Menu camera framing. The gameplay framing is restored later from lookTargetIni and
		// centerTargetIni.
		lookTarget.localPosition = new Vector3(0.5f, 0.96f, 2.14f);
		centerTarget.localPosition = new Vector3(0.5f, 1f, 0.25f);
		// Only a round in progress (newGame false) is reset, and afterwards the next tap is read
		// as a menu tap.
		if ( !newGame )
		{
			RestartGame();
			canRestart = true;
		}
		bonusScreen.SetActive(false);
		scoreTxt.gameObject.SetActive(false);
	}

	public virtual void ListenMenu()
	{
		RaycastHit hitInfo;
		// Casts from the GUI camera at the last touch position, up to 50 units.
		Ray ray = guiCam.ScreenPointToRay(touchHandler.lastPos);
		if ( Physics.Raycast(ray, out hitInfo, 50f) )
		{
			string name = hitInfo.transform.name;
			// Buttons act only after every finger has lifted. The target is chosen by the hit
			// object's name.
			if ( touchHandler.touchCount == 0 )
			{
				print("button>" + name);
				if ( name == "btPlayAgain" )
				{
					HideAd();
					RestartGame();
					return;
				}
				if ( name == "btReview" )
				{
					return;
				}
				if ( name == "btMenu" )
				{
					ShowAd();
					BackToMenu();
					if ( useSound )
					{
						soundTrack.Play();
					}
				}
				else if ( name == "btPlay" )
				{
					HideAd();
					BeginGame();
				}
				else if ( name == "btRanking" )
				{
					ShowAd();
					OpenRanking();
					soundTrack.Pause();
				}
				else if ( name == "btPractice" )
				{
					// Practice always opens the tutorial and marks it as practice once a best
					// score exists.
					HideAd();
					if ( bestScore > 0 )
					{
						tutScr.isPractice = true;
					}
					autoPlay = false;
					autoKick = false;
					canDoAuto = false;
					menuScreen.SetActive(false);
					lookTarget.localPosition = lookTargetIni;
					centerTarget.localPosition = centerTargetIni;
					RestartGame();
					soundTrack.Pause();
					tutorialMode = true;
					tutorial.SetActive(true);
					bonusScreen.SetActive(false);
					tutScr.DisableGame();
				}
				else if ( name == "btInstr" )
				{
					// Without a best score, the instructions button starts a normal game;
					// BeginGame then opens the tutorial itself because bestScore is 0.
					if ( bestScore > 0 )
					{
						HideAd();
						autoPlay = false;
						autoKick = false;
						canDoAuto = false;
						menuScreen.SetActive(false);
						lookTarget.localPosition = lookTargetIni;
						centerTarget.localPosition = centerTargetIni;
						RestartGame();
						soundTrack.Pause();
						tutorialMode = true;
						tutorial.SetActive(true);
						bonusScreen.SetActive(false);
						tutScr.MovesMenu();
						tutScr.DisableGame();
					}
					else
					{
						HideAd();
						BeginGame();
					}
				}
				else if ( name == "btOptions" )
				{
					ShowAd();
					OpenOptions();
				}
				else if ( name == "btExit" )
				{
					Application.Quit();
				}
				else if ( name == "btZera" )
				{
					ZeraTudo();
				}
				else if ( name == "btConfirm" )
				{
					SaveUsername();
				}
			}
		}
	}

	public virtual void SaveUsername()
	{
		// Placeholder text or an empty name is replaced by the device name, and "Player" is used
		// if that is empty too.
		if ( userName == "INSIRA SEU NOME" || userName == "INSERT YOUR NAME" || userName == String.Empty )
		{
			userName = SystemInfo.deviceName;
		}
		if ( userName == String.Empty )
		{
			userName = "Player";
		}
		PlayerPrefs.SetString("userName", userName);
		// Stores the current score as the best score without comparing, then uploads it through
		// saveInDB.
		PlayerPrefs.SetInt("myBestScore", currentPoints);
		bestScore = currentPoints;
		StartCoroutine_Auto( saveInDB() );
		nameScreen.SetActive(false);
	}

	public virtual void OpenOptions()
	{
		soundTrack.Pause();
		optionsScreen.SetActive(true);
		menuScreen.SetActive(false);
	}

	public virtual void OpenRanking()
	{
		ranking.SetActive(true);
		menuScreen.SetActive(false);
		// Deactivating the parent also stops this script's Update while the ranking is open.
		transform.parent.gameObject.SetActive(false);
	}

	public virtual void BackFromRanking()
	{
		ranking.SetActive(false);
		menuScreen.SetActive(true);
		transform.parent.gameObject.SetActive(true);
	}

	public virtual void BeginGame()
	{
		bonusScreen.SetActive(true);
		// autoPlay must be false before RestartGame so that it takes the in-game branch (HUD,
		// music, score display).
		autoPlay = false;
		autoKick = false;
		canDoAuto = false;
		menuScreen.SetActive(false);
		lookTarget.localPosition = lookTargetIni;
		centerTarget.localPosition = centerTargetIni;
		RestartGame();
		// A player with no best score gets the tutorial first.
		if ( bestScore == 0 )
		{
			soundTrack.Pause();
			tutorialMode = true;
			tutorial.SetActive(true);
			bonusScreen.SetActive(false);
			tutScr.DisableGame();
		}
		newGame = true;
		autoPlay = false;
	}

	public virtual void RestartGame()
	{
		// Outside the tutorial, a restart requires canTouch.
		if ( canTouch || tutorialMode )
		{
			newGame = true;
			if ( !tutorialMode && !optionsScreen.activeSelf && !autoPlay && useSound )
			{
				soundTrack.Play();
			}
			// Stops the ball fully before moving it back, so it does not carry old motion into the
			// new round.
			ball.rigidbody.velocity = Vector3.zero;
			ball.rigidbody.angularVelocity = Vector3.zero;
			ball.position = startBallPos;
			Vector3 hiddenPos = finalScreen.transform.localPosition;
			hiddenPos.y = 20;
			finalScreen.transform.localPosition = hiddenPos;
			finalScreen.SetActive(false);
			ResetVariables();
			if ( !autoPlay && !tutorialMode )
			{
				HideAd();
				bonusScreen.SetActive(true);
				scoreTxt.gameObject.SetActive(true);
				// ResetVariables has just zeroed point2Add, so this AddScore adds nothing and only
				// shows a score of 0.
				AddScore();
			}
		}
	}

	public virtual void GetInputs()
	{
		if ( touchHandler.touchCount > 0 )
		{
			// When a second finger lands, holdButton is cleared so Pressed runs again this frame
			// and clickStart restarts from the newest position.
			if ( touchHandler.touchCount > 1 && !doubleFinger )
			{
				doubleFinger = true;
				holdButton = false;
			}
			else if ( touchHandler.touchCount < 2 && doubleFinger )
			{
				Released(touchHandler.lastPos);
			}
			if ( !holdButton )
			{
				holdButton = true;
				Pressed(touchHandler.lastPos);
				CheckSide();
			}
			clickEnd = touchHandler.lastPos;
			GestureCheckContinuum();
		}
		else if ( holdButton )
		{
			holdButton = false;
			Released(touchHandler.lastPos);
		}
	}

	public virtual void CheckSide()
	{
		// Right half means "R", which selects left-leg moves such as kickUpL.
		if ( !mousePlay && clickStart != Vector2.zero )
		{
			if ( clickStart.x > middleScreen )
			{
				touchSide = "R";
			}
			else
			{
				touchSide = "L";
			}
		}
	}

	public virtual void Pressed(Vector2 v)
	{
		press2Action = true;
		gestureCurve = false;
		// Clears the swipe-shape tracking left from the previous gesture.
		gestureSideValue = Vector2.zero;
		clickStart = v;
		clickEnd = clickStart;
		clickTime = Time.time;
	}

	public virtual void Released(Vector2 v)
	{
		// Three cases. In menu or demo, the release is a button tap. A tutorial flag still set
		// after the tutorial object closed is just cleared. Otherwise the release is treated as a
		// game gesture.
		if ( canRestart || autoPlay )
		{
			ListenMenu();
		}
		else if ( tutorialMode && !tutorial.activeSelf )
		{
			tutorialMode = false;
		}
		else
		{
			power = 1;
			if ( !tutorialMode )
			{
				force = power;
			}
			else
			{
				force = power;
			}
			CheckSide();
			if ( !autoPlay && !gameOver )
			{
				CheckRelease(v);
			}
			press2Action = false;
			clickStart = Vector2.zero;
			clickEnd = Vector2.zero;
			if ( doubleFinger )
			{
				doubleFinger = false;
				clickStart = touchHandler.lastPos;
				clickEnd = clickStart;
			}
			gestureSide = false;
		}
		// In demo mode, once the camera target is back at its gameplay position, a release hands
		// control to the player.
		if ( autoPlay && lookTarget.localPosition == lookTargetIni )
		{
			autoPlay = false;
		}
	}

	public virtual void KeyPressed()
	{
		clickTime = Time.time;
	}

	public virtual void KeyReleased()
	{
		// Key input uses a fixed power of 20 in play. The tutorial supplies its own force instead.
		power = 20;
		if ( !tutorialMode )
		{
			force = power;
		}
		else
		{
			force = tutScr.force;
		}
	}

	public virtual void CheckRelease(Vector2 pos)
	{
		// Tests run in order and each match overwrites move, so later tests win. Priority from low
		// to high: tap, right swipe, left swipe, up swipe, two-finger down swipe, then the held
		// pose.
		string move = null;
		Vector2 end = pos;
		// Example: start (500,300), end (540,305), right side, one finger. The tap box gives
		// kickUpL. The right swipe then overrides it, since 540 > 520, giving kickL.
		if ( end.y < clickStart.y + maxTwist && end.y > clickStart.y - maxTwist && end.x < clickStart.x + maxTwist*2 && end.x > clickStart.x - maxTwist*2 )
		{
			if ( touchSide == "R" )
			{
				move = "kickUpL";
			}
			else
			{
				move = "kickUpR";
			}
		}
		if ( end.x > clickStart.x + setupDistance && end.y < clickStart.y + maxTwist && end.y > clickStart.y - maxTwist )
		{
			if ( touchSide == "R" )
			{
				if ( !doubleFinger )
				{
					move = "kickL";
				}
				else
				{
					move = "crossedLspin";
				}
			}
			else if ( !doubleFinger )
			{
				move = "crossedR";
			}
			else
			{
				move = "crossedLspin";
			}
		}
		if ( end.x < clickStart.x - setupDistance && end.y < clickStart.y + maxTwist && end.y > clickStart.y - maxTwist )
		{
			if ( touchSide == "L" )
			{
				if ( !doubleFinger )
				{
					move = "kickR";
				}
				else
				{
					move = "crossedRspin";
				}
			}
			else if ( !doubleFinger )
			{
				move = "crossedL";
			}
			else
			{
				move = "crossedRspin";
			}
		}
		if ( end.y > clickStart.y + setupDistance*2 && end.x < clickStart.x + maxTwist && end.x > clickStart.x - maxTwist )
		{
			if ( !doubleFinger )
			{
				// Longer up-swipes hit harder. Example: start y 300, end y 420 gives forceAdd 12.
				// Any other gesture resets forceAdd to 0.
				forceAdd = (end.y - clickStart.y) / 10f;
				if ( touchSide == "R" )
				{
					move = "kickUpL";
				}
				else
				{
					move = "kickUpR";
				}
			}
		}
		else
		{
			forceAdd = 0f;
		}
		if ( end.y < clickStart.y - setupDistance*2 && end.x < clickStart.x + maxTwist && end.x > clickStart.x - maxTwist && doubleFinger )
		{
			move = "360Turn";
		}
		// While the ball is held, any release throws or kicks it from the hold.
		if ( pose == "holdFoot" )
		{
			move = "holdFootKick";
		}
		else if ( pose == "onBack" )
		{
			move = "holdBackThrow";
		}
		if ( !String.IsNullOrEmpty(move) && press2Action )
		{
			StartCoroutine_Auto( DoMove(move) );
		}
	}

	public virtual void GestureCheckContinuum()
	{
		// A rightward swipe keeps pushing gestureSideValue outward. If it then moves back left
		// while above the start height, it counts as a curve.
		if ( clickEnd.x > clickStart.x + setupDistance )
		{
			gestureSide = true;
			if ( clickEnd.x < gestureSideValue.x )
			{
				if ( clickEnd.y > clickStart.y + setupDistance )
				{
					gestureCurve = true;
				}
			}
			else
			{
				gestureSideValue = clickEnd;
			}
		}
		if ( clickEnd.x < clickStart.x - setupDistance )
		{
			gestureSide = true;
			// The gestureSideValue.x > 0 check is needed because Pressed resets the value to zero,
			// and every leftward point would otherwise look like a reversal.
			if ( clickEnd.x > gestureSideValue.x && gestureSideValue.x > 0 )
			{
				if ( clickEnd.y > clickStart.y + setupDistance )
				{
					gestureCurve = true;
				}
			}
			else
			{
				gestureSideValue = clickEnd;
			}
		}
	}

	public virtual void MotionFix()
	{
		// Cancels any root motion from the animator. A Lerp with t = 1 is the same as snapping to
		// startPosition.
		if ( anim.transform.rotation != startRotation )
		{
			anim.transform.rotation = startRotation;
		}
		if ( anim.transform.position != startPosition )
		{
			anim.transform.position = Vector3.Lerp(anim.transform.position, startPosition, 1f);
		}
		if ( ball.rigidbody.velocity.y > maxForce )
		{
			Vector3 velocity = ball.rigidbody.velocity;
			velocity.y = maxForce;
			ball.rigidbody.velocity = velocity;
		}
		if ( ball.position.z != startBallZ && !holdBall )
		{
			// Pulls the ball back to its depth plane by a Time.deltaTime fraction each frame.
			ball.position = Vector3.Lerp(ball.position, new Vector3(ball.position.x, ball.position.y, startBallZ), Time.deltaTime);
		}
		if ( holdBall && followBall != null )
		{
			float distance = Vector3.Distance(followBall.position, ball.position);
			float holdRange;
			// The hold point captures the ball within 0.3, or 0.25 on the back.
			if ( pose == "onBack" )
			{
				holdRange = 0.25f;
			}
			else
			{
				holdRange = 0.3f;
			}
			// Snaps the ball onto the hold point only while it is still being drawn in.
			// movingToHold is cleared at the end of DoMove if the snap did not happen.
			if ( distance < holdRange && movingToHold )
			{
				ball.position = followBall.position;
				ball.rotation = Quaternion.identity;
				if ( tutorialMode )
				{
					tutScr.BallHold();
				}
			}
			else if ( pose == "holdFoot" && distance < holdRange + 0.06f && !movingToHold || pose == "onBack" && distance < holdRange - 0.15f && !movingToHold )
			{
				ball.rigidbody.AddForce(Vector3.up / 4f, ForceMode.VelocityChange);
				ball.rigidbody.AddForce(Vector3.right / 40f, ForceMode.VelocityChange);
				ball.rigidbody.AddTorque(-Vector3.forward * 1.5f, ForceMode.VelocityChange);
			}
		}
	}

	public virtual void FixedUpdate()
	{
		// Outside the range -0.35 to 0.3 from the player, the ball's sideways velocity is zeroed
		// so it cannot drift further away. Kinematic balls are skipped.
		float distance = boy.position.x - ball.position.x;
		float ballX = ball.position.x;
		if ( ( distance > 0.3f || distance < -0.35f ) && !ball.rigidbody.isKinematic )
		{
			Vector3 velocity = ball.rigidbody.velocity;
			velocity.x = 0f;
			ball.rigidbody.velocity = velocity;
			Vector3 position = ball.position;
			position.x = ballX;
			ball.position = position;
		}
		// Runs once per physics step, so the bar drain and the hit test use fixed-step time.
		BonusBarControl();
		CheckHitBall();
	}

	public virtual void CheckHitBall()
	{
		// A hit needs a falling ball, a ball location equal to correctHit, an open move window, no
		// hold and no game over.
		if ( ball.rigidbody.velocity.y <= 0 && ballScr.location == correctHit && canHit && !holdBall && !gameOver )
		{
			if ( tutorialMode )
			{
				print("ACERTO>" + correctHit + " " + ballScr.location);
				tutScr.Hit();
			}
			// Puts the hit particles 0.05 below the ball.
			part.transform.parent.position = ball.position;
			Vector3 partPosition = part.transform.parent.position;
			partPosition.y = partPosition.y - 0.05f;
			part.transform.parent.position = partPosition;
			part.Play(true);
			audio.PlayOneShot(kickAudio, 1f);
			AddScore();
			// Spin moves (codeMove 8) set 30 in DoMove, but the actual push here is replaced with
			// 10.
			if ( codeMove == 8 )
			{
				force = 10;
			}
			force += forceAdd;
			ball.rigidbody.AddForce( Vector3.up * force, ForceMode.VelocityChange);
			// torqueSide takes the values 0 to 3. 0 spins the ball backward, 1 adds an upward
			// impulse torque, and 2 or 3 spin it forward. The strength is force divided by 1 to 4.
			int torqueDivider = UnityEngine.Random.Range(1, 5);
			int torqueSide = UnityEngine.Random.Range(0, 4);
			if ( torqueSide == 0 )
			{
				ball.rigidbody.AddTorque( -Vector3.forward * ( force / torqueDivider ), ForceMode.VelocityChange);
			}
			else if ( torqueSide == 1 )
			{
				ball.rigidbody.AddTorque( Vector3.up * ( force / torqueDivider ), ForceMode.Impulse);
			}
			else
			{
				ball.rigidbody.AddTorque( Vector3.forward * ( force / torqueDivider ), ForceMode.VelocityChange);
			}
			float lateralForce;
			// Side and crossed moves push a fixed ±0.7, or ±0.3 when torqueSide is 0 or 1 outside
			// the tutorial. The impulse applied is that value divided by 15, so 0.7 becomes about
			// 0.047.
			if ( lateralMove == "r" )
			{
				if ( torqueSide > 1 || tutorialMode )
				{
					lateralForce = 0.7f;
				}
				else
				{
					lateralForce = 0.3f;
				}
			}
			else if ( lateralMove == "l" )
			{
				if ( torqueSide > 1 || tutorialMode )
				{
					lateralForce = -0.7f;
				}
				else
				{
					lateralForce = -0.3f;
				}
			}
			else
			{
				// Otherwise the push follows the offset from the body part. Example: ball 0.1
				// right of hitObj gives 0.2, and an impulse of about 0.013. For feet and knees in
				// the 1.24 to 1.4 band, the push is flipped or set to ±0.3.
				lateralForce = (ball.position.x - ballScr.hitObj.position.x) * 2f;
				if ( correctHit == "hitFootR" || correctHit == "hitKneeR" || correctHit == "hitFootL" || correctHit == "hitKneeL" )
				{
					if ( ball.rigidbody.velocity.x > 0 && ball.localPosition.x > 1.24f && ball.localPosition.x < 1.4f )
					{
						if ( torqueSide > 1 )
						{
							lateralForce = - lateralForce;
						}
						else
						{
							lateralForce = 0.3f;
						}
					}
					else if ( ball.rigidbody.velocity.x < 0 && ball.localPosition.x < 1.4f && ball.localPosition.x > 1.24f )
					{
						if ( torqueSide > 1 )
						{
							lateralForce = - lateralForce;
						}
						else
						{
							lateralForce = -0.3f;
						}
					}
				}
			}
			ball.rigidbody.AddForce(Vector3.right * ( lateralForce / 15f ), ForceMode.Impulse);
			lateralMove = String.Empty;
			kickAnimCount++;
			if ( kickAnimCount > 2 )
			{
				kickAnimCount = 0;
				int faceIndex = UnityEngine.Random.Range(0, sortAnim.Length);
				faceAnim.Do(sortAnim[faceIndex]);
			}
			// A hit during a big kick starts the camera sequence and clears the pose so it runs
			// once.
			if ( pose == "big" )
			{
				print("BIG");
				pose = "none";
				StartCoroutine_Auto( DoBigKick() );
			}
		}
	}

	public virtual void AddScore()
	{
		// Changing moves doubles the bar gain and multiplies the points. Example: lastCodeMove 1,
		// side kick worth 2, ×3 bonus: the bar gains 0.02 and the score gains 6. Repeating the
		// side kick gains 0.01 and 2. The bar always uses the unmultiplied value.
		if ( lastCodeMove != codeMove && !autoPlay )
		{
			bonusPoints += point2Add / 200f * 2f;
			point2Add *= currentBonus;
		}
		else
		{
			bonusPoints += point2Add / 200f;
		}
		// The score itself only changes in a live game. The demo and tutorial only move the bar.
		if ( !gameOver && !autoPlay && !tutorialMode )
		{
			currentPoints = (int)(currentPoints + point2Add);
			lastCodeMove = codeMove;
			StartCoroutine_Auto(points.ShowPoints((int)point2Add, currentPoints));
		}
	}

	public virtual IEnumerator Walk(string side)
	{
		if ( side == "right" )
		{
			// Pulses the animator State to 3 or 4 for 0.1 s, then back to idle.
			anim.SetInteger("State", 3);
		}
		else
		{
			anim.SetInteger("State", 4);
		}
		yield return ( new WaitForSeconds(0.1f) );
		anim.SetInteger("State", 0);
	}

	public virtual IEnumerator DoMove(string move)
	{
		// && binds tighter than ||. Outside the tutorial a new, different move is needed while the
		// game is not over; in the tutorial tutScr.canMove decides alone.
		if ( actualMove != move && !gameOver && !tutorialMode || tutorialMode && tutScr.canMove )
		{
			clickOnMove = clickEnd;
			actualMove = move;
			// Breaks off any running animation first, unless the ball is held.
			if ( !animEvent.inIdle && !holdBall )
			{
				ForceIdle();
			}
			int state = 0;
			float wait = 0f;
			// Opens the hit window that CheckHitBall tests. It closes about 0.4 s later at the end
			// of this coroutine.
			canHit = true;
			if ( move == "kickUpR" || move == "kickUpL" )
			{
				// The ball's height against levels[3] to levels[0] picks head, shoulder, knee or
				// foot, so levels needs four entries. Example: a ball between levels[1] and
				// levels[2] with kickUpR gives a right knee hit, state 2, 1 point, and codeMove 2
				// (12 when turned).
				if ( ball.position.y > levels[3].position.y )
				{
					force = 6f;
					if ( pose != "turned" )
					{
						headLookScr.ChangeTarget(lookTargets[0], ball);
					}
					state = 10;
					wait = 0f;
					correctHit = "hitHead";
					point2Add = ptHead;
					codeMove = 4;
				}
				else if ( ball.position.y > levels[2].position.y )
				{
					force = 6f;
					if ( pose != "turned" )
					{
						headLookScr.ChangeTarget(lookTargets[0], ball);
					}
					if ( move == "kickUpR" )
					{
						correctHit = "hitShoulderR";
						state = 15;
					}
					else
					{
						correctHit = "hitShoulderL";
						state = 16;
					}
					wait = 0f;
					point2Add = ptShoulder;
					codeMove = 5;
				}
				else if ( ball.position.y > levels[1].position.y )
				{
					force = 6f;
					if ( move == "kickUpR" )
					{
						correctHit = "hitKneeR";
						state = 2;
					}
					else
					{
						correctHit = "hitKneeL";
						state = 6;
					}
					wait = 0f;
					point2Add = ptKnee;
					if ( pose != "turned" )
					{
						codeMove = 2;
					}
					else
					{
						codeMove = 12;
					}
				}
				else if ( ball.position.y > levels[0].position.y && !newGame )
				{
					force = 6f;
					if ( move == "kickUpR" )
					{
						correctHit = "hitFootR";
						state = 1;
					}
					else
					{
						correctHit = "hitFootL";
						state = 5;
					}
					wait = 0f;
					if ( pose != "turned" )
					{
						codeMove = 1;
					}
					else
					{
						correctHit = "hitShin";
						codeMove = 13;
					}
					point2Add = ptFoot;
				}
				else
				{
					state = 0;
					wait = 0f;
					// Too low for any body part: no animation and no matching hit.
					correctHit = "noHit";
				}
			}
			else if ( move == "kickR" || move == "kickL" )
			{
				force = 8f;
				if ( move == "kickR" )
				{
					correctHit = "hitFootR";
					state = 7;
					lateralMove = "r";
				}
				else
				{
					correctHit = "hitFootL";
					state = 8;
					lateralMove = "l";
				}
				wait = 0f;
				point2Add = ptSideKick;
				if ( pose != "turned" )
				{
					codeMove = 3;
				}
				else
				{
					codeMove = 14;
				}
			}
			else if ( move == "crossedR" || move == "crossedL" )
			{
				force = 8f;
				if ( move == "crossedR" )
				{
					correctHit = "hitFootR";
					state = 18;
					// A crossed kick sends the ball to the opposite side of the kicking foot.
					lateralMove = "l";
				}
				else
				{
					correctHit = "hitFootL";
					state = 19;
					lateralMove = "r";
				}
				codeMove = 6;
				// Near the ground the crossed kick uses other animations and codeMove 7, so for
				// AddScore it counts as a different move from the higher one.
				if ( ball.position.y < levels[1].position.y + 0.2f )
				{
					if ( move == "crossedR" )
					{
						state = 22;
					}
					else
					{
						state = 23;
					}
					codeMove = 7;
				}
				wait = 0f;
				point2Add = ptCrossSideKick;
			}
			else if ( move == "crossedRspin" || move == "crossedLspin" )
			{
				force = 30f;
				if ( move == "crossedRspin" )
				{
					correctHit = "hitFootR";
					state = 21;
					lateralMove = "r";
				}
				else
				{
					correctHit = "hitFootL";
					state = 20;
					lateralMove = "l";
				}
				faceAnim.DenyLook();
				wait = 0f;
				point2Add = ptSideAnd360;
				codeMove = 8;
			}
			else if ( move == "holdFoot" )
			{
				// Later swipes are measured from where the hold began.
				clickStart = clickEnd;
				force = 0f;
				holdBall = true;
				// A touch on the right holds with the left foot. If touchSide is neither side,
				// followBall keeps its earlier value.
				if ( touchSide == "R" )
				{
					state = 25;
					followBall = ballHoldL;
				}
				else if ( touchSide == "L" )
				{
					state = 11;
					followBall = ballHoldR;
				}
				correctHit = "noHit";
				pose = "holdFoot";
				movingToHold = true;
				codeMove = 9;
			}
			else if ( move == "holdFootKick" )
			{
				force = 15f;
				state = 1;
				holdBall = false;
				correctHit = "noHit";
				codeMove = 9;
				// The kick only launches and scores if MotionFix has snapped the ball exactly onto
				// the hold point.
				if ( ball.position == followBall.position )
				{
					// Range(-10, 10) gives -10 to 9, and -2 to 2 are pushed out to ±3. So the
					// sideways push Vector3.right/randSide is at most 1/3 in size and never
					// divides by zero; randSide 1 becomes 3, giving 0.333.
					int randSide = UnityEngine.Random.Range(-10, 10);
					if ( randSide >= 0 && randSide < 3 )
					{
						randSide = 3;
					}
					else if ( randSide < 0 && randSide > -3 )
					{
						randSide = -3;
					}
					ball.rigidbody.AddForce(Vector3.right / randSide, ForceMode.VelocityChange);
					ball.rigidbody.AddForce(Vector3.up * force, ForceMode.VelocityChange);
					point2Add = ptHoldFoot;
					AddScore();
				}
				pose = "none";
			}
			else if ( move == "holdOnBack" )
			{
				clickStart = clickEnd;
				headLookScr.ChangeTarget(lookTargets[2], lookTargets[2]);
				pose = "onBack";
				force = 0f;
				state = 17;
				holdBall = true;
				followBall = ballHoldHead;
				correctHit = "hitBack";
				movingToHold = true;
				faceAnim.DenyLook();
				correctHit = "noHit";
				codeMove = 10;
			}
			else if ( move == "holdBackThrow" )
			{
				pose = String.Empty;
				// The throw launches with 20 only when the ball sits on the hold point; otherwise
				// force is 0 and the ball gets no push. ptHoldBack is added in both cases.
				if ( followBall != null && ball.position == followBall.position )
				{
					force = 20f;
				}
				else
				{
					force = 0f;
				}
				state = 1;
				anim.SetInteger("State", state);
				holdBall = false;
				yield return ( new WaitForSeconds(0.01f) );
				anim.SetInteger("State", 0);
				ball.rigidbody.AddForce(Vector3.up * force, ForceMode.VelocityChange);
				point2Add = ptHoldBack;
				AddScore();
				headLookScr.ChangeTarget(ball, ball);
				correctHit = "noHit";
				codeMove = 10;
			}
			else if ( move == "bigKick" )
			{
				// Raises the speed cap so MotionFix does not clip the force of 20. DoBigKick
				// restores the cap.
				maxForce = 40f;
				force = 20f;
				state = 13;
				pose = "big";
				correctHit = "hitFootR";
			}
			else if ( move == "360Turn" )
			{
				correctHit = "noHit";
				force = 0f;
				state = 14;
				point2Add = pt360;
				codeMove = 15;
				// The 360 turn scores as soon as it starts, without touching the ball.
				AddScore();
			}
			// Reads as newGame || (currentPoints == 0 && !autoPlay && !tutorialMode). Whatever
			// move was asked for, the first touch becomes a right-foot kick of force 10 worth
			// ptFoot. That makes currentPoints at least 1 in a live game, so the fallback stops
			// after it.
			if ( newGame || currentPoints == 0 && !autoPlay && !tutorialMode )
			{
				newGame = false;
				force = 10f;
				state = 1;
				wait = 0.1f;
				correctHit = "hitFootR";
				// Presets the ball's location so the hit test matches once the ball starts
				// falling.
				ballScr.location = correctHit;
				point2Add = ptFoot;
				codeMove = 1;
				anim.SetInteger("State", 1);
				ball.rigidbody.AddForce(Vector3.up * force, ForceMode.VelocityChange);
				AddScore();
				yield return ( new WaitForSeconds(0.3f) );
				anim.SetInteger("State", 0);
			}
			// Pulses the animator State. The state holds for wait or 0.1 s, returns to 0, and the
			// window stays open 0.3 s more.
			anim.SetInteger("State", state);
			animEvent.inIdle = false;
			if ( wait > 0f )
			{
				yield return ( new WaitForSeconds(wait) );
			}
			else
			{
				yield return ( new WaitForSeconds(0.1f) );
			}
			anim.SetInteger("State", 0);
			yield return ( new WaitForSeconds(0.3f) );
			actualMove = "none";
			canHit = false;
			// If the ball was not captured by the end of the move, capture stops and MotionFix
			// switches to the nudge branch.
			if ( followBall != null && ball.position != followBall.position )
			{
				movingToHold = false;
			}
			// The head follows the ball again, except in held or turned poses, which keep their
			// own look target.
			if ( pose != "turned" && pose != "onBack" && pose != "holdFoot" )
			{
				headLookScr.ChangeTarget(ball, ball);
				pose = "none";
			}
			sortMove = String.Empty;
		}
	}

	public virtual void ForceIdle()
	{
		// Both idles cross-fade over 0.05 s on layer 1.
		if ( pose == "turned" )
		{
			print("Peguei no ForceIdle");
			anim.CrossFade("IdleBack", 0.05f, 1);
		}
		else
		{
			anim.CrossFade("Idle1", 0.05f, 1);
		}
	}

	public virtual IEnumerator DoBigKick()
	{
		// The camera goes to the top view for 2 s, then back to the centre for 2 s before the cap
		// is restored.
		camScr.changeTarget("Top");
		faceAnim.Do("surprise");
		yield return ( new WaitForSeconds( 2f ) );
		camScr.changeTarget("Center");
		yield return ( new WaitForSeconds( 2f ) );
		// Restores the starting speed cap of 5 after a big kick.
		maxForce = 5f;
		faceAnim.Do("normal");
	}

	public virtual IEnumerator saveInDB()
	{
		string phpUrl = "http://ranking.example/projects/scores/rankingNew.php";
		WWWForm form = new WWWForm();
		// Posts the action, name, current points and device id as a form, waits for the request to
		// finish, then hides the loader. The response is not read.
		form.AddField("action", "insertPoints");
		form.AddField("userName", userName);
		form.AddField("points", currentPoints);
		form.AddField("phoneId", phoneId);
		WWW phpExecute = new WWW(phpUrl, form);
		yield return phpExecute;
		loader.SetActive(false);
		// If the menu demo came back during the upload, the menu is shown again.
		if ( autoPlay )
		{
			menuScreen.SetActive(true);
		}
	}

	public virtual IEnumerator GameOver()
	{
		// The full game-over sequence runs only after a real round has started: no newGame, not
		// already over, not in demo or tutorial.
		if ( !newGame && !gameOver && !autoPlay && !tutorialMode )
		{
			ball.rigidbody.velocity = Vector3.zero;
			bonusScreen.SetActive(false);
			// With no stored name, the name screen opens and the best score is left for
			// SaveUsername to store.
			if ( userName == String.Empty )
			{
				nameScreen.SetActive(true);
			}
			if ( currentPoints > bestScore && userName != String.Empty )
			{
				PlayerPrefs.SetInt("myBestScore", currentPoints);
				bestScore = currentPoints;
				StartCoroutine_Auto( saveInDB() );
			}
			anim.Play("Idle1", 1);
			soundTrack.Pause();
			ShowAd();
			faceAnim.Do("lose");
			finalScreen.SetActive(true);
			if ( selectedLanguage == 1 )
			{
				bestScoreTxt.text = "MELHOR PLACAR:" + bestScore;
			}
			else if ( selectedLanguage == 2 )
			{
				bestScoreTxt.text = "BEST SCORE:" + bestScore;
			}
			grayFx.enabled = true;
			gameOver = true;
			GameObject scoreValue = finalScreen.transform.Find("_ScoreTxt").gameObject;
			EasyFontTextMesh valueTxt = (EasyFontTextMesh)scoreValue.GetComponent(typeof(EasyFontTextMesh));
			valueTxt.Text = String.Empty + currentPoints;
			((EasyFontTextMesh)scoreTxt.GetComponent(typeof(EasyFontTextMesh))).Text = String.Empty;
			scoreTxt.gameObject.SetActive(false);
			// A held ball gets a short release animation pulse: State 2 from the foot, State 1
			// from the back.
			if ( pose != "turned" )
			{
				if ( pose == "holdFoot" )
				{
					anim.SetInteger("State", 2);
					yield return ( new WaitForSeconds(0.2f) );
					anim.SetInteger("State", 0);
				}
				else if ( pose == "onBack" )
				{
					anim.SetInteger("State", 1);
					yield return ( new WaitForSeconds(0.05f) );
					anim.SetInteger("State", 0);
				}
			}
			// Waits a second before accepting menu taps, so a touch that is still going on does
			// not press a button on the final screen.
			yield return ( new WaitForSeconds( 1f ) );
			canRestart = true;
		}
		else if ( autoPlay )
		{
			// In demo mode the round restarts at once and the demo resumes 0.3 s later.
			RestartGame();
			StartCoroutine_Auto( StartAutoPlay() );
		}
		else if ( tutorialMode )
		{
			canHit = false;
			tutScr.HitGround();
			holdBall = false;
			codeMove = 0;
		}
	}

	/// <summary>
	/// Wipes every PlayerPrefs key, including the sound and shadow settings, so the next Start
	/// reads them as off.
	/// </summary>
	public virtual void ZeraTudo()
	{
		PlayerPrefs.DeleteAll();
		userName = String.Empty;
		bestScore = 0;
		tutScr.isPractice = false;
		tutScr.ReadPrefs();
	}

	/// <summary>
	/// Steps through 0, 2, 4 and 8 and stays at 8. Any other value is left unchanged.
	/// </summary>
	public virtual void MoreAA()
	{
		if ( QualitySettings.antiAliasing == 0 )
		{
			QualitySettings.antiAliasing = 2;
		}
		else if ( QualitySettings.antiAliasing == 2 )
		{
			QualitySettings.antiAliasing = 4;
		}
		else if ( QualitySettings.antiAliasing == 4 )
		{
			QualitySettings.antiAliasing = 8;
		}
		print(QualitySettings.antiAliasing);
	}

	public virtual void LessAA()
	{
		// Steps down from 8 to 4, 2 and 0 and stays at 0.
		if ( QualitySettings.antiAliasing == 8 )
		{
			QualitySettings.antiAliasing = 4;
		}
		else if ( QualitySettings.antiAliasing == 4 )
		{
			QualitySettings.antiAliasing = 2;
		}
		else if ( QualitySettings.antiAliasing == 2 )
		{
			QualitySettings.antiAliasing = 0;
		}
		print(QualitySettings.antiAliasing);
	}
}
