/*
 * Hosts the settings and monitoring window. On load it reads a UDP port, a port list and an HTTP
 * timeout from app settings, then restores the saved sort configuration, switches the pipeline
 * and, unless the protocol is "90", connects the PLC; after that it binds a UDP client and starts
 * a 3-second refresh timer. UpdateLV refreshes the grid of recent sort records from memory, either
 * on the timer or from the IExecService callbacks UDPRecBill and ProcessResult; callback refreshes
 * are throttled to one every 500 ms. BindSortSchema fills the sort-line combo box, and the
 * selected Code is the only value the buttons copy into the persisted configuration. The static
 * port fields must be set by Load before InitUDPService binds them.
 */
using NewLife.Log;
using SplitFlowApp;
using SplitFlowApp.Commons;
using SplitFlowApp.Frm;
using SplitFlowApp.Models;
using SplitFlowApp.Services;
using SplitFlowApp.Services.IService;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Timers;
using System.Windows.Forms;
using DRARELOR.Scan.ClientData.SplitFlow.Models;
using DRARELOR.Scan.ClientData.SplitFlow.Services;
using DRARELOR.Scan.Utilities;

namespace DRARELOR.Scan.ClientData.SplitFlow.Frm
{
    /// <summary>
    /// Implements IExecService, so other components can push authorization results, cloud
    /// configuration replies and record notifications into this window.
    /// </summary>
    public class FrmSplitFlowSetting : Form, IExecService
    {
        /// <summary>
        /// Default local UDP port; Load replaces it when the UDPPORT setting is present. Being
        /// static, it is shared by every instance of the form.
        /// </summary>
        private static int port = 29221;
        /// <summary>
        /// Static so FormClosing can close the socket that InitUDPService created.
        /// </summary>
        private static UdpClient udpServer = null;
        /// <summary>
        /// Ports handed to UDPService. The default single port is kept unless the comma-separated
        /// setting read in Load yields at least one usable entry.
        /// </summary>
        private static int[] iportlist = new int[] { UDPService.SplitFlowUDPPort };
        /// <summary>
        /// Stays null until InitUDPService succeeds, which is why the save and sync buttons check
        /// it before use.
        /// </summary>
        private UDPService udpService = null;

        /// <summary>
        /// 列表定时刷新计时器
        /// </summary>
        private System.Timers.Timer timer;
        /// <summary>
        /// Starts at DateTime.MinValue, so the first non-timer UpdateLV call always passes the 500
        /// ms throttle.
        /// </summary>
        private DateTime lastTime;

        private System.ComponentModel.IContainer components = null;
        private Panel panel1;
        private Label label2;
        private ComboBox comBXSortSchema;
        private Label label3;
        private Panel panel3;
        private Button btnSaveCfg;
        private Button btnConnect;
        private Button btnTest;
        private TextBox tbxMouthNum;
        private Label label22;
        private Button btnCloseConn;
        private Label label27;
        private Button btnSyncCfg;
        private Button btnGetClouldCfg;
        private GroupBox groupBox1;
        private GroupBox groupBox3;
        private StatusStrip statusStrip1;
        private ToolStripStatusLabel lblAuth;
        private MenuStrip menuStrip1;
        private ToolStripMenuItem 文件ToolStripMenuItem;
        private ToolStripMenuItem 打开插件路径ToolStripMenuItem;
        private ToolStripMenuItem 功能配置ToolStripMenuItem;
        private ToolStripMenuItem pLC配置ToolStripMenuItem;
        private ToolStripMenuItem 域名配置ToolStripMenuItem;
        private ToolStripMenuItem 历史记录ToolStripMenuItem;
        private ToolStripMenuItem 关于ToolStripMenuItem;
        private Button btnOpenPLCSetting;
        private Label label1;
        private Panel panel2;
        private ListView listView1;
        private ColumnHeader colNo;
        private ColumnHeader colBillCode;
        private ColumnHeader colTime;
        private ColumnHeader colStatus;
        private ColumnHeader colMouth;
        private ColumnHeader colContent;
        private ColumnHeader colKey;
        private Button btnRefreshSortLine;
        private Label lblSiteCode;
        private Label label4;

        public FrmSplitFlowSetting()
        {
            // The 3000 ms timer is created here but only subscribed and started at the end of
            // Load.
            timer = new System.Timers.Timer(3000);
            InitializeComponent();

            // Appends the file version to the caption set by InitializeComponent, so the order of
            // these two lines matters.
            this.Text = this.Text + "-" + MyEnvironment.FileVersion;
        }

        #region 事件

        /// <summary>
        /// Order matters here: the settings fields are read first because InitUDPService binds
        /// whatever port and port list they hold at that moment. The timer starts last, once the
        /// UDP service exists.
        /// </summary>
        private void FrmSplitFlowSetting_Load(object sender, EventArgs e)
        {
            XLogHelper.LogInfo("FrmSplitFlowSetting_Load");
            DoubleBufferListView.DoubleBufferedListView(listView1, true);

            //端口设置
            string sPort = ConfigurationManager.AppSettings["UDPPORT"]?.Trim();
            // A present but non-numeric value is passed to Utility.ToInt with 0 as the fallback,
            // so the default port is replaced rather than kept.
            if (!StringHelper.IsNullOrEmpty(sPort))
            {
                port = Utility.ToInt(sPort, 0);
            }

            //监听进站推送和出站的端口
            string sPorts = ConfigurationManager.AppSettings["ZTOSCANUDPPORT"]?.Trim();
            if (!StringHelper.IsNullOrEmpty(sPorts))
            {
                // Entries are split on commas, trimmed and converted, and anything converting to 1
                // or less is dropped. For example, "30001, 1,30002" yields {30001, 30002}, while
                // "1" alone yields nothing, so the default list is kept.
                int[] ports = sPorts.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries)
                    .Select(p => Utility.ToInt(p.Trim(), 0))
                    .Where(p => p > 1)
                    .ToArray();
                if (ports.Any())
                {
                    iportlist = ports;
                }
            }

