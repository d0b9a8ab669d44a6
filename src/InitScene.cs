using UnityEngine;

public class InitScene : MonoBehaviour {
    public string nextScene;
	
	// Update is called once per frame
	void Update () {
		// LoadLevel takes effect after this frame, so the scene changes once these inits have run.
		ChartboostAndroid.init("YOUR_CHARTBOOST_APP_ID", "YOUR_CHARTBOOST_APP_SIGNATURE", true);
		FacebookAndroid.init(true);
        Application.LoadLevel(nextScene);
	}
}
