/*
 * An Exception subclass that only passes its message to the base class.
 */
using System;

namespace Zenriria.Lib.Exceptions
{
    public class EventNotDefinedExceptions : Exception
    {
        public EventNotDefinedExceptions(string message) : base(message) { }
    }
}
