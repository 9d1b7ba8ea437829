using UnityEngine;

/// <summary>
/// Texts looked up by number, in Korean or English like the rest of the game.
/// </summary>
public class GlobalTextManager
{
	private static GlobalTextManager instance = null;
	private static readonly object padlock = new object();

	public static GlobalTextManager GetInstance
	{
		get
		{
			lock (padlock)
			{
				if (instance == null)
				{
					instance = new GlobalTextManager();
				}

				return instance;
			}
		}
	}

	/// <summary>
	/// 3 is the wait text while a new scene loads (SBSceneManager.ChangeScene), 4 the one while the
	/// previous scene comes back (ChangePrevScene). Any other number gives an empty text.
	/// </summary>
	public string GetMessage(int nIndex)
	{
		bool bKorean = Application.systemLanguage == SystemLanguage.Korean || UserInfoManager.GetInstance.szLanguage == "한국어";

		switch (nIndex)
		{
			case 3:
				if (bKorean) return "불러오는 중입니다...";
				return "Loading...";
			case 4:
				if (bKorean) return "이전 화면으로 돌아가는 중입니다...";
				return "Going back...";
			default:
				return string.Empty;
		}
	}
}
