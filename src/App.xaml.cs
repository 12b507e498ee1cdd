/*
 * Configures log4net from the application configuration before base startup, so logging works from
 * the first window.
 */
using log4net;
using System.Windows;

namespace StoreMan
{
    /// <summary>
    /// App.xaml 的交互逻辑
    /// </summary>
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            log4net.Config.XmlConfigurator.Configure();
            base.OnStartup(e);
        }
    }
}
