using System.ComponentModel;

namespace SDKGartaFen.ValueObjects
{
    /// <summary>
    /// Container for nested enums; every value is explicit, so stored or transmitted numbers stay
    /// stable only if none are renumbered.
    /// </summary>
    public class GartaFenEnums
    {
        #region Public Constructors

        public GartaFenEnums()
        {

        }

        #endregion

        #region Enums

        /// <summary>
        /// Ambientes do GartaFen 
        /// </summary>
        public enum AmbientesGartaFen
        {
            /// <summary>
            /// Produção
            /// </summary>
            [Description("Produção")]
            PROD = 1,

            /// <summary>
            /// Ambiente sandbox
            /// </summary>
            [Description("Sandbox")]
            SANDBOX = 2,

            /// <summary>
            /// Certificação
            /// </summary>
            [Description("Certificação")]
            CERT = 3,

            /// <summary>
            /// Ambiente dev do BRIVITIX
            /// </summary>
            [Description("Desenvolvimento")]
            DESENV = 4,

            /// <summary>
            /// Ambiente Local
            /// </summary>
            [Description("Debug")]
            DEBUG = 5
        }

        /// <summary>
        /// Ambientes do GartaFen 
        /// </summary>
        public enum AmbientesCommTeste
        {
            /// <summary>
            /// Produção
            /// </summary>
            [Description("Produção")]
            PROD = 1,

            /// <summary>
            /// Ambiente sandbox
            /// </summary>
            [Description("Sandbox")]
            SANDBOX = 2,

            /// <summary>
            /// Certificação
            /// </summary>
            [Description("Certificação")]
            CERT = 3,

            /// <summary>
            /// Ambiente dev do BRIVITIX
            /// </summary>
            [Description("Desenvolvimento")]
            DESENV = 4
        }

        /// <summary>
        /// Status do Pagamento Externo
        /// </summary>
        public enum PagamentoExternoStatus
        {
            /// <summary>
            /// Pendente
            /// </summary>
            [Description("Pendente")]
            Pendente = 5,

            /// <summary>
            /// Em Operação
            /// </summary>
            [Description("Em Operação")]
            EmOperacao = 10,

            /// <summary>
            /// Finalizado
            /// </summary>
            [Description("Finalizado")]
            Finalizado = 15,
        }

        /// <summary>
        /// Origem do Pagamento Externo
        /// </summary>
        public enum PagamentoExternoOrigem
        {
            /// <summary>
            /// Não Definada
            /// </summary>
            [Description("Não Definada")]
            NaoDefinida = 1,

            /// <summary>
            /// TEF
            /// </summary>
            [Description("TEF")]
            TEF = 5,

            /// <summary>
            /// TEF Web
            /// </summary>
            [Description("TEF Web")]
            TEFWeb = 10,

            /// <summary>
            /// Gateway
            /// </summary>
            [Description("Gateway")]
            Gateway = 15,

            /// <summary>
            /// POS PG
            /// </summary>
            [Description("POS PG")]
            POSPg = 20,
        }

        /// <summary>
        /// Tipo de um pagamento externo
        /// </summary>
        public enum PagamentoExternoTipo
        {
            /// <summary>
            /// Pagamento
            /// </summary>
            [Description("Pagamento")]
            Pagamento = 5,

            /// <summary>
            /// Cancelamento
            /// </summary>
            [Description("Cancelamento")]
            Cancelamento = 10,

            /// <summary>
            /// Administrativo
            /// </summary>
            [Description("Administrativo")]
            Admin = 15,

            /// <summary>
            /// Teste Comunicação
            /// </summary>
            [Description("Teste Comunicacao")] 
            TesteComunicacao = 20,
        }

        /// <summary>
        /// Tipo de fluxo para controle dos pagamentos
        /// </summary>
        public enum FluxoPagamento
        {
            /// <summary>
            /// BriviTix Token é o fluxo padrão para todos os novos pagamento
            /// </summary>
            [Description("BriviTix Token")]
            BrivitixToken = 1,

            /// <summary>
            /// Esse é o fluxo antigo, apenas para aplicativos legados.
            /// </summary>
            [Description("BriviTix Enviar Venda")]
            BrivitixEnviarVenda = 2,

            /// <summary>
            /// Uso especifico para TEF Gateway
            /// </summary>
            [Description("Pagamento Sem Confirmação")]
            PagamentoSemConfirmacao = 11,

            /// <summary>
            /// Tipo de fluxo destinado apenas para envio de comandos PBM/TEFCLiSiTEF
            /// </summary>
            [Description("TEF")]
            Tef = 21,

            /// <summary>
            /// Pagamentora via Gateway
            /// </summary>
            [Description("Gateway Crédito")]
            GatewayCredito = 31,

