// Stand-in for the SimpleJson plug-in (SimpleJson.SimpleJson, JsonObject, JsonArray), written over System.Text.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.Json;

namespace SimpleJson
{
    // A JSON object: keys in the order read, nested objects as JsonObject, arrays as JsonArray,
    // numbers as long (whole) or double. ToString() gives the JSON text.
    public class JsonObject : Dictionary<string, object>
    {
        public JsonObject() : base(StringComparer.Ordinal) { }
        public override string ToString() { return SimpleJson.SerializeObject(this); }
    }

    // A JSON array; ToString() gives the JSON text.
    public class JsonArray : List<object>
    {
        public override string ToString() { return SimpleJson.SerializeObject(this); }
    }

    public static class SimpleJson
    {
        const int MaxDepth = 64;

        // Writes public instance fields (base class first) and readable public properties of an object as JSON.
        public static string SerializeObject(object json)
        {
            MemoryStream ms = new MemoryStream();
            using (Utf8JsonWriter w = new Utf8JsonWriter(ms, new JsonWriterOptions { Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
            {
                Write(w, json, 0);
            }
            return Encoding.UTF8.GetString(ms.ToArray());
        }

        // Reads JSON into a T: keys go to public fields (or settable properties) of the same exact name; unknown keys are skipped.
        public static T DeserializeObject<T>(string json)
        {
            // Text that is not valid JSON throws System.Text.Json's JsonException here, where
            // SimpleJson's DeserializeObject throws a SerializationException.
            using (JsonDocument doc = JsonDocument.Parse(json))
            {
                return (T)Read(doc.RootElement, typeof(T));
            }
        }

        // ---- writing

        static void Write(Utf8JsonWriter w, object v, int depth)
        {
            if (depth > MaxDepth) throw new InvalidOperationException("SimpleJson: object graph too deep (a cycle?)");
            switch (v)
            {
                case null: w.WriteNullValue(); return;
                case string s: w.WriteStringValue(s); return;
                case char c: w.WriteStringValue(c.ToString()); return;
                case bool b: w.WriteBooleanValue(b); return;
                case Enum e: w.WriteNumberValue(Convert.ToInt64(e, CultureInfo.InvariantCulture)); return;
                case float f: if (float.IsFinite(f)) w.WriteNumberValue(f); else w.WriteNullValue(); return;
                case double d: if (double.IsFinite(d)) w.WriteNumberValue(d); else w.WriteNullValue(); return;
                case decimal m: w.WriteNumberValue(m); return;
                case ulong ul: w.WriteNumberValue(ul); return;
                case sbyte or byte or short or ushort or int or uint or long: w.WriteNumberValue(Convert.ToInt64(v, CultureInfo.InvariantCulture)); return;
            }
            if (v is IDictionary<string, object> dict)
            {
                w.WriteStartObject();
                foreach (KeyValuePair<string, object> kv in dict) { w.WritePropertyName(kv.Key); Write(w, kv.Value, depth + 1); }
                w.WriteEndObject();
                return;
            }
            if (v is IDictionary idict)
            {
                w.WriteStartObject();
                foreach (DictionaryEntry kv in idict) { w.WritePropertyName(Convert.ToString(kv.Key, CultureInfo.InvariantCulture)); Write(w, kv.Value, depth + 1); }
                w.WriteEndObject();
                return;
            }
            if (v is IEnumerable list)
            {
                w.WriteStartArray();
                foreach (object item in list) Write(w, item, depth + 1);
                w.WriteEndArray();
                return;
            }
            // A DateTime is written as its invariant-culture text with no time zone change, where
            // SimpleJson writes it converted to UTC in ISO 8601 form.
            if (v is IFormattable fmt)   // DateTime, Guid, TimeSpan and other plain values
            {
                w.WriteStringValue(fmt.ToString(null, CultureInfo.InvariantCulture));
                return;
            }
            Type t = v.GetType();
            w.WriteStartObject();
            foreach (MemberInfo m in Members(t))
            {
                if (m is FieldInfo fi) { w.WritePropertyName(fi.Name); Write(w, fi.GetValue(v), depth + 1); }
                else if (m is PropertyInfo pi) { w.WritePropertyName(pi.Name); Write(w, pi.GetValue(v), depth + 1); }
            }
            w.WriteEndObject();
        }

        // Public instance fields from the base class down, then readable public properties (no indexers,
        // none of the declaring type itself, which would never end, as Vector3.normalized).
        static IEnumerable<MemberInfo> Members(Type t)
        {
            List<Type> chain = new List<Type>();
            for (Type c = t; c != null && c != typeof(object) && c != typeof(ValueType); c = c.BaseType) chain.Insert(0, c);
            foreach (Type c in chain)
                foreach (FieldInfo f in c.GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                    yield return f;
            foreach (Type c in chain)
                foreach (PropertyInfo p in c.GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                    if (p.CanRead && p.GetGetMethod() != null && p.GetIndexParameters().Length == 0 && p.PropertyType != t)
                        yield return p;
        }

        // ---- reading

        static object Read(JsonElement e, Type t)
        {
            Type under = Nullable.GetUnderlyingType(t);
            if (e.ValueKind == JsonValueKind.Null || e.ValueKind == JsonValueKind.Undefined)
                return t.IsValueType && under == null ? Activator.CreateInstance(t) : null;
            if (under != null) t = under;

            if (t == typeof(object)) return Plain(e);
            if (t == typeof(JsonObject) || t == typeof(IDictionary<string, object>) || t == typeof(Dictionary<string, object>))
            {
                if (e.ValueKind != JsonValueKind.Object) return null;
                JsonObject o = (JsonObject)Plain(e);
                return t == typeof(Dictionary<string, object>) ? new Dictionary<string, object>(o) : o;
            }
            if (t == typeof(JsonArray) || t == typeof(List<object>) || t == typeof(IList<object>))
                return e.ValueKind == JsonValueKind.Array ? Plain(e) : null;
            if (t == typeof(string))
                return e.ValueKind == JsonValueKind.String ? e.GetString() : e.GetRawText();
            if (t == typeof(bool))
            {
                switch (e.ValueKind)
                {
                    case JsonValueKind.True: return true;
                    case JsonValueKind.False: return false;
                    case JsonValueKind.Number: return e.GetDouble() != 0;
                    case JsonValueKind.String: return bool.TryParse(e.GetString(), out bool b) ? b : e.GetString() == "1";
                    default: return false;
                }
            }
            if (t.IsEnum)
            {
                if (e.ValueKind == JsonValueKind.String) return Enum.Parse(t, e.GetString(), true);
                return Enum.ToObject(t, e.GetInt64());
            }
            if (t.IsPrimitive || t == typeof(decimal))
            {
                if (e.ValueKind == JsonValueKind.String) return Convert.ChangeType(e.GetString(), t, CultureInfo.InvariantCulture);
                if (e.ValueKind == JsonValueKind.True || e.ValueKind == JsonValueKind.False)
                    return Convert.ChangeType(e.ValueKind == JsonValueKind.True ? 1 : 0, t, CultureInfo.InvariantCulture);
                if (e.ValueKind != JsonValueKind.Number) return Activator.CreateInstance(t);
                if (t == typeof(float)) return e.GetSingle();
                if (t == typeof(double)) return e.GetDouble();
                if (t == typeof(decimal)) return e.GetDecimal();
                if (e.TryGetInt64(out long l)) return Convert.ChangeType(l, t, CultureInfo.InvariantCulture);
                return Convert.ChangeType(e.GetDouble(), t, CultureInfo.InvariantCulture);
            }
            if (t.IsArray)
            {
                if (e.ValueKind != JsonValueKind.Array) return null;
                Type et = t.GetElementType();
                Array a = Array.CreateInstance(et, e.GetArrayLength());
                int i = 0;
                foreach (JsonElement item in e.EnumerateArray()) a.SetValue(Read(item, et), i++);
                return a;
            }
            if (t.IsGenericType && e.ValueKind == JsonValueKind.Array)
            {
                Type def = t.GetGenericTypeDefinition();
                if (def == typeof(List<>) || def == typeof(IList<>) || def == typeof(IEnumerable<>) || def == typeof(ICollection<>))
                {
                    Type et = t.GetGenericArguments()[0];
                    IList list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(et));
                    foreach (JsonElement item in e.EnumerateArray()) list.Add(Read(item, et));
                    return list;
                }
            }
            if (t.IsGenericType && e.ValueKind == JsonValueKind.Object)
            {
                Type def = t.GetGenericTypeDefinition();
                if ((def == typeof(Dictionary<,>) || def == typeof(IDictionary<,>)) && t.GetGenericArguments()[0] == typeof(string))
                {
                    Type vt = t.GetGenericArguments()[1];
                    IDictionary d = (IDictionary)Activator.CreateInstance(typeof(Dictionary<,>).MakeGenericType(typeof(string), vt));
                    foreach (JsonProperty p in e.EnumerateObject()) d[p.Name] = Read(p.Value, vt);
                    return d;
                }
            }
            if (e.ValueKind != JsonValueKind.Object)
                return t.IsValueType ? Activator.CreateInstance(t) : null;

            object obj = New(t);
            foreach (JsonProperty p in e.EnumerateObject())
            {
                FieldInfo f = t.GetField(p.Name, BindingFlags.Public | BindingFlags.Instance);
                if (f != null) { f.SetValue(obj, Read(p.Value, f.FieldType)); continue; }
                PropertyInfo pi = t.GetProperty(p.Name, BindingFlags.Public | BindingFlags.Instance);
                if (pi != null && pi.CanWrite && pi.GetSetMethod() != null && pi.GetIndexParameters().Length == 0)
                    pi.SetValue(obj, Read(p.Value, pi.PropertyType));
            }
            return obj;
        }

        static object New(Type t)
        {
            if (t.IsValueType) return Activator.CreateInstance(t);
            ConstructorInfo c = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            return c != null ? c.Invoke(null) : RuntimeHelpers.GetUninitializedObject(t);
        }

        // JSON without a target type: JsonObject, JsonArray, string, long or double, bool, null.
        static object Plain(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    JsonObject o = new JsonObject();
                    foreach (JsonProperty p in e.EnumerateObject()) o[p.Name] = Plain(p.Value);
                    return o;
                case JsonValueKind.Array:
                    JsonArray a = new JsonArray();
                    foreach (JsonElement item in e.EnumerateArray()) a.Add(Plain(item));
                    return a;
                case JsonValueKind.String: return e.GetString();
                case JsonValueKind.Number:
                    string raw = e.GetRawText();
                    if (raw.IndexOfAny(new[] { '.', 'e', 'E' }) < 0 && e.TryGetInt64(out long l)) return l;
                    return e.GetDouble();
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                default: return null;
            }
        }
    }
}
