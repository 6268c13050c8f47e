// Stand-in for nopCommerce 4.70 (Nop.Core.CommonHelper): converts stored text to and from values.
using System.ComponentModel;

namespace Nop.Core;

public static class CommonHelper
{
    public static object To(string value, Type destinationType) => TypeDescriptor.GetConverter(destinationType).ConvertFromInvariantString(value);

    public static T To<T>(string value) => (T)To(value, typeof(T));

    public static string ToString(object value) => value == null ? null : TypeDescriptor.GetConverter(value.GetType()).ConvertToInvariantString(value);

    /// <summary>A lower-case slug of letters, digits and single dashes.</summary>
    public static string GetSeName(string name) =>
        System.Text.RegularExpressions.Regex.Replace((name ?? string.Empty).ToLowerInvariant(), "[^a-z0-9]+", "-").Trim('-');
}
