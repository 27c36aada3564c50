using BO.GartaFen.DAO;
using BO.GartaFen.Entities;
using static BO.GartaFen.ValueObjects.Enums;
using BO.Helpers;
using Common.Crypto;
using Common.Extensions;
using Common.Log;
using Common.Util;
using Common.Windows;
using System;
using System.IO;
using System.Linq;
using System.Management;
using System.Net.Http;
using System.Reflection;
using System.Runtime.InteropServices;
using GARTAFEN_AMBIENTE = SDKGartaFen.ValueObjects.Enums.GARTAFEN_AMBIENTE;

namespace BO.GartaFen.Services
{
    public static class Aplicacao
    {
        #region CONSTANTES PRIVADAS

        /// <summary>
        /// Nome do aplicativo deletado
        /// </summary>
        private static readonly string _deprecatedApplicationName = "GartaFen-Gateway";

        /// <summary>
        /// Nome do aplicativo
        /// </summary>
        private static readonly string _name;

        /// <summary>
        /// Nome do aplicativo, acompanhado da sua versão, atualmente '{0} versão {1}'.
        /// </summary>
        private static readonly string _nameVersion;

        /// <summary>
        /// Pasta de armazenamento dos dados do aplicativo
        /// </summary>
        private static readonly string _applicationDataFolder;

        /// <summary>
        /// Pasta de armazenamento dos dados do aplicativo
        /// </summary>
        private static readonly string _deprecatedApplicationDataFolder;

        /// <summary>
        /// Nome do arquivo de banco de dados
        /// </summary>
        private static readonly string _databaseName;

        /// <summary>
        /// Nome do arquivo de banco de dados da versao antiga
        /// </summary>
        private static readonly string _deprecatedDatabaseName;

        /// <summary>
        /// Data Folder
        /// </summary>
        private static readonly string _diretorioData;

        /// <summary>
        /// Data Folder
        /// </summary>
        private static readonly string _deprecatedDiretorioData;

        /// <summary>
        /// Logs Folder
        /// </summary>
        private static readonly string _diretorioLog;

        /// <summary>
        /// Atualizacoes Folder
        /// </summary>
        private static readonly string _diretorioAtualizacoes;

        /// <summary>
        /// Atualizacoes Folder - x64
        /// </summary>
        private static readonly string _diretorioAtualizacoes_x64;

        /// <summary>
        /// Tema Folder
        /// </summary>
        private static readonly string _diretorioTema;

        /// <summary>
        /// Temas Folder
        /// </summary>
        private static readonly string _diretorioTemas;

        /// <summary>
        /// QuadaNexWeb Folder
        /// </summary>
        private static readonly string _diretorioQuadaNexWeb;

        /// <summary>
        /// QuadaNexWeb Certificado Folder
        /// </summary>
        private static readonly string _diretorioQuadaNexWebCertificado;

        /// <summary>
        /// DIRETORIO DE LOGS DA APLICAÇÃO PAYGOWEB
        /// </summary>
        private static readonly string _diretorioQuadaNexWebLog;

        /// <summary>
        /// QuadaNexWeb Folder da versao antiga
        /// </summary>
        private static readonly string _deprecatedDiretorioQuadaNexWeb;

        /// <summary>
        /// Versão do aplicativo
        /// </summary>
        private static readonly string _versao;

        /// <summary>
        /// Caminho do executavel
        /// </summary>
        private static readonly string _exeFolderLocation;

        /// <summary>
        /// Empresa produtora do aplicativo
        /// </summary>
        private static readonly string _empresa;

        /// <summary>
        /// Mensagem idle do processamento do pagamento e envio ao terminal
        /// </summary>
        public static string IdleProcTime { get; set; }

        /// <summary>
        /// versão mínima do .NET Framework exigida para o funcionamento da aplicação
        /// </summary>
        public static CheckNetFrameworkVersionResult VersaoMinimaNetFramework { get { return CheckNetFrameworkVersionResult.Net45_Full; } }
        #endregion

        #region CAMPOS PRIVADOS

        private static readonly string _applicationfolder;

        private static readonly string _maquinaId;

        private static string _key;

        private static string _queueconnection;

        private static string _areaid = "<AREA_ID>";

        private static string _queueHost;

        private static string _queueCredencial;

        private static GARTAFEN_AMBIENTE _gartaFenAmbiente = GARTAFEN_AMBIENTE.HOMOLOG;

        private static string _gartaFenBrandTheme;

        private static string _gartaFenBrandThemeHash;

        private static Uri _gartaFenAmbienteUri;

        private static Uri _gartaFenBrandThemeUri;

        private static bool _bloqueadaProtecao;

        private static Tema _tema;

        private static RedirectButtonUrl _redirectUrl;

        private static Pessoa _pessoa;

        private static string _pessoaCnpj;

        private static int _pessoaId;

        private static TerminalFisico _terminalfisico;

        private static PGWebLibApp _pgwebLib;

        private static bool _tefAutomaticoAtivo;

        private static bool _impressaoAutomaticoAtiva;

        private static string _impressoraHandle;

        private static ImpressoraTipo _impressoraTipo;

        private static bool? _pinpadAtivo;

        private static string _portaPinPad;

        private static string _senhaLojista;

        private static string _versaoInterface;

        private static bool _logarArquivos;

        private static bool _areDependenciesInstalled;

        private static ControleUsuarios _controleUsuario;

        private static bool _primeiraInstalacao;

        private static string _sessionid;

        private static bool _zenririaSelfAtt;

        private static bool _progressoDownloadPGWebLib;

        private static int _tentativasReconexao;

        private static double _robotAtualizacaoAppInterval;

        private static double _robotAtualizacaoAppInvervalHora;

        private static bool _mostrarNotasAtualizacao;

        private static string _versaoAnterior;

        private static string _versaoAtualizada;

        private static bool _pagamentoExternoInProcess;

        private static readonly object _pagamentoExternoInProcessoLock = new object();

        private static bool _permiteAgendamento;

        private static bool _existeAtualizacaoObrigatoria;

        private static bool _existeAgendamento;

        private static DateTime _dataHoraAgendamento;

        private static string _intervaloPermitido;

        private static int _idAplicativoParaInstalar;

        private static string _nomeAplicativoParaInstalar;

        private static string _pathAplicativoParaInstalar;

        private static bool _checkingLogsInProcess;

        #endregion

        #region CONSTANTES PUBLICAS

        /// <summary>
        /// ID da máquina para ativação do app
        /// </summary>
        public static string AtivacaoMaquinaId { get; set; }

        /// <summary>
        /// Identificador da máquina (para maquinas que ainda não foram ativadas)
        /// </summary>
        public static string MaquinaId { get { return _maquinaId; } }

        public static readonly HttpClient ApplicationHttpClient = new HttpClient();

        /// <summary>
        /// Retorna o nome do aplicativo
        /// </summary>
        public static string Nome { get { return _name; } }

        /// <summary>
        /// Retorna o nome do aplicativo, acompanhado da sua versão ( '{0} versão {1}' )
        /// </summary>
        public static string NomeVersao { get { return _nameVersion; } }

        /// <summary>
        /// Retorna a versão do aplicativo
        /// </summary>
        public static string Versao { get { return _versao; } }

        /// <summary>
        /// Retorna o diretorio de localizacao do executavel
        /// </summary>
        public static string ExeFolderLocation { get { return _exeFolderLocation; } }

        /// <summary>
        /// Retorna a empresa produtora do aplicativo
        /// </summary>
        public static string Empresa { get { return _empresa; } }

        /// <summary>
        /// Tempo de timeout das capturas de pedido via POST ou GET.
        /// </summary>
        public static int CapturaTimeOut { get => _capturaTimeOut; set => _capturaTimeOut = value; }

        private static int _capturaTimeOut = 60000;

        public static string AplicacaoVersaoBD { get; set; }

        /// <summary>
        /// Pasta de instalação da aplicação
        /// </summary>
        public static string ApplicationFolder { get { return _applicationfolder; } }

        public static string ApplicationDataFolder { get { return _applicationDataFolder; } }

        public static string DatabaseName { get { return _databaseName; } }

        public static string DiretorioData { get { return _diretorioData; } }

        public static string DiretorioLog { get { return _diretorioLog; } }

        public static string DiretorioAtualizacoes { get { return _diretorioAtualizacoes; } }

        public static string DiretorioAtualizacoes_x64 { get { return _diretorioAtualizacoes_x64; } }

        public static string DiretorioTema { get { return _diretorioTema; } }

        public static string DiretorioTemas { get { return _diretorioTemas; } }

        public static string DiretorioQuadaNexWeb { get { return _diretorioQuadaNexWeb; } }

        public static string DiretorioQuadaNexWebCertificado { get { return _diretorioQuadaNexWebCertificado; } }

        public static string OSVersion { get { return new System.Management.ManagementObjectSearcher("Select * from Win32_OperatingSystem").Get().Cast<ManagementObject>().Select(p => p["Caption"]).FirstOrDefault().ToString(); } }

        public static string DiretorioQuadaNexWebLog { get { return _diretorioQuadaNexWebLog; } }

        public static bool Ativada { get { return ((Aplicacao.TerminalFisicoId > 0) && (Aplicacao.TerminalFisicoAtivo)); } }

