/*
 * Lists the possible outcomes of looking for the two log folders, each with a Portuguese
 * description; the values jump from 2 to 10 for the case where both are found.
 */
using System.ComponentModel;

namespace GarbeVik.ValueObjects
{
    public static class Enums
    {
        public enum PGWinFoundFolders
        {
            [Description("Nenhuma pasta de logs encontrada")]
            NoneFound = 0,
            [Description("A pasta de logs do QuadaNex Windows não foi encontrada")]
            PGWinAppNotFound = 1,
            [Description("A pasta de logs da PGWebLib não foi encontrada")]
            PGWebLibNotFound = 2,
            [Description("Pastas de logs encontradas")]
            Found = 10
        }
    }
}
