/*
 * An IAdvertisement that also names itself through Identifier.
 */
namespace WelbeVel.Ads.Api
{
    public interface IAdHandler : IAdvertisement
    {
        string Identifier { get; }
    }
}
