using System;

/// <summary>
/// Values an installer leaves in the user's environment for an automatic start. A value that is
/// missing or cannot be read comes back empty.
/// </summary>
internal static class AmbienteDefaults
{
    public static void GetCodigoAtivacao(out string codigo) => codigo = Le("PDV_ID");

    public static void GetIdLegado(out string idLegado) => idLegado = Le("PDV_ID");

    public static void GetGARTAFEN_AMBIENTE(out string ambiente) => ambiente = Le("GARTAFEN_AMBIENTE");

    public static void GetToken(out string token) => token = Le("PDV_ID");

    private static string Le(string nome)
    {
        try
        {
            return Environment.GetEnvironmentVariable(nome, EnvironmentVariableTarget.User) ?? string.Empty;
        }
        catch (System.Security.SecurityException)
        {
            return string.Empty;
        }
    }
}
