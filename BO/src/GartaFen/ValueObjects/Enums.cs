using System;
using System.ComponentModel;

namespace BO.GartaFen.ValueObjects
{
    /// <summary>
    /// Static container for the enums; callers import it with using static to name the nested types
    /// directly.
    /// </summary>
    [Serializable]
    public static class Enums
    {
        #region Interface

        /// <summary>
        /// Implicit values 0, 1, 2 follow declaration order, so Error is the default and inserting
        /// a member renumbers those after it.
        /// </summary>
        public enum InfoDialogImage
        {
            Error,
            Success,
            Warning,
            Information,
            Question,
            QuestionYesNo,
            SemImagem,
            // Other names the 006 screens use for the same images
            Excl = Warning,
            Alert = Warning,
            Alerta = Warning,
            INFO = Information,
            OK = Success,
            Ok = Success,
            Aceito = Success,
            NOK = Error,
            Erro = Error
        }
        /// <summary>
        /// Valores possiveis para tipo de temas no GartaFen
        /// </summary>
        public enum GartaFenBrandTheme
        {
            /// <summary>
            /// Implicit values: WhiteLabel is 0 and so is what an unset field holds.
            /// </summary>
            WhiteLabel,
            GartaFen,
            Rede
        }

        #endregion Interface

        #region Terminais Físicos

        /// <summary>
        /// Status possiveis para um terminal físico
        /// </summary>
        public enum TerminalFisicoStatus
        {
            /// <summary>
            /// Explicit codes 1, 5, 10, 15: reordering members keeps each value, and 0, the
            /// default, names no member.
            /// </summary>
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
        /// Existem 3 tipos de terminais no Pay
        /// </summary>
        [Flags]
        public enum TerminalFisicoTipo
        {
            /// <summary>
            /// QuadaNex and AppPGWebLib take their values by implicit increment from GartaFen = 1,
            /// so they are 2 and 3.
            /// </summary>
            [Description("GartaFen")]
            GartaFen = 1,
            [Description("QuadaNex")]
            QuadaNex,
            [Description("AppPGWebLib")]
            AppPGWebLib
        }

        public enum DadosTerminalFisico
        {
            [Description("Ponto de Captura")]
            TerminalFisicoPontoCaptura
        }

        /// <summary>
        /// Os valores possiveis para o status da ativação da máquina
        /// </summary>
        public enum EtapaAtivacao
        {
            /// <summary>
            /// AtivacaoPermitida is 0 and EmProcessamento 1, so an unset step reads as activation
            /// allowed.
            /// </summary>
            [Description("ATIVAR")]
            AtivacaoPermitida, //Ativacao permitida pelo botão "Ativar".
            [Description("PROCESSANDO")]
            EmProcessamento // Ativação em processamento enquanto o botão "Serviços do Pay" esta ativado
        }
        #endregion Terminais Físicos

        #region Impressão
        /// <summary>
        /// Tipos de impressoras existentes
        /// </summary>
        public enum ImpressoraTipo
        {
            /// <summary>
            /// NaoConfigurada is 0, so a default printer type reads as not configured; Serial,
            /// Ethernet and Windows follow as 1 to 3.
            /// </summary>
            [Description("Não Configurada")]
            NaoConfigurada,
            [Description("Serial")]
            Serial,
            [Description("Ethernet")]
            Ethernet,
            [Description("Windows")]
            Windows,
            // Other names the 006 settings and print queue use for the same types
            USB = Serial,
            SERIAL = Serial,
            EtherNet = Ethernet,
            REDE = Ethernet,
            WINDOWS = Windows
        }
        /// <summary>
        /// Os valores possiveis que identificam uma impressão
        /// </summary>
        public enum IntencaoImpressaoStatus
        {
            /// <summary>
            /// Impressao enviada
            /// </summary>
            [Description("Impressão Enviada")]
            ImpressaoEnviada = 5,
            /// <summary>
            /// Solicitando impressão
            /// </summary>
            [Description("Imprimindo")]
            Imprimindo = 10,
            /// <summary>
            /// A impressao foi concluida
            /// </summary>
            [Description("Impresso")]
            Impresso = 15,
            /// <summary>
            /// Impressao expirada
            /// </summary>
            [Description("Expirado")]
            Expirado = 20,
            /// <summary>
            /// Ocorreu um erro durante a impressão
            /// </summary>
            [Description("Erro de Impressão")]
            ErroImpressao = 25
        }
        #endregion Impressão

