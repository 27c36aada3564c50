/*
 * Data access for print intents, adding a lookup of a single record by its status.
 */
using BO.GartaFen.DAO;
using BO.GartaFen.Entities;
using BO.GartaFen.ValueObjects.Enums;
using BO.FormaPagamento;
using NHibernate;
using System;
using System.Linq;

using System.Linq.Expressions;
using NHibernate.Linq;
using System.Data.SqlTypes;
using System.Data;
using NHibernate.Transform;
using NHibernate.Criterion;


namespace DAO.GartaFen
{
    public class IntencaoImpressaoDAO
    : AbstractDAO<IntencaoImpressao, int>
    , IIntencaoImpressaoDAO
    {
        public IntencaoImpressaoDAO(ISession session)
            : base(session)
        {
        }

        /// <summary>
        /// Both sides are cast to Int32 so the enum is compared by its numeric value in the query.
        /// Returns the first match with no ordering given, or null when no record has that status.
        /// </summary>
        public IntencaoImpressao GetByStatus(IntencaoImpressaoStatus intencaoImpressaoStatus)
        {
            return
             Session.Query<IntencaoImpressao>()
             .Where(ii => (Int32)ii.Status == (Int32)intencaoImpressaoStatus)
             .FirstOrDefault();
        }
    }
}
