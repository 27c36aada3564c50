/*
 * Declares data access for int-keyed Pessoa records, adding no members.
 */
using BO.GartaFen.Entities;

namespace BO.GartaFen.DAO
{
    public interface IPessoaDAO : IDAO<Pessoa, int>
    {
    }
}
