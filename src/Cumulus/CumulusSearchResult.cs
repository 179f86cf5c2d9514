/*
 * The search response body. Only its totalcount field is read, and it is bound to Count.
 */
using System.Text.Json.Serialization;

namespace AdaptiveImages.Cumulus
{
    public class CumulusSearchResult
    {
        [JsonPropertyName("totalcount")]
        public int Count { get; set; }
    }
}
