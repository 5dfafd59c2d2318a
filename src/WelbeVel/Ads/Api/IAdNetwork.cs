/*
 * An ad network service that exposes only its Identifier string.
 */
namespace WelbeVel.Ads.Api
{
    public interface IAdNetwork
    {
        string Identifier { get; }
    }
}
