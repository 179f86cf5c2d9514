/*
 * Settings bound from configuration. BaseUrl prefixes every URL that CumulusClient and
 * CumulusUrlBuilder build.
 */
namespace AdaptiveImages.Cumulus
{
    public class CumulusSettings
    {
        public string BaseUrl { get; set; }

        public string Catalog { get; set; }
    }
}
