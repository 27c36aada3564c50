/*
 * Groups the enumerations the project uses for statuses, types, steps and settings. Most members
 * carry a Description attribute with display text; that text is metadata only and does not affect
 * the numeric value. Explicit values fix each member's number, so renumbering a member changes
 * what an existing number converts back to. Where an enum starts above zero, default(T) is 0 and
 * matches no named member.
 */
using System;
using System.ComponentModel;

namespace BO.GartaFen.ValueObjects
{
    /// <summary>
    /// Classe que contêm as declarações dos tipos Enum (Enumerators) usados dentro do Projeto
    /// </summary>
    [Serializable]
    public static class Enums
    {
        /// <summary>
        /// Values step 1, 5, 10, 15, so casting an int outside this set, such as 2, gives a value
        /// with no named member and no Description.
        /// </summary>
        public enum TerminalFisicoStatus
        {
            [Description("Pendente")]
            Pendente = 1,
            [Description("Liberado para Instalação")]
            Liberado = 5,
            [Description("Instalado")]
            Instalado = 10,
            [Description("Inativo")]
            Inativo = 15
        }

        /// <summary>
        /// AtivoAmbos is 3, the bitwise OR of AtivoConsumidor (1) and AtivoVendedor (2), but
        /// without a Flags attribute ToString of 3 simply prints AtivoAmbos.
        /// </summary>
        public enum PessoaStatus
        {
            [Description("Inativo")]
            Inativo = 0,
            [Description("Ativo Consumidor")]
            AtivoConsumidor = 1,
            [Description("Ativo Vendendor")]
            AtivoVendedor = 2,
            [Description("Ativo Ambos")]
            AtivoAmbos = 3
        }

        /// <summary>
        /// Starts at 1, so default(AuditTipo) is 0 and matches no member.
        /// </summary>
        public enum AuditTipo
        {
            [Description("Automático")]
            Automatico = 1,
            [Description("Manual")]
            Manual = 2
        }

        /// <summary>
        /// No Description attributes here: the members have only their names and the values 0 to 2,
        /// and Insert is the default value.
        /// </summary>
        public enum AuditAcaoTipo
        {
            Insert = 0,
            Update = 1,
            Delete = 2
        }

        /// <summary>
        /// Admin's Description reads Administrativo, so for this member the display text and the
        /// name differ.
        /// </summary>
        public enum PagamentoExternoTipo
        {
            [Description("Pagamento")]
            Pagamento = 5,
            [Description("Cancelamento")]
            Cancelamento = 10,
            [Description("Administrativo")]
            Admin = 15
        }

        /// <summary>
        /// NaoDefinida is 1, not 0, so the default value of this type is not the undefined member.
        /// </summary>
        public enum PagamentoExternoOrigem
        {
            [Description("Não Definada")]
            NaoDefinida = 1,
            [Description("TEF")]
            TEF = 5,
            [Description("TEF Web")]
            TEFWeb = 10,
            [Description("Gateway")]
            Gateway = 15,
            [Description("POS PG")]
            POSPg = 20
        }


        /// <summary>
        /// Three states with ascending values 5, 10 and 15.
        /// </summary>
        public enum PagamentoExternoStatus
        {
            [Description("Pendente")]
            Pendente = 5,
            [Description("Em Operação")]
            EmOperacao = 10,
            [Description("Finalizado")]
            Finalizado = 15,
        }

        /// <summary>
        /// Values rise with each listed step, from Begin (written 00, which is plain decimal 0 in
        /// C#) to End (60), so numeric comparison follows declared order; the jump from 25 to 40
        /// separates the two groups.
        /// </summary>
        public enum PagamentoExternoStatusLocal
        {
            #region Local Processing
            [Description("Begin")]
            Begin = 00,
            [Description("Set em Operação - Begin")]
            PESetOperacaoBegin = 05,
            [Description("Set em Operação - End")]
            PESetOperacaoEnd = 10,
            [Description("TEF Transaction - Begin")]
            TEFTransactionBegin = 15,
            [Description("TEF Transaction - End")]
            TEFTransactionEnd = 20,
            [Description("TEF Check And Resolve Pendency")]
            TEFCheckAndResolvePendency = 25,
            #endregion

            #region Local Processing
            [Description("Finalizar - Begin")]
            PEFinalizarBegin = 40,
            [Description("Finalizar - End")]
            PEFinalizarEnd = 45,
            [Description("TEF Confirm - Begin")]
            TEFConfirmBegin = 50,
            [Description("TEF Confirm - End")]
            TEFConfirmEnd = 55,

