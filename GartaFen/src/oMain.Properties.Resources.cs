/*
 * Keeps the settings screen's texts as properties of a static class, and each getter returns the
 * property's own name through nameof. The values are therefore compile-time constants, with no
 * lookup, culture or failure path. Callers read them as plain strings. No property holds state or
 * depends on the order of calls.
 */
namespace oMain.Properties
{
    /// <summary>
    /// Text resources of the settings screen. No resource file ships with the code: each name comes back as its own text.
    /// </summary>
    internal static class Resources
    {
        /// <summary>
        /// Because the compiler resolves nameof, renaming any property here also renames the text
        /// it yields. A text such as "AlteracoesNaoRegistradas" appears exactly as the identifier,
        /// with no spaces.
        /// </summary>
        internal static string AlteracoesNaoRegistradas => nameof(AlteracoesNaoRegistradas);
        internal static string AlterarSenhaLojista => nameof(AlterarSenhaLojista);
        internal static string BuscandoSenhaLojista => nameof(BuscandoSenhaLojista);
        internal static string CPC06 => nameof(CPC06);
        internal static string ConectandoImpressora => nameof(ConectandoImpressora);
        internal static string ConfiguracoesSalvasComSucesso => nameof(ConfiguracoesSalvasComSucesso);
        internal static string ConfirmandoSenha => nameof(ConfirmandoSenha);
        internal static string DST24 => nameof(DST24);
        internal static string DependenciasInstaladas => nameof(DependenciasInstaladas);
        internal static string DependenciasJaInstaladas => nameof(DependenciasJaInstaladas);
        internal static string Erro => nameof(Erro);
        internal static string ErroInstalandoDependencias => nameof(ErroInstalandoDependencias);
        internal static string FalhaInesperadaConectarImpressora => nameof(FalhaInesperadaConectarImpressora);
        internal static string FalhaSalvarAlteracoes => nameof(FalhaSalvarAlteracoes);
        internal static string InformeNovaSenhaLojista => nameof(InformeNovaSenhaLojista);
        /// <summary>
        /// InformeSenha, InformeSenhaAtual and InformeNovaSenhaLojista are separate members with
        /// distinct texts. Each getter runs again on every read but returns the same constant
        /// string each time.
        /// </summary>
        internal static string InformeSenha => nameof(InformeSenha);
        internal static string InformeSenhaAtual => nameof(InformeSenhaAtual);
        internal static string InformeUmEnderecoIP => nameof(InformeUmEnderecoIP);
        internal static string InstalacaoDependenciasCancelada => nameof(InstalacaoDependenciasCancelada);
        internal static string InstalandoDependencias => nameof(InstalandoDependencias);
        internal static string InstalandoDependenciasProcessoDemora => nameof(InstalandoDependenciasProcessoDemora);
        internal static string InstalarDependencias => nameof(InstalarDependencias);
        /// <summary>
        /// The prefix is part of the text, so LOGO_Sim yields "LOGO_Sim" rather than "Sim",
        /// underscore included. The same holds for the other LOGO_ members.
        /// </summary>
        internal static string LOGO_EnderecoIP => nameof(LOGO_EnderecoIP);
        internal static string LOGO_NOK => nameof(LOGO_NOK);
        internal static string LOGO_Nao => nameof(LOGO_Nao);
        internal static string LOGO_OK => nameof(LOGO_OK);
        internal static string LOGO_PortaCOM => nameof(LOGO_PortaCOM);
        internal static string LOGO_PortaWindows => nameof(LOGO_PortaWindows);
        internal static string LOGO_Sim => nameof(LOGO_Sim);
        internal static string Mensagens_Erro => nameof(Mensagens_Erro);
        internal static string ModuloInstalado => nameof(ModuloInstalado);
        internal static string ModuloNaoEncontrado_Ativador => nameof(ModuloNaoEncontrado_Ativador);
        internal static string ModuloNaoEncontrado_Erro => nameof(ModuloNaoEncontrado_Erro);
        internal static string ModuloProtecao => nameof(ModuloProtecao);
        internal static string NomeAutomacao => nameof(NomeAutomacao);
        internal static string ObservacaoLiberarNovoTerminal => nameof(ObservacaoLiberarNovoTerminal);
        /// <summary>
        /// The Printing_ members also keep their underscore in the returned text, giving
        /// "Printing_Date", for example.
        /// </summary>
        internal static string Printing_Content => nameof(Printing_Content);
        internal static string Printing_Date => nameof(Printing_Date);
        internal static string Printing_Reference => nameof(Printing_Reference);
        internal static string SairAplicativo => nameof(SairAplicativo);
        /// <summary>
        /// SalvarOk and ConfiguracoesSalvasComSucesso are different names, so they return different
        /// strings even when read in the same place.
        /// </summary>
        internal static string SalvarOk => nameof(SalvarOk);
        internal static string Selecionar => nameof(Selecionar);
        internal static string Selecionar_Impressora => nameof(Selecionar_Impressora);
        internal static string SelecioneUmTipoDeImpressora => nameof(SelecioneUmTipoDeImpressora);
        internal static string SelecioneUmaImpressora => nameof(SelecioneUmaImpressora);
        internal static string SelecioneUmaPorta => nameof(SelecioneUmaPorta);
        /// <summary>
        /// nameof keeps the "ã" of this identifier, so, unlike its neighbours, this text is not
        /// plain ASCII.
        /// </summary>
        internal static string SemConexãoInternetInstalandoDependencias => nameof(SemConexãoInternetInstalandoDependencias);
        internal static string SenhaIncorretaLojista => nameof(SenhaIncorretaLojista);
        internal static string Sucesso => nameof(Sucesso);
        internal static string Testando_Ips => nameof(Testando_Ips);
        internal static string TestarIp => nameof(TestarIp);
        internal static string TestarIpErro => nameof(TestarIpErro);
        internal static string TestarIpNenhumaConf => nameof(TestarIpNenhumaConf);
        internal static string TestarIpSucessoConf => nameof(TestarIpSucessoConf);
        /// <summary>
        /// No two names in the class match, so TestarIpSucessoConf and TestarIpSucessoDetalhes come
        /// back as two different strings.
        /// </summary>
        internal static string TestarIpSucessoDetalhes => nameof(TestarIpSucessoDetalhes);
        internal static string TestarPinpadErroMsg => nameof(TestarPinpadErroMsg);
        internal static string TestarPinpadOkMsg => nameof(TestarPinpadOkMsg);
        internal static string TestarPinpadOkTitle => nameof(TestarPinpadOkTitle);
        internal static string TesteConexaoImpressora => nameof(TesteConexaoImpressora);
        /// <summary>
        /// Title_Erros and Title_Ips keep their prefix and underscore, returning "Title_Erros" and
        /// "Title_Ips".
        /// </summary>
        internal static string Title_Erros => nameof(Title_Erros);
        internal static string Title_Ips => nameof(Title_Ips);
        internal static string ValidandoSenha => nameof(ValidandoSenha);
        internal static string VersaoInstalada => nameof(VersaoInstalada);
        /// <summary>
        /// ZerarTerminal, ZerarTerminalErro, ZerarTerminalErroMsg and ZerarTerminalOk share a
        /// prefix but yield four distinct texts. ZeroTerminalMotive spells the prefix differently
        /// and returns it as written.
        /// </summary>
        internal static string ZerarTerminal => nameof(ZerarTerminal);
        internal static string ZerarTerminalErro => nameof(ZerarTerminalErro);
        internal static string ZerarTerminalErroMsg => nameof(ZerarTerminalErroMsg);
        internal static string ZerarTerminalOk => nameof(ZerarTerminalOk);
        internal static string ZeroTerminalMotive => nameof(ZeroTerminalMotive);
    }
}
