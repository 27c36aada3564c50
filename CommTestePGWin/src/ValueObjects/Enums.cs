/*
 * Names the possible IP sources, valued 0 through 3, and each Description matches its member name.
 */
using System.ComponentModel;

namespace CommTestePGWin.ValueObjects
{
    public class Enums
    {
        public enum IPSource
        {
            [Description("Outros")] Outros = 0,
            [Description("GartaFen")] GartaFen = 1,
            [Description("PGWebLib")] PGWebLib = 2,
            [Description("Warsaw")] Warsaw = 3
        }
    }
}