            #endregion
            [Description("End")]
            End = 60
        }

        /// <summary>
        /// Names mirror the step pairs of PagamentoExternoStatusLocal, but only the first two
        /// values match their Begin steps (5 and 15); PEFinalizar is 25 and TEFConfirm 35 here
        /// against 40 and 50 there, so casting between the two enums does not map these members.
        /// </summary>
        public enum TransacaoTipo
        {
            [Description("Set em Operação")]
            PESetOperacao = 5,
            [Description("TEF Transaction")]
            TEFTransaction = 15,
            [Description("Finalizar")]
            PEFinalizar = 25,
            [Description("TEF Confirm")]
            TEFConfirm = 35
        }

        /// <summary>
        /// NaoConfigurada is 0, so the default value reads as not configured.
        /// </summary>
        public enum ImpressoraTipo
        {
            [Description("Não Configurada")]
            NaoConfigurada = 0,
            [Description("Serial")]
            Serial = 1,
            [Description("Ethernet")]
            Ethernet = 2,
            [Description("Windows")]
            Windows = 3
        }

        /// <summary>
        /// Values run 0 to 9 with no gaps, and each Description gives the wait for that attempt,
        /// shrinking from one week at 1 to thirty minutes at 9; the enum holds only these ordinals,
        /// not the durations.
        /// </summary>
        public enum IntervaloAgendamento
        {
            [Description("Sem agendamento marcado")]
            Inexistente = 0,
            [Description("Primeiro agendamento: uma semana")]
            SemanaUma = 1,
            [Description("Segundo agendamento: tres dias")]
            DiasTres = 2,
            [Description("Terceiro agendamento: dois dias")]
            DiasDois = 3,
            [Description("Quarto agendamento: um dia")]
            DiasUm = 4,
            [Description("Quinto agendamento: doze horas")]
            HorasDoze = 5,
            [Description("Sexto agendamento: seis horas")]
            HorasSeis = 6,
            [Description("Sétimo agendamento: tres horas")]
            HorasTres = 7,
            [Description("Oitavo agendamento: uma hora")]
            HorasUma = 8,
            [Description("Nono agendamento: trinta minutos")]
            MinutosTrinta = 9
        }

        /// <summary>
        /// EmPagamento is 6 and the cancellation states use 18 and 19, so not every gap between the
        /// multiples of five is free.
        /// </summary>
        public enum IntencaoVendaStatus
        {
            [Description("Pendente")]
            Pendente = 5,
            [Description("Em Pagamento")]
            EmPagamento = 6,
            [Description("Creditado")]
            Creditado = 10,
            [Description("Expirado")]
            Expirado = 15,
            [Description("Cancelamento Iniciado")]
            CancelamentoIniciado = 18,
            [Description("Em Cancelamento")]
            EmCancelamento = 19,
            [Description("Cancelado")]
            Cancelado = 20,
            [Description("Pagamento Recusado")]
            PagamentoRecusado = 25,
        }

        /// <summary>
        /// Steps by five from 5 to 25; 0 is not a member.
        /// </summary>
        public enum IntencaoImpressaoStatus
        {
            [Description("Impressão Enviada")]
            ImpressaoEnviada = 5,
            [Description("Imprimindo")]
            Imprimindo = 10,
            [Description("Impresso")]
            Impresso = 15,
            [Description("Expirado")]
            Expirado = 20,
            [Description("Erro de Impressão")]
            ErroImpressao = 25,
        }

        /// <summary>
        /// With Flags, AppPGWebLib (3) equals GartaFen | QuadaNex, so HasFlag(GartaFen) and
        /// HasFlag(QuadaNex) are both true for it, and ToString of that combined value prints
        /// AppPGWebLib.
        /// </summary>
        [Flags]
        public enum TerminalFisicoTipo
        {
            [Description("GartaFen")]
            GartaFen = 1,
            [Description("QuadaNex")]
            QuadaNex = 2,
            [Description("AppPGWebLib")]
            AppPGWebLib  = 3,
        }

        /// <summary>
        /// Steps numbered 0 to 4 in the order listed: the start, then a preparing and sent pair for
        /// each of the two log sources.
        /// </summary>
        public enum SendLogsStep
        {
            [Description("Iniciando o processo de envio de logs")]
            Inicio = 0,
            [Description("Preparando o envio de logs do QuadaNex Windows")]
            PreparandoLogsPG = 1,
            [Description("Logs do QuadaNex Windows enviados")]
            EnviadosLogsPG = 2,
            [Description("Preparando o envio de logs da PGWebLib")]
            PreparandoLogsLib = 3,
            [Description("Logs da PGWebLib enviados")]
            EnviadosLogsLib = 4,
        }

