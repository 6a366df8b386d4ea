namespace EvtaRix.dialoog
{
    partial class Otsi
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
            this.BoksOtsi = new System.Windows.Forms.TextBox();
            this.RuutSamasTähed = new System.Windows.Forms.CheckBox();
            this.RuutTerveSõna = new System.Windows.Forms.CheckBox();
            this.NuppOtsiJärgmist = new System.Windows.Forms.Button();
            this.NuppLoobu = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // Pealdis1
            // 
            this.Pealdis1.AutoSize = true;
            this.Pealdis1.Location = new System.Drawing.Point(12, 20);
            this.Pealdis1.Name = "Pealdis1";
            this.Pealdis1.Size = new System.Drawing.Size(53, 13);
            this.Pealdis1.TabIndex = 0;
            this.Pealdis1.Text = "Otsi mida:";
            // 
            // BoksOtsi
            // 
            this.BoksOtsi.Location = new System.Drawing.Point(71, 17);
            this.BoksOtsi.Name = "BoksOtsi";
            this.BoksOtsi.Size = new System.Drawing.Size(300, 20);
            this.BoksOtsi.TabIndex = 1;
            this.BoksOtsi.TextChanged += new System.EventHandler(this.BoksOtsi_TextChanged);
            // 
            // RuutSamasTähed
            // 
            this.RuutSamasTähed.AutoSize = true;
            this.RuutSamasTähed.Location = new System.Drawing.Point(26, 58);
            this.RuutSamasTähed.Name = "RuutSamasTähed";
            this.RuutSamasTähed.Size = new System.Drawing.Size(89, 17);
            this.RuutSamasTähed.TabIndex = 2;
            this.RuutSamasTähed.Text = "Samad tähed";
            this.RuutSamasTähed.UseVisualStyleBackColor = true;
            // 
            // RuutTerveSõna
            // 
            this.RuutTerveSõna.AutoSize = true;
            this.RuutTerveSõna.Location = new System.Drawing.Point(26, 81);
            this.RuutTerveSõna.Name = "RuutTerveSõna";
            this.RuutTerveSõna.Size = new System.Drawing.Size(80, 17);
            this.RuutTerveSõna.TabIndex = 3;
            this.RuutTerveSõna.Text = "Terve sõna";
            this.RuutTerveSõna.UseVisualStyleBackColor = true;
            // 
            // NuppOtsiJärgmist
            // 
            this.NuppOtsiJärgmist.Location = new System.Drawing.Point(215, 186);
            this.NuppOtsiJärgmist.Name = "NuppOtsiJärgmist";
            this.NuppOtsiJärgmist.Size = new System.Drawing.Size(75, 23);
            this.NuppOtsiJärgmist.TabIndex = 4;
            this.NuppOtsiJärgmist.Text = "Otsi järgmist";
            this.NuppOtsiJärgmist.UseVisualStyleBackColor = true;
            this.NuppOtsiJärgmist.Click += new System.EventHandler(this.NuppOtsiJärgmist_Click);
            // 
            // NuppLoobu
            // 
            this.NuppLoobu.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.NuppLoobu.Location = new System.Drawing.Point(296, 186);
            this.NuppLoobu.Name = "NuppLoobu";
            this.NuppLoobu.Size = new System.Drawing.Size(75, 23);
            this.NuppLoobu.TabIndex = 5;
            this.NuppLoobu.Text = "Loobu";
            this.NuppLoobu.UseVisualStyleBackColor = true;
            this.NuppLoobu.Click += new System.EventHandler(this.NuppLoobu_Click);
            // 
            // Otsi
            // 
            this.AcceptButton = this.NuppOtsiJärgmist;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.NuppLoobu;
            this.ClientSize = new System.Drawing.Size(394, 221);
            this.Controls.Add(this.NuppLoobu);
            this.Controls.Add(this.NuppOtsiJärgmist);
            this.Controls.Add(this.RuutTerveSõna);
            this.Controls.Add(this.RuutSamasTähed);
            this.Controls.Add(this.BoksOtsi);
            this.Controls.Add(this.Pealdis1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Otsi";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Otsi";
            this.TopMost = true;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Otsi_FormClosing);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label Pealdis1;
        private System.Windows.Forms.TextBox BoksOtsi;
        private System.Windows.Forms.CheckBox RuutSamasTähed;
        private System.Windows.Forms.CheckBox RuutTerveSõna;
        private System.Windows.Forms.Button NuppOtsiJärgmist;
        private System.Windows.Forms.Button NuppLoobu;
    }
}
