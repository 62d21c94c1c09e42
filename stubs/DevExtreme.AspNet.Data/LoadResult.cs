// Stand-in for the DevExtreme.AspNet.Data package, which the registry here does not serve.
using System.Collections;

namespace DevExtreme.AspNet.Data.ResponseModel;

public class LoadResult
{
    public IEnumerable Data { get; set; } = Array.Empty<object>();
    public int TotalCount { get; set; } = -1;
}
