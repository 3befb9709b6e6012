/*
 * Draws a labelled button at (10, 90) on each GUI pass, without acting on clicks.
 */
using UnityEngine;

[System.Serializable]
public class EndGame : MonoBehaviour {
	public string title;
	
	public EndGame() {
		title = string.Empty;
	}
	
	public virtual void OnGUI () {
		GUI.Button(new Rect(10, 90, 100, 30), title);
	}
	
	public virtual void Main () {
	}
}
