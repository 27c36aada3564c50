/*
 * Holds one external payment and links it to a person, a sale intent, an optional original payment
 * and its list of transactions. Three static builders fill it from an SDK payment object: Create
 * takes the status from the SDK and marks the local status as A_finalizar;
 * CreatePagamentoExternoOriginal and UpdatePagamentoExternoOriginal force ID_DADOS_CONFIRMADOS and
 * Venda_original for an original sale. Changing the local status through its setter resets
 * ContadorRequisicaoServidor, so the counter always counts requests made since the last local
 * status change. Add and Remove keep the transaction list and each transaction's back-reference in
 * step.
 */
using Common;
using Common.Util;
using Newtonsoft.Json;
using SDKGartaFen.Entities;
using System;
using System.Collections.Generic;
using BO.GartaFen.ValueObjects.Enums;
using BO.GartaFen.DAO;

namespace BO.GartaFen.Entities
{
    [Serializable]
    public class PagamentoExterno : AbstractEntity<PagamentoExterno, int>, IEntity<int>
    {
        private int _id;
        private string _idUnico;
        private Pessoa _pessoa;
        private int _terminalId;
        private IntencaoVenda _intencaoVenda;
        /// <summary>
        /// Points to the payment of the original sale; it is set and cleared through the
        /// PagamentoExterno overloads of Add and Remove as well as through the property.
        /// </summary>
        private PagamentoExterno _pagamentoExternoOriginal;
        private byte _tipo;
        private byte _origem;
        private byte _pagamentoExternoStatus;
        /// <summary>
        /// Raw byte of the local status enum; write it through the property rather than the field
        /// so the request counter is reset.
        /// </summary>
        private byte _pagamentoExternoStatusLocal;
        private DateTime? _dataAtualizacao;
        private string _nsuTid;
        private string _trnNsu;
        private string _adquirente;
        private DateTime? _dataAdquirente;
        private string _respostaAdquirente;
        private byte? _tipoParcelamento;
        private byte? _finType;
        private IList<Transacao> _transacoes;

        public PagamentoExterno()
        {
        }

        public virtual int Id
        {
            get => _id;
            set => _id = value;
        }

        public virtual string IdUnico
        {
            get => _idUnico;
            set => _idUnico = value;
        }

        public virtual Pessoa Pessoa
        {
            get => _pessoa;
            set => _pessoa = value;
        }

        public virtual int TerminalId
        {
            get => _terminalId;
            set => _terminalId = value;
        }

        public virtual IntencaoVenda IntencaoVenda
        {
            get => _intencaoVenda;
            set => _intencaoVenda = value;
        }

        public virtual PagamentoExterno PagamentoExternoOriginal
        {
            get => _pagamentoExternoOriginal;
            set => _pagamentoExternoOriginal = value;
        }

        public virtual byte Tipo
        {
            get => _tipo;
            set => _tipo = value;
        }

        public virtual byte Origem
        {
            get => _origem;
            set => _origem = value;
        }

        public virtual byte PagamentoExternoStatus
        {
            get => _pagamentoExternoStatus;
            set => _pagamentoExternoStatus = value;
        }

        public virtual byte PagamentoExternoStatusLocal
        {
            get => _pagamentoExternoStatusLocal;
            // The counter is reset only when the value actually differs; assigning the current
            // status again keeps the count, so repeated writes of the same status do not restart
            // it.
            set
            {
                // Preciso zerar o contador de requisicoes ao mudar uma intencao de status
                if (_pagamentoExternoStatusLocal != value)
                    ContadorRequisicaoServidor = 0;
                _pagamentoExternoStatusLocal = value;
            }
        }

        /// <summary>
        /// Read-only text form of the local status, looked up from the enum by its byte value; it
        /// has no field of its own.
        /// </summary>
        public virtual string PagamentoExternoStatusLocalString
        {
            get => EnumHelper.GetDescriptionByValue<ValueObjects.Enums.PagamentoExternoStatusLocal>(_pagamentoExternoStatusLocal).ToString();
        }

        public virtual DateTime? DataAtualizacao
        {
            get => _dataAtualizacao;
            set => _dataAtualizacao = value;
        }

        public virtual string NsuTid
        {
            get => _nsuTid;
            set => _nsuTid = value;
        }

        public virtual string TrnNsu
        {
            get => _trnNsu;
            set => _trnNsu = value;
        }

        public virtual string Adquirente
        {
            get => _adquirente;
            set => _adquirente = value;
        }

        public virtual DateTime? DataAdquirente
        {
            get => _dataAdquirente;
            set => _dataAdquirente = value;
        }

        public virtual string RespostaAdquirente
        {
            get => _respostaAdquirente;
            set => _respostaAdquirente = value;
        }

        public virtual byte? TipoParcelamento
        {
            get => _tipoParcelamento;
            set => _tipoParcelamento = value;
        }

        public virtual byte? FinType
        {
            get => _finType;
            set => _finType = value;
        }

        public virtual IList<Transacao> Transacoes
        {
            get => _transacoes;
            set => _transacoes = value;
        }

        /// <summary>
        /// Contador de requisicoes ao servidor desse pagamento.
        /// Ao mudar uma intencao: zero esse contador.
        /// </summary>
        public virtual int ContadorRequisicaoServidor { get; set; } = 0;

