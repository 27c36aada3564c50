/*
 * Records one message exchange of an external payment: its kind, the payment and print intent it
 * belongs to, the text sent and received and a return code. Four factories build an empty
 * transaction of each kind, with Enviado and Recebido as empty strings and no return code. A
 * transaction is tied to its payment through PagamentoExterno.Add, which sets the back-reference
 * and adds it to the payment's list.
 */
using Common.Util;
using Newtonsoft.Json;
using SDKGartaFen.Entities;
using System;

namespace BO.GartaFen.Entities
{
    [Serializable]
    public class Transacao : AbstractEntity<Transacao, int>, IEntity<int>
    {
        private int _id;
        private byte _tipo;
        /// <summary>
        /// Back-reference maintained by PagamentoExterno.Add and Remove; set it through those to
        /// keep the payment's list in step.
        /// </summary>
        private PagamentoExterno _pagamentoExterno;
        private IntencaoImpressao _intencaoImpressao;
        private string _enviado;
        private string _recebido;
        /// <summary>
        /// Null until a return code is known.
        /// </summary>
        private int? _retorno;
        public Transacao()
        {
        }

        public virtual int Id
        {
            get => _id;
            set => _id = value;
        }

        public virtual byte Tipo
        {
            get => _tipo;
            set => _tipo = value;
        }

        public virtual PagamentoExterno PagamentoExterno
        {
            get => _pagamentoExterno;
            set => _pagamentoExterno = value;
        }

        public virtual IntencaoImpressao IntencaoImpressao
        {
            get => _intencaoImpressao;
            set => _intencaoImpressao = value;
        }

        public virtual string Enviado
        {
            get => _enviado;
            set => _enviado = value;
        }

        public virtual string Recebido
        {
            get => _recebido;
            set => _recebido = value;
        }

        public virtual int? Retorno
        {
            get => _retorno;
            set => _retorno = value;
        }

        public override string ToString()
        {
            // The byte is parsed back to TransacaoTipo from its numeric string, so the member name
            // is shown, for example "Transacao tipo: [TEFTransacao]".
            return $"Transacao tipo: [{Enum.Parse(typeof(ValueObjects.Enums.TransacaoTipo), _tipo.ToString())}]";
        }

        /// <summary>
        /// The four factories differ only in Tipo; each leaves Id at zero and the payment and print
        /// intent unset.
        /// </summary>
        public static Transacao CreatePESetOperacao()
        {
            return new Transacao
            {
                Tipo = (byte)ValueObjects.Enums.TransacaoTipo.PESetOperacao,
                Enviado = string.Empty,
                Recebido = string.Empty,
            };
        }

        public static Transacao CreateTEFTransaction()
        {
            return new Transacao
            {
                Tipo = (byte)ValueObjects.Enums.TransacaoTipo.TEFTransacao,
                Enviado = string.Empty,
                Recebido = string.Empty,
            };
        }

        public static Transacao CreatePEFinalizar()
        {
            return new Transacao
            {
                Tipo = (byte)ValueObjects.Enums.TransacaoTipo.PEFinalizar,
                Enviado = string.Empty,
                Recebido = string.Empty,
            };
        }

        public static Transacao CreateTEFConfirm()
        {
            return new Transacao
            {
                Tipo = (byte)ValueObjects.Enums.TransacaoTipo.TEFConfirmar,
                Enviado = string.Empty,
                Recebido = string.Empty,
            };
        }
    }
}
