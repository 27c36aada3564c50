/*
 * Holds a visual theme: its name, description, path, hash and whether a whitelabel URL should be
 * used. Create maps the SDK theme into it, returning null for a null input and filling defaults
 * when the SDK leaves the date or the whitelabel flag empty.
 */
using Common.Constants;
using Common.Util;
using Newtonsoft.Json;
using SDKGartaFen.Entities;
using System;

namespace BO.GartaFen.Entities
{
    [Serializable]
    public class Tema : AbstractEntity<Tema, int>, IEntity<int>
    {
        private int _id;
        private string _nome;
        private string _descricao;
        private DateTime _data;
        private string _path;
        private string _hash;
        /// <summary>
        /// Chooses whether WhitelabelUrl applies; false by default, including when the SDK sends no
        /// value.
        /// </summary>
        private bool _shouldUseWhitelabelUrl;
        private string _whitelabelUrl;
        
        public Tema()
        {
        }

        public virtual int Id
        {
            get => _id;
            set => _id = value;
        }

        public virtual string Nome
        {
            get => _nome;
            set => _nome = value;
        }

        public virtual string Descricao
        {
            get => _descricao;
            set => _descricao = value;
        }

        public virtual DateTime Data
        {
            get => _data;
            set => _data = value;
        }

        public virtual string Path
        {
            get => _path;
            set => _path = value;
        }

        public virtual string Hash
        {
            get => _hash;
            set => _hash = value;
        }

        public virtual bool ShouldUseWhitelabelUrl
        {
            get => _shouldUseWhitelabelUrl;
            set => _shouldUseWhitelabelUrl = value;
        }

        public virtual string WhitelabelUrl
        {
            get => _whitelabelUrl;
            set => _whitelabelUrl = value;
        }

        public override string ToString()
        {
            return $"Id [{_id}], Nome [{_nome}].";
        }

        /// <summary>
        /// Null in, null out, so callers must check the result before use.
        /// </summary>
        public static Tema Create(CPayApiTema gartaFenTema)
        {
            if (gartaFenTema == null)
                return null;
            return new Tema
            {
                Id = gartaFenTema.Id,
                Nome = gartaFenTema.Nome,
                Descricao = gartaFenTema.Descricao,
                Data = gartaFenTema.Data ?? DateTime.Now,
                Path = gartaFenTema.Path,
                Hash = gartaFenTema.Hash,
                ShouldUseWhitelabelUrl = gartaFenTema.ShouldUseWhitelabelUrl ?? false,
                WhitelabelUrl = gartaFenTema.WhitelabelUrl,
            };
        }

    }
}
