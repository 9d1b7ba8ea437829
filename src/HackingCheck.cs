/*
 * Receives named callbacks for language, logging and a tamper warning, and keeps the app running
 * while unfocused.
 */
using UnityEngine;

public class HackingCheck : MonoBehaviour
{
	private void Awake()
	{
		Application.runInBackground = true;
	}

	public void callSetLanguage(string szLanguage)
	{
		UserInfoManager.GetInstance.szLanguage = szLanguage;
		Debug.Log(string.Concat("Language", szLanguage));
	}

	private void EndGame(bool bOK)
	{
		// Quits only when the message box reports true.
		if (bOK)
		{
			Application.Quit();
		}
	}

	private void HideAds(bool bOK)
	{
		if (bOK)
		{
			NativeInterface.HideAds();
		}
	}

	private void OnApplicationFocus(bool focusStatus)
	{
	}

	public void Log(string szLog)
	{
		MessageBoxManager.GetInstance.Show(MBStyle.OK, szLog);
	}

	public void ProtectHack(string szIsHack)
	{
		// Chooses between two warning texts by system language and the stored language setting;
		// both boxes call back EndGame on this object.
		if (Application.systemLanguage != SystemLanguage.Korean && !(UserInfoManager.GetInstance.szLanguage == "�ѱ���") && !(UserInfoManager.GetInstance.szLanguage == "�ѱ���"))
		{
			MessageBoxManager.GetInstance.Show(MBStyle.OK, "If you hack or manipulate the software, \n you can be claimed for damages by copyright law ", base.gameObject, "EndGame");
		}
		else
		{
			MessageBoxManager.GetInstance.Show(MBStyle.OK, "", base.gameObject, "EndGame");
		}
	}

	private void Start()
	{
	}

	private void Update()
	{
	}
}
