/*
 * An Exception subclass thrown by AuthenticodeSignature.VerifyFile when signature checks fail.
 */
using System;

namespace Zenriria.Lib.Exceptions
{
    public class SignatureExceptions : Exception
    {
        public SignatureExceptions(string message) : base(message) { }

    }
}
