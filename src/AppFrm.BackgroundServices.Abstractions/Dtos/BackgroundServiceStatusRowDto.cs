/*
 * One status row with the standard timestamps, audit names and message, plus the actions offered
 * for it.
 */
namespace AppFrm.BackgroundServices.Dtos;

public class BackgroundServiceStatusRowDto : BackgroundServiceStatusRowDtoBase
{
    public DateTime? StartedAt { get; set; }
    public DateTime? PlannedStartAt { get; set; }
    public DateTime? CanceledAt { get; set; }
    public DateTime? CreatedAt { get; set; }
    public DateTime? UpdatedAt { get; set; }
    public DateTime? FinishedAt { get; set; }
    public string CreatedBy { get; set; } = string.Empty;
    public string UpdatedBy { get; set; } = string.Empty;
    public string Message { get; set; } = string.Empty;

    /// <summary>
    /// Has no entry in GetDefaultColumns, unlike the other properties here, whose camel-cased names
    /// match the default data fields.
    /// </summary>
    public List<BackgroundServiceStatusRowActionDto> Actions { get; set; } = new();
}
