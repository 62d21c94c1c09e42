/*
 * Minimal row shape holding only the row id; GetRowDataAs requires its type argument to derive
 * from it.
 */
namespace AppFrm.BackgroundServices.Dtos;

public class BackgroundServiceStatusRowDtoBase
{
    public string Id { get; set; } = string.Empty;
}