        public static bool IsDebug =>
#if DEBUG
 true;
#else
 false;
#endif
        public static bool BloqueadaProtecao
        {
            get { return _bloqueadaProtecao; }
            set { _bloqueadaProtecao = value; }
        }

        public static string QueueConnection { get { return _queueconnection; } }

        public static GARTAFEN_AMBIENTE GartaFenAmbiente { get { return _gartaFenAmbiente; } }

        public static string GartaFenBrandTheme { get { return _gartaFenBrandTheme; } set { _gartaFenBrandTheme = value; } }

        public static string GartaFenBrandThemeHash { get { return _gartaFenBrandThemeHash; } set { _gartaFenBrandThemeHash = value; } }

        public static Uri GartaFenAmbienteUri { get { return _gartaFenAmbienteUri; } set { _gartaFenAmbienteUri = value; } }

        public static Uri GartaFenBrandThemeUri { get { return _gartaFenBrandThemeUri; } set { _gartaFenBrandThemeUri = value; } }

        public static Tema Tema { get => _tema; set => _tema = value; } 

        public static RedirectButtonUrl RedirectUrl { get => _redirectUrl; set => _redirectUrl = value; }
        #endregion

        #region PROPRIEDADES DA PESSOA

        public static Pessoa Pessoa { get => _pessoa; }

        public static string PessoaCpfCnpj { get => _pessoaCnpj; set => _pessoaCnpj = value; }

        public static int PessoaId { get => _pessoaId; set => _pessoaId = value; }

        #endregion

        #region PROPRIEDADES DO TERMINAL FÍSICO

        public static TerminalFisico TerminalFisico { get => _terminalfisico; }

        public static PGWebLibApp PGWebLib { get => _pgwebLib; set => _pgwebLib = value; }

        public static bool TerminalFisicoAtivo { get => _terminalfisico.Ativo; set => _terminalfisico.Ativo = value; }

        public static string TerminalFisicoChave { get => _terminalfisico.Chave; set => _terminalfisico.Chave = value; }

        public static bool? TerminalFisicoHabilitaAcataDesfazimento { get => _terminalfisico.HabilitaAcataDesfazimento; set => _terminalfisico.HabilitaAcataDesfazimento = value; }

        public static bool? TerminalFisicoHabResolucaoPendencia { get => _terminalfisico.HabilitaResolucaoPendencia; set => _terminalfisico.HabilitaResolucaoPendencia = value; }

        public static bool? TerminalFisicoHabTecladoVirtual { get => _terminalfisico.HabilitaTecladoVirtual; set => _terminalfisico.HabilitaTecladoVirtual = value; }

        public static int TerminalFisicoId { get => _terminalfisico.Id; set => _terminalfisico.Id = value; }

        public static string TerminalFisicoKey { get => _terminalfisico.Key; set => _terminalfisico.Key = value; }

        public static string TerminalFisicoNome { get => _terminalfisico.Nome; set => _terminalfisico.Nome = value; }

        public static string TerminalFisicoPontoCaptura { get => _terminalfisico.PontoCaptura; set => _terminalfisico.PontoCaptura = value; }

        public static int TerminalFisicoTipo { get => _terminalfisico.Tipo; set => _terminalfisico.Tipo = value; }

        public static bool? TerminalFisicoUsaPinPad { get => _terminalfisico.UsaPinPad; set => _terminalfisico.UsaPinPad = value; }

        public static bool TerminalFisicoIsGartaFen => (Enum.TryParse(TerminalFisicoTipo.ToString(), out ValueObjects.Enums.TerminalFisicoTipo tipoTerminal)) && (tipoTerminal == ValueObjects.Enums.TerminalFisicoTipo.GartaFen);

        public static bool TerminalFisicoIsQuadaNex => (Enum.TryParse(TerminalFisicoTipo.ToString(), out ValueObjects.Enums.TerminalFisicoTipo tipoTerminal)) && (tipoTerminal == ValueObjects.Enums.TerminalFisicoTipo.QuadaNex);

        public static bool TerminalFisicoIsAppPGWebLib => (Enum.TryParse(TerminalFisicoTipo.ToString(), out ValueObjects.Enums.TerminalFisicoTipo tipoTerminal)) && (tipoTerminal == ValueObjects.Enums.TerminalFisicoTipo.AppPGWebLib);

        public static bool ProgressoDownloadPGWebLib
        {
            get => _progressoDownloadPGWebLib;
            set => _progressoDownloadPGWebLib = value;
        }

        public static string TerminalFisicoTefQueueName { get { return string.Format("Maquina({0})-tef", _terminalfisico.Id); } }

        public static string TerminalFisicoImpressaoQueueName { get { return string.Format("Maquina({0})-impressao", _terminalfisico.Id); } }

        #endregion PROPRIEDADES DO TERMINAL FÍSICO

        #region INTERFACE IMPRESSORA E PINPAD

        public static bool TefAutomaticoAtivo { get => _tefAutomaticoAtivo; set => _tefAutomaticoAtivo = value; }

        public static bool ImpressaoAutomaticoAtiva { get => _impressaoAutomaticoAtiva; set => _impressaoAutomaticoAtiva = value; }

        public static ImpressoraTipo ImpressoraTipo { get => _impressoraTipo; set => _impressoraTipo = value; }

        public static string ImpressoraHandle { get => _impressoraHandle; set => _impressoraHandle = value; }

        public static bool? PinpadAtivo { get => _pinpadAtivo; set => _pinpadAtivo = value; }

        public static string PortaPinPad { get => _portaPinPad; set => _portaPinPad = value; }
        #endregion

        public static string SessionId { get => _sessionid; set => _sessionid = value; }

        public static string SenhaLojista
        {
            get { return _senhaLojista; }
            set { _senhaLojista = value; }
        }

        public static string VersaoInterface { get => _versaoInterface; set => _versaoInterface = value; }

        public static bool LogarArquivos { get => _logarArquivos; set => _logarArquivos = value; }

        public static bool AreDependenciesInstalled { get => _areDependenciesInstalled; set => _areDependenciesInstalled = value; }

        public static bool primeiraInstalacao { get => _primeiraInstalacao; set => _primeiraInstalacao = value; }

        #region CONTROLE DE USUÁRIOS
        public static ControleUsuarios ControleUsuario { get => _controleUsuario; set => _controleUsuario = value; }
        #endregion
        #region ZENRIRIASELFATT

        public static bool ZenririaSelfAtt { get => _zenririaSelfAtt; set => _zenririaSelfAtt = value; }
        #endregion
        #region ATUALIZACAO_APLICACAO

        /// <summary>
        /// Indica se abrirá o dialog de notas da versão.
        /// </summary>
        public static bool MostrarNotasAtualizacao { get => _mostrarNotasAtualizacao; set => _mostrarNotasAtualizacao = value; }

        public static string VersaoAnterior { get => _versaoAnterior; set => _versaoAnterior = value; }

        public static string VersaoAtualizada { get => _versaoAtualizada; set => _versaoAtualizada = value; }

        public static bool PagamentoExternoInProcess
        {
            get { return _pagamentoExternoInProcess; }
            set { lock (_pagamentoExternoInProcessoLock) { _pagamentoExternoInProcess = value; } }
        }

        public static int PagamentoExternoQtdeMaxReqServidor { get { return 5; } }

        public static bool CheckingLogsInProcess
        {
            get { return _checkingLogsInProcess; }
            set { _checkingLogsInProcess = value; }
        }

        public static bool ExisteAtualizacaoObrigatoria { get => _existeAtualizacaoObrigatoria; set => _existeAtualizacaoObrigatoria = value; }

        public static bool ExisteAgendamento { get => _existeAgendamento; set => _existeAgendamento = value; }

        public static bool PermiteAgendamento { get => _permiteAgendamento; set => _permiteAgendamento = value; }

        public static bool IsAtualizacaoApp { get => (_versaoAnterior != _versaoAtualizada); }

        public static DateTime DataHoraAgendamento { get => _dataHoraAgendamento; set => _dataHoraAgendamento = value; }

        public static string IntervaloPermitido { get => _intervaloPermitido; set => _intervaloPermitido = value; }

        public static int IdAplicativoParaInstalar { get => _idAplicativoParaInstalar; set => _idAplicativoParaInstalar = value; }

        public static string NomeAplicativoParaInstalar { get => _nomeAplicativoParaInstalar; set => _nomeAplicativoParaInstalar = value; }

        public static string PathAplicativoParaInstalar { get => _pathAplicativoParaInstalar; set => _pathAplicativoParaInstalar = value; }
        #endregion

        #region PROPIEDADES DE COMUNICAÇÃO

        /// <summary>
        /// Total de tentativas de reconexão automática após caída de rede.
        /// </summary>
        public static int TentativasReconexao { get => _tentativasReconexao; set => _tentativasReconexao = value; }
        #endregion

        #region PROPIEDADES DO ROBOT

        /// <summary>
        /// Intervalo do Robot de Atualizacao da Aplicacao (em milisegundos)
        /// <br/>
        /// Esse é o tempo máximo de atualização.
        /// </summary>
        public static double RobotAtualizacaoAppInterval { get => _robotAtualizacaoAppInterval; set => _robotAtualizacaoAppInterval = value; }
        
