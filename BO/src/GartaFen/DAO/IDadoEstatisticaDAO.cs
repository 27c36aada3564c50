/*
 * Declares data access for int-keyed DadoEstatistica records, plus GetByTag and CleanTable.
 */
using BO.GartaFen.Entities;

namespace BO.GartaFen.DAO
{
    public interface IDadoEstatisticaDAO : IDAO<DadoEstatistica, int>
    {
        DadoEstatistica GetByTag(string tag);
        void CleanTable();
    }
}