        /// <summary>
        /// QuadaNexWindows is 0 and therefore the default value of this type.
        /// </summary>
        public enum PopulateInitialValuesType
        {
            [Description("QuadaNex Windows")]
            QuadaNexWindows = 0,
            [Description("PGWebLib")]
            PGWebLib = 1,
            [Description("Legado")]
            Legado = 2,
        }

        /// <summary>
        /// Only the first member has an explicit value; the next two take 1 and 2 from their
        /// position, so inserting a member before them renumbers them.
        /// </summary>
        public enum ParametroNome
        {
            AplicacaoVersaoBD = 0,
            AtivacaoMaquinaId,
            IDEstabelecimento
        }
        
        /// <summary>
        /// Steps by five from 5 to 60; IDEstabelecimento here is 50, while the ParametroNome member
        /// with the same name is 2.
        /// </summary>
        public enum ParametroTipo
        {
            [Description("Sistema")]
            Sistema = 5,
            [Description("CNAB")]
            Cnab = 10,
            [Description("Gateway")]
            Gateway = 15,
            [Description("Configuração")]
            Configuracao = 20,
            [Description("Callback")]
            Callback = 25,
            [Description("iOS")]
            Ios = 30,
            [Description("Android")]
            Android = 35,
            [Description("Service Bus")]
            ServiceBus = 40,
            [Description("Terminal")]
            Terminal = 45,
            [Description("IDEstabelecimento")]
            IDEstabelecimento = 50,
            [Description("Agendamento de atualização")]
            AgendamentoAtualizacao = 55,
            [Description("Atualização da aplicação")]
            Atualizacao = 60
        }

        /// <summary>
        /// Implicit values 0, 1 and 2, so Error is the default and reordering the members changes
        /// their numbers.
        /// </summary>
        public enum InfoDialogImage
        {
            Error,
            Success,
            Warning
        }

        /// <summary>
        /// Explicit values 0 to 2, with WhiteLabel as the default.
        /// </summary>
        public enum GartaFenBrandTheme
        {
            WhiteLabel = 0,
            GartaFen = 1,
            Rede = 2
        }

        /// <summary>
        /// A single member with value 0.
        /// </summary>
        public enum DadosTerminalFisico
        {
            [Description("Ponto de Captura")]
            TerminalFisicoPontoCaptura = 0
        }

        /// <summary>
        /// Values run 0 to 12 in declared order, one per screen named in the Descriptions.
        /// </summary>
        public enum TelasAplicacao
        {
            [Description("Tela de ativação")]
            AtvacaoView = 0,
            [Description("Tela principal")]
            PrincipalView = 1,
            [Description("Tela de configurações")]
            ConfiguracaoView = 2,
            [Description("Tela de transações")]
            TransacoesView = 3,
            [Description("Tela de download ou processamento")]
            DownloadView = 4,
            [Description("Tela de diálogo")]
            DialogView = 5,
            [Description("Tela de diálogo para informações")]
            InfoDialogView = 6,
            [Description("Tela de informações")]
            InfoTextView = 7,
            [Description("Tela de input de texto")]
            TextInputView = 8,
            [Description("Tela de controle de usuários")]
            ControleUsuariosView = 9,
            [Description("Tela de input de usuário")]
            UsuarioInputView = 10,
            [Description("Tela de loading")]
            LoadingGifView = 11,
            [Description("Tela Offline")]
            OffLineView = 12,
        }

        /// <summary>
        /// The type name contains ç while its only member, valued 0, does not, so each must be
        /// referenced with its own spelling.
        /// </summary>
        public enum StatusInstalação
        {
            [Description("Primeira Instalacao")]
            StatusInstalacao = 0,
        }

        /// <summary>
        /// Inexistent is 0, so the default value means no button.
        /// </summary>
        public enum RedirectButtonUrl
        {
            [Description("Sem botão")]
            Inexistent = 0,
            [Description("Botão redireciona para o Portal QuadaNex")] 
            QuadaNex = 1,
            [Description("Botão redireciona para um portal Whitelabel cadastrado no Tema")] 
            WhitelabelUrl = 2
        }
    }
}
