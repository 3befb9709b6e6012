/*
 * Stores serializable objects in PlayerPrefs: Save runs BinaryFormatter, turns the bytes into text
 * through ISO-8859-1, encrypts that with Rijndael in ECB mode with PKCS7 padding and stores the
 * Base64 result; Load reverses each step. Encrypt and Decrypt must keep the same key literal, mode
 * and padding or saved data stops loading. The class also parses numbers from text and clears all
 * PlayerPrefs.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using System.Runtime.Serialization.Formatters.Binary;

public class SecureStore : MonoBehaviour
{	
	public static int ConvertStrToInt(string strText)
	{
		return int.Parse (strText);			
	}

	public static float ConvertStrToFloat(string strText)
	{
		// Removes every character other than digits, '-', '*' and '.', then parses; for example
		// "x: -1.5" becomes "-1.5". An input with no such characters leaves an empty string, which
		// float.Parse rejects with FormatException.
		string strNumber = System.Text.RegularExpressions.Regex.Replace(strText, "[^-\\d*\\.]", string.Empty);
		
		return float.Parse (strNumber);			
	}
		
	public static void ClearAll()
	{
		PlayerPrefs.DeleteAll ();
	}	
		
	#region Methods - Encrypt and Decrypt
	public static void Save<T>(string name, T instance)
    { 
		BinaryFormatter bFormatter = new BinaryFormatter();
        using (MemoryStream mStream = new MemoryStream())
        {
			bFormatter.Serialize(mStream, instance);
			
			// ISO-8859-1 maps each byte to exactly one character, so the serialized bytes survive
			// the trip through a string; Encrypt then re-encodes that text as UTF-8.
			string encryptData = Encrypt(Encoding.GetEncoding("iso-8859-1").GetString(mStream.ToArray()));
			PlayerPrefs.SetString(name, encryptData);		
        }        
    }
     
    public static T Load<T>(string name) 
    {
        // A missing key yields default(T), null for class and array types, instead of an
        // exception.
        if (!PlayerPrefs.HasKey(name))
            return default(T);
        
        BinaryFormatter bFormatter = new BinaryFormatter();
        using (MemoryStream mStream = new MemoryStream(Encoding.GetEncoding("iso-8859-1").GetBytes(Decrypt(PlayerPrefs.GetString(name)))))
        {
            return (T)(bFormatter.Deserialize(mStream));
        }
    }
	
	public static string Encrypt(string toEncrypt)
	{		 
		byte[] keyArray = System.Text.Encoding.UTF8.GetBytes("12345678901234567890123456789012");			
		byte[] toEncryptArray = System.Text.Encoding.UTF8.GetBytes(toEncrypt);
				
		RijndaelManaged rDel = new RijndaelManaged();		
		rDel.Key = keyArray;		
		rDel.Mode = CipherMode.ECB;		
		rDel.Padding = PaddingMode.PKCS7;
				
		ICryptoTransform cTransform = rDel.CreateEncryptor();		
		byte[] resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);
				
		return Convert.ToBase64String(resultArray, 0, resultArray.Length);
	}
	 
	public static string Decrypt(string toDecrypt)
	{		 
		byte[] keyArray = System.Text.Encoding.UTF8.GetBytes("12345678901234567890123456789012");		
		byte[] toEncryptArray = Convert.FromBase64String(toDecrypt);
				
		RijndaelManaged rDel = new RijndaelManaged();		
		rDel.Key = keyArray;		
		rDel.Mode = CipherMode.ECB;		
		rDel.Padding = PaddingMode.PKCS7;
				
		ICryptoTransform cTransform = rDel.CreateDecryptor();		
		byte[] resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);
				
		// Decoding as UTF-8 undoes the UTF-8 encoding in Encrypt, giving back the ISO-8859-1 text
		// that Load turns into bytes.
		return System.Text.Encoding.UTF8.GetString(resultArray);	
	}
	#endregion

}	
