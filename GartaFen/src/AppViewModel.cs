using BO.GartaFen.Services;

class AppViewModel : GartaFen.Base.ViewModels.ViewModelBase
{
    /// <summary>
    /// Indica se o programa está rodando em modo debug
    /// </summary>
    public bool IsDebug
    {
        // Exposes the application-wide debug flag for binding; read-only.
        get { return Aplicacao.IsDebug; }
    }
}
