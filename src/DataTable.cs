/*
 * Data for a board AI: AINode is a doubly linked entry carrying a cell (X, Y), a count, a
 * direction and a point value; DataTable holds a 361-cell int board; ProphecyList keeps candidate
 * nodes between a head and a tail sentinel, ordered by count and then point. Callers add
 * candidates with Insert, ask GetChoice for an index, and read that index back through GetX, GetY
 * or GetCount. Indexes count from 0 at the first node after the head, and GetChoice, GetX, GetY
 * and GetCount answer -1 on an empty list.
 */
using UnityEngine;

/// <summary>
/// One entry of ProphecyList; count and point decide its place in the list, and X, Y, count and
/// direction are what IsDoubleThree compares.
/// </summary>
public class AINode
{
    private AINode  m_pPrev;        // 이전 노드
    private AINode m_pNext;        // 다음 노드
    private int m_nX;              // X
    private int m_nY;              // Y
    private int m_nCount;          // 개수
    private int m_nDirect;         // 방향
    private int m_nPoint;          // 관심 지점

    /// <summary>
    /// The node starts unlinked; ProphecyList.Insert sets its prev and next links.
    /// </summary>
    public AINode(int nX, int nY, int nCount, int nDirect, int nPoint) {
        m_nX = nX;
        m_nY = nY;

        m_nCount = nCount;
        m_nDirect = nDirect;
        m_nPoint = nPoint;

        m_pPrev = null;
        m_pNext = null;
    }

    public AINode getPrev {
        get { return m_pPrev; }
        set { m_pPrev = value; }
    }

    public AINode getNext {
        get { return m_pNext; }
        set { m_pNext = value; }
    }

    public int getX {
        get { return m_nX; }
        set { m_nX = value; }
    }

    public int getY {
        get { return m_nY; }
        set { m_nY = value; }
    }

    public int getCount {
        get { return m_nCount; }
        set { m_nCount = value; }
    }

    public int getDirect {
        get { return m_nDirect; }
        set { m_nDirect = value; }
    }

    public int getPoint {
        get { return m_nPoint; }
        set { m_nPoint = value; }
    }
}

public class DataTable : MonoBehaviour {
	
	/// <summary>
	/// Sized to 361 entries by the constructor; nBoardInst hands out this same array, so writes
	/// through it change the table's board.
	/// </summary>
	private int[] m_nBoard;         // 오목 보드

	private DataTable () {
		m_nBoard = new int[361];
		
		InitBoard ();
	}
    
    /// <summary>
    /// Loops a fixed 361 times, so an array assigned through nBoardInst must have at least that
    /// many entries or this throws.
    /// </summary>
    public void InitBoard () {
        for(int i=0;i<361;i++) {
            m_nBoard[i] = -1;
        }
    }
    
    public int[] nBoardInst {
        get { return m_nBoard; }
        set { m_nBoard = value; }
    }
}

/************************************************************************/
/* 예상수 리스트 클래스
  /************************************************************************/
public class ProphecyList {
    private int             m_nCount;       // NODE 갯수
    private AINode   m_pHead;        // 첫 NODE
    private AINode   m_pTail;        // 끝 NODE
    private bool m_bRandom = true;  // 같은 카운트일 경우 Random Insert

    /// <summary>
    /// The sentinels are not created here: m_pHead and m_pTail stay null until the first Insert,
    /// which is why the readers below check m_nCount == 0 before touching them.
    /// </summary>
    public ProphecyList () {
        m_pHead = null;
        m_nCount = 0;
    }

    public int GetTotalCount {
        get { return m_nCount; }
    }

