using BO.GartaFen.DAO;
using BO.GartaFen.Services;
using Common.Extensions;
using Common.Log;
using DAO.GartaFen;
using DAO.Helpers;
using SDKGartaFen;
using SDKGartaFen.ValueObjects.Enums;
using System;
using System.Linq.Expressions;
using GartaFen.Base.Helpers;
using ReactiveUI;

namespace GartaFen.Base.ViewModels {
    /// <summary>
    /// Base view model with some values predefined
    /// </summary>
    public class ViewModelBase : ReactiveObject {
        /// <summary>
        /// Indicates if view model is busy
        /// </summary>
        protected bool _isBusy;

        /// <summary>
        /// SdkGartaFen
        /// </summary>
        protected SDKGartaFen.SDKGartaFen _sdkGartaFen;

        /// <summary>
        /// Indicates if this instance is gartafen terminal físico
        /// </summary>
        public bool TerminalFisicoIsGartaFen => Aplicacao.TerminalFisicoIsGartaFen;

        /// <summary>
        /// Indicates if this instance is quadaNex terminal físico
        /// </summary>
        public bool TerminalFisicoIsQuadaNex => Aplicacao.TerminalFisicoIsQuadaNex;

        /// <summary>
        /// Indicates if Pin Pad is used
        /// </summary>
        public bool TerminalFisicoUsaPP => Aplicacao.TerminalFisicoUsaPinPad.Value;

        /// <summary>
        /// Indicates if view model is busy
        /// </summary>
        public bool IsBusy {
            get {
                return _isBusy;
            }

            set {
                _isBusy = value;
            }
        }

        /// <summary>
        /// SdkGartaFen
        /// </summary>
        public SDKGartaFen.SDKGartaFen SdkGartaFen {
            get {
                return _sdkGartaFen;
            }

            set {
                _sdkGartaFen = value;
            }
        }

        #region GartaFen Brand

        /// <summary>
        /// SetGartaFenBrandTheme
        /// </summary>
        public void SetGartaFenBrandTheme(Action setGartaFenBrandTheme) {
            setGartaFenBrandTheme();
        }

        #endregion





        #region GartaFen Ambiente

        /// <summary>
        /// SetGartaFenAmbiente from String
        /// </summary>
        public void SetGartaFenAmbiente(string gartaFenAmbiente, Action<GARTAFEN_AMBIENTE> setGartaFenAmbienteTheme) {
            // A null or empty value leaves the environment and the client unchanged. Text that
            // cannot be converted falls back to INTEGRACAO.
            if (!string.IsNullOrEmpty(gartaFenAmbiente)) {
                SetGartaFenAmbiente(gartaFenAmbiente.ToUpper().ToEnum(GARTAFEN_AMBIENTE.INTEGRACAO), setGartaFenAmbienteTheme);
            }
        }

        /// <summary>
        /// SetGartaFenAmbiente from Enum
        /// </summary>
        public void SetGartaFenAmbiente(GARTAFEN_AMBIENTE gartaFenAmbiente, Action<GARTAFEN_AMBIENTE> setGartaFenAmbienteTheme) {
            LogHelper.Trace("SetGartaFenAmbiente", $"De {gartaFenAmbiente}");

            // The return value is true only when the environment changed. Only in that case is the
            // choice saved below.
            var ambienteMudou = Aplicacao.SetGartaFenAmbiente(gartaFenAmbiente, setGartaFenAmbienteTheme);

            // The client is rebuilt on every call, even when the environment stays the same. Any
            // earlier SdkGartaFen reference is replaced.
            _sdkGartaFen = new SDKGartaFen.SDKGartaFen(Aplicacao.GartaFenAmbiente);
            _sdkGartaFen.Debug = Aplicacao.LogSdkGartaFen;

            // Saving opens its own database session, which is disposed right after the parameter
            // is written.
            if (ambienteMudou) {
                using (var session = NHibernateHelper.OpenSession()) {
                    var parametroDAO = new ParametroDAO(session);
                    Aplicacao.SaveGartaFenAmbiente(parametroDAO, true);
                }
            }
        }
        #endregion




        #region OnRequestClose

        /// <summary>
        /// OnRequestClose
        /// </summary>
        public event EventHandler OnRequestClose;

        /// <summary>
        /// RaiseRequestClose
        /// </summary>
        protected void RaiseRequestClose() {
            Raise(OnRequestClose);
        }

        #endregion

        #region OnWindowHide

        /// <summary>
        /// OnWindowHide
        /// </summary>
        public event EventHandler OnWindowHide;

        /// <summary>
        /// RaiseWindowHide
        /// </summary>
        protected void RaiseWindowHide() {
            Raise(OnWindowHide);
        }

        #endregion

        /// <summary>
        /// Raise action
        /// </summary>
        private void Raise(EventHandler action) {
            // The UI-thread call is skipped when there are no subscribers. The lambda checks the
            // captured delegate for null again.
            if (action != null) {
                // Handlers always run through ThreadInvoker, so they reach the UI thread once an
                // invoker has been set.
                ThreadInvoker.Instance.RunByUiThread(() => action?.Invoke(this, new EventArgs()));
            }
        }

        /// <summary>
        /// RaisePropertyChanged
        /// </summary>
        protected void RaisePropertyChanged<T>(Expression<Func<T>> propertyExpresssion) {
            // This throws ArgumentException unless the lambda reads an instance property, such as
            // () => IsBusy.
            var propertyName = PropertySupport.ExtractPropertyName(propertyExpresssion);
            this.RaisePropertyChanged(propertyName);
        }
    }
}
