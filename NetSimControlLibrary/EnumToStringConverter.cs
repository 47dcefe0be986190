namespace NetSimControlLibrary
{
    using System;
    using System.Globalization;
    using System.Windows.Data;

    /// <summary>
    /// Class for value conversion from enums to string.
    /// </summary>
    public class EnumToStringConverter : IValueConverter
    {
        /// <summary>
        /// Converts enum values to string for displaying purpose.
        /// </summary>
        /// <param name="value">Value of enum</param>
        /// <param name="targetType">Target type which is type of enum.</param>
        /// <param name="parameter">Passed only for ConvertBack method.</param>
        /// <param name="culture">Language culture passed.</param>
        /// <returns>String value of enum having passed value.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                // Returns the member name, such as "Running" for that value. A value with no named
                // member gives null. A null or non-enum value throws inside the try and becomes an
                // empty string.
                return Enum.GetName(value.GetType(), value);
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <inheritdoc />
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // One-way only: bindings using this converter cannot write back.
            throw new NotSupportedException();
        }
    }
}