            /// <summary>
            /// Pagamentora via Gateway
            /// </summary>
            [Description("Gateway Débido")]
            GatewayDebito = 32,

            /// <summary>
            /// Pagamentora via Gateway
            /// </summary>
            [Description("Gateway Boleto")]
            GatewayBoleto = 33,

            /// <summary>
            /// Pagamentora via Gateway
            /// </summary>
            [Description("Gateway Recorrência")]
            GatewayRecorrencia = 34,
        }

        /// <summary>
        /// Status da Intenção de Venda
        /// </summary>
        public enum IntencaoVendaStatus
        {
            /// <summary>
            /// IV Pendente
            /// </summary>
            [Description("Pendente")]
            Pendente = 5,

            /// <summary>
            /// IV Em Pagamento
            /// </summary>
            [Description("Em Pagamento")]
            EmPagamento = 6,

            /// <summary>
            /// IV Creditado
            /// </summary>
            [Description("Creditado")]
            Creditado = 10,

            /// <summary>
            /// IV Expirado
            /// </summary>
            [Description("Expirado")]
            Expirado = 15,

            /// <summary>
            /// IV em cancelamento iniciado
            /// </summary>
            [Description("Cancelamento Iniciado")]
            CancelamentoIniciado = 18,

            /// <summary>
            /// IV Em Cancelamento
            /// </summary>
            [Description("Em Cancelamento")]
            EmCancelamento = 19,

            /// <summary>
            /// IV Cancelado
            /// </summary>
            [Description("Cancelado")]
            Cancelado = 20,

            /// <summary>
            /// IV Pagamento Recusado
            /// </summary>
            [Description("Pagamento Recusado")]
            PagamentoRecusado = 25,
        }

        /// <summary>
        /// Status de Terminal Físico
        /// </summary>
        public enum TerminalFisicoStatus
        {
            /// <summary>
            /// Cobaia está criada no sistema pendente para liberar para instalação
            /// </summary>
            [Description("Pendente")]
            Pendente = 1,

            /// <summary>
            /// Cobaia Liberada para instalação
            /// </summary>
            [Description("Liberado para Instalação")]
            Liberado = 5,

            /// <summary>
            /// Instalado
            /// </summary>
            [Description("Instalado")]
            Instalado = 10,

            /// <summary>
            /// Inativo
            /// </summary>
            [Description("Inativo")]
            Inativo = 15,

            /// <summary>
            /// Proteção Inativa
            /// </summary>
            [Description("Proteção Inativa")]
            ProtecaoInativa = 20,

            // Status enviados pelo terminal como texto (TerminalFisicoInsertRequest.status = nome)
            ATIVO = 25,
            BLOQUEADO = 30,
            Desativado = 35,
            Error = 40,
            Suspenso = 45,
            Ativo = 50,
            Bloqueado = 55
        }

        /// <summary>
        /// Perfil para controle por operador
        /// </summary>
        public enum OperadorPerfil
        {
            /// <summary>
            /// Nenhum Perfil
            /// </summary>
            [Description("Sem Perfil")]
            SemPerfil = 0,

            /// <summary>
            /// Vendedor
            /// </summary>
            [Description("Vendedor")]
            Vendedor = 4,

            /// <summary>
            /// Financeiro
            /// </summary>
            [Description("Financeiro")]
            Financeiro = 5,

            /// <summary>
            /// Logística
            /// </summary>
            [Description("Logística")]
            Logistica = 6

        }

        /// <summary>
        /// Tipo do App do terminal físico
        /// </summary>
        public enum AppTipo
        {
            /// <summary>
            /// Dispositivos Android
            /// </summary>
            [Description("Android")]
            Android = 5,

            /// <summary>
            /// Dispositivos iPhone
            /// </summary>
            [Description("iOS")]
            Ios = 10,

            /// <summary>
            /// Dispositivos Windows
            /// </summary>
            [Description("Windows")]
            Windows = 15,

        }

        /// <summary>
        /// Status das pessoas no PAY
        /// </summary>
        public enum PessoaStatus
        {
            /// <summary>
            /// Pessoa Inativa
            /// </summary>
            [Description("Inativo")]
            Inativo = 0,

            /// <summary>
            /// Pessoa Ativa como consumidor
            /// </summary>
            [Description("Ativo Consumidor")]
            AtivoConsumidor = 1,

            /// <summary>
            /// Pessoa Ativa como vendedor
            /// </summary>
            [Description("Ativo Vendendor")]
            AtivoVendedor = 2,

            /// <summary>
            /// Pessoa Ativa como consumidor e vendedor
            /// </summary>
            [Description("Ativo Ambos")]
            AtivoAmbos = 3,
        }

        #endregion
    }
}
