// Stand-in for the AuthenticodeExaminer package (not served on NuGet here), written from its callers
// (001 Util/AuthenticodeSignature.cs, 010 Helpers/AuthenticodeSignature.cs): FileInspector,
// Validate(RevocationChecking.Offline), SignatureCheckResult, GetSignatures().SigningCertificate.
// It reads the Authenticode certificate table of a PE file (WIN_CERTIFICATE entries holding PKCS#7
// SignedData), checks each signature, that the digest it signs matches the file's Authenticode hash,
// and that the signing certificate chains to a trusted root for code signing (revocation from
// local caches only).
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.Formats.Asn1;
using System.Linq;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.Pkcs;
using System.Security.Cryptography.X509Certificates;

namespace AuthenticodeExaminer
{
    public enum RevocationChecking
    {
        Offline
    }

    public enum SignatureCheckResult
    {
        Valid,
        NoSignature,
        BadSignature,
        BadDigest,
        UntrustedCertificate
    }

    public class Signature
    {
        internal Signature(SignedCms cms)
        {
            // Authenticode SignedData has exactly one signer.
            if (cms.SignerInfos.Count != 1) throw new CryptographicException("Expected one signer, found " + cms.SignerInfos.Count);
            Cms = cms;
            SigningCertificate = cms.SignerInfos[0].Certificate;
        }

        internal SignedCms Cms { get; }

        public X509Certificate2 SigningCertificate { get; }
    }

    public class FileInspector
    {
        private const string SpcIndirectData = "1.3.6.1.4.1.311.2.1.4";
        private const string Rfc3161Timestamp = "1.3.6.1.4.1.311.3.3.1";
        private const string CodeSigning = "1.3.6.1.5.5.7.3.3";
        private const ushort PkcsSignedData = 2;

        private readonly string path;

        public FileInspector(string path)
        {
            this.path = path;
        }

        /// <summary>
        /// Valid only when the file has at least one signature and every one of them passes.
        /// </summary>
        public SignatureCheckResult Validate(RevocationChecking revocationChecking)
        {
            // The revocationChecking argument is never read in this stub, because Check always
            // builds its chain in offline revocation mode. The AuthenticodeExaminer library
            // instead hands the chosen mode on to its trust check.
            byte[] file = File.ReadAllBytes(path);
            List<Signature> signatures;
            try
            {
                signatures = ReadSignatures(file).ToList();
            }
            catch (Exception ex) when (ex is CryptographicException || ex is AsnContentException)
            {
                return SignatureCheckResult.BadSignature;
            }
            if (signatures.Count == 0) return SignatureCheckResult.NoSignature;

            foreach (Signature signature in signatures)
            {
                SignatureCheckResult result = Check(file, signature.Cms);
                if (result != SignatureCheckResult.Valid) return result;
            }
            return SignatureCheckResult.Valid;
        }

        public IEnumerable<Signature> GetSignatures()
        {
            return ReadSignatures(File.ReadAllBytes(path)).ToList();
        }

        private static SignatureCheckResult Check(byte[] file, SignedCms cms)
        {
            if (cms.ContentInfo.ContentType.Value != SpcIndirectData) return SignatureCheckResult.BadSignature;
            try
            {
                // SpcIndirectDataContent ::= SEQUENCE { data, messageDigest DigestInfo }
                AsnReader content = new AsnReader(cms.ContentInfo.Content, AsnEncodingRules.BER).ReadSequence();
                content.ReadEncodedValue();
                AsnReader digestInfo = content.ReadSequence();
                string algorithm = digestInfo.ReadSequence().ReadObjectIdentifier();
                byte[] signedDigest = digestInfo.ReadOctetString();

                if (!CryptographicOperations.FixedTimeEquals(signedDigest, AuthenticodeHash(file, HashName(algorithm))))
                    return SignatureCheckResult.BadDigest;

                cms.CheckSignature(true);
            }
            catch (Exception ex) when (ex is CryptographicException || ex is AsnContentException)
            {
                return SignatureCheckResult.BadSignature;
            }

            SignerInfo signer = cms.SignerInfos[0];
            using (X509Chain chain = new X509Chain())
            {
                chain.ChainPolicy.ExtraStore.AddRange(cms.Certificates);
                chain.ChainPolicy.ApplicationPolicy.Add(new Oid(CodeSigning));
                chain.ChainPolicy.RevocationMode = X509RevocationMode.Offline;
                chain.ChainPolicy.VerificationFlags = X509VerificationFlags.IgnoreEndRevocationUnknown
                    | X509VerificationFlags.IgnoreCertificateAuthorityRevocationUnknown
                    | X509VerificationFlags.IgnoreRootRevocationUnknown;
                // A timestamped signature stays valid after the certificate expires.
                chain.ChainPolicy.VerificationTime = SigningTime(signer) ?? DateTime.Now;
                if (!chain.Build(signer.Certificate)) return SignatureCheckResult.UntrustedCertificate;
            }
            return SignatureCheckResult.Valid;
        }

