/*
 * Holds the single NHibernate configuration and session factory for the process and opens and
 * closes sessions from it. The first use of Instance, SessionFactory or OpenSession builds
 * everything from the hibernate.cfg.xml embedded in this assembly. The resolved connection string,
 * server and database name are kept in static fields for other code to read. The remaining methods
 * export or update the database schema.
 */
using NHibernate.Cfg;
using System;
using NHibernate;
using Common.Log;
using System.IO;
using System.Configuration;
using System.Data.Common;
using NHibernate.Tool.hbm2ddl;

namespace DAO.Helpers
{
    public class NHibernateHelper
    {        
        private readonly NHibernate.Cfg.Configuration config;
        private readonly ISessionFactory sessionFactory;
        /// <summary>
        /// Set only by the constructor, so these read null until Instance has been used once.
        /// </summary>
        private static string connectionString;
        private static string dataSource;
        private static string initialCatalog;

        public NHibernateHelper()
        {
            // Loads hibernate.cfg.xml as an embedded resource of this assembly, not from disk.
            config = new NHibernate.Cfg.Configuration().Configure(GetType().Assembly,"hibernate.cfg.xml");
            sessionFactory = config.BuildSessionFactory();
            // connection.connection_string takes priority. Only when it is absent is
            // connection.connection_string_name read and looked up in the app's connectionStrings section.
            SetConnectionString(config.GetProperty("connection.connection_string"));
            if (ConnectionString == null)
            {
                SetConnectionString(config.GetProperty("connection.connection_string_name"));
                // ConnectionString holds the name here and is replaced by the value found under
                // that name; a name missing from connectionStrings yields null and this line
                // throws NullReferenceException.
                SetConnectionString(ConfigurationManager.ConnectionStrings[ConnectionString].ConnectionString);
            }
            // DbConnectionStringBuilder parses the key=value pairs case-insensitively; when a key
            // is absent the matching static field keeps its previous value.
            DbConnectionStringBuilder sb = new DbConnectionStringBuilder();
            sb.ConnectionString = ConnectionString;
            if (sb.ContainsKey("Data Source"))
            {
                SetDataSource(sb["Data Source"] as string);
            }
            if(sb.ContainsKey("Initial Catalog"))
            {
                SetInitialCatalog(sb["Initial Catalog"] as string);
            }
            
        }

        public static string ConnectionString
        {
            get { return connectionString; }
        }
        
        private static void SetConnectionString(string value)
        {
            connectionString = value;
        }

        public static string DataSource
        {
            get { return dataSource; }
        }

        private static void SetDataSource(string value)
        {
            dataSource = value;
        }

        public static string InitialCatalog
        {
            get { return initialCatalog; }
        }

        private static void SetInitialCatalog(string value)
        {
            initialCatalog = value;
        }

        public static ISessionFactory SessionFactory
        {
            get { return Instance.sessionFactory; }
        }

        /// <summary>
        /// Created on first access and reused afterwards; each static accessor goes through here.
        /// </summary>
        public static NHibernateHelper Instance
        {
            get {
                if (SessionHolder.helper == null)
                    SessionHolder.helper = new NHibernateHelper(); 
                return SessionHolder.helper; 
            }
        }

        private class SessionHolder
        {
            internal static NHibernateHelper helper;
        }

        private ISessionFactory GetCurrentSessionFactory()
        {
            return sessionFactory;
        }


        /// Cria nova sessão
        public static ISession OpenSession()
        {
            return Instance.GetCurrentSessionFactory().OpenSession();
        }

        /// <summary>
        /// Only checks that a file exists at the given path.
        /// </summary>
        public static bool ExisteBanco(string caminhoBanco)
        {

            if (File.Exists(caminhoBanco))
            {
                return true;
            }
            return false;

        }

        /// <summary>
        /// Rolls back any active transaction before closing, so uncommitted work is discarded. A
        /// null session is ignored. The session is closed even when the rollback throws, and that
        /// error is logged and rethrown.
        /// </summary>
        public static void CloseSession(ISession session)
        {
            if (session == null)
            {
                return;
            }

            try
            {
                if (session.Transaction != null && session.Transaction.IsActive)
                {
                    session.Transaction.Rollback();
                }
            }
            catch (Exception e)
            {
                LogHelper.Fatal("Erro ao fechar sessao do Hibernate", e);
                throw e;
            }
            finally
            {
                session.Close();
            }
        }
        
        public void CreateDataBaseSchema()
        {
            // Drops and recreates the schema from the mappings, printing the DDL to the console
            // and running it on the database.
            new SchemaExport(config).Create(true, true);
        }

        public void UpdateDataBaseSchema()
        {
            // Alters the existing schema toward the mappings without dropping it, printing and
            // running the DDL.
            new SchemaUpdate(config).Execute(true, true);
        }

        public static void GenerateDB()
        {
            // Configure() with no arguments uses the default configuration source rather than the
            // embedded file the constructor reads.
            NHibernate.Cfg.Configuration cfg = new NHibernate.Cfg.Configuration().Configure();
            SchemaExport exporter = new SchemaExport(cfg);
            // Drops the schema on the database without printing, then recreates it, writing the
            // create script to dataBaseScript.sql.
            exporter.Drop(false, true);
            exporter.SetOutputFile("dataBaseScript.sql");
            exporter.Create(false, true);
        }
    }
}
