/*
 * Shows the current background colour as a combo-style field and opens a TaustaValija drop-down
 * below it when clicked. The picker reports back through two events: a choice stores the new
 * m_nVärv and raises MuutusVärv, and closing clears the pressed look of the button. m_nVärv holds
 * a Win32 colour value, and 0x0FFFFFFF is drawn as the "Puudub" label instead of a fill.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace EvtaRix.objekt
{
	public class TaustaBoks: Control
	{
		public TaustaBoks()
		{
			this.MouseDown+= new MouseEventHandler(this.TaustaBoks_MouseDown);
			this.Paint+= new PaintEventHandler(this.TaustaBoks_Paint);
			this.LostFocus+= new EventHandler(this.TaustaBoks_LostFocus);
			this.GotFocus+= new EventHandler(this.TaustaBoks_GotFocus);
		}
		private void TaustaBoks_GotFocus(object sender,EventArgs e)
		{
			this.Värskenda();
		}
		private void TaustaBoks_LostFocus(object sender,EventArgs e)
		{
			this.Värskenda();
		}
		private void TaustaBoks_Paint(object sender,PaintEventArgs e)
		{
			this.Joonista((e as PaintEventArgs).Graphics);
		}
		private void Joonista(Graphics g)
		{
			g.FillRectangle(SystemBrushes.Window,this.ClientRectangle);
			ControlPaint.DrawBorder(g,this.ClientRectangle,Color.FromArgb(164,164,164),ButtonBorderStyle.Solid);
			if(m_bHiirAlla==true)
			{
				// The button is a square as wide as the control is tall, set at the right edge;
				// the colour area keeps a 2 pixel margin and stops to its left.
				ControlPaint.DrawComboButton(g,new Rectangle(this.ClientSize.Width-(this.ClientSize.Height+1),1,this.ClientSize.Height,this.ClientSize.Height-2),ButtonState.Pushed);
			}
			else
			{
				ControlPaint.DrawComboButton(g,new Rectangle(this.ClientSize.Width-(this.ClientSize.Height+1),1,this.ClientSize.Height,this.ClientSize.Height-2),ButtonState.Normal);
			}
			Rectangle cRuut= new Rectangle(2,2,this.ClientSize.Width-(this.ClientSize.Height+4),this.ClientSize.Height-4);
			if(m_nVärv==0x0FFFFFFF)
			{
				Font cFont= SystemFonts.DialogFont;
				StringFormat cSuundAring= new StringFormat();
				cSuundAring.Alignment= StringAlignment.Center;
				cSuundAring.LineAlignment= StringAlignment.Center;
				g.DrawString("Puudub",cFont,SystemBrushes.WindowText,cRuut,cSuundAring);
			}
			else
			{
				// FromWin32 reads m_nVärv as a Win32 colour, matching the values the picker
				// produces with ColorTranslator.ToWin32.
				g.FillRectangle(new SolidBrush(ColorTranslator.FromWin32(m_nVärv)),cRuut);
			}
			if(this.Focused==true)
			{
				cRuut.Inflate(1,1);
				ControlPaint.DrawFocusRectangle(g,cRuut);
			}
		}
		public void SätiVärv(int nVärv)
		{
			m_nVärv= nVärv;
			this.Värskenda();
		}
		public int TooVärv()
		{
			return(m_nVärv);
		}
		private void TaustaBoks_MouseDown(object sender,MouseEventArgs e)
		{
			// Each click builds a new picker seeded with the current colour and hosts it in a
			// ToolStripDropDown shown just below this control; focus then moves into the picker so
			// its keys go there.
			this.Focus();
			m_bHiirAlla= true;
			this.Värskenda();
			TaustaValija cVal= new TaustaValija(m_nVärv);
			cVal.TaustKlikkida+= new TaustKlikkidaSündmus(this.CValija_TaustKlikkida);
			cVal.TaustSulge+= new TaustSulgeSündmus(this.CValija_TaustSulge);
			ToolStripDropDown pTsddm= new ToolStripDropDown();	//Vaja vältimaks valikutest kinnijäämist
			pTsddm.Margin= Padding.Empty;
			pTsddm.Padding= Padding.Empty;
			ToolStripControlHost pTsch= new ToolStripControlHost(cVal);	//Nagu on mõeldud, lisame kontrolli teisele sarnasele kontrollile (mitte formile)
			pTsch.Margin= Padding.Empty;
			pTsch.Padding= Padding.Empty;
			pTsddm.Items.Add(pTsch);
			pTsddm.Show(this,new Point(0,this.ClientSize.Height));
			cVal.Focus();
		}
		private void CValija_TaustSulge()
		{
			m_bHiirAlla= false;
			this.Värskenda();
		}
		/// <summary>
		/// Stores the picked colour, repaints and passes it on through MuutusVärv.
		/// </summary>
		private void CValija_TaustKlikkida(int n)
		{
			this.Focus();
			m_nVärv= n;
			this.Värskenda();
			this.VärvMuutus(n);
		}
		private void Värskenda()
		{
			this.Invalidate();
		}
		private void VärvMuutus(int n)
		{
			if(MuutusVärv!=null)
			{
				MuutusVärv(n);
			}
		}
		public event MuutusTaustSündmus MuutusVärv;
		private bool m_bHiirAlla=false;
		private int m_nVärv;
	}
}
