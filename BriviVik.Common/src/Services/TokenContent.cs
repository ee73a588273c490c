/*
 * Holds a token and its encoding, mapped from the JSON fields Content and ContentEncode.
 */
using Newtonsoft.Json;

namespace BriviVik.Common.Services
{
    public class TokenContent
    {
        [JsonProperty("Content")]
        public string Token { get; set; }
        [JsonProperty("ContentEncode")]
        public string Encode { get; set; }
    }
}
