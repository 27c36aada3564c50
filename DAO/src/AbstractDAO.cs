/*
 * Generic NHibernate data-access base class for an entity type T with key type TId, built on a
 * session that the caller passes in and that every method shares. Reads go through Get, Criteria
 * or LINQ queries. Insert, Update and Delete each run in their own transaction on that session.
 * Subclasses add entity-specific queries through the Session property.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using NHibernate;
using NHibernate.Criterion;

namespace DAO
{
    [Serializable()]
    public abstract class AbstractDAO<T, TId>
        where T : class
    {
        private ISession _session;

        /// <summary>
        /// Being private, this constructor forces derived classes to supply a session through the
        /// public constructor.
        /// </summary>
        private AbstractDAO() { }

        public AbstractDAO(ISession session)
        {
            _session = session;
        }

        public ISession Session
        {
            get { return _session; }
        }

        public T GetById(TId id)
        {
            T t = this.Session.Get<T>(id);
            return t;
        }

        /// <summary>
        /// Splits on commas and converts each piece to TId, silently dropping any piece that fails
        /// to convert. For example, with int keys, "1,x,3" queries ids 1 and 3.
        /// </summary>
        public IList<T> GetByIds(string sids)
        {
            var ids = new List<TId>();
            foreach (var strid in sids.Split(','))
            {
                try
                {
                    ids.Add((TId)Convert.ChangeType(strid, typeof(TId)));
                }
                catch { }
            }

            var result = GetByIds(ids.ToArray());
            return result;
        }

        /// <summary>
        /// Matches against a mapped property literally named "Id", so every T must map its key
        /// under that name.
        /// </summary>
        public IList<T> GetByIds(TId[] ids)
        {
            ISession session = this.Session;
            IList<T> list = session.CreateCriteria<T>().Add(Restrictions.In("Id", ids)).List<T>();
            return list;
        }

        public IList<T> GetAll()
        {
            ISession session = this.Session;
            IList<T> list = session.CreateCriteria<T>().List<T>();
            return list;
        }

        /// <summary>
        /// The Skip/Take run on the IQueryable, so paging reaches the database. Without an OrderBy,
        /// which rows make up each page is not fixed.
        /// </summary>
        public List<T> GetAll(int startRowIndex, int maximumRows)
        {
            ISession session = this.Session;
            List<T> list = (from o in session.Query<T>().Skip(startRowIndex).Take(maximumRows)
                            select o).ToList<T>();
            return list;
        }

        /// <summary>
        /// A Func rather than an Expression binds Where to Enumerable, so every row of T is loaded
        /// and then filtered in memory. The same holds for each Func-based method below.
        /// </summary>
        public List<T> Find(Func<T, bool> predicate)
        {
            ISession session = this.Session;
            List<T> list = session.Query<T>().Where(predicate).ToList<T>();
            return list;
        }

        /// <summary>
        /// Skip and Take apply after the in-memory filter, so the whole table is still loaded
        /// before paging.
        /// </summary>
        public List<T> Find(Func<T, bool> predicate, int startRowIndex, int maximumRows)
        {
            ISession session = this.Session;
            List<T> list = session.Query<T>()
                .Where(predicate)
                .Skip<T>(startRowIndex)
                .Take<T>(maximumRows)
                .ToList<T>();

            return list;
        }

        /// <summary>
        /// Throws unless exactly one loaded row matches. SingleOrDefault below returns null on zero
        /// matches and still throws on more than one.
        /// </summary>
        public T Single(Func<T, bool> predicate)
        {
            ISession session = this.Session;
            T t = session.Query<T>().Single(predicate);
            return t;
        }

        public T SingleOrDefault(Func<T, bool> predicate)
        {
            ISession session = this.Session;
            T t = session.Query<T>().SingleOrDefault(predicate);
            return t;
        }

        public T First(Func<T, bool> predicate)
        {
            ISession session = this.Session;
            T t = session.Query<T>().First(predicate);
            return t;
        }

        public T FirstOrDefault(Func<T, bool> predicate)
        {
            ISession session = this.Session;
            T t = session.Query<T>().FirstOrDefault(predicate);
            return t;
        }

        public bool Any(Func<T, bool> predicate)
        {
            ISession session = this.Session;
            bool flag = session.Query<T>().Any(predicate);
            return flag;
        }

        public int Count()
        {
            ISession session = this.Session;
            int count = session.Query<T>().Count();
            return count;
        }

        public int Count(Func<T, bool> predicate)
        {
            ISession session = this.Session;
            int count = session.Query<T>().Where(predicate).Count();
            return count;
        }

        public T Insert(T entity)
        {
            return this.InsertUpdate(entity);
        }

        public T Update(T entity)
        {
            return this.InsertUpdate(entity);
        }

        /// <summary>
        /// SaveOrUpdate lets one path serve both insert and update. It commits at once and returns
        /// the same instance it was given.
        /// </summary>
        private T InsertUpdate(T entity)
        {
            ISession session = this.Session;
            using (ITransaction transaction = session.BeginTransaction())
            {
                session.SaveOrUpdate(entity);
                transaction.Commit();
            }
            return entity;
        }

        public void Delete(T entity)
        {
            ISession session = this.Session;
            using (ITransaction transaction = session.BeginTransaction())
            {
                // Flushes pending changes before the delete, so they are written within this
                // transaction.
                session.Flush();
                session.Delete(entity);
                try
                {
                    transaction.Commit();
                }
                catch (Exception ex)
                {
                    // Clearing detaches every object this shared session holds and discards their
                    // unflushed changes. The session is cleared before the failure is rethrown
                    // wrapped in a generic Exception.
                    session.Clear();
                    throw new Exception("Registro é utilizado em outra Entidade!", ex);
                }
            }
        }

        /// <summary>
        /// Each match is deleted in its own transaction. If a later deletion fails, the earlier
        /// ones stay committed.
        /// </summary>
        public void Delete(Func<T, bool> predicate)
        {
            ISession session = this.Session;
            IEnumerable<T> enumerable = session.Query<T>().Where(predicate).Select(a => a);
            foreach(T obj in enumerable)
            {
                Delete(obj);
            }
        }
    }
}
