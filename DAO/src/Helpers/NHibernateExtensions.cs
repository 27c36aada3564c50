/*
 * Renders the SQL that NHibernate would generate for a criteria or QueryOver query, by building a
 * CriteriaLoader by hand.
 */
using NHibernate;
using NHibernate.Engine;
using NHibernate.Impl;
using NHibernate.Loader.Criteria;
using NHibernate.Persister.Entity;

namespace DAO.Helpers
{
    public static class NHibernateExtensions
    {
        public static string ToSql(this ICriteria criteria)
        {
            // These casts assume NHibernate's default implementation classes and throw
            // InvalidCastException for any other.
            var criteriaImpl = (CriteriaImpl)criteria;
            var session = (SessionImpl)criteriaImpl.Session;
            var factory = (SessionFactoryImpl)session.SessionFactory;
            string[] implementors = factory.GetImplementors(criteriaImpl.EntityOrClassName);

            // Only the first implementor is used, so for a polymorphic query the SQL shown covers
            // just one mapped class.
            var loader = new CriteriaLoader((IOuterJoinLoadable)factory.GetEntityPersister(implementors[0]),
                factory, criteriaImpl, implementors[0], session.EnabledFilters);

            return loader.SqlString.ToString();
        }

        public static string ToSql(this IQueryOver queryOver)
        {
            return ToSql(queryOver.UnderlyingCriteria);
        }
    }
}
