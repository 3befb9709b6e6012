using UnityEngine;

/************************************************************************/
/* Omok AI class : -1 empty, 0 black, 1 white, point = x + y*19
  /************************************************************************/
public class OmokAI {
	
	private int[] m_nBoard;                        // omok board
	private int[] m_nCompleteX = new int[5];       // X of the five stones in a row
	private int[] m_nCompleteY = new int[5];       // Y of the five stones in a row
	private int m_nNextX;                          // X of the next move
	private int m_nNextY;                          // Y of the next move
	
	// direct 0:across, 1:down, 2:diagonal, 3:other diagonal
	private static int[] m_nDirectX = { 1, 0, 1, 1 };
	private static int[] m_nDirectY = { 0, 1, 1, -1 };
	
	public OmokAI () {
		m_nBoard = new int[361];
		
		InitBoard ();
	}
	
	public void InitBoard () {
		for(int i=0;i<361;i++) {
			m_nBoard[i] = -1;
		}
	}
	
	public void SetPosition(int nX, int nY, int nColor) {
		m_nBoard[nX + nY*19] = nColor;
	}
	
	public int[] getCompleteX {
		get { return m_nCompleteX; }
	}
	
	public int[] getCompleteY {
		get { return m_nCompleteY; }
	}
	
	public int getNextX {
		get { return m_nNextX; }
	}
	
	public int getNextY {
		get { return m_nNextY; }
	}
	
	// -2 off the board
	private int GetStone(int nX, int nY) {
		if(nX < 0 || nX > 18 || nY < 0 || nY > 18) {
			return -2;
		}
		
		return m_nBoard[nX + nY*19];
	}
	
	/************************************************************************/
	/* 1 when nColor has five or more in a row, its first five points in getCompleteX/Y
	  /************************************************************************/
	public int isComplete(int nColor) {
		for(int i=0;i<361;i++) {
			for(int d=0;d<4;d++) {
				int nX = i % 19, nY = i / 19;
				// count from the first stone of a row only
				if(m_nBoard[i] != nColor || GetStone(nX - m_nDirectX[d], nY - m_nDirectY[d]) == nColor) {
					continue;
				}
				
				int nCount = 0;
				while(GetStone(nX + nCount*m_nDirectX[d], nY + nCount*m_nDirectY[d]) == nColor) {
					nCount++;
				}
				
				if(nCount >= 5) {
					for(int j=0;j<5;j++) {
						m_nCompleteX[j] = nX + j*m_nDirectX[d];
						m_nCompleteY[j] = nY + j*m_nDirectY[d];
					}
					return 1;
				}
			}
		}
		
		return 0;
	}
	
	/************************************************************************/
	/* whether the stone on the point makes an open three (in a row or with one gap) in direction nDirect
	  /************************************************************************/
	private bool IsOpenThree(int nX, int nY, int nDirect, int nColor) {
		// -4..+4 : 1 nColor, 0 empty, -1 blocked
		int[] nLine = new int[9];
		for(int i=0;i<9;i++) {
			int nStone = GetStone(nX + (i-4)*m_nDirectX[nDirect], nY + (i-4)*m_nDirectY[nDirect]);
			nLine[i] = nStone == nColor ? 1 : (nStone == -1 ? 0 : -1);
		}
		
		// 5 cells (_XXX_) or 6 cells (_XX_X_, _X_XX_) with both ends empty, holding the centre
		for(int nWidth=5;nWidth<=6;nWidth++) {
			for(int a=0;a+nWidth<=9;a++) {
				if(a+1 > 4 || a+nWidth-2 < 4 || nLine[a] != 0 || nLine[a+nWidth-1] != 0
						|| nLine[a+1] != 1 || nLine[a+nWidth-2] != 1) {
					continue;
				}
				
				int nStones = 0;
				bool bBlocked = false;
				for(int j=a+1;j<a+nWidth-1;j++) {
					if(nLine[j] == 1) nStones++;
					if(nLine[j] == -1) bBlocked = true;
				}
				
				if(nStones == 3 && !bBlocked) {
					return true;
				}
			}
		}
		
		return false;
	}
	
	/************************************************************************/
	/* the number of directions in which a stone on the point makes an open three (2 or more : double three)
	  /************************************************************************/
	public int isDoubleThree(int nX, int nY, int nColor) {
		int nSave = m_nBoard[nX + nY*19];
		int nThree = 0;
		
		m_nBoard[nX + nY*19] = nColor;
		for(int d=0;d<4;d++) {
			if(IsOpenThree(nX, nY, d, nColor)) {
				nThree++;
			}
		}
		m_nBoard[nX + nY*19] = nSave;
		
		return nThree;
	}
	
	/************************************************************************/
	/* inserts a node for each empty point and direction : count = nColor stones that the point joins
	  /************************************************************************/
	private void InsertNodes(ProphecyList pList, int nColor) {
		for(int i=0;i<361;i++) {
			if(m_nBoard[i] != -1) {
				continue;
			}
			
			for(int d=0;d<4;d++) {
				int nCount = 0;
				for(int s=-1;s<=1;s+=2) {
					int nX = i % 19 + s*m_nDirectX[d], nY = i / 19 + s*m_nDirectY[d];
					for(;GetStone(nX, nY) == nColor; nX += s*m_nDirectX[d], nY += s*m_nDirectY[d]) {
						nCount++;
					}
				}
				
				// point : higher near the centre
				if(nCount > 0) {
					pList.Insert(new AINode(i % 19, i / 19, nCount, d, 18 - System.Math.Abs(i % 19 - 9) - System.Math.Abs(i / 19 - 9)));
				}
			}
		}
	}
	
	/************************************************************************/
	/* next move of nColor : own five, else block a four, else an end of an open three, else the longest lines
	  /************************************************************************/
	public void isProphecy(int nColor, int nEnemy) {
		ProphecyList pMine = new ProphecyList();
		ProphecyList pAll = new ProphecyList();
		InsertNodes(pMine, nColor);
		InsertNodes(pAll, nColor);
		InsertNodes(pAll, nEnemy);
		
		m_nNextX = -1;
		m_nNextY = -1;
		
		// a point joining four own stones makes five; else one joining four enemy stones blocks a four
		ProphecyList pFour = pMine.GetCount(0) >= 4 ? pMine : pAll;
		if(pFour.GetCount(0) >= 4) {
			m_nNextX = pFour.GetX(0);
			m_nNextY = pFour.GetY(0);
			return;
		}
		
		// an end of an enemy open three : an empty point with an enemy stone on one side only
		for(int i=0;i<361;i++) {
			for(int d=0;d<4 && m_nBoard[i] == -1;d++) {
				for(int s=-1;s<=1;s+=2) {
					int nX = i % 19 + s*m_nDirectX[d], nY = i / 19 + s*m_nDirectY[d];
					if(GetStone(nX, nY) == nEnemy && GetStone(i % 19 - s*m_nDirectX[d], i / 19 - s*m_nDirectY[d]) != nEnemy
							&& IsOpenThree(nX, nY, d, nEnemy)) {
						m_nNextX = i % 19;
						m_nNextY = i / 19;
						return;
					}
				}
			}
		}
		
		int nChoice = pAll.GetChoice();
		if(nChoice >= 0) {
			m_nNextX = pAll.GetX(nChoice);
			m_nNextY = pAll.GetY(nChoice);
		}
	}
}
