/*
 * Modal form that edits an object's X and Y position, a text-wrap choice between in front of and
 * behind the text, and its width and height. The edit boxes and radio buttons are public, so code
 * outside the form fills and reads them, and the values stay as text. OK closes the form only when
 * all four boxes hold integers and both sizes are at least 6. With the lock box checked, entering
 * a size box snapshots both sizes, and typing in one box rewrites the other from that snapshot.
 */
namespace EvtaRix.dialoog {
	using System;
	using System.Drawing;
	using System.Windows.Forms;
				
	/// <summary>
	/// Dialog for position, text wrapping and size. The m_n...Enne fields hold the
	/// width/height the proportion lock scales from, taken when a size box is entered.
	/// </summary>
	public class PaigutusSuurus2 : Form {
		private int m_nLaiusEnne;
		private int m_nKõrgusEnne;

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.TabControl TabJuhtija;
		private System.Windows.Forms.TabPage SakkPaigutus;
		private System.Windows.Forms.Label Pealdis5;
		public System.Windows.Forms.TextBox BoksY;
		private System.Windows.Forms.Label Pealdis4;
		private System.Windows.Forms.Label Pealdis3;
		public System.Windows.Forms.TextBox BoksX;
		private System.Windows.Forms.Label Pealdis2;
		private System.Windows.Forms.TabPage SakkMähkimine;
		public System.Windows.Forms.RadioButton ValikTaha;
		public System.Windows.Forms.RadioButton ValikEtte;
		private System.Windows.Forms.Label Pealdis1;
		private System.Windows.Forms.TabPage SakkSuurus;
		private System.Windows.Forms.CheckBox RuutLukusta;
		private System.Windows.Forms.Label Pealdis9;
		public System.Windows.Forms.TextBox BoksKõrgus;
		private System.Windows.Forms.Label Pealdis8;
		private System.Windows.Forms.Label Pealdis7;
		public System.Windows.Forms.TextBox BoksLaius;
		private System.Windows.Forms.Label Pealdis6;
		private System.Windows.Forms.Button NuppOK;
		private System.Windows.Forms.Button NuppLoobu;

		public PaigutusSuurus2() {
			InitializeComponent();
		}

		/// <summary>
		/// X and Y are parsed only to reject non-integers, and their values are discarded. Any
		/// failed parse, whether empty, letters or out of int range, lands in the catch, shows one
		/// message and keeps the form open. A width of "5" is refused and "6" passes.
		/// </summary>
		private void NuppOK_Click(object sender, EventArgs e) {
			try {
				int.Parse(BoksX.Text);

				int.Parse(BoksY.Text);

				if (int.Parse(BoksLaius.Text) < 6) {
					MessageBox.Show("Laius peab vähemalt olema 6 pisklit!");
					return;
				}

				if (int.Parse(BoksKõrgus.Text) < 6) { 
					MessageBox.Show("Kõrgus peab vähemalt olema 6 pisklit!");
					return;
				}
				
			} catch {
				MessageBox.Show("Täisarv reguleerib!");
				return;
			}
			
			// Setting DialogResult is what closes the form when it was opened with ShowDialog.
			DialogResult = DialogResult.OK;
		}

		/// <summary>
		/// Entering a size box records both sizes, so that typing in it keeps their proportion.
		/// </summary>
		private void BoksSuurus_Enter(object sender, EventArgs e) {
			// Both size boxes share this Enter handler, so the snapshot is refreshed each time
			// focus moves between them. A box that fails to parse stores 0 here.
			int.TryParse(BoksLaius.Text, out m_nLaiusEnne);
			int.TryParse(BoksKõrgus.Text, out m_nKõrgusEnne);
		}

		private void BoksLaius_TextChanged(object sender, EventArgs e) {
			
			// An unfocused box means the text was set from code, including the partner handler
			// below; rescaling then would bounce between the two boxes.
			if (! BoksLaius.Focused || BoksLaius.Text == "") { // kui koodist
				return;
			}

			if (! RuutLukusta.Checked)
				return;
			
			try {
				// järelikult kasutaja kirjutas, lukusta proportsioonid kehtib
				// The height keeps the proportion of the sizes held when the box was entered, not
				// of the last keystroke. A zero width there throws and the catch leaves the height
				// unchanged.
				BoksKõrgus.Text = Convert.ToInt32((double) int.Parse(BoksLaius.Text) * m_nKõrgusEnne / m_nLaiusEnne).ToString();
			} catch {}
		}

		private void BoksKõrgus_TextChanged(object sender, EventArgs e) {
			// Checking Focused keeps the width handler's own assignment to this box from scaling
			// the width back.
			if (! BoksKõrgus.Focused || BoksKõrgus.Text == "") { // kui koodist
				return;
			}

			if (! RuutLukusta.Checked)
				return;
			
			try {
				// With a snapshot of 200 by 100, typing a height of 50 gives a width of 50 * 200 /
				// 100 = 100. A zero height in the snapshot makes the conversion throw, and the
				// catch leaves the width unchanged.
				BoksLaius.Text = Convert.ToInt32((double) int.Parse(BoksKõrgus.Text) * m_nLaiusEnne / m_nKõrgusEnne).ToString();
			} catch {}
		}

		protected override void Dispose(bool disposing) {
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The lock box starts checked. OK is the AcceptButton, and Loobu is the CancelButton with
		/// DialogResult.Cancel, so Escape closes the form without validation.
		/// </summary>
		private void InitializeComponent() {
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
			this.Pealdis1 = new System.Windows.Forms.Label();
			this.SakkSuurus = new System.Windows.Forms.TabPage();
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
			this.ValikTaha.Location = new System.Drawing.Point(13, 59);
			this.ValikTaha.Name = "ValikTaha";
			this.ValikTaha.Size = new System.Drawing.Size(78, 17);
			this.ValikTaha.TabIndex = 2;
			this.ValikTaha.TabStop = true;
			this.ValikTaha.Text = "Teksti taha";
			this.ValikTaha.UseVisualStyleBackColor = true;
			// 
			// ValikEtte
			// 
			this.ValikEtte.AutoSize = true;
			this.ValikEtte.Location = new System.Drawing.Point(13, 36);
			this.ValikEtte.Name = "ValikEtte";
			this.ValikEtte.Size = new System.Drawing.Size(75, 17);
			this.ValikEtte.TabIndex = 1;
			this.ValikEtte.TabStop = true;
			this.ValikEtte.Text = "Teksti ette";
			this.ValikEtte.UseVisualStyleBackColor = true;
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
			// PaigutusSuurus2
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
			this.Name = "PaigutusSuurus2";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Suurus";
			this.TabJuhtija.ResumeLayout(false);
			this.SakkPaigutus.ResumeLayout(false);
			this.SakkPaigutus.PerformLayout();
			this.SakkMähkimine.ResumeLayout(false);
			this.SakkMähkimine.PerformLayout();
			this.SakkSuurus.ResumeLayout(false);
			this.SakkSuurus.PerformLayout();
			this.ResumeLayout(false);

		}
	}
		
}
