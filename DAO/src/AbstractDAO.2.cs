/*
 * Generic base for NHibernate data access, holding the session given at construction and offering
 * reads and writes for one mapped entity type keyed by TId. Reads go through criteria or LINQ
 * queries on that session. Writes wrap each save or delete in its own transaction and commit it at
 * once. Subclasses reach the same session through the Session property to add their own queries.
 */
using BO;
using NHibernate;
using NHibernate.Criterion;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace DAO
{
    [Serializable()]
    public abstract class AbstractDAO<T, TId> where T : class
    {
        private ISession _session;
        /// <summary>
        /// The private parameterless constructor makes every subclass supply a session through the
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
            return Session.Get<T>(id);
        }
        /// <summary>
        /// Splits a comma-separated list and converts each piece to TId, skipping any piece whose
        /// conversion throws; with TId as int, "1,x,3" becomes [1, 3].
        /// </summary>
        public IList<T> GetByIds(string sids)
        {
            var ids = new List<TId>();

            foreach (var iid in sids.Split(','))
            {
                try
                {
                    ids.Add((TId)Convert.ChangeType(iid, typeof(TId)));
                }
                catch
                {
                }
            }

            return GetByIds(ids.ToArray());
        }
        /// <summary>
        /// The restriction matches a property named Id, so the mapped entity must expose one.
        /// </summary>
        public IList<T> GetByIds(TId[] ids)
        {
            return Session.CreateCriteria<T>()
                .Add(Restrictions.In("Id", ids))
                .List<T>();
        }
        public IList<T> GetAll()
        {
            var criteria = Session.CreateCriteria<T>();
            var rootEntries = criteria.List<T>();

            return rootEntries;
        }
        /// <summary>
        /// Skip and Take are applied before ToList, so paging is part of the query; startRowIndex
        /// 20 with maximumRows 10 gives rows 21 to 30. The built lambda projects each row onto
        /// itself.
        /// </summary>
        public List<T> GetAll(int startRowIndex, int maximumRows)
        {
            var q = Session.Query<T>().Skip(startRowIndex).Take(maximumRows);
            var parameter = Expression.Parameter(typeof(T), "result");
            return q.Select(Expression.Lambda<Func<T, T>>(parameter, parameter)).ToList();
        }
        /// <summary>
        /// The predicate is a Func rather than an expression, so Where binds to LINQ to Objects:
        /// every row of T is loaded and then filtered in memory. The same holds for the other Func
        /// overloads below.
        /// </summary>
        public List<T> Find(Func<T, bool> predicate)
        {
            return Session.Query<T>().Where(predicate).ToList();
        }
        public List<T> Find(Func<T, bool> predicate, int startRowIndex, int maximumRows)
        {
            return Session.Query<T>().Where(predicate).Skip(startRowIndex).Take(maximumRows).ToList();
        }
        public T Single(Func<T, bool> predicate)
        {
            return Session.Query<T>().Single(predicate);
        }
        public T SingleOrDefault(Func<T, bool> predicate)
        {
            return Session.Query<T>().SingleOrDefault(predicate);
        }
        public T First(Func<T, bool> predicate)
        {
            return Session.Query<T>().First(predicate);
        }
        public T FirstOrDefault(Func<T, bool> predicate)
        {
            return Session.Query<T>().FirstOrDefault(predicate);
        }
        public bool Any(Func<T, bool> predicate)
        {
            return Session.Query<T>().Any(predicate);
        }
        public int Count()
        {
            return Session.Query<T>().Count();
        }
        public int Count(Func<T, bool> predicate)
        {
            return Session.Query<T>().Where(predicate).Count();
        }

        public T Insert(T entity)
        {
            return PersistEntryList(entity);
        }
        public T Update(T entity)
        {
            return PersistEntryList(entity);
        }
        /// <summary>
        /// Shared by Insert and Update: SaveOrUpdate lets NHibernate choose insert or update from
        /// the entity's identifier, and the same instance is returned after the commit.
        /// </summary>
        private T PersistEntryList(T t)
        {
            var ctx = Session;

            using (var transaction = ctx.BeginTransaction())
            {
                ctx.SaveOrUpdate(t);
                transaction.Commit();
            }

            return t;
        }

        public void Delete(T entity)
        {
            var ctx = Session;

            using (var transaction = ctx.BeginTransaction())
            {
                ctx.Flush();//indispensável antes do delete (as tabelas estão assim)
                ctx.Delete(entity);

                try
                {
                    transaction.Commit();
                }
                catch (Exception ex)
                {
                    // Clearing detaches every entity from the session, so the failed delete is not
                    // sent again on a later flush, before the error is wrapped and rethrown.
                    ctx.Clear();
                    throw new Exception("Um erro ao tentar excluir o registro.", ex);
                }
            }
        }
        /// <summary>
        /// Each match goes through Delete(T), so every entity gets its own transaction; a commit
        /// that already succeeded is not undone if a later one fails.
        /// </summary>
        public void Delete(Func<T, bool> predicate)
        {
            foreach (var item in Session.Query<T>().Where(predicate).Select(i => i))
                Delete(item);
        }
    }
}
