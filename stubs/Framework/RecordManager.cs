// Stands in for the framework's save store: one JSON object per record name in
// Application.persistentDataPath/Record/<recordName>.json, one property per key.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using UnityEngine;

public static class RecordManager
{
    // Engine value types (Vector3, Color...) are saved by their fields only.
    class Resolver : DefaultContractResolver
    {
        protected override List<MemberInfo> GetSerializableMembers(Type objectType)
        {
            if (objectType.Namespace == "UnityEngine")
            {
                return new List<MemberInfo>(objectType.GetFields(BindingFlags.Public | BindingFlags.Instance));
            }
            return base.GetSerializableMembers(objectType);
        }
    }

    static readonly JsonSerializer s_serializer = JsonSerializer.Create(new JsonSerializerSettings { ContractResolver = new Resolver() });

    static string PathOf(string recordName) => Path.Combine(Application.persistentDataPath, "Record", recordName + ".json");

    static JObject Read(string recordName)
    {
        string path = PathOf(recordName);
        return File.Exists(path) ? JObject.Parse(File.ReadAllText(path)) : new JObject();
    }

    static void Write(string recordName, JObject record)
    {
        string path = PathOf(recordName);
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllText(path, record.ToString());
    }

    public static T GetTRecord<T>(string RecordName, string key, T defaultValue)
    {
        JToken token = Read(RecordName)[key];
        return token == null ? defaultValue : token.ToObject<T>(s_serializer);
    }

    public static int GetIntRecord(string RecordName, string key, int defaultValue) => GetTRecord(RecordName, key, defaultValue);
    public static bool GetBoolRecord(string RecordName, string key, bool defaultValue) => GetTRecord(RecordName, key, defaultValue);
    public static float GetFloatRecord(string RecordName, string key, float defaultValue) => GetTRecord(RecordName, key, defaultValue);
    public static string GetStringRecord(string RecordName, string key, string defaultValue) => GetTRecord(RecordName, key, defaultValue);
    public static Vector3 GetVector3Record(string RecordName, string key, Vector3 defaultValue) => GetTRecord(RecordName, key, defaultValue);

    public static void SaveRecord<T>(string RecordName, string key, T value)
    {
        JObject record = Read(RecordName);
        record[key] = value == null ? JValue.CreateNull() : JToken.FromObject(value, s_serializer);
        Write(RecordName, record);
    }

    public static void CleanRecord(string recordName)
    {
        File.Delete(PathOf(recordName));
    }

    public static void CleanRecordKey(string recordName, string key)
    {
        JObject record = Read(recordName);
        if (record.Remove(key))
        {
            Write(recordName, record);
        }
    }
}
