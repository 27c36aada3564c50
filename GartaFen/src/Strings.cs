/// <summary>
/// Text resources of the activation, settings and dependency screens. No resource file ships with the code: each name comes back as its own text.
/// </summary>
internal static class Strings
{
    /// <summary>
    /// nameof is fixed at compile time, so each property returns a constant with no lookup or
    /// culture involved, and its text is never null or empty. Renaming a property also changes the
    /// text it shows.
    /// </summary>
    internal static string SelecionaAmbienteSDKGartaFenGartaFen => nameof(SelecionaAmbienteSDKGartaFenGartaFen);
    internal static string TITULO_WINDOW_QUESTION => nameof(TITULO_WINDOW_QUESTION);
    internal static string TextoTituloAtivacaoPGWeb => nameof(TextoTituloAtivacaoPGWeb);
    internal static string TextoTituloAtivacaoPGWebLib => nameof(TextoTituloAtivacaoPGWebLib);
    /// <summary>
    /// The Checked and Unchecked pair give distinct texts,
    /// "TextoTooltipAtivacaoPGWebLibCheckBoxChecked" and
    /// "TextoTooltipAtivacaoPGWebLibCheckBoxUnchecked", so a tooltip chosen by the box's state
    /// still changes when the box toggles.
    /// </summary>
    internal static string TextoTooltipAtivacaoPGWebLibCheckBoxChecked => nameof(TextoTooltipAtivacaoPGWebLibCheckBoxChecked);
    internal static string TextoTooltipAtivacaoPGWebLibCheckBoxUnchecked => nameof(TextoTooltipAtivacaoPGWebLibCheckBoxUnchecked);
    internal static string TextoTooltipConfigTefAutomaticoCheckBoxChecked => nameof(TextoTooltipConfigTefAutomaticoCheckBoxChecked);
    internal static string TextoTooltipConfigTefAutomaticoCheckBoxUnchecked => nameof(TextoTooltipConfigTefAutomaticoCheckBoxUnchecked);
    /// <summary>
    /// WindowDependenciaErro1 to WindowDependenciaErro3 differ only in their final digit, so each
    /// message shown is its own name, for example "WindowDependenciaErro2".
    /// </summary>
    internal static string WindowDependenciaErro1 => nameof(WindowDependenciaErro1);
    internal static string WindowDependenciaErro2 => nameof(WindowDependenciaErro2);
    internal static string WindowDependenciaErro3 => nameof(WindowDependenciaErro3);
    internal static string WindowDependenciaErroBotaoNao => nameof(WindowDependenciaErroBotaoNao);
    internal static string WindowDependenciaErroBotaoSim => nameof(WindowDependenciaErroBotaoSim);
    internal static string WindowDependenciaSucesso => nameof(WindowDependenciaSucesso);
}
