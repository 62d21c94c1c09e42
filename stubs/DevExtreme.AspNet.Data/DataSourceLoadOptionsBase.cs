// Stand-in for the DevExtreme.AspNet.Data package, which the registry here does not serve.
namespace DevExtreme.AspNet.Data;

public class DataSourceLoadOptionsBase
{
    public int Skip { get; set; }
    public int Take { get; set; }
    public bool RequireTotalCount { get; set; }
    public SortingInfo[]? Sort { get; set; }
}

public class SortingInfo
{
    public string Selector { get; set; } = string.Empty;
    public bool Desc { get; set; }
}
