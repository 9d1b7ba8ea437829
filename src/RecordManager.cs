/*
 * A lazy, lock-guarded singleton that posts one sports record to SetRecords.aspx on the configured
 * server. SetRecord sends the device id passed through AESEncrytion.AESEncrypt with
 * UserInfoManager's btMother and btpop, along with the record, the sport as an int, the type, a
 * UTC tick stamp, a MAC and the name. The response is awaited, but neither its error nor its body
 * is used.
 */
using UnityEngine;
using System.Collections;

public class RecordManager {
    private static RecordManager instance = null;
	private static readonly object padlock = new object();
	
	public static RecordManager GetInstance
	{
		get
		{
			lock(padlock)
			{
				if (instance == null) 
				{
					instance = new RecordManager();
					
				}
				
				return instance;
			}
		}
    }
	public IEnumerator SetRecord(float fRecord, SportsEnum Sports, string szCName, string szCType)
	{
        WWWForm wwwFormUser = new WWWForm();
        wwwFormUser.AddField("szUDID", AESEncrytion.AESEncrypt(UserInfoManager.GetInstance.szUDID, UserInfoManager.GetInstance.btMother, UserInfoManager.GetInstance.btpop));
        wwwFormUser.AddField("fRecord", fRecord.ToString());
        wwwFormUser.AddField("nSports", (int)Sports);
        wwwFormUser.AddField("CType", szCType);
        string szTick = System.DateTime.UtcNow.Ticks.ToString();
        wwwFormUser.AddField("UtcNow", szTick);
        // szEnc must list the same values, in the same order, as the form fields above. szCName is
        // added after the MAC and is not part of it.
        string szEnc = "szUDID=" + AESEncrytion.AESEncrypt(UserInfoManager.GetInstance.szUDID, UserInfoManager.GetInstance.btMother, UserInfoManager.GetInstance.btpop) + "&fRecord=" + fRecord.ToString() + "&nSports=" + ((int)Sports).ToString() + "&CType=" + szCType + "&UtcNow=" + szTick;

        // The result of GenerateMAC is itself passed through AESEncrypt with the same two byte
        // arrays.
        wwwFormUser.AddField("MAC", AESEncrytion.AESEncrypt(MD5Cryptography.GenerateMAC(szEnc), UserInfoManager.GetInstance.btMother, UserInfoManager.GetInstance.btpop));            
        wwwFormUser.AddField("szCName", szCName);
		
		// serverIP is joined directly to the page name, so it must already end with a path
		// separator.
		WWW www = new WWW(UserInfoManager.GetInstance.serverIP + "SetRecords.aspx",wwwFormUser);
		yield return www;
		if(www.error == null)
		{
		}
		else
		{
		}
			
		www.Dispose();
		www = null;
		
		yield return true;		
	}
}
