/*
 * Contracts for background services and their status providers. A provider is identified by its
 * runtime type's full name, returns status rows for a grid and runs row actions.
 * IBackgroundService adds the work method.
 */
using AppFrm.BackgroundServices.Dtos;
using DevExtreme.AspNet.Data;

namespace AppFrm.BackgroundServices.Services;

public interface IBackgroundServiceStatusProvider
{
    string Name { get; set; }

    /// <summary>
    /// A default member, reachable only through the interface type. It throws NotSupportedException
    /// when the type has no full name, and all instances of one type share the same Id.
    /// </summary>
    public string Id =>
        GetType().FullName
        ?? throw new NotSupportedException("Háttérfolyamat státuszszolgáltató azonosítója nem határozható meg.");

    public BackgroundServiceDto GetDescriptor()
    {
        return new BackgroundServiceDto
        {
            Id = Id,
            Name = Name
        };
    }

    public Task<BackgroundServiceStatusDto> GetStatusAsync(
        DataSourceLoadOptionsBase loadOptions,
        CancellationToken cancellationToken);

    public Task<BackgroundServiceStatusRowActionResultDto> DoActionAsync(
        BackgroundServiceStatusRowActionCallDto actionCall,
        CancellationToken cancellationToken);
}

public interface IBackgroundService : IBackgroundServiceStatusProvider
{
    Task DoWorkAsync(CancellationToken cancellationToken);
}
