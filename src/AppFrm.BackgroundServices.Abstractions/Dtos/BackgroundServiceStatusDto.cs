/*
 * Packages rows loaded through DevExtreme's DataSourceLoader together with the column list of the
 * row type. CreateAsync and Create run the same steps: they load the query with the caller's load
 * options and take the columns from an instance of T. GetDefaultColumns supplies the standard
 * column set, whose data fields match the camel-cased property names of
 * BackgroundServiceStatusRowDto.
 */
using AppFrm.BackgroundServices.Enums;

using DevExtreme.AspNet.Data;
using DevExtreme.AspNet.Data.ResponseModel;

namespace AppFrm.BackgroundServices.Dtos;

public class BackgroundServiceStatusDto
{
    /// <summary>
    /// Marked default! so the compiler accepts it; it stays null until a factory method or a caller
    /// sets it.
    /// </summary>
    public LoadResult Rows { get; set; } = default!;
    public List<BackgroundServiceStatusColumnDto> Columns { get; set; } = new();

    /// <summary>
    /// The query runs here, and the token is passed on to the load. The column list does not depend
    /// on the loaded rows.
    /// </summary>
    public static async Task<BackgroundServiceStatusDto> CreateAsync<T>(
        IQueryable<T> query,
        DataSourceLoadOptionsBase loadOptions,
        CancellationToken cancellationToken) where T : BackgroundServiceStatusBase, new()
    {
        // T needs a parameterless constructor because GetColumns is an instance method, so an
        // instance is created only to read the column list.
        var typeInstance = new T();

        var result = await DataSourceLoader.LoadAsync(query, loadOptions, cancellationToken);

        return new BackgroundServiceStatusDto
        {
            Columns = typeInstance.GetColumns(),
            Rows = result
        };
    }

    /// <summary>
    /// Synchronous twin of CreateAsync: it blocks on the load and takes no cancellation token.
    /// </summary>
    public static BackgroundServiceStatusDto Create<T>(
        IQueryable<T> query,
        DataSourceLoadOptionsBase loadOptions) where T : BackgroundServiceStatusBase, new()
    {
        var typeInstance = new T();

        var result = DataSourceLoader.Load(query, loadOptions);

        return new BackgroundServiceStatusDto
        {
            Columns = typeInstance.GetColumns(),
            Rows = result
        };
    }

    /// <summary>
    /// Builds a new list on each call, so callers may change or reorder it without affecting
    /// others. SortIndex 0 and 1, both "desc", make startedAt the first sort key and createdAt the
    /// second; the other columns carry no initial sort.
    /// </summary>
    public static List<BackgroundServiceStatusColumnDto> GetDefaultColumns()
    {
        return
        [
            new BackgroundServiceStatusColumnDto()
            {
                // Same values as BackgroundServiceStatusColumnDto.IdColumn but a separate
                // instance, so the row id is carried while the column stays hidden.
                Caption = "Id",
                DataField = "id",
                Type = BackgroundServiceStatusColumnDataType.Text,
                Visible = false
            },
            new BackgroundServiceStatusColumnDto()
            {
                Caption = "Started at",
                DataField = "startedAt",
                Type = BackgroundServiceStatusColumnDataType.DateTime,
                SortIndex = 0,
                SortOrder = "desc"
            },
            new BackgroundServiceStatusColumnDto()
            {
                Caption = "Updated at",
                DataField = "updatedAt",
                Type = BackgroundServiceStatusColumnDataType.DateTime
            },
            new BackgroundServiceStatusColumnDto()
            {
                Caption = "Planned start at",
                DataField = "plannedStartAt",
                Type = BackgroundServiceStatusColumnDataType.DateTime
            },
            new BackgroundServiceStatusColumnDto()
            {
                Caption = "Canceled at",
                DataField = "canceledAt",
                Type = BackgroundServiceStatusColumnDataType.DateTime
            },
            new BackgroundServiceStatusColumnDto()
            {
                Caption = "Created by",
                DataField = "createdBy",
                Type = BackgroundServiceStatusColumnDataType.Text
            },
            new BackgroundServiceStatusColumnDto()
            {
                Caption = "Created at",
                DataField = "createdAt",
                Type = BackgroundServiceStatusColumnDataType.DateTime,
                SortIndex = 1,
                SortOrder = "desc"
            },
            new BackgroundServiceStatusColumnDto()
            {
                Caption = "Updated by",
                DataField = "updatedBy",
                Type = BackgroundServiceStatusColumnDataType.Text
            },
            new BackgroundServiceStatusColumnDto()
            {
                Caption = "Finished at",
                DataField = "finishedAt",
                Type = BackgroundServiceStatusColumnDataType.DateTime
            },
            new BackgroundServiceStatusColumnDto()
            {
                Caption = "Message",
                DataField = "message",
                Type = BackgroundServiceStatusColumnDataType.Text
            }
        ];
    }
}
