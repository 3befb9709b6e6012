/*
 * Drives three SpriteText labels found by name in Start: a win/loss tally, the elapsed game time
 * and a back count, redrawn in OnGUI from static fields. Those statics are shared by every
 * instance and persist across scene loads, so counts carry over until changed.
 */
using UnityEngine;

public class TimerManager : MonoBehaviour {
		
	public GameObject timeCheck;
	public GameObject winerLooser;
	public GameObject backCount;	
	private SpriteText timerText;
	private SpriteText winerText;
	private SpriteText backText;
	private static float gameTime;
	private static bool timeStart;
	static int m_nTotal;
	static int m_nWin;
	static int m_nLoose;	
	// Use this for initialization
	void Start () {
		timeCheck = GameObject.Find("TimeCheck");
		timerText = timeCheck.GetComponent<SpriteText>();
		winerLooser = GameObject.Find("WinerLooser");
		winerText = winerLooser.GetComponent<SpriteText>();
		backCount = GameObject.Find("BackCount");
		backText = backCount.GetComponent<SpriteText>();	
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	void OnGUI(){
		winerText.Text = m_nTotal + " (" + m_nWin + "/" + m_nLoose + ")";        
		timerText.Text = "Time : " + gameTime.ToString("N1");
		backText.Text = "BACK ("+ m_nBack + ")";		
	}
	
	void FixedUpdate()
	{
		if (timeStart)
		{
			// Inside FixedUpdate, Time.deltaTime returns the fixed timestep, so each call adds one
			// fixed step while timeStart is set.
			gameTime += Time.deltaTime;
		}
	}
	
	public void OnTimerStart() 
	{
		timeStart = true;
	}
	
	public void OnTimerStop() 
	{
		timeStart = false;
	}
	
	public void OnTimerClear() 
	{		
		timeStart = false;
		gameTime = 0;
	}

	public void OnAddWin() 
	{
		m_nTotal ++;
		m_nWin ++;
	}
	
	public void OnAddLoose()   
	{
		m_nTotal ++;	
		m_nLoose ++;
	}
	
	static int m_nBack = 3;
	
	public void OnSetBackCount(int nCount) 
	{		
		m_nBack = nCount;
	}
	
	public string GetTime()
	{
		// Skips the seven characters of the "Time : " prefix written in OnGUI, so it returns the
		// last drawn text such as "12.5", not the live gameTime.
		return timerText.Text.Substring(7);
	}
}
