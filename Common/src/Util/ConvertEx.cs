namespace Common.Util
{
    public delegate bool TryParseHandler<T>(string valor, out T resultado);

    public static class ConvertEx
    {
        /// <summary>
        /// Null gives null when retornarNulo, else an empty string.
        /// </summary>
        public static string ToStringNullSafe(object valor, bool retornarNulo)
        {
            if (valor == null) return retornarNulo ? null : string.Empty;
            return valor.ToString();
        }

        /// <summary>
        /// Empty or unparsable text gives valorPadrao.
        /// </summary>
        public static T? TryParseNullable<T>(string valor, TryParseHandler<T> tryParse, T valorPadrao) where T : struct
        {
            if (!string.IsNullOrEmpty(valor) && tryParse(valor, out T resultado)) return resultado;
            return valorPadrao;
        }
    }
}