        /// <summary>
        /// Intervalo de atualização reduzido em milissegundos (5 minutos)
        /// </summary>
        public static double RobotAtualizacaoAppIntervalReduzido { get { return 300000; } }

        /// <summary>
        /// Usado como base para definir o tímer da rotina de atualização de hora e temo
        /// </summary>
        public static double RoboAtualizacaoAppInvervalHora { get => _robotAtualizacaoAppInvervalHora; set => _robotAtualizacaoAppInvervalHora = value; }

        #endregion

        #region Properties Deprecated
        public static string DeprecatedApplicationName => _deprecatedApplicationName;
        public static string DeprecatedApplicationDataFolder => _deprecatedApplicationDataFolder;
        public static string DeprecatedDatabaseName => _deprecatedDatabaseName;
        public static string DeprecatedDiretorioData => _deprecatedDiretorioData;
        public static string DeprecatedDiretorioQuadaNexWeb => _deprecatedDiretorioQuadaNexWeb;
        #endregion

        #region STATIC CONSTRUCTORS

        static Aplicacao()
        {
            Assembly assembly = Assembly.GetEntryAssembly();
            _name = ((AssemblyProductAttribute)Attribute.GetCustomAttribute(assembly, typeof(AssemblyProductAttribute))).Product;

            System.Version version = assembly.GetName().Version;
            _versao = version.ToString();
            _nameVersion = string.Format("{0} versão {1}", _name, _versao);

            _empresa = ((AssemblyCompanyAttribute)Attribute.GetCustomAttribute(assembly, typeof(AssemblyCompanyAttribute))).Company;

            /**************************************
             * Carrega os nomes dos diretorios
             ***************************************/

            _exeFolderLocation = Path.GetDirectoryName(assembly.Location);

            _capturaTimeOut = 60000;
            _applicationfolder = Directory.GetCurrentDirectory();

            bool isLinux = RuntimeInformation.IsOSPlatform(OSPlatform.Linux);

            if (!isLinux)
            {
                _applicationDataFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), _name).EnsureEndsWith(Path.DirectorySeparatorChar.ToString());
            }
            else
            {
                _applicationDataFolder = "/home/pi/" + _name.EnsureEndsWith(Path.DirectorySeparatorChar.ToString());
            }

            // GARTAFEN_APP_DATA points the application's folders (data, log, ...) elsewhere, e.g. a temporary folder.
            string applicationDataFolderConfigurado = Environment.GetEnvironmentVariable("GARTAFEN_APP_DATA");
            if (!string.IsNullOrEmpty(applicationDataFolderConfigurado))
            {
                _applicationDataFolder = applicationDataFolderConfigurado.EnsureEndsWith(Path.DirectorySeparatorChar.ToString());
            }

            _databaseName = _name + ".db";

            _diretorioData = Path.Combine(_applicationDataFolder, "data").EnsureEndsWith(Path.DirectorySeparatorChar.ToString());
            _diretorioLog = Path.Combine(_applicationDataFolder, "log").EnsureEndsWith(Path.DirectorySeparatorChar.ToString());
            _diretorioAtualizacoes = Path.Combine(_applicationDataFolder, "newVersion").EnsureEndsWith(Path.DirectorySeparatorChar.ToString());
            _diretorioAtualizacoes_x64 = Path.Combine(_applicationDataFolder, "newVersion-x64").EnsureEndsWith(Path.DirectorySeparatorChar.ToString());
            _diretorioTemas = Path.Combine(_applicationDataFolder, "data", "temas").EnsureEndsWith(Path.DirectorySeparatorChar.ToString());
            _diretorioTema = Path.Combine(_diretorioTemas, "tema").EnsureEndsWith(Path.DirectorySeparatorChar.ToString());
            _diretorioQuadaNexWeb = Path.Combine(_applicationDataFolder, "QuadaNexWeb").EnsureEndsWith(Path.DirectorySeparatorChar.ToString());
            _diretorioQuadaNexWebCertificado = Path.Combine(_diretorioQuadaNexWeb, "data").EnsureEndsWith(Path.DirectorySeparatorChar.ToString());
            _diretorioQuadaNexWebLog = Path.Combine(_diretorioQuadaNexWeb, "log").EnsureEndsWith(Path.DirectorySeparatorChar.ToString());


