/*
 * Code-behind for a WPF dialog that collects the data for a new product record from an existing
 * SKU and submits it to a web service. The constructor that takes a SKU pre-fills name fields and
 * local option lists, then selects the store. The selection-changed handlers form a chain: each
 * one ends by binding the next combo box and selecting its first item, so store leads to
 * suppliers, supplier to business modes, contracts and ERP codes, and mode to counters. Barcodes
 * are kept in an in-memory list bound to the grid. On save, the form is validated, copied into the
 * shared MainProDate_ERP object, and submitted inside a loading callback.
 */
using StoreMan.Common;
using StoreManBLL;
using StoreModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Threading;

namespace StoreMan.Windows
{
    /// <summary>
    /// AddZGSPWindow.xaml 的交互逻辑
    /// </summary>
    public partial class AddZGSPWindow : Window
    {
       /// <summary>
       /// Only binds the management-category tree, so none of the combo boxes or the barcode grid
       /// are filled on this path.
       /// </summary>
       public AddZGSPWindow()
        {
            InitializeComponent();
            this.trv_productManageCategory.DataContext = new TreeItemTJFLModel();       //商品管理分类
        }
        /// <summary>
        /// setValue runs first because it stores modSkuProduct and selects the store, and the
        /// handler chain started by that selection reads modSkuProduct.industryCondition when it
        /// asks for counters.
        /// </summary>
        public AddZGSPWindow(ModSkuProduct modSkuPro)
        {
            InitializeComponent();
            setValue(modSkuPro);
            this.trv_productManageCategory.DataContext = new TreeItemTJFLModel(2);       //商品管理分类
            this.dataGrid1.ItemsSource = lstBarcode_FZ;
            lstUnitl = getWsDt.getModUnitl();
            this.cbo_unitl.ItemsSource = lstUnitl;
            this.cbo_unitl.SelectedIndex = 0;
        }
       
        /// <summary>
        /// Source SKU passed to the constructor; read again later for industryCondition when
        /// counters are requested.
        /// </summary>
        ModSkuProduct modSkuProduct = null;
        MainProDataToMQ subProDate = new MainProDataToMQ();
        List<ModUnit> lstUnitl = new List<ModUnit>();                               //单位类别
        private GetWSDate getWsDt = new GetWSDate();                                //wervice相关      
        List<ModEdErpSupplier> lstErpSupplier = new List<ModEdErpSupplier>();      //供应商
        List<ModEdErpSupplier_SID> lstErpSupplier_Sid = new List<ModEdErpSupplier_SID>();      //供应商
        List<ModCounter> lstCounter = new List<ModCounter>();   //专柜
        List<ModCounter_SID> lstCounter_Sid = new List<ModCounter_SID>();//专柜
        List<ModState> lstState = new List<ModState>();                             //模式类型        
        List<ModState> lstProcessingType = new List<ModState>();                        //加工类型
        List<ModOrgStruct> lstStores = new List<ModOrgStruct>();                        //机构
        WebServiceBLL wsBll = new WebServiceBLL();
        List<ModState> standardBarCodeType = new List<ModState>();  //标准条码类型
        /// <summary>
        /// Store sid looked up from the selected store code; stays empty if the lookup fails, and
        /// is sent as both the counter query's shopSid and the submitted shopCode.
        /// </summary>
        string storeSid = "";
        string storeCode = "";
        ModContractOfNumber modCotOfNub = new ModContractOfNumber();
        string supplierCode = "";
        /// <summary>
        /// Request object filled in two stages: setValue sets type, skuName and skuSid from the
        /// SKU, and getDate adds all form values just before submission.
        /// </summary>
        MainProDate_ERP mainDate = new MainProDate_ERP();

