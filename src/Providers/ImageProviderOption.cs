/*
 * An empty base type, so that a provider's Options list can hold any provider-specific option,
 * such as the Cumulus view.
 */
namespace AdaptiveImages.Providers
{
    public abstract class ImageProviderOption
    {
    }
}
