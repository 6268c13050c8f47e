// Stand-in for nopCommerce 4.70's installation: creates the store's schema, loads its data and installs the plugins.
using System.Globalization;
using LinqToDB;
using LinqToDB.Data;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Nop.Core;
using Nop.Core.Configuration;
using Nop.Core.Infrastructure;
using Nop.Data;
using Nop.Data.Migrations;
using Nop.Services.Configuration;
using Nop.Services.Plugins;

namespace Nop.Web.Infrastructure;

/// <summary>The system names of the installed plugins.</summary>
public class PluginsSettings : ISettings
{
    /// <summary>
    /// Kept as a store setting here; nopCommerce lists installed plugins in App_Data/plugins.json
    /// instead.
    /// </summary>
    public string InstalledPlugins { get; set; }
}

public static class StoreInstaller
{
    /// <summary>On first start (no database file yet) installs the store from its data file and then each plugin.</summary>
    public static async Task InstallAsync(IServiceProvider services, IReadOnlyList<PluginDescriptor> plugins)
    {
        var dataSettings = services.GetRequiredService<NopDataSettings>();
        // Installs whenever the database file is missing, whereas nopCommerce installs through its
        // install page.
        if (File.Exists(dataSettings.DatabasePath))
            return;

        Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(dataSettings.DatabasePath)));
        var entityTypes = TypeFinder.FindClassesOfType<BaseEntity>().Where(type => type.Assembly == typeof(BaseEntity).Assembly).ToList();
        var dataPath = services.GetRequiredService<IConfiguration>()["StoreData"];
        var data = JObject.Parse(await File.ReadAllTextAsync(dataPath != null ? Path.GetFullPath(dataPath) : Path.Combine(AppContext.BaseDirectory, "store.json")));
        var serializer = JsonSerializer.Create(new JsonSerializerSettings { Converters = { new RelativeDateTimeConverter() } });

        await using (var db = new DataConnection(dataSettings.Options))
        {
            await db.ExecuteAsync("PRAGMA journal_mode=WAL");
            foreach (var type in entityTypes)
            {
                var rows = data[type.Name]?.ToObject(typeof(List<>).MakeGenericType(type), serializer);
                typeof(StoreInstaller).GetMethod(nameof(CreateTable), System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static)
                    .MakeGenericMethod(type).Invoke(null, [db, rows]);
            }
        }

        using var scope = services.CreateScope();
        var settingService = scope.ServiceProvider.GetRequiredService<ISettingService>();
        var installed = new List<string>();
        foreach (var descriptor in plugins)
        {
            MigrationManager.ApplyUpMigrations(dataSettings, descriptor.PluginType.Assembly);
            var plugin = (IPlugin)ActivatorUtilities.CreateInstance(scope.ServiceProvider, descriptor.PluginType);
            await plugin.InstallAsync();
            installed.Add(descriptor.SystemName);
        }

        await settingService.SaveSettingAsync(new PluginsSettings { InstalledPlugins = string.Join(",", installed) });
    }

    private static void CreateTable<T>(DataConnection db, List<T> rows) where T : class
    {
        db.CreateTable<T>();
        if (rows != null)
            db.BulkCopy(new BulkCopyOptions { KeepIdentity = true }, rows);
    }

    /// <summary>Reads "now" or "now-N" (N days ago) as a date relative to the start, so that the sample store stays current.</summary>
    private class RelativeDateTimeConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType) => objectType == typeof(DateTime) || objectType == typeof(DateTime?);

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (reader.Value is not string text)
                return reader.Value;

            return text.StartsWith("now")
                ? DateTime.UtcNow.AddDays(text.Length > 3 ? double.Parse(text[3..], CultureInfo.InvariantCulture) : 0)
                : DateTime.Parse(text, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal);
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) => throw new NotSupportedException();
    }
}
