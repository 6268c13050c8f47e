// Stand-in for nopCommerce 4.70 (Nop.Core.Events and Nop.Services.Events): events handed to each registered consumer.
using Microsoft.Extensions.DependencyInjection;
using Nop.Services.Events;

namespace Nop.Core.Events
{
    public interface IEventPublisher
    {
        Task PublishAsync<TEvent>(TEvent @event);
    }

    public class EventPublisher(IServiceProvider serviceProvider) : IEventPublisher
    {
        public async Task PublishAsync<TEvent>(TEvent @event)
        {
            foreach (var consumer in serviceProvider.GetServices<IConsumer<TEvent>>())
                await consumer.HandleEventAsync(@event);
        }
    }
}

namespace Nop.Services.Events
{
    public interface IConsumer<T>
    {
        Task HandleEventAsync(T eventMessage);
    }
}
