/*
 * The base class for named image providers. Each provider holds a mutable list of options, and its
 * Name is the key the factory registers it under.
 */
using System.Collections.Generic;

namespace AdaptiveImages.Providers
{
    public abstract class ImageProvider
    {
        public string Name { get; set; }

        public IList<ImageProviderOption> Options { get; } = new List<ImageProviderOption>();
    }
}
