/*
 * Carries a PWINFO code, a text value and an optional return code, built from either the enum or
 * its numeric code. ToString prints all three raw, with no line-break handling, and a null Ret
 * prints as nothing.
 */
using System;
using Zenriria.Lib.ValueObjects.Enums;

namespace Zenriria.Lib.Entities
{
    public class Param
    {
        private PWINFO pwInfo;
        private string value;
        private short? ret;

        public Param()
        {

        }

        public Param(ushort pwInfo, string value)
        {
            // On a failed parse, TryParse leaves the code at the enum's default value.
            Enum.TryParse(pwInfo.ToString(), out this.pwInfo);
            this.value = value;
        }

        public Param(PWINFO pwInfo, string value)
        {
            this.pwInfo = pwInfo;
            this.value = value;
        }

        public virtual PWINFO PwInfo { get => pwInfo; set => pwInfo = value; }
        public virtual string Value { get => value; set => this.value = value; }
        public short? Ret { get => ret; set => ret = value; }

        public override string ToString()
        {
            return $"PWINFO: {this.pwInfo.ToString()}, Value: {this.value}, Ret: {this.ret}";
        }

        public static Param New(ushort pwInfo, string value) 
        {
            return new Param(pwInfo, value);
        }

        public static Param New(PWINFO pwInfo, string value)
        {
            return new Param(pwInfo, value);
        }
    }
}
