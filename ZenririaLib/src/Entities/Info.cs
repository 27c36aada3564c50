/*
 * Holds one PWINFO code with its text value and an optional short return code, and renders the
 * pair as "code: value" text. The static New factories and the constructor chain fill the same
 * three fields. ToString sends four receipt-like codes through Fluxos.FormatarComprovante on a
 * fresh line and every other code through ValueFormatado.
 */
using System;
using System.Linq;
using Zenriria.Lib.ValueObjects.Enums;
using Zenriria.Lib.Services;

namespace Zenriria.Lib.Entities
{
    public class Info
    {
        private PWINFO pwInfo;
        private string value;
        private short? ret;

        public Info()
        {

        }

        public Info(PWINFO pwInfo)
        {
            this.pwInfo = pwInfo;
        }

        public Info(ushort pwInfo, string value)
        {
            // Converts the numeric code through its decimal text; if TryParse fails, the field is
            // left at the enum's default value.
            Enum.TryParse(pwInfo.ToString(), out this.pwInfo);
            this.value = value;
        }

        public Info(PWINFO pwInfo, string value) : this(pwInfo)
        {
            this.value = value;
        }

        /// <summary>
        /// Chains through the two-argument and one-argument constructors before setting Ret, which
        /// stays null for every other constructor unless set later.
        /// </summary>
        public Info(PWINFO pwInfo, string value, short ret) : this(pwInfo, value)
        {
            this.Ret = ret;
        }

        public virtual PWINFO PwInfo { get => pwInfo; set => pwInfo = value; }
        public virtual string Value { get => value; set => this.value = value; }
        public virtual string ValueFormatado
        {
            get
            {
                if (value == null)
                    return String.Empty;

                // Drops line breaks and empty lines, joins the remaining pieces with no separator,
                // then trims: "AB\r\n\r\nCD " becomes "ABCD". A null value gives an empty string.
                var splitted = value.Split(new[] { "\r\n", "\r", "\n", "\n\r" }, StringSplitOptions.RemoveEmptyEntries);
                return splitted.Length > 0 ? splitted.Aggregate((a, b) => $"{a}{b}").Trim()
                                           : String.Empty;
            }
        }

        public short? Ret { get => ret; set => ret = value; }

        public override string ToString()
        {
            var pwInfo = this.PwInfo;
            switch (pwInfo)
            {
                case PWINFO.PW_iSTAT_TIP_DESCRITIVO:
                case PWINFO.PW_iSTAT_COMP_REDUZIDO_LOJ:
                case PWINFO.PW_iSTAT_COMP_REDUZIDO_CLI:
                case PWINFO.PW_OPERACAO:
                    return $"{this.PwInfo}: {Environment.NewLine + Fluxos.FormatarComprovante(this.Value)}";
                default:
                    return $"{this.PwInfo}: {this.ValueFormatado}";
            }
        }

        public static Info New(ushort pwInfo, string value)
        {
            return new Info(pwInfo, value);
        }

        public static Info New(PWINFO pwInfo, string value)
        {
            return new Info(pwInfo, value);
        }

        public static Info New(PWINFO pwInfo, string value, short ret)
        {
            return new Info(pwInfo, value, ret);
        }
    }
}
