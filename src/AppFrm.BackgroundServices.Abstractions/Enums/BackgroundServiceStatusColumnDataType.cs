/*
 * Column data types with explicit values; GetType in BackgroundServiceStatusBase never yields
 * Int64 or Int32.
 */
namespace AppFrm.BackgroundServices.Enums;

public enum BackgroundServiceStatusColumnDataType
{
    Text = 1,
    Number = 2,
    DateTime = 5,
    Boolean = 6,
    Int64 = 7,
    Int32 = 13
}
