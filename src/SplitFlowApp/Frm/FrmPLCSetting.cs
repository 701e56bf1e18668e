/*
 * Settings window for the PLC part of the split-flow configuration: protocol, address and port,
 * and three sets of delay, run time and speed. On load it binds the protocol list and fills the
 * fields from the current configuration, or from the saved one if none is current. Saving reads
 * the stored configuration again and overwrites only these fields, so the record's other settings
 * are kept. It then validates, persists and makes the result current, so later reads of
 * SplitFlowCfgModel.Current see the change.
 */
using System;
using System.Windows.Forms;
using DRARELOR.Scan.ClientData.SplitFlow.Models;
using DRARELOR.Scan.ClientData.SplitFlow.Services;

namespace SplitFlowApp.Frm
{
    /// <summary>
    /// PLC配置：协议类型、监听IP和端口，以及三组延时、运行时间和速度
    /// </summary>
    public class FrmPLCSetting : Form
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox cmbProtocol;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox tbxIP;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox tbxPort;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox tbxDelay1;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox tbxRunTime1;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox tbxSpeed1;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox tbxDelay2;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox tbxRunTime2;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.TextBox tbxSpeed2;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.TextBox tbxDelay3;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.TextBox tbxRunTime3;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.TextBox tbxSpeed3;

        public FrmPLCSetting()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 窗体加载
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FrmPLCSetting_Load(object sender, EventArgs e)
        {
            // Items expose Code and Name; SelectedValue therefore yields the Code, which is what
            // Protocol stores and what LoadData selects by.
            cmbProtocol.DataSource = SplitFlowService.GetProtocolData();
            cmbProtocol.ValueMember = "Code";
            cmbProtocol.DisplayMember = "Name";

            // Prefers the in-memory current configuration and falls back to the saved one; if
            // neither exists, the fields keep their designer defaults.
            var item = SplitFlowCfgModel.Current ?? SplitFlowCfgService.Get();
            if (item != null)
            {
                LoadData(item);
            }
        }

        /// <summary>
        /// 保存
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSave_Click(object sender, EventArgs e)
        {
            try
            {
                // 只改PLC相关配置，分拣线和域名保持原值
                var cfg = SplitFlowCfgService.Get() ?? new SplitFlowCfgModel();
                // The "as string" cast yields null when nothing is selected, and the empty check
                // below rejects that.
                cfg.Protocol = cmbProtocol.SelectedValue as string;
                cfg.IP = tbxIP.Text.Trim();
                // Port is the only field converted to a number; the delay, run time and speed
                // values are kept as trimmed text with no check.
                cfg.Port = tbxPort.Text.Trim().ToInt();
                cfg.Delay1 = tbxDelay1.Text.Trim();
                cfg.RunTime1 = tbxRunTime1.Text.Trim();
                cfg.Speed1 = tbxSpeed1.Text.Trim();
                cfg.Delay2 = tbxDelay2.Text.Trim();
                cfg.RunTime2 = tbxRunTime2.Text.Trim();
                cfg.Speed2 = tbxSpeed2.Text.Trim();
                cfg.Delay3 = tbxDelay3.Text.Trim();
                cfg.RunTime3 = tbxRunTime3.Text.Trim();
                cfg.Speed3 = tbxSpeed3.Text.Trim();

                // Validation errors are thrown so they reach the same catch as storage failures:
                // they are logged and shown, nothing is saved, and the current configuration stays
                // as it was.
                if (StringHelper.IsNullOrEmpty(cfg.Protocol))
                {
                    throw new Exception("协议类型不能为空");
                }
                // Protocol code "90" is exempt from the address requirement, which the error text
                // calls no action. For example, protocol 90 with a blank IP saves, while any other
                // protocol with a port below 1 throws.
                if (cfg.Protocol != "90")
                {
                    if (StringHelper.IsNullOrEmpty(cfg.IP) || cfg.Port < 1)
                    {
                        throw new Exception("协议类型不为无动作时，IP和端口必须配置！");
                    }
                }

                // Persist first and switch the current configuration second; if Save throws,
                // SetCurrent is skipped and memory is not moved to an unsaved configuration.
                SplitFlowCfgService.Save(cfg);
                SplitFlowCfgModel.SetCurrent(cfg);
                MBOX.Show("操作成功！", "提示信息", false);
            }
            catch (Exception ex)
            {
                XLogHelper.LogError(ex);
                MBOX.Show(ex.Message, "提示信息", false);
            }
        }

