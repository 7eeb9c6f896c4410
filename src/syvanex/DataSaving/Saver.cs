using UnityEngine;
using System.Runtime.Serialization.Formatters.Binary;
using syvanex.Encryption;
using System.IO;
using System;

namespace syvanex.DataSaving
{
    /// <summary>
    /// This is an Saver.
    /// </summary>
    /// <remarks>
    /// I saves an file in Unity or app Data path
    /// </remarks>
    public class Saver
    {
        public Saver()
        {

        }

        /// <summary>
        /// This Method saves <see cref="Data"/> and an object
        /// </summary>
        public static void SaveData(string UniqueKey,string Password, Data data)
        {
            BinaryFormatter f = new BinaryFormatter();
            // File.Create does not create missing folders, so the DataFiles directory has to exist
            // first.
            if (!Directory.Exists(Application.persistentDataPath + "/DataFiles"))
            {
                Directory.CreateDirectory(Application.persistentDataPath + "/DataFiles");
            }
            // One file per UniqueKey; any existing file for the same key is overwritten.
            FileStream fs = File.Create(Application.persistentDataPath + "/DataFiles/" + UniqueKey + ".data");

            // The stored string is the password's MD5 text followed by the encrypted payload;
            // LoadData strips that prefix by its length. A Data made from a number is saved as its
            // decimal text.
            data = Encoder.EncodeToMD5(Password) + Encoder.Encrypt((string)data);
                
            f.Serialize(fs, data);
            fs.Close();
        }
        /// <summary>
        /// This methode loads <see cref="Data"/> and an object
        /// </summary>
        public static Data LoadData(string UniqueKey, string Password)
        {
            Data Result;
            if (File.Exists(Application.persistentDataPath + "/DataFiles/" + UniqueKey + ".data"))
            {
                BinaryFormatter bf = new BinaryFormatter();
                using FileStream fs = File.Open(Application.persistentDataPath + "/DataFiles/" + UniqueKey + ".data",FileMode.Open);
                var TempData = (Data)bf.Deserialize(fs);
                // The hash may match anywhere in the stored string, but it is always removed from
                // the start. A mismatch throws instead of returning a default.
                if (((string)TempData).Contains(Encoder.EncodeToMD5(Password)))
                {
                    string DataString = ((string)TempData).Remove(0, Encoder.EncodeToMD5(Password).Length);
                    Result = Encoder.Decrypt(DataString);
                }
                else
                {
                    fs.Close();
                    throw new Exception("Wrong Password");
                }
                fs.Close();
            }
            else
            {
                // A missing file is not an error; it yields 0, whose string form is "0".
                Result = 0;
            }

            return Result;
        }
    }
    /// <summary>
    /// Data is an literal for String, Long and Float
    /// </summary>
    /// <remarks>
    /// Each Data Type is translated to every other Data type, regardless of their type.
    /// </remarks>
    [Serializable]
    public struct Data
    {
        public long longData;
        public float FloatData;
        public string StringData;

        /// <summary>
        /// Data constructor for <see cref="long"/>
        /// </summary>
        /// <param name="Data"> So the <see cref="Data"/> is a <see cref="long"/></param>
        public Data(long Data)
        {
            this.longData = Data;
            // Stored as float too, so values above 16777216 may not be exact there.
            this.FloatData = Data;
            this.StringData = Data.ToString();
        }
        /// <summary>
        /// Data constructor for <see cref="float"/>
        /// </summary>
        /// <param name="Data"> So the <see cref="Data"/> is a <see cref="float"/></param>
        public Data(float Data)
        {
            this.FloatData = Data;
            // The cast truncates toward zero, so 3.9f stores 3 and -3.9f stores -3.
            this.longData = (long)Data;
            this.StringData = Data.ToString();
        }
        /// <summary>
        /// Data constructor for <see cref="string"/>
        /// </summary>
        /// <param name="Data"> So the <see cref="Data"/> is a <see cref="string"/></param>
        public Data(string Data)
        {
            this.StringData = Data;
            // A failed parse leaves 0. For example, "12.5" gives longData 0 but FloatData 12.5,
            // and "abc" gives 0 for both.
            long.TryParse(Data, out this.longData);
            float.TryParse(Data,out this.FloatData);
        }

        public static implicit operator Data(long Data)
        {
            return new Data(Data);
        }
        public static implicit operator Data(float Data)
        {
            return new Data(Data);
        }
        public static implicit operator Data(string Data)
        {
            return new Data(Data);
        }

        /// <summary>
        /// <para>See <see cref="longData"/>.</para>
        /// </summary>
        public static explicit operator long(Data D)
        {
            return D.longData;
        }
        /// <summary>
        /// <para>See <see cref="FloatData"/>.</para>
        /// </summary>
        public static explicit operator float(Data D)
        {
            return D.FloatData;
        }
        /// <summary>
        /// <para>See <see cref="StringData"/>.</para>
        /// </summary>
        public static explicit operator string(Data D)
        {
            return D.StringData;
        }
    }
}
