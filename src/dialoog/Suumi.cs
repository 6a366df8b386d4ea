/*
 * Zoom-percentage form: the constructor shows the given value, OK accepts an integer from 10 to
 * 400, and Suum returns the result.
 */
namespace EvtaRix.dialoog {
	using System;
	using System.Drawing;
	using System.Windows.Forms;
				
	public class Suumi : Form {
		/// <summary>
		/// This keeps the constructor's value until OK succeeds, so after Cancel Suum returns the
		/// original zoom.
		/// </summary>
		private int m_nSuum;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label Pealdis1;
		private System.Windows.Forms.TextBox BoksSuum;
		private System.Windows.Forms.Label Pealdis2;
		private System.Windows.Forms.Button NuppOK;
		private System.Windows.Forms.Button NuppLoobu;

	
		public Suumi(int nSuum) {
			m_nSuum = nSuum;
			
			InitializeComponent();
			
			BoksSuum.Text = m_nSuum.ToString();
		}

		public int Suum {
			get {
				return m_nSuum;
			}
		}

		private void NuppOK_Click(object sender, EventArgs e) {
			string s = BoksSuum.Text;
			
			try {
				int n = int.Parse(s);
				if (n < 10 || n > 400) {
					MessageBox.Show("Suumi väärtus 10 - 400!");
					// Focus goes back to the box so a corrected value can be typed at once.
					BoksSuum.Focus();
					return;
				}
				
				// This is set only after the range check, so a refused entry never replaces the
				// stored zoom.
				m_nSuum = n;
				
			} catch {
				MessageBox.Show("Täisarv reguleerib!");
				BoksSuum.Focus();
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
			this.Pealdis1 = new System.Windows.Forms.Label();
			this.BoksSuum = new System.Windows.Forms.TextBox();
			this.Pealdis2 = new System.Windows.Forms.Label();
			this.NuppOK = new System.Windows.Forms.Button();
			this.NuppLoobu = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// Pealdis1
			// 
			this.Pealdis1.AutoSize = true;
			this.Pealdis1.Location = new System.Drawing.Point(12, 9);
			this.Pealdis1.Name = "Pealdis1";
			this.Pealdis1.Size = new System.Drawing.Size(37, 13);
			this.Pealdis1.TabIndex = 0;
			this.Pealdis1.Text = "Suum:";
			// 
			// BoksSuum
			// 
			this.BoksSuum.Location = new System.Drawing.Point(15, 25);
			this.BoksSuum.Name = "BoksSuum";
			this.BoksSuum.Size = new System.Drawing.Size(100, 20);
			this.BoksSuum.TabIndex = 1;
			// 
			// Pealdis2
			// 
			this.Pealdis2.AutoSize = true;
			this.Pealdis2.Location = new System.Drawing.Point(121, 28);
			this.Pealdis2.Name = "Pealdis2";
			this.Pealdis2.Size = new System.Drawing.Size(15, 13);
			this.Pealdis2.TabIndex = 2;
			this.Pealdis2.Text = "%";
			// 
			// NuppOK
			// 
			this.NuppOK.Location = new System.Drawing.Point(116, 130);
			this.NuppOK.Name = "NuppOK";
			this.NuppOK.Size = new System.Drawing.Size(75, 23);
			this.NuppOK.TabIndex = 3;
			this.NuppOK.Text = "OK";
			this.NuppOK.UseVisualStyleBackColor = true;
			this.NuppOK.Click += new System.EventHandler(this.NuppOK_Click);
			// 
			// NuppLoobu
			// 
			this.NuppLoobu.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.NuppLoobu.Location = new System.Drawing.Point(197, 130);
			this.NuppLoobu.Name = "NuppLoobu";
			this.NuppLoobu.Size = new System.Drawing.Size(75, 23);
			this.NuppLoobu.TabIndex = 4;
			this.NuppLoobu.Text = "Loobu";
			this.NuppLoobu.UseVisualStyleBackColor = true;
			// 
			// Suumi
			// 
			this.AcceptButton = this.NuppOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.NuppLoobu;
			this.ClientSize = new System.Drawing.Size(284, 165);
			this.Controls.Add(this.NuppLoobu);
			this.Controls.Add(this.NuppOK);
			this.Controls.Add(this.Pealdis2);
			this.Controls.Add(this.BoksSuum);
			this.Controls.Add(this.Pealdis1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "Suumi";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Suumi";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
		
}
