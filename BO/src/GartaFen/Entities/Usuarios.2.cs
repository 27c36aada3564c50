#pragma warning disable 1591

using System;
using System.Collections.Generic;
using BO.GartaFen.Interface;
using SDKGartaFen.Services;
using BO.GartaFen.Validation;
using SDKGartaFen.Entities;

namespace BO.GartaFen.Entities
{
	// <summary>
	/// Entidade Usuarios
	/// </summary>
	[Serializable]
	public class Usuarios : AbstractEntity<Usuarios, System.Int32>, IEntity<System.Int32>
	{
        
        
        #region "Contructors"
		
		/// <summary>
		/// Construtor de Usuarios.
		/// </summary>
		public Usuarios()
		{
                        
		}
		
		#endregion
        
        #region "Properties"
        	
		/// <summary>
		/// Id is the entity key, typed as Int32 to match the AbstractEntity and IEntity type
		/// arguments.
		/// </summary>
		private int _id;
		
		/// <summary>
		/// Propriedades para persistência de Id
		/// </summary>
		public virtual System.Int32 Id 
		{
			get { return this._id; }
			set { this._id = value; }
		}
		
		private string _nome;
		
		/// <summary>
		/// Propriedades para persistência de Nome
		/// </summary>
		public virtual System.String Nome 
		{
			get { return this._nome; }
			set { this._nome = value; }
		}
		
		private string _dominio;
		
		/// <summary>
		/// Propriedades para persistência de Dominio
		/// </summary>
		public virtual System.String Dominio 
		{
			get { return this._dominio; }
			set { this._dominio = value; }
		}
		
		private byte _perfil;
		
		/// <summary>
		/// Propriedades para persistência de Perfil
		/// </summary>
		public virtual System.Byte Perfil 
		{
			get { return this._perfil; }
			set { this._perfil = value; }
		}
		
		private byte _status;
		
		/// <summary>
		/// Propriedades para persistência de Status
		/// </summary>
		public virtual System.Byte Status 
		{
			get { return this._status; }
			set { this._status = value; }
		}
		
		/// <summary>
		/// Descrição do Perfil do Usuario
		/// </summary>
		public virtual string NomePerfil 
		{
			// Only a Perfil of 0 reads as "Funcional"; any other byte value, not just 1, reads as
			// "Administrador".
			get 
			{ 
				if (this._perfil == 0)
					return "Funcional";
				else return "Administrador";
			}
		}
		
		#endregion
		
		#region ValidationException
		/// <summary>
		/// Validação de entidade Usuarios
		/// </summary>
		public virtual string Valida()
		{
			// Every call throws, so callers must not rely on Valida to check a user before it is
			// persisted.
			throw new Exception("Não Implementado");
		}
        #endregion

        /// <summary>
        /// Builds a user from raw values without checking them; no range is enforced on perfil or
        /// status.
        /// </summary>
        public static Usuarios Create(int id, string nome, string dominio, byte perfil, byte status)
        {
            return new Usuarios()
            {
                Id = id, Nome = nome, Dominio = dominio, Perfil = perfil, Status = status
            };
        }

        public static List<Usuarios> Create(UsuariosResponse usuarioResposta)
        {
            List<Usuarios> templist = new List<Usuarios>();
            // A null response or a null listaUsuarios makes this method throw; an empty list
            // yields an empty result.
            List<UsuariosSDK> sdkList = usuarioResposta.listaUsuarios;
            foreach(UsuariosSDK item in sdkList)
            {
                // Each service item is copied field by field into a new entity, keeping the order
                // of the response.
                Usuarios temp = new Usuarios()
                {
                    Id = item.id, Nome = item.nome, Dominio = item.dominio, Status = item.status, Perfil = item.perfil
                };
                templist.Add(temp);
            }
            return templist;
        }
	}
}
