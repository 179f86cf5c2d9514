/*
 * Proxies Cumulus thumbnails to authorized CMS users and offers a text check that a configured
 * Cumulus provider can search. Both actions resolve a CumulusImageProvider by name from
 * ImageProviderFactory. Thumbnail first has EnsureInitialized cache that provider's client and a
 * URL builder in instance fields, then streams the image through DownloadFromCumulus.
 * CheckCumulusApiAccess resolves its provider on every call and reports each outcome, including
 * exceptions, as plain text content.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using AdaptiveImages;
using AdaptiveImages.Cumulus;
using AdaptiveImages.Providers;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace AdaptiveImages.Controllers
{
    [Authorize(Roles = "CmsAdmins, AdaptiveImagesAdmins, CmsEditors, AdaptiveImagesEditors")]
    [Route("CumulusImageProvider")]
    public class CumulusController : Controller
    {
        CumulusClient _client;
        CumulusUrlBuilder _urlBuilder;

        /// <summary>
        /// Resolution runs only while either field is null, so once both are set the providerName
        /// argument is no longer consulted for this controller instance.
        /// </summary>
        void EnsureInitialized(string imageProviderName)
        {
            if (_client == null || _urlBuilder == null)
            {
                var imageProvider = ImageProviderFactory.Instance.Resolve(imageProviderName) as CumulusImageProvider;
                if (imageProvider == null)
                {
                    // A provider that resolves to anything other than a CumulusImageProvider, or
                    // to nothing, ends the request here.
                    throw new NotSupportedException("Unsupported image provider '" + imageProviderName + "'");
                }

                _client = imageProvider.CumulusClient;
                _urlBuilder = new CumulusUrlBuilder(_client.Settings);
            }
        }

        [HttpGet]
        [Route("Thumbnail/{providerName}/{catalog}/{imageId}/{maxSize?}")]
        public async Task<ActionResult> Thumbnail(string providerName, string catalog, string imageId, int? maxSize = null)
        {
            EnsureInitialized(providerName);

            long imageIdLong = -1;
            // The ID must parse as a long, so "12345" is accepted while "abc" or an empty segment
            // throws.
            if (long.TryParse(imageId, out imageIdLong))
            {
                var cumulusUrl = _urlBuilder.GetThumbnailUrl(catalog, imageIdLong, maxSize);
                return await DownloadFromCumulus(cumulusUrl);
            }
            else
            {
                throw new ArgumentException("Invalid Cumulus ID", nameof(imageId));
            }

        }

        [HttpGet]
        [Route("Validate/{providerName}/{searchString}")]
        public async Task<ActionResult> CheckCumulusApiAccess(string providerName, string searchString = "a")
        {
            try
            {
                if (string.IsNullOrWhiteSpace(providerName))
                {
                    return Content("Warning: No provider name specified, unable to validate access to Cumulus.");
                }

                var imageProvider = ImageProviderFactory.Instance.Resolve(providerName) as CumulusImageProvider;
                if (imageProvider == null)
                {
                    return Content($"Warning: Invalid provider name, no provider registered with name: {providerName}");
                }

                // Only the first configured option is used for the test search.
                var providerOption = imageProvider.Options.FirstOrDefault() as CumulusProviderOption;
                if (providerOption == null)
                {
                    return Content("Warning: Image provider did not have at least one provider option configured");
                }

                var searchResult = await imageProvider.CumulusClient.Search(searchString, imageProvider.Settings.Catalog, providerOption);
                if (searchResult == null)
                {
                    return Content("Warning: Cumulus search returned a null result");
                }

                return Content($"Success: Cumulus returned {searchResult.Count} search results when searching for '{searchString}'");
            }
            catch (Exception ex)
            {
                // Messages of the whole inner-exception chain are collected; for an outer "A"
                // wrapping "B", the result reads "Unable to access Cumulus: A" followed by a
                // newline and "B", and Trim drops the trailing space and newline when there are no
                // inner exceptions.
                var innerExceptions = new List<Exception>();
                var currentException = ex.InnerException;
                while (currentException != null)
                {
                    innerExceptions.Add(currentException);
                    currentException = currentException.InnerException;
                }

                var innerExceptionMessages = string.Join(Environment.NewLine, innerExceptions.Select(x => x.Message));
                
                return Content($"Unable to access Cumulus: {ex.Message} {Environment.NewLine}{innerExceptionMessages}".Trim());
            }
        }

        async Task<ActionResult> DownloadFromCumulus(string url)
        {
            // ResponseHeadersRead lets the status be checked before the body is read.
            HttpResponseMessage response = await _client.HttpClient.GetAsync(url, HttpCompletionOption.ResponseHeadersRead);

            if (response.StatusCode == HttpStatusCode.NotFound)
            {
                return NotFound();
            }
            // Statuses other than 404 that are not successful throw here instead of being returned
            // to the caller.
            response.EnsureSuccessStatusCode();

            // The whole image is buffered in memory and returned with the content type Cumulus
            // reported.
            byte[] buffer = await response.Content.ReadAsByteArrayAsync();

            return File(buffer, response.Content.Headers?.ContentType?.MediaType);
        }
    }
}
