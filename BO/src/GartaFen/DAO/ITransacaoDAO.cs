/*
 * Data access for Transacao keyed by int, adding one lookup by two optional ids and a transaction
 * type.
 */
using BO.GartaFen.Entities;
using static BO.GartaFen.ValueObjects.Enums;

namespace BO.GartaFen.DAO
{
    public interface ITransacaoDAO : IDAO<Transacao, int>
    {
        Transacao GetByFiltros(int? pagamentoExternoId, int? intencaoImpressaoId, TransacaoTipo tipo);
    }
}
