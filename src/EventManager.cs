/*
 * Forwards UI events to the GameController looked up by name in Start, one GameController method
 * per handler, so Start must run before any handler. OnEventExit also resets the game and picks
 * the next scene from the saved mode.
 */
using UnityEngine;

public class EventManager : MonoBehaviour {
		
	public GameObject gameController;
	private GameController  m_pGameController;	
	private StageData[] m_pStageData;
	
	// Use this for initialization
	void Start () {
		gameController = GameObject.Find("GameController");
		m_pGameController = gameController.GetComponent<GameController>();		
	}
	
	// Update is called once per frame
	void Update () {		
	}

	public void OnEventExit()	
	{
		// Event Reset
		m_pGameController.OnReset();
		
		// Reads element 0 at once, so a saved "StageData" record must exist; LoadStages returns
		// null when the key is absent.
		m_pStageData = DataModeler.LoadStages();
		
		if(m_pStageData[0].mode == "0")
			Application.LoadLevel("setup");
		else
			Application.LoadLevel("stage");			
	}
	
	public void OnEventSetArrow()	
	{
		m_pGameController.OnSetArrow();
	}

	public void OnEventUpArrow()	
	{
		m_pGameController.OnUpArrow();
	}
	
	public void OnEventDownArrow()	
	{		
		m_pGameController.OnDownArrow();
	}
	
	public void OnEventLeftArrow()	
	{	
		m_pGameController.OnLeftArrow();
	}
	
	public void OnEventRightArrow()	
	{	
		m_pGameController.OnRightArrow();
	}
	
	public void OnEventReset()	
	{	
		m_pGameController.OnReset();
	}
	
	public void OnEventBack()	
	{	
		m_pGameController.OnStoneBack();
	}	
}
