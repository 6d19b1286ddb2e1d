/*
 * Makes random key parts: either one uppercase letter, or a number from 0 to 99 as unpadded text
 * such as "7".
 */
using UnityEngine;

public class KeyGen{

	public static char[] alphabets = new char[26]{ 'A','B','C', 'D', 'E', 'F', 'G', 'H', 'I', 'J', 'K', 'L', 'M', 'N', 'O', 'P', 'Q', 'R', 'S', 'T', 'U', 'V', 'W', 'X', 'Y', 'Z'}; 

	public static string GenAlphabets () {
		return alphabets[Random.Range(0 , alphabets.Length)].ToString();
	}

	public static string GenNumbers () {
		return Random.Range(0 , 100).ToString();
	}
}
