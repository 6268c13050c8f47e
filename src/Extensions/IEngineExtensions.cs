using Nop.Core.Infrastructure;

namespace Nop.Plugin.TeldeRio.Extensions;

public static class IEngineExtensions
{
    /// <summary>
    /// Returns null instead of throwing when Autofac cannot resolve T; other exceptions still
    /// propagate.
    /// </summary>
    public static T TryResolve<T>(this IEngine engine) where T : class
    {
        try
        {
            return (T)engine.Resolve(typeof(T));
        }
        catch (Autofac.Core.DependencyResolutionException)
        {
            return null;
        }
    }
}
