/*
 * Saves user settings to a binary file under the app's persistent data path and loads them back
 * into the static Settings and UserData fields. Loading fires OnSettingsLoaded. It also converts
 * objects to and from byte arrays. XP is stored through the syvanex Saver and exchanged as
 * encrypted text. Every deserialization here goes through SettingsBinder, which rejects types
 * outside the allowed set.
 */
using UnityEngine;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using System;
using syvanex.Encryption;
using StockExchange;

public class DataSaver
{
    public delegate void UserSettingsLoaded();

    public static event UserSettingsLoaded OnSettingsLoaded;

    /// <summary>
    /// Defination for SettingsSaver
    /// </summary>
    #region
    public static void SaveSettings()
    {
        BinaryFormatter bf = new BinaryFormatter();

        // The folder is created first because File.Create fails when the directory is missing.
        if (!Directory.Exists(Application.persistentDataPath + "/DataFiles"))
        {
            Directory.CreateDirectory(Application.persistentDataPath + "/DataFiles");
        }

        // File.Create replaces any existing settings file.
        FileStream file = File.Create(Application.persistentDataPath + "/DataFiles/UserSettings.data");

        SavedSettings savedSettings = new SavedSettings();
        savedSettings.AvatarIndex = Settings.AvatarIndex;
        savedSettings.GameMusic = Settings.GameMusic;
        savedSettings.GameSound = Settings.GameSound;
        savedSettings.GamingName = UserData.GamingName;
        savedSettings.IsFirstStartUp = Settings.isFirstStartup;

        bf.Serialize(file, savedSettings);

        file.Close();
    }

    public static void LoadSettings()
    {
        if (File.Exists(Application.persistentDataPath + "/DataFiles/UserSettings.data"))
        {
            BinaryFormatter bf = new BinaryFormatter();
            // The binder restricts which types the file may contain. Any other type makes
            // Deserialize throw.
            bf.Binder = new SettingsBinder();
            using FileStream file = File.Open(Application.persistentDataPath + "/DataFiles/UserSettings.data", FileMode.Open);

            SavedSettings savedSettings = (SavedSettings)bf.Deserialize(file);

            Settings.AvatarIndex = savedSettings.AvatarIndex;
            Settings.GameMusic = savedSettings.GameMusic;
            Settings.GameSound = savedSettings.GameSound;
            UserData.GamingName = savedSettings.GamingName;
            Settings.isFirstStartup = savedSettings.IsFirstStartUp;
            Debug.Log(file.ToString());

            file.Close();
            // The event fires only when a file was loaded. Without a file, listeners are not
            // called.
            OnSettingsLoaded?.Invoke();
        }
    }

    public static bool IsFirstStartup()
    {
        // A missing file counts as first startup. Otherwise the whole settings object is read just
        // to return its flag.
        if (File.Exists(Application.persistentDataPath + "/DataFiles/UserSettings.data"))
        {
            BinaryFormatter bf = new BinaryFormatter();
            bf.Binder = new SettingsBinder();
            using FileStream file = File.Open(Application.persistentDataPath + "/DataFiles/UserSettings.data", FileMode.Open);

            bool IsFirstStartup = ((SavedSettings)bf.Deserialize(file)).IsFirstStartUp;

            file.Close();

            return IsFirstStartup;
        }
        else
        {
            return true;
        }
    }
    #endregion

    public static byte[] ConvertObjectToBytes(object Obj)
    {
        MemoryStream stream = new MemoryStream();
        BinaryFormatter binaryFormatter = new BinaryFormatter();

        binaryFormatter.Serialize(stream, Obj);

        // ToArray copies the written bytes, so closing the stream afterwards does not affect the
        // result.
        byte[] buffer = stream.ToArray();

        stream.Flush();
        stream.Close();

        return buffer;
    }

    public static object ConvertBytesToObject(byte[] bytes)
    {
        MemoryStream memStream = new MemoryStream();
        BinaryFormatter binForm = new BinaryFormatter();
        binForm.Binder = new SettingsBinder();

        memStream.Write(bytes, 0, bytes.Length);
        // The stream is rewound because writing left the position at the end, and Deserialize
        // would otherwise have nothing to read.
        memStream.Seek(0, SeekOrigin.Begin);

        return binForm.Deserialize(memStream);
    }

    public static long GetSavedXp()
    {
        // LoadData returns an object, which is cast straight to long.
        return (long)syvanex.DataSaving.Saver.LoadData("PlayerXp", "<XP_SAVE_KEY>");
    }

    public static void SaveXp()
    {
        syvanex.DataSaving.Saver.SaveData("PlayerXp", "<XP_SAVE_KEY>",XpManager.GetXp());
    }

    public static byte[] GetXpBytes()
    {
        return Encoder.GetEncryptedBytes(XpManager.GetXp().ToString());
    }

    public static long GetXpFromBytes(byte[] EncryptedBytes)
    {
        // The bytes must deserialize to a string. After decryption it is parsed as a long, and
        // long.Parse throws on non-numeric text.
        string Encryptedstring = (string)ConvertBytesToObject(EncryptedBytes);
        string DecryptedString = Encoder.Decrypt(Encryptedstring);

        return long.Parse(DecryptedString); 
    }

    // Only lets the settings file and ConvertBytesToObject resolve the game's own types and plain value types
    private sealed class SettingsBinder : SerializationBinder
    {
        public override Type BindToType(string assemblyName, string typeName)
        {
            // The type is resolved by its assembly-qualified name. The result is null if the type
            // cannot be found, which falls through to the exception.
            Type type = Type.GetType(typeName + ", " + assemblyName);

            // Only types from the assembly that defines SavedSettings are accepted, along with
            // primitives, enums and string.
            if (type != null && (type.Assembly == typeof(SavedSettings).Assembly || type.IsPrimitive || type.IsEnum || type == typeof(string)))
                return type;

            throw new SerializationException("Unexpected type in settings file: " + typeName);
        }
    }
}
