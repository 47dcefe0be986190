// Stand-in for UnconstrainedMelody (not served here): the one call the parts make, the
// [Description] text of an enum value.
using System;
using System.ComponentModel;
using System.Reflection;

namespace UnconstrainedMelody
{
    public static class Enums
    {
        /// <summary>The value's [Description] text, or null where it has none.</summary>
        public static string GetDescription<T>(T value) where T : struct, Enum
        {
            FieldInfo field = typeof(T).GetField(value.ToString());
            return field?.GetCustomAttribute<DescriptionAttribute>()?.Description;
        }
    }
}
