/*
 * Adds a lookup of a print intention by status, comparing the stored integer column with the
 * enum's numeric value. It returns an arbitrary match when several rows share the status, since no
 * ordering is applied, and null when none do.
 */
using System.Linq;

using BO.GartaFen.DAO;

namespace DAO.GartaFen
{
    public class IntencaoImpressaoDAO : AbstractDAO<BO.GartaFen.Entities.IntencaoImpressao, int>, IIntencaoImpressaoDAO
    {
        public IntencaoImpressaoDAO(NHibernate.ISession session) : base(session) { }

        public BO.GartaFen.Entities.IntencaoImpressao GetByStatus(BO.GartaFen.ValueObjects.Enums.IntencaoImpressaoStatus intencaoImpressaoStatus)
        {
            var instance = this.Session.Query<BO.GartaFen.Entities.IntencaoImpressao>().Where(a => a.Status == (int)intencaoImpressaoStatus).FirstOrDefault();

            return instance;
        }
    }
}
