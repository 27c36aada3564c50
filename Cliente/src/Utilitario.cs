/*
 * Checks an 11-digit document number against its two mod-11 check digits, stores formatted values
 * as length-limited parameters through IParametroDAO, and resolves text by integer id through
 * StringDecoder. Every format string, separator and parameter key here comes from
 * StringDecoder.GetString, which serves a cached string or decodes it on first request. Decompress
 * expands a back-reference encoded byte stream into a buffer whose size is already known.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using BO.GartaFen.DAO;
using BO.GartaFen.Entities;
using GALMEZA.Cliente.Arquivos;

internal sealed class UserDataValidator
{
	public static bool IsValid(string document)
	{
		int digit = 0;
		string digits = string.Empty;
		int sum = 0;
		int i = 0;
		int j = 0;
		string checkDigits = string.Empty;
		int k = 0;
		int[] firstWeights = new int[]
		{
			10,
			9,
			8,
			7,
			6,
			5,
			4,
			3,
			2
		};
		int[] secondWeights = new int[]
		{
			11,
			10,
			9,
			8,
			7,
			6,
			5,
			4,
			3,
			2
		};
		document = document.Trim();
		document = document.Replace(StringDecoder.GetString(-476434247), string.Empty).Replace(StringDecoder.GetString(-476434303), string.Empty);
		bool result;
		// Rejects any input that, after trimming and removing the two decoded strings, is not
		// exactly eleven ASCII digits.
		if (document.Length != 11 || document.Any(c => c < '0' || c > '9'))
		{
			result = false;
		}
		else
		{
			digits = document.Substring(0, 9);
			for (i = 0; i < 9; i++)
			{
				sum += int.Parse(digits[i].ToString()) * firstWeights[i];
			}
			// A remainder below 2 gives check digit 0, otherwise 11 minus the remainder; e.g. a
			// sum of 295 leaves 9, so the digit is 2.
			digit = sum % 11;
			if (digit < 2)
			{
				digit = 0;
			}
			else
			{
				digit = 11 - digit;
			}
			checkDigits = digit.ToString();
			// The first check digit is appended so the second pass weights all ten digits from 11
			// down to 2.
			digits += checkDigits;
			sum = 0;
			for (j = 0; j < 10; j++)
			{
				sum += int.Parse(digits[j].ToString()) * secondWeights[j];
			}
			digit = sum % 11;
			if (digit < 2)
			{
				digit = 0;
			}
			else
			{
				digit = 11 - digit;
			}
			checkDigits += digit.ToString();
			if (!document.EndsWith(checkDigits))
			{
				result = false;
			}
			else
			{
				// Eleven copies of the first character are compared with the input so numbers made
				// of one repeated digit are rejected, since they pass both checksum steps.
				digits = string.Empty;
				for (k = 0; k < 11; k++)
				{
					digits += document.Substring(0, 1);
				}
				result = !document.Equals(digits);
			}
		}
		return result;
	}
}

internal sealed class TransactionRecorder
{
	public TransactionRecorder()
	{
	}

	public void SetValueMax10(string value, IParametroDAO parameterDao)
	{
		// Only this setter passes the value through Util.Truncate with 9 before storing it under a
		// limit of 10; the other setters pass the value unchanged with their own limit.
		Parametro.SetParametro(parameterDao, StringDecoder.GetString(-476433364), Util.Truncate(value, 9), 10);
	}

	public void SetValueMax15(string value, IParametroDAO parameterDao)
	{
		Parametro.SetParametro(parameterDao, StringDecoder.GetString(-476433359), value, 15);
	}

	public void SetValueMax20(string value, IParametroDAO parameterDao)
	{
		Parametro.SetParametro(parameterDao, StringDecoder.GetString(-476433402), value, 20);
	}

	public void SetValueMax25(string value, IParametroDAO parameterDao)
	{
		Parametro.SetParametro(parameterDao, StringDecoder.GetString(-476433390), value, 25);
	}

	public void SetValueMax30(string value, IParametroDAO parameterDao)
	{
		Parametro.SetParametro(parameterDao, StringDecoder.GetString(-476433183), value, 30);
	}

	public void SetValueMax35(string value, IParametroDAO parameterDao)
	{
		Parametro.SetParametro(parameterDao, StringDecoder.GetString(-476433164), value, 35);
	}

	public void SetValueMax40(string value, IParametroDAO parameterDao)
	{
		Parametro.SetParametro(parameterDao, StringDecoder.GetString(-476433157), value, 40);
	}

	public string BuildAndStore(string prefix, string code, string reference, IParametroDAO parameterDao)
	{
		string result;
		// Picks one of three decoded format strings: with no reference, with the whole reference,
		// or with only its last 18 characters, so a 25-character reference keeps characters 7 to
		// 24.
		if (string.IsNullOrEmpty(reference))
		{
			result = string.Format(StringDecoder.GetString(-476433207), prefix, Util.Truncate(code, 4));
		}
		else if (reference.Length <= 18)
		{
			result = string.Format(StringDecoder.GetString(-476433234), prefix, Util.Truncate(code, 4), reference);
		}
		else
		{
			result = string.Format(StringDecoder.GetString(-476433272), prefix, Util.Truncate(code, 4), reference.Substring(reference.Length - 18, 18));
		}
		// The formatted text is stored under a decoded key with 1 and also returned to the caller.
		Parametro.SetParametro(parameterDao, StringDecoder.GetString(-476433546), result, 1);
		return result;
	}
}

internal static partial class StringDecoder
{
	private static int state;

	private static int key;

	private static StringDecoder.ResourceOptions options;

	private static byte[] publicKeyToken;

	/// <summary>
	/// Decoded strings keyed by id; it is created in the static constructor, before GetString can
	/// read it.
	/// </summary>
	private static ConcurrentDictionary<int, string> cache;

	private static int hash;

	private static byte[] keyBytes;

	private static short keyLength;

	private static StringDecoder.ResourceReader reader;

	[MethodImpl(MethodImplOptions.NoInlining)]
	static StringDecoder()
	{
		int seed = -1164478980;
		int offset = seed + -116775593;
		StringDecoder.cache = new ConcurrentDictionary<int, string>();
		StringDecoder.options |= StringDecoder.ResourceOptions.Initialized;
		StringDecoder.key += ~-~-(-~~-~((355752536 ^ seed) - offset));
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static string GetString(int id)
	{
		string result;
		if (!StringDecoder.cache.TryGetValue(id, out result))
		{
			result = StringDecoder.DecodeString(id, true);
		}
		return result;
	}

	private static AssemblyName GetAssemblyName(Assembly assembly)
	{
		AssemblyName result;
		try
		{
			result = assembly.GetName();
		}
		catch
		{
			// If GetName throws, the name is rebuilt by parsing FullName instead.
			result = new AssemblyName(assembly.FullName);
		}
		return result;
	}

	/// <summary>
	/// An empty token is returned as null, so a name with no token and one with an empty token look
	/// the same to callers.
	/// </summary>
	private static byte[] GetPublicKeyToken(AssemblyName assemblyName)
	{
		byte[] token = assemblyName.GetPublicKeyToken();
		if (token != null && token.Length == 0)
		{
			token = null;
		}
		return token;
	}

	private static void Decompress(byte[] source, int offset, byte[] target)
	{
		int written = 0;
		int mask = 128;
		int flags = 0;
		int length = target.Length;
		while (written < length)
		{
			// mask moves one bit per item; when it reaches 256 a new flag byte is read, giving
			// flags for the next eight items, lowest bit first.
			if ((mask <<= 1) == 256)
			{
				mask = 1;
				flags = source[offset++];
			}
			if ((flags & mask) != 0)
			{
				// A set flag means a two-byte back-reference: the top six bits of the first byte
				// plus 3 give the length (3 to 66), the low 10 bits of both bytes the distance;
				// e.g. bytes 0x0C 0x05 copy 6 bytes from 5 back.
				int count = (source[offset] >> 2) + 3;
				int distance = (source[offset] << 8 | source[offset + 1]) & 1023;
				offset += 2;
				int from = written - distance;
				// A distance reaching before the start of the output ends decoding early, leaving
				// the rest of target unwritten.
				if (from < 0)
				{
					return;
				}
				// Copying byte by byte lets a distance shorter than the length repeat recently
				// written output.
				while (--count >= 0 && written < length)
				{
					target[written++] = target[from++];
				}
			}
			else
			{
				// A clear flag copies one literal byte from the source.
				target[written++] = source[offset++];
			}
		}
	}

	private sealed class ResourceReader
	{
		public ResourceReader(Stream stream)
		{
			this.stream = stream;
			this.buffer = new byte[4];
		}

		private Stream stream;

		private byte[] buffer;
	}
}
