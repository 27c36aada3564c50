/*
 * Holds a payment terminal's settings: the TEF identifier, instalment, discount and surcharge
 * permissions, printing flags, the physical terminal id and its owning Pessoa. Two static methods
 * map the SDK's GartaFenTerminal onto a new instance with the same settings. Create leaves Pessoa
 * unset, while SdkToEntity also builds a reduced Pessoa from the SDK's pessoa. NomePessoa combines
 * the terminal name with that Pessoa's fantasy name, so it needs a Pessoa attached.
 */
using System;
using SDKGartaFen.Entities;

namespace BO.GartaFen.Entities
{
    [Serializable]
    public class Terminal : AbstractEntity<Terminal, int>, IEntity<int>
    {
        #region Atributos

        private int _id;
        private string _nome;
        private bool _solicitarReferencia;
        private bool _solicitarCliente;
        private string _identificadorTef;
        /// <summary>
        /// RastrearIntervalo, ParcelamentoPadrao and SplitPagamento are kept as the SDK's text and
        /// are not parsed here.
        /// </summary>
        private string _rastrearIntervalo;
        private bool _permiteVendaParcelada;
        private string _parcelamentoPadrao;
        private bool _permiteDesconto;
        private bool _permiteAcrescimo;
        private bool _aguardaTef;
        private bool _habilitarPdv;
        private bool _vendaPorValor;
        private bool _impressaoAutomatica;
        private bool _imprimirProdutos;
        private bool _imprimirCupomLojista;
        private bool _imprimirCupomCliente;
        /// <summary>
        /// Owner of the terminal. It is filled by SdkToEntity or the setter, never by Create.
        /// </summary>
        private Pessoa _pessoa;
        /// <summary>
        /// Only the id of the SDK's terminalFisico is kept, not the object.
        /// </summary>
        private int _terminalFisicoId;
        private string _softDescription;
        private string _splitPagamento;

        #endregion Atributos

        #region Construtores

        public Terminal() { }

        #endregion Construtores

        #region Propriedades

        public virtual int Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public virtual string Nome
        {
            get { return _nome; }
            set { _nome = value; }
        }

        /// <summary>
        /// Built as Nome, a space, then the fantasy name in square brackets. Nome 'Caixa 1' with
        /// SobrenomeNomeFantasia 'Loja' gives 'Caixa 1 [Loja]', and a null fantasy name gives
        /// 'Caixa 1 []'. A null Pessoa throws NullReferenceException, as on a terminal from Create
        /// before Pessoa is set.
        /// </summary>
        public virtual string NomePessoa => Nome + " [" + Pessoa.SobrenomeNomeFantasia + "]";

        public virtual bool SolicitarReferencia
        {
            get { return _solicitarReferencia; }
            set { _solicitarReferencia = value; }
        }

        public virtual bool SolicitarCliente
        {
            get { return _solicitarCliente; }
            set { _solicitarCliente = value; }
        }

        public virtual string IdentificadorTef
        {
            get { return _identificadorTef; }
            set { _identificadorTef = value; }
        }

        public virtual string RastrearIntervalo
        {
            get { return _rastrearIntervalo; }
            set { _rastrearIntervalo = value; }
        }

        public virtual bool PermiteVendaParcelada
        {
            get { return _permiteVendaParcelada; }
            set { _permiteVendaParcelada = value; }
        }

        public virtual string ParcelamentoPadrao
        {
            get { return _parcelamentoPadrao; }
            set { _parcelamentoPadrao = value; }
        }

        public virtual bool PermiteDesconto
        {
            get { return _permiteDesconto; }
            set { _permiteDesconto = value; }
        }

        public virtual bool PermiteAcrescimo
        {
            get { return _permiteAcrescimo; }
            set { _permiteAcrescimo = value; }
        }

        public virtual bool AguardaTef
        {
            get { return _aguardaTef; }
            set { _aguardaTef = value; }
        }

        public virtual bool HabilitarPdv
        {
            get { return _habilitarPdv; }
            set { _habilitarPdv = value; }
        }

        public virtual bool VendaPorValor
        {
            get { return _vendaPorValor; }
            set { _vendaPorValor = value; }
        }

        public virtual bool ImpressaoAutomatica
        {
            get { return _impressaoAutomatica; }
            set { _impressaoAutomatica = value; }
        }

        public virtual bool ImprimirProdutos
        {
            get { return _imprimirProdutos; }
            set { _imprimirProdutos = value; }
        }

        public virtual bool ImprimirCupomLojista
        {
            get { return _imprimirCupomLojista; }
            set { _imprimirCupomLojista = value; }
        }

        public virtual bool ImprimirCupomCliente
        {
            get { return _imprimirCupomCliente; }
            set { _imprimirCupomCliente = value; }
        }

        public virtual Pessoa Pessoa
        {
            get { return _pessoa; }
            set { _pessoa = value; }
        }

        public virtual int TerminalFisicoId
        {
            get { return _terminalFisicoId; }
            set { _terminalFisicoId = value; }
        }

