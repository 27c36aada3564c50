/*
 * Data access for sales intents, adding a purge of old records that are not in status 3.
 */
using BO.GartaFen.DAO;
using BO.GartaFen.Entities;
using NHibernate;
using System.Linq;

namespace DAO.GartaFen
{
    public class IntencaoVendaDAO
    : AbstractDAO<IntencaoVenda, int>
    , IIntencaoVendaDAO
    {
        public IntencaoVendaDAO(ISession session)
            : base(session)
        {
        }

        /// <summary>
        /// Runs native SQL in its own transaction and returns the count of deleted rows. A row is
        /// removed when Status is not 3 and datavenda is over 90 days before the server's date: if
        /// today is day 100, a day-5 row with Status 1 goes.
        /// </summary>
        public int DeleteOrphan()
        {
            using (var transaction = Session.BeginTransaction())
            {
                //coloquei 90 dias pois a lei exige guardar por 90 dias as vendas não concluídas
                var q = "delete from IntencaoVenda where Status not in (3) and datavenda < dateadd(day, -90, getdate())";

                var retorno = Session.CreateSQLQuery(q).ExecuteUpdate();

                transaction.Commit();

                return retorno;
            }
        }
    }
}
