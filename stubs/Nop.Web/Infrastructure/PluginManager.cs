// Stand-in for nopCommerce 4.70's plugin manager: reads each Plugins/*/plugin.json beside the host.
using System.Reflection;
using Newtonsoft.Json;
using Nop.Services.Plugins;

namespace Nop.Web.Infrastructure;

public static class PluginManager
{
    public static IReadOnlyList<PluginDescriptor> LoadPlugins() =>
        Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Plugins"), "plugin.json", SearchOption.AllDirectories)
            .Select(path =>
            {
                var descriptor = JsonConvert.DeserializeObject<PluginDescriptor>(File.ReadAllText(path));
                var assembly = Assembly.Load(Path.GetFileNameWithoutExtension(descriptor.FileName));
                descriptor.PluginType = assembly.GetTypes().Single(type => typeof(IPlugin).IsAssignableFrom(type) && !type.IsAbstract);
                return descriptor;
            })
            .ToList();
}
