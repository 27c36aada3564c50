/*
 * Converts an unsigned 32-bit number to base-36 text and back.
 */
using System;

namespace Common.Util
{
    /// <summary>
    /// Digits 0-9 then A-Z; decoding ignores case.
    /// </summary>
    public static class Base36
    {
        private const string Digitos = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ";

        /// <summary>
        /// The do-while emits one digit even for zero, so 0 gives "0"; 36 gives "10" (36 % 36 = 0,
        /// then 1 % 36 = 1).
        /// </summary>
        public static string Encode(uint valor)
        {
            string resultado = string.Empty;
            do
            {
                resultado = Digitos[(int)(valor % 36)] + resultado;
                valor /= 36;
            } while (valor > 0);
            return resultado;
        }

        public static uint Decode(string valor)
        {
            // An empty string gives 0; "ZZ" gives 35 * 36 + 35 = 1295.
            ulong resultado = 0;
            foreach (char c in valor.ToUpperInvariant())
            {
                int digito = Digitos.IndexOf(c);
                if (digito < 0) throw new FormatException("Invalid base-36 digit: " + c);
                // A ulong accumulator and checked math throw OverflowException on long input.
                resultado = checked(resultado * 36 + (uint)digito);
            }
            // Values above uint.MaxValue, such as "1Z141Z4", throw OverflowException here.
            return checked((uint)resultado);
        }
    }
}