        #region POSPg

        /// <summary>
        /// Origin codes start at 1, so an unset field holds 0 and matches no member, not even
        /// NaoDefinida.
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
        /// Local progress marks for an external payment. Each step has a Begin and an End code, and
        /// values rise with step order from Begin = 0 to End = 60.
        /// </summary>
        public enum PagamentoExternoStatusLocal
        {
            [Description("Begin")]
            Begin,
            [Description("Set em Operação - Begin")]
            PESetOperacaoBegin = 5,
            [Description("Set em Operação - End")]
            PESetOperacaoEnd = 10,
            [Description("TEF Transaction - Begin")]
            TEFTransactionBegin = 15,
            [Description("TEF Transaction - End")]
            TEFTransactionEnd = 20,
            [Description("TEF Check And Resolve Pendency")]
            TEFCheckAndResolvePendency = 25,
            /// <summary>
            /// Codes 30 and 35 are not used; the Finalizar pair continues at 40.
            /// </summary>
            [Description("Finalizar - Begin")]
            PEFinalizarBegin = 40,
            [Description("Finalizar - End")]
            PEFinalizarEnd = 45,
            [Description("TEF Confirm - Begin")]
            TEFConfirmBegin = 50,
            [Description("TEF Confirm - End")]
            TEFConfirmEnd = 55,
            [Description("End")]
            End = 60
        }

        /// <summary>
        /// Transaction types have their own numbering. PESetOperacao and TEFTransaction equal their
        /// Begin codes in PagamentoExternoStatusLocal, but PEFinalizar (25) and TEFConfirm (35) do
        /// not, so a cast between the two enums is not a mapping.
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
            TEFConfirm = 35,
            // Other names the 006 payment engine uses for the same steps
            SETOPERACAO = PESetOperacao,
            PROCESSAMENTO = TEFTransaction,
            FINALIZAR = PEFinalizar,
            CONFIRMACAO = TEFConfirm
        }

        /// <summary>
        /// Explicit codes 5, 10, 15; the default 0 matches no type.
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

        public enum ParcelamentoTipo
        {
            /// <summary>
            /// Member names differ from their labels: Admin carries Emissor and Loja carries
            /// Estabelecimento.
            /// </summary>
            [Description("Emissor")]
            Admin = 1,
            [Description("Estabelecimento")]
            Loja = 2
        }

        /// <summary>
        /// Values rise with the life of the payment: Pendente, then EmOperacao, then Finalizado.
        /// </summary>
        public enum PagamentoExternoStatus
        {
            [Description("Pendente")]
            Pendente = 5, // Ao fim de gerar o pagamento externo
            [Description("Em Operação")]
            EmOperacao = 10, // Ao fim de executar uma operação na Biblioteca
            [Description("Finalizado")]
            Finalizado = 15 // Ao fim de aprovar ou reprovar a transação
        }
        #endregion POSPg

        #region Usabilidade

