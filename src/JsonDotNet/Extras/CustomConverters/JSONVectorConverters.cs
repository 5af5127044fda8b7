/*
 * Json.NET write-only converters for Unity Vector2, Vector3 and Vector4. Each serializes the value
 * with the default conversion, then adds a "Keys" array as the first property, naming whichever
 * component properties appear. Values that don't serialize to a JSON object are written unchanged.
 * Reading isn't handled here: CanRead is false, so Json.NET deserializes these types without the
 * converter.
 */
using System;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace JsonDotNet.Extras.CustomConverters
{
	public class Vector2Converter : JsonConverter
	{
		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
		{
			var instance = JToken.FromObject(value);

			if (instance.Type != JTokenType.Object)
			{
				instance.WriteTo(writer);
				return;
			}
			
			var obj = (JObject)instance;
			// Names keep the order they have in the object, e.g. ["x","y"], not the order tested
			// here.
			var propertiesKeyValueList = obj.Properties().Where(p => p.Name == "x" || p.Name == "y").Select(p => p.Name).ToList();
			obj.AddFirst(new JProperty("Keys", new JArray(propertiesKeyValueList)));
			obj.WriteTo(writer);
		}

		public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
		{
			throw new NotImplementedException("Unnecessary because CanRead is false. The type will skip the converter.");
		}

		/// <summary>
		/// With CanRead false, Json.NET never calls ReadJson, so its exception isn't reached during
		/// deserialization.
		/// </summary>
		public override bool CanRead { get { return false; } }

		public override bool CanConvert(Type objectType)
		{
			// Exact type match only, so derived or boxed-as-object declarations are not redirected
			// here.
			return objectType == typeof(Vector2);
		}
	}
	public class Vector3Converter : JsonConverter
	{
		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
		{
			var instance = JToken.FromObject(value);

			if (instance.Type != JTokenType.Object)
			{
				instance.WriteTo(writer);
				return;
			}
			
			var obj = (JObject)instance;
			var propertiesKeyValueList = obj.Properties().Where(p => p.Name == "x" || p.Name == "y" || p.Name == "z").Select(p => p.Name).ToList();
			obj.AddFirst(new JProperty("Keys", new JArray(propertiesKeyValueList)));
			obj.WriteTo(writer);
		}

		public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
		{
			throw new NotImplementedException("Unnecessary because CanRead is false. The type will skip the converter.");
		}

		public override bool CanRead { get { return false; } }

		public override bool CanConvert(Type objectType)
		{
			return objectType == typeof(Vector3);
		}
	}
	public class Vector4Converter : JsonConverter
	{
		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
		{
			var instance = JToken.FromObject(value);

			if (instance.Type != JTokenType.Object)
			{
				instance.WriteTo(writer);
				return;
			}
			
			var obj = (JObject)instance;
			// Keys follow the object's property order, not w, x, y, z.
			var propertiesKeyValueList = obj.Properties().Where(p => p.Name == "w" || p.Name == "x" || p.Name == "y" || p.Name == "z").Select(p => p.Name).ToList();
			obj.AddFirst(new JProperty("Keys", new JArray(propertiesKeyValueList)));
			obj.WriteTo(writer);
		}

		public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
		{
			throw new NotImplementedException("Unnecessary because CanRead is false. The type will skip the converter.");
		}

		public override bool CanRead { get { return false; } }

		public override bool CanConvert(Type objectType)
		{
			return objectType == typeof(Vector4);
		}
	}
}
