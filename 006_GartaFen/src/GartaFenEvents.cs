using Common.Log;

/// <summary>
/// Marks in the log when the payment library's screen is free for the operator (after the start)
/// and when a payment or a file request takes it.
/// </summary>
internal static class GartaFenEvents
{
    public static void TelaHabilitarZenriria() => LogHelper.Trace("Tela Zenriria habilitada");

    public static void TelaDesabilitarZenriria() => LogHelper.Trace("Tela Zenriria desabilitada");
}
