// Stand-in for fastJSON's JSON class, which no package registry serves: ToObject hands on to
// System.Text.Json, public fields included.
using System.Text.Json;

namespace fastJSON
{
    public sealed class JSON
    {
        public static readonly JSON Instance = new JSON();

        static readonly JsonSerializerOptions sOptions = new JsonSerializerOptions { IncludeFields = true };

        public T ToObject<T>(string json) => JsonSerializer.Deserialize<T>(json, sOptions);
    }
}
