// Stand-in for nopCommerce 4.70's type finder: finds classes in the loaded assemblies.
using System.Reflection;

namespace Nop.Core.Infrastructure;

public static class TypeFinder
{
    public static IEnumerable<Type> FindClassesOfType<T>() =>
        AppDomain.CurrentDomain.GetAssemblies()
            .Where(assembly => !assembly.IsDynamic)
            .SelectMany(GetTypes)
            .Where(type => type.IsClass && !type.IsAbstract && !type.IsGenericTypeDefinition && typeof(T).IsAssignableFrom(type))
            .Distinct();

    private static Type[] GetTypes(Assembly assembly)
    {
        try
        {
            return assembly.GetTypes();
        }
        catch (ReflectionTypeLoadException e)
        {
            return e.Types.Where(type => type != null).ToArray();
        }
    }
}
