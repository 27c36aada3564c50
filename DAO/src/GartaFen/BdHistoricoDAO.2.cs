/*
 * Data access for database history records, adding to the generic base a lookup of the newest
 * entry.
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
    public class BdHistoricoDAO
        : AbstractDAO<BdHistorico, int>
        , IBDHistoricoDAO
    {
                public BdHistoricoDAO(ISession session)
            : base(session)
            {
            }

            /// <summary>
            /// Sorts by AplicacaoVersaoBD descending and takes the first, so the highest value
            /// wins; returns null when the table is empty.
            /// </summary>
            public BdHistorico UltimoHistorico()
            {
                return
                    Session.Query<BdHistorico>()
                    .OrderByDescending(r => r.AplicacaoVersaoBD)
                    .FirstOrDefault();
            }
    }
}
