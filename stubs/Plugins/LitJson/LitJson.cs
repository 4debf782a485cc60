// Replacement of the LitJson plug-in (LitJson), written from the game's calls, reading JSON through Newtonsoft.Json's JToken.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace LitJson
{
	public static class JsonMapper
	{
		public static JsonData ToObject(string json)
		{
			using (JsonTextReader reader = new JsonTextReader(new StringReader(json)))
			{
				reader.DateParseHandling = DateParseHandling.None;
				return new JsonData(JToken.ReadFrom(reader));
			}
		}
	}

	public class JsonData
	{
		readonly JToken token;

		internal JsonData(JToken token)
		{
			this.token = token;
		}

		public int Count
		{
			get
			{
				JContainer container = token as JContainer;
				// Any non-container value counts as 0 here, whereas LitJson's JsonData throws
				// InvalidOperationException.
				return container == null ? 0 : container.Count;
			}
		}

		public JsonData this[string name]
		{
			get
			{
				JToken value = ((JObject)token)[name];
				if (value == null)
					throw new KeyNotFoundException(name);
				return new JsonData(value);
			}
		}

		public override string ToString()
		{
			JValue value = token as JValue;
			if (value != null)
				return value.Value == null ? string.Empty : System.Convert.ToString(value.Value, CultureInfo.InvariantCulture);
			return token.ToString(Formatting.None);
		}
	}
}
