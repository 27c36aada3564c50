/*
 * Overwrites document numbers and URL key values inside strings with masking characters.
 * RemoveCpfCnpjFromAPI takes every CNPJ and CPF label position from StringHelper.AllIndexOf and
 * rewrites each span through RemoveCpfCnpj. RemoveCpfCnpjUntilNewLine rewrites from the first
 * "CPF:" and "CNPJ:" to the line end through RemoveUntilNewLine. The label-span rewrites keep the
 * string length, so positions found earlier stay valid. The public methods catch any exception and
 * return the text as far as it had been masked.
 */
using BO.GartaFen.Services;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace BO.Helpers
{
    public static class RegexHelper
    {
        public static string RemoveCpfCnpjFromAPI(string message)
        {
            try
            {
                //Caso haja a existência da string "CNPJ" e "CPF", removo caso exista o elemento conjuntamente com os números de documento
                var posicoesCnpj = StringHelper.AllIndexOf(message, "CNPJ", StringComparison.OrdinalIgnoreCase);
                if (posicoesCnpj.Count > 0)
                {
                    foreach (var posicaoCnpj in posicoesCnpj)
                    {
                        if (posicaoCnpj >= 0)
                        {
                            message = RemoveCpfCnpj(message, posicaoCnpj);
                        }
                    }
                }
                // Searched only after the CNPJ pass, so a CPF label inside a CNPJ span is already
                // asterisks and is not found again.
                var posicoesCpf = StringHelper.AllIndexOf(message, "CPF", StringComparison.OrdinalIgnoreCase);
                if (posicoesCpf.Count > 0)
                {
                    foreach (var posicaoCpf in posicoesCpf)
                    {
                        if (posicaoCpf >= 0)
                        {
                            message = RemoveCpfCnpj(message, posicaoCpf);
                        }
                    }
                }
                // Uses Aplicacao.PessoaCpfCnpj as a regex pattern and replaces each match with X
                // characters. A null pattern throws, and the catch then returns the label-masked
                // text.
                message = Regex.Replace(message, Aplicacao.PessoaCpfCnpj, "XXXXXXXXXXX");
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
                // Only the first, case-sensitive "CPF:" is handled; the +4 skips the label so it
                // stays readable.
                var posicaoCpf = message.IndexOf("CPF:");
                if (posicaoCpf >= 0)
                {
                    var initIndex = posicaoCpf + 4;
                    message = RemoveUntilNewLine(message, initIndex);
                }
                var posicaoCnpj = message.IndexOf("CNPJ:");
                if (posicaoCnpj >= 0)
                {
                    var initIndex = posicaoCnpj + 5;
                    message = RemoveUntilNewLine(message, initIndex);
                }
                return message;
            }
            catch (Exception)
            {
                return message;
            }
        }
        public static string RemoveKey(string url)
        {
            try
            {
                string strResult = String.Empty;
                int i = url.IndexOf("&key=");
                // Only the first "&key=" is handled. If another '&' follows, the value ends there;
                // otherwise it runs to the end of the url.
                if (i >= 0)
                {
                    int x = url.IndexOf("&", i + 1);
                    if (x >= 0)
                    {
                        strResult = url.Substring(i, x - i);
                        string strKey = Regex.Replace(strResult.Split('=')[1], @"[^0-9a-zA-Z]+", "*");
                        // After non-alphanumeric runs become '*', this keeps the first two and
                        // last two characters and stars the word characters between, e.g.
                        // "abcdef12" becomes "ab****12".
                        strKey = Regex.Replace(strKey, @"(?<!^.?)\w(?!.?$)", "*");
                        // Replaces every occurrence of the raw value anywhere in the url. An empty
                        // value makes String.Replace throw, and the catch returns the url
                        // unchanged.
                        url = url.Replace(strResult.Split('=')[1], string.Format(@"{0}", strKey));
                    }
                    else
                    {
                        string strKey = Regex.Replace(url.Substring(i).Split('=')[1], @"[^0-9a-zA-Z]+", "*");
                        strKey = Regex.Replace(strKey, @"(?<!^.?)\w(?!.?$)", "*");
                        url = url.Replace(url.Substring(i).Split('=')[1], strKey);
                    }
                }
            }
            catch
            {
                return url;
            }
            return url;
        }
        private static string RemoveUntilNewLine(string message, int initIndex)
        {
            string subStr = message.Substring(initIndex);
            int indexOfNewLine = subStr.IndexOf(Environment.NewLine);
            subStr = message.Substring(initIndex, indexOfNewLine + 1);
            var replacedSubstr = Regex.Replace(subStr, @"[^-.!?\s]", "*");
            var length = indexOfNewLine + 1;
            return message.Remove(initIndex, length).Insert(initIndex, replacedSubstr);
        }
        private static string RemoveCpfCnpj(string message, int initIndex)
        {
            try
            {
                var strResult = string.Empty;
                // Finds the third ':' counted from the label. With fewer than three, -1 makes
                // strLength 0 and the message comes back unchanged.
                var index = StringHelper.GetIndexOfOcurrence(message.Substring(initIndex), ":", 3);
                index = initIndex + index;
                var strLength = index - initIndex + 1;
                strResult = message.Substring(initIndex, strLength);
                // Only non-digit characters become asterisks; digits in the span are kept and the
                // length is preserved.
                var replacedSubstr = Regex.Replace(strResult, @"[^\d]", "*");
                return message.Remove(initIndex, strLength).Insert(initIndex, replacedSubstr);
            }
            catch (Exception)
            {
                return message;
            }
        }
    }
}
