/*
 * Checks helpers from Common and Zenriria.Lib: file hashing, version-number alignment, the
 * hardware UID, and Authenticode verification. The signing test builds a self-signed code-signing
 * certificate and signs a copy of a built assembly with AssinarPe. It trusts that certificate in
 * the current user's root store only while Verify runs, checking it against the expected signer
 * name. AssinarPe lays out the certificate table and digest in the form that
 * FileInspector.ReadSignatures and AuthenticodeHash read back.
 */
using System;
using System.Buffers.Binary;
using System.Formats.Asn1;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.Pkcs;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using Common.Crypto;
using Common.Util;
using Common.Windows;
using Xunit;

namespace Tests
{
    public class CommonTests
    {
        [Fact]
        public void Hash_OverFile_GivesUpperCaseHexDigestOfContents()
        {
            string arquivo = Path.GetTempFileName();
            try
            {
                File.WriteAllText(arquivo, "abc", Encoding.ASCII);
                // The expected values are the standard MD5 and SHA-1 digests of "abc". The
                // 40-digit second value shows that the parameterless Hash uses SHA-1, and both
                // show upper-case hex output.
                Assert.Equal("900150983CD24FB0D6963F7D28E17F72", new Hash(Hash.ServiceProviderEnum.MD5CryptoServiceProvider).GetHashOverFile(arquivo));
                Assert.Equal("A9993E364706816ABA3E25717850C26C9CD0D89D", new Hash().GetHashOverFile(arquivo));
            }
            finally
            {
                File.Delete(arquivo);
            }
        }

        /// <summary>
        /// Dots are dropped and both digit strings are cut to the shorter length. For example,
        /// "1.2.10" and "1.3" become 1210 and 13, cut to two digits as 12 and 13. An empty version
        /// gives 0 for both.
        /// </summary>
        [Theory]
        [InlineData("1.2.10", "1.3", 12, 13)]
        [InlineData("2.0.1", "2.0.1", 201, 201)]
        [InlineData("", "1.0", 0, 0)]
        public void VersionSameFormat_CutsBothToTheShorterDigitCount(string v1, string v2, long esperado1, long esperado2)
        {
            Common.Util.Util.VersionSameFormat(v1, v2, out long n1, out long n2);
            Assert.Equal(esperado1, n1);
            Assert.Equal(esperado2, n2);
        }

        [Fact]
        public void GenerateUID_IsStableAndDecodesToTheHashOfNameAndHardware()
        {
            string uid = HardwareInfo.GenerateUID("GartaFen");

            Assert.Equal(uid, HardwareInfo.GenerateUID("GartaFen"));
            Assert.True(HardwareInfo.ValidateUIDFormat(uid));
            // Off Windows the WMI values are empty, so only the name is hashed.
            if (!OperatingSystem.IsWindows())
                Assert.Equal(MD5.HashData(Encoding.UTF8.GetBytes("GartaFen")), HardwareInfo.GetUIDInBytes(uid));
        }

        [Fact]
        public void VerifyFile_RefusesAnUnsignedFileAndDeletesIt()
        {
            string arquivo = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".dll");
            // The copy is unsigned, so VerifyFile must throw and also remove the file, which the
            // second assertion checks.
            File.Copy(typeof(Util).Assembly.Location, arquivo);
            try
            {
                Assert.Throws<Zenriria.Lib.Exceptions.SignatureExceptions>(() => Zenriria.Lib.Helpers.AuthenticodeSignature.VerifyFile(arquivo));
                Assert.False(File.Exists(arquivo));
            }
            finally
            {
                File.Delete(arquivo);
            }
        }

        [Fact]
        public void Verify_AcceptsAFileSignedByTheExpectedSignerUnderATrustedRoot()
        {
            string arquivo = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".dll");
            File.Copy(typeof(Util).Assembly.Location, arquivo);
            using (RSA rsa = RSA.Create(2048))
            using (X509Store raizes = new X509Store(StoreName.Root, StoreLocation.CurrentUser))
            {
                // The subject's common name must match the signer name that Verify is given below.
                CertificateRequest pedido = new CertificateRequest("CN=EXEMPLO SOLUCOES DIGITAIS", rsa, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
                // The code-signing usage is required, because FileInspector.Check builds the chain
                // with that application policy.
                pedido.CertificateExtensions.Add(new X509EnhancedKeyUsageExtension(new OidCollection { new Oid("1.3.6.1.5.5.7.3.3") }, false));
                // A validity window from yesterday to tomorrow keeps the current time, which is
                // used as the verification time when no timestamp exists, inside the certificate's
                // life.
                using (X509Certificate2 certificado = pedido.CreateSelfSigned(DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddDays(1)))
                using (X509Certificate2 raiz = X509CertificateLoader.LoadCertificate(certificado.RawData))
                {
                    AssinarPe(arquivo, certificado);
                    // The self-made certificate is trusted only for the length of the check.
                    raizes.Open(OpenFlags.ReadWrite);
                    raizes.Add(raiz);
                    try
                    {
                        Assert.True(Zenriria.Lib.Helpers.AuthenticodeSignature.Verify(arquivo, "EXEMPLO SOLUCOES DIGITAIS"));
                    }
                    finally
                    {
                        // Removed in finally so the self-made root never stays trusted after the
                        // test, pass or fail.
                        raizes.Remove(raiz);
                        File.Delete(arquivo);
                    }
                }
            }
        }

