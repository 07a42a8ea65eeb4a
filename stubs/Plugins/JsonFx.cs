// A replacement for the JsonFx reader and writer (JsonFx.Json.JsonReader, JsonWriter): the text is parsed and
// written by System.Text.Json; the values come back as the scripts cast them: objects as Dictionary<string, object>,
// arrays typed by their items (Dictionary<string, object>[], int[], string[]…, object[] when mixed, an empty array
// as Dictionary<string, object>[]), numbers as int, else long, else double; or into the type asked, by its public
// fields and properties.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace JsonFx.Json
{
	public class JsonReader
	{
		public static object Deserialize(string value)
		{
			return Deserialize(value, typeof(object));
		}

		public static T Deserialize<T>(string value)
		{
			return (T)Deserialize(value, typeof(T));
		}

		static object Deserialize(string value, Type type)
		{
			if (string.IsNullOrWhiteSpace(value)) return null;
			using (JsonDocument doc = JsonDocument.Parse(value))
				return Read(doc.RootElement, type);
		}

		static object Read(JsonElement e, Type type)
		{
			if (type == typeof(object)) return ReadAny(e);
			if (e.ValueKind == JsonValueKind.Null || e.ValueKind == JsonValueKind.Undefined)
				return type.IsValueType && Nullable.GetUnderlyingType(type) == null ? Activator.CreateInstance(type) : null;
			type = Nullable.GetUnderlyingType(type) ?? type;
			if (type == typeof(string)) return e.ValueKind == JsonValueKind.String ? e.GetString() : e.GetRawText();
			if (type.IsEnum)
				return e.ValueKind == JsonValueKind.String ? Enum.Parse(type, e.GetString(), true) : Enum.ToObject(type, e.GetInt64());
			if (type == typeof(bool))
				return e.ValueKind == JsonValueKind.String ? bool.Parse(e.GetString()) : e.ValueKind == JsonValueKind.True || (e.ValueKind == JsonValueKind.Number && e.GetDouble() != 0);
			if (type == typeof(DateTime))		// written as its round-trip text
				return DateTime.Parse(e.GetString(), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
			if (type == typeof(char)) return e.GetString()[0];
			if (type.IsPrimitive || type == typeof(decimal))
			{
				string text = e.ValueKind == JsonValueKind.String ? e.GetString() : e.GetRawText();
				if (type == typeof(float) || type == typeof(double))
					return Convert.ChangeType(double.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture), type, CultureInfo.InvariantCulture);
				return Convert.ChangeType(decimal.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture), type, CultureInfo.InvariantCulture);
			}
			if (type.IsArray)
			{
				Type item = type.GetElementType();
				Array a = Array.CreateInstance(item, e.GetArrayLength());
				int i = 0;
				foreach (JsonElement x in e.EnumerateArray()) a.SetValue(Read(x, item), i++);
				return a;
			}
			Type[] dict = GenericArgs(type, typeof(IDictionary<,>));
			if (dict != null)
			{
				IDictionary d = (IDictionary)Activator.CreateInstance(type.IsInterface ? typeof(Dictionary<,>).MakeGenericType(dict) : type);
				foreach (JsonProperty p in e.EnumerateObject())
				{
					object key = dict[0] == typeof(string) ? p.Name : dict[0].IsEnum ? Enum.Parse(dict[0], p.Name, true) : Convert.ChangeType(p.Name, dict[0], CultureInfo.InvariantCulture);
					d[key] = Read(p.Value, dict[1]);
				}
				return d;
			}
			Type[] list = GenericArgs(type, typeof(IEnumerable<>));
			if (list != null && e.ValueKind == JsonValueKind.Array)
			{
				IList l = (IList)Activator.CreateInstance(type.IsInterface ? typeof(List<>).MakeGenericType(list) : type);
				foreach (JsonElement x in e.EnumerateArray()) l.Add(Read(x, list[0]));
				return l;
			}
			object o = Activator.CreateInstance(type, true);
			foreach (JsonProperty p in e.EnumerateObject())
			{
				FieldInfo f = type.GetField(p.Name, BindingFlags.Instance | BindingFlags.Public);
				if (f != null && !f.IsInitOnly) { f.SetValue(o, Read(p.Value, f.FieldType)); continue; }
				PropertyInfo pi = type.GetProperty(p.Name, BindingFlags.Instance | BindingFlags.Public);
				if (pi != null && pi.GetSetMethod() != null && pi.GetIndexParameters().Length == 0) pi.SetValue(o, Read(p.Value, pi.PropertyType));
			}
			return o;
		}

		static Type[] GenericArgs(Type type, Type generic)
		{
			if (type.IsGenericType && type.GetGenericTypeDefinition() == generic) return type.GetGenericArguments();
			foreach (Type i in type.GetInterfaces())
				if (i.IsGenericType && i.GetGenericTypeDefinition() == generic) return i.GetGenericArguments();
			return null;
		}

		static object ReadAny(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Object:
					Dictionary<string, object> d = new Dictionary<string, object>();
					foreach (JsonProperty p in e.EnumerateObject()) d[p.Name] = ReadAny(p.Value);
					return d;
				case JsonValueKind.Array:
					List<object> items = e.EnumerateArray().Select(ReadAny).ToList();
					if (items.Count == 0) return new Dictionary<string, object>[0];
					Type[] kinds = items.Where(x => x != null).Select(x => x.GetType()).Distinct().ToArray();
					Type kind = kinds.Length == 1 && (kinds[0].IsClass || !items.Contains(null)) ? kinds[0] : typeof(object);
					Array a = Array.CreateInstance(kind, items.Count);
					for (int i = 0; i < items.Count; i++) a.SetValue(items[i], i);
					return a;
				case JsonValueKind.String: return e.GetString();
				case JsonValueKind.Number:
					if (e.TryGetInt32(out int n)) return n;
					if (e.TryGetInt64(out long l)) return l;
					return e.GetDouble();
				case JsonValueKind.True: return true;
				case JsonValueKind.False: return false;
				default: return null;
			}
		}
	}

	public class JsonWriter
	{
		const int MaxDepth = 64;

		public static string Serialize(object value)
		{
			using (MemoryStream ms = new MemoryStream())
			{
				using (Utf8JsonWriter w = new Utf8JsonWriter(ms, new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping, SkipValidation = true }))
					Write(w, value, 0);
				return Encoding.UTF8.GetString(ms.ToArray());
			}
		}

		static void Write(Utf8JsonWriter w, object value, int depth)
		{
			if (depth > MaxDepth) throw new InvalidOperationException("JsonWriter: the object graph is deeper than " + MaxDepth + " (a cycle?)");
			switch (value)
			{
				case null: w.WriteNullValue(); return;
				case string s: w.WriteStringValue(s); return;
				case char c: w.WriteStringValue(c.ToString()); return;
				case bool b: w.WriteBooleanValue(b); return;
				case Enum en: w.WriteStringValue(en.ToString()); return;
				case float f: if (float.IsFinite(f)) w.WriteNumberValue(f); else w.WriteNullValue(); return;
				case double d: if (double.IsFinite(d)) w.WriteNumberValue(d); else w.WriteNullValue(); return;
				case decimal m: w.WriteNumberValue(m); return;
				case ulong ul: w.WriteNumberValue(ul); return;
				case DateTime dt: w.WriteStringValue(dt.ToString("o", CultureInfo.InvariantCulture)); return;
			}
			Type type = value.GetType();
			if (type.IsPrimitive) { w.WriteNumberValue(Convert.ToInt64(value, CultureInfo.InvariantCulture)); return; }
			if (value is IDictionary dict)
			{
				w.WriteStartObject();
				foreach (DictionaryEntry kv in dict)
				{
					w.WritePropertyName(Convert.ToString(kv.Key, CultureInfo.InvariantCulture));
					Write(w, kv.Value, depth + 1);
				}
				w.WriteEndObject();
				return;
			}
			if (value is IEnumerable seq)
			{
				w.WriteStartArray();
				foreach (object x in seq) Write(w, x, depth + 1);
				w.WriteEndArray();
				return;
			}
			w.WriteStartObject();
			foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public))
			{
				w.WritePropertyName(f.Name);
				Write(w, f.GetValue(value), depth + 1);
			}
			foreach (PropertyInfo p in type.GetProperties(BindingFlags.Instance | BindingFlags.Public))
			{
				if (p.GetGetMethod() == null || p.GetIndexParameters().Length > 0) continue;
				w.WritePropertyName(p.Name);
				Write(w, p.GetValue(value), depth + 1);
			}
			w.WriteEndObject();
		}
	}
}
