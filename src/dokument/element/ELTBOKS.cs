/*
 * Holds a box of formatted text as a list of paragraphs, each a list of character, tab and
 * paragraph-end elements, plus a list of rows built from those paragraphs by layout. Paragraphs
 * are the source of truth: Säti, Suumi and SätiSisust fill or resize them, then call
 * ReastaElemendid, which hands the shared row list to each paragraph's ReastaRead with the inner
 * width. Joonista walks only the rows, drawing each element through GDI inside a clip region cut
 * to the box's inner area. TooSisu and SätiSisust write and read the same delimited text form at
 * zoom 100, so a saved box does not depend on the zoom it was shown at.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using EvtaRix;
using EvtaRix.boks.tekst;
using EvtaRix.objekt;

namespace EvtaRix.dokument.element
{
    public class ELTBOKS : OBJEKT, ICloneable
    {
        /// <summary>
        /// Paragraphs in order. Only elements of exactly the types TELMÄRK, TELTAB and TELENTER are
        /// copied, sized, drawn or saved by this class; any other type is skipped.
        /// </summary>
        public List<TPARAGRAAF> m_arrTPARAGRAAF;

        /// <summary>
        /// Rows derived from the paragraphs. Every rebuild seeds one row per paragraph pointing at
        /// it, and ReastaRead receives this list. Joonista reads row heights and elements from
        /// here, never from the paragraphs.
        /// </summary>
        private List<TRIDA> m_arrTRIDA;

        /// <summary>
        /// Starts with one paragraph holding a single paragraph-end element, so a new box has one
        /// row to lay out and draw.
        /// </summary>
        public ELTBOKS(int nSuum)
        {
            m_arrTPARAGRAAF = new List<TPARAGRAAF>();
            m_arrTRIDA = new List<TRIDA>();

            LooEnter(nSuum);
        }

        /// <summary>
        /// Takes the content size at zoom 100 and adds the border and padding widths, also at zoom
        /// 100, so the stored size stays unzoomed. For example, content 200 wide with border width
        /// 4 and padding width 6 gives 210. m_nTõus is reset to 0.
        /// </summary>
        public void ArvutaSuurus(int nLaius, int nKõrgus)
        {
            SätiLaius(nLaius + m_SERV.TooLaius(100) + m_TÄIDIS.TooLaius(100));
            SätiKõrgus(nKõrgus + m_SERV.TooKõrgus(100) + m_TÄIDIS.TooKõrgus(100));

            m_nTõus = 0;
        }

        /// <summary>
        /// Recomputes each element's size for the new zoom and lays out again into the existing row
        /// list. Säti(int) differs by clearing and reseeding the rows first.
        /// </summary>
        public void Suumi(int nSuum)
        {
            for (int i = 0; i < m_arrTPARAGRAAF.Count; i++)
            {
                TPARAGRAAF ph = m_arrTPARAGRAAF[i];
                for (int j = 0; j < ph.m_arrELEMENT.Count; j++)
                {
                    TELEMENT el = ph.m_arrELEMENT[j];
                    if (el.GetType() == typeof(TELMÄRK))
                        (el as TELMÄRK).ArvutaSuurus(nSuum);
                    else if (el.GetType() == typeof(TELTAB))
                        (el as TELTAB).ArvutaSuurus(nSuum);
                    else if (el.GetType() == typeof(TELENTER))
                        (el as TELENTER).ArvutaSuurus(nSuum);
                }
            }

            ReastaElemendid(nSuum);
        }

        /// <summary>
        /// Builds the row by hand with the element already in it, and lays the paragraph out with
        /// width 0 rather than the box's inner width.
        /// </summary>
        private void LooEnter(int nSuum)
        {
            TELENTER elENTER = new TELENTER();
            elENTER.ArvutaSuurus(nSuum);

            TPARAGRAAF ph = new TPARAGRAAF();
            ph.m_arrELEMENT.Add(elENTER);

            m_arrTPARAGRAAF.Add(ph);

            TRIDA rea = new TRIDA();
            rea.m_PARAGRAAF = ph;
            rea.m_arrELEMENT.Add(elENTER);

            m_arrTRIDA.Add(rea);

            ph.ReastaRead(m_arrTRIDA, 0);
        }

        /// <summary>
        /// Replaces the content with a copy of the given paragraphs. Each element is recreated with
        /// its TKIRI taken through Clone(), so the caller's element objects are not shared.
        /// Elements of other types are dropped.
        /// </summary>
        public void Säti(List<TPARAGRAAF> arrPARAGRAAF, int nSuum)
        {
            m_arrTPARAGRAAF.Clear();
            m_arrTRIDA.Clear();

            for (int i = 0; i < arrPARAGRAAF.Count; i++)
            {
                TPARAGRAAF ph = arrPARAGRAAF[i];
                TPARAGRAAF p = new TPARAGRAAF();
                p.m_Joondus = ph.m_Joondus;

                for (int j = 0; j < ph.m_arrELEMENT.Count; j++)
                {
                    TELEMENT el = ph.m_arrELEMENT[j];
                    if (el.GetType() == typeof(TELMÄRK))
                    {
                        TELMÄRK elNew = new TELMÄRK();
                        elNew.m_sMärk = (el as TELMÄRK).m_sMärk;
                        elNew.m_KIRI = (TKIRI)el.m_KIRI.Clone();
                        elNew.ArvutaSuurus(nSuum);
                        p.m_arrELEMENT.Add(elNew);
                    }
                    else if (el.GetType() == typeof(TELTAB))
                    {
                        TELTAB elNew = new TELTAB();
                        elNew.m_KIRI = (TKIRI)el.m_KIRI.Clone();
                        elNew.ArvutaSuurus(nSuum);
                        p.m_arrELEMENT.Add(elNew);
                    }
                    else if (el.GetType() == typeof(TELENTER))
                    {
                        TELENTER elNew = new TELENTER();
                        elNew.m_KIRI = (TKIRI)el.m_KIRI.Clone();
                        elNew.ArvutaSuurus(nSuum);
                        p.m_arrELEMENT.Add(elNew);
                    }
                }

                m_arrTPARAGRAAF.Add(p);

                // The new row carries only its paragraph link; the rows get their layout through
                // ReastaElemendid below, which must run before drawing.
                TRIDA r = new TRIDA();
                r.m_PARAGRAAF = p;
                m_arrTRIDA.Add(r);
            }

            ReastaElemendid(nSuum);
        }

        /// <summary>
        /// Resizes the current paragraphs' elements for the zoom and rebuilds the row list from
        /// scratch. It sizes and lays out exactly what Clone() leaves unsized.
        /// </summary>
        public void Säti(int nSuum)
        {
            m_arrTRIDA.Clear();

            for (int i = 0; i < m_arrTPARAGRAAF.Count; i++)
            {
                TPARAGRAAF ph = m_arrTPARAGRAAF[i];

                for (int j = 0; j < ph.m_arrELEMENT.Count; j++)
                {
                    TELEMENT el = ph.m_arrELEMENT[j];
                    if (el.GetType() == typeof(TELMÄRK))
                        (el as TELMÄRK).ArvutaSuurus(nSuum);
                    else if (el.GetType() == typeof(TELTAB))
                        (el as TELTAB).ArvutaSuurus(nSuum);
                    else if (el.GetType() == typeof(TELENTER))
                        (el as TELENTER).ArvutaSuurus(nSuum);
                }

                TRIDA r = new TRIDA();
                r.m_PARAGRAAF = ph;
                m_arrTRIDA.Add(r);
            }

            ReastaElemendid(nSuum);
        }

        /// <summary>
        /// Lays out against the inner width: the box width minus border and padding widths at the
        /// same zoom, e.g. 300 minus 4 and 6 leaves 290. Every paragraph gets the same row list, so
        /// ReastaRead works on it paragraph after paragraph in order.
        /// </summary>
        public void ReastaElemendid(int nSuum)
        {
            for (int i = 0; i < m_arrTPARAGRAAF.Count; i++)
            {
                m_arrTPARAGRAAF[i].ReastaRead(
                    m_arrTRIDA, TooLaius(nSuum) - (m_SERV.TooLaius(nSuum) + m_TÄIDIS.TooLaius(nSuum)));
            }
        }

        /// <summary>
        /// The offset by minus X and Y cancels the plus X and Y added by the other overload, so
        /// content starts at m_rAsukoht.Location plus the border and padding edges. With Location
        /// (50,80) and edges 2 and 3, content starts at (55,85). Floating is passed as true, so no
        /// row-height shift applies.
        /// </summary>
        public void Joonista(IntPtr hDC, int nSuum, IntPtr hAknaRegioon)
        {
            Point pt = this.m_rAsukoht.Location;
            pt.Offset(-TooX(nSuum), -TooY(nSuum));

            this.Joonista(pt, hDC, 0, false, nSuum, true, hAknaRegioon);
        }

        public void Joonista(Point pt, IntPtr hDC, int nReaKõrgus, bool bValitud, int nSuum, bool bUjuv, IntPtr hAknaRegioon)
        {
            // Moving by the border and padding edges puts pt at the top-left of the inner area.
            pt.Offset(TooX(nSuum) + m_SERV.TooÄär(nSuum) + m_TÄIDIS.TooÄär(nSuum),
                TooY(nSuum) + m_SERV.TooÄär(nSuum) + m_TÄIDIS.TooÄär(nSuum));

            // For a box placed in a text row, shifts down by row height minus box height so the
            // box bottom sits on the row bottom. Row height 40 and box height 30 move it 10 down.
            if (!bUjuv)
                pt.Offset(0, (nReaKõrgus - TooKõrgus(nSuum)));

            // Fills the inner area with the system window colour before anything else is drawn.
            // The brush is deleted right after FillRect, which only uses it for that call.
            IntPtr hBrush = WIN32.CreateSolidBrush(ColorTranslator.ToWin32(SystemColors.Window));
            WIN32.RECT r = new WIN32.RECT(
                new Rectangle(pt, new Size((TooLaius(nSuum) - (m_SERV.TooLaius(nSuum) + m_TÄIDIS.TooLaius(nSuum))),
                (TooKõrgus(nSuum) - (m_SERV.TooKõrgus(nSuum) + m_TÄIDIS.TooKõrgus(nSuum))))));
            WIN32.FillRect(hDC, ref r, hBrush);
            WIN32.DeleteObject(hBrush);

            // After this, logical (0,0) maps to pt, so the border and the rows below are drawn
            // relative to the inner origin.
            WIN32.SetWindowOrgEx(hDC, -pt.X, -pt.Y, IntPtr.Zero);
            JoonistaServObjekt(hDC, new Rectangle(0, 0, TooLaius(nSuum), TooKõrgus(nSuum)), nSuum);

            // Clip regions use device coordinates, which the window origin does not affect, so
            // this one is built at pt itself. ANDing it with the window region keeps drawing
            // inside both the inner area and the visible window.
            IntPtr hAsendiRegioon = WIN32.CreateRectRgn(pt.X, pt.Y, pt.X + (TooLaius(nSuum) - (m_SERV.TooLaius(nSuum) + m_TÄIDIS.TooLaius(nSuum))),
                pt.Y + (TooKõrgus(nSuum) - (m_SERV.TooKõrgus(nSuum) + m_TÄIDIS.TooKõrgus(nSuum))));
            IntPtr hNovoRegioon = WIN32.CreateRectRgn(0, 0, 0, 0);
            WIN32.CombineRgn(hNovoRegioon, hAknaRegioon, hAsendiRegioon, (int)WIN32.RGN_COMBINE_MODE_VALUES.RGN_AND);

            WIN32.SelectObject(hDC, hNovoRegioon);

            // y runs down the rows by each row's height. Each element gets (0,y) as its position,
            // and character elements also receive the row's m_nTõus.
            int y = 0;
            for (int i = 0; i < m_arrTRIDA.Count; i++)
            {
                TRIDA trida = m_arrTRIDA[i];

                for (int j = 0; j < trida.m_arrELEMENT.Count; j++)
                {
                    TELEMENT el = trida.m_arrELEMENT[j];
                    Point p = new Point(0, y);

                    if (el.GetType() == typeof(TELMÄRK))
                        (el as TELMÄRK).Joonista(p, hDC, trida.m_nTõus, trida.m_nKõrgus, false, nSuum);
                    else if (el.GetType() == typeof(TELTAB))
                        (el as TELTAB).Joonista(p, hDC, trida.m_nKõrgus, false);
                    else if (el.GetType() == typeof(TELENTER))
                        (el as TELENTER).Joonista(p, hDC, trida.m_nKõrgus, false);
                }

                y += trida.m_nKõrgus;
            }

            // Selection inverts a TooLaius by TooKõrgus area from the inner origin with PATINVERT,
            // which XORs the currently selected brush into the pixels.
            if (bValitud)
                WIN32.PatBlt(hDC, 0, 0, TooLaius(nSuum), TooKõrgus(nSuum), WIN32.TernaryRasterOperations.PATINVERT);

            // Origin and clip are reset before the regions are freed. The caller's window region
            // is then selected back, so later drawing on hDC is clipped as before.
            WIN32.SetWindowOrgEx(hDC, 0, 0, IntPtr.Zero);
            WIN32.SelectClipRgn(hDC, IntPtr.Zero);
            WIN32.SelectObject(hDC, hAknaRegioon);

            WIN32.DeleteObject(hAsendiRegioon);
            WIN32.DeleteObject(hNovoRegioon);
        }

        /// <summary>
        /// Copies paragraphs and elements into fresh lists, so the copy never shares them with this
        /// box; other fields come from MemberwiseClone as they are. The new elements are not sized
        /// and no layout runs, so Säti(int) or Suumi must be called on the copy before drawing it.
        /// </summary>
        public object Clone()
        {
            object cln = this.MemberwiseClone();
            ELTBOKS elCLN = cln as ELTBOKS;

            elCLN.m_arrTPARAGRAAF = new List<TPARAGRAAF>();
            elCLN.m_arrTRIDA = new List<TRIDA>();

            for (int i = 0; i < m_arrTPARAGRAAF.Count; i++)
            {
                TPARAGRAAF ph = m_arrTPARAGRAAF[i];
                TPARAGRAAF p = new TPARAGRAAF();
                p.m_Joondus = ph.m_Joondus;

                for (int j = 0; j < ph.m_arrELEMENT.Count; j++)
                {
                    TELEMENT el = ph.m_arrELEMENT[j];
                    if (el.GetType() == typeof(TELMÄRK))
                    {
                        TELMÄRK elNew = new TELMÄRK();
                        elNew.m_sMärk = (el as TELMÄRK).m_sMärk;
                        elNew.m_KIRI = (TKIRI)el.m_KIRI.Clone();
                        p.m_arrELEMENT.Add(elNew);
                    }
                    else if (el.GetType() == typeof(TELTAB))
                    {
                        TELTAB elNew = new TELTAB();
                        elNew.m_KIRI = (TKIRI)el.m_KIRI.Clone();
                        p.m_arrELEMENT.Add(elNew);
                    }
                    else if (el.GetType() == typeof(TELENTER))
                    {
                        TELENTER elNew = new TELENTER();
                        elNew.m_KIRI = (TKIRI)el.m_KIRI.Clone();
                        p.m_arrELEMENT.Add(elNew);
                    }
                }

                elCLN.m_arrTPARAGRAAF.Add(p);

                TRIDA r = new TRIDA();
                r.m_PARAGRAAF = p;
                elCLN.m_arrTRIDA.Add(r);
            }

            return cln;
        }

        public void SätiSisust(string str, int nSuum)
        {
            // Reads the form TooSisu writes, split on the first character of ERA.g_strINF. The
            // first eight parts are numbers plus the wrap mode by enum name; the ninth is the
            // text.
            string[] arr = str.Split(new char[] { ERA.g_strINF[0] });
            SätiX(int.Parse(arr[0]));
            SätiY(int.Parse(arr[1]));
            SätiLaius(int.Parse(arr[2]));
            SätiKõrgus(int.Parse(arr[3]));
            m_TÄIDIS.SätiÄär(int.Parse(arr[4]));
            m_SERV.SätiÄär(int.Parse(arr[5]));
            m_nServVärv = int.Parse(arr[6]);
            m_MÄHKIMINE = (MÄHKIMINE)Enum.Parse(typeof(MÄHKIMINE), arr[7]);

            string strTXT = arr[8];

            m_arrTPARAGRAAF.Clear();
            m_arrTRIDA.Clear();

            TPARAGRAAF p = null;

            // Scans the text one character at a time. A paragraph marker closes the previous
            // paragraph and reads exactly one alignment digit after it, which Enum.Parse turns
            // into the numeric alignment value.
            for (int i = 0; i < strTXT.Length; i++)
            {
                if (strTXT[i] == ERA.g_strTPAR[0])
                {
                    if (p != null)
                        m_arrTPARAGRAAF.Add(p);

                    p = new TPARAGRAAF();
                    p.m_Joondus = (TPARAGRAAF.HoriJoondus)Enum.Parse(typeof(TPARAGRAAF.HoriJoondus), strTXT[i + 1].ToString());
                }
                else if (strTXT[i] == ERA.g_strTEL[0])
                {
                    // The kind digit after the element marker is 1 for a character, 2 for a tab
                    // and 3 for a paragraph end. For a character, five digits hold its code, e.g.
                    // "00065" gives 'A', and the TKIRI string runs from there to the next end
                    // marker.
                    if (strTXT[i + 1] == '1')
                    {
                        TELMÄRK elM = new TELMÄRK();
                        elM.m_sMärk = (char)int.Parse(strTXT.Substring(i + 2, 5));
                        int niND = strTXT.IndexOf(ERA.g_strTALA[0], i + 7);
                        string strSõne = strTXT.Substring(i + 7, niND - (i + 7));
                        elM.m_KIRI = new TKIRI();
                        elM.m_KIRI.SätiSõnest(strSõne);
                        elM.ArvutaSuurus(nSuum);
                        p.m_arrELEMENT.Add(elM);
                    }
                    else if (strTXT[i + 1] == '2')
                    {
                        TELTAB el = new TELTAB();
                        int niND = strTXT.IndexOf(ERA.g_strTALA[0], i + 2);
                        string strSõne = strTXT.Substring(i + 2, niND - (i + 2));
                        el.m_KIRI = new TKIRI();
                        el.m_KIRI.SätiSõnest(strSõne);
                        el.ArvutaSuurus(nSuum);
                        p.m_arrELEMENT.Add(el);
                    }
                    else if (strTXT[i + 1] == '3')
                    {
                        TELENTER el = new TELENTER();
                        int niND = strTXT.IndexOf(ERA.g_strTALA[0], i + 2);
                        string strSõne = strTXT.Substring(i + 2, niND - (i + 2));
                        el.m_KIRI = new TKIRI();
                        el.m_KIRI.SätiSõnest(strSõne);
                        el.ArvutaSuurus(nSuum);
                        p.m_arrELEMENT.Add(el);
                    }
                }
            }

            // The last paragraph has no following marker to close it, so it is added here. Rows
            // are then seeded one per paragraph and laid out.
            if (p != null)
                m_arrTPARAGRAAF.Add(p);

            for (int i = 0; i < m_arrTPARAGRAAF.Count; i++)
            {
                TRIDA r = new TRIDA();
                r.m_PARAGRAAF = m_arrTPARAGRAAF[i];
                m_arrTRIDA.Add(r);
            }

            ReastaElemendid(nSuum);
        }

        public string TooSisu()
        {
            // Writes position, size, padding and border edges, border colour and wrap mode at zoom
            // 100, each followed by the separator. Then each paragraph is written as marker plus
            // alignment number, and each element as marker, kind digit, data and end marker.
            string str = "";
            str += TooX(100).ToString() + ERA.g_strINF +
                TooY(100).ToString() + ERA.g_strINF +
                TooLaius(100).ToString() + ERA.g_strINF +
                TooKõrgus(100).ToString() + ERA.g_strINF +
                m_TÄIDIS.TooÄär(100).ToString() + ERA.g_strINF +
                m_SERV.TooÄär(100).ToString() + ERA.g_strINF +
                m_nServVärv.ToString() + ERA.g_strINF +
                m_MÄHKIMINE.ToString() + ERA.g_strINF;

            for (int i = 0; i < m_arrTPARAGRAAF.Count; i++)
            {
                TPARAGRAAF ph = m_arrTPARAGRAAF[i];
                str += ERA.g_strTPAR;
                str += ((int)ph.m_Joondus).ToString();

                for (int j = 0; j < ph.m_arrELEMENT.Count; j++)
                {
                    TELEMENT el = ph.m_arrELEMENT[j];
                    if (el.GetType() == typeof(TELMÄRK))
                    {
                        str += ERA.g_strTEL;
                        str += "1";

                        TELMÄRK elM = el as TELMÄRK;
                        // The character code is left-padded to five digits because the reader
                        // takes a fixed five. Any char value up to 65535 fits, e.g. 65 becomes
                        // "00065".
                        int n = (el as TELMÄRK).m_sMärk;
                        string strZERO = new string('0', 5 - n.ToString().Length);
                        string strN = strZERO + n.ToString();
                        str += strN;
                        str += elM.m_KIRI.TooSõne();

                        str += ERA.g_strTALA;
                    }
                    else if (el.GetType() == typeof(TELTAB))
                    {
                        str += ERA.g_strTEL;
                        str += "2";

                        TELTAB elT = el as TELTAB;
                        str += elT.m_KIRI.TooSõne();

                        str += ERA.g_strTALA;
                    }
                    else if (el.GetType() == typeof(TELENTER))
                    {
                        str += ERA.g_strTEL;
                        str += "3";

                        TELENTER elT = el as TELENTER;
                        str += elT.m_KIRI.TooSõne();

                        str += ERA.g_strTALA;
                    }
                }
            }

            return str;
        }

        /// <summary>
        /// Fits the box to its laid-out rows: height is the sum of row heights and width is the
        /// widest row, both at the current zoom. They are scaled back to zoom 100 before
        /// ArvutaSuurus adds border and padding. At zoom 200, rows 30 and 30 high and 120 and 160
        /// wide give 80 by 30. The integer division truncates, and a zoom of 0 throws
        /// DivideByZeroException.
        /// </summary>
        public void AutoSuurus(int nSuum)
        {
            Size s = new Size(0, 0);
            for (int i = 0; i < m_arrTRIDA.Count; i++)
            {
                TRIDA r = m_arrTRIDA[i];
                s.Height += r.m_nKõrgus;
                if (s.Width < r.m_nLaius)
                    s.Width = r.m_nLaius;
            }

            ArvutaSuurus(s.Width * 100 / nSuum, s.Height * 100 / nSuum);
        }
    }
}
