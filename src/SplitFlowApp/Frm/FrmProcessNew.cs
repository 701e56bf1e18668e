/*
 * Borderless-minimized wait box that shows a waiting message and, once visible, runs the handlers
 * subscribed to Process on a thread-pool task. This form never closes itself: a handler ends the
 * wait by setting DialogResult. Handlers run off the UI thread, so any access to this form or its
 * controls needs Invoke.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace SplitFlowApp
{
    /// <summary>
    /// 等待窗口：显示后在后台线程执行Process，处理方设置DialogResult后关闭
    /// </summary>
    public class FrmProcessNew : Form
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label lblMsg;

        /// <summary>
        /// 窗口显示后在后台线程执行的处理
        /// </summary>
        public event EventHandler Process;

        public FrmProcessNew()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 窗口显示后执行处理，避免等待时界面无响应
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FrmProcessNew_Shown(object sender, EventArgs e)
        {
            // Starting in Shown rather than Load means the window is already painted when the work
            // begins. With no subscriber, nothing runs and the window stays open.
            Task.Factory.StartNew(() => Process?.Invoke(this, EventArgs.Empty));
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

        private void InitializeComponent()
        {
            this.lblMsg = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lblMsg
            // 
            this.lblMsg.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblMsg.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblMsg.Location = new System.Drawing.Point(0, 0);
            this.lblMsg.Name = "lblMsg";
            this.lblMsg.Size = new System.Drawing.Size(300, 80);
            this.lblMsg.TabIndex = 0;
            this.lblMsg.Text = "正在等待PLC连接…";
            this.lblMsg.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // FrmProcessNew
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(300, 80);
            this.Controls.Add(this.lblMsg);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmProcessNew";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "请稍候";
            this.Shown += new System.EventHandler(this.FrmProcessNew_Shown);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
