/*
 * Gives Pessoa entities the AbstractDAO operations, bound to the supplied NHibernate session.
 */
using BO.GartaFen.DAO;
using BO.GartaFen.Entities;
using NHibernate;

namespace DAO.GartaFen
{
    public class PessoaDAO : AbstractDAO<Pessoa, int>, IPessoaDAO
    {
        public PessoaDAO(ISession session) : base(session) { }
    }
}
