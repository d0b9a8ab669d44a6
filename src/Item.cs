/*
 * A menu tile that carries a GameMode; First sizes it, and selecting it asks First to start that
 * mode.
 */
using UnityEngine;

public class Item : MonoBehaviour {
	public GameMode mode;
	
	public UISprite mSprite;
	public Color color_white;
	public Color color_black;
	public Color color_red;

	[Range(0,20)]
	public int borderX 	= 5;
	[Range(0,20)]
	public int borderY 	= 5;

	// 根据项的宽高进行调整
	public void Init(int width, int height, string mode) {
		// Subtracting the border leaves a gap between neighbouring tiles.
		mSprite.width 	= width - borderX;
		mSprite.height 	= height - borderY;
	}

	// 选中某个项
	void Select() {
		if (First.Self != null) {
			First.Self.Begin(mode);
		}
	}
}
