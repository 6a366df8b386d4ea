/*
 * A WinForms editing panel that turns user input into calls on a shared JoonisÜmbris. Pressing
 * Enter in the X, Y, width or height box parses the text and forwards the number. The browse
 * button loads an image file and forwards a copy of it. Every handler does nothing until the owner
 * assigns m_cÜmbris, so that field must be set before edits take effect.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using EvtaRix.objekt;

namespace EvtaRix.boks.graafika
{
	public class PiltCtrl : UserControl
	{
		#region Private Controls Members
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.GroupBox GruppSuurus;
		public EvtaRix.objekt.TekstiBoks BoksKõrgus;
		private System.Windows.Forms.Label PealdisKõrgus;
		public EvtaRix.objekt.TekstiBoks BoksLaius;
		private System.Windows.Forms.Label PealdisLaius;
		private System.Windows.Forms.GroupBox GruppKoord;
		public EvtaRix.objekt.TekstiBoks BoksY;
		private System.Windows.Forms.Label PealdisY;
		public EvtaRix.objekt.TekstiBoks BoksX;
		private System.Windows.Forms.Label PealdisX;
		private System.Windows.Forms.Button NuppSirvi;

		#endregion
		#region Public Variables
		/// <summary>
		/// Assigned by the owning code after construction; while it is null, every handler returns
		/// without parsing or forwarding anything.
		/// </summary>
		public JoonisÜmbris m_cÜmbris;
		#endregion

		public PiltCtrl()
		{
			InitializeComponent();
			m_cÜmbris = null;
		}
		
		/// <summary>
		/// Empty text is skipped silently. int.Parse throws on non-digits and on values outside the
		/// int range, for example "12a" or "99999999999"; both land in the catch, show the same
		/// message and leave the target unchanged.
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
		/// Accepts 1 to 1024, because i1 &lt; 1025 acts as an inclusive upper bound: "1024" is
		/// forwarded, while "0" or "1025" gets the range message instead.
		/// </summary>
		private void BoksLaius_EnterKlikkida(object sender)
		{
			string Sõne = BoksLaius.Text;
			if(m_cÜmbris != null && Sõne != ""){
				try{					
					int i1 = int.Parse(Sõne);
					if(i1 > 0 && i1 < 1025){
						m_cÜmbris.LaiusMuutus(i1);
					}
					else{
						MessageBox.Show("Laius 1 - 1024.");
					}
				}catch{
					MessageBox.Show("Täisarv reguleerib.");
				}
			}
		}
		
		private void BoksKõrgus_EnterKlikkida(object sender)
		{
			string Sõne = BoksKõrgus.Text;
			if(m_cÜmbris != null && Sõne != ""){
				try{					
					int i2 = int.Parse(Sõne);
					if(i2 > 0 && i2 < 1025){
						m_cÜmbris.KõrgusMuutus(i2);
					}
					else{
						MessageBox.Show("Kõrgus 1 - 1024.");
					}
				}catch{
					MessageBox.Show("Täisarv reguleerib.");
				}
			}
		}
		
		/// <summary>
		/// FilterIndex is 1-based, so 5 selects the fifth pair, the all-files entry. Any failure
		/// while loading or copying, such as an unsupported format, ends in the single catch
		/// message.
		/// </summary>
		private void NuppSirvi_Click(object sender, EventArgs e)
		{
			OpenFileDialog wndAva = new OpenFileDialog();
			wndAva.Title = "Lisa pilt";
			wndAva.Filter = "BMP failid|*.bmp|JPG failid|*.jpg|GIF failid|*.gif|PNG failid|*.png|Kõik failid|*.*";
			wndAva.FilterIndex = 5;	// kõik failid
			wndAva.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
			if(wndAva.ShowDialog() == DialogResult.OK){
				try{
					Bitmap psLähe = new Bitmap(wndAva.FileName);
					// The image is redrawn into a fresh bitmap of equal size, so the object handed
					// to PiltMuutus does not depend on psLähe, which is disposed after the
					// hand-off.
					Bitmap psKaart = new Bitmap(psLähe.Width,psLähe.Height);
					Graphics gkKaart = Graphics.FromImage(psKaart);
					// Drawing into a rectangle of the source's pixel size copies it pixel for
					// pixel, whatever DPI the file stores.
					gkKaart.DrawImage(psLähe,new Rectangle(0,0,psLähe.Width,psLähe.Height));
					gkKaart.Dispose();
					if(m_cÜmbris != null){
						m_cÜmbris.PiltMuutus(psKaart);
					}
					psLähe.Dispose();
				}catch(Exception){
					MessageBox.Show("Mittesobiv failitüüp.");
				}
			}
			wndAva.Dispose();			
		}
		
		/// <summary>
		/// Components are released only on explicit disposal; base.Dispose also disposes the child
		/// controls.
		/// </summary>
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
		/// Creates and positions the child controls, and wires each text box's EnterKlikkida event
		/// and the button's Click to the handlers above; layout stays suspended while they are
		/// added and resumes at the end.
		/// </summary>
		private void InitializeComponent()
		{
			this.GruppSuurus = new System.Windows.Forms.GroupBox();
			this.BoksKõrgus = new EvtaRix.objekt.TekstiBoks();
			this.PealdisKõrgus = new System.Windows.Forms.Label();
			this.BoksLaius = new EvtaRix.objekt.TekstiBoks();
			this.PealdisLaius = new System.Windows.Forms.Label();
			this.GruppKoord = new System.Windows.Forms.GroupBox();
			this.BoksY = new EvtaRix.objekt.TekstiBoks();
			this.PealdisY = new System.Windows.Forms.Label();
			this.BoksX = new EvtaRix.objekt.TekstiBoks();
			this.PealdisX = new System.Windows.Forms.Label();
			this.NuppSirvi = new System.Windows.Forms.Button();
			this.GruppSuurus.SuspendLayout();
			this.GruppKoord.SuspendLayout();
			this.SuspendLayout();
			// 
			// GruppSuurus
			// 
			this.GruppSuurus.Controls.Add(this.BoksKõrgus);
			this.GruppSuurus.Controls.Add(this.PealdisKõrgus);
			this.GruppSuurus.Controls.Add(this.BoksLaius);
			this.GruppSuurus.Controls.Add(this.PealdisLaius);
			this.GruppSuurus.Location = new System.Drawing.Point(108, 3);
			this.GruppSuurus.Name = "GruppSuurus";
			this.GruppSuurus.Size = new System.Drawing.Size(118, 72);
			this.GruppSuurus.TabIndex = 1;
			this.GruppSuurus.TabStop = false;
			this.GruppSuurus.Text = "Suurus";
			// 
			// BoksKõrgus
			// 
			this.BoksKõrgus.Location = new System.Drawing.Point(55, 42);
			this.BoksKõrgus.Name = "BoksKõrgus";
			this.BoksKõrgus.Size = new System.Drawing.Size(50, 20);
			this.BoksKõrgus.TabIndex = 3;
			this.BoksKõrgus.EnterKlikkida += new EvtaRix.objekt.EnterKlikkidaSündmus(this.BoksKõrgus_EnterKlikkida);
			// 
			// PealdisKõrgus
			// 
			this.PealdisKõrgus.AutoSize = true;
			this.PealdisKõrgus.Location = new System.Drawing.Point(6, 45);
			this.PealdisKõrgus.Name = "PealdisKõrgus";
			this.PealdisKõrgus.Size = new System.Drawing.Size(43, 13);
			this.PealdisKõrgus.TabIndex = 2;
			this.PealdisKõrgus.Text = "Kõrgus:";
			// 
			// BoksLaius
			// 
			this.BoksLaius.Location = new System.Drawing.Point(55, 16);
			this.BoksLaius.Name = "BoksLaius";
			this.BoksLaius.Size = new System.Drawing.Size(50, 20);
			this.BoksLaius.TabIndex = 1;
			this.BoksLaius.EnterKlikkida += new EvtaRix.objekt.EnterKlikkidaSündmus(this.BoksLaius_EnterKlikkida);
			// 
			// PealdisLaius
			// 
			this.PealdisLaius.AutoSize = true;
			this.PealdisLaius.Location = new System.Drawing.Point(6, 19);
			this.PealdisLaius.Name = "PealdisLaius";
			this.PealdisLaius.Size = new System.Drawing.Size(35, 13);
			this.PealdisLaius.TabIndex = 0;
			this.PealdisLaius.Text = "Laius:";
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
			// NuppSirvi
			// 
			this.NuppSirvi.Location = new System.Drawing.Point(232, 3);
			this.NuppSirvi.Name = "NuppSirvi";
			this.NuppSirvi.Size = new System.Drawing.Size(75, 23);
			this.NuppSirvi.TabIndex = 2;
			this.NuppSirvi.Text = "Sirvi...";
			this.NuppSirvi.UseVisualStyleBackColor = true;
			this.NuppSirvi.Click += new System.EventHandler(this.NuppSirvi_Click);
			// 
			// PiltCtrl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.NuppSirvi);
			this.Controls.Add(this.GruppKoord);
			this.Controls.Add(this.GruppSuurus);
			this.Name = "PiltCtrl";
			this.Size = new System.Drawing.Size(312, 84);
			this.GruppSuurus.ResumeLayout(false);
			this.GruppSuurus.PerformLayout();
			this.GruppKoord.ResumeLayout(false);
			this.GruppKoord.PerformLayout();
			this.ResumeLayout(false);
		}
	}
}
