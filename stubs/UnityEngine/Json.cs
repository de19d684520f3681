// Stand-in for the game engine's JsonUtility and PlayerPrefs (field serialization rules, JSON over System.Text.Json, prefs file).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    internal static class Serialization
    {
        static readonly Dictionary<Type, FieldInfo[]> cache = new Dictionary<Type, FieldInfo[]>();
        static readonly Assembly engineAsm = typeof(Serialization).Assembly;

        internal static bool IsSerializedField(FieldInfo f) =>
            !f.IsStatic && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) &&
            (f.IsPublic || f.IsDefined(typeof(SerializeField))) && IsSerializableType(f.FieldType, 0);

        internal static bool IsSerializableType(Type t, int depth)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (typeof(Events.UnityEventBase).IsAssignableFrom(t)) return true;
            if (t.IsArray) return depth == 0 && t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType(), 1);
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return depth == 0 && IsSerializableType(t.GetGenericArguments()[0], 1);
            if (t.IsGenericType || t.IsAbstract || t.IsInterface || typeof(Delegate).IsAssignableFrom(t)) return false;
            return t.IsDefined(typeof(SerializableAttribute), false) && (t.IsValueType || t.Assembly != engineAsm || t.GetConstructor(Type.EmptyTypes) != null);
        }

        // Base class fields first, like the engine writes them.
        internal static FieldInfo[] SerializedFields(Type type)
        {
            lock (cache)
            {
                if (cache.TryGetValue(type, out var fs)) return fs;
                var chain = new List<Type>();
                for (var t = type; t != null && t != typeof(object) && t != typeof(MonoBehaviour) && t != typeof(Object); t = t.BaseType) chain.Insert(0, t);
                var list = new List<FieldInfo>();
                foreach (var t in chain)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (IsSerializedField(f)) list.Add(f);
                return cache[type] = list.ToArray();
            }
        }

        internal static object New(Type t) =>
            t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
                ? Activator.CreateInstance(t, true)
                : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
    }

    public static class JsonUtility
    {
        static readonly JsonWriterOptions compact = new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
        static readonly JsonWriterOptions pretty = new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping, Indented = true };

        public static string ToJson(object obj) => ToJson(obj, false);
        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            using var ms = new MemoryStream();
            using (var w = new Utf8JsonWriter(ms, prettyPrint ? pretty : compact)) WriteObject(w, obj, 0);
            return System.Text.Encoding.UTF8.GetString(ms.ToArray());
        }

        static void WriteObject(Utf8JsonWriter w, object obj, int depth)
        {
            w.WriteStartObject();
            if (depth < 10)
                foreach (var f in Serialization.SerializedFields(obj.GetType()))
                {
                    if (typeof(Events.UnityEventBase).IsAssignableFrom(f.FieldType)) continue;
                    w.WritePropertyName(f.Name);
                    WriteValue(w, f.GetValue(obj), f.FieldType, depth);
                }
            w.WriteEndObject();
        }

        static void WriteValue(Utf8JsonWriter w, object v, Type t, int depth)
        {
            if (t == typeof(string)) { w.WriteStringValue((string)v ?? ""); return; }
            if (t == typeof(bool)) { w.WriteBooleanValue((bool)v); return; }
            if (t.IsEnum) { w.WriteNumberValue(Convert.ToInt64(v)); return; }
            if (t == typeof(float)) { w.WriteNumberValue((float)v); return; }
            if (t == typeof(double)) { w.WriteNumberValue((double)v); return; }
            if (t == typeof(ulong)) { w.WriteNumberValue((ulong)v); return; }
            if (t.IsPrimitive) { w.WriteNumberValue(Convert.ToInt64(v)); return; }
            // Object references are always written with an instanceID of 0 in this stub, whereas
            // Unity writes the referenced object's real instance ID.
            if (typeof(Object).IsAssignableFrom(t)) { w.WriteStartObject(); w.WriteNumber("instanceID", 0); w.WriteEndObject(); return; }
            if (t.IsArray || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)))
            {
                var et = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                w.WriteStartArray();
                if (v != null) foreach (var x in (IEnumerable)v) WriteValue(w, x, et, depth + 1);
                w.WriteEndArray();
                return;
            }
            WriteObject(w, v ?? Serialization.New(t), depth + 1);
        }

        static JsonObject Parse(string json)
        {
            if (string.IsNullOrWhiteSpace(json)) throw new ArgumentException("JSON parse error: The document is empty.");
            try
            {
                return JsonNode.Parse(json) as JsonObject ?? throw new ArgumentException("JSON must represent an object type.");
            }
            catch (JsonException e) { throw new ArgumentException("JSON parse error: " + e.Message, e); }
        }

        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));
        public static object FromJson(string json, Type type)
        {
            var node = Parse(json);
            // Types derived from MonoBehaviour or ScriptableObject are built here like any plain
            // class. Unity's FromJson rejects them with an ArgumentException, and such objects can
            // only be filled through FromJsonOverwrite.
            var obj = Serialization.New(type);
            return ReadInto(obj, node);
        }
        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (objectToOverwrite == null) throw new ArgumentNullException(nameof(objectToOverwrite));
            ReadInto(objectToOverwrite, Parse(json));
        }

        static object ReadInto(object target, JsonObject o)
        {
            foreach (var f in Serialization.SerializedFields(target.GetType()))
                if (o.TryGetPropertyValue(f.Name, out var node))
                {
                    try { f.SetValue(target, ReadValue(node, f.FieldType, f.GetValue(target))); }
                    catch (Exception e) when (!(e is ArgumentException)) { throw new ArgumentException($"JSON value for '{f.Name}' does not fit {f.FieldType.Name}", e); }
                }
            return target;
        }

        static object ReadValue(JsonNode node, Type t, object existing)
        {
            if (node == null) return t.IsValueType ? Activator.CreateInstance(t) : (t == typeof(string) ? "" : existing);
            if (typeof(Object).IsAssignableFrom(t) || typeof(Events.UnityEventBase).IsAssignableFrom(t)) return existing;
            if (t == typeof(string)) return node is JsonValue sv && sv.TryGetValue(out string s) ? s : node.ToJsonString();
            if (t == typeof(bool)) return node.GetValue<bool>();
            if (t.IsEnum) return Enum.ToObject(t, (long)ReadNumber(node));
            if (t == typeof(float)) return (float)ReadNumber(node);
            if (t == typeof(double)) return ReadNumber(node);
            if (t.IsPrimitive) return Convert.ChangeType(Math.Truncate(ReadNumber(node)), t);
            if (t.IsArray || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)))
            {
                var et = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                var arr = node as JsonArray ?? throw new ArgumentException("JSON array expected");
                var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(et));
                foreach (var x in arr) list.Add(ReadValue(x, et, null));
                if (!t.IsArray) return list;
                var a = Array.CreateInstance(et, list.Count); list.CopyTo(a, 0); return a;
            }
            var obj = node as JsonObject ?? throw new ArgumentException("JSON object expected");
            return ReadInto(existing ?? Serialization.New(t), obj);
        }

        static double ReadNumber(JsonNode node)
        {
            var v = (JsonValue)node;
            if (v.TryGetValue(out double d)) return d;
            if (v.TryGetValue(out string s) && double.TryParse(s, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out d)) return d;
            if (v.TryGetValue(out bool b)) return b ? 1 : 0;
            throw new ArgumentException("JSON number expected");
        }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, object> data;
        /// <summary>
        /// Prefs live in a JSON file under persistentDataPath in this stub, unlike Unity, which
        /// keeps them in platform storage such as the registry on Windows.
        /// </summary>
        static string FilePath => Path.Combine(Application.persistentDataPath, "playerprefs.json");

        internal static void DropCache() => data = null;

        static Dictionary<string, object> Data
        {
            get
            {
                if (data != null) return data;
                data = new Dictionary<string, object>();
                try
                {
                    if (File.Exists(FilePath) && JsonNode.Parse(File.ReadAllText(FilePath)) is JsonObject root)
                    {
                        if (root["int"] is JsonObject ints) foreach (var kv in ints) data[kv.Key] = kv.Value.GetValue<int>();
                        if (root["float"] is JsonObject floats) foreach (var kv in floats) data[kv.Key] = kv.Value.GetValue<float>();
                        if (root["string"] is JsonObject strs) foreach (var kv in strs) data[kv.Key] = kv.Value.GetValue<string>();
                    }
                }
                catch (Exception e) { Debug.LogWarning("PlayerPrefs file unreadable: " + e.Message); }
                return data;
            }
        }

        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) => Data.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key) => GetFloat(key, 0f);
        public static float GetFloat(string key, float defaultValue) => Data.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue) => Data.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static void SetInt(string key, int value) => Data[key] = value;
        public static void SetFloat(string key, float value) => Data[key] = value;
        public static void SetString(string key, string value) => Data[key] = value ?? "";
        public static bool HasKey(string key) => Data.ContainsKey(key);
        public static void DeleteKey(string key) => Data.Remove(key);
        public static void DeleteAll() => Data.Clear();

        public static void Save()
        {
            var root = new JsonObject { ["int"] = new JsonObject(), ["float"] = new JsonObject(), ["string"] = new JsonObject() };
            foreach (var kv in Data)
            {
                if (kv.Value is int i) root["int"][kv.Key] = i;
                else if (kv.Value is float f) root["float"][kv.Key] = f;
                else root["string"][kv.Key] = (string)kv.Value;
            }
            var text = root.ToJsonString(new JsonSerializerOptions { WriteIndented = true, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping });
            var tmp = FilePath + ".tmp";
            File.WriteAllText(tmp, text);
            File.Move(tmp, FilePath, true);
        }
    }
}
