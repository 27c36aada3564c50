/*
 * Keeps per-tag usage statistics in a local database and uploads them through the SDK.
 * AdicionaEvento checks that the tag is a defined Tags value, that the application is active and
 * that the database file exists. It then inserts or updates one row per tag name. Counted tags add
 * 1 per call; timed tags add the whole seconds between TempoInicio and TempoFim, which the caller
 * sets beforehand. EnviaEstatistica reads every row into a name-to-counter map, sends it for one
 * terminal, and clears the table only when the response reports success.
 */
using BO.GartaFen.Entities;
using BO.GartaFen.Services;
using Common.Log;
using DAO.GartaFen;
using DAO.Helpers;
using NHibernate;
using SDKGartaFen;
using SDKGartaFen.Services;
using System;
using System.Collections.Generic;
using static Estatistica.Valores.TagsEstatistica;

namespace Estatistica
{
    /// <summary>
    /// Each instance carries its own start and end times, so timed events must go through the same
    /// instance whose times were set.
    /// </summary>
    public class LogicaEstatistica
    {
        #region Variáveis Privadas
        private DateTime _tempoInicio;
        private DateTime _tempoFim;
        private TimeSpan _tempoEstatistica;
        #endregion

        #region Variáveis públicas
        public TimeSpan TempoEstatistica
        {
            get
            {
                // Recomputed and stored on every read. With both times left at their default the
                // span is zero. Example: start 10:00:00 and end 10:01:30.5 give 90.5 seconds,
                // which the callers truncate to 90.
                return _tempoEstatistica = _tempoFim - _tempoInicio;
            }
        }

        public DateTime TempoInicio
        {
            get => _tempoInicio;
            set => _tempoInicio = value;
        }

        public DateTime TempoFim
        {
            get => _tempoFim;
            set => _tempoFim = value;
        }
        #endregion

        #region Métodos Públicos
        public bool AdicionaEvento(int tag)
        {
            /* 
             >>> Tags 
             Até 99 não contém contador de tempo na TAG 
             Maior ou igual a 100 existe contador de tempo na TAG
             */
            bool retorno = false;

            // Checks the int against the enum's values, so the unused values 63 to 99, anything
            // above 117 and negatives all return false.
            if (!Enum.IsDefined(typeof(Tags), tag)) 
                return retorno;
            if (!Aplicacao.Ativada) 
                return retorno;

            using (ISession session = NHibernateHelper.OpenSession())
            {
                // The file path is the data directory plus the connection's DataSource plus ".db".
                // Returning here skips the result log below.
                if (!NHibernateHelper.ExisteBanco(Aplicacao.DiretorioData + session.Connection.DataSource + ".db"))
                {
                    LogHelper.Info($"[AdicionaEvento] - Banco de dados inexistente!");
                    return retorno;
                }

                // Null means either that no row has this tag name or that the lookup threw, so
                // either case leads to an insert.
                DadoEstatistica dado = VerificaTagExist(session, tag);

                // Example: tag 0 called twice inserts Contador 1, then updates it to 2. Tag 105
                // with a 90.5-second span adds 90.
                if (dado == null)              
                    retorno = InsertTag(session, tag, tag >= 100 ? true : false);                
                else               
                    retorno = UpdateTag(session, dado, tag >= 100 ? true : false);
            }
            LogHelper.Info($"Estatistica - AdicionaEvento [{Enum.GetName(typeof(Tags), tag)}: " + retorno.ToString() + "]");
            return retorno;
        }      

