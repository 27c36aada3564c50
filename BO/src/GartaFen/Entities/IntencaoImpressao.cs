/*
 * Serializable print-request entity: which person it belongs to, which printer id, a status byte,
 * a date, a reference, the content and a list of transactions. Every member is a virtual get/set
 * over a private field with no logic.
 */
using System;
using System.Collections.Generic;

namespace BO.GartaFen.Entities
{
    [Serializable]
    public class IntencaoImpressao : AbstractEntity<IntencaoImpressao, Int32>, IEntity<Int32>
    {
        private Int32 _id;
        /// <summary>
        /// Holds a reference to a Pessoa object rather than just its id.
        /// </summary>
        private Pessoa _pessoa;
        private Int32 _impressoraId;
        /// <summary>
        /// Status is a raw byte with no meaning attached in this class.
        /// </summary>
        private Byte _status;
        private DateTime _data;
        private string _referencia;
        private string _conteudo;
        private IList<Transacao> _transacoes;

        public virtual Int32 Id { get { return _id; } set { _id = value; } }

        public virtual Pessoa Pessoa { get { return _pessoa; } set { _pessoa = value; } }
        public virtual Int32 ImpressoraId { get { return _impressoraId; } set { _impressoraId = value; } }
        public virtual Byte Status { get { return _status; } set { _status = value; } }
        public virtual DateTime Data { get { return _data; } set { _data = value; } }
        public virtual string Referencia { get { return _referencia; } set { _referencia = value; } }
        public virtual string Conteudo { get { return _conteudo; } set { _conteudo = value; } }
        /// <summary>
        /// Starts null and has no Add helper, so callers must assign a list before adding
        /// transactions.
        /// </summary>
        public virtual IList<Transacao> Transacoes { get { return _transacoes; } set { _transacoes = value; } }
    }
}
