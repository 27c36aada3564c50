/*
 * Search helpers: one lists every start index of a substring, the other finds the nth occurrence
 * of a one-character string.
 */
using System;
using System.Collections.Generic;

namespace BO.Helpers
{
    public static class StringHelper
    {
        public static IList<int> AllIndexOf(this string text, string searched, StringComparison comparisonType)
        {
            IList<int> indices = new List<int>();
            int i = text.IndexOf(searched, comparisonType);
            while (i != -1)
            {
                indices.Add(i);
                // Restarts one past the last hit, so overlapping matches count: "aaa" searched for
                // "aa" gives 0 and 1.
                i = text.IndexOf(searched, i + 1, comparisonType);
            }
            return indices;
        }
        public static int GetIndexOfOcurrence(string message, string character, int ocurrenceNumber)
        {
            int i;
            int ocurrence = 0;
            for (i = 0; i < message.Length; i++)
            {
                if (message[i].ToString() == character)
                {
                    ocurrence++;
                    if (ocurrence == ocurrenceNumber)
                    {
                        return i;
                    }
                }
            }
            // Returns -1 when there are fewer matches than ocurrenceNumber; a multi-character
            // string never matches.
            return -1;
        }
    }
}
