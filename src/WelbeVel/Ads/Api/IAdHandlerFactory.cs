/*
 * Builds an IAdHandler from a description string plus optional parameters.
 */
namespace WelbeVel.Ads.Api
{
    public interface IAdHandlerFactory
    {
        IAdHandler GetService(string description, params object[] parameters);
    }
}