            // Carrega os nomes das pastas deprecated
            _deprecatedApplicationDataFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), _deprecatedApplicationName).EnsureEndsWith(Path.DirectorySeparatorChar.ToString());
            _deprecatedDatabaseName = _deprecatedApplicationName + ".db";
            _deprecatedDiretorioData = Path.Combine(_deprecatedApplicationDataFolder, "data").EnsureEndsWith(Path.DirectorySeparatorChar.ToString());
            _deprecatedDiretorioQuadaNexWeb = Path.Combine(_deprecatedApplicationDataFolder, "QuadaNexWeb").EnsureEndsWith(Path.DirectorySeparatorChar.ToString());
            
            _maquinaId = HardwareInfo.GenerateUID(_name);

            LogHelper.Trace(string.Format("ID: {0}", _maquinaId));

            _queueCredencial = "<QUEUE_CONNECTION_HOMOLOG>";
            _queueHost = "amqp-homolog.example";
            _queueconnection = string.Format("https://{0}/{1}?connectionStrings={2}", _queueHost, _areaid, _queueCredencial);
            _terminalfisico = new TerminalFisico();
            _pessoa = new Pessoa();
        }


        #endregion

        #region MÉTODOS PÚBLICOS



        /// <summary>
        /// Configura a aplicação', carrega os parametros principais
        /// </summary>
        public static void Load(IParametroDAO parametroDAO, IPessoaDAO pessoaDAO, Action setGartaFenBrandTheme, Action<GARTAFEN_AMBIENTE> setGartaFenAmbienteTheme)
        {
            string gartaFenAmbienteAntes = Common.Util.ConvertEx.ToStringNullSafe(Parametro.GetParametro(parametroDAO, ParametroNome.GartaFenAmbiente, ParametroNome.ultimoAmbiente), false);
            _pgwebLib = new PGWebLibApp();
            string pgwebLibCaminhoAppFromDB = Common.Util.ConvertEx.ToStringNullSafe(Parametro.GetParametro(parametroDAO, ParametroNome.PGWebLibInstall), false);


            _pgwebLib.CaminhoApp = pgwebLibCaminhoAppFromDB;
            string pgwebLibCaminhoAtualizacao = Common.Util.ConvertEx.ToStringNullSafe(Parametro.GetParametro(parametroDAO, ParametroNome.PGWebLibAtualizacao), false);
            _pgwebLib.CaminhoAtualizacao = pgwebLibCaminhoAtualizacao;
            _pgwebLib.CaminhoAtualizacao_x64 = pgwebLibCaminhoAtualizacao + "_x64\\";
            string pgwebLibExisteAtualizacao = Common.Util.ConvertEx.ToStringNullSafe(Parametro.GetParametro(parametroDAO, ParametroNome.PGWebLibExisteAtualizacao), false);
            _pgwebLib.ExisteAtualizacao = Common.Util.ConvertEx.TryParseNullable(pgwebLibExisteAtualizacao, bool.TryParse, false).Value;

            string areDependenciesInstalled = Common.Util.ConvertEx.ToStringNullSafe(Parametro.GetParametro(parametroDAO, ParametroNome.AreDependenciesInstalled), false);
            _areDependenciesInstalled = Common.Util.ConvertEx.TryParseNullable(areDependenciesInstalled, bool.TryParse, false).Value;


            string idleProcTime = Common.Util.ConvertEx.ToStringNullSafe(Parametro.GetParametro(parametroDAO, ParametroNome.IdleProcTime), false);
            IdleProcTime = idleProcTime;

            string horaConexao = Common.Util.ConvertEx.ToStringNullSafe(Parametro.GetParametro(parametroDAO, ParametroNome.HoraConexao), false);
            Aplicacao.TerminalFisico.HoraConexao = horaConexao;

            string robotAtualizacaoAppInterval = Common.Util.ConvertEx.ToStringNullSafe(Parametro.GetParametro(parametroDAO, ParametroNome.AtualizacaoAppInterval), false);
            _robotAtualizacaoAppInterval = Common.Util.ConvertEx.TryParseNullable(robotAtualizacaoAppInterval, double.TryParse, 0d).Value;

            string tentativasReconexao = Common.Util.ConvertEx.ToStringNullSafe(Parametro.GetParametro(parametroDAO, ParametroNome.TentativaReconexao), false);
            _tentativasReconexao = Common.Util.ConvertEx.TryParseNullable(tentativasReconexao, int.TryParse, 0).Value;



            string temaId = Parametro.GetParametro(parametroDAO, ParametroNome.TemaId);
            string temaNome = Parametro.GetParametro(parametroDAO, ParametroNome.TemaNome);
            string temaPath = Parametro.GetParametro(parametroDAO, ParametroNome.TemaPath);
            string temaHash = Parametro.GetParametro(parametroDAO, ParametroNome.TemaHash);
            string temaShouldUseWhitelabelUrl = Common.Util.ConvertEx.ToStringNullSafe(Parametro.GetParametro(parametroDAO, ParametroNome.TemaShouldUseWhitelabelUrl), false);
            bool shouldUseWhitelabelUrl = Common.Util.ConvertEx.TryParseNullable(temaShouldUseWhitelabelUrl, bool.TryParse, false).Value;
            string temaWhitelabelUrl = Parametro.GetParametro(parametroDAO, ParametroNome.temaWhitelabelUrl);
            _tema = new Tema();
            _tema.Id = Common.Util.ConvertEx.TryParseNullable(temaId, int.TryParse, 0).Value;
            _tema.Nome = temaNome;
            _tema.Path = temaPath;
            _tema.Hash = temaHash;
            _tema.ShouldUseWhitelabelUrl = shouldUseWhitelabelUrl;
            _tema.WhitelabelUrl = temaWhitelabelUrl;

            RedirectUrl = _tema.ShouldUseWhitelabelUrl ? string.IsNullOrEmpty(_tema.WhitelabelUrl) ? RedirectButtonUrl.QuadaNex : RedirectButtonUrl.WhitelabelUrl : RedirectButtonUrl.QuadaNex;

            string terminalfisicoid = Common.Util.ConvertEx.ToStringNullSafe(Parametro.GetParametro(parametroDAO, ParametroNome.TerminalFisicoId, ParametroNome.terminalFisico), false)
                .Replace("MyTerminalFisico\\", string.Empty);
            int terminalFisicoTipo = Common.Util.ConvertEx.TryParseNullable(Common.Util.ConvertEx.ToStringNullSafe(Parametro.GetParametro(parametroDAO, ParametroNome.TerminalFisicoTipo), false), int.TryParse, 1).Value;
            string terminalfisiconome = Parametro.GetParametro(parametroDAO, ParametroNome.TerminalFisicoNome, ParametroNome.nomeTerminalFisico);

            bool terminalfisicousapinpad = Common.Util.ConvertEx.TryParseNullable(Common.Util.ConvertEx.ToStringNullSafe(Parametro.GetParametro(parametroDAO, ParametroNome.TerminalFisicoUsaPinPad), false), bool.TryParse, false).Value;

            bool terminalfisicohabilitaacatadesfazimento = Common.Util.ConvertEx.TryParseNullable(Common.Util.ConvertEx.ToStringNullSafe(Parametro.GetParametro(parametroDAO, ParametroNome.TerminalFisicoHabilitaAcataDesfazimento), false), bool.TryParse, false).Value;

            bool terminalfisicohabilitaresolucaopendencia = Common.Util.ConvertEx.TryParseNullable(Common.Util.ConvertEx.ToStringNullSafe(Parametro.GetParametro(parametroDAO, ParametroNome.TerminalFisicoHabResolucaoPendencia), false), bool.TryParse, false).Value;

            bool terminalfisicoTecladoVirtual = Common.Util.ConvertEx.TryParseNullable(Common.Util.ConvertEx.ToStringNullSafe(Parametro.GetParametro(parametroDAO, ParametroNome.TerminalFisicoHabTecladoVirtual), false), bool.TryParse, false).Value;

            string pontocaptura = Parametro.GetParametro(parametroDAO, ParametroNome.PontoCaptura);

            string terminalfisicochave = Parametro.GetParametro(parametroDAO, ParametroNome.TerminalFisicoChave, ParametroNome.chaveTransporte);

            string terminalfisicokey = Parametro.GetParametro(parametroDAO, ParametroNome.TerminalFisicoKey);

            string terminalfisicoativo = Common.Util.ConvertEx.ToStringNullSafe(Parametro.GetParametro(parametroDAO, ParametroNome.TerminalFisicoAtivo), false);

            string sessionId = Common.Util.ConvertEx.ToStringNullSafe(Parametro.GetParametro(parametroDAO, ParametroNome.SessionId), false);
            _sessionid = sessionId;

            /*
             * 
             * Carrega a foto do TF
             * 
             */
            _terminalfisico = new TerminalFisico();
            _terminalfisico.Id = Common.Util.ConvertEx.TryParseNullable(terminalfisicoid, int.TryParse, 0).Value;
            _terminalfisico.Tipo = terminalFisicoTipo;
            _terminalfisico.Nome = terminalfisiconome;
            _terminalfisico.UsaPinPad = terminalfisicousapinpad;
            _terminalfisico.HabilitaAcataDesfazimento = terminalfisicohabilitaacatadesfazimento;
            _terminalfisico.HabilitaResolucaoPendencia = terminalfisicohabilitaresolucaopendencia;
            _terminalfisico.HabilitaTecladoVirtual = terminalfisicoTecladoVirtual;
            _terminalfisico.Chave = terminalfisicochave;
            _terminalfisico.Key = terminalfisicokey;
            _terminalfisico.Ativo = Common.Util.ConvertEx.TryParseNullable(terminalfisicoativo, bool.TryParse, false).Value;
            _terminalfisico.PontoCaptura = pontocaptura;
            _terminalfisico.HoraConexao = horaConexao;


            setGartaFenBrandTheme();
            SetGartaFenAmbiente(gartaFenAmbienteAntes, setGartaFenAmbienteTheme);

            string pessoaId = Common.Util.ConvertEx.ToStringNullSafe(Parametro.GetParametro(parametroDAO, ParametroNome.PessoaId), false);

            _pessoaId = Common.Util.ConvertEx.TryParseNullable(pessoaId, int.TryParse, 0).Value;
            _pessoa = pessoaDAO.GetById(_pessoaId);

            string pessoaCpfCnpj = Parametro.GetParametro(parametroDAO, ParametroNome.PessoaCpfCnpj, ParametroNome.ultimoCpfCnpj);

            _pessoaCnpj = pessoaCpfCnpj;

            string tefatoativo = Common.Util.ConvertEx.ToStringNullSafe(Parametro.GetParametro(parametroDAO, ParametroNome.TefAutomaticoAtivo, ParametroNome.servicoTef), false);
            _tefAutomaticoAtivo = Common.Util.ConvertEx.TryParseNullable(tefatoativo, bool.TryParse, false).Value;


            string impressaoatoativo = Common.Util.ConvertEx.ToStringNullSafe(Parametro.GetParametro(parametroDAO, ParametroNome.ImpressaoAutomaticoAtiva, ParametroNome.servicoImpressao), false);
            _impressaoAutomaticoAtiva = Common.Util.ConvertEx.TryParseNullable(impressaoatoativo, bool.TryParse, false).Value;

            string impressoratipo = Common.Util.ConvertEx.ToStringNullSafe(Parametro.GetParametro(parametroDAO, ParametroNome.ImpressoraTipo), false);
            _impressoraTipo = impressoratipo.ToUpper().ToEnum(ImpressoraTipo.Ethernet);

            string impressorahandle = Parametro.GetParametro(parametroDAO, ParametroNome.ImpressoraHandle);
            _impressoraHandle = impressorahandle;

            string pinpadativo = Common.Util.ConvertEx.ToStringNullSafe(Parametro.GetParametro(parametroDAO, ParametroNome.PinpadAtivo), false);
            _pinpadAtivo = Common.Util.ConvertEx.TryParseNullable(pinpadativo, bool.TryParse, false).Value;

            string portapinpad = Common.Util.ConvertEx.ToStringNullSafe(Parametro.GetParametro(parametroDAO, ParametroNome.PortaPinPad), false);
            _portaPinPad = portapinpad;

            string existeAtualizacaoObrigatoria = Common.Util.ConvertEx.ToStringNullSafe(Parametro.GetParametro(parametroDAO, ParametroNome.ExisteAtualizacaoObrigatoria), false);
            _existeAtualizacaoObrigatoria = Common.Util.ConvertEx.TryParseNullable(existeAtualizacaoObrigatoria, bool.TryParse, false).Value;

            string existeAgendamento = Common.Util.ConvertEx.ToStringNullSafe(Parametro.GetParametro(parametroDAO, ParametroNome.ExisteAgendamento), false);
            _existeAgendamento = Common.Util.ConvertEx.TryParseNullable(existeAgendamento, bool.TryParse, false).Value;

            string permiteAgendamento = Common.Util.ConvertEx.ToStringNullSafe(Parametro.GetParametro(parametroDAO, ParametroNome.PermiteAgendamento), false);
            _permiteAgendamento = Common.Util.ConvertEx.TryParseNullable(permiteAgendamento, bool.TryParse, false).Value;

            string dataHoraAgendamento = Common.Util.ConvertEx.ToStringNullSafe(Parametro.GetParametro(parametroDAO, ParametroNome.DataHoraAgendamento), false);
            DateTime dataHoraAgendamentoResult = Common.Util.ConvertEx.TryParseNullable(dataHoraAgendamento, DateTime.TryParse, DateTime.Now).Value;
            _dataHoraAgendamento = dataHoraAgendamentoResult;

            string intervaloPermitido = Common.Util.ConvertEx.ToStringNullSafe(Parametro.GetParametro(parametroDAO, ParametroNome.IntervaloPermitido), false);
            _intervaloPermitido = intervaloPermitido;

            string idAplicativoParaInstalar = Common.Util.ConvertEx.ToStringNullSafe(Parametro.GetParametro(parametroDAO, ParametroNome.IdAplicativoParaInstalar), false);
            int idAplicativoParaInstalarResult = Common.Util.ConvertEx.TryParseNullable(idAplicativoParaInstalar, int.TryParse, 0).Value;
            _idAplicativoParaInstalar = idAplicativoParaInstalarResult;

            string nomeAplicativoParaInstalar = Common.Util.ConvertEx.ToStringNullSafe(Parametro.GetParametro(parametroDAO, ParametroNome.NomeAplicativoParaInstalar), false);
            _nomeAplicativoParaInstalar = nomeAplicativoParaInstalar;

            string pathAplicativoParaInstalar = Common.Util.ConvertEx.ToStringNullSafe(Parametro.GetParametro(parametroDAO, ParametroNome.PathAplicativoParaInstalar), false);
            _pathAplicativoParaInstalar = pathAplicativoParaInstalar;

            string senhaLojista = Common.Util.ConvertEx.ToStringNullSafe(Parametro.GetParametro(parametroDAO, ParametroNome.SenhaLojista), false);
            _senhaLojista = string.IsNullOrEmpty(senhaLojista) ? "1590" : senhaLojista;

            string versaoInterface = Common.Util.ConvertEx.ToStringNullSafe(Parametro.GetParametro(parametroDAO, ParametroNome.VersaoInterface), false);
            _versaoInterface = versaoInterface;

            string logarArquivos = Common.Util.ConvertEx.ToStringNullSafe(Parametro.GetParametro(parametroDAO, ParametroNome.LogarArquivos), false);
            _logarArquivos = Common.Util.ConvertEx.TryParseNullable(logarArquivos, bool.TryParse, false).Value;

            string zenririaSelfAtt = Common.Util.ConvertEx.ToStringNullSafe(Parametro.GetParametro(parametroDAO, ParametroNome.ZenririaSelfAtt), false);
            _zenririaSelfAtt = Common.Util.ConvertEx.TryParseNullable(zenririaSelfAtt, bool.TryParse, false).Value;

            string mostrarNotasAtualizacao = Common.Util.ConvertEx.ToStringNullSafe(Parametro.GetParametro(parametroDAO, ParametroNome.MostrarNotasAtualizacao), false);
            _mostrarNotasAtualizacao = Common.Util.ConvertEx.TryParseNullable(mostrarNotasAtualizacao, bool.TryParse, true).Value;

            string versaoAnterior = Common.Util.ConvertEx.ToStringNullSafe(Parametro.GetParametro(parametroDAO, ParametroNome.VersaoAnterior), false);
            _versaoAnterior = string.IsNullOrEmpty(versaoAnterior) ? Versao : versaoAnterior;

            string versaoAtualizada = Common.Util.ConvertEx.ToStringNullSafe(Parametro.GetParametro(parametroDAO, ParametroNome.VersaoAtualizada), false);
            _versaoAtualizada = !string.IsNullOrEmpty(versaoAtualizada) ? (versaoAtualizada == Versao ? versaoAtualizada : Versao) : Versao;

            AplicacaoVersaoBD = Parametro.GetParametro(parametroDAO, ParametroNome.AplicacaoVersaoBD);

            AtivacaoMaquinaId = Parametro.GetParametro(parametroDAO, ParametroNome.AtivacaoMaquinaId);

            // if for deprecated
            if ((_pessoa != null) && (string.IsNullOrEmpty(_terminalfisico.Key)))
            {
                _terminalfisico.Key = _pessoa.Key;
                Parametro.SetParametro(parametroDAO, ParametroNome.TerminalFisicoKey, _terminalfisico.Key, ParametroTipo.Configuracao);
            }
        }

        /// <summary>
        /// Salva os parametros principais
        /// </summary>
        public static void Save(IParametroDAO parametroDAO)
        {
            SaveGartaFenAmbiente(parametroDAO);

            #region PGWebLib

            if (_pgwebLib != null)
            {
                string pgwebLibCaminhoAppFromDB = Common.Util.ConvertEx.ToStringNullSafe(Parametro.GetParametro(parametroDAO, ParametroNome.PGWebLibInstall), false);
                if (pgwebLibCaminhoAppFromDB != _pgwebLib.CaminhoApp)
                {
                    Parametro.SetParametro(parametroDAO, ParametroNome.PGWebLibInstall, _pgwebLib.CaminhoApp, ParametroTipo.Configuracao);
                }
                string pgwebLibCaminhoAtualizacao = Common.Util.ConvertEx.ToStringNullSafe(Parametro.GetParametro(parametroDAO, ParametroNome.PGWebLibAtualizacao), false);
                if (pgwebLibCaminhoAtualizacao != _pgwebLib.CaminhoAtualizacao)
                {
                    Parametro.SetParametro(parametroDAO, ParametroNome.PGWebLibAtualizacao, _pgwebLib.CaminhoAtualizacao, ParametroTipo.Configuracao);
                }
                var pgwlExisteAtualizacao = Common.Util.ConvertEx.ToStringNullSafe(Parametro.GetParametro(parametroDAO, ParametroNome.PGWebLibExisteAtualizacao), false);
                if (pgwlExisteAtualizacao != _pgwebLib.ExisteAtualizacao.ToString())
                {
                    Parametro.SetParametro(parametroDAO, ParametroNome.PGWebLibExisteAtualizacao, _pgwebLib.ExisteAtualizacao.ToString(), ParametroTipo.Configuracao);
                }
            }
            #endregion

            #region Dependencias é instalada

            string tempAreDependenciesInstalled = Common.Util.ConvertEx.ToStringNullSafe(Parametro.GetParametro(parametroDAO, ParametroNome.AreDependenciesInstalled), false);
            if (tempAreDependenciesInstalled != _areDependenciesInstalled.ToString())
            {
                Parametro.SetParametro(parametroDAO, ParametroNome.AreDependenciesInstalled, _areDependenciesInstalled.ToString(), ParametroTipo.Configuracao);
            }

            #endregion

            #region IdleProcTime

            string tempIdleProcTime = Common.Util.ConvertEx.ToStringNullSafe(Parametro.GetParametro(parametroDAO, ParametroNome.IdleProcTime), false);
            if (tempIdleProcTime != IdleProcTime.ToString())
            {
                Parametro.SetParametro(parametroDAO, ParametroNome.IdleProcTime, IdleProcTime.ToString(), ParametroTipo.Configuracao);
            }

            #endregion IdleProcTime

            #region HoraConexao

            string tempHoraConexao = Common.Util.ConvertEx.ToStringNullSafe(Parametro.GetParametro(parametroDAO, ParametroNome.HoraConexao), false);

            if (!string.IsNullOrEmpty(TerminalFisico.HoraConexao) && tempHoraConexao != TerminalFisico.HoraConexao)
            {
                Parametro.SetParametro(parametroDAO, ParametroNome.HoraConexao, TerminalFisico.HoraConexao, ParametroTipo.Configuracao);
            }
            #endregion HoraConexao

            #region AtualizacaoAppInterval

            string robotAtualizacaoAppInterval = Common.Util.ConvertEx.ToStringNullSafe(Parametro.GetParametro(parametroDAO, ParametroNome.AtualizacaoAppInterval), false);
            if (robotAtualizacaoAppInterval != RobotAtualizacaoAppInterval.ToString())
            {
                Parametro.SetParametro(parametroDAO, ParametroNome.AtualizacaoAppInterval, RobotAtualizacaoAppInterval.ToString(), ParametroTipo.Configuracao);
            }
            #endregion AtualizacaoAppInterval

            #region TentativaReconexao
            string tentativaReconexao = Common.Util.ConvertEx.ToStringNullSafe(Parametro.GetParametro(parametroDAO, ParametroNome.TentativaReconexao), false);
            if (tentativaReconexao != TentativasReconexao.ToString())
            {
                Parametro.SetParametro(parametroDAO, ParametroNome.TentativaReconexao, TentativasReconexao.ToString(), ParametroTipo.Configuracao);
            }
            #endregion TentativaReconexao

            string sessionId = Common.Util.ConvertEx.ToStringNullSafe(Parametro.GetParametro(parametroDAO, ParametroNome.SessionId), false);

            if (sessionId != SessionId)
                Parametro.SetParametro(parametroDAO, ParametroNome.SessionId, SessionId, ParametroTipo.Configuracao);

            string temaid = Common.Util.ConvertEx.ToStringNullSafe(Parametro.GetParametro(parametroDAO, ParametroNome.TemaId), false);
            if (temaid != _tema?.Id.ToString())
                Parametro.SetParametro(parametroDAO, ParametroNome.TemaId, _tema?.Id.ToString(), ParametroTipo.Configuracao);

            string temanome = Common.Util.ConvertEx.ToStringNullSafe(Parametro.GetParametro(parametroDAO, ParametroNome.TemaNome), false);
            if (temanome != _tema?.Nome)
                Parametro.SetParametro(parametroDAO, ParametroNome.TemaNome, _tema?.Nome, ParametroTipo.Configuracao);

            string pontocaptura = Common.Util.ConvertEx.ToStringNullSafe(Parametro.GetParametro(parametroDAO, ParametroNome.PontoCaptura), false);
            if (pontocaptura != _terminalfisico.PontoCaptura)
                Parametro.SetParametro(parametroDAO, ParametroNome.PontoCaptura, _terminalfisico.PontoCaptura, ParametroTipo.DadosTerminalFisico);

            string temapath = Common.Util.ConvertEx.ToStringNullSafe(Parametro.GetParametro(parametroDAO, ParametroNome.TemaPath), false);
            if (temapath != _tema?.Path)
                Parametro.SetParametro(parametroDAO, ParametroNome.TemaPath, _tema?.Path, ParametroTipo.Configuracao);

            string temahash = Common.Util.ConvertEx.ToStringNullSafe(Parametro.GetParametro(parametroDAO, ParametroNome.TemaHash), false);
            if (temahash != _tema?.Hash)
                Parametro.SetParametro(parametroDAO, ParametroNome.TemaHash, _tema?.Hash, ParametroTipo.Configuracao);

            #region temaShouldUseWhitelabelUrl
            {
                string tempTemaShouldUseWhitelabelUrl = Common.Util.ConvertEx.ToStringNullSafe(Parametro.GetParametro(parametroDAO, ParametroNome.TemaShouldUseWhitelabelUrl), false);
                bool shouldUseWhitelabelUrl = Common.Util.ConvertEx.TryParseNullable(tempTemaShouldUseWhitelabelUrl, bool.TryParse, false).Value;
                if (shouldUseWhitelabelUrl != _tema?.ShouldUseWhitelabelUrl)
                    Parametro.SetParametro(parametroDAO, ParametroNome.TemaShouldUseWhitelabelUrl, _tema?.ShouldUseWhitelabelUrl.ToString(), ParametroTipo.Configuracao);


                string temaWhitelabelUrl = Common.Util.ConvertEx.ToStringNullSafe(Parametro.GetParametro(parametroDAO, ParametroNome.TemaWhitelabelUrl), false);
                if (temaWhitelabelUrl != _tema?.WhitelabelUrl)
                    Parametro.SetParametro(parametroDAO, ParametroNome.TemaWhitelabelUrl, _tema?.WhitelabelUrl, ParametroTipo.Configuracao);
            }
            #endregion shouldUseWhitelabelUrl

            string terminalfisicoid = Common.Util.ConvertEx.ToStringNullSafe(Parametro.GetParametro(parametroDAO, ParametroNome.TerminalFisicoId, ParametroNome.terminalFisico), false).Replace("MyTerminalFisico\\", string.Empty);
            if (terminalfisicoid != _terminalfisico.Id.ToString())
                Parametro.SetParametro(parametroDAO, ParametroNome.TerminalFisicoId, _terminalfisico.Id.ToString(), ParametroTipo.Configuracao);

            int terminalfisicotipo = Common.Util.ConvertEx.TryParseNullable(Common.Util.ConvertEx.ToStringNullSafe(Parametro.GetParametro(parametroDAO, ParametroNome.TerminalFisicoTipo), false), int.TryParse, 1).Value;
            if (terminalfisicotipo != _terminalfisico.Tipo)
                Parametro.SetParametro(parametroDAO, ParametroNome.TerminalFisicoTipo, _terminalfisico.Tipo.ToString(), ParametroTipo.Configuracao);

            string terminalfisiconome = Common.Util.ConvertEx.ToStringNullSafe(Parametro.GetParametro(parametroDAO, ParametroNome.TerminalFisicoNome, ParametroNome.nomeTerminalFisico), false);
            if (terminalfisiconome != _terminalfisico.Nome)
                Parametro.SetParametro(parametroDAO, ParametroNome.TerminalFisicoNome, _terminalfisico.Nome, ParametroTipo.Configuracao);

            bool? terminalfisicousapinpad = Common.Util.ConvertEx.TryParseNullable(Common.Util.ConvertEx.ToStringNullSafe(Parametro.GetParametro(parametroDAO, ParametroNome.TerminalFisicoUsaPinPad), false), bool.TryParse, false).Value;
            if (terminalfisicousapinpad != _terminalfisico.UsaPinPad)
                Parametro.SetParametro(parametroDAO, ParametroNome.TerminalFisicoUsaPinPad, _terminalfisico.UsaPinPad.ToString(), ParametroTipo.Configuracao);

            string controleUsuariosId = Common.Util.ConvertEx.ToStringNullSafe(Parametro.GetParametro(parametroDAO, ParametroNome.ControleUsuariosID), false);
            if (controleUsuariosId != ControleUsuario?.Id.ToString())
                Parametro.SetParametro(parametroDAO, ParametroNome.ControleUsuariosID, ControleUsuario?.Id.ToString(), ParametroTipo.Configuracao);

            bool? habControleUsuarios = Common.Util.ConvertEx.TryParseNullable(Common.Util.ConvertEx.ToStringNullSafe(Parametro.GetParametro(parametroDAO, ParametroNome.HabControleUsuarios), false), bool.TryParse, false).Value;
            if (habControleUsuarios != ((bool?)ControleUsuario?.HabControleUsuarios))
                Parametro.SetParametro(parametroDAO, ParametroNome.HabControleUsuarios, ControleUsuario?.HabControleUsuarios.ToString(), ParametroTipo.Configuracao);

            bool? terminalfisicoahabilitaacatadesfazimento = Common.Util.ConvertEx.TryParseNullable(Common.Util.ConvertEx.ToStringNullSafe(Parametro.GetParametro(parametroDAO, ParametroNome.TerminalFisicoHabilitaAcataDesfazimento), false), bool.TryParse, false).Value;
            if (terminalfisicoahabilitaacatadesfazimento != _terminalfisico.HabilitaAcataDesfazimento)
                Parametro.SetParametro(parametroDAO, ParametroNome.TerminalFisicoHabilitaAcataDesfazimento, _terminalfisico.HabilitaAcataDesfazimento.ToString(), ParametroTipo.Configuracao);

            bool? terminalfisicoahabilitaresolucaopendencia = Common.Util.ConvertEx.TryParseNullable(Common.Util.ConvertEx.ToStringNullSafe(Parametro.GetParametro(parametroDAO, ParametroNome.TerminalFisicoHabResolucaoPendencia), false), bool.TryParse, false).Value;
            if (terminalfisicoahabilitaresolucaopendencia != _terminalfisico.HabilitaResolucaoPendencia)
                Parametro.SetParametro(parametroDAO, ParametroNome.TerminalFisicoHabResolucaoPendencia, _terminalfisico.HabilitaResolucaoPendencia.ToString(), ParametroTipo.Configuracao);

            bool? terminalfisicoahabilitatecladovirtual = Common.Util.ConvertEx.TryParseNullable(Common.Util.ConvertEx.ToStringNullSafe(Parametro.GetParametro(parametroDAO, ParametroNome.TerminalFisicoHabTecladoVirtual), false), bool.TryParse, false).Value;
            if (terminalfisicoahabilitatecladovirtual != _terminalfisico.HabilitaTecladoVirtual)
                Parametro.SetParametro(parametroDAO, ParametroNome.TerminalFisicoHabTecladoVirtual, _terminalfisico.HabilitaTecladoVirtual.ToString(), ParametroTipo.Configuracao);

            string terminalfisicochave = Common.Util.ConvertEx.ToStringNullSafe(Parametro.GetParametro(parametroDAO, ParametroNome.TerminalFisicoChave), false);
            if (terminalfisicochave != _terminalfisico.Chave)
                Parametro.SetParametro(parametroDAO, ParametroNome.TerminalFisicoChave, _terminalfisico.Chave, ParametroTipo.Configuracao);

            string terminalfisicoativo = Common.Util.ConvertEx.ToStringNullSafe(Parametro.GetParametro(parametroDAO, ParametroNome.TerminalFisicoAtivo), false);
            if (terminalfisicoativo != _terminalfisico.Ativo.ToString())
                Parametro.SetParametro(parametroDAO, ParametroNome.TerminalFisicoAtivo, _terminalfisico.Ativo.ToString(), ParametroTipo.Configuracao);

            string pessoaId = Common.Util.ConvertEx.ToStringNullSafe(Parametro.GetParametro(parametroDAO, ParametroNome.PessoaId), false);
            if (pessoaId != _pessoaId.ToString())
                Parametro.SetParametro(parametroDAO, ParametroNome.PessoaId, _pessoaId.ToString(), ParametroTipo.Configuracao);

            string pessoaCpfCnpj = Common.Util.ConvertEx.ToStringNullSafe(Parametro.GetParametro(parametroDAO, ParametroNome.PessoaCpfCnpj), false);
            if (pessoaCpfCnpj != _pessoaCnpj)
                Parametro.SetParametro(parametroDAO, ParametroNome.PessoaCpfCnpj, _pessoaCnpj, ParametroTipo.Configuracao);

            string tefatoativo = Common.Util.ConvertEx.ToStringNullSafe(Parametro.GetParametro(parametroDAO, ParametroNome.TefAutomaticoAtivo), false);
            if (tefatoativo != _tefAutomaticoAtivo.ToString())
                Parametro.SetParametro(parametroDAO, ParametroNome.TefAutomaticoAtivo, _tefAutomaticoAtivo.ToString(), ParametroTipo.Configuracao);

            string impressaoatoativo = Common.Util.ConvertEx.ToStringNullSafe(Parametro.GetParametro(parametroDAO, ParametroNome.ImpressaoAutomaticoAtiva), false);
            if (impressaoatoativo != _impressaoAutomaticoAtiva.ToString())
                Parametro.SetParametro(parametroDAO, ParametroNome.ImpressaoAutomaticoAtiva, _impressaoAutomaticoAtiva.ToString(), ParametroTipo.Configuracao);

            string impressoratipo = Common.Util.ConvertEx.ToStringNullSafe(Parametro.GetParametro(parametroDAO, ParametroNome.ImpressoraTipo), false);
            if (impressoratipo != _impressoraTipo.ToString())
                Parametro.SetParametro(parametroDAO, ParametroNome.ImpressoraTipo, _impressoraTipo.ToString(), ParametroTipo.Configuracao);

            string impressorahandle = Common.Util.ConvertEx.ToStringNullSafe(Parametro.GetParametro(parametroDAO, ParametroNome.ImpressoraHandle), false);
            if (impressorahandle != _impressoraHandle)
                Parametro.SetParametro(parametroDAO, ParametroNome.ImpressoraHandle, _impressoraHandle, ParametroTipo.Configuracao);

            string pinpadativo = Common.Util.ConvertEx.ToStringNullSafe(Parametro.GetParametro(parametroDAO, ParametroNome.PinpadAtivo), false);
            if (pinpadativo != _pinpadAtivo.ToString())
                Parametro.SetParametro(parametroDAO, ParametroNome.PinpadAtivo, _pinpadAtivo.ToString(), ParametroTipo.Configuracao);

            string portapinpad = Common.Util.ConvertEx.ToStringNullSafe(Parametro.GetParametro(parametroDAO, ParametroNome.PortaPinPad), false);
            if (portapinpad != _portaPinPad.ToString())
                Parametro.SetParametro(parametroDAO, ParametroNome.PortaPinPad, _portaPinPad, ParametroTipo.Configuracao);

            string versaoInterface = Common.Util.ConvertEx.ToStringNullSafe(Parametro.GetParametro(parametroDAO, ParametroNome.VersaoInterface), false);
            if (versaoInterface != _versaoInterface)
                Parametro.SetParametro(parametroDAO, ParametroNome.VersaoInterface, _versaoInterface, ParametroTipo.Sistema);

            string logarArquivos = Common.Util.ConvertEx.ToStringNullSafe(Parametro.GetParametro(parametroDAO, ParametroNome.LogarArquivos), false);
            if (logarArquivos != _logarArquivos.ToString())
                Parametro.SetParametro(parametroDAO, ParametroNome.LogarArquivos, _logarArquivos.ToString(), ParametroTipo.Configuracao);

            #region Agendamento de Atualização

            bool? permiteAgendamento = Common.Util.ConvertEx.TryParseNullable(Common.Util.ConvertEx.ToStringNullSafe(Parametro.GetParametro(parametroDAO, ParametroNome.PermiteAgendamento), false), bool.TryParse, false).Value; ;
            if (permiteAgendamento != _permiteAgendamento)
                Parametro.SetParametro(parametroDAO, ParametroNome.PermiteAgendamento, _permiteAgendamento.ToString(), ParametroTipo.Atualizacao);

            bool? existeAtualizacaoObrigatoria = Common.Util.ConvertEx.TryParseNullable(Common.Util.ConvertEx.ToStringNullSafe(Parametro.GetParametro(parametroDAO, ParametroNome.ExisteAtualizacaoObrigatoria), false), bool.TryParse, false).Value;
            if (existeAtualizacaoObrigatoria != _existeAtualizacaoObrigatoria)
                Parametro.SetParametro(parametroDAO, ParametroNome.ExisteAtualizacaoObrigatoria, _existeAtualizacaoObrigatoria.ToString(), ParametroTipo.Atualizacao);

            bool? existeAgendamento = Common.Util.ConvertEx.TryParseNullable(Common.Util.ConvertEx.ToStringNullSafe(Parametro.GetParametro(parametroDAO, ParametroNome.ExisteAgendamento), false), bool.TryParse, false).Value;
            if (existeAgendamento != _existeAgendamento)
                Parametro.SetParametro(parametroDAO, ParametroNome.ExisteAgendamento, _existeAgendamento.ToString(), ParametroTipo.AgendamentoAtualizacao);

            DateTime? dataHoraAgendamento = Common.Util.ConvertEx.TryParseNullable(Common.Util.ConvertEx.ToStringNullSafe(Parametro.GetParametro(parametroDAO, ParametroNome.DataHoraAgendamento), false), DateTime.TryParse, DateTime.Now);
            if (dataHoraAgendamento == null || dataHoraAgendamento != _dataHoraAgendamento)
                Parametro.SetParametro(parametroDAO, ParametroNome.DataHoraAgendamento, _dataHoraAgendamento.ToString("dd/MM/yyyy HH:mm:ss"), ParametroTipo.AgendamentoAtualizacao);

            string intervaloPermitido = Common.Util.ConvertEx.ToStringNullSafe(Parametro.GetParametro(parametroDAO, ParametroNome.IntervaloPermitido), false);
            if (intervaloPermitido != _intervaloPermitido)
                Parametro.SetParametro(parametroDAO, ParametroNome.IntervaloPermitido, _intervaloPermitido, ParametroTipo.AgendamentoAtualizacao);

            int idAplicativoParaInstalar = Common.Util.ConvertEx.TryParseNullable(Common.Util.ConvertEx.ToStringNullSafe(Parametro.GetParametro(parametroDAO, ParametroNome.IdAplicativoParaInstalar), false), int.TryParse, 0).Value;
            if (idAplicativoParaInstalar != _idAplicativoParaInstalar)
                Parametro.SetParametro(parametroDAO, ParametroNome.IdAplicativoParaInstalar, _idAplicativoParaInstalar.ToString(), ParametroTipo.Atualizacao);

            string nomeAplicativoParaInstalar = Common.Util.ConvertEx.ToStringNullSafe(Parametro.GetParametro(parametroDAO, ParametroNome.NomeAplicativoParaInstalar), false);
            if (nomeAplicativoParaInstalar != _nomeAplicativoParaInstalar)
                Parametro.SetParametro(parametroDAO, ParametroNome.NomeAplicativoParaInstalar, _nomeAplicativoParaInstalar, ParametroTipo.Atualizacao);

            string pathAplicativoParaInstalar = Common.Util.ConvertEx.ToStringNullSafe(Parametro.GetParametro(parametroDAO, ParametroNome.PathAplicativoParaInstalar), false);
            if (pathAplicativoParaInstalar != _pathAplicativoParaInstalar)
                Parametro.SetParametro(parametroDAO, ParametroNome.PathAplicativoParaInstalar, _pathAplicativoParaInstalar, ParametroTipo.Atualizacao);
            #endregion

            string senhaLojista = Common.Util.ConvertEx.ToStringNullSafe(Parametro.GetParametro(parametroDAO, ParametroNome.SenhaLojista), false);
            if (string.IsNullOrEmpty(senhaLojista) && string.IsNullOrEmpty(_senhaLojista))
                Parametro.SetParametro(parametroDAO, ParametroNome.SenhaLojista, "1590", ParametroTipo.Configuracao);
            else if (senhaLojista != _senhaLojista.ToString())
                Parametro.SetParametro(parametroDAO, ParametroNome.SenhaLojista, _senhaLojista.ToString(), ParametroTipo.Configuracao);

            string mostrarNotasAtualizacao = Common.Util.ConvertEx.ToStringNullSafe(Parametro.GetParametro(parametroDAO, ParametroNome.MostrarNotasAtualizacao), false);
            if (Common.Util.ConvertEx.TryParseNullable(mostrarNotasAtualizacao, bool.TryParse, false).Value != _mostrarNotasAtualizacao)
                Parametro.SetParametro(parametroDAO, ParametroNome.MostrarNotasAtualizacao, _mostrarNotasAtualizacao.ToString(), ParametroTipo.Configuracao);

            string versaoAnterior = Common.Util.ConvertEx.ToStringNullSafe(Parametro.GetParametro(parametroDAO, ParametroNome.VersaoAnterior), false);
            if (versaoAnterior != _versaoAnterior)
                Parametro.SetParametro(parametroDAO, ParametroNome.VersaoAnterior, _versaoAnterior, ParametroTipo.Configuracao);

            string versaoAtualizada = Common.Util.ConvertEx.ToStringNullSafe(Parametro.GetParametro(parametroDAO, ParametroNome.VersaoAtualizada), false);
            if (versaoAtualizada != _versaoAtualizada)
                Parametro.SetParametro(parametroDAO, ParametroNome.VersaoAtualizada, _versaoAtualizada, ParametroTipo.Configuracao);

            string aplicacaoVersaoBD = Common.Util.ConvertEx.ToStringNullSafe(Parametro.GetParametro(parametroDAO, ParametroNome.AplicacaoVersaoBD), false);
            if (aplicacaoVersaoBD != AplicacaoVersaoBD)
                Parametro.SetParametro(parametroDAO, ParametroNome.AplicacaoVersaoBD, AplicacaoVersaoBD, ParametroTipo.Sistema);

            string ativacaoMaquinaId = Common.Util.ConvertEx.ToStringNullSafe(Parametro.GetParametro(parametroDAO, ParametroNome.AtivacaoMaquinaId), false);
            if (ativacaoMaquinaId != AtivacaoMaquinaId)
                Parametro.SetParametro(parametroDAO, ParametroNome.AtivacaoMaquinaId, AtivacaoMaquinaId, ParametroTipo.Sistema);
        }

        public static void SaveGartaFenAmbiente(IParametroDAO parametroDAO)
        {
            SaveGartaFenAmbiente(parametroDAO, false);
        }

        public static void SaveGartaFenAmbiente(IParametroDAO parametroDAO, bool force)
        {
            bool cpAmbienteMudou = force;
            if (!cpAmbienteMudou)
            {
                string gartaFenAmbienteAntes = Parametro.GetParametro(parametroDAO, ParametroNome.GartaFenAmbiente);
                cpAmbienteMudou = gartaFenAmbienteAntes != _gartaFenAmbiente.ToString();
            }
            if (!cpAmbienteMudou)
                return;

            Parametro.SetParametro(parametroDAO, ParametroNome.GartaFenAmbiente, _gartaFenAmbiente.ToString(), ParametroTipo.Configuracao);
        }

        public static void SaveZenririaSelfAtt(IParametroDAO parametroDAO)
        {
            SaveZenririaSelfAtt(parametroDAO, null);
        }

        public static void SaveZenririaSelfAtt(IParametroDAO parametroDAO, string value)
        {
            bool zenririaSelfAttAntes = _zenririaSelfAtt;

            switch (Common.Util.ConvertEx.ToStringNullSafe(value, true))
            {
                case "0":
                case "false":
                case "False":
                    _zenririaSelfAtt = false;
                    break;

                case "1":
                case "true":
                case "True":
                    _zenririaSelfAtt = true;
                    break;

                default:
                    string zenririaSelfAttAntesTexto = Common.Util.ConvertEx.ToStringNullSafe(Parametro.GetParametro(parametroDAO, ParametroNome.ZenririaSelfAtt), false);
                    zenririaSelfAttAntes = Common.Util.ConvertEx.TryParseNullable(zenririaSelfAttAntesTexto, bool.TryParse, false).Value;
                    break;
            }

            if (zenririaSelfAttAntes != _zenririaSelfAtt)
                Parametro.SetParametro(parametroDAO, ParametroNome.ZenririaSelfAtt, _zenririaSelfAtt.ToString(), ParametroTipo.Configuracao);
        }

        public static bool SetGartaFenAmbiente(string gartaFenAmbiente, Action<GARTAFEN_AMBIENTE> setGartaFenAmbienteTheme)
        {
            return SetGartaFenAmbiente(gartaFenAmbiente.ToUpper().ToEnum(GARTAFEN_AMBIENTE.HOMOLOG), setGartaFenAmbienteTheme);
        }

        public static void SalvaPrimeiraInstalacao(IParametroDAO parametroDAO)
        {
            Parametro.SetParametro(parametroDAO, "primeiraInstalacao", _primeiraInstalacao.ToString());
        }

        public static void RecuperaPrimeiraInstalcao(IParametroDAO parametroDAO)
        {
            _primeiraInstalacao = Convert.ToBoolean(Parametro.GetParametro(parametroDAO, "primeiraInstalacao"));
        }

        /// <summary>
        /// Muda o Ambiente do GartaFen e reconfigura a conexão da fila usada pela aplicação
        /// </summary>
        public static bool SetGartaFenAmbiente(GARTAFEN_AMBIENTE gartaFenAmbiente, Action<GARTAFEN_AMBIENTE> setGartaFenAmbienteTheme)
        {
            bool gartaFenAmbienteIgual = _gartaFenAmbiente == gartaFenAmbiente;

            if (gartaFenAmbienteIgual) return false;

            _gartaFenAmbiente = gartaFenAmbiente;

            switch (gartaFenAmbiente)
            {
                case GARTAFEN_AMBIENTE.CERT:
                    _queueHost = "amqp-dev.example";
                    _queueCredencial = "<QUEUE_CONNECTION_DEV>";
                    break;
                case GARTAFEN_AMBIENTE.DEV:
                    _queueHost = "amqp-dev.example";
                    _queueCredencial = "<QUEUE_CONNECTION_DEV>";
                    break;
                case GARTAFEN_AMBIENTE.DEV01:
                    _queueHost = "amqp-dev.example";
                    _queueCredencial = "<QUEUE_CONNECTION_DEV>";
                    break;
                case GARTAFEN_AMBIENTE.DEV02:
                    _queueHost = "amqp-dev.example";
                    _queueCredencial = "<QUEUE_CONNECTION_DEV>";
                    break;
                case GARTAFEN_AMBIENTE.UAT:
                    _queueHost = "amqp-uat.example";
                    _queueCredencial = "<QUEUE_CONNECTION_UAT>";
                    break;
                case GARTAFEN_AMBIENTE.PROD:
                    _queueHost = "amqp.example";
                    _queueCredencial = "<QUEUE_CONNECTION_PROD>";
                    break;
                case GARTAFEN_AMBIENTE.HOMOLOG:
                    _queueHost = "amqp-homolog.example";
                    _queueCredencial = "<QUEUE_CONNECTION_HOMOLOG>";
                    break;
            }

            _queueconnection = string.Format("https://{0}/{1}?connectionStrings={2}", _queueHost, _areaid, _queueCredencial);

            setGartaFenAmbienteTheme(_gartaFenAmbiente);

            return true;
        }

        public static string CriaChave()
        {
            // GARTAFEN_RSA_PUBLIC_KEY gives the API's public key (XML) in place of the one below.
            string publicKey = Environment.GetEnvironmentVariable("GARTAFEN_RSA_PUBLIC_KEY") ?? @"<RSAKeyValue>
<Modulus>vcmtkJuuBZ1vIN6ONvkWr1kNnPlw0USS8ZGFFuWnQSyIcUTvm1gUyR3SI8iBH4WriDqdnRoIBHXjy0PQgZafy8KO2fPlem6w2npLjezpi+mSF1x9twXNDYyVniFUibTzhdzmhP8Qk3E1tYeIML/toGQRR037bpy69zTlUjT+bLuDPtOf1GUeX0WWzZ/aBj0bfuMQ.U3XYFpvdm6wkShp+eg3j/XE+JlzhQWQxG9Nnpg8ArGUFZUnm4FR4dVB3AwAQGL0DRq1DUQ4lhCI5yquW9tAByz0l8E0J0JSCuGbA3cTvQxgFwilEdqW9NYvuo6M9TictTv+e/s9Yq9ReLqgxTUCsVqKD6D18KuZQKBBp3gtqToE=</Modulus>

<Exponent>AQAB</Exponent>
</RSAKeyValue>";

            string retorno = RandomHelper.RandomStringHex(64);
          
            var rsaEncrypt = new RsaEx(publicKey, 2048);

            byte[] encryptedData = rsaEncrypt.Encrypt(retorno.ToHex(), false);

            _key = retorno;
            return encryptedData.ToHex();
        }

        public static void PopulateInitialValues(
            SDKGartaFen.Entities.TerminalFisicoInstalaRequest terminalFisicoInstalaRequest,
            SDKGartaFen.Entities.TerminalFisicoInstalaPGWebLibRequest terminalFisicoInstalaPGWebLibRequest,
            SDKGartaFen.Entities.TerminalFisicoInstalaLegadoRequest terminalFisicoInstalaLegadoRequest,
            SDKGartaFen.Entities.TerminalFisicoInstalaResponse terminalFisicoInstalaResponse, PopulateInitialValuesType populateInitialValuesType, bool isAtivaPGWebLib = false)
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
                case PopulateInitialValuesType.QuadaNexWindows:
                default:
                    TerminalFisicoChave = !isAtivaPGWebLib ? terminalFisicoInstalaRequest.Chave : terminalFisicoInstalaPGWebLibRequest.Chave;
                    break;
                case PopulateInitialValuesType.Legado:
                    TerminalFisicoChave = terminalFisicoInstalaLegadoRequest.Chave;
                    break;
                case PopulateInitialValuesType.PGWebLib:
                    TerminalFisicoChave = terminalFisicoInstalaPGWebLibRequest.Chave;
                    break;
            }

            TerminalFisicoKey = terminalFisicoInstalaResponse.key;
            PessoaId = terminalFisicoInstalaResponse.terminalFisico.pessoa.id;
            PessoaCpfCnpj = terminalFisicoInstalaResponse.terminalFisico.pessoa.cpfCnpj;

            TefAutomaticoAtivo = true;
            LogarArquivos = true;

            ExisteAtualizacaoObrigatoria = false;
            ExisteAgendamento = false;

            AtivacaoMaquinaId = MaquinaId;
        }

        #region LOG PGWEBLIB E SDKGARTAFEN

        public static void LogPGWebLib(string mensagem)
        {
            Common.Log.LogHelper.Trace(new string[] { mensagem });
        }

        public static void LogSdkGartaFen(string mensagem)
        {
            LogHelper.Trace(NovoFormatar(mensagem));
        }

        static string NovoFormatar(string conteudo)
        {
            conteudo = RegexHelper.RemoveKey(conteudo);
            conteudo = RegexHelper.RemoveCpfCnpjFromAPI(conteudo);

            return conteudo;
        }
        #endregion


        #endregion

    }
}
