/*
 * Makes IAdNetwork services through the shared factory base, using "nulladnetwork" as the null
 * identifier. It then passes the caller's parameters to the network's Init.
 */
using WelbeVel.Common.Impl;

namespace WelbeVel.Ads.Api
{
    public class AdNetworkFactory : DefaultFactoryBase<IAdNetwork>, IAdNetworkFactory
    {
        private string _nullNetwork;

        public AdNetworkFactory() {
            _nullNetwork = typeof(NullAdNetwork).Name.ToLower();
        }

        public override string GetNullIdentifier()
        {
            return _nullNetwork;
        }

        public override IAdNetwork GetService(string description, params object[] parameters)
        {
            // The base lookup is called without the parameters. They go only to Init, and only
            // when the network implements IAdNetworkInit.
            IAdNetwork adNetwork = base.GetService(description);

            IAdNetworkInit networkInit = adNetwork as IAdNetworkInit;
            if (networkInit != null)
            {
                networkInit.Init(parameters);
            }
            return adNetwork;
        }
    }
}
