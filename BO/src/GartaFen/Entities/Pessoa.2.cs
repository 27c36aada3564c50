/*
 * Holds a person or company account record with identity, contact, login and access fields. Create
 * builds one from the SDK person, copying only the identity and contact data and stamping Data
 * with the local time of creation. A missing SDK status defaults to ATIVO.
 */
using Common.Constants;
using Common.Util;
using Newtonsoft.Json;
using SDKGartaFen.Entities;
using SDKGartaFen.Entities.Erros;
using System;

namespace BO.GartaFen.Entities
{
    [Serializable]
    public class Pessoa : AbstractEntity<Pessoa, int>, IEntity<int>
    {
        private int _id;
        private byte _status;
        /// <summary>
        /// True for a legal entity; NomeRazaoSocial and SobrenomeNomeFantasia then hold the
        /// corporate and trade names instead of first and last name.
        /// </summary>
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
        /// Creation time, set from DateTime.Now by Create; the login, logout and access times are
        /// nullable and stay null until set.
        /// </summary>
        private DateTime _data;
        private DateTime? _datalogin;
        private DateTime? _datalogout;
        private DateTime? _dataacesso;

        public Pessoa()
        {
        }

        public virtual int Id
        {
            get => _id;
            set => _id = value;
        }

        public virtual byte Status
        {
            get => _status;
            set => _status = value;
        }

        public virtual bool PessoaJuridica
        {
            get => _pessoajuridica;
            set => _pessoajuridica = value;
        }

        public virtual string NomeRazaoSocial
        {
            get => _nomerazaosocial;
            set => _nomerazaosocial = value;
        }

        public virtual string SobrenomeNomeFantasia
        {
            get => _sobrenomenomefantasia;
            set => _sobrenomenomefantasia = value;
        }

        public virtual string Foto
        {
            get => _foto;
            set => _foto = value;
        }

        public virtual string CpfCnpj
        {
            get => _cpfcnpj;
            set => _cpfcnpj = value;
        }

        public virtual string Email
        {
            get => _email;
            set => _email = value;
        }

        public virtual string Senha
        {
            get => _senha;
            set => _senha = value;
        }

        public virtual string Telefone1
        {
            get => _telefone1;
            set => _telefone1 = value;
        }

        public virtual bool Master
        {
            get => _master;
            set => _master = value;
        }

        public virtual string Key
        {
            get => _key;
            set => _key = value;
        }

        public virtual string Ip
        {
            get => _ip;
            set => _ip = value;
        }

        public virtual DateTime Data
        {
            get => _data;
            set => _data = value;
        }

        public virtual DateTime? DataLogin
        {
            get => _datalogin;
            set => _datalogin = value;
        }

        public virtual DateTime? DataLogout
        {
            get => _datalogout;
            set => _datalogout = value;
        }

        public virtual DateTime? DataAcesso
        {
            get => _dataacesso;
            set => _dataacesso = value;
        }

        /// <summary>
        /// Foto, Senha, Telefone1, Master, Key, Ip and the login dates are not copied, so they keep
        /// their defaults (null or false).
        /// </summary>
        public static Pessoa Create(GartaFenPessoa gartaFenPessoa)
        {
            // Example: an SDK person with pessoaStatus null gets Status (byte)ATIVO; with
            // pessoaStatus.id 2 it gets Status 2.
            return new Pessoa
            {
                Id = gartaFenPessoa.id,
                Status = gartaFenPessoa.pessoaStatus == null ? (byte)GartaFenPessoaStatus.ATIVO : (byte)gartaFenPessoa.pessoaStatus.id,
                PessoaJuridica = gartaFenPessoa.pessoaJuridica,
                NomeRazaoSocial = gartaFenPessoa.nomeRazaoSocial,
                SobrenomeNomeFantasia = gartaFenPessoa.sobrenomeNomeFantasia,
                CpfCnpj = gartaFenPessoa.cpfCnpj,
                Email = gartaFenPessoa.email,
                Data = DateTime.Now
            };
        }
    }
}
