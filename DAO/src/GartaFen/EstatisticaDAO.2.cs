/*
 * Data access for statistic entries, adding a lookup by tag and a bulk wipe of the underlying
 * table.
 */
using BO.GartaFen.DAO;
using BO.GartaFen.Entities;
using NHibernate;
using System.Linq;


using System.Linq.Expressions;
using BO.GartaFen.ValueObjects.Enums;
using NHibernate.Linq;
using System.Data.SqlTypes;
using System.Data;
using NHibernate.Transform;
using NHibernate.Criterion;



namespace DAO.GartaFen
{
    public class EstatisticaDAO : AbstractDAO<DadoEstatistica, int>, IDadoEstatisticaDAO
    {
        public EstatisticaDAO(ISession session)
            : base(session)
        {
        }

        /// <summary>
        /// Returns the first entry whose Tag equals the argument, or null if none matches.
        /// </summary>
        public DadoEstatistica GetByTag(string tag)
        {
            return Session.Query<DadoEstatistica>().Where(d => d.Tag == tag).FirstOrDefault();
        }

        /// <summary>
        /// Deletes every row of dado_estatistica in one native SQL statement, bypassing entity
        /// mapping, so entities already loaded stay in the session's cache.
        /// </summary>
        public void CleanTable()
        {
            var q = Session.CreateSQLQuery("delete  from dado_estatistica");

            q.ExecuteUpdate();
        }
    }
}
