/*
 * A request to run one row action, carrying the row's data as raw JSON.
 */
using Newtonsoft.Json.Linq;

namespace AppFrm.BackgroundServices.Dtos;

public class BackgroundServiceStatusRowActionCallDto
{
    public string ActionId { get; set; } = string.Empty;
    public string StatusRowId { get; set; } = string.Empty;
    public JObject RowData { get; set; } = new();

    /// <summary>
    /// Converts RowData to the caller's row type with Newtonsoft.Json and throws a plain Exception
    /// when the result is null.
    /// </summary>
    public T GetRowDataAs<T>() where T : BackgroundServiceStatusRowDtoBase
    {
        return RowData.ToObject<T>()
               ?? throw new Exception("RowData parsing results null.");
    }
}
