/*
 * Runs a five-in-a-row game on a 19 by 19 grid: the player places black stones by tap, click or
 * cursor buttons, and OmokAI answers with white. Start measures the background sprite to find the
 * grid origin and spacing, which every later conversion between cell, board index (x + y*19) and
 * world position relies on. FixedUpdate and Update read touch and mouse input to zoom, pan the
 * camera or turn a tap into a cursor cell, then call OnSetArrow. OnSetArrow keeps the board array,
 * the AI board and the stone object lists in step and checks for five in a row. OnReset,
 * OnStoneBack and LoadStage rebuild or unwind that same state, and SaveStage stores clear flags
 * and times through DataModeler.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// The public handlers use references and geometry that Start assigns, so they must not run before
/// Start has finished.
/// </summary>
public class GameController : MonoBehaviour
{
	// 0:black, 1:white
	
	// Add - to sample, globals
	private const int BACK_MAX = 3;
	
	// Add - to globals, public
	public GameObject stoneWhite;
	/// <summary>
	/// The stone and flare prefabs get their localScale set just before each Instantiate, so a
	/// clone takes 0.4 while zoomed and 0.2 otherwise.
	/// </summary>
	public GameObject stoneBlack;
	public GameObject blackFlare;
	public GameObject whiteFlare;
	/// <summary>
	/// Start overwrites stoneCursor, backGround, signTopMessage, mainCamera and timerManager with
	/// scene objects found by name, so any values set on these fields beforehand are replaced.
	/// </summary>
	public GameObject stoneCursor;
	public GameObject backGround;
	public GameObject signTopMessage;
	public GameObject mainCamera;
	public GameObject timerManager;
	public GameObject buttonNew;
	/// <summary>
	/// buttonBack is deactivated once BACK_MAX undos have been used, and OnReset activates it
	/// again.
	/// </summary>
	public GameObject buttonBack;	// Add - to sample
	
	// globals
	SignTopController signTop;
	
	// Add - to fnc:Start
	TimerManager m_pTimerManager;
	
	/// <summary>
	/// m_fStart and m_fEnd are the world positions of the first and last grid lines on each axis.
	/// </summary>
	Vector3 m_fStart, m_fEnd;
	/// <summary>
	/// Lies half a spacing before m_fStart, so truncating (position - m_fPosStart) / m_fSpace lands
	/// on the nearest grid line.
	/// </summary>
	Vector3 m_fPosStart;
	Vector3 m_fSpace;
	/// <summary>
	/// 361 cells indexed x + y*19, holding -1 for empty; every write here must be matched by a
	/// SetPosition call on m_pAI.
	/// </summary>
	int[] m_nBoard;
	Vector3 m_fMousePosition;
	/// <summary>
	/// Set when either side completes five; it blocks placement and undo until OnReset clears it.
	/// </summary>
	bool m_bDone;
	/// <summary>
	/// Board index of the latest black or white stone placed or undone, and -1 when an undo found
	/// no stone of that colour.
	/// </summary>
	int m_nBlackPos = -1;
	int m_nWhitePos = -1;
	
	// Add - to fnc:Start
	DataTable m_pDataTable;
	/// <summary>
	/// Keeps its own board, which is updated through SetPosition for every placement, stage stone
	/// and undo made here.
	/// </summary>
	OmokAI m_pAI;
	
	// Add - arrayBlackStone, arrayWhiteStone
	ArrayList arrayBlackStone;
	/// <summary>
	/// Both lists hold spawned objects in placement order: OnStoneBack removes from the end, and
	/// WinStone appends flare objects so that OnReset destroys them too.
	/// </summary>
	ArrayList arrayWhiteStone;
	// Add - StageData
	StageData[] m_pStageData;
	// Add - add stage data
	int[][] m_nStage;
	// Add - mode :: false = no-stage, true = stage
	bool m_bStageMode;
	/// <summary>
	/// Index into m_nStage, parsed from the saved current value.
	/// </summary>
	int m_nStageNumber;
	
	// Add -
	float f_X, f_Y;
	
	// Add - fnc:Start
	float m_fCursorX;
	/// <summary>
	/// The cursor cell is kept as whole-number floats and cast to int in OnSetArrow.
	/// </summary>
	float m_fCursorY;
	/// <summary>
	/// Set by the first placement so the timer starts only once; cleared on a win or a reset.
	/// </summary>
	bool m_bTimerStart;
	
	// Add - api
	bool m_bPinch;
	Touch m_pTouch1, m_pTouch2;
	/// <summary>
	/// True while the camera uses orthographic size 5; drags pan the camera only in this state.
	/// </summary>
	bool m_bZoom;
	
	/// <summary>
	/// Marks the current gesture as a drag or pinch, so releasing it does not place a stone.
	/// </summary>
	bool m_bMove;
	/// <summary>
	/// Undos used in the current game, compared against BACK_MAX.
	/// </summary>
	int m_nBack;
	
	/// <summary>
	/// In touch mode this holds the last one-finger drag delta divided by 50; in mouse mode it
	/// holds the world point where the button went down.
	/// </summary>
	Vector3 m_pVec3Position;

    /// <summary>
    /// Order matters here: grid geometry must exist before the cursor is positioned, and stage
    /// stones can only be laid after the board, the AI and m_nStage are ready.
    /// </summary>
    private void Start()
    {
		// Add - background
		backGround = GameObject.Find("Background");
		PackedSprite pBackGround = backGround.GetComponent<PackedSprite>();
		
		// Add - sign message
		signTopMessage = GameObject.Find("signboard1");
		signTop = signTopMessage.GetComponent<SignTopController>();
		
		// Add - cursor
		stoneCursor = GameObject.Find("CursorSquare");
		
		// Add - main camera
		mainCamera = GameObject.Find("Main Camera");
		
		// Add - timer controller
		timerManager = GameObject.Find("TimeController");
		m_pTimerManager = timerManager.GetComponent<TimerManager>();
		
		// Add - data model
		GameObject model = GameObject.Find("DataModel");
		m_pDataTable = model.GetComponent<DataTable>();
		m_nBoard = m_pDataTable.nBoardInst;
		// InitBoard runs after m_nBoard has been read from the same DataTable.
		m_pDataTable.InitBoard();
		
		// Add - create AI class
		m_pAI = new OmokAI();
		m_pAI.InitBoard();
		
		arrayBlackStone = new ArrayList();
		arrayWhiteStone = new ArrayList();
		
		////////////////////////
		Vector3 fPos = backGround.transform.position;
		// Sprite size times scale gives the displayed size of the board image in world units.
		float fWidth = pBackGround.width*backGround.transform.localScale.x;
		float fHeight = pBackGround.height*backGround.transform.localScale.y;
		// The spacing is 51/1024 of the displayed size; for example, a width of 20 gives a spacing
		// of about 0.996.
		m_fSpace.x = (fWidth * 51) / 1024;
		m_fSpace.y = (fHeight * 51) / 1024;
		
		// The outer lines sit one spacing inside each edge, so with the centre at 0 and a width of
		// 20, m_fStart.x is about -9.004 and m_fEnd.x about 9.004.
		m_fStart = new Vector3(fPos.x - ( (fWidth/2) - m_fSpace.x), fPos.y - ( (fHeight/2) - m_fSpace.y), 0);
		m_fEnd = new Vector3(fPos.x + ( (fWidth/2) - m_fSpace.x), fPos.y + ( (fHeight/2) - m_fSpace.y), 0);
		m_fPosStart = m_fStart - m_fSpace/2;
		m_bDone = false;
		
		////////////////////////////////
		m_bZoom = false;
		m_bPinch = false;
		
		// The cursor starts at cell (9, 9), which is board index 180.
		m_fCursorX = 9;
		m_fCursorY = 9;
		stoneCursor.transform.position = new Vector3((m_fCursorX*m_fSpace.x)+m_fStart.x,
					 (m_fCursorY*m_fSpace.y)+m_fStart.y,
					 -2);
		
		// Insert - check open flag
		if( !DataModeler.IsSecureData() ) {
			Debug.Log("[OnGameLoad] IsSecureData = " + DataModeler.IsSecureData());
			// When DataModeler reports no valid saved data, default data is created before the
			// stages are read.
			DataModeler.InitalizeGameData();
		}
		
		// Only element 0 of this array is read or written anywhere in this class.
		m_pStageData = DataModeler.LoadStages();
		
		// make stage
		if(m_pStageData[0].mode == "1") {
			// With mode "1", stage mode builds the layouts and lays out the one named by the
			// current string.
			MakeStage();
			m_nStageNumber = DataModeler.ConvStrToInt(m_pStageData[0].current);
			LoadStage(m_nStageNumber);
		}
    }
	
	////////////////////////////////////////////////
    private void OnGUI()
    {
    }
	
	////////////////////////
	void FixedUpdate()
	{
		// A pinch compares the current finger distance with the distance before this frame's
		// deltas. If the fingers are 100 px apart now and were 90 px apart before, the difference
		// is 10, which selects zoom in; a shrinking distance selects zoom out.
		if(Input.touchCount == 2)
		{
			m_bPinch = false;
			m_pTouch1 = Input.GetTouch(0); m_pTouch2 = Input.GetTouch(1);
			if(m_pTouch1.phase == TouchPhase.Moved && m_pTouch2.phase == TouchPhase.Moved)
			{
				Vector2 v1 = m_pTouch1.position - m_pTouch2.position;
				Vector2 v2 = m_pTouch1.position - m_pTouch1.deltaPosition - (m_pTouch2.position - m_pTouch2.deltaPosition);
				float fMagDiff = v1.magnitude - v2.magnitude;
				
				if(fMagDiff < 0) m_bZoom = false;
				else m_bZoom = true;
		
				// Update reads m_bPinch and clears it; m_bMove stops the end of the pinch from
				// counting as a tap.
				m_bPinch = true;
				
				m_bMove = true;
			}
			
		}
		else if(Input.touchCount == 1)
		{
			// Began clears m_bMove so a later release can count as a tap; Moved marks a drag and
			// stores a scaled delta for panning in Update.
			Touch pTouch = Input.GetTouch(0);
			if(pTouch.phase == TouchPhase.Began)
				m_bMove = false;
			else if(Input.GetTouch(0).phase == TouchPhase.Canceled)
				m_bMove = true;
			else if(Input.GetTouch(0).phase == TouchPhase.Moved)
			{
				m_bMove = true;
				m_pVec3Position = Input.GetTouch(0).deltaPosition / 50;
			}
		}
	}

    private void Update()
    {
		// A pending pinch is applied once, and after that frame the flag is cleared.
		if( m_bPinch )
		{
			zoomInOut(m_bZoom);
			m_bPinch = false;
		}
		else if(Input.touchCount == 2)
		{
			Touch touch00 = Input.GetTouch(0);
			// When both fingers end, the pinch gesture is over, so m_bMove is reset.
			if(touch00.phase == TouchPhase.Ended)
			{
				Touch touch01 = Input.GetTouch(1);
				if(touch01.phase == TouchPhase.Ended)
				{
					m_bMove = false;
				}
			}
		}
		
		else if (Input.touchCount == 1)
		{
			Touch pTouch = Input.GetTouch (0);
			if( pTouch.phase == TouchPhase.Moved )
			{
				if(m_bZoom)
				{
					// Each axis pans only while the camera is within ±7.8 in x and ±5 in y; the
					// delta is subtracted and the result clamped to those limits, and z stays at
					// -1001.
					Vector3 fPos = mainCamera.camera.transform.position;
					if(fPos.x <= 7.8f && fPos.x >= -7.8f) {
						fPos.x = mainCamera.camera.transform.position.x - m_pVec3Position.x;
						if(fPos.x > 7.8f) fPos.x = 7.8f;
						if(fPos.x < -7.8f) fPos.x = -7.8f;
					}
					if(fPos.y <= 5f && fPos.y >= -5f) {
						fPos.y = mainCamera.camera.transform.position.y - m_pVec3Position.y;
						if(fPos.y > 5f) fPos.y = 5f;
						if(fPos.y < -5f) fPos.y = -5f;
					}
					fPos.z = -1001f;
					
					mainCamera.camera.transform.position = fPos;
				}
				else {
					// When not zoomed, a drag just keeps the camera centred.
					Vector3 fPos = new Vector3(0, 0, -1001f);
					mainCamera.camera.transform.position = fPos;
				}
			}
			else if ( Input.GetTouch(0).phase == TouchPhase.Ended)
			{
				if(!m_bMove)
				{
					// A release with no drag is a tap; the screen point comes from
					// Input.mousePosition.
					m_fMousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
					m_fMousePosition.z = 0;
					
					// The hit area reaches half a spacing past the outer lines; its lower edge
					// equals m_fPosStart, so fSetPos is never negative here.
					if(m_fMousePosition.x >= m_fStart.x-(m_fSpace.x/2) && m_fMousePosition.x <= m_fEnd.x+(m_fSpace.x/2)
						&& m_fMousePosition.y >= m_fStart.y-(m_fSpace.y/2) && m_fMousePosition.y <= m_fEnd.y+(m_fSpace.y/2))
					{
						if(m_bDone)
							return;
						
						if(!m_bTimerStart) {
							m_bTimerStart = true;
							m_pTimerManager.OnTimerStart();
						}
						
						Vector3 fSetPos = m_fMousePosition - m_fPosStart;
						
						// With a spacing of 0.5 and m_fPosStart.x of -4.75, a tap at x = -3.6
						// gives 1.15 / 0.5 = 2.3, which truncates to column 2.
						int nX = (int)(fSetPos.x/m_fSpace.x);
						int nY = (int)(fSetPos.y/m_fSpace.y);
						m_fCursorX = nX;
						m_fCursorY = nY;
						
						// OnSetArrow repeats the m_bDone and timer checks, so it behaves the same
						// when the cursor buttons call it.
						OnSetArrow();
					}
				}
				
				m_bMove = false;
			}
		}
		else {
			// The mouse path records the press point, treats any later change in the world point
			// as a drag, and places a stone only on a release with no drag.
			if( Input.GetMouseButtonDown(0) && !m_bMove )
			{
				m_fMousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
				m_pVec3Position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			}

			else if( Input.GetMouseButton(0) )
			{
				Vector3 fMouse = Camera.main.ScreenToWorldPoint(Input.mousePosition);
				
				if(m_fMousePosition != fMouse)
				{
					m_bMove = true;
					if(m_bZoom)
					{
						Vector3 fPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
						if(fPos.x <= 7.8f && fPos.x >= -7.8f && fPos.y <= 5f && fPos.y >= -5f) {
							// While zoomed and the pointer is within ±7.8 and ±5, the camera goes
							// to minus half the pointer's world position minus the press point,
							// clamped to the same limits.
							fPos.x = -(fPos.x/2) - m_pVec3Position.x;
							if(fPos.x > 7.8f) fPos.x = 7.8f;
							if(fPos.x < -7.8f) fPos.x = -7.8f;
							
							fPos.y = -(fPos.y/2) - m_pVec3Position.y;
							if(fPos.y > 5f) fPos.y = 5f;
							if(fPos.y < -5f) fPos.y = -5f;
							
							fPos.z = -1001f;
							mainCamera.camera.transform.position = fPos;
						}
					}
					else {
						Vector3 fPos = new Vector3(0, 0, -1001f);
						mainCamera.camera.transform.position = fPos;
					}
				}
			}
			
			else if( Input.GetMouseButtonUp(0) )
			{
				if(!m_bMove)
				{
					m_fMousePosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
					m_fMousePosition.z = 0;
					
					if(m_fMousePosition.x >= m_fStart.x-(m_fSpace.x/2) && m_fMousePosition.x <= m_fEnd.x+(m_fSpace.x/2)
						&& m_fMousePosition.y >= m_fStart.y-(m_fSpace.y/2) && m_fMousePosition.y <= m_fEnd.y+(m_fSpace.y/2))
					{
						if(m_bDone)
							return;
						
						if(!m_bTimerStart) {
							m_bTimerStart = true;
							m_pTimerManager.OnTimerStart();
						}
						
						Vector3 fSetPos = m_fMousePosition - m_fPosStart;
						
						int nX = (int)(fSetPos.x/m_fSpace.x);
						int nY = (int)(fSetPos.y/m_fSpace.y);
						m_fCursorX = nX;
						m_fCursorY = nY;
						
						OnSetArrow();
					}
				}
				else
					m_bMove = false;
			}
			
			else if(Input.GetAxis("Mouse ScrollWheel") < 0 && !m_bMove)
			{
				// The scroll wheel is ignored during a drag: scrolling down zooms out and
				// scrolling up zooms in.
				zoomInOut(false);
			}
			else if(Input.GetAxis("Mouse ScrollWheel") > 0 && !m_bMove)
			{
				zoomInOut(true);
			}
		}
    }
	
	////////////////////////////////////////////
	void MakeStage()
	{
		// 15 stage and stage answer var 
		m_nStage = new int[][] {	
			new int[] {180, 181, 162, 161},
			new int[] {180, 179, 161, 160},
			new int[] {160, 162, 200, 198},
			new int[] {161, 181, 199, 179},
			new int[] {140, 144, 220, 216},
			new int[] {142, 182, 218, 178},
			new int[] {140, 220, 144, 216},
			new int[] {142, 218, 182, 178},
			new int[] {160, 162, 198, 200},
			new int[] {140, 180, 220},
			new int[] {178, 179, 181, 182},
			new int[] {180, 179, 161, 162},
			new int[] {180, 181, 162, 161},
			new int[] {0, 18, 37, 360, 359, 358, 342, 323, 304, 285},
			new int[] {160, 179, 180, 181, 162}
		};
	}
	
	////////////////////////////////////////////
	// 2011.06.11
	void zoomInOut(bool bZoom)
	{
		// Zooming out also recentres the camera, because panning while zoomed can leave it off
		// centre.
		m_bZoom = bZoom;
		
		if(bZoom) {
			mainCamera.camera.orthographicSize = 5.0f;
		}
		else {
			mainCamera.camera.orthographicSize = 10.0f;
			mainCamera.camera.transform.position = new Vector3(0, 0, -1001f);
		}
	}
	
	
	////////////////////////////////////////////
	// 2011.05.26
	public void OnSetArrow()
	{
		// A move runs in this order: validate the cell, place black in m_nBoard, as an object and
		// in the AI, check black's five, otherwise let the AI reply with white, then check white's
		// five.
		if(m_bDone)
			return;
		
		// Add - timer start
		if(!m_bTimerStart) {
			m_bTimerStart = true;
			m_pTimerManager.OnTimerStart();
		}
		
		Vector3 fStonePos = new Vector3(0, 0, 0);
		int nX = (int)m_fCursorX;
		int nY = (int)m_fCursorY;
		// Cursor (9, 9) gives index 9 + 9*19 = 180.
		m_nBlackPos = nX + (nY * 19);
		fStonePos.x = (nX*m_fSpace.x) + m_fStart.x;
		fStonePos.y = (nY*m_fSpace.y) + m_fStart.y;
		fStonePos.z = -1;
		
		// An occupied cell shows message 6 and may vibrate; an isDoubleThree result of 2 or more
		// shows message 5 instead.
		if(m_nBoard[m_nBlackPos] == -1)
		{
			if(m_pAI.isDoubleThree(nX, nY, 0) < 2)
			{
				m_nBoard[m_nBlackPos] = 0;
				
				// Add - checking zoom
				if(m_bZoom)
					stoneBlack.transform.localScale = new Vector3 (0.4F, 0.4F, 1);
				else
					stoneBlack.transform.localScale = new Vector3 (0.2F, 0.2F, 1);
				
				// Insert - stone black sound
				if(m_pStageData[0].sound == "1") {
					// The placement sound plays only when the saved sound setting is "1".
					audio.enabled = true;
					audio.Play();
				}
				
				GameObject stone = (GameObject)Instantiate(stoneBlack, fStonePos, Quaternion.identity);
				
				// Insert
				arrayBlackStone.Add(stone);
				
				// The AI board must hold the new stone before isComplete(0) inspects it.
				m_pAI.SetPosition(nX, nY, 0);
				signTop.ChangeMessage(1, m_bZoom);
				
				// Insert cursor position
				m_fCursorX = nX;
				m_fCursorY = nY;
				stoneCursor.transform.position = new Vector3((m_fCursorX*m_fSpace.x)+m_fStart.x,
							(m_fCursorY*m_fSpace.y)+m_fStart.y,
							-2);
				
				////////////////////////////////////////////
				////////////////////////////////////////////
				////////////////////////////////////////////
				// black win
				// Insert - all stone location
				if(m_pAI.isComplete(0) == 1)
				{
					// On black's five the timer stops, a win is recorded, the five stones become
					// flares and SaveStage stores the result.
					m_bDone = true; 	// game over
					signTop.ChangeMessage(4, m_bZoom);
					
					// Add - timer stop
					m_bTimerStart = false;
					m_pTimerManager.OnTimerStop();
					m_pTimerManager.OnAddWin();
					
					WinStone(0);
					
					////////////////////////////////
					// 2011.05.01
					SaveStage();
				}
				else
				{
					// isProphecy fills getNextX and getNextY with the white reply; a negative
					// coordinate means no white stone is placed.
					m_pAI.isProphecy(1, 0);
					nX = m_pAI.getNextX;
					nY = m_pAI.getNextY;
					
					if(nX >=0 && nY >= 0)
					{
						// The white reply goes to both boards, and the cursor moves onto it.
						m_nWhitePos = nX + (nY * 19);
						m_nBoard[m_nWhitePos] = 1;
						m_pAI.SetPosition(nX, nY, 1);
						
						fStonePos.x = (nX*m_fSpace.x) + m_fStart.x;
						fStonePos.y = (nY*m_fSpace.y) + m_fStart.y;
						fStonePos.z = -1;
						
						// Add - checking zoom
						if(m_bZoom)
							stoneWhite.transform.localScale = new Vector3 (0.4F, 0.4F, 1);
						else
							stoneWhite.transform.localScale = new Vector3 (0.2F, 0.2F, 1);
						
						stone = (GameObject)Instantiate(stoneWhite, fStonePos, Quaternion.identity);
						
						arrayWhiteStone.Add(stone);
						signTop.ChangeMessage(2, m_bZoom);
						
						// Insert cursor position
						m_fCursorX = nX;
						m_fCursorY = nY;
						stoneCursor.transform.position = new Vector3((m_fCursorX*m_fSpace.x)+m_fStart.x,
							(m_fCursorY*m_fSpace.y)+m_fStart.y,
							-2);
					}
					
				}
				
				///////////////////////////
				///////////////////////////
				///////////////////////////
				// white win
				// Insert - all stone location
				if(m_pAI.isComplete(1) == 1)
				{
					// The white check follows both branches; on white's five the timer stops, a
					// loss is recorded and white's five get flares, with no save on this path.
					m_bDone = true; 	// game over
					signTop.ChangeMessage(3, m_bZoom);
					
					// Add - timer stop
					m_bTimerStart = false;
					m_pTimerManager.OnTimerStop();
					m_pTimerManager.OnAddLoose();
					
					WinStone(1);
				}
			}
			else
			{
				signTop.ChangeMessage(5, m_bZoom);
				
				//Insert - checking vibration
				if(m_pStageData[0].vibration == "1")
					iPhoneUtils.Vibrate();
			}
		}
		else
		{
			signTop.ChangeMessage(6, m_bZoom);
			//Insert - checking vibration
			if(m_pStageData[0].vibration == "1")
				iPhoneUtils.Vibrate();
		}
	} 
	
	// Maintaince method
	// Add - OnUpArrow
	///////////////////////
	public void OnUpArrow()
	{
		// The arrow handlers move the cursor one cell within 0..18 and reposition its marker
		// without placing a stone.
		if(m_fCursorY < 18)
		{
			m_fCursorY += 1;
			stoneCursor.transform.position = new Vector3((m_fCursorX*m_fSpace.x)+m_fStart.x,
				(m_fCursorY*m_fSpace.y)+m_fStart.y,
				-2);
		}
	}
	
	///////////////////////
	public void OnDownArrow()
	{
		if(m_fCursorY > 0)
		{
			m_fCursorY -= 1;
			stoneCursor.transform.position = new Vector3((m_fCursorX*m_fSpace.x)+m_fStart.x,
				(m_fCursorY*m_fSpace.y)+m_fStart.y,
				-2);
		}
	}
	
	///////////////////////
	public void OnLeftArrow()
	{
		if(m_fCursorX > 0)
		{
			m_fCursorX -= 1;
			stoneCursor.transform.position = new Vector3((m_fCursorX*m_fSpace.x)+m_fStart.x,
				(m_fCursorY*m_fSpace.y)+m_fStart.y,
				-2);
		}
	}
	
	///////////////////////
	public void OnRightArrow()
	{
		if(m_fCursorX < 18)
		{
			m_fCursorX += 1;
			stoneCursor.transform.position = new Vector3((m_fCursorX*m_fSpace.x)+m_fStart.x,
				(m_fCursorY*m_fSpace.y)+m_fStart.y,
				-2);
		}
	}
	
	////////////////////////
	// 2011.05.30
	public void WinStone(int nColor)
	{
		// The five completed cells come from the AI's getCompleteX and getCompleteY after
		// isComplete has reported a five.
		int nCompleteX, nCompleteY;
		float X, Y;
		
		for(int i=0; i<5; i++)
		{
			nCompleteX = m_pAI.getCompleteX[i];
			nCompleteY = m_pAI.getCompleteY[i];
			
			// Exact float equality with stone positions works because stones are placed with this
			// same formula from the same fields.
			X = (nCompleteX*m_fSpace.x) + m_fStart.x;
			Y = (nCompleteY*m_fSpace.y) + m_fStart.y;
			
			///////////////////////////
			int nCount;
			if(nColor == 0)
				nCount = arrayBlackStone.Count;
			else
				nCount = arrayWhiteStone.Count;
			// nCount is read again for each of the five cells, so later passes also scan flares
			// added earlier.
			for(int j=0; j<nCount; j++)
			{
				if(nColor == 0)
				{
					// black win
					if(((GameObject)arrayBlackStone[j]).transform.position.x == X &&
						((GameObject)arrayBlackStone[j]).transform.position.y == Y)
					{
						// destroy black stone
						Destroy((GameObject)arrayBlackStone[j]);
						
						//create black flare
						Vector3 pos;
						pos.x = X;
						pos.y = Y;
						pos.z = -1;
						
						// Add - checking zoom
						if(m_bZoom)
							blackFlare.transform.localScale = new Vector3 (0.4F, 0.4F, 1);
						else
							blackFlare.transform.localScale = new Vector3 (0.2F, 0.2F, 1);
						
						GameObject stone = (GameObject)Instantiate(blackFlare, pos, Quaternion.identity);
						
						arrayBlackStone.Add(stone);
						
						// Only the first matching stone is swapped for a flare, giving one flare
						// per cell.
						break;
					}
				}
				else
				{
					// white win
					if(((GameObject)arrayWhiteStone[j]).transform.position.x == X &&
						((GameObject)arrayWhiteStone[j]).transform.position.y == Y)
					{
						// destroy white stone
						Destroy((GameObject)arrayWhiteStone[j]);
						
						//create white flare
						Vector3 pos;
						pos.x = X;
						pos.y = Y;
						pos.z = -1;
						
						// Add - checking zoom
						if(m_bZoom)
							whiteFlare.transform.localScale = new Vector3 (0.4F, 0.4F, 1);
						else
							whiteFlare.transform.localScale = new Vector3 (0.2F, 0.2F, 1);
						
						GameObject stone = (GameObject)Instantiate(whiteFlare, pos, Quaternion.identity);
						
						arrayWhiteStone.Add(stone);
						
						break;
					}
				}
			}
		}
	}
	
	// 2011.05.26
	public void OnReset()
	{
		// A reset clears the AI board, the board array, all stone and flare objects, the undo
		// count, the timer and the cursor; in stage mode it then lays out the stage again.
		m_pAI.InitBoard();
		
		// Add - back button active
		if(!buttonBack.active) buttonBack.active = true;
		
		m_bDone = false;
		
		// Add - back count
		m_nBack = 0;
		// The timer display gets the full undo allowance back.
		m_pTimerManager.OnSetBackCount(BACK_MAX);
		
		// i = 0, 361
		for(int i=0; i<361; i++)
			m_nBoard[i] = -1;
		
		// This also destroys flare objects, since WinStone appended them to these lists.
		int nCount = arrayBlackStone.Count;
		for(int i=0; i<nCount; i++)
			Destroy((GameObject)arrayBlackStone[i]);
		arrayBlackStone.Clear();
		
		nCount = arrayWhiteStone.Count;
		for(int i=0; i<nCount; i++)
			Destroy((GameObject)arrayWhiteStone[i]);
		arrayWhiteStone.Clear();
			
		signTop.ChangeMessage(2, m_bZoom);
			
		// Insert - timer init
		m_bTimerStart = false;
		m_pTimerManager.OnTimerClear();
		
		m_fCursorX = 9;
		m_fCursorY = 9;
		stoneCursor.transform.position = new Vector3((m_fCursorX*m_fSpace.x)+m_fStart.x,
					 (m_fCursorY*m_fSpace.y)+m_fStart.y,
					 -2);
		
		// Stage
		if(m_pStageData[0].mode == "1") {
			m_nStageNumber = DataModeler.ConvStrToInt(m_pStageData[0].current);
			// LoadStage reuses m_nStage, which MakeStage built in Start.
			LoadStage(m_nStageNumber);
		}
	}
	
	////////////////////////////
	// Backup Method
	public void OnStoneBack()
	{
		// Back Count check
		if(m_nBack < BACK_MAX && !m_bDone)
		{
			// black stone back
			int nCount = arrayBlackStone.Count;
			// Each undo takes back the last black and the last white stone, a player move and its
			// reply. In stage mode this can reach the stage stones, and an undo is counted even
			// when both lists are empty.
			int nPosX, nPosY;
			
			if(nCount > 0) {
				nCount -= 1;
				// The grid cell is recovered from the stone's world position, measured from half a
				// spacing before the first line so that truncating rounds to the nearest cell.
				nPosX = (int)((((GameObject)arrayBlackStone[nCount]).transform.position.x-m_fPosStart.x) / m_fSpace.x);
				// For a stone at m_fStart.x + 3*m_fSpace.x, the offset is 3.5 spacings, which
				// truncates to column 3.
				nPosY = (int)((((GameObject)arrayBlackStone[nCount]).transform.position.y-m_fPosStart.y) / m_fSpace.y);
				
				// AI Method set
				m_pAI.SetPosition(nPosX, nPosY, -1);
				
				Destroy((GameObject)arrayBlackStone[nCount]);
				arrayBlackStone.RemoveAt(nCount);
				
				m_nBlackPos = nPosX + (nPosY * 19);
				m_nBoard[m_nBlackPos] = -1;
			}
			else
				m_nBlackPos = -1;
			
			// white stone back
			nCount = arrayWhiteStone.Count;
			if(nCount > 0) {
				nCount -= 1;
				nPosX = (int)((((GameObject)arrayWhiteStone[nCount]).transform.position.x-m_fPosStart.x) / m_fSpace.x);
				nPosY = (int)((((GameObject)arrayWhiteStone[nCount]).transform.position.y-m_fPosStart.y) / m_fSpace.y);
				
				// AI Method set
				m_pAI.SetPosition(nPosX, nPosY, -1);
				
				Destroy((GameObject)arrayWhiteStone[nCount]);
				arrayWhiteStone.RemoveAt(nCount);
				
				m_nWhitePos = nPosX + (nPosY * 19);
				m_nBoard[m_nWhitePos] = -1;
			}
			else
				m_nWhitePos = -1;
			
			// back count set
			m_nBack++;
			// The display shows the undos left; after two undos it shows 1.
			m_pTimerManager.OnSetBackCount(BACK_MAX-m_nBack);
			if(m_nBack == BACK_MAX) {
				buttonBack.active = false;
			}
		}
	}
	
	////////////////////////////////////////////
	public void SaveStage()
	{
		// In stage mode, current "0" to "14" sets the clear flag and time for Stage1 to Stage15;
		// otherwise only the AI mode time is updated.
		string strTime;
		if(m_pStageData[0].mode == "1")
		{
			switch(m_pStageData[0].current)
			{
				case "0":
				m_pStageData[0].stage1clear = "1";
				strTime = "Stage1 : " + m_pTimerManager.GetTime();
				// The stored best time is replaced when it sorts after the new text, or when it
				// still holds the unset "StageN : 0" value. The comparison works on the whole
				// string, not on a number.
				if(m_pStageData[0].stage1time.CompareTo(strTime) > 0 || m_pStageData[0].stage1time.Equals("Stage1 : 0"))
					m_pStageData[0].stage1time = strTime;
				break;
				
				case "1":
				m_pStageData[0].stage2clear = "1";
				strTime = "Stage2 : " + m_pTimerManager.GetTime();
				if(m_pStageData[0].stage2time.CompareTo(strTime) > 0 || m_pStageData[0].stage2time.Equals("Stage2 : 0"))
					m_pStageData[0].stage2time = strTime;
				break;
				
				case "2":
				m_pStageData[0].stage3clear = "1";
				strTime = "Stage3 : " + m_pTimerManager.GetTime();
				if(m_pStageData[0].stage3time.CompareTo(strTime) > 0 || m_pStageData[0].stage3time.Equals("Stage3 : 0"))
					m_pStageData[0].stage3time = strTime;
				break;
				
				case "3":
				m_pStageData[0].stage4clear = "1";
				strTime = "Stage4 : " + m_pTimerManager.GetTime();
				if(m_pStageData[0].stage4time.CompareTo(strTime) > 0 || m_pStageData[0].stage4time.Equals("Stage4 : 0"))
					m_pStageData[0].stage4time = strTime;
				break;
				
				case "4":
				m_pStageData[0].stage5clear = "1";
				strTime = "Stage5 : " + m_pTimerManager.GetTime();
				if(m_pStageData[0].stage5time.CompareTo(strTime) > 0 || m_pStageData[0].stage5time.Equals("Stage5 : 0"))
					m_pStageData[0].stage5time = strTime;
				break;
				
				case "5":
				m_pStageData[0].stage6clear = "1";
				strTime = "Stage6 : " + m_pTimerManager.GetTime();
				if(m_pStageData[0].stage6time.CompareTo(strTime) > 0 || m_pStageData[0].stage6time.Equals("Stage6 : 0"))
					m_pStageData[0].stage6time = strTime;
				break;
				
				case "6":
				m_pStageData[0].stage7clear = "1";
				strTime = "Stage7 : " + m_pTimerManager.GetTime();
				if(m_pStageData[0].stage7time.CompareTo(strTime) > 0 || m_pStageData[0].stage7time.Equals("Stage7 : 0"))
					m_pStageData[0].stage7time = strTime;
				break;
				
				case "7":
				m_pStageData[0].stage8clear = "1";
				strTime = "Stage8 : " + m_pTimerManager.GetTime();
				if(m_pStageData[0].stage8time.CompareTo(strTime) > 0 || m_pStageData[0].stage8time.Equals("Stage8 : 0"))
					m_pStageData[0].stage8time = strTime;
				break;
				
				case "8":
				m_pStageData[0].stage9clear = "1";
				strTime = "Stage9 : " + m_pTimerManager.GetTime();
				if(m_pStageData[0].stage9time.CompareTo(strTime) > 0 || m_pStageData[0].stage9time.Equals("Stage9 : 0"))
					m_pStageData[0].stage9time = strTime;
				break;
				
				case "9":
				m_pStageData[0].stage10clear = "1";
				strTime = "Stage10 : " + m_pTimerManager.GetTime();
				if(m_pStageData[0].stage10time.CompareTo(strTime) > 0 || m_pStageData[0].stage10time.Equals("Stage10 : 0"))
					m_pStageData[0].stage10time = strTime;
				break;
				
				case "10":
				m_pStageData[0].stage11clear = "1";
				strTime = "Stage11 : " + m_pTimerManager.GetTime();
				if(m_pStageData[0].stage11time.CompareTo(strTime) > 0 || m_pStageData[0].stage11time.Equals("Stage11 : 0"))
					m_pStageData[0].stage11time = strTime;
				break;
				
				case "11":
				m_pStageData[0].stage12clear = "1";
				strTime = "Stage12 : " + m_pTimerManager.GetTime();
				if(m_pStageData[0].stage12time.CompareTo(strTime) > 0 || m_pStageData[0].stage12time.Equals("Stage12 : 0"))
					m_pStageData[0].stage12time = strTime;
				break;
				
				case "12":
				m_pStageData[0].stage13clear = "1";
				strTime = "Stage13 : " + m_pTimerManager.GetTime();
				if(m_pStageData[0].stage13time.CompareTo(strTime) > 0 || m_pStageData[0].stage13time.Equals("Stage13 : 0"))
					m_pStageData[0].stage13time = strTime;
				break;
				
				case "13":
				m_pStageData[0].stage14clear = "1";
				strTime = "Stage14 : " + m_pTimerManager.GetTime();
				if(m_pStageData[0].stage14time.CompareTo(strTime) > 0 || m_pStageData[0].stage14time.Equals("Stage14 : 0"))
					m_pStageData[0].stage14time = strTime;
				break;
				
				case "14":
				m_pStageData[0].stage15clear = "1";
				strTime = "Stage15 : " + m_pTimerManager.GetTime();
				if(m_pStageData[0].stage15time.CompareTo(strTime) > 0 || m_pStageData[0].stage15time.Equals("Stage15 : 0"))
					m_pStageData[0].stage15time = strTime;
				break;
			}
		}
		else
		{
			// Outside stage mode the same replace rule applies to the AI mode time.
			strTime = "AI Mode : " + m_pTimerManager.GetTime();
			if(m_pStageData[0].aitime.CompareTo(strTime) > 0 || m_pStageData[0].aitime.Equals("AI Mode : 0"))
				m_pStageData[0].aitime = strTime;
		}
		
		DataModeler.SaveStages(m_pStageData);
		// Reloading after the save makes m_pStageData match what DataModeler stored.
		m_pStageData = DataModeler.LoadStages();
	}
	
	/////////////////////////////////////////////////
	public void LoadStage(int nStage)
	{
		Vector3 pos;
		int nPosX, nPosY;
		GameObject stone;
		// Stones are laid without clearing first, so callers start from an empty board. Index 180
		// gives column 180 % 19 = 9 and row 180 / 19 = 9.
		for(int i=0; i<m_nStage[nStage].Length; i++)
		{
			pos = new Vector3(0, 0, 0);
			nPosX = m_nStage[nStage][i] % 19;
			nPosY = m_nStage[nStage][i] / 19;
			pos.x = (nPosX*m_fSpace.x) + m_fStart.x;
			pos.y = (nPosY*m_fSpace.y) + m_fStart.y;
			// Stage stones use z 0, while played stones use z -1; only x and y matter to WinStone
			// and OnStoneBack.
			pos.z = 0;
			
			// Stages above index 7 are all white; lower stages alternate, with even entries black
			// and odd entries white, so stage 0 gives black at 180, white at 181, black at 162 and
			// white at 161.
			if(nStage > 7) {
				// ready white
				m_nBoard[m_nStage[nStage][i]] = 1;
				
				// Add - checking zoom
				if(m_bZoom)
					stoneWhite.transform.localScale = new Vector3 (0.4F, 0.4F, 1);
				else
					stoneWhite.transform.localScale = new Vector3 (0.2F, 0.2F, 1);
				
				stone = (GameObject)Instantiate(stoneWhite, pos, Quaternion.identity);
				
				arrayWhiteStone.Add(stone);
				m_pAI.SetPosition(nPosX, nPosY, 1);
			}
			else
			{
				if(i % 2 == 0)
				{
					// ready black
					m_nBoard[m_nStage[nStage][i]] = 0;
					
					// Add - checking zoom
					if(m_bZoom)
						stoneBlack.transform.localScale = new Vector3 (0.4F, 0.4F, 1);
					else
						stoneBlack.transform.localScale = new Vector3 (0.2F, 0.2F, 1);
					
					stone = (GameObject)Instantiate(stoneBlack, pos, Quaternion.identity);
					
					arrayBlackStone.Add(stone);
					m_pAI.SetPosition(nPosX, nPosY, 0);
				}
				else
				{
					// ready white
					m_nBoard[m_nStage[nStage][i]] = 1;
					
					// Add - checking zoom
					if(m_bZoom)
						stoneWhite.transform.localScale = new Vector3 (0.4F, 0.4F, 1);
					else
						stoneWhite.transform.localScale = new Vector3 (0.2F, 0.2F, 1);
					
					stone = (GameObject)Instantiate(stoneWhite, pos, Quaternion.identity);
					
					arrayWhiteStone.Add(stone);
					m_pAI.SetPosition(nPosX, nPosY, 1);
				}
			}
		}
		
		
	}
}
