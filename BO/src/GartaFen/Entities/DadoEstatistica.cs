/*
 * Serializable tag/counter pair used as a statistic row, with Create as the shorthand builder.
 */
using System;

namespace BO.GartaFen.Entities
{
    [Serializable]
    public class DadoEstatistica : AbstractEntity<DadoEstatistica, Int32>, IEntity<Int32>
    {
        private Int32 _id;
        private string _campoTag;
        private Int32 _campoContador;

        public virtual Int32 Id { get { return _id; } set { _id = value; } }

        public virtual String Tag { get { return _campoTag; } set { _campoTag = value; } }
        public virtual Int32 Contador { get { return _campoContador; } set { _campoContador = value; } }

        /// <summary>
        /// Every instance built here gets Id 1 whatever the tag, so objects from this method cannot
        /// be told apart by Id; contador is stored unchanged.
        /// </summary>
        public static DadoEstatistica Create(String tag, Int32 contador)
        {
            DadoEstatistica dadoEstatistica = new DadoEstatistica { Id = 1, Tag = tag, Contador = contador };

            return dadoEstatistica;
        }
    }
}
