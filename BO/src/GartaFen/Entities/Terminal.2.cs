/*
 * Holds a sales terminal's settings: prompts, installment, discount and surcharge rules, printing
 * options, the physical terminal id and its owning person. Create and SdkToEntity both copy the
 * same settings from the SDK terminal; only SdkToEntity also builds a Pessoa from the SDK owner,
 * while Create leaves Pessoa null. NomePessoa reads the owner, so it works only on a terminal
 * whose Pessoa has been set. SolicitarCliente is copied by neither builder and stays false.
 */
using Common.Constants;
using Common.Util;
using Newtonsoft.Json;
using SDKGartaFen.Entities;
using System;

namespace BO.GartaFen.Entities
{
    [Serializable]
    public class Terminal : AbstractEntity<Terminal, int>, IEntity<int>
    {
        private int _id;
        private string _nome;
        private bool _solicitarReferencia;
        private bool _solicitarCliente;
        private string _identificadorTef;
        private string _rastrearIntervalo;
        private bool _permiteVendaParcelada;
        /// <summary>
        /// Default installment setting kept as the SDK's raw string, with no parsing here.
        /// </summary>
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
        /// Owner of the terminal; needed by NomePessoa.
        /// </summary>
        private Pessoa _pessoa;
        private int _terminalFisicoId;
        private string _softDescription;
        private string _splitPagamento;
        public Terminal()
        {
        }

        public virtual int Id
        {
            get => _id;
            set => _id = value;
        }

        public virtual string Nome
        {
            get => _nome;
            set => _nome = value;
        }



        /// <summary>
        /// Formats the terminal name with its owner's trade name, for example Nome "Caixa 1" and
        /// SobrenomeNomeFantasia "Loja" give "Caixa 1 (Loja)". Throws NullReferenceException when
        /// Pessoa is null, as on a terminal built by Create.
        /// </summary>
        public virtual string NomePessoa
        {
            get => $"{_nome} ({_pessoa.SobrenomeNomeFantasia})";
        }

        public virtual bool SolicitarReferencia
        {
            get => _solicitarReferencia;
            set => _solicitarReferencia = value;
        }

        public virtual bool SolicitarCliente
        {
            get => _solicitarCliente;
            set => _solicitarCliente = value;
        }

        public virtual string IdentificadorTef
        {
            get => _identificadorTef;
            set => _identificadorTef = value;
        }

        public virtual string RastrearIntervalo
        {
            get => _rastrearIntervalo;
            set => _rastrearIntervalo = value;
        }

        public virtual bool PermiteVendaParcelada
        {
            get => _permiteVendaParcelada;
            set => _permiteVendaParcelada = value;
        }

        public virtual string ParcelamentoPadrao
        {
            get => _parcelamentoPadrao;
            set => _parcelamentoPadrao = value;
        }

        public virtual bool PermiteDesconto
        {
            get => _permiteDesconto;
            set => _permiteDesconto = value;
        }

        public virtual bool PermiteAcrescimo
        {
            get => _permiteAcrescimo;
            set => _permiteAcrescimo = value;
        }

        public virtual bool AguardaTef
        {
            get => _aguardaTef;
            set => _aguardaTef = value;
        }

        public virtual bool HabilitarPdv
        {
            get => _habilitarPdv;
            set => _habilitarPdv = value;
        }

        public virtual bool VendaPorValor
        {
            get => _vendaPorValor;
            set => _vendaPorValor = value;
        }

        public virtual bool ImpressaoAutomatica
        {
            get => _impressaoAutomatica;
            set => _impressaoAutomatica = value;
        }

        public virtual bool ImprimirProdutos
        {
            get => _imprimirProdutos;
            set => _imprimirProdutos = value;
        }

        public virtual bool ImprimirCupomLojista
        {
            get => _imprimirCupomLojista;
            set => _imprimirCupomLojista = value;
        }

