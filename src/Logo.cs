/*
 * Runs the title screen. Start loads saved settings through Base, applies the music and sound
 * toggles and wires the buttons, while Update loops a short chase scene and shows asset download
 * progress. The chase is driven by a step counter: Update starts a leg at step 0 or 2 and moves to
 * the waiting step 1 or 3. Each leg's tween callback then advances to the next even step, so a leg
 * starts once per lap rather than every frame. Pressing Start, unless a download is in progress,
 * stops the menu music and loads the MapTest scene asynchronously.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;
using AssetBundles;

public class Logo : MonoBehaviour {

	public GameObject img_Start;
	public GameObject img_Setting;
	public GameObject img_SettingBox;

	public GameObject img_Audio;
	public GameObject img_Music;

	public GameObject img_AudioCmd;
	public GameObject img_MusicCmd;

	public GameObject img_SettingOff;
	public GameObject img_Loading;

	public AudioSource mainAudio;
	public Text txt;

	public GameObject Player;

	public GameObject Police1;
	public GameObject Police2;
	public GameObject Police3;
	public GameObject texi;
	public GameObject texi2;
	private Vector3 Player_Position;
	public int step = 0;

	AsyncOperation async;
	bool isDownload = false;

	void Awake()
	{
	}

	void Start () {
		txt.text = "Play";

		Base.loadData ();
		// The starting position is kept so both chase legs can tween relative to it and
		// RunStep2End can reset to it.
		Player_Position = Player.transform.position;


		Police2.SetActive (false);
		Police3.SetActive (false);

		img_SettingBox.SetActive (false);
		img_Loading.SetActive (false);
		showMusicSetting ();
		showAudioSetting ();

		EventTriggerListener.Get (img_Start).onClick = onStartClick;
		EventTriggerListener.Get (img_Setting).onClick = onSettingClick;
		EventTriggerListener.Get (img_SettingOff).onClick = onSettingOffClick;
		EventTriggerListener.Get (img_AudioCmd).onClick = onAudioClick;
		EventTriggerListener.Get (img_MusicCmd).onClick = onMusicClick;
	}



	// Update is called once per frame
	void Update () {
		if (step == 0) {
			RunStep0 ();
			step = 1;
		}
		if (step == 2) {
			RunStep2 ();
			step = 3;
		}

		if (isDownload) {
			float progress = 0;
			// Progress is the mean of the downloads' 0-to-1 progress values times 100: downloads
			// at 0.5 and 1.0 show Wait..75.
			foreach (var download in AssetBundleManager.m_DownloadingWWWs.Values) {
				progress += download.progress;
			}
			// An empty download list ends the wait and restores the Play label.
			if (AssetBundleManager.m_DownloadingWWWs.Values.Count <= 0) {
				isDownload = false;
				txt.text = "Play";
			} else {
				txt.text = "Wait.."+progress/AssetBundleManager.m_DownloadingWWWs.Values.Count*100;
			}
		}
	}


	void RunStep0()
	{
		Instantiate (texi, new Vector3 (-16, 0, 12), Quaternion.Euler (new Vector3 (0, 90, 0)));
		Instantiate (texi2, new Vector3 (16, 0, 12), Quaternion.Euler (new Vector3 (0, 270, 0)));
		// Tweens the player 20 units along +x over 6 seconds; RunStep0End then turns it around and
		// shows the two extra police cars.
		Player.transform.DOMove (Player_Position + new Vector3 (20, 0, 0), 6).OnComplete (RunStep0End);
	}

	void RunStep0End()
	{
		Player.transform.rotation = Quaternion.Euler (0, 180, 0);
		Police2.SetActive (true);
		Police3.SetActive (true);
		step = 2;
	}

	void RunStep2()
	{
		Instantiate (texi, new Vector3 (-16, 0, 12), Quaternion.Euler (new Vector3 (0, 90, 0)));
		Instantiate (texi2, new Vector3 (16, 0, 12), Quaternion.Euler (new Vector3 (0, 270, 0)));
		// Targets 27 units on the other side of the start, so this leg covers 47 units in the same
		// 6 seconds.
		Player.transform.DOMove (Player_Position - new Vector3 (27, 0, 0), 6).OnComplete (RunStep2End);
	}

	void RunStep2End()
	{
		// Snaps back to the saved start and facing so the next lap repeats exactly.
		Player.transform.position = Player_Position;
		Player.transform.rotation = Quaternion.identity;
		Police2.SetActive (false);
		Police3.SetActive (false);
		step = 0;
	}

	void onStartClick(GameObject go)
	{
		// Ignored while downloads are being counted, because Update shows their progress in the
		// same text.
		if (isDownload)
			return;
		nextScene ();
	}

	void onSettingClick(GameObject go)
	{
		img_SettingBox.SetActive (true);
		img_Start.SetActive (false);
	}

	void onSettingOffClick(GameObject go)
	{
		img_SettingBox.SetActive (false);
		img_Start.SetActive (true);
	}

	void onMusicClick(GameObject go)
	{
		Base.isMusic = !Base.isMusic;
		Base.SaveData ();
		showMusicSetting ();
	}

	void onAudioClick(GameObject go)
	{
		Base.isAudio = !Base.isAudio;
		Base.SaveData ();
		showAudioSetting ();
	}

	void showMusicSetting()
	{
		// The img_Music overlay is shown while music is off, and the menu track is stopped or
		// played to match the setting.
		if (!Base.isMusic) {
			img_Music.SetActive (true);
			mainAudio.Stop ();
		} else {
			img_Music.SetActive (false);
			mainAudio.Play ();
		}
	}

	void showAudioSetting()
	{
		if (!Base.isAudio) {
			img_Audio.SetActive (true);
		} else {
			img_Audio.SetActive (false);
		}
	}

	void nextScene()
	{
		img_Loading.SetActive (true);
		txt.text = "Loading";

		mainAudio.Stop ();
		AudioSource clickAudio = GetComponent<AudioSource> ();
		// The click sound uses this object's own AudioSource and plays only when sound is on.
		if (Base.isAudio) {
			clickAudio.Play ();
		}
		StartCoroutine (loadScene ("MapTest"));
	}

	IEnumerator loadScene(string scene)
	{
		async = SceneManager.LoadSceneAsync (scene);
		yield return async;
	}

	protected IEnumerator Initialize()
	{
		// Don't destroy this gameObject as we depend on it to run the loading script.
		DontDestroyOnLoad(gameObject);

		AssetBundles.AssetBundleManager.SetSourceAssetBundleURL("http://assets.example/AssetBundles/");
		
		// Waits on the manifest request only if AssetBundleManager returned one.
		AssetBundleLoadManifestOperation request = AssetBundleManager.Initialize();
		if (request != null) {
			yield return StartCoroutine (request);
		}
	}

	protected IEnumerator InitializeLevelAsync (string scenename,string levelName, bool isAdditive)
	{
		// This is simply to get the elapsed time for this phase of AssetLoading.
		float startTime = Time.realtimeSinceStartup;
		
		// Load level from assetBundle.
		AssetBundleLoadOperation request = AssetBundleManager.LoadLevelAsyncForCatch(scenename,levelName, isAdditive);
		// A null request means there is nothing to load, so the coroutine ends without logging.
		if (request == null)
			yield break;
		yield return StartCoroutine(request);

		// Calculate and display the elapsed time.
		float elapsedTime = Time.realtimeSinceStartup - startTime;
		
		Debug.Log("Finished loading scene " + levelName + " in " + elapsedTime + " seconds");
	}

}
