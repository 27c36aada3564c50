using System.Linq;

namespace Common.Util
{
    /// <summary>
    /// CPF and CNPJ check digits; anything but digits (dots, dashes, slash) is ignored.
    /// </summary>
    public static class Validacao
    {
        public static bool isCpf(string cpf)
        {
            return DigitosValidos(cpf, 11, new[] { 10, 9, 8, 7, 6, 5, 4, 3, 2 }, new[] { 11, 10, 9, 8, 7, 6, 5, 4, 3, 2 });
        }

        public static bool isCNPJ(string cnpj)
        {
            return DigitosValidos(cnpj, 14, new[] { 5, 4, 3, 2, 9, 8, 7, 6, 5, 4, 3, 2 }, new[] { 6, 5, 4, 3, 2, 9, 8, 7, 6, 5, 4, 3, 2 });
        }

        private static bool DigitosValidos(string valor, int tamanho, int[] pesos1, int[] pesos2)
        {
            if (valor == null) return false;
            int[] digitos = valor.Where(char.IsDigit).Select(c => c - '0').ToArray();
            // All digits equal (000.000.000-00 …) pass the sums but are not valid numbers.
            if (digitos.Length != tamanho || digitos.All(d => d == digitos[0])) return false;
            return digitos[tamanho - 2] == Digito(digitos, pesos1) && digitos[tamanho - 1] == Digito(digitos, pesos2);
        }

        private static int Digito(int[] digitos, int[] pesos)
        {
            int resto = pesos.Select((p, i) => p * digitos[i]).Sum() % 11;
            return resto < 2 ? 0 : 11 - resto;
        }
    }
}