        /// <summary>
        /// Os valores possiveis que identificam uma Venda
        /// </summary>
        public enum IntencaoVendaStatus
        {
            /// <summary>
            /// Status Pendente
            /// </summary>
            [Description("Pendente")]
            Pendente = 5,
            /// <summary>
            /// Status "Em Pagamento"
            /// </summary>
            [Description("Em Pagamento")]
            EmPagamento = 6,
            /// <summary>
            /// Status Creditado
            /// </summary>
            [Description("Creditado")]
            Creditado = 10,
            /// <summary>
            /// Status Expirado
            /// </summary>
            [Description("Expirado")]
            Expirado = 15,
            /// <summary>
            /// Status Cancelamento Iniciado
            /// </summary>
            [Description("Cancelamento Iniciado")]
            CancelamentoIniciado = 18,
            /// <summary>
            /// Status Em Cancelamento
            /// </summary>
            [Description("Em Cancelamento")]
            EmCancelamento = 19,
            /// <summary>
            /// Status Cancelado
            /// </summary>
            [Description("Cancelado")]
            Cancelado = 20,
            /// <summary>
            /// Status Pagamento Recusado
            /// </summary>
            [Description("Pagamento Recusado")]
            PagamentoRecusado = 25
        }
        /// <summary>
        /// Telas diferentes existentes na aplicação
        /// </summary>
        public enum TelasAplicacao
        {

            /// <summary>
            /// Screen identifiers take implicit values from 0 in declaration order; a screen
            /// inserted mid-list shifts the value of every screen after it.
            /// </summary>
            [Description("Tela de ativação")]
            AtvacaoView,
            /// <summary>
            /// Tela principal(Venda)
            /// </summary>
            [Description("Tela principal")]
            PrincipalView,
            [Description("Tela de configurações")]
            ConfiguracaoView,
            [Description("Tela de transações")]
            TransacoesView,
            [Description("Tela de download ou processamento")]
            DownloadView,
            [Description("Tela de diálogo")]
            DialogView,
            [Description("Tela de diálogo para informações")]
            InfoDialogView,
            [Description("Tela de informações")]
            InfoTextView,
            [Description("Tela de input de texto")]
            TextInputView,
            [Description("Tela de controle de usuários")]
            ControleUsuariosView,
            [Description("Tela de input de usuário")]
            UsuarioInputView,
            [Description("Tela de loading")]
            LoadingGifView,
            [Description("Tela Offline")]
            OffLineView,
            // Name the 006 settings screen uses for itself
            ApplicationConfiguration = ConfiguracaoView
        }

        public enum RedirectButtonUrl
        {
            /// <summary>
            /// Inexistent is 0, so the default is no redirect button.
            /// </summary>
            [Description("Sem botão")]
            Inexistent,
            [Description("Botão redireciona para o Portal QuadaNex")]
            QuadaNex,
            [Description("Botão redireciona para um portal Whitelabel cadastrado no Tema")]
            WhitelabelUrl
        }

        #endregion Usabilidade

        #region Usuários

        /// <summary>
        /// Status possiveis para um usuário
        /// </summary>
        public enum PessoaStatus
        {
            /// <summary>
            /// AtivoAmbos = 3 equals AtivoConsumidor | AtivoVendedor numerically, though the enum
            /// is not marked [Flags].
            /// </summary>
            [Description("Inativo")]
            Inativo = 0,
            [Description("Ativo Consumidor")]
            AtivoConsumidor = 1,
            [Description("Ativo Vendendor")]
            AtivoVendedor = 2,
            [Description("Ativo Ambos")]
            AtivoAmbos = 3
        }
        #endregion Usuário

        #region LOGS

        /// <summary>
        /// Status possiveis durante o envio dos logs
        /// </summary>
        public enum SendLogsStep
        {
            /// <summary>
            /// Steps run in declaration order, 0 to 4: start, then QuadaNex Windows logs prepared and
            /// sent, then PGWebLib logs prepared and sent.
            /// </summary>
            [Description("Iniciando o processo de envio de logs")]
            Inicio,
            [Description("Preparando o envio de logs do QuadaNex Windows")]
            PreparandoLogsPG,
            [Description("Logs do QuadaNex Windows enviados")]
            EnviadosLogsPG,
            [Description("Preparando o envio de logs da PGWebLib")]
            PreparandoLogsLib,
            [Description("Logs da PGWebLib enviados")]
            EnviadosLogsLib

        }
        #endregion LOGS

        #region Auditoria