    /************************************************************************/
    /* NODE를 예상 수 LIST에 Insert한다.
                    pNewNode : 예상 수 LIST에 Insert할 NODE
      /************************************************************************/
    public int Insert(AINode pNewNode) {
        // Orders nodes by count from high to low and, within one count, by point from high to low;
        // a new node goes ahead of existing nodes that tie on both. Example: with 5, 3(point 8),
        // 3(point 4), 1, inserting count 3 point 6 lands between the two count-3 nodes, and count
        // 3 point 2 lands just before the count-1 node. Always returns 1.
        bool bFlag = false;
        if(m_nCount == 0) {
            // Head carries count 99 and tail count -99; every walk in this class stops on count
            // -99, so a real node with that count would cut the list short there.
            m_pHead = new AINode(-1, -1, 99, 0, 0);
            m_pTail = new AINode(-1, -1, -99, 0, 0);

            m_pHead.getNext = pNewNode;
            m_pTail.getPrev = pNewNode;
            pNewNode.getPrev = m_pHead;
            pNewNode.getNext = m_pTail;

            m_nCount = 1;

            bFlag = true;
        }
        else {
            AINode pFirst = m_pHead.getNext;
            AINode pSecond;

            for(;;pFirst = pFirst.getNext) {
                if(pFirst.getCount == -99) {
                    break;
                }

                // The new node outranks pFirst, and every node passed so far had a higher count,
                // so each path below links it directly before pFirst; the inner loop's first pass
                // takes its else branch because the counts differ.
                if(pFirst.getCount < pNewNode.getCount) {
                    // 보다 위에 있는지 체크
                    if(pFirst.getNext.getCount != -99) {
                        for(; pFirst.getNext.getCount != -99; pFirst = pFirst.getNext) {
                            if(pFirst.getCount == pNewNode.getCount) {
                                if(pFirst.getPoint <= pNewNode.getPoint) {
                                    pSecond = pFirst.getPrev;

                                    pNewNode.getPrev = pSecond;
                                    pSecond.getNext = pNewNode;

                                    pNewNode.getNext = pFirst;
                                    pFirst.getPrev = pNewNode;

                                    bFlag = true;

                                    break;
                                }
                            }
                            else {
                                pSecond = pFirst.getPrev;

                                pNewNode.getPrev = pSecond;
                                pSecond.getNext = pNewNode;

                                pNewNode.getNext = pFirst;
                                pFirst.getPrev = pNewNode;

                                bFlag = true;

                                 break;
                            }
                        }

                        if(!bFlag) {
                            pSecond = pFirst.getPrev;

                            pNewNode.getPrev = pSecond;
                            pSecond.getNext = pNewNode;

                            pNewNode.getNext = pFirst;
                            pFirst.getPrev = pNewNode;
                        }
                       }
                       else {
                        pSecond = pFirst.getPrev;

                        pNewNode.getPrev = pSecond;
                        pSecond.getNext = pNewNode;

                        pNewNode.getNext = pFirst;
                        pFirst.getPrev = pNewNode;
                     }

                    m_nCount ++;
                    bFlag = true;
                }
                else if(pFirst.getCount == pNewNode.getCount) {
                    // 보다 위에 있는지 체크
                    if(pFirst.getNext.getCount != -99) {
                        // Walks the run of equal counts and stops at the first node whose point is
                        // not above the new node's, or at the first lower count; if the walk
                        // reaches the tail, the block below links the node just before the tail.
                        for(; pFirst.getCount != -99; pFirst = pFirst.getNext) {
                            if(pFirst.getCount == pNewNode.getCount) {
                                if(pFirst.getPoint <= pNewNode.getPoint) {
                                    pSecond = pFirst.getPrev;

                                    pNewNode.getPrev = pSecond;
                                    pSecond.getNext = pNewNode;

                                    pNewNode.getNext = pFirst;
                                    pFirst.getPrev = pNewNode;

                                    bFlag = true;

                                    break;
                                }
                            }
                            else {
                                pSecond = pFirst.getPrev;

                                pNewNode.getPrev = pSecond;
                                pSecond.getNext = pNewNode;

                                pNewNode.getNext = pFirst;
                                pFirst.getPrev = pNewNode;

                                bFlag = true;

                                 break;
                            }
                        }

                        // Reached only when the walk ended on the tail sentinel, so the node
                        // becomes the last real entry.
                        if(!bFlag) {
                            pSecond = pFirst.getPrev;

                            pNewNode.getPrev = pSecond;
                            pSecond.getNext = pNewNode;

                            pNewNode.getNext = pFirst;
                            pFirst.getPrev = pNewNode;
                        }
                    }
                    else {
                        // pFirst is the last real node here; if its point is higher it stays in
                        // front, so the insertion point moves to the tail.
                        if(pFirst.getPoint > pNewNode.getPoint) {
                            pFirst = pFirst.getNext;
                        }

                        pSecond = pFirst.getPrev;

                        pNewNode.getPrev = pSecond;
                        pSecond.getNext = pNewNode;

                        pNewNode.getNext = pFirst;
                        pFirst.getPrev = pNewNode;
                    }

                    m_nCount ++;
                    bFlag = true;
                }

                // Every insertion branch above sets bFlag, so the walk ends after exactly one
                // insertion.
                if(bFlag == true) {
                    break;
                }
            }

            // Reached when every real node has a higher count than the new one; the walk has then
            // stopped on the tail sentinel.
            if(!bFlag) {
                if(pFirst.getCount != -99) {
                    for(;;pFirst = pFirst.getNext) {
                        if(pFirst.getCount == -99) {
                            break;
                        }

                        if(pFirst.getCount <= pNewNode.getCount) {
                            if(pFirst.getPoint <= pNewNode.getPoint) {
                                pSecond = pFirst.getPrev;

                                pNewNode.getPrev = pSecond;
                                pSecond.getNext = pNewNode;

                                pNewNode.getNext = pFirst;
                                pFirst.getPrev = pNewNode;

                                bFlag = true;
                                break;
                            }
                        }
                        else {
                            pSecond = pFirst.getPrev;

                            pNewNode.getPrev = pSecond;
                            pSecond.getNext = pNewNode;

                            pNewNode.getNext = pFirst;
                            pFirst.getPrev = pNewNode;

                            bFlag = true;
                            break;
                        }
                    }

                    if(!bFlag) {
                        pSecond = pFirst.getPrev;

                        pNewNode.getPrev = pSecond;
                        pSecond.getNext = pNewNode;

                        pNewNode.getNext = pFirst;
                        pFirst.getPrev = pNewNode;
                    }
                }
                else {
                    // Links the new node just before the tail, making it the last real entry.
                    pSecond = pFirst.getPrev;

                    pNewNode.getPrev = pSecond;
                    pSecond.getNext = pNewNode;

                    pNewNode.getNext = pFirst;
                    pFirst.getPrev = pNewNode;
                }

                m_nCount ++;
            }
        }

        return 1;
    }

