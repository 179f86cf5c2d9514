// Stand-in for the Cumulus server's CIP search and thumbnail calls, serving catalogs/{catalog}/{id}-{name}.png.
using System;
using System.IO;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace Stubs
{
    public static class CumulusServer
    {
        public static void Main(string[] args)
        {
            Create(args).Run();
        }

        public static WebApplication Create(string[] args)
        {
            var app = WebApplication.Create(args);
            app.MapGet("/CIP/metadata/search/{catalog}/{view}", (string catalog, string quicksearchstring) =>
            {
                var names = Records(catalog).Select(path => Path.GetFileNameWithoutExtension(path).Split('-', 2)[1]);
                return Results.Json(new { totalcount = names.Count(name => name.Contains(quicksearchstring, StringComparison.OrdinalIgnoreCase)) });
            });
            app.MapGet("/CIP/preview/thumbnail/{catalog}/{id}", (string catalog, string id) =>
            {
                var file = Records(catalog).FirstOrDefault(path => Path.GetFileName(path).StartsWith(id + "-"));
                return file == null ? Results.NotFound() : Results.File(file, "image/png");
            });
            return app;
        }

        static string[] Records(string catalog)
        {
            var folder = Path.Combine(AppContext.BaseDirectory, "catalogs", catalog);
            return Directory.Exists(folder) ? Directory.GetFiles(folder, "*.png") : new string[0];
        }
    }
}
