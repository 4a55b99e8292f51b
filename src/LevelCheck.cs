/*
 * Holds an integer tag and a locked flag, which starts true.
 */
using UnityEngine;

public class LevelCheck : MonoBehaviour {

	public int  tagging;
	public bool isLocked = true;

	void Start () {
	}
}
