/*
 * A drawing surface that holds no document state of its own. It passes painting and every mouse
 * event to its parent, which must be a DokÜmbris, or the `as` casts give null. Each resize or
 * layout asks that parent to rearrange its elements and then refresh.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using EvtaRix.dokument;

namespace EvtaRix.dokument
{
    public class DokVaade : Control
    {
        public DokVaade()
        {
            // The view never takes keyboard focus itself, and MouseDown gives focus to the parent
            // instead.
            TabStop = false;

            Paint += new PaintEventHandler(DokVaade_Paint);
            Resize += new EventHandler(DokVaade_Resize);
            Layout += new LayoutEventHandler(DokVaade_Layout);
            MouseMove += new MouseEventHandler(DokVaade_MouseMove);
            MouseUp += new MouseEventHandler(DokVaade_MouseUp);
            MouseDown += new MouseEventHandler(DokVaade_MouseDown);
            MouseDoubleClick += new MouseEventHandler(DokVaade_MouseDoubleClick);
        }

        private void DokVaade_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            (Parent as DokÜmbris).HiirTopeltAlla(e);
        }

        private void DokVaade_MouseDown(object sender, MouseEventArgs e)
        {
            Parent.Focus();
            // Capture keeps MouseMove and MouseUp coming here while the pointer is outside the
            // view during a drag, until MouseUp releases it.
            Capture = true;
            (Parent as DokÜmbris).HiirAlla(e);
        }

        private void DokVaade_MouseUp(object sender, MouseEventArgs e)
        {
            (Parent as DokÜmbris).HiirÜles(e);
            Capture = false;
        }

        private void DokVaade_MouseMove(object sender, MouseEventArgs e)
        {
            (Parent as DokÜmbris).HiirLiiguta(e);
        }

        private void DokVaade_Layout(object sender, LayoutEventArgs e)
        {
            Suumi();
        }

        private void DokVaade_Resize(object sender, EventArgs e)
        {
            Suumi();
        }

        private void DokVaade_Paint(object sender, PaintEventArgs e)
        {
            (Parent as DokÜmbris).Joonista(e.Graphics);
        }

        /// <summary>
        /// Resize and Layout both end here, so the elements are always rearranged before the parent
        /// refreshes.
        /// </summary>
        private void Suumi()
        {
            (Parent as DokÜmbris).ReastaElemendid();
            (Parent as DokÜmbris).Värskenda(false, true, true, false, false);
        }
    }
}
