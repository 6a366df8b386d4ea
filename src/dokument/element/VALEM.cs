/*
 * Base class for embedded objects. It holds a padding band and a border band, each stored by ÄÄRED
 * as a percentage that is scaled by zoom, plus a border colour and a wrap mode. It draws the
 * border through GDI as nested one-pixel outlines, and draws a hatched selection band with 8x8
 * grab handles. In PARAGRAAF layout, pictures, formulas, drawings, text boxes and captions whose
 * wrap mode is not Reale are skipped when line widths, heights and X positions are computed.
 */
using System;
using System.Drawing;

namespace EvtaRix.dokument.element
{
    public class OBJEKT : ELEMENT
    {
        // Mähkimine
        public enum MÄHKIMINE
        {
            /// <summary>
            /// Only this mode makes an object count in paragraph line layout; Ette and Taha objects
            /// are added to a row but get no position there.
            /// </summary>
            Reale = 1,     // real
            Ette = 2,      // objekti ees
            Taha = 3,      // objekti taga
        }

        // Välised andmed
        public ÄÄRED m_TÄIDIS;   // Äärejoonest täidisreani jääv ribalaius
        /// <summary>
        /// m_SERV.TooÄär(nSuum) is also the number of one-pixel outlines the drawing loops produce.
        /// </summary>
        public ÄÄRED m_SERV;     // Täidisreast objekti servani jääv ribalaius
        public int m_nServVärv;     // Objekti sisu ja serva vahele jäävate ridade värv
        public OBJEKT.MÄHKIMINE m_MÄHKIMINE; // Objekti režiim teksti sees

        // 
        // Seadistamine
        // 

        public OBJEKT()
        {
            m_TÄIDIS = new ÄÄRED();
            m_SERV = new ÄÄRED();
            // At zoom 100 these give a 4 px border and 2 px padding; at zoom 150, TooÄär returns 6
            // and 3.
            m_SERV.SätiÄär(4);      // 4%
            m_TÄIDIS.SätiÄär(2);    // 2%
            // The drawing methods skip the border entirely when this value is 0x0FFFFFFF.
            m_nServVärv = ColorTranslator.ToWin32(Color.FromArgb(192, 192, 192));
            m_MÄHKIMINE = MÄHKIMINE.Reale;
        }

        // 
        // Joonistamine
        // 

        public void JoonistaServObjekt(IntPtr hDC, Rectangle rServ, int nSuum)
        {
            // Joonistame serva.
            if (m_nServVärv != 0x0FFFFFFF)
            {
                // Korrektsus täidisreaga
                rServ.Offset(-m_SERV.TooÄär(nSuum) - m_TÄIDIS.TooÄär(nSuum), -m_SERV.TooÄär(nSuum) - m_TÄIDIS.TooÄär(nSuum));
                // The Offset moves the rectangle up and left by border plus padding; the Inflate
                // then pulls every side in by the padding. With the defaults at zoom 100, a box at
                // (10,10) moves to (4,4) and then shrinks by 2 on each side.
                rServ.Inflate(-m_TÄIDIS.TooÄär(nSuum), -m_TÄIDIS.TooÄär(nSuum));

                // The hollow brush makes Rectangle draw only an outline, so the inside of the
                // object is not painted over.
                IntPtr hPen = WIN32.CreatePen(WIN32.PenStyle.PS_SOLID, 1, (UInt32)m_nServVärv);
                IntPtr hPenOld = WIN32.SelectObject(hDC, hPen);

                WIN32.LOGBRUSH lBrush = new WIN32.LOGBRUSH();
                lBrush.lbStyle = WIN32.BrushStyle.BS_HOLLOW;
                lBrush.lbHatch = WIN32.HatchStyle.HS_HORIZONTAL;
                IntPtr hBrush = WIN32.CreateBrushIndirect(ref lBrush);
                IntPtr hBrushOld = WIN32.SelectObject(hDC, hBrush);

                // Each pass draws one outline and shrinks the rectangle by 1 on every side, so the
                // frames stack inward into a band m_SERV.TooÄär(nSuum) pixels wide.
                for (int i = 0; i < m_SERV.TooÄär(nSuum); i++)
                {
                    WIN32.Rectangle(hDC, rServ.Left, rServ.Top, rServ.Right, rServ.Bottom);
                    rServ.Inflate(-1, -1);
                }

                // The previous pen and brush are selected back into the DC before the created ones
                // are deleted.
                WIN32.SelectObject(hDC, hPenOld);
                WIN32.DeleteObject(hPen);
                WIN32.SelectObject(hDC, hBrushOld);
                WIN32.DeleteObject(hBrush);
            }
        }

        // 
        // Joonistamine
        // 

