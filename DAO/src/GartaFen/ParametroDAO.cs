/*
 * Looks up a Parametro by its Nome, returning the first row with that exact name or null when none
 * matches.
 */
using BO.GartaFen.DAO;
using BO.GartaFen.Entities;
using NHibernate;
using NHibernate.Linq;
using System.Linq;

namespace DAO.GartaFen
{
    public class ParametroDAO : AbstractDAO<Parametro, int>, IParametroDAO
    {
        public ParametroDAO(ISession session) : base(session) { }

        public Parametro GetByNome(string parametroNome)
        {
            return Session.Query<Parametro>().Where(c => c.Nome == parametroNome).FirstOrDefault();
        }
    }
}
