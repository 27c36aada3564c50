using System;
using System.Security.Cryptography;
using System.Text;

namespace Common.Crypto
{
	/// <summary>
	/// Gera valores aleatórios.
	/// </summary>
	public static class RandomHelper
	{
		/// <summary>
		/// One shared generator is used so that calls in quick succession do not repeat sequences.
		/// Random is not meant for concurrent use from several threads.
		/// </summary>
		private static Random rnd = new Random();

		/// <summary>
		/// Gera uma string com letras aleatórias com a quantidade definida no parâmetro
		/// </summary>
		/// <param name="size">Quantidade de caracteres gerados aleatoriamente</param>
		public static string RandomString(int size, bool lowerCase)
		{
			var builder = new StringBuilder();
			var ascii = lowerCase ? 97 : 65;

			for (var i = 0; i < size; i++)
			{
				// 26 * NextDouble() lies in [0, 26), so after flooring and adding 97 or 65 the
				// result is 'a' to 'z' or 'A' to 'Z'.
				builder.Append((char)Math.Floor(26 * rnd.NextDouble() + ascii));
			}

			return builder.ToString();
		}

		/// <summary>
		/// Gera uma string com números aleatórios com a quantidade definida no parâmetro
		/// </summary>
		/// <param name="size">Quantidade de caracteres gerados aleatoriamente</param>
		public static string RandomStringNumber(int size)
		{
			var builder = new StringBuilder();

			for (var i = 0; i < size; i++)
			{
				// The upper bound of Next is exclusive, so '9' + 1 is needed for '9' to be
				// produced.
				builder.Append(Convert.ToChar(rnd.Next('0', '9' + 1)));
			}

			return builder.ToString();
		}

		/// <summary>
		/// Gera uma string com caracteres hexadecimais aleatórios com a quantidade definida no parâmetro
		/// </summary>
		/// <param name="size">Quantidade de caracteres gerados aleatoriamente</param>
		public static string RandomStringHex(int size)
		{
			StringBuilder result = new StringBuilder();
			char[] characters = "ABCDEF0123456789".ToCharArray();

			// The exclusive upper bound gives indices 0 to 15, covering the whole table.
			foreach (int i in RandomNumber(0, characters.Length, size))
			{
				if (RandomBool())
				{
					result.Append(characters[i].ToString().ToUpper());
				}
				else
				{
					result.Append(characters[i]);
				}
			}

			return result.ToString();
		}

		/// <summary>
		/// Gera uma string com uma senha aleatória com a quantidade definida no parâmetro
		/// </summary>
		/// <param name="size">Quantidade de caracteres gerados aleatoriamente</param>
		/// <returns></returns>
		public static string RandomPassword(int size)
		{
			string allowedChars = "abcdefghijkmnopqrstuvwxyz";
			allowedChars += "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
			allowedChars += "0123456789";

			int minChar = 0;
			int maxChar = allowedChars.Length;

			var strReturnPassword = new StringBuilder(size);

			for (int i = 0; i < size; i++)
			{
				// The cryptographic generator is used here, unlike the other methods. Its upper
				// bound is exclusive, so every index of the 61-character alphabet can be picked.
				strReturnPassword.Append(allowedChars[RandomNumberGenerator.GetInt32(minChar, maxChar)]);
			}

			return strReturnPassword.ToString();
		}

		/// <summary>
		/// Gera lista de números randômicos
		/// </summary>
		/// <param name="Minimal">Número mínimo gerado aleatoriamente </param>
		/// <param name="Maximal">Número máximo gerado aleatoriamente</param>
		public static int RandomNumber(int Minimal, int Maximal)
		{
			// Maximal is exclusive: RandomNumber(1, 10) returns 1 to 9.
			return rnd.Next((Minimal), (Maximal));
		}

		/// <summary>
		/// Gera lista de números randômicos
		/// </summary>
		/// <param name="Minimal">Número mínimo gerado aleatoriamente </param>
		/// <param name="Maximal">Número máximo gerado aleatoriamente</param>
		/// <param name="size">Quantidade de números gerados aleatoriamente </param>
		/// <returns></returns>
		public static int[] RandomNumber(int Minimal, int Maximal, int size)
		{
			var result = new int[size];
			for (int s = 0; s < size; s++)
			{
				result[s] = rnd.Next((Minimal), (Maximal));
			}

			return result;
		}

		/// <summary>
		/// Gera um boleano randômico
		/// </summary>
		public static bool RandomBool()
		{
			// This is true only when the value is strictly above 0.5.
			return rnd.NextDouble() > .5;
		}

		/// <summary>
		/// Gera uma Cor randômica
		/// </summary>
		/// <returns></returns>
		public static System.Drawing.Color RandomColor()
		{
			// Each channel is 0 to 255, and this overload of FromArgb sets alpha to 255, so the
			// colour is always opaque.
			return System.Drawing.Color.FromArgb(rnd.Next(256), rnd.Next(256), rnd.Next(256));
		}
	}
}
