/*
 * Declares the data-access contract for BdHistorico records, int-keyed, adding UltimoHistorico.
 */
using BO.GartaFen.Entities;

namespace BO.GartaFen.DAO
{
    public interface IBDHistoricoDAO : IDAO<BdHistorico, int>
    {
        BdHistorico UltimoHistorico();
    }
}
