/*
 * Serializable sale-request entity that mirrors the SDK's GartaFenIntencaoVenda. Create builds a
 * new instance from an SDK object and Update copies the same SDK fields, plus the reference, onto
 * an existing one. Both leave Pessoa, TerminalId and PagamentosExternos untouched. Those are
 * filled separately, the payments through Add, which keeps both sides of the payment link in step.
 */
using System;
using System.Collections.Generic;
using SDKGartaFen.Entities;

namespace BO.GartaFen.Entities
{
    [Serializable]
    public class IntencaoVenda : AbstractEntity<IntencaoVenda, Int32>, IEntity<Int32>
    {
        private Int32 _id;
        private Pessoa _pessoa;
        private Int32 _formaPagamentoId;
        private string _formaPagamentoModalidade;
        private Int32 _terminalId;
        private Byte _idIntencaoVendaStatus;
        private string _referencia;
        private decimal _valorFinal;
        private Int32 _quantidaDeParcelas;
        private IList<PagamentoExterno> _pagamentosExternos;

        public virtual Int32 Id { get { return _id; } set { _id = value; } }

        public virtual Pessoa Pessoa { get { return _pessoa; } set { _pessoa = value; } }

        public virtual Int32 FormaPagamentoId { get { return _formaPagamentoId; } set { _formaPagamentoId = value; } }
        public virtual string FormaPagamentoModalidade { get { return _formaPagamentoModalidade; } set { _formaPagamentoModalidade = value; } }
        public virtual Int32 TerminalId { get { return _terminalId; } set { _terminalId = value; } }
        public virtual Byte IdIntencaoVendaStatus { get { return _idIntencaoVendaStatus; } set { _idIntencaoVendaStatus = value; } }
        public virtual string Referencia { get { return _referencia; } set { _referencia = value; } }
        public virtual decimal ValorFinal { get { return _valorFinal; } set { _valorFinal = value; } }
        /// <summary>
        /// Read-only view of ValorFinal in currency format with two decimals, using the current
        /// culture; for example 1234.5 under en-US gives "$1,234.50".
        /// </summary>
        public virtual String ValorFinalFormat { get { return String.Format("{0:C2}", _valorFinal); } }

        public virtual Int32 QuantidadeParcelas { get { return _quantidaDeParcelas; } set { _quantidaDeParcelas = value; } }
        public virtual IList<PagamentoExterno> PagamentosExternos { get { return _pagamentosExternos; } set { _pagamentosExternos = value; } }

        /// <summary>
        /// Sets the payment's back-reference first, then creates the list on first use, so Add
        /// works even when the list was never assigned. A null argument throws before the list is
        /// touched. Duplicates are not checked for.
        /// </summary>
        public virtual void Add(PagamentoExterno pagamentoExterno)
        {
            pagamentoExterno.IntencaoVenda = this;

            if (_pagamentosExternos == null)
                _pagamentosExternos = new List<PagamentoExterno>();

            _pagamentosExternos.Add(pagamentoExterno);
        }

        /// <summary>
        /// Reads formaPagamento and intencaoVendaStatus without null checks, so a missing nested
        /// object throws. Referencia is not set here and stays null; only Update copies it. Status
        /// ids outside 0–255 do not survive the narrowing to Byte.
        /// </summary>
        public static IntencaoVenda Create(GartaFenIntencaoVenda gartaFenIntencaoVenda)
        {
            IntencaoVenda intencaoVenda = new IntencaoVenda
            {
                Id = gartaFenIntencaoVenda.id,
                FormaPagamentoId = gartaFenIntencaoVenda.formaPagamento.id,
                FormaPagamentoModalidade = gartaFenIntencaoVenda.formaPagamento.modalidade,
                IdIntencaoVendaStatus = (Byte)gartaFenIntencaoVenda.intencaoVendaStatus.id,
                ValorFinal = gartaFenIntencaoVenda.valorFinal,
                QuantidadeParcelas = gartaFenIntencaoVenda.quantidadeParcelas
            };

            return intencaoVenda;
        }

        /// <summary>
        /// Mutates and returns the same instance passed in, Id included, so the result is not a
        /// copy. The same null and byte-range rules as Create apply. Fields not sourced from the
        /// SDK object keep their current values.
        /// </summary>
        public static IntencaoVenda Update(IntencaoVenda intencaoVenda, GartaFenIntencaoVenda gartaFenIntencaoVenda)
        {
            intencaoVenda.Id = gartaFenIntencaoVenda.id;
            intencaoVenda.FormaPagamentoId = gartaFenIntencaoVenda.formaPagamento.id;
            intencaoVenda.FormaPagamentoModalidade = gartaFenIntencaoVenda.formaPagamento.modalidade;
            intencaoVenda.IdIntencaoVendaStatus = (Byte)gartaFenIntencaoVenda.intencaoVendaStatus.id;
            intencaoVenda.Referencia = gartaFenIntencaoVenda.referencia;
            intencaoVenda.ValorFinal = gartaFenIntencaoVenda.valorFinal;
            intencaoVenda.QuantidadeParcelas = gartaFenIntencaoVenda.quantidadeParcelas;

            return intencaoVenda;
        }
    }
}
