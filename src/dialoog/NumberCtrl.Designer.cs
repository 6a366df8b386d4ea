namespace EvtaRix.dialoog
{
    partial class NumberCtrl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.NuppFont = new System.Windows.Forms.Button();
            this.LiitTüüp = new System.Windows.Forms.ComboBox();
            this.Pealdis1 = new System.Windows.Forms.Label();
            this.Pealdis2 = new System.Windows.Forms.Label();
            this.BoksAlgusNumber = new System.Windows.Forms.TextBox();
            this.RuutJätkaEelmisest = new System.Windows.Forms.CheckBox();
            this.GruppEelvaade = new System.Windows.Forms.GroupBox();
            this.EelvaadeJuhtija = new EvtaRix.objekt.LoendiEelvaade();
            this.GruppEelvaade.SuspendLayout();
            this.SuspendLayout();
            // 
            // NuppFont
            // 
            this.NuppFont.Location = new System.Drawing.Point(3, 3);
            this.NuppFont.Name = "NuppFont";
            this.NuppFont.Size = new System.Drawing.Size(75, 23);
            this.NuppFont.TabIndex = 0;
            this.NuppFont.Text = "Font...";
            this.NuppFont.UseVisualStyleBackColor = true;
            this.NuppFont.Click += new System.EventHandler(this.NuppFont_Click);
            // 
            // LiitTüüp
            // 
            this.LiitTüüp.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.LiitTüüp.FormattingEnabled = true;
            this.LiitTüüp.Items.AddRange(new object[] {
            "Rooma väike",
            "Rooma suur",
            "Number väike",
            "Number suur",
            "Täht väike",
            "Täht suur"});
            this.LiitTüüp.Location = new System.Drawing.Point(3, 69);
            this.LiitTüüp.Name = "LiitTüüp";
            this.LiitTüüp.Size = new System.Drawing.Size(130, 21);
            this.LiitTüüp.TabIndex = 2;
            this.LiitTüüp.SelectedIndexChanged += new System.EventHandler(this.LiitTüüp_SelectedIndexChanged);
            // 
            // Pealdis1
            // 
            this.Pealdis1.AutoSize = true;
            this.Pealdis1.Location = new System.Drawing.Point(0, 53);
            this.Pealdis1.Name = "Pealdis1";
            this.Pealdis1.Size = new System.Drawing.Size(35, 13);
            this.Pealdis1.TabIndex = 1;
            this.Pealdis1.Text = "Tüüp:";
            // 
            // Pealdis2
            // 
            this.Pealdis2.AutoSize = true;
            this.Pealdis2.Location = new System.Drawing.Point(3, 93);
            this.Pealdis2.Name = "Pealdis2";
            this.Pealdis2.Size = new System.Drawing.Size(74, 13);
            this.Pealdis2.TabIndex = 3;
            this.Pealdis2.Text = "Algus number:";
            // 
            // BoksAlgusNumber
            // 
            this.BoksAlgusNumber.Location = new System.Drawing.Point(3, 109);
            this.BoksAlgusNumber.Name = "BoksAlgusNumber";
            this.BoksAlgusNumber.Size = new System.Drawing.Size(130, 20);
            this.BoksAlgusNumber.TabIndex = 4;
            this.BoksAlgusNumber.TextChanged += new System.EventHandler(this.BoksAlgusNumber_TextChanged);
            // 
            // RuutJätkaEelmisest
            // 
            this.RuutJätkaEelmisest.AutoSize = true;
            this.RuutJätkaEelmisest.Location = new System.Drawing.Point(3, 135);
            this.RuutJätkaEelmisest.Name = "RuutJätkaEelmisest";
            this.RuutJätkaEelmisest.Size = new System.Drawing.Size(98, 17);
            this.RuutJätkaEelmisest.TabIndex = 5;
            this.RuutJätkaEelmisest.Text = "Jätka eelmisest";
            this.RuutJätkaEelmisest.UseVisualStyleBackColor = true;
            this.RuutJätkaEelmisest.CheckedChanged += new System.EventHandler(this.RuutJätkaEelmisest_CheckedChanged);
            // 
            // GruppEelvaade
            // 
            this.GruppEelvaade.Controls.Add(this.EelvaadeJuhtija);
            this.GruppEelvaade.Location = new System.Drawing.Point(149, 3);
            this.GruppEelvaade.Name = "GruppEelvaade";
            this.GruppEelvaade.Size = new System.Drawing.Size(154, 149);
            this.GruppEelvaade.TabIndex = 6;
            this.GruppEelvaade.TabStop = false;
            this.GruppEelvaade.Text = "Eelvaade";
            // 
            // EelvaadeJuhtija
            // 
            this.EelvaadeJuhtija.Location = new System.Drawing.Point(6, 19);
            this.EelvaadeJuhtija.Name = "EelvaadeJuhtija";
            this.EelvaadeJuhtija.Size = new System.Drawing.Size(142, 124);
            this.EelvaadeJuhtija.TabIndex = 0;
            // 
            // NumberCtrl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.GruppEelvaade);
            this.Controls.Add(this.RuutJätkaEelmisest);
            this.Controls.Add(this.BoksAlgusNumber);
            this.Controls.Add(this.Pealdis2);
            this.Controls.Add(this.Pealdis1);
            this.Controls.Add(this.LiitTüüp);
            this.Controls.Add(this.NuppFont);
            this.Name = "NumberCtrl";
            this.Size = new System.Drawing.Size(312, 158);
            this.GruppEelvaade.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button NuppFont;
        private System.Windows.Forms.ComboBox LiitTüüp;
        private System.Windows.Forms.Label Pealdis1;
        private System.Windows.Forms.Label Pealdis2;
        private System.Windows.Forms.TextBox BoksAlgusNumber;
        private System.Windows.Forms.CheckBox RuutJätkaEelmisest;
        private System.Windows.Forms.GroupBox GruppEelvaade;
        private EvtaRix.objekt.LoendiEelvaade EelvaadeJuhtija;
    }
}
