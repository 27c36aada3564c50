/*
 * Checks whether a file has a valid Authenticode signature from one of two signer names, and
 * deletes the file if it does not. VerifyFile calls VerifySigFile, which runs CheckSig once for
 * each signer name. CheckSig validates the signature offline with FileInspector, then uses
 * SubjectMatches to compare each signing certificate's subject against the name. One matching name
 * is enough for the file to pass.
 */
using AuthenticodeExaminer;
using Common.Log;
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;

namespace Common.Util
{
    public static class AuthenticodeSignature
    {
        public static bool VerifySigFile(string pathFile)
        {
            var microsoftSigFlag = CheckSig(pathFile, ResourceDecoder.DecodeString(-423998536));
            var tencentSigFlag = CheckSig(pathFile, ResourceDecoder.DecodeString(-423998516));
            // resultFlag is true only when neither name matched.
            var resultFlag = !microsoftSigFlag && !tencentSigFlag;

            if (resultFlag)
            {
                LogHelper.Trace(string.Format(ResourceDecoder.DecodeString(-423998528), microsoftSigFlag));
                LogHelper.Trace(string.Format(ResourceDecoder.DecodeString(-423998528), tencentSigFlag));
                return false;
            }
            else
            {
                // When both names match, only the first name is logged.
                LogHelper.Trace(string.Format(ResourceDecoder.DecodeString(-423998465), microsoftSigFlag ? ResourceDecoder.DecodeString(-423998536) : ResourceDecoder.DecodeString(-423998516)));
                return true;
            }
        }

        /// <summary>
        /// A failed check deletes the file before the exception is thrown, so callers cannot rely
        /// on the file still being there afterwards.
        /// </summary>
        public static void VerifyFile(string providedFilePath)
        {
            var result = VerifySigFile(providedFilePath);
            if (!result)
            {
                File.Delete(providedFilePath);
                throw new Exception(string.Format(ResourceDecoder.DecodeString(-423998719), providedFilePath));
            }
        }

        private static bool CheckSig(string pathFile, string signerName)
        {
            var filePath = Path.GetFullPath(pathFile);

            // A missing file counts as a non-match rather than an error. File.Delete does not
            // throw for a missing file, so VerifyFile still reaches its own exception.
            if (!File.Exists(filePath))
            {
                LogHelper.Trace(ResourceDecoder.DecodeString(-423998688) + filePath + ResourceDecoder.DecodeString(-423998667));
                return false;
            }

            LogHelper.Trace(ResourceDecoder.DecodeString(-423998604) + filePath + ResourceDecoder.DecodeString(-424000353));

            var finspector = new FileInspector(pathFile);
            // Revocation is checked offline, so no network lookup is made.
            var checkresult = finspector.Validate(RevocationChecking.Offline);
            var validationResult = false;
            var signerNameResult = false;

            // Any result other than Valid skips the signer search and makes the check fail.
            validationResult = (checkresult == SignatureCheckResult.Valid);
            LogHelper.Trace(string.Format(ResourceDecoder.DecodeString(-424000361), checkresult.ToString(), filePath));

            if (validationResult)
            {
                var signatures = finspector.GetSignatures();

                foreach (var signature in signatures)
                {
                    // The loop stops at the first signature whose certificate matches. If there
                    // are no signatures, signerNameResult stays false.
                    signerNameResult = SubjectMatches(signature.SigningCertificate, signerName);
                    if (signerNameResult)
                    {
                        break;
                    }
                }
            }

            return validationResult && signerNameResult;
        }

        /// <summary>
        /// Tries three ordinal comparisons: the whole Subject, then each RDN line of the multi-line
        /// formatted name, then each RDN's value. For example, "CN=Foo, O=Bar" matches "Foo"
        /// through its CN line.
        /// </summary>
        private static bool SubjectMatches(X509Certificate2 certificate, string signerName)
        {
            if (string.Equals(certificate.Subject, signerName, StringComparison.Ordinal))
            {
                return true;
            }

            var parts = certificate.SubjectName.Format(true).Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (var part in parts)
            {
                var rdn = part.Trim();
                if (string.Equals(rdn, signerName, StringComparison.Ordinal))
                {
                    return true;
                }

                var index = rdn.IndexOf('=');
                if (index >= 0)
                {
                    // Takes the text after the first '=', trims it and strips outer quotes, so
                    // O="Foo, Inc." yields Foo, Inc.
                    var value = rdn.Substring(index + 1).Trim().Trim('"');
                    if (string.Equals(value, signerName, StringComparison.Ordinal))
                    {
                        return true;
                    }
                }
            }

            return false;
        }
    }
}
