/*
 * Persists serializable objects in PlayerPrefs. Save<T> binary-serializes an object,
 * Base64-encodes the bytes and stores the text under a key. Load<T> reverses this, using a binder
 * that limits which types can be rebuilt. The instance methods save and load fix the key to
 * "NekoGatya" and the type to SaveData, and save also flushes PlayerPrefs to disk.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

public class FileController : MonoBehaviour
{
    /// <summary>
    /// 復元時に許可する型を制限する
    /// </summary>
    private sealed class RestrictedBinder : SerializationBinder
    {
        private readonly Type allowedType;

        public RestrictedBinder(Type allowedType)
        {
            this.allowedType = allowedType;
        }

        /// <summary>
        /// The expected root type is accepted by full name, along with primitives, DateTime, string
        /// and arrays of primitives. Any other type makes deserialization fail with
        /// SerializationException. For SaveData this admits its int[] and DateTime fields.
        /// </summary>
        public override Type BindToType(string assemblyName, string typeName)
        {
            if (typeName == allowedType.FullName)
            {
                return allowedType;
            }
            Type type = Type.GetType(typeName + ", " + assemblyName, false);
            if (type != null && (type.IsPrimitive || type == typeof(DateTime) || type == typeof(string)
                || (type.IsArray && type.GetElementType().IsPrimitive)))
            {
                return type;
            }
            throw new SerializationException("Unexpected type: " + typeName);
        }
    }

    /// <summary>
    /// 指定したキー名で保存する
    /// </summary>
    /// <returns><c>true</c>, 成功, <c>false</c> 失敗</returns>
    public static bool Save<T>(string prefKey, T serializableObject)
    {
        var memoryStream = new MemoryStream();
        var binaryFormatter = new BinaryFormatter();
        binaryFormatter.Serialize(memoryStream, serializableObject);

        // PlayerPrefs stores only strings, ints and floats, so the bytes are stored as Base64
        // text.
        var objectString = Convert.ToBase64String(memoryStream.ToArray());

        // Only a PlayerPrefsException becomes false; an error thrown by Serialize above reaches
        // the caller.
        try
        {
            PlayerPrefs.SetString(prefKey, objectString);
        }
        catch (PlayerPrefsException)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// 指定したキーのオブジェクトを復元する
    /// </summary>
    /// <returns>オブジェクト</returns>
    public static T Load<T>(string prefKey)
    {
        // A missing key yields default(T), which is null for a class such as SaveData;
        // GameData.Load relies on that to create fresh data.
        if (!PlayerPrefs.HasKey(prefKey))
        {
            return default(T);
        }

        var binaryFormatter = new BinaryFormatter();
        binaryFormatter.Binder = new RestrictedBinder(typeof(T));
        var dataString = PlayerPrefs.GetString(prefKey);
        var memoryStream = new MemoryStream(Convert.FromBase64String(dataString));
        return (T)binaryFormatter.Deserialize(memoryStream);
    }

    public void save(SaveData data)
    {
        Save<SaveData>("NekoGatya", data);
        PlayerPrefs.Save();
    }


    public SaveData load()
    {
        return Load<SaveData>("NekoGatya");
    }

}
