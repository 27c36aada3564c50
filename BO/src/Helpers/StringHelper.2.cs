/*
 * Provides two position searches used by the masking code: one lists every start of a substring,
 * the other finds the nth occurrence of a single character.
 */
using System;
using System.Collections.Generic;

namespace BO.Helpers
{
    public static class StringHelper
    {
        /// <summary>
        /// Each new search starts one past the previous hit, so overlapping matches are counted:
        /// searching aa in aaa gives 0 and 1. With no match the list is empty.
        /// </summary>
        public static IList<int> AllIndexOf(this string text, string searched, StringComparison comparisonType)
        {
            IList<int> allIndex = new List<int>();
            for (int index = text.IndexOf(searched, comparisonType); index != -1; index = text.IndexOf(searched, index + 1, comparisonType))
            {
                allIndex.Add(index);
            }
            return allIndex;
        }

        /// <summary>
        /// Compares each character as a one-character string, so a longer character argument never
        /// matches and -1 comes back, as it does for an ocurrenceNumber of 0 or less. Example: in
        /// a"b"c" with ocurrenceNumber 3 the result is 5.
        /// </summary>
        public static int GetIndexOfOcurrence(string message, string character, int ocurrenceNumber)
        {
            var count = 0;
            for (var i = 0; i < message.Length; i++)
            {
                if (message[i].ToString() == character)
                {
                    count++;
                    if (count == ocurrenceNumber)
                    {
                        return i;
                    }
                }
            }

            return -1;
        }
    }
}
