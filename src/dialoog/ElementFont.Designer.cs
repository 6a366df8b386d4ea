namespace EvtaRix.dialoog
{
    partial class ElementFont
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
            this.Pealdis1 = new System.Windows.Forms.Label();
            this.Pealdis2 = new System.Windows.Forms.Label();
            this.Pealdis3 = new System.Windows.Forms.Label();
            this.Pealdis4 = new System.Windows.Forms.Label();
            this.GruppEffektid = new System.Windows.Forms.GroupBox();
            this.RuutAlaindeks = new System.Windows.Forms.CheckBox();
            this.RuutÜlaindeks = new System.Windows.Forms.CheckBox();
            this.RuutLäbikriipsutama = new System.Windows.Forms.CheckBox();
            this.RuutAllakriipsutama = new System.Windows.Forms.CheckBox();
            this.GruppEelvaade = new System.Windows.Forms.GroupBox();
            this.BoksEelvaade = new EvtaRix.objekt.FondiEelvaade();
            this.NuppOK = new System.Windows.Forms.Button();
            this.NuppLoobu = new System.Windows.Forms.Button();
            this.BoksKirjavärv = new EvtaRix.objekt.VärviBoks();
            this.LiitSuurus = new EvtaRix.objekt.LiiBoksJuhtija();
            this.LiitKirjalaad = new EvtaRix.objekt.LiiBoksJuhtija();
            this.LiitKirjatüüp = new EvtaRix.objekt.LiiBoksJuhtija();
            this.GruppEffektid.SuspendLayout();
            this.GruppEelvaade.SuspendLayout();
            this.SuspendLayout();
            // 
            // Pealdis1
            // 
            this.Pealdis1.AutoSize = true;
            this.Pealdis1.Location = new System.Drawing.Point(12, 9);
            this.Pealdis1.Name = "Pealdis1";
            this.Pealdis1.Size = new System.Drawing.Size(51, 13);
            this.Pealdis1.TabIndex = 0;
            this.Pealdis1.Text = "Kirjatüüp:";
            // 
            // Pealdis2
            // 
            this.Pealdis2.AutoSize = true;
            this.Pealdis2.Location = new System.Drawing.Point(201, 9);
            this.Pealdis2.Name = "Pealdis2";
            this.Pealdis2.Size = new System.Drawing.Size(50, 13);
            this.Pealdis2.TabIndex = 2;
            this.Pealdis2.Text = "Kirjalaad:";
            // 
            // Pealdis3
            // 
            this.Pealdis3.AutoSize = true;
            this.Pealdis3.Location = new System.Drawing.Point(330, 9);
            this.Pealdis3.Name = "Pealdis3";
            this.Pealdis3.Size = new System.Drawing.Size(43, 13);
            this.Pealdis3.TabIndex = 4;
            this.Pealdis3.Text = "Suurus:";
            // 
            // Pealdis4
            // 
            this.Pealdis4.AutoSize = true;
            this.Pealdis4.Location = new System.Drawing.Point(12, 114);
            this.Pealdis4.Name = "Pealdis4";
            this.Pealdis4.Size = new System.Drawing.Size(51, 13);
            this.Pealdis4.TabIndex = 6;
            this.Pealdis4.Text = "Kirjavärv:";
            // 
            // GruppEffektid
            // 
            this.GruppEffektid.Controls.Add(this.RuutAlaindeks);
            this.GruppEffektid.Controls.Add(this.RuutÜlaindeks);
            this.GruppEffektid.Controls.Add(this.RuutLäbikriipsutama);
            this.GruppEffektid.Controls.Add(this.RuutAllakriipsutama);
            this.GruppEffektid.Location = new System.Drawing.Point(15, 163);
            this.GruppEffektid.Name = "GruppEffektid";
            this.GruppEffektid.Size = new System.Drawing.Size(180, 116);
            this.GruppEffektid.TabIndex = 8;
            this.GruppEffektid.TabStop = false;
            this.GruppEffektid.Text = "Effektid";
            // 
            // RuutAlaindeks
            // 
            this.RuutAlaindeks.AutoSize = true;
            this.RuutAlaindeks.Location = new System.Drawing.Point(6, 88);
            this.RuutAlaindeks.Name = "RuutAlaindeks";
            this.RuutAlaindeks.Size = new System.Drawing.Size(72, 17);
            this.RuutAlaindeks.TabIndex = 3;
            this.RuutAlaindeks.Text = "Alaindeks";
            this.RuutAlaindeks.UseVisualStyleBackColor = true;
            this.RuutAlaindeks.CheckedChanged += new System.EventHandler(this.RuutAlaindeks_CheckedChanged);
            // 
            // RuutÜlaindeks
            // 
            this.RuutÜlaindeks.AutoSize = true;
            this.RuutÜlaindeks.Location = new System.Drawing.Point(6, 65);
            this.RuutÜlaindeks.Name = "RuutÜlaindeks";
            this.RuutÜlaindeks.Size = new System.Drawing.Size(73, 17);
            this.RuutÜlaindeks.TabIndex = 2;
            this.RuutÜlaindeks.Text = "Ülaindeks";
            this.RuutÜlaindeks.UseVisualStyleBackColor = true;
            this.RuutÜlaindeks.CheckedChanged += new System.EventHandler(this.RuutÜlaindeks_CheckedChanged);
            // 
            // RuutLäbikriipsutama
            // 
            this.RuutLäbikriipsutama.AutoSize = true;
            this.RuutLäbikriipsutama.Location = new System.Drawing.Point(6, 42);
            this.RuutLäbikriipsutama.Name = "RuutLäbikriipsutama";
            this.RuutLäbikriipsutama.Size = new System.Drawing.Size(99, 17);
            this.RuutLäbikriipsutama.TabIndex = 1;
            this.RuutLäbikriipsutama.Text = "Läbikriipsutama";
            this.RuutLäbikriipsutama.UseVisualStyleBackColor = true;
            this.RuutLäbikriipsutama.CheckedChanged += new System.EventHandler(this.RuutLäbikriipsutama_CheckedChanged);
            // 
            // RuutAllakriipsutama
            // 
            this.RuutAllakriipsutama.AutoSize = true;
            this.RuutAllakriipsutama.Location = new System.Drawing.Point(6, 19);
            this.RuutAllakriipsutama.Name = "RuutAllakriipsutama";
            this.RuutAllakriipsutama.Size = new System.Drawing.Size(96, 17);
            this.RuutAllakriipsutama.TabIndex = 0;
            this.RuutAllakriipsutama.Text = "Allakriipsutama";
            this.RuutAllakriipsutama.UseVisualStyleBackColor = true;
            this.RuutAllakriipsutama.CheckedChanged += new System.EventHandler(this.RuutAllakriipsutama_CheckedChanged);
            // 
            // GruppEelvaade
            // 
            this.GruppEelvaade.Controls.Add(this.BoksEelvaade);
            this.GruppEelvaade.Location = new System.Drawing.Point(204, 168);
            this.GruppEelvaade.Name = "GruppEelvaade";
            this.GruppEelvaade.Size = new System.Drawing.Size(189, 111);
            this.GruppEelvaade.TabIndex = 9;
            this.GruppEelvaade.TabStop = false;
            this.GruppEelvaade.Text = "Eelvaade";
            // 
            // BoksEelvaade
            // 
            this.BoksEelvaade.Location = new System.Drawing.Point(6, 19);
            this.BoksEelvaade.Name = "BoksEelvaade";
            this.BoksEelvaade.Size = new System.Drawing.Size(177, 86);
            this.BoksEelvaade.TabIndex = 0;
            // 
            // NuppOK
            // 
            this.NuppOK.Location = new System.Drawing.Point(237, 302);
            this.NuppOK.Name = "NuppOK";
            this.NuppOK.Size = new System.Drawing.Size(75, 23);
            this.NuppOK.TabIndex = 10;
            this.NuppOK.Text = "OK";
            this.NuppOK.UseVisualStyleBackColor = true;
            this.NuppOK.Click += new System.EventHandler(this.NuppOK_Click);
            // 
            // NuppLoobu
            // 
            this.NuppLoobu.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.NuppLoobu.Location = new System.Drawing.Point(318, 302);
            this.NuppLoobu.Name = "NuppLoobu";
            this.NuppLoobu.Size = new System.Drawing.Size(75, 23);
            this.NuppLoobu.TabIndex = 11;
            this.NuppLoobu.Text = "Loobu";
            this.NuppLoobu.UseVisualStyleBackColor = true;
            // 
            // BoksKirjavärv
            // 
            this.BoksKirjavärv.Location = new System.Drawing.Point(15, 130);
            this.BoksKirjavärv.Name = "BoksKirjavärv";
            this.BoksKirjavärv.Size = new System.Drawing.Size(180, 23);
            this.BoksKirjavärv.TabIndex = 7;
            this.BoksKirjavärv.MuutusVärv += new EvtaRix.objekt.MuutusVärvSündmus(this.BoksKirjavärv_MuutusVärv);
            // 
            // LiitSuurus
            // 
            this.LiitSuurus.DropDownStyle = System.Windows.Forms.ComboBoxStyle.Simple;
            this.LiitSuurus.FormattingEnabled = true;
            this.LiitSuurus.Items.AddRange(new object[] {
            "8",
            "9",
            "10",
            "11",
            "12",
            "14",
            "16",
            "18",
            "22",
            "20",
            "24",
            "26",
            "28",
            "36",
            "48",
            "72"});
            this.LiitSuurus.Location = new System.Drawing.Point(333, 25);
            this.LiitSuurus.Name = "LiitSuurus";
            this.LiitSuurus.Size = new System.Drawing.Size(60, 85);
            this.LiitSuurus.TabIndex = 5;
            this.LiitSuurus.LiitBoksKlikkida += new EvtaRix.objekt.LiitBoksKlikkidaSündmus(this.LiitSuurus_LiitBoksKlikkida);
            // 
            // LiitKirjalaad
            // 
            this.LiitKirjalaad.DropDownStyle = System.Windows.Forms.ComboBoxStyle.Simple;
            this.LiitKirjalaad.FormattingEnabled = true;
            this.LiitKirjalaad.Items.AddRange(new object[] {
            "Regulaarne",
            "Paks",
            "Kaldkiri",
            "Paks kaldkiri"});
            this.LiitKirjalaad.Location = new System.Drawing.Point(204, 25);
            this.LiitKirjalaad.Name = "LiitKirjalaad";
            this.LiitKirjalaad.Size = new System.Drawing.Size(120, 86);
            this.LiitKirjalaad.TabIndex = 3;
            this.LiitKirjalaad.LiitBoksKlikkida += new EvtaRix.objekt.LiitBoksKlikkidaSündmus(this.LiitKirjalaad_LiitBoksKlikkida);
            // 
            // LiitKirjatüüp
            // 
            this.LiitKirjatüüp.DropDownStyle = System.Windows.Forms.ComboBoxStyle.Simple;
            this.LiitKirjatüüp.FormattingEnabled = true;
            this.LiitKirjatüüp.Location = new System.Drawing.Point(15, 25);
            this.LiitKirjatüüp.Name = "LiitKirjatüüp";
            this.LiitKirjatüüp.Size = new System.Drawing.Size(180, 86);
            this.LiitKirjatüüp.TabIndex = 1;
            this.LiitKirjatüüp.LiitBoksKlikkida += new EvtaRix.objekt.LiitBoksKlikkidaSündmus(this.LiitKirjatüüp_LiitBoksKlikkida);
            // 
            // ElementFont
            // 
            this.AcceptButton = this.NuppOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.NuppLoobu;
            this.ClientSize = new System.Drawing.Size(408, 337);
            this.Controls.Add(this.NuppLoobu);
            this.Controls.Add(this.NuppOK);
            this.Controls.Add(this.GruppEelvaade);
            this.Controls.Add(this.GruppEffektid);
            this.Controls.Add(this.BoksKirjavärv);
            this.Controls.Add(this.Pealdis4);
            this.Controls.Add(this.LiitSuurus);
            this.Controls.Add(this.Pealdis3);
            this.Controls.Add(this.LiitKirjalaad);
            this.Controls.Add(this.Pealdis2);
            this.Controls.Add(this.LiitKirjatüüp);
            this.Controls.Add(this.Pealdis1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ElementFont";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Font";
            this.GruppEffektid.ResumeLayout(false);
            this.GruppEffektid.PerformLayout();
            this.GruppEelvaade.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label Pealdis1;
        private EvtaRix.objekt.LiiBoksJuhtija LiitKirjatüüp;
        private System.Windows.Forms.Label Pealdis2;
        private EvtaRix.objekt.LiiBoksJuhtija LiitKirjalaad;
        private System.Windows.Forms.Label Pealdis3;
        private EvtaRix.objekt.LiiBoksJuhtija LiitSuurus;
        private System.Windows.Forms.Label Pealdis4;
        private EvtaRix.objekt.VärviBoks BoksKirjavärv;
        private System.Windows.Forms.GroupBox GruppEffektid;
        private System.Windows.Forms.CheckBox RuutAlaindeks;
        private System.Windows.Forms.CheckBox RuutÜlaindeks;
        private System.Windows.Forms.CheckBox RuutLäbikriipsutama;
        private System.Windows.Forms.CheckBox RuutAllakriipsutama;
        private System.Windows.Forms.GroupBox GruppEelvaade;
        private System.Windows.Forms.Button NuppOK;
        private System.Windows.Forms.Button NuppLoobu;
        private EvtaRix.objekt.FondiEelvaade BoksEelvaade;
    }
}
