using System.ComponentModel;

using AppFrm.BackgroundServices.Dtos;
using AppFrm.BackgroundServices.Enums;
using AppFrm.BackgroundServices.Services;

using DevExtreme.AspNet.Data;

using Newtonsoft.Json.Linq;

namespace AppFrm.BackgroundServices.Tests;

public class TestStatus : BackgroundServiceStatusBase
{
    [DisplayName("Processed items")] public int Processed { get; set; }
    public DateTime StartedAt { get; set; }
    public bool Succeeded { get; set; }
    public string Message { get; set; } = string.Empty;

    public override List<BackgroundServiceStatusColumnDto> GetColumns()
    {
        return GetColumnsDictionary().Values.ToList();
    }
}

public class TestProvider : IBackgroundServiceStatusProvider
{
    public string Name { get; set; } = "Test provider";

    public Task<BackgroundServiceStatusDto> GetStatusAsync(
        DataSourceLoadOptionsBase loadOptions,
        CancellationToken cancellationToken)
    {
        throw new NotSupportedException();
    }

    public Task<BackgroundServiceStatusRowActionResultDto> DoActionAsync(
        BackgroundServiceStatusRowActionCallDto actionCall,
        CancellationToken cancellationToken)
    {
        throw new NotSupportedException();
    }
}

public class BackgroundServiceTests
{
    private static readonly IQueryable<TestStatus> Rows = Enumerable.Range(1, 5)
        .Select(i => new TestStatus { Id = i.ToString(), Processed = i * 10, StartedAt = new DateTime(2026, 12, i) })
        .AsQueryable();

    [Fact]
    public void GetColumnsDictionary_DescribesEachProperty()
    {
        var columns = new TestStatus().GetColumns().ToDictionary(c => c.DataField);

        Assert.Equal(["id", "message", "processed", "startedAt", "succeeded"], columns.Keys.Order());
        Assert.Equal("Processed items", columns["processed"].Caption);
        Assert.Equal("StartedAt", columns["startedAt"].Caption);
        Assert.Equal("Id", columns["id"].Caption);
        Assert.Equal(BackgroundServiceStatusColumnDataType.Number, columns["processed"].Type);
        Assert.Equal(BackgroundServiceStatusColumnDataType.DateTime, columns["startedAt"].Type);
        Assert.Equal(BackgroundServiceStatusColumnDataType.Boolean, columns["succeeded"].Type);
        Assert.Equal(BackgroundServiceStatusColumnDataType.Text, columns["message"].Type);
        Assert.Equal(BackgroundServiceStatusColumnDataType.Text, columns["id"].Type);
    }

    [Fact]
    public async Task CreateAsync_LoadsSortedPageWithColumns()
    {
        var loadOptions = new DataSourceLoadOptionsBase
        {
            Sort = [new SortingInfo { Selector = "startedAt", Desc = true }],
            Skip = 1,
            Take = 2,
            RequireTotalCount = true
        };

        var status = await BackgroundServiceStatusDto.CreateAsync(Rows, loadOptions, CancellationToken.None);

        Assert.Equal(["4", "3"], status.Rows.Data.Cast<TestStatus>().Select(r => r.Id));
        Assert.Equal(5, status.Rows.TotalCount);
        Assert.Equal(5, status.Columns.Count);

        var all = BackgroundServiceStatusDto.Create(Rows, new DataSourceLoadOptionsBase());

        Assert.Equal(["1", "2", "3", "4", "5"], all.Rows.Data.Cast<TestStatus>().Select(r => r.Id));
        Assert.Equal(-1, all.Rows.TotalCount);
    }

    [Fact]
    public void GetDefaultColumns_SortsOnStartThenCreationAndHidesId()
    {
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
        IBackgroundServiceStatusProvider provider = new TestProvider();

        var descriptor = provider.GetDescriptor();

        Assert.Equal("AppFrm.BackgroundServices.Tests.TestProvider", descriptor.Id);
        Assert.Equal("Test provider", descriptor.Name);
    }
}
