/*
 * A Windows Forms panel that edits a shape with four X/Y corner points, a line thickness and a
 * line colour. Each text box raises EnterKlikkida, and its handler parses the text as an integer
 * and passes it to the matching setter on m_cÜmbris. The colour box forwards its colour the same
 * way. m_cÜmbris is shared by every handler and is null until the hosting code assigns it. Until
 * then, every edit is silently ignored.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using EvtaRix.objekt;
using EvtaRix.dialoog;

namespace EvtaRix.boks.graafika
{
	public class TrapetsCtrl : System.Windows.Forms.UserControl
	{
		#region Deklaratsioonid
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// The target of every edit. It is public so the host can attach or swap the drawing object
		/// after construction.
		/// </summary>
		public JoonisÜmbris m_cÜmbris;
		private System.Windows.Forms.GroupBox GruppKoord4;
		public EvtaRix.objekt.TekstiBoks BoksY4;
		private System.Windows.Forms.Label PealdisY4;
		public EvtaRix.objekt.TekstiBoks BoksX4;
		private System.Windows.Forms.Label PealdisX4;
		private System.Windows.Forms.GroupBox GruppKoord3;
		public EvtaRix.objekt.TekstiBoks BoksY3;
		private System.Windows.Forms.Label PealdisY3;
		public EvtaRix.objekt.TekstiBoks BoksX3;
		private System.Windows.Forms.Label PealdisX3;
		public EvtaRix.objekt.VärviBoks BoksJooneVärv;
		private System.Windows.Forms.Label PealdisJooneVärv;
		public EvtaRix.objekt.TekstiBoks BoksJoonePaksus;
		private System.Windows.Forms.Label PealdisJoonePaksus;
		private System.Windows.Forms.GroupBox GruppKoord2;
		public EvtaRix.objekt.TekstiBoks BoksY2;
		private System.Windows.Forms.Label PealdisY2;
		public EvtaRix.objekt.TekstiBoks BoksX2;
		private System.Windows.Forms.Label PealdisX2;
		private System.Windows.Forms.GroupBox GruppKoord1;
		public EvtaRix.objekt.TekstiBoks BoksY1;
		private System.Windows.Forms.Label PealdisY1;
		public EvtaRix.objekt.TekstiBoks BoksX1;
		private System.Windows.Forms.Label PealdisX1;
		#endregion

		public TrapetsCtrl()
		{
			InitializeComponent();
			// Starts detached, so any input typed before the host sets this field has no effect.
			m_cÜmbris = null;
		}


		#region Kasutaja sisend

		// Sisend - Enter
		private void BoksX1_EnterKlikkida(object sender)
		{
			String strText;

			strText = BoksX1.Text;
			// Empty text is skipped without a message, so clearing a box never changes the shape.
			if ((m_cÜmbris != null) && (strText != ""))
			{
				try
				{
					Int32 n;

					// Non-numeric text such as "abc", or a value beyond Int32 like "9999999999",
					// throws here and falls to the catch. An exception thrown inside Koord1XMuutus
					// also lands in the same catch.
					n = Int32.Parse(strText);
					m_cÜmbris.Koord1XMuutus(n);
				}
				catch (Exception)
				{
					// The same message is shown whether parsing failed or the update call threw.
					MessageBox.Show("Täisarv reguleerib.");
				}
			}
		}

		private void BoksY1_EnterKlikkida(object sender)
		{
			String strText;

			strText = BoksY1.Text;
			if ((m_cÜmbris != null) && (strText != ""))
			{
				try
				{
					Int32 n;

					n = Int32.Parse(strText);
					m_cÜmbris.Koord1YMuutus(n);
				}
				catch (Exception)
				{
					MessageBox.Show("Täisarv reguleerib.");
				}
			}
		}

		private void BoksX2_EnterKlikkida(object sender)
		{
			String strText;

			strText = BoksX2.Text;
			if ((m_cÜmbris != null) && (strText != ""))
			{
				try
				{
					Int32 n;

					n = Int32.Parse(strText);
					m_cÜmbris.Koord2XMuutus(n);
				}
				catch (Exception)
				{
					MessageBox.Show("Täisarv reguleerib.");
				}
			}
		}

		private void BoksY2_EnterKlikkida(object sender)
		{
			String strText;

			strText = BoksY2.Text;
			if ((m_cÜmbris != null) && (strText != ""))
			{
				try
				{
					Int32 n;

					n = Int32.Parse(strText);
					m_cÜmbris.Koord2YMuutus(n);
				}
				catch (Exception)
				{
					MessageBox.Show("Täisarv reguleerib.");
				}
			}
		}

		private void BoksX3_EnterKlikkida(object sender)
		{
			String strText;

			strText = BoksX3.Text;
			if ((m_cÜmbris != null) && (strText != ""))
			{
				try
				{
					Int32 n;

					n = Int32.Parse(strText);
					m_cÜmbris.Koord3XMuutus(n);
				}
				catch (Exception)
				{
					MessageBox.Show("Täisarv reguleerib.");
				}
			}
		}

		private void BoksY3_EnterKlikkida(object sender)
		{
			String strText;

			strText = BoksY3.Text;
			if ((m_cÜmbris != null) && (strText != ""))
			{
				try
				{
					Int32 n;

					n = Int32.Parse(strText);
					m_cÜmbris.Koord3YMuutus(n);
				}
				catch (Exception)
				{
					MessageBox.Show("Täisarv reguleerib.");
				}
			}
		}

		private void BoksX4_EnterKlikkida(object sender)
		{
			String strText;

			strText = BoksX4.Text;
			if ((m_cÜmbris != null) && (strText != ""))
			{
				try
				{
					Int32 n;

					n = Int32.Parse(strText);
					// Each of the eight coordinate handlers differs only in the box it reads and
					// the setter it calls. A change to one usually belongs in all of them.
					m_cÜmbris.Koord4XMuutus(n);
				}
				catch (Exception)
				{
					MessageBox.Show("Täisarv reguleerib.");
				}
			}
		}

		private void BoksY4_EnterKlikkida(object sender)
		{
			String strText;

			strText = BoksY4.Text;
			if ((m_cÜmbris != null) && (strText != ""))
			{
				try
				{
					Int32 n;

					n = Int32.Parse(strText);
					m_cÜmbris.Koord4YMuutus(n);
				}
				catch (Exception)
				{
					MessageBox.Show("Täisarv reguleerib.");
				}
			}
		}

		private void BoksJoonePaksus_EnterKlikkida(object sender)
		{
			String strText = BoksJoonePaksus.Text;

			if ((m_cÜmbris != null) && (strText != ""))
			{
				try
				{
					Int32 n = Int32.Parse(strText);

					// Kontroll
					if (n > 0 && n < 25)
					{
						m_cÜmbris.JoonePaksusMuutus(n);
					}
					else
					{
						// Shown for a valid integer outside the range, separately from the
						// parse-failure message.
						MessageBox.Show("Paksus 1 - 24.");
					}
				}
				catch (Exception)
				{
					MessageBox.Show("Täisarv reguleerib.");
				}
			}
		}
		#endregion

		#region Värvi sisend
		private void BoksJooneVärv_MuutusVärv(Color cl)
		{
			// Colour changes need no parsing. They are simply dropped while no drawing object is
			// attached.
			if (m_cÜmbris != null)
			{
				m_cÜmbris.VärvMuutus(cl);
			}
		}
		#endregion

		#region Vabasta - ressursid
		protected override void Dispose(bool disposing )
		{
			if (disposing)
			{
				// Disposes the designer container only on explicit disposal, not when called from
				// a finalizer.
				if (components != null) 
				{
					components.Dispose();
				}
			}
			// Always called so the base control releases its window handle and child controls.
			base.Dispose(disposing);
		}

		#region Komponendi disaini genererat kood
		/// <summary>
		/// Nõutud disaineri meetod - ära muuda siit!
		/// </summary>

		private void InitializeComponent()
		{
			this.GruppKoord4 = new System.Windows.Forms.GroupBox();
			this.BoksY4 = new EvtaRix.objekt.TekstiBoks();
			this.PealdisY4 = new System.Windows.Forms.Label();
			this.BoksX4 = new EvtaRix.objekt.TekstiBoks();
			this.PealdisX4 = new System.Windows.Forms.Label();
			this.GruppKoord3 = new System.Windows.Forms.GroupBox();
			this.BoksY3 = new EvtaRix.objekt.TekstiBoks();
			this.PealdisY3 = new System.Windows.Forms.Label();
			this.BoksX3 = new EvtaRix.objekt.TekstiBoks();
			this.PealdisX3 = new System.Windows.Forms.Label();
			this.BoksJooneVärv = new EvtaRix.objekt.VärviBoks();
			this.PealdisJooneVärv = new System.Windows.Forms.Label();
			this.BoksJoonePaksus = new EvtaRix.objekt.TekstiBoks();
			this.PealdisJoonePaksus = new System.Windows.Forms.Label();
			this.GruppKoord2 = new System.Windows.Forms.GroupBox();
			this.BoksY2 = new EvtaRix.objekt.TekstiBoks();
			this.PealdisY2 = new System.Windows.Forms.Label();
			this.BoksX2 = new EvtaRix.objekt.TekstiBoks();
			this.PealdisX2 = new System.Windows.Forms.Label();
			this.GruppKoord1 = new System.Windows.Forms.GroupBox();
			this.BoksY1 = new EvtaRix.objekt.TekstiBoks();
			this.PealdisY1 = new System.Windows.Forms.Label();
			this.BoksX1 = new EvtaRix.objekt.TekstiBoks();
			this.PealdisX1 = new System.Windows.Forms.Label();
			this.GruppKoord4.SuspendLayout();
			this.GruppKoord3.SuspendLayout();
			this.GruppKoord2.SuspendLayout();
			this.GruppKoord1.SuspendLayout();
			this.SuspendLayout();
			// 
			// GruppKoord4
			// 
			this.GruppKoord4.Controls.Add(this.BoksY4);
			this.GruppKoord4.Controls.Add(this.PealdisY4);
			this.GruppKoord4.Controls.Add(this.BoksX4);
			this.GruppKoord4.Controls.Add(this.PealdisX4);
			this.GruppKoord4.Location = new System.Drawing.Point(314, 3);
			this.GruppKoord4.Name = "GruppKoord4";
			this.GruppKoord4.Size = new System.Drawing.Size(97, 72);
			this.GruppKoord4.TabIndex = 19;
			this.GruppKoord4.TabStop = false;
			this.GruppKoord4.Text = "Koord4";
			// 
			// BoksY4
			// 
			this.BoksY4.Location = new System.Drawing.Point(35, 42);
			this.BoksY4.Name = "BoksY4";
			this.BoksY4.Size = new System.Drawing.Size(50, 20);
			this.BoksY4.TabIndex = 3;
			this.BoksY4.EnterKlikkida += new EvtaRix.objekt.EnterKlikkidaSündmus(this.BoksY4_EnterKlikkida);
			// 
			// PealdisY4
			// 
			this.PealdisY4.AutoSize = true;
			this.PealdisY4.Location = new System.Drawing.Point(6, 45);
			this.PealdisY4.Name = "PealdisY4";
			this.PealdisY4.Size = new System.Drawing.Size(23, 13);
			this.PealdisY4.TabIndex = 2;
			this.PealdisY4.Text = "Y4:";
			// 
			// BoksX4
			// 
			this.BoksX4.Location = new System.Drawing.Point(35, 16);
			this.BoksX4.Name = "BoksX4";
			this.BoksX4.Size = new System.Drawing.Size(50, 20);
			this.BoksX4.TabIndex = 1;
			this.BoksX4.EnterKlikkida += new EvtaRix.objekt.EnterKlikkidaSündmus(this.BoksX4_EnterKlikkida);
			// 
			// PealdisX4
			// 
			this.PealdisX4.AutoSize = true;
			this.PealdisX4.Location = new System.Drawing.Point(6, 19);
			this.PealdisX4.Name = "PealdisX4";
			this.PealdisX4.Size = new System.Drawing.Size(23, 13);
			this.PealdisX4.TabIndex = 0;
			this.PealdisX4.Text = "X4:";
			// 
			// GruppKoord3
			// 
			this.GruppKoord3.Controls.Add(this.BoksY3);
			this.GruppKoord3.Controls.Add(this.PealdisY3);
			this.GruppKoord3.Controls.Add(this.BoksX3);
			this.GruppKoord3.Controls.Add(this.PealdisX3);
			this.GruppKoord3.Location = new System.Drawing.Point(211, 3);
			this.GruppKoord3.Name = "GruppKoord3";
			this.GruppKoord3.Size = new System.Drawing.Size(97, 72);
			this.GruppKoord3.TabIndex = 18;
			this.GruppKoord3.TabStop = false;
			this.GruppKoord3.Text = "Koord3";
			// 
			// BoksY3
			// 
			this.BoksY3.Location = new System.Drawing.Point(35, 42);
			this.BoksY3.Name = "BoksY3";
			this.BoksY3.Size = new System.Drawing.Size(50, 20);
			this.BoksY3.TabIndex = 3;
			this.BoksY3.EnterKlikkida += new EvtaRix.objekt.EnterKlikkidaSündmus(this.BoksY3_EnterKlikkida);
			// 
			// PealdisY3
			// 
			this.PealdisY3.AutoSize = true;
			this.PealdisY3.Location = new System.Drawing.Point(6, 45);
			this.PealdisY3.Name = "PealdisY3";
			this.PealdisY3.Size = new System.Drawing.Size(23, 13);
			this.PealdisY3.TabIndex = 2;
			this.PealdisY3.Text = "Y3:";
			// 
			// BoksX3
			// 
			this.BoksX3.Location = new System.Drawing.Point(35, 16);
			this.BoksX3.Name = "BoksX3";
			this.BoksX3.Size = new System.Drawing.Size(50, 20);
			this.BoksX3.TabIndex = 1;
			this.BoksX3.EnterKlikkida += new EvtaRix.objekt.EnterKlikkidaSündmus(this.BoksX3_EnterKlikkida);
			// 
			// PealdisX3
			// 
			this.PealdisX3.AutoSize = true;
			this.PealdisX3.Location = new System.Drawing.Point(6, 19);
			this.PealdisX3.Name = "PealdisX3";
			this.PealdisX3.Size = new System.Drawing.Size(23, 13);
			this.PealdisX3.TabIndex = 0;
			this.PealdisX3.Text = "X3:";
			// 
			// BoksJooneVärv
			// 
			this.BoksJooneVärv.Location = new System.Drawing.Point(499, 45);
			this.BoksJooneVärv.Name = "BoksJooneVärv";
			this.BoksJooneVärv.Size = new System.Drawing.Size(50, 20);
			this.BoksJooneVärv.TabIndex = 23;
			this.BoksJooneVärv.MuutusVärv += new EvtaRix.objekt.MuutusVärvSündmus(this.BoksJooneVärv_MuutusVärv);
			// 
			// PealdisJooneVärv
			// 
			this.PealdisJooneVärv.AutoSize = true;
			this.PealdisJooneVärv.Location = new System.Drawing.Point(417, 48);
			this.PealdisJooneVärv.Name = "PealdisJooneVärv";
			this.PealdisJooneVärv.Size = new System.Drawing.Size(63, 13);
			this.PealdisJooneVärv.TabIndex = 22;
			this.PealdisJooneVärv.Text = "Joone värv:";
			// 
			// BoksJoonePaksus
			// 
			this.BoksJoonePaksus.Location = new System.Drawing.Point(499, 19);
			this.BoksJoonePaksus.Name = "BoksJoonePaksus";
			this.BoksJoonePaksus.Size = new System.Drawing.Size(50, 20);
			this.BoksJoonePaksus.TabIndex = 21;
			this.BoksJoonePaksus.EnterKlikkida += new EvtaRix.objekt.EnterKlikkidaSündmus(this.BoksJoonePaksus_EnterKlikkida);
			// 
			// PealdisJoonePaksus
			// 
			this.PealdisJoonePaksus.AutoSize = true;
			this.PealdisJoonePaksus.Location = new System.Drawing.Point(417, 22);
			this.PealdisJoonePaksus.Name = "PealdisJoonePaksus";
			this.PealdisJoonePaksus.Size = new System.Drawing.Size(76, 13);
			this.PealdisJoonePaksus.TabIndex = 20;
			this.PealdisJoonePaksus.Text = "Joone paksus:";
			// 
			// GruppKoord2
			// 
			this.GruppKoord2.Controls.Add(this.BoksY2);
			this.GruppKoord2.Controls.Add(this.PealdisY2);
			this.GruppKoord2.Controls.Add(this.BoksX2);
			this.GruppKoord2.Controls.Add(this.PealdisX2);
			this.GruppKoord2.Location = new System.Drawing.Point(108, 3);
			this.GruppKoord2.Name = "GruppKoord2";
			this.GruppKoord2.Size = new System.Drawing.Size(97, 72);
			this.GruppKoord2.TabIndex = 17;
			this.GruppKoord2.TabStop = false;
			this.GruppKoord2.Text = "Koord2";
			// 
			// BoksY2
			// 
			this.BoksY2.Location = new System.Drawing.Point(35, 42);
			this.BoksY2.Name = "BoksY2";
			this.BoksY2.Size = new System.Drawing.Size(50, 20);
			this.BoksY2.TabIndex = 3;
			this.BoksY2.EnterKlikkida += new EvtaRix.objekt.EnterKlikkidaSündmus(this.BoksY2_EnterKlikkida);
			// 
			// PealdisY2
			// 
			this.PealdisY2.AutoSize = true;
			this.PealdisY2.Location = new System.Drawing.Point(6, 45);
			this.PealdisY2.Name = "PealdisY2";
			this.PealdisY2.Size = new System.Drawing.Size(23, 13);
			this.PealdisY2.TabIndex = 2;
			this.PealdisY2.Text = "Y2:";
			// 
			// BoksX2
			// 
			this.BoksX2.Location = new System.Drawing.Point(35, 16);
			this.BoksX2.Name = "BoksX2";
			this.BoksX2.Size = new System.Drawing.Size(50, 20);
			this.BoksX2.TabIndex = 1;
			this.BoksX2.EnterKlikkida += new EvtaRix.objekt.EnterKlikkidaSündmus(this.BoksX2_EnterKlikkida);
			// 
			// PealdisX2
			// 
			this.PealdisX2.AutoSize = true;
			this.PealdisX2.Location = new System.Drawing.Point(6, 19);
			this.PealdisX2.Name = "PealdisX2";
			this.PealdisX2.Size = new System.Drawing.Size(23, 13);
			this.PealdisX2.TabIndex = 0;
			this.PealdisX2.Text = "X2:";
			// 
			// GruppKoord1
			// 
			this.GruppKoord1.Controls.Add(this.BoksY1);
			this.GruppKoord1.Controls.Add(this.PealdisY1);
			this.GruppKoord1.Controls.Add(this.BoksX1);
			this.GruppKoord1.Controls.Add(this.PealdisX1);
			this.GruppKoord1.Location = new System.Drawing.Point(3, 3);
			this.GruppKoord1.Name = "GruppKoord1";
			this.GruppKoord1.Size = new System.Drawing.Size(99, 72);
			this.GruppKoord1.TabIndex = 16;
			this.GruppKoord1.TabStop = false;
			this.GruppKoord1.Text = "Koord1";
			// 
			// BoksY1
			// 
			this.BoksY1.Location = new System.Drawing.Point(35, 42);
			this.BoksY1.Name = "BoksY1";
			this.BoksY1.Size = new System.Drawing.Size(50, 20);
			this.BoksY1.TabIndex = 3;
			this.BoksY1.EnterKlikkida += new EvtaRix.objekt.EnterKlikkidaSündmus(this.BoksY1_EnterKlikkida);
			// 
			// PealdisY1
			// 
			this.PealdisY1.AutoSize = true;
			this.PealdisY1.Location = new System.Drawing.Point(6, 45);
			this.PealdisY1.Name = "PealdisY1";
			this.PealdisY1.Size = new System.Drawing.Size(23, 13);
			this.PealdisY1.TabIndex = 2;
			this.PealdisY1.Text = "Y1:";
			// 
			// BoksX1
			// 
			this.BoksX1.Location = new System.Drawing.Point(35, 16);
			this.BoksX1.Name = "BoksX1";
			this.BoksX1.Size = new System.Drawing.Size(50, 20);
			this.BoksX1.TabIndex = 1;
			this.BoksX1.EnterKlikkida += new EvtaRix.objekt.EnterKlikkidaSündmus(this.BoksX1_EnterKlikkida);
			// 
			// PealdisX1
			// 
			this.PealdisX1.AutoSize = true;
			this.PealdisX1.Location = new System.Drawing.Point(6, 19);
			this.PealdisX1.Name = "PealdisX1";
			this.PealdisX1.Size = new System.Drawing.Size(23, 13);
			this.PealdisX1.TabIndex = 0;
			this.PealdisX1.Text = "X1:";
			// 
			// TrapetsCtrl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.GruppKoord4);
			this.Controls.Add(this.GruppKoord3);
			this.Controls.Add(this.BoksJooneVärv);
			this.Controls.Add(this.PealdisJooneVärv);
			this.Controls.Add(this.BoksJoonePaksus);
			this.Controls.Add(this.PealdisJoonePaksus);
			this.Controls.Add(this.GruppKoord2);
			this.Controls.Add(this.GruppKoord1);
			this.Name = "TrapetsCtrl";
			this.Size = new System.Drawing.Size(554, 84);
			this.GruppKoord4.ResumeLayout(false);
			this.GruppKoord4.PerformLayout();
			this.GruppKoord3.ResumeLayout(false);
			this.GruppKoord3.PerformLayout();
			this.GruppKoord2.ResumeLayout(false);
			this.GruppKoord2.PerformLayout();
			this.GruppKoord1.ResumeLayout(false);
			this.GruppKoord1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
		#endregion
	}
}
