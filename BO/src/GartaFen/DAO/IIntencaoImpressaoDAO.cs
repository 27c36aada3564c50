/*
 * Declares data access for int-keyed IntencaoImpressao records, adding a single-record lookup by
 * IntencaoImpressaoStatus value.
 */
using BO.GartaFen.Entities;
using static BO.GartaFen.ValueObjects.Enums;

namespace BO.GartaFen.DAO
{
    public interface IIntencaoImpressaoDAO : IDAO<IntencaoImpressao, int>
    {
        IntencaoImpressao GetByStatus(IntencaoImpressaoStatus intencaoImpressaoStatus);
    }
}
