/*
 * A Cumulus image provider that keeps the settings it was built with and a CumulusClient made from
 * the same settings, so its searches use that base URL.
 */
using AdaptiveImages.Providers;

namespace AdaptiveImages.Cumulus
{
    public class CumulusImageProvider : ImageProvider
    {
        public CumulusImageProvider(string name, CumulusSettings settings)
        {
            Name = name;
            Settings = settings;
            CumulusClient = new CumulusClient(settings);
        }

        public CumulusSettings Settings { get; }

        public CumulusClient CumulusClient { get; }
    }
}
