/*
 * Finds the trimmed value of the first name=value pair whose trimmed name equals the key, or null
 * if the text is null or nothing matches.
 */
using Zenriria.Lib.ValueObjects.Enums;

public static class KeyValueExtensions
{
    public static string GetValue(this string text, PWINFO key)
    {
        return GetValue(text, key.ToString());
    }

    public static string GetValue(this string text, string key)
    {
        if (text == null)
        {
            return null;
        }

        // Every occurrence of a decoded string is removed from the key before matching.
        key = key.Replace(StringDecoder.DecodeString(-1820058913), string.Empty);
        foreach (string pair in text.Split(new[] { StringDecoder.DecodeString(-1820058899) }, System.StringSplitOptions.None))
        {
            try
            {
                string name = pair.Split('=', System.StringSplitOptions.None)[0];
                // A pair without '=' throws here and is skipped by the empty catch; for "a=b=c"
                // the value is "b".
                string value = pair.Split('=', System.StringSplitOptions.None)[1];
                // The comparison is case-sensitive and trims only the name, not the key.
                if (string.Equals(name.Trim(), key))
                {
                    return value.Trim();
                }
            }
            catch
            {
            }
        }

        return null;
    }
}
