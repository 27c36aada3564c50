/*
 * Declares the generic data-access contract for a reference-type entity T keyed by TId. It covers
 * id lookups, paged and predicate queries, counts, and insert, update and delete. Predicates are
 * plain Func delegates, and the string format that GetByIds(string) accepts is left to
 * implementations.
 */
using System;
using System.Collections.Generic;

namespace BO
{
    public interface IDAO<T, TId> where T : class
    {
        T GetById(TId id);

        IList<T> GetByIds(string sids);

        IList<T> GetByIds(TId[] ids);

        IList<T> GetAll();

        List<T> GetAll(int startRowIndex, int maximumRows);

        List<T> Find(Func<T, bool> predicate);

        List<T> Find(Func<T, bool> predicate, int startRowIndex, int maximumRows);

        T Single(Func<T, bool> predicate);

        T SingleOrDefault(Func<T, bool> predicate);

        T First(Func<T, bool> predicate);

        T FirstOrDefault(Func<T, bool> predicate);

        bool Any(Func<T, bool> predicate);

        int Count();

        int Count(Func<T, bool> predicate);

        T Update(T entity);

        T Insert(T entity);

        void Delete(T entity);

        void Delete(Func<T, bool> predicate);
    }
}
