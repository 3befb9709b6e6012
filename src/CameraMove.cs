/*
 * Hides its own game object once more than three seconds have passed since Start, checked every
 * frame in Update.
 */
using UnityEngine;

public class CameraMove : MonoBehaviour {
		
	private float _lastTime;
	private float _delayTime;
		
	// Use this for initialization
	void Start () {
		_lastTime = Time.time;
		_delayTime = 3f;
	}
	
	void OnGUI () {	
	}
	
	void Update () {	
		if(Time.time > _lastTime + _delayTime)
		{
			this.gameObject.active = false;
		}
	}
}
