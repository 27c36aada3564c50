/*
 * Models a payment terminal record as a set of virtual properties, each backed by its own private
 * field and copying values in and out without validation. Senha is the only derived value, because
 * its getter transforms the stored text; every other getter returns exactly what was last set. The
 * empty constructor leaves strings and references null, Id, Tipo and Ativo at their defaults, and
 * the nullable flags unset.
 */
using System;

namespace BO.GartaFen.Entities
{
    /// <summary>
    /// A physical payment device record. It holds connection, capture and PIN pad options and
    /// belongs to a Pessoa.
    /// </summary>
    [Serializable]
    public class TerminalFisico : AbstractEntity<TerminalFisico, int>, IEntity<int>
    {
        #region Atributos

        /// <summary>
        /// Defaults to zero after construction. Nothing in this class assigns or checks it, so a
        /// caller must set it before it identifies a real record.
        /// </summary>
        private int _id;
        private Pessoa _pessoa;
        private int _tipo;
        private string _instalacaoId;
        /// <summary>
        /// Keeps the original casing of the assigned text. Field-based serialization therefore
        /// stores this value, not the upper-cased one the getter returns.
        /// </summary>
        private string _senha;
        private string _nome;
        private string _maquinaId;
        private string _pontoCaptura;
        private string _ambientePGW;
        private string _horaConexao;
        /// <summary>
        /// Null passes through the getter unchanged, so code that reads UsaPinPad must handle the
        /// unset case, for example with ?? false, rather than calling .Value.
        /// </summary>
        private bool? _usaPinpad;
        private bool? _habilitaAcataDesfazimento;
        private bool? _habilitaResolucaoPendencia;
        private bool? _habilitaTecladoVirtual;
        private ControleUsuarios _controleUsuarios;
        private string _chave;
        private string _key;
        /// <summary>
        /// Non-nullable, so a new instance is inactive (false) until Ativo is set.
        /// </summary>
        private bool _ativo;

        #endregion Atributos

        #region Construtores

        /// <summary>
        /// Sets nothing; all state comes from later property assignments. These can happen in any
        /// order, since no property depends on another.
        /// </summary>
        public TerminalFisico() { }

        #endregion Construtores

        #region Propriedades

        public virtual int Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public virtual Pessoa Pessoa
        {
            get { return _pessoa; }
            set { _pessoa = value; }
        }

        public virtual int Tipo
        {
            get { return _tipo; }
            set { _tipo = value; }
        }

        public virtual string InstalacaoId
        {
            get { return _instalacaoId; }
            set { _instalacaoId = value; }
        }

        /// <summary>
        /// Stored as free text, so an unparseable time is accepted here.
        /// </summary>
        public virtual string HoraConexao
        {
            get { return _horaConexao; }
            set { _horaConexao = value; }
        }

        /// <summary>
        /// The getter returns the stored text uppercased with the current culture, so "ab12" is
        /// read back as "AB12". The setter keeps the text as given. Reading before a value is set
        /// returns null.
        /// </summary>
        public virtual string Senha
        {
            get { return _senha == null ? null : _senha.ToUpper(); }
            set { _senha = value; }
        }

        public virtual string Nome
        {
            get { return _nome; }
            set { _nome = value; }
        }

        public virtual string MaquinaId
        {
            get { return _maquinaId; }
            set { _maquinaId = value; }
        }

        public virtual string PontoCaptura
        {
            get { return _pontoCaptura; }
            set { _pontoCaptura = value; }
        }

        public virtual string AmbientePGW
        {
            get { return _ambientePGW; }
            set { _ambientePGW = value; }
        }

        /// <summary>
        /// These nullable flags have three states: null is distinct from false.
        /// </summary>
        public virtual bool? HabilitaAcataDesfazimento
        {
            get { return _habilitaAcataDesfazimento; }
            set { _habilitaAcataDesfazimento = value; }
        }

        public virtual bool? HabilitaResolucaoPendencia
        {
            get { return _habilitaResolucaoPendencia; }
            set { _habilitaResolucaoPendencia = value; }
        }

        public virtual bool? HabilitaTecladoVirtual
        {
            get { return _habilitaTecladoVirtual; }
            set { _habilitaTecladoVirtual = value; }
        }

        public virtual ControleUsuarios ControleUsuarios
        {
            get { return _controleUsuarios; }
            set { _controleUsuarios = value; }
        }

        public virtual bool? UsaPinPad
        {
            get { return _usaPinpad; }
            set { _usaPinpad = value; }
        }

        public virtual string Chave
        {
            get { return _chave; }
            set { _chave = value; }
        }

        public virtual string Key
        {
            get { return _key; }
            set { _key = value; }
        }

        public virtual bool Ativo
        {
            get { return _ativo; }
            set { _ativo = value; }
        }

        #endregion Propriedades
    }
}
