using System.ComponentModel;

namespace SDKGartaFen.ValueObjects.Enums
{
    /// <summary>
    /// Ambientes do GartaFen 
    /// </summary>
    public enum GARTAFEN_AMBIENTE
    {
        /// <summary>
        /// Ambiente Local
        /// </summary>
        [Description("DEBUG")]
        Debug = 0,

        /// <summary>
        /// Produção
        /// </summary>
        [Description("PRODUCAO")]
        Producao = 1,

        /// <summary>
        /// Ambiente sandbox
        /// </summary>
        [Description("DEMO")]
        Demonstracao = 2,

        /// <summary>
        /// Certificação
        /// </summary>
        [Description("CERT")]
        Certificacao = 3,

        /// <summary>
        /// Ambiente dev do BRIVITIX
        /// </summary>
        [Description("DESENV")]
        Desenvolvimento = 4,

        /// <summary>
        /// Ambiente Content Dev
        /// </summary>
        [Description("DESENVSETIS")]
        DesenvolvimentoTalrarel = 5,

        /// <summary>
        /// Ambiente Content de Test
        /// </summary>
        [Description("TESTESETIS")]
        TesteTalrarel = 6
        
    }
}
