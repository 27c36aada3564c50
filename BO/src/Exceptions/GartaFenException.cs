/*
 * Application exception that carries a message and a Result code settable only inside the class.
 */
using System;

namespace BO.Exceptions
{
    public class GartaFenException : ApplicationException
    {
        public GartaFenException(string gartaFenException) : base(gartaFenException)
        {
        }
        public int Result { get; private set; }
    }
}
