/*
 * Entity holding a single nullable switch plus an id, built from the SDK's
 * GartaFenControleUsuarios through Create. The nullable flag keeps three states: enabled,
 * disabled, or not provided.
 */
using SDKGartaFen.Entities;

namespace BO.GartaFen.Entities
{
    public class ControleUsuarios : AbstractEntity<TerminalFisico, int>, IEntity<int>
    {
        private int _id;
        private bool? _habControleUsuarios;

        public ControleUsuarios() {}

        public virtual int Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public virtual bool? HabControleUsuarios
        {
            get { return _habControleUsuarios; }
            set { _habControleUsuarios = value; }
        }

        /// <summary>
        /// A null SDK object yields null rather than an empty entity; otherwise the id and flag are
        /// copied as they are, null flag included.
        /// </summary>
        public static ControleUsuarios Create(GartaFenControleUsuarios controleUsuariosSDK)
        {
            return controleUsuariosSDK == null ? null : new ControleUsuarios { Id = controleUsuariosSDK.id, HabControleUsuarios = controleUsuariosSDK.habControleUsuarios };
        }
    }
}
