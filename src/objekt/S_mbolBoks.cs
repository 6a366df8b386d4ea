/*
 * Shows a scrollable 16 by 14 grid of character cells in a chosen font and lets the user pick one
 * with the mouse or the arrow keys. A child SümbolVaade fills the area inside the border, with a
 * vertical scroll bar at the right, and sends its painting and left clicks back to this control.
 * Every change of selection, scroll or focus goes through Värskenda. It sets the scroll range, can
 * scroll the selection into view, and redraws the whole grid into a bitmap that it copies straight
 * onto the view. Märk turns the selected index back into the character drawn in that cell.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace EvtaRix.objekt
{
	public class SümbolBoks: Control
	{
		public SümbolBoks()
		{
			m_gGraafika= Graphics.FromImage(m_bmGraafika);
			m_cVaade= new SümbolVaade();
			m_cVertKerimisriba= new VScrollBar();
			this.Controls.Add(m_cVaade);
			this.Controls.Add(m_cVertKerimisriba);
			this.Layout+= new LayoutEventHandler(this.SümbolBoks_Layout);
			this.Resize+= new EventHandler(this.SümbolBoks_Resize);
			this.Paint+= new PaintEventHandler(this.SümbolBoks_Paint);
			m_cVertKerimisriba.Scroll+= new ScrollEventHandler(this.M_cVertKerimisriba_Scroll);
			this.MouseWheel+= new MouseEventHandler(this.SümbolBoks_MouseWheel);
			this.KeyDown+= new KeyEventHandler(this.SümbolBoks_KeyDown);
			this.GotFocus+= new EventHandler(this.SümbolBoks_GotFocus);
			this.LostFocus+= new EventHandler(this.SümbolBoks_LostFocus);
		}
		private void SümbolBoks_LostFocus(object sender,EventArgs e)
		{
			this.Värskenda(false);
		}
		private void SümbolBoks_GotFocus(object sender,EventArgs e)
		{
			this.Värskenda(false);
		}
		private void SümbolBoks_KeyDown(object sender,KeyEventArgs e)
		{
			switch(e.KeyCode)
			{
			// Indexes run row by row, so Left and Right step by one and Up and Down by a whole row
			// of m_nVeerge cells; a move that would leave the 0 to 223 range is ignored.
			case Keys.Left:
				if(m_nValitud>0)
				{
					m_nValitud--; Värskenda(true); return;
				}break;
			case Keys.Right:
				if(m_nValitud<m_nVeerge*m_nRidu-1)
				{
					m_nValitud++; Värskenda(true); return;
				}break;
			case Keys.Up:
				if(m_nValitud>=m_nVeerge)
				{
					m_nValitud-= m_nVeerge; Värskenda(true); return;
				}break;
			// Down needs a full row below the current cell: with 16 columns the highest index
			// allowed is 223 - 16 = 207, which moves to 223.
			case Keys.Down:
				if(m_nValitud<=m_nVeerge*m_nRidu-1-m_nVeerge)
				{
					m_nValitud+= m_nVeerge; Värskenda(true);
				}break;
			}
		}
		/// <summary>
		/// Arrow keys are claimed as input so they reach KeyDown instead of moving focus; Shift is
		/// masked out so Shift plus an arrow counts too.
		/// </summary>
		protected override bool IsInputKey(Keys keyData)
		{
			keyData&= ~Keys.Shift;
			switch(keyData)
			{
			case Keys.Left:
			case Keys.Right:
			case Keys.Up:
			case Keys.Down: return(true);
			}
			return(base.IsInputKey(keyData));
		}
		/// <summary>
		/// Each wheel event scrolls 5 pixels, upward for a positive delta, clamped to the scroll
		/// bar's range.
		/// </summary>
		private void SümbolBoks_MouseWheel(object sender,MouseEventArgs e)
		{
			if(e.Delta>0)
			{
				if(m_cVertKerimisriba.Value-5>=m_cVertKerimisriba.Minimum)
				{
					m_cVertKerimisriba.Value-= 5;
				}
				else
				{
					m_cVertKerimisriba.Value= m_cVertKerimisriba.Minimum;
				}
			}
			else
			{
				if(m_cVertKerimisriba.Value+5<=m_cVertKerimisriba.Maximum)
				{
					m_cVertKerimisriba.Value+= 5;
				}
				else
				{
					m_cVertKerimisriba.Value= m_cVertKerimisriba.Maximum;
				}
			}
			this.Värskenda(false);
		}
		private void M_cVertKerimisriba_Scroll(object sender,ScrollEventArgs e)
		{
			this.Värskenda(false);
		}
		private void SümbolBoks_Paint(object sender,PaintEventArgs e)
		{
			this.Joonista((e as PaintEventArgs).Graphics);
		}
		private void Joonista(Graphics g)
		{
			ControlPaint.DrawBorder3D(g,ClientRectangle);
		}
		private void SümbolBoks_Resize(object sender,EventArgs e)
		{
			this.Küljenda();
		}
		private void SümbolBoks_Layout(object sender,LayoutEventArgs e)
		{
			this.Küljenda();
		}
		private void Küljenda()
		{
			// The size is fixed from the grid, not taken from the layout: 16 cells of 32 plus the
			// scroll bar and a 1 pixel border on each side wide, but only 8 of the 14 rows tall,
			// so the rest must be scrolled to.
			this.Size= new Size(m_nVeerge*m_cMärgiSuurus.Width+SystemInformation.VerticalScrollBarWidth+2,8*m_cMärgiSuurus.Height+2);
			Size cSuurus= this.ClientSize;
			m_cVaade.SetBounds(1,1,cSuurus.Width-SystemInformation.VerticalScrollBarWidth-1,cSuurus.Height-2);
			m_cVertKerimisriba.SetBounds(cSuurus.Width-SystemInformation.VerticalScrollBarWidth-1,1,SystemInformation.VerticalScrollBarWidth,cSuurus.Height-2);
			// The back buffer is rebuilt at the view's size only when both dimensions are
			// positive, because a Bitmap cannot have a zero dimension.
			if(m_cVaade.ClientSize.Width>0)
			{
				if(m_cVaade.ClientSize.Height>0)
				{
					m_bmGraafika.Dispose();
					m_bmGraafika= new Bitmap(m_cVaade.ClientSize.Width,m_cVaade.ClientSize.Height);
					m_gGraafika.Dispose();
					m_gGraafika= Graphics.FromImage(m_bmGraafika);
				}
			}
			this.Värskenda(false);
		}
		private void Värskenda(bool bNäitaValitud)
		{
			Size cVaadeSuurus= m_cVaade.ClientSize;
			Size cUusSuurus= new Size(m_nVeerge*m_cMärgiSuurus.Width+SystemInformation.VerticalScrollBarWidth,m_nRidu*m_cMärgiSuurus.Height);
			// Content is 14 * 32 = 448 tall and the view 256, so Maximum becomes 192 +
			// LargeChange; the scroll bar's thumb stops about LargeChange short of Maximum, and
			// the extra amount lets the last row be reached.
			if(cVaadeSuurus.Height<cUusSuurus.Height)
			{
				m_cVertKerimisriba.Minimum= 0;
				m_cVertKerimisriba.Maximum= cUusSuurus.Height-cVaadeSuurus.Height+m_cVertKerimisriba.LargeChange;
			}
			else
			{
				m_cVertKerimisriba.Minimum= 0;
				m_cVertKerimisriba.Maximum= 0;
			}
			// Finds the selected cell with the same 1 pixel inset used for drawing, then scrolls
			// just enough to show it. Example: index 200 is row 12, top 385, bottom 416; from
			// Value 0 the bottom passes 256, so Value becomes 416 - 256 = 160.
			if(bNäitaValitud==true)
			{
				Rectangle rValitud=new Rectangle();
				for(int i=0,y=0;i<m_nRidu;i++)
				{
					for(int j=0,x=0;j<m_nVeerge;j++)
					{
						Rectangle rRuut= new Rectangle(x,y,m_cMärgiSuurus.Width,m_cMärgiSuurus.Height);
						rRuut.X++;
						rRuut.Y++;
						rRuut.Width--;
						rRuut.Height--;
						if(m_nValitud==i*m_nVeerge+j)
						{
							rValitud= rRuut;
						}
						x+= m_cMärgiSuurus.Width;
					}
					y+= m_cMärgiSuurus.Height;
				}
				int nVert= m_cVertKerimisriba.Value;
				if(nVert>rValitud.Top)
				{
					nVert= rValitud.Top;
				}
				if(rValitud.Bottom-nVert>m_cVaade.ClientSize.Height)
				{
					nVert= rValitud.Bottom-m_cVaade.ClientSize.Height;
				}
				m_cVertKerimisriba.Value=nVert;
			}
			// Drawing into the bitmap and copying it through CreateGraphics shows the change at
			// once, without waiting for a Paint message.
			this.JoonistaMärgid(m_gGraafika);
			Graphics gGraafika= m_cVaade.CreateGraphics();
			gGraafika.DrawImage(m_bmGraafika,new Point(0,0));
			gGraafika.Dispose();
		}
		public void JoonistaMärgid(Graphics g)
		{
			Size cVaadeSuurus= m_cVaade.ClientSize;
			g.FillRectangle(SystemBrushes.Window,this.ClientRectangle);
			Size cUusSuurus= new Size(m_nVeerge*m_cMärgiSuurus.Width+SystemInformation.VerticalScrollBarWidth,m_nRidu*m_cMärgiSuurus.Height);
			// The container shifts the drawing up by the scroll Value, so the loops below can draw
			// every row at its unscrolled position.
			GraphicsContainer gCont= g.BeginContainer(new Rectangle(0,-m_cVertKerimisriba.Value,cUusSuurus.Width,cUusSuurus.Height),new Rectangle(0,0,cUusSuurus.Width,cUusSuurus.Height),GraphicsUnit.Pixel);
			g.DrawLine(new Pen(Color.FromArgb(196,196,196)),new Point(0,0),new Point(cVaadeSuurus.Width,0));
			g.DrawLine(new Pen(Color.FromArgb(196,196,196)),new Point(0,0),new Point(0,cVaadeSuurus.Height));
			Font cFont= new Font(m_strKirjatüüp,13F);
			StringFormat cSuundAring= new StringFormat();
			cSuundAring.Alignment= StringAlignment.Center;
			cSuundAring.LineAlignment= StringAlignment.Center;
			// Cells get consecutive characters starting at the space, so cell k shows code 32 + k,
			// the same mapping Märk uses.
			char letter=' ';
			int y=0;
			for(int i=0;i<m_nRidu;i++)
			{
				int x=0;
				for(int j=0;j<m_nVeerge;j++)
				{
					Rectangle rRuut= new Rectangle(x,y,m_cMärgiSuurus.Width,m_cMärgiSuurus.Height);
					g.DrawLine(new Pen(Color.FromArgb(196,196,196)),new Point(x,y+m_cMärgiSuurus.Height),new Point(x+m_cMärgiSuurus.Width,y+m_cMärgiSuurus.Height));
					g.DrawLine(new Pen(Color.FromArgb(196,196,196)),new Point(x+m_cMärgiSuurus.Width,y+m_cMärgiSuurus.Height),new Point(x+m_cMärgiSuurus.Width,y));
					rRuut.X++;
					rRuut.Y++;
					rRuut.Width--;
					rRuut.Height--;
					g.FillRectangle(new SolidBrush(Color.FromArgb(255,255,255)),rRuut);
					g.DrawString(""+letter,cFont,SystemBrushes.WindowText,rRuut,cSuundAring);
					if(m_nValitud==i*m_nVeerge+j)
					{
						// DrawRectangle covers Width + 1 pixels, so shrinking first keeps the red
						// frame inside the cell; a second frame one pixel in makes it two pixels
						// thick.
						rRuut.Width--;
						rRuut.Height--;
						g.DrawRectangle(new Pen(Color.FromArgb(200,0,0)),rRuut);
						rRuut.Inflate(-1,-1);
						g.DrawRectangle(new Pen(Color.FromArgb(200,0,0)),rRuut);
						if(this.Focused==true)
						{
							rRuut.Inflate(-1,-1);
							rRuut.Width++;
							rRuut.Height++;
							ControlPaint.DrawFocusRectangle(g,rRuut);
						}
					}
					letter++;
					x+= m_cMärgiSuurus.Width;
				}
				y+= m_cMärgiSuurus.Height;
			}
			g.EndContainer(gCont);
		}
		/// <summary>
		/// Receives view coordinates, so each cell is shifted by the scroll Value before the hit
		/// test; the first cell hit becomes the selection and is scrolled into view.
		/// </summary>
		public void HiirAlla(MouseEventArgs e)
		{
			if(e.Button==MouseButtons.Left)
			{
				for(int i=0,y=0;i<m_nRidu;i++)
				{
					for(int j=0,x=0;j<m_nVeerge;j++)
					{
						Rectangle rRuut= new Rectangle(x,y,m_cMärgiSuurus.Width,m_cMärgiSuurus.Height);
						rRuut.X++;
						rRuut.Y++;
						rRuut.Width--;
						rRuut.Height--;
						rRuut.Offset(0,-m_cVertKerimisriba.Value);
						if(rRuut.Contains(e.Location)==true)
						{
							m_nValitud=i*m_nVeerge+j;
							this.Värskenda(true);
							return;
						}
						x+= m_cMärgiSuurus.Width;
					}
					y+= m_cMärgiSuurus.Height;
				}
			}
		}
		public void SätiKirjatüüp(string strKirjatüüp)
		{
			m_strKirjatüüp= strKirjatüüp;
			this.Värskenda(false);
		}
		public string Kirjatüüp
		{
			get
			{
				return(m_strKirjatüüp);
			}
		}
		public char Märk
		{
			get
			{
				return((char)(32+m_nValitud));
			}
		}
		private Size m_cMärgiSuurus= new Size(32,32);
		private int m_nVeerge= 16;
		private int m_nRidu= 14;
		private string m_strKirjatüüp= "Arial";
		public int m_nValitud=-1;
		private SümbolVaade m_cVaade;
		private VScrollBar m_cVertKerimisriba;
		private Bitmap m_bmGraafika= new Bitmap(1,1);
		private Graphics m_gGraafika;
	}
}
