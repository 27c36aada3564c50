/*
 * Generic data-access contract for entity T identified by TId: id lookups, predicate queries,
 * counts, and insert, update and delete.
 */
using System.Collections.Generic;

namespace BO
{
    public interface IDAO<T, TId> where T : class
    {
        #region [ Methods ]

        T GetById(TId id);
        IList<T> GetByIds(string sids);
        IList<T> GetByIds(TId[] ids);
        IList<T> GetAll();

        /// <summary>
        /// startRowIndex and maximumRows select one page of rows.
        /// </summary>
        List<T> GetAll(int startRowIndex, int maximumRows);
        List<T> Find(System.Func<T, bool> predicate);
        List<T> Find(System.Func<T, bool> predicate, int startRowIndex, int maximumRows);
        T Single(System.Func<T, bool> predicate);
        T SingleOrDefault(System.Func<T, bool> predicate);
        T First(System.Func<T, bool> predicate);
        T FirstOrDefault(System.Func<T, bool> predicate);
        bool Any(System.Func<T, bool> predicate);
        int Count();
        int Count(System.Func<T, bool> predicate);

        T Update(T entity);
        T Insert(T entity);
        void Delete(T entity);
        void Delete(System.Func<T, bool> predicate);
        #endregion
    }
}
