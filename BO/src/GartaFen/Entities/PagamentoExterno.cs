/*
 * Holds one external payment as a serializable entity, built from the SDK's
 * GartaFenPagamentoExterno by the static factories and then updated in place. It keeps two status
 * bytes: a remote one, copied or forced from the SDK object, and a local one. Changing the local
 * one resets ContadorRequisicaoServidor to zero. Transacao children are linked both ways through
 * Add and Remove, and an entity can point to another PagamentoExterno as its original. Create
 * starts a record with local status Begin, while CreatePagamentoExternoOriginal and
 * UpdatePagamentoExternoOriginal leave it at End with remote status EmOperacao.
 */
using System;
using System.Collections.Generic;
using static BO.GartaFen.ValueObjects.Enums;
using Common.Util;
using SDKGartaFen.Entities;

namespace BO.GartaFen.Entities
{
    [Serializable]
    public class PagamentoExterno : AbstractEntity<PagamentoExterno, int>, IEntity<int>
    {
        #region Atributos

        private int _id;
        private string _idUnico;
        private Pessoa _pessoa;
        private int _terminalId;
        private IntencaoVenda _intencaoVenda;
        /// <summary>
        /// Another PagamentoExterno, set through Add(PagamentoExterno) or the property and cleared
        /// by Remove(PagamentoExterno).
        /// </summary>
        private PagamentoExterno _pagamentoExternoOriginal;
        private byte _tipo;
        private byte _origem;
        /// <summary>
        /// Remote status: Create takes it from the SDK's pagamentoExternoStatus id, and the other
        /// two factories force it to EmOperacao.
        /// </summary>
        private byte _pagamentoExternoStatus;
        /// <summary>
        /// In this class the field is assigned only in the PagamentoExternoStatusLocal setter.
        /// Writing the field directly would skip the counter reset.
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
        /// <summary>
        /// Null until the first Add(Transacao) creates the list, unless the property setter
        /// supplies one.
        /// </summary>
        private IList<Transacao> _transacoes;

        #endregion Atributos

        #region Construtores

        public PagamentoExterno() { }

        #endregion Construtores

        #region Propriedades

        public virtual int Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public virtual string IdUnico
        {
            get { return _idUnico; }
            set { _idUnico = value; }
        }

        public virtual Pessoa Pessoa
        {
            get { return _pessoa; }
            set { _pessoa = value; }
        }

        public virtual int TerminalId
        {
            get { return _terminalId; }
            set { _terminalId = value; }
        }

        public virtual IntencaoVenda IntencaoVenda
        {
            get { return _intencaoVenda; }
            set { _intencaoVenda = value; }
        }

        public virtual PagamentoExterno PagamentoExternoOriginal
        {
            get { return _pagamentoExternoOriginal; }
            set { _pagamentoExternoOriginal = value; }
        }

        public virtual byte Tipo
        {
            get { return _tipo; }
            set { _tipo = value; }
        }

        public virtual byte Origem
        {
            get { return _origem; }
            set { _origem = value; }
        }

        public virtual byte PagamentoExternoStatus
        {
            get { return _pagamentoExternoStatus; }
            set { _pagamentoExternoStatus = value; }
        }

        public virtual byte PagamentoExternoStatusLocal
        {
            get { return _pagamentoExternoStatusLocal; }
            set
            {
                // Compares before assigning. Writing the same value again keeps the counter, and
                // any other value sets it back to 0. For example, a counter at 3 stays 3 when End
                // is written over End and drops to 0 when Begin is written over End.
                if (!_pagamentoExternoStatusLocal.Equals(value))
                    ContadorRequisicaoServidor = 0;
                _pagamentoExternoStatusLocal = value;
            }
        }

        /// <summary>
        /// Computed on each read from the local status byte through EnumHelper, so it follows later
        /// status changes.
        /// </summary>
        public virtual string PagamentoExternoStatusLocalString =>
            EnumHelper.GetDescriptionByValue<PagamentoExternoStatusLocal>(_pagamentoExternoStatusLocal).ToString();

        public virtual DateTime? DataAtualizacao
        {
            get { return _dataAtualizacao; }
            set { _dataAtualizacao = value; }
        }

        public virtual string NsuTid
        {
            get { return _nsuTid; }
            set { _nsuTid = value; }
        }

        public virtual string TrnNsu
        {
            get { return _trnNsu; }
            set { _trnNsu = value; }
        }

        public virtual string Adquirente
        {
            get { return _adquirente; }
            set { _adquirente = value; }
        }

        public virtual DateTime? DataAdquirente
        {
            get { return _dataAdquirente; }
            set { _dataAdquirente = value; }
        }

        public virtual string RespostaAdquirente
        {
            get { return _respostaAdquirente; }
            set { _respostaAdquirente = value; }
        }

        public virtual byte? TipoParcelamento
        {
            get { return _tipoParcelamento; }
            set { _tipoParcelamento = value; }
        }

        public virtual byte? FinType
        {
            get { return _finType; }
            set { _finType = value; }
        }

        public virtual IList<Transacao> Transacoes
        {
            get { return _transacoes; }
            set { _transacoes = value; }
        }

