/*
 * The menu scene: it lays out the Item tiles in a 2x2 grid sized to the screen and loads the saved
 * difficulty and tutorial settings from WJData. Begin writes the choices back and loads
 * "MainLogic".
 */
using UnityEngine;

public class First : MonoBehaviour {
	// 项最大行
	int raw = 2;
	// 项最大列
	int column = 2;
	
	const float DEFAULTSCREENRATE = 1.5f;
	
	static First self;
	public static First Self {
		get { return self; }
	}

	// 评分链接
	public string rateURL;
	
	public GameObject dontTouch;

	public UIPopupList popupList;
	public UILabel label_Diff;
	
	public UILabel label_Tutorial;
	int tutorial;

	// 游戏选项
	public Item[] itemArray;

	// 屏幕宽高
	float screenWidth;
	float screenHeight;

	// 游戏选项起始位置和相互间的间距
	float begin_x;
	float begin_y;
	float distance_x;
	float distance_y;

	void Awake() {
		self = this;

		// Screens taller than 3:2 keep width 640, for example 1080x1920 gives 640x1138; wider
		// screens keep height 960.
		float rate = Screen.height * 1.0f / Screen.width;
		if (rate > DEFAULTSCREENRATE) {
			screenWidth = 640;
			screenHeight = 640 * rate;
		} else {
			screenWidth = 960 / rate;
			screenHeight = 960;
		}
		InitCells();
	}

	// Use this for initialization
	void Start () {
		popupList.value = WJData.Diff.ToString();
		tutorial = WJData.Tutorial;
		label_Tutorial.text = tutorial == 1 ? "On" : "Off";
	}

	// 初始化各个游戏选项
	void InitCells() {
		distance_x = screenWidth / column;
		distance_y = screenHeight / raw;
		// For two columns this gives -0.5·distance_x, so the tiles sit at ±half a cell and are
		// centred.
		begin_x = (column % 2 == 0) ? ((column / 2 - 0.5f) * -distance_x) : (column / 2 * -distance_x);
		begin_y = (raw % 2 == 0) ? ((raw / 2 - 0.5f) * -distance_y) : (raw / 2 * -distance_y);

		Item tempItem = null;
		for (int i = 0; i < itemArray.Length; ++i) {
			tempItem = itemArray[i];
			// i % column picks the column and i / column the row, and the rows climb in y.
			tempItem.transform.localPosition = new Vector3(begin_x + (i % column) * distance_x,
			                                               begin_y + (i / column) * distance_y,
			                                               0);
			if (!tempItem.gameObject.activeSelf) {
				tempItem.gameObject.SetActive(true);
			}

			tempItem.Init((int)distance_x, (int)distance_y, (i==1||i==2)?"white":"black");
		}
	}
	
	void Button_Tutorial() {
		// The toggle stays local until Begin stores it in WJData.
		if (tutorial == 1) {
			tutorial = 0;
			label_Tutorial.text = "Off";
		} else {
			tutorial = 1;
			label_Tutorial.text = "On";
		}
	}
	
	void Button_MoreGame() {
		ChartboostAndroid.showMoreApps();
	}
	
	void Button_Rate() {
		Application.OpenURL(rateURL);
	}
	
	void Button_Leaderboard() {
		Social.ShowLeaderboardUI();
	}
	
	public void Begin(GameMode mode) {
		// Turned on to block further input while the scene loads.
		dontTouch.SetActive(true);
		WJData.SetDiff(int.Parse(label_Diff.text.Trim()));
		WJData.SetMode(mode);
		WJData.Tutorial = tutorial;
		Application.LoadLevel("MainLogic");
	}
}
