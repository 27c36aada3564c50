using System;
using System.ComponentModel;
using System.Reflection;

namespace Common.Util
{
    public static class EnumHelper
    {
        /// <summary>
        /// The member's [Description], else its name (or number when no member has the value).
        /// </summary>
        public static string GetDescription<T>(this T valor) where T : Enum
        {
            FieldInfo campo = typeof(T).GetField(valor.ToString());
            DescriptionAttribute descricao = campo?.GetCustomAttribute<DescriptionAttribute>();
            return descricao != null ? descricao.Description : valor.ToString();
        }

        public static string GetDescriptionByValue<T>(object valor) where T : Enum
        {
            return GetDescription((T)Enum.ToObject(typeof(T), valor));
        }
    }
}
