/*
 * An Exception subclass whose single constructor forwards a message to Exception.
 */
using System;

namespace Zenriria.Lib.Exceptions
{
    public class FunctionNotDefinedExceptions : Exception
    {
        public FunctionNotDefinedExceptions(string message) : base(message) { }
    }
}
