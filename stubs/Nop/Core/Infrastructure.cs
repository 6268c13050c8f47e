// Stand-in for nopCommerce 4.70 (Nop.Core.Infrastructure): the engine, startups and the AutoMapper configuration.
using AutoMapper;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace Nop.Core.Infrastructure
{
    public interface IEngine
    {
        T Resolve<T>() where T : class;
        object Resolve(Type type);
    }

    /// <summary>Resolves from the current request's services, else from the application's.</summary>
    public class NopEngine(IServiceProvider serviceProvider) : IEngine
    {
        private static readonly HttpContextAccessor _httpContextAccessor = new();

        private IServiceProvider Services => _httpContextAccessor.HttpContext?.RequestServices ?? serviceProvider;

        public T Resolve<T>() where T : class => (T)Resolve(typeof(T));

        public object Resolve(Type type) => Services.GetService(type);
    }

    public static class EngineContext
    {
        /// <summary>
        /// Stays null until Replace is called; nopCommerce creates its engine on first access.
        /// </summary>
        public static IEngine Current { get; private set; }

        public static void Replace(IEngine engine) => Current = engine;
    }

    public interface INopStartup
    {
        void ConfigureServices(IServiceCollection services, IConfiguration configuration);
        void Configure(IApplicationBuilder application);
        int Order { get; }
    }
}

namespace Nop.Core.Infrastructure.Mapper
{
    public interface IOrderedMapperProfile
    {
        int Order { get; }
    }

    public static class AutoMapperConfiguration
    {
        public static IMapper Mapper { get; private set; }

        public static void Init(MapperConfiguration config) => Mapper = config.CreateMapper();
    }
}