        public void JoonistaServ(IntPtr hDC, Rectangle rServ, int nSuum)
        {
            // Joonistame serva.
            if (m_nServVärv != 0x0FFFFFFF)
            {
                // Korrektsus täidisreaga
                rServ.Inflate(-m_TÄIDIS.TooÄär(nSuum), -m_TÄIDIS.TooÄär(nSuum));

                // Unlike JoonistaServObjekt, the rectangle here is only shrunk by the padding and
                // not shifted first.
                IntPtr hPen = WIN32.CreatePen(WIN32.PenStyle.PS_SOLID, 1, (UInt32)m_nServVärv);
                IntPtr hPenOld = WIN32.SelectObject(hDC, hPen);

                WIN32.LOGBRUSH lBrush = new WIN32.LOGBRUSH();
                lBrush.lbStyle = WIN32.BrushStyle.BS_HOLLOW;
                lBrush.lbHatch = WIN32.HatchStyle.HS_HORIZONTAL;
                IntPtr hBrush = WIN32.CreateBrushIndirect(ref lBrush);
                IntPtr hBrushOld = WIN32.SelectObject(hDC, hBrush);

                for (int i = 0; i < m_SERV.TooÄär(nSuum); i++)
                {
                    WIN32.Rectangle(hDC, rServ.Left, rServ.Top, rServ.Right, rServ.Bottom);
                    rServ.Inflate(-1, -1);
                }

                WIN32.SelectObject(hDC, hPenOld);
                WIN32.DeleteObject(hPen);
                WIN32.SelectObject(hDC, hBrushOld);
                WIN32.DeleteObject(hBrush);
            }
        }

        // 
        // Joonistamine
        // 

        public void JoonistaLohistajad(IntPtr hDC, Rectangle rRuut, IntPtr hAknaRegioon)
        {
            // This dark pen draws the diagonal hatching of the selection band.
            IntPtr hPen = WIN32.CreatePen(WIN32.PenStyle.PS_SOLID, 1, (UInt32)ColorTranslator.ToWin32(Color.FromArgb(32, 32, 32)));
            IntPtr hPenOld = WIN32.SelectObject(hDC, hPen);

            // Joonistamisalaks on kogu akna ruut v.a. äärised
            IntPtr hJoonisteRegioon = WIN32.CreateRectRgn(rRuut.Left + 8, rRuut.Top + 8, rRuut.Right - 8, rRuut.Bottom - 8);

            // Joonise regioon XOR aknaala
            IntPtr hJoonisRegioon = WIN32.CreateRectRgn(0, 0, 0, 0);
            // XOR keeps the area covered by exactly one of the 8 px inset rectangle and the window
            // region. Where the window region covers the inset, what is left is the 8 px band
            // along the edges of rRuut.
            WIN32.CombineRgn(hJoonisRegioon, hJoonisteRegioon, hAknaRegioon, (int)WIN32.RegionMode.RGN_XOR);

            // Valitud ruudu regiooni ühisosa joonise regiooniga
            IntPtr hVaheRegioon = WIN32.CreateRectRgn(rRuut.Left, rRuut.Top, rRuut.Right, rRuut.Bottom);
            IntPtr hValimisRegioon = WIN32.CreateRectRgn(0, 0, 0, 0);
            WIN32.CombineRgn(hValimisRegioon, hVaheRegioon, hJoonisRegioon, (int)WIN32.RegionMode.RGN_AND);
            // A region selected into a DC becomes its clip region, so the hatching is limited to
            // the band inside rRuut.
            WIN32.SelectObject(hDC, hValimisRegioon);   // Selle ala piires joonistamine lubatud

            // Jooned
            for (int i = rRuut.Top; i <= rRuut.Bottom + rRuut.Width; i += 4)
            {
                WIN32.MoveToEx(hDC, rRuut.Left, i, IntPtr.Zero);
                WIN32.LineTo(hDC, rRuut.Right, i - rRuut.Width);
            }

            // Joonistamise piirid
            WIN32.SelectObject(hDC, hAknaRegioon);      // Joonistamine üle kogu ala lubatud
            // Clipping is set back to the window region before the temporary regions are deleted.
            WIN32.DeleteObject(hJoonisteRegioon);
            WIN32.DeleteObject(hJoonisRegioon);
            WIN32.DeleteObject(hVaheRegioon);
            WIN32.DeleteObject(hValimisRegioon);

            WIN32.SelectObject(hDC, hPenOld);
            WIN32.DeleteObject(hPen);

            // Valitud objekti suuruse märgid
            if (rRuut.Width > 32)
            {
                // Boxes wider than 32 px get six handles: the corners plus the midpoints of the
                // top and bottom edges. For Left 100 and Width 40, the middle handle starts at 100
                // + (40 - 8) / 2 = 116.
                Rectangle rLohistaja;

                // Piirdekastis
                // Ülemine siseserv
                rLohistaja = new Rectangle(rRuut.Left, rRuut.Top, 8, 8);
                JoonistaValitudRuut(hDC, rLohistaja);
                rLohistaja = new Rectangle(rRuut.Left + (rRuut.Width - 8) / 2, rRuut.Top, 8, 8);
                JoonistaValitudRuut(hDC, rLohistaja);
                rLohistaja = new Rectangle(rRuut.Right - 8, rRuut.Top, 8, 8);
                JoonistaValitudRuut(hDC, rLohistaja);

                // Alumine siseserv
                rLohistaja = new Rectangle(rRuut.Right - 8, rRuut.Bottom - 8, 8, 8);
                JoonistaValitudRuut(hDC, rLohistaja);
                rLohistaja = new Rectangle(rRuut.Left + (rRuut.Width - 8) / 2, rRuut.Bottom - 8, 8, 8);
                JoonistaValitudRuut(hDC, rLohistaja);
                rLohistaja = new Rectangle(rRuut.Left, rRuut.Bottom - 8, 8, 8);
                JoonistaValitudRuut(hDC, rLohistaja);
            }
            else
            {
                // Boxes that are too narrow get only the four corner handles, so the handles do
                // not overlap.
                Rectangle rLohistaja;

                // Nurgas
                // Ülemine nurk
                rLohistaja = new Rectangle(rRuut.Left, rRuut.Top, 8, 8);
                JoonistaValitudRuut(hDC, rLohistaja);
                // Parem ülemine nurk
                rLohistaja = new Rectangle(rRuut.Right - 8, rRuut.Top, 8, 8);
                JoonistaValitudRuut(hDC, rLohistaja);
                // Parem alumine nurk
                rLohistaja = new Rectangle(rRuut.Right - 8, rRuut.Bottom - 8, 8, 8);
                JoonistaValitudRuut(hDC, rLohistaja);
                // Vasak alumine nurk
                rLohistaja = new Rectangle(rRuut.Left, rRuut.Bottom - 8, 8, 8);
                JoonistaValitudRuut(hDC, rLohistaja);
            }

            // Side handles on the left and right edges are added only when the height is over 32
            // px, independent of the width test above.
            if (rRuut.Height > 32)
            {
                // Paremserv
                Rectangle rLohistaja = new Rectangle(rRuut.Right - 8, rRuut.Top + (rRuut.Height - 8) / 2, 8, 8);
                JoonistaValitudRuut(hDC, rLohistaja);

                // Vasakserv
                rLohistaja = new Rectangle(rRuut.Left, rRuut.Top + (rRuut.Height - 8) / 2, 8, 8);
                JoonistaValitudRuut(hDC, rLohistaja);
            }
        }

