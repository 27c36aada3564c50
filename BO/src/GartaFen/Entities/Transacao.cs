/*
 * Transacao is a serializable entity that records one exchange: a byte type code, optional links
 * to a PagamentoExterno and an IntencaoImpressao, the sent and received text, and a nullable
 * return code. Every property is virtual and simply reads or writes its private backing field.
 * Static factories build a record for one type code with blank payloads, and ToString maps the
 * code back to its TransacaoTipo name.
 */
using System;

namespace BO.GartaFen.Entities
{
    [Serializable]
    public class Transacao : AbstractEntity<Transacao, int>, IEntity<int>
    {
        #region Membros

        private int _id;
        /// <summary>
        /// Holds the TransacaoTipo value narrowed to a byte by the factories' casts, so within this
        /// class only ToString turns it back into a name.
        /// </summary>
        private byte _tipo;
        private PagamentoExterno _pagamentoExterno;
        private IntencaoImpressao _intencaoImpressao;
        /// <summary>
        /// Enviado and Recebido stay null after the parameterless constructor; only the factories
        /// start them as empty strings.
        /// </summary>
        private string _enviado;
        private string _recebido;
        /// <summary>
        /// Nullable so that a record with no result yet can be told apart from one whose code is 0.
        /// </summary>
        private int? _retorno;

        #endregion

        #region Construtores

        public Transacao()
        { }

        #endregion

        #region Propriedades

        public virtual int Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public virtual byte Tipo
        {
            get { return _tipo; }
            set { _tipo = value; }
        }

        public virtual PagamentoExterno PagamentoExterno
        {
            get { return _pagamentoExterno; }
            set { _pagamentoExterno = value; }
        }

        public virtual IntencaoImpressao IntencaoImpressao
        {
            get { return _intencaoImpressao; }
            set { _intencaoImpressao = value; }
        }

        public virtual string Enviado
        {
            get { return _enviado; }
            set { _enviado = value; }
        }

        public virtual string Recebido
        {
            get { return _recebido; }
            set { _recebido = value; }
        }

        public virtual int? Retorno
        {
            get { return _retorno; }
            set { _retorno = value; }
        }

        #endregion

        public override string ToString()
        {
            // Enum.Parse accepts the code's numeric text. A code with no TransacaoTipo member does
            // not throw; it comes back as the bare number, so 99 prints as "99" instead of a name.
            var transacaoType = Enum.Parse(typeof(ValueObjects.Enums.TransacaoTipo), _tipo.ToString());            
            // Interpolating the boxed enum calls its ToString, which yields the member name, for
            // example "TEFConfirm" for that type code.
            var retorno = $"{transacaoType}";
            return retorno;
        }

        #region Construtores

        /// <summary>
        /// Each factory sets only the type code. Enviado and Recebido start as empty strings, not
        /// null, while Retorno stays null and Id stays 0 until set elsewhere.
        /// </summary>
        public static Transacao CreatePESetOperacao()
        {
            var retorno = new Transacao
            {
                Tipo = (byte)ValueObjects.Enums.TransacaoTipo.PESetOperacao,
                Enviado = string.Empty,
                Recebido = string.Empty,
            };
            return retorno;
        }

        /// <summary>
        /// Same shape as CreatePESetOperacao; this and the two factories below differ only in the
        /// TransacaoTipo member they store.
        /// </summary>
        public static Transacao CreateTEFTransaction()
        {
            var retorno = new Transacao
            {
                Tipo = (byte)ValueObjects.Enums.TransacaoTipo.TEFTransaction,
                Enviado = string.Empty,
                Recebido = string.Empty,
            };
            return retorno;
        }

        public static Transacao CreatePEFinalizar()
        {
            var retorno = new Transacao
            {
                Tipo = (byte)ValueObjects.Enums.TransacaoTipo.PEFinalizar,
                Enviado = string.Empty,
                Recebido = string.Empty,
            };
            return retorno;
        }

        public static Transacao CreateTEFConfirm()
        {
            var retorno = new Transacao
            {
                Tipo = (byte)ValueObjects.Enums.TransacaoTipo.TEFConfirm,
                Enviado = string.Empty,
                Recebido = string.Empty,
            };
            return retorno;
        }

        #endregion

    }


}
