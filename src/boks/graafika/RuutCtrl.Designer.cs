namespace EvtaRix.boks.graafika
{
    partial class RuutCtrl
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
            this.GruppKoord = new System.Windows.Forms.GroupBox();
            this.BoksY = new EvtaRix.objekt.TekstiBoks();
            this.PealdisY = new System.Windows.Forms.Label();
            this.BoksX = new EvtaRix.objekt.TekstiBoks();
            this.PealdisX = new System.Windows.Forms.Label();
            this.BoksJooneVärv = new EvtaRix.objekt.VärviBoks();
            this.PealdisJooneVärv = new System.Windows.Forms.Label();
            this.BoksJoonePaksus = new EvtaRix.objekt.TekstiBoks();
            this.PealdisJoonePaksus = new System.Windows.Forms.Label();
            this.PealdisServ = new System.Windows.Forms.Label();
            this.BoksServ = new EvtaRix.objekt.TekstiBoks();
            this.GruppKoord.SuspendLayout();
            this.SuspendLayout();
            // 
            // GruppKoord
            // 
            this.GruppKoord.Controls.Add(this.BoksY);
            this.GruppKoord.Controls.Add(this.PealdisY);
            this.GruppKoord.Controls.Add(this.BoksX);
            this.GruppKoord.Controls.Add(this.PealdisX);
            this.GruppKoord.Location = new System.Drawing.Point(3, 3);
            this.GruppKoord.Name = "GruppKoord";
            this.GruppKoord.Size = new System.Drawing.Size(99, 72);
            this.GruppKoord.TabIndex = 0;
            this.GruppKoord.TabStop = false;
            this.GruppKoord.Text = "Koord";
            // 
            // BoksY
            // 
            this.BoksY.Location = new System.Drawing.Point(35, 42);
            this.BoksY.Name = "BoksY";
            this.BoksY.Size = new System.Drawing.Size(50, 20);
            this.BoksY.TabIndex = 3;
            this.BoksY.EnterKlikkida += new EvtaRix.objekt.EnterKlikkidaSündmus(this.BoksY_EnterKlikkida);
            // 
            // PealdisY
            // 
            this.PealdisY.AutoSize = true;
            this.PealdisY.Location = new System.Drawing.Point(6, 45);
            this.PealdisY.Name = "PealdisY";
            this.PealdisY.Size = new System.Drawing.Size(17, 13);
            this.PealdisY.TabIndex = 2;
            this.PealdisY.Text = "Y:";
            // 
            // BoksX
            // 
            this.BoksX.Location = new System.Drawing.Point(35, 16);
            this.BoksX.Name = "BoksX";
            this.BoksX.Size = new System.Drawing.Size(50, 20);
            this.BoksX.TabIndex = 1;
            this.BoksX.EnterKlikkida += new EvtaRix.objekt.EnterKlikkidaSündmus(this.BoksX_EnterKlikkida);
            // 
            // PealdisX
            // 
            this.PealdisX.AutoSize = true;
            this.PealdisX.Location = new System.Drawing.Point(6, 19);
            this.PealdisX.Name = "PealdisX";
            this.PealdisX.Size = new System.Drawing.Size(17, 13);
            this.PealdisX.TabIndex = 0;
            this.PealdisX.Text = "X:";
            // 
            // BoksJooneVärv
            // 
            this.BoksJooneVärv.Location = new System.Drawing.Point(190, 45);
            this.BoksJooneVärv.Name = "BoksJooneVärv";
            this.BoksJooneVärv.Size = new System.Drawing.Size(50, 20);
            this.BoksJooneVärv.TabIndex = 4;
            this.BoksJooneVärv.MuutusVärv += new EvtaRix.objekt.MuutusVärvSündmus(this.BoksJooneVärv_MuutusVärv);
            // 
            // PealdisJooneVärv
            // 
            this.PealdisJooneVärv.AutoSize = true;
            this.PealdisJooneVärv.Location = new System.Drawing.Point(108, 48);
            this.PealdisJooneVärv.Name = "PealdisJooneVärv";
            this.PealdisJooneVärv.Size = new System.Drawing.Size(63, 13);
            this.PealdisJooneVärv.TabIndex = 3;
            this.PealdisJooneVärv.Text = "Joone värv:";
            // 
            // BoksJoonePaksus
            // 
            this.BoksJoonePaksus.Location = new System.Drawing.Point(190, 19);
            this.BoksJoonePaksus.Name = "BoksJoonePaksus";
            this.BoksJoonePaksus.Size = new System.Drawing.Size(50, 20);
            this.BoksJoonePaksus.TabIndex = 2;
            this.BoksJoonePaksus.EnterKlikkida += new EvtaRix.objekt.EnterKlikkidaSündmus(this.BoksJoonePaksus_EnterKlikkida);
            // 
            // PealdisJoonePaksus
            // 
            this.PealdisJoonePaksus.AutoSize = true;
            this.PealdisJoonePaksus.Location = new System.Drawing.Point(108, 22);
            this.PealdisJoonePaksus.Name = "PealdisJoonePaksus";
            this.PealdisJoonePaksus.Size = new System.Drawing.Size(76, 13);
            this.PealdisJoonePaksus.TabIndex = 1;
            this.PealdisJoonePaksus.Text = "Joone paksus:";
            // 
            // PealdisServ
            // 
            this.PealdisServ.AutoSize = true;
            this.PealdisServ.Location = new System.Drawing.Point(246, 22);
            this.PealdisServ.Name = "PealdisServ";
            this.PealdisServ.Size = new System.Drawing.Size(32, 13);
            this.PealdisServ.TabIndex = 5;
            this.PealdisServ.Text = "Serv:";
            // 
            // BoksServ
            // 
            this.BoksServ.Location = new System.Drawing.Point(284, 19);
            this.BoksServ.Name = "BoksServ";
            this.BoksServ.Size = new System.Drawing.Size(51, 20);
            this.BoksServ.TabIndex = 6;
            this.BoksServ.EnterKlikkida += new EvtaRix.objekt.EnterKlikkidaSündmus(this.BoksServ_EnterKlikkida);
            // 
            // RuutCtrl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.BoksServ);
            this.Controls.Add(this.PealdisServ);
            this.Controls.Add(this.BoksJooneVärv);
            this.Controls.Add(this.PealdisJooneVärv);
            this.Controls.Add(this.BoksJoonePaksus);
            this.Controls.Add(this.PealdisJoonePaksus);
            this.Controls.Add(this.GruppKoord);
            this.Name = "RuutCtrl";
            this.Size = new System.Drawing.Size(342, 84);
            this.GruppKoord.ResumeLayout(false);
            this.GruppKoord.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.GroupBox GruppKoord;
        private System.Windows.Forms.Label PealdisY;
        private System.Windows.Forms.Label PealdisX;
        private System.Windows.Forms.Label PealdisJooneVärv;
        private System.Windows.Forms.Label PealdisJoonePaksus;
        private System.Windows.Forms.Label PealdisServ;
        public EvtaRix.objekt.TekstiBoks BoksY;
        public EvtaRix.objekt.TekstiBoks BoksX;
        public EvtaRix.objekt.VärviBoks BoksJooneVärv;
        public EvtaRix.objekt.TekstiBoks BoksJoonePaksus;
        public EvtaRix.objekt.TekstiBoks BoksServ;
    }
}
