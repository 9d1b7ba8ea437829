using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System.IO;
using System;

public class UserInfoManager {

	public short nSwordCount;
	public DateTime dtRechargingTime;
	public int nGem;
	public int nCharID;
	public bool bMute;
	public byte[] btMother;
	public byte[] btpop;
	public bool bInappOK;
	public string szCustomChar;
	
	private static UserInfoManager instance = null;
	private static readonly object padlock = new object();
	
	/// <summary>
	/// Read only by GetCarrierRegisteredProductName; the default 3 selects its last branch.
	/// </summary>
	public int CurrentCarrier = 3;
	
	/// <summary>
	/// Creates the instance on first access, and every later access returns the same object; the
	/// lock stops two threads from each building one.
	/// </summary>
	public static UserInfoManager GetInstance{
		get{
			lock(padlock)
			{
				if( instance == null )
				{
					instance = new UserInfoManager();
				}
			
				return instance;
			}
		}
	}

	public string szUDID
	{
		get{
				

			// Read fresh from the device on every access, not from the saved profile.
			return SystemInfo.deviceUniqueIdentifier;
		}
	}
	
	public List<Inventory> inventory = new List<Inventory>();
	public User userInfo = new User();
	public Sword swordInfo = new Sword();
	public string szPayload = "NULL";
	public string szMother = "MOTHER_KEY_PLACEHOLDER";
	public string szPop = "POP_KEY_PLACEHOLDER";
	
	public string szLanguage = string.Empty;

	public bool bFirst = true;

	public string szFolderName;
	public List<QuestInfo> listQuestInfo = new List<QuestInfo>();

	public string serverIP = "http://game-server.example/mmaspx/";
	public RecordInfo recordInfo = new RecordInfo();

	/// <summary>
	/// Leaves listQuestInfo and recordInfo null rather than empty, so a later call such as
	/// recordInfo.Add throws NullReferenceException until they are reassigned.
	/// </summary>
	public void ClearAll()
	{
		listQuestInfo = null;
		recordInfo = null;
	}
	
	/// <summary>
	/// Sets szFolderName, which every file method depends on, so each coroutine calls this first.
	/// Android uses persistentDataPath and macOS players go two folders above dataPath into
	/// Library/Caches; any other platform uses a Data folder in dataPath's parent.
	/// </summary>
	void InitPath()
	{
		szFolderName = Application.dataPath + "/../Data";
		if (Application.platform == RuntimePlatform.Android)
		{
			szFolderName = Application.persistentDataPath + "/Data";
			Debug.Log(szFolderName + " Android file Path");
		} 
		else if (Application.platform == RuntimePlatform.OSXPlayer) 
		{
			szFolderName = Application.dataPath + "/../../Library/Caches/Data";
		}
	}
	
	/// <summary>
	/// A missing file is handled without suspending. An existing one is fetched through WWW, waited
	/// on until loaded, and deserialized into a new User that replaces userInfo; if the request
	/// reports an error, userInfo is left unchanged.
	/// </summary>
	public IEnumerator ReadUserInformation()
	{
		InitPath();
		
		// A missing profile file counts as a first run: default values are written out instead of
		// loaded.
		if(!File.Exists(szFolderName + "/UserInformation.xml"))
		{
			Debug.Log("No exist " + szFolderName);
			
			// Needs GameDataManager's sword list loaded and non-empty; element 0 becomes the
			// starting sword, kept in swordInfo as well as in the profile.
			swordInfo = GameDataManager.GetInstance.ListAllSword[0];
			userInfo.nExp = 0;
			userInfo.nGold = 100;
			userInfo.nLevel = 1;
			
			userInfo.MySword = swordInfo;
			Debug.Log(userInfo.MySword);
			userInfo.szUDID = SystemInfo.deviceUniqueIdentifier.ToString();
			userInfo.szHash = "test";
			Directory.CreateDirectory(szFolderName);
			
			
			
			string szPath = szFolderName + "/UserInformation.xml";
			Debug.Log(szPath + " current file path");
			
			XmlTextWriter tw = new XmlTextWriter(szPath, System.Text.Encoding.UTF8);
			tw.Formatting = Formatting.Indented;
			
			System.Xml.Serialization.XmlSerializer ser = new System.Xml.Serialization.XmlSerializer(userInfo.GetType());
			ser.Serialize(tw, userInfo);
			
			tw.Close();
			
		}
		else
		{
			string szURL = string.Empty;
			string szPath = szFolderName + "/UserInformation.xml";
			
			Debug.Log("there is a userinfoamtion file at" + szPath);
			szURL = "file://" + szPath;
			WWW www = new WWW(szURL);
			yield return www;
			if (www.error == null)
			{
				MemoryStream streamRead   = new MemoryStream(www.bytes);
				
				XmlTextReader textReader = new XmlTextReader(streamRead);
				// With no resolver, external resources the XML refers to are not fetched while
				// parsing.
				textReader.XmlResolver = null;
				System.Xml.Serialization.XmlSerializer ser = new System.Xml.Serialization.XmlSerializer(userInfo.GetType());
				userInfo = (User)ser.Deserialize(textReader);
				
			}
		}
		
		yield return true;
	}
	
