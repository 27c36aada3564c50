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
        TesteTalrarel = 6,

        // Outros nomes dos mesmos ambientes, usados pelas aplicações (mesmo valor, mesma Url)
        PROD = Producao,
        CERT = Certificacao,
        DEV = Desenvolvimento,
        Sandbox = Demonstracao,
        HOMOLOG = Demonstracao,
        HOMOLOGACAO = Demonstracao,
        INTEGRACAO = Demonstracao,
        CPAY_AMBIENTE_GARTAFEN = Producao,
        CPAY_AMBIENTE_TESTE = Demonstracao,
        CPAY_AMBIENTE_DESENVOLVIMENTO = Desenvolvimento,

        /// <summary>
        /// Ambiente de aceite (Url da homologação)
        /// </summary>
        [Description("UAT")]
        UAT = 7,

        /// <summary>
        /// Ambientes dev (Url do desenvolvimento)
        /// </summary>
        [Description("DEV01")]
        DEV01 = 8,

        [Description("DEV02")]
        DEV02 = 9,

        /// <summary>
        /// Marcas servidas pela produção
        /// </summary>
        [Description("WHITELABEL")]
        CPAY_AMBIENTE_WHITELABEL = 10,

        [Description("GARTAFEN_BRASIL")]
        CPAY_AMBIENTE_GARTAFEN_BRASIL = 11,

        /// <summary>
        /// Sem Url configurada
        /// </summary>
        [Description("PROVISORIO")]
        CPAY_AMBIENTE_PROVISORIO = 12,

        [Description("DESCONHECIDO")]
        CPAY_AMBIENTE_DESCONHECIDO = 13
    }
}
