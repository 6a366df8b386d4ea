/*
 * A WinForms panel that edits a point through a shared JoonisÜmbris. Pressing Enter in the X, Y or
 * line-thickness box parses an integer and forwards it, and a colour change from the VärviBoks is
 * forwarded as it is. Nothing is forwarded while m_cÜmbris is null.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using EvtaRix.objekt;

namespace EvtaRix.boks.graafika
{
	public class PunktCtrl : UserControl
	{
		#region Private Controls Members
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.GroupBox GruppKoord;
		public EvtaRix.objekt.TekstiBoks BoksY;
		private System.Windows.Forms.Label PealdisY;
		public EvtaRix.objekt.TekstiBoks BoksX;
		private System.Windows.Forms.Label PealdisX;
		public EvtaRix.objekt.VärviBoks BoksJooneVärv;
		private System.Windows.Forms.Label PealdisJooneVärv;
		public EvtaRix.objekt.TekstiBoks BoksJoonePaksus;
		private System.Windows.Forms.Label PealdisJoonePaksus;

		#endregion
		#region Public Variables
		/// <summary>
		/// Null until the owner assigns it; every handler checks it first.
		/// </summary>
		public JoonisÜmbris m_cÜmbris;
		#endregion

		public PunktCtrl()
		{
			InitializeComponent();
			m_cÜmbris = null;
		}
		
		/// <summary>
		/// Coordinates get no range test: any value int.Parse accepts, including a negative one, is
		/// forwarded.
		/// </summary>
		private void BoksX_EnterKlikkida(object sender)
		{
			string Sõne = BoksX.Text;
			if(m_cÜmbris != null && Sõne != ""){
				try{					
					int i1 = int.Parse(Sõne);
					m_cÜmbris.Koord1XMuutus(i1);
				}catch{
					MessageBox.Show("Täisarv reguleerib.");
				}
			}
		}
		
		private void BoksY_EnterKlikkida(object sender)
		{
			string Sõne = BoksY.Text;
			if(m_cÜmbris != null && Sõne != ""){
				try{					
					int i2 = int.Parse(Sõne);
					m_cÜmbris.Koord1YMuutus(i2);
				}catch{
					MessageBox.Show("Täisarv reguleerib.");
				}
			}
		}
		
		/// <summary>
		/// Thickness must be 1 to 24 (i1 &lt; 25), so "24" is forwarded and "25" gets the range
		/// message; non-integers reach the catch instead.
		/// </summary>
		private void BoksJoonePaksus_EnterKlikkida(object sender)
		{
			string Sõne = BoksJoonePaksus.Text;
			if(m_cÜmbris != null && Sõne != ""){
				try{					
					int i1 = int.Parse(Sõne);
					if(i1 > 0 && i1 < 25){
						m_cÜmbris.JoonePaksusMuutus(i1);
					}
					else{
						MessageBox.Show("Paksus 1 - 24.");
					}
				}catch{
					MessageBox.Show("Täisarv reguleerib.");
				}
			}
		}
		
		/// <summary>
		/// The colour arrives already typed, so it needs no parsing or range test, only the null
		/// check.
		/// </summary>
		private void BoksJooneVärv_MuutusVärv(Color cl)
		{
			if(m_cÜmbris != null){
				m_cÜmbris.VärvMuutus(cl);
			}
		}
		
		protected override void Dispose(bool disposing)
		{
			if (disposing) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		
		/// <summary>
		/// Creates the controls, hooks EnterKlikkida and MuutusVärv to the handlers above, and lays
		/// them out while layout is suspended.
		/// </summary>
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
			this.GruppKoord.TabIndex = 1;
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
			// PunktCtrl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.BoksJooneVärv);
			this.Controls.Add(this.PealdisJooneVärv);
			this.Controls.Add(this.BoksJoonePaksus);
			this.Controls.Add(this.PealdisJoonePaksus);
			this.Controls.Add(this.GruppKoord);
			this.Name = "PunktCtrl";
			this.Size = new System.Drawing.Size(246, 84);
			this.GruppKoord.ResumeLayout(false);
			this.GruppKoord.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
