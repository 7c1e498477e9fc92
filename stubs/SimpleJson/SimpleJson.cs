// Stand-in for SimpleJson: the two calls the game makes, handed on to Newtonsoft.Json
// (not SimpleJson's code).
using Newtonsoft.Json;

namespace SimpleJson
{
    public static class SimpleJson
    {
        public static T DeserializeObject<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json);
        }

        public static string SerializeObject(object json)
        {
            return JsonConvert.SerializeObject(json);
        }
    }
}
