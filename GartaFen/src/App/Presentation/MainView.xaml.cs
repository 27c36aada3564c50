/*
 * Code-behind for a WPF user control that uses itself as the data source for its own XAML
 * bindings.
 */
using System.Windows.Controls;

namespace App.Presentation;

public sealed partial class MainView : UserControl
{
	public MainView()
	{
		InitializeComponent();
		base.DataContext = this;
	}
}
