/*
 * Clamps a panel's anchored position to the screen: x from -Screen.width plus its width up to 0, y
 * from -Screen.height plus its height up to 0.
 */
using UnityEngine;

public static class UIHelper
{
	public static void CheckPanelBounds(RectTransform panelTransform)
	{
		Vector2 pos = panelTransform.anchoredPosition;
		Vector2 sizeDelta = panelTransform.sizeDelta;
		
		float yPos = panelTransform.anchoredPosition.x;
		float xPos = panelTransform.anchoredPosition.y;
		
		// Example: a 200-wide panel on an 800-pixel screen has LeftEdge -600, so x -700 becomes
		// -600.
		float LeftEdge = -Screen.width + sizeDelta.x;
		float RightEdge = 0;
		
		float BottomEdge = -Screen.height + sizeDelta.y;
		float TopEdge = 0;
		
		if (pos.x < LeftEdge)
		{
			pos = new Vector3(LeftEdge, xPos);
		}
		
		if (pos.x > RightEdge)
		{
			pos = new Vector3(RightEdge, xPos);
		}
		
		if (pos.y < BottomEdge)
		{
			pos = new Vector3(yPos, BottomEdge);
		}
		
		if (pos.y > TopEdge)
		{
			pos = new Vector3(yPos, TopEdge);
		}
		
		panelTransform.anchoredPosition = pos;
	}
}
