// Stand-in for the nopCommerce 4.70 web host (Nop.Web): it finds the plugins, installs them and serves them.
using AutoMapper;
using Microsoft.AspNetCore.Mvc.ApplicationParts;
using Newtonsoft.Json.Serialization;
using Nop.Core.Infrastructure;
using Nop.Core.Infrastructure.Mapper;
using Nop.Data;
using Nop.Web.Framework.Infrastructure.Extensions;
using Nop.Web.Infrastructure;

var builder = WebApplication.CreateBuilder(args);

var plugins = PluginManager.LoadPlugins();
builder.Services.AddSingleton(plugins);
// Defaults to a SQLite file; nopCommerce reads its connection from its app settings and works with
// SQL Server, MySQL or PostgreSQL.
builder.Services.AddSingleton(provider => new NopDataSettings(Path.Combine(
    provider.GetRequiredService<IWebHostEnvironment>().ContentRootPath,
    provider.GetRequiredService<IConfiguration>()["Database"] ?? "App_Data/nop.db")));
builder.Services.AddNopServices();
builder.Services.AddControllersWithViews()
    .AddNewtonsoftJson(options => options.SerializerSettings.ContractResolver = new DefaultContractResolver())
    .ConfigureApplicationPartManager(manager =>
    {
        foreach (var assembly in plugins.Select(plugin => plugin.PluginType.Assembly).Where(a => manager.ApplicationParts.All(part => part.Name != a.GetName().Name)))
            manager.ApplicationParts.Add(new AssemblyPart(assembly));
    });

var startups = TypeFinder.FindClassesOfType<INopStartup>().Select(type => (INopStartup)Activator.CreateInstance(type)).OrderBy(startup => startup.Order).ToList();
foreach (var startup in startups)
    startup.ConfigureServices(builder.Services, builder.Configuration);

var app = builder.Build();

EngineContext.Replace(new NopEngine(app.Services));
AutoMapperConfiguration.Init(new MapperConfiguration(config =>
{
    foreach (var profile in TypeFinder.FindClassesOfType<IOrderedMapperProfile>().Select(type => (IOrderedMapperProfile)Activator.CreateInstance(type)).OrderBy(profile => profile.Order))
        config.AddProfile((Profile)profile);
}));

await StoreInstaller.InstallAsync(app.Services, plugins);

foreach (var startup in startups)
    startup.Configure(app);

app.MapControllerRoute("areas", "{area:exists}/{controller}/{action}/{id?}");
app.MapControllers();

app.Run();

public partial class Program
{
}
