// The scenes, built as the scene files would hold them: every object named after the field that holds it.
// Art is a blank placeholder: an object, maybe a box collider, nothing drawn.
using UnityEngine;
using UnityEngine.UI;

public static class Scenes {

	public static void Register () {
		Engine.scenes ["logo"] = Logo;
		Engine.scenes ["MapTest"] = MapTest;
		Engine.scenes ["Test"] = Test;
	}

	static GameObject Obj (string name, Vector3 position = default, GameObject parent = null, string tag = "Untagged") {
		var go = new GameObject (name) { tag = tag };
		go.transform.parent = parent?.transform;
		go.transform.localPosition = position;
		return go;
	}

	static GameObject Box (string name, Vector3 position, Vector3 size, string tag, bool trigger = false) {
		GameObject go = Obj (name, position, null, tag);
		Collider box = go.AddComponent<Collider> ();
		box.size = size;
		box.isTrigger = trigger;
		return go;
	}

	static GameObject Body (string name, Vector3 size, string tag, float mass) {
		GameObject go = Box (name, Vector3.zero, size, tag);
		go.AddComponent<Rigidbody> ().mass = mass;
		return go;
	}

	static GameObject UI (string name, GameObject parent = null, string text = null) {
		var go = new GameObject (name);
		go.AddComponent<RectTransform> ();
		go.transform.parent = parent?.transform;
		if (text != null)
			go.AddComponent<Text> ().text = text;
		return go;
	}

	static Text Label (string name, GameObject parent) {
		return UI (name, parent, "").GetComponent<Text> ();
	}

	static AudioClip Clip (string name) {
		return new AudioClip { name = name };
	}

	static AudioSource Sound (GameObject go, string clip = null) {
		AudioSource source = go.AddComponent<AudioSource> ();
		source.clip = clip == null ? null : Clip (clip);
		return source;
	}

	static GameObject MainCamera (Vector3 position) {
		GameObject go = Obj ("Main Camera", position, null, "MainCamera");
		go.AddComponent<Camera> ();
		return go;
	}

	static void Logo () {
		MainCamera (new Vector3 (0, 20, -10));
		Box ("floor", new Vector3 (0, -0.8f, 0), new Vector3 (200, 1, 200), "floor");
		Logo logo = Obj ("Logo").AddComponent<Logo> ();
		Sound (logo.gameObject, "click");
		logo.img_Start = UI ("img_Start");
		logo.txt = Label ("txt", logo.img_Start);
		logo.img_Setting = UI ("img_Setting");
		logo.img_SettingBox = UI ("img_SettingBox");
		logo.img_Audio = UI ("img_Audio", logo.img_SettingBox);
		logo.img_Music = UI ("img_Music", logo.img_SettingBox);
		logo.img_AudioCmd = UI ("img_AudioCmd", logo.img_SettingBox);
		logo.img_MusicCmd = UI ("img_MusicCmd", logo.img_SettingBox);
		logo.img_SettingOff = UI ("img_SettingOff", logo.img_SettingBox);
		logo.img_Loading = UI ("img_Loading");
		logo.mainAudio = Sound (Obj ("music"), "music");
		logo.Player = Obj ("Player", new Vector3 (-10, 0, 0), null, "Player");
		logo.Police1 = Obj ("Police1", new Vector3 (0, 0, -3), logo.Player, "car");
		logo.Police2 = Obj ("Police2", new Vector3 (1.5f, 0, -5), logo.Player, "car");
		logo.Police3 = Obj ("Police3", new Vector3 (-1.5f, 0, -5), logo.Player, "car");
		logo.texi = Taxi ("texi", true);
		logo.texi2 = Taxi ("texi2", false);
		GameObject decoration = Obj ("decoration");
		decoration.AddComponent<Animator> ();
		decoration.AddComponent<RandomPlay> ();
	}

	static GameObject Taxi (string name, bool isLeft) {
		GameObject go = Body (name, new Vector3 (1.2f, 0.6f, 1.2f), "car", 10);
		go.AddComponent<LogoCar> ().isLeft = isLeft;
		return Engine.Prefab (go);
	}

