using System;
using System.Reflection;

namespace WelbeVel.Common.Impl
{
    /// <summary>
    /// Creates a new instance of the concrete implementation of T whose lower-cased type name
    /// matches the description (any case). Unknown, null or empty descriptions give the
    /// implementation named by GetNullIdentifier(). Parameters play no part in the lookup.
    /// </summary>
    public abstract class DefaultFactoryBase<T>
    {
        public abstract string GetNullIdentifier();

        public virtual T GetService(string description, params object[] parameters)
        {
            Type type = FindType(description) ?? FindType(GetNullIdentifier());
            return (T)Activator.CreateInstance(type);
        }

        private static Type FindType(string identifier)
        {
            if (string.IsNullOrEmpty(identifier))
                return null;
            string name = identifier.ToLowerInvariant();
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                foreach (Type type in GetLoadableTypes(assembly))
                {
                    if (type != null && !type.IsAbstract && !type.IsInterface
                        && typeof(T).IsAssignableFrom(type) && type.Name.ToLowerInvariant() == name)
                        return type;
                }
            }
            return null;
        }

        private static Type[] GetLoadableTypes(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                return e.Types;
            }
        }
    }
}
