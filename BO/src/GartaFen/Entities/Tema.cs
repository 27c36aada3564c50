/*
 * Holds a visual theme record with name, description, path, hash and white-label URL settings, and
 * maps the SDK's CPayApiTema onto a new instance in Create.
 */
using System;
using SDKGartaFen.Entities;

namespace BO.GartaFen.Entities
{
    [Serializable]
    public class Tema : AbstractEntity<Tema, int>, IEntity<int>
    {
        #region Atributos

        private int _id;
        private string _nome;
        private string _descricao;
        /// <summary>
        /// Not nullable, so a theme without a date in the source carries the time Create ran.
        /// </summary>
        private DateTime _data;
        private string _path;
        private string _hash;
        /// <summary>
        /// Stored as a plain bool; Create turns a missing source value into false.
        /// </summary>
        private bool _shouldUseWhitelabelUrl;
        private string _whitelabelUrl;

        #endregion Atributos

        #region Construtores

        public Tema() { }

        #endregion Construtores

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

        public virtual string Descricao
        {
            get { return _descricao; }
            set { _descricao = value; }
        }

        public virtual DateTime Data
        {
            get { return _data; }
            set { _data = value; }
        }

        public virtual string Path
        {
            get { return _path; }
            set { _path = value; }
        }

        public virtual string Hash
        {
            get { return _hash; }
            set { _hash = value; }
        }

        public virtual bool ShouldUseWhitelabelUrl
        {
            get { return _shouldUseWhitelabelUrl; }
            set { _shouldUseWhitelabelUrl = value; }
        }

        public virtual string WhitelabelUrl
        {
            get { return _whitelabelUrl; }
            set { _whitelabelUrl = value; }
        }

        #endregion Propriedades

        #region Métodos

        public override string ToString()
        {
            return $"Id: {Id}, Nome: {Nome}";
        }

        /// <summary>
        /// A null source returns null instead of throwing, so callers have to check the result.
        /// Nullable source values get defaults: a missing Data becomes the local time of the call,
        /// and a missing ShouldUseWhitelabelUrl becomes false. Path, Hash and WhitelabelUrl are
        /// copied even when null.
        /// </summary>
        public static Tema Create(CPayApiTema gartaFenTema)
        {
            if (gartaFenTema == null)
                return null;

            var tema = new Tema
            {
                Id = gartaFenTema.Id,
                Nome = gartaFenTema.Nome,
                Descricao = gartaFenTema.Descricao,
                Data = gartaFenTema.Data ?? DateTime.Now,
                Path = gartaFenTema.Path,
                Hash = gartaFenTema.Hash,
                ShouldUseWhitelabelUrl = gartaFenTema.ShouldUseWhitelabelUrl ?? false,
                WhitelabelUrl = gartaFenTema.WhitelabelUrl
            };
            return tema;
        }

        #endregion Métodos
    }
}