        // 
        // Joonistamine
        // 

        void JoonistaValitudRuut(IntPtr hDC, Rectangle rRuut)
        {
            // Each handle is a black one-pixel outline filled with solid grey; the hatch field has
            // no effect with a solid brush style.
            IntPtr hPen = WIN32.CreatePen(WIN32.PenStyle.PS_SOLID, 1, (UInt32)ColorTranslator.ToWin32(Color.FromArgb(0, 0, 0)));
            IntPtr hPenOld = WIN32.SelectObject(hDC, hPen);

            WIN32.LOGBRUSH lBrush = new WIN32.LOGBRUSH();
            lBrush.lbStyle = WIN32.BrushStyle.BS_SOLID;
            lBrush.lbHatch = WIN32.HatchStyle.HS_HORIZONTAL;
            lBrush.lbColor = (UInt32)ColorTranslator.ToWin32(Color.FromArgb(164, 164, 164));
            IntPtr hBrush = WIN32.CreateBrushIndirect(ref lBrush);
            IntPtr hBrushOld = WIN32.SelectObject(hDC, hBrush);

            WIN32.Rectangle(hDC, rRuut.Left, rRuut.Top, rRuut.Right, rRuut.Bottom);

            WIN32.SelectObject(hDC, hPenOld);
            WIN32.DeleteObject(hPen);
            WIN32.SelectObject(hDC, hBrushOld);
            WIN32.DeleteObject(hBrush);
        }
    }

    /// <summary>
    /// Holds one band size as a percentage and converts it to pixels for a given zoom.
    /// </summary>
    public class ÄÄRED
    {
        private int m_nÄär;

        public int TooLaius(int nSuum)
        {
            // This covers both sides of an object, so it is twice the band. Because integer
            // division truncates, it is not always 2 * TooÄär: a value of 2 at zoom 75 gives 3
            // here but 1 from TooÄär.
            return 2 * m_nÄär * nSuum / 100;
        }

        public int TooKõrgus(int nSuum)
        {
            return 2 * m_nÄär * nSuum / 100;
        }

        public int TooÄär(int nSuum)
        {
            return m_nÄär * nSuum / 100;
        }

        public void SätiÄär(int nÄär)
        {
            m_nÄär = nÄär;
        }
    }
}
