/*
 * Removes payment rows whose sale intention is flagged removida = 1, using one native multi-table
 * DELETE inside a committed transaction.
 */
using BO.GartaFen.DAO;

namespace DAO.GartaFen
{
    public class IntencaoVendaDAO : AbstractDAO<BO.GartaFen.Entities.IntencaoVenda, int>, IIntencaoVendaDAO
    {
        public IntencaoVendaDAO(NHibernate.ISession session) : base(session) { }

        public int DeleteOrphan()
        {
            using (var transaction = this.Session.BeginTransaction())
            {
                string sql =
                    @"DELETE pagamento
                    FROM pagamento AS pagamento
                    INNER JOIN intencao_venda AS intencao_venda ON (pagamento.id = intencao_venda.id_pagamento)
                    WHERE intencao_venda.removida = 1";

                var query = this.Session.CreateSQLQuery(sql);
                // The returned count is the number of payment rows deleted. The intencao_venda
                // rows themselves are left in place.
                var result = query.ExecuteUpdate();

                transaction.Commit();

                return result;
            }
        }
    }
}
