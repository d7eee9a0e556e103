using Newtonsoft.Json;

namespace Priletro.Games.GameTwo.Shared.Services
{
    /// <summary>
    /// Writes and reads request bodies as JSON, with the names of the [JsonProperty] attributes.
    /// </summary>
    public class JsonSerializer : ISerializer
    {
        public string Serialize<T>(T data)
        {
            return JsonConvert.SerializeObject(data);
        }

        public T Deserialize<T>(string data)
        {
            return JsonConvert.DeserializeObject<T>(data);
        }
    }
}
