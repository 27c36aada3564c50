/*
 * Declares data access for int-keyed Parametro records, plus lookup by name.
 */
using BO.GartaFen.Entities;

namespace BO.GartaFen.DAO
{
    public interface IParametroDAO : IDAO<Parametro, int>
    {
        Parametro GetByNome(string parametroNome);
    }
}