        /// <summary>
        /// Este enum é utilizado para identificar o tipo de auditoria que esta sendo feita. 
        /// Ex: Caso seja auditoria sendo feita automaticamente, tipo 1, qualquer auditoria sem tipo definido manualmente, tipo 2.
        /// </summary>
        public enum AuditTipo
        {
            /// <summary>
            /// Quando a auditoria esta sendo feita automaticamente
            /// </summary>
            [Description("Automático")]
            Automatico = 1,
            /// <summary>
            /// Quando a auditoria esta sendo feita manualmente em algum serviço
            /// </summary>
            [Description("Manual")]
            Manual = 2,
        }
        /// <summary>
        /// Este enum é utilizado para identificar o tipo de ação que esta sendo feita. 
        /// Ex: Caso seja Insert, tipo 0, Caso o item seja alterado, tipo 1, caso o item seja excluido, tipo 2.
        /// </summary>
        public enum AuditAcaoTipo
        {
            /// <summary>
            /// Quando a auditoria esta sendo feita apenas para audita a inserção de dados.
            /// </summary>
            Insert,
            /// <summary>
            /// Quando a auditoria esta sendo feita apenas para audita a atualização de dados.
            /// </summary>
            Update,
            /// <summary>
            /// Quando a auditoria esta sendo feita apenas para audita a exclusão de dados.
            /// </summary>
            Delete,
        }
        #endregion Auditoria
        #region Parametros

        /// <summary>
        /// Possiveis nomes de parametros do Pay
        /// </summary>
        public enum ParametroNome
        {
            /// <summary>
            /// Implicit values follow declaration order, so inserting a member shifts every later
            /// value, while ToString and Enum.Parse go by name.
            /// </summary>
            AplicacaoVersaoBD,
            AreDependenciesInstalled,
            AtivacaoMaquinaId,
            AtualizacaoAppInterval,
            ControleUsuariosID,
            GartaFenAmbiente,
            DataHoraAgendamento,
            PermiteAgendamento,
            ExisteAgendamento,
            ExisteAtualizacaoObrigatoria,
            HabControleUsuarios,
            HoraConexao,
            IdAplicativoParaInstalar,
            IDEstabelecimento,
            IdleProcTime,
            ImpressaoAutomaticoAtiva,
            ImpressoraHandle,
            ImpressoraTipo,
            IntervaloPermitido,
            LogarArquivos,
            MostrarNotasAtualizacao,
            ZenririaSelfAtt,
            NomeAplicativoParaInstalar,
            PathAplicativoParaInstalar,
            PessoaCpfCnpj,
            PessoaId,
            PGWebLibAtualizacao,
            PGWebLibExisteAtualizacao,
            PGWebLibInstall,
            PinpadAtivo,
            PortaPinPad,
            PontoCaptura,
            SenhaLojista,
            SessionId,
            TefAutomaticoAtivo,
            TemaId,
            TemaHash,
            TemaNome,
            TemaPath,
            TemaShouldUseWhitelabelUrl,
            TemaWhitelabelUrl,
            TentativaReconexao,
            TerminalFisicoAtivo,
            TerminalFisicoChave,
            TerminalFisicoHabilitaAcataDesfazimento,
            TerminalFisicoHabResolucaoPendencia,
            TerminalFisicoHabTecladoVirtual,
            TerminalFisicoId,
            TerminalFisicoKey,
            TerminalFisicoNome,
            TerminalFisicoTipo,
            TerminalFisicoUsaPinPad,
            VersaoAnterior,
            VersaoAtualizada,
            VersaoInterface,
            chaveTransporte,
            nomeTerminalFisico,
            servicoImpressao,
            servicoTef,
            /// <summary>
            /// temaWhitelabelUrl and TemaWhitelabelUrl are distinct members that differ only in
            /// case; a case-insensitive parse or name lookup cannot tell them apart.
            /// </summary>
            temaWhitelabelUrl,
            terminalFisico,
            ultimoAmbiente,
            ultimoCpfCnpj
        }
        /// <summary>
        /// Todos os tipos de parametros
        /// </summary>
        public enum ParametroTipo
        {
            /// <summary>
            /// DadosTerminalFisico takes the implicit value 0; the other types are explicit
            /// multiples of five from 5 to 60.
            /// </summary>
            [Description("Dados do Terminal Físico")]
            DadosTerminalFisico,
            /// <summary>
            /// Tipo de parametro Sistema
            /// </summary>
            [Description("Sistema")]
            Sistema = 5,
            /// <summary>
            /// Tipo de parametro CNAB
            /// </summary>
            [Description("CNAB")]
            Cnab = 10,
            /// <summary>
            /// Tipo de parametro Gateway
            /// </summary>
            [Description("Gateway")]
            Gateway = 15,
            /// <summary>
            /// Tipo de parametro Configuração
            /// </summary>
            [Description("Configuração")]
            Configuracao = 20,
            /// <summary>
            /// Tipo de parametro Callback
            /// </summary>
            [Description("Callback")]
            Callback = 25,
            /// <summary>
            /// Tipo de parametro IOS
            /// </summary>
            [Description("iOS")]
            Ios = 30,
            /// <summary>
            /// Tipo de parametro Android
            /// </summary>
            [Description("Android")]
            Android = 35,
            /// <summary>
            /// Tipo de parametro Service Bus
            /// </summary>
            [Description("Service Bus")]
            ServiceBus = 40,
            /// <summary>
            /// Tipo de parametro Terminal
            /// </summary>
            [Description("Terminal")]
            Terminal = 45,
            /// <summary>
            /// Tipo de parametro IDEstabelecimento
            /// </summary>
            [Description("IDEstabelecimento")]
            IDEstabelecimento = 50,
            /// <summary>
            /// Tipo de agendamento para obter a atualização do servidor
            /// </summary>
            [Description("Agendamento de atualização")]
            AgendamentoAtualizacao = 55,
            /// <summary>
            /// Tipo de parametro Atualizacao
            /// </summary>
            [Description("Atualização da aplicação")]
            Atualizacao = 60

        }

