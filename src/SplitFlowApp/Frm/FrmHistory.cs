/*
 * Window for searching stored sort records by time range and bill code, listing them and exporting
 * them to CSV. On load the pickers are set to today. The query button builds a HistoryFO from the
 * controls, fetches rows through DataViewService, keeps them in the data field and rebuilds the
 * list. The export button writes that kept result rather than running a new query, so the CSV
 * matches the last query. Exporting before any query finds the empty list and stops with a
 * message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using SplitFlowApp.Commons;
using SplitFlowApp.Models;
using SplitFlowApp.Services;

namespace SplitFlowApp.Frm
{
    /// <summary>
    /// 历史记录：按时间段和/或单号查询本地库中的分拣记录，并可导出CSV
    /// </summary>
    public class FrmHistory : Form
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.DateTimePicker dtpStart;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.DateTimePicker dtpEnd;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox tbxBillCode;
        private System.Windows.Forms.Button btnQuery;
        private System.Windows.Forms.Button btnExport;
        private System.Windows.Forms.ListView lvHistory;
        private System.Windows.Forms.ColumnHeader colNo;
        private System.Windows.Forms.ColumnHeader colBillCode;
        private System.Windows.Forms.ColumnHeader colTime;
        private System.Windows.Forms.ColumnHeader colStatus;
        private System.Windows.Forms.ColumnHeader colMouth;
        private System.Windows.Forms.ColumnHeader colContent;
        private System.Windows.Forms.SaveFileDialog saveFileDialog1;

        /// <summary>
        /// 当前查询结果
        /// </summary>
        private IList<SortDBModel> data = new List<SortDBModel>();

        public FrmHistory()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 窗体加载，默认查询当天
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FrmHistory_Load(object sender, EventArgs e)
        {
            // Defaults to the whole of today: midnight through 23:59:59, because
            // AddDays(1).AddSeconds(-1) lands one second before tomorrow's midnight.
            dtpStart.Value = DateTime.Today;
            dtpEnd.Value = DateTime.Today.AddDays(1).AddSeconds(-1);
        }

        /// <summary>
        /// 获取查询条件，开始时间未勾选时不按时间筛选
        /// </summary>
        /// <returns></returns>
        private HistoryFO GetQuery()
        {
            // An unchecked start picker becomes DateTime.MinValue, which is earlier than any
            // stored time, so only the end bounds the search. The end picker has no checkbox and
            // always applies. The bill code is trimmed before it is passed on.
            return new HistoryFO
            {
                Start = dtpStart.Checked ? dtpStart.Value : DateTime.MinValue,
                End = dtpEnd.Value,
                BillCode = tbxBillCode.Text.Trim()
            };
        }

        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnQuery_Click(object sender, EventArgs e)
        {
            var fo = GetQuery();
            // The result replaces data, so the next export writes exactly these rows.
            data = DataViewService.GetDataFromDB(fo.Start, fo.End, fo.BillCode, int.MaxValue);

            // BeginUpdate/EndUpdate hold off repainting while the list is rebuilt, so a large
            // result is drawn once instead of once per row.
            lvHistory.BeginUpdate();
            lvHistory.Items.Clear();
            foreach (var item in data)
            {
                var vo = new SortListViewVO(item);
                // The first cell is the number, and the sub-items follow in the same order as the
                // column headers: bill code, time, status, Mouth, remark.
                var rv = lvHistory.Items.Add(vo.No);
                rv.SubItems.Add(vo.BillCode);
                rv.SubItems.Add(vo.CreateTime.ToString(CC.DateTimeFormat));
                rv.SubItems.Add(vo.Status);
                rv.SubItems.Add(vo.Mouth);
                rv.SubItems.Add(vo.Remark);
            }
            lvHistory.EndUpdate();

            // The list has already been cleared at this point, so a query with no matches also
            // empties the display before the message appears.
            if (!data.Any())
            {
                MBOX.Show("没有查询到记录！", "提示信息", false);
            }
        }

        /// <summary>
        /// 导出
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnExport_Click(object sender, EventArgs e)
        {
            if (!data.Any())
            {
                MBOX.Show("没有可导出的记录！", "提示信息", false);
                return;
            }

            // The default name carries a timestamp down to the second, so repeated exports do not
            // offer the same file name.
            saveFileDialog1.FileName = "历史记录" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".csv";
            if (saveFileDialog1.ShowDialog() != DialogResult.OK)
            {
                return;
            }

            try
            {
                // Each record is projected to SortDBExportModel before writing; any failure is
                // logged and shown to the user instead of propagating.
                CsvHelper.ExportCSV(saveFileDialog1.FileName, data.Select(m => new SortDBExportModel(m)).ToList());
                MBOX.Show("导出成功！", "提示信息", false);
            }
            catch (Exception ex)
            {
                XLogHelper.LogError(ex);
                MBOX.Show(ex.Message, "提示信息", false);
            }
        }

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// Designer layout. The start picker's ShowCheckBox is what GetQuery reads to decide
        /// whether to filter by start time, and the Load and Click handlers are wired here.
        /// </summary>
        private void InitializeComponent()
        {
            this.panel1 = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.dtpStart = new System.Windows.Forms.DateTimePicker();
            this.label2 = new System.Windows.Forms.Label();
            this.dtpEnd = new System.Windows.Forms.DateTimePicker();
            this.label3 = new System.Windows.Forms.Label();
            this.tbxBillCode = new System.Windows.Forms.TextBox();
            this.btnQuery = new System.Windows.Forms.Button();
            this.btnExport = new System.Windows.Forms.Button();
            this.lvHistory = new System.Windows.Forms.ListView();
            this.colNo = new System.Windows.Forms.ColumnHeader();
            this.colBillCode = new System.Windows.Forms.ColumnHeader();
            this.colTime = new System.Windows.Forms.ColumnHeader();
            this.colStatus = new System.Windows.Forms.ColumnHeader();
            this.colMouth = new System.Windows.Forms.ColumnHeader();
            this.colContent = new System.Windows.Forms.ColumnHeader();
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.White;
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.dtpStart);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.dtpEnd);
            this.panel1.Controls.Add(this.label3);
            this.panel1.Controls.Add(this.tbxBillCode);
            this.panel1.Controls.Add(this.btnQuery);
            this.panel1.Controls.Add(this.btnExport);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(900, 50);
            this.panel1.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 19);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(41, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "时间：";
            // 
            // dtpStart
            // 
            this.dtpStart.CustomFormat = "yyyy-MM-dd HH:mm:ss";
            this.dtpStart.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtpStart.Location = new System.Drawing.Point(56, 15);
            this.dtpStart.Name = "dtpStart";
            this.dtpStart.ShowCheckBox = true;
            this.dtpStart.Size = new System.Drawing.Size(170, 21);
            this.dtpStart.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(232, 19);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(17, 12);
            this.label2.TabIndex = 2;
            this.label2.Text = "至";
            // 
            // dtpEnd
            // 
            this.dtpEnd.CustomFormat = "yyyy-MM-dd HH:mm:ss";
            this.dtpEnd.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtpEnd.Location = new System.Drawing.Point(255, 15);
            this.dtpEnd.Name = "dtpEnd";
            this.dtpEnd.Size = new System.Drawing.Size(150, 21);
            this.dtpEnd.TabIndex = 3;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(425, 19);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(41, 12);
            this.label3.TabIndex = 4;
            this.label3.Text = "单号：";
            // 
            // tbxBillCode
            // 
            this.tbxBillCode.Location = new System.Drawing.Point(469, 15);
            this.tbxBillCode.Name = "tbxBillCode";
            this.tbxBillCode.Size = new System.Drawing.Size(160, 21);
            this.tbxBillCode.TabIndex = 5;
            // 
            // btnQuery
            // 
            this.btnQuery.Location = new System.Drawing.Point(650, 14);
            this.btnQuery.Name = "btnQuery";
            this.btnQuery.Size = new System.Drawing.Size(90, 23);
            this.btnQuery.TabIndex = 6;
            this.btnQuery.Text = "查询";
            this.btnQuery.UseVisualStyleBackColor = true;
            this.btnQuery.Click += new System.EventHandler(this.btnQuery_Click);
            // 
            // btnExport
            // 
            this.btnExport.Location = new System.Drawing.Point(755, 14);
            this.btnExport.Name = "btnExport";
            this.btnExport.Size = new System.Drawing.Size(90, 23);
            this.btnExport.TabIndex = 7;
            this.btnExport.Text = "导出";
            this.btnExport.UseVisualStyleBackColor = true;
            this.btnExport.Click += new System.EventHandler(this.btnExport_Click);
            // 
            // lvHistory
            // 
            this.lvHistory.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colNo,
            this.colBillCode,
            this.colTime,
            this.colStatus,
            this.colMouth,
            this.colContent});
            this.lvHistory.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvHistory.FullRowSelect = true;
            this.lvHistory.HideSelection = false;
            this.lvHistory.Location = new System.Drawing.Point(0, 50);
            this.lvHistory.MultiSelect = false;
            this.lvHistory.Name = "lvHistory";
            this.lvHistory.Size = new System.Drawing.Size(900, 450);
            this.lvHistory.TabIndex = 1;
            this.lvHistory.UseCompatibleStateImageBehavior = false;
            this.lvHistory.View = System.Windows.Forms.View.Details;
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
            this.colContent.Width = 380;
            // 
            // saveFileDialog1
            // 
            this.saveFileDialog1.Filter = "CSV文件|*.csv";
            // 
            // FrmHistory
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(900, 500);
            this.Controls.Add(this.lvHistory);
            this.Controls.Add(this.panel1);
            this.MinimizeBox = false;
            this.Name = "FrmHistory";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "历史记录";
            this.Load += new System.EventHandler(this.FrmHistory_Load);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
