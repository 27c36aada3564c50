/*
 * Declares data access for int-keyed IntencaoVenda records, plus DeleteOrphan returning int.
 */
using BO.GartaFen.Entities;

namespace BO.GartaFen.DAO
{
    public interface IIntencaoVendaDAO : IDAO<IntencaoVenda, int>
    {
        int DeleteOrphan();
    }
}
