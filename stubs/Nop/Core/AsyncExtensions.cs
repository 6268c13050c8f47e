// Stand-in for nopCommerce 4.70's async LINQ helpers, which nopCommerce puts in System.Linq.
// They hand on to System.Linq.Async (IEnumerable) and linq2db (IQueryable).
using LinqToDB.Async;

namespace System.Linq
{
    public static class AsyncIEnumerableExtensions
    {
        public static IAsyncEnumerable<TResult> SelectAwait<TSource, TResult>(this IEnumerable<TSource> source, Func<TSource, ValueTask<TResult>> selector) =>
            source.ToAsyncEnumerable().SelectAwait(selector);

        public static IAsyncEnumerable<TSource> WhereAwait<TSource>(this IEnumerable<TSource> source, Func<TSource, ValueTask<bool>> predicate) =>
            source.ToAsyncEnumerable().WhereAwait(predicate);

        public static Task<TSource> FirstOrDefaultAwaitAsync<TSource>(this IEnumerable<TSource> source, Func<TSource, ValueTask<bool>> predicate) =>
            source.ToAsyncEnumerable().FirstOrDefaultAwaitAsync(predicate).AsTask();

        public static Task<Dictionary<TKey, TElement>> ToDictionaryAwaitAsync<TSource, TKey, TElement>(this IEnumerable<TSource> source,
            Func<TSource, ValueTask<TKey>> keySelector, Func<TSource, ValueTask<TElement>> elementSelector) where TKey : notnull =>
            source.ToAsyncEnumerable().ToDictionaryAwaitAsync(keySelector, elementSelector).AsTask();

        public static Task<TAccumulate> AggregateAwaitAsync<TSource, TAccumulate>(this IEnumerable<TSource> source, TAccumulate seed,
            Func<TAccumulate, TSource, ValueTask<TAccumulate>> accumulator) =>
            source.ToAsyncEnumerable().AggregateAwaitAsync(seed, accumulator).AsTask();
    }

    public static class AsyncIQueryableExtensions
    {
        public static Task<TSource> FirstOrDefaultAsync<TSource>(this IQueryable<TSource> source, Linq.Expressions.Expression<Func<TSource, bool>> predicate = null) =>
            predicate == null ? AsyncExtensions.FirstOrDefaultAsync(source) : AsyncExtensions.FirstOrDefaultAsync(source, predicate);

        public static Task<List<TSource>> ToListAsync<TSource>(this IQueryable<TSource> source) =>
            AsyncExtensions.ToListAsync(source);
    }
}