    /// <summary>
    /// Returns true when the node at nIndex has count 2 and another node names the same cell with
    /// count 2 but a different direction. Example: (7, 9, count 2, direction 0) and (7, 9, count 2,
    /// direction 2) flag each other. An empty list, an index past the end or a node with any other
    /// count gives false.
    /// </summary>
    public bool IsDoubleThree(int nIndex) {
        AINode pNode;
        AINode pFind;
        int nFlag;

        // Also guards m_pHead, which is still null before the first Insert.
        if(m_nCount == 0) {
            return false;
        }

        Random.Range(0, 0);

        pNode = m_pHead.getNext;

        // Steps forward nIndex times but stops on the tail; an index past the end leaves nFlag
        // below nIndex, and an index equal to the node count lands on the tail, whose count -99
        // fails the check below.
        for(nFlag = 0; pNode.getCount != -99 && nFlag < nIndex; pNode = pNode.getNext, nFlag++);

        if(nIndex == nFlag) {
            if(pNode.getCount == 2) {
                nFlag = 0;
                pFind = m_pHead.getNext;
                // pNode itself never matches because its direction equals its own, so only a
                // second entry for the same cell raises nFlag.
                for(; pFind.getCount != -99; pFind = pFind.getNext) {
                    if((pFind.getX == pNode.getX) &&
                            (pFind.getY == pNode.getY) &&
                            (pFind.getCount == pNode.getCount) &&
                            (pFind.getDirect != pNode.getDirect)) {
                        nFlag ++;
                    }
                }

                if(nFlag > 0) {
                    return true;
                }
            }
        }

        return false;
    }

    /************************************************************************/
    /* 인덱스에 해당하는 예상 수 LIST의 NODE의 count를 반환한다.
                    nIndex : 인덱스                            범위 : 0 또는 양수
      /************************************************************************/
    public int GetCount(int nIndex) {
        // Same walk as GetX and GetY: an empty list, a negative index or one past the end gives
        // -1, but an index equal to GetTotalCount stops on the tail sentinel and returns its
        // count, -99.
        AINode pNode;
        int nFlag = 0;

        if(m_nCount == 0) {
            return -1;
        }

        pNode = m_pHead.getNext;

        for(; pNode.getCount != -99 && nFlag < nIndex; pNode = pNode.getNext, nFlag++);

        if(nIndex == nFlag)  {
            return pNode.getCount;
        }
        else {
            return -1;
        }
    }

