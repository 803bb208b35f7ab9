/*
 * Lets the user pick morph parts of the active morph element and writes each as a morph-control
 * state at evenly spaced frames. CallInput rejects non-morph elements, shows regDialog and, on OK,
 * walks RegisterParts from the active frame onward, stepping by AddFrame. The dialog fills the
 * left list from the object's StateMorph parts and binds the right list to RegisterParts. One
 * context menu copies selections into that list or removes them, and each change refreshes the
 * bound list.
 */
using System;
using System.Drawing;
using prPlugin;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections.Generic;
using morphRegister;


namespace morphRegister
{
    public class regDialog : Form
    {
        prSendEvent _sender;
        StateMorph _morph;

        /// <summary>
        /// RegisterParts must exist before it becomes lbRegister's DataSource. If GetObjState
        /// fails, lbMst stays unbound and _morph stays null, so the user has nothing to register.
        /// </summary>
        public regDialog(prSendEvent eventSender)
        {
            _sender = eventSender;
            RegisterParts = new List<StateMorphParts>();
            InitializeComponent();

            //ポップ 表示できないので手動で作成
            lbRegister = new MyListBox();
            spList.Panel2.Controls.Add(lbRegister);
            lbRegister.Dock = DockStyle.Fill;
            lbRegister.ValueMember = "PartsID";
            lbRegister.DisplayMember = "Name";
            lbRegister.DataSource = RegisterParts;
            lbRegister.ContextMenuStrip = partsPopup;
            lbRegister.SelectionMode = SelectionMode.MultiExtended;


            //モーフパーツ取得
            int elemIndex = _sender.ActiveElem;
            int objectID = _sender.GetElemObject(elemIndex);
            StateMorph morph = new StateMorph();
            if (_sender.GetObjState(objectID, morph))
            {
                lbMst.ValueMember = "PartsID";
                lbMst.DisplayMember = "Name";
                _morph = morph;
                lbMst.DataSource = _morph.Parts;
            }
            UpdateRegisterList();

            partsPopup.Opening += new CancelEventHandler(partsPopup_Opening);
        }

        private void UpdateRegisterList()
        {
            //アイテム更新
            lbRegister.UpdateItem();
        }

        internal class MyListBox : ListBox
        {
            /// <summary>
            /// A plain List raises no change events, so after Add or RemoveAt the binding manager
            /// must be refreshed by hand to show the new contents. DataManager is protected, which
            /// is why this subclass exists.
            /// </summary>
            public void UpdateItem()
            {
                this.DataManager.Refresh();
            }
        }

        /// <summary>
        /// Both lists share this popup, and SourceControl tells which one opened it. Register is
        /// enabled only on the source list and Remove only on the registered list.
        /// </summary>
        void partsPopup_Opening(object sender, CancelEventArgs e)
        {
            ContextMenuStrip popup = (ContextMenuStrip)sender;

            if (popup.SourceControl == lbMst)
            {
                piRegister.Enabled = true;
                piRemove.Enabled = false;
            }
            else
            {
                piRegister.Enabled = false;
                piRemove.Enabled = true;
            }
        }


        /// <summary>
        /// 登録処理
        /// </summary>
        void piRegister_Click(object sender, EventArgs e)
        {
            // Duplicates are allowed: a part registered twice is added twice and later gets two
            // frames.
            foreach (StateMorphParts stm in lbMst.SelectedItems)
            {
                RegisterParts.Add(stm);
            }
            UpdateRegisterList();
        }
        /// <summary>
        /// 削除処理
        /// </summary>
        void piRemove_Click(object sender, EventArgs e)
        {
            List<int> index = new List<int>();
            foreach (int i in lbRegister.SelectedIndices)
            {
                index.Add(i);
            }
            // Indices are removed from highest to lowest so that earlier removals do not shift
            // later ones. With 1 and 3 selected, removing 3 then 1 hits the right items, while
            // removing 1 first would move the old item 3 to index 2.
            index.Sort();
            index.Reverse();
            foreach (int i in index)
            {
                RegisterParts.RemoveAt(i);
            }
            UpdateRegisterList();
        }

        internal List<StateMorphParts> RegisterParts { get; private set; }
        /// <summary>
        /// The control's minimum is 1, so consecutive parts are always at least one frame apart.
        /// </summary>
        internal int AddFrame { get { return (int)nudAddFrame.Value; } }



