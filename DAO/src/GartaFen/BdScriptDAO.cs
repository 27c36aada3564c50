/*
 * Runs a caller-supplied SQL string as a native update on the given session. No transaction is
 * opened here, and the affected-row count is discarded.
 */
using BO.GartaFen.Entities;

namespace DAO.GartaFen
{
    public class BdScriptDAO
    {
        private readonly NHibernate.ISession _session;

        public BdScriptDAO(NHibernate.ISession session)
        {
            _session = session;
        }

        public void Executar(string script)
        {
            var query = _session.CreateSQLQuery(script);
            query.ExecuteUpdate();
        }
    }
}
