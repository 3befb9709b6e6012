/*
 * Draws a labelled button at the top-left that loads the scene numbered index when clicked.
 */
using UnityEngine;

[System.Serializable]
public class NewGame : MonoBehaviour {
	public string title;
	public int index;
	
	public NewGame() {
		title = string.Empty;
	}
	
	public virtual void OnGUI () {
		if (GUI.Button(new Rect(10, 10, 100, 30), title)) {
			Application.LoadLevel(index);
		}
	}
	
	public virtual void Main () {
	}
}