        /// <summary>
        /// 加载数据
        /// </summary>
        /// <param name="item"></param>
        private void LoadData(SplitFlowCfgModel item)
        {
            // Only a non-null protocol is applied; otherwise the combo keeps whatever item the
            // binding selected.
            if (item.Protocol != null)
            {
                cmbProtocol.SelectedValue = item.Protocol;
            }
            tbxIP.Text = item.IP;
            // The numeric port is turned back into text here, and Save parses it again with ToInt.
            tbxPort.Text = item.Port.ToString();
            tbxDelay1.Text = item.Delay1;
            tbxRunTime1.Text = item.RunTime1;
            tbxSpeed1.Text = item.Speed1;
            tbxDelay2.Text = item.Delay2;
            tbxRunTime2.Text = item.RunTime2;
            tbxSpeed2.Text = item.Speed2;
            tbxDelay3.Text = item.Delay3;
            tbxRunTime3.Text = item.RunTime3;
            tbxSpeed3.Text = item.Speed3;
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
        /// cmbProtocol uses DropDownList, so the user can only pick a bound item and cannot type a
        /// protocol code.
        /// </summary>
        private void InitializeComponent()
        {
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnSave = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.cmbProtocol = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.tbxIP = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.tbxPort = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.tbxDelay1 = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.tbxRunTime1 = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.tbxSpeed1 = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.tbxDelay2 = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.tbxRunTime2 = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.tbxSpeed2 = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.tbxDelay3 = new System.Windows.Forms.TextBox();
            this.label11 = new System.Windows.Forms.Label();
            this.tbxRunTime3 = new System.Windows.Forms.TextBox();
            this.label12 = new System.Windows.Forms.Label();
            this.tbxSpeed3 = new System.Windows.Forms.TextBox();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.White;
            this.panel1.Controls.Add(this.btnSave);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.cmbProtocol);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.tbxIP);
            this.panel1.Controls.Add(this.label3);
            this.panel1.Controls.Add(this.tbxPort);
            this.panel1.Controls.Add(this.label4);
            this.panel1.Controls.Add(this.tbxDelay1);
            this.panel1.Controls.Add(this.label5);
            this.panel1.Controls.Add(this.tbxRunTime1);
            this.panel1.Controls.Add(this.label6);
            this.panel1.Controls.Add(this.tbxSpeed1);
            this.panel1.Controls.Add(this.label7);
            this.panel1.Controls.Add(this.tbxDelay2);
            this.panel1.Controls.Add(this.label8);
            this.panel1.Controls.Add(this.tbxRunTime2);
            this.panel1.Controls.Add(this.label9);
            this.panel1.Controls.Add(this.tbxSpeed2);
            this.panel1.Controls.Add(this.label10);
            this.panel1.Controls.Add(this.tbxDelay3);
            this.panel1.Controls.Add(this.label11);
            this.panel1.Controls.Add(this.tbxRunTime3);
            this.panel1.Controls.Add(this.label12);
            this.panel1.Controls.Add(this.tbxSpeed3);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(420, 250);
            this.panel1.TabIndex = 0;
            // 
            // btnSave
            // 
            this.btnSave.Location = new System.Drawing.Point(302, 208);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(98, 23);
            this.btnSave.TabIndex = 1;
            this.btnSave.Text = "保存";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(20, 23);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(65, 12);
            this.label1.TabIndex = 10;
            this.label1.Text = "协议类型：";
            // 
            // cmbProtocol
            // 
            this.cmbProtocol.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbProtocol.FormattingEnabled = true;
            this.cmbProtocol.Location = new System.Drawing.Point(100, 20);
            this.cmbProtocol.Name = "cmbProtocol";
            this.cmbProtocol.Size = new System.Drawing.Size(150, 20);
            this.cmbProtocol.TabIndex = 11;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(20, 58);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(29, 12);
            this.label2.TabIndex = 12;
            this.label2.Text = "IP：";
            // 
            // tbxIP
            // 
            this.tbxIP.Location = new System.Drawing.Point(100, 55);
            this.tbxIP.Name = "tbxIP";
            this.tbxIP.Size = new System.Drawing.Size(150, 21);
            this.tbxIP.TabIndex = 13;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(270, 58);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(41, 12);
            this.label3.TabIndex = 14;
            this.label3.Text = "端口：";
            // 
            // tbxPort
            // 
            this.tbxPort.Location = new System.Drawing.Point(320, 55);
            this.tbxPort.Name = "tbxPort";
            this.tbxPort.Size = new System.Drawing.Size(80, 21);
            this.tbxPort.TabIndex = 15;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(20, 98);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(41, 12);
            this.label4.TabIndex = 16;
            this.label4.Text = "延时1：";
            // 
            // tbxDelay1
            // 
            this.tbxDelay1.Location = new System.Drawing.Point(65, 95);
            this.tbxDelay1.Name = "tbxDelay1";
            this.tbxDelay1.Size = new System.Drawing.Size(65, 21);
            this.tbxDelay1.TabIndex = 17;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(145, 98);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(65, 12);
            this.label5.TabIndex = 18;
            this.label5.Text = "运行时间1：";
            // 
            // tbxRunTime1
            // 
            this.tbxRunTime1.Location = new System.Drawing.Point(215, 95);
            this.tbxRunTime1.Name = "tbxRunTime1";
            this.tbxRunTime1.Size = new System.Drawing.Size(65, 21);
            this.tbxRunTime1.TabIndex = 19;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(290, 98);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(41, 12);
            this.label6.TabIndex = 20;
            this.label6.Text = "速度1：";
            // 
            // tbxSpeed1
            // 
            this.tbxSpeed1.Location = new System.Drawing.Point(335, 95);
            this.tbxSpeed1.Name = "tbxSpeed1";
            this.tbxSpeed1.Size = new System.Drawing.Size(65, 21);
            this.tbxSpeed1.TabIndex = 21;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(20, 133);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(41, 12);
            this.label7.TabIndex = 22;
            this.label7.Text = "延时2：";
            // 
            // tbxDelay2
            // 
            this.tbxDelay2.Location = new System.Drawing.Point(65, 130);
            this.tbxDelay2.Name = "tbxDelay2";
            this.tbxDelay2.Size = new System.Drawing.Size(65, 21);
            this.tbxDelay2.TabIndex = 23;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(145, 133);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(65, 12);
            this.label8.TabIndex = 24;
            this.label8.Text = "运行时间2：";
            // 
            // tbxRunTime2
            // 
            this.tbxRunTime2.Location = new System.Drawing.Point(215, 130);
            this.tbxRunTime2.Name = "tbxRunTime2";
            this.tbxRunTime2.Size = new System.Drawing.Size(65, 21);
            this.tbxRunTime2.TabIndex = 25;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(290, 133);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(41, 12);
            this.label9.TabIndex = 26;
            this.label9.Text = "速度2：";
            // 
            // tbxSpeed2
            // 
            this.tbxSpeed2.Location = new System.Drawing.Point(335, 130);
            this.tbxSpeed2.Name = "tbxSpeed2";
            this.tbxSpeed2.Size = new System.Drawing.Size(65, 21);
            this.tbxSpeed2.TabIndex = 27;
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(20, 168);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(41, 12);
            this.label10.TabIndex = 28;
            this.label10.Text = "延时3：";
            // 
            // tbxDelay3
            // 
            this.tbxDelay3.Location = new System.Drawing.Point(65, 165);
            this.tbxDelay3.Name = "tbxDelay3";
            this.tbxDelay3.Size = new System.Drawing.Size(65, 21);
            this.tbxDelay3.TabIndex = 29;
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(145, 168);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(65, 12);
            this.label11.TabIndex = 30;
            this.label11.Text = "运行时间3：";
            // 
            // tbxRunTime3
            // 
            this.tbxRunTime3.Location = new System.Drawing.Point(215, 165);
            this.tbxRunTime3.Name = "tbxRunTime3";
            this.tbxRunTime3.Size = new System.Drawing.Size(65, 21);
            this.tbxRunTime3.TabIndex = 31;
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(290, 168);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(41, 12);
            this.label12.TabIndex = 32;
            this.label12.Text = "速度3：";
            // 
            // tbxSpeed3
            // 
            this.tbxSpeed3.Location = new System.Drawing.Point(335, 165);
            this.tbxSpeed3.Name = "tbxSpeed3";
            this.tbxSpeed3.Size = new System.Drawing.Size(65, 21);
            this.tbxSpeed3.TabIndex = 33;
            // 
            // FrmPLCSetting
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(420, 250);
            this.Controls.Add(this.panel1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmPLCSetting";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "PLC配置";
            this.Load += new System.EventHandler(this.FrmPLCSetting_Load);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
