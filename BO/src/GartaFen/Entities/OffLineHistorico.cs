/*
 * Serializable record of an offline history entry, with an id, a retry count and an error text.
 */
using System;

namespace BO.GartaFen.Entities
{
    [Serializable]
    public class OffLineHistorico : AbstractEntity<Pessoa, Int32>, IEntity<Int32>
    {
        private Int32 _id;
        private Int32 _tentativas;
        private string _error;

        public virtual Int32 Id { get { return _id; } set { _id = value; } }

        public virtual Int32 Tentativas { get { return _tentativas; } set { _tentativas = value; } }
        /// <summary>
        /// Unlike the other properties, Error is not virtual.
        /// </summary>
        public string Error { get => _error; set => _error = value; }
    }
}
