/*
 * Adds tag lookup and a full-table wipe for statistic records. GetByTag returns the first matching
 * row, or null when none match.
 */
using System.Linq;

using BO.GartaFen.DAO;

namespace DAO.GartaFen
{
    public class EstatisticaDAO : AbstractDAO<BO.GartaFen.Entities.DadoEstatistica, int>, IDadoEstatisticaDAO
    {
        public EstatisticaDAO(NHibernate.ISession session) : base(session) { }

        public BO.GartaFen.Entities.DadoEstatistica GetByTag(string tag)
        {
            var instance = this.Session.Query<BO.GartaFen.Entities.DadoEstatistica>().Where(a => a.Tag == tag).FirstOrDefault();

            return instance;
        }

        /// <summary>
        /// This native delete bypasses the session cache and opens no transaction, so statistic
        /// entities already loaded in the session are not detached or updated.
        /// </summary>
        public void CleanTable()
        {
            var query = this.Session.CreateSQLQuery("delete from dado_estatistica");
            query.ExecuteUpdate();
        }
    }
}