        /// <summary>
        /// Set by checkDate from the tree's selected item; getDate reads its Id, so checkDate must
        /// succeed before getDate is called.
        /// </summary>
        ITreeItemQXModel selectManage = new ITreeItemQXModel();
        /// <summary>
        /// Rebuilt from lstBarcode_FZ in getDate and sent as mainDate.barcodes; the checkbox flag
        /// of the grid rows is not carried over.
        /// </summary>
        List<MainProDate_ERP_List> lstBarcode = new List<MainProDate_ERP_List>();
        /// <summary>
        /// Live ItemsSource of dataGrid1; because it is a plain List, every add or remove is
        /// followed by Items.Refresh so the grid rereads it.
        /// </summary>
        List<MainProDate_ERP_List_FZ> lstBarcode_FZ = new List<MainProDate_ERP_List_FZ>();      //标准条码


        /// <summary>
        /// 赋值
        /// </summary>
        /// <param name="modSkuPro"></param>
        private void setValue(ModSkuProduct modSkuPro)
        {
            try
            {
                modSkuProduct = modSkuPro;
                // Keeps only the store whose code equals FirstLoadLst.StoreCode, so the store
                // combo normally offers one entry, or none if nothing matches.
                lstStores = FirstLoadLst.lstStore.Where(o => o.code == FirstLoadLst.StoreCode).ToList();

                this.cbo_store.ItemsSource = lstStores;
                // Selecting the first store starts the chain of selection handlers that fills
                // suppliers, modes and counters.
                this.cbo_store.SelectedIndex = 0;

                this.txt_stanName.Text = modSkuPro.stanName;
                this.txt_colorCodeName.Text = modSkuPro.colorCodeName;
                this.txt_productName.Text = modSkuPro.spuName;
                this.txt_productNum.Text = modSkuPro.modelCode;

                mainDate.type = modSkuPro.industryCondition;
                mainDate.skuName = modSkuPro.skuName;
                mainDate.skuSid = modSkuPro.sid;

                // Processing types are fixed locally; the selected stateCode becomes
                // mainDate.processingType in getDate.
                lstProcessingType.Add(new ModState() { stateCode = "1", stateName = "单品" });
                lstProcessingType.Add(new ModState() { stateCode = "2", stateName = "分割原材料" });
                lstProcessingType.Add(new ModState() { stateCode = "3", stateName = "原材料" });
                lstProcessingType.Add(new ModState() { stateCode = "4", stateName = "成品" });
                this.cbo_processingType.ItemsSource = lstProcessingType;
                this.cbo_processingType.SelectedIndex = 0;


                // Barcode type options for the add-barcode row; the chosen stateCode is stored as
                // each barcode's type.
                standardBarCodeType.Add(new ModState() { stateCode = "-1", stateName = "全部" });
                standardBarCodeType.Add(new ModState() { stateCode = "1", stateName = "自编条码" });
                standardBarCodeType.Add(new ModState() { stateCode = "2", stateName = "供应商条码" });
                this.cbo_standardBarCodeType.ItemsSource = standardBarCodeType;
                this.cbo_standardBarCodeType.SelectedIndex = 0;

            }
            catch (Exception)
            {

            }
        }


        #region 一级UI事件

        /// <summary>
        /// 右上角按钮点击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MainWindowButton_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
        /// <summary>
        /// 鼠标点击事件（可拖动窗体）
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Dragging is refused when the window exactly fills the work area, which treats a
            // window sized to the full work area as maximised; it is also limited to the title
            // panel or border.
            System.Windows.Rect rect = SystemParameters.WorkArea;
            if (e.ButtonState == System.Windows.Input.MouseButtonState.Pressed && (TitePanel.IsMouseOver || this.TitleBorder.IsMouseOver) && !(this.Width == rect.Width && this.Height == rect.Height))
            {
                this.DragMove();
            }
        }

