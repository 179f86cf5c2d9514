/*
 * Builds thumbnail URLs under the configured base URL. The catalog and record id become path
 * segments.
 */
namespace AdaptiveImages.Cumulus
{
    public class CumulusUrlBuilder
    {
        readonly CumulusSettings _settings;

        public CumulusUrlBuilder(CumulusSettings settings)
        {
            _settings = settings;
        }

        public string GetThumbnailUrl(string catalog, long id, int? maxSize)
        {
            var url = $"{_settings.BaseUrl}/preview/thumbnail/{catalog}/{id}";
            // maxSize 100 gives {BaseUrl}/preview/thumbnail/Sample/2?size=100. A null maxSize
            // leaves the query off.
            return maxSize.HasValue ? $"{url}?size={maxSize}" : url;
        }
    }
}
