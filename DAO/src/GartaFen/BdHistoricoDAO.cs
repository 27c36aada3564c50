/*
 * Adds a query for the history row with the highest AplicacaoVersaoBD, the newest recorded
 * database version. The ordering runs as SQL, and the query returns null when the table is empty.
 */
using System.Linq;

using BO.GartaFen.DAO;

namespace DAO.GartaFen
{
    public class BdHistoricoDAO : AbstractDAO<BO.GartaFen.Entities.BdHistorico, int>, IBDHistoricoDAO
    {
        public BdHistoricoDAO(NHibernate.ISession session) : base(session) { }

        public BO.GartaFen.Entities.BdHistorico UltimoHistorico()
        {
            var instance = this.Session.Query<BO.GartaFen.Entities.BdHistorico>().OrderByDescending(h => h.AplicacaoVersaoBD).FirstOrDefault();

            return instance;
        }
    }
}
