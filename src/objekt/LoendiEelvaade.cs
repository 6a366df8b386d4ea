/*
 * Previews a text sample in a given KIRI font. Muutus stores the text and the KIRI's clone and
 * then invalidates; the Paint handler draws the text centered on a window-colored background
 * through GDI calls on the Graphics device context. Until Muutus is called, the text is empty and
 * only the background is drawn.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using Microsoft.Win32;
using EvtaRix.dokument.element;

namespace EvtaRix.objekt
{
    public class LoendiEelvaade: Control
    {
        private String m_strTekst;
        private KIRI m_KIRI;

        /// <summary>
        /// kiri must not be null: the text is stored first, so a null kiri makes kiri.Clone() throw
        /// after m_strTekst has already changed.
        /// </summary>
        public void Muutus(string strTekst, KIRI kiri) {
            m_strTekst = strTekst;
            m_KIRI = kiri.Clone() as KIRI;
            Invalidate();
        }

        public LoendiEelvaade(){
            m_strTekst = "";
            m_KIRI = new KIRI();
            this.Paint += new PaintEventHandler(LoendiEelvaade_Paint);
        }

        void LoendiEelvaade_Paint(object sender, PaintEventArgs e) {
            Joonista(e.Graphics);
        }

        private void Joonista(Graphics g) {
            IntPtr p_memdc = g.GetHdc();
            IntPtr p_brush = WIN32.CreateSolidBrush(ColorTranslator.ToWin32(SystemColors.Window));
            WIN32.RECT rr = new WIN32.RECT(ClientRectangle);
            WIN32.FillRect(p_memdc, ref rr, p_brush);
            WIN32.DeleteObject(p_brush);

            IntPtr p_font;
            IntPtr p_font_орig;
            // The created font handle must be deleted after use; it is selected back out before
            // DeleteObject below.
            p_font = m_KIRI.TooKiri(100, true).ToHfont();
            p_font_орig = WIN32.SelectObject(p_memdc, p_font);
            WIN32.SetBkMode(p_memdc, WIN32.BkMode.TRANSPARENT);
            WIN32.SetTextColor(p_memdc, ColorTranslator.ToWin32(m_KIRI.m_clKirjavärv));

            Size znak_size = ClientSize;
            Size text_size = new Size();
            // The extent and the output both use the string's length in characters; e.g. a 120 by
            // 20 text in a 200 by 60 area is drawn from (40, 20).
            WIN32.GetTextExtentPoint(p_memdc, m_strTekst, m_strTekst.Length, ref text_size);
            WIN32.TextOut(p_memdc, (znak_size.Width - text_size.Width) / 2, (znak_size.Height - text_size.Height) / 2 , 
                                    m_strTekst, m_strTekst.Length);

            WIN32.SelectObject(p_memdc, p_font_орig);
            WIN32.DeleteObject(p_font);
            g.ReleaseHdc();
        }
    }
}
