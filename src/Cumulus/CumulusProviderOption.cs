/*
 * A provider option that holds the Cumulus view name, which Search places in the search path.
 */
using AdaptiveImages.Providers;

namespace AdaptiveImages.Cumulus
{
    public class CumulusProviderOption : ImageProviderOption
    {
        public string View { get; set; }
    }
}
