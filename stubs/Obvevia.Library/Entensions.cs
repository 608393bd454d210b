// Stand-in for Obvevia.Library, which can't be had here: the string extensions this project calls.
using System;

namespace Obvevia.Library.Entensions
{
    public static class StringExtensions
    {
        public static string RemoveLineBreaks(this string value)
        {
            return value.Replace("\r", string.Empty).Replace("\n", string.Empty);
        }

        /// <summary>
        /// The fallback is returned when the text is not a date.
        /// </summary>
        public static DateTime ToDate(this string value, DateTime fallback)
        {
            DateTime date;
            return DateTime.TryParse(value, out date) ? date : fallback;
        }
    }
}
