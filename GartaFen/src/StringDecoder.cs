/// <summary>
/// Accessor of the hidden strings the update installer (AppUpdateInstaller) reads. Their table is
/// not shipped: each id comes back as its own text.
/// </summary>
internal static class StringDecoder
{
    public static string DecodeString(int id) => id.ToString();
}
