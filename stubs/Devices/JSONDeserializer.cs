// Stand-in for MiviTecTools' JSONDeserializer: hands the text on to System.Text.Json, public fields included.
using System.Text.Json;

namespace MiviTecTools
{
	public static class JSONDeserializer
	{
		static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true, PropertyNameCaseInsensitive = true };
		public static T Get<T>(string json) { return JsonSerializer.Deserialize<T>(json, options); }
	}
}
