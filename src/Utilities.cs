/*
 * Gathers shared helpers: mapping characters to avatar names, flagging electric characters,
 * listing characters withheld from unlocking, checking for missing sticker images and encrypting
 * saved text. EncryptData and DecryptData each build a cipher through CreateRijndaelManaged, whose
 * key comes from the device identifier, so text encrypted on one device decodes only with that
 * device's identifier.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Serialization;
using Image = UnityEngine.UI.Image;

public static class Utilities
{
    public const int AppRateHalfStarsNeeded = 6;

    private static List<Character> _unavailableCharacters;
    private const int KeyLength = 16;

	static Utilities()
	{
		// The withheld list is built once in the static constructor, and GetUnavailableCharacters
		// returns that same list rather than a copy, so a caller that edits it changes the result
		// for every other caller.
		List<Character> unavailableCharacters = new List<Character>();
		unavailableCharacters.Add(Character.POOH);
		unavailableCharacters.Add(Character.SULLY);
		unavailableCharacters.Add(Character.JAKE);
		_unavailableCharacters = unavailableCharacters;
	}

    //! Converts a Character to a string to use in our avatar naming scheme
    public static string ToAvatarString(Character character)
	{
		switch (character) 
		{
			case Character.INCREDIBLES: return "Incredibles";
			case Character.LIGHTNING_MCQUEEN: return "LightningMcQueen";
			case Character.DUSTY: return "Dusty";
			case Character.SULLY: return "Sully";
			case Character.POOH: return "Pooh";
			case Character.JAKE: return "Jake";
			case Character.THOR: return "Thor";
			case Character.CAPTAIN_AMERICA: return "CaptainAmerica";
			case Character.HULK: return "Hulk";
			case Character.IRON_MAN: return "IronMan";
			case Character.MINNIE: return "Minnie";
			case Character.PRINCESS_ARIEL: return "Ariel";
			case Character.PRINCESS_BELLE: return "Belle";
			case Character.PRINCESS_CINDERELLA: return "Cinderella";
			case Character.PRINCESS_RAPUNZEL: return "Rapunzel";
			case Character.TINK: return "TinkerBell";
			case Character.DORY: return "Dory";
			case Character.ELSA: return "Elsa";
			case Character.DOC: return "Doc";
			case Character.VADER: return "Vader";
			case Character.ANNA_NoSticker: return "Anna";
			case Character.OLAF_NoSticker: return "Olaf";
			case Character.YODA_NoSticker: return "Yoda";
			case Character.STORMTROOPER_NoSticker: return "StormTrooper";
			case Character.ANTMAN: return "Antman";
                case Character.BB8: return "BB8";
                case Character.REY: return "Rey";
                case Character.STORMTROOPER: return "StormTrooperNew";
                case Character.KYLOREN: return "KyloRen";
            // Any value without its own case, MICKEY included, falls through to "Mickey".
            default: return "Mickey";
		}
	}

	public static bool IsElectricCharacter(Character character)
	{
		if (character == Character.THOR || character == Character.MICKEY || character == Character.HULK || 
            character == Character.IRON_MAN || character == Character.BB8 || 
            character == Character.ANTMAN || character == Character.KYLOREN || character == Character.YODA_NoSticker)
		{
			return true;
		}
		return false;
	}		

    public static List<Character> GetUnavailableCharacters()
    {
		return _unavailableCharacters;
    }

    public static bool DoesStickerBookNeedDownload(StickerBookData stickerBookData)
    {
        // Returns true at the first sticker whose big image file is missing from persistent
        // storage, checking prefetched stickers first; empty lists give false.
        foreach (StickerData sticker in stickerBookData.PrefetchedStickersList)
        {
            // The path joins the persistent data folder, the image name and the book's file
            // format, so a name "Star" with format ".png" is checked as
            // <persistentDataPath>/Star.png.
            string downloadFile = Application.persistentDataPath + "/" + sticker.BigImageName + stickerBookData.FileFormat;
            if (!File.Exists(downloadFile))
            {
                return true;
            }
        }

        foreach (StickerData sticker in stickerBookData.DownloadableStickersList)
        {
            string downloadFile = Application.persistentDataPath + "/" + sticker.BigImageName + stickerBookData.FileFormat;
            if (!File.Exists(downloadFile))
            {
                return true;
            }
        }

        return false;
    }

    public static string GetUniqueIdentifier()
    {
       string deviceId = SystemInfo.deviceUniqueIdentifier;
        return deviceId;
    }

    public static string EncryptData(string toEncrypt)
    {
        byte[] toEncryptUTF8Bytes = System.Text.Encoding.UTF8.GetBytes(toEncrypt);
        // A new algorithm object is created on every call, so no cipher state is shared between
        // calls.
        RijndaelManaged rm = CreateRijndaelManaged();
        ICryptoTransform ct = rm.CreateEncryptor();
        byte[] encryptedBytes = ct.TransformFinalBlock(toEncryptUTF8Bytes, 0, toEncryptUTF8Bytes.Length);

        // Base64 turns the cipher bytes into storable text, and DecryptData expects exactly this
        // form.
        return Convert.ToBase64String(encryptedBytes, 0, encryptedBytes.Length);
    }

    public static string DecryptData(this string toDecrypt)
    {
        // Null or empty input is returned unchanged instead of being decrypted; any other input
        // must be valid Base64, or Convert.FromBase64String throws a FormatException.
        if (String.IsNullOrEmpty(toDecrypt))
        {
            return toDecrypt;
        }

        byte[] encryptedBytes = Convert.FromBase64String(toDecrypt);
        RijndaelManaged rm = CreateRijndaelManaged();
        ICryptoTransform ct = rm.CreateDecryptor();
        byte[] decryptedBytes = ct.TransformFinalBlock(encryptedBytes, 0, encryptedBytes.Length);
        return System.Text.Encoding.UTF8.GetString(decryptedBytes).TrimEnd('\0');
    }

    public static RijndaelManaged CreateRijndaelManaged()
    {
        string key = GetUniqueIdentifier();
        // The identifier is cut or padded with 'a' to exactly 16 characters: a 20-character
        // identifier keeps its first 16, and a 10-character one gains six 'a's.
        if (key.Length > KeyLength)
        {
            key = key.Substring(0, KeyLength);
        }
        else if (key.Length < KeyLength)
        {
            key = key.PadRight(KeyLength, 'a');
        }

        byte[] keyBytes = System.Text.Encoding.UTF8.GetBytes(key);
        RijndaelManaged Algorithm = new RijndaelManaged();
        byte[] inputByteArray = new byte[keyBytes.Length];
        Array.Copy(keyBytes, 0, inputByteArray, 0, keyBytes.Length);
        Algorithm.Key = inputByteArray;
        Algorithm.IV = inputByteArray;
        Algorithm.Mode = CipherMode.CBC;
        Algorithm.Padding = PaddingMode.Zeros;
        return Algorithm;
    }
}
