/*
 * Provides XML lookups that match attribute and element names while ignoring the case of the local
 * name. Also provides a parser that turns a comma-separated "<field> <order>" string into
 * SortColumn entries. All three are lazy iterators, so no matching or validation runs until the
 * result is enumerated, and ParseFormat's exceptions surface at that point rather than at the
 * call.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using System;

namespace Common.Extensions
{
    public static partial class Extensions
    {
        /// <summary>
        /// The namespace must match exactly and only the local name ignores case, so "ID" finds id
        /// and Id. In member-call syntax C# picks XElement's own Attributes(XName) instance method
        /// over this extension, so the case-insensitive match applies only when called as
        /// Extensions.Attributes(element, name).
        /// </summary>
        public static IEnumerable<XAttribute> Attributes(this XElement element, XName name)
        {
            foreach (XAttribute attr in element.Attributes())
                if (attr.Name.NamespaceName == name.NamespaceName
                 && string.Equals(attr.Name.LocalName,
                                  name.LocalName,
                            System.StringComparison.OrdinalIgnoreCase))
                    yield return attr;
        }
        /// <summary>
        /// Uses the same matching rule as Attributes, applied to direct child elements only, and
        /// likewise applies only when called statically.
        /// </summary>
        public static IEnumerable<XElement> Elements(this XElement element, XName name)
        {
            foreach (XElement elm in element.Elements())
                if (elm.Name.NamespaceName == name.NamespaceName
                 && string.Equals(elm.Name.LocalName,
                                  name.LocalName,
                                  System.StringComparison.OrdinalIgnoreCase))
                    yield return elm;
        }

        public static IEnumerable<SortColumn> ParseFormat(string value)
        {
            // Null or empty input yields an empty sequence rather than an error.
            if (string.IsNullOrEmpty(value))
            {
                yield break;
            }

            foreach (string sec in value.Split(','))
            {
                // Each section is trimmed and then split on single spaces, so a doubled space such
                // as "date  desc" yields three tokens and is rejected below. An empty section from
                // "a,,b" yields an empty name and is rejected too.
                string[] dateToken = sec.Trim().Split(' ');
                if (dateToken.Length > 2)
                {
                    throw new ArgumentException(string.Format("The '{0}' section of DateFormat option is invalid. The supported format is '<field_name> <order>'", sec));
                }

                string name = dateToken[0].Trim();
                if (string.IsNullOrEmpty(name))
                {
                    throw new ArgumentException("The DateFormat option name could not be empty");
                }

                // Only the word "desc", in any case, gives Descending; a missing or any other
                // second word gives Ascending. For "date desc, id" this yields date Descending,
                // then id Ascending.
                SortDirection order = dateToken.Length == 2 && "desc".Equals(dateToken[1].Trim(), System.StringComparison.OrdinalIgnoreCase)
                    ? SortDirection.Descending
                    : SortDirection.Ascending;
                yield return new SortColumn { Name = name, Order = order, Optional = false };
            }
        }
    }
}
