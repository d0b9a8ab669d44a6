using UnityEngine;

namespace AnimationOrTween
{
	public enum Trigger{
		OnClick,
		OnHover,
		OnPress,
		OnHoverTrue,
		OnHoverFalse,
		OnPressTrue,
		OnPressFalse,
		OnActivate,
		OnActivateTrue,
		OnActivateFalse,
		OnDoubleClick,
		OnSelect,
		OnSelectTrue,
		OnSelectFalse,
	}
	
	public enum Direction
	{
		/// <summary>
		/// The sign carries the direction, and 0 means neither.
		/// </summary>
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}
		
	/// <summary>
	/// What to do when the tween finishes.
	/// </summary>
	
	public enum DisableCondition
	{
		/// <summary>
		/// Values match Direction's -1 and 1, so a finished direction can be compared with them
		/// directly.
		/// </summary>
		DisableAfterReverse = -1,	// If the tween finishes in reverse, disable the object
		DoNotDisable = 0,			// Do not disable the object once the tween finishes
		DisableAfterForward = 1,	// If the tween finishes moving forward, disable the object
	}

	/// <summary>
	/// What to do if the tween component is disabled when pressed or hovered.
	/// </summary>

	public enum EnableCondition
	{
		DoNothing,
		EnableThenPlay,
	}
	
}
