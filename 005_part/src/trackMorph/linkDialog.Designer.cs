using System;
using System.Drawing;
using System.Windows.Forms;
using prPlugin;
using inputPlugin;

namespace vttImportMorph {
	partial class linkDialog {
		/// <summary>
		/// 必要なデザイナー変数です。
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		#region Windows フォーム デザイナーで生成されたコード

		/// <summary>
		/// デザイナー サポートに必要なメソッドです。このメソッドの内容を
		/// コード エディターで変更しないでください。
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			this.btOK = new System.Windows.Forms.Button();
			this.btCancel = new System.Windows.Forms.Button();
			this.btSubTen = new System.Windows.Forms.Button();
			this.btSubOne = new System.Windows.Forms.Button();
			this.btAddOne = new System.Windows.Forms.Button();
			this.btAddTen = new System.Windows.Forms.Button();
			this.menuStrip1 = new System.Windows.Forms.MenuStrip();
			this.tsmiFile = new System.Windows.Forms.ToolStripMenuItem();
			this.loadVtt = new System.Windows.Forms.ToolStripMenuItem();
			this.pImage = new System.Windows.Forms.Panel();
			this.editPopup = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.tsmiRemoveLink = new System.Windows.Forms.ToolStripMenuItem();
			this.pEdit = new System.Windows.Forms.Panel();
			this.btRegister = new System.Windows.Forms.Button();
			this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
			this.cbRange = new System.Windows.Forms.CheckBox();
			this.btClear = new System.Windows.Forms.Button();
			this.lFrame = new System.Windows.Forms.Label();
			this.menuStrip1.SuspendLayout();
			this.editPopup.SuspendLayout();
			this.SuspendLayout();
			// 
			// btOK
			// 
			this.btOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btOK.Location = new System.Drawing.Point(188, 182);
			this.btOK.Name = "btOK";
			this.btOK.Size = new System.Drawing.Size(75, 23);
			this.btOK.TabIndex = 0;
			this.btOK.Text = "OK";
			this.btOK.UseVisualStyleBackColor = true;
			// 
			// btCancel
			// 
			this.btCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btCancel.Location = new System.Drawing.Point(269, 182);
			this.btCancel.Name = "btCancel";
			this.btCancel.Size = new System.Drawing.Size(75, 23);
			this.btCancel.TabIndex = 1;
			this.btCancel.Text = "キャンセル";
			this.btCancel.UseVisualStyleBackColor = true;
			// 
			// btSubTen
			// 
			this.btSubTen.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btSubTen.Location = new System.Drawing.Point(12, 166);
			this.btSubTen.Name = "btSubTen";
			this.btSubTen.Size = new System.Drawing.Size(43, 23);
			this.btSubTen.TabIndex = 2;
			this.btSubTen.Text = "-10";
			this.btSubTen.UseVisualStyleBackColor = true;
			this.btSubTen.Click += new System.EventHandler(this.btSubTen_Click);
			// 
			// btSubOne
			// 
			this.btSubOne.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btSubOne.Location = new System.Drawing.Point(55, 166);
			this.btSubOne.Name = "btSubOne";
			this.btSubOne.Size = new System.Drawing.Size(34, 23);
			this.btSubOne.TabIndex = 3;
			this.btSubOne.Text = "-1";
			this.btSubOne.UseVisualStyleBackColor = true;
			this.btSubOne.Click += new System.EventHandler(this.btSubOne_Click);
			// 
			// btAddOne
			// 
			this.btAddOne.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btAddOne.Location = new System.Drawing.Point(89, 166);
			this.btAddOne.Name = "btAddOne";
			this.btAddOne.Size = new System.Drawing.Size(34, 23);
			this.btAddOne.TabIndex = 4;
			this.btAddOne.Text = "+1";
			this.btAddOne.UseVisualStyleBackColor = true;
			this.btAddOne.Click += new System.EventHandler(this.btAddOne_Click);
			// 
			// btAddTen
			// 
			this.btAddTen.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btAddTen.Location = new System.Drawing.Point(123, 166);
			this.btAddTen.Name = "btAddTen";
			this.btAddTen.Size = new System.Drawing.Size(43, 23);
			this.btAddTen.TabIndex = 5;
			this.btAddTen.Text = "+10";
			this.btAddTen.UseVisualStyleBackColor = true;
			this.btAddTen.Click += new System.EventHandler(this.btAddTen_Click);
			// 
			// menuStrip1
			// 
			this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiFile});
			this.menuStrip1.Location = new System.Drawing.Point(0, 0);
			this.menuStrip1.Name = "menuStrip1";
			this.menuStrip1.Size = new System.Drawing.Size(356, 24);
			this.menuStrip1.TabIndex = 6;
			this.menuStrip1.Text = "menuStrip1";
			// 
			// tsmiFile
			// 
			this.tsmiFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.loadVtt});
			this.tsmiFile.Name = "tsmiFile";
			this.tsmiFile.Size = new System.Drawing.Size(67, 20);
			this.tsmiFile.Text = "ファイル(&F)";
			// 
			// loadVtt
			// 
			this.loadVtt.Name = "loadVtt";
			this.loadVtt.Size = new System.Drawing.Size(203, 22);
			this.loadVtt.Text = "特徴点ファイル読み込み(&L)";
			this.loadVtt.Click += new System.EventHandler(this.loadVtt_Click);
			// 
			// pImage
			// 
			this.pImage.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.pImage.ContextMenuStrip = this.editPopup;
			this.pImage.Location = new System.Drawing.Point(7, 30);
			this.pImage.Name = "pImage";
			this.pImage.Size = new System.Drawing.Size(344, 67);
			this.pImage.TabIndex = 7;
			// 
			// editPopup
			// 
			this.editPopup.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiRemoveLink});
			this.editPopup.Name = "editPopup";
			this.editPopup.Size = new System.Drawing.Size(132, 26);
			// 
			// tsmiRemoveLink
			// 
			this.tsmiRemoveLink.Name = "tsmiRemoveLink";
			this.tsmiRemoveLink.Size = new System.Drawing.Size(131, 22);
			this.tsmiRemoveLink.Text = "リンクを解除";
			this.tsmiRemoveLink.Click += new System.EventHandler(this.tsmiRemoveLink_Click);
			// 
			// pEdit
			// 
			this.pEdit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.pEdit.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pEdit.Location = new System.Drawing.Point(9, 132);
			this.pEdit.Name = "pEdit";
			this.pEdit.Size = new System.Drawing.Size(280, 26);
			this.pEdit.TabIndex = 8;
			// 
			// btRegister
			// 
			this.btRegister.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btRegister.Location = new System.Drawing.Point(170, 106);
			this.btRegister.Name = "btRegister";
			this.btRegister.Size = new System.Drawing.Size(56, 23);
			this.btRegister.TabIndex = 9;
			this.btRegister.Text = "登録";
			this.btRegister.UseVisualStyleBackColor = true;
			this.btRegister.Click += new System.EventHandler(this.btRegister_Click);
			// 
			// openFileDialog1
			// 
			this.openFileDialog1.FileName = "openFileDialog1";
			// 
			// cbRange
			// 
			this.cbRange.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.cbRange.AutoSize = true;
			this.cbRange.Checked = true;
			this.cbRange.CheckState = System.Windows.Forms.CheckState.Checked;
			this.cbRange.Location = new System.Drawing.Point(295, 134);
			this.cbRange.Name = "cbRange";
			this.cbRange.Size = new System.Drawing.Size(48, 16);
			this.cbRange.TabIndex = 10;
			this.cbRange.Text = "範囲";
			this.cbRange.UseVisualStyleBackColor = true;
			this.cbRange.CheckedChanged += new System.EventHandler(this.cbRange_CheckedChanged);
			// 
			// btClear
			// 
			this.btClear.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btClear.Location = new System.Drawing.Point(232, 106);
			this.btClear.Name = "btClear";
			this.btClear.Size = new System.Drawing.Size(56, 23);
			this.btClear.TabIndex = 11;
			this.btClear.Text = "クリア";
			this.btClear.UseVisualStyleBackColor = true;
			this.btClear.Click += new System.EventHandler(this.btClear_Click);
			// 
			// lFrame
			// 
			this.lFrame.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.lFrame.AutoSize = true;
			this.lFrame.Location = new System.Drawing.Point(12, 112);
			this.lFrame.Name = "lFrame";
			this.lFrame.Size = new System.Drawing.Size(19, 12);
			this.lFrame.TabIndex = 12;
			this.lFrame.Text = "0:0";
			// 
			// linkDialog
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(356, 230);
			this.ControlBox = false;
			this.Controls.Add(this.lFrame);
			this.Controls.Add(this.btClear);
			this.Controls.Add(this.cbRange);
			this.Controls.Add(this.btRegister);
			this.Controls.Add(this.pEdit);
			this.Controls.Add(this.pImage);
			this.Controls.Add(this.btAddTen);
			this.Controls.Add(this.btAddOne);
			this.Controls.Add(this.btSubOne);
			this.Controls.Add(this.btSubTen);
			this.Controls.Add(this.btCancel);
			this.Controls.Add(this.btOK);
			this.Controls.Add(this.menuStrip1);
			this.MainMenuStrip = this.menuStrip1;
			this.MinimumSize = new System.Drawing.Size(364, 238);
			this.Name = "linkDialog";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.Text = "リンクダイアログ";
			this.menuStrip1.ResumeLayout(false);
			this.menuStrip1.PerformLayout();
			this.editPopup.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion
	}
}
