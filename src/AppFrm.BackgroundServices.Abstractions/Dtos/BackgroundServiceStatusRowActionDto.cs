/*
 * Describes one action offered on a status row; RequiredPermission stays null unless set.
 */
namespace AppFrm.BackgroundServices.Dtos;

public class BackgroundServiceStatusRowActionDto
{
    public string Id { get; set; } = string.Empty;
    public string Name { get; set; } = string.Empty;
    public string Icon { get; set; } = string.Empty;

    public string? RequiredPermission { get; set; }
}