        public virtual bool ImprimirCupomCliente
        {
            get => _imprimirCupomCliente;
            set => _imprimirCupomCliente = value;
        }

        public virtual Pessoa Pessoa
        {
            get => _pessoa;
            set => _pessoa = value;
        }

        public virtual int TerminalFisicoId
        {
            get => _terminalFisicoId;
            set => _terminalFisicoId = value;
        }

        public virtual string SoftDescription
        {
            get => _softDescription;
            set => _softDescription = value;
        }

        public virtual string SplitPagamento
        {
            get => _splitPagamento;
            set => _splitPagamento = value;
        }

        /// <summary>
        /// Cria um Terminal proprio para ser adicionado ao DAO.
        /// </summary>
        /// <param name="gartaFenTerminal"></param>
        /// <returns></returns>
        public static Terminal Create(GartaFenTerminal gartaFenTerminal)
        {
            // Reads terminalFisico.id, so an SDK terminal without terminalFisico throws
            // NullReferenceException; the owning person is not mapped.
            return new Terminal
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
                SplitPagamento = gartaFenTerminal.splitPagamento
            };
        }

        /// <summary>
        /// Same mapping as Create plus an owner Pessoa built from sdkTerminal.pessoa, which must
        /// not be null. The owner gets only id, names and status; email, CPF/CNPJ and
        /// PessoaJuridica are not copied, unlike Pessoa.Create.
        /// </summary>
        public static Terminal SdkToEntity(GartaFenTerminal sdkTerminal)
        {
            var terminal = new Terminal();
            var pessoa = new Pessoa();
            pessoa.Id = sdkTerminal.pessoa.id;
            pessoa.NomeRazaoSocial = sdkTerminal.pessoa.nomeRazaoSocial;
            pessoa.SobrenomeNomeFantasia = sdkTerminal.pessoa.sobrenomeNomeFantasia;
            // A missing SDK status defaults to ATIVO, the same rule Pessoa.Create applies.
            pessoa.Status = sdkTerminal.pessoa.pessoaStatus == null ? (byte)GartaFenPessoaStatus.ATIVO : (byte)sdkTerminal.pessoa.pessoaStatus.id;
            // The owner is explicitly non-master and stamped with the local time of conversion.
            pessoa.Master = false;
            pessoa.Data = DateTime.Now;

            terminal.Id = sdkTerminal.id;
            terminal.Nome = sdkTerminal.nome;
            terminal.SolicitarReferencia = sdkTerminal.solicitarReferencia;
            terminal.IdentificadorTef = sdkTerminal.identificadorTef;
            terminal.RastrearIntervalo = sdkTerminal.rastrearIntervalo;
            terminal.PermiteVendaParcelada = sdkTerminal.permiteVendaParcelada;
            terminal.ParcelamentoPadrao = sdkTerminal.parcelamentoPadrao;
            terminal.PermiteDesconto = sdkTerminal.permiteDesconto;
            terminal.PermiteAcrescimo = sdkTerminal.permiteAcrescimo;
            terminal.AguardaTef = sdkTerminal.aguardaTef;
            terminal.HabilitarPdv = sdkTerminal.habilitarPDV;
            terminal.VendaPorValor = sdkTerminal.vendaPorValor;
            terminal.ImpressaoAutomatica = sdkTerminal.impressaoAutomatica;
            terminal.ImprimirProdutos = sdkTerminal.imprimirProdutos;
            terminal.ImprimirCupomLojista = sdkTerminal.imprimirCupomLojista;
            terminal.ImprimirCupomCliente = sdkTerminal.imprimirCupomCliente;
            // Dereferences terminalFisico, which must be present in the SDK object.
            terminal.TerminalFisicoId = sdkTerminal.terminalFisico.id;
            terminal.Pessoa = pessoa;
            terminal.SoftDescription = sdkTerminal.softDescription;
            terminal.SplitPagamento = sdkTerminal.splitPagamento;

            return terminal;
        }

    }
}