	/// <summary>
	/// Writes userInfo as it is in memory. When the file exists, the WWW read only gates the write:
	/// the loaded bytes are not used, and a failed read skips saving.
	/// </summary>
	public IEnumerator SaveUserInformation()
	{
		InitPath();
		
		// Only on a first run (no profile file yet) are exp, gold and level reset to 1 level and
		// 100 gold before saving.
		if(!File.Exists(szFolderName + "/UserInformation.xml"))
		{
			userInfo.nExp = 0;
			userInfo.nGold = 100;
			userInfo.nLevel = 1;
			
			userInfo.MySword = swordInfo;
			Debug.Log(userInfo.MySword);
			userInfo.szUDID = SystemInfo.deviceUniqueIdentifier.ToString();
			Directory.CreateDirectory(szFolderName);
			
			
			
			string szPath = szFolderName + "/UserInformation.xml";
			
			XmlTextWriter tw = new XmlTextWriter(szPath, System.Text.Encoding.UTF8);
			tw.Formatting = Formatting.Indented;
			
			System.Xml.Serialization.XmlSerializer ser = new System.Xml.Serialization.XmlSerializer(userInfo.GetType());
			ser.Serialize(tw, userInfo);
			
			tw.Close();
			
		}
		else
		{
			string szURL = string.Empty;
			string szPath = szFolderName + "/UserInformation.xml";
			
			
			szURL = "file://" + szPath;
			WWW www = new WWW(szURL);
			yield return www;
			if (www.error == null)
			{
				// This XmlTextWriter constructor replaces the file's previous contents, and Close
				// is what flushes the new XML to disk.
				XmlTextWriter tw = new XmlTextWriter(szPath, System.Text.Encoding.UTF8);
				tw.Formatting = Formatting.Indented;
				
				System.Xml.Serialization.XmlSerializer ser = new System.Xml.Serialization.XmlSerializer(userInfo.GetType());
				ser.Serialize(tw, userInfo);
				
				tw.Close();
				
				
			}
		}
		
		yield return true;
	}
	
	
	/// <summary>
	/// Stores progress as a single serialized int in Dungeon.xml, the same form ReadDungeonClear
	/// expects back.
	/// </summary>
	public IEnumerator SaveDungeonClear()
	{
		InitPath();
		
		// Saves the further of the cleared and requested dungeon, for example 5 and 7 give 7,
		// so progress never moves back; a first-time save, with no dungeon file yet, too.
		int nSaveDungeon = Mathf.Max(GameDataManager.GetInstance.nFarestClearDungeon, GameDataManager.GetInstance.nRequestDungeonID);
		if(!File.Exists(szFolderName + "/Dungeon.xml"))
		{
			
			
			
			Directory.CreateDirectory(szFolderName);
			string szPath = szFolderName + "/Dungeon.xml";
			
			XmlTextWriter tw = new XmlTextWriter(szPath, System.Text.Encoding.UTF8);
			tw.Formatting = Formatting.Indented;

			System.Xml.Serialization.XmlSerializer ser = new System.Xml.Serialization.XmlSerializer(nSaveDungeon.GetType());
			ser.Serialize(tw, nSaveDungeon);
			tw.Close();

			
		}
		else
		{
			string szURL = string.Empty;
			string szPath = szFolderName + "/Dungeon.xml";
			
			szURL = "file://" + szPath;
			
			WWW www = new WWW(szURL);
			yield return www;
			// As with the profile save, the read content is discarded, and only a successful read
			// lets the new value be written.
			if (www.error == null)
			{
				XmlTextWriter tw = new XmlTextWriter(szPath, System.Text.Encoding.UTF8);
				tw.Formatting = Formatting.Indented;

				System.Xml.Serialization.XmlSerializer ser = new System.Xml.Serialization.XmlSerializer(nSaveDungeon.GetType());
				ser.Serialize(tw, nSaveDungeon);
				tw.Close();

				Debug.Log("saved" + nSaveDungeon);

			}
		}

		yield return true;
	}