            //接口超时设置
            string sTimeout = ConfigurationManager.AppSettings["HTTPTIMEOUT"]?.Trim();
            if (!StringHelper.IsNullOrEmpty(sTimeout))
            {
                int timeout = Utility.ToInt(sTimeout, 0);
                // Only values from 101 to 99999 are accepted. "200" is applied and logged, while
                // "100" or "100000" is silently ignored.
                if (timeout > 100 && timeout < 100000)
                {
                    APPRunInfo.HttpTimeout = timeout;
                    XLogHelper.LogWarn(string.Format("HTTPTIMEOUT：{0}", timeout));
                }
            }

            // The in-memory current configuration takes precedence, and the persisted one is
            // loaded only when none is set.
            var cfg = SplitFlowCfgModel.Current;
            if (cfg == null)
            {
                cfg = SplitFlowCfgService.Get();
            }
            if (cfg != null)
            {
                // At this point the combo box usually has no data source yet, so SetConfig returns
                // early and only SetCurrent takes effect.
                this.ApplyConfig(cfg);
                StartSortLine(cfg);
            }

            this.InitUDPService();
            XLogHelper.LogInfo("初始化UDP服务完成");

            // Subscribed here rather than in the constructor, so the handler is added each time
            // Load runs.
            timer.Elapsed += new ElapsedEventHandler(tm_ProcessWatch_Elapsed);
            timer.Start();
            // Called once directly so the column widths are laid out before the first resize
            // event.
            FrmSplitFlowSetting_Resize(null, null);
        }

