/*
 * Looks up a Usuarios row by its Nome, returning the first row with that exact name or null when
 * none matches.
 */
using BO.GartaFen.DAO;
using BO.GartaFen.Entities;
using NHibernate;
using NHibernate.Linq;
using System.Linq;

namespace DAO.GartaFen
{
    public class UsuariosDAO : AbstractDAO<Usuarios, int>, IUsuariosDAO
    {
        public UsuariosDAO(ISession session) : base(session) { }

        public Usuarios GetByNome(string nomeUsuario)
        {
            return Session.Query<Usuarios>().Where(c => c.Nome == nomeUsuario).FirstOrDefault();
        }
    }
}
