namespace GartaFen.Views
{
    /// <summary>
    /// Janela base com resultado que pode ser nulo
    /// </summary>
    public class ViewBaseNullableResult : ViewBase
    {
        public ViewBaseNullableResult()
        {
        }

        /// <summary>
        /// Hides Window.DialogResult. Setting this never closes the window, and code holding a
        /// Window reference sees the base property.
        /// </summary>
        public new bool? DialogResult { get; set; }
    }
}
