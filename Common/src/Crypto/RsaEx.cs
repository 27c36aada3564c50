using System.Security.Cryptography;
using System.Text;

namespace Common.Crypto
{
    /// <summary>
    /// RSA over a key given as .NET XML (&lt;RSAKeyValue&gt;).
    /// </summary>
    public class RsaEx
    {
        private readonly RSA rsa;

        public RsaEx(string chaveXml, int tamanhoChave)
        {
            rsa = RSA.Create(tamanhoChave);
            rsa.FromXmlString(chaveXml);
        }

        /// <summary>
        /// Encrypts the UTF-8 bytes of the text, with OAEP (SHA-1) padding or else PKCS#1 v1.5.
        /// </summary>
        public byte[] Encrypt(string texto, bool fOAEP)
        {
            return rsa.Encrypt(Encoding.UTF8.GetBytes(texto), fOAEP ? RSAEncryptionPadding.OaepSHA1 : RSAEncryptionPadding.Pkcs1);
        }
    }
}