        /// <summary>
        /// Closing proceeds only after a Yes answer, which first closes the UDP client and the PLC
        /// socket. If anything throws, it is logged and e.Cancel stays false, so the form still
        /// closes.
        /// </summary>
        private void FrmSplitFlowSetting_FormClosing(object sender, FormClosingEventArgs e)
        {
            XLogHelper.LogInfo("FrmSplitFlowSetting_FormClosing");
            try
            {
                DialogResult dr = MessageBox.Show("确认退出程序？\n退出后将无法正常使用一分四功能", "提示信息", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (dr == DialogResult.Yes)
                {
                    udpServer?.Close();
                    PLCScoket.Close();
                }
                else
                {
                    e.Cancel = true;
                }
            }
            catch (Exception ex)
            {
                XLogHelper.LogError(ex);
            }
        }

        /// <summary>
        /// System.Timers.Timer raises Elapsed on a worker thread, so the refresh is routed through
        /// ControlHelper.Invoke with this form.
        /// </summary>
        void tm_ProcessWatch_Elapsed(object sender, ElapsedEventArgs e)
        {
            try
            {
                // Stopping first keeps ticks from overlapping while a refresh runs. The finally
                // block restarts the timer even after an error, so the next tick comes 3 s after
                // the refresh ends, not 3 s after the previous tick.
                timer.Stop();
                ControlHelper.Invoke(this, new Action(RefreshByTimer));
            }
            catch (Exception ex)
            {
                XLogHelper.LogError(ex);
            }
            finally
            {
                timer.Start();
            }
        }

        /// <summary>
        /// 刷新列表数据
        /// </summary>
        /// <param name="timeRefresh"></param>
        public void UpdateLV(bool timeRefresh = false)
        {
            // Timer refreshes always run. Other callers are dropped if the last refresh finished
            // under 500 ms ago: a refresh ending at 10:00:00.000 blocks a UDP-triggered call at
            // 10:00:00.300 but not one at 10:00:00.600.
            if (!timeRefresh && lastTime.AddMilliseconds(500) > DateTime.Now)
            {
                return;
            }

            // Reads up to 100 records; the row key from SortDBModel.GetKeyFunc is what ties each
            // record to its grid row across refreshes.
            IList<SortDBModel> data = DataViewService.GetDataFromMemory(100);
            ListView lb = listView1;

            lb.SuspendLayout();
            try
            {
                int rowsCount = data.Count;
                for (int n = 0; n < rowsCount; n++)
                {
                    var item = data[n];
                    var vo = new SortListViewVO(item);
                    string key = SortDBModel.GetKeyFunc(item);

                    // Find searches item Name, and the Insert below sets both Name and Text to the
                    // key; the Text lands in the zero-width colKey column.
                    var rlist = lb.Items.Find(key, false);
                    ListViewItem rv = rlist?.FirstOrDefault();
                    if (rv != null)
                    {
                        string status = EnumHelper.GetDescription(item.SortEnum);
                        // Subitem indexes follow the column order, 0 key, 1 No, 2 BillCode, 3
                        // time, 4 status, 5 mouth, 6 remark, so only the last three are updated
                        // for an existing row.
                        rv.SubItems[4].Text = status;
                        rv.SubItems[5].Text = item.Mouth;
                        rv.SubItems[6].Text = item.Remark;
                    }
                    else
                    {
                        // New rows are inserted at the record's position n in the data list
                        // instead of being appended, so the grid follows the order returned by
                        // GetDataFromMemory.
                        rv = lb.Items.Insert(n, key, key, null);
                        rv.SubItems.Add(vo.No);
                        rv.SubItems.Add(vo.BillCode);
                        var time = vo.CreateTime.ToString(CC.DateTimeFormat);
                        rv.SubItems.Add(time);
                        rv.SubItems.Add(vo.Status);
                        rv.SubItems.Add(vo.Mouth);
                        rv.SubItems.Add(vo.Remark);
                        rv.Tag = item;
                    }
                }

                //清除多余的项目
                ListViewHelper.RemoveLVItem(lb, data, SortDBModel.GetKeyFunc);
            }
            finally
            {
                lb.ResumeLayout();
                // lastTime is set in finally, so a failed refresh still starts a new 500 ms
                // throttle window.
                lastTime = DateTime.Now;
            }
        }

        /// <summary>
        /// Wired to the button captioned as re-fetching the sort line.
        /// </summary>
        private void btnGetSortLine_Click(object sender, EventArgs e)
        {
            try
            {
                // This runs before the site code check, so the saved schema and the combo box are
                // cleared even when the code then throws for an empty site code.
                this.ClearSortLine();

                var siteCode = APPRunInfo.SiteCode;

                if (StringHelper.IsNullOrEmpty(siteCode))
                {
                    throw new Exception("网点编码不符合规范！");
                }

                var result = SplitFlowService.GetSortSchemaData(siteCode);

                // An empty result leaves the combo box unbound and only shows a message, without
                // adding a placeholder.
                if (!result.Any())
                {
                    comBXSortSchema.DataSource = null;
                    comBXSortSchema.Items.Clear();
                    MBOX.Show("网点Code：" + siteCode + "的分拣方案为空！", "提示信息", false);
                    return;
                }

                // The placeholder has a Name but no Code, so choosing it makes GetFormData return
                // a null Schema, which the save buttons reject.
                result.Insert(0, new ComboboxModel() { Name = "--请选择--" });
                this.BindSortSchema(result);
            }
            catch (Exception ex)
            {
                XLogHelper.LogError(ex);
                MBOX.Show(ex.Message, "提示信息", false);
            }
        }

        /// <summary>
        /// Only the selected sort line comes from the form. Everything else comes from the
        /// persisted configuration, which must already exist.
        /// </summary>
        private void btnSaveCfg_Click(object sender, EventArgs e)
        {
            XLogHelper.LogInfo("btnSaveCfg_Click");
            try
            {
                var model = this.GetFormData();
                var cfg = SplitFlowCfgService.Get();
                if (cfg == null)
                {
                    throw new Exception("请配置PLC");
                }
                cfg.Schema = model.Schema;
                if (StringHelper.IsNullOrEmpty(cfg.Schema))
                {
                    throw new Exception("分拣线不能为空");
                }
                if (StringHelper.IsNullOrEmpty(cfg.Protocol))
                {
                    throw new Exception("协议类型不能为空");
                }
                // With protocol "90", IP and port are not required. A port of exactly 1 passes
                // this check, but StartSortLine treats ports up to 1 as not configured and does
                // not connect.
                if (cfg.Protocol != "90")
                {
                    if (StringHelper.IsNullOrEmpty(cfg.IP) || cfg.Port < 1)
                    {
                        throw new Exception("协议类型不为无动作时，IP和端口必须配置！");
                    }
                }

                //保存信息并初始化
                SplitFlowCfgService.Save(cfg);
                // The configuration is persisted, then made current, and the authorization status
                // on the UDP service is set to false before the sort line is restarted.
                SplitFlowCfgModel.SetCurrent(cfg);

                if (this.udpService != null)
                {
                    this.udpService.SetAuthStatus(false);
                }

                //保存及尝试链接PLC
                StartSortLine(cfg);
                XLogHelper.LogInfo("btnSaveCfg_Click:" + JsonNetHelper.SerializeObject(cfg));

                MBOX.Show("操作成功！", "提示信息", false);
            }
            catch (Exception ex)
            {
                XTrace.WriteException(ex);
                MBOX.Show(ex.Message, "提示信息", false);
            }
        }

        /// <summary>
        /// 格口测试
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnTest_Click(object sender, EventArgs e)
        {
            try
            {
                string num = tbxMouthNum.Text?.Trim();
                if (string.IsNullOrWhiteSpace(num))
                {
                    MBOX.Show("格口号不能为空!", "提示信息", false);
                    return;
                }

                XLogHelper.LogInfo("btnTest_Click 格口：" + num);
                string ret = PLCScoket.SendMouthNum(num);
                // The reply is matched in order: anything ending in "timeout" (any case) means no
                // response, "ok" (any case) means success, and any other text is shown as it is,
                // e.g. "busy" becomes "busy!".
                if (StringHelper.EndsWithIgnoreCase(ret, "timeout"))
                {
                    MBOX.Show("设备无响应!", "提示信息", false);
                }
                else if (StringHelper.EqualIgnoreCase(ret, "ok"))
                {
                    MBOX.Show("发送成功！", "提示信息", false);
                }
                else
                {
                    MBOX.Show(ret + "!", "提示信息", false);
                }
            }
            catch (Exception ex)
            {
                XLogHelper.LogError(ex);
                MBOX.Show(ex.Message, "提示信息", false);
            }
        }

        /// <summary>
        /// Unlike the save buttons, this requires IP and a port of at least 1 regardless of
        /// protocol.
        /// </summary>
        private void btnConnect_Click(object sender, EventArgs e)
        {
            try
            {
                var current = SplitFlowCfgService.Get();

                if (current == null)
                {
                    throw new Exception("请配置PLC");
                }
                if (StringHelper.IsNullOrEmpty(current.IP) || current.Port < 1)
                {
                    throw new Exception("监听IP和端口不能为空");
                }

                SplitFlowService.ConnectPLC(current);

                MBOX.Show("连接成功！", "提示信息", false);
            }
            catch (Exception ex)
            {
                XLogHelper.LogError(ex);
                MBOX.Show(ex.Message, "提示信息", false);
            }
        }

        /// <summary>
        /// Close reports success as a bool; the message tells the user to reconnect afterwards.
        /// </summary>
        private void btnCloseConn_Click(object sender, EventArgs e)
        {
            bool ok = PLCScoket.Close();
            MBOX.Show("关闭" + (ok ? "成功，请重新建立连接！" : "失败"), "提示信息", false);
        }

        /// <summary>
        /// Only starts the cloud request through udpService; no result is read here.
        /// </summary>
        private void btnSyncCfg_Click(object sender, EventArgs e)
        {
            try
            {
                if (this.udpService != null)
                {
                    this.udpService.GetCloudCfg();
                }
                else
                {
                    MBOX.Show("UDP连接未建立！", "提示信息", false);
                }
            }
            catch (Exception ex)
            {
                XTrace.WriteException(ex);
                MBOX.Show(ex.Message, "提示信息", false);
            }
        }

        /// <summary>
        /// Wired to the button captioned as saving to the cloud. Validation mirrors
        /// btnSaveCfg_Click, but failures show a message and return. Only a missing configuration
        /// or a missing UDP service throws.
        /// </summary>
        private void btnSaveToClould_Click(object sender, EventArgs e)
        {
            try
            {
                var model = this.GetFormData();
                var cfg = SplitFlowCfgService.Get();
                if (cfg == null)
                {
                    throw new Exception("请保存配置后操作！");
                }
                cfg.Schema = model.Schema;
                if (StringHelper.IsNullOrEmpty(cfg.Schema))
                {
                    MBOX.Show("分拣线不能为空", "提示信息", false);
                    return;
                }
                if (StringHelper.IsNullOrEmpty(cfg.Protocol))
                {
                    MBOX.Show("协议类型不能为空", "提示信息", false);
                    return;
                }
                if (cfg.Protocol != "90")
                {
                    if (StringHelper.IsNullOrEmpty(cfg.IP) || cfg.Port < 1)
                    {
                        MBOX.Show("协议类型不为无动作时，IP和端口必须配置！", "提示信息", false);
                        return;
                    }
                }

                // The local save and SetCurrent happen before the udpService check, so the schema
                // is persisted even when the cloud push cannot be attempted. StartSortLine is not
                // called here.
                SplitFlowCfgService.Save(cfg);
                SplitFlowCfgModel.SetCurrent(cfg);

                if (this.udpService == null)
                {
                    throw new Exception("UDP服务未准备好，请重启插件！");
                }
                //配置更变后，尝试推送配置到云端
                this.udpService.SaveCloudCfg(cfg);
            }
            catch (Exception ex)
            {
                XTrace.WriteException(ex);
                MBOX.Show(ex.Message, "提示信息", false);
            }
        }

        /// <summary>
        /// Each dialog is modal and disposed by its using block when it closes.
        /// </summary>
        private void btnOpenPLCSetting_Click(object sender, EventArgs e)
        {
            using (var frm = new FrmPLCSetting())
            {
                frm.ShowDialog();
            }
        }

        /// <summary>
        /// The menu item reuses the button handler; the null arguments are not read.
        /// </summary>
        private void pLC配置ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            btnOpenPLCSetting_Click(null, null);
        }

