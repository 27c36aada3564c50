/*
 * Plain data holder for one history record: an id, an application/database version string, a
 * description and an execution timestamp. Unlike the other entities here, it derives from no base
 * class and implements no interface. Each public property is a virtual pass-through to its own
 * private field, with no validation, so null strings are stored as given.
 */
namespace BO.GartaFen.Entities
{
    using System;

    using System.Diagnostics;

    public class BdHistorico
    {
        /// <summary>
        /// The backing fields are hidden from the debugger's variable view so only the properties
        /// appear when inspecting an instance.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int idField;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string aplicacaoVersaoBDField;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string descricaoField;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DateTime dataExecucaoField;

        public BdHistorico()
        {

        }


        public virtual int Id
        {
            get
            {
                return this.idField;
            }
            set
            {
                this.idField = value;
            }
        }        
        public virtual string AplicacaoVersaoBD
        {
            get
            {
                return this.aplicacaoVersaoBDField;
            }
            set
            {
                this.aplicacaoVersaoBDField = value;
            }
        }
        public virtual string Descricao
        {
            get
            {
                return this.descricaoField;
            }
            set
            {
                this.descricaoField = value;
            }
        }
        /// <summary>
        /// DateTime is a value type, so a fresh instance holds DateTime.MinValue until this is set.
        /// </summary>
        public virtual DateTime DataExecucao
        {
            get
            {
                return this.dataExecucaoField;
            }
            set
            {
                this.dataExecucaoField = value;
            }
        }
    }
}
