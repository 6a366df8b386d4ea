namespace EvtaRix.dialoog
{
    partial class Asenda
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.NuppLoobu = new System.Windows.Forms.Button();
            this.NuppOtsiJärgmist = new System.Windows.Forms.Button();
            this.RuutTerveSõna = new System.Windows.Forms.CheckBox();
            this.RuutSamasTähed = new System.Windows.Forms.CheckBox();
            this.BoksOtsi = new System.Windows.Forms.TextBox();
            this.Pealdis1 = new System.Windows.Forms.Label();
            this.Pealdis2 = new System.Windows.Forms.Label();
            this.BoksAsendaMilleks = new System.Windows.Forms.TextBox();
            this.NuppAsenda = new System.Windows.Forms.Button();
            this.NuppAsendaKõik = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // NuppLoobu
            // 
            this.NuppLoobu.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.NuppLoobu.Location = new System.Drawing.Point(303, 183);
            this.NuppLoobu.Name = "NuppLoobu";
            this.NuppLoobu.Size = new System.Drawing.Size(75, 23);
            this.NuppLoobu.TabIndex = 9;
            this.NuppLoobu.Text = "Loobu";
            this.NuppLoobu.UseVisualStyleBackColor = true;
            this.NuppLoobu.Click += new System.EventHandler(this.NuppLoobu_Click);
            // 
            // NuppOtsiJärgmist
            // 
            this.NuppOtsiJärgmist.Location = new System.Drawing.Point(222, 183);
            this.NuppOtsiJärgmist.Name = "NuppOtsiJärgmist";
            this.NuppOtsiJärgmist.Size = new System.Drawing.Size(75, 23);
            this.NuppOtsiJärgmist.TabIndex = 8;
            this.NuppOtsiJärgmist.Text = "Otsi järgmist";
            this.NuppOtsiJärgmist.UseVisualStyleBackColor = true;
            this.NuppOtsiJärgmist.Click += new System.EventHandler(this.NuppOtsiJärgmist_Click);
            // 
            // RuutTerveSõna
            // 
            this.RuutTerveSõna.AutoSize = true;
            this.RuutTerveSõna.Location = new System.Drawing.Point(33, 113);
            this.RuutTerveSõna.Name = "RuutTerveSõna";
            this.RuutTerveSõna.Size = new System.Drawing.Size(80, 17);
            this.RuutTerveSõna.TabIndex = 5;
            this.RuutTerveSõna.Text = "Terve sõna";
            this.RuutTerveSõna.UseVisualStyleBackColor = true;
            // 
            // RuutSamasTähed
            // 
            this.RuutSamasTähed.AutoSize = true;
            this.RuutSamasTähed.Location = new System.Drawing.Point(33, 90);
            this.RuutSamasTähed.Name = "RuutSamasTähed";
            this.RuutSamasTähed.Size = new System.Drawing.Size(89, 17);
            this.RuutSamasTähed.TabIndex = 4;
            this.RuutSamasTähed.Text = "Samad tähed";
            this.RuutSamasTähed.UseVisualStyleBackColor = true;
            // 
            // BoksOtsi
            // 
            this.BoksOtsi.Location = new System.Drawing.Point(105, 14);
            this.BoksOtsi.Name = "BoksOtsi";
            this.BoksOtsi.Size = new System.Drawing.Size(273, 20);
            this.BoksOtsi.TabIndex = 1;
            this.BoksOtsi.TextChanged += new System.EventHandler(this.BoksOtsi_TextChanged);
            // 
            // Pealdis1
            // 
            this.Pealdis1.AutoSize = true;
            this.Pealdis1.Location = new System.Drawing.Point(19, 17);
            this.Pealdis1.Name = "Pealdis1";
            this.Pealdis1.Size = new System.Drawing.Size(53, 13);
            this.Pealdis1.TabIndex = 0;
            this.Pealdis1.Text = "Otsi mida:";
            // 
            // Pealdis2
            // 
            this.Pealdis2.AutoSize = true;
            this.Pealdis2.Location = new System.Drawing.Point(19, 50);
            this.Pealdis2.Name = "Pealdis2";
            this.Pealdis2.Size = new System.Drawing.Size(80, 13);
            this.Pealdis2.TabIndex = 2;
            this.Pealdis2.Text = "Asenda milleks:";
            // 
            // BoksAsendaMilleks
            // 
            this.BoksAsendaMilleks.Location = new System.Drawing.Point(105, 47);
            this.BoksAsendaMilleks.Name = "BoksAsendaMilleks";
            this.BoksAsendaMilleks.Size = new System.Drawing.Size(273, 20);
            this.BoksAsendaMilleks.TabIndex = 3;
            // 
            // NuppAsenda
            // 
            this.NuppAsenda.Location = new System.Drawing.Point(222, 154);
            this.NuppAsenda.Name = "NuppAsenda";
            this.NuppAsenda.Size = new System.Drawing.Size(75, 23);
            this.NuppAsenda.TabIndex = 6;
            this.NuppAsenda.Text = "Asenda";
            this.NuppAsenda.UseVisualStyleBackColor = true;
            this.NuppAsenda.Click += new System.EventHandler(this.NuppAsenda_Click);
            // 
            // NuppAsendaKõik
            // 
            this.NuppAsendaKõik.Location = new System.Drawing.Point(303, 154);
            this.NuppAsendaKõik.Name = "NuppAsendaKõik";
            this.NuppAsendaKõik.Size = new System.Drawing.Size(75, 23);
            this.NuppAsendaKõik.TabIndex = 7;
            this.NuppAsendaKõik.Text = "Asenda kõik";
            this.NuppAsendaKõik.UseVisualStyleBackColor = true;
            this.NuppAsendaKõik.Click += new System.EventHandler(this.NuppAsendaKõik_Click);
            // 
            // Asenda
            // 
            this.AcceptButton = this.NuppAsenda;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.NuppLoobu;
            this.ClientSize = new System.Drawing.Size(396, 221);
            this.Controls.Add(this.NuppAsendaKõik);
            this.Controls.Add(this.NuppAsenda);
            this.Controls.Add(this.BoksAsendaMilleks);
            this.Controls.Add(this.Pealdis2);
            this.Controls.Add(this.NuppLoobu);
            this.Controls.Add(this.NuppOtsiJärgmist);
            this.Controls.Add(this.RuutTerveSõna);
            this.Controls.Add(this.RuutSamasTähed);
            this.Controls.Add(this.BoksOtsi);
            this.Controls.Add(this.Pealdis1);
            this.Name = "Asenda";
            this.Text = "Asenda";
            this.TopMost = true;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Asenda_FormClosing);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Button NuppLoobu;
        private System.Windows.Forms.Button NuppOtsiJärgmist;
        private System.Windows.Forms.CheckBox RuutTerveSõna;
        private System.Windows.Forms.CheckBox RuutSamasTähed;
        private System.Windows.Forms.TextBox BoksOtsi;
        private System.Windows.Forms.Label Pealdis1;
        private System.Windows.Forms.Label Pealdis2;
        private System.Windows.Forms.TextBox BoksAsendaMilleks;
        private System.Windows.Forms.Button NuppAsenda;
        private System.Windows.Forms.Button NuppAsendaKõik;
    }
}
