/*
 * Records how often user-interface events happen and how long timed steps last, keeping one
 * database row per tag through NHibernate, and later sends the totals through the SDK.
 * AdicionaEvento checks the tag and then, in one session, either inserts a row named after the tag
 * or updates the existing row. Counting tags add one; timed tags add the seconds between
 * TempoInicio and TempoFim. EnviaEstatistica reads all rows into a name-to-counter dictionary,
 * sends it, and empties the table only after a successful send. Each send therefore carries the
 * totals gathered since the last successful send.
 */
using BO.GartaFen.Entities;
using BO.GartaFen.Services;
using Common.Log;
using DAO.GartaFen;
using DAO.Helpers;
using Estatistica.Valores;
using NHibernate;
using SDKGartaFen;
using SDKGartaFen.Services;
using System;
using System.Collections.Generic;

namespace Estatistica
{
    public class LogicaEstatistica
    {
        #region Attributes

        private DateTime _tempoInicio;

        private DateTime _tempoFim;

        private TimeSpan _tempoEstatistica;

        /// <summary>
        /// Recomputed on every read as TempoFim minus TempoInicio. With neither time set, both are
        /// DateTime.MinValue and the span is zero. An end before the start gives a negative span.
        /// </summary>
        public TimeSpan TempoEstatistica
        { 
            get 
            {
                return _tempoEstatistica = _tempoFim - _tempoInicio;
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Set this and TempoFim before calling AdicionaEvento with a timed tag. Nothing resets
        /// them afterwards, so a later timed call with no new times adds the same duration again.
        /// </summary>
        public DateTime TempoInicio 
        { 
            get
            {
                return _tempoInicio;
            }

            set
            {
                _tempoInicio = value;
            }
        }

        public DateTime TempoFim
        {
            get
            {
                return _tempoFim;
            }

            set
            {
                _tempoFim = value;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns true only when the insert or update succeeded. An undefined tag, inactive
        /// statistics or a missing database file return false. Tags numbered at or above
        /// ESTAT_TIMERVWCAPTURADIGITADA add elapsed seconds; all others add one.
        /// </summary>
        public bool AdicionaEvento(int tag)
        {
            bool retorno = false;

            // Verifica se a Tag e valida
            if (!Enum.IsDefined(typeof(TagsEstatistica.Tags), tag))
                return retorno;

            // Verifica se a Estatistica esta ativada
            if (!Aplicacao.Ativada)
                return retorno;

            using (var session = NHibernateHelper.OpenSession())
            {
                // Verifica se o Banco esta criado
                if (!NHibernateHelper.ExisteBanco(Aplicacao.DiretorioData + session.Connection.DataSource + ".db"))
                {
                    // The file checked is DiretorioData plus the connection's DataSource plus
                    // ".db". Returning here also skips the closing log line.
                    LogHelper.Info("[AdicionaEvento] - Banco de dados inexistente!");
                    return retorno;
                }

                // Null means either that no row exists or that the lookup failed, because
                // VerificaTagExist logs and swallows errors. In both cases an insert is attempted
                // in this same session.
                var existTag = VerificaTagExist(session, tag);
                if (existTag == null)
                    retorno = InsertTag(session, tag, (tag >= (int)TagsEstatistica.Tags.ESTAT_TIMERVWCAPTURADIGITADA));
                else
                    retorno = UpdateTag(session, existTag, (tag >= (int)TagsEstatistica.Tags.ESTAT_TIMERVWCAPTURADIGITADA));
            }

            LogHelper.Info(string.Format("Estatistica - AdicionaEvento [{0}: {1}]", Enum.GetName(typeof(TagsEstatistica.Tags), tag), retorno.ToString()));
            return retorno;
        }


        /// <summary>
        /// Static, so the timing fields play no part. The read session is closed before the network
        /// call. Clearing opens a new session only when SucessoEnvio is true, so after a failed
        /// send the counters stay for the next attempt.
        /// </summary>
        public static void EnviaEstatistica(SDKGartaFen.SDKGartaFen sdkGartaFen, string key, int terminalFisicoId)
        {
            var oEstatistica = new EstatisticaRequest();
            try
            {
                using (var session = NHibernateHelper.OpenSession())
                {
                    // Verifica se o Banco esta criado
                    if (!NHibernateHelper.ExisteBanco(Aplicacao.DiretorioData + session.Connection.DataSource + ".db"))
                    {
                        LogHelper.Info("[EnviaEstatistica] - Banco de dados inexistente!");
                        return;
                    }
            
                    // Montar Objeto Estatistica com todos os eventos disponíveis
                    oEstatistica.terminalFisicoId = terminalFisicoId;
                    // RecuperaEstatistica returns null on a read error. The Count check below then
                    // throws into the outer catch, and nothing is sent.
                    oEstatistica.Estatisticas = RecuperaEstatistica(session);
                }

                // Caso existir eventos, envia para o GartaFen
                if (oEstatistica.Estatisticas.Count > 0)
                {
                    LogHelper.Info("Estatistica - EnviaEstatistica - SendEstatisticas");
                    // Example: rows ESTAT_BTNOK with 3 and ESTAT_TIMERVWCONFIG with 95 go out as
                    // the pairs "3" and "95". After success both rows are deleted, and the next
                    // event for either tag starts a new row through InsertTag.
                    if (sdkGartaFen.SendEstatisticas(key, oEstatistica).SucessoEnvio)
                    { 
                        using (var session = NHibernateHelper.OpenSession())
                        {
                            // limpar a tabela estatistica para comecar a contagem de novo
                            ApagaTabela(session);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors from the database or the send are logged, not rethrown, so the caller
                // gets no sign of failure.
                LogHelper.Error("EnviaEstatistica: ", ex);
            }
        }

        /// <summary>
        /// Errors are logged and swallowed. If clearing fails after a successful send, the same
        /// totals are sent again next time.
        /// </summary>
        private static void ApagaTabela(ISession session)
        {
            try
            {
                new EstatisticaDAO(session).CleanTable();
            }
            catch (Exception ex)
            {
                LogHelper.Error("ApagaTabela: ", ex);                
            }
        }

        /// <summary>
        /// Verifica se o Tag a ser utilizado ja existe
        /// </summary>
        private static DadoEstatistica VerificaTagExist(ISession session, int tag)
        {
            try
            {
                // The lookup key is the enum member name, not its number.
                var oDadoEstatistica = new EstatisticaDAO(session).GetByTag(Enum.GetName(typeof(TagsEstatistica.Tags), tag));
                if (oDadoEstatistica != null)
                    return oDadoEstatistica;
            }
            catch (Exception ex)
            {
                LogHelper.Error("VerificaTagExist: ", ex);
            }
            return null;
        }

        /// <summary>
        /// Builds a row named after the tag and applies the first increment before inserting. On
        /// error it logs and returns false.
        /// </summary>
        private bool InsertTag(ISession session, int tag, bool tagTempo)
        {
            bool retorno = false; ;
            try
            {
                var oDado = new DadoEstatistica()
                {
                    Tag = Enum.GetName(typeof(TagsEstatistica.Tags), tag),
                };

                if (tagTempo)
                    oDado.Contador += (int)TempoEstatistica.TotalSeconds;
                else
                    oDado.Contador++;

                new EstatisticaDAO(session).Insert(oDado);
                retorno = true;
            }
            catch (Exception ex)
            {
                LogHelper.Error("InsertTag: ", ex);
                retorno = false;
            }
            return retorno;
        }

        /// <summary>
        /// Increments the counter loaded by VerificaTagExist and saves it in the same session. For
        /// example, a stored 5 becomes 6 for a counting tag, or 120 becomes 162 after a 42.9-second
        /// timed step.
        /// </summary>
        private bool UpdateTag(ISession session, DadoEstatistica dado, bool tagTempo)
        {
            bool retorno = false; ;
            try
            {
                if (tagTempo)
                    dado.Contador += (int)TempoEstatistica.TotalSeconds;
                else
                    dado.Contador++;

                new EstatisticaDAO(session).Update(dado);
                retorno = true;
            }
            catch (Exception ex)
            {
                LogHelper.Error("UpdateTag: ", ex);
                retorno = false;
            }
            return retorno;
        }

        /// <summary>
        /// Each row becomes a pair of tag name and counter text. Dictionary.Add throws on a
        /// repeated tag name. That error, or any read failure, is logged, and null is returned
        /// rather than a partial dictionary.
        /// </summary>
        private static Dictionary<string, string> RecuperaEstatistica(ISession session)
        {
            var retorno = new Dictionary<string, string>();
            try
            {
                var estatisticaDAO = new EstatisticaDAO(session).GetAll();
                foreach (var item in estatisticaDAO)
                {
                    retorno.Add(item.Tag, item.Contador.ToString());
                }
            }
            catch (Exception ex)
            {
                LogHelper.Error("RecuperaEstatistica: ", ex);
                retorno = null;
            }
            return retorno;
        }
        #endregion

    }
}