        /// <summary>
        /// Has no backing field. The only write in this class is the reset to 0 when the local
        /// status changes, so any counting up is done by callers.
        /// </summary>
        public virtual int ContadorRequisicaoServidor { get; set; }

        #endregion Propriedades

        #region Métodos

        /// <summary>
        /// Sets the child's back-reference first, then creates the list lazily and appends. A null
        /// transacao throws NullReferenceException before the list is touched. Adding the same
        /// instance twice stores it twice, because List allows duplicates.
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
            // With no list yet the method returns early and leaves the child's back-reference as
            // it was.
            if (_transacoes == null)
                return;

            // The back-reference is cleared even when the child is not in the list. List.Remove
            // drops only the first matching entry, and its false result on no match is ignored.
            transacao.PagamentoExterno = null;
            _transacoes.Remove(transacao);
        }

        public virtual void Add(PagamentoExterno pagamentoExternoOriginal)
        {
            _pagamentoExternoOriginal = pagamentoExternoOriginal;
        }

        /// <summary>
        /// Clears the current original whatever argument is passed; the parameter is never compared
        /// with it.
        /// </summary>
        public virtual void Remove(PagamentoExterno pagamentoExternoOriginal)
        {
            _pagamentoExternoOriginal = null;
        }

        public override string ToString()
        {
            // Enum.Parse receives the byte as a numeric string. A defined value prints its member
            // name, and an undefined one prints the number itself.
            return $"Id: {_id}, Status: {Enum.Parse(typeof(PagamentoExternoStatusLocal), _pagamentoExternoStatusLocal.ToString())}";
        }

        /// <summary>
        /// Copies only id, type, origin and remote status. The local status always starts as
        /// Begin and DataAtualizacao is local time. The byte casts keep only the low 8
        /// bits in an unchecked context, so a value such as 300 becomes 44.
        /// </summary>
        public static PagamentoExterno Create(GartaFenPagamentoExterno gartaFenPagamentoExterno)
        {
            var pagamentoExterno = new PagamentoExterno
            {
                Id = gartaFenPagamentoExterno.id,
                Tipo = (byte) gartaFenPagamentoExterno.tipo,
                Origem = (byte) gartaFenPagamentoExterno.origem,
                PagamentoExternoStatus = (byte) gartaFenPagamentoExterno.pagamentoExternoStatus.id,
                PagamentoExternoStatusLocal = (byte) ValueObjects.Enums.PagamentoExternoStatusLocal.Begin,
                DataAtualizacao = DateTime.Now,
            };

            return pagamentoExterno;
        }

        /// <summary>
        /// Ignores the SDK's own status. The remote status is forced to EmOperacao and the local
        /// status to End.
        /// </summary>
        public static PagamentoExterno CreatePagamentoExternoOriginal(GartaFenPagamentoExterno gartaFenPagamentoExterno)
        {
            var pagamentoExterno = new PagamentoExterno
            {
                Id = gartaFenPagamentoExterno.id,
                Tipo = (byte) gartaFenPagamentoExterno.tipo,
                Origem = (byte) gartaFenPagamentoExterno.origem,
                PagamentoExternoStatus = (byte) ValueObjects.Enums.PagamentoExternoStatus.EmOperacao,
                PagamentoExternoStatusLocal = (byte) ValueObjects.Enums.PagamentoExternoStatusLocal.End,
                DataAtualizacao = DateTime.Now,
            };
            return pagamentoExterno;
        }

        /// <summary>
        /// Changes and returns the same instance. Forcing End resets
        /// ContadorRequisicaoServidor unless that was already the local status.
        /// </summary>
        public static PagamentoExterno UpdatePagamentoExternoOriginal(PagamentoExterno pagamentoExterno,
                                                                     GartaFenPagamentoExterno
                                                                         gartaFenPagamentoExterno)
        {
            // Id, IdUnico, Pessoa, TerminalId, the transactions and the NSU fields are left as
            // they were; only the fields assigned below are overwritten.
            pagamentoExterno.Tipo = (byte) gartaFenPagamentoExterno.tipo;
            pagamentoExterno.Origem = (byte) gartaFenPagamentoExterno.origem;
            pagamentoExterno.PagamentoExternoStatus = (byte) ValueObjects.Enums.PagamentoExternoStatus.EmOperacao;
            pagamentoExterno.PagamentoExternoStatusLocal = (byte) ValueObjects.Enums.PagamentoExternoStatusLocal.End;
            pagamentoExterno.DataAtualizacao = DateTime.Now;
            pagamentoExterno.Adquirente = gartaFenPagamentoExterno.adquirente;
            // Convert.ToDateTime turns a null source into DateTime.MinValue, so DataAdquirente is
            // set instead of being left null.
            pagamentoExterno.DataAdquirente = Convert.ToDateTime(gartaFenPagamentoExterno.dataAdquirente);
            pagamentoExterno.RespostaAdquirente = gartaFenPagamentoExterno.respostaAdquirente;

            return pagamentoExterno;
        }

        #endregion Métodos
    }
}