        /// <summary> 
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナで生成されたコード

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.btOK = new System.Windows.Forms.Button();
            this.btCancel = new System.Windows.Forms.Button();
            this.nudAddFrame = new System.Windows.Forms.NumericUpDown();
            this.label1 = new System.Windows.Forms.Label();
            this.spList = new System.Windows.Forms.SplitContainer();
            this.lbMst = new System.Windows.Forms.ListBox();
            this.partsPopup = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.piRegister = new System.Windows.Forms.ToolStripMenuItem();
            this.piRemove = new System.Windows.Forms.ToolStripMenuItem();
            ((System.ComponentModel.ISupportInitialize)(this.nudAddFrame)).BeginInit();
            this.spList.Panel1.SuspendLayout();
            this.spList.SuspendLayout();
            this.partsPopup.SuspendLayout();
            this.SuspendLayout();
            // 
            // btOK
            // 
            this.btOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btOK.Location = new System.Drawing.Point(110, 250);
            this.btOK.Name = "btOK";
            this.btOK.Size = new System.Drawing.Size(62, 23);
            this.btOK.TabIndex = 1;
            this.btOK.Text = "OK";
            this.btOK.UseVisualStyleBackColor = true;
            // 
            // btCancel
            // 
            this.btCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btCancel.Location = new System.Drawing.Point(42, 250);
            this.btCancel.Name = "btCancel";
            this.btCancel.Size = new System.Drawing.Size(62, 23);
            this.btCancel.TabIndex = 2;
            this.btCancel.Text = "キャンセル";
            this.btCancel.UseVisualStyleBackColor = true;
            // 
            // nudAddFrame
            // 
            this.nudAddFrame.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.nudAddFrame.Location = new System.Drawing.Point(10, 221);
            this.nudAddFrame.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudAddFrame.Name = "nudAddFrame";
            this.nudAddFrame.Size = new System.Drawing.Size(69, 19);
            this.nudAddFrame.TabIndex = 3;
            this.nudAddFrame.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(85, 228);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(100, 12);
            this.label1.TabIndex = 4;
            this.label1.Text = "フレーム間隔で配置";
            // 
            // spList
            // 
            this.spList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.spList.Location = new System.Drawing.Point(4, 5);
            this.spList.Name = "spList";
            // 
            // spList.Panel1
            // 
            this.spList.Panel1.Controls.Add(this.lbMst);
            this.spList.Size = new System.Drawing.Size(178, 208);
            this.spList.SplitterDistance = 86;
            this.spList.TabIndex = 5;
            // 
            // lbMst
            // 
            this.lbMst.ContextMenuStrip = this.partsPopup;
            this.lbMst.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lbMst.FormattingEnabled = true;
            this.lbMst.ItemHeight = 12;
            this.lbMst.Location = new System.Drawing.Point(0, 0);
            this.lbMst.Name = "lbMst";
            this.lbMst.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.lbMst.Size = new System.Drawing.Size(86, 208);
            this.lbMst.TabIndex = 0;
            // 
            // partsPopup
            // 
            this.partsPopup.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.piRegister,
            this.piRemove});
            this.partsPopup.Name = "partsPopup";
            this.partsPopup.Size = new System.Drawing.Size(99, 48);
            // 
            // piRegister
            // 
            this.piRegister.Name = "piRegister";
            this.piRegister.Size = new System.Drawing.Size(98, 22);
            this.piRegister.Text = "登録";
            this.piRegister.Click += new System.EventHandler(this.piRegister_Click);
            // 
            // piRemove
            // 
            this.piRemove.Name = "piRemove";
            this.piRemove.Size = new System.Drawing.Size(98, 22);
            this.piRemove.Text = "削除";
            this.piRemove.Click += new System.EventHandler(this.piRemove_Click);
            // 
            // regDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(185, 276);
            this.ControlBox = false;
            this.Controls.Add(this.spList);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.nudAddFrame);
            this.Controls.Add(this.btCancel);
            this.Controls.Add(this.btOK);
            this.MinimumSize = new System.Drawing.Size(192, 244);
            this.Name = "regDialog";
            this.ShowInTaskbar = false;
            this.Text = "モーフィング一括登録";
            ((System.ComponentModel.ISupportInitialize)(this.nudAddFrame)).EndInit();
            this.spList.Panel1.ResumeLayout(false);
            this.spList.ResumeLayout(false);
            this.partsPopup.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private Button btOK;
        private Button btCancel;
        private NumericUpDown nudAddFrame;
        private Label label1;
        private MyListBox lbRegister;
        private SplitContainer spList;
        private ListBox lbMst;
        private ContextMenuStrip partsPopup;
        private ToolStripMenuItem piRegister;
        private ToolStripMenuItem piRemove;


        #endregion
    }
}

namespace inputPlugin
{
    public class morphRegister : prInput
    {
        public bool CallInput(prSendEvent eventSender)
        {
            int elemIndex = eventSender.ActiveElem;
            if (eventSender.GetElemType(elemIndex) != evObject.Morph)
            {
                MessageBox.Show("モーフィングエレメントを指定して下さい。");
                return false;
            }

            regDialog reg = new regDialog(eventSender);
            // Parts are placed in list order. With active frame 10, AddFrame 5 and three parts,
            // states land at frames 10, 15 and 20. An empty list still returns true with nothing
            // written.
            if (reg.ShowDialog() == DialogResult.OK)
            {
                // A single state object is reused for every part; only its Value is changed before
                // each SetElemState call.
                State1I state = new State1I(State1I.StateType.MorphControl, 0);
                int regFrame = eventSender.ActiveFrame;
                foreach (StateMorphParts sr in reg.RegisterParts)
                {
                    state.Value = sr.PartsID;
                    eventSender.SetElemState(elemIndex, regFrame, state);
                    regFrame += reg.AddFrame;
                }
                
                reg.Dispose();
                return true;
            }
            reg.Dispose();
            return false;
        }

        public string Help { get { return "モーフィングパーツを一括登録"; } }
        public string Name { get { return "モーフィング一括登録"; } }
    }
}
