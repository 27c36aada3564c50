/*
 * Gives Terminal entities the AbstractDAO operations, bound to the supplied NHibernate session.
 */
using BO.GartaFen.DAO;
using BO.GartaFen.Entities;
using NHibernate;

namespace DAO.GartaFen
{
    public class TerminalDAO : AbstractDAO<Terminal, int>, ITerminalDAO
    {
        public TerminalDAO(ISession session) : base(session) { }
    }
}
