/*
 * Caches decoded strings by integer id in a ConcurrentDictionary; a cache miss is passed to the
 * two-argument DecodeString overload.
 */
using System.Runtime.CompilerServices;
using System.Collections.Concurrent;

internal static partial class ResourceDecoder
{
	private static ConcurrentDictionary<int, string> cache;

	[MethodImpl(MethodImplOptions.NoInlining)]
	static ResourceDecoder()
	{
		cache = new ConcurrentDictionary<int, string>();
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static string DecodeString(int id)
	{
		if (cache.TryGetValue(id, out string value))
		{
			return value;
		}
		return DecodeString(id, true);
	}
}