    /************************************************************************/
    /* 인덱스에 해당하는 예상 수 LIST의 NODE의 X를 반환한다.
                    nIndex : 인덱스                            범위 : 0 또는 양수
      /************************************************************************/
    public int GetX(int nIndex) {
        // An index equal to GetTotalCount stops on the tail sentinel and returns its X, -1, the
        // same value as not found.
        AINode pNode;
        int nFlag = 0;

        if(m_nCount == 0) {
            return -1;
        }

        pNode = m_pHead.getNext;

        for(; pNode.getCount != -99 && nFlag < nIndex; pNode = pNode.getNext, nFlag++);

        if(nIndex == nFlag)  {
            return pNode.getX;
        }
        else {
            return -1;
        }
    }

    /************************************************************************/
    /* 인덱스에 해당하는 예상 수 LIST의 NODE의 Y를 반환한다.
                    nIndex : 인덱스                            범위 : 0 또는 양수
      /************************************************************************/
    public int GetY(int nIndex) {
        // Follows the same walk as GetX, so the tail sentinel's -1 also appears for an index equal
        // to GetTotalCount.
        AINode pNode;
        int nFlag = 0;

        if(m_nCount == 0) {
            return -1;
        }

        pNode = m_pHead.getNext;

        for(; pNode.getCount != -99 && nFlag < nIndex; pNode = pNode.getNext, nFlag++);

        if(nIndex == nFlag)  {
            return pNode.getY;
        }
        else {
            return -1;
        }
    }

    /* 같은 Count의 갯수만큼 난수 생성을하며 IsDoubleThree를 거치지 않는 노드를 선택한다.
                    return : 추천된 노드의 인덱스                            범위 : 0 또는 양수
    	*/
    public int GetChoice() {
        // Also guards m_pHead and m_pTail, both null before the first Insert.
        if(m_nCount == 0) {
            return -1;
        }
        
        int nCurrent;
        int nIndex = 0;
        int nEqualCount;
        int nRandom;
        int i;
        AINode pBegin;
        AINode pMove;

        pBegin = m_pHead.getNext;

        // Each pass handles one run of equal counts; nIndex holds the list index of the run's
        // first node so random offsets map onto GetX and GetY indexes. Example: counts 4, 2, 2, 2,
        // 1 form runs starting at indexes 0, 1 and 4.
        while(pBegin != m_pTail) {
            nCurrent = pBegin.getCount;
            nEqualCount = 1;
            
            for(pMove = pBegin.getNext; pMove != m_pTail; pMove = pMove.getNext) {
                if(pMove.getCount == nCurrent) {
                    nEqualCount ++;
                }
                else {
                    break;
                }
            }

            // Makes up to 100 random picks in the run; Unity's int Random.Range excludes the upper
            // bound, so offsets run 0 to nEqualCount - 1. Only count-2 nodes can be flagged by
            // IsDoubleThree, so a run of any other count returns on its first pick.
            if(m_bRandom) {
                for(i = 0; i < 100; i ++) {
                    nRandom = Random.Range(0, nEqualCount);

                    if(!IsDoubleThree(nIndex + nRandom)) {
                        return nIndex + nRandom;
                    }
                }

                // After 100 flagged picks the run is skipped and the next run is tried; once
                // pBegin reaches the tail, GetChoice returns -1.
                nIndex += nEqualCount;

                for(i = 0; i < nEqualCount; i ++) {
                    pBegin = pBegin.getNext;
                }
            }
            else {
                for(i = 0; i < m_nCount; i ++) {
                    if(!IsDoubleThree(i)) {
                        return i;
                    }
                }
            }
        }

        return -1;
    }

    /// <summary>
    /// Logs one line per real node from the head side; an empty list logs nothing.
    /// </summary>
    public void ShowList() {
        AINode pMove;

        if(m_nCount == 0) {
            return;
        }

        for(pMove = m_pHead.getNext; pMove.getCount != -99; pMove = pMove.getNext) {
            Debug.Log("(x, y, count) : (" + pMove.getX + "," + pMove.getY + "," + pMove.getCount + ")");
        }
    }
}
