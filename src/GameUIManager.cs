using UnityEngine;
using System.Collections;

/// <summary>
/// Places the scene's GameUI objects for the current screen. MainMenuSystem and CraftSystem start
/// it once the scene's objects exist.
/// </summary>
public class GameUIManager
{
	private static GameUIManager instance = null;
	private static readonly object padlock = new object();

	public static GameUIManager GetInstance
	{
		get
		{
			lock (padlock)
			{
				if (instance == null)
				{
					instance = new GameUIManager();
				}

				return instance;
			}
		}
	}

	/// <summary>
	/// Each active GameUI goes to its anchor point on the screen (the middle is 0,0, in pixels, as
	/// the UI camera sees it), moved by its offsets. fOffsetX and fOffsetY are in the 480x320 layout
	/// (x to the right, y up) and grow with the screen ratio: on a 960x640 screen a TopLeft element
	/// with offset (40, -20) lands at (-480 + 80, 320 - 40). fOffsetZ is the depth, kept as given.
	/// </summary>
	public IEnumerator SetUIObject()
	{
		Vector2 vRatio = GlobalVariable.GetInstance.GetRatio();
		float fHalfWidth = Screen.width / 2f;
		float fHalfHeight = Screen.height / 2f;

		UnityEngine.Object[] arrObject = UnityEngine.Object.FindObjectsOfType(typeof(GameUI));
		for (int i = 0; i < arrObject.Length; i++)
		{
			GameUI gameUI = arrObject[i] as GameUI;
			if (gameUI == null) continue;

			float fX = 0f;
			float fY = 0f;
			switch (gameUI.eAnchorType)
			{
				case EUIAnchorType.Top:			fY = fHalfHeight; break;
				case EUIAnchorType.Bottom:		fY = -fHalfHeight; break;
				case EUIAnchorType.Left:		fX = -fHalfWidth; break;
				case EUIAnchorType.Right:		fX = fHalfWidth; break;
				case EUIAnchorType.TopLeft:		fX = -fHalfWidth; fY = fHalfHeight; break;
				case EUIAnchorType.TopRight:	fX = fHalfWidth; fY = fHalfHeight; break;
				case EUIAnchorType.BottomLeft:	fX = -fHalfWidth; fY = -fHalfHeight; break;
				case EUIAnchorType.BottomRight:	fX = fHalfWidth; fY = -fHalfHeight; break;
				default: break;
			}

			gameUI.transform.localPosition = new Vector3(fX + gameUI.fOffsetX * vRatio.x, fY + gameUI.fOffsetY * vRatio.y, gameUI.fOffsetZ);
		}

		yield return true;
	}
}
