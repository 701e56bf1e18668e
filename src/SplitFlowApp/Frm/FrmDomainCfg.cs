/*
 * Edits the four base addresses used by the automatic sorting flow and stores them in
 * SplitFlowCfgModel. When the form loads, it shows the development and test preset buttons only if
 * the SHOWDEV app setting is "1". It then fills the text boxes from SplitFlowCfgModel.Current. The
 * preset and reset buttons change only the text boxes. Nothing is stored until the confirm handler
 * checks that all four are non-blank, copies them onto the stored model, saves it and makes it
 * current.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Configuration;
using DRARELOR.Scan.ClientData.SplitFlow.Services;
using DRARELOR.Scan.ClientData.SplitFlow.Models;

namespace SplitFlowApp.Frm
{
    public class FrmDomainCfg : Form
    {
        /// <summary>
        /// Holds designer components. Dispose releases it only when it is non-null.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Button btnChangeDevDomain;
        private System.Windows.Forms.Button btnResetDomain;
        private System.Windows.Forms.Button btnChangeTestDomain;
        private System.Windows.Forms.Label label21;
        private System.Windows.Forms.TextBox tbxDomainPushSortResult;
        private System.Windows.Forms.Label label26;
        private System.Windows.Forms.TextBox tbxDomainGetMouthNum;
        private System.Windows.Forms.Label label25;
        private System.Windows.Forms.TextBox tbxDomainOpenPipeline;
        private System.Windows.Forms.Label label24;
        private System.Windows.Forms.TextBox tbxDomainGetSchema;
        private System.Windows.Forms.Label label23;

        /// <summary>
        /// Only builds the controls. Saved values are filled in later by the Load handler, so the
        /// designer defaults show until the form loads.
        /// </summary>
        public FrmDomainCfg()
        {
            InitializeComponent();

        }

        /// <summary>
        /// 窗体加载
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FrmDomainCfg_Load(object sender, EventArgs e)
        {
            // The null-conditional keeps a missing SHOWDEV key from failing at Trim. The two
            // preset buttons start hidden in InitializeComponent, so any other value leaves them
            // hidden.
            var showDev = ConfigurationManager.AppSettings["SHOWDEV"]?.Trim();
            if (showDev.EqualIgnoreCase("1"))
            {
                btnChangeDevDomain.Visible = true;
                btnChangeTestDomain.Visible = true;
            }
            // If no current model exists, the text boxes keep their designer defaults.
            var item = SplitFlowCfgModel.Current;
            if (item != null)
            {
                LoadData(item);
            }
        }

        /// <summary>
        /// 确定保存
        /// </summary>
        private void btnConfirm(object sender, EventArgs e)
        {
            // Validation below trims the raw text again, so a field holding only spaces counts as
            // empty and nothing is saved.
            var item = GetModelData();

            #region 判空
            if (tbxDomainGetMouthNum.Text.Trim().IsNullOrEmpty() || tbxDomainGetSchema.Text.Trim().IsNullOrEmpty() || tbxDomainOpenPipeline.Text.Trim().IsNullOrEmpty() || tbxDomainPushSortResult.Text.Trim().IsNullOrEmpty())
            {
                System.MBOX.Show("自动分拣相关域名不能为空！", "提示信息", false);
                return;
            }
            #endregion



            // Starts from the stored model rather than the freshly built one, so properties this
            // form does not edit stay as they were. Only the four domain values are overwritten.
            var sfcm = SplitFlowCfgService.Get();
            if (sfcm is null)
            {
                sfcm = new SplitFlowCfgModel();
            }
            sfcm.DomainGetSchema = item.DomainGetSchema;
            sfcm.DomainOpenPipeline = item.DomainOpenPipeline;
            sfcm.DomainGetMouthNum = item.DomainGetMouthNum;
            sfcm.DomainPushSortResult = item.DomainPushSortResult;
            // Saving comes before SetCurrent. If Save throws, the in-memory current model is left
            // unchanged.
            SplitFlowCfgService.Save(sfcm);
            SplitFlowCfgModel.SetCurrent(sfcm);
            System.MBOX.Show("操作成功！", "提示信息", false);

        }

        /// <summary>
        /// 获取界面数据
        /// </summary>
        /// <returns></returns>
        private SplitFlowCfgModel GetModelData()
        {
            // Returns a new model detached from Current, holding the trimmed text of the four
            // boxes.
            SplitFlowCfgModel item = new SplitFlowCfgModel();
            item.DomainGetSchema = tbxDomainGetSchema.Text.Trim();
            item.DomainOpenPipeline = tbxDomainOpenPipeline.Text.Trim();
            item.DomainGetMouthNum = tbxDomainGetMouthNum.Text.Trim();
            item.DomainPushSortResult = tbxDomainPushSortResult.Text.Trim();
            return item;
        }
        /// <summary>
        /// 加载数据
        /// </summary>
        /// <param name="item"></param>
        private void LoadData(SplitFlowCfgModel item)
        {
            // Empty stored values are skipped, so that box keeps whatever it already shows (the
            // designer default) instead of going blank.
            if (!item.DomainGetSchema.IsNullOrEmpty())
            {
                tbxDomainGetSchema.Text = item.DomainGetSchema;
            }
            if (!item.DomainOpenPipeline.IsNullOrEmpty())
            {
                tbxDomainOpenPipeline.Text = item.DomainOpenPipeline;
            }
            if (!item.DomainGetMouthNum.IsNullOrEmpty())
            {
                tbxDomainGetMouthNum.Text = item.DomainGetMouthNum;
            }
            if (!item.DomainPushSortResult.IsNullOrEmpty())
            {
                tbxDomainPushSortResult.Text = item.DomainPushSortResult;
            }
        }

        /// <summary>
        /// 切换开发域名
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnChangeDevDomain_Click(object sender, EventArgs e)
        {
            // Only fills the boxes. The schema address uses a different host from the other three,
            // and the user must still press confirm to store the values.
            tbxDomainGetSchema.Text = "http://sort-plan-test.example/";
            tbxDomainOpenPipeline.Text = "https://sort-dev.example/";
            tbxDomainGetMouthNum.Text = "https://sort-dev.example/";
            tbxDomainPushSortResult.Text = "https://sort-dev.example/";
            System.MBOX.Show("切换域名成功，请点击保存并启用按钮，并重启插件！", "提示信息", false);
        }

        /// <summary>
        /// 切换测试域名
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnChangeTestDomain_Click(object sender, EventArgs e)
        {
            tbxDomainGetSchema.Text = "http://sort-plan-test.example/";
            tbxDomainOpenPipeline.Text = "https://sort-test.example/";
            tbxDomainGetMouthNum.Text = "https://sort-test.example/";
            tbxDomainPushSortResult.Text = "https://sort-test.example/";
            System.MBOX.Show("切换域名成功，请点击保存并启用按钮，并重启插件！", "提示信息", false);
        }
        /// <summary>
        /// 还原域名
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnResetDomain_Click(object sender, EventArgs e)
        {
            // Writes the same values the designer puts in the boxes at startup. As with the
            // presets, nothing is stored until confirm.
            tbxDomainGetSchema.Text = "https://sort-plan.example/";
            tbxDomainOpenPipeline.Text = "https://sort-prod.example/";
            tbxDomainGetMouthNum.Text = "https://sort-prod.example/";
            tbxDomainPushSortResult.Text = "https://sort-prod.example/";
            System.MBOX.Show("域名还原成功，请点击保存并启用按钮，并重启插件！", "提示信息", false);
        }

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // The disposing flag separates an explicit Dispose call from finalization.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// Besides layout, this wires the confirm button to btnConfirm and Load to
        /// FrmDomainCfg_Load, and sets the dev and test buttons hidden so that only the Load check
        /// can reveal them.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmDomainCfg));
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnChangeDevDomain = new System.Windows.Forms.Button();
            this.btnResetDomain = new System.Windows.Forms.Button();
            this.btnChangeTestDomain = new System.Windows.Forms.Button();
            this.label21 = new System.Windows.Forms.Label();
            this.tbxDomainPushSortResult = new System.Windows.Forms.TextBox();
            this.label26 = new System.Windows.Forms.Label();
            this.tbxDomainGetMouthNum = new System.Windows.Forms.TextBox();
            this.label25 = new System.Windows.Forms.Label();
            this.tbxDomainOpenPipeline = new System.Windows.Forms.TextBox();
            this.label24 = new System.Windows.Forms.Label();
            this.tbxDomainGetSchema = new System.Windows.Forms.TextBox();
            this.label23 = new System.Windows.Forms.Label();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.White;
            this.panel1.Controls.Add(this.btnSave);
            this.panel1.Controls.Add(this.btnChangeDevDomain);
            this.panel1.Controls.Add(this.btnResetDomain);
            this.panel1.Controls.Add(this.btnChangeTestDomain);
            this.panel1.Controls.Add(this.label21);
            this.panel1.Controls.Add(this.tbxDomainPushSortResult);
            this.panel1.Controls.Add(this.label26);
            this.panel1.Controls.Add(this.tbxDomainGetMouthNum);
            this.panel1.Controls.Add(this.label25);
            this.panel1.Controls.Add(this.tbxDomainOpenPipeline);
            this.panel1.Controls.Add(this.label24);
            this.panel1.Controls.Add(this.tbxDomainGetSchema);
            this.panel1.Controls.Add(this.label23);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(475, 310);
            this.panel1.TabIndex = 0;
            // 
            // btnSave
            // 
            this.btnSave.Location = new System.Drawing.Point(326, 250);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(98, 23);
            this.btnSave.TabIndex = 63;
            this.btnSave.Text = "确认";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnConfirm);
            // 
            // btnChangeDevDomain
            // 
            this.btnChangeDevDomain.Location = new System.Drawing.Point(326, 277);
            this.btnChangeDevDomain.Name = "btnChangeDevDomain";
            this.btnChangeDevDomain.Size = new System.Drawing.Size(98, 23);
            this.btnChangeDevDomain.TabIndex = 62;
            this.btnChangeDevDomain.Text = "切换开发域名";
            this.btnChangeDevDomain.UseVisualStyleBackColor = true;
            this.btnChangeDevDomain.Visible = false;
            this.btnChangeDevDomain.Click += new System.EventHandler(this.btnChangeDevDomain_Click);
            // 
            // btnResetDomain
            // 
            this.btnResetDomain.Location = new System.Drawing.Point(212, 250);
            this.btnResetDomain.Name = "btnResetDomain";
            this.btnResetDomain.Size = new System.Drawing.Size(98, 23);
            this.btnResetDomain.TabIndex = 61;
            this.btnResetDomain.Text = "还原域名";
            this.btnResetDomain.UseVisualStyleBackColor = true;
            this.btnResetDomain.Click += new System.EventHandler(this.btnResetDomain_Click);
            // 
            // btnChangeTestDomain
            // 
            this.btnChangeTestDomain.Location = new System.Drawing.Point(212, 277);
            this.btnChangeTestDomain.Name = "btnChangeTestDomain";
            this.btnChangeTestDomain.Size = new System.Drawing.Size(98, 23);
            this.btnChangeTestDomain.TabIndex = 60;
            this.btnChangeTestDomain.Text = "切换测试域名";
            this.btnChangeTestDomain.UseVisualStyleBackColor = true;
            this.btnChangeTestDomain.Visible = false;
            this.btnChangeTestDomain.Click += new System.EventHandler(this.btnChangeTestDomain_Click);
            // 
            // label21
            // 
            this.label21.AutoSize = true;
            this.label21.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label21.Location = new System.Drawing.Point(13, 255);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(174, 12);
            this.label21.TabIndex = 59;
            this.label21.Text = "域名修改后，重启客户端生效";
            // 
            // tbxDomainPushSortResult
            // 
            this.tbxDomainPushSortResult.Location = new System.Drawing.Point(132, 189);
            this.tbxDomainPushSortResult.Name = "tbxDomainPushSortResult";
            this.tbxDomainPushSortResult.Size = new System.Drawing.Size(292, 21);
            this.tbxDomainPushSortResult.TabIndex = 58;
            this.tbxDomainPushSortResult.Text = "https://sort-prod.example/";
            // 
            // label26
            // 
            this.label26.AutoSize = true;
            this.label26.Location = new System.Drawing.Point(13, 192);
            this.label26.Name = "label26";
            this.label26.Size = new System.Drawing.Size(113, 12);
            this.label26.TabIndex = 57;
            this.label26.Text = "回传分拣结果域名：";
            // 
            // tbxDomainGetMouthNum
            // 
            this.tbxDomainGetMouthNum.Location = new System.Drawing.Point(132, 138);
            this.tbxDomainGetMouthNum.Name = "tbxDomainGetMouthNum";
            this.tbxDomainGetMouthNum.Size = new System.Drawing.Size(292, 21);
            this.tbxDomainGetMouthNum.TabIndex = 56;
            this.tbxDomainGetMouthNum.Text = "https://sort-prod.example/";
            // 
            // label25
            // 
            this.label25.AutoSize = true;
            this.label25.Location = new System.Drawing.Point(25, 141);
            this.label25.Name = "label25";
            this.label25.Size = new System.Drawing.Size(101, 12);
            this.label25.TabIndex = 55;
            this.label25.Text = "获取分拣口域名：";
            // 
            // tbxDomainOpenPipeline
            // 
            this.tbxDomainOpenPipeline.Location = new System.Drawing.Point(132, 88);
            this.tbxDomainOpenPipeline.Name = "tbxDomainOpenPipeline";
            this.tbxDomainOpenPipeline.Size = new System.Drawing.Size(292, 21);
            this.tbxDomainOpenPipeline.TabIndex = 54;
            this.tbxDomainOpenPipeline.Text = "https://sort-prod.example/";
            // 
            // label24
            // 
            this.label24.AutoSize = true;
            this.label24.Location = new System.Drawing.Point(25, 91);
            this.label24.Name = "label24";
            this.label24.Size = new System.Drawing.Size(101, 12);
            this.label24.TabIndex = 53;
            this.label24.Text = "开启流水线域名：";
            // 
            // tbxDomainGetSchema
            // 
            this.tbxDomainGetSchema.Location = new System.Drawing.Point(132, 39);
            this.tbxDomainGetSchema.Name = "tbxDomainGetSchema";
            this.tbxDomainGetSchema.Size = new System.Drawing.Size(292, 21);
            this.tbxDomainGetSchema.TabIndex = 52;
            this.tbxDomainGetSchema.Text = "https://sort-plan.example/";
            // 
            // label23
            // 
            this.label23.AutoSize = true;
            this.label23.Location = new System.Drawing.Point(13, 42);
            this.label23.Name = "label23";
            this.label23.Size = new System.Drawing.Size(113, 12);
            this.label23.TabIndex = 51;
            this.label23.Text = "获取分拣方案域名：";
            // 
            // FrmDomainCfg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(475, 310);
            this.Controls.Add(this.panel1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmDomainCfg";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "域名配置";
            this.Load += new System.EventHandler(this.FrmDomainCfg_Load);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
