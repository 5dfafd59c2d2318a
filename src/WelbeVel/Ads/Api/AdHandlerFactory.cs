/*
 * Makes IAdHandler services through the shared factory base, using the lowercased NullAdHandler
 * type name, "nulladhandler", as the null identifier.
 */
using WelbeVel.Common.Impl;

namespace WelbeVel.Ads.Api
{
    public class AdHandlerFactory : DefaultFactoryBase<IAdHandler>, IAdHandlerFactory
    {
        private string _nullAdHandler;

        public AdHandlerFactory()
        {
            _nullAdHandler = typeof(NullAdHandler).Name.ToLower();
        }

        public override string GetNullIdentifier()
        {
            return _nullAdHandler;
        }
    }
}
