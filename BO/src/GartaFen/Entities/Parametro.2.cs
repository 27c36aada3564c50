/*
 * Keeps named configuration values and a static in-memory cache of all of them shared by every
 * caller in the process. Reads through GetParametro and GetParametros fill the cache from the DAO
 * only when it is empty, then answer from memory. SetParametro finds or creates the entry in the
 * DAO, saves it and then reloads the whole cache, so the next read sees the new value.
 * UpdateCachedParametros refills the same list object in place, so references held from
 * CachedParametros or earlier calls see the refreshed contents.
 */
using Common.Util;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using BO.GartaFen.DAO;

namespace BO.GartaFen.Entities
{
    [Serializable]
    public class Parametro : AbstractEntity<Parametro, int>, IEntity<int>
    {
        /// <summary>
        /// Key of the stored parameter; zero on a freshly created one until the DAO assigns it.
        /// </summary>
        private int _id;
        private string _nome;
        private string _valor;
        private string _descricao;
        private byte _parametroTipo;

        public Parametro()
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

        public virtual string Valor
        {
            get => _valor;
            set => _valor = value;
        }

        public virtual string Descricao
        {
            get => _descricao;
            set => _descricao = value;
        }

        public virtual byte ParametroTipo
        {
            get => _parametroTipo;
            set => _parametroTipo = value;
        }

        /// <summary>
        /// Enum.TryParse is given the numeric string of the byte; if parsing fails, myStatus keeps
        /// the enum's default value and the description of that member is returned.
        /// </summary>
        public virtual string ParametroTipoFormat
        {
            get
            {
                Enum.TryParse(_parametroTipo.ToString(), out ValueObjects.Enums.ParametroTipo myStatus);
                return myStatus.GetDescription();
            }
        }

        /// <summary>
        /// List of cached parametros
        /// </summary>
        static List<Parametro> cachedParametros = new List<Parametro>();
        /// <summary>
        /// List of cached parametros
        /// </summary>
        public static List<Parametro> CachedParametros { get { return cachedParametros; } }

        public override string ToString()
        {
            return $"[{_nome}]: [{_valor}]";
        }

        /// <summary>
        /// Updates the cached parametros singleton and return it
        /// </summary>
        /// <param name="parametroDAO"></param>
        /// <returns></returns>
        public static List<Parametro> UpdateCachedParametros(IParametroDAO parametroDAO)
        {
            // Clears and refills the existing list instead of replacing it, keeping one shared
            // instance for all holders.
            if (cachedParametros.Count > 0)
                cachedParametros.Clear();
            if (cachedParametros == null)
                cachedParametros = new List<Parametro>();

            cachedParametros.AddRange(parametroDAO.GetAll());
            return cachedParametros;
        }

        /// <summary>
        /// Get parameter value
        /// </summary>
        /// <param name="parametroDAO"></param>
        /// <param name="parametroNome"></param>
        /// <returns></returns>
        public static string GetParametro(IParametroDAO parametroDAO, ValueObjects.Enums.ParametroNome parametroNome)
        {
            return GetParametro(parametroDAO, new string[] { parametroNome.ToString() });
        }

        /// <summary>
        /// Recebe um array de parametros e retorna o primeiro -- e util para situacoes where [pwsepurl] becomes [pw_se_pUrl]
        /// </summary>
        /// <param name="parametroDAO"></param>
        /// <param name="parametroNomes"></param>
        /// <returns></returns>
        public static string GetParametro(IParametroDAO parametroDAO, params string[] parametroNomes)
        {
            // The cache loads lazily; if the DAO returns no rows the cache stays empty and the
            // next call queries the DAO again.
            if (cachedParametros.Count == 0)
                cachedParametros.AddRange(parametroDAO.GetAll());
            // The outer loop runs over the cache and the inner over the names, so the first cached
            // entry matching any name wins, in cache order rather than in the order the names were
            // given. Matching ignores case, so "PWSEPURL" and "pwsepurl" are the same.
            foreach (var cachedParametro in cachedParametros)
            {
                foreach (var parametroNome in parametroNomes)
                {
                    if (cachedParametro.Nome.Equals(parametroNome, StringComparison.InvariantCultureIgnoreCase))
                        return cachedParametro.Valor;
                }
            }
            // Null when no cached name matches, including when no names are passed.
            return null;
        }

        /// <summary>
        /// Get parameters
        /// </summary>
        /// <param name="parametroDAO"></param>
        /// <returns></returns>
        public static List<Parametro> GetParametros(IParametroDAO parametroDAO)
        {
            // Returns the shared cache list itself, so changes made by the caller affect every
            // later lookup.
            if (cachedParametros.Count == 0)
                cachedParametros.AddRange(parametroDAO.GetAll());
            return cachedParametros;
        }

        /// <summary>
        /// Define um parametro
        /// </summary>
        /// <param name="parametroDAO"></param>
        /// <param name="parametroNome"></param>
        /// <param name="parametroValor"></param>
        /// <param name="parametroTipo"></param>
        public static Entities.Parametro SetParametro(IParametroDAO parametroDAO, ValueObjects.Enums.ParametroNome parametroNome, string parametroValor, ValueObjects.Enums.ParametroTipo parametroTipo)
        {
            return SetParametro(parametroDAO, parametroNome.ToString(), parametroValor, (byte)parametroTipo);
        }

        /// <summary>
        /// Define um parametro
        /// </summary>
        /// <param name="parametroDAO"></param>
        /// <param name="parametroNome"></param>
        /// <param name="parametroValor"></param>
        /// <param name="parametroTipo"></param>
        public static Entities.Parametro SetParametro(IParametroDAO parametroDAO, string parametroNome, string parametroValor, byte parametroTipo)
        {
            // This lookup uses plain Equals, which is case-sensitive, unlike GetParametro; a name
            // differing only in case creates a new entry.
            var parametro = parametroDAO.FirstOrDefault(p => p.Nome.Equals(parametroNome));
            if (parametro == null)
            {
                parametro = new Entities.Parametro();
                parametro.Nome = parametroNome;
                // Type is set only for a new parameter; an existing one keeps its stored type and
                // only its value changes.
                parametro.ParametroTipo = parametroTipo;
            }
            parametro.Valor = parametroValor;
            parametroDAO.Update(parametro);
            // Reloads the full cache from the DAO after each save, so a single set costs a full
            // read of all parameters.
            UpdateCachedParametros(parametroDAO);
            return parametro;
        }
    }
}