	/// <summary>
	/// With no file, it writes 1 and sets nFarestClearDungeon to 1, so a new player starts at
	/// dungeon 1. Otherwise the stored int replaces nFarestClearDungeon, and a failed read leaves
	/// it as it was.
	/// </summary>
	public IEnumerator ReadDungeonClear()
	{
		InitPath();
		
		int nSaveDungeon = 0;
		if(!File.Exists(szFolderName + "/Dungeon.xml"))
		{
			
			Debug.Log("No exist " + szFolderName);
			nSaveDungeon = 1;
			Directory.CreateDirectory(szFolderName);
			
			string szPath = szFolderName + "/Dungeon.xml";
			Debug.Log(szPath + " current file path");

			XmlTextWriter tw = new XmlTextWriter(szPath, System.Text.Encoding.UTF8);
			tw.Formatting = Formatting.Indented;

			System.Xml.Serialization.XmlSerializer ser = new System.Xml.Serialization.XmlSerializer(nSaveDungeon.GetType());
			ser.Serialize(tw, nSaveDungeon);
			tw.Close();
			GameDataManager.GetInstance.nFarestClearDungeon = nSaveDungeon;

		}
		else
		{
			string szURL = string.Empty;
			string szPath = szFolderName + "/Dungeon.xml";
			szURL = "file://" + szPath;
			

			WWW www = new WWW(szURL);
			yield return www;
			if (www.error == null)
			{
				MemoryStream streamRead   = new MemoryStream(www.bytes);
				
				XmlTextReader textReader = new XmlTextReader(streamRead);
				textReader.XmlResolver = null;

				System.Xml.Serialization.XmlSerializer ser = new System.Xml.Serialization.XmlSerializer(nSaveDungeon.GetType());
				// The cast relies on the file holding a serialized int, as SaveDungeonClear writes
				// it; other content makes Deserialize throw.
				GameDataManager.GetInstance.nFarestClearDungeon = (int)ser.Deserialize(textReader);

			}
		}
		
		yield return true;
	}
	
	/// <summary>
	/// Seeds ALLSword.xml with five generated swords when the file is missing.
	/// </summary>
	public IEnumerator MakeSwordXMLList()
	{
		InitPath();
		
		// The default list is written only when the file does not exist yet.
		if(!File.Exists(szFolderName + "/ALLSword.xml"))
		{
			
			List<Sword> ListSword = new List<Sword>();
			
			for(int i = 0; i < 5; i++)
			{
				Sword sword = new Sword();
				sword.nSwordID =i+1;
				// i = 0 gives "no1.Sword".
				sword.szSwordName = "no" + (i+1) +".Sword";
				// Values climb with the index: i = 4 gives ID 5, name no5.Sword, price 500, source
				// ID 4 and probability 0.1 + 0.4 = 0.5.
				sword.nPrice = (i+1) * 100;
				sword.nSourceSwordID = i;
				sword.dProbability = 0.1f + 0.1f * i;
				ListSword.Add(sword);
			}
			
			Directory.CreateDirectory(szFolderName);
			string szPath = szFolderName + "/ALLSword.xml";
			
			XmlTextWriter tw = new XmlTextWriter(szPath, System.Text.Encoding.UTF8);
			tw.Formatting = Formatting.Indented;
			
			System.Xml.Serialization.XmlSerializer ser = new System.Xml.Serialization.XmlSerializer(ListSword.GetType());
			ser.Serialize(tw, ListSword);
			
			tw.Close();
			
			
		}
		else
		{
			string szURL = string.Empty;
			string szPath = szFolderName + "/ALLSword.xml";
			
			
			szURL = "file://" + szPath;
			WWW www = new WWW(szURL);
			yield return www;
			if (www.error == null)
			{
				
				
			}
		}
		
		yield return true;
	}

	/// <summary>
	/// Returns a fixed product string for each CurrentCarrier value from 0 to 3, and string.Empty
	/// for any other value.
	/// </summary>
	public string GetCarrierRegisteredProductName()
	{
		if(CurrentCarrier == 0)
		{
			string SKTName = "SKT_PRODUCT_ID_PLACEHOLDER";
			return SKTName;
		}
		else if(CurrentCarrier == 1)
		{
			string KTName = "KT_PRODUCT_ID_PLACEHOLDER";
			return KTName;
		}
		else if(CurrentCarrier == 2)
		{
			string LGUPName = "LGUP_PRODUCT_ID_PLACEHOLDER";
			return LGUPName;
		}
		else if(CurrentCarrier == 3)
		{

			string Korea_Pridalix = "TBD";
			return Korea_Pridalix;
		}

		return string.Empty;
	}

}
