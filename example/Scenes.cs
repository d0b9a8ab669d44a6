// The game's three scenes, built in code with the objects and field values that its scripts read,
// as Unity would load them from the .unity files. There is no art: a sprite is its size and colour.
using UnityEngine;

static class Scenes {
	/// <summary>
	/// Engine.Load looks builders up by these names and throws on any other; "Init" is the one
	/// Program.Start loads.
	/// </summary>
	public static void Register() {
		Engine.Register("Init", Init);
		Engine.Register("First", Menu);
		Engine.Register("MainLogic", MainLogic);
	}

	/// <summary>
	/// Parent null makes a root; an inactive object hides all its children too, and Engine.Step
	/// starts and updates no behaviour under it.
	/// </summary>
	static GameObject Make(string name, GameObject parent, bool active = true) {
		GameObject o = new GameObject(name);
		o.transform.parent = parent == null ? null : parent.transform;
		o.SetActive(active);
		return o;
	}

	static UILabel Label(string name, GameObject parent) {
		return Make(name, parent).AddComponent<UILabel>();
	}

	/// <summary>
	/// Engine.Load destroys every object not kept by DontDestroyOnLoad, so each UI scene builds its
	/// own root to hang its objects under.
	/// </summary>
	static GameObject Root() {
		GameObject root = Make("UI Root", null);
		root.AddComponent<UIRoot>();
		root.AddComponent<ScreenAutoScale>();
		return root;
	}

	/// <summary>
	/// AddComponent during a build only queues Awake until the builder returns, so fields set just
	/// after it, like nextScene, are in place when Awake runs.
	/// </summary>
	static void Init() {
		Make("InitScene", null).AddComponent<InitScene>().nextScene = "First";
		Make("EventListener", null).AddComponent<EventListener>();
	}

	static void Menu() {
		GameObject root = Root();
		First first = Make("First", root).AddComponent<First>();
		first.rateURL = "market://details?id=com.example.tiles2048";
		first.dontTouch = Make("dontTouch", root, false);
		first.popupList = Make("popupList", root).AddComponent<UIPopupList>();
		first.popupList.items.AddRange(new[] { "3", "4", "5", "6" });
		// One label is both label_Diff and the popup's textLabel, so Program's pick command shows
		// the picked value in label_Diff.
		first.label_Diff = first.popupList.textLabel = Label("label_Diff", first.popupList.gameObject);
		first.label_Tutorial = Label("label_Tutorial", root);
		first.itemArray = new[] { ModeItem("Classic", GameMode.Distance, root), ModeItem("Zen", GameMode.Time, root), ModeItem("Arcade", GameMode.Run, root) };
	}

	static Item ModeItem(string name, GameMode mode, GameObject root) {
		GameObject o = Make(name, root);
		Item item = o.AddComponent<Item>();
		item.mode = mode;
		item.mSprite = o.AddComponent<UISprite>();
		return item;
	}

	static void MainLogic() {
		GameObject root = Root();
		// The prefab is parentless and inactive, so Program.Show skips it; Instantiate remaps its
		// Cell fields to each clone's own components.
		GameObject cell = Make("Cell", null, false);
		Cell prefab = cell.AddComponent<Cell>();
		prefab.mSprite = cell.AddComponent<UISprite>();
		prefab.label = cell.AddComponent<UILabel>();
		prefab.mCollider = cell.AddComponent<BoxCollider>();
		Make("CellPools", root).AddComponent<CellPools>().cellObj = cell;

		Make("FacebookUIManager", root).AddComponent<FacebookUIManager>();
		Managers m = Make("Managers", root).AddComponent<Managers>();
		m.isTestMode = false;
		m.loadingPanel = Make("loadingPanel", root, false);
		// The spinner sits under the inactive loadingPanel, so it is neither started nor updated
		// until that panel is activated.
		SpinLocal spinner = Make("spinner", m.loadingPanel).AddComponent<SpinLocal>();
		spinner.isSpin = true;
		spinner.rotationsPerSecond = new Vector3(0, 0, -1);
		m.windowTrans = Make("window", root).transform;
		// Program.Show prints as board rows only active Cells whose direct parent is cellParent,
		// grouped by rounded local y.
		m.cellParent = Make("cellParent", m.windowTrans.gameObject).transform;
		m.label_ShowTime = Label("label_ShowTime", root);
		m.tutorialPanel = Make("tutorialPanel", root, false);
		UISprite finger = Make("finger", m.tutorialPanel).AddComponent<UISprite>();
		finger.width = finger.height = 80;
		m.finger = finger.transform;
		m.label_Text = Label("label_Text", m.tutorialPanel);
		m.note1 = "Tap the 2 in the bottom row";
		m.note2 = "Then the 4, the 8 and on up to 2048, and back down";
		m.note3 = "Tap a wrong number and the game is over";
		m.dontTouch = Make("dontTouch", root, false);
		m.finishPanel = Make("finishPanel", m.windowTrans.gameObject, false);
		m.mSpriteBG_Finish = Make("mSpriteBG_Finish", m.finishPanel, false).AddComponent<UISprite>();
		m.deadPanel = Make("deadPanel", root);
		m.mSpriteBG_Dead = Make("mSpriteBG_Dead", m.deadPanel, false).AddComponent<UISprite>();
		m.infoPanel_Finish = Make("infoPanel_Finish", m.finishPanel, false);
		// These labels are active but sit under infoPanel_Finish and finishPanel, both built
		// inactive, so they show only once both are activated.
		m.label_Title_Finish = Label("label_Title_Finish", m.infoPanel_Finish);
		m.label_Score_Finish = Label("label_Score_Finish", m.infoPanel_Finish);
		m.result = Make("result", m.infoPanel_Finish);
		m.label_HighScore_Finish = Label("label_HighScore_Finish", m.result);
		m.failed = Make("failed", m.infoPanel_Finish);
		m.newScore = Make("newScore", m.infoPanel_Finish);
		m.label_NewScore = Label("label_NewScore", m.newScore);
	}
}
