/*
 * Stores objects in Unity PlayerPrefs as XML strings under a key. SaveData serializes with
 * XmlSerializer, passes the text through Utilities.EncryptData, stores it and flushes. LoadData
 * reads the key, optionally applies Utilities.DecryptData, then deserializes via
 * LoadDataFromValue.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

public class StateStorage
{
    public static T LoadData<T>(string key, bool shouldDecryptData)
    {
        T result;
        if (PlayerPrefs.HasKey(key))
        {
            string text = PlayerPrefs.GetString(key);
            if (shouldDecryptData)
            {
                text = Utilities.DecryptData(text);
            }
            result = StateStorage.LoadDataFromValue<T>(text);
        }
        else
        {
            // A missing key yields a new default-constructed T instead of null, so T needs a
            // public parameterless constructor.
            result = (T)Activator.CreateInstance(typeof(T));
        }
        return result;
    }

    public static T LoadDataFromValue<T>(string value)
    {
        T result;
        if (!string.IsNullOrEmpty(value))
        {
            XmlSerializer xmlSerializer = new XmlSerializer(typeof(T));
            StringReader textReader = new StringReader(value);
            result = (T)xmlSerializer.Deserialize(textReader);
        }
        else
        {
            // Null or empty text gets the same fresh instance as a missing key.
            result = (T)Activator.CreateInstance(typeof(T));
        }
        return result;
    }

    public static string SaveData<T>(string key, T source)
    {
        XmlSerializer xmlSerializer = new XmlSerializer(typeof(T));
        StringWriter stringWriter = new StringWriter();
        xmlSerializer.Serialize(stringWriter, source);
        string text = stringWriter.ToString();
        PlayerPrefs.SetString(key, Utilities.EncryptData(text));
        PlayerPrefs.Save();
        // Returns the XML from before EncryptData, not the stored string.
        return text;
    }
}
