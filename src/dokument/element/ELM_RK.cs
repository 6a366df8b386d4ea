using System.Drawing;

using EvtaRix.objekt;

namespace EvtaRix.dokument.element
{
    /// <summary>
    /// Single-character element that is measured and drawn with Win32 GDI text functions.
    /// </summary>
    public class ELMÄRK : ELEMENT
    {
        // Omadused

        public char m_sMärk;  // Märgi sisu
        public int m_nLaius;  // Märgi laius
        /// <summary>
        /// Text height measured with the index font, used to push subscripts down.
        /// </summary>
        public int m_nIndeksKõrgus;  // Indeksi märgi kõrgus


        // Baasklassi redefinitsioon
        public ELMÄRK()
        {
            m_sMärk = ' ';
            m_nIndeksKõrgus = 0;
        }


        // Märgi suuruse arvutamine tingituna fonti ja mastaabi muudatusest
        public void ArvutaSuurus(int nSuum)
        {
            Bitmap b = new Bitmap(1, 1);
            Graphics gr = Graphics.FromImage(b);
            System.IntPtr hDC = gr.GetHdc();
            Font font = m_KIRI.TooKiri(nSuum, true);
            System.IntPtr hFont = font.ToHfont();	// Loome GDI fondi kirjade suuruse arvutamiseks
            System.IntPtr hOldFont = WIN32.SelectObject(hDC, hFont);

            // Märgi laiuse ja kõrguse määramine
            Size size = new Size();
            // The width comes from the index-font pass and is not measured again with the normal
            // font.
            WIN32.GetTextExtentPoint(hDC, m_sMärk.ToString(), m_sMärk.ToString().Length, ref size);
            SätiLaius(size.Width);
            m_nIndeksKõrgus = size.Height;

            WIN32.SelectObject(hDC, hOldFont);		// Temp objekt välja
            WIN32.DeleteObject(hFont);
            font.Dispose();
            font = m_KIRI.TooKiri(nSuum, false);
            hFont = font.ToHfont();		// GDI font maha ja uus font sisse
            hOldFont = WIN32.SelectObject(hDC, hFont);

            // Märgi kõrguse määramine
            size = new Size();
            WIN32.GetTextExtentPoint(hDC, m_sMärk.ToString(), m_sMärk.ToString().Length, ref size);
            SätiKõrgus(size.Height);
            WIN32.TEXTMETRIC tm;
            WIN32.GetTextMetrics(hDC, out tm);
            // Ascent of the normal font; Joonista aligns the character to the row baseline with
            // it.
            m_nTõus = tm.tmAscent;		// Mitu punkti on märgi graafika kõrgusest ülal

            WIN32.SelectObject(hDC, hOldFont);		// Temp objekt välja
            WIN32.DeleteObject(hFont);
            font.Dispose();

            // Muud omadused
            m_nLaius = TooLaius(nSuum);		// Tagastuslahtri kujundamiseks

            // The HDC has to be released before the Graphics object is disposed.
            gr.ReleaseHdc();
            gr.Dispose();
            b.Dispose();
        }


        // Märgi joonistamine lehekülje punktis x,y juurde lihttekstitoe korral
        public void Joonista(Point ptNihe, System.IntPtr hDC, int nReaTõus, int nKõrgus, int nTekstKõrgus, bool bValitud, int nSuum)
        {
            Point pt = new Point(TooX(nSuum) + ptNihe.X, TooY(nSuum) + ptNihe.Y);
            // When the row is taller than the text, the character is moved down by the difference
            // so it sits at the bottom.
            if (nKõrgus > nTekstKõrgus)		// Priilik kõrgusest joonistatakse indeksmärkidele ja üldistele märkidele
            {
                pt.Y += nKõrgus - nTekstKõrgus;
            }

            // Määrame fondi ja kasutame seda kirjutamiseks
            System.IntPtr hFont, hOldFont;

            // Märgi esiletõstewvärv
            if (bValitud)
            {
                // Highlight covers the text height only, not the full row height.
                WIN32.RECT r = new WIN32.RECT(pt.X, pt.Y, pt.X + TooLaius(nSuum), pt.Y + nTekstKõrgus);
                System.IntPtr hHighlightBrush = WIN32.CreateSolidBrush(ColorTranslator.ToWin32(SystemColors.Highlight));
                WIN32.FillRect(hDC, ref r, hHighlightBrush);
                WIN32.DeleteObject(hHighlightBrush);
                WIN32.SetTextColor(hDC, ColorTranslator.ToWin32(SystemColors.HighlightText));
            }
            else if (m_nEsiletõst != 0x0FFFFFFF)
            {
                WIN32.RECT r = new WIN32.RECT(pt.X, pt.Y, pt.X + TooLaius(nSuum), pt.Y + nTekstKõrgus);
                System.IntPtr hHighlightBrush = WIN32.CreateSolidBrush(m_nEsiletõst);
                WIN32.FillRect(hDC, ref r, hHighlightBrush);
                WIN32.DeleteObject(hHighlightBrush);
                WIN32.SetTextColor(hDC, ColorTranslator.ToWin32(m_KIRI.m_clKirjavärv));
            }
            else
            {
                WIN32.SetTextColor(hDC, ColorTranslator.ToWin32(m_KIRI.m_clKirjavärv));
            }
            WIN32.SetBkMode(hDC, WIN32.BkMode.TRANSPARENT);

            // Baseline alignment: the row ascent minus this character's ascent. For example 16 -
            // 12 moves it down by 4.
            pt.Y += nReaTõus - m_nTõus;		// Nihutame märgi joonistuskoha rea tõusu järgi
            if (m_KIRI.m_bAlaindeks)			// Kui seatud alaindeksikiri
            {
                // Subscripts are moved down by the gap between the normal height and the index
                // height.
                pt.Y += TooKõrgus(nSuum) - m_nIndeksKõrgus;	// Indeks on nihutud alla
            }
            Font font = m_KIRI.TooKiri(nSuum, true);
            hFont = font.ToHfont();
            hOldFont = WIN32.SelectObject(hDC, hFont);
            WIN32.TextOut(hDC, pt.X, pt.Y, m_sMärk.ToString(), m_sMärk.ToString().Length);
            WIN32.SelectObject(hDC, hOldFont);		// Temp objekt välja
            WIN32.DeleteObject(hFont);
            font.Dispose();
        }


        // Elemendi andmeosa teisaldamine salvestuse jaoks tekstireale 100% mastaabis
        public string TooSisu()
        {
            string sSisu;

            int nTäht; string sTäht;
            nTäht = m_sMärk;
            sTäht = new string('0', 5 - nTäht.ToString().Length) + nTäht.ToString();

            sSisu = sTäht;
            return sSisu;
        }


        // Elemendi andmeosa teisaldamine lugemise jaoks tekstireale
        public void SätiSisust(string str)
        {
            // Reads exactly the first five digits, matching the fixed width TooSisu writes.
            m_sMärk = (char)int.Parse(str.Substring(0, 5));
        }
    }
}
