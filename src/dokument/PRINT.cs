using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using EvtaRix.dokument.element;

namespace EvtaRix.dokument
{
    /// <summary>
    /// Prints a document: a copy of its paragraphs is laid out at the printable width and zoom,
    /// its rows are split into pages no taller than the printable height (a row is never cut; a
    /// row taller than a page gets a page of its own), and each page is drawn with the elements'
    /// own drawing code, inside the margins.
    /// </summary>
    public class PRINT
    {
        private List<PARAGRAAF> m_arrPARAGRAAF = new List<PARAGRAAF>();
        private List<RIDA> m_arrRIDA = new List<RIDA>();
        private List<List<RIDA>> m_arrLEHT = new List<List<RIDA>>();
        private Margins m_cVeerised;
        private int m_nSuum;

        /// <summary>
        /// Lays the copy out and splits it into pages; returns the number of the last page,
        /// counted from 0.
        /// </summary>
        public int TeeKoopiaSäti(List<PARAGRAAF> arrPARAGRAAF, int nLaius, int nKõrgus, Margins cVeerised, int nSuum)
        {
            m_cVeerised = cVeerised;
            m_nSuum = nSuum;
            int nKursor = 0, nShiftKursor = 0;
            new KOOPIA("", arrPARAGRAAF, 0, 0).UuendaDokument(m_arrPARAGRAAF, m_arrRIDA, nSuum, ref nKursor, ref nShiftKursor);

            // As DokÜmbris.ReastaElemendid: tables are laid out inside first, then measured.
            foreach (PARAGRAAF cPar in m_arrPARAGRAAF)
            {
                foreach (ELEMENT cEl in cPar.m_arrELEMENT)
                {
                    if (cEl.GetType() == typeof(ELTABEL))
                    {
                        (cEl as ELTABEL).ReastaElemendid(nSuum);
                        cPar.ReastaRead(m_arrRIDA, nLaius, nSuum, m_arrPARAGRAAF);
                        (cEl as ELTABEL).ArvutaLahtriteKõrgused(nSuum);
                        (cEl as ELTABEL).ArvutaSuurus(nSuum);
                    }
                }
                cPar.ReastaRead(m_arrRIDA, nLaius, nSuum, m_arrPARAGRAAF);
            }

            m_arrLEHT.Clear();
            int nY = 0;
            foreach (RIDA cRida in m_arrRIDA)
            {
                if (m_arrLEHT.Count == 0 || (nY + cRida.m_nKõrgus > nKõrgus && m_arrLEHT[m_arrLEHT.Count - 1].Count > 0))
                {
                    m_arrLEHT.Add(new List<RIDA>());
                    nY = 0;
                }
                m_arrLEHT[m_arrLEHT.Count - 1].Add(cRida);
                nY += cRida.m_nKõrgus;
            }
            return m_arrLEHT.Count - 1;
        }

        /// <summary>
        /// Draws page nLeht: objects behind the text, then list markers, text, tables and inline
        /// objects, then objects in front, as the document view does, with nothing selected.
        /// </summary>
        public void PrindiLeht(Graphics g, int nLeht, int nLaius, int nKõrgus)
        {
            IntPtr hDC = g.GetHdc();
            IntPtr hLõige = WIN32.CreateRectRgn(m_cVeerised.Left, m_cVeerised.Top, m_cVeerised.Left + nLaius, m_cVeerised.Top + nKõrgus);
            WIN32.SelectObject(hDC, hLõige);

            for (int nKiht = 0; nKiht < 3; nKiht++)
            {
                int nY = m_cVeerised.Top, i = 0;
                foreach (RIDA cRida in m_arrLEHT[nLeht])
                {
                    Point p = new Point(m_cVeerised.Left, nY);
                    if (nKiht == 1 && cRida.m_bEsirida && cRida.m_PARAGRAAF.m_LOEND != null)
                    {
                        Font cFont = cRida.m_PARAGRAAF.m_LOEND.m_KIRI.TooKiri(m_nSuum, true);
                        IntPtr hFont = cFont.ToHfont();
                        IntPtr hVanaFont = WIN32.SelectObject(hDC, hFont);
                        if (cRida.m_PARAGRAAF.m_LOEND.GetType() == typeof(LDNUMBER))
                            (cRida.m_PARAGRAAF.m_LOEND as LDNUMBER).Joonista(hDC, p);
                        else if (cRida.m_PARAGRAAF.m_LOEND.GetType() == typeof(LDTÄPP))
                            (cRida.m_PARAGRAAF.m_LOEND as LDTÄPP).Joonista(hDC, p);
                        WIN32.SelectObject(hDC, hVanaFont);
                        WIN32.DeleteObject(hFont);
                        cFont.Dispose();
                    }
                    foreach (ELEMENT e in cRida.m_arrELEMENT)
                    {
                        if (Kiht(e) == nKiht)
                            Joonista(e, cRida, p, hDC, hLõige, ref i);
                    }
                    nY += cRida.m_nKõrgus;
                }
            }

            WIN32.SelectClipRgn(hDC, IntPtr.Zero);
            WIN32.DeleteObject(hLõige);
            g.ReleaseHdc();
        }

