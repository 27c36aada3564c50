/*
 * Holds one payment terminal's settings as a mutable record. Each property reads and writes its
 * own private field with no checks, so callers can set any value, including null strings or a zero
 * Id. A new instance has null strings and references, zero for Id and Tipo, false for Ativo and
 * null for the nullable flags. Only the Senha getter changes what it returns.
 */
using Common.Util;
using Newtonsoft.Json;
using SDKGartaFen.Entities;
using System;

namespace BO.GartaFen.Entities
{
    /// <summary>
    /// Physical payment terminal device with its installation and connection settings.
    /// </summary>
    [Serializable]
    public class TerminalFisico : AbstractEntity<TerminalFisico, int>, IEntity<int>
    {
        /// <summary>
        /// Zero until assigned; nothing in this class generates or validates it.
        /// </summary>
        private int _id;
        private Pessoa _pessoa;
        private int _tipo;
        private string _instalacaoId;
        /// <summary>
        /// Stored exactly as assigned. Field-based serialization, which [Serializable] enables,
        /// writes this original casing, even though the property reads it back upper-cased.
        /// </summary>
        private string _senha;
        private string _nome;
        private string _maquinaId;
        private string _pontoCaptura;
        private string _ambientePGW;
        private string _horaConexao;
        /// <summary>
        /// The nullable flags keep "not informed" apart from false; no default is applied here.
        /// </summary>
        private bool? _usaPinpad;
        private bool? _habilitaAcataDesfazimento;
        private bool? _habilitaResolucaoPendencia;
        private bool? _habilitaTecladoVirtual;
        private ControleUsuarios _controleUsuarios;
        private string _chave;
        private string _key;
        /// <summary>
        /// Plain bool, so unlike the flags above it cannot be left unset: a new terminal reads as
        /// inactive until Ativo is set to true.
        /// </summary>
        private bool _ativo;

        public TerminalFisico()
        {
        }

        /// <summary>
        /// Virtual, like every property here, so a subclass can override any getter or setter; the
        /// bodies themselves add nothing beyond the field access.
        /// </summary>
        public virtual int Id
        {
            get => _id;
            set => _id = value;
        }

        public virtual Pessoa Pessoa
        {
            get => _pessoa;
            set => _pessoa = value;
        }

        public virtual int Tipo
        {
            get => _tipo;
            set => _tipo = value;
        }

        public virtual string InstalacaoId
        {
            get => _instalacaoId;
            set => _instalacaoId = value;
        }

        /// <summary>
        /// Kept as a string, so no time format is checked when it is set.
        /// </summary>
        public virtual string HoraConexao
        {
            get => _horaConexao;
            set => _horaConexao = value;
        }

        /// <summary>
        /// Returned upper-cased whatever case was stored, so a value written and read back may
        /// differ in case. Reading gives null while no value has been set.
        /// </summary>
        public virtual string Senha
        {
            get => _senha == null ? null : _senha.ToUpper();
            set => _senha = value;
        }

        public virtual string Nome
        {
            get => _nome;
            set => _nome = value;
        }

        public virtual string MaquinaId
        {
            get => _maquinaId;
            set => _maquinaId = value;
        }

        public virtual string PontoCaptura
        {
            get => _pontoCaptura;
            set => _pontoCaptura = value;
        }

        public virtual string AmbientePGW
        {
            get => _ambientePGW;
            set => _ambientePGW = value;
        }

        public virtual bool? HabilitaAcataDesfazimento
        {
            get => _habilitaAcataDesfazimento;
            set => _habilitaAcataDesfazimento = value;
        }

        public virtual bool? HabilitaResolucaoPendencia
        {
            get => _habilitaResolucaoPendencia;
            set => _habilitaResolucaoPendencia = value;
        }

        public virtual bool? HabilitaTecladoVirtual
        {
            get => _habilitaTecladoVirtual;
            set => _habilitaTecladoVirtual = value;
        }

        public virtual ControleUsuarios ControleUsuarios
        {
            get => _controleUsuarios;
            set => _controleUsuarios = value;
        }

        public virtual bool? UsaPinPad
        {
            get => _usaPinpad;
            set => _usaPinpad = value;
        }

        public virtual string Chave
        {
            get => _chave;
            set => _chave = value;
        }

        public virtual string Key
        {
            get => _key;
            set => _key = value;
        }

        public virtual bool Ativo
        {
            get => _ativo;
            set => _ativo = value;
        }
    }
}
