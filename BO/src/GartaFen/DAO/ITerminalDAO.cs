/*
 * Declares data access for int-keyed Terminal records, adding no members.
 */
using BO.GartaFen.Entities;

namespace BO.GartaFen.DAO
{
    public interface ITerminalDAO : IDAO<Terminal, int>
    {
    }
}
