/// <summary>
/// Accessor of the hidden strings. Their table is not shipped: each id comes back as its own text.
/// </summary>
internal static class StringResources
{
    public static string Get(int id) => id.ToString();

    public static string GetString(int id) => id.ToString();
}
