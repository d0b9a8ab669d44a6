// Stand-in for NGUI, the UI kit the game is built with: only the members that its scripts call.
// A widget is its size, colour and text; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class UISprite : MonoBehaviour {
	public int width;
	public int height;
	public Color color = Color.white;
}

public class UILabel : MonoBehaviour {
	public string text = string.Empty;
	public Color color = Color.white;
}

public class UIRoot : MonoBehaviour {
	public int manualHeight;
}

public class UIPopupList : MonoBehaviour {
	public List<string> items = new List<string>();
	// The chosen value shows here.
	public UILabel textLabel;
	string mValue;

	public string value {
		get { return mValue; }
		set {
			mValue = value;
			textLabel.text = value;
		}
	}
}
