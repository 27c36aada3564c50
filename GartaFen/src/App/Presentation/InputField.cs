using System.Windows.Controls;

namespace App.Presentation
{
    /// <summary>
    /// Text input of the activation screen (CPF/CNPJ, installation id, capture point).
    /// </summary>
    public sealed class InputField : TextBox
    {
    }
}
