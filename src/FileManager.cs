/*
 * Reads and writes lists of game data as XML through XmlSerializer. Each writer creates or
 * overwrites the named file and serializes the whole list as UTF-8. ReadQuestInfo prefers a file
 * on disk and falls back to a TextAsset bundled under Resources; either way the list is stored in
 * UserInfoManager.listQuestInfo.
 */
using UnityEngine;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;

/// <summary>
/// 각종 XML 처리를 담당하는 부분입니다.
/// </summary>
public class FileManager : MonoBehaviour {
	// Use this for initialization
	void Start () {	
	}
	
	// Update is called once per frame
	void Update () {
	}

	//싱글톤 구조
	private static FileManager instance = null;

	/// <summary>
	/// 파일매니져 인스턴스를 가져오는 함수
	/// </summary>
	public static FileManager GetInstance
	{
		// Built with new on first access; every later access returns the same object.
		get
		{
			if (null == instance)
			{
				instance = new FileManager();
			}
			
			return instance;
		}
	}

	/// <summary>
	/// 난이도 설정 XML 파일의 경로를 돌려줍니다.
	/// </summary>
	/// <returns>XML 파일 경로</returns>
	public string GetDifficultySettingFilePath()
	{
		// In the editor, Application.dataPath is the project's Assets folder, so this points into
		// Resources/XMLdata.
		string paramPath = Application.dataPath + @"/Resources/XMLdata/MSNDifficultySetting.xml";   
		return paramPath;   
	}

	/// <summary>
	/// 레벨 정보를 XML 파일로 저장합니다
	/// </summary>
	/// <param name="szFileName">파일이름</param>
	/// <param name="ExerciseSetting">레벨 정보의 리스트</param>
	public void WirteLevelXML(string szFileName, List<Experience> ExerciseSetting)
	{   
		XmlSerializer serializer = new XmlSerializer(typeof(List<Experience>));   
		// FileMode.Create truncates an existing file, so the list fully replaces the old contents.
		using (FileStream stream = new FileStream(szFileName, FileMode.Create))   
		{        
			XmlTextWriter writer = new XmlTextWriter(stream, System.Text.UTF8Encoding.UTF8);   
			// Only this writer and WriteQuestInfo indent; the tutorial and quest detail writers
			// produce unindented XML.
			writer.Formatting = Formatting.Indented;   
			serializer.Serialize(writer, ExerciseSetting);   
			writer.Close();   
			stream.Close();   
		}
	}

	public void WriteQuestInfo(string szFileName, List<QuestInfo> ExerciseSetting)
	{
		XmlSerializer serializer = new XmlSerializer(typeof(List<QuestInfo>));
		using (FileStream stream = new FileStream(szFileName, FileMode.Create))
		{        
			XmlTextWriter writer = new XmlTextWriter(stream, System.Text.UTF8Encoding.UTF8);
			writer.Formatting = Formatting.Indented;
			serializer.Serialize(writer, ExerciseSetting);
			writer.Close();
			stream.Close();
		}

	}

	/// <summary>
	/// 퀘스트 정보 읽기
	/// </summary>
	/// <param name="filename">파일이름</param>
	public void ReadQuestInfo(string filename)
	{
		// This is the default path. Android and iOS replace it with the persistent data path
		// because the data folder there is not a plain writable directory.
		string loadPath = Application.dataPath + "/XMLFiles/" + filename + ".xml";
		
		
		if(Application.platform == RuntimePlatform.Android)
		{
			loadPath = Application.persistentDataPath + "/" + filename + ".xml";
		}
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            loadPath = Application.persistentDataPath + "/" + filename + ".xml";
         }		    
        bool isExist = File.Exists(loadPath);    
		if(isExist == false)
		{
			// Resources.Load takes a path relative to a Resources folder without the extension; a
			// missing asset logs an error and leaves listQuestInfo unchanged.
			TextAsset textAsset = Resources.Load("XMLdata/" + filename, typeof(TextAsset)) as TextAsset;

			if (null == textAsset)
			{
				Debug.LogError("No QuestXML Data");
				return;
			}
			
			MemoryStream stream = new MemoryStream(textAsset.bytes);
			TextReader reader = new StreamReader(stream);
			XmlSerializer deserializer = new XmlSerializer(typeof(List<QuestInfo>));
			// The as cast gives null when the root does not deserialize to List<QuestInfo>.
			UserInfoManager.GetInstance.listQuestInfo = deserializer.Deserialize(reader) as List<QuestInfo>;						
			reader.Close();
			stream.Close();
		}
		else
		{
			XmlSerializer deserializer = new XmlSerializer(typeof(List<QuestInfo>));
			XmlTextReader reader = new XmlTextReader(loadPath);					
			// With a null resolver, external DTDs or entities referenced by the file are not
			// fetched.
			reader.XmlResolver = null;
			UserInfoManager.GetInstance.listQuestInfo = deserializer.Deserialize(reader) as List<QuestInfo>;			
			reader.Close();						
		}		
	}   
    
	/// <summary>
	/// 튜토리얼 정보 저장
	/// </summary>
	/// <param name="szFileName">파일이름</param>
	/// <param name="ExerciseSetting">튜토리얼 정보의 리스트</param>
	public void WriteTutorialInfo(string szFileName, List<TutorialInfo> ExerciseSetting)
	{
		XmlSerializer serializer = new XmlSerializer(typeof(List<TutorialInfo>));
		using (FileStream stream = new FileStream(szFileName, FileMode.Create))
		{        
			XmlTextWriter writer = new XmlTextWriter(stream, System.Text.UTF8Encoding.UTF8);
			serializer.Serialize(writer, ExerciseSetting);
			writer.Close();
			stream.Close();
		}    

	}
	
	/// <summary>
	/// 퀘스트 디테일 정보 저장
	/// </summary>
	/// <param name="szFileName">파일이름</param>
	/// <param name="ExerciseSetting">퀘스트 디테일 정보를 가지고있는 리스트</param>
	public void WriteQuestDetailWrite(string szFileName, List<QuestDetail> ExerciseSetting)
	{
		XmlSerializer serializer = new XmlSerializer(typeof(List<QuestDetail>));
		using (FileStream stream = new FileStream(szFileName, FileMode.Create))
		{        
			XmlTextWriter writer = new XmlTextWriter(stream, System.Text.UTF8Encoding.UTF8);
			serializer.Serialize(writer, ExerciseSetting);
			writer.Close();
			stream.Close();
		}   
	}

}
