using UnityEngine;

public class FacebookUIManager : MonoBehaviour {
	static FacebookUIManager self;
	public static FacebookUIManager Self {
		get { return self; }
	}

	void Awake() {
		self = this;
	}

	// Posts the finished game's title and score, as the finish panel shows them, to the player's wall
	public void PostMessage() {
		FacebookAndroid.postMessage(Managers.Self.label_Title_Finish.text + " " + Managers.Self.label_Score_Finish.text);
	}
}
