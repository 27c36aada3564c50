/*
 * Turns NHibernate query results into a single DataTable. Each tuple becomes a DataRow whose
 * columns are named by the query aliases, and the table schema is built from the first tuple.
 * TransformList then adds every row and returns a one-element list holding the table.
 */
using NHibernate.Transform;
using System.Collections;
using System.Data;
using System.Linq;

namespace DAO.Helpers
{
    public class NHibernateDataTableResultTransformer : IResultTransformer
    {
        /// <summary>
        /// Created on the first tuple and kept afterwards, so a reused instance keeps that schema
        /// and adds later rows to the same table.
        /// </summary>
        private DataTable dataTable;

        public IList TransformList(IList collection)
        {
            collection.Cast<DataRow>().ToList().ForEach(AddDataRow);

            // With no result tuples the table was never created, and the list holds null.
            return new System.Collections.Generic.List<DataTable>() { dataTable };
        }

        public object TransformTuple(object[] tuple, string[] aliases)
        {
            InitializeSchema(aliases);

            return CreateDataRow(tuple, aliases);
        }

        private DataRow CreateDataRow(object[] row, string[] columns)
        {
            var dataRow = dataTable.NewRow();
            // Each alias is matched to its tuple value by position.
            columns.ToList().ForEach(o => dataRow[o] = row[columns.ToList().IndexOf(o)]);
            return dataRow;
        }

        private void InitializeSchema(System.Collections.Generic.IEnumerable<string> columns)
        {
            if (dataTable == null)
            {
                dataTable = new DataTable();
                columns.ToList().ForEach(AddColumn);
            }
        }

        private void AddDataRow(DataRow row)
        {
            dataTable.Rows.Add(row);
        }

        private void AddColumn(string column)
        {
            dataTable.Columns.Add(column);
        }
    }
}
