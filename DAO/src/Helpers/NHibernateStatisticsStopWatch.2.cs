/*
 * Measures how much NHibernate work a block of code does by reading the session factory's
 * statistics counters and a wall clock in Start, then taking the difference in Stop. ToString
 * renders those differences and the run time as a report separated by BR tags, adding tuning hints
 * chosen by fixed thresholds. Start must run before Stop, because the starting values are kept
 * only in the private fields between the two calls.
 */
using NHibernate;
using System;
using System.Diagnostics;
using System.Linq;
using NHibernate.Stat;
using System.Text;
using Common.Util;

namespace DAO.Helpers
{
    public class NHibernateStatisticsStopWatch
    {
        private ISessionFactory sessionFactory;
        private Stopwatch watch = new Stopwatch();
        private IStatistics statistics;

        public NHibernateStatisticsStopWatch(ISessionFactory sessionFactory)
        {
            this.sessionFactory = sessionFactory;
            // Counters are read from this factory-wide object, so work done by any other session
            // during the interval is counted too.
            statistics = this.sessionFactory.Statistics;
        }

        public IStatistics Statistics { get => statistics; set => statistics = value; }
        public long QueryExecutions { get => queryExecutions; set => queryExecutions = value; }
        public long Transactions { get => transactions; set => transactions = value; }
        public long EntityLoads { get => entityLoads; set => entityLoads = value; }
        public long Connects { get => connects; set => connects = value; }
        public long Time { get => time; set => time = value; }
        public string RunTime { get => runTime; set => runTime = value; }
        public string WorstQuery { get => worstQuery; set => worstQuery = value; }

        private long queryExecutions;
        private long transactions;
        private long entityLoads;
        private long connects;
        private long time;
        private string runTime;
        private string worstQuery;

        public void Start()
        {
            // Each counter is stored negated so that Stop only has to add the current value: 40
            // queries at Start and 52 at Stop give -40 + 52 = 12.
            queryExecutions = -statistics.QueryExecutionCount;
            transactions = -statistics.TransactionCount;
            entityLoads = -statistics.EntityLoadCount;
            connects = -statistics.ConnectCount;
            time = -Util.GetMillisecondsSince1970();
            // A new Stopwatch on each Start keeps a reused instance from adding elapsed time left
            // over from an earlier run.
            watch = new Stopwatch();
            watch.Start();
        }

        public void Stop()
        {
            queryExecutions += statistics.QueryExecutionCount;
            transactions += statistics.TransactionCount;
            entityLoads += statistics.EntityLoadCount;
            connects += statistics.ConnectCount;
            time += Util.GetMillisecondsSince1970();
            // The slowest query is the factory's running maximum, which Start does not reset, so
            // it may predate this interval; when no query string is recorded, worstQuery keeps its
            // previous value.
            if (!string.IsNullOrEmpty(statistics.QueryExecutionMaxTimeQueryString))
            {
                worstQuery = String.Format("Worst Query Execution Time {0} : {1}", statistics.QueryExecutionMaxTime, statistics.QueryExecutionMaxTimeQueryString);
            }
            watch.Stop();
            runTime = watch.Elapsed.ToString();
        }

        public override string ToString()
        {
            string BR = "<BR>";
            string newline = "\n";
            StringBuilder sb = new StringBuilder();
            // The looked-up format receives the four counter differences and the stopwatch text as
            // arguments 0 to 4.
            sb.Append(String.Format(StringResolver.Lookup(425707056)
                , queryExecutions, transactions, entityLoads, connects, runTime));

            if (transactions > 10)
            {
                sb.AppendFormat("{0} - Consider working with a transaction{1}", BR, newline);
            }
            // This check keeps the ratios below from dividing by zero. For example, 10 connects
            // over 2 queries gives a ratio of 5, which triggers the cache hint.
            if (queryExecutions != 0)
            {
                if ((double)connects / queryExecutions >= 5)
                {
                    sb.AppendFormat("{0} - Consider turning Sql Cache on {1}", BR, newline);
                }
                if ((double)transactions / queryExecutions >= 5)
                {
                    sb.AppendFormat("{0} - Consider having fewer transactions on {1}", BR, newline);
                }
            }
            // time holds wall-clock milliseconds, so this flags runs that took longer than three
            // seconds.
            if (time > 3000)
            {
                sb.AppendFormat("{0} - Slow Run Time{1}", BR, newline);
                if (!string.IsNullOrEmpty(worstQuery))
                {
                    sb.AppendFormat("{0} - Worst Qry {2} {1}", BR, worstQuery, newline);
                }
            }
            return sb.ToString();
        }
    }
}
