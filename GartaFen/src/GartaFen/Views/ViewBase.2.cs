using BO.GartaFen.Services;
using System.Windows;

namespace GartaFen.Views
{
    /// <summary>
    /// Janela base com acesso ao SDK do GartaFen
    /// </summary>
    public class ViewBase : Window
    {
        public SDKGartaFen.SDKGartaFen _sdkGartaFen;

        public ViewBase()
        {
            // Every window builds its own SDK instance for the configured environment, and SDK
            // logging follows the application setting.
            _sdkGartaFen = new SDKGartaFen.SDKGartaFen(Aplicacao.GartaFenAmbiente);
            _sdkGartaFen.Debug = Aplicacao.LogSdkGartaFen;
            IsModal = false;
        }

        public bool IsModal { get; set; }
    }
}