        /// <summary>
        /// Static, so it does not use the instance timing. The counters sent are those accumulated
        /// since the last successful send.
        /// </summary>
        public static void EnviaEstatistica(SDKGartaFen.SDKGartaFen sdkGartaFen, string key, int terminalFisicoId)
        {
            EstatisticaRequest requestEstatistica = new EstatisticaRequest();

            try
            {
                using (ISession session = NHibernateHelper.OpenSession())
                {
                    if (!NHibernateHelper.ExisteBanco(Aplicacao.DiretorioData + session.Connection.DataSource + ".db"))
                    {
                        LogHelper.Info($"[EnviaEstatistica] - Banco de dados inexistente!");
                        return;
                    }
                    requestEstatistica.terminalFisicoId = terminalFisicoId;
                    // Keys are enum member names and values are counters as strings.
                    requestEstatistica.Estatisticas = RecuperaEstatistica(session);
                }

                // A null map from a read failure throws here, is logged by the catch below, and
                // nothing is sent. An empty table also sends nothing.
                if (requestEstatistica.Estatisticas.Count != 0)
                {
                    LogHelper.Info($"Estatistica - EnviaEstatistica - SendEstatisticas");

                    EstatisticaResponse responseEstatistica = sdkGartaFen.SendEstatisticas(key, requestEstatistica);

                    // Rows are kept when the send fails, so later events keep adding to them until
                    // a send succeeds.
                    if (responseEstatistica.SucessoEnvio)
                    {
                        // A fresh session is needed because the first one was disposed before the
                        // network call.
                        using(ISession session = NHibernateHelper.OpenSession())
                        {
                            ApagaTabela(session);
                        }
                    }
                }
            }
            catch(Exception e)
            {
               LogHelper.Error("EnviaEstatistica: ", e);
            }
        }

        #endregion

        #region Métodos Privados
        /// <summary>
        /// Errors are logged and swallowed, so the caller cannot tell whether the rows were
        /// removed.
        /// </summary>
        private static void ApagaTabela(ISession session)
        {
            try
            {
                EstatisticaDAO estatisticaDAO = new EstatisticaDAO(session);
                estatisticaDAO.CleanTable();
            }
            catch (Exception e)
            {
                LogHelper.Error("ApagaTabela: ", e);
            }
        }

        private static DadoEstatistica VerificaTagExist(ISession session, int tag)
        {
            try
            {
                EstatisticaDAO estatisticaDAO = new EstatisticaDAO(session);
                // Rows are matched by the member name string, not by the int value.
                DadoEstatistica dado = estatisticaDAO.GetByTag(Enum.GetName(typeof(Tags), tag));

                if (dado != null)
                    return dado;
            }
            catch (Exception e)
            {
                LogHelper.Error("VerificaTagExist: ", e);
            }
            return null;
        }

        private bool InsertTag(ISession session, int tag, bool tagTempo)
        {         
            bool retorno = false;

            try
            {
                DadoEstatistica dado = new DadoEstatistica();
                dado.Tag = Enum.GetName(typeof(Tags), tag);

                // Timed tags add the truncated seconds of TempoEstatistica; every other tag adds
                // exactly 1.
                if (tagTempo)
                    dado.Contador += (int)TempoEstatistica.TotalSeconds;
                else
                    dado.Contador += 1;

                EstatisticaDAO dao = new EstatisticaDAO(session);
                dao.Insert(dado);

                retorno = true;
            }
            catch (Exception e)
            {
                LogHelper.Error("InsertTag: ", e);
                retorno = false;
            }
            return retorno;
        }

        private bool UpdateTag(ISession session, DadoEstatistica dado, bool tagTempo)
        {
            bool retorno = false;
            
            try
            {                
                // Same increment rule as InsertTag, applied to the loaded row before it is written
                // back.
                if (tagTempo)
                    dado.Contador += (int)TempoEstatistica.TotalSeconds;
                else
                    dado.Contador += 1;

                EstatisticaDAO dao = new EstatisticaDAO(session);
                dao.Update(dado);
               
                retorno = true;
            }
            catch (Exception e)
            {
                LogHelper.Error("UpdateTag: ", e);
                retorno = false;
            }
            return retorno;
        }

        /// <summary>
        /// On any failure, including two rows with the same tag name, which makes Add throw, it
        /// returns null instead of a partial map.
        /// </summary>
        private static Dictionary<string, string> RecuperaEstatistica(ISession session)
        {
            Dictionary<string, string> listEstatisticas = new Dictionary<string, string>();

            try
            {
                EstatisticaDAO dao = new EstatisticaDAO(session);
                IList<DadoEstatistica> dados = dao.GetAll();

                foreach (DadoEstatistica dado in dados)
                {
                    listEstatisticas.Add(dado.Tag, dado.Contador.ToString());
                }
            }
            catch (Exception e)
            {
                LogHelper.Error("RecuperaEstatistica: ", e);
                listEstatisticas = null;
            }
            return listEstatisticas;
        }
        #endregion
    }
}
