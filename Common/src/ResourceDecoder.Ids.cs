// The rest of the hidden-string accessor: strings are not decoded; each id is returned as text.
internal static partial class ResourceDecoder
{
	internal static string DecodeString(int id, bool armazenar)
	{
		return id.ToString();
	}
}
