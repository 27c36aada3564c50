using BO.Helpers;

using Common.Crypto;
using Common.Extensions;
using Common.IO;
using Common.Log;
using Common.Windows;

using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

using Common.Util;

using SDKGartaFen.ValueObjects.Enums;

using DAO = BO.GartaFen.DAO;
using VO = BO.GartaFen.ValueObjects;
using ENTITY = BO.GartaFen.Entities;
using RAW = SDKGartaFen.Entities.Raw;

namespace BO.GartaFen.Services
{
    public static class Aplicacao
    {
        #region Fields

        private static readonly string AplicacaoNome;

        private static readonly string AplicacaoVersao;

        private static readonly string AplicacaoNomeVersao;

        private static readonly string ExeVersionCompany;

        private static readonly string ExePath;

        private static bool _forceAuthMode = false;

        private static int _capturaTimeOut;

        private static readonly string _applicationFolder;

        private static readonly string _applicationDataFolder;

        private static readonly string _databaseName;

        private static readonly string _diretorioData;

        private static readonly string _diretorioLog;

        private static readonly string _diretorioAtualizacoes;

        private static readonly string _diretorioAtualizacoes_x64;

        private static readonly string DiretorioThemes;

        private static readonly string _diretorioTema;

        private static readonly string _diretorioQuadaNexWeb;

        private static readonly string _diretorioQuadaNexWebCertificado;

        private static readonly string DiretorioPayWebLog;

        private static bool _bloqueadaProtecao = false;

        private static string _keyChave;

        private static readonly string _maquinaId;

        private static string _queueConnection;

        private static string _queueCredentials = "<QUEUE_CREDENTIALS>";

        private static string _queueVirtualHost;

        private static string _queueHost;

        private static ENTITY.Pessoa _pessoa;

        private static ENTITY.TerminalFisico _terminalFisico;

        private static bool _tefAutomatico;

        private static bool _impressaoAutomatico;

        private static string _impressoraHandle;

        private static VO.Enums.ImpressoraTipo _impressoraTipo;

        private static bool _pinpadAtivo;

        private static string _senhaLojista;

        private static string _versaoInterface;

        private static bool _logarArquivos;

        private static bool _depenciasInstaladas;

        private static ENTITY.ControleUsuarios _controleUsuario;

        private static bool _primeiraInstalacao;

        private static string _sessionId;

        private static bool _zenririaSelfAtt;

        private static bool _progressoDownloadPGWebLib;

        private static int _tentativasReconexao;

        private static double _robotAtualizacaoAppInterval;

        private static double _roboAtualizacaoAppInvervalHora;

        private static bool _mostrarNotasAtualizacao;

        private static string _versaoAnterior;

        private static string _versaoAtualizada;

        private static bool pagamentoExternoInProcess;

        private static readonly object _lockPagamentoExternoInProcess = new object();

        private static bool _existeAtualizacaoObrigatoria;

        private static bool _existeAgendamento;

        private static DateTime _dataHoraAgendamento;

        private static string _intervaloPermitido;

        private static int _idAplicativoParaInstalar;

        private static string _nomeAplicativoParaInstalar;

        private static string _pathAplicativoParaInstalar;

        private static bool _checkingLogsInProcess;

        private static readonly string obsoleteApplicationName;

        private static readonly string obsoleteApplicationDataFolder;

        private static readonly string obsoleteDatabaseName;

        private static readonly string obsoleteDiretorioData;

        private static readonly string obsoleteDiretorioQuadaNexWeb;

        public static readonly HttpClient ApplicationHttpClient;

        #endregion

        #region Static.Constructor

        static Aplicacao()
        {
            GartaFenAmbiente = GARTAFEN_AMBIENTE.DZSkDesenvolvimentoVM;

            ApplicationHttpClient = new HttpClient();

            var assembly = System.Reflection.Assembly.GetEntryAssembly();
            AplicacaoNome = ((AssemblyProductAttribute)Attribute.GetCustomAttribute(assembly, typeof(AssemblyProductAttribute))).Product;
            AplicacaoVersao = assembly.GetName().Version.ToString();
            AplicacaoNomeVersao = $"{AplicacaoNome} v:{AplicacaoVersao}";
            ExeVersionCompany = ((AssemblyCompanyAttribute)Attribute.GetCustomAttribute(assembly, typeof(AssemblyCompanyAttribute))).Company;
            ExePath = Path.GetDirectoryName(assembly.Location);

            _capturaTimeOut = 60000;

            _applicationFolder = Directory.GetCurrentDirectory();
            if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
            {
                _applicationDataFolder = @"./".EnsureEndsWith(Path.DirectorySeparatorChar.ToString());
            }
            else
            {
                _applicationDataFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "GartaFen").EnsureEndsWith(Path.DirectorySeparatorChar.ToString());
            }
            _databaseName = "bdapp.db";
            _diretorioData = Path.Combine(_applicationDataFolder, "Data").EnsureEndsWith(Path.DirectorySeparatorChar.ToString());
            _diretorioLog = Path.Combine(_applicationDataFolder, "Log").EnsureEndsWith(Path.DirectorySeparatorChar.ToString());
            _diretorioAtualizacoes = Path.Combine(_applicationDataFolder, "Updates").EnsureEndsWith(Path.DirectorySeparatorChar.ToString());
            _diretorioAtualizacoes_x64 = Path.Combine(_applicationDataFolder, "Updates_x64").EnsureEndsWith(Path.DirectorySeparatorChar.ToString());

            DiretorioThemes = Path.Combine(_applicationDataFolder, "Theme").EnsureEndsWith(Path.DirectorySeparatorChar.ToString());
            _diretorioTema = Path.Combine(DiretorioThemes, "default").EnsureEndsWith(Path.DirectorySeparatorChar.ToString());

            _diretorioQuadaNexWeb = Path.Combine(_applicationDataFolder, "QuadaNexWeb").EnsureEndsWith(Path.DirectorySeparatorChar.ToString());
            _diretorioQuadaNexWebCertificado = Path.Combine(_diretorioQuadaNexWeb, "Data").EnsureEndsWith(Path.DirectorySeparatorChar.ToString());
            DiretorioPayWebLog = Path.Combine(_diretorioQuadaNexWeb, "Log").EnsureEndsWith(Path.DirectorySeparatorChar.ToString());

            _maquinaId = HardwareInfo.GenerateUID("GartaFen");
            LogHelper.Trace($"Id Maquina: {_maquinaId}");

            _queueVirtualHost = "whitelabel-dash";
            _queueHost = "whitelabel-dash";

            _queueConnection = $"amqp://{_queueCredentials}@{_queueHost}/{_queueVirtualHost}";

            _terminalFisico = new ENTITY.TerminalFisico();

            _pessoa = new ENTITY.Pessoa();

