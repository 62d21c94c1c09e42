/*
 * Carries a background service's id and display name, as built by GetDescriptor.
 */
namespace AppFrm.BackgroundServices.Dtos;

public class BackgroundServiceDto
{
    public string Id { get; set; } = string.Empty;
    public string Name { get; set; } = string.Empty;
}
