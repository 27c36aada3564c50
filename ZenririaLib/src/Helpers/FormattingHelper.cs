/*
 * Builds tab strings for indentation and log alignment, and flattens multi-line text into one
 * line.
 */
using System;
namespace Zenriria.Lib.Helpers
{
public static class FormattingHelper
    {
    public static string Indent(int quantity)
      {
        // A negative quantity makes the string constructor throw ArgumentOutOfRangeException; zero
        // gives an empty string.
        return new string('\t',quantity);
      }
        public static string FormatNewLine( string mensagem)
        {
            // Only the platform's own newline sequence is replaced, so other line-break forms pass
            // through unchanged.
            return mensagem.Replace(Environment.NewLine,"***");
        }
        public static string TabForLog()
        {
            return new string('\t',12);
        }
    }
}