        /// <summary>
        /// 数据绑定行头自动编号
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DataGrid_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            // Numbers rows from one, e.g. the row at index 0 gets header " 1"; it runs for every
            // row as it loads, so headers follow the current order.
            e.Row.Header = " " + (e.Row.GetIndex() + 1);
        }



        #region 二级UI事件

        /// <summary>
        /// 选择仓库后 stTable下拉列表联动
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cbo_storeChange_Click(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // The selected store code drives both the supplier query and the sid lookup below.
                storeCode = cbo_store.SelectedValue.ToString();
                //供应商
                lstErpSupplier_Sid = getWsDt.getErpSupplierSID(storeCode);
                // First throws when no sid entry has this organization code; the catch then leaves
                // storeSid at its previous value.
                storeSid = FirstLoadLst.lstStore_Sid.Where(o => o.organizationCode == storeCode).First().sid;
            }
            catch (Exception)
            {
            }
            finally
            {
                // Runs even after an exception, so the supplier combo shows whatever list was last
                // fetched, and selecting index 0 continues the chain to the supplier handler.
                cbo_supplier.ItemsSource = lstErpSupplier_Sid;
                cbo_supplier.SelectedIndex = 0;
            }
        }


        /// <summary>
        /// 选择供应商后UI显示控件隐藏
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cbo_supplierChange_Click(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // The same list instance holds exactly one mode per supplier, rebuilt from scratch
                // on each supplier change.
                lstState.Clear();
                supplierCode = cbo_supplier.SelectedValue.ToString();
                // The supplier is matched by sid, because the supplier combo's SelectedValue holds
                // the sid rather than a code.
                string businessPattern = lstErpSupplier_Sid.Where(o => o.sid == supplierCode).First().businessPattern;
                string name = "";
                // Maps the supplier's business pattern to a display name; an unknown pattern still
                // gets an entry, with an empty name and the raw code as its value.
                switch (businessPattern)
                {
                    case "0":
                        name = "经销";
                        break;
                    case "1":
                        name = "代销";
                        break;
                    case "2":
                        name = "联营";
                        break;
                    case "3":
                        name = "平台服务";
                        break;
                    case "4":
                        name = "租赁";
                        break;
                }
                lstState.Add(new ModState() { stateCode = businessPattern, stateName = name });

               

                //供应商合同/报价单
                modCotOfNub = getWsDt.getContractOfNumber(new ModContractOfNumber_Input
                {
                    storeCode = storeCode,
                    supplyCode = lstErpSupplier_Sid.Where(o => o.sid == supplierCode).First().supplyCode,
                });

                // Cleared before the call result is checked, so when no contract data comes back
                // the combos go blank instead of showing the previous supplier's lists.
                this.cbo_offerNumber.ItemsSource = null;
                this.cbo_erpProductCode.ItemsSource = null;
                if (modCotOfNub != null)
                {
                    this.cbo_offerNumber.ItemsSource = modCotOfNub.contractList;
                    cbo_offerNumber.SelectedIndex = 0;

                    this.cbo_erpProductCode.ItemsSource = modCotOfNub.erpList;
                    cbo_erpProductCode.SelectedIndex = 0;
                }

            }
            catch (Exception)
            {

            }
            finally
            {
                //模式类型
                cbo_modelType.ItemsSource = lstState;
                // The same List instance is assigned again as ItemsSource, so Refresh is what
                // makes the combo show the rebuilt single entry.
                cbo_modelType.Items.Refresh();
                // Selecting the only mode hands off to the mode handler, which loads counters.
                cbo_modelType.SelectedIndex = 0;
            }
        }


        /// <summary>
        /// 模式类型更改
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cbo_modelTypeChange_Click(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                //专柜
                ModCounter_Input_SID counterInput = new ModCounter_Input_SID();
                counterInput.businessTypeSid = cbo_modelType.SelectedValue.ToString();
                counterInput.industryConditionSid = modSkuProduct.industryCondition;
                // Requests a single page of up to 1000 counters, filtered by business mode, the
                // SKU's industry condition and the store sid.
                counterInput.pageSize = 1000;
                counterInput.currentPage = 1;
                counterInput.shopSid = storeSid;

                lstCounter_Sid = getWsDt.getCounter(counterInput);
                // Mode "2", shown as 联营 by the supplier switch, hides the three tax fields and
                // empties them so getDate sends empty tax strings; any other mode only makes them
                // visible again and keeps their text.
                if (counterInput.businessTypeSid.Equals("2"))
                {
                    txt_inputTax.Visibility = System.Windows.Visibility.Hidden;
                    txt_inputTax.Text = "";
                    txt_consumptionTax.Visibility = System.Windows.Visibility.Hidden;
                    txt_consumptionTax.Text = "";
                    txt_outputTax.Visibility = System.Windows.Visibility.Hidden;
                    txt_outputTax.Text = "";
                    lbl_inputTax.Visibility = System.Windows.Visibility.Hidden;
                    lbl_consumptionTax.Visibility = System.Windows.Visibility.Hidden;
                    lbl_outputTax.Visibility = System.Windows.Visibility.Hidden;
                }
                else
                {
                    txt_inputTax.Visibility = System.Windows.Visibility.Visible;
                    txt_consumptionTax.Visibility = System.Windows.Visibility.Visible;
                    txt_outputTax.Visibility = System.Windows.Visibility.Visible;
                    lbl_inputTax.Visibility = System.Windows.Visibility.Visible;
                    lbl_consumptionTax.Visibility = System.Windows.Visibility.Visible;
                    lbl_outputTax.Visibility = System.Windows.Visibility.Visible;
                }
            }
            catch (Exception ex)
            {

            }
            finally
            {
                // Bound even on failure; if the fetch threw, the previous counter list stays in
                // place.
                cbo_counter.ItemsSource = lstCounter_Sid;
                cbo_counter.SelectedIndex = 0;
            }
        }



        /// <summary>
        /// 提交数据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_saveDate_Click(object sender, RoutedEventArgs e)
        {
            // checkDate must come first because it sets selectManage, which getDate reads.
            if (checkDate())
            {
                // Reads every control on the UI thread before the submit callback runs, so the
                // callback only uses the filled mainDate.
                getDate();

                //数据提交           
                MainWindow.LoadingData((object obj, EventArgs args) =>
                {
                    bool success = wsBll.SubmitProduct(mainDate);
                    // The result is passed back through the window's Dispatcher before any dialog
                    // is shown or the window is closed, keeping UI access on the window's thread.
                    this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, (ThreadStart)delegate()
                    {
                        if (success)
                        {
                            new MessageWindow("数据提交成功!", "提示", true).ShowDialog();
                            // The window closes only after a successful submit; after a failure it
                            // stays open with its data so the user can submit again.
                            this.Close();
                        }
                        else
                        {
                            new MessageWindow("数据提交失败，请重新提交!", "提示").ShowDialog();
                        }
                    });

                }, "正在上传数据,请稍候...");
            }
        }



        /// <summary>
        /// 数据有效性验证
        /// </summary>
        /// <returns></returns>
        private bool checkDate()
        {
            // Stored in a field because getDate later reads its Id; a node of any other type gives
            // null here and fails the check.
            selectManage = this.trv_productManageCategory.SelectedItem as ITreeItemQXModel;
            if (selectManage == null)
            {
                new MessageWindow("管理分类不能为空!", "提示").ShowDialog();
                return false;
            }
            // Checks run in order and stop at the first failure, showing one message each time;
            // prices, inventory and barcodes are not checked here.
            if (txt_productName.Text.Trim() == "")
            {
                new MessageWindow("商品名称不能为空!", "提示").ShowDialog();
                return false;
            }

            if (txt_proAttName.Text.Trim() == "")
            {
                new MessageWindow("商品简称不能为空!", "提示").ShowDialog();
                return false;
            }
            if (cbo_supplier.SelectedValue == null)
            {
                new MessageWindow("供应商不能为空!", "提示").ShowDialog();
                return false;
            }
            if (cbo_counter.SelectedValue == null)
            {
                new MessageWindow("专柜不能为空!", "提示").ShowDialog();
                return false;
            }
            return true;
        }

        private void getDate()
        {
            // Cleared first so that a second submit after a failure does not send the barcodes
            // twice.
            lstBarcode.Clear();
            mainDate.shopCode = storeSid;
            mainDate.supplierCode = cbo_supplier.SelectedValue.ToString();
            mainDate.counterCode = cbo_counter.SelectedValue.ToString();
            mainDate.offerNumber = cbo_offerNumber.Text.Trim();
            mainDate.erpProductCode = cbo_erpProductCode.Text.Trim();
            mainDate.inputTax = txt_inputTax.Text.Trim();
            mainDate.consumptionTax = txt_consumptionTax.Text.Trim();
            mainDate.outputTax = txt_outputTax.Text.Trim();
            // Relies on checkDate having set selectManage to a non-null node.
            mainDate.manageCateGory = selectManage.Id;
            // The unit combo's displayed text is sent, not its SelectedValue.
            mainDate.unitCode = cbo_unitl.Text.Trim();

            mainDate.productName = txt_productName.Text.Trim();
            mainDate.productAbbr = txt_proAttName.Text.Trim();

            mainDate.marketPrice = txt_marketPrice.Text.Trim();
            mainDate.salePrice = txt_price.Text.Trim();
            mainDate.inventory = txt_inventory.Text.Trim();
            mainDate.discountLimit = txt_discountLimit.Text.Trim();

            // Both flags default to "1" and become "0" only when their radio button is checked.
            mainDate.isPromotion = "1";
            mainDate.isAdjustPrice = "1";
            if (this.rdo_isPromotion.IsChecked == true)
            {
                mainDate.isPromotion = "0";
            }
            if (this.rdo_isAdjustPrice.IsChecked == true)
            {
                mainDate.isAdjustPrice = "0";
            }
            // Throws if nothing is selected; setValue selects the first processing type, so a
            // value is normally present.
            mainDate.processingType = cbo_processingType.SelectedValue.ToString();

            mainDate.entryNumber = txt_entryNumber.Text.Trim();
            mainDate.procurementPersonnelNumber = txt_procurementPersonnelNumber.Text.Trim();
            // Converts grid rows into the plain barcode type, keeping type, barcode and origin
            // only.
            foreach (MainProDate_ERP_List_FZ item in lstBarcode_FZ)
            {
                lstBarcode.Add(new MainProDate_ERP_List()
                {
                    type = item.type,
                    barcode = item.barcode,
                    originLand = item.originLand,
                });
            }
            mainDate.barcodes = lstBarcode;
        }

        /// <summary>
        /// Empties the text fields, unit text and both barcode lists; combo selections, the
        /// category tree and mainDate keep their values.
        /// </summary>
        private void clearDate()
        {
            this.txt_inputTax.Text = "";
            this.txt_consumptionTax.Text = "";
            this.txt_outputTax.Text = "";

            cbo_unitl.Text = "";

            this.txt_productName.Text = "";
            this.txt_proAttName.Text = "";

            this.txt_marketPrice.Text = "";
            this.txt_price.Text = "";
            this.txt_inventory.Text = "";
            this.txt_discountLimit.Text = "";

            this.txt_entryNumber.Text = "";
            this.txt_procurementPersonnelNumber.Text = "";

            lstBarcode.Clear();
            lstBarcode_FZ.Clear();
        }

        /// <summary>
        /// 关闭弹出框
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_close_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }


        /// <summary>
        /// 添加
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_add_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // A barcode counts as a duplicate only when origin, type and code all match, e.g.
                // the same code with a different origin is added as a new row; an empty code is
                // also accepted.
                List<MainProDate_ERP_List_FZ> sameBarcodes = lstBarcode_FZ.Where(o => o.originLand == this.txt_placeOfOrigin.Text.Trim()
                                                                                                          && o.type == this.cbo_standardBarCodeType.SelectedValue.ToString().Trim()
                                                                                                          && o.barcode == this.txt_standardBarCode.Text.Trim()).ToList<MainProDate_ERP_List_FZ>();
                if (sameBarcodes.Count < 1)
                {
                    lstBarcode_FZ.Add(new MainProDate_ERP_List_FZ()
                    {
                        type = cbo_standardBarCodeType.SelectedValue.ToString().Trim(),
                        barcode = this.txt_standardBarCode.Text.Trim(),
                        originLand = this.txt_placeOfOrigin.Text.Trim(),
                        isChecked = false,
                    });
                    this.dataGrid1.Items.Refresh();
                }
                else
                {
                    new MessageWindow("此条码已存在!", "提示").ShowDialog();
                }


            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// 删除选中的条码
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_detBarcode_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The checked rows are copied into their own list first, because removing from
                // lstBarcode_FZ while enumerating it would throw.
                List<MainProDate_ERP_List_FZ> checkedBarcodes = lstBarcode_FZ.Where(o => o.isChecked == true).ToList<MainProDate_ERP_List_FZ>();
                foreach (MainProDate_ERP_List_FZ item in checkedBarcodes)
                {
                    lstBarcode_FZ.Remove(item);
                }
                this.dataGrid1.Items.Refresh();
            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Sets or clears the flag on every row to match the header checkbox.
        /// </summary>
        private void chk_select_Click(object sender, RoutedEventArgs e)
        {
            //DataGrid的CheckBox全选、全不选
            if (this.btn_checked.IsChecked == true)
            {
                foreach (MainProDate_ERP_List_FZ item in lstBarcode_FZ)
                {
                    item.isChecked = true;
                }
            }
            else
            {
                foreach (MainProDate_ERP_List_FZ item in lstBarcode_FZ)
                {
                    item.isChecked = false;
                }
            }
        }

        private void chk_columnCheck_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The row checkbox's DataContext is its barcode row; if it is not a
                // MainProDate_ERP_List_FZ, the null result throws on the next line and the
                // exception is swallowed.
                MainProDate_ERP_List_FZ mod = (sender as CheckBox).DataContext as MainProDate_ERP_List_FZ;
                // This sets the flag of the clicked checkbox's row to the box's state.
                mod.isChecked = (sender as CheckBox).IsChecked == true;
            }
            catch (Exception)
            {

            }
        }

        private void btn_priceCheck_Click(object sender, RoutedEventArgs e)
        {
            // Empty text fails this check too if IsDecimalNumber rejects it; the message is shown
            // and focus is sent back to the field.
            if (!CheckHelper.IsDecimalNumber(txt_marketPrice.Text.Trim()))
            {
                new MessageWindow("吊牌价格式错误，请重新输入！", "提示").ShowDialog();
                // Focus is queued on the dispatcher instead of being set directly, so it runs
                // after the modal message has closed.
                Dispatcher.BeginInvoke(DispatcherPriority.Input, new Action(delegate
                {
                    txt_marketPrice.Focus();
                }));
            }
        }
        private void btn_priceXSCheck_Click(object sender, RoutedEventArgs e)
        {
            if (!CheckHelper.IsDecimalNumber(txt_price.Text.Trim()))
            {
                new MessageWindow("销售价格式错误，请重新输入！", "提示").ShowDialog();
                Dispatcher.BeginInvoke(DispatcherPriority.Input, new Action(delegate
                {
                    txt_price.Focus();
                }));
            }
        }

        private void btn_stockCheck_Click(object sender, RoutedEventArgs e)
        {
            // Inventory must pass CheckHelper.IsNumber, which the message describes as requiring
            // an integer; on failure focus returns to the inventory box the same way as the price
            // checks.
            if (!CheckHelper.IsNumber(txt_inventory.Text.Trim()))
            {
                new MessageWindow("数据格式错误、应为整数，请重新输入！", "提示").ShowDialog();
                Dispatcher.BeginInvoke(DispatcherPriority.Input, new Action(delegate
                {
                    txt_inventory.Focus();
                }));
            }
        }

        #endregion

        #endregion
    }
}
