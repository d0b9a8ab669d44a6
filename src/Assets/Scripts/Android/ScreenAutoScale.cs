/*
 * Sets the sibling UIRoot's manualHeight once in Awake from the screen's aspect ratio, taking 960
 * by 640 as the reference in landscape and 640 by 960 in portrait.
 */
using UnityEngine;

public class ScreenAutoScale : MonoBehaviour
{
		private const float DEFAULTSCREENRATE = 1.5f;
		private UIRoot mRoot;

		void Awake () 
		{
				mRoot = this.gameObject.GetComponent<UIRoot>();	

				if(mRoot == null) 
				{
						Debug.LogError("Line 22 ---< ScreenAutoScale.cs| " + this.gameObject.name + " >--- | mRoot == null!");
						return;
				}

				if(Screen.width >= Screen.height)
				{
						float rate = Screen.width * 1.0f / Screen.height;

						if(rate <= DEFAULTSCREENRATE)
						{
								// Example: 1280x1024 gives rate 1.25, so height is (int)(960 /
								// 1.25) = 768.
								mRoot.manualHeight = (int)(960 / rate);
						}
						else
						{
								mRoot.manualHeight = 640;
						}
				}
				else 
				{
						float rate = Screen.height * 1.0f / Screen.width;

						if(rate > DEFAULTSCREENRATE)
						{
								mRoot.manualHeight = (int)(640 * rate);
						}
						else
						{
								mRoot.manualHeight = 960;
						}
				}
		}
}
