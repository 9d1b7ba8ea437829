using System.Text;
using System.Security.Cryptography;

/// <summary>
/// The MAC the client and the server both compute over a request's "name=value&amp;..." text.
/// </summary>
public static class MD5Cryptography
{
	/// <summary>
	/// Lower-case hex of the MD5 of the UTF-8 text (32 characters).
	/// </summary>
	public static string GenerateMAC(string message)
	{
		byte[] btHash = MD5.HashData(Encoding.UTF8.GetBytes(message));
		StringBuilder sb = new StringBuilder();
		for (int i = 0; i < btHash.Length; i++)
		{
			sb.Append(btHash[i].ToString("x2"));
		}
		return sb.ToString();
	}
}
