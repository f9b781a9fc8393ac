using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace WelraVik.IPC.Models.CollaborationMode.Limitations
{
	/// <summary>
	/// What limits collaboration on a document. The JSON object is read as the subclass its
	/// "limitationType" names; LackOfLimitations stays this base class.
	/// </summary>
	[JsonConverter(typeof(LimitationDataConverter))]
	public class LimitationData
	{
		[JsonProperty("limitationType")]
		public LimitationType LimitationType { get; set; }
	}

	public class SizeKBLimit : LimitationData
	{
		[JsonProperty("limitValueInKB")]
		public int LimitValueInKB { get; set; }
	}

	public class NoNetworkLimit : LimitationData
	{
	}

	public class IntegrationNotAvailableLimit : LimitationData
	{
	}

	/// <summary>
	/// Picks the LimitationData subclass from the "limitationType" value (its name or number);
	/// writing is left to the default serializer.
	/// </summary>
	public class LimitationDataConverter : JsonConverter
	{
		public override bool CanWrite => false;

		public override bool CanConvert(Type objectType) => typeof(LimitationData).IsAssignableFrom(objectType);

		public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
		{
			if (reader.TokenType == JsonToken.Null)
				return null;

			var json = JObject.Load(reader);
			var typeToken = json.GetValue("limitationType", StringComparison.OrdinalIgnoreCase);
			var limitationType = typeToken == null ? LimitationType.LackOfLimitations : typeToken.ToObject<LimitationType>(serializer);

			LimitationData limitation;
			switch (limitationType)
			{
				case LimitationType.SizeKB:
					limitation = new SizeKBLimit();
					break;
				case LimitationType.NoNetwork:
					limitation = new NoNetworkLimit();
					break;
				case LimitationType.IntegrationNotAvailable:
					limitation = new IntegrationNotAvailableLimit();
					break;
				default:
					limitation = new LimitationData();
					break;
			}

			// Populate fills the chosen object without coming back to this converter.
			using (var jsonReader = json.CreateReader())
			{
				serializer.Populate(jsonReader, limitation);
			}
			return limitation;
		}

		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
		{
			throw new NotSupportedException();
		}
	}
}
