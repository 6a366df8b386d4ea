/*
 * Modal form for a border thickness, a border colour in a TaustaBoks, and a fill thickness. OK
 * closes it only when both thickness boxes hold integers from 0 to 64 inclusive. The colour box is
 * not checked here.
 */
namespace EvtaRix.dialoog {
	using System;
	using System.Drawing;
	using System.Windows.Forms;
				
	using EvtaRix.objekt;

	public class ServTäidis : Form {
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.TabControl SakkJuhtija;
		private System.Windows.Forms.TabPage SakkServ;
		private System.Windows.Forms.Label Pealdis2;
		private System.Windows.Forms.Label Pealdis1;
		private System.Windows.Forms.TabPage SakkTäidis;
		private System.Windows.Forms.Label Pealdis3;
		private System.Windows.Forms.Button OKNupp;
		private System.Windows.Forms.Button LoobuNupp;
		public EvtaRix.objekt.TaustaBoks BoksVärv;
		public TextBox BoksServPaksus;
		public TextBox BoksTäidisPaksus;
	
		public ServTäidis() {
			InitializeComponent();
		}

		/// <summary>
		/// The border value is checked before the fill value, and the first failure shows its own
		/// message and keeps the form open. For example, 64 passes, while 65 and -1 are refused.
		/// Non-integer text reaches the catch.
		/// </summary>
		private void OKNupp_Click(object sender, EventArgs e) {
			try {
				int n = int.Parse(BoksServPaksus.Text);
				if (n < 0 || n > 64) {
					MessageBox.Show("Serva suurus 0 - 64!");
					return;
				}
				
				n = int.Parse(BoksTäidisPaksus.Text);
				if (n < 0 || n > 64) { 
					MessageBox.Show("Täidise suurus 0 - 64!");
					return;
				}
				
			} catch {
				MessageBox.Show("Täisarv reguleerib!");
				return;
			}
			
			DialogResult = DialogResult.OK;
		}

