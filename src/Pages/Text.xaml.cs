using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media.Animation;

namespace StoreMan.Pages
{
    /// <summary>
    /// Text.xaml 的交互逻辑
    /// </summary>
    public partial class Text : Page
    {
        public Text()
        {
            InitializeComponent();

            // Builds 30 sample rows: for each i from 0 to 9 it adds DKi, UKi and FKi with the same
            // fixed values.
            List<KKK> list = new List<KKK>();
            for (int i = 0; i < 10; i++)
            {
                KKK KKK1 = new KKK();
                KKK1.Name = "DK" + i;
                KKK1.Zxj = "99";
                KKK1.Zf = "100";
                KKK1.Dxqsg = "1";
                list.Add(KKK1);

                KKK KKK2 = new KKK();
                KKK2.Name = "UK" + i;
                KKK2.Zxj = "99";
                KKK2.Zf = "100";
                KKK2.Dxqsg = "1";
                list.Add(KKK2);

                KKK KKK3 = new KKK();
                KKK3.Name = "FK" + i;
                KKK3.Zxj = "99";
                KKK3.Zf = "100";
                KKK3.Dxqsg = "1";
                list.Add(KKK3);
            }
            // The grid generates its columns from KKK's public properties, including Zd, which is
            // never set and stays empty.
            dataGrid1.ItemsSource = list;
        }
    }
    class KKK
    {
        public string Name { set; get; }
        public string Zxj { set; get; }
        public string Zd { set; get; }
        public string Zf { set; get; }
        public string Dxqsg { set; get; }
    }
}
