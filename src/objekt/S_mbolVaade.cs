/*
 * Fills the inside of a SümbolBoks and hands painting and mouse-down to that parent, focusing the
 * parent first so it receives the keys.
 */
using System.Windows.Forms;
using System.Drawing;

namespace EvtaRix.objekt
{
	public class SümbolVaade: Control
	{
		public SümbolVaade()
		{
			TabStop= false;
			this.Paint+= new PaintEventHandler(this.SümbolVaade_Paint);
			this.MouseDown+= new MouseEventHandler(this.SümbolVaade_MouseDown);
		}
		private void SümbolVaade_MouseDown(object sender, MouseEventArgs e)
		{
			Parent.Focus();
			(Parent as SümbolBoks).HiirAlla(e);
		}
		private void SümbolVaade_Paint(object sender,PaintEventArgs e)
		{
			(Parent as SümbolBoks).JoonistaMärgid(e.Graphics);
		}
	}
}
