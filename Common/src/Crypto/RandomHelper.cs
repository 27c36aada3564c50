/*
 * Builds random letter, digit and character strings, integers, booleans and colours from one
 * shared System.Random instance. RandomPassword alone draws its indices from the cryptographic
 * RandomNumberGenerator.
 */
using System.Drawing;
using System;
using System.Security.Cryptography;
using System.Text;

namespace Common.Crypto
{
	public static class RandomHelper
	{
		private static Random r = new Random();

		public static string RandomString(int size, bool lowerCase)
		{
			StringBuilder stringBuilder = new StringBuilder();
			// The base is 65 ('A') or 97 ('a'); 26 * NextDouble() lies in [0, 26) and truncates to
			// 0..25, so 0.5 gives 13 + 65 = 78, 'N'.
			int num = ((!lowerCase) ? 65 : 97);
			for (int i = 0; i < size; i++)
			{
				stringBuilder.Append((char)(ushort)(26.0 * r.NextDouble() + (double)num));
			}
			string result = stringBuilder.ToString();
			return result;
		}

		public static string RandomStringNumber(int size)
		{
			StringBuilder stringBuilder = new StringBuilder();
			for (int i = 0; i < size; i++)
			{
				// The upper bound is exclusive, so codes 48..57 give only '0' to '9'.
				stringBuilder.Append(Convert.ToChar(r.Next(48, 58)));
			}
			string result = stringBuilder.ToString();
			return result;
		}

		public static string RandomStringHex(int size)
		{
			StringBuilder stringBuilder = new StringBuilder();
			char[] array = ResourceDecoder.DecodeString(-423998333).ToCharArray();
			int maximal = array.Length;
			// Indices span 0 to the decoded alphabet's length minus one, and RandomBool then
			// decides per character whether it is upper-cased.
			int[] array2 = RandomNumber(0, maximal, size);
			for (int i = 0; i < array2.Length; i++)
			{
				bool flag = RandomBool();
				if (flag)
				{
					stringBuilder.Append(array[array2[i]].ToString().ToUpper());
				}
				else
				{
					stringBuilder.Append(array[array2[i]]);
				}
			}
			string result = stringBuilder.ToString();
			return result;
		}

		public static string RandomPassword(int size)
		{
			string text = ResourceDecoder.DecodeString(-423998294);
			int minValue = 0;
			int maxValue = text.Length;
			StringBuilder stringBuilder = new StringBuilder(size);
			for (int i = 0; i < size; i++)
			{
				// GetInt32 excludes maxValue, so every index stays inside text.
				stringBuilder.Append(text[RandomNumberGenerator.GetInt32(minValue, maxValue)]);
			}
			string result = stringBuilder.ToString();
			return result;
		}

		public static int RandomNumber(int Minimal, int Maximal)
		{
			int result = r.Next(Minimal, Maximal);
			return result;
		}

		public static int[] RandomNumber(int Minimal, int Maximal, int size)
		{
			int[] array = new int[size];
			for (int i = 0; i < size; i++)
			{
				array[i] = r.Next(Minimal, Maximal);
			}
			return array;
		}

		public static bool RandomBool()
		{
			// A strict comparison makes exactly 0.5 return false.
			bool result = r.NextDouble() > 0.5;
			return result;
		}

		public static Color RandomColor()
		{
			// Next(256) gives 0..255 per channel; this overload of FromArgb sets alpha to 255.
			Color result = Color.FromArgb(r.Next(256), r.Next(256), r.Next(256));
			return result;
		}
	}
}
