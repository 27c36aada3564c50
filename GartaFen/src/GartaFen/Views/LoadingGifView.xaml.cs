/*
 * Non-modal window that logs its creation; OffLineView shows it while an activation restart is
 * running.
 */
#region

using System.Windows.Controls;
using Common.Log;

#endregion

namespace GartaFen.Views
{
    public partial class LoadingGifView : ViewBase
    {
        internal LoadingGifView()
        {
            LogHelper.Trace("[Init] LoadingGifView");
            IsModal = false;
            InitializeComponent();
        }
    }
}
