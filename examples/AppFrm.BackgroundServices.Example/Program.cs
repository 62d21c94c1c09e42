/*
 * Runs a sample background service three times, then asks it for a status page sorted
 * newest-first, limited to two rows and carrying a total count, and sends a cancel action for the
 * newest row. SampleBackgroundService keeps its runs in one in-memory list of SampleStatus rows,
 * which work, status queries and actions all read or change. The descriptor, the status page and
 * the action result are printed as indented camel-case JSON.
 */
using System.ComponentModel;

using AppFrm.BackgroundServices.Dtos;
using AppFrm.BackgroundServices.Services;

using DevExtreme.AspNet.Data;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

// Camel-case names match the data fields such as "startedAt" that sorting and the row data use, so
// the cancel call's row data can be read back by its "id" key.
var settings = new JsonSerializerSettings
{
    Formatting = Formatting.Indented,
    ContractResolver = new CamelCasePropertyNamesContractResolver()
};

IBackgroundService service = new SampleBackgroundService();
for (var i = 0; i < 3; i++)
{
    await service.DoWorkAsync(CancellationToken.None);
}

var loadOptions = new DataSourceLoadOptionsBase
{
    Sort = [new SortingInfo { Selector = "startedAt", Desc = true }],
    Take = 2,
    RequireTotalCount = true
};
var status = await service.GetStatusAsync(loadOptions, CancellationToken.None);

// Rows are sorted on startedAt descending and each run waits before the next starts, so the first
// row of the page is the latest run.
var newest = status.Rows.Data.Cast<SampleStatus>().First();
var cancelCall = new BackgroundServiceStatusRowActionCallDto
{
    ActionId = "cancel",
    StatusRowId = newest.Id,
    RowData = JObject.FromObject(newest, JsonSerializer.Create(settings))
};

Console.WriteLine(JsonConvert.SerializeObject(service.GetDescriptor(), settings));
Console.WriteLine(JsonConvert.SerializeObject(status, settings));
Console.WriteLine(JsonConvert.SerializeObject(await service.DoActionAsync(cancelCall, CancellationToken.None), settings));

public class SampleStatus : BackgroundServiceStatusBase
{
    public DateTime StartedAt { get; set; }
    [DisplayName("Processed items")] public int Processed { get; set; }
    public bool Succeeded { get; set; }
    public string Message { get; set; } = string.Empty;

    public override List<BackgroundServiceStatusColumnDto> GetColumns()
    {
        return GetColumnsDictionary().Values.ToList();
    }
}

public class SampleBackgroundService : IBackgroundService
{
    /// <summary>
    /// Shared by DoWorkAsync, GetStatusAsync and DoActionAsync; rows are only ever added, never
    /// removed.
    /// </summary>
    private readonly List<SampleStatus> _rows = new();

    public string Name { get; set; } = "Sample background service";

    public async Task DoWorkAsync(CancellationToken cancellationToken)
    {
        // The row is added before the delay, so a status query made while the work runs sees it
        // with Processed 0 and Succeeded false.
        var row = new SampleStatus { Id = Guid.NewGuid().ToString(), StartedAt = DateTime.Now };
        _rows.Add(row);

        await Task.Delay(10, cancellationToken);

        // Derived from the row count after this run's row was added: the third run gives 3 * 10 =
        // 30.
        row.Processed = _rows.Count * 10;
        row.Succeeded = true;
        row.Message = "Done";
    }

    public Task<BackgroundServiceStatusDto> GetStatusAsync(
        DataSourceLoadOptionsBase loadOptions,
        CancellationToken cancellationToken)
    {
        return BackgroundServiceStatusDto.CreateAsync(_rows.AsQueryable(), loadOptions, cancellationToken);
    }

    public Task<BackgroundServiceStatusRowActionResultDto> DoActionAsync(
        BackgroundServiceStatusRowActionCallDto actionCall,
        CancellationToken cancellationToken)
    {
        // Only the id of the row data is used; the row itself is looked up again in the list.
        var rowData = actionCall.GetRowDataAs<BackgroundServiceStatusRowDto>();
        var row = _rows.SingleOrDefault(r => r.Id == rowData.Id);
        // Only "cancel" on an existing row succeeds; an unknown row or action returns a failure
        // result with a message instead of throwing.
        if (row is null || actionCall.ActionId != "cancel")
        {
            return Task.FromResult(new BackgroundServiceStatusRowActionResultDto
            {
                IsSuccess = false,
                Message = $"Unknown row '{rowData.Id}' or action '{actionCall.ActionId}'."
            });
        }

        var canceledAt = DateTime.Now;
        row.Succeeded = false;
        row.Message = $"Canceled at {canceledAt:u}";

        return Task.FromResult(new BackgroundServiceStatusRowActionResultDto
        {
            IsSuccess = true,
            CanceledAt = canceledAt
        });
    }
}
