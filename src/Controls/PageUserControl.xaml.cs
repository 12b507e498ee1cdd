/*
 * Provides a pager that holds the current page and the page total, enables the first, previous,
 * next and last buttons to fit, and shows the page in a text box and as current/total. Each button
 * click runs SetBtnStatic to move NowPage and refresh the display, then passes the new page to the
 * PageDp callback. Setting MaxPage goes back to page 1 when the total changes and refreshes the
 * display without calling back.
 */
using System.Windows;
using System.Windows.Controls;

namespace StoreMan.Controls
{
    /// <summary>
    /// PageUserControl.xaml 的交互逻辑
    /// </summary>
    public partial class PageUserControl : UserControl
    {
        /// <summary>
        /// 当前页
        /// </summary>
        public int NowPage = 1;

        /// <summary>
        /// 总页数
        /// </summary>
        private int _MaxPage = 1;
        public int MaxPage
        {
            get
            {
                return _MaxPage;
            }
            set
            {
                // Goes back to the first page only when the total actually changes; the display is
                // refreshed either way.
                if (_MaxPage != value)
                {
                    NowPage = 1;
                    
                }
                _MaxPage = value;
                SetBtnStatic(null);
            }
        }

        public delegate void ProcessDelegate(int NowPage);
        public ProcessDelegate PageDp;
        public PageUserControl(int NowPage,int MaxPage,ProcessDelegate PageDp)
        {
            InitializeComponent();
            this.PageDp = PageDp;
            // MaxPage is set before NowPage because its setter sends NowPage back to 1 whenever
            // the total changes; totals below 1 become 1.
            if (MaxPage > 1)
            {
                this.MaxPage = MaxPage;
            }
            else
            {

                this.MaxPage = 1;
            }
            // Starts on the given page when it lies within the total; otherwise on page 1.
            if (NowPage > 1 && NowPage <= this.MaxPage) this.NowPage = NowPage;
            // A null sender skips navigation, so this only refreshes the buttons and fires PageDp
            // once for the starting page.
            Btn_Click(null, null);
        }
        private void Btn_Click(object sender, RoutedEventArgs e)
        {
            // Navigation runs before the callback, so PageDp receives the page after the move; it
            // fires even when the page did not change.
            SetBtnStatic(sender);
            PageDp(NowPage);
        }

        /// <summary>
        /// 设置分页控件对象
        /// </summary>
        /// <param name="sender"></param>
        private void SetBtnStatic(object sender)
        {
            #region 如果传入的参数不为null 将执行切换页面 的行为
            Button Btn = sender as Button;
            if (Btn != null)
            {
                int PageNow;
                switch (Btn.Name)
                {
                    //首页
                    case "StartPageBtn":
                        NowPage = 1;
                        break;

                    //上一页
                    case "UpPageBtn":
                        // Previous and next do no bounds check; they rely on those buttons being
                        // disabled on the first and last pages.
                        NowPage--;
                        break;

                    //下一页
                    case "NextPageBtn":
                        NowPage++;
                        break;

                    //末页
                    case "EndPageBtn":
                        NowPage = MaxPage;
                        break;

                    //跳页
                    case "RulPageBtn":

                        //如果页数 介于 1到 总页数之间 就跳页  否则将跳转到首页或者末页   
                        if (int.TryParse(NowPageTextBox.Text.ToString(), out PageNow))
                        {
                            // With MaxPage 10: 5 jumps to 5, 0 or 1 gives 1, 10 or 15 gives 10,
                            // and text that does not parse leaves the page unchanged.
                            if (1 < PageNow && PageNow < MaxPage)
                            {
                                NowPage = PageNow;
                            }
                            else
                            {
                                if (PageNow <= 1) NowPage = 1;
                                else if (PageNow >= MaxPage) NowPage = MaxPage;
                            }
                        }

                        break;
                }
            }
            #endregion

            #region 设置页面的显示值
            if (NowPage == 1 && MaxPage == 1)
            {
                StartPageBtn.IsEnabled = false;
                UpPageBtn.IsEnabled = false;
                NextPageBtn.IsEnabled = false;
                EndPageBtn.IsEnabled = false;
            }
            else if (NowPage == 1)
            {
                StartPageBtn.IsEnabled = false;
                UpPageBtn.IsEnabled = false;
                NextPageBtn.IsEnabled = true;
                EndPageBtn.IsEnabled = true;
            }
            else if (NowPage >= MaxPage)
            {
                StartPageBtn.IsEnabled = true;
                UpPageBtn.IsEnabled = true;
                NextPageBtn.IsEnabled = false;
                EndPageBtn.IsEnabled = false;
            }
            else
            {
                StartPageBtn.IsEnabled = true;
                UpPageBtn.IsEnabled = true;
                NextPageBtn.IsEnabled = true;
                EndPageBtn.IsEnabled = true;
            }

            // Rewriting the box replaces any out-of-range or unparsable entry with the page
            // actually shown.
            NowPageTextBox.Text = NowPage.ToString();
            PageInfoTextBolck.Text = NowPage + "/" + MaxPage;

            #endregion


        }
    }
}
