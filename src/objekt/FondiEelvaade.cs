/*
 * Previews a font by drawing the sample "AaBbCc" centered on a window-colored background, using
 * the font and text color of an ELEMENTKIRI. Painting goes through raw GDI calls on the Graphics
 * device context. Setting UusKiri replaces the stored value and invalidates, so the next Paint
 * uses it.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using Microsoft.Win32;

namespace EvtaRix.objekt
{
    public class FondiEelvaade: System.Windows.Forms.Control {
        private ELEMENTKIRI m_KIRI;

        /// <summary>
        /// Write-only; stores the Clone() result of the assigned value, and a null value throws
        /// before anything is stored.
        /// </summary>
        public ELEMENTKIRI UusKiri {
            set {
                m_KIRI = value.Clone() as ELEMENTKIRI;
                Invalidate();
            }
        }

        public FondiEelvaade() {
            m_KIRI = new ELEMENTKIRI();
            this.Paint += new PaintEventHandler(FondiEelvaade_Paint);
        }

        void FondiEelvaade_Paint(object sender, PaintEventArgs e) {
            Joonista(e.Graphics);
        }

        private void Joonista(Graphics g) {
            // Between GetHdc and ReleaseHdc the Graphics object itself must not be drawn on.
            IntPtr p_memdc = g.GetHdc();
            IntPtr p_brush = WIN32.CreateSolidBrush(ColorTranslator.ToWin32(SystemColors.Window));
            WIN32.RECT rr = new WIN32.RECT(ClientRectangle);
            WIN32.FillRect(p_memdc, ref rr, p_brush);
            WIN32.DeleteObject(p_brush);

            IntPtr p_font;
            IntPtr p_font_орig;
            p_font = m_KIRI.TooKiri().ToHfont();
            p_font_орig = WIN32.SelectObject(p_memdc, p_font);
            WIN32.SetBkMode(p_memdc, WIN32.BkMode.TRANSPARENT);
            WIN32.SetTextColor(p_memdc, ColorTranslator.ToWin32(m_KIRI.m_clKirjavärv));

            Size znak_size = ClientSize;
            Size text_size= new Size();
            WIN32.GetTextExtentPoint(p_memdc, "AaBbCc", 6, ref text_size);
            // Centers the sample: for a 200 by 60 client area and 80 by 20 text, drawing starts at
            // (60, 20). The count 6 must match the string length.
            WIN32.TextOut(p_memdc, (znak_size.Width - text_size.Width) / 2, (znak_size.Height - text_size.Height) / 2, "AaBbCc", 6);

            // The original font is selected back before the created one is deleted, because a GDI
            // object must not be deleted while it is selected.
            WIN32.SelectObject(p_memdc, p_font_орig);
            WIN32.DeleteObject(p_font);
            g.ReleaseHdc();
        }
    }
}