        /// <summary>
        /// Single member with value 0; the type name holds a non-ASCII letter, so references must
        /// spell it exactly.
        /// </summary>
        public enum StatusInstalação
        {
            [Description("Primeira Instalacao")]
            StatusInstalacao
        }
        #endregion Parametros

        #region Agendamento

        /// <summary>
        /// The value is the ordinal of the scheduling attempt, and each later attempt uses a
        /// shorter interval: one week, three days, two days, one day, then twelve, six, three and
        /// one hour, then thirty minutes. For example, DiasDois = 3 is the third attempt, two days
        /// out.
        /// </summary>
        public enum IntervaloAgendamento
        {
            /// <summary>
            /// Inexistente is 0, the default, and means no schedule is set.
            /// </summary>
            [Description("Sem agendamento marcado")]
            Inexistente,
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
            /// <summary>
            /// 9 is the highest member; nothing shorter than thirty minutes follows.
            /// </summary>
            [Description("Nono agendamento: trinta minutos")]
            MinutosTrinta = 9
        }
        #endregion Agendamento
        /// <summary>
        /// Implicit values 0 to 2; QuadaNexWindows is the default.
        /// </summary>
        public enum PopulateInitialValuesType
        {
            [Description("QuadaNex Windows")]
            QuadaNexWindows,
            [Description("PGWebLib")]
            PGWebLib,
            [Description("Legado")]
            Legado
        }
        #region FinType

        /// <summary>
        /// Values are powers of two, but the enum has no [Flags]. A combined value such as AVista |
        /// ParceladoEmissor (3) has no name, and ToString returns "3".
        /// </summary>
        public enum FinType
        {
            /// <summary>
            /// NaoSelecionado = 0 is the default, so an unset financing type reads as not selected.
            /// </summary>
            [Description("Não selecionado")]
            NaoSelecionado = 0,
            [Description("À vista")]
            AVista = 1,
            [Description("Parcelado emissor")]
            ParceladoEmissor = 2,
            [Description("Parcelado estabelecimento")]
            ParceladoEstabelecimento = 4,
            [Description("Pré-datado")]
            PreDatado = 8
        }
        #endregion FinType
    }
}
