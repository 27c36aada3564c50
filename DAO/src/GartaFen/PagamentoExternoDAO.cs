/*
 * Reads and maintains PagamentoExterno rows through the NHibernate session. Lookups use LINQ and
 * return the first match or null. Clearing references and purging old rows use raw SQL, and each
 * of those commits its own transaction. Delete first nulls pagamento_externo_original_id in every
 * row that points at the entity, so no row is left pointing at the deleted id, and only then runs
 * the base delete.
 */
using BO.GartaFen.DAO;
using BO.GartaFen.Entities;
using static BO.GartaFen.ValueObjects.Enums;
using Common.Log;
using NHibernate;
using NHibernate.Linq;
using NHibernate.Transform;
using System;
using System.Linq;

namespace DAO.GartaFen
{
    public class PagamentoExternoDAO : AbstractDAO<PagamentoExterno, int>, IPagamentoExternoDAO
    {
        public PagamentoExternoDAO(ISession session) : base(session) { }

        public PagamentoExterno GetByStatus(PagamentoExternoStatus pagamentoExternoStatus)
        {
            // Both sides are cast to int so the enum is compared as its stored number; with no
            // ordering, which of several matches comes back is unspecified.
            return Session.Query<PagamentoExterno>().Where(c => (int)c.PagamentoExternoStatus == (int)pagamentoExternoStatus).FirstOrDefault();
        }

        public PagamentoExterno GetByIdLazy(int pagamentoExternoId)
        {
            // Fetch joins IntencaoVenda and Pessoa into this same query, so both come loaded with
            // the payment; null when no row has this id.
            return Session.Query<PagamentoExterno>().Where(c => c.Id == pagamentoExternoId)
                .Fetch(c => c.IntencaoVenda)
                .Fetch(c => c.Pessoa)
                .FirstOrDefault();
        }

        /// <summary>
        /// Returns any payment whose local status is not End, or null when all are finished.
        /// </summary>
        public PagamentoExterno GetNaoFinalizado()
        {
            PagamentoExterno pagExt = null;
            try
            {
                pagExt = Session.Query<PagamentoExterno>().Where(c => (int)c.PagamentoExternoStatusLocal != (int)PagamentoExternoStatusLocal.End).FirstOrDefault();

            }
            catch (Exception ex)
            {
                LogHelper.Error("Ocorreu um erro: ", ex);
                // On any query error this logs and passes the error on to the caller.
                throw;
            }
            return pagExt;
        }

        public int UpdatePagamentoExternoOriginalToNull(int pagamentoExternoOriginalId)
        {
            // Returns the number of rows changed, 0 when no payment references this id.
            using (var tx = Session.BeginTransaction())
            {
                string comando = "update control_pagamentosexternos " +
                    "set pagamento_externo_original_id = NULL " +
                    "where pagamento_externo_original_id = :pagamentoExternoOriginalId ";
                var query = Session.CreateSQLQuery(comando)
                    .SetInt32("pagamentoExternoOriginalId", pagamentoExternoOriginalId);
                int res = query.ExecuteUpdate();
                tx.Commit();
                return res;
            }
        }

        /// <summary>
        /// Declared with new, so a call made through an AbstractDAO&lt;PagamentoExterno, int&gt;
        /// reference runs the base Delete and skips the clearing step.
        /// </summary>
        public new void Delete(PagamentoExterno entity)
        {
            // This commits separately before the delete, so if base.Delete fails the references
            // stay cleared.
            UpdatePagamentoExternoOriginalToNull(entity.Id);
            base.Delete(entity);
        }

        public int DeleteAntigos(int maiorQueQuantidadeDias)
        {
            using (var tx = Session.BeginTransaction())
            {

                // datediff(day, ...) counts day boundaries crossed, so with 30 a finished row
                // updated 31 days ago is removed and one updated 30 days ago is kept.
                string comando = "DELETE FROM control_pagamentosexternos " +
                    "WHERE pagamento_externo_status_local = :pE_StatusLocalFinalizado AND " +
                    "datediff(day, data_atualizacao, GETDATE()) > :maiorQueQuantidadeDias ";
                var query = Session.CreateSQLQuery(comando)
                    .SetInt32("pE_StatusLocalFinalizado", (int)PagamentoExternoStatusLocal.End)
                    .SetInt32("maiorQueQuantidadeDias", maiorQueQuantidadeDias);
                int res = query.ExecuteUpdate();
                tx.Commit();
                return res;
            }
        }
    }
}
