/*
 * String helpers for suffixes, enum parsing and hex text, with sort-column settings (name,
 * direction, optional flag) alongside.
 */
using System;
using System.Text;

namespace Common.Extensions
{
    public static partial class Extensions
    {
        public static string EnsureEndsWith(this string valor, string sufixo)
        {
            // Ordinal comparison, so "abc" with suffix "ABC" becomes "abcABC".
            return valor.EndsWith(sufixo, StringComparison.Ordinal) ? valor : valor + sufixo;
        }

        /// <summary>
        /// Matches member names ignoring case; empty or unknown text gives valorPadrao.
        /// </summary>
        public static TEnum ToEnum<TEnum>(this string valor, TEnum valorPadrao) where TEnum : struct
        {
            // Enum.TryParse also accepts numeric text such as "7" even when no member has that
            // value, and comma-separated names.
            return Enum.TryParse(valor, true, out TEnum resultado) ? resultado : valorPadrao;
        }

        /// <summary>
        /// Upper-case hex of the UTF-8 bytes.
        /// </summary>
        public static string ToHex(this string valor)
        {
            return Encoding.UTF8.GetBytes(valor).ToHex();
        }

        /// <summary>
        /// The string overload hands its UTF-8 bytes here; "A" becomes "41".
        /// </summary>
        public static string ToHex(this byte[] valor)
        {
            return Convert.ToHexString(valor);
        }
    }

    public class SortColumn
    {
        public string Name { get; set; }
        public SortDirection Order { get; set; }
        public bool Optional { get; set; }
    }

    public enum SortDirection
    {
        Ascending,
        Descending
    }
}
