// The part of the CMS that hosts the AdaptiveImages add-on; /login?role=R stands in for its sign-in.
using System.Security.Claims;
using AdaptiveImages.Cumulus;
using AdaptiveImages.Providers;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Authentication.Cookies;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

var builder = WebApplication.CreateBuilder(args);
builder.Services.AddControllers();
builder.Services.AddAuthentication().AddCookie();

// The same "Cumulus" section is bound twice: once as the settings (BaseUrl, Catalog) and once as
// the provider option (View).
var cumulus = builder.Configuration.GetSection("Cumulus");
var provider = new CumulusImageProvider("Cumulus", cumulus.Get<CumulusSettings>());
provider.Options.Add(cumulus.Get<CumulusProviderOption>());
// The provider goes into the process-wide factory before the app is built, so it can be resolved
// by the name "Cumulus" from the first request on.
ImageProviderFactory.Instance.Register(provider);

var app = builder.Build();
app.MapControllers();
app.MapGet("/login", (HttpContext context, string role) =>
    context.SignInAsync(new ClaimsPrincipal(new ClaimsIdentity(new[] { new Claim(ClaimTypes.Role, role) }, CookieAuthenticationDefaults.AuthenticationScheme))));
app.Run();