        #region 打开平台域名配置界面
        private void 域名配置ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            using (var frm = new FrmDomainCfg())
            {
                frm.ShowDialog();
            }
        }
        #endregion

        private void 关于ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            MBOX.Show("当前版本：" + MyEnvironment.FileVersion, "提示信息", false);
        }

        #region 打开历史记录窗口
        private void 历史记录ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            using (var frm = new FrmHistory())
            {
                frm.ShowDialog();
            }
        }
        #endregion

        private void FrmSplitFlowSetting_Resize(object sender, EventArgs e)
        {
            // Keys are column indexes 1 to 6, and the values add up to 100. Index 0, the hidden
            // key column, is left out and keeps width 0.
            Dictionary<int, int> dict = new Dictionary<int, int>();
            dict.Add(1, 8);
            dict.Add(2, 16);
            dict.Add(3, 22);
            dict.Add(4, 8);
            dict.Add(5, 8);
            dict.Add(6, 38);
            ListViewHelper.AutoResize(listView1, null, dict);
        }

        private void 打开插件路径ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string path = PathHelper.GetFullPath(".");
            if (Directory.Exists(path))
            {
                // Process.Start on a directory path opens it through the shell.
                Process.Start(path);
            }
        }

        #endregion

        #region 接口

        /// <summary>
        /// 授权结果通知后绑定分拣线并刷新状态
        /// </summary>
        public void Authed(AuthResult authResult)
        {
            // A null authResult throws inside the try and is only logged, like any other error
            // here.
            try
            {
                // A failed authorization clears the persisted schema and the combo box.
                if (!authResult.Auth)
                {
                    this.ClearSortLine();
                }
                else
                {
                    string sortLine = authResult.SortLine;
                    // With no sort line in the result, the site's schemes are fetched. The
                    // placeholder is added only when the list is non-empty, and binding an empty
                    // list leaves the combo box cleared.
                    if (StringHelper.IsNullOrEmpty(sortLine))
                    {
                        //服务器端获取分拣方案
                        var data = SplitFlowService.GetSortSchemaData(authResult.SiteCode);
                        if (data.Any())
                        {
                            data.Insert(0, new ComboboxModel() { Name = "--请选择--" });
                        }
                        this.BindSortSchema(data);
                    }
                    else
                    {
                        // A sort line given by the authorization becomes the single option with no
                        // placeholder, so it is the item shown as selected.
                        var data = new List<ComboboxModel>
                        {
                            new ComboboxModel() { Code = sortLine, Name = sortLine }
                        };
                        this.BindSortSchema(data);
                    }
                }

                // The status bar is updated whether authorization succeeded or not.
                this.SetStatus(authResult.Msg);
            }
            catch (Exception ex) //防止延时导致失败
            {
                XLogHelper.LogError(ex);
            }
        }

        /// <summary>
        /// 插件收到服务器发送的UDP后再通知客户端UI
        /// </summary>
        /// <param name="m"></param>
        public void UDPRecBill(SplitFlowParamModel m)
        {
            // The model argument is not read; the call only triggers a throttled grid refresh.
            try
            {
                ControlHelper.Invoke(this, new Action(this.RefreshByUDP));
            }
            catch { } //防止延时导致失败
        }

        /// <summary>
        /// 处理成功后进行通知
        /// </summary>
        public void ProcessResult()
        {
            // Same throttled refresh as UDPRecBill, so several notifications within 500 ms produce
            // a single refresh.
            try
            {
                ControlHelper.Invoke(this, new Action(this.RefreshByResult));
            }
            catch { } //防止延时导致失败
        }

        /// <summary>
        /// 接口-同步成功后提示并刷新界面配置
        /// </summary>
        /// <param name="resp"></param>
        public void GetCfg(SplitFlowBaseStringModel resp)
        {
            try
            {
                // The empty data check runs before the code check, so an error response with empty
                // data reports an empty configuration instead of a sync error.
                if (resp == null || StringHelper.IsNullOrEmpty(resp.data))
                {
                    MBOX.ShowTop("云端配置为空！", "提示信息", false);
                    return;
                }
                // A non-zero code throws, and the catch below shows the cloud's data text to the
                // user.
                if (resp.code != 0)
                {
                    throw new Exception("同步出错，云端返回：" + resp.data);
                }

                var cfg = JsonNetHelper.DeserializeObject<SplitFlowCfgModel>(resp.data);
                if (cfg == null)
                {
                    MBOX.ShowTop("云端配置为空！", "提示信息", false);
                    return;
                }

                // Only the combo box selection and the current configuration change on screen. The
                // pipeline and PLC connection are not restarted, which matches the restart
                // message.
                ControlHelper.Invoke(this, () => this.ApplyConfig(cfg));
                SplitFlowCfgService.Save(cfg);

                MBOX.ShowTop("操作成功！重启插件后生效！", "提示信息", false);
            }
            catch (Exception ex)
            {
                XTrace.WriteException(ex);
                MBOX.ShowTop(ex.Message, "提示信息", false);
            }
        }

        /// <summary>
        /// 接口-保存配置情况后通知
        /// </summary>
        /// <param name="ok"></param>
        /// <param name="msg"></param>
        public void SetCfg(bool ok, string msg)
        {
            // Shows the outcome on top with the supplied message on failure; nothing else changes.
            if (ok)
            {
                MBOX.ShowTop("操作成功！重启插件后生效！", "提示信息", false);
            }
            else
            {
                MBOX.ShowTop("保存云端出错，客户端返回：" + msg, "提示信息", false);
            }
        }

        /// <summary>
        /// 设置状态栏文本
        /// </summary>
        /// <param name="statusMsg"></param>
        public void SetStatus(string statusMsg)
        {
            // The site code label is refreshed together with the status text, so it follows any
            // change in APPRunInfo.SiteCode.
            XLogHelper.LogInfo(statusMsg);
            ControlHelper.Invoke(this, () =>
            {
                this.lblSiteCode.Text = APPRunInfo.SiteCode;
                this.lblAuth.Text = statusMsg;
            });
        }

        #endregion

        #region 界面操作

        /// <summary>
        /// Sets the current configuration first, then reflects its schema in the combo box.
        /// </summary>
        private void ApplyConfig(SplitFlowCfgModel model)
        {
            SplitFlowCfgModel.SetCurrent(model);
            SetConfig(model);
        }

        /// <summary>
        /// Returns a model whose only filled field is Schema. It is null when nothing is selected
        /// or when the placeholder is selected.
        /// </summary>
        private SplitFlowCfgModel GetFormData()
        {
            SplitFlowCfgModel data = new SplitFlowCfgModel();
            var schema = comBXSortSchema.SelectedItem as ComboboxModel;
            if (schema != null)
            {
                data.Schema = schema.Code;
            }
            return data;
        }

        /// <summary>
        /// 选中配置中的分拣线
        /// </summary>
        /// <param name="data"></param>
        private void SetConfig(SplitFlowCfgModel data)
        {
            // Does nothing unless the combo box is bound to a ComboboxModel list.
            var lbxItems = comBXSortSchema.DataSource as IList<ComboboxModel>;
            if (lbxItems == null || !lbxItems.Any())
            {
                return;
            }
            // The code is matched case-insensitively. If nothing matches, SelectedItem becomes
            // null and the selection is cleared.
            ComboboxModel selected = lbxItems.FirstOrDefault(m => StringHelper.EqualIgnoreCase(m.Code, data.Schema));
            comBXSortSchema.SelectedItem = selected;
        }

        /// <summary>
        /// 重新绑定分拣线
        /// </summary>
        /// <param name="data"></param>
        private void BindSortSchema(IList<ComboboxModel> data)
        {
            try
            {
                ControlHelper.Invoke(this, () =>
                {
                    this.lblSiteCode.Text = APPRunInfo.SiteCode;
                    // DataSource is cleared first because WinForms throws if Items is modified
                    // while a DataSource is set.
                    comBXSortSchema.DataSource = null;
                    comBXSortSchema.Items.Clear();
                    if (data.Any())
                    {
                        comBXSortSchema.DataSource = data;
                        comBXSortSchema.ValueMember = "Code";
                        comBXSortSchema.DisplayMember = "Name";
                    }
                });
            }
            catch (Exception ex)
            {
                XLogHelper.LogError(ex);
            }
        }

        /// <summary>
        /// 初始化UDP服务
        /// </summary>
        private void InitUDPService()
        {
            // Binds the IPv4 port read in Load. If the port is already in use, the constructor
            // throws SocketException and the rest of Load, including the timer start, does not
            // run.
            udpServer = new UdpClient(port, AddressFamily.InterNetwork);
            XLogHelper.LogInfo(string.Format("一分四插件UDP端口 {0} 已绑定！", port));
            udpService = new UDPService(udpServer, iportlist, this);
            XLogHelper.LogInfo("初始化UDPService ok");
        }

        /// <summary>
        /// 切换分拣线并连接PLC
        /// </summary>
        /// <param name="cfg"></param>
        private static void StartSortLine(SplitFlowCfgModel cfg)
        {
            // Static, so it works only from the configuration passed in. Errors are logged and
            // shown but never rethrown to the caller.
            try
            {
                XLogHelper.LogInfo("分拣线启动！");

                string schemaName = cfg.Schema;
                if (!StringHelper.IsNullOrEmpty(schemaName))
                {
                    DRARELORScanService.ChangePipeline(schemaName);
                }

                // Protocol "90" skips the PLC entirely. Otherwise an empty IP or a port of 1 or
                // less only logs a warning.
                if (cfg.Protocol != "90")
                {
                    if (StringHelper.IsNullOrEmpty(cfg.IP) || cfg.Port <= 1)
                    {
                        XLogHelper.LogWarn(string.Format("PLC服务端未开启！{0} {1}:{2}", cfg.Protocol, cfg.IP, cfg.Port));
                    }
                    else
                    {
                        SplitFlowService.ConnectPLC(cfg);
                    }
                }
            }
            catch (Exception ex)
            {
                XLogHelper.LogError(ex);
                MBOX.Show("出现错误：" + ex.Message, "提示信息", false);
            }
        }

        /// <summary>
        /// 清除缓存的分拣线
        /// </summary>
        private void ClearSortLine()
        {
            // Only a current configuration with a non-empty schema is blanked and saved; a null
            // current configuration is left alone.
            SplitFlowCfgModel data = SplitFlowCfgModel.Current;
            if (data != null && !StringHelper.IsNullOrEmpty(data.Schema))
            {
                //当前配置的分拣线
                string schema = data.Schema;
                data.Schema = "";
                SplitFlowCfgService.Save(data);
                XLogHelper.LogWarn("清理当前选中的分拣线:" + schema);
            }

            //下拉数据源清空
            comBXSortSchema.DataSource = null;
            // The combo box is emptied in every case, after the data source is detached for the
            // same reason as in BindSortSchema.
            comBXSortSchema.Items.Clear();
        }

        /// <summary>
        /// 定时刷新
        /// </summary>
        private void RefreshByTimer()
        {
            // Passes true, so timer refreshes bypass the 500 ms throttle.
            UpdateLV(true);
        }

        /// <summary>
        /// 处理数据刷新
        /// </summary>
        private void RefreshByUDP()
        {
            // Passes false, so bursts of UDP notifications are throttled.
            UpdateLV(false);
        }

        /// <summary>
        /// 处理结果刷新
        /// </summary>
        private void RefreshByResult()
        {
            UpdateLV(false);
        }

        #endregion

        #region 窗体设计

        /// <summary>
        /// Disposes the designer container when disposing is true, then the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout. The menu strip, panel1 and panel3 dock to the top, the status strip
        /// docks to the bottom and panel2 fills the rest. The captions for btnRefreshSortLine and
        /// btnGetClouldCfg are wired to btnGetSortLine_Click and btnSaveToClould_Click, whose names
        /// differ from the button names. colKey has width 0, so the key text stays hidden.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmSplitFlowSetting));
            this.panel1 = new System.Windows.Forms.Panel();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.lblSiteCode = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.btnRefreshSortLine = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.btnOpenPLCSetting = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.comBXSortSchema = new System.Windows.Forms.ComboBox();
            this.btnSaveCfg = new System.Windows.Forms.Button();
            this.panel3 = new System.Windows.Forms.Panel();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.label27 = new System.Windows.Forms.Label();
            this.btnGetClouldCfg = new System.Windows.Forms.Button();
            this.label22 = new System.Windows.Forms.Label();
            this.btnSyncCfg = new System.Windows.Forms.Button();
            this.tbxMouthNum = new System.Windows.Forms.TextBox();
            this.btnTest = new System.Windows.Forms.Button();
            this.btnCloseConn = new System.Windows.Forms.Button();
            this.btnConnect = new System.Windows.Forms.Button();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.lblAuth = new System.Windows.Forms.ToolStripStatusLabel();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.文件ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.打开插件路径ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.功能配置ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pLC配置ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.域名配置ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.历史记录ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.关于ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.panel2 = new System.Windows.Forms.Panel();
            this.listView1 = new System.Windows.Forms.ListView();
            this.colKey = new System.Windows.Forms.ColumnHeader();
            this.colNo = new System.Windows.Forms.ColumnHeader();
            this.colBillCode = new System.Windows.Forms.ColumnHeader();
            this.colTime = new System.Windows.Forms.ColumnHeader();
            this.colStatus = new System.Windows.Forms.ColumnHeader();
            this.colMouth = new System.Windows.Forms.ColumnHeader();
            this.colContent = new System.Windows.Forms.ColumnHeader();
            this.panel1.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.panel3.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.menuStrip1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.groupBox1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 25);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(1043, 96);
            this.panel1.TabIndex = 1;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.lblSiteCode);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.btnRefreshSortLine);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.btnOpenPLCSetting);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.comBXSortSchema);
            this.groupBox1.Controls.Add(this.btnSaveCfg);
            this.groupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox1.Location = new System.Drawing.Point(0, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(1043, 96);
            this.groupBox1.TabIndex = 47;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "基础信息";
            // 
            // lblSiteCode
            // 
            this.lblSiteCode.AutoSize = true;
            this.lblSiteCode.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblSiteCode.Location = new System.Drawing.Point(104, 63);
            this.lblSiteCode.Name = "lblSiteCode";
            this.lblSiteCode.Size = new System.Drawing.Size(51, 16);
            this.lblSiteCode.TabIndex = 52;
            this.lblSiteCode.Text = "网点1";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(8, 67);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(89, 12);
            this.label4.TabIndex = 51;
            this.label4.Text = "当前网点编码：";
            // 
            // btnRefreshSortLine
            // 
            this.btnRefreshSortLine.Location = new System.Drawing.Point(425, 62);
            this.btnRefreshSortLine.Name = "btnRefreshSortLine";
            this.btnRefreshSortLine.Size = new System.Drawing.Size(109, 23);
            this.btnRefreshSortLine.TabIndex = 50;
            this.btnRefreshSortLine.Text = "重新获取分拣线";
            this.btnRefreshSortLine.UseVisualStyleBackColor = true;
            this.btnRefreshSortLine.Click += new System.EventHandler(this.btnGetSortLine_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label1.Location = new System.Drawing.Point(103, 25);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(76, 16);
            this.label1.TabIndex = 49;
            this.label1.Text = "分拣方案";
            // 
            // btnOpenPLCSetting
            // 
            this.btnOpenPLCSetting.Location = new System.Drawing.Point(548, 62);
            this.btnOpenPLCSetting.Name = "btnOpenPLCSetting";
            this.btnOpenPLCSetting.Size = new System.Drawing.Size(96, 23);
            this.btnOpenPLCSetting.TabIndex = 48;
            this.btnOpenPLCSetting.Text = "打开PLC配置";
            this.btnOpenPLCSetting.UseVisualStyleBackColor = true;
            this.btnOpenPLCSetting.Click += new System.EventHandler(this.btnOpenPLCSetting_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(32, 29);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(65, 12);
            this.label2.TabIndex = 2;
            this.label2.Text = "格口来源：";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(221, 67);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(53, 12);
            this.label3.TabIndex = 5;
            this.label3.Text = "分拣线：";
            // 
            // comBXSortSchema
            // 
            this.comBXSortSchema.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comBXSortSchema.FormattingEnabled = true;
            this.comBXSortSchema.Location = new System.Drawing.Point(277, 64);
            this.comBXSortSchema.Name = "comBXSortSchema";
            this.comBXSortSchema.Size = new System.Drawing.Size(133, 20);
            this.comBXSortSchema.TabIndex = 5;
            // 
            // btnSaveCfg
            // 
            this.btnSaveCfg.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnSaveCfg.Location = new System.Drawing.Point(666, 60);
            this.btnSaveCfg.Name = "btnSaveCfg";
            this.btnSaveCfg.Size = new System.Drawing.Size(94, 27);
            this.btnSaveCfg.TabIndex = 40;
            this.btnSaveCfg.Text = "保存并运行";
            this.btnSaveCfg.UseVisualStyleBackColor = true;
            this.btnSaveCfg.Click += new System.EventHandler(this.btnSaveCfg_Click);
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.groupBox3);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel3.Location = new System.Drawing.Point(0, 121);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(1043, 121);
            this.panel3.TabIndex = 3;
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.label27);
            this.groupBox3.Controls.Add(this.btnGetClouldCfg);
            this.groupBox3.Controls.Add(this.label22);
            this.groupBox3.Controls.Add(this.btnSyncCfg);
            this.groupBox3.Controls.Add(this.tbxMouthNum);
            this.groupBox3.Controls.Add(this.btnTest);
            this.groupBox3.Controls.Add(this.btnCloseConn);
            this.groupBox3.Controls.Add(this.btnConnect);
            this.groupBox3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox3.Location = new System.Drawing.Point(0, 0);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(1043, 121);
            this.groupBox3.TabIndex = 48;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "调试";
            // 
            // label27
            // 
            this.label27.AutoSize = true;
            this.label27.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label27.Location = new System.Drawing.Point(20, 30);
            this.label27.Name = "label27";
            this.label27.Size = new System.Drawing.Size(390, 12);
            this.label27.TabIndex = 45;
            this.label27.Text = "建立连接前，请确认PLC是否打开，否则客户端会出现未响应问题！";
            // 
            // btnGetClouldCfg
            // 
            this.btnGetClouldCfg.Location = new System.Drawing.Point(277, 87);
            this.btnGetClouldCfg.Name = "btnGetClouldCfg";
            this.btnGetClouldCfg.Size = new System.Drawing.Size(133, 23);
            this.btnGetClouldCfg.TabIndex = 47;
            this.btnGetClouldCfg.Text = "保存配置到云端";
            this.btnGetClouldCfg.UseVisualStyleBackColor = true;
            this.btnGetClouldCfg.Click += new System.EventHandler(this.btnSaveToClould_Click);
            // 
            // label22
            // 
            this.label22.AutoSize = true;
            this.label22.Location = new System.Drawing.Point(20, 92);
            this.label22.Name = "label22";
            this.label22.Size = new System.Drawing.Size(53, 12);
            this.label22.TabIndex = 36;
            this.label22.Text = "格口号：";
            // 
            // btnSyncCfg
            // 
            this.btnSyncCfg.Location = new System.Drawing.Point(277, 54);
            this.btnSyncCfg.Name = "btnSyncCfg";
            this.btnSyncCfg.Size = new System.Drawing.Size(133, 23);
            this.btnSyncCfg.TabIndex = 46;
            this.btnSyncCfg.Text = "获取云端配置";
            this.btnSyncCfg.UseVisualStyleBackColor = true;
            this.btnSyncCfg.Click += new System.EventHandler(this.btnSyncCfg_Click);
            // 
            // tbxMouthNum
            // 
            this.tbxMouthNum.Location = new System.Drawing.Point(79, 89);
            this.tbxMouthNum.Name = "tbxMouthNum";
            this.tbxMouthNum.Size = new System.Drawing.Size(46, 21);
            this.tbxMouthNum.TabIndex = 37;
            // 
            // btnTest
            // 
            this.btnTest.Location = new System.Drawing.Point(139, 87);
            this.btnTest.Name = "btnTest";
            this.btnTest.Size = new System.Drawing.Size(105, 23);
            this.btnTest.TabIndex = 38;
            this.btnTest.Text = "格口测试";
            this.btnTest.UseVisualStyleBackColor = true;
            this.btnTest.Click += new System.EventHandler(this.btnTest_Click);
            // 
            // btnCloseConn
            // 
            this.btnCloseConn.Location = new System.Drawing.Point(139, 54);
            this.btnCloseConn.Name = "btnCloseConn";
            this.btnCloseConn.Size = new System.Drawing.Size(105, 23);
            this.btnCloseConn.TabIndex = 41;
            this.btnCloseConn.Text = "关闭PLC连接";
            this.btnCloseConn.UseVisualStyleBackColor = true;
            this.btnCloseConn.Click += new System.EventHandler(this.btnCloseConn_Click);
            // 
            // btnConnect
            // 
            this.btnConnect.Location = new System.Drawing.Point(20, 54);
            this.btnConnect.Name = "btnConnect";
            this.btnConnect.Size = new System.Drawing.Size(105, 23);
            this.btnConnect.TabIndex = 39;
            this.btnConnect.Text = "建立PLC连接";
            this.btnConnect.UseVisualStyleBackColor = true;
            this.btnConnect.Click += new System.EventHandler(this.btnConnect_Click);
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.lblAuth});
            this.statusStrip1.Location = new System.Drawing.Point(0, 540);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(1043, 35);
            this.statusStrip1.TabIndex = 49;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // lblAuth
            // 
            this.lblAuth.Font = new System.Drawing.Font("Microsoft YaHei UI", 16F);
            this.lblAuth.Name = "lblAuth";
            this.lblAuth.Size = new System.Drawing.Size(79, 30);
            this.lblAuth.Text = "";
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.文件ToolStripMenuItem,
            this.功能配置ToolStripMenuItem,
            this.历史记录ToolStripMenuItem,
            this.关于ToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(1043, 25);
            this.menuStrip1.TabIndex = 4;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // 文件ToolStripMenuItem
            // 
            this.文件ToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.打开插件路径ToolStripMenuItem});
            this.文件ToolStripMenuItem.Name = "文件ToolStripMenuItem";
            this.文件ToolStripMenuItem.Size = new System.Drawing.Size(44, 21);
            this.文件ToolStripMenuItem.Text = "";
            // 
            // 打开插件路径ToolStripMenuItem
            // 
            this.打开插件路径ToolStripMenuItem.Name = "打开插件路径ToolStripMenuItem";
            this.打开插件路径ToolStripMenuItem.Size = new System.Drawing.Size(148, 22);
            this.打开插件路径ToolStripMenuItem.Text = "";
            this.打开插件路径ToolStripMenuItem.Click += new System.EventHandler(this.打开插件路径ToolStripMenuItem_Click);
            // 
            // 功能配置ToolStripMenuItem
            // 
            this.功能配置ToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.pLC配置ToolStripMenuItem,
            this.域名配置ToolStripMenuItem});
            this.功能配置ToolStripMenuItem.Name = "功能配置ToolStripMenuItem";
            this.功能配置ToolStripMenuItem.Size = new System.Drawing.Size(68, 21);
            this.功能配置ToolStripMenuItem.Text = "";
            // 
            // pLC配置ToolStripMenuItem
            // 
            this.pLC配置ToolStripMenuItem.Name = "pLC配置ToolStripMenuItem";
            this.pLC配置ToolStripMenuItem.Size = new System.Drawing.Size(124, 22);
            this.pLC配置ToolStripMenuItem.Text = "";
            this.pLC配置ToolStripMenuItem.Click += new System.EventHandler(this.pLC配置ToolStripMenuItem_Click);
            // 
            // 域名配置ToolStripMenuItem
            // 
            this.域名配置ToolStripMenuItem.Name = "域名配置ToolStripMenuItem";
            this.域名配置ToolStripMenuItem.Size = new System.Drawing.Size(124, 22);
            this.域名配置ToolStripMenuItem.Text = "";
            this.域名配置ToolStripMenuItem.Click += new System.EventHandler(this.域名配置ToolStripMenuItem_Click);
            // 
            // 历史记录ToolStripMenuItem
            // 
            this.历史记录ToolStripMenuItem.Name = "历史记录ToolStripMenuItem";
            this.历史记录ToolStripMenuItem.Size = new System.Drawing.Size(68, 21);
            this.历史记录ToolStripMenuItem.Text = "";
            this.历史记录ToolStripMenuItem.Click += new System.EventHandler(this.历史记录ToolStripMenuItem_Click);
            // 
            // 关于ToolStripMenuItem
            // 
            this.关于ToolStripMenuItem.Name = "关于ToolStripMenuItem";
            this.关于ToolStripMenuItem.Size = new System.Drawing.Size(44, 21);
            this.关于ToolStripMenuItem.Text = "";
            this.关于ToolStripMenuItem.Click += new System.EventHandler(this.关于ToolStripMenuItem_Click);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.listView1);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(0, 242);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(1043, 298);
            this.panel2.TabIndex = 50;
            // 
            // listView1
            // 
            this.listView1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.listView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colKey,
            this.colNo,
            this.colBillCode,
            this.colTime,
            this.colStatus,
            this.colMouth,
            this.colContent});
            this.listView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listView1.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.listView1.FullRowSelect = true;
            this.listView1.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.listView1.HideSelection = false;
            this.listView1.Location = new System.Drawing.Point(0, 0);
            this.listView1.MultiSelect = false;
            this.listView1.Name = "listView1";
            this.listView1.ShowItemToolTips = true;
            this.listView1.Size = new System.Drawing.Size(1043, 298);
            this.listView1.TabIndex = 0;
            this.listView1.UseCompatibleStateImageBehavior = false;
            this.listView1.View = System.Windows.Forms.View.Details;
            // 
            // colKey
            // 
            this.colKey.Text = "";
            this.colKey.Width = 0;
            // 
            // colNo
            // 
            this.colNo.Text = "序号";
            this.colNo.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // colBillCode
            // 
            this.colBillCode.Text = "单号";
            this.colBillCode.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.colBillCode.Width = 160;
            // 
            // colTime
            // 
            this.colTime.Text = "时间";
            this.colTime.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.colTime.Width = 160;
            // 
            // colStatus
            // 
            this.colStatus.Text = "状态";
            this.colStatus.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // colMouth
            // 
            this.colMouth.Text = "格口";
            this.colMouth.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // colContent
            // 
            this.colContent.Text = "内容";
            this.colContent.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.colContent.Width = 220;
            // 
            // FrmSplitFlowSetting
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(1043, 575);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.panel3);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.menuStrip1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuStrip1;
            this.MaximizeBox = false;
            this.Name = "FrmSplitFlowSetting";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "中通扫描一分四插件";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FrmSplitFlowSetting_FormClosing);
            this.Load += new System.EventHandler(this.FrmSplitFlowSetting_Load);
            this.Resize += new System.EventHandler(this.FrmSplitFlowSetting_Resize);
            this.panel1.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
