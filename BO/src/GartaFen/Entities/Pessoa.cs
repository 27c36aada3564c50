/*
 * Holds a person or company record with name fields, document number, contact data, login
 * timestamps and a status byte. Its only behaviour is Create, which maps the SDK's GartaFenPessoa
 * onto a new instance; the other properties are plain storage filled elsewhere.
 */
using System;
using SDKGartaFen.Entities;

namespace BO.GartaFen.Entities
{
    [Serializable]
    public class Pessoa : AbstractEntity<Pessoa, int>, IEntity<int>
    {
        #region Atributos

        private int _id;
        /// <summary>
        /// Raw status byte. Create copies it from the SDK status id, or uses 2 when the SDK gives
        /// none.
        /// </summary>
        private byte _status;
        private bool _pessoajuridica;
        private string _nomerazaosocial;
        private string _sobrenomenomefantasia;
        private string _foto;
        private string _cpfcnpj;
        private string _email;
        private string _senha;
        private string _telefone1;
        private bool _master;
        private string _key;
        private string _ip;
        /// <summary>
        /// Data is not nullable and Create stamps it with local time. The login, logout and access
        /// dates stay null until set.
        /// </summary>
        private DateTime _data;
        private DateTime? _datalogin;
        private DateTime? _datalogout;
        private DateTime? _dataacesso;

        #endregion Atributos

        #region Construtores

        public Pessoa() { }

        #endregion Construtores

        #region Propriedades

        public virtual int Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public virtual byte Status
        {
            get { return _status; }
            set { _status = value; }
        }

        public virtual bool PessoaJuridica
        {
            get { return _pessoajuridica; }
            set { _pessoajuridica = value; }
        }

        public virtual string NomeRazaoSocial
        {
            get { return _nomerazaosocial; }
            set { _nomerazaosocial = value; }
        }

        public virtual string SobrenomeNomeFantasia
        {
            get { return _sobrenomenomefantasia; }
            set { _sobrenomenomefantasia = value; }
        }

        public virtual string Foto
        {
            get { return _foto; }
            set { _foto = value; }
        }

        public virtual string CpfCnpj
        {
            get { return _cpfcnpj; }
            set { _cpfcnpj = value; }
        }

        public virtual string Email
        {
            get { return _email; }
            set { _email = value; }
        }

        public virtual string Senha
        {
            get { return _senha; }
            set { _senha = value; }
        }

        public virtual string Telefone1
        {
            get { return _telefone1; }
            set { _telefone1 = value; }
        }

        public virtual bool Master
        {
            get { return _master; }
            set { _master = value; }
        }

        public virtual string Key
        {
            get { return _key; }
            set { _key = value; }
        }

        public virtual string Ip
        {
            get { return _ip; }
            set { _ip = value; }
        }

        public virtual DateTime Data
        {
            get { return _data; }
            set { _data = value; }
        }

        public virtual DateTime? DataLogin
        {
            get { return _datalogin; }
            set { _datalogin = value; }
        }

        public virtual DateTime? DataLogout
        {
            get { return _datalogout; }
            set { _datalogout = value; }
        }

        public virtual DateTime? DataAcesso
        {
            get { return _dataacesso; }
            set { _dataacesso = value; }
        }

        #endregion Propriedades

        #region Métodos

        /// <summary>
        /// Copies the id, status, company flag, both name fields, document and email. Foto, Senha,
        /// Telefone1, Key, Ip and the login dates are not copied and stay null, and Master stays
        /// false. A status id above 255 keeps only its low 8 bits in the byte cast, so 260 becomes
        /// 4. A null gartaFenPessoa throws NullReferenceException at the first read.
        /// </summary>
        public static Pessoa Create(GartaFenPessoa gartaFenPessoa)
        {
            var pessoa = new Pessoa
            {
                Id = gartaFenPessoa.id,
                Status = gartaFenPessoa.pessoaStatus == null ? (byte) 2 : (byte) gartaFenPessoa.pessoaStatus.id,
                PessoaJuridica = gartaFenPessoa.pessoaJuridica,
                NomeRazaoSocial = gartaFenPessoa.nomeRazaoSocial,
                SobrenomeNomeFantasia = gartaFenPessoa.sobrenomeNomeFantasia,
                CpfCnpj = gartaFenPessoa.cpfCnpj,
                Email = gartaFenPessoa.email,
                Data = DateTime.Now
            };
            return pessoa;
        }

        #endregion Métodos
    }
}