        /// <summary>
        /// 0 for objects behind the text, 2 for objects in front of it, 1 for the rest.
        /// </summary>
        private static int Kiht(ELEMENT e)
        {
            if (e is OBJEKT && (e as OBJEKT).m_MÄHKIMINE != OBJEKT.MÄHKIMINE.Reale)
                return (e as OBJEKT).m_MÄHKIMINE == OBJEKT.MÄHKIMINE.Taha ? 0 : 2;
            if (e.GetType() == typeof(ELKUJUND))
                return (e as ELKUJUND).m_MÄHKIMINE == ELKUJUND.MÄHKIMINE.Taha ? 0 : 2;
            return 1;
        }

        private void Joonista(ELEMENT e, RIDA r, Point p, IntPtr hDC, IntPtr hLõige, ref int i)
        {
            bool bUjuv = Kiht(e) != 1;
            if (e.GetType() == typeof(ELMÄRK))
                (e as ELMÄRK).Joonista(p, hDC, r.m_nTõus, r.m_nKõrgus, r.m_nTekstiKõrgus, false, m_nSuum);
            else if (e.GetType() == typeof(ELENTER))
                (e as ELENTER).Joonista(p, hDC, r.m_nKõrgus, r.m_nTekstiKõrgus, false, r.m_nTõus, m_nSuum, false);
            else if (e.GetType() == typeof(ELTAB))
                (e as ELTAB).Joonista(p, hDC, r.m_nKõrgus, r.m_nTekstiKõrgus, false, false, hLõige, m_nSuum);
            else if (e.GetType() == typeof(ELTABEL))
                (e as ELTABEL).Joonista(p, hDC, false, m_nSuum, ref i, 0, 0, hLõige, false, -1, -1, false);
            else if (e.GetType() == typeof(ELPILT))
                (e as ELPILT).Joonista(p, hDC, r.m_nKõrgus, false, m_nSuum, bUjuv);
            else if (e.GetType() == typeof(ELVALEM))
                (e as ELVALEM).Joonista(p, hDC, r.m_nKõrgus, false, m_nSuum, bUjuv, hLõige);
            else if (e.GetType() == typeof(ELJOONIS))
                (e as ELJOONIS).Joonista(p, hDC, r.m_nKõrgus, false, m_nSuum, bUjuv, hLõige);
            else if (e.GetType() == typeof(ELTBOKS))
                (e as ELTBOKS).Joonista(p, hDC, r.m_nKõrgus, false, m_nSuum, bUjuv, hLõige);
            else if (e.GetType() == typeof(ELPEALDIS))
                (e as ELPEALDIS).Joonista(p, hDC, r.m_nKõrgus, false, m_nSuum, bUjuv, hLõige);
            else if (e.GetType() == typeof(ELKUJUND))
                (e as ELKUJUND).Joonista(p, hDC, r.m_nKõrgus, false, m_nSuum, hLõige);
        }
    }
}