        /// <summary>
        /// Sets the back-reference before storing, so the transaction points to this payment as
        /// soon as it is in the list. The list is created lazily on the first add, so Transacoes
        /// stays null until then unless assigned.
        /// </summary>
        public virtual void Add(Transacao transacao)
        {
            transacao.PagamentoExterno = this;
            if (_transacoes == null)
                _transacoes = new List<Transacao>();
            _transacoes.Add(transacao);
        }

        public virtual void Remove(Transacao transacao)
        {
            // With no list yet there is nothing to remove, and the transaction's back-reference is
            // left as it was.
            if (_transacoes == null)
                return;
            // Clearing the back-reference first detaches the transaction even if it was not in the
            // list.
            transacao.PagamentoExterno = null;
            _transacoes.Remove(transacao);
        }

        public virtual void Add(PagamentoExterno pagamentoExternoOriginal)
        {
            _pagamentoExternoOriginal = pagamentoExternoOriginal;
        }

        /// <summary>
        /// Clears the link to the original payment whatever instance is passed; the argument is not
        /// compared with the current one.
        /// </summary>
        public virtual void Remove(PagamentoExterno pagamentoExternoOriginal)
        {
            _pagamentoExternoOriginal = null;
        }

        public override string ToString()
        {
            // The byte is turned into its numeric string and parsed back to the enum, so the
            // output shows the member name, for example "PagamentoExterno id [5], status local
            // [A_finalizar]".
            return $"PagamentoExterno id [{_id}], status local [{Enum.Parse(typeof(ValueObjects.Enums.PagamentoExternoStatusLocal), _pagamentoExternoStatusLocal.ToString())}]";
        }

        /// <summary>
        /// Cria um PagamentoExterno com valores iniciais padrões.
        /// </summary>
        /// <param name="gartaFenPagamentoExterno"></param>
        /// <returns></returns>
        public static PagamentoExterno Create(GartaFenPagamentoExterno gartaFenPagamentoExterno)
        {
            // Only the id, type, origin and statuses come from the SDK; acquirer data, NSU fields,
            // person, terminal and intent stay unset. Setting the local status here also runs the
            // counter reset, which leaves it at zero.
            return new PagamentoExterno
            {
                Id = gartaFenPagamentoExterno.id,
                Tipo = (byte)gartaFenPagamentoExterno.tipo,
                Origem = (byte)gartaFenPagamentoExterno.origem,
                PagamentoExternoStatus = (byte)gartaFenPagamentoExterno.pagamentoExternoStatus.id,
                PagamentoExternoStatusLocal = (byte)ValueObjects.Enums.PagamentoExternoStatusLocal.A_finalizar,
                DataAtualizacao = DateTime.Now
            };
        }

        /// <summary>
        /// Cria um PagamentoExterno que representa uma venda original, com valores iniciais padrões.
        /// </summary>
        /// <param name="gartaFenPagamentoExterno"></param>
        /// <returns></returns>
        public static PagamentoExterno CreatePagamentoExternoOriginal(GartaFenPagamentoExterno gartaFenPagamentoExterno)
        {
            // Differs from Create only in the statuses: the SDK status is ignored and the payment
            // is fixed as confirmed data with local status Venda_original.
            return new PagamentoExterno
            {
                Id = gartaFenPagamentoExterno.id,
                Tipo = (byte)gartaFenPagamentoExterno.tipo,
                Origem = (byte)gartaFenPagamentoExterno.origem,
                PagamentoExternoStatus = (byte)GartaFenPagamentoExternoStatus.ID_DADOS_CONFIRMADOS,
                PagamentoExternoStatusLocal = (byte)ValueObjects.Enums.PagamentoExternoStatusLocal.Venda_original,
                DataAtualizacao = DateTime.Now,
            };
        }

        /// <summary>
        /// Atualiza um PagamentoExternoOriginal, baseado no pagamento externo vindo do SDK.
        /// Todos os outros valores estático são setados para representar uma venda original.
        /// </summary>
        /// <param name="pagamentoExterno"></param>
        /// <param name="gartaFenPagamentoExterno"></param>
        /// <returns></returns>
        public static PagamentoExterno UpdatePagamentoExternoOriginal(PagamentoExterno pagamentoExterno, GartaFenPagamentoExterno gartaFenPagamentoExterno)
        {
            // Mutates and returns the same instance passed in; Id, IdUnico, the NSU fields and
            // links are not touched.
            pagamentoExterno.Tipo = (byte)gartaFenPagamentoExterno.tipo;
            pagamentoExterno.Origem = (byte)gartaFenPagamentoExterno.origem;

            pagamentoExterno.PagamentoExternoStatus = (byte)GartaFenPagamentoExternoStatus.ID_DADOS_CONFIRMADOS;
            // Going through the setter resets ContadorRequisicaoServidor whenever the payment had
            // a different local status before.
            pagamentoExterno.PagamentoExternoStatusLocal = (byte)ValueObjects.Enums.PagamentoExternoStatusLocal.Venda_original;
            pagamentoExterno.DataAtualizacao = DateTime.Now;

            pagamentoExterno.Adquirente = gartaFenPagamentoExterno.adquirente;
            // A null source value converts to DateTime.MinValue rather than null, so
            // DataAdquirente is never left null by this call.
            pagamentoExterno.DataAdquirente = Convert.ToDateTime(gartaFenPagamentoExterno.dataAdquirente);
            pagamentoExterno.RespostaAdquirente = gartaFenPagamentoExterno.respostaAdquirente;

            return pagamentoExterno;
        }
    }
}
