/*
 * Holds one user's id, name, domain, profile byte and status byte, and derives a display label
 * from the profile. The two Create overloads build entities either from separate values or from
 * every entry in an SDK user response, copying fields one to one without validation.
 */
using System;
using System.Collections.Generic;
using SDKGartaFen.Entities;
using SDKGartaFen.Services;

namespace BO.GartaFen.Entities
{
    [Serializable]
    public class Usuarios : AbstractEntity<Usuarios, int>, IEntity<int>
    {
        #region Membros

        private int _id;
        private string _nome;
        private string _dominio;
        /// <summary>
        /// Read by NomePerfil, which only tells zero apart from every other value.
        /// </summary>
        private byte _perfil;
        private byte _status;

        #endregion

        #region Construtores

        public Usuarios()
        { }

        #endregion
        
        #region Propriedades

        public virtual int Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public virtual string Nome
        {
            get { return _nome; }
            set { _nome = value; }
        }
        public virtual string Dominio
        {
            get { return _dominio; }
            set { _dominio = value; }
        }

        public virtual byte Perfil
        {
            get { return _perfil; }
            set { _perfil = value; }
        }

        public virtual byte Status
        {
            get { return _status; }
            set { _status = value; }
        }

        /// <summary>
        /// Computed on each read and never stored: a profile of 0 gives "OPERADOR", while 1, 2 or
        /// 255 all give "ADMINISTRADOR".
        /// </summary>
        public virtual string NomePerfil
        {
            get { return _perfil == 0 ? "OPERADOR" : "ADMINISTRADOR"; }
        }

        #endregion

        #region Create

        /// <summary>
        /// Assigns all five fields through the property setters, so a profile or status out of the
        /// expected range is kept as given.
        /// </summary>
        public static Usuarios Create(int id, string nome, string dominio, byte perfil, byte status)
        {
            return new Usuarios
            {
                Id = id,
                Nome = nome,
                Dominio = dominio,
                Perfil = perfil,
                Status = status
            };
        }
        
        /// <summary>
        /// Makes one entity per element of listaUsuarios, keeping the response order; an empty list
        /// gives an empty result.
        /// </summary>
        public static List<Usuarios> Create(UsuariosResponse usuarioResposta)
        {
            var retorno = new List<Usuarios>();
            var listaSDK = usuarioResposta.listaUsuarios;
            foreach (var usuario in listaSDK)
            {
                var usuarioBO = new Usuarios
                {
                    Id = usuario.id, 
                    Nome = usuario.nome,
                    Dominio = usuario.dominio,
                    Status = usuario.status,
                    Perfil = usuario.perfil
                };
                retorno.Add(usuarioBO);
            }

            return retorno;
        }

        #endregion
    }

}