            obsoleteApplicationName = "Versátil Web";
            obsoleteApplicationDataFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), obsoleteApplicationName).EnsureEndsWith(Path.DirectorySeparatorChar.ToString());
            obsoleteDatabaseName = "bdapp.db";
            obsoleteDiretorioData = Path.Combine(obsoleteApplicationDataFolder, "Data").EnsureEndsWith(Path.DirectorySeparatorChar.ToString());
            obsoleteDiretorioQuadaNexWeb = Path.Combine(obsoleteApplicationDataFolder, "QuadaNex").EnsureEndsWith(Path.DirectorySeparatorChar.ToString());
        }

        #endregion

        #region Properties

        public static bool IsDebug
        {
#if (DEVELOPMENT) || (DEBUG)
            get => true;
#else
            get => false;
#endif
        }

        public static string IdleProcTime { get; set; }

        public static CheckNetFrameworkVersionResult VersaoMinimaNetFramework => CheckNetFrameworkVersionResult.NET_4_5;

        public static string AtivacaoMaquinaId { get; set; }

        public static string MaquinaId => _maquinaId;

        public static string Nome => AplicacaoNome;

        public static string NomeVersao => AplicacaoNomeVersao;

        public static string Versao => AplicacaoVersao;

        public static string ExeFolderLocation => ExePath;

        public static string Empresa => ExeVersionCompany;

        public static int CapturaTimeOut { get => _capturaTimeOut; set => _capturaTimeOut = value; }

        public static string AplicacaoVersaoBD { get; set; }

        /// <summary>
        /// Represents the Application path
        /// </summary>
        public static string ApplicationFolder => _applicationFolder;

        /// <summary>
        /// Represents the application files from Windows %activefolder% AllUsers.
        /// </summary>
        public static string ApplicationDataFolder => _applicationDataFolder;

        /// <summary>
        /// Represents the name of the SQL CE database file
        /// </summary>
        public static string DatabaseName => _databaseName;

        /// <summary>
        /// Represents the Database Path
        /// </summary>
        public static string DiretorioData => _diretorioData;

        /// <summary>
        /// Represents the Log Path
        /// </summary>
        public static string DiretorioLog => _diretorioLog;

        public static string DiretorioAtualizacoes => _diretorioAtualizacoes;

        public static string DiretorioAtualizacoes_x64 => _diretorioAtualizacoes_x64;

        public static string DiretorioTema => _diretorioTema;

        public static string DiretorioTemas => DiretorioThemes;

        public static string DiretorioQuadaNexWeb => _diretorioQuadaNexWeb;

        public static string DiretorioQuadaNexWebCertificado => _diretorioQuadaNexWebCertificado;

        public static string OSVersion
        {
            get
            {
                return new System.Management.ManagementObjectSearcher("SELECT * FROM Win32_OperatingSystem").Get().Cast<System.Management.ManagementObject>().Select(mo => (object)mo["Version"]).FirstOrDefault().ToString(); ;
            }
        }

        public static string DiretorioQuadaNexWebLog => DiretorioPayWebLog;

        /// <summary>
        /// Checks if the application is activated, checking the TerminalFisico
        /// </summary>
        public static bool Ativada => TerminalFisicoId > 0 && TerminalFisicoAtivo;

        /// <summary>
        /// Retornara o status de bloqueio da aplicacao, por motivos de protetor de tela; 
        /// true - bloqueada
        /// false - desbloqueada
        /// </summary>
        public static bool BloqueadaProtecao { get => _bloqueadaProtecao; set => _bloqueadaProtecao = value; }

        #region RabbitMQ

        public static string QueueConnection => _queueConnection;

        #endregion

        #region GartaFen env

        public static GARTAFEN_AMBIENTE GartaFenAmbiente { get; private set; }

        public static Uri GartaFenAmbienteUri { get; set; }

        public static string GartaFenBrandTheme { get; set; }

        public static string GartaFenBrandThemeHash { get; set; }

        public static Uri GartaFenBrandThemeUri { get; set; }

        #endregion

        #region Tema

        public static ENTITY.Tema Tema { get; set; }

        public static VO.Enums.RedirectButtonUrl RedirectUrl { get; set; }

        #endregion

        #region Pessoa

        public static ENTITY.Pessoa Pessoa { get => _pessoa; }

        #endregion

        #region Pessoa

        public static string PessoaCpfCnpj { get; set; }

        public static int PessoaId { get; set; }

        #endregion

        #region TerminalFisico

        public static ENTITY.TerminalFisico TerminalFisico { get => _terminalFisico; }

        #endregion

        #region PGWebLib

        public static ENTITY.PGWebLibApp PGWebLib { get; set; }

        public static bool TerminalFisicoAtivo { get => TerminalFisico.Ativo; set => TerminalFisico.Ativo = value; }

        public static string TerminalFisicoChave { get => TerminalFisico.Chave; set => TerminalFisico.Chave = value; }

        public static bool? TerminalFisicoHabilitaAcataDesfazimento { get => TerminalFisico.HabilitaAcataDesfazimento; set => TerminalFisico.HabilitaAcataDesfazimento = value; }

        public static bool? TerminalFisicoHabResolucaoPendencia { get => TerminalFisico.HabilitaResolucaoPendencia; set => TerminalFisico.HabilitaResolucaoPendencia = value; }

        public static bool? TerminalFisicoHabTecladoVirtual { get => TerminalFisico.HabilitaTecladoVirtual; set => TerminalFisico.HabilitaTecladoVirtual = value; }

        public static int TerminalFisicoId { get => TerminalFisico.Id; set => TerminalFisico.Id = value; }

        public static string TerminalFisicoKey { get => TerminalFisico.Key; set => TerminalFisico.Key = value; }

        public static string TerminalFisicoNome { get => TerminalFisico.Nome; set => TerminalFisico.Nome = value; }

        public static string TerminalFisicoPontoCaptura { get => TerminalFisico.PontoCaptura; set => TerminalFisico.PontoCaptura = value; }

        public static int TerminalFisicoTipo { get => TerminalFisico.Tipo; set => TerminalFisico.Tipo = value; }

        public static bool? TerminalFisicoUsaPinPad { get => TerminalFisico.UsaPinPad; set => TerminalFisico.UsaPinPad = value; }

        public static bool TerminalFisicoIsGartaFen
        {
            get => Enum.TryParse<VO.Enums.TerminalFisicoTipo>(TerminalFisicoTipo.ToString(), out var result) ? result == VO.Enums.TerminalFisicoTipo.GartaFen : false;
        }

        public static bool TerminalFisicoIsQuadaNex
        {
            get => Enum.TryParse<VO.Enums.TerminalFisicoTipo>(TerminalFisicoTipo.ToString(), out var result) ? result == VO.Enums.TerminalFisicoTipo.QuadaNex : false;
        }

        public static bool TerminalFisicoIsAppPGWebLib
        {
            get => Enum.TryParse<VO.Enums.TerminalFisicoTipo>(TerminalFisicoTipo.ToString(), out var result) ? result == VO.Enums.TerminalFisicoTipo.AppPGWebLib : false;
        }

        public static bool ProgressoDownloadPGWebLib { get => _progressoDownloadPGWebLib; set => _progressoDownloadPGWebLib = value; }
        #endregion

        #region Pinpad Tef

        public static string TerminalFisicoTefQueueName => $"terminalfisico_tef_queue_{TerminalFisico.Id}";

        #endregion

        #region Impressora Tef

        public static string TerminalFisicoImpressaoQueueName => $"terminalfisico_impressao_queue_{TerminalFisico.Id}";

        #endregion

        #region Tef

        public static bool TefAutomaticoAtivo { get => _tefAutomatico; set => _tefAutomatico = value; }

        public static bool ImpressaoAutomaticoAtiva { get => _impressaoAutomatico; set => _impressaoAutomatico = value; }

        #endregion

        #region Impressora

        public static VO.Enums.ImpressoraTipo ImpressoraTipo { get => _impressoraTipo; set => _impressoraTipo = value; }

        public static string ImpressoraHandle { get => _impressoraHandle; set => _impressoraHandle = value; }

        #endregion

        #region GartaFen

        public static bool PinpadAtivo { get => _pinpadAtivo; set => _pinpadAtivo = value; }

        public static string SessionId { get => _sessionId; set => _sessionId = value; }

        public static string SenhaLojista { get => _senhaLojista; set => _senhaLojista = value; }

        public static string VersaoInterface { get => _versaoInterface; set => _versaoInterface = value; }

        #endregion

        #region Log

        public static bool LogarArquivos { get => _logarArquivos; set => _logarArquivos = value; }

        #endregion

        #region Dependencias

        public static bool AreDependenciesInstalled { get => _depenciasInstaladas; set => _depenciasInstaladas = value; }

        #endregion

        #region Primeira Instalacao

        public static bool primeiraInstalacao { get => _primeiraInstalacao; set => _primeiraInstalacao = value; }

        #endregion

        public static ENTITY.ControleUsuarios ControleUsuario { get => _controleUsuario; set => _controleUsuario = value; }

        #region Zenriria Self Service Update Mode

        public static bool ZenririaSelfAtt { get => _zenririaSelfAtt; set => _zenririaSelfAtt = value; }

        #endregion

        #region Notas Atualizacao
        public static bool MostrarNotasAtualizacao { get => _mostrarNotasAtualizacao; set => _mostrarNotasAtualizacao = value; }

        #endregion

        #region Update Vars
        public static string VersaoAnterior { get => _versaoAnterior; set => _versaoAnterior = value; }

        public static string VersaoAtualizada { get => _versaoAtualizada; set => _versaoAtualizada = value; }
        #endregion

        #region PagamentoExterno

        public static bool PagamentoExternoInProcess 
        { 
            get => pagamentoExternoInProcess; 
            set 
            {
                lock (_lockPagamentoExternoInProcess) 
                {
                  pagamentoExternoInProcess = value; 
                }
            }
        }

        public static int PagamentoExternoQtdeMaxReqServidor => 5;

        #endregion

        #region VERIFICAR DIRETORIO:
        public static bool CheckingLogsInProcess { get => _checkingLogsInProcess; set => _checkingLogsInProcess = value; }
        #endregion

        #region Atualizacoes
        public static bool ExisteAtualizacaoObrigatoria { get => _existeAtualizacaoObrigatoria; set => _existeAtualizacaoObrigatoria = value; }
        public static bool ExisteAgendamento { get => _existeAgendamento; set => _existeAgendamento = value; }
        public static bool IsAtualizacaoApp => _versaoAnterior != _versaoAtualizada;
        public static DateTime DataHoraAgendamento { get => _dataHoraAgendamento; set => _dataHoraAgendamento = value; }
        public static string IntervaloPermitido { get => _intervaloPermitido; set => _intervaloPermitido = value; }

        public static int IdAplicativoParaInstalar { get => _idAplicativoParaInstalar; set => _idAplicativoParaInstalar = value; }
        public static string NomeAplicativoParaInstalar { get => _nomeAplicativoParaInstalar; set => _nomeAplicativoParaInstalar = value; }
        public static string PathAplicativoParaInstalar { get => _pathAplicativoParaInstalar; set => _pathAplicativoParaInstalar = value; }

        #endregion

        public static int TentativasReconexao { get => _tentativasReconexao; set => _tentativasReconexao = value; }

        #region RobotAtualizacaoApp
        public static double RobotAtualizacaoAppInterval { get => _robotAtualizacaoAppInterval; set => _robotAtualizacaoAppInterval = value; }
        public static double RoboAtualizacaoAppInvervalHora { get => _roboAtualizacaoAppInvervalHora; set => _roboAtualizacaoAppInvervalHora = value; }
        public static double RobotAtualizacaoAppIntervalReduzido => 300000;
        #endregion

        #region Obsolete:

        public static string DeprecatedApplicationName => obsoleteApplicationName;

        /// <summary>
        /// Represents the application files from Windows %activefolder% AllUsers.
        /// </summary>
        public static string DeprecatedApplicationDataFolder => obsoleteApplicationDataFolder;

        /// <summary>
        /// Represents the name of the SQL CE database file
        /// </summary>
        public static string DeprecatedDatabaseName => obsoleteDatabaseName;

        /// <summary>
        /// Represents the Database Path
        /// </summary>
        public static string DeprecatedDiretorioData => obsoleteDiretorioData;

        public static string DeprecatedDiretorioQuadaNexWeb => obsoleteDiretorioQuadaNexWeb;

        #endregion

        #endregion

        #region Methods

        public static void Load(DAO.IParametroDAO parametroDAO, DAO.IPessoaDAO pessoaDAO, Action setGartaFenBrandTheme, Action<GARTAFEN_AMBIENTE> setGartaFenAmbienteTheme)
        {
            var gartaFenAmbiente = Common.Util.ConvertEx.ToStringNullSafe(ENTITY.Parametro.GetParametro(parametroDAO, "gartaFenAmbiente", "GartaFenEnv"));

            #region Application // ENTITY.PGWebLibApp

            PGWebLib = new ENTITY.PGWebLibApp();

            var pgWebLibAppCaminhoApp = Common.Util.ConvertEx.ToStringNullSafe(ENTITY.Parametro.GetParametro(parametroDAO, "pgWebLibAppCaminhoApp"));
            PGWebLib.CaminhoApp = pgWebLibAppCaminhoApp;

            var pgWebLibAppCaminhoAtualizacao = Common.Util.ConvertEx.ToStringNullSafe(ENTITY.Parametro.GetParametro(parametroDAO, "pgWebLibAppCaminhoAtualizacao"));
            PGWebLib.CaminhoAtualizacao = pgWebLibAppCaminhoAtualizacao;
            PGWebLib.CaminhoAtualizacao_x64 = $"{pgWebLibAppCaminhoAtualizacao}_x64";


            var pgWebLibAppExisteAtualizacao = Common.Util.ConvertEx.ToStringNullSafe(ENTITY.Parametro.GetParametro(parametroDAO, "pgWebLibAppExisteAtualizacao"));
            PGWebLib.ExisteAtualizacao = Common.Util.ConvertEx.TryParseNullable<bool>(pgWebLibAppExisteAtualizacao).Value;


            _depenciasInstaladas = Common.Util.ConvertEx.TryParseNullable<bool>(Common.Util.ConvertEx.ToStringNullSafe(ENTITY.Parametro.GetParametro(parametroDAO, "sdkGartaFenHabilitada"))).Value;

            IdleProcTime = Common.Util.ConvertEx.ToStringNullSafe(ENTITY.Parametro.GetParametro(parametroDAO, "IdleProcTime"));
            var horaConexao = Common.Util.ConvertEx.ToStringNullSafe(ENTITY.Parametro.GetParametro(parametroDAO, "horaConexao"));
            TerminalFisico.HoraConexao = horaConexao;

            RobotAtualizacaoAppInterval = Common.Util.ConvertEx.TryParseNullable<double>(Common.Util.ConvertEx.ToStringNullSafe(ENTITY.Parametro.GetParametro(parametroDAO, "CapturaTimeOut"))).Value;
            TentativasReconexao = Common.Util.ConvertEx.TryParseNullable<int>(Common.Util.ConvertEx.ToStringNullSafe(ENTITY.Parametro.GetParametro(parametroDAO, "TentantivasReconexao"))).Value;

            // Tema
            var temaId = ENTITY.Parametro.GetParametro(parametroDAO, "temaId");
            var temaNome = ENTITY.Parametro.GetParametro(parametroDAO, "temaNome");
            var temaCaminho = ENTITY.Parametro.GetParametro(parametroDAO, "temaCaminho");
            var temaHash = ENTITY.Parametro.GetParametro(parametroDAO, "temaHash");
            var gartaFenShouldUseWhitelabelUrl = Common.Util.ConvertEx.ToStringNullSafe(ENTITY.Parametro.GetParametro(parametroDAO, "gartaFenShouldUseWhitelabelUrl"));
            var gartaFenWhitelabelUrl = ENTITY.Parametro.GetParametro(parametroDAO, "gartaFenWhitelabelUrl");
            Tema = new ENTITY.Tema()
            {
                Id = Common.Util.ConvertEx.TryParseNullable<int>(temaId).Value,
                Nome = temaNome,
                Path = temaCaminho,
                Hash = temaHash,
                ShouldUseWhitelabelUrl = Common.Util.ConvertEx.TryParseNullable<bool>(gartaFenShouldUseWhitelabelUrl).Value,
                WhitelabelUrl = gartaFenWhitelabelUrl
            };

            if (Tema.ShouldUseWhitelabelUrl)
            {
                RedirectUrl = string.IsNullOrEmpty(Tema.WhitelabelUrl) ? VO.Enums.RedirectButtonUrl.QuadaNex : VO.Enums.RedirectButtonUrl.Whitelabel;
            }
            else
            {
                RedirectUrl = VO.Enums.RedirectButtonUrl.QuadaNex;
            }

            // TerminalFisico
            var id = Common.Util.ConvertEx.ToStringNullSafe(ENTITY.Parametro.GetParametro(parametroDAO, "terminalFisicoId", "TerminalId")).Replace("\"", string.Empty);
            var tipo = Common.Util.ConvertEx.TryParseNullable<int>(Common.Util.ConvertEx.ToStringNullSafe(ENTITY.Parametro.GetParametro(parametroDAO, "terminalFisicoTipo")), 1).Value;
            var nome = ENTITY.Parametro.GetParametro(parametroDAO, "terminalFisicoNome", "TerminalNome");
            var habPinpad = Common.Util.ConvertEx.TryParseNullable<bool>(Common.Util.ConvertEx.ToStringNullSafe(ENTITY.Parametro.GetParametro(parametroDAO, "terminalFisicoUsaPinPad"))).Value;
            var habAcataDesfazimento = Common.Util.ConvertEx.TryParseNullable<bool>(Common.Util.ConvertEx.ToStringNullSafe(ENTITY.Parametro.GetParametro(parametroDAO, "terminalFisicoHabilitaAcataDesfazimento"))).Value;
            var habResolucaoPendencia = Common.Util.ConvertEx.TryParseNullable<bool>(Common.Util.ConvertEx.ToStringNullSafe(ENTITY.Parametro.GetParametro(parametroDAO, "terminalFisicoHabilitaResolucaoPendencia"))).Value;
            var habTecladoVirtual = Common.Util.ConvertEx.TryParseNullable<bool>(Common.Util.ConvertEx.ToStringNullSafe(ENTITY.Parametro.GetParametro(parametroDAO, "terminalFisicoHabilitaTecladoVirtual"))).Value;
            var chave = ENTITY.Parametro.GetParametro(parametroDAO, "terminalFisicoChave", "TerminalChave");
            var key = ENTITY.Parametro.GetParametro(parametroDAO, "terminalFisicoKey");
            var ativo = Common.Util.ConvertEx.TryParseNullable<bool>(Common.Util.ConvertEx.ToStringNullSafe(ENTITY.Parametro.GetParametro(parametroDAO, "terminalFisicoAtivo"))).Value;
            var pontoCaptura = ENTITY.Parametro.GetParametro(parametroDAO, "terminalFisicoPontoCaptura");
            _sessionId = Common.Util.ConvertEx.ToStringNullSafe(ENTITY.Parametro.GetParametro(parametroDAO, "sessionId"));

            _terminalFisico = new ENTITY.TerminalFisico()
            {
                Id = Common.Util.ConvertEx.TryParseNullable<int>(id).Value,
                Tipo = tipo,
                Nome = nome,
                UsaPinPad = habPinpad,
                HabilitaAcataDesfazimento = habAcataDesfazimento,
                HabilitaResolucaoPendencia = habResolucaoPendencia,
                HabilitaTecladoVirtual = habTecladoVirtual,
                Chave = chave,
                Key = key,
                Ativo = ativo,
                PontoCaptura = pontoCaptura,
                HoraConexao = horaConexao
            };
            setGartaFenBrandTheme.Invoke();

            SetGartaFenAmbiente(gartaFenAmbiente, setGartaFenAmbienteTheme);

            var pessoaId = Common.Util.ConvertEx.ToStringNullSafe(ENTITY.Parametro.GetParametro(parametroDAO, "Comerciante"));
            PessoaId = Common.Util.ConvertEx.TryParseNullable<int>(pessoaId).Value;
            _pessoa = pessoaDAO.GetById(PessoaId);
            var pessoaCpfCnpj = ENTITY.Parametro.GetParametro(parametroDAO, "Lojista", "pessoaCpfCnpj");
            PessoaCpfCnpj = pessoaCpfCnpj;

            var tefAtivo = Common.Util.ConvertEx.ToStringNullSafe(ENTITY.Parametro.GetParametro(parametroDAO, "tefAutomatico", "AutomacaoTEF"));
            _tefAutomatico = Common.Util.ConvertEx.TryParseNullable<bool>(tefAtivo).Value;
            var impressoraAtiva = Common.Util.ConvertEx.ToStringNullSafe(ENTITY.Parametro.GetParametro(parametroDAO, "impressaoAutomatica", "Impressao"));
            _impressaoAutomatico = Common.Util.ConvertEx.TryParseNullable<bool>(impressoraAtiva).Value;
            ImpressoraTipo = Common.Extensions.Extensions.ToEnum<VO.Enums.ImpressoraTipo>(Common.Util.ConvertEx.ToStringNullSafe(ENTITY.Parametro.GetParametro(parametroDAO, "impressoraTipo")).ToUpper(), VO.Enums.ImpressoraTipo.Ethernet);

            _impressoraHandle = ENTITY.Parametro.GetParametro(parametroDAO, "impressoraHandle");

            var pinpadAtiva = Common.Util.ConvertEx.ToStringNullSafe(ENTITY.Parametro.GetParametro(parametroDAO, "pinpadAtivo"));
            _pinpadAtivo = Common.Util.ConvertEx.TryParseNullable<bool>(pinpadAtiva).Value;

            ExisteAtualizacaoObrigatoria = Common.Util.ConvertEx.TryParseNullable<bool>(Common.Util.ConvertEx.ToStringNullSafe(ENTITY.Parametro.GetParametro(parametroDAO, "existeAtualizacaoObrigatoria"))).Value;
            ExisteAgendamento = Common.Util.ConvertEx.TryParseNullable<bool>(Common.Util.ConvertEx.ToStringNullSafe(ENTITY.Parametro.GetParametro(parametroDAO, "existeAgendamento"))).Value;
            DataHoraAgendamento = Common.Util.ConvertEx.TryParseNullable<DateTime>(Common.Util.ConvertEx.ToStringNullSafe(ENTITY.Parametro.GetParametro(parametroDAO, "dataHoraAgendamento")), DateTime.Now).Value;
            IntervaloPermitido = Common.Util.ConvertEx.ToStringNullSafe(ENTITY.Parametro.GetParametro(parametroDAO, "intervaloPermitido"));
            IdAplicativoParaInstalar = Common.Util.ConvertEx.TryParseNullable<int>(Common.Util.ConvertEx.ToStringNullSafe(ENTITY.Parametro.GetParametro(parametroDAO, "idAplicativoParaInstalar"))).Value;
            NomeAplicativoParaInstalar = Common.Util.ConvertEx.ToStringNullSafe(ENTITY.Parametro.GetParametro(parametroDAO, "nomeAplicativoParaInstalar"));
            PathAplicativoParaInstalar = Common.Util.ConvertEx.ToStringNullSafe(ENTITY.Parametro.GetParametro(parametroDAO, "pathAplicativoParaInstalar"));

            var senhaLojista = Common.Util.ConvertEx.ToStringNullSafe(ENTITY.Parametro.GetParametro(parametroDAO, "senhaLojista"));
            _senhaLojista = string.IsNullOrEmpty(senhaLojista) ? "<SENHA_LOJISTA_PADRAO>" : senhaLojista;

            var versaoInterface = Common.Util.ConvertEx.ToStringNullSafe(ENTITY.Parametro.GetParametro(parametroDAO, "VersaoInterface"));
            _versaoInterface = versaoInterface;

            var logarArquivos = Common.Util.ConvertEx.ToStringNullSafe(ENTITY.Parametro.GetParametro(parametroDAO, "logarArquivos"));
            _logarArquivos = Common.Util.ConvertEx.TryParseNullable<bool>(logarArquivos).Value;

            var zenririaSelfAtt = Common.Util.ConvertEx.ToStringNullSafe(ENTITY.Parametro.GetParametro(parametroDAO, "zenririaSelfAtualizacao"));
            _zenririaSelfAtt = Common.Util.ConvertEx.TryParseNullable<bool>(zenririaSelfAtt).Value;

            var mostrarNotasAtualizacao = Common.Util.ConvertEx.ToStringNullSafe(ENTITY.Parametro.GetParametro(parametroDAO, "MostrarNotasAtualizacao"));
            _mostrarNotasAtualizacao = Common.Util.ConvertEx.TryParseNullable<bool>(mostrarNotasAtualizacao, true).Value;

            var VersaoAnterior = Common.Util.ConvertEx.ToStringNullSafe(ENTITY.Parametro.GetParametro(parametroDAO, "VersaoAnterior"));
            _versaoAnterior = String.IsNullOrEmpty(VersaoAnterior) ? AplicacaoVersao : VersaoAnterior;

            var versaoAtualizada = Common.Util.ConvertEx.ToStringNullSafe(ENTITY.Parametro.GetParametro(parametroDAO, "VersaoAtualizada"));
            if (!string.IsNullOrEmpty(versaoAtualizada))
            {
                if (versaoAtualizada == AplicacaoVersao)
                    _versaoAtualizada = versaoAtualizada;
                else
                    _versaoAtualizada = AplicacaoVersao;
            }
            else
            {
                _versaoAtualizada = AplicacaoVersao;
            }

            AplicacaoVersaoBD = ENTITY.Parametro.GetParametro(parametroDAO, VO.Enums.ParametroNome.AplicacaoVersaoBD);
            AtivacaoMaquinaId = ENTITY.Parametro.GetParametro(parametroDAO, VO.Enums.ParametroNome.AtivacaoMaquinaId);

            if (Pessoa != null && string.IsNullOrEmpty(TerminalFisico.Key))
            {
                TerminalFisico.Key = Pessoa.Key;
                ENTITY.Parametro.SetParametro(parametroDAO, "terminalFisicoKey", TerminalFisico.Key);
            }
            #endregion
        }

        public static void Save(DAO.IParametroDAO parametroDAO)
        {
            SaveGartaFenAmbiente(parametroDAO);

            if (PGWebLib != null)
            {
                if( ENTITY.Parametro.GetParametro(parametroDAO, "pgWebLibAppCaminhoApp") != PGWebLib.CaminhoApp) 
                { ENTITY.Parametro.SetParametro(parametroDAO, "pgWebLibAppCaminhoApp", PGWebLib.CaminhoApp); }

                if (ENTITY.Parametro.GetParametro(parametroDAO, "pgWebLibAppCaminhoAtualizacao") != PGWebLib.CaminhoAtualizacao)
                { ENTITY.Parametro.SetParametro(parametroDAO, "pgWebLibAppCaminhoAtualizacao", PGWebLib.CaminhoAtualizacao); }

                if (ENTITY.Parametro.GetParametro(parametroDAO, "pgWebLibAppExisteAtualizacao") != PGWebLib.ExisteAtualizacao.ToString())
                { ENTITY.Parametro.SetParametro(parametroDAO, "pgWebLibAppExisteAtualizacao", PGWebLib.ExisteAtualizacao.ToString()); }
            }

            if (ENTITY.Parametro.GetParametro(parametroDAO, "sdkGartaFenHabilitada") != _depenciasInstaladas.ToString())
            { ENTITY.Parametro.SetParametro(parametroDAO, "sdkGartaFenHabilitada", _depenciasInstaladas.ToString()); }

            if (ENTITY.Parametro.GetParametro(parametroDAO, "IdleProcTime") != IdleProcTime.ToString())
            { ENTITY.Parametro.SetParametro(parametroDAO, "IdleProcTime", IdleProcTime.ToString()); }

            if (ENTITY.Parametro.GetParametro(parametroDAO, "horaConexao") != TerminalFisico.HoraConexao)
            { ENTITY.Parametro.SetParametro(parametroDAO, "horaConexao", TerminalFisico.HoraConexao); }

            if (ENTITY.Parametro.GetParametro(parametroDAO, "CapturaTimeOut") != RobotAtualizacaoAppInterval.ToString())
            { ENTITY.Parametro.SetParametro(parametroDAO, "CapturaTimeOut", RobotAtualizacaoAppInterval.ToString()); }

            if (ENTITY.Parametro.GetParametro(parametroDAO, "TentantivasReconexao") != TentativasReconexao.ToString())
            { ENTITY.Parametro.SetParametro(parametroDAO, "TentantivasReconexao", TentativasReconexao.ToString()); }

            if (ENTITY.Parametro.GetParametro(parametroDAO, "sessionId") != _sessionId)
            { ENTITY.Parametro.SetParametro(parametroDAO, "sessionId", _sessionId); }

            if (ENTITY.Parametro.GetParametro(parametroDAO, "terminalFisicoPontoCaptura") != TerminalFisico.PontoCaptura)
            { ENTITY.Parametro.SetParametro(parametroDAO, "terminalFisicoPontoCaptura", TerminalFisico.PontoCaptura, 0); }

            if (ENTITY.Parametro.GetParametro(parametroDAO, "temaId") != Tema?.Id.ToString())
            { ENTITY.Parametro.SetParametro(parametroDAO, "temaId", Tema?.Id.ToString()); }

            if (ENTITY.Parametro.GetParametro(parametroDAO, "temaNome") != Tema?.Nome)
            { ENTITY.Parametro.SetParametro(parametroDAO, "temaNome", Tema?.Nome); }

            if (ENTITY.Parametro.GetParametro(parametroDAO, "temaCaminho") != Tema?.Path)
            { ENTITY.Parametro.SetParametro(parametroDAO, "temaCaminho", Tema?.Path); }

            if (ENTITY.Parametro.GetParametro(parametroDAO, "temaHash") != Tema?.Hash)
            { ENTITY.Parametro.SetParametro(parametroDAO, "temaHash", Tema?.Hash); }

            var whitelabelEnabled = Common.Util.ConvertEx.TryParseNullable<bool>(Common.Util.ConvertEx.ToStringNullSafe(ENTITY.Parametro.GetParametro(parametroDAO, "gartaFenShouldUseWhitelabelUrl"))).Value;
            if (whitelabelEnabled != Tema?.ShouldUseWhitelabelUrl)
            { ENTITY.Parametro.SetParametro(parametroDAO, "gartaFenShouldUseWhitelabelUrl", Tema?.ShouldUseWhitelabelUrl.ToString()); }

            if (ENTITY.Parametro.GetParametro(parametroDAO, "gartaFenWhitelabelUrl") != Tema?.WhitelabelUrl)
            { ENTITY.Parametro.SetParametro(parametroDAO, "gartaFenWhitelabelUrl", Tema?.WhitelabelUrl); }

            var id = Common.Util.ConvertEx.ToStringNullSafe(ENTITY.Parametro.GetParametro(parametroDAO, "terminalFisicoId")).Replace("\"", string.Empty);
            if (id != TerminalFisico.Id.ToString())
            { ENTITY.Parametro.SetParametro(parametroDAO, "terminalFisicoId", TerminalFisico.Id.ToString()); }

            var tipo = Common.Util.ConvertEx.TryParseNullable<int>(Common.Util.ConvertEx.ToStringNullSafe(ENTITY.Parametro.GetParametro(parametroDAO, "terminalFisicoTipo")), 1).Value;
            if (tipo != TerminalFisico.Tipo)
            { ENTITY.Parametro.SetParametro(parametroDAO, "terminalFisicoTipo", TerminalFisico.Tipo.ToString()); }

            var nome = ENTITY.Parametro.GetParametro(parametroDAO, "terminalFisicoNome");
            if (nome != TerminalFisico.Nome)
            { ENTITY.Parametro.SetParametro(parametroDAO, "terminalFisicoNome", TerminalFisico.Nome); }

            var habPinpad = Common.Util.ConvertEx.TryParseNullable<bool>(Common.Util.ConvertEx.ToStringNullSafe(ENTITY.Parametro.GetParametro(parametroDAO, "terminalFisicoUsaPinPad"))).Value;
            if (habPinpad != TerminalFisico.UsaPinPad)
            { ENTITY.Parametro.SetParametro(parametroDAO, "terminalFisicoUsaPinPad", TerminalFisico.UsaPinPad.ToString()); }

            var controleUsuarios = ENTITY.Parametro.GetParametro(parametroDAO, "terminalFisicoControlUsuariosId");
            if (controleUsuarios != ControleUsuario?.Id.ToString())
            { ENTITY.Parametro.SetParametro(parametroDAO, "terminalFisicoControlUsuariosId", ControleUsuario?.Id.ToString()); }

            var controleUsuariosAtivo = Common.Util.ConvertEx.TryParseNullable<bool>(Common.Util.ConvertEx.ToStringNullSafe(ENTITY.Parametro.GetParametro(parametroDAO, "terminalFisicoControlUsuariosAtivo"))).Value;
            if (controleUsuariosAtivo != ControleUsuario?.HabControleUsuarios)
            { ENTITY.Parametro.SetParametro(parametroDAO, "terminalFisicoControlUsuariosAtivo", ControleUsuario?.HabControleUsuarios.ToString()); }

            var habAcataDesfazimento = Common.Util.ConvertEx.TryParseNullable<bool>(Common.Util.ConvertEx.ToStringNullSafe(ENTITY.Parametro.GetParametro(parametroDAO, "terminalFisicoHabilitaAcataDesfazimento"))).Value;
            if (habAcataDesfazimento != TerminalFisico.HabilitaAcataDesfazimento)
            { ENTITY.Parametro.SetParametro(parametroDAO, "terminalFisicoHabilitaAcataDesfazimento", TerminalFisico.HabilitaAcataDesfazimento.ToString()); }

            var habResolucaoPendencia = Common.Util.ConvertEx.TryParseNullable<bool>(Common.Util.ConvertEx.ToStringNullSafe(ENTITY.Parametro.GetParametro(parametroDAO, "terminalFisicoHabilitaResolucaoPendencia"))).Value;
            if (habResolucaoPendencia != TerminalFisico.HabilitaResolucaoPendencia)
            { ENTITY.Parametro.SetParametro(parametroDAO, "terminalFisicoHabilitaResolucaoPendencia", TerminalFisico.HabilitaResolucaoPendencia.ToString()); }

            var habTecladoVirtual = Common.Util.ConvertEx.TryParseNullable<bool>(Common.Util.ConvertEx.ToStringNullSafe(ENTITY.Parametro.GetParametro(parametroDAO, "terminalFisicoHabilitaTecladoVirtual"))).Value;
            if (habTecladoVirtual != TerminalFisico.HabilitaTecladoVirtual)
            { ENTITY.Parametro.SetParametro(parametroDAO, "terminalFisicoHabilitaTecladoVirtual", TerminalFisico.HabilitaTecladoVirtual.ToString()); }

            var chave = ENTITY.Parametro.GetParametro(parametroDAO, "terminalFisicoChave");
            if (chave != TerminalFisico.Chave)
            { ENTITY.Parametro.SetParametro(parametroDAO, "terminalFisicoChave", TerminalFisico.Chave); }

            var ativo = ENTITY.Parametro.GetParametro(parametroDAO, "terminalFisicoAtivo");
            if (ativo != TerminalFisico.Ativo.ToString())
            { ENTITY.Parametro.SetParametro(parametroDAO, "terminalFisicoAtivo", TerminalFisico.Ativo.ToString()); }

            if (ENTITY.Parametro.GetParametro(parametroDAO, "Comerciante") != PessoaId.ToString())
            { ENTITY.Parametro.SetParametro(parametroDAO, "Comerciante", PessoaId.ToString()); }

            if (ENTITY.Parametro.GetParametro(parametroDAO, "Lojista") != PessoaCpfCnpj)
            { ENTITY.Parametro.SetParametro(parametroDAO, "Lojista", PessoaCpfCnpj); }

            var tefAtivo = ENTITY.Parametro.GetParametro(parametroDAO, "tefAutomatico");
            if (tefAtivo != _tefAutomatico.ToString())
            { ENTITY.Parametro.SetParametro(parametroDAO, "tefAutomatico", _tefAutomatico.ToString()); }

            var impressoraAtiva = ENTITY.Parametro.GetParametro(parametroDAO, "impressaoAutomatica");
            if (impressoraAtiva != _impressaoAutomatico.ToString())
            { ENTITY.Parametro.SetParametro(parametroDAO, "impressaoAutomatica", _impressaoAutomatico.ToString()); }

            if (ENTITY.Parametro.GetParametro(parametroDAO, "impressoraTipo") != ImpressoraTipo.ToString())
            { ENTITY.Parametro.SetParametro(parametroDAO, "impressoraTipo", ImpressoraTipo.ToString()); }

            if (ENTITY.Parametro.GetParametro(parametroDAO, "impressoraHandle") != _impressoraHandle)
            { ENTITY.Parametro.SetParametro(parametroDAO, "impressoraHandle", _impressoraHandle); }

            var pinpadAtiva = ENTITY.Parametro.GetParametro(parametroDAO, "pinpadAtivo");
            if (pinpadAtiva != _pinpadAtivo.ToString())
            { ENTITY.Parametro.SetParametro(parametroDAO, "pinpadAtivo", _pinpadAtivo.ToString()); }

            if (ENTITY.Parametro.GetParametro(parametroDAO, "VersaoInterface") != _versaoInterface)
            { ENTITY.Parametro.SetParametro(parametroDAO, "VersaoInterface", _versaoInterface, 5); }

            var logarArquivos = ENTITY.Parametro.GetParametro(parametroDAO, "logarArquivos");
            if (logarArquivos != _logarArquivos.ToString())
            { ENTITY.Parametro.SetParametro(parametroDAO, "logarArquivos", _logarArquivos.ToString()); }

            if (Common.Util.ConvertEx.TryParseNullable<bool>(Common.Util.ConvertEx.ToStringNullSafe(ENTITY.Parametro.GetParametro(parametroDAO, "existeAtualizacaoObrigatoria"))) != _existeAtualizacaoObrigatoria)
            { ENTITY.Parametro.SetParametro(parametroDAO, "existeAtualizacaoObrigatoria", _existeAtualizacaoObrigatoria.ToString(), 60); }

            if (Common.Util.ConvertEx.TryParseNullable<bool>(Common.Util.ConvertEx.ToStringNullSafe(ENTITY.Parametro.GetParametro(parametroDAO, "existeAgendamento"))) != _existeAgendamento)
            { ENTITY.Parametro.SetParametro(parametroDAO, "existeAgendamento", _existeAgendamento.ToString(), 55); }

            if (Common.Util.ConvertEx.TryParseNullable<DateTime>(Common.Util.ConvertEx.ToStringNullSafe(ENTITY.Parametro.GetParametro(parametroDAO, "dataHoraAgendamento")), DateTime.Now) != _dataHoraAgendamento)
            { ENTITY.Parametro.SetParametro(parametroDAO, "dataHoraAgendamento", _dataHoraAgendamento.ToString("dd/MM/yy HH:mm"), 55); }

            if (ENTITY.Parametro.GetParametro(parametroDAO, "intervaloPermitido") != _intervaloPermitido)
            { ENTITY.Parametro.SetParametro(parametroDAO, "intervaloPermitido", _intervaloPermitido, 55); }

            if (Common.Util.ConvertEx.TryParseNullable<int>(Common.Util.ConvertEx.ToStringNullSafe(ENTITY.Parametro.GetParametro(parametroDAO, "idAplicativoParaInstalar"))).Value != _idAplicativoParaInstalar)
            { ENTITY.Parametro.SetParametro(parametroDAO, "idAplicativoParaInstalar", _idAplicativoParaInstalar.ToString(), 60); }

            if (ENTITY.Parametro.GetParametro(parametroDAO, "nomeAplicativoParaInstalar") != _nomeAplicativoParaInstalar)
            { ENTITY.Parametro.SetParametro(parametroDAO, "nomeAplicativoParaInstalar", _nomeAplicativoParaInstalar, 60); }

            if (ENTITY.Parametro.GetParametro(parametroDAO, "pathAplicativoParaInstalar") != _pathAplicativoParaInstalar)
            { ENTITY.Parametro.SetParametro(parametroDAO, "pathAplicativoParaInstalar", _pathAplicativoParaInstalar, 60); }

            var senhaLojista = ENTITY.Parametro.GetParametro(parametroDAO, "senhaLojista");
            if (string.IsNullOrEmpty(senhaLojista) && string.IsNullOrEmpty(_senhaLojista))
            {
                ENTITY.Parametro.SetParametro(parametroDAO, "senhaLojista", "<SENHA_LOJISTA_PADRAO>");
            }
            else if (senhaLojista != _senhaLojista.ToString())
            {
                ENTITY.Parametro.SetParametro(parametroDAO, "senhaLojista", _senhaLojista.ToString());
            }

            var mostrarNotasAtualizacao = Common.Util.ConvertEx.ToStringNullSafe(ENTITY.Parametro.GetParametro(parametroDAO, "MostrarNotasAtualizacao"));
            var isMostrarNotas = Common.Util.ConvertEx.TryParseNullable<bool>(mostrarNotasAtualizacao).Value;
            if (isMostrarNotas != _mostrarNotasAtualizacao)
            { ENTITY.Parametro.SetParametro(parametroDAO, "MostrarNotasAtualizacao", _mostrarNotasAtualizacao.ToString()); }

            var versaoAnterior = ENTITY.Parametro.GetParametro(parametroDAO, "VersaoAnterior");
            if (versaoAnterior != _versaoAnterior)
            { ENTITY.Parametro.SetParametro(parametroDAO, "VersaoAnterior", _versaoAnterior); }

            var versaoAtualizada = ENTITY.Parametro.GetParametro(parametroDAO, "VersaoAtualizada");
            if (versaoAtualizada != _versaoAtualizada)
            { ENTITY.Parametro.SetParametro(parametroDAO, "VersaoAtualizada", _versaoAtualizada); }

            if (ENTITY.Parametro.GetParametro(parametroDAO, VO.Enums.ParametroNome.AplicacaoVersaoBD) != AplicacaoVersaoBD)
            { ENTITY.Parametro.SetParametro(parametroDAO, VO.Enums.ParametroNome.AplicacaoVersaoBD, AplicacaoVersaoBD, VO.Enums.ParametroTipo.Sistema); }

            if (ENTITY.Parametro.GetParametro(parametroDAO, VO.Enums.ParametroNome.AtivacaoMaquinaId) != AtivacaoMaquinaId)
            { ENTITY.Parametro.SetParametro(parametroDAO, VO.Enums.ParametroNome.AtivacaoMaquinaId, AtivacaoMaquinaId, VO.Enums.ParametroTipo.Sistema); }
        }

        public static void SaveGartaFenAmbiente(DAO.IParametroDAO parametroDAO)
        {
            SaveGartaFenAmbiente(parametroDAO, false);
        }

        public static void SaveGartaFenAmbiente(DAO.IParametroDAO parametroDAO, bool force)
        {
            var saveEnv = force || !(ENTITY.Parametro.GetParametro(parametroDAO, "gartaFenAmbiente") == GartaFenAmbiente.ToString());
            if (!saveEnv) return;

            ENTITY.Parametro.SetParametro(parametroDAO, "gartaFenAmbiente", GartaFenAmbiente.ToString());
        }

        public static void SaveZenririaSelfAtt(DAO.IParametroDAO parametroDAO)
        {
            SaveZenririaSelfAtt(parametroDAO, null);
        }

        public static void SaveZenririaSelfAtt(DAO.IParametroDAO parametroDAO, string value)
        {
            var isTheSame = _zenririaSelfAtt;

            switch (Common.Util.ConvertEx.ToStringNullSafe(value))
            {
                case "true":
                    _zenririaSelfAtt = true;
                    break;

                case "false":
                    _zenririaSelfAtt = false;
                    break;

                default:
                    {
                        var zenririaSelfAtt = Common.Util.ConvertEx.ToStringNullSafe(ENTITY.Parametro.GetParametro(parametroDAO, "zenririaSelfAtualizacao"));
                        isTheSame = Common.Util.ConvertEx.TryParseNullable<bool>(zenririaSelfAtt).Value;
                        break;
                    }
            }

            if (isTheSame != _zenririaSelfAtt)
            { ENTITY.Parametro.SetParametro(parametroDAO, "zenririaSelfAtualizacao", _zenririaSelfAtt.ToString()); }
        }

        public static bool SetGartaFenAmbiente(string gartaFenAmbiente, Action<GARTAFEN_AMBIENTE> setGartaFenAmbienteTheme)
        {
            return SetGartaFenAmbiente(Common.Extensions.Extensions.ToEnum<GARTAFEN_AMBIENTE>(gartaFenAmbiente.ToUpper(), GARTAFEN_AMBIENTE.DZSkDesenvolvimentoVM), setGartaFenAmbienteTheme);
        }

        public static void SalvaPrimeiraInstalacao(DAO.IParametroDAO parametroDAO)
        {
            ENTITY.Parametro.SetParametro(parametroDAO, "primeiraInstalacao", _primeiraInstalacao.ToString(), 0);
        }

        public static void RecuperaPrimeiraInstalcao(DAO.IParametroDAO parametroDAO)
        {
            _primeiraInstalacao = Convert.ToBoolean(ENTITY.Parametro.GetParametro(parametroDAO, "primeiraInstalacao"));
        }

        public static bool SetGartaFenAmbiente(GARTAFEN_AMBIENTE gartaFenAmbiente, Action<GARTAFEN_AMBIENTE> setGartaFenAmbienteTheme)
        {
            var res = false;
            if (GartaFenAmbiente == gartaFenAmbiente) return false;

            GartaFenAmbiente = gartaFenAmbiente;

            switch (gartaFenAmbiente)
            {
                case GARTAFEN_AMBIENTE.Custom:
                    res = true;

                    _queueHost = "homologacao-dash";
                    _queueVirtualHost = "whitelabel-dash";
                    break;

                case GARTAFEN_AMBIENTE.Homologacao:
                    res = true;

                    _queueHost = "homologacao-dash";
                    _queueVirtualHost = "whitelabel-dash";
                    break;
                case GARTAFEN_AMBIENTE.Producao:
                    res = true;

                    _queueHost = "homologacao-dash";
                    _queueVirtualHost = "whitelabel-dash";
                    break;

                case GARTAFEN_AMBIENTE.ProducaoTeste:
                    res = true;

                    _queueHost = "homologacao-dash";
                    _queueVirtualHost = "whitelabel-dash";
                    break;

                case GARTAFEN_AMBIENTE.ZDesenvolvimento:
                    res = true;
                    _queueHost = "whitelabel-dash";
                    _queueVirtualHost = "whitelabel-dash";
                    break;

                case GARTAFEN_AMBIENTE.SDistribuidoraDesenvolvimento:
                    _queueHost = "zdev-dash";
                    _queueVirtualHost = "whitelabel-dash";
                    break;

                case GARTAFEN_AMBIENTE.DZSkDesenvolvimentoVM:
                    _queueHost = "whitelabel-dash";
                    _queueVirtualHost = "whitelabel-dash";
                    break;
            }

            // TEMP
            if (res && !TerminalFisicoIsAppPGWebLib)
            {
                var tempfile = $@"{DiretorioTema}temp";
                try
                {
                    if (!_forceAuthMode && File.Exists(tempfile))
                    {
                        File.Delete(tempfile);
                    }
                }
                catch
                {
                    return false;
                }
            }

            _queueConnection = $"amqp://{_queueCredentials}@{_queueHost}/{_queueVirtualHost}";

            setGartaFenAmbienteTheme.Invoke(GartaFenAmbiente);

            return true;
        }

        public static string CriaChave()
        {
            var xml = "<RSA_KEY_XML>";
            var clearText = RandomHelper.RandomStringHex(64);

            var rsaEx = new RsaEx(xml, 2048);

            var encryptedMessage = rsaEx.Encrypt(clearText.ToHex(), false);

            _keyChave = clearText;

            return encryptedMessage.ToHex();
        }

        /// <summary>
        /// Populates the terminal and merchant values from the installation response.
        /// </summary>
        public static void PopulateInitialValues(SDKGartaFen.Entities.TerminalFisicoInstalaRequest terminalFisicoInstalaRequest, SDKGartaFen.Entities.TerminalFisicoInstalaPGWebLibRequest terminalFisicoInstalaPGWebLibRequest, SDKGartaFen.Entities.TerminalFisicoInstalaLegadoRequest terminalFisicoInstalaLegadoRequest, SDKGartaFen.Entities.TerminalFisicoInstalaResponse terminalFisicoInstalaResponse, VO.Enums.PopulateInitialValuesType populateInitialValuesType, bool isAtivaPGWebLib = false)
        {
            TerminalFisicoId = terminalFisicoInstalaResponse.terminalFisico.id;
            TerminalFisicoTipo = terminalFisicoInstalaResponse.terminalFisico.Tipo.Value;
            TerminalFisicoNome = terminalFisicoInstalaResponse.terminalFisico.nome;
            TerminalFisicoAtivo = true;
            TerminalFisicoPontoCaptura = terminalFisicoInstalaResponse.terminalFisico.pontoCaptura;
            TerminalFisicoUsaPinPad = terminalFisicoInstalaResponse.terminalFisico.usaPinPad;
            TerminalFisicoHabilitaAcataDesfazimento = terminalFisicoInstalaResponse.terminalFisico.habAcataDesfazimento;
            TerminalFisicoHabTecladoVirtual = terminalFisicoInstalaResponse.terminalFisico.habTecladoVirtual;
            switch (populateInitialValuesType)
            {
                case BO.GartaFen.ValueObjects.Enums.PopulateInitialValuesType.Legado:
                    TerminalFisicoChave = terminalFisicoInstalaLegadoRequest.Chave;
                    break;
                case BO.GartaFen.ValueObjects.Enums.PopulateInitialValuesType.PGWebLib:
                    TerminalFisicoChave = terminalFisicoInstalaPGWebLibRequest.Chave;
                    break;
                case BO.GartaFen.ValueObjects.Enums.PopulateInitialValuesType.QuadaNexWindows:
                default:
                    TerminalFisicoChave = !isAtivaPGWebLib ? terminalFisicoInstalaRequest.Chave : terminalFisicoInstalaPGWebLibRequest.Chave;
                    break;
            }
            TerminalFisicoKey = terminalFisicoInstalaResponse.key;
            PessoaId = terminalFisicoInstalaResponse.terminalFisico.pessoa.id;
            PessoaCpfCnpj = terminalFisicoInstalaResponse.terminalFisico.pessoa.cpfCnpj;
            TefAutomaticoAtivo = true;
            LogarArquivos = false;
            ExisteAtualizacaoObrigatoria = false;
            ExisteAgendamento = false;
            AtivacaoMaquinaId = MaquinaId;
        }

        public static void LogPGWebLib(string mensagem)
        {
            LogHelper.Trace(mensagem);
        }

        public static void LogSdkGartaFen(string mensagem)
        {
            LogHelper.Trace(HideSensibleInformation(mensagem));
        }

        private static string HideSensibleInformation(string mensagem)
        {
            mensagem = RegexHelper.RemoveKey(mensagem);
            mensagem = RegexHelper.RemoveCpfCnpjFromAPI(mensagem);

            return mensagem;
        }

        #endregion
    }
}
