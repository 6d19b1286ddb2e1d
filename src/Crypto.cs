/*
 * Converts strings to and from Base64 text with DES in ECB mode and PKCS7 padding, using the same
 * fixed ASCII key in both directions. Output from Encrypt is meant to go back into Decrypt. The
 * class holds no state, so both static methods can be called without an instance.
 */
using UnityEngine;
using System.Text;
using System.Security.Cryptography;
using System;
using System.IO;

public class Crypto : MonoBehaviour {

    public static string Decrypt (string encryptedString)
    {
        DESCryptoServiceProvider des = new DESCryptoServiceProvider();
        des.Mode = CipherMode.ECB;
        des.Padding = PaddingMode.PKCS7;
        // DES takes an 8-byte key, so the key string must encode to exactly 8 ASCII bytes.
        des.Key = System.Text.Encoding.ASCII.GetBytes("KEY_HERE");

        using (MemoryStream memoryStream = new MemoryStream(Convert.FromBase64String(encryptedString)))
        {
            using (CryptoStream cryptoStream = new CryptoStream(memoryStream, des.CreateDecryptor(), CryptoStreamMode.Read))
            {
                using (StreamReader reader = new StreamReader(cryptoStream, System.Text.Encoding.ASCII))
                {
                    return reader.ReadToEnd();
                }
            }
        }
    }
    public static string Encrypt(string decryptedString)
    {
        DESCryptoServiceProvider des = new DESCryptoServiceProvider();
        des.Mode = CipherMode.ECB;
        des.Padding = PaddingMode.PKCS7;
        des.Key = System.Text.Encoding.ASCII.GetBytes("KEY_HERE");

        using (MemoryStream memoryStream = new MemoryStream())
        {
            using (CryptoStream cryptoStream = new CryptoStream(memoryStream, des.CreateEncryptor(), CryptoStreamMode.Write))
            {
                byte[] data = System.Text.Encoding.Default.GetBytes(decryptedString);
                cryptoStream.Write(data, 0, data.Length);
                // The padded final block reaches the memory stream only after FlushFinalBlock, so
                // the array must be read after this call and before the streams are disposed.
                cryptoStream.FlushFinalBlock();
                return System.Convert.ToBase64String(memoryStream.ToArray());
            }
        }
    }
}    
