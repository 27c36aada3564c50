/*
 * Represents a named setting with a text value and a type byte, and keeps a static in-memory list
 * of the settings loaded from an IParametroDAO. GetParametro and GetParametros fill that list from
 * the DAO only when it is empty, then answer from it. SetParametro writes one setting through the
 * DAO and reloads the whole list, so later reads see the new value. The list is shared by all
 * callers in the process, and reloads refill the same instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BO.GartaFen.DAO;
using static BO.GartaFen.ValueObjects.Enums;
using Common.Util;

namespace BO.GartaFen.Entities
{
    [Serializable]
    public class Parametro : AbstractEntity<Parametro, int>, IEntity<int>
    {
        #region Atributos

        private int _id;
        private string _nome;
        private string _valor;
        private string _descricao;
        private byte _parametroTipo;

        #endregion Atributos

        #region Construtores

        public Parametro() { }

        #endregion Construtores

        #region Propriedades

        /// <summary>
        /// One list shared by all callers. Reloads clear and refill this instance, so references
        /// returned earlier see the new contents.
        /// </summary>
        private static List<Parametro> _cachedParametros = new List<Parametro>();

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

        public virtual string Valor
        {
            get { return _valor; }
            set { _valor = value; }
        }

        public virtual string Descricao
        {
            get { return _descricao; }
            set { _descricao = value; }
        }

        public virtual byte ParametroTipo
        {
            get { return _parametroTipo; }
            set { _parametroTipo = value; }

        }

        public virtual string ParametroTipoFormat
        {
            get {
                // Enum.TryParse accepts the numeric string of any byte, so tipo holds the byte's
                // value as ParametroTipo even when no member is defined for it.
                Enum.TryParse(_parametroTipo.ToString(), out ParametroTipo tipo);
                return EnumHelper.GetDescription(tipo);
            }
        }

        public static List<Parametro> CachedParametros
        {
            get { return _cachedParametros; }
        }

        #endregion Propriedades

        #region Métodos

        public override string ToString()
        {
            return $"Nome: {Nome}, Valor: {Valor}, IsCache: {false}";
        }

        /// <summary>
        /// Clears and refills the same list from GetAll. An empty result leaves the cache empty,
        /// and the next read queries the DAO again.
        /// </summary>
        public static List<Parametro> UpdateCachedParametros(IParametroDAO parametroDAO)
        {
            if (_cachedParametros.Count > 0)
            {
                _cachedParametros.Clear();
            }

            if (_cachedParametros == null)
            {
                _cachedParametros = new List<Parametro>();
            }

            _cachedParametros.AddRange(parametroDAO.GetAll());

            return _cachedParametros;
        }

        public static string GetParametro(IParametroDAO parametroDAO, ParametroNome parametroNome)
        {
            return GetParametro(parametroDAO, parametroNome.ToString());
        }

        /// <summary>
        /// Enum member names become the lookup strings, matched against Nome without regard to
        /// case.
        /// </summary>
        public static string GetParametro(IParametroDAO parametroDAO, params ParametroNome[] parametroNomes)
        {
            var parametroNomesList = new List<string>();
            foreach (var item in parametroNomes)
            {
                parametroNomesList.Add(item.ToString());
            }
            return GetParametro(parametroDAO, parametroNomesList.ToArray());
        }

        public static string GetParametro(IParametroDAO parametroDAO, params string[] parametroNomes)
        {
            // Lazy load: the DAO is queried here only while the cache is empty.
            if (_cachedParametros.Count == 0)
            {
                _cachedParametros.AddRange(parametroDAO.GetAll());
            }

            // Cache order decides between several names: the first cached setting that matches any
            // of them wins. With names (A, B) and cache [B, A], B's value is returned. A cached
            // setting with a null Nome throws here, and no match returns null.
            foreach (var p in _cachedParametros)
            {
                foreach (var parametroNome in parametroNomes)
                {
                    if (p.Nome.Equals(parametroNome, StringComparison.InvariantCultureIgnoreCase))
                    {
                        return p.Valor;
                    }
                }

            }
            return null;
        }

        /// <summary>
        /// Returns the cache list itself, not a copy, so changes made by the caller change what
        /// later reads see.
        /// </summary>
        public static List<Parametro> GetParametros(IParametroDAO parametroDAO)
        {
            if (_cachedParametros.Count == 0)
            {
                _cachedParametros.AddRange(parametroDAO.GetAll());
            }

            return _cachedParametros;
        }

        public static Parametro SetParametro(IParametroDAO parametroDAO, ParametroNome parametroNome, string parametroValor, ParametroTipo parametroTipo)
        {
            return SetParametro(parametroDAO, parametroNome.ToString(), parametroValor, (byte) parametroTipo);
        }

        /// <summary>
        /// A setting without a type of its own (primeiraInstalacao) is kept under StatusInstalação.
        /// </summary>
        public static Parametro SetParametro(IParametroDAO parametroDAO, string parametroNome, string parametroValor)
        {
            return SetParametro(parametroDAO, parametroNome, parametroValor, (byte) StatusInstalação.StatusInstalacao);
        }

        public static Parametro SetParametro(IParametroDAO parametroDAO, string parametroNome, string parametroValor, byte parametroTipo)
        {
            // The lookup needs both the name, without regard to case, and the type byte. The same
            // name under another type counts as a different setting.
            var entity = parametroDAO.FirstOrDefault(p => p.Nome.Equals(parametroNome, StringComparison.InvariantCultureIgnoreCase) && p.ParametroTipo == parametroTipo);

            if (entity == null)
            {
                // A new setting keeps the default Id 0 and goes to the same Update call as an
                // existing one.
                entity = new Parametro {Nome = parametroNome, ParametroTipo = parametroTipo};
            }

            entity.Valor = parametroValor;
            parametroDAO.Update(entity);

            // The whole cache is reloaded after every write, not just this entry.
            UpdateCachedParametros(parametroDAO);
            return entity;
        }

        #endregion Métodos
    }
}