		protected override void Dispose(bool disposing) {
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent() {
			this.SakkJuhtija = new System.Windows.Forms.TabControl();
			this.SakkServ = new System.Windows.Forms.TabPage();
			this.BoksVärv = new EvtaRix.objekt.TaustaBoks();
			this.Pealdis2 = new System.Windows.Forms.Label();
			this.BoksServPaksus = new System.Windows.Forms.TextBox();
			this.Pealdis1 = new System.Windows.Forms.Label();
			this.SakkTäidis = new System.Windows.Forms.TabPage();
			this.BoksTäidisPaksus = new System.Windows.Forms.TextBox();
			this.Pealdis3 = new System.Windows.Forms.Label();
			this.OKNupp = new System.Windows.Forms.Button();
			this.LoobuNupp = new System.Windows.Forms.Button();
			this.SakkJuhtija.SuspendLayout();
			this.SakkServ.SuspendLayout();
			this.SakkTäidis.SuspendLayout();
			this.SuspendLayout();
			// 
			// SakkJuhtija
			// 
			this.SakkJuhtija.Controls.Add(this.SakkServ);
			this.SakkJuhtija.Controls.Add(this.SakkTäidis);
			this.SakkJuhtija.Location = new System.Drawing.Point(12, 12);
			this.SakkJuhtija.Name = "SakkJuhtija";
			this.SakkJuhtija.SelectedIndex = 0;
			this.SakkJuhtija.Size = new System.Drawing.Size(228, 180);
			this.SakkJuhtija.TabIndex = 0;
			// 
			// SakkServ
			// 
			this.SakkServ.Controls.Add(this.BoksVärv);
			this.SakkServ.Controls.Add(this.Pealdis2);
			this.SakkServ.Controls.Add(this.BoksServPaksus);
			this.SakkServ.Controls.Add(this.Pealdis1);
			this.SakkServ.Location = new System.Drawing.Point(4, 22);
			this.SakkServ.Name = "SakkServ";
			this.SakkServ.Padding = new System.Windows.Forms.Padding(3);
			this.SakkServ.Size = new System.Drawing.Size(220, 154);
			this.SakkServ.TabIndex = 0;
			this.SakkServ.Text = "Serv";
			this.SakkServ.UseVisualStyleBackColor = true;
			// 
			// BoksVärv
			// 
			this.BoksVärv.Location = new System.Drawing.Point(74, 55);
			this.BoksVärv.Name = "BoksVärv";
			this.BoksVärv.Size = new System.Drawing.Size(100, 23);
			this.BoksVärv.TabIndex = 3;
			// 
			// Pealdis2
			// 
			this.Pealdis2.AutoSize = true;
			this.Pealdis2.Location = new System.Drawing.Point(6, 59);
			this.Pealdis2.Name = "Pealdis2";
			this.Pealdis2.Size = new System.Drawing.Size(62, 13);
			this.Pealdis2.TabIndex = 2;
			this.Pealdis2.Text = "Serva värv:";
			// 
			// BoksServPaksus
			// 
			this.BoksServPaksus.Location = new System.Drawing.Point(74, 17);
			this.BoksServPaksus.Name = "BoksServPaksus";
			this.BoksServPaksus.Size = new System.Drawing.Size(60, 20);
			this.BoksServPaksus.TabIndex = 1;
			// 
			// Pealdis1
			// 
			this.Pealdis1.AutoSize = true;
			this.Pealdis1.Location = new System.Drawing.Point(6, 20);
			this.Pealdis1.Name = "Pealdis1";
			this.Pealdis1.Size = new System.Drawing.Size(45, 13);
			this.Pealdis1.TabIndex = 0;
			this.Pealdis1.Text = "Paksus:";
			// 
			// SakkTäidis
			// 
			this.SakkTäidis.Controls.Add(this.BoksTäidisPaksus);
			this.SakkTäidis.Controls.Add(this.Pealdis3);
			this.SakkTäidis.Location = new System.Drawing.Point(4, 22);
			this.SakkTäidis.Name = "SakkTäidis";
			this.SakkTäidis.Padding = new System.Windows.Forms.Padding(3);
			this.SakkTäidis.Size = new System.Drawing.Size(220, 154);
			this.SakkTäidis.TabIndex = 1;
			this.SakkTäidis.Text = "Täidis";
			this.SakkTäidis.UseVisualStyleBackColor = true;
			// 
			// BoksTäidisPaksus
			// 
			this.BoksTäidisPaksus.Location = new System.Drawing.Point(57, 17);
			this.BoksTäidisPaksus.Name = "BoksTäidisPaksus";
			this.BoksTäidisPaksus.Size = new System.Drawing.Size(60, 20);
			this.BoksTäidisPaksus.TabIndex = 1;
			// 
			// Pealdis3
			// 
			this.Pealdis3.AutoSize = true;
			this.Pealdis3.Location = new System.Drawing.Point(6, 20);
			this.Pealdis3.Name = "Pealdis3";
			this.Pealdis3.Size = new System.Drawing.Size(45, 13);
			this.Pealdis3.TabIndex = 0;
			this.Pealdis3.Text = "Paksus:";
			// 
			// OKNupp
			// 
			this.OKNupp.Location = new System.Drawing.Point(161, 227);
			this.OKNupp.Name = "OKNupp";
			this.OKNupp.Size = new System.Drawing.Size(75, 23);
			this.OKNupp.TabIndex = 1;
			this.OKNupp.Text = "OK";
			this.OKNupp.UseVisualStyleBackColor = true;
			this.OKNupp.Click += new System.EventHandler(this.OKNupp_Click);
			// 
			// LoobuNupp
			// 
			this.LoobuNupp.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.LoobuNupp.Location = new System.Drawing.Point(161, 256);
			this.LoobuNupp.Name = "LoobuNupp";
			this.LoobuNupp.Size = new System.Drawing.Size(75, 23);
			this.LoobuNupp.TabIndex = 2;
			this.LoobuNupp.Text = "Loobu";
			this.LoobuNupp.UseVisualStyleBackColor = true;
			// 
			// ServTäidis
			// 
			this.AcceptButton = this.OKNupp;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.LoobuNupp;
			this.ClientSize = new System.Drawing.Size(250, 291);
			this.Controls.Add(this.LoobuNupp);
			this.Controls.Add(this.OKNupp);
			this.Controls.Add(this.SakkJuhtija);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ServTäidis";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Serv ja täidis";
			this.SakkJuhtija.ResumeLayout(false);
			this.SakkServ.ResumeLayout(false);
			this.SakkServ.PerformLayout();
			this.SakkTäidis.ResumeLayout(false);
			this.SakkTäidis.PerformLayout();
			this.ResumeLayout(false);

		}
	}
}
