/*
 * Unit tests that drive OmokAI through its public calls: Board places stones of one colour from
 * x,y pairs, then each test adds stones, asks for a result and checks it. Move tests call
 * isProphecy, then read getNextX and getNextY; ProphecyList is tested on its own.
 */
using Xunit;

// The rules of the game's AI on small boards (0 black, 1 white).
public class OmokAITests
{
	/// <summary>
	/// Reads nPoints as x,y pairs, so Board(0, 5, 5, 6, 5) puts black at (5,5) and (6,5).
	/// </summary>
	static OmokAI Board(int nColor, params int[] nPoints)
	{
		OmokAI pAI = new OmokAI();
		for (int i = 0; i < nPoints.Length; i += 2)
			pAI.SetPosition(nPoints[i], nPoints[i + 1], nColor);
		return pAI;
	}

	[Fact]
	public void FiveInARowIsFound()
	{
		OmokAI pAI = Board(0, 2, 2, 3, 3, 4, 4, 5, 5, 6, 6);
		Assert.Equal(1, pAI.isComplete(0));
		Assert.Equal(new int[] { 2, 3, 4, 5, 6 }, pAI.getCompleteX);
		Assert.Equal(new int[] { 2, 3, 4, 5, 6 }, pAI.getCompleteY);
		Assert.Equal(0, pAI.isComplete(1));
		// Colour -1 clears (4,4), breaking the diagonal, so no five remains.
		pAI.SetPosition(4, 4, -1);
		Assert.Equal(0, pAI.isComplete(0));
	}

	[Fact]
	public void OpenThreesAreCounted()
	{
		Assert.Equal(1, Board(0, 5, 5, 6, 5).isDoubleThree(7, 5, 0));
		Assert.Equal(1, Board(0, 5, 5, 6, 5).isDoubleThree(8, 5, 0));
		OmokAI pBlocked = Board(0, 5, 5, 6, 5);
		// White at (4,5) closes one end of the three, so it no longer counts.
		pBlocked.SetPosition(4, 5, 1);
		Assert.Equal(0, pBlocked.isDoubleThree(7, 5, 0));
		// Stones at (7,6) and (7,7) make a vertical three through (7,5), crossing the horizontal
		// one.
		Assert.Equal(2, Board(0, 5, 5, 6, 5, 7, 6, 7, 7).isDoubleThree(7, 5, 0));
	}

	[Fact]
	public void WhiteWinsElseBlocksFourElseAnswersOpenThree()
	{
		OmokAI pAI = Board(0, 2, 10, 3, 10, 4, 10, 5, 10);
		for (int x = 2; x <= 5; x++)
			pAI.SetPosition(x, 2, 1);
		pAI.isProphecy(1, 0);
		pAI.SetPosition(pAI.getNextX, pAI.getNextY, 1);
		Assert.Equal(1, pAI.isComplete(1));

		// Black's split four 2,3,_,5,6 can only be stopped at its gap, (4,10).
		pAI = Board(0, 2, 10, 3, 10, 5, 10, 6, 10);
		pAI.isProphecy(1, 0);
		Assert.Equal("4,10", pAI.getNextX + "," + pAI.getNextY);

		pAI = Board(0, 5, 5, 6, 5, 7, 5);
		pAI.isProphecy(1, 0);
		Assert.Contains(pAI.getNextX + "," + pAI.getNextY, new string[] { "4,5", "8,5" });
	}

	[Fact]
	public void ChoiceSkipsDoubleThreesAndReturns()
	{
		ProphecyList pList = new ProphecyList();
		pList.Insert(new AINode(5, 5, 2, 0, 0));
		pList.Insert(new AINode(5, 5, 2, 1, 0));
		pList.Insert(new AINode(2, 2, 1, 0, 0));
		pList.Insert(new AINode(1, 1, 1, 0, 0));
		Assert.Equal(1, pList.GetCount(pList.GetChoice()));

		ProphecyList pOne = new ProphecyList();
		pOne.Insert(new AINode(3, 4, 1, 0, 0));
		Assert.Equal(0, pOne.GetChoice());
	}
}
