// Stand-in for the DevExtreme.AspNet.Data package, which the registry here does not serve.
using System.Linq.Dynamic.Core;

using DevExtreme.AspNet.Data.ResponseModel;

namespace DevExtreme.AspNet.Data;

public static class DataSourceLoader
{
    public static LoadResult Load<T>(IQueryable<T> source, DataSourceLoadOptionsBase options)
    {
        var query = source;
        if (options.Sort is { Length: > 0 })
        {
            query = query.OrderBy(string.Join(", ", options.Sort.Select(s => s.Desc ? s.Selector + " desc" : s.Selector)));
        }

        if (options.Skip > 0)
        {
            query = query.Skip(options.Skip);
        }

        if (options.Take > 0)
        {
            query = query.Take(options.Take);
        }

        return new LoadResult
        {
            Data = query.ToList(),
            TotalCount = options.RequireTotalCount ? source.Count() : -1
        };
    }

    public static Task<LoadResult> LoadAsync<T>(
        IQueryable<T> source,
        DataSourceLoadOptionsBase options,
        CancellationToken cancellationToken = default)
    {
        // Unlike the library's provider-async loading, this stub wraps synchronous Load in
        // Task.Run; the token cancels only before start.
        return Task.Run(() => Load(source, options), cancellationToken);
    }
}
