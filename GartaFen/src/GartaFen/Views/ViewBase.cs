/*
 * Window base that gives each view its own SDK instance, built for the application's environment,
 * plus an IsModal flag that starts false.
 */
using System.Windows;
using BO.GartaFen.Services;

namespace GartaFen.Views
{
    public class ViewBase : Window
    {
        public SDKGartaFen.SDKGartaFen _sdkGartaFen;

        public ViewBase()
        {
            _sdkGartaFen = new SDKGartaFen.SDKGartaFen(Aplicacao.GartaFenAmbiente);
            _sdkGartaFen.Debug = Aplicacao.LogSdkGartaFen;
            IsModal = false;
        }
        public bool IsModal { get; set; }
    }
}