        public virtual string SoftDescription
        {
            get { return _softDescription; }
            set { _softDescription = value; }
        }

        public virtual string SplitPagamento
        {
            get { return _splitPagamento; }
            set { _splitPagamento = value; }
        }

        #endregion Propriedades

        #region Métodos

        /// <summary>
        /// Maps each setting listed below one to one. SolicitarCliente is not in the list and keeps
        /// its default false. gartaFenTerminal and its terminalFisico must be non-null, or the
        /// reads throw NullReferenceException.
        /// </summary>
        public static Terminal Create(GartaFenTerminal gartaFenTerminal)
        {
            var terminal = new Terminal
            {
                Id = gartaFenTerminal.id,
                Nome = gartaFenTerminal.nome,
                SolicitarReferencia = gartaFenTerminal.solicitarReferencia,
                IdentificadorTef = gartaFenTerminal.identificadorTef,
                RastrearIntervalo = gartaFenTerminal.rastrearIntervalo,
                PermiteVendaParcelada = gartaFenTerminal.permiteVendaParcelada,
                ParcelamentoPadrao = gartaFenTerminal.parcelamentoPadrao,
                PermiteDesconto = gartaFenTerminal.permiteDesconto,
                PermiteAcrescimo = gartaFenTerminal.permiteAcrescimo,
                AguardaTef = gartaFenTerminal.aguardaTef,
                HabilitarPdv = gartaFenTerminal.habilitarPDV,
                VendaPorValor = gartaFenTerminal.vendaPorValor,
                ImpressaoAutomatica = gartaFenTerminal.impressaoAutomatica,
                ImprimirProdutos = gartaFenTerminal.imprimirProdutos,
                ImprimirCupomLojista = gartaFenTerminal.imprimirCupomLojista,
                ImprimirCupomCliente = gartaFenTerminal.imprimirCupomCliente,
                TerminalFisicoId = gartaFenTerminal.terminalFisico.id,
                SoftDescription = gartaFenTerminal.softDescription,
                SplitPagamento = gartaFenTerminal.splitPagamento,
            };
            return terminal;
        }

        /// <summary>
        /// Copies the same settings as Create and also attaches a Pessoa, which is built before the
        /// terminal fields. SolicitarCliente again stays false. sdkTerminal, its pessoa and its
        /// terminalFisico must all be non-null.
        /// </summary>
        public static Terminal SdkToEntity(GartaFenTerminal sdkTerminal)
        {
            var entity = new Terminal();

            // Only the id, both name fields and the status come from the SDK pessoa. CpfCnpj,
            // Email and PessoaJuridica, which Pessoa.Create copies, stay unset here.
            var pessoa = new Pessoa();
            pessoa.Id = sdkTerminal.pessoa.id;
            pessoa.NomeRazaoSocial = sdkTerminal.pessoa.nomeRazaoSocial;
            pessoa.SobrenomeNomeFantasia = sdkTerminal.pessoa.sobrenomeNomeFantasia;
            // Same status rule as Pessoa.Create: a missing pessoaStatus gives 2, otherwise its id
            // is cast to byte.
            pessoa.Status = sdkTerminal.pessoa.pessoaStatus == null ? (byte) 2 : (byte) sdkTerminal.pessoa.pessoaStatus.id;
            // Master is forced to false and Data is stamped with local time; neither comes from
            // the SDK.
            pessoa.Master = false;
            pessoa.Data = DateTime.Now;

            entity.Id = sdkTerminal.id;
            entity.Nome = sdkTerminal.nome;
            entity.SolicitarReferencia = sdkTerminal.solicitarReferencia;
            entity.IdentificadorTef = sdkTerminal.identificadorTef;
            entity.RastrearIntervalo = sdkTerminal.rastrearIntervalo;
            entity.PermiteVendaParcelada = sdkTerminal.permiteVendaParcelada;
            entity.ParcelamentoPadrao = sdkTerminal.parcelamentoPadrao;
            entity.PermiteDesconto = sdkTerminal.permiteDesconto;
            entity.PermiteAcrescimo = sdkTerminal.permiteAcrescimo;
            entity.AguardaTef = sdkTerminal.aguardaTef;
            entity.HabilitarPdv = sdkTerminal.habilitarPDV;
            entity.VendaPorValor = sdkTerminal.vendaPorValor;
            entity.ImpressaoAutomatica = sdkTerminal.impressaoAutomatica;
            entity.ImprimirProdutos = sdkTerminal.imprimirProdutos;
            entity.ImprimirCupomLojista = sdkTerminal.imprimirCupomLojista;
            entity.ImprimirCupomCliente = sdkTerminal.imprimirCupomCliente;
            entity.TerminalFisicoId = sdkTerminal.terminalFisico.id;
            // Each call builds a new Pessoa object, so two terminals of the same owner hold
            // separate Pessoa instances with equal ids.
            entity.Pessoa = pessoa;
            entity.SoftDescription = sdkTerminal.softDescription;
            entity.SplitPagamento = sdkTerminal.splitPagamento;
            return entity;
        }

        #endregion Métodos
    }
}
