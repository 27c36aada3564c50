/*
 * Declares data access for int-keyed Usuarios records, plus lookup by name.
 */
using BO.GartaFen.Entities;

namespace BO.GartaFen.DAO
{
    public interface IUsuariosDAO : IDAO<Usuarios, int>
    {
        Usuarios GetByNome(string nomeUsuario);
    }
}
