/*
 * A process-wide registry, reached through the static Instance, that maps provider names to
 * provider objects. Lookups are exact, case-sensitive name matches.
 */
using System.Collections.Generic;

namespace AdaptiveImages.Providers
{
    public class ImageProviderFactory
    {
        readonly Dictionary<string, ImageProvider> _providers = new();

        public static ImageProviderFactory Instance { get; } = new ImageProviderFactory();

        public void Register(ImageProvider provider)
        {
            // The indexer assignment means that registering a name a second time replaces the
            // earlier provider instead of throwing.
            _providers[provider.Name] = provider;
        }

        public ImageProvider Resolve(string name)
        {
            // An unregistered name gives null rather than an exception.
            return _providers.GetValueOrDefault(name);
        }
    }
}
