/*
 * A drop-down colour picker with a wide no-colour box on top, a 4 by 4 palette of fixed colours,
 * and a wide custom box at the bottom that opens a ColorDialog. Selection and hover use one
 * numbering: 0 for the top box, 1 to 16 for the palette in row order, 17 for the custom box and -1
 * for none. A mouse release, Return or Space commits through VärvValitud, which raises
 * TaustKlikkida with a Win32 colour or 0x0FFFFFFF and then closes the hosting drop-down. Losing
 * focus raises TaustSulge.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace EvtaRix.objekt
{
	public class TaustaValija: Control
	{
		public TaustaValija(int nVärv)
		{
			m_nVeerge= 4;
			m_nRidu= 4;
			m_cBoksiSuurus= new Size(24,24);
			m_nÄäris= 4;
			m_nValitud=-1;
			m_nHiirPeal=-1;
			m_nKasutajaVärv=nVärv;
			int nY= m_nÄäris;	//Algne vahe
			// With a 4 pixel gap and 24 pixel boxes, the top box is 4*24 + 3*4 = 108 wide at
			// (4,4). Palette rows start at y 32 and step 28, so the custom box lands at y 144 and
			// the control ends up 116 by 172.
			m_rPuudubRuut= new Rectangle(m_nÄäris,nY,m_nVeerge*m_cBoksiSuurus.Width+(m_nVeerge-1)*m_nÄäris,m_cBoksiSuurus.Height);
			nY+= (m_nÄäris+m_cBoksiSuurus.Height);
			for(int i=0;i<m_nRidu;i++)
			{
				int nX= m_nÄäris;
				for(int j=0;j<m_nVeerge;j++)
				{
					Rectangle rRuut= new Rectangle(nX,nY,m_cBoksiSuurus.Width,m_cBoksiSuurus.Height);
					m_arrPeamisedRuudud[i*m_nVeerge+j]= rRuut;
					nX+= m_nÄäris+m_cBoksiSuurus.Width;
				}
				nY+= m_nÄäris+m_cBoksiSuurus.Height;
			}
			m_rKasutajaRuut= new Rectangle(m_nÄäris,nY,m_nVeerge*m_cBoksiSuurus.Width+(m_nVeerge-1)*m_nÄäris,m_cBoksiSuurus.Height);
			nY+= (m_cBoksiSuurus.Height+m_nÄäris);
			this.Size= new Size(m_nVeerge*m_cBoksiSuurus.Width+(m_nVeerge+1)*m_nÄäris,nY);
			m_gGraafika= Graphics.FromImage(m_bmGraafika= new Bitmap(this.Size.Width,this.Size.Height));
			// The start is the top box for 0x0FFFFFFF and the custom box otherwise, unless the
			// colour equals a palette entry, in which case that entry is selected.
			if(nVärv==0x0FFFFFFF)
			{
				m_nValitud= 0;
			}
			else
			{
				m_nValitud=m_arrPeamisedVärvid.Length+1;
			}
			for(int i=0;i<m_arrPeamisedVärvid.Length;i++)
			{
				if(ColorTranslator.ToWin32(m_arrPeamisedVärvid[i])==m_nKasutajaVärv)
				{
					m_nValitud=i+1;
				}
			}
			this.Paint+= new PaintEventHandler(this.TaustaValija_Paint);
			this.MouseLeave+= new EventHandler(this.TaustaValija_MouseLeave);
			this.MouseMove+= new MouseEventHandler(this.TaustaValija_MouseMove);
			this.KeyDown+= new KeyEventHandler(this.TaustaValija_KeyDown);
			this.MouseUp+= new MouseEventHandler(this.TaustaValija_MouseUp);
			this.LostFocus+= new EventHandler(this.TaustaValija_LostFocus);
		}
		private void TaustaValija_LostFocus(object sender,EventArgs e)
		{
			if(TaustSulge!=null)
			{
				TaustSulge();
			}
		}
		/// <summary>
		/// Selects and commits the box the button is released over; the boxes do not overlap, so at
		/// most one branch fires.
		/// </summary>
		private void TaustaValija_MouseUp(object sender,MouseEventArgs e)
		{
			if(m_rPuudubRuut.Contains(e.Location)==true)
			{
				m_nValitud= 0;
				this.Värskenda();
				this.VärvValitud();
			}
			for(int i=0;i<m_arrPeamisedRuudud.Length;i++)
			{
				Rectangle rRuut= m_arrPeamisedRuudud[i];
				if(rRuut.Contains(e.Location)==true)
				{
					m_nValitud= i+1;
					this.Värskenda();
					this.VärvValitud();
				}
			}
			if(m_rKasutajaRuut.Contains(e.Location)==true)
			{
				m_nValitud= m_arrPeamisedRuudud.Length+1;
				this.Värskenda();
				this.VärvValitud();
			}
		}
		private void TaustaValija_KeyDown(object sender,KeyEventArgs e)
		{
			// With nothing selected, the first key only selects the top box.
			if(m_nValitud==-1)
			{
				m_nValitud= 0;
				this.Värskenda();
				return;
			}
			switch(e.KeyCode)
			{
			// Tab acts as Left. Up and Down move by m_nVeerge in the same numbering: Up from 5
			// gives 1, Up from 4 gives the top box, and Down from 13 gives the custom box 17.
			// Indexes 1 to 3 cannot go up, and 14 to 16 cannot go down.
			case Keys.Tab:
			case Keys.Left:
				if(m_nValitud>0)
				{
					m_nValitud--;
					this.Värskenda();
					break;
				}break;
			case Keys.Right:
				if(m_nValitud<m_arrPeamisedRuudud.Length+1)
				{
					m_nValitud++;
					this.Värskenda();
					break;
				}break;
			case Keys.Up:
				if(m_nValitud>=m_nVeerge)
				{
					m_nValitud-= m_nVeerge;
					this.Värskenda();
					break;
				}break;
			case Keys.Down:
				if(m_nValitud<=m_arrPeamisedRuudud.Length+1-m_nVeerge)
				{
					m_nValitud+= m_nVeerge;
					this.Värskenda();
					break;
				}break;
			case Keys.Return:
			case Keys.Space: this.VärvValitud(); break;
			// Escape clears the selection, so VärvValitud raises no event and only closes the
			// drop-down.
			case Keys.Escape: m_nValitud=-1; this.VärvValitud(); break;
			case Keys.End: break;
			case Keys.Home: break;
			case Keys.PageDown: break;
			case Keys.PageUp: break;
			}
		}
		/// <summary>
		/// The hover index uses the same numbering and gives the raised look in Joonista.
		/// </summary>
		private void TaustaValija_MouseMove(object sender,MouseEventArgs e)
		{
			if(m_rPuudubRuut.Contains(e.Location)==true)
			{
				m_nHiirPeal= 0;
				this.Värskenda();
			}
			for(int i=0;i<m_arrPeamisedRuudud.Length;i++)
			{
				Rectangle rRuut= m_arrPeamisedRuudud[i];
				if(rRuut.Contains(e.Location)==true)
				{
					m_nHiirPeal= i+1;
					this.Värskenda();
				}
			}
			if(m_rKasutajaRuut.Contains(e.Location)==true)
			{
				m_nHiirPeal= m_arrPeamisedRuudud.Length+1;
				this.Värskenda();
			}
		}
		private void TaustaValija_MouseLeave(object sender,EventArgs e)
		{
			m_nHiirPeal=-1;
			this.Värskenda();
		}
		private void TaustaValija_Paint(object sender,PaintEventArgs e)
		{
			this.Joonista(e.Graphics);
		}
		/// <summary>
		/// Draws into the bitmap and copies it onto the control at once instead of waiting for
		/// Paint.
		/// </summary>
		private void Värskenda()
		{
			this.Joonista(m_gGraafika);
			Graphics gGraafika= this.CreateGraphics();
			gGraafika.DrawImage(m_bmGraafika,new Point(0,0));
			gGraafika.Dispose();
		}
		private void Joonista(Graphics g)
		{
			g.Clear(Color.FromArgb(192,192,192));
			// Each box gets an etched border when selected, raised when hovered and sunken
			// otherwise; selection wins over hover.
			if(m_nValitud==0)
			{
				ControlPaint.DrawBorder3D(g,m_rPuudubRuut,Border3DStyle.Etched);
			}
			else if(m_nHiirPeal==0)
			{
				ControlPaint.DrawBorder3D(g,m_rPuudubRuut,Border3DStyle.Raised);
			}
			else
			{
				ControlPaint.DrawBorder3D(g,m_rPuudubRuut,Border3DStyle.Sunken);
			}
			Rectangle rRuut= m_rPuudubRuut;
			rRuut.Inflate(-2,-2);
			g.FillRectangle(new SolidBrush(Color.FromArgb(255,255,255)),rRuut);
			Font cFont= SystemFonts.DialogFont;
			StringFormat cSuundAring= new StringFormat();
			cSuundAring.Alignment= StringAlignment.Center;
			cSuundAring.LineAlignment= StringAlignment.Center;
			g.DrawString("Puudub",cFont,SystemBrushes.WindowText,rRuut,cSuundAring);
			for(int i=0;i<m_arrPeamisedRuudud.Length;i++)
			{
				Rectangle rRuut1= m_arrPeamisedRuudud[i];
				if(i+1==m_nValitud)
				{
					ControlPaint.DrawBorder3D(g,rRuut1,Border3DStyle.Etched);
				}
				else if(m_nHiirPeal==i+1)
				{
					ControlPaint.DrawBorder3D(g,rRuut1,Border3DStyle.Raised);
				}
				else
				{
					ControlPaint.DrawBorder3D(g,rRuut1,Border3DStyle.Sunken);
				}
				Rectangle rVärv= rRuut1;
				rVärv.Inflate(-2,-2);
				g.FillRectangle(new SolidBrush(m_arrPeamisedVärvid[i]),rVärv);
			}
			if(m_arrPeamisedRuudud.Length+1==m_nValitud)
			{
				ControlPaint.DrawBorder3D(g,m_rKasutajaRuut,Border3DStyle.Etched);
			}
			else if(m_nHiirPeal==m_arrPeamisedRuudud.Length+1)
			{
				ControlPaint.DrawBorder3D(g,m_rKasutajaRuut,Border3DStyle.Raised);
			}
			else
			{
				ControlPaint.DrawBorder3D(g,m_rKasutajaRuut,Border3DStyle.Sunken);
			}
			Rectangle rKasutaja= m_rKasutajaRuut;
			rKasutaja.Inflate(-2,-2);
			g.FillRectangle(new SolidBrush(Color.FromArgb(255,255,255)),rKasutaja);
			g.DrawString("Kohandatud",cFont,SystemBrushes.WindowText,rKasutaja,cSuundAring);
		}
		/// <summary>
		/// Tab and Escape are claimed along with the arrows, so they reach KeyDown rather than
		/// moving focus.
		/// </summary>
		protected override bool IsInputKey(Keys keyData)
		{
			keyData&= ~Keys.Shift;
			switch(keyData)
			{
			case Keys.Left:
			case Keys.Right:
			case Keys.Up:
			case Keys.Down:
			case Keys.Tab:
			case Keys.Escape: return(true);
			}
			return(base.IsInputKey(keyData));
		}
		/// <summary>
		/// Seeds the dialog with the stored custom colour and keeps the new colour only when the
		/// result is OK.
		/// </summary>
		private bool KuvaKasutajaVärv()
		{
			ColorDialog cVärviDlg= new ColorDialog();
			cVärviDlg.Color= ColorTranslator.FromWin32(m_nKasutajaVärv);
			if(cVärviDlg.ShowDialog()==DialogResult.OK)
			{
				m_nKasutajaVärv= ColorTranslator.ToWin32(cVärviDlg.Color);
				return(true);
			}
			return(false);
		}
		/// <summary>
		/// The custom box raises TaustKlikkida only if the dialog is accepted, but the drop-down
		/// closes in every case; the cast requires Parent to be the ToolStripDropDown that hosts
		/// this control.
		/// </summary>
		private void VärvValitud()
		{
			if(m_nValitud!=-1)
			{
				if(m_nValitud==0)
				{
					if(TaustKlikkida!=null)
					{
						TaustKlikkida(0x0FFFFFFF);
					}
				}
				else if(m_nValitud==m_arrPeamisedRuudud.Length+1)
				{
					if(this.KuvaKasutajaVärv()==true)
					{
						int nVärv= m_nKasutajaVärv;
						if(TaustKlikkida!=null)
						{
							TaustKlikkida(nVärv);
						}
					}
				}
				else
				{
					int nVärv= ColorTranslator.ToWin32(m_arrPeamisedVärvid[m_nValitud-1]);
					if(TaustKlikkida!=null)
					{
						TaustKlikkida(nVärv);
					}
				}
			}
			((ToolStripDropDown)this.Parent).Close();
		}
		private Rectangle m_rPuudubRuut;
		private Rectangle m_rKasutajaRuut;
		private int m_nVeerge;
		private int m_nRidu;
		private Size m_cBoksiSuurus;
		private int m_nÄäris;
		private int m_nValitud;
		private int m_nHiirPeal;
		private int m_nKasutajaVärv;
		private Bitmap m_bmGraafika;
		private Graphics m_gGraafika;
		/// <summary>
		/// Palette colours in the order of the 16 boxes; box index i + 1 uses entry i.
		/// </summary>
		private Color[] m_arrPeamisedVärvid= new Color[]
		{
			Color.FromArgb(000,000,000),
			Color.FromArgb(255,255,255),
			Color.FromArgb(255,000,000),
			Color.FromArgb(000,255,000),
			Color.FromArgb(000,000,255),
			Color.FromArgb(255,255,000),
			Color.FromArgb(000,255,255),
			Color.FromArgb(255,000,255),
			Color.FromArgb(192,192,192),
			Color.FromArgb(128,128,128),
			Color.FromArgb(128,000,000),
			Color.FromArgb(128,128,000),
			Color.FromArgb(000,128,000),
			Color.FromArgb(128,000,128),
			Color.FromArgb(000,128,128),
			Color.FromArgb(000,000,128),
		};
		private Rectangle[] m_arrPeamisedRuudud= new Rectangle[16];
		public event TaustKlikkidaSündmus TaustKlikkida;
		public event TaustSulgeSündmus TaustSulge;
	}
}
