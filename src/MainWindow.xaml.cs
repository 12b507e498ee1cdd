/*
 * Hosts the main shell window of the store system. It chooses a set of allowed menu codes from
 * FirstLoadLst.LoginSystem, then hides every menu item whose Tag is not both granted in
 * FirstLoadLst.ListUserRights and present in that set. Each menu click opens a tab whose Frame
 * shows the matching page, and a tab that already carries the same header is reused. Window sizing
 * is done by hand: the "filled" state means Left and Top are 0 and the size equals
 * SystemParameters.WorkArea, while rcnormal keeps the bounds to restore to. A static loading
 * overlay, reached from other code through LoadingData and GetThis, runs work off the UI thread
 * and disables the main border until a 200 ms poll sees that work finish.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using StoreMan.Pages;
using StoreModel;

namespace StoreMan
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Static, so that static LoadingData can reach it. It is created in the constructor, so
        /// calling LoadingData before any MainWindow exists throws a NullReferenceException.
        /// </summary>
        private static PageLoading LoadingPage;
        /// <summary>
        /// Bounds to return to when leaving the filled size. Only SeaveRetangle writes it, and the
        /// restore branches in MainWindowButton_Click and TitleBorder_MouseLeftButtonDown read it.
        /// </summary>
        private Rect rcnormal;
        /// <summary>
        /// Clock timer that ticks every 1 s. It is started in the constructor and never stopped in
        /// this class.
        /// </summary>
        private DispatcherTimer Timer = new DispatcherTimer();
        /// <summary>
        /// Runs for a single 500 ms tick after a handled title-bar double-click, then resets
        /// CanUsed and stops itself.
        /// </summary>
        private DispatcherTimer CanUsedTimer = new DispatcherTimer();
        /// <summary>
        /// False during the 500 ms lockout after a double-click resize, so at most one resize
        /// happens per lockout.
        /// </summary>
        private bool CanUsed = true;
        /// <summary>
        /// Allowed menu codes for the login edition. One of InitializeMenuDG or InitializeMenuZG
        /// fills it in the constructor, and setMenu compares each menu item's Tag against it.
        /// </summary>
        private List<string> MenuCode = new List<string>();
        /// <summary>
        /// Handle of the most recent LoadingData call. A second call before the first finishes
        /// replaces it, and the overlay then waits only for the newer work.
        /// </summary>
        private static IAsyncResult _asyncResult;
        /// <summary>
        /// Static poll timer, running only while the overlay is shown. Its Tick handler is attached
        /// in each constructor call.
        /// </summary>
        private static DispatcherTimer TimerLoading = new DispatcherTimer();
        /// <summary>
        /// Static copy of the XAML element Window_Loding, kept so static LoadingData can show or
        /// hide it.
        /// </summary>
        private static Frame LoadingFrame;
        /// <summary>
        /// Static copy of Window_MainBorder, disabled while loading so input cannot reach the main
        /// area.
        /// </summary>
        private static Border MainBorer;
        /// <summary>
        /// Last constructed MainWindow. GetThis returns it, and LoadingData uses its Dispatcher to
        /// report failures on the UI thread.
        /// </summary>
        private static MainWindow ThisWindows;
        /// <summary>
        /// Returns null until a MainWindow has been constructed.
        /// </summary>
        public static MainWindow GetThis()
        {
          return ThisWindows;  
        }
        /// <summary>
        /// MenuCode must be filled here, before Window_Loaded calls setMenu. A LoginSystem value
        /// other than "主管版" or "导购版" leaves MenuCode empty, so setMenu then collapses every menu
        /// item.
        /// </summary>
        public MainWindow()
        {
            InitializeComponent();
            if (FirstLoadLst.LoginSystem == "主管版")
            {
                InitializeMenuZG();
            }
            else if (FirstLoadLst.LoginSystem == "导购版")
            {
                InitializeMenuDG();
            }
            txt_mainTitle.Text = "门店系统-" + FirstLoadLst.StoreCodeName;
            // These static assignments make LoadingData and GetThis usable. They point at this
            // instance until another MainWindow is constructed.
            ThisWindows = this;
            LoadingPage = new PageLoading();
            LoadingFrame = Window_Loding;
            // The loading page is navigated once. Later LoadingData calls only change its text and
            // toggle the frame's visibility.
            LoadingFrame.Navigate(LoadingPage);
            MainBorer = Window_MainBorder;
            Timer.Interval = TimeSpan.FromMilliseconds(1000);
            Timer.Tick += SetSystemTime;
            Timer.Start();
            // TimerLoading gets its interval and handler here but is started only by LoadingData.
            TimerLoading.Interval = TimeSpan.FromMilliseconds(200);
            TimerLoading.Tick += LoadWaitTimer;
            // CanUsedTimer is started only by a handled double-click in
            // TitleBorder_MouseLeftButtonDown.
            CanUsedTimer.Interval = TimeSpan.FromMilliseconds(500);
            CanUsedTimer.Tick += CanUsedWindowTimer;
        }
        /// <summary>
        /// Runs method on a thread-pool thread through delegate BeginInvoke, with null sender and
        /// args, and blocks the main area behind the loading page until it ends. Because method
        /// runs off the UI thread, it must not touch controls directly. EndInvoke runs in the
        /// completion callback, and an exception thrown by method is shown in a MessageWindow.
        /// </summary>
        public static void LoadingData(EventHandler<EventArgs> method, String waitMessage)
        {
            // Sets the wait text before the work is queued, so the overlay shows the new message
            // when it appears.
            LoadingPage.ChengeInfo(waitMessage);
            // Delegate BeginInvoke queues method on a thread-pool thread. The callback runs on
            // that pool thread after method ends, and EndInvoke there rethrows anything method
            // threw. The message box therefore has to be marshalled to the UI thread through the
            // Dispatcher.
            _asyncResult = method.BeginInvoke(null, null, ar =>
            {
                try { method.EndInvoke(ar); }
                catch (Exception ex)
                {
                    ThisWindows.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() => new MessageWindow("操作失败：" + ex.Message, "提示").ShowDialog()));
                }
            }, null);
            // The poll starts after the work is queued. Its first tick comes 200 ms later, so even
            // very short work keeps the overlay up for about one tick.
            TimerLoading.Start();
            MainBorer.IsEnabled = false;
            LoadingFrame.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Ends the double-click lockout begun in TitleBorder_MouseLeftButtonDown, so the next
        /// double-click is handled again.
        /// </summary>
        private void CanUsedWindowTimer(Object sender, EventArgs e)
        {
            CanUsed = true;
            CanUsedTimer.Stop();
        }

        /// <summary>
        /// Called every 200 ms while loading, and it returns early while the latest work is still
        /// running. Once the work is complete, or there is no handle, it clears the handle, stops
        /// polling, re-enables the main border and hides the overlay. For example, work that takes
        /// 450 ms is first seen complete on the third tick, at about 600 ms.
        /// </summary>
        private void LoadWaitTimer(Object sender, EventArgs e)
        {
            if (_asyncResult != null && !_asyncResult.IsCompleted) return;
            _asyncResult = null;
            TimerLoading.Stop();
            MainBorer.IsEnabled = true;
            LoadingFrame.Visibility = Visibility.Collapsed;
        }
        private void SetSystemTime(Object sender, EventArgs e)
        {
            // DateTime.Now is already local, so ToLocalTime leaves it unchanged. ToString uses the
            // current culture's date and time format.
            NowTimeTextBlock.Text = DateTime.Now.ToLocalTime().ToString();
        }

        /// <summary>
        /// At load, the window first saves its starting bounds into rcnormal (unless they already
        /// match the work area) and then fills the work area. This gives the restore button a size
        /// to return to. MaxWindowTextBlock reads "2" in the filled state and "1" after a restore.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            Rect rect = SystemParameters.WorkArea;
            SeaveRetangle();
            Left = 0;
            Top = 0;
            Width = rect.Width;
            Height = rect.Height;
            MaxWindowTextBlock.Text = "2";
            // If the "MainType" key is missing, AppSettings returns null and the concatenation
            // leaves that part of the text empty.
            txt_userLogin.Text = FirstLoadLst.LoginUserName + "  版本号：" + System.Configuration.ConfigurationManager.AppSettings["MainType"];
            // Menu rights are applied here rather than in the constructor because MenuCode is
            // filled by then and the menu's items exist once the window has loaded.
            setMenu(menu_Date.Items);
        }
        /// <summary>
        /// Allowed codes for "导购版", 37 entries. Parent codes such as "P01" must be listed too,
        /// because a collapsed parent hides its children. The P05 group here holds only P05_06, and
        /// there is no P06 group.
        /// </summary>
        public void InitializeMenuDG()
        {
            MenuCode.Add("P01");
            MenuCode.Add("P01_01");
            MenuCode.Add("P01_01_01");
            MenuCode.Add("P01_01_02");
            MenuCode.Add("P01_02");
            MenuCode.Add("P01_02_01");
            MenuCode.Add("P01_02_02");
            MenuCode.Add("P01_03");
            MenuCode.Add("P01_03_01");
            MenuCode.Add("P01_03_02");
            MenuCode.Add("P01_04");
            MenuCode.Add("P02");
            MenuCode.Add("P02_01");
            MenuCode.Add("P02_01_01");
            MenuCode.Add("P02_01_02");
            MenuCode.Add("P02_02");
            MenuCode.Add("P02_02_01");
            MenuCode.Add("P02_02_02");
            MenuCode.Add("P02_03");
            MenuCode.Add("P02_03_01");
            MenuCode.Add("P02_03_02");
            MenuCode.Add("P03");
            MenuCode.Add("P03_01");
            MenuCode.Add("P03_01_01");
            MenuCode.Add("P03_01_02");
            MenuCode.Add("P03_01_03");
            MenuCode.Add("P03_02");
            MenuCode.Add("P03_02_01");
            MenuCode.Add("P03_02_02");
            MenuCode.Add("P04");
            MenuCode.Add("P04_01");
            MenuCode.Add("P04_02");
            MenuCode.Add("P04_03");
            MenuCode.Add("P04_04");
            MenuCode.Add("P04_05");
            MenuCode.Add("P05");
            MenuCode.Add("P05_06");
        }
        /// <summary>
        /// Allowed codes for "主管版", 55 entries. These add the "_03" third-level items under P01,
        /// P05_01 to P05_05, P05_07, P05_08 and the whole P06 group, but leave out P05_06.
        /// </summary>
        public void InitializeMenuZG()
        {
            MenuCode.Add("P01");
            MenuCode.Add("P01_01");
            MenuCode.Add("P01_01_01");
            MenuCode.Add("P01_01_02");
            MenuCode.Add("P01_01_03");
            MenuCode.Add("P01_02");
            MenuCode.Add("P01_02_01");
            MenuCode.Add("P01_02_02");
            MenuCode.Add("P01_02_03");
            MenuCode.Add("P01_03");
            MenuCode.Add("P01_03_01");
            MenuCode.Add("P01_03_02");
            MenuCode.Add("P01_03_03");
            MenuCode.Add("P01_04");
            MenuCode.Add("P02");
            MenuCode.Add("P02_01");
            MenuCode.Add("P02_01_01");
            MenuCode.Add("P02_01_02");
            MenuCode.Add("P02_02");
            MenuCode.Add("P02_02_01");
            MenuCode.Add("P02_02_02");
            MenuCode.Add("P02_03");
            MenuCode.Add("P02_03_01");
            MenuCode.Add("P02_03_02");
            MenuCode.Add("P03");
            MenuCode.Add("P03_01");
            MenuCode.Add("P03_01_01");
            MenuCode.Add("P03_01_02");
            MenuCode.Add("P03_01_03");
            MenuCode.Add("P03_02");
            MenuCode.Add("P03_02_01");
            MenuCode.Add("P03_02_02");
            MenuCode.Add("P04");
            MenuCode.Add("P04_01");
            MenuCode.Add("P04_02");
            MenuCode.Add("P04_03");
            MenuCode.Add("P04_04");
            MenuCode.Add("P04_05");
            MenuCode.Add("P05");
            MenuCode.Add("P05_01");
            MenuCode.Add("P05_02");
            MenuCode.Add("P05_03");
            MenuCode.Add("P05_04");
            MenuCode.Add("P05_05");
            MenuCode.Add("P05_07");
            MenuCode.Add("P05_08");
            MenuCode.Add("P06");
            MenuCode.Add("P06_01");
            MenuCode.Add("P06_02");
            MenuCode.Add("P06_03");
            MenuCode.Add("P06_04");
            MenuCode.Add("P06_05");
            MenuCode.Add("P06_06");
            MenuCode.Add("P06_07");
            MenuCode.Add("P06_08");
        }
        /// <summary>
        /// 设置菜单权限显示
        /// </summary>
        /// <param name="itemColl"></param>
        private void setMenu(ItemCollection itemColl)
        {
            // Each entry must be a MenuItem with a non-null Tag holding a menu code. For example,
            // a user granted "P05_06" sees that item under "导购版" but not under "主管版".
            foreach (MenuItem item in itemColl)
            {
                // This Visible is always overwritten by one of the branches below. What decides
                // the result is that a code needs both the user's right and a place in MenuCode.
                item.Visibility = Visibility.Visible;
                if (FirstLoadLst.ListUserRights.Where(o => o.MenuCode == item.Tag.ToString()).Count() > 0)
                {
                    if (MenuCode.Contains(item.Tag))
                    {
                        item.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        item.Visibility = Visibility.Collapsed;
                    }
                }
                else
                {
                    item.Visibility = Visibility.Collapsed;
                }
                // Recursion runs for every item, even a collapsed one. A child keeps its own
                // computed visibility but is not shown while its parent is collapsed.
                setMenu(item.Items);
            }
        }
        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Rect rect = SystemParameters.WorkArea;
            // Dragging works only from the title panel or title border, and only when the window
            // is not filling the work area. This keeps the filled window pinned at 0,0.
            if(e.ButtonState==MouseButtonState.Pressed&&(TitePanel.IsMouseOver||TitleBorder.IsMouseOver)&&!(Width == rect.Width && Height == rect.Height))
                DragMove();
        }

        private void MainWindowButton_Click(object sender, RoutedEventArgs e)
        {

            // One handler serves three buttons, which are told apart by their XAML Name.
            Button button = sender as Button;
            if (button.Name == "CloseWindowBtn")
            {
                // Ends the whole application with exit code -1 rather than just closing this
                // window.
                Application.Current.Shutdown(-1);
            }
            else if (button.Name == "MaxWindowBtn")
            {
                Rect rect = SystemParameters.WorkArea;
                // Fills the work area only when both width and height differ from it. If either
                // one already equals the work area, the else branch restores rcnormal. With a
                // 1920x1040 work area, a 1200x800 window is filled, but a 1920x800 window is
                // restored.
                if (Width != rect.Width && Height != rect.Height)
                {
                    // Bounds are saved before they are overwritten, so the restore branch gets the
                    // pre-fill size back.
                    SeaveRetangle();
                    Left = 0;
                    Top = 0;
                    Width = rect.Width;
                    Height = rect.Height;
                    MaxWindowTextBlock.Text = "2";
                }
                else
                {
                    Left = rcnormal.Left;
                    Top = rcnormal.Top;
                    Width = rcnormal.Width;
                    Height = rcnormal.Height;
                    MaxWindowTextBlock.Text = "1";
                }
            }
            else if (button.Name == "MinWindowBtn")
            {
                // Minimizing uses the real WindowState; only maximizing is done by hand.
                WindowState = System.Windows.WindowState.Minimized;
            }
        }

        private void Window_StateChanged(object sender, EventArgs e)
        {

            // Turns a system maximize into the manual work-area fill used everywhere else. The
            // window is set back to Normal first, so the bounds assigned below apply to a normal
            // window and the Width/Height checks elsewhere can detect the filled state.
            if (WindowState == System.Windows.WindowState.Maximized)
            {
                // The button text is switched to the filled marker, because Window_StateChanged
                // bypasses MainWindowButton_Click.
                MaxWindowTextBlock.Text = "2";
                WindowState = System.Windows.WindowState.Normal;
                SeaveRetangle();
                Left = 0;
                Top = 0;
                Rect rect = SystemParameters.WorkArea;
                Width = rect.Width;
                Height = rect.Height;
            }
        }

        private void TabItem_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
        }

        private void TabItem_Loaded(object sender, RoutedEventArgs e)
        {
            object item = sender;
            // sender is the TabItem that FindTabItem added straight into Items, so
            // ContainerFromItem returns that same TabItem as its own container.
            FrameworkElement fe = TableControl.ItemContainerGenerator.ContainerFromItem(item) as FrameworkElement;
            if (fe != null && fe is TabItem)
            {
                TabItem tabItem = (TabItem)fe;
                FrameworkElement element = null;
                // The first Button type-matched in the tab's visual tree becomes its close button.
                // This relies on the tab's template holding a Button.
                FindChildByType(tabItem, typeof(Button), ref element);
                if (element is Button)
                {
                    Button btn = (Button)element;
                    btn.Click += (clickSender, clickArgs) =>
                    {
                        // A tab headed "首页" never closes; any other tab is removed from the
                        // control.
                        if (((TabItem)item).Header.ToString()!="首页")
                        {
                            TableControl.Items.Remove(item);
                            // When only one tab remains after a removal, it is selected explicitly
                            // so the control shows its content.
                            if (TableControl.Items.Count == 1)
                            {
                                TableControl.SelectedIndex = 0;
                            }
                        }
                    };
                }
            }
        }
        /// <summary>
        /// 根据指定类型，在元素树中查找指定的元素
        /// </summary>
        /// <param name="relate"></param>
        /// <param name="type"></param>
        /// <param name="resElement"></param>
        private void FindChildByType(DependencyObject relate, Type type, ref FrameworkElement resElement)
        {

            // Depth-first search that matches only the exact type, so derived types are skipped.
            // The break ends only the loop at the level where the match sits; callers higher up
            // keep scanning their remaining children, and a later match overwrites resElement.
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(relate); i++)
            {

                FrameworkElement element = VisualTreeHelper.GetChild(relate, i) as FrameworkElement;

                if (element.GetType() == type)
                {
                    resElement = element;
                    break;
                }
                else
                {


                    // Searches this child's subtree before moving on to its next sibling.
                    FindChildByType(element, type, ref resElement);

                }
            }

        }
        /// <summary>
        /// Depth-first, pre-order search that returns the first descendant assignable to childItem,
        /// derived types included. It stops at the first match, unlike FindChildByType, and returns
        /// null when none is found.
        /// </summary>
        private childItem FindVisualChild<childItem>(DependencyObject obj)
               where childItem : DependencyObject
        {
            // 搜索可视化树中所有子对象  
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(obj, i);
                if (child != null && child is childItem)
                    return (childItem)child;
                else
                {
                    // 递归查找子控件 
                    childItem childOfChild = FindVisualChild<childItem>(child);
                    if (childOfChild != null)
                        return childOfChild;
                }
            }
            return null;
        }
        private void MenuItem_Click(object sender, RoutedEventArgs e)
        {
            MenuItem menuItem = sender as MenuItem;
            TabItem item = null;
            // Dispatches on the clicked item's header text, so each case label must match the menu
            // header in XAML exactly. Every case follows one pattern: reuse the tab that has the
            // same header, or fill a new blank tab.
            switch (menuItem.Header.ToString())
            {
                case "百货联营数据导入":
                    // FindTabItem returns either the existing tab with this header or a new tab
                    // whose header is "", already added to the control and selected.
                    item = FindTabItem("百货联营数据导入");
                    // A non-empty header means the tab already existed, so it is only selected.
                    // Its page and any state in it are kept, and no second copy opens.
                    if (item.Header.ToString() != "")
                    {
                        TableControl.SelectedItem = item;
                    }
                    else
                    {
                        // The header is set before navigating, so a later click on the same menu
                        // item finds this tab instead of making another.
                        item.Header = "百货联营数据导入";
                        (item.Content as Frame).Navigate(new ProExcelImportPage());
                    }
                    break;
                case "百货联营数据导入-审核":
                    item = FindTabItem("百货联营数据导入-审核");
                    if (item.Header.ToString() != "")
                    {
                        TableControl.SelectedItem = item;
                    }
                    else
                    {
                        item.Header = "百货联营数据导入-审核";
                        (item.Content as Frame).Navigate(new CheckProExceQueryPage());
                    }
                    break;
                case "百货联营数据查询":
                    item = FindTabItem("百货联营数据查询");
                    if (item.Header.ToString() != "")
                    {
                        TableControl.SelectedItem = item;
                    }
                    else
                    {
                        item.Header = "百货联营数据查询";
                        (item.Content as Frame).Navigate(new ProExceQueryPage());
                    }
                    break;
                case "百货自营数据导入":
                    item = FindTabItem("百货自营数据导入");
                    if (item.Header.ToString() != "")
                    {
                        TableControl.SelectedItem = item;
                    }
                    else
                    {
                        item.Header = "百货自营数据导入";
                        (item.Content as Frame).Navigate(new ProExcelBHZYImportPage());
                    }
                    break;
                case "百货自营数据导入-审核":
                    item = FindTabItem("百货自营数据导入-审核");
                    if (item.Header.ToString() != "")
                    {
                        TableControl.SelectedItem = item;
                    }
                    else
                    {
                        item.Header = "百货自营数据导入-审核";
                        (item.Content as Frame).Navigate(new CheckProExcelBHZYQueryPage());
                    }
                    break;
                case "百货自营数据查询":
                    item = FindTabItem("百货自营数据查询");
                    if (item.Header.ToString() != "")
                    {
                        TableControl.SelectedItem = item;
                    }
                    else
                    {
                        item.Header = "百货自营数据查询";
                        (item.Content as Frame).Navigate(new ProExcelBHZYQueryPage());
                    }
                    break;
                case "超市联、自营数据导入":
                    item = FindTabItem("超市联、自营数据导入");
                    if (item.Header.ToString() != "")
                    {
                        TableControl.SelectedItem = item;
                    }
                    else
                    {
                        item.Header = "超市联、自营数据导入";
                        (item.Content as Frame).Navigate(new ProExcelCSZYImportPage());
                    }
                    break;
                case "超市联、自营数据导入-审核":
                    item = FindTabItem("超市联、自营数据导入-审核");
                    if (item.Header.ToString() != "")
                    {
                        TableControl.SelectedItem = item;
                    }
                    else
                    {
                        item.Header = "超市联、自营数据导入-审核";
                        (item.Content as Frame).Navigate(new CheckProExcelCSZYQueryPage());
                    }
                    break;
                case "超市联、自营数据查询":
                    item = FindTabItem("超市联、自营数据查询");
                    if (item.Header.ToString() != "")
                    {
                        TableControl.SelectedItem = item;
                    }
                    else
                    {
                        item.Header = "超市联、自营数据查询";
                        (item.Content as Frame).Navigate(new ProExcelCSZYQueryPage());
                    }
                    break;
                case "商品添加":
                    item = FindTabItem("商品添加");
                    if (item.Header.ToString() != "")
                    {
                        TableControl.SelectedItem = item;
                    }
                    else
                    {
                        item.Header = "商品添加";
                        (item.Content as Frame).Navigate(new TJExcelSPSJPage());
                    }
                    break;
                case "专柜商品添加":
                    item = FindTabItem("专柜商品添加");
                    if (item.Header.ToString() != "")
                    {
                        TableControl.SelectedItem = item;
                    }
                    else
                    {
                        item.Header = "专柜商品添加";
                        (item.Content as Frame).Navigate(new TJZGSPPage());
                    }
                    break;
                case "库存导入":
                    item = FindTabItem("库存导入");
                    if (item.Header.ToString() != "")
                    {
                        TableControl.SelectedItem = item;
                    }
                    else
                    {
                        item.Header = "库存导入";
                        (item.Content as Frame).Navigate(new StockImportPage());
                    }
                    break;
                case "库存查询":
                    item = FindTabItem("库存查询");
                    if (item.Header.ToString() != "")
                    {
                        TableControl.SelectedItem = item;
                    }
                    else
                    {
                        item.Header = "库存查询";
                        (item.Content as Frame).Navigate(new StockQueryPage());
                    }
                    break;

                case "商品变价导入":
                    item = FindTabItem("商品变价导入");
                    if (item.Header.ToString() != "")
                    {
                        TableControl.SelectedItem = item;
                    }
                    else
                    {
                        item.Header = "商品变价导入";
                        (item.Content as Frame).Navigate(new DYBJPage());
                    }
                    break;
                case "批量变价导入":
                    item = FindTabItem("批量变价导入");
                    if (item.Header.ToString() != "")
                    {
                        TableControl.SelectedItem = item;
                    }
                    else
                    {
                        item.Header = "批量变价导入";
                        (item.Content as Frame).Navigate(new PLBJPage());
                    }
                    break;
                case "商品变价查询":
                    item = FindTabItem("商品变价查询");
                    if (item.Header.ToString() != "")
                    {
                        TableControl.SelectedItem = item;
                    }
                    else
                    {
                        item.Header = "商品变价查询";
                        (item.Content as Frame).Navigate(new DYBJQueryPage());
                    }
                    break;
                case "商品变价审核":
                    item = FindTabItem("商品变价审核");
                    if (item.Header.ToString() != "")
                    {
                        TableControl.SelectedItem = item;
                    }
                    else
                    {
                        item.Header = "商品变价审核";
                        (item.Content as Frame).Navigate(new Pages.PriceInfo.PriceSearch());
                    }
                    break;
                case "批量变价查询":
                    item = FindTabItem("批量变价查询");
                    if (item.Header.ToString() != "")
                    {
                        TableControl.SelectedItem = item;
                    }
                    else
                    {
                        item.Header = "批量变价查询";
                        (item.Content as Frame).Navigate(new PLBJQueryPage());
                    }
                    break;
                case "大码字典查询":
                    item = FindTabItem("大码字典查询");
                    if (item.Header.ToString() != "")
                    {
                        TableControl.SelectedItem = item;
                    }
                    else
                    {
                        item.Header = "大码字典查询";
                        (item.Content as Frame).Navigate(new ErpProductDictPage());
                    }
                    break;
                case "品牌字典查询":
                    item = FindTabItem("品牌字典查询");
                    if (item.Header.ToString() != "")
                    {
                        TableControl.SelectedItem = item;
                    }
                    else
                    {
                        item.Header = "品牌字典查询";
                        (item.Content as Frame).Navigate(new BrandDictPage());
                    }
                    break;
                case "门店字典查询":
                    item = FindTabItem("门店字典查询");
                    if (item.Header.ToString() != "")
                    {
                        TableControl.SelectedItem = item;
                    }
                    else
                    {
                        item.Header = "门店字典查询";
                        (item.Content as Frame).Navigate(new StoreDictPage());
                    }
                    break;
                case "专柜字典查询":
                    item = FindTabItem("专柜字典查询");
                    if (item.Header.ToString() != "")
                    {
                        TableControl.SelectedItem = item;
                    }
                    else
                    {
                        item.Header = "专柜字典查询";
                        (item.Content as Frame).Navigate(new CounterDictPage());
                    }
                    break;
                case "工业分类字典查询":
                    item = FindTabItem("工业分类字典查询");
                    if (item.Header.ToString() != "")
                    {
                        TableControl.SelectedItem = item;
                    }
                    else
                    {
                        item.Header = "工业分类字典查询";
                        (item.Content as Frame).Navigate(new ProductCategoryDictPage());
                    }
                    break;
                // SetRoleRightsPage is built with "0" here and with "1" for the "PAD角色权限设置" entry,
                // so one page class serves both menu entries.
                case "角色权限设置":
                    item = FindTabItem("角色权限设置");
                    if (item.Header.ToString() != "")
                    {
                        TableControl.SelectedItem = item;
                    }
                    else
                    {
                        item.Header = "角色权限设置";
                        (item.Content as Frame).Navigate(new SetRoleRightsPage("0"));
                    }
                    break;
                // UserRolePage follows the same pattern, taking "0" here and "1" under
                // "PAD用户角色设置".
                case "用户角色设置":
                    item = FindTabItem("用户角色设置");
                    if (item.Header.ToString() != "")
                    {
                        TableControl.SelectedItem = item;
                    }
                    else
                    {
                        item.Header = "用户角色设置";
                        (item.Content as Frame).Navigate(new UserRolePage("0"));
                    }
                    break;
                case "用户专柜设置":
                    item = FindTabItem("用户专柜设置");
                    if (item.Header.ToString() != "")
                    {
                        TableControl.SelectedItem = item;
                    }
                    else
                    {
                        item.Header = "用户专柜设置";
                        (item.Content as Frame).Navigate(new UserCounterPage1());
                    }
                    break;
                // UserMenuPage is opened with the argument "3".
                case "用户导入模板设置":
                    item = FindTabItem("用户导入模板设置");
                    if (item.Header.ToString() != "")
                    {
                        TableControl.SelectedItem = item;
                    }
                    else
                    {
                        item.Header = "用户导入模板设置";
                        (item.Content as Frame).Navigate(new UserMenuPage("3"));
                    }
                    break;
                case "修改密码":
                    item = FindTabItem("修改密码");
                    if (item.Header.ToString() != "")
                    {
                        TableControl.SelectedItem = item;
                    }
                    else
                    {
                        item.Header = "修改密码";
                        (item.Content as Frame).Navigate(new SetPwdPage());
                    }
                    break;
                case "用户管理":
                    item = FindTabItem("用户管理");
                    if (item.Header.ToString() != "")
                    {
                        TableControl.SelectedItem = item;
                    }
                    else
                    {
                        item.Header = "用户管理";
                        (item.Content as Frame).Navigate(new SetAddUerPage());
                    }
                    break;
                // Same page class as "角色权限设置", told apart only by the "1" argument.
                case "PAD角色权限设置":
                    item = FindTabItem("PAD角色权限设置");
                    if (item.Header.ToString() != "")
                    {
                        TableControl.SelectedItem = item;
                    }
                    else
                    {
                        item.Header = "PAD角色权限设置";
                        (item.Content as Frame).Navigate(new SetRoleRightsPage("1"));
                    }
                    break;
                // Same page class as "用户角色设置", with "1" instead of "0".
                case "PAD用户角色设置":
                    item = FindTabItem("PAD用户角色设置");
                    if (item.Header.ToString() != "")
                    {
                        TableControl.SelectedItem = item;
                    }
                    else
                    {
                        item.Header = "PAD用户角色设置";
                        (item.Content as Frame).Navigate(new UserRolePage("1"));
                    }
                    break;
                case "PAD版本管理":
                    item = FindTabItem("PAD版本管理");
                    if (item.Header.ToString() != "")
                    {
                        TableControl.SelectedItem = item;
                    }
                    else
                    {
                        item.Header = "PAD版本管理";
                        (item.Content as Frame).Navigate(new PADBBGLPage());
                    }
                    break;
                case "设备登记-注册":
                    item = FindTabItem("设备登记-注册");
                    if (item.Header.ToString() != "")
                    {
                        TableControl.SelectedItem = item;
                    }
                    else
                    {
                        item.Header = "设备登记-注册";
                        (item.Content as Frame).Navigate(new PADSelectedPage());
                    }
                    break;
                case "设备申领":
                    item = FindTabItem("设备申领");
                    if (item.Header.ToString() != "")
                    {
                        TableControl.SelectedItem = item;
                    }
                    else
                    {
                        item.Header = "设备申领";
                        (item.Content as Frame).Navigate(new PadSLCXPage());
                    }
                    break;
                case "库存盘点":
                    item = FindTabItem("库存盘点");
                    if (item.Header.ToString() != "")
                    {
                        TableControl.SelectedItem = item;
                    }
                    else
                    {
                        item.Header = "库存盘点";
                        (item.Content as Frame).Navigate(new KCPDPage());
                    }
                    break;
                case "库存盘点查询":
                    item = FindTabItem("库存盘点查询");
                    if (item.Header.ToString() != "")
                    {
                        TableControl.SelectedItem = item;
                    }
                    else
                    {
                        item.Header = "库存盘点查询";
                        (item.Content as Frame).Navigate(new KCPDCXPage());
                    }
                    break;
                case "库位管理":
                    item = FindTabItem("库位管理");
                    if (item.Header.ToString() != "")
                    {
                        TableControl.SelectedItem = item;
                    }
                    else
                    {
                        item.Header = "库位管理";
                        (item.Content as Frame).Navigate(new KWGLPage());
                    }
                    break;
                case "库位管理查询":
                    item = FindTabItem("库位管理查询");
                    if (item.Header.ToString() != "")
                    {
                        TableControl.SelectedItem = item;
                    }
                    else
                    {
                        item.Header = "库位管理查询";
                        (item.Content as Frame).Navigate(new KWGLCXPage());
                    }
                    break;
                // The three UAC entries each open their own page class with no arguments.
                case "UAC角色权限配置":
                    item = FindTabItem("UAC角色权限配置");
                    if (item.Header.ToString() != "")
                    {
                        TableControl.SelectedItem = item;
                    }
                    else
                    {
                        item.Header = "UAC角色权限配置";
                        (item.Content as Frame).Navigate(new SetRoleMageCategorysPage());
                    }
                    break;
                case "UAC角色菜单配置":
                    item = FindTabItem("UAC角色菜单配置");
                    if (item.Header.ToString() != "")
                    {
                        TableControl.SelectedItem = item;
                    }
                    else
                    {
                        item.Header = "UAC角色菜单配置";
                        (item.Content as Frame).Navigate(new SetUacRoleMenuPage());
                    }
                    break;
                case "UAC用户角色权限设置":
                    item = FindTabItem("UAC用户角色权限设置");
                    if (item.Header.ToString() != "")
                    {
                        TableControl.SelectedItem = item;
                    }
                    else
                    {
                        item.Header = "UAC用户角色权限设置";
                        (item.Content as Frame).Navigate(new SetUacRoleForPad());
                    }
                    break;
                // This page class is named with its namespace, Pages.PadConfig.
                case "PAD收银损益配置":
                    item = FindTabItem("PAD收银损益配置");
                    if (item.Header.ToString() != "")
                    {
                        TableControl.SelectedItem = item;
                    }
                    else
                    {
                        item.Header = "PAD收银损益配置";
                        (item.Content as Frame).Navigate(new Pages.PadConfig.PadCashierConfig());
                    }
                    break;
                // A header with no case shows a message and creates no tab, since FindTabItem is
                // called only inside the cases.
                default:
                    new MessageWindow("页面不存在！", "提示").ShowDialog();
                    break;
            }
        }
        private TabItem FindTabItem(String MenuItemHeader)
        {
            TabItem item = null;
            // Linear scan by header text; the first tab whose Header string equals the argument
            // wins. Every item in TableControl is expected to be a TabItem.
            for (int i = 0; i < TableControl.Items.Count; i++)
            {
                TabItem titem = TableControl.Items[i] as TabItem;
                if (titem.Header.ToString() == MenuItemHeader)
                {
                    item = titem;
                    break;
                }
            }
            // No match, so a fresh tab is built. Its header "" is the marker that tells
            // MenuItem_Click to title the tab and navigate its Frame.
            if (item == null)
            {

                item = new TabItem();
                item.Header = "";
                // Hooks TabItem_Loaded so the close button inside the tab's template is wired once
                // that template has loaded.
                item.Loaded += TabItem_Loaded;
                Frame frame = new Frame();
                // Hides the Frame's back and forward bar; each tab shows a single page.
                frame.NavigationUIVisibility = System.Windows.Navigation.NavigationUIVisibility.Hidden;
                item.Content = frame;
                TableControl.Items.Add(item);
                // The new tab is selected right away, so the caller only sets the header and
                // navigates.
                TableControl.SelectedItem = item;
            }
            return item;

        }

        private void SeaveRetangle()
        {
            // The current bounds are saved only when neither dimension equals the work area's.
            // This keeps the filled size from being stored as the size to restore to.
            Rect rect = SystemParameters.WorkArea;
            if (Width != rect.Width && Height != rect.Height)
            {
                rcnormal = new Rect(Left, Top, Width, Height);
            }
        }
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Closing the window by any route, for example Alt+F4 or the taskbar, ends the whole
            // application with exit code -1.
            Application.Current.Shutdown(-1);
        }

        private void TitleBorder_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            Rect rect = SystemParameters.WorkArea;
            // A double-click on the title border toggles between filled and restored. Single
            // clicks fall through without effect.
            if (e.ClickCount == 2)
            {
                // While CanUsed is false, extra double-clicks are ignored. For example, a triple
                // click leads to a single toggle if the extra click lands inside the 500 ms
                // lockout.
                if (CanUsed)
                {
                    // The flag is cleared before resizing, and CanUsedTimer sets it back after one
                    // 500 ms tick.
                    CanUsed = false;
                    CanUsedTimer.Start();
                    // Same fill test as the maximize button: both dimensions must differ from the
                    // work area. The else-if below needs both to be equal, so a window matching
                    // only one dimension is left as it is.
                    if (Width != rect.Width && Height != rect.Height)
                    {
                        SeaveRetangle();
                        Left = 0;
                        Top = 0;
                        Width = rect.Width;
                        Height = rect.Height;
                        MaxWindowTextBlock.Text = "2";
                    }
                    else if (Width == rect.Width && Height == rect.Height)
                    {
                        // Restores the bounds SeaveRetangle saved before the last fill, and marks
                        // the button text with "1".
                        Left = rcnormal.Left;
                        Top = rcnormal.Top;
                        Width = rcnormal.Width;
                        Height = rcnormal.Height;
                        MaxWindowTextBlock.Text = "1";
                    }
                }
            }


        }
    }
}
