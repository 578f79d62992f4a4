/*
 * Holds the game's shared state in static fields that other scripts read and write directly, plus
 * setup and persistence around them. init copies the selected map's layout and tuning into these
 * fields, resets the round flags and counters, then clears leftover scene objects through
 * ClearObj. loadData must run before SaveData, since it creates the parser and file path that
 * SaveData reuses.
 */
using UnityEngine;
using System.Collections;

public class Base
{
	public static float CameraFOV = 73f;
    public static bool getAds = false;
	public static Camera Camera_main;
	public static ArrayList FPoint;
	public static GameObject Player;
	public static GameObject Coin;

	public static int Player_Dir;
	public static int Player_HP;

	public static bool Player_Car;
	public static int Player_Car_HP;
	public static bool isDelHP;

	public static int Score;
	public static int ClearCoin = 30;
	public static int Play_Time;
	public static int CoinScore = 100;

	public static bool isGetGift = false;
	public static bool isGetNewCar = false;
	public static int GetNewCar;
	//xx 本关多少秒就出新车
	public static int SecToNewCar = 5;
    /// <summary>
    /// Countdown copy of SecToNewCar, which init refills so each round starts from the map's full
    /// value.
    /// </summary>
    public static int SecToNewCar_Now;

	//地图编号
	public static int Map_Index;

	//摄影机的起始位置
	public static float cameraX;
	public static float cameraZ;

	//摄影机是否在车头
	public static bool camera_me = false;

	//横竖屏操作类型 
	public static bool Touch_Type;
	public static int[][] map;

	public static float CarHeight = -0.2f;

	public static float startX = -4f;
	public static float startY = 4f;
	public static float step = 3.5f;
	public static float endX = -4f;
	public static float endY = 4f;

	//出生点
	public static GameObject Birth_Point;
	public static bool isClear = false;
	public static bool Game_Over = false;
	public static bool Game_Run = false;


    public static bool isMusic = true;
    public static bool isAudio = true;

	public static void init()
	{
		// Only Map_Index 0 is handled; any other index leaves map, camera start, grid bounds and
		// timing as the previous call or field defaults left them.
		switch (Map_Index) {
		case 0:
			map = MapData0.map;
			ClearCoin = MapData0.ClearCoin;
			cameraX = MapData0.cameraX;
			cameraZ = MapData0.cameraZ;
			startX = MapData0.startX;
			startY = MapData0.startY;
			step = MapData0.step;
			endX = MapData0.endX;
			endY = MapData0.endY;
			Touch_Type = MapData0.Touch_Type;
			SecToNewCar = MapData0.SecToNewCar;
			break;
		}
		isClear = false;
		Game_Over = false;
		Game_Run = false;
		isDelHP = false;
		isGetGift = false;
		isGetNewCar = false;
		camera_me = false;
		Score = 0;
		Play_Time = 0;
		GetNewCar = 999;

		CoinScore = 100;
        SecToNewCar_Now = SecToNewCar;

		// A fresh list drops the previous round's FPoint entries before ClearObj removes the
		// objects tagged fpoint.
		FPoint = new ArrayList ();
		ClearObj ();
	}
	/// <summary>
	/// Destroy is deferred to the end of the frame, so the found objects still exist for the rest
	/// of the current frame.
	/// </summary>
	public static void ClearObj()
	{
		GameObject[] obj;
		obj = GameObject.FindGameObjectsWithTag ("Player");
		for (int i = 0; i < obj.Length; i ++) {
			GameObject.Destroy(obj[i]);
		}
		obj = GameObject.FindGameObjectsWithTag ("car");
		for (int i = 0; i < obj.Length; i ++) {
			GameObject.Destroy(obj[i]);
		}
		obj = GameObject.FindGameObjectsWithTag ("gift");
		for (int i = 0; i < obj.Length; i ++) {
			GameObject.Destroy(obj[i]);
		}
		obj = GameObject.FindGameObjectsWithTag ("gift_car");
		for (int i = 0; i < obj.Length; i ++) {
			GameObject.Destroy(obj[i]);
		}
		obj = GameObject.FindGameObjectsWithTag ("boom");
		for (int i = 0; i < obj.Length; i ++) {
			GameObject.Destroy(obj[i]);
		}
		obj = GameObject.FindGameObjectsWithTag ("fpoint");
		for (int i = 0; i < obj.Length; i ++) {
			GameObject.Destroy(obj[i]);
		}
		obj = GameObject.FindGameObjectsWithTag ("eff");
		for (int i = 0; i < obj.Length; i ++) {
			GameObject.Destroy(obj[i]);
		}
	}
	public static iniParser parser;
	public static string iniFileName;

	public static int HighScore;
	
	/// <summary>
	/// Reads data.ini from the persistent data folder if present; otherwise the current field
	/// values are written as a new file, so a later load finds all three keys.
	/// </summary>
	public static void loadData()
	{
		//**************** init ini data file ************************
		parser = new iniParser();
		//Creates empty structure
		iniFileName = Application.persistentDataPath + "/data.ini";

		if (parser.DoesExist(iniFileName)) {
			parser.load (iniFileName);
			readData ();
		} else {
			parser.RemoveAllKeys ();
			WriteData ();
			parser.save (iniFileName);
		}
	}
	/// <summary>
	/// All keys are cleared before WriteData, so the file ends up holding only HighScore, isMusic
	/// and isAudio.
	/// </summary>
	public static void SaveData()
	{
		parser.RemoveAllKeys ();
		WriteData ();
		parser.save (iniFileName);
	}
	private static void readData()
	{
		// int.Parse throws if a stored value is not an integer text.
		HighScore = int.Parse(parser.Get ("HighScore"));
		int num;
		num = int.Parse(parser.Get ("isMusic"));
		// Only 1 means on, so 0, 2 or -1 all read as off.
		if (num == 1) {
			isMusic = true;
		} else {
			isMusic = false;
		}
		num = int.Parse(parser.Get ("isAudio"));
		if (num == 1) {
			isAudio = true;
		} else {
			isAudio = false;
		}
	}
	private static void WriteData()
	{
		parser.Set ("HighScore", HighScore.ToString (), "High Score");
		
		// Flags are stored as 1 or 0, the form readData expects back.
		if (isMusic) {
			parser.Set ("isMusic", "1", "Music on");
		} else {
			parser.Set ("isMusic", "0", "Music on");
		}
		if (isAudio) {
			parser.Set ("isAudio", "1", "Audio on");
		} else {
			parser.Set ("isAudio", "0", "Audio on");
		}
	}
}
