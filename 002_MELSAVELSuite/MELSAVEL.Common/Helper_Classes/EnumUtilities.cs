using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

namespace MELSAVEL.Common.Helper_Classes
{
    public static class EnumUtilities
    {
        /// <summary>The member's [Description] text, or its name when it has none.</summary>
        public static string GetDescription<T>(this T value) where T : Enum
        {
            var name = value.ToString();
            var field = typeof(T).GetField(name);
            return field?.GetCustomAttribute<DescriptionAttribute>()?.Description ?? name;
        }

        /// <summary>
        /// The member whose description (or name) is the given text; ArgumentException when none is.
        /// </summary>
        public static T GetEnumFromDescription<T>(string description) where T : Enum
        {
            foreach (T value in Enum.GetValues(typeof(T)).Cast<T>())
            {
                if (value.GetDescription() == description || value.ToString() == description)
                    return value;
            }
            throw new ArgumentException($"'{description}' is not a description of {typeof(T).Name}.", nameof(description));
        }
    }
}
