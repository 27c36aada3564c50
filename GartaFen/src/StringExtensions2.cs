/*
 * Reads values back out of the "<New Info KEY = value" text that ProcessResults builds.
 */
using System;
using Zenriria.Lib.ValueObjects.Enums;

public static class StringExtensions2
{
    public static string GetValue(this string str, PWINFO string_info)
    {
        return GetValueByKey(str, string_info.ToString());
    }

    /// <summary>
    /// Strips "PW_" from the key and matches it against the trimmed text before the first '=' in
    /// each piece. Returns the text between the first and second '='. Pieces without '=' are
    /// skipped, and the result is null if nothing matches.
    /// </summary>
    public static string GetValueByKey(this string str, string string_info)
    {
        if (str == null) return null;
        string_info = string_info.Replace("PW_", string.Empty);
        string[] str_entrada = str.Split(new string[] { "<New Info" }, StringSplitOptions.None);
        foreach (string str_sub_entradas in str_entrada)
        {
            try
            {
                String str_field = str_sub_entradas.Split('=')[0];
                String str_value = str_sub_entradas.Split('=')[1];
                if (String.Equals(str_field.Trim(), string_info))
                    return str_value.Trim();
            }
            catch { }
        }
        return null;
    }
}
