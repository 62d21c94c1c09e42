/*
 * Lets a status row type describe its own grid columns by reflecting over its public properties.
 * Subclasses implement GetColumns. GetColumnsDictionary, which they can call, maps each property
 * name to a column built from the property's DisplayName attribute or name, its camel-cased name
 * and its CLR type.
 */
using System.ComponentModel;
using System.Reflection;

using AppFrm.BackgroundServices.Enums;

namespace AppFrm.BackgroundServices.Dtos;

public abstract class BackgroundServiceStatusBase
{
    [DisplayName("Id")] public string Id { get; set; }
    public abstract List<BackgroundServiceStatusColumnDto> GetColumns();

    /// <summary>
    /// GetType() with no argument returns the subclass's runtime type, not the overload below, so
    /// inherited public properties are included. For example, a DateTime property StartedAt without
    /// DisplayName gives Caption "StartedAt", DataField "startedAt" and Type DateTime. ToDictionary
    /// throws if two properties share a name.
    /// </summary>
    protected Dictionary<string, BackgroundServiceStatusColumnDto> GetColumnsDictionary()
    {
        return GetType().GetProperties()
            .Select(p => new KeyValuePair<string, BackgroundServiceStatusColumnDto>(
                p.Name,
                new BackgroundServiceStatusColumnDto
                {
                    Caption = p.GetCustomAttribute<DisplayNameAttribute>()?.DisplayName ?? p.Name,
                    DataField = ToLowerFirstLetter(p.Name),
                    Type = GetType(p.PropertyType)
                }
            )).ToDictionary();
    }

    /// <summary>
    /// Matches exact types only: int? and DateTime? are not equal to int or DateTime, so they fall
    /// through to Text, as long and string do.
    /// </summary>
    protected static BackgroundServiceStatusColumnDataType GetType(Type propertyType)
    {
        return
            propertyType switch
            {
                not null when propertyType.Equals(typeof(int)) =>
                    BackgroundServiceStatusColumnDataType.Number,
                not null when propertyType.Equals(typeof(DateTime)) =>
                    BackgroundServiceStatusColumnDataType.DateTime,
                not null when propertyType.Equals(typeof(bool)) =>
                    BackgroundServiceStatusColumnDataType.Boolean,
                _ =>
                    BackgroundServiceStatusColumnDataType.Text
            };
    }

    /// <summary>
    /// Null or empty input gives empty, and "Id" becomes "id"; the first letter is lowered using
    /// the current culture.
    /// </summary>
    protected static string ToLowerFirstLetter(string s)
    {
        if (string.IsNullOrEmpty(s))
        {
            return string.Empty;
        }

        return char.ToLower(s[0]) + s.Substring(1);
    }
}
