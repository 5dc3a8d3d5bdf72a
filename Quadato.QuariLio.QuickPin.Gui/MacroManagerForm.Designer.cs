namespace Quadato.QuariLio.QuickPin.Gui
{
    partial class MacroManagerForm
    {
        /// <summary>
        /// Verwendete Designerspezifische Variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Alle verwendeten Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Windows Form-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MacroManagerForm));
            _buttonOK = new System.Windows.Forms.Button();
            _pictureBoxTop = new System.Windows.Forms.PictureBox();
            _buttonInsert = new System.Windows.Forms.Button();
            _panelTop = new System.Windows.Forms.Panel();
            _labelMacroManager = new System.Windows.Forms.Label();
            _groupBoxTopSeparator = new System.Windows.Forms.GroupBox();
            _macroManagerControl = new Quadato.QuariLio.QuickPin.Gui.MacroManagerControl.MacroManagerControl();
            ((System.ComponentModel.ISupportInitialize)(_pictureBoxTop)).BeginInit();
            _panelTop.SuspendLayout();
            this.SuspendLayout();
            // 
            // _buttonOK
            // 
            _buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            _buttonOK.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            _buttonOK.Location = new System.Drawing.Point(427, 329);
            _buttonOK.Name = "_buttonOK";
            _buttonOK.Size = new System.Drawing.Size(127, 23);
            _buttonOK.TabIndex = 2;
            _buttonOK.Text = "OK";
            _buttonOK.UseVisualStyleBackColor = true;
            // 
            // _pictureBoxTop
            // 
            _pictureBoxTop.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            _pictureBoxTop.Image = global::Quadato.QuariLio.QuickPin.Gui.Properties.Resources.talsania_top;
            _pictureBoxTop.Location = new System.Drawing.Point(68, 0);
            _pictureBoxTop.Name = "_pictureBoxTop";
            _pictureBoxTop.Size = new System.Drawing.Size(499, 58);
            _pictureBoxTop.TabIndex = 3;
            _pictureBoxTop.TabStop = false;
            // 
            // _buttonInsert
            // 
            _buttonInsert.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            _buttonInsert.Enabled = false;
            _buttonInsert.Image = global::Quadato.QuariLio.QuickPin.Gui.Properties.Resources.insertMacro;
            _buttonInsert.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            _buttonInsert.Location = new System.Drawing.Point(294, 329);
            _buttonInsert.Name = "_buttonInsert";
            _buttonInsert.Size = new System.Drawing.Size(127, 23);
            _buttonInsert.TabIndex = 1;
            _buttonInsert.Text = "Insert";
            _buttonInsert.UseVisualStyleBackColor = true;
            _buttonInsert.Click += new System.EventHandler(_buttonInsert_Click);
            // 
            // _panelTop
            // 
            _panelTop.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            _panelTop.BackColor = System.Drawing.Color.White;
            _panelTop.Controls.Add(_labelMacroManager);
            _panelTop.Controls.Add(_groupBoxTopSeparator);
            _panelTop.Controls.Add(_pictureBoxTop);
            _panelTop.Location = new System.Drawing.Point(0, 0);
            _panelTop.Name = "_panelTop";
            _panelTop.Size = new System.Drawing.Size(567, 58);
            _panelTop.TabIndex = 4;
            // 
            // _labelMacroManager
            // 
            _labelMacroManager.AutoSize = true;
            _labelMacroManager.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
            _labelMacroManager.Location = new System.Drawing.Point(12, 19);
            _labelMacroManager.Name = "_labelMacroManager";
            _labelMacroManager.Size = new System.Drawing.Size(193, 17);
            _labelMacroManager.TabIndex = 6;
            _labelMacroManager.Text = "Macro download manager";
            // 
            // _groupBoxTopSeparator
            // 
            _groupBoxTopSeparator.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            _groupBoxTopSeparator.BackColor = System.Drawing.Color.White;
            _groupBoxTopSeparator.Location = new System.Drawing.Point(0, 56);
            _groupBoxTopSeparator.Name = "_groupBoxTopSeparator";
            _groupBoxTopSeparator.Size = new System.Drawing.Size(567, 2);
            _groupBoxTopSeparator.TabIndex = 5;
            _groupBoxTopSeparator.TabStop = false;
            // 
            // _macroManagerControl
            // 
            _macroManagerControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            _macroManagerControl.AutoScroll = true;
            _macroManagerControl.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            _macroManagerControl.Location = new System.Drawing.Point(0, 55);
            _macroManagerControl.Name = "_macroManagerControl";
            _macroManagerControl.Size = new System.Drawing.Size(567, 267);
            _macroManagerControl.TabIndex = 0;
            // 
            // MacroManagerForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = _buttonOK;
            this.ClientSize = new System.Drawing.Size(566, 359);
            this.Controls.Add(_panelTop);
            this.Controls.Add(_buttonOK);
            this.Controls.Add(_buttonInsert);
            this.Controls.Add(_macroManagerControl);
            this.HelpButton = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(380, 165);
            this.Name = "MacroManagerForm";
            this.ShowInTaskbar = false;
            this.Text = "MacroManagerForm";
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.MacroManagerForm_HelpButtonClicked);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.MacroManagerForm_HelpRequested);
            ((System.ComponentModel.ISupportInitialize)(_pictureBoxTop)).EndInit();
            _panelTop.ResumeLayout(false);
            _panelTop.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private MacroManagerControl.MacroManagerControl _macroManagerControl;
        private System.Windows.Forms.Button _buttonInsert;
        private System.Windows.Forms.Button _buttonOK;
        private System.Windows.Forms.PictureBox _pictureBoxTop;
        private System.Windows.Forms.Panel _panelTop;
        private System.Windows.Forms.GroupBox _groupBoxTopSeparator;
        private System.Windows.Forms.Label _labelMacroManager;
    }
}
