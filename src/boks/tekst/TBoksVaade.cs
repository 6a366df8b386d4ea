/*
 * A child view that forwards its painting, layout, resize and mouse events to its parent. Every
 * handler casts that parent to TBoksÜmbris, so under any other parent they throw
 * InvalidCastException. Mouse down focuses the parent and captures the mouse until mouse up, so
 * drags that leave the view are still reported here.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace EvtaRix.boks.tekst
{
    public class TBoksVaade : Control
    {
        public TBoksVaade()
        {
            // Kept out of the Tab order; keyboard focus goes to the parent on mouse down instead.
            this.TabStop = false;
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.TBoksVaade_Paint);
            this.Layout += new System.Windows.Forms.LayoutEventHandler(this.TBoksVaade_Layout);
            this.Resize += new System.EventHandler(this.TBoksVaade_Resize);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.TBoksVaade_MouseDown);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.TBoksVaade_MouseUp);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.TBoksVaade_MouseMove);
        }

        private void TBoksVaade_MouseMove(object sender, MouseEventArgs e)
        {
            ((TBoksÜmbris)this.Parent).HiirLiiguta(e);
        }

        private void TBoksVaade_MouseUp(object sender, MouseEventArgs e)
        {
            ((TBoksÜmbris)this.Parent).HiirÜles(e);
            // Capture is released only after the parent has handled the button release.
            this.Capture = false;
        }

        private void TBoksVaade_MouseDown(object sender, MouseEventArgs e)
        {
            this.Parent.Focus();
            // Capturing after focusing the parent keeps MouseMove and MouseUp arriving here while
            // the button is held, even outside the view's bounds.
            this.Capture = true;
            ((TBoksÜmbris)this.Parent).HiirAlla(e);
        }

        private void TBoksVaade_Resize(object sender, EventArgs e)
        {
            this.Suumi();
        }

        private void TBoksVaade_Layout(object sender, LayoutEventArgs e)
        {
            this.Suumi();
        }

        /// <summary>
        /// Rearranges the parent's elements before asking it to refresh, so the refresh works on
        /// the updated arrangement.
        /// </summary>
        private void Suumi()
        {
            ((TBoksÜmbris)this.Parent).ReastaElemendid();
            ((TBoksÜmbris)this.Parent).Värskenda(false, true, true, false);
        }

        private void TBoksVaade_Paint(object sender, PaintEventArgs e)
        {
            ((TBoksÜmbris)this.Parent).Joonista(e.Graphics);
        }        
    }
}
