/*
 * Computes digest strings over strings, byte arrays, streams, single files or whole directory
 * trees with one chosen hash algorithm. Each public Get method replaces the shared StringBuilder,
 * and the private helpers append each digest byte to it as a two-character formatted piece. A
 * directory is walked recursively in sorted order, and the joined per-file digests are hashed once
 * more as a string.
 */
using System.Security.Cryptography;
using System.Text;
using System.Linq;
using System.IO;
using System;

namespace Common.Crypto
{
	public class Hash
	{
		public enum ServiceProviderEnum
		{
			SHA1 = 0,
			SHA256 = 1,
			SHA384 = 2,
			SHA512 = 3,
			MD5 = 4
		}

		private HashAlgorithm hashAlg;

		private StringBuilder sb;

		public Hash()
		{
			hashAlg = new SHA1Managed();
		}

		/// <summary>
		/// An enum value outside the five listed members matches no case, so hashAlg is left unset.
		/// </summary>
		public Hash(ServiceProviderEnum serviceProvider)
		{
			switch (serviceProvider)
			{
			case ServiceProviderEnum.MD5:
				hashAlg = new MD5CryptoServiceProvider();
				break;
			case ServiceProviderEnum.SHA1:
				hashAlg = new SHA1CryptoServiceProvider();
				break;
			case ServiceProviderEnum.SHA256:
				hashAlg = new SHA256CryptoServiceProvider();
				break;
			case ServiceProviderEnum.SHA384:
				hashAlg = new SHA384CryptoServiceProvider();
				break;
			case ServiceProviderEnum.SHA512:
				hashAlg = new SHA512CryptoServiceProvider();
				break;
			}
		}

		/// <summary>
		/// The name is upper-cased before lookup; a null name throws at ToUpper, and the cast
		/// throws if the created object is not a HashAlgorithm.
		/// </summary>
		public Hash(string serviceProviderName)
		{
			try
			{
				hashAlg = (HashAlgorithm)CryptoConfig.CreateFromName(serviceProviderName.ToUpper());
			}
			catch
			{
				throw;
			}
		}

		/// <summary>
		/// Subdirectories are visited before files, and both are sorted, so the same tree always
		/// gives the same concatenation order.
		/// </summary>
		private void ComputeHashOverFolder(string fileName)
		{
			foreach (string item in Directory.GetDirectories(fileName).OrderBy((string i) => i))
			{
				ComputeHashOverFolder(item);
			}
			foreach (string item2 in Directory.GetFiles(fileName).OrderBy((string i) => i))
			{
				ComputeHashOverFile(item2);
			}
		}

		private void ComputeHashOverFile(string fileName)
		{
			FileStream fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read);
			try
			{
				ComputeHashOverStream(fileStream);
				fileStream.Close();
			}
			finally
			{
				((IDisposable)fileStream).Dispose();
			}
		}

		/// <summary>
		/// The position is reset to zero before hashing so the whole stream is hashed, and reset
		/// again afterwards so the caller can reread it; the stream must be seekable.
		/// </summary>
		private void ComputeHashOverStream(Stream stream)
		{
			stream.Position = 0L;
			byte[] array = hashAlg.ComputeHash(stream);
			foreach (byte b in array)
			{
				// PadLeft makes sure each byte takes two characters, so a single-digit result
				// gains a leading '0'.
				sb.Append(b.ToString(ResourceDecoder.DecodeString(-423998326)).PadLeft(2, '0'));
			}
			stream.Position = 0L;
		}

		public string GetHashOverFolder(string path)
		{
			sb = new StringBuilder();
			ComputeHashOverFolder(path);
			// The sb.ToString() argument is evaluated before GetHashOverString replaces sb, so the
			// per-file digests are read intact.
			string result = GetHashOverString(sb.ToString());
			return result;
		}

		public string GetHashOverFile(string fileName)
		{
			sb = new StringBuilder();
			ComputeHashOverFile(fileName);
			string result = sb.ToString();
			return result;
		}

		public string GetHashOverBytes(byte[] bytes)
		{
			Stream stream = new MemoryStream(bytes);
			string hashOverStream = GetHashOverStream(stream);
			return hashOverStream;
		}

		public string GetHashOverStream(Stream stream)
		{
			sb = new StringBuilder();
			ComputeHashOverStream(stream);
			string result = sb.ToString();
			return result;
		}

		public string GetHashOverString(string value)
		{
			string hashOverString = GetHashOverString(value, null);
			return hashOverString;
		}

		public string GetHashOverString(string value, string salt)
		{
			sb = new StringBuilder();
			// Salt is prepended and a null salt adds nothing; UTF-8 gives every character its own bytes.
			MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(salt + value));
			ComputeHashOverStream(stream);
			string result = sb.ToString();
			return result;
		}
	}
}
