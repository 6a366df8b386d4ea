namespace EvtaRix.dialoog
{
    partial class LisaTabel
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.Pealdis1 = new System.Windows.Forms.Label();
            this.BoksVeerge = new System.Windows.Forms.TextBox();
            this.Pealdis2 = new System.Windows.Forms.Label();
            this.BoksRidu = new System.Windows.Forms.TextBox();
            this.NuppOK = new System.Windows.Forms.Button();
            this.NuppLoobu = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // Pealdis1
            // 
            this.Pealdis1.AutoSize = true;
            this.Pealdis1.Location = new System.Drawing.Point(12, 22);
            this.Pealdis1.Name = "Pealdis1";
            this.Pealdis1.Size = new System.Drawing.Size(44, 13);
            this.Pealdis1.TabIndex = 0;
            this.Pealdis1.Text = "Veerge:";
            // 
            // BoksVeerge
            // 
            this.BoksVeerge.Location = new System.Drawing.Point(62, 19);
            this.BoksVeerge.Name = "BoksVeerge";
            this.BoksVeerge.Size = new System.Drawing.Size(100, 20);
            this.BoksVeerge.TabIndex = 1;
            // 
            // Pealdis2
            // 
            this.Pealdis2.AutoSize = true;
            this.Pealdis2.Location = new System.Drawing.Point(12, 58);
            this.Pealdis2.Name = "Pealdis2";
            this.Pealdis2.Size = new System.Drawing.Size(32, 13);
            this.Pealdis2.TabIndex = 2;
            this.Pealdis2.Text = "Ridu:";
            // 
            // BoksRidu
            // 
            this.BoksRidu.Location = new System.Drawing.Point(62, 55);
            this.BoksRidu.Name = "BoksRidu";
            this.BoksRidu.Size = new System.Drawing.Size(100, 20);
            this.BoksRidu.TabIndex = 3;
            // 
            // NuppOK
            // 
            this.NuppOK.Location = new System.Drawing.Point(87, 137);
            this.NuppOK.Name = "NuppOK";
            this.NuppOK.Size = new System.Drawing.Size(75, 23);
            this.NuppOK.TabIndex = 4;
            this.NuppOK.Text = "OK";
            this.NuppOK.UseVisualStyleBackColor = true;
            this.NuppOK.Click += new System.EventHandler(this.NuppOK_Click);
            // 
            // NuppLoobu
            // 
            this.NuppLoobu.Location = new System.Drawing.Point(87, 166);
            this.NuppLoobu.Name = "NuppLoobu";
            this.NuppLoobu.Size = new System.Drawing.Size(75, 23);
            this.NuppLoobu.TabIndex = 5;
            this.NuppLoobu.Text = "Loobu";
            this.NuppLoobu.UseVisualStyleBackColor = true;
            // 
            // LisaTabel
            // 
            this.AcceptButton = this.NuppOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.NuppLoobu;
            this.ClientSize = new System.Drawing.Size(180, 201);
            this.Controls.Add(this.NuppLoobu);
            this.Controls.Add(this.NuppOK);
            this.Controls.Add(this.BoksRidu);
            this.Controls.Add(this.Pealdis2);
            this.Controls.Add(this.BoksVeerge);
            this.Controls.Add(this.Pealdis1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LisaTabel";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Lisa tabel";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label Pealdis1;
        private System.Windows.Forms.TextBox BoksVeerge;
        private System.Windows.Forms.Label Pealdis2;
        private System.Windows.Forms.TextBox BoksRidu;
        private System.Windows.Forms.Button NuppOK;
        private System.Windows.Forms.Button NuppLoobu;
    }
}
