namespace EvtaRix.dialoog
{
    partial class PaigutusSuurus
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
            this.TabJuhtija = new System.Windows.Forms.TabControl();
            this.SakkPaigutus = new System.Windows.Forms.TabPage();
            this.Pealdis5 = new System.Windows.Forms.Label();
            this.BoksY = new System.Windows.Forms.TextBox();
            this.Pealdis4 = new System.Windows.Forms.Label();
            this.Pealdis3 = new System.Windows.Forms.Label();
            this.BoksX = new System.Windows.Forms.TextBox();
            this.Pealdis2 = new System.Windows.Forms.Label();
            this.SakkMähkimine = new System.Windows.Forms.TabPage();
            this.ValikTaha = new System.Windows.Forms.RadioButton();
            this.ValikEtte = new System.Windows.Forms.RadioButton();
            this.ValikReale = new System.Windows.Forms.RadioButton();
            this.Pealdis1 = new System.Windows.Forms.Label();
            this.SakkSuurus = new System.Windows.Forms.TabPage();
            this.GruppAlgsuurus = new System.Windows.Forms.GroupBox();
            this.NuppLähtesta = new System.Windows.Forms.Button();
            this.PealdisOrgKõrgus = new System.Windows.Forms.Label();
            this.Pealdis11 = new System.Windows.Forms.Label();
            this.PealdisOrgLaius = new System.Windows.Forms.Label();
            this.Pealdis10 = new System.Windows.Forms.Label();
            this.RuutLukusta = new System.Windows.Forms.CheckBox();
            this.Pealdis9 = new System.Windows.Forms.Label();
            this.BoksKõrgus = new System.Windows.Forms.TextBox();
            this.Pealdis8 = new System.Windows.Forms.Label();
            this.Pealdis7 = new System.Windows.Forms.Label();
            this.BoksLaius = new System.Windows.Forms.TextBox();
            this.Pealdis6 = new System.Windows.Forms.Label();
            this.NuppOK = new System.Windows.Forms.Button();
            this.NuppLoobu = new System.Windows.Forms.Button();
            this.TabJuhtija.SuspendLayout();
            this.SakkPaigutus.SuspendLayout();
            this.SakkMähkimine.SuspendLayout();
            this.SakkSuurus.SuspendLayout();
            this.GruppAlgsuurus.SuspendLayout();
            this.SuspendLayout();
            // 
            // TabJuhtija
            // 
            this.TabJuhtija.Controls.Add(this.SakkPaigutus);
            this.TabJuhtija.Controls.Add(this.SakkMähkimine);
            this.TabJuhtija.Controls.Add(this.SakkSuurus);
            this.TabJuhtija.Location = new System.Drawing.Point(12, 12);
            this.TabJuhtija.Name = "TabJuhtija";
            this.TabJuhtija.SelectedIndex = 0;
            this.TabJuhtija.Size = new System.Drawing.Size(328, 260);
            this.TabJuhtija.TabIndex = 0;
            // 
            // SakkPaigutus
            // 
            this.SakkPaigutus.Controls.Add(this.Pealdis5);
            this.SakkPaigutus.Controls.Add(this.BoksY);
            this.SakkPaigutus.Controls.Add(this.Pealdis4);
            this.SakkPaigutus.Controls.Add(this.Pealdis3);
            this.SakkPaigutus.Controls.Add(this.BoksX);
            this.SakkPaigutus.Controls.Add(this.Pealdis2);
            this.SakkPaigutus.Location = new System.Drawing.Point(4, 22);
            this.SakkPaigutus.Name = "SakkPaigutus";
            this.SakkPaigutus.Padding = new System.Windows.Forms.Padding(3);
            this.SakkPaigutus.Size = new System.Drawing.Size(320, 234);
            this.SakkPaigutus.TabIndex = 0;
            this.SakkPaigutus.Text = "Paigutus";
            this.SakkPaigutus.UseVisualStyleBackColor = true;
            // 
            // Pealdis5
            // 
            this.Pealdis5.AutoSize = true;
            this.Pealdis5.Location = new System.Drawing.Point(148, 59);
            this.Pealdis5.Name = "Pealdis5";
            this.Pealdis5.Size = new System.Drawing.Size(33, 13);
            this.Pealdis5.TabIndex = 5;
            this.Pealdis5.Text = "pikslit";
            // 
            // BoksY
            // 
            this.BoksY.Location = new System.Drawing.Point(82, 56);
            this.BoksY.Name = "BoksY";
            this.BoksY.Size = new System.Drawing.Size(60, 20);
            this.BoksY.TabIndex = 4;
            // 
            // Pealdis4
            // 
            this.Pealdis4.AutoSize = true;
            this.Pealdis4.Location = new System.Drawing.Point(6, 59);
            this.Pealdis4.Name = "Pealdis4";
            this.Pealdis4.Size = new System.Drawing.Size(70, 13);
            this.Pealdis4.TabIndex = 3;
            this.Pealdis4.Text = "Y koordinaat:";
            // 
            // Pealdis3
            // 
            this.Pealdis3.AutoSize = true;
            this.Pealdis3.Location = new System.Drawing.Point(148, 20);
            this.Pealdis3.Name = "Pealdis3";
            this.Pealdis3.Size = new System.Drawing.Size(33, 13);
            this.Pealdis3.TabIndex = 2;
            this.Pealdis3.Text = "pikslit";
            // 
            // BoksX
            // 
            this.BoksX.Location = new System.Drawing.Point(82, 17);
            this.BoksX.Name = "BoksX";
            this.BoksX.Size = new System.Drawing.Size(60, 20);
            this.BoksX.TabIndex = 1;
            // 
            // Pealdis2
            // 
            this.Pealdis2.AutoSize = true;
            this.Pealdis2.Location = new System.Drawing.Point(6, 20);
            this.Pealdis2.Name = "Pealdis2";
            this.Pealdis2.Size = new System.Drawing.Size(70, 13);
            this.Pealdis2.TabIndex = 0;
            this.Pealdis2.Text = "X koordinaat:";
            // 
            // SakkMähkimine
            // 
            this.SakkMähkimine.Controls.Add(this.ValikTaha);
            this.SakkMähkimine.Controls.Add(this.ValikEtte);
            this.SakkMähkimine.Controls.Add(this.ValikReale);
            this.SakkMähkimine.Controls.Add(this.Pealdis1);
            this.SakkMähkimine.Location = new System.Drawing.Point(4, 22);
            this.SakkMähkimine.Name = "SakkMähkimine";
            this.SakkMähkimine.Padding = new System.Windows.Forms.Padding(3);
            this.SakkMähkimine.Size = new System.Drawing.Size(320, 234);
            this.SakkMähkimine.TabIndex = 1;
            this.SakkMähkimine.Text = "Teksti mähkimine";
            this.SakkMähkimine.UseVisualStyleBackColor = true;
            // 
            // ValikTaha
            // 
            this.ValikTaha.AutoSize = true;
            this.ValikTaha.Location = new System.Drawing.Point(13, 82);
            this.ValikTaha.Name = "ValikTaha";
            this.ValikTaha.Size = new System.Drawing.Size(78, 17);
            this.ValikTaha.TabIndex = 3;
            this.ValikTaha.TabStop = true;
            this.ValikTaha.Text = "Teksti taha";
            this.ValikTaha.UseVisualStyleBackColor = true;
            this.ValikTaha.CheckedChanged += new System.EventHandler(this.ValikTaha_CheckedChanged);
            // 
            // ValikEtte
            // 
            this.ValikEtte.AutoSize = true;
            this.ValikEtte.Location = new System.Drawing.Point(13, 59);
            this.ValikEtte.Name = "ValikEtte";
            this.ValikEtte.Size = new System.Drawing.Size(75, 17);
            this.ValikEtte.TabIndex = 2;
            this.ValikEtte.TabStop = true;
            this.ValikEtte.Text = "Teksti ette";
            this.ValikEtte.UseVisualStyleBackColor = true;
            this.ValikEtte.CheckedChanged += new System.EventHandler(this.ValikEtte_CheckedChanged);
            // 
            // ValikReale
            // 
            this.ValikReale.AutoSize = true;
            this.ValikReale.Location = new System.Drawing.Point(13, 36);
            this.ValikReale.Name = "ValikReale";
            this.ValikReale.Size = new System.Drawing.Size(80, 17);
            this.ValikReale.TabIndex = 1;
            this.ValikReale.TabStop = true;
            this.ValikReale.Text = "Teksti reale";
            this.ValikReale.UseVisualStyleBackColor = true;
            this.ValikReale.CheckedChanged += new System.EventHandler(this.ValikReale_CheckedChanged);
            // 
            // Pealdis1
            // 
            this.Pealdis1.AutoSize = true;
            this.Pealdis1.Location = new System.Drawing.Point(6, 20);
            this.Pealdis1.Name = "Pealdis1";
            this.Pealdis1.Size = new System.Drawing.Size(92, 13);
            this.Pealdis1.TabIndex = 0;
            this.Pealdis1.Text = "Teksti mähkimine:";
            // 
            // SakkSuurus
            // 
            this.SakkSuurus.Controls.Add(this.GruppAlgsuurus);
            this.SakkSuurus.Controls.Add(this.RuutLukusta);
            this.SakkSuurus.Controls.Add(this.Pealdis9);
            this.SakkSuurus.Controls.Add(this.BoksKõrgus);
            this.SakkSuurus.Controls.Add(this.Pealdis8);
            this.SakkSuurus.Controls.Add(this.Pealdis7);
            this.SakkSuurus.Controls.Add(this.BoksLaius);
            this.SakkSuurus.Controls.Add(this.Pealdis6);
            this.SakkSuurus.Location = new System.Drawing.Point(4, 22);
            this.SakkSuurus.Name = "SakkSuurus";
            this.SakkSuurus.Padding = new System.Windows.Forms.Padding(3);
            this.SakkSuurus.Size = new System.Drawing.Size(320, 234);
            this.SakkSuurus.TabIndex = 2;
            this.SakkSuurus.Text = "Suurus";
            this.SakkSuurus.UseVisualStyleBackColor = true;
            // 
            // GruppAlgsuurus
            // 
            this.GruppAlgsuurus.Controls.Add(this.NuppLähtesta);
            this.GruppAlgsuurus.Controls.Add(this.PealdisOrgKõrgus);
            this.GruppAlgsuurus.Controls.Add(this.Pealdis11);
            this.GruppAlgsuurus.Controls.Add(this.PealdisOrgLaius);
            this.GruppAlgsuurus.Controls.Add(this.Pealdis10);
            this.GruppAlgsuurus.Location = new System.Drawing.Point(9, 130);
            this.GruppAlgsuurus.Name = "GruppAlgsuurus";
            this.GruppAlgsuurus.Size = new System.Drawing.Size(300, 92);
            this.GruppAlgsuurus.TabIndex = 7;
            this.GruppAlgsuurus.TabStop = false;
            this.GruppAlgsuurus.Text = "Algsuurus";
            // 
            // NuppLähtesta
            // 
            this.NuppLähtesta.Location = new System.Drawing.Point(214, 56);
            this.NuppLähtesta.Name = "NuppLähtesta";
            this.NuppLähtesta.Size = new System.Drawing.Size(75, 23);
            this.NuppLähtesta.TabIndex = 4;
            this.NuppLähtesta.Text = "Lähtesta";
            this.NuppLähtesta.UseVisualStyleBackColor = true;
            this.NuppLähtesta.Click += new System.EventHandler(this.NuppLähtesta_Click);
            // 
            // PealdisOrgKõrgus
            // 
            this.PealdisOrgKõrgus.AutoSize = true;
            this.PealdisOrgKõrgus.Location = new System.Drawing.Point(173, 32);
            this.PealdisOrgKõrgus.Name = "PealdisOrgKõrgus";
            this.PealdisOrgKõrgus.Size = new System.Drawing.Size(25, 13);
            this.PealdisOrgKõrgus.TabIndex = 3;
            this.PealdisOrgKõrgus.Text = "100";
            // 
            // Pealdis11
            // 
            this.Pealdis11.AutoSize = true;
            this.Pealdis11.Location = new System.Drawing.Point(124, 32);
            this.Pealdis11.Name = "Pealdis11";
            this.Pealdis11.Size = new System.Drawing.Size(43, 13);
            this.Pealdis11.TabIndex = 2;
            this.Pealdis11.Text = "Kõrgus:";
            // 
            // PealdisOrgLaius
            // 
            this.PealdisOrgLaius.AutoSize = true;
            this.PealdisOrgLaius.Location = new System.Drawing.Point(47, 32);
            this.PealdisOrgLaius.Name = "PealdisOrgLaius";
            this.PealdisOrgLaius.Size = new System.Drawing.Size(25, 13);
            this.PealdisOrgLaius.TabIndex = 1;
            this.PealdisOrgLaius.Text = "100";
            // 
            // Pealdis10
            // 
            this.Pealdis10.AutoSize = true;
            this.Pealdis10.Location = new System.Drawing.Point(6, 32);
            this.Pealdis10.Name = "Pealdis10";
            this.Pealdis10.Size = new System.Drawing.Size(35, 13);
            this.Pealdis10.TabIndex = 0;
            this.Pealdis10.Text = "Laius:";
            // 
            // RuutLukusta
            // 
            this.RuutLukusta.AutoSize = true;
            this.RuutLukusta.Checked = true;
            this.RuutLukusta.CheckState = System.Windows.Forms.CheckState.Checked;
            this.RuutLukusta.Location = new System.Drawing.Point(9, 94);
            this.RuutLukusta.Name = "RuutLukusta";
            this.RuutLukusta.Size = new System.Drawing.Size(133, 17);
            this.RuutLukusta.TabIndex = 6;
            this.RuutLukusta.Text = "Lukusta proportsioonid";
            this.RuutLukusta.UseVisualStyleBackColor = true;
            // 
            // Pealdis9
            // 
            this.Pealdis9.AutoSize = true;
            this.Pealdis9.Location = new System.Drawing.Point(121, 59);
            this.Pealdis9.Name = "Pealdis9";
            this.Pealdis9.Size = new System.Drawing.Size(33, 13);
            this.Pealdis9.TabIndex = 5;
            this.Pealdis9.Text = "pikslit";
            // 
            // BoksKõrgus
            // 
            this.BoksKõrgus.Location = new System.Drawing.Point(55, 56);
            this.BoksKõrgus.Name = "BoksKõrgus";
            this.BoksKõrgus.Size = new System.Drawing.Size(60, 20);
            this.BoksKõrgus.TabIndex = 4;
            this.BoksKõrgus.TextChanged += new System.EventHandler(this.BoksKõrgus_TextChanged);
            this.BoksKõrgus.Enter += new System.EventHandler(this.BoksSuurus_Enter);
            // 
            // Pealdis8
            // 
            this.Pealdis8.AutoSize = true;
            this.Pealdis8.Location = new System.Drawing.Point(6, 59);
            this.Pealdis8.Name = "Pealdis8";
            this.Pealdis8.Size = new System.Drawing.Size(43, 13);
            this.Pealdis8.TabIndex = 3;
            this.Pealdis8.Text = "Kõrgus:";
            // 
            // Pealdis7
            // 
            this.Pealdis7.AutoSize = true;
            this.Pealdis7.Location = new System.Drawing.Point(121, 20);
            this.Pealdis7.Name = "Pealdis7";
            this.Pealdis7.Size = new System.Drawing.Size(33, 13);
            this.Pealdis7.TabIndex = 2;
            this.Pealdis7.Text = "pikslit";
            // 
            // BoksLaius
            // 
            this.BoksLaius.Location = new System.Drawing.Point(55, 17);
            this.BoksLaius.Name = "BoksLaius";
            this.BoksLaius.Size = new System.Drawing.Size(60, 20);
            this.BoksLaius.TabIndex = 1;
            this.BoksLaius.TextChanged += new System.EventHandler(this.BoksLaius_TextChanged);
            this.BoksLaius.Enter += new System.EventHandler(this.BoksSuurus_Enter);
            // 
            // Pealdis6
            // 
            this.Pealdis6.AutoSize = true;
            this.Pealdis6.Location = new System.Drawing.Point(6, 20);
            this.Pealdis6.Name = "Pealdis6";
            this.Pealdis6.Size = new System.Drawing.Size(35, 13);
            this.Pealdis6.TabIndex = 0;
            this.Pealdis6.Text = "Laius:";
            // 
            // NuppOK
            // 
            this.NuppOK.Location = new System.Drawing.Point(180, 310);
            this.NuppOK.Name = "NuppOK";
            this.NuppOK.Size = new System.Drawing.Size(75, 23);
            this.NuppOK.TabIndex = 1;
            this.NuppOK.Text = "OK";
            this.NuppOK.UseVisualStyleBackColor = true;
            this.NuppOK.Click += new System.EventHandler(this.NuppOK_Click);
            // 
            // NuppLoobu
            // 
            this.NuppLoobu.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.NuppLoobu.Location = new System.Drawing.Point(261, 310);
            this.NuppLoobu.Name = "NuppLoobu";
            this.NuppLoobu.Size = new System.Drawing.Size(75, 23);
            this.NuppLoobu.TabIndex = 2;
            this.NuppLoobu.Text = "Loobu";
            this.NuppLoobu.UseVisualStyleBackColor = true;
            // 
            // PaigutusSuurus
            // 
            this.AcceptButton = this.NuppOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.NuppLoobu;
            this.ClientSize = new System.Drawing.Size(352, 345);
            this.Controls.Add(this.NuppLoobu);
            this.Controls.Add(this.NuppOK);
            this.Controls.Add(this.TabJuhtija);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PaigutusSuurus";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Suurus";
            this.Load += new System.EventHandler(this.PaigutusSuurus_Load);
            this.TabJuhtija.ResumeLayout(false);
            this.SakkPaigutus.ResumeLayout(false);
            this.SakkPaigutus.PerformLayout();
            this.SakkMähkimine.ResumeLayout(false);
            this.SakkMähkimine.PerformLayout();
            this.SakkSuurus.ResumeLayout(false);
            this.SakkSuurus.PerformLayout();
            this.GruppAlgsuurus.ResumeLayout(false);
            this.GruppAlgsuurus.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.TabControl TabJuhtija;
        private System.Windows.Forms.TabPage SakkPaigutus;
        private System.Windows.Forms.TabPage SakkMähkimine;
        private System.Windows.Forms.TabPage SakkSuurus;
        private System.Windows.Forms.Label Pealdis5;
        private System.Windows.Forms.Label Pealdis4;
        private System.Windows.Forms.Label Pealdis3;
        private System.Windows.Forms.Label Pealdis2;
        private System.Windows.Forms.Label Pealdis1;
        private System.Windows.Forms.GroupBox GruppAlgsuurus;
        private System.Windows.Forms.Button NuppLähtesta;
        private System.Windows.Forms.Label Pealdis11;
        private System.Windows.Forms.Label Pealdis10;
        private System.Windows.Forms.CheckBox RuutLukusta;
        private System.Windows.Forms.Label Pealdis9;
        private System.Windows.Forms.Label Pealdis8;
        private System.Windows.Forms.Label Pealdis7;
        private System.Windows.Forms.Label Pealdis6;
        private System.Windows.Forms.Button NuppOK;
        private System.Windows.Forms.Button NuppLoobu;
        public System.Windows.Forms.TextBox BoksY;
        public System.Windows.Forms.TextBox BoksX;
        public System.Windows.Forms.RadioButton ValikTaha;
        public System.Windows.Forms.RadioButton ValikEtte;
        public System.Windows.Forms.RadioButton ValikReale;
        public System.Windows.Forms.Label PealdisOrgKõrgus;
        public System.Windows.Forms.Label PealdisOrgLaius;
        public System.Windows.Forms.TextBox BoksKõrgus;
        public System.Windows.Forms.TextBox BoksLaius;
    }
}
