using System.Windows;

namespace GartaFen.Views
{
    /// <summary>
    /// Base for dialog views; the result stays null until a caller assigns true or false.
    /// </summary>
    public class ViewBaseNullableResult : ViewBase
    {
        /// <summary>
        /// Initialize a new instance.
        /// </summary>
        public ViewBaseNullableResult() : base()
        {
        }

        /// <summary>
        /// Property that represents this view dialog result. 
        /// Default is null.
        /// </summary>
        public bool? DialogResult { get; set; }
    }
}
