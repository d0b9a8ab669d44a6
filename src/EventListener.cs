/*
 * Keeps its game object alive through later scene loads.
 */
using UnityEngine;

public class EventListener : MonoBehaviour {
	void Awake() {
		DontDestroyOnLoad(gameObject);
	}
}
