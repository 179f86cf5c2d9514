/*
 * Integration tests that run the CMS host in-process, next to the Cumulus stub server on port
 * 5100. Each test signs in with a role through /login and then calls the thumbnail and validate
 * endpoints. Because the host runs in the same process, the tests share
 * ImageProviderFactory.Instance with it, and a provider registered here is visible to the host.
 * The last test only checks JSON binding of nested categories.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;
using AdaptiveImages.Cumulus;
using AdaptiveImages.Providers;
using Microsoft.AspNetCore.Mvc.Testing;
using Stubs;
using Xunit;

namespace AdaptiveImages.Tests
{
    public class CumulusControllerTests : IClassFixture<WebApplicationFactory<Program>>
    {
        /// <summary>
        /// The static field is started once per process when the class is first used. SignIn awaits
        /// it so the stub is listening before any request reaches it.
        /// </summary>
        static readonly Task _cumulus = CumulusServer.Create(new[] { "--urls", "http://localhost:5100" }).StartAsync();
        readonly WebApplicationFactory<Program> _factory;

        public CumulusControllerTests(WebApplicationFactory<Program> factory)
        {
            _factory = factory;
        }

        async Task<HttpClient> SignIn(string role)
        {
            await _cumulus;
            // Redirects are not followed, so a refused request shows up as a redirect with a
            // Location header. The factory client keeps cookies, so the login cookie is sent on
            // later calls.
            var client = _factory.CreateClient(new WebApplicationFactoryClientOptions { AllowAutoRedirect = false });
            await client.GetAsync("/login?role=" + role);
            return client;
        }

        [Fact]
        public async Task Thumbnail_SendsTheRecordsPngOrNotFound()
        {
            var client = await SignIn("CmsEditors");
            var png = await client.GetByteArrayAsync("/CumulusImageProvider/Thumbnail/Cumulus/Sample/2/100");
            Assert.Equal(File.ReadAllBytes(AppContext.BaseDirectory + "catalogs/Sample/2-Mountain.png"), png);
            // Provider "X" has a base URL without the /CIP prefix that the stub routes sit under,
            // so its thumbnail request cannot match. Record 9 has no file in the Sample catalog,
            // so it is not found either.
            ImageProviderFactory.Instance.Register(new CumulusImageProvider("X", new CumulusSettings { BaseUrl = "http://localhost:5100" }));
            foreach (var record in new[] { "Cumulus/Sample/9", "X/Sample/2" })
                Assert.Equal(HttpStatusCode.NotFound, (await client.GetAsync("/CumulusImageProvider/Thumbnail/" + record)).StatusCode);
        }

        [Fact]
        public async Task Validate_ReportsTheSearchCountOrAWarning()
        {
            var client = await SignIn("AdaptiveImagesAdmins");
            // The stub counts file names containing the text without regard to case, so "mountain"
            // matches the name taken from 2-Mountain.png.
            Assert.Equal("Success: Cumulus returned 1 search results when searching for 'mountain'", await client.GetStringAsync("/CumulusImageProvider/Validate/Cumulus/mountain"));
            Assert.Equal("Warning: Invalid provider name, no provider registered with name: Other", await client.GetStringAsync("/CumulusImageProvider/Validate/Other/a"));
        }

        [Fact]
        public async Task Validate_RefusesOtherRoles()
        {
            var client = await SignIn("Visitors");
            // Cookie authentication redirects a user who lacks the required role to its
            // access-denied path, which contains "AccessDenied".
            Assert.Contains("AccessDenied", (await client.GetAsync("/CumulusImageProvider/Validate/Cumulus/a")).Headers.Location.OriginalString);
        }

        [Fact]
        public void CumulusCategory_ReadsNestedCategories()
        {
            var json = "{\"hassubcategories\":true,\"subcategories\":[{\"subcategories\":[{\"id\":3,\"CategoryName\":\"Harbour\"}]}]}";
            // Deserialize is called without options, so property matching is case-sensitive. The
            // lower-case keys must match the names that CumulusCategory maps.
            var category = JsonSerializer.Deserialize<CumulusCategory>(json);
            var leaf = category.SubCategories[0].SubCategories[0];
            Assert.True(category.HasSubCategories);
            Assert.Equal((3, "Harbour"), (leaf.Id, leaf.CategoryName));
        }
    }
}
