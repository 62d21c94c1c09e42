/*
 * Checks the status abstractions with a SampleStatus row type and SampleBackgroundService. The
 * tests cover column metadata taken from SampleStatus properties and paged, sorted loading through
 * BackgroundServiceStatusDto. They also cover the default columns' sort order and hidden id,
 * reading camel-case row data back into a DTO, the descriptor built from the service type, and the
 * service's record-and-cancel flow.
 */
using AppFrm.BackgroundServices.Dtos;
using AppFrm.BackgroundServices.Enums;
using AppFrm.BackgroundServices.Services;

using DevExtreme.AspNet.Data;

using Newtonsoft.Json.Linq;

namespace AppFrm.BackgroundServices.Tests;

public class BackgroundServiceTests
{
    /// <summary>
    /// Five rows with ids "1" to "5", Processed 10 to 50 and StartedAt on days 1 to 5 of one month,
    /// so ascending StartedAt matches id order.
    /// </summary>
    private static readonly IQueryable<SampleStatus> Rows = Enumerable.Range(1, 5)
        .Select(i => new SampleStatus { Id = i.ToString(), Processed = i * 10, StartedAt = new DateTime(2026, 12, i) })
        .AsQueryable();

    [Fact]
    public void GetColumnsDictionary_DescribesEachProperty()
    {
        var columns = new SampleStatus().GetColumns().ToDictionary(c => c.DataField);

        // Keys are compared after alphabetical ordering; the camel-case data fields include the
        // inherited Id.
        Assert.Equal(["id", "message", "processed", "startedAt", "succeeded"], columns.Keys.Order());
        // DisplayName supplies the caption; without it the caption is the property name unchanged,
        // so "StartedAt" and not a spaced form.
        Assert.Equal("Processed items", columns["processed"].Caption);
        Assert.Equal("StartedAt", columns["startedAt"].Caption);
        Assert.Equal("Id", columns["id"].Caption);
        // Types follow the property's CLR type: int gives Number, DateTime gives DateTime, bool
        // gives Boolean, and string gives Text.
        Assert.Equal(BackgroundServiceStatusColumnDataType.Number, columns["processed"].Type);
        Assert.Equal(BackgroundServiceStatusColumnDataType.DateTime, columns["startedAt"].Type);
        Assert.Equal(BackgroundServiceStatusColumnDataType.Boolean, columns["succeeded"].Type);
        Assert.Equal(BackgroundServiceStatusColumnDataType.Text, columns["message"].Type);
        Assert.Equal(BackgroundServiceStatusColumnDataType.Text, columns["id"].Type);
    }

    [Fact]
    public async Task CreateAsync_LoadsSortedPageWithColumns()
    {
        // Descending startedAt orders the ids 5, 4, 3, 2, 1; skipping 1 and taking 2 leaves 4 and
        // 3, while the total count still covers all 5 source rows.
        var loadOptions = new DataSourceLoadOptionsBase
        {
            Sort = [new SortingInfo { Selector = "startedAt", Desc = true }],
            Skip = 1,
            Take = 2,
            RequireTotalCount = true
        };

        var status = await BackgroundServiceStatusDto.CreateAsync(Rows, loadOptions, CancellationToken.None);

        Assert.Equal(["4", "3"], status.Rows.Data.Cast<SampleStatus>().Select(r => r.Id));
        Assert.Equal(5, status.Rows.TotalCount);
        Assert.Equal(5, status.Columns.Count);

        // Empty options mean no sort, skip or take, so all rows come back in source order, and
        // TotalCount stays -1 because no count was requested.
        var all = BackgroundServiceStatusDto.Create(Rows, new DataSourceLoadOptionsBase());

        Assert.Equal(["1", "2", "3", "4", "5"], all.Rows.Data.Cast<SampleStatus>().Select(r => r.Id));
        Assert.Equal(-1, all.Rows.TotalCount);
    }

    [Fact]
    public void GetDefaultColumns_SortsOnStartThenCreationAndHidesId()
    {
        // Only columns with a SortIndex take part in default sorting; ordering by it gives the
        // sort priority.
        var sorted = BackgroundServiceStatusDto.GetDefaultColumns()
            .Where(c => c.SortIndex is not null)
            .OrderBy(c => c.SortIndex)
            .ToList();

        Assert.Equal(["startedAt", "createdAt"], sorted.Select(c => c.DataField));
        Assert.All(sorted, c => Assert.Equal("desc", c.SortOrder));
        Assert.False(BackgroundServiceStatusDto.GetDefaultColumns().Single(c => c.DataField == "id").Visible);
    }

    [Fact]
    public void GetRowDataAs_ReadsCamelCaseRow()
    {
        // The row data uses camel-case keys and a timestamp without offset, which must come back
        // as the same DateTime value.
        var call = new BackgroundServiceStatusRowActionCallDto
        {
            ActionId = "cancel",
            RowData = JObject.Parse("""{ "id": "7", "startedAt": "2026-12-01T10:30:00", "message": "Running" }""")
        };

        var row = call.GetRowDataAs<BackgroundServiceStatusRowDto>();

        Assert.Equal("7", row.Id);
        Assert.Equal(new DateTime(2026, 12, 1, 10, 30, 0), row.StartedAt);
        Assert.Equal("Running", row.Message);
    }

    [Fact]
    public void GetDescriptor_UsesTypeFullNameAndName()
    {
        // Called through the status-provider interface; the descriptor id is the implementing
        // type's full name, and the name comes from the Name property.
        IBackgroundServiceStatusProvider provider = new SampleBackgroundService { Name = "Imports" };

        var descriptor = provider.GetDescriptor();

        Assert.Equal(typeof(SampleBackgroundService).FullName, descriptor.Id);
        Assert.Equal("Imports", descriptor.Name);
    }

    [Fact]
    public async Task BackgroundService_RecordsRunsAndCancelsKnownRowOnly()
    {
        IBackgroundService service = new SampleBackgroundService();
        await service.DoWorkAsync(CancellationToken.None);
        await service.DoWorkAsync(CancellationToken.None);

        // No sort is given, so the first row is the first run in list order, and the count covers
        // both runs.
        var status = await service.GetStatusAsync(new DataSourceLoadOptionsBase { RequireTotalCount = true }, CancellationToken.None);
        var row = status.Rows.Data.Cast<SampleStatus>().First();
        var cancel = await service.DoActionAsync(Call("cancel", row.Id), CancellationToken.None);
        // "retry" on a known row and "cancel" on a missing id must both fail without throwing, and
        // the missing-row failure must still carry a message.
        var unknownAction = await service.DoActionAsync(Call("retry", row.Id), CancellationToken.None);
        var unknownRow = await service.DoActionAsync(Call("cancel", "missing"), CancellationToken.None);

        Assert.Equal(2, status.Rows.TotalCount);
        Assert.True(cancel.IsSuccess);
        Assert.NotNull(cancel.CanceledAt);
        Assert.StartsWith("Canceled", row.Message);
        Assert.False(unknownAction.IsSuccess);
        Assert.False(unknownRow.IsSuccess);
        Assert.NotNull(unknownRow.Message);
    }

    /// <summary>
    /// Builds a call whose row data holds only the id, which is all DoActionAsync reads from it.
    /// </summary>
    private static BackgroundServiceStatusRowActionCallDto Call(string actionId, string rowId)
    {
        return new BackgroundServiceStatusRowActionCallDto { ActionId = actionId, RowData = new JObject { ["id"] = rowId } };
    }
}
