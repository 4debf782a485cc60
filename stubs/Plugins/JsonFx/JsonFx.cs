// Replacement of the JsonFx plug-in (JsonFx.Json), written from the game's calls, handing on to Newtonsoft.Json with JsonFx's semantics: public fields and read/write properties, [JsonIgnore] skipped, enums as numbers, Obscured values as plain values, unknown members ignored on read.
using System;
using System.Reflection;
using CodeStage.AntiCheat.ObscuredTypes;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace JsonFx.Json
{
	/// <summary>
	/// Serializes through Newtonsoft.Json with one shared settings object. Its resolver drops
	/// members marked JsonIgnore and properties without a public getter or setter. Its converter
	/// writes ObscuredInt, ObscuredLong, ObscuredBool and ObscuredString as their plain values and
	/// reads them back.
	/// </summary>
	public static class JsonWriter
	{
		public static string Serialize(object value)
		{
			return JsonConvert.SerializeObject(value, JsonFxSettings.Settings);
		}
	}

	public static class JsonReader
	{
		public static T Deserialize<T>(string value)
		{
			return JsonConvert.DeserializeObject<T>(value, JsonFxSettings.Settings);
		}
	}

	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public sealed class JsonIgnoreAttribute : Attribute
	{
	}

	static class JsonFxSettings
	{
		public static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
		{
			ContractResolver = new JsonFxContractResolver(),
			Converters = { new ObscuredConverter() },
			ObjectCreationHandling = ObjectCreationHandling.Replace,
			MissingMemberHandling = MissingMemberHandling.Ignore,
			NullValueHandling = NullValueHandling.Include,
			DateParseHandling = DateParseHandling.None,
		};
	}

	class JsonFxContractResolver : DefaultContractResolver
	{
		protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
		{
			JsonProperty property = base.CreateProperty(member, memberSerialization);
			PropertyInfo info = member as PropertyInfo;
			if (member.IsDefined(typeof(JsonIgnoreAttribute), true)
				|| (info != null && (info.GetGetMethod() == null || info.GetSetMethod() == null)))
			{
				property.Ignored = true;
			}
			return property;
		}
	}

	class ObscuredConverter : JsonConverter
	{
		public override bool CanConvert(Type objectType)
		{
			return objectType == typeof(ObscuredInt) || objectType == typeof(ObscuredLong)
				|| objectType == typeof(ObscuredBool) || objectType == typeof(ObscuredString);
		}

		public override void WriteJson(Newtonsoft.Json.JsonWriter writer, object value, JsonSerializer serializer)
		{
			if (value is ObscuredInt)
				writer.WriteValue((int)(ObscuredInt)value);
			else if (value is ObscuredLong)
				writer.WriteValue((long)(ObscuredLong)value);
			else if (value is ObscuredBool)
				writer.WriteValue((bool)(ObscuredBool)value);
			else
				writer.WriteValue((string)(ObscuredString)value);
		}

		public override object ReadJson(Newtonsoft.Json.JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
		{
			if (objectType == typeof(ObscuredInt))
				return (ObscuredInt)serializer.Deserialize<int>(reader);
			if (objectType == typeof(ObscuredLong))
				return (ObscuredLong)serializer.Deserialize<long>(reader);
			if (objectType == typeof(ObscuredBool))
				return (ObscuredBool)serializer.Deserialize<bool>(reader);
			return (ObscuredString)serializer.Deserialize<string>(reader);
		}
	}
}
