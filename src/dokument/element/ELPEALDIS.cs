/*
 * Holds a caption as paragraphs of signs and paragraph ends, plus a row list rebuilt from them.
 * Säti measures the elements at a zoom, starts one row per paragraph and lays the rows out in the
 * inner width, the outer width less the border and padding bands. AutoSuurus then fits the outer
 * size to those rows. TooSisu and SätiSisust write and read geometry and text as one string. Clone
 * copies paragraphs without measuring them, so Säti must follow it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using EvtaRix.boks.pealdis;
using EvtaRix.objekt;

namespace EvtaRix.dokument.element
{
    /// <summary>
    /// Caption: an object holding the paragraphs of the caption box (boks/pealdis), laid out one
    /// row per paragraph and drawn inside the padding and border bands.
    /// </summary>
    public class ELPEALDIS : OBJEKT, ICloneable
    {
        /// <summary>
        /// The caption's text. Säti, Clone and SätiSisust replace or refill it, and every rebuild
        /// of m_arrPRIDA starts from it.
        /// </summary>
        public List<PPARAGRAAF> m_arrPPARAGRAAF;

        private List<PRIDA> m_arrPRIDA;

        /// <summary>
        /// A new caption holds one paragraph with one line break, like a new caption box.
        /// </summary>
        public ELPEALDIS(int nSuum)
        {
            m_arrPPARAGRAAF = new List<PPARAGRAAF>();
            m_arrPRIDA = new List<PRIDA>();

            PELENTER elENTER = new PELENTER();
            elENTER.ArvutaSuurus(nSuum);
            PPARAGRAAF ph = new PPARAGRAAF();
            ph.m_arrELEMENT.Add(elENTER);
            m_arrPPARAGRAAF.Add(ph);
            PRIDA rea = new PRIDA();
            rea.m_PARAGRAAF = ph;
            m_arrPRIDA.Add(rea);
            // The row is laid out at width 0 here; ReastaElemendid later lays rows out at the
            // inner width.
            ph.ReastaRead(m_arrPRIDA, 0);
        }

        /// <summary>
        /// nLaius and nKõrgus are content sizes at zoom 100, and the bands are added at zoom 100:
        /// content 120 wide with border 2 and padding 6 in TooLaius(100) gives an outer width of
        /// 128.
        /// </summary>
        public void ArvutaSuurus(int nLaius, int nKõrgus)
        {
            SätiLaius(nLaius + m_SERV.TooLaius(100) + m_TÄIDIS.TooLaius(100));
            SätiKõrgus(nKõrgus + m_SERV.TooKõrgus(100) + m_TÄIDIS.TooKõrgus(100));
            m_nTõus = 0;
        }

        /// <summary>
        /// Deep-copies the given paragraphs, so the caption box's lists and fonts are not shared.
        /// </summary>
        public void Säti(List<PPARAGRAAF> arrPARAGRAAF, int nSuum)
        {
            m_arrPPARAGRAAF = Kopeeri(arrPARAGRAAF);
            Säti(nSuum);
        }

        /// <summary>
        /// Keeps the paragraphs, measures every element at nSuum and rebuilds all rows.
        /// </summary>
        public void Säti(int nSuum)
        {
            m_arrPRIDA.Clear();
            foreach (PPARAGRAAF ph in m_arrPPARAGRAAF)
            {
                foreach (PELEMENT el in ph.m_arrELEMENT)
                {
                    if (el.GetType() == typeof(PELMÄRK))
                        (el as PELMÄRK).ArvutaSuurus(nSuum);
                    else if (el.GetType() == typeof(PELENTER))
                        (el as PELENTER).ArvutaSuurus(nSuum);
                }
                PRIDA r = new PRIDA();
                r.m_PARAGRAAF = ph;
                m_arrPRIDA.Add(r);
            }
            ReastaElemendid(nSuum);
        }

        public void Suumi(int nSuum)
        {
            Säti(nSuum);
        }

        public void ReastaElemendid(int nSuum)
        {
            // Every paragraph lays out into the shared row list at the inner width at nSuum: an
            // outer width of 200 with bands of 4 and 10 leaves 186.
            foreach (PPARAGRAAF ph in m_arrPPARAGRAAF)
                ph.ReastaRead(m_arrPRIDA, TooLaius(nSuum) - (m_SERV.TooLaius(nSuum) + m_TÄIDIS.TooLaius(nSuum)));
        }

        /// <summary>
        /// The rows must already be laid out: their summed height and widest row become the
        /// content size, which is passed on unzoomed.
        /// </summary>
        public void AutoSuurus(int nSuum)
        {
            Size s = new Size(0, 0);
            foreach (PRIDA r in m_arrPRIDA)
            {
                s.Height += r.m_nKõrgus;
                if (s.Width < r.m_nLaius)
                    s.Width = r.m_nLaius;
            }
            // Row sizes are at nSuum, so they are unzoomed before ArvutaSuurus adds the bands. At
            // zoom 150, rows 300 wide and 60 high in total give 200 and 40, and integer division
            // truncates. The width changed, so the rows are laid out again.
            ArvutaSuurus(s.Width * 100 / nSuum, s.Height * 100 / nSuum);
            ReastaElemendid(nSuum);
        }

        public void Joonista(Point pt, IntPtr hDC, int nReaKõrgus, bool bValitud, int nSuum, bool bUjuv, IntPtr hAknaRegioon)
        {
            // pt moves to the content's top left: the object's position plus one edge of border
            // and one of padding.
            pt.Offset(TooX(nSuum) + m_SERV.TooÄär(nSuum) + m_TÄIDIS.TooÄär(nSuum),
                TooY(nSuum) + m_SERV.TooÄär(nSuum) + m_TÄIDIS.TooÄär(nSuum));
            // An inline object stands on the bottom of its row: in a row 30 high, an object 20
            // high moves down 10. Floating objects keep their own Y.
            if (!bUjuv)
                pt.Offset(0, nReaKõrgus - TooKõrgus(nSuum));

            Size cSisu = new Size(TooLaius(nSuum) - (m_SERV.TooLaius(nSuum) + m_TÄIDIS.TooLaius(nSuum)),
                TooKõrgus(nSuum) - (m_SERV.TooKõrgus(nSuum) + m_TÄIDIS.TooKõrgus(nSuum)));
            // The content area is painted in the system window colour, and the brush is deleted
            // right after use.
            IntPtr hBrush = WIN32.CreateSolidBrush(ColorTranslator.ToWin32(SystemColors.Window));
            WIN32.RECT r = new WIN32.RECT(new Rectangle(pt, cSisu));
            WIN32.FillRect(hDC, ref r, hBrush);
            WIN32.DeleteObject(hBrush);

            // With the window origin at -pt, logical (0,0) lands on pt, so rows are drawn from y =
            // 0 with no further offset.
            WIN32.SetWindowOrgEx(hDC, -pt.X, -pt.Y, IntPtr.Zero);
            JoonistaServObjekt(hDC, new Rectangle(0, 0, TooLaius(nSuum), TooKõrgus(nSuum)), nSuum);

            // The text is clipped to the inner area inside the window region.
            IntPtr hSisuRegioon = WIN32.CreateRectRgn(pt.X, pt.Y, pt.X + cSisu.Width, pt.Y + cSisu.Height);
            // This empty region exists only as CombineRgn's target. The clip is the window region
            // intersected with the content area, both in device coordinates, which the window
            // origin does not move.
            IntPtr hLõigeRegioon = WIN32.CreateRectRgn(0, 0, 0, 0);
            WIN32.CombineRgn(hLõigeRegioon, hAknaRegioon, hSisuRegioon, (int)WIN32.CombineRgnStyles.RGN_AND);
            WIN32.SelectObject(hDC, hLõigeRegioon);

            // Rows stack downward by their heights, and each element in a row gets the row's start
            // point (0, y).
            int y = 0;
            foreach (PRIDA rida in m_arrPRIDA)
            {
                foreach (PELEMENT el in rida.m_arrELEMENT)
                {
                    Point p = new Point(0, y);
                    if (el.GetType() == typeof(PELMÄRK))
                        (el as PELMÄRK).Joonista(p, hDC, rida.m_nTõus, rida.m_nKõrgus, false, nSuum);
                    else if (el.GetType() == typeof(PELENTER))
                        (el as PELENTER).Joonista(p, hDC, rida.m_nKõrgus, false);
                }
                y += rida.m_nKõrgus;
            }

            if (bValitud)
                WIN32.PatBlt(hDC, 0, 0, TooLaius(nSuum), TooKõrgus(nSuum), WIN32.TernaryRasterOperations.PATINVERT);

            // The origin returns to 0, the window region is selected as clip again, and the two
            // regions made here are deleted.
            WIN32.SetWindowOrgEx(hDC, 0, 0, IntPtr.Zero);
            WIN32.SelectClipRgn(hDC, IntPtr.Zero);
            WIN32.SelectObject(hDC, hAknaRegioon);
            WIN32.DeleteObject(hSisuRegioon);
            WIN32.DeleteObject(hLõigeRegioon);
        }

        /// <summary>
        /// Element sizes are not measured here, so the caller runs Säti(nSuum) before the clone
        /// is laid out or drawn.
        /// </summary>
        public object Clone()
        {
            // The paragraphs are deep-copied and new rows are started, one per paragraph and not
            // yet laid out, so the clone shares no text or rows with this caption.
            ELPEALDIS c = (ELPEALDIS)MemberwiseClone();
            c.m_arrPPARAGRAAF = Kopeeri(m_arrPPARAGRAAF);
            c.m_arrPRIDA = new List<PRIDA>();
            foreach (PPARAGRAAF ph in c.m_arrPPARAGRAAF)
            {
                PRIDA r = new PRIDA();
                r.m_PARAGRAAF = ph;
                c.m_arrPRIDA.Add(r);
            }
            return c;
        }

        private static List<PPARAGRAAF> Kopeeri(List<PPARAGRAAF> arrPARAGRAAF)
        {
            List<PPARAGRAAF> arr = new List<PPARAGRAAF>();
            foreach (PPARAGRAAF ph in arrPARAGRAAF)
            {
                PPARAGRAAF p = new PPARAGRAAF();
                p.m_Joondus = ph.m_Joondus;
                foreach (PELEMENT el in ph.m_arrELEMENT)
                {
                    PELEMENT elNew;
                    // Alignment, signs and fonts are copied; any element that is neither a sign
                    // nor a paragraph end is skipped by continue.
                    if (el.GetType() == typeof(PELMÄRK))
                        elNew = new PELMÄRK { m_sMärk = (el as PELMÄRK).m_sMärk };
                    else if (el.GetType() == typeof(PELENTER))
                        elNew = new PELENTER();
                    else
                        continue;
                    elNew.m_KIRI = (PKIRI)el.m_KIRI.Clone();
                    p.m_arrELEMENT.Add(elNew);
                }
                arr.Add(p);
            }
            return arr;
        }

        /// <summary>
        /// Geometry at zoom 100, bands, border colour and wrap mode, each ended by g_strINF, then
        /// the text in the form ELTBOKS writes: g_strTPAR and the alignment digit start a
        /// paragraph, g_strTEL starts an element ('1' and five digits of the character code for
        /// a sign, '3' for a paragraph end), its font string follows and g_strTALA ends it.
        /// </summary>
        public string TooSisu()
        {
            // Eight fields at zoom 100 come first, each followed by g_strINF. The text follows
            // them, and SätiSisust reads it as the ninth field.
            string str = TooX(100).ToString() + ERA.g_strINF +
                TooY(100).ToString() + ERA.g_strINF +
                TooLaius(100).ToString() + ERA.g_strINF +
                TooKõrgus(100).ToString() + ERA.g_strINF +
                m_TÄIDIS.TooÄär(100).ToString() + ERA.g_strINF +
                m_SERV.TooÄär(100).ToString() + ERA.g_strINF +
                m_nServVärv.ToString() + ERA.g_strINF +
                m_MÄHKIMINE.ToString() + ERA.g_strINF;

            foreach (PPARAGRAAF ph in m_arrPPARAGRAAF)
            {
                str += ERA.g_strTPAR + ((int)ph.m_Joondus).ToString();
                foreach (PELEMENT el in ph.m_arrELEMENT)
                {
                    if (el.GetType() == typeof(PELMÄRK))
                        str += ERA.g_strTEL + "1" + ((int)(el as PELMÄRK).m_sMärk).ToString("00000");
                    else if (el.GetType() == typeof(PELENTER))
                        str += ERA.g_strTEL + "3";
                    else
                        continue;
                    str += el.m_KIRI.TooSõne() + ERA.g_strTALA;
                }
            }
            return str;
        }

        public void SätiSisust(string str, int nSuum)
        {
            string[] arr = str.Split(ERA.g_strINF[0]);
            SätiX(int.Parse(arr[0]));
            SätiY(int.Parse(arr[1]));
            SätiLaius(int.Parse(arr[2]));
            SätiKõrgus(int.Parse(arr[3]));
            m_TÄIDIS.SätiÄär(int.Parse(arr[4]));
            m_SERV.SätiÄär(int.Parse(arr[5]));
            m_nServVärv = int.Parse(arr[6]);
            m_MÄHKIMINE = (MÄHKIMINE)Enum.Parse(typeof(MÄHKIMINE), arr[7]);

            string strTXT = arr[8];
            m_arrPPARAGRAAF.Clear();
            PPARAGRAAF p = null;
            // The text is scanned one character at a time. g_strTPAR starts a paragraph whose
            // alignment is the next character, g_strTEL starts an element in the current
            // paragraph, and every other character is passed over.
            for (int i = 0; i < strTXT.Length; i++)
            {
                if (strTXT[i] == ERA.g_strTPAR[0])
                {
                    p = new PPARAGRAAF();
                    p.m_Joondus = (PPARAGRAAF.HoriJoondus)int.Parse(strTXT[i + 1].ToString());
                    m_arrPPARAGRAAF.Add(p);
                }
                else if (strTXT[i] == ERA.g_strTEL[0])
                {
                    PELEMENT el;
                    int nAlgus;
                    // For a sign, the code is the five characters after the '1' and the font
                    // starts 7 past the marker; otherwise the font starts 2 past it.
                    if (strTXT[i + 1] == '1')
                    {
                        el = new PELMÄRK { m_sMärk = (char)int.Parse(strTXT.Substring(i + 2, 5)) };
                        nAlgus = i + 7;
                    }
                    else
                    {
                        el = new PELENTER();
                        nAlgus = i + 2;
                    }
                    // The font string runs to the next g_strTALA; i jumps there, so the loop
                    // resumes after the element.
                    int nLõpp = strTXT.IndexOf(ERA.g_strTALA[0], nAlgus);
                    el.m_KIRI = new PKIRI();
                    el.m_KIRI.SätiSõnest(strTXT.Substring(nAlgus, nLõpp - nAlgus));
                    p.m_arrELEMENT.Add(el);
                    i = nLõpp;
                }
            }
            Säti(nSuum);
        }
    }
}
