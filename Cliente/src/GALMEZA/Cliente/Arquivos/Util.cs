/*
 * String helpers for a messaging client: cutting text to a maximum length, deleting characters
 * outside letters, digits, whitespace, underscore and slash, and squeezing a message into at most
 * 40 printable characters; each method stands alone.
 */
using System;
using System.Linq;


using Zenriria;


namespace GALMEZA.Cliente.Arquivos
{
	public static class Util
	{
        public static string Truncate(this string texto, int maxLength)
        {
            if (string.IsNullOrEmpty(texto)) return texto;
            return texto.Substring(0, Math.Min(texto.Length, maxLength));
        }

        public static string RemoveCaraterEspecial(string textoOriginal)
		{
            //Expressão regular para remover o caracter Do textoOriginal
            string pattern = @"[^a-zA-Z0-9\s/\w]";
            string replacement = string.Empty;
            System.Text.RegularExpressions.Regex rgx = new System.Text.RegularExpressions.Regex(pattern);
            
            return rgx.Replace(textoOriginal, replacement);
		}

        public static string UpdateEFT_Message(string texto)
        {
            int lim, cnt;
            char[] stbuf;
            char[] dst = new char[(texto.Length > 40 ? 40 : texto.Length) + 1];

            stbuf = texto.ToCharArray();

            if (dst == null)
            {
                return String.Empty;
            }

            bool insp = true;

            // Leading spaces are skipped, runs of spaces collapse to one, and each run of
            // characters outside 32..127 becomes a single space; e.g. "  A\tB" gives 'A', ' ',
            // 'B'.
            for (lim = 0, cnt = 0; lim < stbuf.Length && cnt < 40; lim++)
                if (!insp || stbuf[lim] != ' ')
                {
                    if ((stbuf[lim] < 32) || (stbuf[lim] > 127))
                    {
                        if (!insp) dst[cnt++] = ' ';
                        insp = true;
                    }
                    else
                    {
                        dst[cnt++] = stbuf[lim];
                        insp = (stbuf[lim] == ' ');
                    }
                }

            dst[cnt] = '\0';

            // The whole buffer is returned, so "  A\tB" (buffer of 6) yields "A B" followed by
            // three '\0' characters.
            return new string(dst);
        }
    }
}
