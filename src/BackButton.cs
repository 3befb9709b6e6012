/*
 * Draws a button near the screen's bottom-left that loads the scene numbered index when clicked.
 */
using UnityEngine;

[System.Serializable]
public class BackButton : MonoBehaviour {
	public string title;
	public int index;
	
	public BackButton() {
		title = string.Empty;
	}
	
	public virtual void OnGUI () {
		// Integer division first: a height of 768 gives y = 76 * 9 = 684.
		if (GUI.Button(new Rect(10, Screen.height / 10 * 9, 100, 30), title)) {
			Application.LoadLevel(index);
		}
	}	
	
	public virtual void Main () {
	}
}
