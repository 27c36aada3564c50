/*
 * Strips characters from the parts of a message that follow an Authorization header marker or a
 * <UserName> tag, and hides the value of a Key= parameter in URLs. The public methods find the
 * marker positions and pass each one to a private helper. That helper cuts out a span, removes
 * whatever a regex pattern matches in it, and inserts the shorter text back at the same start.
 * Every method catches exceptions and returns the text as it stood at that moment, which may
 * already include earlier replacements.
 */
using System;
using System.Text.RegularExpressions;

using BO.GartaFen.Services;

namespace BO.Helpers
{
    public static class RegexHelper
    {
        public static string RemoveCpfCnpjFromAPI(string message)
        {
            try
            {
                // The marker is Authorization followed by a quote, space, colon, space and quote;
                // the search ignores case and collects every start position.
                var authorizationIndexList = StringHelper.AllIndexOf(message, $"Authorization{(char)0x22}{(char)0x20}{(char)0x3A}{(char)0x20}{(char)0x22}", StringComparison.OrdinalIgnoreCase);

                if (authorizationIndexList.Count > 0)
                {
                    foreach (var authorizationIndex in authorizationIndexList)
                    {
                        if (authorizationIndex >= 0)
                        {
                            message = ReplaceCpfCnpjOccurrenceAPI(message, authorizationIndex);
                        }
                    }
                }

                // The <UserName> positions are searched in the message already changed by the
                // Authorization step.
                var userNameIndexList = StringHelper.AllIndexOf(message, $"{(char)0x3C}UserName{(char)0x3E}", StringComparison.OrdinalIgnoreCase);
                if (userNameIndexList.Count > 0)
                {
                    foreach (var userNameIndex in userNameIndexList)
                    {
                        if (userNameIndex >= 0)
                        {
                            message = ReplaceCpfCnpjOccurrenceAPI(message, userNameIndex);
                        }
                    }
                }

                // Finally removes every match of the pattern held in Aplicacao.PessoaCpfCnpj
                // anywhere in the message, not only near the markers.
                message = Regex.Replace(message, Aplicacao.PessoaCpfCnpj, string.Empty);

                return message;
            }
            catch (Exception)
            {
                return message;
            }
        }

        public static string RemoveCpfCnpjUntilNewLine(string message)
        {
            try
            {
                // Unlike the API variant, this uses the culture-sensitive, case-sensitive IndexOf
                // and handles only the first occurrence of each marker.
                var authorizationIndex = message.IndexOf($"Authorization{(char)0x22}{(char)0x20}{(char)0x3A}{(char)0x20}{(char)0x22}");

                if (authorizationIndex >= 0)
                {
                    // The span starts four characters into the marker, so the marker's first four
                    // letters are left as they are.
                    var startInitIndex = authorizationIndex + 4;
                    message = ReplaceCpfCnpjOccurrenceUntilNewLine(message, startInitIndex);
                }

                // Searched after the Authorization edit, so this index refers to the already
                // shortened message.
                var userNameIndex = message.IndexOf($"{(char)0x3C}UserName{(char)0x3E}");

                if (userNameIndex >= 0)
                {
                    // Starts five characters into the tag, leaving its first five characters as
                    // they are.
                    var startInitIndex = userNameIndex + 5;
                    message = ReplaceCpfCnpjOccurrenceUntilNewLine(message, startInitIndex);
                }

                return message;
            }
            catch (Exception)
            {
                return message;
            }
        }

        /// <summary>
        /// Censors the value after "Key=". If an "&amp;" follows, the value up to and including it
        /// is replaced by "Censored&amp;". With no "&amp;", the value after "Key=" up to the end of
        /// the URL is replaced by "Censored". Any failure returns the URL as it was.
        /// </summary>
        public static string RemoveKey(string url)
        {
            try
            {
                string dirtyKey = String.Empty;
                // The search is case-sensitive and matches Key= anywhere, including inside a
                // longer name such as ApiKey=.
                int indexInitKey = url.IndexOf("Key=");

                if (indexInitKey >= 0)
                {
                    int indexEndKey = url.IndexOf("&", indexInitKey);

                    string key;
                    if (indexEndKey >= 0)
                    {
                        // Example: for a?Key=abc&b=1, indexInitKey is 2 and indexEndKey is 9, so
                        // dirtyKey is Key=abc& and its part after = is abc&.
                        dirtyKey = url.Substring(indexInitKey, indexEndKey - indexInitKey + 1);
                        key = Regex.Replace(dirtyKey.Split('=')[1], @"[^\w\-@]", string.Empty);
                        key = Regex.Replace(key, @"http\S+", string.Empty);
                        // Replace swaps every occurrence of that value plus & in the whole URL,
                        // giving a?Key=Censored&b=1 in the example.
                        url = url.Replace(dirtyKey.Split('=')[1], $"Censored&");
                    }
                    else
                    {
                        key = Regex.Replace(url.Substring(indexInitKey + 4), @"[^\w\-@]", string.Empty);
                        key = Regex.Replace(key, @"http\S+", string.Empty);

                        // For a?Key=abc this keeps a?Key= (indexInitKey + 4 characters) and
                        // appends Censored.
                        url = url.Substring(0, indexInitKey + 4) + "Censored";
                    }
                }

                return url;
            }
            catch
            {
                return url;
            }
        }

        /// <summary>
        /// Takes the span from startInitIndex through the next line feed inclusive, removes the
        /// pattern's matches in it and inserts the result back. With no line feed after the start,
        /// endInitIndex is -1, the span length is 0 and the message comes back unchanged.
        /// Exceptions reach the caller's catch.
        /// </summary>
        private static string ReplaceCpfCnpjOccurrenceUntilNewLine(string message, int startInitIndex)
        {
            string textAfterStartInitIndex = message.Substring(startInitIndex);
            int endInitIndex = textAfterStartInitIndex.IndexOf(((char)0x0A).ToString());

            string replacedText = Regex.Replace(message.Substring(startInitIndex, endInitIndex + 1), $"[^'.-[:digit:]]", string.Empty);

            int removedSize = endInitIndex + 1;
            message = message.Remove(startInitIndex, removedSize).Insert(startInitIndex, replacedText);

            return message;
        
        }

        private static string ReplaceCpfCnpjOccurrenceAPI(string apiMessage, int authorizationIndex)
        {
            try
            {
                // The span ends at the third double quote counted from the marker start; for the
                // Authorization marker the first two quotes are inside the marker itself, so the
                // third one closes the value.
                int replaceStringsUntilQuote = StringHelper.GetIndexOfOcurrence(apiMessage.Substring(authorizationIndex), ((char)0x22).ToString(), 3);
                replaceStringsUntilQuote = authorizationIndex + replaceStringsUntilQuote;

                // Example: a marker at 10 with its third quote at offset 30 gives an end of 40 and
                // a length of 31. With fewer than three quotes the offset is -1, the length is 0
                // and nothing is replaced.
                var textLength = replaceStringsUntilQuote - authorizationIndex + 1;

                string replacedText = Regex.Replace(apiMessage.Substring(authorizationIndex, textLength), @"[^'.-[:digit:]]", string.Empty);

                return apiMessage.Remove(authorizationIndex, textLength).Insert(authorizationIndex, replacedText);
            }
            catch (Exception)
            {
                return apiMessage;
            }
        }
    }
}
