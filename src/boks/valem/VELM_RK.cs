/*
 * Measures and draws one character of an expression through Win32 GDI calls, writing its size into
 * the inherited m_cSuurus and m_nTõus. The characters '+', '-', '*', '/' and '=' are swapped for
 * the glyphs '1', '2', '3', '4' and '5' of the first family in Raam.g_pfc, padded on both sides
 * and drawn in blue. Any other character is measured and drawn with fonts from m_KIRI.TooKiri.
 * Joonista relies on the size and the m_ptServ offset that ArvutaSuurus stores, so ArvutaSuurus
 * must run first at the same nSuum.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace EvtaRix.boks.valem
{
    /// <summary>
    /// Clone deep-copies the shared m_KIRI, so a copy can change its font settings without touching
    /// the original element.
    /// </summary>
    public class VELMÄRK : VELEMENT, ICloneable
    {
        /// <summary>
        /// Selects how the element is measured and drawn: the five operator characters take the
        /// substitute-glyph branches, and everything else takes the TooKiri branch.
        /// </summary>
        public char m_sMärk;
        /// <summary>
        /// Set only for non-operator characters: the height of the character in the TooKiri(nSuum,
        /// true) font, kept apart from the box height in m_cSuurus.Height.
        /// </summary>
        public int m_nIndeksKõrgus;
        /// <summary>
        /// Only X is set, and only by the operator branches of ArvutaSuurus; Joonista adds this
        /// offset to m_ptPositsioon before drawing any character.
        /// </summary>
        public Point m_ptServ;

        public VELMÄRK()
        {
            m_sMärk = ' ';
            m_nIndeksKõrgus = 0;
            m_ptServ = new Point(0, 0);
        }

        /// <summary>
        /// nSuum is a zoom percentage, scaling both the font size and the side padding with integer
        /// division. Each branch borrows an HDC from a throwaway 1x1 bitmap just to measure text,
        /// then releases it in reverse order of acquisition.
        /// </summary>
        public void ArvutaSuurus(int nSuum)
        {
            if (m_sMärk == '+')
            {
                // A 1x1 bitmap is enough because only the selected font's metrics are read from
                // this DC; nothing is drawn on it.
                Bitmap b = new Bitmap(1, 1);
                Graphics gr = Graphics.FromImage(b);
                IntPtr hDC = gr.GetHdc();
                // The point size is scaled with integer arithmetic, so m_nSuurus 12 at nSuum 150
                // gives 12*150/100 = 18, and fractions are dropped.
                Font fnt = new Font(Raam.g_pfc.Families[0], m_KIRI.m_nSuurus * nSuum / 100, FontStyle.Regular);
                IntPtr hFont = fnt.ToHfont();
                IntPtr hOldFont = WIN32.SelectObject(hDC, hFont);
                Size sz = new Size();
                WIN32.GetTextExtentPoint(hDC, '1'.ToString(), '1'.ToString().Length, ref sz);
                // The previous font goes back into the DC before DeleteObject, because GDI does
                // not delete a font that is still selected into a DC.
                WIN32.SelectObject(hDC, hOldFont);
                WIN32.DeleteObject(hFont);
                fnt.Dispose();
                gr.ReleaseHdc();
                gr.Dispose();
                b.Dispose();

                // The padding is 2 pixels at 100% zoom: nSuum 150 gives 300/100 = 3, and nSuum 40
                // gives 80/100 = 0, so no padding.
                m_ptServ.X = 2 * nSuum / 100;

                // The padding is added on both sides. A glyph 10 wide at nSuum 150 gives a box 10
                // + 2*3 = 16 wide, and Joonista draws it offset 3 from the box edge.
                m_cSuurus = new Size(sz.Width + 2 * m_ptServ.X, sz.Height);
                // Operators report an ascent of 0, unlike other characters, whose ascent comes
                // from the font metrics.
                m_nTõus = 0;
            }
            else if (m_sMärk == '*')
            {
                Bitmap b = new Bitmap(1, 1);
                Graphics gr = Graphics.FromImage(b);
                IntPtr hDC = gr.GetHdc();
                Font fnt = new Font(Raam.g_pfc.Families[0], m_KIRI.m_nSuurus * nSuum / 100, FontStyle.Regular);
                IntPtr hFont = fnt.ToHfont();
                IntPtr hOldFont = WIN32.SelectObject(hDC, hFont);
                Size sz = new Size();
                WIN32.GetTextExtentPoint(hDC, '3'.ToString(), '3'.ToString().Length, ref sz);
                WIN32.SelectObject(hDC, hOldFont);
                WIN32.DeleteObject(hFont);
                fnt.Dispose();
                gr.ReleaseHdc();
                gr.Dispose();
                b.Dispose();

                m_ptServ.X = 2 * nSuum / 100;

                m_cSuurus = new Size(sz.Width + 2 * m_ptServ.X, sz.Height);
                m_nTõus = 0;
            }
            else if (m_sMärk == '-')
            {
                Bitmap b = new Bitmap(1, 1);
                Graphics gr = Graphics.FromImage(b);
                IntPtr hDC = gr.GetHdc();
                Font fnt = new Font(Raam.g_pfc.Families[0], m_KIRI.m_nSuurus * nSuum / 100, FontStyle.Regular);
                IntPtr hFont = fnt.ToHfont();
                IntPtr hOldFont = WIN32.SelectObject(hDC, hFont);
                Size sz = new Size();
                WIN32.GetTextExtentPoint(hDC, '2'.ToString(), '2'.ToString().Length, ref sz);
                WIN32.SelectObject(hDC, hOldFont);
                WIN32.DeleteObject(hFont);
                fnt.Dispose();
                gr.ReleaseHdc();
                gr.Dispose();
                b.Dispose();

                m_ptServ.X = 2 * nSuum / 100;

                m_cSuurus = new Size(sz.Width + 2 * m_ptServ.X, sz.Height);
                m_nTõus = 0;
            }
            else if (m_sMärk == '/')
            {
                Bitmap b = new Bitmap(1, 1);
                Graphics gr = Graphics.FromImage(b);
                IntPtr hDC = gr.GetHdc();
                Font fnt = new Font(Raam.g_pfc.Families[0], m_KIRI.m_nSuurus * nSuum / 100, FontStyle.Regular);
                IntPtr hFont = fnt.ToHfont();
                IntPtr hOldFont = WIN32.SelectObject(hDC, hFont);
                Size sz = new Size();
                WIN32.GetTextExtentPoint(hDC, '4'.ToString(), '4'.ToString().Length, ref sz);
                WIN32.SelectObject(hDC, hOldFont);
                WIN32.DeleteObject(hFont);
                fnt.Dispose();
                gr.ReleaseHdc();
                gr.Dispose();
                b.Dispose();

                m_ptServ.X = 2 * nSuum / 100;

                m_cSuurus = new Size(sz.Width + 2 * m_ptServ.X, sz.Height);
                m_nTõus = 0;
            }
            else if (m_sMärk == '=')
            {
                Bitmap b = new Bitmap(1, 1);
                Graphics gr = Graphics.FromImage(b);
                IntPtr hDC = gr.GetHdc();
                Font fnt = new Font(Raam.g_pfc.Families[0], m_KIRI.m_nSuurus * nSuum / 100, FontStyle.Regular);
                IntPtr hFont = fnt.ToHfont();
                IntPtr hOldFont = WIN32.SelectObject(hDC, hFont);
                Size sz = new Size();
                WIN32.GetTextExtentPoint(hDC, '5'.ToString(), '5'.ToString().Length, ref sz);
                WIN32.SelectObject(hDC, hOldFont);
                WIN32.DeleteObject(hFont);
                fnt.Dispose();
                gr.ReleaseHdc();
                gr.Dispose();
                b.Dispose();

                m_ptServ.X = 2 * nSuum / 100;

                m_cSuurus = new Size(sz.Width + 2 * m_ptServ.X, sz.Height);
                m_nTõus = 0;
            }
            else
            {
                Bitmap b = new Bitmap(1, 1);
                Graphics gr = Graphics.FromImage(b);
                IntPtr hDC = gr.GetHdc();
                // Plain characters are measured twice. The TooKiri(nSuum, true) font, which
                // Joonista also draws with, gives the width and m_nIndeksKõrgus. This branch
                // leaves m_ptServ unchanged.
                Font f = m_KIRI.TooKiri(nSuum, true);
                IntPtr hFont = f.ToHfont();
                IntPtr hOldFont = WIN32.SelectObject(hDC, hFont);
                Size size = new Size();
                WIN32.GetTextExtentPoint(hDC, m_sMärk.ToString(), m_sMärk.ToString().Length, ref size);
                m_cSuurus.Width = size.Width;
                m_nIndeksKõrgus = size.Height;
                WIN32.SelectObject(hDC, hOldFont);
                WIN32.DeleteObject(hFont);
                f.Dispose();

                // The second font, TooKiri(nSuum, false), supplies the box height and the ascent.
                // The width stays the one from the first measurement.
                f = m_KIRI.TooKiri(nSuum, false);
                hFont = f.ToHfont();
                hOldFont = WIN32.SelectObject(hDC, hFont);
                size = new Size();
                WIN32.GetTextExtentPoint(hDC, m_sMärk.ToString(), m_sMärk.ToString().Length, ref size);
                m_cSuurus.Height = size.Height;
                WIN32.TEXTMETRIC tm;
                // tmAscent is read while the false font is still selected, so m_nTõus describes
                // that font and not the one used for drawing.
                WIN32.GetTextMetrics(hDC, out tm);
                m_nTõus = tm.tmAscent;
                WIN32.SelectObject(hDC, hOldFont);
                WIN32.DeleteObject(hFont);
                f.Dispose();

                gr.ReleaseHdc();
                gr.Dispose();
                b.Dispose();
            }
        }

        public object Clone()
        {
            // MemberwiseClone already copies the char and the Point struct by value; only the
            // m_KIRI reference would otherwise be shared between both elements.
            object o = MemberwiseClone();
            (o as VELMÄRK).m_KIRI = (VKIRI)m_KIRI.Clone();
            return o;
        }

        /// <summary>
        /// Draws at m_ptPositsioon offset by m_ptServ, using the size and padding from the last
        /// ArvutaSuurus call. The text colour is set on hDC here and is not restored before
        /// returning.
        /// </summary>
        public void Joonista(IntPtr hDC, bool bValitud, int nSuum, IntPtr hAknaRegioon)
        {
            Point p = m_ptPositsioon;
            p.Offset(m_ptServ);

            if (bValitud)
            {
                // The highlight rectangle starts at the offset point p and spans m_cSuurus, the
                // box computed in ArvutaSuurus.
                WIN32.RECT r = new WIN32.RECT(p.X, p.Y, p.X + m_cSuurus.Width, p.Y + m_cSuurus.Height);
                IntPtr bgBrush = WIN32.CreateSolidBrush(ColorTranslator.ToWin32(SystemColors.Highlight));
                WIN32.FillRect(hDC, ref r, bgBrush);
                WIN32.DeleteObject(bgBrush);
                WIN32.SetTextColor(hDC, ColorTranslator.ToWin32(SystemColors.HighlightText));
            }
            else
            {
                // Unselected operators are always drawn in a fixed blue, whatever m_clKirjavärv
                // holds. Other characters use the colour stored in m_KIRI.
                if ((m_sMärk == '+') || (m_sMärk == '-') || (m_sMärk == '*') || (m_sMärk == '/') || (m_sMärk == '='))
                {
                    WIN32.SetTextColor(hDC, ColorTranslator.ToWin32(Color.FromArgb(0, 0, 200)));
                }
                else
                {
                    WIN32.SetTextColor(hDC, ColorTranslator.ToWin32(m_KIRI.m_clKirjavärv));
                }
            }

            if (m_sMärk == '+')
            {
                // Transparent background mode keeps TextOut from painting its own background over
                // the highlight rectangle filled above.
                WIN32.SetBkMode(hDC, WIN32.BkMode.TRANSPARENT);

                // The font is built exactly as in the matching ArvutaSuurus branch, so the drawn
                // glyph matches the measured width.
                Font f = new Font(Raam.g_pfc.Families[0], m_KIRI.m_nSuurus * nSuum / 100, FontStyle.Regular);
                IntPtr hFont = f.ToHfont();
                IntPtr hOldFont = WIN32.SelectObject(hDC, hFont);
                // TextOut draws the substitute glyph '1', not the '+' held in m_sMärk. The other
                // operator branches map '*', '-', '/' and '=' to '3', '2', '4' and '5' in the same
                // way.
                WIN32.TextOut(hDC, p.X, p.Y, '1'.ToString(), '1'.ToString().Length);
                WIN32.SelectObject(hDC, hOldFont);
                WIN32.DeleteObject(hFont);
                f.Dispose();
            }
            else if (m_sMärk == '*')
            {
                WIN32.SetBkMode(hDC, WIN32.BkMode.TRANSPARENT);

                Font fnt = new Font(Raam.g_pfc.Families[0], m_KIRI.m_nSuurus * nSuum / 100, FontStyle.Regular);
                IntPtr hFont = fnt.ToHfont();
                IntPtr hOldFont = WIN32.SelectObject(hDC, hFont);
                WIN32.TextOut(hDC, p.X, p.Y, '3'.ToString(), '3'.ToString().Length);
                WIN32.SelectObject(hDC, hOldFont);
                WIN32.DeleteObject(hFont);
                fnt.Dispose();
            }
            else if (m_sMärk == '-')
            {
                WIN32.SetBkMode(hDC, WIN32.BkMode.TRANSPARENT);

                Font fnt = new Font(Raam.g_pfc.Families[0], m_KIRI.m_nSuurus * nSuum / 100, FontStyle.Regular);
                IntPtr hFont = fnt.ToHfont();
                IntPtr hOldFont = WIN32.SelectObject(hDC, hFont);
                WIN32.TextOut(hDC, p.X, p.Y, '2'.ToString(), '2'.ToString().Length);
                WIN32.SelectObject(hDC, hOldFont);
                WIN32.DeleteObject(hFont);
                fnt.Dispose();
            }
            else if (m_sMärk == '/')
            {
                WIN32.SetBkMode(hDC, WIN32.BkMode.TRANSPARENT);

                Font fnt = new Font(Raam.g_pfc.Families[0], m_KIRI.m_nSuurus * nSuum / 100, FontStyle.Regular);
                IntPtr hFont = fnt.ToHfont();
                IntPtr hOldFont = WIN32.SelectObject(hDC, hFont);
                WIN32.TextOut(hDC, p.X, p.Y, '4'.ToString(), '4'.ToString().Length);
                WIN32.SelectObject(hDC, hOldFont);
                WIN32.DeleteObject(hFont);
                fnt.Dispose();
            }
            else if (m_sMärk == '=')
            {
                WIN32.SetBkMode(hDC, WIN32.BkMode.TRANSPARENT);

                Font fnt = new Font(Raam.g_pfc.Families[0], m_KIRI.m_nSuurus * nSuum / 100, FontStyle.Regular);
                IntPtr hFont = fnt.ToHfont();
                IntPtr hOldFont = WIN32.SelectObject(hDC, hFont);
                WIN32.TextOut(hDC, p.X, p.Y, '5'.ToString(), '5'.ToString().Length);
                WIN32.SelectObject(hDC, hOldFont);
                WIN32.DeleteObject(hFont);
                fnt.Dispose();
            }
            else
            {
                WIN32.SetBkMode(hDC, WIN32.BkMode.TRANSPARENT);

                // Drawing uses the true variant of TooKiri, the same one whose width ArvutaSuurus
                // stored in m_cSuurus.Width.
                Font fnt = m_KIRI.TooKiri(nSuum, true);
                IntPtr hFont = fnt.ToHfont();
                IntPtr hOldFont = WIN32.SelectObject(hDC, hFont);
                WIN32.TextOut(hDC, p.X, p.Y, m_sMärk.ToString(), m_sMärk.ToString().Length);
                WIN32.SelectObject(hDC, hOldFont);
                WIN32.DeleteObject(hFont);
                fnt.Dispose();
            }
        }
    }
}
