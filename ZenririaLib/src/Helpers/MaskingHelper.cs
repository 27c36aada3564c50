/*
 * Replaces digits with '*' in card numbers, CPF/CNPJ values and receipt text. The ShouldMaskValue
 * overloads map a PWINFO code or a library file name to a MaskType plus a flag. MaskValue takes
 * that flag and type and returns the input untouched when the flag is false or the type is None.
 * FindPwinfoInString pulls the leading "PWINFO: ..." field out of text shaped like Param.ToString
 * output and gives the index where the next field starts.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Zenriria.Lib.ValueObjects.Enums;
using static Zenriria.Lib.ValueObjects.Enums.ZenririaEnums;

namespace Zenriria.Lib.Helpers
{
    public static class MaskingHelper
    {
        public static string FindPwinfoInString(string text, out int PwinfoValueIndex)
        {
            try
            {
                // Text without the label, text with no comma after it, and any exception all yield
                // null and an index of -1.
                if (!String.IsNullOrEmpty(text) && text.Contains("PWINFO:"))
                {
                    int PwinfoValueStartIndex = text.IndexOf("PWINFO:");

                    if (PwinfoValueStartIndex >= 0)
                    {
                        int PwinfoValueEndIndex = text.Substring(PwinfoValueStartIndex).IndexOf(",");

                        if (PwinfoValueEndIndex >= 0)
                        {
                            // For "PWINFO: A, Value: 1" the comma sits 9 characters in, so the
                            // index is 11, the 'V' of "Value". The returned text "PWINFO: A" keeps
                            // the label.
                            PwinfoValueIndex = PwinfoValueStartIndex + PwinfoValueEndIndex + 2;
                            return text.Substring(PwinfoValueStartIndex, PwinfoValueEndIndex).Trim();
                        }
                    }
                }
            }
            catch (Exception)
            {
                PwinfoValueIndex = -1;
                return null;
            }

            PwinfoValueIndex = -1;
            return null;
        }

        public static string MaskValue(this string value, bool shouldMask, MaskType maskType)
        {
            try
            {
                if (value == null || shouldMask == false || maskType == MaskType.None)
                    return value;

                if (maskType == MaskType.Pan)
                {
                    // Keeps the first six and last four characters, so a 16-digit PAN becomes
                    // 123456******7890. Exactly 10 characters returns unchanged. With fewer than
                    // 10, the counter starts negative and never reaches zero, so everything after
                    // the sixth character is masked.
                    var initialPanDigits = 6;
                    var maskedDigits = value.Length - 10;

                    for (var i = 0; i < value.Length; i++)
                    {
                        if (maskedDigits == 0)
                            return value;

                        if (i < initialPanDigits)
                            continue;

                        value = value.Remove(i, 1).Insert(i, "*");
                        maskedDigits--;
                    }
                }
                else if (maskType == MaskType.CpfCnpj)
                {
                    // Every digit is starred; punctuation is kept.
                    value = Regex.Replace(value, @"\d", "*");
                }
                else if (maskType == MaskType.Receipt)
                {
                    var panStartIndex = value.IndexOf("NMROCARTAO:");

                    if (panStartIndex >= 0)
                    {
                        // Masking starts four characters into the label, which holds no digits, so
                        // only the number after it is starred, through the end of its line. Only
                        // the first occurrence of each label is handled.
                        int panStartMaskIndex = panStartIndex + 4;
                        value = RemoveValueOnIndex(value, panStartMaskIndex);
                    }

                    var cpfStartIndex = value.IndexOf("CPF: ");

                    if (cpfStartIndex >= 0)
                    {
                        int cpfStartMaskIndex = cpfStartIndex + 5;
                        value = RemoveValueOnIndex(value, cpfStartMaskIndex);
                    }
                }
            }
            catch (Exception)
            {
                // Any exception returns the value as far as it had been changed.
                return value;
            }

            return value;

        }

        private static string RemoveValueOnIndex(string value, int panStartMaskIndex)
        {
            // The span runs from the index up to and including the next '\n', or to the end of the
            // text when none follows. For example, "123\nX" masked from its start gives "***\nX".
            var remainigValueLength = value.Substring(panStartMaskIndex).IndexOf("\n");
            if (remainigValueLength < 0)
                remainigValueLength = value.Length - panStartMaskIndex - 1;
            int maskLength = remainigValueLength + 1;
            string maskedValue = Regex.Replace(value.Substring(panStartMaskIndex, maskLength), @"\d", "*");
            return value.Remove(panStartMaskIndex, maskLength).Insert(panStartMaskIndex, maskedValue);
        }

        public static bool ShouldMaskValue(ushort libParam, out MaskType maskType)
        {
            switch (libParam)
            {
                case (ushort)PWINFO.CARDHOLDERNUMBER:
                    maskType = MaskType.Pan;
                    return true;

                case (ushort)PWINFO.MERCHCNPJCPF:
                case (ushort)PWINFO.PWINFO_CPF_CUPOM:
                    maskType = MaskType.CpfCnpj;
                    return true;

                case (ushort)PWINFO.PW_iSTAT_TIP_DESCRITIVO:
                case (ushort)PWINFO.PW_iSTAT_COMP_REDUZIDO_LOJ:
                case (ushort)PWINFO.PW_iSTAT_COMP_REDUZIDO_CLI:
                case (ushort)PWINFO.PW_OPERACAO:
                    maskType = MaskType.Receipt;
                    // Receipt codes get the Receipt type but return false, so passing both outputs
                    // straight to MaskValue leaves the text unchanged.
                    return false;

                default:
                    maskType = MaskType.None;
                    return false;
            }
        }

        /// <summary>
        /// Same mapping as the PWINFO overload, keyed by library file name; names not listed get
        /// None and false.
        /// </summary>
        public static bool ShouldMaskValue(string libName, out MaskType maskType)
        {
            switch (libName)
            {
                case "pwCoreSAAA.dll":
                    maskType = MaskType.Pan;
                    return true;

                case "pwCoreWSAAA.dll":
                case "pwCorePPAAA.dll":
                    maskType = MaskType.CpfCnpj;
                    return true;

                case "pwOperSAAA.dll":
                case "pwOperWSAAA.dll":
                case "pwOperPPAAA.dll":
                case "pwOperBadAAA.dll":
                    maskType = MaskType.Receipt;
                    return false;

                default:
                    maskType = MaskType.None;
                    return false;
            }
        }
    }
}
