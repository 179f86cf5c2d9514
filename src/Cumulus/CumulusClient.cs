/*
 * Runs a Cumulus metadata search and returns the response parsed into a CumulusSearchResult. The
 * URL is built from the settings' base URL, the catalog and the option's view, with the search
 * text escaped into the query.
 */
using System;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;

namespace AdaptiveImages.Cumulus
{
    public class CumulusClient
    {
        public CumulusClient(CumulusSettings settings)
        {
            Settings = settings;
        }

        public CumulusSettings Settings { get; }

        public HttpClient HttpClient { get; } = new HttpClient();

        public async Task<CumulusSearchResult> Search(string searchString, string catalog, CumulusProviderOption option)
        {
            var url = $"{Settings.BaseUrl}/metadata/search/{catalog}/{option.View}?quicksearchstring={Uri.EscapeDataString(searchString)}";
            // GetFromJsonAsync throws HttpRequestException when the response status is not a
            // success.
            return await HttpClient.GetFromJsonAsync<CumulusSearchResult>(url);
        }
    }
}
