/*
 * Fills a grid with 30 fixed sample rows. Each of ten loop passes adds three rows named DK, UK and
 * FK followed by the pass number, and every row has the same Zxj, Zf and Dxqsg values.
 */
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

            List<SampleRow> list = new List<SampleRow>();
            // Pass 0 adds DK0, UK0 and FK0, so the list runs DK0, UK0, FK0, DK1 and so on up to
            // FK9.
            for (int i = 0; i < 10; i++)
            {
                SampleRow dkRow = new SampleRow();
                dkRow.Name = "DK" + i;
                dkRow.Zxj = "99";
                dkRow.Zf = "100";
                dkRow.Dxqsg = "1";
                list.Add(dkRow);

                SampleRow ukRow = new SampleRow();
                ukRow.Name = "UK" + i;
                ukRow.Zxj = "99";
                ukRow.Zf = "100";
                ukRow.Dxqsg = "1";
                list.Add(ukRow);

                SampleRow fkRow = new SampleRow();
                fkRow.Name = "FK" + i;
                fkRow.Zxj = "99";
                fkRow.Zf = "100";
                fkRow.Dxqsg = "1";
                list.Add(fkRow);
            }
            // The grid generates its columns from SampleRow's public properties, including Zd, which is
            // never set and stays empty.
            dataGrid1.ItemsSource = list;
        }
    }
    /// <summary>
    /// A plain row type whose string properties become the grid's columns.
    /// </summary>
    class SampleRow
    {
        public string Name { set; get; }
        public string Zxj { set; get; }
        public string Zd { set; get; }
        public string Zf { set; get; }
        public string Dxqsg { set; get; }
    }
}
