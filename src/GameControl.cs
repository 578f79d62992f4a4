/*
 * Runs one round of a grid-based driving game and its score screen. It builds floor tiles from
 * Base.map, flies the camera in, spawns the player at the birth tile, then places coins, gifts and
 * car-start effects on walkable tiles while counting seconds. The start is a callback chain:
 * gameStart, init, initCamera, initEnd, onGo. During play, FixedUpdate consumes flags held in
 * static Base fields (isDelHP, isGetGift, isGetNewCar) and clears each one. After Base.Game_Over
 * it counts up score, then time, then total, until the tally finishes or a touch skips it; either
 * way the high score is saved and the end buttons appear.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;

public class GameControl : MonoBehaviour {

	public Light mainLight;
	public AudioSource mainAudio;
	public GameObject[] Player;
	public GameObject CarStartEff;
	public GameObject[] Coins;
	public GameObject[] Gifts;
	public GameObject floor_main;
	public GameObject floor;
	public GameObject PanUI;    //UI的容器
    public GameObject PanScore;	//个人成绩的UI容器
	public GameObject img_Coin;
	public GameObject img_HP1;
	public GameObject img_HP2;
	public GameObject img_HP3;
	public GameObject img_GameGo;
	public GameObject img_Gameover;
	public GameObject img_GameoverHome;
	public GameObject img_GameoverRestart;
	public GameObject img_GameShare;
	public GameObject img_GameAds;
	public GameObject img_previou;
	public GameObject img_finish;
	private GameObject clickObj;
	public Text txtCoinScore;
	public Text txtFinishCoin;
	public Text txtGameOver;

	/// <summary>
	/// Shows the coin-direction arrow for show_previou_W units of Base.Play_Time after each coin
	/// spawn, starting at show_previou_S.
	/// </summary>
	private bool show_previou;
	private float show_previou_S;
	private float show_previou_W = 3f;

	public Text txtCoin;

	public Text txtShowCoin;
	/// <summary>
	/// showS, showT and showA mark the tally stage. They run score, then time, then total, with at
	/// most one set at a time.
	/// </summary>
	private bool showS;
	private int show_score;

	public Text txtShowTime;
	private bool showT;
	private int show_time;
	
	public Text txtShowAll;
	private bool showA;
	private int show_all;

	/// <summary>
	/// Set by showScoreOver once the tally is complete or skipped, which stops all tally work in
	/// FixedUpdate.
	/// </summary>
	private bool isSkip;

	private AsyncOperation async;
	/// <summary>
	/// Coins spawned this round. TimeToRun does nothing while it is 0, and on map 0 its low values
	/// select fixed spawn tiles.
	/// </summary>
	private int Coin_Count;
	public Text txtUpload;

	void Awake() {
		Application.targetFrameRate = 30;
		// Base.Camera_main must be set before initUI, gameStart and the camera tweens read it.
		Base.Camera_main = Camera.main;
		initUI ();

		// initAd only polls every 0.5 s until the ad service is initialized and the rewarded video
		// is ready.
		StartCoroutine (initAd ());
	}

	// Use this for initialization
	void Start () {
		// These handlers are removed again in OnDestroy.
		Everyplay.UploadDidStart += UploadDidStart;
		Everyplay.UploadDidProgress += UploadDidProgress;
		Everyplay.UploadDidComplete += UploadDidComplete;
		// Each button gets a press pulse on down and its action on click.
		EventTriggerListener.Get (img_GameoverHome).onDown = onMouseDown;
		EventTriggerListener.Get (img_GameoverRestart).onDown = onMouseDown;
		EventTriggerListener.Get (img_GameShare).onDown = onMouseDown;
		EventTriggerListener.Get (img_GameAds).onDown = onMouseDown;

		EventTriggerListener.Get (img_GameoverHome).onClick = onScoreHomeClick;
		EventTriggerListener.Get (img_GameoverRestart).onClick = onScoreRestartClick;
		EventTriggerListener.Get (img_GameShare).onClick = onGameShareClick;
		EventTriggerListener.Get (img_GameAds).onClick = onGameAdsClick;

		gameStart ();
	}

	void FixedUpdate() {
		// Once the game is over, only the tally runs; the gameplay flags further down are ignored.
		if (Base.Game_Over) {
			if(!isSkip){
				getFingerGesture();

				if(showS){
					// Score stage. For example, with Base.Score 15 it counts 0, 2, …, 14, then
					// clamps to 15; the next tick sees it reached and moves to the time stage.
					if( show_score >= Base.Score) {
						showS = false;
						showT = true;
						showOverScore();
					}else{
						if(Base.Score>10){
							show_score += 2;
						}else{
							show_score +=1;
						}
						
						if(show_score >= Base.Score){
							show_score = Base.Score;
						}
						showOverScore ();
					}
				}
				
				if(showT){
					if( show_time >= Base.Play_Time) {
						showT = false;
						showA = true;
						showOverTime();
					}else{
						// Time stage. For example, with Play_Time 57 it counts 0, 10, …, 50, then
						// clamps to 57.
						if(Base.Play_Time>50){
							show_time += 10;
						}else{
							show_time += 2;
						}
						
						if(show_time >= Base.Play_Time){
							show_time = Base.Play_Time;
						}
						showOverTime ();
					}
				}

				if(showA){
					// Total = Play_Time + Score × CoinScore, for example 57 + 15 × 2 = 87. With
					// large inputs the step of 500 reaches it at once; reaching it calls
					// showScoreOver, which ends the tally.
					if( show_all >= Base.Play_Time + (Base.Score*Base.CoinScore)) {
						showScoreOver();
					}else{
						if(show_score>10 || Base.Play_Time > 50){
							show_all += 500;
						}else{
							show_all +=10;
						}
						
						if(show_all >= Base.Play_Time + (Base.Score*Base.CoinScore)){
							show_all = Base.Play_Time + (Base.Score*Base.CoinScore);
						}
						showOverAll ();
					}
				}
			}
			return;
		}
		if (Base.isDelHP) {
			showHP();
			Base.isDelHP = false;
			// When a car's HP runs out, this requests prefab index 0. The isGetNewCar block below
			// handles the request in this same tick.
			if(Base.Player_Car){
				if(Base.Player_Car_HP <= 0){
					Base.GetNewCar = 0;
					Base.isGetNewCar = true;
					Base.Player_Car = false;
				}
			}else{
				// At 0 HP the run stops and the banner slides to screen centre over 2.5 s; onOver
				// runs when the tween completes.
				if(Base.Player_HP<=0){
					img_HP1.SetActive(false);
					img_HP2.SetActive(false);
					img_HP3.SetActive(false);
					Base.Game_Run = false;
					if(!Base.isClear){
						txtGameOver.text = "GameOver";
					}else{
						txtGameOver.text = "GameClear";
					}
					img_Gameover.SetActive(true);
					img_Gameover.transform.DOMoveX(Screen.width/2, 2.5f).SetEase(Ease.OutCirc).OnComplete(onOver);
				}
			}
		}
		// On a pickup, the score text is refreshed, the next coin is spawned and one car-start
		// effect is added.
		if (Base.isGetGift) {
			showScore();
			Base.isGetGift = false;
			initCoin();
			initCar ();
		}
		if (Base.isGetNewCar) {
			Base.isGetNewCar = false;
			
			// The replacement keeps the old x and z. initPlayer raises isDelHP, so the HP icons
			// are redrawn on the next tick.
			float newx = Base.Player.transform.position.x;
			float newz = Base.Player.transform.position.z;
			Player_Control pc = Base.Player.GetComponent<Player_Control>();
			pc.setDestroy ();
			initPlayer(Base.GetNewCar,newx,newz);
		}
		if (show_previou) {
			showCoin();
			// Hides the arrow once show_previou_W has elapsed since the last coin spawn.
			if(Base.Play_Time - show_previou_S >= show_previou_W){
				show_previou = false;
				img_previou.SetActive(false);
			}
		}
	}

	void gameStart () {
		// Places the camera high above the map looking straight down, as the start of the fly-in.
		Base.Camera_main.transform.position = new Vector3 (Base.cameraX, 200, Base.cameraZ);
		Base.Camera_main.transform.rotation = Quaternion.Euler (new Vector3 (270f, 0f, 0f));
		if (Base.isMusic) {
			mainAudio.Play ();
		}
		initUI ();
		if (Base.Map_Index == 0) {
			Base.Player_Dir = 3;
		}else{
			// The integer Random.Range excludes its maximum, so the direction is 1 to 4; map 0
			// always starts with 3.
			Base.Player_Dir = Random.Range(1,5);
		}
		
		// Starts the callback chain that ends in onGo.
		StartCoroutine(init ());
	}

	/// <summary>
	/// Resets Base, builds the floor, and leaves PanUI visible with every other listed image
	/// hidden.
	/// </summary>
	void initUI () {
		Base.init ();
		CreateFloor ();
		txtUpload.text = string.Empty;
		txtCoinScore.text = "x" + Base.CoinScore;
		PanUI.SetActive (false);
		PanScore.SetActive (false);
		img_Coin.SetActive (false);
		img_HP3.SetActive (false);
		img_HP2.SetActive (false);
		img_HP1.SetActive (false);
		img_GameGo.SetActive (false);
		img_Gameover.SetActive (false);
		img_GameoverHome.SetActive (false);
		img_GameoverRestart.SetActive (false);
		img_GameShare.SetActive (false);
		img_GameAds.SetActive (false);
		img_finish.SetActive (false);
        PanUI.SetActive (true);
		img_previou.SetActive (false);
	}

	void initPlayer(int CarIndex,float x,float z){
		// Index 0 is the starting prefab; any higher index is treated as a car, and its HP goes to
		// Player_Car_HP instead of Player_HP.
		GameObject go = (GameObject)Instantiate (Player[CarIndex], new Vector3(x,Base.CarHeight,z), Quaternion.identity);
		Player_Control pc = go.GetComponent<Player_Control> ();
		pc.now_dir = Base.Player_Dir;
		pc.next_dir = pc.now_dir;
		
		if (CarIndex > 0) {
			Base.Player_Car_HP = pc.HP;
			Base.Player_Car = true;
		}
		Base.Player = go;
		// Raises isDelHP so FixedUpdate redraws the HP icons from the new object's values.
		Base.isDelHP = true;
	}

	void initCar(){
		// Base.FPoint holds only tiles with map value 1. On map 0 the first three coin counts
		// override the index with fixed entries, so FPoint must hold more than 920 tiles there.
		int bindex = Random.Range (0, Base.FPoint.Count);
		if (Base.Map_Index == 0) {
			if(Coin_Count == 0){
				bindex = 123;
			}else if(Coin_Count == 1){
				bindex = 80;
			}else if(Coin_Count == 2){
				bindex = 920;
			}
		}
		GameObject fb = (GameObject)Base.FPoint [bindex];
		Instantiate (CarStartEff, new Vector3(fb.transform.position.x,Base.CarHeight,fb.transform.position.z), Quaternion.identity);
	}

	void initGift(int giftIndex){
		if (Gifts.Length < 1) {
			return;
		}
		// On map 0, gift 7 goes to the birth tile, and other gifts go to fixed FPoint entry 722
		// while getAds is set. Callers use indexes 0 to 7, so Gifts needs eight prefabs unless it
		// is empty.
		int bindex = Random.Range (0, Base.FPoint.Count);
		GameObject fb;
		if (Base.Map_Index == 0) {
			if(giftIndex == 7){
				fb = Base.Birth_Point;
			}else if(Base.getAds){
				bindex = 722;
				fb = (GameObject)Base.FPoint [bindex];
			}else{
				fb = (GameObject)Base.FPoint [bindex];
			}
		} else {
			fb = (GameObject)Base.FPoint [bindex];
		}
		
		Instantiate (Gifts[giftIndex], new Vector3(fb.transform.position.x,Base.CarHeight,fb.transform.position.z), Quaternion.identity);
	}

	void initCoin() {
		int cindex = Random.Range (0, Coins.Length);
		// On map 0 the first two coins use fixed tiles 930 and 940; later coins use a random tile.
		int bindex = Random.Range (0, Base.FPoint.Count);
		if (Base.Map_Index == 0) {
			if(Coin_Count == 0){
				bindex = 930;
			}else if(Coin_Count == 1){
				bindex = 940;
			}
		}
		Coin_Count ++;

		GameObject fb = (GameObject)Base.FPoint [bindex];
		GameObject co = (GameObject)Instantiate (Coins [cindex], new Vector3 (fb.transform.position.x, Base.CarHeight, fb.transform.position.z), Quaternion.identity);
		// Base.Coin is the target that showCoin points the arrow at.
		Base.Coin = co;
		show_previou = true;
		show_previou_S = Base.Play_Time;
		// The count includes the first coin from onGo. For example, with ClearCoin 10 the eleventh
		// spawn spawns gift 7, shows the finish image and doubles CoinScore.
		if ((Coin_Count) == Base.ClearCoin + 1) {
			initGift(7);
			img_finish.SetActive(true);
			Base.CoinScore *= 2;
			txtCoinScore.text = "x" + Base.CoinScore;
		}
	}

	IEnumerator init(){
		// After a 0.5 s pause, zooms to CameraFOV over 0.8 s and then tilts the camera.
		yield return new WaitForSeconds(0.5f);
		Base.Camera_main.DOFieldOfView (Base.CameraFOV, 0.8f).OnComplete(initCamera);
	}

	void initCamera() {
		// Tilts to 63° while dropping to height 50; initEnd runs when the 2 s move completes.
		Base.Camera_main.transform.DORotate (new Vector3 (63f, 0, 0), 1f);
		Base.Camera_main.transform.DOMove (new Vector3 (Base.cameraX, 50, Base.cameraZ), 2f).OnComplete (initEnd);
	}

	void initEnd() {
		GameObject fb = Base.Birth_Point;
		// The player starts as prefab 0 on the birth tile, and its HP becomes the round's
		// Player_HP.
		initPlayer (0, fb.transform.position.x, fb.transform.position.z);
		Player_Control pc = Base.Player.GetComponent<Player_Control> ();
        Base.Player_HP = pc.HP;

		img_GameGo.SetActive (true);
		// onGo runs after the Go banner reaches screen centre.
		img_GameGo.transform.DOMoveX ((Screen.width/2), 0.8f).SetEase (Ease.OutCirc).OnComplete(onGo);
	}
	
	/// <summary>
	/// Resets counters for a new round; Coin_Count must be 0 before initCoin so the fixed spawn
	/// points of map 0 apply.
	/// </summary>
	void onGo(){
		img_GameGo.SetActive (false);
		img_Coin.SetActive (true);
		
		show_score = 0;
		show_time = 0;
		show_all = 0;
		isSkip = false;
		Coin_Count = 0;
		
		showHP ();
		initCar ();
		initCoin ();
		// An ad reward adds one extra random gift (index 2 to 6) and is cleared, so a later start
		// does not repeat it.
		if (Base.getAds) {
			initGift(Random.Range(2,7));
			Base.getAds = false;
		}
		initGift (0);
		initGift (1);
		showScore ();
		
		showA = false;
		showT = false;
		showS = false;

		Base.Game_Run = true;
		// Ticks once per second from now on; onOver cancels it.
		InvokeRepeating ("TimeToRun", 0f, 1f);

		mainLight.transform.DORotate (new Vector3 (150, 0, 0), 3000);

		try {
			// Recording errors are swallowed so the round still starts.
			Everyplay.StartRecording();
		} catch {
		}
	}
	
	void TimeToRun() {
		if (Coin_Count == 0) {
			return;
		}
		// Play_Time counts whole seconds. For example, with SecToNewCar 10, every tenth tick adds
		// a car effect and resets the countdown.
		Base.Play_Time += 1;
		Base.SecToNewCar_Now -= 1;
		if (Base.SecToNewCar_Now <= 0) {
			Base.SecToNewCar_Now = Base.SecToNewCar;
			initCar();
		}
	}

	void showHP(){
		int HP = Base.Player_HP;
		if(Base.Player_Car){
			HP = Base.Player_Car_HP;
		}
		// HP values outside 1 to 3 leave the icons unchanged; HP at 0 is handled in FixedUpdate,
		// which hides all three.
		if (HP == 3) {
			img_HP1.SetActive (true);
			img_HP2.SetActive (true);
			img_HP3.SetActive (true);
		} else if (HP == 2) {
			img_HP1.SetActive (true);
			img_HP2.SetActive (true);
			img_HP3.SetActive (false);
		} else if (HP == 1) {
			img_HP1.SetActive (true);
			img_HP2.SetActive (false);
			img_HP3.SetActive (false);
		}
	}

	void showScore(){
		txtCoin.text = Base.Score.ToString ();
	}

	void showOverScore(){
		txtShowCoin.text = show_score.ToString ();
	}

	void showOverTime(){
		txtShowTime.text = show_time.ToString ();
	}
	
	void showOverAll(){
		txtShowAll.text = show_all.ToString ();
	}

	void showCoin(){
		if (Base.Touch_Type) {
			return;
		}
		img_previou.SetActive (true);
		// Takes the bearing of the coin-to-player vector in degrees, subtracts the player's z
		// rotation and wraps the result into 0 to 360. For example, a player straight along +z
		// from the coin with no rotation gives 0, so the image z is −90.
		Vector3 point = Base.Player.transform.position - Base.Coin.transform.position;
		float angle = Mathf.Atan2 (point.x, point.z) * Mathf.Rad2Deg;
		float result = angle - Base.Player.transform.rotation.eulerAngles.z;
		if (result < 0f) {
			result += 360f;
		}
		RectTransform rt = img_previou.GetComponent<RectTransform> ();
		rt.eulerAngles = new Vector3(180f,0,result-90);
	}

	void onOver() {

		// Stops the clock, snaps the field of view and, unless Touch_Type is set, returns the
		// camera to the top-down view. Setting Game_Over switches FixedUpdate to the tally, which
		// starts at the score stage.
		CancelInvoke ("TimeToRun");
		Base.Camera_main.DOFieldOfView (1f, 0.2f);
		if (!Base.Touch_Type) {
			Base.Camera_main.transform.position = new Vector3 (Base.cameraX, 200, Base.cameraZ);
			Base.Camera_main.transform.rotation = Quaternion.Euler (new Vector3 (270f, 0f, 0f));
		}
		Base.Game_Over = true;
		PanUI.SetActive(false);
		PanScore.SetActive(true);

		showOverScore();
		showOverTime();
        showOverAll();
        showS = true;

	}

	void onScoreHomeClick(GameObject go) {
		StartCoroutine (loadScene ("logo"));
	}

	void onScoreRestartClick(GameObject go){
		// Restarts in the same scene by rerunning the full start chain.
		gameStart ();
	}

	void onGameShareClick(GameObject go){
		setEveryPlayShowSharing ();
	}

	void onGameAdsClick(GameObject go) {
		if (Advertisement.IsReady ("rewardedVideo")) {
			var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show ("rewardedVideo", options);
		}
	}

	IEnumerator initAd() {
		while (!Advertisement.isInitialized || !Advertisement.IsReady("rewardedVideo")) {
			yield return new WaitForSeconds (0.5f);
		}
	}

	void HandleShowResult(ShowResult result){
		// Every outcome restarts the round; only a finished ad sets getAds, which onGo and
		// initGift consume.
		switch (result){
		case ShowResult.Finished:
			Debug.Log ("The ad was successfully shown.");
			Base.getAds = true;
			break;
		case ShowResult.Skipped:
			Debug.Log ("The ad was skipped before reaching the end.");
			Base.getAds = false;
			break;
		case ShowResult.Failed:
			Debug.LogError ("The ad failed to be shown.");
			Base.getAds = false;
			break;
		}
		gameStart ();
	}

	void onMouseDown(GameObject go){
		clickObj = go;
		// Scales the pressed button to 1.5 over 0.5 s, then back to 1 over 0.1 s; clickObj holds
		// the last pressed button.
		go.transform.DOScale(1.5f,0.5f).OnComplete (onMouseUp);
	}

	void onMouseUp(){
		if (clickObj != null) {
			clickObj.transform.DOScale(1.0f,0.1f);
		}
	}

	private IEnumerator loadScene(string scene){
		async = SceneManager.LoadSceneAsync (scene);
		yield return async;
		
	}

	void CreateFloor() {
		int[][] map = Base.map;
		float startX = Base.startX;
		float startY = Base.startY;
		// Row i moves toward −z and column j toward +x, each by Base.step. For example, cell
		// [2][3] sits at (startX + 3·step, 0, startY − 2·step) and is named "2:3".
		for (int i=0; i<=(map.Length - 1); i ++) {
			for (int j=0; j<=(map[i].Length - 1); j ++) {
				if(map[i][j] > 0){
					GameObject go = (GameObject)Instantiate (floor, Vector3.zero, Quaternion.identity);
					go.transform.parent = floor_main.transform;
					go.transform.localPosition = new Vector3 (startX + j * Base.step,0, startY - i * Base.step);
					go.name = i+":"+j;
					FPoint fp = go.GetComponent<FPoint>();
					fp.mapData = map[i][j];
					if(fp.mapData == 1){
						Base.FPoint.Add(go);
					}
					if(fp.mapData == 99){
						Base.Birth_Point = go;
					}

					// Exits start closed. Codes 1, 11 and 99 open all four sides; two-digit codes
					// open the two sides they list (1 up, 2 right, 3 down, 4 left); 6 to 9 open
					// three sides; any other positive code stays closed.
					fp.isUp = false;
					fp.isRight = false;
					fp.isDown = false;
					fp.isLeft = false;
					switch(map[i][j]){
					case 11:
					case 1:
					case 99:
						fp.isUp = true;
						fp.isRight = true;
						fp.isDown = true;
						fp.isLeft = true;
						break;
					case 12:
						fp.isUp = true;
						fp.isRight = true;
						break;
					case 13:
						fp.isUp = true;
						fp.isDown = true;
						break;
					case 14:
						fp.isUp = true;
						fp.isLeft = true;
						break;
					case 23:
						fp.isRight = true;
						fp.isDown = true;
						break;
					case 24:
						fp.isRight = true;
						fp.isLeft = true;
						break;
					case 34:
						fp.isDown = true;
						fp.isLeft = true;
						break;
					case 6:
						fp.isUp = true;
						fp.isRight = true;
						fp.isDown = true;
						break;
					case 7:
						fp.isUp = true;
						fp.isRight = true;
						fp.isLeft = true;
						break;
					case 8:
						fp.isUp = true;
						fp.isDown = true;
						fp.isLeft = true;
						break;
					case 9:
						fp.isRight = true;
						fp.isDown = true;
						fp.isLeft = true;
						break;
					}
				}
			}
		}
	}

	void getFingerGesture() {
		// Any touch during the tally jumps straight to the final values.
		if (Input.touchCount > 0) {
            showScoreOver();
		}
	}

	void OnDestroy() {
		Everyplay.UploadDidStart -= UploadDidStart;
		Everyplay.UploadDidProgress -= UploadDidProgress;
		Everyplay.UploadDidComplete -= UploadDidComplete;
	}
	
	void UploadDidStart(int videoId) {
		txtUpload.text = "Upload " + videoId + " started.";
	}
	
	void UploadDidProgress(int videoId, float progress) {
		txtUpload.text = "Upload " + videoId + " is " + Mathf.RoundToInt (progress * 100f) + "% completed.";
	}
	
	void UploadDidComplete(int videoId) {
		txtUpload.text = "Upload " + videoId + " completed.";
		// Two seconds after completion the upload text changes to "Not uploading".
		StartCoroutine(ResetUploadStatusAfterDelay(2.0f));
	}
	
	IEnumerator ResetUploadStatusAfterDelay(float time) {
		yield return new WaitForSeconds(time);
		txtUpload.text = "Not uploading";
	}

	void showScoreOver(){
		// Fills in the final values, ends every stage and sets isSkip, so FixedUpdate no longer
		// advances the tally.
		show_time = Base.Play_Time;
		show_score = Base.Score;
		show_all = Base.Play_Time + (Base.Score * Base.CoinScore);
		
		showS = false;
		showT = false;
		showA = false;
		
		isSkip = true;
		
		img_GameoverHome.SetActive (true);
		img_GameoverRestart.SetActive (true);
		img_GameShare.SetActive (true);
		img_GameAds.SetActive (true);
		// The total becomes the high score only if it is strictly greater; SaveData runs either
		// way.
		if (show_all > Base.HighScore) {
			Base.HighScore = show_all;
			Base.SaveData();
		}
		Base.SaveData();

		showOverScore();
		showOverTime();
		showOverAll ();

		try {
			// Recording errors are swallowed so the score screen still appears.
			Everyplay.StopRecording();
		} catch {
		}
	}

	void setEveryPlayShowSharing(){
		try {
			// Shares the map index and the total score as metadata; any exception is ignored and
			// no sharing dialog appears.
			Everyplay.SetMetadata ("level", Base.Map_Index);
			Everyplay.SetMetadata ("score", show_all);
			Everyplay.ShowSharingModal ();
		} catch {
		}
	}
}
