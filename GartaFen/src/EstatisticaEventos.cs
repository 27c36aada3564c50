/*
 * Gives the screens' statistics events fixed ids: three static classes hold int constants and an
 * enum holds more, each taken from the tag of the matching screen, timer or button, so callers
 * pass plain numbers.
 */
using static Estatistica.Valores.TagsEstatistica;

// Statistics ids the screens pass to LogicaEstatistica.AdicionaEvento: each is the tag of 007's
// TagsEstatistica.Tags for the same screen or button.

internal static class TipoEvento
{
    /// <summary>
    /// The int casts keep these compile-time constants, usable in switch cases and attribute
    /// arguments.
    /// </summary>
    public const int AbriuTelaPrincipal = (int)Tags.ESTAT_VIEWPRINCIPAL;
    public const int AbriuTelaTexto = (int)Tags.ESTAT_VIEWTEXTINPUT;
    /// <summary>
    /// Closing a screen reuses that screen's TIMER tag, pairing it with the opening tag above.
    /// </summary>
    public const int FechouTelaTexto = (int)Tags.ESTAT_TIMERVWTEXTINPUT;
    public const int AbriuTelaTransacoes = (int)Tags.ESTAT_VIEWTRANSACOES;
    public const int FechouTelaTransacoes = (int)Tags.ESTAT_TIMERVWTRANSACOES;
    public const int PortalTransparenciaAcessou = (int)Tags.ESTAT_BTNACESSAPORTAL;
    public const int PrincipalViewToggleButtonConfigurações = (int)Tags.ESTAT_BTNCONFIG;
    public const int PrincipalViewToggleButtonTransacoes = (int)Tags.ESTAT_BTNTRANSACOES;
}

/// <summary>
/// Opening and dismissing the info-text screen.
/// </summary>
internal static class Eventos
{
    public const int Mensagem = (int)Tags.ESTAT_VIEWINFOTEXT;
    public const int MensagemDispensada = (int)Tags.ESTAT_TIMERVWINFOTEXT;
}

/// <summary>
/// Button and checkbox taps on the transactions screen.
/// </summary>
internal static class EventoContador
{
    public const int PAE_AtualizarListaPedidosDeVendaBotao = (int)Tags.ESTAT_BTNATUALIZATRANSACOES;
    public const int PAE_ContinuarPagamentoExternoBotao = (int)Tags.ESTAT_BTNCONTINUARTRANSACOES;
    public const int PAE_ExibirTransacoesPendentesCheck = (int)Tags.ESTAT_CKBTRANSACOES;
}

/// <summary>
/// The members reuse tag values, so a member and its tag stand for the same statistics id.
/// </summary>
internal enum GARTAFEN_EVENTOS
{
    EXECUTANDO_TELA_ATIVACAO = Tags.ESTAT_VIEWATIVATERMINAL,
    TERMINAL_ABERTO = Tags.ESTAT_TIMERVWATIVATER,
    SELECIONANDO_AMBIENTE_GARTAFEN = Tags.ESTAT_INPUTAMBIENTE,
    SAINDO_GARTAFEN = Tags.ESTAT_BTNXCLOSE,
    EXECUTANDO_TELA_CONFIGURACAO = Tags.ESTAT_VIEWCONFIG,
    FECHANDO_TELA_CONFIGURACAO = Tags.ESTAT_TIMERVWCONFIG,
    ABRINDO_CONTROLE_USUARIOS = Tags.ESTAT_BTNCONTROLEUSUARIOS,
    EXECUTANDO_TELA_CONTROLE_USUARIOS = Tags.ESTAT_VIEWCONTROLEUSUARIOS,
    FECHANDO_TELA_CONTROLE_USUARIOS = Tags.ESTAT_TIMERVWCONTROLEUSUARIOS
}
