using System.Windows;

namespace GarbeVik
{
    public partial class App : Application
    {
    }
}
