using System;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

public class StateStorage
{
    public static T LoadData<T>(string key, bool shouldDecryptData)
    {
        bool flag = PlayerPrefs.HasKey(key);
        T result;
        if (flag)
        {
            string text = PlayerPrefs.GetString(key);
            bool flag2 = shouldDecryptData;
            if (flag2)
            {
                text = Utilities.DecryptData(text);
            }
            result = StateStorage.LoadDataFromValue<T>(text);
        }
        else
        {
            result = (T)((object)Activator.CreateInstance(typeof(T)));
        }
        return result;
    }

    public static T LoadDataFromValue<T>(string value)
    {
        bool flag = !string.IsNullOrEmpty(value);
        T result;
        if (flag)
        {
            XmlSerializer xmlSerializer = new XmlSerializer(typeof(T));
            StringReader textReader = new StringReader(value);
            result = (T)((object)xmlSerializer.Deserialize(textReader));
        }
        else
        {
            result = (T)((object)Activator.CreateInstance(typeof(T)));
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
        return text;
    }
}
