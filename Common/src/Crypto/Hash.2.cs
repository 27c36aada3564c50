using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace Common.Crypto
{
	/// <summary>
	/// The <see cref="Hash"/> class.
	/// </summary>
	public class Hash
	{
		/// <summary>
		/// ServiceProviderEnum
		/// </summary>
		public enum ServiceProviderEnum
		{
			/// <summary>
			/// SHA1
			/// </summary>
			SHA1 = 0,
			/// <summary>
			/// SHA256
			/// </summary>
			SHA256 = 1,
			/// <summary>
			/// SHA384
			/// </summary>
			SHA384 = 2,
			/// <summary>
			/// SHA512
			/// </summary>
			SHA512 = 3,
			/// <summary>
			/// MD5
			/// </summary>
			MD5 = 4,
			MD5CryptoServiceProvider = MD5
		}

		HashAlgorithm hashProvider;
		StringBuilder SB;

		/// <summary>
		/// Initializes a new instance of the Hash class.
		/// </summary>
		public Hash()
		{
			hashProvider = new SHA1Managed();
		}

		/// <summary>
		/// Initializes a new instance of the Hash class.
		/// </summary>
		/// <param name="serviceProvider"></param>
		public Hash(ServiceProviderEnum serviceProvider)
		{
			switch (serviceProvider)
			{
				case ServiceProviderEnum.MD5:
					hashProvider = new MD5CryptoServiceProvider();
					break;

				case ServiceProviderEnum.SHA1:
					hashProvider = new SHA1CryptoServiceProvider();
					break;

				case ServiceProviderEnum.SHA256:
					hashProvider = new SHA256CryptoServiceProvider();
					break;

				case ServiceProviderEnum.SHA384:
					hashProvider = new SHA384CryptoServiceProvider();
					break;

				case ServiceProviderEnum.SHA512:
					hashProvider = new SHA512CryptoServiceProvider();
					break;
			}
		}

		/// <summary>
		/// Initializes a new instance of the Hash class.
		/// </summary>
		/// <param name="serviceProviderName"></param>
		public Hash(string serviceProviderName)
		{
			try
			{
				// The name is upper-cased before the lookup, so "sha256" and "SHA256" select the
				// same algorithm.
				hashProvider = (HashAlgorithm)CryptoConfig.CreateFromName(serviceProviderName.ToUpper());
			}
			catch
			{
				throw;
			}
		}

		void HashDirectory(string path)
		{
			// Both lists are sorted so the folder hash does not depend on the order the file
			// system returns entries; subfolders are hashed before the files of the same folder.
			string[] subDirectories = Directory.GetDirectories(path).OrderBy(fileName => fileName).ToArray();
			foreach (string subDirectory in subDirectories)
			{
				HashDirectory(subDirectory);
			}
			string[] files = Directory.GetFiles(path).OrderBy(fileName => fileName).ToArray();
			foreach (string file in files)
			{
				HashFile(file);
			}
		}

		void HashFile(string fileName)
		{
			using (FileStream hashFileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read))
			{
				HashStream(hashFileStream);
				hashFileStream.Close();
			}
		}

		void HashStream(Stream stream)
		{
			// Rewinding first makes the digest cover the whole stream, whatever position the
			// caller left it at.
			stream.Position = 0;
			foreach (byte currByte in hashProvider.ComputeHash(stream))
			{
				// Each digest byte becomes two uppercase hex digits, for example 0x0A gives "0A",
				// so a 20-byte SHA1 digest yields 40 characters.
				SB.Append(currByte.ToString("X2").PadLeft(2, '0'));
			}
			// The position is reset again so the caller can reread the stream after hashing.
			stream.Position = 0;
		}

		/// <summary>
		/// GetHashOverFolder
		/// </summary>
		/// <param name="path"></param>
		/// <returns></returns>
		public string GetHashOverFolder(string path)
		{
			// The builder is shared instance state that every public method replaces, so one
			// instance must not be used by several callers at once.
			SB = new StringBuilder();
			HashDirectory(path);
			// The folder result is the hash of the concatenated hex digests of every file, taken
			// with the same algorithm, so it has the same length as a single file hash.
			return GetHashOverString(SB.ToString());
		}

		/// <summary>
		/// GetHashOverFile
		/// </summary>
		/// <param name="fileName"></param>
		/// <returns></returns>
		public string GetHashOverFile(string fileName)
		{
			SB = new StringBuilder();
			HashFile(fileName);
			return SB.ToString();
		}

		/// <summary>
		/// GetHashOverBytes
		/// </summary>
		/// <param name="bytes"></param>
		/// <returns></returns>
		public string GetHashOverBytes(byte[] bytes)
		{
			var stream = new MemoryStream(bytes);

			return GetHashOverStream(stream);
		}

		/// <summary>
		/// GetHashOverStream
		/// </summary>
		/// <param name="stream"></param>
		/// <returns></returns>
		public string GetHashOverStream(Stream stream)
		{
			SB = new StringBuilder();
			HashStream(stream);
			return SB.ToString();
		}

		/// <summary>
		/// GetHashOverString
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		public string GetHashOverString(string value)
		{
			return GetHashOverString(value, null);
		}

		/// <summary>
		/// GetHashOverString
		/// </summary>
		/// <param name="value"></param>
		/// <param name="salt"></param>
		/// <returns></returns>
		public string GetHashOverString(string value, string salt)
		{
			SB = new StringBuilder();

			// The salt is placed before the value, and a null salt concatenates as nothing. UTF-8
			// encoding gives every character its own bytes, and ASCII text encodes as in ASCII.
			MemoryStream MS = new MemoryStream(Encoding.UTF8.GetBytes(salt + value));
			HashStream(MS);
			return SB.ToString();
		}
	}
}