	// The grid of map 0 runs from x 0 to 48 and from z 0 to -48; cars drive at y -0.2 on ground whose top is at -0.4.
	static void MapTest () {
		MainCamera (Vector3.zero).AddComponent<CameraFollow> ();
		Box ("ground", new Vector3 (24, -0.9f, -24), new Vector3 (200, 1, 200), "floor");
		Box ("wall", new Vector3 (-2, 1, -24), new Vector3 (1, 4, 54), "wall");
		Box ("wall", new Vector3 (50, 1, -24), new Vector3 (1, 4, 54), "wall");
		Box ("wall", new Vector3 (24, 1, 2), new Vector3 (54, 4, 1), "wall");
		Box ("wall", new Vector3 (24, 1, -50), new Vector3 (54, 4, 1), "wall");
		airObj plane = Obj ("plane").AddComponent<airObj> ();
		plane.start = plane.transform.position = new Vector3 (-10, 12, -24);
		plane.end = new Vector3 (58, 12, -24);
		Sound (plane.gameObject, "plane");

		GameControl game = Obj ("GameControl").AddComponent<GameControl> ();
		game.mainAudio = Sound (game.gameObject, "music");
		game.mainLight = Obj ("mainLight").AddComponent<Light> ();
		game.floor_main = Obj ("floor_main");
		game.floor = Box ("floor", Vector3.zero, new Vector3 (0.2f, 1, 0.2f), "fpoint", true);
		game.floor.AddComponent<FPoint> ();
		Engine.Prefab (game.floor);
		GameObject effStart = Effect ("effStart"), eff = Effect ("eff");
		game.Player = new GameObject[] {
			Player ("Player[0]", 0, 3, 3, effStart, eff),
			Player ("Player[1]", 1, 2, 4, effStart, eff),
			Player ("Player[2]", 2, 3, 4, effStart, eff),
			Player ("Player[3]", 98, 1, 3, effStart, eff)
		};
		Car_Init spot = Obj ("CarStartEff").AddComponent<Car_Init> ();
		spot.effStart = effStart;
		// A shell's mass sets how far its lob, pushed in proportion to the distance, flies: at 3.6 it comes down on the player.
		spot.Cars = new GameObject[] { Enemy (0, eff, null), Enemy (1, eff, Shot ("shell", 3.6f, effStart)), Enemy (2, eff, Shot ("bomb", 3, effStart)) };
		game.CarStartEff = Engine.Prefab (spot.gameObject);
		game.Coins = new GameObject[] { Gift ("Coins[0]", "gift", 0) };
		game.Gifts = new GameObject[8];
		for (int i = 0; i < 8; i++)
			game.Gifts [i] = Gift ("Gifts[" + i + "]", "gift_car", i == 7 ? 3 : 1 + i % 2);

		game.PanUI = UI ("PanUI");
		game.img_Coin = UI ("img_Coin", game.PanUI);
		game.txtCoin = Label ("txtCoin", game.PanUI);
		game.txtCoinScore = Label ("txtCoinScore", game.PanUI);
		game.img_HP1 = UI ("img_HP1", game.PanUI);
		game.img_HP2 = UI ("img_HP2", game.PanUI);
		game.img_HP3 = UI ("img_HP3", game.PanUI);
		game.img_GameGo = UI ("img_GameGo", game.PanUI, "Go");
		game.img_Gameover = UI ("img_Gameover", game.PanUI);
		game.img_GameGo.transform.position = game.img_Gameover.transform.position = new Vector3 (-Screen.width, 0, 0);
		game.txtGameOver = Label ("txtGameOver", game.img_Gameover);
		game.img_previou = UI ("img_previou", game.PanUI);
		game.img_finish = UI ("img_finish", game.PanUI);
		game.txtFinishCoin = Label ("txtFinishCoin", game.img_finish);
		game.PanScore = UI ("PanScore");
		game.txtShowCoin = Label ("txtShowCoin", game.PanScore);
		game.txtShowTime = Label ("txtShowTime", game.PanScore);
		game.txtShowAll = Label ("txtShowAll", game.PanScore);
		game.img_GameoverHome = UI ("img_GameoverHome", game.PanScore);
		game.img_GameoverRestart = UI ("img_GameoverRestart", game.PanScore);
		game.img_GameShare = UI ("img_GameShare", game.PanScore);
		game.img_GameAds = UI ("img_GameAds", game.PanScore);
		game.txtUpload = Label ("txtUpload", null);
	}

	static GameObject Effect (string name) {
		GameObject go = Obj (name, Vector3.zero, null, "eff");
		go.AddComponent<AutoDestroy> ();
		return Engine.Prefab (go);
	}

	// A car of the player's, with the camera marks CameraFollow looks for.
	static GameObject Player (string name, int type, int hp, float speed, GameObject effStart, GameObject eff) {
		GameObject go = Body (name, new Vector3 (0.8f, 0.4f, 0.8f), "Player", 100);
		Player_Control control = go.AddComponent<Player_Control> ();
		control.Player_Type = type;
		control.HP = hp;
		control.speed = speed;
		control.rb = go.GetComponent<Rigidbody> ();
		control.effStart = effStart;
		control.eff = eff;
		control.AudioClip_boom = Clip ("boom");
		control.AudioClip_getItem = Clip ("getItem");
		control.AudioClip_newcar = Clip ("newcar");
		Sound (go);
		Obj ("CamPos", new Vector3 (0, 5, -6), go).transform.rotation = Quaternion.Euler (35, 0, 0);
		Obj ("FrontPos", new Vector3 (0, 2, 4), go).transform.rotation = Quaternion.Euler (20, 180, 0);
		Obj ("TopPos", Vector3.zero, go);
		return Engine.Prefab (go);
	}

	static GameObject Enemy (int type, GameObject eff, GameObject shot) {
		GameObject go = Body ("car" + type, new Vector3 (0.8f, 0.4f, 0.8f), "car", 100);
		Car_Control control = go.AddComponent<Car_Control> ();
		control.Car_Type = type;
		control.speed = 2;
		control.rb = go.GetComponent<Rigidbody> ();
		control.eff = eff;
		control.fBoom = shot;
		control.AudioClip_boom = Clip ("boom");
		control.AudioClip_newcar = Clip ("newcar");
		if (type == 1)
			control.Hand = Obj ("Hand", Vector3.zero, go);
		Car_Move move = go.AddComponent<Car_Move> ();
		move.carmain = go;
		move.cc = control;
		Sound (go);
		return Engine.Prefab (go);
	}

	static GameObject Shot (string name, float mass, GameObject effStart) {
		GameObject go = Body (name, new Vector3 (0.3f, 0.3f, 0.3f), "boom", mass);
		go.AddComponent<BoomControl> ().effStart = effStart;
		return Engine.Prefab (go);
	}

	static GameObject Gift (string name, string tag, int index) {
		GameObject go = Box (name, Vector3.zero, new Vector3 (0.6f, 0.4f, 0.6f), tag);
		go.AddComponent<Gift_Control> ().Gift_Index = index;
		return Engine.Prefab (go);
	}

	static void Test () {
		MainCamera (new Vector3 (0, 0, -20));
		Obj ("Test", Vector3.zero, null, "Player").AddComponent<Test> ();
	}
}
