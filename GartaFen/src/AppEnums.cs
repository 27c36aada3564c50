/// <summary>
/// How a capture window was left (WindowMessageMonitor, CaptureWindow).
/// </summary>
public enum CaptureResult
{
    None,
    Aborted,
    Cancelled
}

/// <summary>
/// Options checked by UsersViewModel.CheckPermission; the values are the ones its switch names.
/// </summary>
public enum UserAction
{
    TelaPadrao = 0,
    OpSistemaAtualizar = 1,
    OpSistemaLoja = 2,
    OpSistemaConfiguracoes = 3,
    OpSistemaSobre = 4,
    TelaAdmPerifericos = 5,
    OpSistemaSair = 6,
    RdTransacoes = 7,
    OpBalcaoReimprimir = 8
}

/// <summary>
/// Actions of the settings screen checked by UsersViewModel.CheckPermission. They follow the
/// UserAction values, so the permission check takes them by its default branch (full profile only).
/// </summary>
public enum CaixaAcaoUsuario
{
    AccessPinPad = 9,
    VendorPassword,
    PrinterSettings,
    UserControlHabilitation,
    CreateConfiguration,
    AccessResetPinpad
}

/// <summary>
/// Status stored in Usuarios.Status.
/// </summary>
public enum StatusUsuario : byte
{
    Inativo = 0,
    Ativo = 1
}
