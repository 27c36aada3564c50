/*
 * Measures how much NHibernate work happens between a call to Start and a call to Stop, using the
 * session factory's shared statistics object. Start stores each counter negated, and Stop adds the
 * current value, so each field ends up holding the difference. Elapsed time is tracked twice: as
 * wall-clock milliseconds for the threshold checks, and with a Stopwatch for the displayed run
 * time. ToString formats these differences and appends warnings when they pass fixed thresholds.
 */
using System;
using System.Diagnostics;
using System.Text;
using NHibernate;
using NHibernate.Stat;
using Common.Util;

namespace DAO.Helpers
{
    /// <summary>
    /// Se utiliza para medir estadísticas del kernel NHibernate 
    /// entre Start y Stop.
    /// </summary>
    public class NHibernateStatisticsStopWatch
    {
        public NHibernateStatisticsStopWatch(ISessionFactory sessionFactory)
        {
            _sessionFactory = sessionFactory;
            // The statistics object is captured once here, and every counter is read from it.
            _statistics = _sessionFactory.Statistics;
        }

        public IStatistics Statistics
        {
            get { return _statistics; }
            // Replacing the source between Start and Stop would subtract one object's baseline
            // from another object's totals.
            set { _statistics = value; }
        }

        public long QueryExecutions
        {
            get { return _queryExecutions; }
            set { _queryExecutions = value; }
        }

        public long Transactions
        {
            get { return _transactions; }
            set { _transactions = value; }
        }

        public long EntityLoads
        {
            get { return _entityLoads; }
            set { _entityLoads = value; }
        }

        public long Connects
        {
            get { return _connects; }
            set { _connects = value; }
        }

        public long Time
        {
            get { return _time; }
            set { _time = value; }
        }

        public string RunTime
        {
            get { return _runTime; }
            set { _runTime = value; }
        }

        public string WorstQuery
        {
            get { return _worstQuery; }
            set { _worstQuery = value; }
        }

        /// <summary>
        /// Must be called before Stop. The negated baselines only become differences once Stop adds
        /// the current counts.
        /// </summary>
        public void Start()
        {
            _queryExecutions = -_statistics.QueryExecutionCount;
            _transactions = -_statistics.TransactionCount;
            _entityLoads = -_statistics.EntityLoadCount;
            _connects = -_statistics.ConnectCount;
            _time = -Util.GetMillisecondsSince1970();
            // A new Stopwatch on each Start means a restart discards the previous elapsed time.
            _stopWatch = new Stopwatch();
            _stopWatch.Start();
        }

        public void Stop()
        {
            // For example, a query count of 40 at Start and 52 at Stop gives -40 + 52 = 12.
            _queryExecutions += _statistics.QueryExecutionCount;
            _transactions += _statistics.TransactionCount;
            _entityLoads += _statistics.EntityLoadCount;
            _connects += _statistics.ConnectCount;
            _time += Util.GetMillisecondsSince1970();
            // The worst query is read from the factory-wide statistics at Stop and is not offset
            // by a Start baseline. If no query string is present, any earlier value is kept.
            if (!String.IsNullOrEmpty(_statistics.QueryExecutionMaxTimeQueryString))
                _worstQuery = String.Format("[{0} ms : {1}]",
                    _statistics.QueryExecutionMaxTime,
                    _statistics.QueryExecutionMaxTimeQueryString);
            _stopWatch.Stop();
            // This TimeSpan text is what ToString shows as Time.
            _runTime = _stopWatch.Elapsed.ToString();
        }

        private long _queryExecutions;
        private long _transactions;
        private long _entityLoads;
        private long _connects;
        private long _time;
        private string _runTime;
        private string _worstQuery;
        private ISessionFactory _sessionFactory = null;
        private IStatistics _statistics = null;
        /// <summary>
        /// Initialised here, so Stop without Start does not fail; the counters then hold absolute
        /// totals.
        /// </summary>
        private Stopwatch _stopWatch = new Stopwatch();

        public override string ToString()
        {
            string lineBreak = "\n";
            string semiColon = ";";
            StringBuilder sb = new StringBuilder();
            sb.Append(String.Format("Query Executions:{0} / Transactions:{1} / Entity Loads:{2} / Connects:{3} / Time:{4}",
                _queryExecutions, _transactions,
                _entityLoads, _connects, _runTime));
            if (_transactions > 10)
            {
                sb.AppendFormat("{0}WARNING: High number of transactions.  {0} should be less than 10.", lineBreak, semiColon);
            }
            // The zero check keeps the division defined. For example, 30 connects over 6 queries
            // gives a ratio of 5, which triggers the warning.
            if (_queryExecutions != 0 && (_connects / (double) _queryExecutions >= 5))
            {
                sb.AppendFormat("{0}WARNING: High ratio of connects to queries.  Ratio ({1}/{2}) should be less than 5", lineBreak, _connects, _queryExecutions);
            }
            if (_queryExecutions != 0 && (_transactions / (double)_queryExecutions >= 5))
            {
                sb.AppendFormat("{0}WARNING: High ratio of transactions to queries.  Ratio ({1}/{2}) should be less than 5", lineBreak, _transactions, _queryExecutions);
            }
            // This threshold uses the wall-clock difference in milliseconds, not the Stopwatch
            // text shown above.
            if (_time > 3000)
            {
                sb.AppendFormat("{0}WARNING: High DAO timings.  {0} exceeded 3 seconds.", lineBreak, semiColon);
                if (!String.IsNullOrEmpty(_worstQuery))
                    sb.AppendFormat("{0}WARNING: Worst query is {1}", lineBreak, _worstQuery, semiColon);
            }
            return sb.ToString();
        }
    }
}
