using UnityEngine;

public class SignTopController : MonoBehaviour {
	
	// 1:white to move, 2:black to move, 3:black lost, 4:black won, 5:double three, 6:point taken
	private string[] m_strMessage = { "", "White's turn", "Black's turn", "White wins", "Black wins", "Double three", "Point taken" };
	
	public void ChangeMessage(int nMessage, bool bZoom)
	{
		GetComponent<SpriteText>().Text = m_strMessage[nMessage];
		
		// Zoomed in, the camera shows half the board, so the sign is halved to keep its size on screen.
		if(bZoom)
			transform.localScale = new Vector3 (0.5F, 0.5F, 1);
		else
			transform.localScale = new Vector3 (1, 1, 1);
	}
}
