/*
 * Asks the player, in a localized OK/Cancel message box, to rate the app, and opens the store page
 * on OK. Show passes the scene object named RatingManager and its OpenLink method as the box's
 * callback, so an object with exactly that name and this component must exist.
 */
using UnityEngine;
using System.Collections;

public class RatingManager : MonoBehaviour {
	private static RatingManager instance = null;
	private static readonly object padlock = new object();
	
	public static RatingManager GetInstance
	{
		get
		{
			lock(padlock)
			{
				if (null == instance) 
				{					
					instance = new RatingManager();
				}
				return instance;
			}
		}
	}

	void Start () {
	}
	public void Show()
	{
        if (Application.systemLanguage == SystemLanguage.Korean || UserInfoManager.GetInstance.szLanguage == "한국어")
        {
            MessageBoxManager.GetInstance.Show(MBStyle.OK_Cancel, "재미있게 즐기고 계신가요?, \n 저희앱을 평가해주세요" ,GameObject.Find("RatingManager").gameObject, "OpenLink");
        }
        else
        {
            MessageBoxManager.GetInstance.Show(MBStyle.OK_Cancel, "Are you enjoying the game? \n Please rate us", GameObject.Find("RatingManager").gameObject, "OpenLink");
        }
	}	
	
	/// <summary>
	/// Only OK opens the page. Cancel does nothing.
	/// </summary>
	void OpenLink(bool bOK)
	{
		if (bOK) 
		{
			StartCoroutine( OpenMarket("https://play.google.com/store/apps/details?id=com.drarora.blacksmith") );
		}
		else
		{
		}

	}
	
	/// <summary>
	/// Waits one frame before opening the URL.
	/// </summary>
	IEnumerator OpenMarket(string szURL)
	{
		yield return true;
		Application.OpenURL(szURL);
	}
    /// <summary>
    /// Calls TapjoyPlugin.AwardTapPoints with nGem and starts UserInfoNetwork.SetTapPointStatus
    /// tagged "5StarAwards" without waiting for it.
    /// </summary>
    IEnumerator Award(int nGem)
    {
        TapjoyPlugin.AwardTapPoints(nGem);

        StartCoroutine(UserInfoNetwork.SetTapPointStatus(nGem, "5StarAwards"));       

        yield return true;
    }

}
