/*
 * Cycles through a set of child objects with wraparound, keeping the selected one active; Init
 * must run first to set the last valid index.
 */
using UnityEngine;

[System.Serializable]
public class LevelItem {

	public GameObject parent;
	public GameObject[] children;
	public int childrenIndex;
	public int maxChildrenIndex;
	public int prevChildrenIndex;

	public void Init () {
		maxChildrenIndex = children.Length - 1;
	}
	
	public void SwitchLeft () {
		prevChildrenIndex = childrenIndex;

		// Moving left from 0 wraps to the last index: with 3 children, index 0 goes to 2.
		if (childrenIndex == 0) {
			childrenIndex = maxChildrenIndex;
		}
		else {
			childrenIndex--;
		}
		children [childrenIndex].SetActive (true);
		children [prevChildrenIndex].SetActive (false);
	}

	public void SwitchRight () {
		prevChildrenIndex = childrenIndex;

		children [childrenIndex].SetActive (false);
		if (childrenIndex == maxChildrenIndex) {
			childrenIndex = 0;
		}
		else {
			childrenIndex++;
		}
		children [childrenIndex].SetActive (true);
		children [prevChildrenIndex].SetActive (false);
	}

}
