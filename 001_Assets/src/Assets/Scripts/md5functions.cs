using System.Security.Cryptography;
using System.Text;

//MD5 of a string as lower-case hex (the level server's hash)
public class md5functions {
	/// <summary>
	/// input is read as UTF-8; two hex digits per hash byte always give 32 characters
	/// </summary>
	public static string Md5Sum(string strToEncrypt) {
		byte[] hashBytes = MD5.Create().ComputeHash(new UTF8Encoding().GetBytes(strToEncrypt));
		string hashString = "";
		for(int i = 0; i < hashBytes.Length; i++) hashString += hashBytes[i].ToString("x2");
		return hashString;
	}
}
