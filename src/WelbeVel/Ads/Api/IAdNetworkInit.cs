/*
 * Sets up a network with any number of untyped parameters.
 */
namespace WelbeVel.Ads.Api
{
    public interface IAdNetworkInit
    {
        void Init(params object[] parameters);
    }
}
