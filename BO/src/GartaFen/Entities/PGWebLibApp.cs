/*
 * Serializable entity holding file paths for an application and for its update, each in a default
 * and an _x64 variant, plus a flag saying whether an update exists. It is a plain holder: nothing
 * here chooses between the two variants or checks that a path exists. All five members other than
 * the flag are strings that stay null until assigned, and the flag defaults to false.
 */
using System;

namespace BO.GartaFen.Entities
{
    [Serializable]
    public class PGWebLibApp : AbstractEntity<TerminalFisico, Int32>, IEntity<Int32>
    {
        private Int32 _id;
        private String _caminhoAtualizacao;
        private String _caminhoAtualizacao_x64;

        private String _caminhoApp;
        private String _caminhoApp_x64;

        private bool _existeAtualizacao;

        public PGWebLibApp() {}

        public virtual Int32 Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public virtual string CaminhoAtualizacao
        {
            get { return _caminhoAtualizacao; }
            set { _caminhoAtualizacao = value; }
        }

        public virtual string CaminhoAtualizacao_x64
        {
            get { return _caminhoAtualizacao_x64; }
            set { _caminhoAtualizacao_x64 = value; }
        }

        public virtual string CaminhoApp
        {
            get { return _caminhoApp; }
            set { _caminhoApp = value; }
        }

        public virtual string CaminhoApp_x64
        {
            get { return _caminhoApp_x64; }
            set { _caminhoApp_x64 = value; }
        }

        public virtual bool ExisteAtualizacao
        {
            get { return _existeAtualizacao; }
            set { _existeAtualizacao = value; }
        }
    }
}
