/*
 * Extends IDAO for Transacao entities keyed by int, adding one lookup by two optional ids and a
 * TransacaoTipo.
 */
using System.Linq.Expressions;

using BO.GartaFen.Entities;
using BO.GartaFen.ValueObjects;

namespace BO.GartaFen.DAO
{
    public interface ITransacaoDAO : IDAO<Transacao, int>
    {
        Transacao GetByFiltros(int? pagamentoExternoId, int? intencaoImpressaoId, Enums.TransacaoTipo tipo);
    }
}
