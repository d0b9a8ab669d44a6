/*
 * Rotates the object by rotationsPerSecond turns per axis while isSpin is set. It goes through the
 * Rigidbody in FixedUpdate if one exists, and otherwise changes the local rotation in Update.
 */
using UnityEngine;

/// <summary>
/// Spins the attached game object locally.
/// </summary>

public class SpinLocal : MonoBehaviour
{
	public bool isSpin = false;
	public Vector3 rotationsPerSecond;
	Transform mTransform;
	Rigidbody mRb;

	void Awake ()
	{
		mTransform = transform;
		mRb = rigidbody;

		if (mTransform == null) {
			Debug.LogWarning ("Line 14 ---< " + this.gameObject.name + " >--- | Error : mTransform == null !");
			return;
		}
	}

	void Update () 
	{
		if(isSpin && mRb == null)
			ApplyDelta(Time.deltaTime);
	}

	void FixedUpdate () 
	{
		if(isSpin && mRb != null) 
			ApplyDelta(Time.deltaTime);
	}

	void ApplyDelta (float delta)
	{
		// Converts seconds to degrees: 0.5 turns per second over 0.02 s gives 3.6 degrees.
		delta *= 360f;

		Quaternion rot = Quaternion.Euler(rotationsPerSecond * delta);

		if (mRb == null) mTransform.localRotation = mTransform.localRotation * rot;
		else mRb.MoveRotation(mRb.rotation * rot);
	}
}
