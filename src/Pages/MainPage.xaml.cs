/*
 * A page with no behaviour beyond loading its XAML content.
 */
using DataHelper;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace StoreMan.Pages
{
	public partial class MainPage : Page
	{
		public MainPage()
		{
			this.InitializeComponent();
		}
	}
}