        /// <summary>
        /// Appends a certificate table with one WIN_CERTIFICATE holding a PKCS#7 signature over the file's
        /// SHA-256 Authenticode digest (file without checksum, table directory entry and table).
        /// </summary>
        private static void AssinarPe(string arquivo, X509Certificate2 certificado)
        {
            byte[] pe = File.ReadAllBytes(arquivo);
            // Rounding the length up to a multiple of 8 makes the appended table start 8-aligned.
            // The zero padding is part of the hashed file.
            Array.Resize(ref pe, (pe.Length + 7) & ~7);
            // The offset at 0x3C points to the "PE\0\0" signature; adding 4 bytes of signature and
            // the 20-byte COFF header gives the optional header.
            int opcional = BinaryPrimitives.ReadInt32LittleEndian(pe.AsSpan(0x3C)) + 24;
            int checksum = opcional + 64;
            // Data directories start at 112 bytes into a PE32+ optional header (magic 0x20B) or 96
            // bytes into a PE32 one. Each entry is 8 bytes, so entry 4, the certificate table,
            // sits 32 bytes further on.
            int diretorio = opcional + (BinaryPrimitives.ReadUInt16LittleEndian(pe.AsSpan(opcional)) == 0x20B ? 112 : 96) + 4 * 8;
            byte[] digest;
            using (IncrementalHash hash = IncrementalHash.CreateHash(HashAlgorithmName.SHA256))
            {
                // The digest skips the 4-byte checksum and the 8-byte directory entry, then runs
                // to the end because no table exists yet. FileInspector hashes the same bytes once
                // the table sits at the old file length.
                hash.AppendData(pe, 0, checksum);
                hash.AppendData(pe, checksum + 4, diretorio - checksum - 4);
                hash.AppendData(pe, diretorio + 8, pe.Length - diretorio - 8);
                digest = hash.GetHashAndReset();
            }

            // SpcIndirectDataContent { SpcPeImageData, DigestInfo { sha256, digest } }
            AsnWriter conteudo = new AsnWriter(AsnEncodingRules.DER);
            using (conteudo.PushSequence())
            {
                // The first element is an SpcPeImageData type with no value; Check skips it with
                // ReadEncodedValue and reads only the DigestInfo after it.
                using (conteudo.PushSequence()) conteudo.WriteObjectIdentifier("1.3.6.1.4.1.311.2.1.15");
                using (conteudo.PushSequence())
                {
                    using (conteudo.PushSequence()) conteudo.WriteObjectIdentifier("2.16.840.1.101.3.4.2.1");
                    conteudo.WriteOctetString(digest);
                }
            }
            // The content type must be SpcIndirectData, or Check answers BadSignature before
            // looking at the digest.
            SignedCms cms = new SignedCms(new ContentInfo(new Oid("1.3.6.1.4.1.311.2.1.4"), conteudo.Encode()));
            cms.ComputeSignature(new CmsSigner(certificado));
            byte[] assinatura = cms.Encode();

            // dwLength counts the header and signature without padding, while the entry is padded
            // to 8. For example, a 1001-byte signature gives dwLength 1009 in a 1016-byte entry.
            byte[] entrada = new byte[(8 + assinatura.Length + 7) & ~7];
            BinaryPrimitives.WriteInt32LittleEndian(entrada, 8 + assinatura.Length);
            BinaryPrimitives.WriteUInt16LittleEndian(entrada.AsSpan(4), 0x0200);
            BinaryPrimitives.WriteUInt16LittleEndian(entrada.AsSpan(6), 2);
            assinatura.CopyTo(entrada, 8);
            // These directory bytes are written after hashing, but they lie in the excluded range,
            // so the digest stays valid. The table's address is the padded file length, a file
            // offset.
            BinaryPrimitives.WriteInt32LittleEndian(pe.AsSpan(diretorio), pe.Length);
            BinaryPrimitives.WriteInt32LittleEndian(pe.AsSpan(diretorio + 4), entrada.Length);
            using (FileStream saida = File.Create(arquivo))
            {
                saida.Write(pe);
                saida.Write(entrada);
            }
        }
    }
}
