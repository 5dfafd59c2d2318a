/*
 * Builds an IAdNetwork from a description string plus optional parameters.
 */
namespace WelbeVel.Ads.Api
{
    public interface IAdNetworkFactory
    {
        IAdNetwork GetService(string description, params object[] parameters);
    }
}
