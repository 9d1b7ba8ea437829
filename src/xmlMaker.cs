using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

/// <summary>
/// Turns an object into the encrypted XML text the server reads (a sword to enchant, a PvP result).
/// </summary>
public static class xmlMaker
{
	/// <summary>
	/// XmlSerializer text (UTF-8, no byte order mark), encrypted with the session keys.
	/// </summary>
	public static string GetXML<T>(T obj)
	{
		MemoryStream streamWrite = new MemoryStream();
		XmlTextWriter tw = new XmlTextWriter(streamWrite, new UTF8Encoding(false));
		XmlSerializer ser = new XmlSerializer(typeof(T));
		ser.Serialize(tw, obj);
		tw.Close();

		string xml = Encoding.UTF8.GetString(streamWrite.ToArray());
		return AESEncrytion.AESEncrypt(xml, UserInfoManager.GetInstance.btMother, UserInfoManager.GetInstance.btpop);
	}
}
