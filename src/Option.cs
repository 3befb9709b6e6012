/*
 * Draws a labelled button at (10, 50), between the rows at y 10 and y 90, without acting on
 * clicks.
 */
using UnityEngine;

[System.Serializable]
public class Option : MonoBehaviour {
	public string title;

	public Option() {
		title = string.Empty;
	}
	
	public virtual void OnGUI () {
		GUI.Button(new Rect(10, 50, 100, 30), title);
	}
	
	public virtual void Main () {
	}
}