        /// <summary>
        /// Time from a verified RFC 3161 timestamp or legacy countersignature, if the signer has one.
        /// </summary>
        private static DateTime? SigningTime(SignerInfo signer)
        {
            foreach (CryptographicAttributeObject attribute in signer.UnsignedAttributes)
            {
                if (attribute.Oid.Value != Rfc3161Timestamp) continue;
                foreach (AsnEncodedData value in attribute.Values)
                    if (Rfc3161TimestampToken.TryDecode(value.RawData, out Rfc3161TimestampToken token, out _)
                        && token.VerifySignatureForSignerInfo(signer, out _))
                        return token.TokenInfo.Timestamp.LocalDateTime;
            }
            foreach (SignerInfo counterSigner in signer.CounterSignerInfos)
            {
                try
                {
                    counterSigner.CheckSignature(true);
                }
                catch (CryptographicException)
                {
                    continue;
                }
                foreach (CryptographicAttributeObject attribute in counterSigner.SignedAttributes)
                    if (attribute.Values[0] is Pkcs9SigningTime signingTime)
                        return signingTime.SigningTime.ToLocalTime();
            }
            return null;
        }

        private static HashAlgorithmName HashName(string oid)
        {
            switch (oid)
            {
                case "1.3.14.3.2.26": return HashAlgorithmName.SHA1;
                case "2.16.840.1.101.3.4.2.1": return HashAlgorithmName.SHA256;
                case "2.16.840.1.101.3.4.2.2": return HashAlgorithmName.SHA384;
                case "2.16.840.1.101.3.4.2.3": return HashAlgorithmName.SHA512;
                case "1.2.840.113549.2.5": return HashAlgorithmName.MD5;
                default: throw new CryptographicException("Unknown digest algorithm " + oid);
            }
        }

        private static IEnumerable<Signature> ReadSignatures(byte[] file)
        {
            if (!ReadLayout(file, out _, out _, out int tableOffset, out int tableSize)) yield break;

            int position = tableOffset;
            while (position + 8 <= tableOffset + tableSize)
            {
                // WIN_CERTIFICATE { DWORD dwLength; WORD wRevision; WORD wCertificateType; BYTE bCertificate[]; },
                // each entry padded to 8 bytes.
                int length = BinaryPrimitives.ReadInt32LittleEndian(file.AsSpan(position));
                ushort type = BinaryPrimitives.ReadUInt16LittleEndian(file.AsSpan(position + 6));
                if (length < 8 || position + length > tableOffset + tableSize) break;
                if (type == PkcsSignedData)
                {
                    SignedCms cms = new SignedCms();
                    cms.Decode(file.AsSpan(position + 8, length - 8));
                    yield return new Signature(cms);
                }
                position += (length + 7) & ~7;
            }
        }

        /// <summary>
        /// The file's bytes without the header checksum, the certificate table's directory entry and the
        /// table itself.
        /// </summary>
        private static byte[] AuthenticodeHash(byte[] file, HashAlgorithmName hashName)
        {
            ReadLayout(file, out int checksumOffset, out int directoryOffset, out int tableOffset, out int tableSize);
            if (tableSize == 0) tableOffset = file.Length;
            using (IncrementalHash hash = IncrementalHash.CreateHash(hashName))
            {
                hash.AppendData(file, 0, checksumOffset);
                hash.AppendData(file, checksumOffset + 4, directoryOffset - checksumOffset - 4);
                hash.AppendData(file, directoryOffset + 8, tableOffset - directoryOffset - 8);
                hash.AppendData(file, tableOffset + tableSize, file.Length - tableOffset - tableSize);
                return hash.GetHashAndReset();
            }
        }

        /// <summary>
        /// False when the file is not a PE image or has no certificate table.
        /// </summary>
        private static bool ReadLayout(byte[] file, out int checksumOffset, out int directoryOffset, out int tableOffset, out int tableSize)
        {
            checksumOffset = directoryOffset = tableOffset = tableSize = 0;
            if (file.Length < 0x40 || file[0] != 'M' || file[1] != 'Z') return false;
            int pe = BinaryPrimitives.ReadInt32LittleEndian(file.AsSpan(0x3C));
            if (pe < 0 || pe + 24 + 112 + 5 * 8 > file.Length || BinaryPrimitives.ReadUInt32LittleEndian(file.AsSpan(pe)) != 0x00004550) return false;

            int optionalHeader = pe + 24;
            ushort magic = BinaryPrimitives.ReadUInt16LittleEndian(file.AsSpan(optionalHeader));
            int directories = magic == 0x20B ? optionalHeader + 112 : magic == 0x10B ? optionalHeader + 96 : -1;
            if (directories < 0 || BinaryPrimitives.ReadInt32LittleEndian(file.AsSpan(directories - 4)) < 5) return false;

            checksumOffset = optionalHeader + 64;
            // Entry 4 is the certificate table; its address is a file offset, not an RVA.
            directoryOffset = directories + 4 * 8;
            tableOffset = BinaryPrimitives.ReadInt32LittleEndian(file.AsSpan(directoryOffset));
            tableSize = BinaryPrimitives.ReadInt32LittleEndian(file.AsSpan(directoryOffset + 4));
            if (tableSize <= 0 || tableOffset <= directoryOffset || (long)tableOffset + tableSize > file.Length)
            {
                tableOffset = tableSize = 0;
                return false;
            }
            return true;
        }
    }
}
