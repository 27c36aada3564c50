/*
 * Checks a file's Authenticode signature with the AuthenticodeExaminer library and ties it to one
 * of two expected certificate subject names. VerifyFile runs Verify once per name. When neither
 * matches, it logs both results, deletes the file and throws SignatureExceptions; otherwise it
 * only logs which name matched. Verify returns false for a missing file, an invalid signature or
 * no matching name.
 */
using System;
using System.IO;
using System.Linq;
using AuthenticodeExaminer;

namespace Zenriria.Lib.Helpers
{
    public static class AuthenticodeSignature
    {
        public static void VerifyFile(string providedFilePath)
        {
            var pinpadCertificateIsValid = Verify(providedFilePath, "Getnet");
            var libCertificateIsValid = Verify(providedFilePath, "EXEMPLO SOLUCOES DIGITAIS");

            if (!pinpadCertificateIsValid && !libCertificateIsValid)
            {
                Log.PrintThread($"Validação certificado: {pinpadCertificateIsValid}");
                Log.PrintThread($"Validação certificado: {libCertificateIsValid}");
                // The file is removed before the exception is thrown, so a caller catching
                // SignatureExceptions finds it already gone.
                File.Delete(providedFilePath);
                throw new Exceptions.SignatureExceptions($"O arquivo {providedFilePath} não possui a assinatura esperada!");
            }

            // Reports the first name whenever it matched, even if the second also did.
            Log.PrintThread($"-> A assinatura foi conferida e o arquivo foi validado: {(pinpadCertificateIsValid ? "Getnet" : "EXEMPLO SOLUCOES DIGITAIS")}");
        }

        /// <summary>
        /// True only when the file exists, the signature validates and some signing certificate
        /// subject name value (CN, O, ...) equals the expected name.
        /// </summary>
        public static bool Verify(string providedFilePath, string expectedSubjectName)
        {
            string fullFilePath;
            bool hasValidSignature = false;
            bool nameMatches = false;

            fullFilePath = Path.GetFullPath(providedFilePath);

            if (!File.Exists(fullFilePath))
            {
                Log.PrintThread($"Arquivo {fullFilePath} não encontrado para conferência!");
                return false;
            }

            Log.PrintThread($"Validando {fullFilePath}...");

            var fileInspector = new FileInspector(providedFilePath);

            // Uses offline revocation checking; any result other than Valid leaves
            // hasValidSignature false and skips the name search entirely.
            var status = fileInspector.Validate(RevocationChecking.Offline);

            hasValidSignature = status == SignatureCheckResult.Valid;
            Log.PrintThread($"Resultado da conferência: {status} no arquivo {fullFilePath}");

            if (hasValidSignature)
            {
                // Stops at the first signature whose certificate carries the name; multi-valued
                // RDNs are never compared.
                foreach (var signature in fileInspector.GetSignatures())
                {
                    // Exact match: some subject name value (CN, O, ...) must equal expectedSubjectName.
                    nameMatches = signature.SigningCertificate.SubjectName.EnumerateRelativeDistinguishedNames().Any(rdn => !rdn.HasMultipleElements && rdn.GetSingleElementValue() == expectedSubjectName);
                    if (nameMatches)
                        break;
                }
            }

            return hasValidSignature && nameMatches;
        }
    }
}
