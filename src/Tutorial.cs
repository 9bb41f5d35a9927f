/*
 * Runs an in-game tutorial and move-help overlay over the normal game, driven by Unity's per-frame
 * callbacks. Start places the left and right tip labels, loads one language's text arrays and then
 * deactivates the object, so Update only runs once MovesMenu or other callers activate it again.
 * Each frame, moveTips may pop a tip and slow time to a tenth, a new touch hides the tips, and a
 * ball that stops or stays low restarts play. Hit counts hits, and HitGround, after hitsToEnd
 * hits, runs TutorialEnd. TutorialEnd sets state to "end" after two seconds, so the next release
 * in ListenMenu reaches waitClick and leaves for the game. Time.timeScale is shared state, and
 * every exit path sets it back to 1.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Tutorial : MonoBehaviour{
	
	public GameObject backGround; 
	public Texture2D bkgTutorial;
	public GameObject scoreTxt;
	public GameObject finalScreen;
	public TouchScript touchScr;
	public GameObject mMenu;
	public Camera guiCam;
	public GameObject movesMenu;
		
	public Texture2D bloquedTex;
	public Texture2D bloquedTexENG;
	public Texture2D finishedBR;
	public Texture2D finishedENG;
	
	public AudioClip unlockAudio;
	public GameObject bonusScreen;
	public GameObject touchImg;
	public GameObject touchImgHold;
	public BallScript ballScr;
	public Transform ball;
	public TextMesh instrTxt;
	public TextMesh moveName;
	public TouchHandler touchHandler;
	public GameObject fadeObj;
	public Transform blocked;
	public AudioClip bonusAudio;
	public AudioSource soundTrack;
	public GameObject newMoveMsg;
	public Texture2D newMoveTexBR;
	public Texture2D newMoveTexENG;
	public ParticleSystem fx;
	public GameObject tapR;
	public GameObject tapL;
	public GameObject player;
	public GameObject bottonBlack;
	public GameObject endTutorialBkg;
	public Texture2D startBR;
	public Texture2D startENG;
	public GameObject btExit;
	
	private TextMesh tapRtxt;
	private TextMesh tapLtxt;
	
	private bool canStart;
	
	/// <summary>
	/// Hits needed to finish the tutorial; both Hit and HitGround compare totalHits against it, and
	/// Hit shows it as the denominator in the counter text.
	/// </summary>
	private int hitsToEnd=20;
	
	/// <summary>
	/// These lists are split on commas into arrays, and the code reads them by index, so the order
	/// of the entries matters: in the commands lists, index 0 is the tap hint, 1 the swipe hint, 2
	/// the hits label, and 3 to 6 are the help-menu texts.
	/// </summary>
	private string movesBR="CHUTE BAIXO,JOELHADA,CHUTE LATERAL,CABEÇADA,OMBRADA,CRUZADO LATERAL,CRUZADO BAIXO,CRUZADO COM GIRO,SEGURA NO PÉ,SEGURA NAS COSTAS,VIRAR DE COSTAS,,,,GIRO 360,VOLTA AO MUNDO";
	private string commandsBR="TOQUE,DESLIZE,ACERTOS,TOQUE AQUI PARA VOLTAR,PRATIQUE OS MOVIMENTOS À VONTADE,TOQUE PARA VOLTAR,EM BREVE";
	private string messagesBR="MUITO BEM!,ÓTIMO!,EXCELENTE!,AGORA COM O OUTRO PÉ,AGORA COM O OUTRO JOELHO,AGORA COM O OUTRO OMBRO,AGORA DO OUTRO LADO,VAMOS AO PRÓXIMO MOVIMENTO,USE QUALQUER LADO PARA CABEÇADA,ISSO AI!,USE QUALQUER LADO PARA SEGURAR A BOLA,AGORA TENTE ACERTAR A BOLA,AGORA UM CHUTE LATERAL,VIRE DE FRENTE";
	
	private string movesENG="LOW KICK,KNEE KICK,SIDE KICK,HEAD,SHOULDER,CROSS KICK,LOW CROSS KICK,CROSS FLIP,HOLD ON FOOT,HOLD ON BACK,TURN ON BACK,,,,360 TURN,ORBITING";
	private string commandsENG="TAP,SWIPE,HITS,TAP HERE TO BACK,YOU CAN PRACTICE THE MOVES FREELY,TOUCH TO BACK,COMING SOON";
	private string messagesENG="NICE!,GREAT!,EXCELLENT!,NOW THE OTHER FOOT,NOW THE OTHER KNEE,NOW THE OTHER SHOULDER,NOW THE OTHER SIDE,LET'S GO TO THE NEXT MOVE,YOU CAN USE BOTH SIDES OF THE SCREEN,THAT'S IT!,YOU CAN TOUCH LEFT OR RIGHT,NOW TRY TO HIT THE BALL,NOW A SIDE KICK,TURN TO FRONT";
	public float force;
	
	private string[] moveNames;
	private string[] commands;
	private string[] messages;
		
	
	/// <summary>
	/// TutorialEnd sets this to "end" and waitClick clears it back to "none", so a release only
	/// leaves the tutorial while it is "end".
	/// </summary>
	private string state="none";
	
	/// <summary>
	/// released is false between a touch-down seen in Update and the release seen in ListenMenu, so
	/// Touched and the release raycast each run once per touch.
	/// </summary>
	private bool released=true;
	private bool released2=true;
	
	private bool doubleTouch;
	
	private int currentMove;
	
	private UnityScript.Lang.Array newMoveList;
	
	private bool newPlayer;
	
	private Texture2D oldGameTexture;
	
	public bool isHelp;
	public bool isNewMove;
	
	private int lastMoveShowed;
	
	private Vector3 dropBallPos;
	private bool holdBall;
	
	private Vector3 pRleg=new Vector3(1.2f,-11,29.39f);
	private Vector3 pRSide=new Vector3(1.1f,-11,29.39f);
	
	private Vector3 pLleg=new Vector3(1.45f,-11,29.39f);
	private Vector3 pLSide=new Vector3(1.58f,-11,29.39f);
	
	private Vector3 pCenter=new Vector3(1.32f,-11,29.39f);
	
	private Quaternion swipeSide=new Quaternion(0,-0.7f,0.7f,0);
	private Quaternion swipeUp=new Quaternion(0.5f,0.5f,-0.5f,-0.5f);
	
	private bool waitingTouch;
	private int tryNumber;
	public bool canMove=false;
	
	private string swipe="none";
	
	private Vector3 leftTouchPos;
	private Vector3 rightTouchPos;
	private Vector3 rightCrossTouchPos;
	private Vector3 leftCrossTouchPos;
	private Vector3 upTouchPos;
	private Vector3 downTouchPos;
	
	private float iniY;
	
	
	private int totalHits;
	
	private int sequenceHits;
	
	public bool isPractice;
	
	public int actualMoveInt;
	
	public bool canTip=true;
	
	/// <summary>
	/// From this many hits on, kick tips switch from the tap hint to a swipe-up hint; with 8 hits a
	/// kick tip shows TAP, and with 9 it shows SWIPE.
	/// </summary>
	private int minHits=9;
	
	private bool ckFreeze;
	
	private string actualMove;
	
	private bool holding;
	
	private bool turned;
	
	public virtual void Start () 
	{
		print(">>"+touchImg.transform.localRotation);
		tapRtxt=tapR.transform.Find("txt").GetComponent<TextMesh>();
		tapLtxt=tapL.transform.Find("txt").GetComponent<TextMesh>();
		// Viewport x values of 0.25 and 0.75 put the two labels at the centre of the left and
		// right halves of the screen; only their x is changed.
		Vector3 leftView=guiCam.ViewportToWorldPoint(new Vector3(0.25f,1,guiCam.nearClipPlane+0.1f));
		float rightX=guiCam.ViewportToWorldPoint(new Vector3(0.75f,1,guiCam.nearClipPlane+0.1f)).x;
		Vector3 txtPos=tapRtxt.transform.position;
		txtPos.x=rightX;
		tapRtxt.transform.position=txtPos;
		txtPos=tapLtxt.transform.position;
		txtPos.x=leftView.x;
		tapLtxt.transform.position=txtPos;
		tapR.SetActive(false);
		tapL.SetActive(false);
		// Only languages 1 and 2 fill moveNames, commands and messages, and Tip, MovesMenu,
		// DisableGame and Hit index into these arrays.
		if(touchScr.selectedLanguage==1){
			moveNames=movesBR.Split(',');
			commands=commandsBR.Split(',');
			messages=messagesBR.Split(',');
		}
		else if(touchScr.selectedLanguage==2){
			moveNames=movesENG.Split(',');
			commands=commandsENG.Split(',');
			messages=messagesENG.Split(',');
		}
		// Swipe animation targets kept in touchImg's local space, sharing its current y and z.
		leftTouchPos=new Vector3(-2.7f,touchImg.transform.localPosition.y,touchImg.transform.localPosition.z);
		rightTouchPos=new Vector3(2.7f,touchImg.transform.localPosition.y,touchImg.transform.localPosition.z);
		rightCrossTouchPos=new Vector3(-1,touchImg.transform.localPosition.y,touchImg.transform.localPosition.z);
		leftCrossTouchPos=new Vector3(1,touchImg.transform.localPosition.y,touchImg.transform.localPosition.z);
		UpdatePos();
		gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Builds the up and down swipe targets one unit above and below wherever touchImg sits now, so
	/// Tip calls it after Swipe has moved the image.
	/// </summary>
	public virtual void UpdatePos () 
	{
		upTouchPos=new Vector3(touchImg.transform.localPosition.x,touchImg.transform.localPosition.y+1,touchImg.transform.localPosition.z);
		downTouchPos=new Vector3(touchImg.transform.localPosition.x,touchImg.transform.localPosition.y-1,touchImg.transform.localPosition.z);
	}
	
	public virtual void OnEnable () 
	{
		totalHits=0;
		sequenceHits=0;
		canStart=false;
		canMove=true;
		// A freeze check stopped by a deactivation during its wait starts again.
		ckFreeze=false;
	}
	
	public virtual void Awake () 
	{
		fx.Stop(true);
		// Resting height of the hint image, restored by Swipe each time a swipe hint is shown.
		iniY=touchImg.transform.localPosition.y;
		touchImg.SetActive(false);
		touchImgHold.SetActive(false);
		// Stores the game background before ChangeTutorial swaps in the tutorial texture, so that
		// ExitTutorial and BackToMenu can put it back.
		oldGameTexture=(Texture2D)backGround.renderer.material.mainTexture;
		movesMenu.SetActive(false);
		ReadPrefs();
	}
	
	public virtual void ReadPrefs (){
		int bestS=0;
		// An empty name together with a best score of 0 counts as a first run and writes default
		// preferences. A player counts as new whenever the stored best score is not above 0, and
		// HitGround writes 1 to that score when the tutorial is finished.
		if(string.IsNullOrEmpty(PlayerPrefs.GetString("userName")) && PlayerPrefs.GetInt("myBestScore")==0){
			PlayerPrefs.SetString("userName",string.Empty);
			PlayerPrefs.SetInt("useShadow",0);
			PlayerPrefs.SetInt("useSound",1);
			PlayerPrefs.SetInt("myBestScore",0);
		}
		else
			bestS=PlayerPrefs.GetInt("myBestScore");
		
		if(bestS>0)
			newPlayer=false;
		else
			newPlayer=true;
		
	}

	public virtual void ListenMenu ()
	{
		if(Input.GetKeyDown(KeyCode.Escape)){
			blocked.gameObject.SetActive(false);
			movesMenu.SetActive(false);
			BackToMenu();
		}
		// Acts on the frame when all touches end. It raycasts from the last touch position against
		// the GUI camera, up to 50 units away.
		if(!released && touchHandler.touchCount==0){
			
			released=true;
			
			RaycastHit hit;
			Ray ray=guiCam.ScreenPointToRay(touchHandler.lastPos);
			string newMoves=null;
			if(Physics.Raycast(ray,out hit,50)){
				string hitName=hit.transform.name;
				print("BTclicado>"+hitName);
				if(hitName=="btCrossK"){
				}
				else if(hitName=="btSpinKick"){
				}
				else if(hitName=="btSpinMove"){
				}
				else if(hitName=="btCrossLow"){
				}
				else if(hitName=="btExit"){
					blocked.gameObject.SetActive(false);
					movesMenu.SetActive(false);
					BackToMenu();
				}
				else if(hitName=="blankBkg"){
					// && binds before ||, so an active blocked panel alone is enough to return to
					// the menu.
					if(isHelp && movesMenu.activeSelf || blocked.gameObject.activeSelf){
						print("bbbb");
						blocked.gameObject.SetActive(false);
						movesMenu.SetActive(false);
						BackToMenu();
					}
					else if(endTutorialBkg.activeSelf && totalHits==0 && touchScr.bestScore==0)
						StartCoroutine(StartTutorial());
				}
				// Any hit object other than the background and btExit (which returns to the menu
				// above) goes through NewMove, which returns to the menu.
				if(hitName!=string.Empty && hitName!="blankBkg" && hitName!="btExit"){
					NewMove(newMoves);
					movesMenu.SetActive(false);
				}
			}
			// Called on every release; it does nothing unless TutorialEnd has already set state to
			// "end".
			waitClick();
		}
		
		else if(!released2 && touchHandler.touchCount==1){
			released2=true;
		}
	}
	
	public virtual void HoldBall () 
	{
		holdBall=true;
		// Kinematic stops physics from moving the ball, so Update can lerp it toward dropBallPos.
		ball.gameObject.rigidbody.isKinematic=true;
	}
	
	public virtual void ReleaseBall () 
	{
		holdBall=false;
		ball.gameObject.rigidbody.isKinematic=false;
		ball.gameObject.rigidbody.angularVelocity=Vector3.zero;
	}
	
	public virtual void Swipe (string rot,string side) 
	{
		if(side=="l"){
			Vector3 imgPos=touchImg.transform.position;
			// The left hint uses the unflipped texture: scale 1 with offset 0.
			imgPos.x=tapLtxt.transform.position.x;
			touchImg.transform.position=imgPos;
			touchImg.renderer.material.mainTextureScale=new Vector2(1,1);
			touchImg.renderer.material.mainTextureOffset=new Vector2(0,0);
			tapL.SetActive(true);
		}
		else if(side=="r"){
			Vector3 imgPos=touchImg.transform.position;
			imgPos.x=tapRtxt.transform.position.x;
			touchImg.transform.position=imgPos;
			if(rot=="side"){
				// A scale of -1 with an offset of 1 mirrors the texture horizontally; for "up" the
				// same trick flips it vertically.
				touchImg.renderer.material.mainTextureScale=new Vector2(-1,1);
				touchImg.renderer.material.mainTextureOffset=new Vector2(1,0);
			}
			else if(rot=="up"){
				touchImg.renderer.material.mainTextureScale=new Vector2(1,-1);
				touchImg.renderer.material.mainTextureOffset=new Vector2(0,1);
			}
			tapR.SetActive(true);
		}
		if(rot=="side")
			touchImg.transform.localRotation=swipeSide;
		else if(rot=="up")
			touchImg.transform.localRotation=swipeUp;
		// Only y is reset, because x was already set to the chosen label's x above.
		Vector3 localPos=touchImg.transform.localPosition;
		localPos.y=iniY;
		touchImg.transform.localPosition=localPos;
		touchImg.SetActive(true);
	}
	
	public virtual void Tip (string t) 
	{
		string tipText=null;
		// canTip is cleared here, so moveTips shows no further tip until canTip is set back to
		// true.
		if(canTip && canStart && !isPractice){
			// Slows the game to a tenth while the tip shows. The physics step shrinks with it,
			// 0.02 × 0.1 = 0.002, so physics keeps its usual number of steps per real second.
			Time.timeScale=0.1f;
			Time.fixedDeltaTime=0.02f*Time.timeScale;
			canTip=false;
			if(t=="kickR" || t=="shoulderR" || t=="head"){
				// Shoulder and head tips are always taps, while kick tips become swipes once
				// totalHits reaches minHits. Right-side moves point at the left label.
				if(totalHits<minHits || t=="shoulderR" || t=="head"){
					tipText=commands[0];
					tapL.SetActive(true);
				}
				else{
					tipText=commands[1];
					Swipe("up","l");
				}
			}
			else if(t=="kickL" || t=="shoulderL"){
				if(totalHits<minHits || t=="shoulderL"){
					tipText=commands[0];
					tapR.SetActive(true);
				}
				else{
					tipText=commands[1];
					Swipe("up","r");
				}
			}
			else if(t=="sideR"){
				tipText=commands[1];
				Swipe("side","l");
			}
			else if(t=="sideL"){
				tipText=commands[1];
				Swipe("side","r");
			}
		}
		UpdatePos();
		// When no tip was chosen, tipText is still null, so both labels are emptied.
		tapLtxt.text=tipText;
		tapRtxt.text=tipText;
	}
	
	public virtual void moveTips () 
	{
		// Tips are only considered while the ball is falling or still.
		if(ball.rigidbody.velocity.y<=0 && canTip){
			float bx=ball.localPosition.x;
			float by=ball.localPosition.y;
			// With r at 0, one frame in three, a tip in the two middle zones needs the ball below
			// -12.6; otherwise below -12 is enough, and the shoulder and head checks are reached.
			// For example, at x 1.25 and y -12.3 a kickR tip fires only on a frame where r is not
			// 0.
			int r=Random.Range(0,3);
			// The two ranges together are 1.1 < x < 1.31 (the right-side zone); the next branch is
			// 1.32 < x < 1.5 (the left-side zone).
			if((bx>=1.2f && bx<1.31f) || (bx<1.2f && bx>1.1f)){
				if(r==0){
					if(by<-12.6f){
						if(!isHelp)
							Tip("kickR");
						else
							Tip(actualMove);
					}
				}
				else if(by<-12.6f){
					if(!isHelp)
						Tip("kickR");
					else
						Tip(actualMove);
				}
				else if(by<-12){
					if(!isHelp)
						Tip("kickR");
					else
						Tip(actualMove);
				}
				else if(by<-11.75f && bx>1.15f && bx<1.2f)
					Tip("shoulderR");
				else if(by<-11.1f && bx>1.2f && bx<1.36f)
					Tip("head");
			}
			else if((bx>=1.4f && bx<1.5f) || (bx<1.4f && bx>1.32f)){
				if(r==0){
					if(by<-12.6f)
						Tip("kickL");
				}
				else if(by<-12.6f)
					Tip("kickL");
				else if(by<-12)
					Tip("kickL");
				else if(by<-11.75f && bx>1.41f && bx<1.47f)
					Tip("shoulderL");
				else if(by<-11 && bx>1.2f && bx<1.36f)
					Tip("head");
			}
			else if(bx<1.1f){
				if(by<-12.2f)
					Tip("sideR");
			}
			else if(bx>1.46f && by<-12.2f)
				Tip("sideL");
		}
	}
	
	void Update () {
		moveTips();
		// While the ball is held, it moves six times the frame time of the remaining distance
		// toward dropBallPos each frame.
		if(holdBall)
			ball.localPosition=Vector3.Lerp(ball.localPosition,dropBallPos,Time.deltaTime*6);
		if(doubleTouch){
			if(touchHandler.touchCount>1 && released2){
				released2=false;
				if(waitingTouch)
					FirstTouch();
			}
		}
		else{
			// Runs only on the first frame of a touch; released blocks repeats until ListenMenu
			// sees all fingers lifted.
			if(touchHandler.touchCount>0 && released){
				released=false;
				Touched();
				if(waitingTouch)
					FirstTouch();
			}
		}
		
		if(swipe!="none"){
			
			// The lerp factor uses scaled time: at 60 fps and timeScale 0.1, 1/60 × 0.1 × 40 ≈
			// 0.067 of the remaining distance per frame.
			float ft=40; 
			if(swipe=="left")
				touchImg.transform.localPosition=Vector3.Lerp(touchImg.transform.localPosition,leftTouchPos,Time.deltaTime*ft);
			else if(swipe=="right")
				touchImg.transform.localPosition=Vector3.Lerp(touchImg.transform.localPosition,rightTouchPos,Time.deltaTime*ft);
			else if(swipe=="rightCross")
				touchImg.transform.localPosition=Vector3.Lerp(touchImg.transform.localPosition,rightCrossTouchPos,Time.deltaTime*ft);
			else if(swipe=="leftCross")
				touchImg.transform.localPosition=Vector3.Lerp(touchImg.transform.localPosition,leftCrossTouchPos,Time.deltaTime*ft);
			else if(swipe=="up")
				touchImg.transform.localPosition=Vector3.Lerp(touchImg.transform.localPosition,upTouchPos,Time.deltaTime*ft);
			else if(swipe=="down")
				touchImg.transform.localPosition=Vector3.Lerp(touchImg.transform.localPosition,downTouchPos,Time.deltaTime*ft);
		}
		
		// A vertical speed of exactly 0 after at least one hit restarts play at once. A ball that
		// is merely low gets a delayed check instead, and ckFreeze keeps that check to one at a
		// time.
		if(ball.rigidbody.velocity.y==0 && sequenceHits>0){
			touchScr.RestartGame();
			sequenceHits=0;
		}
		else if(ball.position.y<0.085f && sequenceHits>0 && !ckFreeze)
			StartCoroutine(CheckFreeze());
		
		ListenMenu();
	}
	
	public virtual IEnumerator CheckFreeze ()
	{
		print("freeze");
		ckFreeze=true;
		// WaitForSeconds uses scaled time, so a tip's slow motion stretches this wait.
		yield return new WaitForSeconds(2);
		if(ball.position.y<0.085f){
			touchScr.RestartGame();
			sequenceHits=0;
		}
		ckFreeze=false;
	}
	
	public virtual void Touched () 
	{
		tapL.SetActive(false);
		tapR.SetActive(false);
		touchImg.SetActive(false);
	}
	
	public virtual void waitClick () 
	{
		print("eita"+state);
		// Reached only after TutorialEnd. New players go straight to the game, while others also
		// get RestartGame before JumpToGame.
		if(state=="end"){
			print("end");
			state="none";
			if(newPlayer){
				newPlayer=false;
				JumpToGame();
			}
			else{ 
				print("newmovelist>"+newMoveList);
				// newMoveList is never assigned in this class; when it is, it must hold at least
				// two items.
				if(newMoveList!=null){
					newMoveList.RemoveAt(0);
					newMoveList.RemoveAt(newMoveList.length-1);
				}
				touchScr.RestartGame();
				JumpToGame();
			}
		}
	}
	
	public virtual void NextMove () {}
	
	public virtual void ChangeTutorial () {
		backGround.renderer.material.mainTexture=bkgTutorial;
		// For a new player, hides the player, ball and texts behind the start screen; a tap on it
		// runs StartTutorial, which brings them back.
		if(newPlayer){
			canMove=false;
			canStart=false;
			player.SetActive(false);
			ball.gameObject.SetActive(false);
			bottonBlack.SetActive(false);
			instrTxt.gameObject.SetActive(false);
			moveName.gameObject.SetActive(false);
			if(touchScr.selectedLanguage==1)
				endTutorialBkg.renderer.material.mainTexture=startBR;
			else
				endTutorialBkg.renderer.material.mainTexture=startENG;
			endTutorialBkg.SetActive(true);
		}
	}
	
	public virtual void ExitTutorial () {
		player.SetActive(true);
		ball.gameObject.SetActive(true);
		bottonBlack.SetActive(true);
		instrTxt.gameObject.SetActive(true);
		moveName.gameObject.SetActive(true);
		if(touchScr.useSound)
			soundTrack.Play();
		Time.timeScale=1;
		Time.fixedDeltaTime=0.02f*Time.timeScale;
		bonusScreen.SetActive(true);
		backGround.renderer.material.mainTexture=oldGameTexture;
		touchScr.tutorialMode=false;
		newPlayer=false;
		touchScr.RestartGame();
		scoreTxt.SetActive(true);
		endTutorialBkg.SetActive(false);
		gameObject.SetActive(false);
	}
	
	public virtual void BackToMenu () {
		Time.timeScale=1;
		Time.fixedDeltaTime=0.02f*Time.timeScale;
		isHelp=false;
		touchScr.tutorialMode=false;
		backGround.renderer.material.mainTexture=oldGameTexture;
		mMenu.SetActive(true);
		ReleaseBall();
		touchScr.BackToMenu();
		touchScr.ShowAd();
		if(touchScr.useSound)
			soundTrack.Play();
		tapR.SetActive(false);
		tapL.SetActive(false);
		gameObject.SetActive(false);
	}
	
	public virtual void MovesMenu () {
		movesMenu.renderer.material.mainTexture=touchScr.screens[7];
		
		instrTxt.text=commands[5];
		moveName.text=commands[6];
		
		HoldBall();
		dropBallPos=pCenter;
		
		isHelp=true;
		
		isPractice=false;
		
		DisableGame ();
		
		
		// Activation runs OnEnable, which sets canMove to true, so canMove and canStart must be
		// cleared after this call.
		gameObject.SetActive(true);
		
		movesMenu.SetActive(true);
		
		canMove=false;
		
		canStart=false;
		
	}
	
	public virtual void JumpToGame () {
		fadeObj.SetActive(true);
		ExitTutorial();
	}
	
	public virtual void DisableGame () {
		mMenu.SetActive(false);
		scoreTxt.SetActive(false);
		ChangeTutorial();
		// MovesMenu sets isPractice to false before calling here, so on that path the exit button
		// stays hidden and its texts are kept.
		if(isPractice){
			btExit.SetActive(true);
			instrTxt.text=commands[4];
			moveName.text=commands[3];
		}
		else
			btExit.SetActive(false);
	}
	
	public virtual void NewMove (string moves) { 
		blocked.gameObject.SetActive(false);
		movesMenu.SetActive(false);
		BackToMenu();
	}
	
	public virtual IEnumerator StartTutorial () {
		if(newPlayer){
			player.SetActive(true);
			ball.gameObject.SetActive(true);
			bottonBlack.SetActive(true);
			instrTxt.gameObject.SetActive(true);
			moveName.gameObject.SetActive(true);
			endTutorialBkg.SetActive(false);
			// canStart stays false during this second, so Tip shows nothing until the scene is
			// back.
			yield return new WaitForSeconds(1);
			canStart=true;
			canMove=true;
		}
	}
	
	public virtual void NextNewMove (int n) { 
	}
	
	public virtual void ShowMove () {
	}
	
	public virtual void FirstTouch () {
	}
	
	public virtual void HitGround () {
		if(!isPractice){
			Time.timeScale=1;
			Time.fixedDeltaTime=0.02f*Time.timeScale;
			Touched();
			// Reaching hitsToEnd writes a best score of 1, which makes ReadPrefs treat the player
			// as not new on later launches.
			if(totalHits>=hitsToEnd){
				totalHits=0;
				PlayerPrefs.SetInt("myBestScore",1);
				touchScr.bestScore=1;
				StartCoroutine(TutorialEnd());
			}
		}
	}
	
	public virtual void BallHold () {
	}
	
	/// <summary>
	/// A finished turn counts as a hit.
	/// </summary>
	public virtual void Turned () {
		Hit();
	}
	
	public virtual void EndTurn () {
	}
	
	public virtual void End360 () {
	}
	
	public virtual IEnumerator TutorialEnd () {
		Time.timeScale=1;
		Time.fixedDeltaTime=0.02f*Time.timeScale;
		audio.PlayOneShot(bonusAudio,0.6f);
		player.SetActive(false);
		ball.gameObject.SetActive(false);
		bottonBlack.SetActive(false);
		instrTxt.gameObject.SetActive(false);
		moveName.gameObject.SetActive(false);
		if(touchScr.selectedLanguage==1)
			endTutorialBkg.renderer.material.mainTexture=finishedBR;
		else
			endTutorialBkg.renderer.material.mainTexture=finishedENG;
		endTutorialBkg.SetActive(true);
		// state becomes "end" only after this delay, so a release during these two seconds does
		// not leave the tutorial.
		yield return new WaitForSeconds(2);
		state="end";
	}
	
	public virtual void Hit () {
		totalHits+=1;
		sequenceHits+=1;
		if(!isPractice){
			Time.timeScale=1;
			Time.fixedDeltaTime=0.02f*Time.timeScale;
			// Builds the counter text from the hits label, for example "HITS 5 / 20"; at 20 hits,
			// tipping and moving stop.
			instrTxt.text=commands[2]+" "+totalHits+" / "+hitsToEnd;
			if(totalHits>=hitsToEnd){
				canStart=false;
				canMove=false;
			}
		}	
	}
	
	
	public virtual void Main () {}
}
