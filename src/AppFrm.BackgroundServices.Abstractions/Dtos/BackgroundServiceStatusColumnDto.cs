/*
 * Describes one grid column: its caption, bound data field, data type, visibility and an optional
 * initial sort.
 */
using AppFrm.BackgroundServices.Enums;

namespace AppFrm.BackgroundServices.Dtos;

public class BackgroundServiceStatusColumnDto
{
    /// <summary>
    /// A single shared instance whose properties are settable, so a change made through it is seen
    /// wherever IdColumn is used.
    /// </summary>
    public static readonly BackgroundServiceStatusColumnDto IdColumn = new()
    {
        Caption = "Id",
        DataField = "id",
        Type = BackgroundServiceStatusColumnDataType.Text,
        Visible = false
    };

    public string Caption { get; set; } = string.Empty;
    public string DataField { get; set; } = string.Empty;
    public BackgroundServiceStatusColumnDataType Type { get; set; } = BackgroundServiceStatusColumnDataType.Text;
    public bool Visible { get; set; } = true;

    public int? SortIndex { get; set; }
    public string? SortOrder { get; set; }
}
