/*
 * Runs raw SQL text on the given session without mapping it to any entity.
 */
using BO.GartaFen.DAO;
using BO.GartaFen.Entities;
using NHibernate;

using System.Linq.Expressions;
using BO.GartaFen.ValueObjects.Enums;
using NHibernate.Linq;
using System.Data.SqlTypes;
using NHibernate.Transform;
using NHibernate.Criterion;

namespace DAO.GartaFen
{
    public class BdScriptDAO
    {
        readonly ISession _session;
        public BdScriptDAO(ISession session)
        {
            _session = session;
        }

        /// <summary>
        /// The script goes to the database as given through ExecuteUpdate, with no transaction
        /// opened here, and its affected-row count is discarded.
        /// </summary>
        public void Executar(string script)
        {
            var q = _session.CreateSQLQuery(script);
            q.ExecuteUpdate();
        }
    }
}
