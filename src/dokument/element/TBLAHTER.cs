/*
 * Keeps the content of one cell of an ELTABEL and implements its editing, drawing, hit-testing,
 * clipboard, search, save and load. The content is a list of paragraphs of elements, and
 * PARAGRAAF.ReastaRead wraps those paragraphs into the RIDA lines of m_arrRIDA. Every operation
 * walks the elements in paragraph or line order and adds one to a ref counter per element. It
 * recurses into a nested ELTABEL right after counting it, so one counter value names one element
 * anywhere in the nesting, and cursor, shift cursor and selection bounds are such values. An edit
 * changes a paragraph's element list, re-wraps that paragraph at the cell's zoomed width minus
 * 5*nSuum/100, and then has the owning table recompute its cell heights and size. Sizes scale as
 * value*nSuum/100, and drawing and hit-testing start 3*nSuum/100 pixels in from the cell's corner.
 */
namespace EvtaRix.dokument.element
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using EvtaRix.objekt;
    using EvtaRix.boks.pealdis;
    
    public class TBLAHTER
    {
        /// <summary>
        /// Set by the constructor together with m_nRida below; Salvesta writes both first in the
        /// cell header and Ava restores them from it.
        /// </summary>
        public int m_nVeerg;
        public int m_nRida;
        /// <summary>
        /// Width at zoom 100. TooLaius scales it to the current zoom, while Salvesta and Ava store
        /// and read it unscaled.
        /// </summary>
        private int m_nLaius;
        /// <summary>
        /// Zoomed height: set by ArvutaKõrgus, or read back by Ava. Edits and ReastaElemendid leave
        /// it unchanged.
        /// </summary>
        public int m_nKõrgus;
        /// <summary>
        /// Content in document order. Editing, formatting, clipboard, search and saving walk these
        /// paragraphs rather than the lines.
        /// </summary>
        public List<PARAGRAAF> m_arrPARAGRAAF;
        /// <summary>
        /// Lines built from the paragraphs by ReastaRead, each pointing back to its paragraph
        /// through m_PARAGRAAF. Drawing, hit-testing, Home/End and positioning walk this list, so
        /// they reflect the last re-wrap.
        /// </summary>
        private List<RIDA> m_arrRIDA;
        /// <summary>
        /// Owning table. After an edit in this cell re-wraps a paragraph, this table recomputes its
        /// cell heights and then its size.
        /// </summary>
        public ELTABEL m_TABEL;
        public int m_nAlgusIndeks;
    
        /// <summary>
        /// Builds an empty cell: one paragraph holding one ELENTER, laid out into one line, then
        /// measured. LooEnter must run before ArvutaKõrgus, because the height is summed from the
        /// lines LooEnter creates.
        /// </summary>
        public TBLAHTER(int nVeerg, int nRida, int nLaius, int nSuum, ELTABEL TABEL)
        {
            m_nVeerg = nVeerg;
            m_nRida = nRida;
            m_nLaius = nLaius;
            m_nKõrgus = 0;
            m_TABEL = TABEL;
            m_nAlgusIndeks = 0;
    
            m_arrPARAGRAAF = new List<PARAGRAAF>();
            m_arrRIDA = new List<RIDA>();
    
            LooEnter(nSuum);
            ArvutaKõrgus(nSuum);
        }
    
        public void SätiLaius(int nUusLaius)
        {
            m_nLaius = nUusLaius;
        }
    
        /// <summary>
        /// Scales the stored width by the zoom percent with integer division, so width 101 at nSuum
        /// 50 gives 5050/100 = 50. Content wraps at this value minus 5*nSuum/100: at nSuum 100 a
        /// 200-pixel cell wraps text at 195.
        /// </summary>
        public int TooLaius(int nSuum)
        {
            return (m_nLaius * nSuum / 100);
        }
    
        /// <summary>
        /// Gives the cell one element, an ELENTER, which a cursor counter can land on. The same
        /// element object goes into both the paragraph and the first line, and ReastaRead then lays
        /// it out at the cell's wrap width.
        /// </summary>
        private void LooEnter(int nSuum)
        {
            ELENTER EL = new ELENTER();
            EL.ArvutaSuurus(nSuum);
            PARAGRAAF PAR = new PARAGRAAF();
            PAR.m_arrELEMENT.Add(EL);
            m_arrPARAGRAAF.Add(PAR);
            RIDA RD = new RIDA();
            RD.m_PARAGRAAF = PAR;
            RD.m_arrELEMENT.Add(EL);
            m_arrRIDA.Add(RD);
    
            PAR.ReastaRead(m_arrRIDA, TooLaius(nSuum) - (5 * nSuum / 100), nSuum, m_arrPARAGRAAF, this);
        }
    
        /// <summary>
        /// Height is the sum of the line heights plus 4*nSuum/100. Lines of 20 and 25 at nSuum 100
        /// give 45 + 4 = 49, and at nSuum 50 the padding is 2. It reads m_arrRIDA, so it reflects
        /// the last re-wrap.
        /// </summary>
        public void ArvutaKõrgus(int nSuum)
        {
            int nKõrgus = 0;
            for (int i = 0; i < m_arrRIDA.Count; i++)
            {
                nKõrgus += m_arrRIDA[i].m_nKõrgus;
            }
            m_nKõrgus = nKõrgus + (4 * nSuum / 100);
        }
    
        /// <summary>
        /// Only advances the counter, by one for each element of the cell including the contents of
        /// nested tables. The first and third drawing passes call the ELTABEL version of this to
        /// skip a table's contents so that later counters stay aligned.
        /// </summary>
        public void TooMaksKursor(ref int nElemendiLoendur)
        {
            for (int i = 0; i < m_arrPARAGRAAF.Count; i++)
            {
                PARAGRAAF PAR = m_arrPARAGRAAF[i];
                for (int j = 0; j < PAR.m_arrELEMENT.Count; j++)
                {
                    ELEMENT EL = PAR.m_arrELEMENT[j];
                    nElemendiLoendur++;
    
                    // GetType equality matches the exact type only, so a class derived from
                    // ELTABEL would be counted but not recursed into. The same holds for every
                    // type test in this class.
                    if (EL.GetType() == typeof(ELTABEL))
                    {
                        (EL as ELTABEL).TooMaksKursor(ref nElemendiLoendur);
                    }
                }
            }
        }
    
        /// <summary>
        /// Draws the text caret when the view is focused and this cell holds the element whose
        /// counter equals nKursor. The caret is drawn at that element's left edge, before it.
        /// </summary>
        public void JoonistaKursor(IntPtr hDC, ref int nElemendiLoendur, int nKursor, Point ptNihe, bool bFookuses, int nSuum)
        {
            // Point is a struct, so this inset and the per-line offsets below change only the
            // local copy. At nSuum 100 the content starts 3 pixels right of and 3 pixels below the
            // cell's corner.
            ptNihe.Offset(3 * nSuum / 100, 3 * nSuum / 100);
            for (int i = 0; i < m_arrRIDA.Count; i++)
            {
                RIDA RD = m_arrRIDA[i];
                for (int j = 0; j < RD.m_arrELEMENT.Count; j++)
                {
                    ELEMENT EL = RD.m_arrELEMENT[j];
    
                    if (bFookuses && nElemendiLoendur == nKursor)
                    {
                        // No caret is drawn on ELPILT, ELTBOKS, ELPEALDIS, ELJOONIS, ELVALEM or
                        // ELKUJUND; JoonistaLahter draws drag handles for those. Characters, tabs,
                        // enters and nested tables do get a caret.
                        if (EL.GetType() != typeof(ELPILT) &&
                            EL.GetType() != typeof(ELTBOKS) &&
                            EL.GetType() != typeof(ELPEALDIS) &&
                            EL.GetType() != typeof(ELJOONIS) &&
                            EL.GetType() != typeof(ELVALEM) &&
                            EL.GetType() != typeof(ELKUJUND))
                        {
                            Point pt = new Point(EL.TooX(nSuum) + ptNihe.X, EL.TooY(nSuum) + ptNihe.Y + (RD.m_nKõrgus - 1));
                            // The pen is created for each caret and deleted only after the
                            // previous pen is selected back, because a GDI object should not be
                            // deleted while still selected into a device context. The caret is two
                            // pixels wide.
                            IntPtr pen = WIN32.CreatePen(WIN32.PenStyle.PS_SOLID, 1, (uint)ColorTranslator.ToWin32(Color.FromArgb(32, 32, 32)));
                            IntPtr penold = WIN32.SelectObject(hDC, pen);
                            WIN32.MoveToEx(hDC, pt.X, pt.Y, IntPtr.Zero);
                            WIN32.LineTo(hDC, pt.X, pt.Y - RD.m_nTekstiKõrgus);
                            WIN32.MoveToEx(hDC, pt.X + 1, pt.Y, IntPtr.Zero);
                            WIN32.LineTo(hDC, pt.X + 1, pt.Y - RD.m_nTekstiKõrgus);
                            WIN32.SelectObject(hDC, penold);
                            WIN32.DeleteObject(pen);
                        }
                    }
    
                    // The counter advances after the caret test and before recursion. A nested
                    // table's own counter therefore comes before every counter of its contents,
                    // the same order used by all walks here.
                    nElemendiLoendur++;
    
                    if (EL.GetType() == typeof(ELTABEL))
                    {
                        (EL as ELTABEL).JoonistaKursor(hDC, ref nElemendiLoendur, nKursor, ptNihe, bFookuses, nSuum);
                    }
                }
                // Moves down to the next line's top. Every line walk in this class accumulates
                // full line heights this way.
                ptNihe.Offset(0, RD.m_nKõrgus);
            }
        }
    
        /// <summary>
        /// Paints the cell in three passes over the lines. Each pass starts from the same counter
        /// and origin, so all three see identical counters. Pass one draws Taha objects; pass two
        /// draws list markers, text, tabs, enters, nested tables and Reale objects; pass three
        /// draws anchor marks and Ette objects, so later passes paint over earlier ones. A counter
        /// c is drawn as selected when n1 &lt;= c &lt; n2: n1 5 and n2 8 select 5, 6 and 7.
        /// </summary>
        public void JoonistaLahter(IntPtr hDC, ref int nElLoendur,
            Point ptNihe, int nSuum, int n1, int n2, IntPtr hAknaRegioon, bool bFookuses, int nKursor, int nShiftKursor, bool bKuvaMärgid)
        {
            ptNihe.Offset(3 * nSuum / 100, 3 * nSuum / 100);
            Point ptÜlemine = ptNihe;
            // Working counter for one pass, reset from nElLoendur before passes two and three.
            int nElementLoendur = nElLoendur;
            for (int i = 0; i < m_arrRIDA.Count; i++)
            {
                RIDA RD = m_arrRIDA[i];
                for (int j = 0; j < RD.m_arrELEMENT.Count; j++)
                {
                    ELEMENT EL = RD.m_arrELEMENT[j];
                    bool bValitud = false;
                    if (nElementLoendur >= n1 && nElementLoendur < n2) { bValitud = true; }
                    // The counter is bumped before the type tests. In this pass a nested table is
                    // not drawn; TooMaksKursor only skips its contents so the counters after it
                    // stay right.
                    nElementLoendur++;
    
                    if (EL.GetType() == typeof(ELPILT))
                    {
                        // The cast to OBJEKT reads the shared wrap field of ELPILT, ELTBOKS,
                        // ELPEALDIS, ELVALEM and ELJOONIS. Only objects in Taha mode are painted
                        // in this first pass.
                        if ((EL as OBJEKT).m_MÄHKIMINE == OBJEKT.MÄHKIMINE.Taha)
                        {
                            (EL as ELPILT).Joonista(ptÜlemine, hDC, RD.m_nKõrgus, bValitud, nSuum, true);
                            // Drag handles appear only on the focused object under the cursor, and
                            // only when nKursor equals nShiftKursor. The counter has already been
                            // incremented, so this element's own counter is nElementLoendur - 1.
                            if (bFookuses && nKursor == nElementLoendur - 1 && nKursor == nShiftKursor)
                            {
                                // In the Taha and Ette branches the handle box is the element's
                                // own position and size from the line top. Unlike the Reale
                                // branches of pass two, it gets no shift toward the line bottom.
                                Point ptObjekt = new Point(EL.TooX(nSuum) + ptÜlemine.X, EL.TooY(nSuum) + ptÜlemine.Y);
                                (EL as ELPILT).JoonistaLohistajad(hDC, new Rectangle(ptObjekt, EL.TooSuurus(nSuum)), hAknaRegioon);
                            }
                        }
                    }
                    else if (EL.GetType() == typeof(ELTBOKS))
                    {
                        if ((EL as OBJEKT).m_MÄHKIMINE == OBJEKT.MÄHKIMINE.Taha)
                        {
                            (EL as ELTBOKS).Joonista(ptÜlemine, hDC, RD.m_nKõrgus, bValitud, nSuum, true, hAknaRegioon);
                            if (bFookuses && nKursor == nElementLoendur - 1 && nKursor == nShiftKursor)
                            {
                                Point ptObjekt = new Point(EL.TooX(nSuum) + ptÜlemine.X, EL.TooY(nSuum) + ptÜlemine.Y);
                                (EL as ELTBOKS).JoonistaLohistajad(hDC, new Rectangle(ptObjekt, EL.TooSuurus(nSuum)), hAknaRegioon);
                            }
                        }
                    }
                    else if (EL.GetType() == typeof(ELPEALDIS))
                    {
                        if ((EL as OBJEKT).m_MÄHKIMINE == OBJEKT.MÄHKIMINE.Taha)
                        {
                            (EL as ELPEALDIS).Joonista(ptÜlemine, hDC, RD.m_nKõrgus, bValitud, nSuum, true, hAknaRegioon);
                            if (bFookuses && nKursor == nElementLoendur - 1 && nKursor == nShiftKursor)
                            {
                                Point ptObjekt = new Point(EL.TooX(nSuum) + ptÜlemine.X, EL.TooY(nSuum) + ptÜlemine.Y);
                                (EL as ELPEALDIS).JoonistaLohistajad(hDC, new Rectangle(ptObjekt, EL.TooSuurus(nSuum)), hAknaRegioon);
                            }
                        }
                    }
                    else if (EL.GetType() == typeof(ELKUJUND))
                    {
                        // ELKUJUND is tested against its own ELKUJUND.MÄHKIMINE enum rather than
                        // OBJEKT.MÄHKIMINE, and its Joonista takes no flag for the back and front
                        // passes.
                        if ((EL as ELKUJUND).m_MÄHKIMINE == ELKUJUND.MÄHKIMINE.Taha)
                        {
                            (EL as ELKUJUND).Joonista(ptÜlemine, hDC, RD.m_nKõrgus, bValitud, nSuum, hAknaRegioon);
                            if (bFookuses && nKursor == nElementLoendur - 1 && nKursor == nShiftKursor)
                            {
                                Point ptObjekt = new Point(EL.TooX(nSuum) + ptÜlemine.X, EL.TooY(nSuum) + ptÜlemine.Y);
                                (EL as ELKUJUND).JoonistaLohistajad(hDC, new Rectangle(ptObjekt, EL.TooSuurus(nSuum)), hAknaRegioon);
                            }
                        }
                    }
                    else if (EL.GetType() == typeof(ELVALEM))
                    {
                        if ((EL as OBJEKT).m_MÄHKIMINE == OBJEKT.MÄHKIMINE.Taha)
                        {
                            (EL as ELVALEM).Joonista(ptÜlemine, hDC, RD.m_nKõrgus, bValitud, nSuum, true, hAknaRegioon);
                            if (bFookuses && nKursor == nElementLoendur - 1 && nKursor == nShiftKursor)
                            {
                                Point ptObjekt = new Point(EL.TooX(nSuum) + ptÜlemine.X, EL.TooY(nSuum) + ptÜlemine.Y);
                                (EL as ELVALEM).JoonistaLohistajad(hDC, new Rectangle(ptObjekt, EL.TooSuurus(nSuum)), hAknaRegioon);
                            }
                        }
                    }
                    else if (EL.GetType() == typeof(ELJOONIS))
                    {
                        if ((EL as OBJEKT).m_MÄHKIMINE == OBJEKT.MÄHKIMINE.Taha)
                        {
                            (EL as ELJOONIS).Joonista(ptÜlemine, hDC, RD.m_nKõrgus, bValitud, nSuum, true, hAknaRegioon);
                            if (bFookuses && nKursor == nElementLoendur - 1 && nKursor == nShiftKursor)
                            {
                                Point ptObjekt = new Point(EL.TooX(nSuum) + ptÜlemine.X, EL.TooY(nSuum) + ptÜlemine.Y);
                                (EL as ELJOONIS).JoonistaLohistajad(hDC, new Rectangle(ptObjekt, EL.TooSuurus(nSuum)), hAknaRegioon);
                            }
                        }
                    }
                    else if (EL.GetType() == typeof(ELTABEL))
                    {
                        (EL as ELTABEL).TooMaksKursor(ref nElementLoendur);
                    }
                }
                ptÜlemine.Offset(0, RD.m_nKõrgus);
            }
    
            // Pass two starts again from the same origin and counter as pass one.
            ptÜlemine = ptNihe;
            nElementLoendur = nElLoendur;
            for (int i = 0; i < m_arrRIDA.Count; i++)
            {
                RIDA RD = m_arrRIDA[i];
                // A list marker is drawn only on a paragraph's first line (m_bEsirida) and only
                // for LDNUMBER and LDTÄPP. Any other LOEND type draws nothing, but its font is
                // still created and released.
                if (RD.m_PARAGRAAF.m_LOEND != null && RD.m_bEsirida)
                {
                    Font fo = RD.m_PARAGRAAF.m_LOEND.m_KIRI.TooKiri(nSuum, true);
                    // ToHfont creates a GDI font that the caller owns. It is deleted after the
                    // previous font is selected back, and the managed Font is disposed separately.
                    IntPtr hFont = fo.ToHfont();
                    IntPtr hOldFont = WIN32.SelectObject(hDC, hFont);
                    Point pt = ptÜlemine;
                    if (RD.m_PARAGRAAF.m_LOEND.GetType() == typeof(LDNUMBER))
                    {
                        (RD.m_PARAGRAAF.m_LOEND as LDNUMBER).Joonista(hDC, pt);
                    }
                    else if (RD.m_PARAGRAAF.m_LOEND.GetType() == typeof(LDTÄPP))
                    {
                        (RD.m_PARAGRAAF.m_LOEND as LDTÄPP).Joonista(hDC, pt);
                    }
                    WIN32.SelectObject(hDC, hOldFont);
                    WIN32.DeleteObject(hFont);
                    fo.Dispose();
                }
    
                for (int j = 0; j < RD.m_arrELEMENT.Count; j++)
                {
                    ELEMENT EL = RD.m_arrELEMENT[j];
                    bool bValitud = false;
                    if (nElementLoendur >= n1 && nElementLoendur < n2) { bValitud = true; }
                    // In this pass the nested table's Joonista receives the counter by ref and
                    // advances it over the table's contents itself. It takes the place of the
                    // TooMaksKursor skip used in the other two passes.
                    nElementLoendur++;
    
                    if (EL.GetType() == typeof(ELMÄRK))
                    {
                        (EL as ELMÄRK).Joonista(ptÜlemine, hDC, RD.m_nTõus, RD.m_nKõrgus, RD.m_nTekstiKõrgus, bValitud, nSuum);
                    }
                    else if (EL.GetType() == typeof(ELPILT))
                    {
                        if ((EL as OBJEKT).m_MÄHKIMINE == OBJEKT.MÄHKIMINE.Reale)
                        {
                            (EL as ELPILT).Joonista(ptÜlemine, hDC, RD.m_nKõrgus, bValitud, nSuum, false);
                            if (bFookuses && nKursor == nElementLoendur - 1 && nKursor == nShiftKursor)
                            {
                                Point ptObjekt = new Point(EL.TooX(nSuum) + ptÜlemine.X, EL.TooY(nSuum) + ptÜlemine.Y);
                                ptObjekt.Y += (RD.m_nKõrgus - EL.TooKõrgus(nSuum));
                                (EL as ELPILT).JoonistaLohistajad(hDC, new Rectangle(ptObjekt, EL.TooSuurus(nSuum)), hAknaRegioon);
                            }
                        }
                    }
                    else if (EL.GetType() == typeof(ELTAB))
                    {
                        (EL as ELTAB).Joonista(ptÜlemine, hDC, RD.m_nKõrgus, RD.m_nTekstiKõrgus, bValitud, bKuvaMärgid, hAknaRegioon, nSuum);
                    }
                    else if (EL.GetType() == typeof(ELENTER))
                    {
                        (EL as ELENTER).Joonista(ptÜlemine, hDC, RD.m_nKõrgus, RD.m_nTekstiKõrgus, bValitud, RD.m_nTõus, nSuum, bKuvaMärgid);
                    }
                    else if (EL.GetType() == typeof(ELTABEL))
                    {
                        (EL as ELTABEL).Joonista(ptÜlemine, hDC, bValitud, nSuum, ref nElementLoendur, n1, n2, hAknaRegioon, bFookuses, nKursor, nShiftKursor, bKuvaMärgid);
                    }
                    else if (EL.GetType() == typeof(ELTBOKS))
                    {
                        if ((EL as OBJEKT).m_MÄHKIMINE == OBJEKT.MÄHKIMINE.Reale)
                        {
                            (EL as ELTBOKS).Joonista(ptÜlemine, hDC, RD.m_nKõrgus, bValitud, nSuum, false, hAknaRegioon);
                            if (bFookuses && nKursor == nElementLoendur - 1 && nKursor == nShiftKursor)
                            {
                                Point ptObjekt = new Point(EL.TooX(nSuum) + ptÜlemine.X, EL.TooY(nSuum) + ptÜlemine.Y);
                                ptObjekt.Y += (RD.m_nKõrgus - EL.TooKõrgus(nSuum));
                                (EL as ELTBOKS).JoonistaLohistajad(hDC, new Rectangle(ptObjekt, EL.TooSuurus(nSuum)), hAknaRegioon);
                            }
                        }
                    }
                    else if (EL.GetType() == typeof(ELPEALDIS))
                    {
                        if ((EL as OBJEKT).m_MÄHKIMINE == OBJEKT.MÄHKIMINE.Reale)
                        {
                            (EL as ELPEALDIS).Joonista(ptÜlemine, hDC, RD.m_nKõrgus, bValitud, nSuum, false, hAknaRegioon);
                            if (bFookuses && nKursor == nElementLoendur - 1 && nKursor == nShiftKursor)
                            {
                                Point ptObjekt = new Point(EL.TooX(nSuum) + ptÜlemine.X, EL.TooY(nSuum) + ptÜlemine.Y);
                                ptObjekt.Y += (RD.m_nKõrgus - EL.TooKõrgus(nSuum));
                                (EL as ELPEALDIS).JoonistaLohistajad(hDC, new Rectangle(ptObjekt, EL.TooSuurus(nSuum)), hAknaRegioon);
                            }
                        }
                    }
                    else if (EL.GetType() == typeof(ELVALEM))
                    {
                        if ((EL as OBJEKT).m_MÄHKIMINE == OBJEKT.MÄHKIMINE.Reale)
                        {
                            (EL as ELVALEM).Joonista(ptÜlemine, hDC, RD.m_nKõrgus, bValitud, nSuum, false, hAknaRegioon);
                            if (bFookuses && nKursor == nElementLoendur - 1 && nKursor == nShiftKursor)
                            {
                                Point ptObjekt = new Point(EL.TooX(nSuum) + ptÜlemine.X, EL.TooY(nSuum) + ptÜlemine.Y);
                                ptObjekt.Y += (RD.m_nKõrgus - EL.TooKõrgus(nSuum));
                                (EL as ELVALEM).JoonistaLohistajad(hDC, new Rectangle(ptObjekt, EL.TooSuurus(nSuum)), hAknaRegioon);
                            }
                        }
                    }
                    else if (EL.GetType() == typeof(ELJOONIS))
                    {
                        if ((EL as OBJEKT).m_MÄHKIMINE == OBJEKT.MÄHKIMINE.Reale)
                        {
                            (EL as ELJOONIS).Joonista(ptÜlemine, hDC, RD.m_nKõrgus, bValitud, nSuum, false, hAknaRegioon);
                            if (bFookuses && nKursor == nElementLoendur - 1 && nKursor == nShiftKursor)
                            {
                                Point ptObjekt = new Point(EL.TooX(nSuum) + ptÜlemine.X, EL.TooY(nSuum) + ptÜlemine.Y);
                                ptObjekt.Y += (RD.m_nKõrgus - EL.TooKõrgus(nSuum));
                                (EL as ELJOONIS).JoonistaLohistajad(hDC, new Rectangle(ptObjekt, EL.TooSuurus(nSuum)), hAknaRegioon);
                            }
                        }
                    }
                }
                ptÜlemine.Offset(0, RD.m_nKõrgus);
            }
    
            // Pass three starts again from the same origin and counter.
            ptÜlemine = ptNihe;
            nElementLoendur = nElLoendur;
            for (int i = 0; i < m_arrRIDA.Count; i++)
            {
                RIDA RD = m_arrRIDA[i];
                for (int j = 0; j < RD.m_arrELEMENT.Count; j++)
                {
                    ELEMENT EL = RD.m_arrELEMENT[j];
                    bool bValitud = false;
                    if (nElementLoendur >= n1 && nElementLoendur < n2) { bValitud = true; }
                    nElementLoendur++;
    
                    if (EL.GetType() == typeof(ELPILT))
                    {
                        // When bKuvaMärgid is set, every object gets an anchor mark whatever its
                        // wrap mode, before any Ette drawing for that object.
                        if (bKuvaMärgid)
                        {
                            int nX = 0;
                            Point ptObjekt;
                            // Scans left on this line for the nearest element that takes inline
                            // space: an enter, character or tab, or a Reale ELJOONIS, ELPEALDIS,
                            // ELTBOKS or ELVALEM. The anchor goes at that element's right edge; if
                            // none is found, nX stays 0, the line start. && binds tighter than ||,
                            // so each type test stays paired with its wrap test. ELPILT and
                            // ELKUJUND are not in the list.
                            for (int ii = j - 1; ii >= 0; ii--)
                            {
                                ELEMENT el = RD.m_arrELEMENT[ii];
                                if (el.GetType() == typeof(ELENTER) || el.GetType() == typeof(ELMÄRK) ||
                                    el.GetType() == typeof(ELTAB) ||
                                    (el.GetType() == typeof(ELJOONIS) && (el as OBJEKT).m_MÄHKIMINE == OBJEKT.MÄHKIMINE.Reale ||
                                    (el.GetType() == typeof(ELPEALDIS) && (el as OBJEKT).m_MÄHKIMINE == OBJEKT.MÄHKIMINE.Reale ||
                                    (el.GetType() == typeof(ELTBOKS) && (el as OBJEKT).m_MÄHKIMINE == OBJEKT.MÄHKIMINE.Reale ||
                                    el.GetType() == typeof(ELVALEM) && (el as OBJEKT).m_MÄHKIMINE == OBJEKT.MÄHKIMINE.Reale))))
                                {
                                    nX = el.TooX(nSuum) + el.TooLaius(nSuum);
                                    break;
                                }
                            }
                            // The two Y steps add up to the line bottom: (line height minus object
                            // height) plus object height, so 40 - 30 + 30 = 40.
                            // JoonistaObjektiMärk then centers the anchor on nX with its bottom
                            // edge at that Y.
                            ptObjekt = new Point(nX + ptÜlemine.X, ptÜlemine.Y);
                            ptObjekt.Y += (RD.m_nKõrgus - EL.TooKõrgus(nSuum));
                            ptObjekt.Y += EL.TooKõrgus(nSuum);
                            JoonistaObjektiMärk(hDC, ptObjekt);
                        }
    
                        // Ette objects are drawn in this last pass, after the text of pass two, so
                        // they cover it.
                        if ((EL as OBJEKT).m_MÄHKIMINE == OBJEKT.MÄHKIMINE.Ette)
                        {
                            (EL as ELPILT).Joonista(ptÜlemine, hDC, RD.m_nKõrgus, bValitud, nSuum, true);
                            if (bFookuses && nKursor == nElementLoendur - 1 && nKursor == nShiftKursor)
                            {
                                Point ptObjekt = new Point(EL.TooX(nSuum) + ptÜlemine.X, EL.TooY(nSuum) + ptÜlemine.Y);
                                (EL as ELPILT).JoonistaLohistajad(hDC, new Rectangle(ptObjekt, EL.TooSuurus(nSuum)), hAknaRegioon);
                            }
                        }
                    }
                    else if (EL.GetType() == typeof(ELTBOKS))
                    {
                        // Same anchor placement as for ELPILT above; the later branches for
                        // ELPEALDIS, ELKUJUND, ELVALEM and ELJOONIS repeat it unchanged.
                        if (bKuvaMärgid)
                        {
                            int nX = 0;
                            Point ptObjekt;
                            for (int ii = j - 1; ii >= 0; ii--)
                            {
                                ELEMENT el = RD.m_arrELEMENT[ii];
                                if (el.GetType() == typeof(ELENTER) || el.GetType() == typeof(ELMÄRK) ||
                                    el.GetType() == typeof(ELTAB) ||
                                    (el.GetType() == typeof(ELJOONIS) && (el as OBJEKT).m_MÄHKIMINE == OBJEKT.MÄHKIMINE.Reale ||
                                    (el.GetType() == typeof(ELPEALDIS) && (el as OBJEKT).m_MÄHKIMINE == OBJEKT.MÄHKIMINE.Reale ||
                                    (el.GetType() == typeof(ELTBOKS) && (el as OBJEKT).m_MÄHKIMINE == OBJEKT.MÄHKIMINE.Reale ||
                                    el.GetType() == typeof(ELVALEM) && (el as OBJEKT).m_MÄHKIMINE == OBJEKT.MÄHKIMINE.Reale))))
                                {
                                    nX = el.TooX(nSuum) + el.TooLaius(nSuum);
                                    break;
                                }
                            }
                            ptObjekt = new Point(nX + ptÜlemine.X, ptÜlemine.Y);
                            ptObjekt.Y += (RD.m_nKõrgus - EL.TooKõrgus(nSuum));
                            ptObjekt.Y += EL.TooKõrgus(nSuum);
                            JoonistaObjektiMärk(hDC, ptObjekt);
                        }
    
                        // Front drawing and handles follow the same rule as in pass one, with the
                        // false/true flag of Joonista set to true as in the Taha pass.
                        if ((EL as OBJEKT).m_MÄHKIMINE == OBJEKT.MÄHKIMINE.Ette)
                        {
                            (EL as ELTBOKS).Joonista(ptÜlemine, hDC, RD.m_nKõrgus, bValitud, nSuum, true, hAknaRegioon);
                            if (bFookuses && nKursor == nElementLoendur - 1 && nKursor == nShiftKursor)
                            {
                                Point ptObjekt = new Point(EL.TooX(nSuum) + ptÜlemine.X, EL.TooY(nSuum) + ptÜlemine.Y);
                                (EL as ELTBOKS).JoonistaLohistajad(hDC, new Rectangle(ptObjekt, EL.TooSuurus(nSuum)), hAknaRegioon);
                            }
                        }
                    }
                    else if (EL.GetType() == typeof(ELPEALDIS))
                    {
                        if (bKuvaMärgid)
                        {
                            int nX = 0;
                            Point ptObjekt;
                            for (int ii = j - 1; ii >= 0; ii--)
                            {
                                ELEMENT el = RD.m_arrELEMENT[ii];
                                if (el.GetType() == typeof(ELENTER) || el.GetType() == typeof(ELMÄRK) ||
                                    el.GetType() == typeof(ELTAB) ||
                                    (el.GetType() == typeof(ELJOONIS) && (el as OBJEKT).m_MÄHKIMINE == OBJEKT.MÄHKIMINE.Reale ||
                                    (el.GetType() == typeof(ELPEALDIS) && (el as OBJEKT).m_MÄHKIMINE == OBJEKT.MÄHKIMINE.Reale ||
                                    (el.GetType() == typeof(ELTBOKS) && (el as OBJEKT).m_MÄHKIMINE == OBJEKT.MÄHKIMINE.Reale ||
                                    el.GetType() == typeof(ELVALEM) && (el as OBJEKT).m_MÄHKIMINE == OBJEKT.MÄHKIMINE.Reale))))
                                {
                                    nX = el.TooX(nSuum) + el.TooLaius(nSuum);
                                    break;
                                }
                            }
                            ptObjekt = new Point(nX + ptÜlemine.X, ptÜlemine.Y);
                            ptObjekt.Y += (RD.m_nKõrgus - EL.TooKõrgus(nSuum));
                            ptObjekt.Y += EL.TooKõrgus(nSuum);
                            JoonistaObjektiMärk(hDC, ptObjekt);
                        }
    
                        if ((EL as OBJEKT).m_MÄHKIMINE == OBJEKT.MÄHKIMINE.Ette)
                        {
                            (EL as ELPEALDIS).Joonista(ptÜlemine, hDC, RD.m_nKõrgus, bValitud, nSuum, true, hAknaRegioon);
                            if (bFookuses && nKursor == nElementLoendur - 1 && nKursor == nShiftKursor)
                            {
                                Point ptObjekt = new Point(EL.TooX(nSuum) + ptÜlemine.X, EL.TooY(nSuum) + ptÜlemine.Y);
                                (EL as ELPEALDIS).JoonistaLohistajad(hDC, new Rectangle(ptObjekt, EL.TooSuurus(nSuum)), hAknaRegioon);
                            }
                        }
                    }
                    else if (EL.GetType() == typeof(ELKUJUND))
                    {
                        if (bKuvaMärgid)
                        {
                            int nX = 0;
                            Point ptObjekt;
                            for (int ii = j - 1; ii >= 0; ii--)
                            {
                                ELEMENT el = RD.m_arrELEMENT[ii];
                                if (el.GetType() == typeof(ELENTER) || el.GetType() == typeof(ELMÄRK) ||
                                    el.GetType() == typeof(ELTAB) ||
                                    (el.GetType() == typeof(ELJOONIS) && (el as OBJEKT).m_MÄHKIMINE == OBJEKT.MÄHKIMINE.Reale ||
                                    (el.GetType() == typeof(ELPEALDIS) && (el as OBJEKT).m_MÄHKIMINE == OBJEKT.MÄHKIMINE.Reale ||
                                    (el.GetType() == typeof(ELTBOKS) && (el as OBJEKT).m_MÄHKIMINE == OBJEKT.MÄHKIMINE.Reale ||
                                    el.GetType() == typeof(ELVALEM) && (el as OBJEKT).m_MÄHKIMINE == OBJEKT.MÄHKIMINE.Reale))))
                                {
                                    nX = el.TooX(nSuum) + el.TooLaius(nSuum);
                                    break;
                                }
                            }
                            ptObjekt = new Point(nX + ptÜlemine.X, ptÜlemine.Y);
                            ptObjekt.Y += (RD.m_nKõrgus - EL.TooKõrgus(nSuum));
                            ptObjekt.Y += EL.TooKõrgus(nSuum);
                            JoonistaObjektiMärk(hDC, ptObjekt);
                        }
    
                        if ((EL as ELKUJUND).m_MÄHKIMINE == ELKUJUND.MÄHKIMINE.Ette)
                        {
                            (EL as ELKUJUND).Joonista(ptÜlemine, hDC, RD.m_nKõrgus, bValitud, nSuum, hAknaRegioon);
                            if (bFookuses && nKursor == nElementLoendur - 1 && nKursor == nShiftKursor)
                            {
                                Point ptObjekt = new Point(EL.TooX(nSuum) + ptÜlemine.X, EL.TooY(nSuum) + ptÜlemine.Y);
                                (EL as ELKUJUND).JoonistaLohistajad(hDC, new Rectangle(ptObjekt, EL.TooSuurus(nSuum)), hAknaRegioon);
                            }
                        }
                    }
                    else if (EL.GetType() == typeof(ELVALEM))
                    {
                        if (bKuvaMärgid)
                        {
                            int nX = 0;
                            Point ptObjekt;
                            for (int ii = j - 1; ii >= 0; ii--)
                            {
                                ELEMENT el = RD.m_arrELEMENT[ii];
                                if (el.GetType() == typeof(ELENTER) || el.GetType() == typeof(ELMÄRK) ||
                                    el.GetType() == typeof(ELTAB) ||
                                    (el.GetType() == typeof(ELJOONIS) && (el as OBJEKT).m_MÄHKIMINE == OBJEKT.MÄHKIMINE.Reale ||
                                    (el.GetType() == typeof(ELPEALDIS) && (el as OBJEKT).m_MÄHKIMINE == OBJEKT.MÄHKIMINE.Reale ||
                                    (el.GetType() == typeof(ELTBOKS) && (el as OBJEKT).m_MÄHKIMINE == OBJEKT.MÄHKIMINE.Reale ||
                                    el.GetType() == typeof(ELVALEM) && (el as OBJEKT).m_MÄHKIMINE == OBJEKT.MÄHKIMINE.Reale))))
                                {
                                    nX = el.TooX(nSuum) + el.TooLaius(nSuum);
                                    break;
                                }
                            }
                            ptObjekt = new Point(nX + ptÜlemine.X, ptÜlemine.Y);
                            ptObjekt.Y += (RD.m_nKõrgus - EL.TooKõrgus(nSuum));
                            ptObjekt.Y += EL.TooKõrgus(nSuum);
                            JoonistaObjektiMärk(hDC, ptObjekt);
                        }
    
                        if ((EL as OBJEKT).m_MÄHKIMINE == OBJEKT.MÄHKIMINE.Ette)
                        {
                            (EL as ELVALEM).Joonista(ptÜlemine, hDC, RD.m_nKõrgus, bValitud, nSuum, true, hAknaRegioon);
                            if (bFookuses && nKursor == nElementLoendur - 1 && nKursor == nShiftKursor)
                            {
                                Point ptObjekt = new Point(EL.TooX(nSuum) + ptÜlemine.X, EL.TooY(nSuum) + ptÜlemine.Y);
                                (EL as ELVALEM).JoonistaLohistajad(hDC, new Rectangle(ptObjekt, EL.TooSuurus(nSuum)), hAknaRegioon);
                            }
                        }
                    }
                    else if (EL.GetType() == typeof(ELJOONIS))
                    {
                        if (bKuvaMärgid)
                        {
                            int nX = 0;
                            Point ptObjekt;
                            for (int ii = j - 1; ii >= 0; ii--)
                            {
                                ELEMENT el = RD.m_arrELEMENT[ii];
                                if (el.GetType() == typeof(ELENTER) || el.GetType() == typeof(ELMÄRK) ||
                                    el.GetType() == typeof(ELTAB) ||
                                    (el.GetType() == typeof(ELJOONIS) && (el as OBJEKT).m_MÄHKIMINE == OBJEKT.MÄHKIMINE.Reale ||
                                    (el.GetType() == typeof(ELPEALDIS) && (el as OBJEKT).m_MÄHKIMINE == OBJEKT.MÄHKIMINE.Reale ||
                                    (el.GetType() == typeof(ELTBOKS) && (el as OBJEKT).m_MÄHKIMINE == OBJEKT.MÄHKIMINE.Reale ||
                                    el.GetType() == typeof(ELVALEM) && (el as OBJEKT).m_MÄHKIMINE == OBJEKT.MÄHKIMINE.Reale))))
                                {
                                    nX = el.TooX(nSuum) + el.TooLaius(nSuum);
                                    break;
                                }
                            }
                            ptObjekt = new Point(nX + ptÜlemine.X, ptÜlemine.Y);
                            ptObjekt.Y += (RD.m_nKõrgus - EL.TooKõrgus(nSuum));
                            ptObjekt.Y += EL.TooKõrgus(nSuum);
                            JoonistaObjektiMärk(hDC, ptObjekt);
                        }
    
                        if ((EL as OBJEKT).m_MÄHKIMINE == OBJEKT.MÄHKIMINE.Ette)
                        {
                            (EL as ELJOONIS).Joonista(ptÜlemine, hDC, RD.m_nKõrgus, bValitud, nSuum, true, hAknaRegioon);
                            if (bFookuses && nKursor == nElementLoendur - 1 && nKursor == nShiftKursor)
                            {
                                Point ptObjekt = new Point(EL.TooX(nSuum) + ptÜlemine.X, EL.TooY(nSuum) + ptÜlemine.Y);
                                (EL as ELJOONIS).JoonistaLohistajad(hDC, new Rectangle(ptObjekt, EL.TooSuurus(nSuum)), hAknaRegioon);
                            }
                        }
                    }
                    else if (EL.GetType() == typeof(ELTABEL))
                    {
                        (EL as ELTABEL).TooMaksKursor(ref nElementLoendur);
                    }
                }
                ptÜlemine.Offset(0, RD.m_nKõrgus);
            }
    
            // All three passes count the same elements, so the counter at the end of pass three is
            // handed back as the position past this cell.
            nElLoendur = nElementLoendur;
        }
    
        /// <summary>
        /// Inserts a typed character before the element at counter nKursor or, with bInsertSees,
        /// replaces the character there. Codes below 32 are rejected. The new character takes a
        /// clone of the cursor element's KIRI and its m_nEsiletõst. On success nKursor moves to the
        /// element that was under it, which now follows the new character, and nShiftKursor
        /// collapses onto it.
        /// </summary>
        public bool LisaMärk(char sMärk, ref int nElemendiLoendur, ref int nKursor, ref int nShiftKursor, int nSuum, bool bInsertSees)
        {
            if (sMärk >= 32)
            {
                for (int i = 0; i < m_arrPARAGRAAF.Count; i++)
                {
                    PARAGRAAF PAR = m_arrPARAGRAAF[i];
                    for (int j = 0; j < PAR.m_arrELEMENT.Count; j++)
                    {
                        ELEMENT EL = PAR.m_arrELEMENT[j];
                        if (nElemendiLoendur == nKursor)
                        {
                            // A character is replaced only when it is not the last element of its
                            // paragraph. In every other case the new character is inserted at j,
                            // which pushes the cursor element to j+1.
                            if (bInsertSees && EL.GetType() == typeof(ELMÄRK) && j < PAR.m_arrELEMENT.Count - 1)
                            {
                                (EL as ELMÄRK).m_sMärk = sMärk;
                                (EL as ELMÄRK).ArvutaSuurus(nSuum);
                            }
                            else
                            {
                                ELMÄRK ELM = new ELMÄRK();
                                ELM.m_sMärk = sMärk;
                                ELM.m_KIRI = (KIRI)EL.m_KIRI.Clone();
                                ELM.m_nEsiletõst = EL.m_nEsiletõst;
                                ELM.ArvutaSuurus(nSuum);
                                PAR.m_arrELEMENT.Insert(j, ELM);
                            }
                            nKursor++;
                            nShiftKursor = nKursor;
                            // Only the edited paragraph is re-wrapped. The owning table then
                            // recomputes cell heights and then its size, so it works from the new
                            // lines.
                            PAR.ReastaRead(m_arrRIDA, TooLaius(nSuum) - (5 * nSuum / 100), nSuum, m_arrPARAGRAAF, this);
                            m_TABEL.ArvutaLahtriteKõrgused(nSuum);
                            m_TABEL.ArvutaSuurus(nSuum);
                            return true;
                        }
                        nElemendiLoendur++;
    
                        // The counter has already moved past the table element, so the nested call
                        // starts at its contents. If the nested call handled the insert, this cell
                        // re-wraps the paragraph holding the table and has that table recompute
                        // heights and size.
                        if (EL.GetType() == typeof(ELTABEL))
                        {
                            if ((EL as ELTABEL).LisaMärk(sMärk, ref nElemendiLoendur, ref nKursor, ref nShiftKursor, nSuum, bInsertSees))
                            {
                                PAR.ReastaRead(m_arrRIDA, TooLaius(nSuum) - (5 * nSuum / 100), nSuum, m_arrPARAGRAAF, this);
                                (EL as ELTABEL).ArvutaLahtriteKõrgused(nSuum);
                                (EL as ELTABEL).ArvutaSuurus(nSuum);
                                return true;
                            }
                        }
                    }
                }
            }
            // Returns false when the code is below 32 or when the cursor is not in this cell. In
            // the second case nElemendiLoendur comes back advanced past all of the cell's
            // elements.
            return false;
        }
    
        /// <summary>
        /// Works like LisaMärk without the code check and without replacement. The inserted sMärk
        /// keeps every font setting of the cursor element except the face, which becomes
        /// strKirjatüüp.
        /// </summary>
        public bool LisaSümbol(char sMärk, string strKirjatüüp, ref int nElemendiLoendur, ref int nKursor, ref int nShiftKursor, int nSuum)
        {
            for (int i = 0; i < m_arrPARAGRAAF.Count; i++)
            {
                PARAGRAAF PAR = m_arrPARAGRAAF[i];
                for (int j = 0; j < PAR.m_arrELEMENT.Count; j++)
                {
                    ELEMENT EL = PAR.m_arrELEMENT[j];
                    if (nElemendiLoendur == nKursor)
                    {
                        ELMÄRK ELM = new ELMÄRK();
                        ELM.m_sMärk = sMärk;
                        ELM.m_KIRI = (KIRI)EL.m_KIRI.Clone();
                        ELM.m_nEsiletõst = EL.m_nEsiletõst;
                        // Only the face name is overridden, and only on the clone, so the cursor
                        // element's own KIRI is left as it was.
                        ELM.m_KIRI.m_strKirjatüüp = strKirjatüüp;
                        ELM.ArvutaSuurus(nSuum);
                        PAR.m_arrELEMENT.Insert(j, ELM);
                        nKursor++;
                        nShiftKursor = nKursor;
                        PAR.ReastaRead(m_arrRIDA, TooLaius(nSuum) - (5 * nSuum / 100), nSuum, m_arrPARAGRAAF, this);
                        m_TABEL.ArvutaLahtriteKõrgused(nSuum);
                        m_TABEL.ArvutaSuurus(nSuum);
                        return true;
                    }
                    nElemendiLoendur++;
    
                    if (EL.GetType() == typeof(ELTABEL))
                    {
                        if ((EL as ELTABEL).LisaSümbol(sMärk, strKirjatüüp, ref nElemendiLoendur, ref nKursor, ref nShiftKursor, nSuum))
                        {
                            PAR.ReastaRead(m_arrRIDA, TooLaius(nSuum) - (5 * nSuum / 100), nSuum, m_arrPARAGRAAF, this);
                            (EL as ELTABEL).ArvutaLahtriteKõrgused(nSuum);
                            (EL as ELTABEL).ArvutaSuurus(nSuum);
                            return true;
                        }
                    }
                }
            }
            return false;
        }
    
        /// <summary>
        /// Inserts several characters at once, each in the face found at the same index of
        /// arrKirjatüüp, so that array must be at least as long as the string. An empty string
        /// inserts nothing but still re-wraps and returns true.
        /// </summary>
        public bool LisaSümbolid(string strSümbolid, string[] arrKirjatüüp, ref int nElemendiLoendur, ref int nKursor, ref int nShiftKursor, int nSuum)
        {
            for (int i = 0; i < m_arrPARAGRAAF.Count; i++)
            {
                PARAGRAAF PAR = m_arrPARAGRAAF[i];
                for (int j = 0; j < PAR.m_arrELEMENT.Count; j++)
                {
                    ELEMENT EL = PAR.m_arrELEMENT[j];
                    if (nElemendiLoendur == nKursor)
                    {
                        for (int k = 0; k < strSümbolid.Length; k++)
                        {
                            ELMÄRK ELM = new ELMÄRK();
                            ELM.m_sMärk = strSümbolid[k];
                            ELM.m_KIRI = (KIRI)EL.m_KIRI.Clone();
                            ELM.m_KIRI.m_strKirjatüüp = arrKirjatüüp[k];
                            ELM.m_nEsiletõst = EL.m_nEsiletõst;
                            ELM.ArvutaSuurus(nSuum);
                            // Inserting at j+k keeps string order. For "ab" at j = 4, a goes to 4
                            // and b to 5, the old cursor element moves to 6, and nKursor ends 2
                            // higher.
                            PAR.m_arrELEMENT.Insert(j + k, ELM);
                            nKursor++;
                            nShiftKursor = nKursor;
                        }
                        PAR.ReastaRead(m_arrRIDA, TooLaius(nSuum) - (5 * nSuum / 100), nSuum, m_arrPARAGRAAF, this);
                        m_TABEL.ArvutaLahtriteKõrgused(nSuum);
                        m_TABEL.ArvutaSuurus(nSuum);
                        return true;
                    }
                    nElemendiLoendur++;
    
                    if (EL.GetType() == typeof(ELTABEL))
                    {
                        if ((EL as ELTABEL).LisaSümbolid(strSümbolid, arrKirjatüüp, ref nElemendiLoendur, ref nKursor, ref nShiftKursor, nSuum))
                        {
                            PAR.ReastaRead(m_arrRIDA, TooLaius(nSuum) - (5 * nSuum / 100), nSuum, m_arrPARAGRAAF, this);
                            (EL as ELTABEL).ArvutaLahtriteKõrgused(nSuum);
                            (EL as ELTABEL).ArvutaSuurus(nSuum);
                            return true;
                        }
                    }
                }
            }
            return false;
        }
    
        /// <summary>
        /// Splits the paragraph holding the cursor element. That element and everything after it
        /// move to a new paragraph, and the old paragraph is closed with a fresh ELENTER formatted
        /// like the cursor element. Alignment and m_bMurraRida carry over, and so does a clone of
        /// an LDTÄPP or LDNUMBER list.
        /// </summary>
        public bool KlahvEnter(ref int nElemendiLoendur, ref int nKursor, ref int nShiftKursor, int nSuum)
        {
            for (int i = 0; i < m_arrPARAGRAAF.Count; i++)
            {
                PARAGRAAF PAR = m_arrPARAGRAAF[i];
                for (int j = 0; j < PAR.m_arrELEMENT.Count; j++)
                {
                    ELEMENT EL = PAR.m_arrELEMENT[j];
                    if (nElemendiLoendur == nKursor)
                    {
                        PARAGRAAF ParUus = new PARAGRAAF();
                        ParUus.m_bMurraRida = PAR.m_bMurraRida;
                        ParUus.m_Joondus = PAR.m_Joondus;
                        if (PAR.m_LOEND != null)
                        {
                            if (PAR.m_LOEND.GetType() == typeof(LDTÄPP))
                            {
                                ParUus.m_LOEND = (PAR.m_LOEND as LDTÄPP).Clone() as LDTÄPP;
                            }
                            else if (PAR.m_LOEND.GetType() == typeof(LDNUMBER))
                            {
                                ParUus.m_LOEND = (PAR.m_LOEND as LDNUMBER).Clone() as LDNUMBER;
                            }
                        }
                        else
                        {
                            ParUus.m_LOEND = null;
                        }
                        // GetRange copies element references. After RemoveRange the elements
                        // therefore belong only to the new paragraph; they are moved, not
                        // duplicated.
                        ParUus.m_arrELEMENT.AddRange(PAR.m_arrELEMENT.GetRange(j, PAR.m_arrELEMENT.Count - j));
                        PAR.m_arrELEMENT.RemoveRange(j, PAR.m_arrELEMENT.Count - j);
                        ELENTER EUus = new ELENTER();
                        EUus.m_KIRI = (KIRI)EL.m_KIRI.Clone();
                        EUus.m_nEsiletõst = EL.m_nEsiletõst;
                        EUus.ArvutaSuurus(nSuum);
                        PAR.m_arrELEMENT.Add(EUus);
                        // Worked case: for "ab¶" with the cursor on b at counter 1, PAR becomes
                        // "a¶" and ParUus "b¶". The counters are then a 0, new ¶ 1, b 2, ¶ 3, and
                        // nKursor++ makes the cursor 2, still on b.
                        m_arrPARAGRAAF.Insert(i + 1, ParUus);
                        // As in Clone and Ava, the new paragraph gets a RIDA before ReastaRead
                        // runs. Searching from the end finds PAR's last line, so the new entry
                        // sits after all of PAR's lines.
                        for (int k = m_arrRIDA.Count - 1; k >= 0; k--)
                        {
                            if (m_arrRIDA[k].m_PARAGRAAF == PAR)
                            {
                                RIDA RD = new RIDA();
                                RD.m_PARAGRAAF = ParUus;
                                m_arrRIDA.Insert(k + 1, RD);
                                break;
                            }
                        }
    
                        // Both halves are re-wrapped, because PAR lost its tail and ParUus now
                        // holds it.
                        PAR.ReastaRead(m_arrRIDA, TooLaius(nSuum) - (5 * nSuum / 100), nSuum, m_arrPARAGRAAF, this);
                        ParUus.ReastaRead(m_arrRIDA, TooLaius(nSuum) - (5 * nSuum / 100), nSuum, m_arrPARAGRAAF, this);
    
                        nKursor++;
                        nShiftKursor = nKursor;
                        m_TABEL.ArvutaLahtriteKõrgused(nSuum);
                        m_TABEL.ArvutaSuurus(nSuum);
                        return true;
                    }
    
                    nElemendiLoendur++;
                    if (EL.GetType() == typeof(ELTABEL))
                    {
                        if ((EL as ELTABEL).KlahvEnter(ref nElemendiLoendur, ref nKursor, ref nShiftKursor, nSuum))
                        {
                            PAR.ReastaRead(m_arrRIDA, TooLaius(nSuum) - (5 * nSuum / 100), nSuum, m_arrPARAGRAAF, this);
                            (EL as ELTABEL).ArvutaLahtriteKõrgused(nSuum);
                            (EL as ELTABEL).ArvutaSuurus(nSuum);
                            return true;
                        }
                    }
                }
            }
            return false;
        }
    
        /// <summary>
        /// Inserts an ELTAB before the cursor element. Format inheritance, cursor movement and the
        /// re-wrap and table recompute that follow are the same as in LisaMärk.
        /// </summary>
        public bool LisaTab(ref int nElemendiLoendur, ref int nKursor, ref int nShiftKursor, int nSuum)
        {
            for (int i = 0; i < m_arrPARAGRAAF.Count; i++)
            {
                PARAGRAAF PAR = m_arrPARAGRAAF[i];
                for (int j = 0; j < PAR.m_arrELEMENT.Count; j++)
                {
                    ELEMENT EL = PAR.m_arrELEMENT[j];
                    if (nElemendiLoendur == nKursor)
                    {
                        ELTAB ELM = new ELTAB();
                        ELM.m_KIRI = (KIRI)EL.m_KIRI.Clone();
                        ELM.m_nEsiletõst = EL.m_nEsiletõst;
                        ELM.ArvutaSuurus(nSuum);
                        PAR.m_arrELEMENT.Insert(j, ELM);
                        nKursor++;
                        nShiftKursor = nKursor;
                        PAR.ReastaRead(m_arrRIDA, TooLaius(nSuum) - (5 * nSuum / 100), nSuum, m_arrPARAGRAAF, this);
                        m_TABEL.ArvutaLahtriteKõrgused(nSuum);
                        m_TABEL.ArvutaSuurus(nSuum);
                        return true;
                    }
                    nElemendiLoendur++;
    
                    if (EL.GetType() == typeof(ELTABEL))
                    {
                        if ((EL as ELTABEL).LisaTab(ref nElemendiLoendur, ref nKursor, ref nShiftKursor, nSuum))
                        {
                            PAR.ReastaRead(m_arrRIDA, TooLaius(nSuum) - (5 * nSuum / 100), nSuum, m_arrPARAGRAAF, this);
                            (EL as ELTABEL).ArvutaLahtriteKõrgused(nSuum);
                            (EL as ELTABEL).ArvutaSuurus(nSuum);
                            return true;
                        }
                    }
                }
            }
            return false;
        }
    
        /// <summary>
        /// Inserts an ELPILT that holds the given Bitmap object itself, unlike the paste overload,
        /// which clones it. Its size comes from ArvutaSuurus at the current zoom.
        /// </summary>
        public bool LisaPilt(Bitmap bmPilt, ref int nElemendiLoendur, ref int nKursor, ref int nShiftKursor, int nSuum)
        {
            for (int i = 0; i < m_arrPARAGRAAF.Count; i++)
            {
                PARAGRAAF PAR = m_arrPARAGRAAF[i];
                for (int j = 0; j < PAR.m_arrELEMENT.Count; j++)
                {
                    ELEMENT EL = PAR.m_arrELEMENT[j];
                    if (nElemendiLoendur == nKursor)
                    {
                        ELPILT ELM = new ELPILT();
                        ELM.m_bmKujutis = bmPilt;
                        ELM.m_KIRI = (KIRI)EL.m_KIRI.Clone();
                        ELM.m_nEsiletõst = EL.m_nEsiletõst;
                        ELM.ArvutaSuurus(nSuum);
                        PAR.m_arrELEMENT.Insert(j, ELM);
                        // nKursor is not incremented, so after the insert it names the new
                        // picture. Setting nShiftKursor equal to it is the state JoonistaLahter
                        // requires before it draws the picture's drag handles.
                        nShiftKursor = nKursor;
                        PAR.ReastaRead(m_arrRIDA, TooLaius(nSuum) - (5 * nSuum / 100), nSuum, m_arrPARAGRAAF, this);
                        m_TABEL.ArvutaLahtriteKõrgused(nSuum);
                        m_TABEL.ArvutaSuurus(nSuum);
                        return true;
                    }
    
                    nElemendiLoendur++;
                    if (EL.GetType() == typeof(ELTABEL))
                    {
                        if ((EL as ELTABEL).LisaPilt(bmPilt, ref nElemendiLoendur, ref nKursor, ref nShiftKursor, nSuum))
                        {
                            PAR.ReastaRead(m_arrRIDA, TooLaius(nSuum) - (5 * nSuum / 100), nSuum, m_arrPARAGRAAF, this);
                            (EL as ELTABEL).ArvutaLahtriteKõrgused(nSuum);
                            (EL as ELTABEL).ArvutaSuurus(nSuum);
                            return true;
                        }
                    }
                }
            }
            return false;
        }
        
        /// <summary>
        /// Inserts a nested table of nVeerge by nRidu, sized to this cell's wrap width, and moves
        /// the cursor on by one. The table takes its KIRI and m_nEsiletõst from the cursor element.
        /// </summary>
        public bool LisaTabel(int nVeerge, int nRidu, ref int nElemendiLoendur, ref int nKursor, ref int nShiftKursor, int nSuum)
        {
            for (int i = 0; i < m_arrPARAGRAAF.Count; i++)
            {
                PARAGRAAF PAR = m_arrPARAGRAAF[i];
                for (int j = 0; j < PAR.m_arrELEMENT.Count; j++)
                {
                    ELEMENT EL = PAR.m_arrELEMENT[j];
                    if (nElemendiLoendur == nKursor)
                    {
                        // The width passed in is TooLaius minus 5*nSuum/100, the same width the
                        // paragraph wraps at. At nSuum 100 a 200-pixel cell gets a 195-pixel
                        // table.
                        ELTABEL ELM = new ELTABEL(nVeerge, nRidu, TooLaius(nSuum) - (5 * nSuum / 100), nSuum);
                        ELM.m_KIRI = (KIRI)EL.m_KIRI.Clone();
                        ELM.m_nEsiletõst = EL.m_nEsiletõst;
                        ELM.ArvutaSuurus(nSuum);
                        PAR.m_arrELEMENT.Insert(j, ELM);
                        nKursor++;
                        nShiftKursor = nKursor;
                        PAR.ReastaRead(m_arrRIDA, TooLaius(nSuum) - (5 * nSuum / 100), nSuum, m_arrPARAGRAAF, this);
                        m_TABEL.ArvutaLahtriteKõrgused(nSuum);
                        m_TABEL.ArvutaSuurus(nSuum);
                        return true;
                    }
                    nElemendiLoendur++;
    
                    if (EL.GetType() == typeof(ELTABEL))
                    {
                        if ((EL as ELTABEL).LisaTabel(nVeerge, nRidu, ref nElemendiLoendur, ref nKursor, ref nShiftKursor, nSuum))
                        {
                            PAR.ReastaRead(m_arrRIDA, TooLaius(nSuum) - (5 * nSuum / 100), nSuum, m_arrPARAGRAAF, this);
                            (EL as ELTABEL).ArvutaLahtriteKõrgused(nSuum);
                            (EL as ELTABEL).ArvutaSuurus(nSuum);
                            return true;
                        }
                    }
                }
            }
            return false;
        }
    
        /// <summary>
        /// Moves the cursor to the first counter of the line that holds it. A cursor inside a
        /// nested table is handled by that table's KlahvHome.
        /// </summary>
        public bool KlahvHome(ref int nElemendiLoendur, ref int nKursor)
        {
            for (int i = 0; i < m_arrRIDA.Count; i++)
            {
                RIDA RD = m_arrRIDA[i];
                // nAlgusindeks is the counter at the start of this line. It is taken before the
                // line's elements, and before any nested contents, are counted.
                int nAlgusindeks = nElemendiLoendur;
                for (int j = 0; j < RD.m_arrELEMENT.Count; j++)
                {
                    ELEMENT EL = RD.m_arrELEMENT[j];
                    if (nElemendiLoendur == nKursor)
                    {
                        nKursor = nAlgusindeks;
                        return true;
                    }
    
                    nElemendiLoendur++;
                    if (EL.GetType() == typeof(ELTABEL))
                    {
                        if ((EL as ELTABEL).KlahvHome(ref nElemendiLoendur, ref nKursor))
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }
    
        /// <summary>
        /// Moves the cursor to the last counter of its line. The outer check runs before the nested
        /// call for each element, so a cursor on a table element itself is handled here.
        /// </summary>
        public bool KlahvEnd(ref int nElemendiLoendur, ref int nKursor)
        {
            for (int i = 0; i < m_arrRIDA.Count; i++)
            {
                RIDA RD = m_arrRIDA[i];
                int nAlgusindeks = nElemendiLoendur;
                for (int j = 0; j < RD.m_arrELEMENT.Count; j++)
                {
                    ELEMENT EL = RD.m_arrELEMENT[j];
                    if (nElemendiLoendur == nKursor)
                    {
                        // The target is the line's start plus its element count minus one, so a
                        // line of 4 elements starting at counter 10 sends the cursor to 13. Each
                        // element on the line counts once here.
                        nKursor = nAlgusindeks + (RD.m_arrELEMENT.Count - 1);
                        return true;
                    }
    
                    nElemendiLoendur++;
                    if (EL.GetType() == typeof(ELTABEL))
                    {
                        if ((EL as ELTABEL).KlahvEnd(ref nElemendiLoendur, ref nKursor))
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }
    
        /// <summary>
        /// Inserts an ELTBOKS before the cursor element, sized with ArvutaSuurus(200, 200). Neither
        /// cursor changes, so nKursor then names the new box.
        /// </summary>
        public bool LisaTekstiboks(ref int nElemendiLoendur, ref int nKursor, ref int nShiftKursor, int nSuum)
        {
            for (int i = 0; i < m_arrPARAGRAAF.Count; i++)
            {
                PARAGRAAF PAR = m_arrPARAGRAAF[i];
                for (int j = 0; j < PAR.m_arrELEMENT.Count; j++)
                {
                    ELEMENT EL = PAR.m_arrELEMENT[j];
                    if (nElemendiLoendur == nKursor)
                    {
                        ELTBOKS ELM = new ELTBOKS(nSuum);
                        ELM.m_KIRI = (KIRI)EL.m_KIRI.Clone();
                        ELM.m_nEsiletõst = EL.m_nEsiletõst;
                        ELM.ArvutaSuurus(200, 200);
                        PAR.m_arrELEMENT.Insert(j, ELM);
                        PAR.ReastaRead(m_arrRIDA, TooLaius(nSuum) - (5 * nSuum / 100), nSuum, m_arrPARAGRAAF, this);
                        m_TABEL.ArvutaLahtriteKõrgused(nSuum);
                        m_TABEL.ArvutaSuurus(nSuum);
                        return true;
                    }
                    nElemendiLoendur++;
    
                    if (EL.GetType() == typeof(ELTABEL))
                    {
                        if ((EL as ELTABEL).LisaTekstiboks(ref nElemendiLoendur, ref nKursor, ref nShiftKursor, nSuum))
                        {
                            PAR.ReastaRead(m_arrRIDA, TooLaius(nSuum) - (5 * nSuum / 100), nSuum, m_arrPARAGRAAF, this);
                            (EL as ELTABEL).ArvutaLahtriteKõrgused(nSuum);
                            (EL as ELTABEL).ArvutaSuurus(nSuum);
                            return true;
                        }
                    }
                }
            }
            return false;
        }
    
        /// <summary>
        /// Inserts an ELPEALDIS built from the given paragraphs. Säti loads them, ArvutaSuurus(100,
        /// 100) gives a starting size, and AutoSuurus then runs at the current zoom. The cursors
        /// are left unchanged, so nKursor names the new element.
        /// </summary>
        public bool LisaPealdis(List<PPARAGRAAF> arrPEALDISPARAGRAAF, ref int nElemendiLoendur, ref int nKursor, ref int nShiftKursor, int nSuum)
        {
            for (int i = 0; i < m_arrPARAGRAAF.Count; i++)
            {
                PARAGRAAF PAR = m_arrPARAGRAAF[i];
                for (int j = 0; j < PAR.m_arrELEMENT.Count; j++)
                {
                    ELEMENT EL = PAR.m_arrELEMENT[j];
                    if (nElemendiLoendur == nKursor)
                    {
                        ELPEALDIS ELM = new ELPEALDIS(nSuum);
                        ELM.m_KIRI = (KIRI)EL.m_KIRI.Clone();
                        ELM.m_nEsiletõst = EL.m_nEsiletõst;
                        ELM.Säti(arrPEALDISPARAGRAAF, nSuum);
                        ELM.ArvutaSuurus(100, 100);
                        ELM.AutoSuurus(nSuum);
                        PAR.m_arrELEMENT.Insert(j, ELM);
                        PAR.ReastaRead(m_arrRIDA, TooLaius(nSuum) - (5 * nSuum / 100), nSuum, m_arrPARAGRAAF, this);
                        m_TABEL.ArvutaLahtriteKõrgused(nSuum);
                        m_TABEL.ArvutaSuurus(nSuum);
                        return true;
                    }
                    nElemendiLoendur++;
    
                    if (EL.GetType() == typeof(ELTABEL))
                    {
                        if ((EL as ELTABEL).LisaPealdis(arrPEALDISPARAGRAAF, ref nElemendiLoendur, ref nKursor, ref nShiftKursor, nSuum))
                        {
                            PAR.ReastaRead(m_arrRIDA, TooLaius(nSuum) - (5 * nSuum / 100), nSuum, m_arrPARAGRAAF, this);
                            (EL as ELTABEL).ArvutaLahtriteKõrgused(nSuum);
                            (EL as ELTABEL).ArvutaSuurus(nSuum);
                            return true;
                        }
                    }
                }
            }
            return false;
        }
    
        /// <summary>
        /// Inserts an ELKUJUND of the given tüüp with ArvutaSuurus(100, 40). Like the other object
        /// inserts, it leaves both cursors alone.
        /// </summary>
        public bool LisaKujund(ELKUJUND.KTÜÜP tüüp, ref int nElemendiLoendur, ref int nKursor, ref int nShiftKursor, int nSuum)
        {
            for (int i = 0; i < m_arrPARAGRAAF.Count; i++)
            {
                PARAGRAAF PAR = m_arrPARAGRAAF[i];
                for (int j = 0; j < PAR.m_arrELEMENT.Count; j++)
                {
                    ELEMENT EL = PAR.m_arrELEMENT[j];
                    if (nElemendiLoendur == nKursor)
                    {
                        ELKUJUND ELM = new ELKUJUND();
                        ELM.m_KIRI = (KIRI)EL.m_KIRI.Clone();
                        ELM.m_nEsiletõst = EL.m_nEsiletõst;
                        ELM.m_TÜÜP = tüüp;
                        ELM.ArvutaSuurus(100, 40);
                        PAR.m_arrELEMENT.Insert(j, ELM);
                        PAR.ReastaRead(m_arrRIDA, TooLaius(nSuum) - (5 * nSuum / 100), nSuum, m_arrPARAGRAAF, this);
                        m_TABEL.ArvutaLahtriteKõrgused(nSuum);
                        m_TABEL.ArvutaSuurus(nSuum);
                        return true;
                    }
                    nElemendiLoendur++;
    
                    if (EL.GetType() == typeof(ELTABEL))
                    {
                        if ((EL as ELTABEL).LisaKujund(tüüp, ref nElemendiLoendur, ref nKursor, ref nShiftKursor, nSuum))
                        {
                            PAR.ReastaRead(m_arrRIDA, TooLaius(nSuum) - (5 * nSuum / 100), nSuum, m_arrPARAGRAAF, this);
                            (EL as ELTABEL).ArvutaLahtriteKõrgused(nSuum);
                            (EL as ELTABEL).ArvutaSuurus(nSuum);
                            return true;
                        }
                    }
                }
            }
            return false;
        }
    
        /// <summary>
        /// Returns through rElement the box of the element at counter nKursor. The box is offset by
        /// ptNihe and takes x from TooX, y from the summed heights of the earlier lines, width from
        /// TooLaius and height from the full line height.
        /// </summary>
        public bool TooElemendiRuut(ref int nElemendiLoendur, int nKursor, Point ptNihe, ref Rectangle rElement, int nSuum)
        {
            int nYY = 0;
            for (int i = 0; i < m_arrRIDA.Count; i++)
            {
                RIDA RD = m_arrRIDA[i];
                for (int j = 0; j < RD.m_arrELEMENT.Count; j++)
                {
                    ELEMENT EL = RD.m_arrELEMENT[j];
                    Point ptAsukoht = new Point(EL.TooX(nSuum), nYY);
                    ptAsukoht.Offset(ptNihe);
    
                    if (nKursor == nElemendiLoendur)
                    {
                        // The height is always the whole line's height, whatever the element's own
                        // height.
                        rElement = new Rectangle(ptAsukoht.X, ptAsukoht.Y, EL.TooLaius(nSuum), RD.m_nKõrgus);
                        return true;
                    }
    
                    nElemendiLoendur++;
                    if (EL.GetType() == typeof(ELTABEL))
                    {
                        // A nested table is searched with the table's own top-left, at its line's
                        // top, as the origin.
                        if ((EL as ELTABEL).TooElemendiRuut(ref nElemendiLoendur, nKursor, ptAsukoht, ref rElement, nSuum))
                        {
                            return true;
                        }
                    }
                }
                nYY += RD.m_nKõrgus;
            }
            return false;
        }
    
        /// <summary>
        /// Stores each element's absolute box in m_rAsukoht and appends the element to
        /// arrKOIKELEMENDID in counter order. A table's contents follow the table, so list order
        /// matches the counter order of the other walks.
        /// </summary>
        public void PositsioneeriElemendid(List<ELEMENT> arrKOIKELEMENDID, Point ptNihe, int nSuum)
        {
            ptNihe.Offset(3 * nSuum / 100, 3 * nSuum / 100);
            int nYY = 0;
            for (int i = 0; i < m_arrRIDA.Count; i++)
            {
                RIDA RD = m_arrRIDA[i];
                for (int j = 0; j < RD.m_arrELEMENT.Count; j++)
                {
                    ELEMENT EL = RD.m_arrELEMENT[j];
                    Point ptAsukoht = new Point(EL.TooX(nSuum), EL.TooY(nSuum) + nYY);
                    ptAsukoht.Offset(ptNihe);
    
                    if (EL.GetType() == typeof(ELMÄRK) || EL.GetType() == typeof(ELENTER) || EL.GetType() == typeof(ELTAB))
                    {
                        if (RD.m_nKõrgus > RD.m_nTekstiKõrgus)
                        {
                            ptAsukoht.Offset(0, RD.m_nKõrgus - RD.m_nTekstiKõrgus);
                        }
                    }
                    else if (EL.GetType() == typeof(ELPILT) || EL.GetType() == typeof(ELVALEM) ||
                        EL.GetType() == typeof(ELJOONIS) || EL.GetType() == typeof(ELTBOKS) ||
                        EL.GetType() == typeof(ELPEALDIS))
                    {
                        // Reale objects align their bottom with the line bottom. Other wrap modes,
                        // and every ELKUJUND, keep their own TooY.
                        if ((EL as OBJEKT).m_MÄHKIMINE == OBJEKT.MÄHKIMINE.Reale)
                        {
                            ptAsukoht.Offset(0, RD.m_nKõrgus - EL.TooKõrgus(nSuum));
                        }
                    }
    
                    EL.m_rAsukoht = new Rectangle(ptAsukoht, EL.TooSuurus(nSuum));
                    arrKOIKELEMENDID.Add(EL);
    
                    // The nested table's contents are positioned from the table's final corner,
                    // after the shifts above.
                    if (EL.GetType() == typeof(ELTABEL))
                    {
                        (EL as ELTABEL).PositsioneeriElemendid(arrKOIKELEMENDID, ptAsukoht, nSuum);
                    }
                }
                nYY += RD.m_nKõrgus;
            }
        }
    
        /// <summary>
        /// Maps a mouse point to a cursor index. A direct hit on any element other than a table
        /// returns at once. Otherwise nKursor keeps being updated as a fallback: when the point lies
        /// within the line band and the cell width, to the line start if it is left of the line's
        /// elements, else to the line end; or past an element that ends above the point. Returns true only on a direct hit.
        /// </summary>
        public bool TooKursorPunktist(Point ptPunkt, ref int nElemendiLoendur, Point ptNihe, ref int nKursor, int nSuum)
        {
            // Same 3*nSuum/100 inset as the drawing code, so hit boxes line up with what is
            // painted.
            ptNihe.Offset(3 * nSuum / 100, 3 * nSuum / 100);
            int nYY = 0;
            for (int i = 0; i < m_arrRIDA.Count; i++)
            {
                RIDA RD = m_arrRIDA[i];
                // Index of the first element on this line, used when the click falls in the line's
                // band but on no element, left of them.
                int nSUUR = nElemendiLoendur;
                for (int j = 0; j < RD.m_arrELEMENT.Count; j++)
                {
                    ELEMENT EL = RD.m_arrELEMENT[j];
                    Point pt2 = new Point(ptNihe.X, nYY + ptNihe.Y);
                    Point pt = new Point(EL.TooX(nSuum) + pt2.X, EL.TooY(nSuum) + pt2.Y);
                    Rectangle r = new Rectangle();
    
                    // Text and Reale objects hit-test over the full line height, so a click above
                    // a short character still hits it. Taha and Ette objects, and every ELKUJUND,
                    // use their own size.
                    if (EL.GetType() == typeof(ELPILT) || EL.GetType() == typeof(ELVALEM) ||
                        EL.GetType() == typeof(ELJOONIS) || EL.GetType() == typeof(ELTBOKS) ||
                        EL.GetType() == typeof(ELPEALDIS))
                    {
                        if ((EL as OBJEKT).m_MÄHKIMINE == OBJEKT.MÄHKIMINE.Reale)
                        {
                            r = new Rectangle(pt, new Size(EL.TooLaius(nSuum), RD.m_nKõrgus));
                        }
                        else
                        {
                            r = new Rectangle(pt, EL.TooSuurus(nSuum));
                        }
                    }
                    else if (EL.GetType() == typeof(ELKUJUND))
                    {
                        r = new Rectangle(pt, EL.TooSuurus(nSuum));
                    }
                    else
                    {
                        r = new Rectangle(pt, new Size(EL.TooLaius(nSuum), RD.m_nKõrgus));
                    }
    
                    // A table's box never counts as a direct hit. The recursive call further down
                    // tests the table's contents.
                    if (r.Contains(ptPunkt) && EL.GetType() != typeof(ELTABEL))
                    {
                        nKursor = nElemendiLoendur;
                        return true;
                    }
                    else if (r.Contains(new Point(r.Left, ptPunkt.Y)) && ptPunkt.X >= pt2.X && ptPunkt.X <= pt2.X + TooLaius(nSuum))
                    {
                        nKursor = ptPunkt.X < r.Left ? nSUUR : nElemendiLoendur;
                    }
                    else if (r.Bottom < ptPunkt.Y)
                    {
                        nKursor = nElemendiLoendur;
                    }
                    nElemendiLoendur++;
    
                    if (EL.GetType() == typeof(ELTABEL))
                    {
                        // The nested call uses the table's corner pt as its origin and shares the
                        // fallback nKursor, so a later element or line can still overwrite what
                        // the table set.
                        if ((EL as ELTABEL).TooKursorPunktist(ptPunkt, ref nElemendiLoendur, pt, ref nKursor, nSuum))
                        {
                            return true;
                        }
                    }
                }
                nYY += RD.m_nKõrgus;
            }
            return false;
        }
    
        /// <summary>
        /// Re-wraps every paragraph at the current width. Each nested table is laid out first,
        /// inside out, so the final wrap of a paragraph sees the nested tables' recomputed sizes.
        /// m_nKõrgus is not updated here; ArvutaKõrgus does that.
        /// </summary>
        public void ReastaElemendid(int nSuum)
        {
            for (int i = 0; i < m_arrPARAGRAAF.Count; i++)
            {
                PARAGRAAF PAR = m_arrPARAGRAAF[i];
                for (int j = 0; j < PAR.m_arrELEMENT.Count; j++)
                {
                    ELEMENT EL = PAR.m_arrELEMENT[j];
                    if (EL.GetType() == typeof(ELTABEL))
                    {
                        (EL as ELTABEL).ReastaElemendid(nSuum);
                        // Re-wraps the paragraph right after the nested table's own layout. The
                        // wrap after the loop then runs again once the table's heights and size
                        // are recomputed.
                        PAR.ReastaRead(m_arrRIDA, TooLaius(nSuum) - (5 * nSuum / 100), nSuum, m_arrPARAGRAAF, this);
                        (EL as ELTABEL).ArvutaLahtriteKõrgused(nSuum);
                        (EL as ELTABEL).ArvutaSuurus(nSuum);
                    }
                }
                // Runs for every paragraph, with or without tables, so a call to this method
                // rebuilds all of m_arrRIDA.
                PAR.ReastaRead(m_arrRIDA, TooLaius(nSuum) - (5 * nSuum / 100), nSuum, m_arrPARAGRAAF, this);
            }
        }
    
        /// <summary>
        /// Inserts an ELJOONIS sized with ArvutaSuurus(200, 200), leaving the cursors unchanged, in
        /// the same pattern as LisaTekstiboks.
        /// </summary>
        public bool LisaJoonis(ref int nElemendiLoendur, ref int nKursor, ref int nShiftKursor, int nSuum)
        {
            for (int i = 0; i < m_arrPARAGRAAF.Count; i++)
            {
                PARAGRAAF PAR = m_arrPARAGRAAF[i];
                for (int j = 0; j < PAR.m_arrELEMENT.Count; j++)
                {
                    ELEMENT EL = PAR.m_arrELEMENT[j];
                    if (nElemendiLoendur == nKursor)
                    {
                        ELJOONIS ELM = new ELJOONIS(nSuum);
                        ELM.m_KIRI = (KIRI)EL.m_KIRI.Clone();
                        ELM.m_nEsiletõst = EL.m_nEsiletõst;
                        ELM.ArvutaSuurus(200, 200);
                        PAR.m_arrELEMENT.Insert(j, ELM);
                        PAR.ReastaRead(m_arrRIDA, TooLaius(nSuum) - (5 * nSuum / 100), nSuum, m_arrPARAGRAAF, this);
                        m_TABEL.ArvutaLahtriteKõrgused(nSuum);
                        m_TABEL.ArvutaSuurus(nSuum);
                        return true;
                    }
                    nElemendiLoendur++;
    
                    if (EL.GetType() == typeof(ELTABEL))
                    {
                        if ((EL as ELTABEL).LisaJoonis(ref nElemendiLoendur, ref nKursor, ref nShiftKursor, nSuum))
                        {
                            PAR.ReastaRead(m_arrRIDA, TooLaius(nSuum) - (5 * nSuum / 100), nSuum, m_arrPARAGRAAF, this);
                            (EL as ELTABEL).ArvutaLahtriteKõrgused(nSuum);
                            (EL as ELTABEL).ArvutaSuurus(nSuum);
                            return true;
                        }
                    }
                }
            }
            return false;
        }
    
        /// <summary>
        /// Inserts an ELVALEM sized with ArvutaSuurus(250, 150). The cursors are unchanged, so
        /// nKursor names the new element.
        /// </summary>
        public bool LisaValem(ref int nElemendiLoendur, ref int nKursor, ref int nShiftKursor, int nSuum)
        {
            for (int i = 0; i < m_arrPARAGRAAF.Count; i++)
            {
                PARAGRAAF PAR = m_arrPARAGRAAF[i];
                for (int j = 0; j < PAR.m_arrELEMENT.Count; j++)
                {
                    ELEMENT EL = PAR.m_arrELEMENT[j];
                    if (nElemendiLoendur == nKursor)
                    {
                        ELVALEM ELM = new ELVALEM(nSuum);
                        ELM.m_KIRI = (KIRI)EL.m_KIRI.Clone();
                        ELM.m_nEsiletõst = EL.m_nEsiletõst;
                        ELM.ArvutaSuurus(250, 150);
                        PAR.m_arrELEMENT.Insert(j, ELM);
                        PAR.ReastaRead(m_arrRIDA, TooLaius(nSuum) - (5 * nSuum / 100), nSuum, m_arrPARAGRAAF, this);
                        m_TABEL.ArvutaLahtriteKõrgused(nSuum);
                        m_TABEL.ArvutaSuurus(nSuum);
                        return true;
                    }
                    nElemendiLoendur++;
    
                    if (EL.GetType() == typeof(ELTABEL))
                    {
                        if ((EL as ELTABEL).LisaValem(ref nElemendiLoendur, ref nKursor, ref nShiftKursor, nSuum))
                        {
                            PAR.ReastaRead(m_arrRIDA, TooLaius(nSuum) - (5 * nSuum / 100), nSuum, m_arrPARAGRAAF, this);
                            (EL as ELTABEL).ArvutaLahtriteKõrgused(nSuum);
                            (EL as ELTABEL).ArvutaSuurus(nSuum);
                            return true;
                        }
                    }
                }
            }
            return false;
        }
    
        /// <summary>
        /// Gives the paragraph that holds the cursor element the list loend, then re-wraps it and
        /// updates the table. Passing null removes the list.
        /// </summary>
        public bool MuudaLoend(ref int nElemendiLoendur, int nKursor, int nSuum, LOEND loend)
        {
            for (int i = 0; i < m_arrPARAGRAAF.Count; i++)
            {
                PARAGRAAF PAR = m_arrPARAGRAAF[i];
                for (int j = 0; j < PAR.m_arrELEMENT.Count; j++)
                {
                    ELEMENT EL = PAR.m_arrELEMENT[j];
                    if (nElemendiLoendur == nKursor)
                    {
                        // The object is assigned, not cloned as in VormindaParagraaf, so
                        // paragraphs given the same loend through this method share one list
                        // object.
                        PAR.m_LOEND = loend;
                        PAR.ReastaRead(m_arrRIDA, TooLaius(nSuum) - (5 * nSuum / 100), nSuum, m_arrPARAGRAAF, this);
                        m_TABEL.ArvutaLahtriteKõrgused(nSuum);
                        m_TABEL.ArvutaSuurus(nSuum);
                        return true;
                    }
                    nElemendiLoendur++;
    
                    if (EL.GetType() == typeof(ELTABEL))
                    {
                        if ((EL as ELTABEL).MuudaLoend(ref nElemendiLoendur, nKursor, nSuum, loend))
                        {
                            PAR.ReastaRead(m_arrRIDA, TooLaius(nSuum) - (5 * nSuum / 100), nSuum, m_arrPARAGRAAF, this);
                            (EL as ELTABEL).ArvutaLahtriteKõrgused(nSuum);
                            (EL as ELTABEL).ArvutaSuurus(nSuum);
                            return true;
                        }
                    }
                }
            }
            return false;
        }
    
        /// <summary>
        /// Applies one formatting change to every element whose counter lies in [n1, n2), the table
        /// element itself included, and recurses into nested tables. Values pass through ToString
        /// and Parse, so a boxed true or the string "True" both work for the bool cases, while an
        /// unparsable value throws. Only ELMÄRK, ELENTER and ELTAB are re-measured, and nothing is
        /// re-wrapped here.
        /// </summary>
        public void VormindaElement(ref int nElemendiLoendur, int n1, int n2, int nSuum, VORMING vorming)
        {
            for (int i = 0; i < m_arrPARAGRAAF.Count; i++)
            {
                PARAGRAAF PAR = m_arrPARAGRAAF[i];
                for (int j = 0; j < PAR.m_arrELEMENT.Count; j++)
                {
                    ELEMENT EL = PAR.m_arrELEMENT[j];
                    if (nElemendiLoendur >= n1 && nElemendiLoendur < n2)
                    {
                        switch (vorming.m_TÜÜP)
                        {
                            case VORMING.VTÜÜP.Kirjatüüp:
                                EL.m_KIRI.m_strKirjatüüp = vorming.m_oVäärtus.ToString();
                                break;
                            case VORMING.VTÜÜP.Suurus:
                                EL.m_KIRI.m_nSuurus = Int32.Parse(vorming.m_oVäärtus.ToString());
                                break;
                            case VORMING.VTÜÜP.Paks:
                                EL.m_KIRI.m_bPaks = Boolean.Parse(vorming.m_oVäärtus.ToString());
                                break;
                            case VORMING.VTÜÜP.Kaldkiri:
                                EL.m_KIRI.m_bKaldkiri = Boolean.Parse(vorming.m_oVäärtus.ToString());
                                break;
                            case VORMING.VTÜÜP.Allakriipsutama:
                                EL.m_KIRI.m_bAllakriipsutatud = Boolean.Parse(vorming.m_oVäärtus.ToString());
                                break;
                            case VORMING.VTÜÜP.Läbikriipsutama:
                                EL.m_KIRI.m_bLäbikriipsutatud = Boolean.Parse(vorming.m_oVäärtus.ToString());
                                break;
                            // Setting Ülaindeks true clears Alaindeks, and setting Alaindeks true
                            // clears Ülaindeks, so the two are never both set. Setting either one
                            // false leaves the other as it was.
                            case VORMING.VTÜÜP.Ülaindeks:
                                EL.m_KIRI.m_bÜlaindeks = Boolean.Parse(vorming.m_oVäärtus.ToString());
                                if (EL.m_KIRI.m_bÜlaindeks) { EL.m_KIRI.m_bAlaindeks = false; }
                                break;
                            case VORMING.VTÜÜP.Alaindeks:
                                EL.m_KIRI.m_bAlaindeks = Boolean.Parse(vorming.m_oVäärtus.ToString());
                                if (EL.m_KIRI.m_bAlaindeks) { EL.m_KIRI.m_bÜlaindeks = false; }
                                break;
                            case VORMING.VTÜÜP.Kirjavärv:
                                // The value is read as a Win32 color integer and converted with
                                // ColorTranslator.FromWin32.
                                EL.m_KIRI.m_clKirjavärv = ColorTranslator.FromWin32(Int32.Parse(vorming.m_oVäärtus.ToString()));
                                break;
                            case VORMING.VTÜÜP.Esiletõst:
                                EL.m_nEsiletõst = Int32.Parse(vorming.m_oVäärtus.ToString());
                                break;
                            case VORMING.VTÜÜP.Kiri:
                                EL.m_KIRI.Säti(vorming.m_oVäärtus as ELEMENTKIRI);
                                break;
                        }
    
                        if (EL.GetType() == typeof(ELMÄRK))
                        {
                            (EL as ELMÄRK).ArvutaSuurus(nSuum);
                        }
                        else if (EL.GetType() == typeof(ELENTER))
                        {
                            (EL as ELENTER).ArvutaSuurus(nSuum);
                        }
                        else if (EL.GetType() == typeof(ELTAB))
                        {
                            (EL as ELTAB).ArvutaSuurus(nSuum);
                        }
                    }
    
                    nElemendiLoendur++;
                    if (EL.GetType() == typeof(ELTABEL))
                    {
                        (EL as ELTABEL).VormindaElement(ref nElemendiLoendur, n1, n2, nSuum, vorming);
                    }
                }
            }
        }
    
        /// <summary>
        /// Applies one paragraph setting to each paragraph that has an element in [n1, n2); a
        /// paragraph with several such elements is set once per element. ESIMENE records the first
        /// such paragraph in this cell, and each nested table keeps its own ESIMENE.
        /// </summary>
        public void VormindaParagraaf(ref int nElemendiLoendur, int n1, int n2, VORMPARAGRAAF vorming)
        {
            PARAGRAAF ESIMENE = null;
            for (int i = 0; i < m_arrPARAGRAAF.Count; i++)
            {
                PARAGRAAF PAR = m_arrPARAGRAAF[i];
                for (int j = 0; j < PAR.m_arrELEMENT.Count; j++)
                {
                    ELEMENT EL = PAR.m_arrELEMENT[j];
                    if (nElemendiLoendur >= n1 && nElemendiLoendur < n2)
                    {
                        ESIMENE = ESIMENE ?? PAR;
                        switch (vorming.m_TÜÜP)
                        {
                            case VORMPARAGRAAF.PTÜÜP.Joondus:
                                // Enum.Parse needs the value's string to name a HoriJoondus member
                                // exactly, such as "Keskel". Any other string throws.
                                PAR.m_Joondus = (PARAGRAAF.HoriJoondus)Enum.Parse(typeof(PARAGRAAF.HoriJoondus), vorming.m_oVäärtus.ToString());
                                break;
                            case VORMPARAGRAAF.PTÜÜP.Lõik:
                                ELEMENTLÕIK LÕ = vorming.m_oVäärtus as ELEMENTLÕIK;
                                // A JOONDUS outside the four cases leaves m_Joondus as it was,
                                // while m_bMurraRida is copied in every case.
                                switch (LÕ.m_JOONDUS)
                                {
                                    case ELEMENTLÕIK.JOONDUS.Vasak:
                                        PAR.m_Joondus = PARAGRAAF.HoriJoondus.Vasak;
                                        break;
                                    case ELEMENTLÕIK.JOONDUS.Keskel:
                                        PAR.m_Joondus = PARAGRAAF.HoriJoondus.Keskel;
                                        break;
                                    case ELEMENTLÕIK.JOONDUS.Parem:
                                        PAR.m_Joondus = PARAGRAAF.HoriJoondus.Parem;
                                        break;
                                    case ELEMENTLÕIK.JOONDUS.Rööp:
                                        PAR.m_Joondus = PARAGRAAF.HoriJoondus.Rööp;
                                        break;
                                }
                                PAR.m_bMurraRida = LÕ.m_bMurraRida;
                                break;
                            case VORMPARAGRAAF.PTÜÜP.Loend:
                                if (vorming.m_oVäärtus == null)
                                {
                                    PAR.m_LOEND = null;
                                }
                                else
                                {
                                    // A null value removes the list. Otherwise each paragraph gets
                                    // its own clone, so paragraphs never share a list object; the
                                    // cell's first selected paragraph starts the numbering and the
                                    // ones after it continue it.
                                    PAR.m_LOEND = (vorming.m_oVäärtus as LOEND).Clone() as LOEND;
                                    if (PAR != ESIMENE && PAR.m_LOEND is LDNUMBER) (PAR.m_LOEND as LDNUMBER).m_bJätkaEelmisest = true;
                                }
                                break;
                        }
                    }
    
                    nElemendiLoendur++;
                    if (EL.GetType() == typeof(ELTABEL))
                    {
                        (EL as ELTABEL).VormindaParagraaf(ref nElemendiLoendur, n1, n2, vorming);
                    }
                }
            }
        }
    
        /// <summary>
        /// Finds the word around counter n within its paragraph and returns it as [n1, n2).
        /// Counters are taken as the paragraph's start plus the element's index. Worked case: "ab
        /// cd¶" starting at counter 0 with n = 4 gives n1 = 2, the space, and n2 = 6, past the ¶.
        /// </summary>
        public bool TooKursorid(ref int nElemendiLoendur, int n, ref int n1, ref int n2)
        {
            for (int i = 0; i < m_arrPARAGRAAF.Count; i++)
            {
                PARAGRAAF PAR = m_arrPARAGRAAF[i];
                int nAlgus = nElemendiLoendur;
                for (int j = 0; j < PAR.m_arrELEMENT.Count; j++)
                {
                    ELEMENT EL = PAR.m_arrELEMENT[j];
                    if (nElemendiLoendur == n)
                    {
                        n1 = nAlgus;
                        // n1 is the nearest space or tab before the element, and that separator is
                        // itself included; with none before, n1 is the paragraph start.
                        for (int jj = j - 1; jj >= 0; jj--)
                        {
                            ELEMENT el = PAR.m_arrELEMENT[jj];
                            if ((el.GetType() == typeof(ELMÄRK) && (el as ELMÄRK).m_sMärk == ' ')
                                || el.GetType() == typeof(ELTAB))
                            {
                                n1 = nAlgus + jj;
                                break;
                            }
                        }
    
                        // n2 is the nearest space or tab after the element, excluded; with none
                        // after, n2 is one past the paragraph's last element.
                        n2 = nAlgus + PAR.m_arrELEMENT.Count;
                        for (int jj = j + 1; jj < PAR.m_arrELEMENT.Count; jj++)
                        {
                            ELEMENT el = PAR.m_arrELEMENT[jj];
                            if ((el.GetType() == typeof(ELMÄRK) && (el as ELMÄRK).m_sMärk == ' ')
                                || el.GetType() == typeof(ELTAB))
                            {
                                n2 = nAlgus + jj;
                                break;
                            }
                        }
    
                        return true;
                    }
                    nElemendiLoendur++;
    
                    if (EL.GetType() == typeof(ELTABEL))
                    {
                        if ((EL as ELTABEL).TooKursorid(ref nElemendiLoendur, n, ref n1, ref n2))
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }
    
        /// <summary>
        /// Copies the Ankur resource bitmap into hDC through a temporary memory DC, centered on
        /// pt.X with its bottom edge at pt.Y. GetHbitmap creates a new GDI bitmap on each call.
        /// That bitmap is deleted after the memory DC's previous bitmap is selected back, and then
        /// the DC is deleted.
        /// </summary>
        private void JoonistaObjektiMärk(IntPtr hDC, Point pt)
        {
            Bitmap bmAnkur = EvtaRix.Properties.Resources.Ankur;
            IntPtr hAnkurDC = WIN32.CreateCompatibleDC(hDC);
            IntPtr hbmAnkur = bmAnkur.GetHbitmap();
            IntPtr hOldAnkurDC = WIN32.SelectObject(hAnkurDC, hbmAnkur);
            WIN32.BitBlt(hDC, pt.X - bmAnkur.Width / 2, pt.Y - bmAnkur.Height, bmAnkur.Width, bmAnkur.Height, hAnkurDC, 0, 0, WIN32.TernaryRasterOperations.SRCCOPY);
            WIN32.SelectObject(hAnkurDC, hOldAnkurDC);
            WIN32.DeleteObject(hbmAnkur);
            WIN32.DeleteDC(hAnkurDC);
        }
    
        /// <summary>
        /// Copies the cell by rebuilding paragraph by paragraph. Text elements are recreated and
        /// re-measured at nSuum, objects are copied with their own Clone plus Säti or ArvutaSuurus
        /// where listed, and nested tables recurse. No ReastaRead runs here.
        /// </summary>
        public object Clone(int nSuum)
        {
            // MemberwiseClone copies the numbers and the m_TABEL reference, so the copy points at
            // the same owning table. The two lists would be shared too, which is why both are
            // replaced right after.
            object tah = MemberwiseClone();
            TBLAHTER TAH = tah as TBLAHTER;
            TAH.m_arrPARAGRAAF = new List<PARAGRAAF>();
            TAH.m_arrRIDA = new List<RIDA>();
    
            for (int i = 0; i < m_arrPARAGRAAF.Count; i++)
            {
                PARAGRAAF PAR = m_arrPARAGRAAF[i];
                PARAGRAAF parUus = new PARAGRAAF();
                parUus.m_bMurraRida = PAR.m_bMurraRida;
                parUus.m_Joondus = PAR.m_Joondus;
                if (PAR.m_LOEND != null)
                {
                    if (PAR.m_LOEND.GetType() == typeof(LDTÄPP))
                    {
                        parUus.m_LOEND = (PAR.m_LOEND as LDTÄPP).Clone() as LDTÄPP;
                    }
                    else if (PAR.m_LOEND.GetType() == typeof(LDNUMBER))
                    {
                        parUus.m_LOEND = (PAR.m_LOEND as LDNUMBER).Clone() as LDNUMBER;
                    }
                }
                for (int j = 0; j < PAR.m_arrELEMENT.Count; j++)
                {
                    ELEMENT EL = PAR.m_arrELEMENT[j];
                    ELEMENT ELM = null;
                    if (EL.GetType() == typeof(ELMÄRK))
                    {
                        ELM = new ELMÄRK();
                        ELM.m_KIRI = (KIRI)EL.m_KIRI.Clone();
                        ELM.m_nEsiletõst = EL.m_nEsiletõst;
                        (ELM as ELMÄRK).m_sMärk = (EL as ELMÄRK).m_sMärk;
                        (ELM as ELMÄRK).ArvutaSuurus(nSuum);
                    }
                    else if (EL.GetType() == typeof(ELENTER))
                    {
                        ELM = new ELENTER();
                        ELM.m_KIRI = (KIRI)EL.m_KIRI.Clone();
                        ELM.m_nEsiletõst = EL.m_nEsiletõst;
                        (ELM as ELENTER).ArvutaSuurus(nSuum);
                    }
                    else if (EL.GetType() == typeof(ELTAB))
                    {
                        ELM = new ELTAB();
                        ELM.m_KIRI = (KIRI)EL.m_KIRI.Clone();
                        ELM.m_nEsiletõst = EL.m_nEsiletõst;
                        (ELM as ELTAB).ArvutaSuurus(nSuum);
                    }
                    else if (EL.GetType() == typeof(ELPILT))
                    {
                        // Of the cloned object types, only ELPILT is re-measured, ELPEALDIS,
                        // ELTBOKS and ELVALEM get Säti at this zoom, and ELKUJUND and ELJOONIS are
                        // taken as cloned.
                        ELM = (EL as ELPILT).Clone() as ELPILT;
                        (ELM as ELPILT).ArvutaSuurus(nSuum);
                    }
                    else if (EL.GetType() == typeof(ELKUJUND))
                    {
                        ELM = (EL as ELKUJUND).Clone() as ELKUJUND;
                    }
                    else if (EL.GetType() == typeof(ELPEALDIS))
                    {
                        ELM = (EL as ELPEALDIS).Clone() as ELPEALDIS;
                        (ELM as ELPEALDIS).Säti(nSuum);
                    }
                    else if (EL.GetType() == typeof(ELTBOKS))
                    {
                        ELM = (EL as ELTBOKS).Clone() as ELTBOKS;
                        (ELM as ELTBOKS).Säti(nSuum);
                    }
                    else if (EL.GetType() == typeof(ELVALEM))
                    {
                        ELM = (EL as ELVALEM).Clone() as ELVALEM;
                        (ELM as ELVALEM).Säti(nSuum);
                    }
                    else if (EL.GetType() == typeof(ELJOONIS))
                    {
                        ELM = (EL as ELJOONIS).Clone() as ELJOONIS;
                    }
                    else if (EL.GetType() == typeof(ELTABEL))
                    {
                        ELM = (EL as ELTABEL).Clone(nSuum) as ELTABEL;
                    }
                    parUus.m_arrELEMENT.Add(ELM);
                }
                TAH.m_arrPARAGRAAF.Add(parUus);
                // Each paragraph gets one new RIDA, as KlahvEnter and Ava also do, so a later
                // ReastaRead has an entry to rebuild from.
                RIDA rdUus = new RIDA();
                rdUus.m_PARAGRAAF = parUus;
                TAH.m_arrRIDA.Add(rdUus);
            }
            return tah;
        }
        
        /// <summary>
        /// Deletes the element at counter nIndeks. An ELENTER outside the last paragraph is removed
        /// and the next paragraph merged in, keeping this paragraph's alignment and list. Any other
        /// element is removed unless it is its paragraph's last. Returns false when nothing is
        /// deleted, and no lines are rebuilt here.
        /// </summary>
        public bool KustutaElement(ref int nElemendiLoendur, int nIndeks)
        {
            for (int i = 0; i < m_arrPARAGRAAF.Count; i++)
            {
                PARAGRAAF PAR = m_arrPARAGRAAF[i];
                for (int j = 0; j < PAR.m_arrELEMENT.Count; j++)
                {
                    ELEMENT EL = PAR.m_arrELEMENT[j];
                    if (nElemendiLoendur == nIndeks)
                    {
                        if (EL.GetType() == typeof(ELENTER) && i < m_arrPARAGRAAF.Count - 1)
                        {
                            PAR.m_arrELEMENT.RemoveAt(j);
                            PARAGRAAF PARLISA = m_arrPARAGRAAF[i + 1];
                            PAR.m_arrELEMENT.AddRange(PARLISA.m_arrELEMENT.GetRange(0, PARLISA.m_arrELEMENT.Count));
                            bool b;
                            // Removes every RIDA of the merged paragraph. The scan restarts after
                            // each RemoveAt because the removal shifts the indices.
                            do
                            {
                                b = false;
                                for (int jj = 0; jj < m_arrRIDA.Count; jj++)
                                {
                                    if (m_arrRIDA[jj].m_PARAGRAAF == PARLISA)
                                    {
                                        m_arrRIDA.RemoveAt(jj);
                                        b = true;
                                        break;
                                    }
                                }
                            }
                            while (b);
                            m_arrPARAGRAAF.RemoveAt(i + 1);
                            return true;
                        }
                        else if (j < PAR.m_arrELEMENT.Count - 1)
                        {
                            // A paragraph's last element is never removed here, including the
                            // ELENTER of the last paragraph. A hit on such an element falls
                            // through, and the walk carries on to return false.
                            PAR.m_arrELEMENT.RemoveAt(j);
                            return true;
                        }
                    }
                    nElemendiLoendur++;
    
                    if (EL.GetType() == typeof(ELTABEL))
                    {
                        if ((EL as ELTABEL).KustutaElement(ref nElemendiLoendur, nIndeks))
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }
    
        /// <summary>
        /// Reports whether KustutaElement would delete at nIndeks, using the same two tests but
        /// changing nothing.
        /// </summary>
        public bool EelKustutaElement(ref int nElemendiLoendur, int nIndeks)
        {
            for (int i = 0; i < m_arrPARAGRAAF.Count; i++)
            {
                PARAGRAAF PAR = m_arrPARAGRAAF[i];
                for (int j = 0; j < PAR.m_arrELEMENT.Count; j++)
                {
                    ELEMENT EL = PAR.m_arrELEMENT[j];
                    if (nElemendiLoendur == nIndeks)
                    {
                        if (EL.GetType() == typeof(ELENTER) && i < m_arrPARAGRAAF.Count - 1)
                        {
                            return true;
                        }
                        else if (j < PAR.m_arrELEMENT.Count - 1)
                        {
                            return true;
                        }
                    }
                    nElemendiLoendur++;
    
                    if (EL.GetType() == typeof(ELTABEL))
                    {
                        if ((EL as ELTABEL).EelKustutaElement(ref nElemendiLoendur, nIndeks))
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }
    
        /// <summary>
        /// Re-measures elements for a new zoom. ELMÄRK, ELENTER and ELTAB use ArvutaSuurus,
        /// ELPEALDIS and ELTBOKS use Suumi, ELVALEM uses Säti, and nested tables recurse with their
        /// heights and size. ELPILT, ELKUJUND and ELJOONIS are not touched here.
        /// </summary>
        public void Suumi(int nSuum)
        {
            for (int i = 0; i < m_arrPARAGRAAF.Count; i++)
            {
                PARAGRAAF PAR = m_arrPARAGRAAF[i];
                for (int j = 0; j < PAR.m_arrELEMENT.Count; j++)
                {
                    ELEMENT EL = PAR.m_arrELEMENT[j];
                    if (EL.GetType() == typeof(ELMÄRK))
                    {
                        (EL as ELMÄRK).ArvutaSuurus(nSuum);
                    }
                    else if (EL.GetType() == typeof(ELENTER))
                    {
                        (EL as ELENTER).ArvutaSuurus(nSuum);
                    }
                    else if (EL.GetType() == typeof(ELTAB))
                    {
                        (EL as ELTAB).ArvutaSuurus(nSuum);
                    }
                    else if (EL.GetType() == typeof(ELPEALDIS))
                    {
                        (EL as ELPEALDIS).Suumi(nSuum);
                    }
                    else if (EL.GetType() == typeof(ELTBOKS))
                    {
                        (EL as ELTBOKS).Suumi(nSuum);
                    }
                    else if (EL.GetType() == typeof(ELVALEM))
                    {
                        (EL as ELVALEM).Säti(nSuum);
                    }
                    else if (EL.GetType() == typeof(ELTABEL))
                    {
                        (EL as ELTABEL).Suumi(nSuum);
                        (EL as ELTABEL).ArvutaLahtriteKõrgused(nSuum);
                        (EL as ELTABEL).ArvutaSuurus(nSuum);
                    }
                }
            }
    
            // The re-wrap comes after all sizes are updated, so lines break on the new widths.
            ReastaElemendid(nSuum);
        }
    
        /// <summary>
        /// Appends one LÕIKELAUD per element in [n1, n2). Code 1 is text, with ELENTER as '\n' and
        /// ELTAB as '\t'; then 2 ELPEALDIS, 3 ELTBOKS, 4 ELVALEM, 5 ELKUJUND, 6 ELPILT and 7
        /// ELJOONIS, each carrying its TooSisu. A table adds no entry of its own, and its selected
        /// contents follow as flat entries. The list overload of KleebiLõikelauast reads these
        /// codes, which differ from Salvesta's 01 to 10.
        /// </summary>
        public void KopeeriLõikelauda(List<LÕIKELAUD> arr, ref int nElemendiLoendur, int n1, int n2)
        {
            for (int i = 0; i < m_arrPARAGRAAF.Count; i++)
            {
                PARAGRAAF PAR = m_arrPARAGRAAF[i];
                for (int j = 0; j < PAR.m_arrELEMENT.Count; j++)
                {
                    ELEMENT EL = PAR.m_arrELEMENT[j];
                    if (nElemendiLoendur >= n1 && nElemendiLoendur < n2)
                    {
                        if (EL.GetType() == typeof(ELMÄRK))
                        {
                            arr.Add(new LÕIKELAUD(1, (EL as ELMÄRK).m_sMärk.ToString()));
                        }
                        else if (EL.GetType() == typeof(ELENTER))
                        {
                            arr.Add(new LÕIKELAUD(1, '\n'.ToString()));
                        }
                        else if (EL.GetType() == typeof(ELTAB))
                        {
                            arr.Add(new LÕIKELAUD(1, '\t'.ToString()));
                        }
                        else if (EL.GetType() == typeof(ELPEALDIS))
                        {
                            arr.Add(new LÕIKELAUD(2, (EL as ELPEALDIS).TooSisu()));
                        }
                        else if (EL.GetType() == typeof(ELTBOKS))
                        {
                            arr.Add(new LÕIKELAUD(3, (EL as ELTBOKS).TooSisu()));
                        }
                        else if (EL.GetType() == typeof(ELVALEM))
                        {
                            arr.Add(new LÕIKELAUD(4, (EL as ELVALEM).TooSisu()));
                        }
                        else if (EL.GetType() == typeof(ELKUJUND))
                        {
                            arr.Add(new LÕIKELAUD(5, (EL as ELKUJUND).TooSisu()));
                        }
                        else if (EL.GetType() == typeof(ELPILT))
                        {
                            arr.Add(new LÕIKELAUD(6, (EL as ELPILT).TooSisu()));
                        }
                        else if (EL.GetType() == typeof(ELJOONIS))
                        {
                            arr.Add(new LÕIKELAUD(7, (EL as ELJOONIS).TooSisu()));
                        }
                    }
    
                    nElemendiLoendur++;
                    if (EL.GetType() == typeof(ELTABEL))
                    {
                        (EL as ELTABEL).KopeeriLõikelauda(arr, ref nElemendiLoendur, n1, n2);
                    }
                }
            }
        }
    
        /// <summary>
        /// Pastes arrResultaat from nIndeks on, one entry each time the walk meets counter nKursor.
        /// Each entry goes before the cursor element, and nKursor++ follows that element, which the
        /// walk meets next at counter c+1. Pasting "ab" at 5 therefore puts a at 5 and b at 6 and
        /// leaves the cursor at 7. Returns once nIndeks reaches the count, and nothing is
        /// re-wrapped.
        /// </summary>
        public void KleebiLõikelauast(ref int nElemendiLoendur, List<LÕIKELAUD> arrResultaat, ref int nKursor, int nSuum, ref int nIndeks)
        {
            for (int i = 0; i < m_arrPARAGRAAF.Count; i++)
            {
                PARAGRAAF PAR = m_arrPARAGRAAF[i];
                for (int j = 0; j < PAR.m_arrELEMENT.Count; j++)
                {
                    ELEMENT EL = PAR.m_arrELEMENT[j];
                    if (nElemendiLoendur == nKursor)
                    {
                        if (nIndeks == arrResultaat.Count)
                        {
                            return;
                        }
                        LÕIKELAUD result = arrResultaat[nIndeks];
                        nIndeks++;
                        if (result.m_nTüüp == 1)
                        {
                            char strMärk = result.m_strAndmed[0];
                            // A '\n' splits the paragraph as KlahvEnter does. The cursor element
                            // becomes the first element of the new paragraph, which the walk
                            // reaches at i+1, j = 0, with the expected counter.
                            if (strMärk == '\n')
                            {
                                PARAGRAAF ParUus = new PARAGRAAF();
                                ParUus.m_Joondus = PAR.m_Joondus;
                                ParUus.m_bMurraRida = PAR.m_bMurraRida;
                                if (PAR.m_LOEND != null)
                                {
                                    if (PAR.m_LOEND.GetType() == typeof(LDTÄPP))
                                    {
                                        ParUus.m_LOEND = (PAR.m_LOEND as LDTÄPP).Clone() as LDTÄPP;
                                    }
                                    else if (PAR.m_LOEND.GetType() == typeof(LDNUMBER))
                                    {
                                        ParUus.m_LOEND = (PAR.m_LOEND as LDNUMBER).Clone() as LDNUMBER;
                                    }
                                }
                                else
                                {
                                    ParUus.m_LOEND = null;
                                }
                                ParUus.m_arrELEMENT.AddRange(PAR.m_arrELEMENT.GetRange(j, PAR.m_arrELEMENT.Count - j));
                                PAR.m_arrELEMENT.RemoveRange(j, PAR.m_arrELEMENT.Count - j);
                                ELENTER EUus = new ELENTER();
                                EUus.m_KIRI = (KIRI)EL.m_KIRI.Clone();
                                EUus.m_nEsiletõst = EL.m_nEsiletõst;
                                EUus.ArvutaSuurus(nSuum);
                                PAR.m_arrELEMENT.Add(EUus);
                                m_arrPARAGRAAF.Insert(i + 1, ParUus);
                                for (int jj = m_arrRIDA.Count - 1; jj >= 0; jj--)
                                {
                                    if (m_arrRIDA[jj].m_PARAGRAAF == PAR)
                                    {
                                        RIDA RD = new RIDA();
                                        RD.m_PARAGRAAF = ParUus;
                                        m_arrRIDA.Insert(jj + 1, RD);
                                        break;
                                    }
                                }
                            }
                            else if (strMärk == '\t')
                            {
                                ELTAB ELM = new ELTAB();
                                ELM.m_KIRI = (KIRI)EL.m_KIRI.Clone();
                                ELM.m_nEsiletõst = EL.m_nEsiletõst;
                                ELM.ArvutaSuurus(nSuum);
                                PAR.m_arrELEMENT.Insert(j, ELM);
                            }
                            else
                            {
                                ELMÄRK ELM = new ELMÄRK();
                                ELM.m_sMärk = strMärk;
                                ELM.m_KIRI = (KIRI)EL.m_KIRI.Clone();
                                ELM.m_nEsiletõst = EL.m_nEsiletõst;
                                ELM.ArvutaSuurus(nSuum);
                                PAR.m_arrELEMENT.Insert(j, ELM);
                            }
                        }
                        else if (result.m_nTüüp == 2)
                        {
                            ELPEALDIS ELM = new ELPEALDIS(nSuum);
                            ELM.m_KIRI = (KIRI)EL.m_KIRI.Clone();
                            ELM.m_nEsiletõst = EL.m_nEsiletõst;
                            // Object entries are rebuilt from their saved text by SätiSisust,
                            // while KIRI and m_nEsiletõst still come from the cursor element.
                            ELM.SätiSisust(result.m_strAndmed, nSuum);
                            PAR.m_arrELEMENT.Insert(j, ELM);
                        }
                        else if (result.m_nTüüp == 3)
                        {
                            ELTBOKS ELM = new ELTBOKS(nSuum);
                            ELM.m_KIRI = (KIRI)EL.m_KIRI.Clone();
                            ELM.m_nEsiletõst = EL.m_nEsiletõst;
                            ELM.SätiSisust(result.m_strAndmed, nSuum);
                            PAR.m_arrELEMENT.Insert(j, ELM);
                        }
                        else if (result.m_nTüüp == 4)
                        {
                            ELVALEM ELM = new ELVALEM(nSuum);
                            ELM.m_KIRI = (KIRI)EL.m_KIRI.Clone();
                            ELM.m_nEsiletõst = EL.m_nEsiletõst;
                            ELM.SätiSisust(result.m_strAndmed, nSuum);
                            PAR.m_arrELEMENT.Insert(j, ELM);
                        }
                        else if (result.m_nTüüp == 5)
                        {
                            ELKUJUND ELM = new ELKUJUND();
                            ELM.m_KIRI = (KIRI)EL.m_KIRI.Clone();
                            ELM.m_nEsiletõst = EL.m_nEsiletõst;
                            ELM.SätiSisust(result.m_strAndmed);
                            PAR.m_arrELEMENT.Insert(j, ELM);
                        }
                        else if (result.m_nTüüp == 6)
                        {
                            ELPILT ELM = new ELPILT();
                            ELM.m_KIRI = (KIRI)EL.m_KIRI.Clone();
                            ELM.m_nEsiletõst = EL.m_nEsiletõst;
                            ELM.SätiSisust(result.m_strAndmed);
                            PAR.m_arrELEMENT.Insert(j, ELM);
                        }
                        else if (result.m_nTüüp == 7)
                        {
                            ELJOONIS ELM = new ELJOONIS(nSuum);
                            ELM.m_KIRI = (KIRI)EL.m_KIRI.Clone();
                            ELM.m_nEsiletõst = EL.m_nEsiletõst;
                            ELM.SätiSisust(result.m_strAndmed);
                            PAR.m_arrELEMENT.Insert(j, ELM);
                        }
                        nKursor++;
                    }
                    nElemendiLoendur++;
                    // nIndeks is passed by ref, so when the cursor lies inside a nested table the
                    // paste goes on from the same entry there.
                    if (EL.GetType() == typeof(ELTABEL))
                    {
                        (EL as ELTABEL).KleebiLõikelauast(ref nElemendiLoendur, arrResultaat, ref nKursor, nSuum, ref nIndeks);
                    }
                }
            }
        }
    
        /// <summary>
        /// The same paste loop for plain text: '\n' splits the paragraph, '\t' becomes an ELTAB and
        /// every other char an ELMÄRK, all formatted like the cursor element.
        /// </summary>
        public void KleebiLõikelauast(ref int nElemendiLoendur, string strResultaat, ref int nKursor, int nSuum, ref int nIndeks)
        {
            for (int i = 0; i < m_arrPARAGRAAF.Count; i++)
            {
                PARAGRAAF PAR = m_arrPARAGRAAF[i];
                for (int j = 0; j < PAR.m_arrELEMENT.Count; j++)
                {
                    ELEMENT EL = PAR.m_arrELEMENT[j];
                    if (nElemendiLoendur == nKursor)
                    {
                        // An empty string, or one already fully pasted, returns at the first match
                        // without inserting.
                        if (nIndeks == strResultaat.Length)
                        {
                            return;
                        }
                        char strMärk = strResultaat[nIndeks];
                        nIndeks++;
                        if (strMärk == '\n')
                        {
                            PARAGRAAF ParUus = new PARAGRAAF();
                            ParUus.m_Joondus = PAR.m_Joondus;
                            ParUus.m_bMurraRida = PAR.m_bMurraRida;
                            if (PAR.m_LOEND != null)
                            {
                                if (PAR.m_LOEND.GetType() == typeof(LDTÄPP))
                                {
                                    ParUus.m_LOEND = (PAR.m_LOEND as LDTÄPP).Clone() as LDTÄPP;
                                }
                                else if (PAR.m_LOEND.GetType() == typeof(LDNUMBER))
                                {
                                    ParUus.m_LOEND = (PAR.m_LOEND as LDNUMBER).Clone() as LDNUMBER;
                                }
                            }
                            else
                            {
                                ParUus.m_LOEND = null;
                            }
                            ParUus.m_arrELEMENT.AddRange(PAR.m_arrELEMENT.GetRange(j, PAR.m_arrELEMENT.Count - j));
                            PAR.m_arrELEMENT.RemoveRange(j, PAR.m_arrELEMENT.Count - j);
                            ELENTER EUus = new ELENTER();
                            EUus.m_KIRI = (KIRI)EL.m_KIRI.Clone();
                            EUus.m_nEsiletõst = EL.m_nEsiletõst;
                            EUus.ArvutaSuurus(nSuum);
                            PAR.m_arrELEMENT.Add(EUus);
                            m_arrPARAGRAAF.Insert(i + 1, ParUus);
                            for (int jj = m_arrRIDA.Count - 1; jj >= 0; jj--)
                            {
                                if (m_arrRIDA[jj].m_PARAGRAAF == PAR)
                                {
                                    RIDA RD = new RIDA();
                                    RD.m_PARAGRAAF = ParUus;
                                    m_arrRIDA.Insert(jj + 1, RD);
                                    break;
                                }
                            }
                        }
                        else if (strMärk == '\t')
                        {
                            ELTAB ELM = new ELTAB();
                            ELM.m_KIRI = (KIRI)EL.m_KIRI.Clone();
                            ELM.m_nEsiletõst = EL.m_nEsiletõst;
                            ELM.ArvutaSuurus(nSuum);
                            PAR.m_arrELEMENT.Insert(j, ELM);
                        }
                        else
                        {
                            ELMÄRK ELM = new ELMÄRK();
                            ELM.m_sMärk = strMärk;
                            ELM.m_KIRI = (KIRI)EL.m_KIRI.Clone();
                            ELM.m_nEsiletõst = EL.m_nEsiletõst;
                            ELM.ArvutaSuurus(nSuum);
                            PAR.m_arrELEMENT.Insert(j, ELM);
                        }
                        nKursor++;
                    }
                    nElemendiLoendur++;
                    if (EL.GetType() == typeof(ELTABEL))
                    {
                        (EL as ELTABEL).KleebiLõikelauast(ref nElemendiLoendur, strResultaat, ref nKursor, nSuum, ref nIndeks);
                    }
                }
            }
        }
    
        /// <summary>
        /// Inserts one picture before the cursor element. The cursor is not advanced, so the old
        /// element comes next with counter c+1, nothing matches again, and the cursor ends on the
        /// picture. The walk still continues to the cell's end.
        /// </summary>
        public void KleebiLõikelauast(ref int nElemendiLoendur, Bitmap bm, ref int nKursor, int nSuum)
        {
            for (int i = 0; i < m_arrPARAGRAAF.Count; i++)
            {
                PARAGRAAF PAR = m_arrPARAGRAAF[i];
                for (int j = 0; j < PAR.m_arrELEMENT.Count; j++)
                {
                    ELEMENT EL = PAR.m_arrELEMENT[j];
                    if (nElemendiLoendur == nKursor)
                    {
                        ELPILT ELM = new ELPILT();
                        // The element gets its own clone of bm, unlike LisaPilt, so the caller's
                        // Bitmap stays separate.
                        ELM.m_bmKujutis = (Bitmap)bm.Clone();
                        ELM.m_KIRI = (KIRI)EL.m_KIRI.Clone();
                        ELM.m_nEsiletõst = EL.m_nEsiletõst;
                        ELM.ArvutaSuurus(nSuum);
                        PAR.m_arrELEMENT.Insert(j, ELM);
                    }
                    nElemendiLoendur++;
                    if (EL.GetType() == typeof(ELTABEL))
                    {
                        (EL as ELTABEL).KleebiLõikelauast(ref nElemendiLoendur, bm, ref nKursor, nSuum);
                    }
                }
            }
        }
    
        /// <summary>
        /// Builds the text used for searching, in the same counter order as the elements. Enter is
        /// '¶', tab is '\t', and each caption, text box, formula, picture, shape, drawing or table
        /// is a single '\x0001' placeholder, so every element maps to exactly one character index.
        /// </summary>
        public void Otsi(ref string strJada)
        {
            for (int i = 0; i < m_arrPARAGRAAF.Count; i++)
            {
                PARAGRAAF PAR = m_arrPARAGRAAF[i];
                for (int j = 0; j < PAR.m_arrELEMENT.Count; j++)
                {
                    ELEMENT EL = PAR.m_arrELEMENT[j];
                    if (EL.GetType() == typeof(ELMÄRK))
                    {
                        strJada += (EL as ELMÄRK).m_sMärk.ToString();
                    }
                    else if (EL.GetType() == typeof(ELENTER))
                    {
                        strJada += "¶";
                    }
                    else if (EL.GetType() == typeof(ELTAB))
                    {
                        strJada += "\t";
                    }
                    else if (EL.GetType() == typeof(ELPEALDIS))
                    {
                        strJada += '\x0001'.ToString();
                    }
                    else if (EL.GetType() == typeof(ELTBOKS))
                    {
                        strJada += '\x0001'.ToString();
                    }
                    else if (EL.GetType() == typeof(ELVALEM))
                    {
                        strJada += '\x0001'.ToString();
                    }
                    else if (EL.GetType() == typeof(ELPILT) || EL.GetType() == typeof(ELKUJUND) || EL.GetType() == typeof(ELJOONIS))
                    {
                        strJada += '\x0001'.ToString();
                    }
                    else if (EL.GetType() == typeof(ELTABEL))
                    {
                        // The table's placeholder is added before its contents, matching the
                        // counter order in which a table precedes its cells' elements.
                        strJada += '\x0001'.ToString();
                        (EL as ELTABEL).Otsi(ref strJada);
                    }
                }
            }
        }
    
        /// <summary>
        /// Replaces strVanaTekst.Length elements, starting at the cursor element, with the
        /// characters of strUusTekst formatted like the first replaced element. The old text must
        /// lie in this paragraph from j on, or RemoveRange throws. Replacing 3 elements with "abcd"
        /// at counter 10 leaves nKursor at 14. No re-wrap or table recompute runs here.
        /// </summary>
        public bool LisaTekst(string strVanaTekst, string strUusTekst, ref int nElemendiLoendur, ref int nKursor, ref int nShiftKursor, int nSuum)
        {
            for (int i = 0; i < m_arrPARAGRAAF.Count; i++)
            {
                PARAGRAAF PAR = m_arrPARAGRAAF[i];
                for (int j = 0; j < PAR.m_arrELEMENT.Count; j++)
                {
                    ELEMENT EL = PAR.m_arrELEMENT[j];
                    if (nElemendiLoendur == nKursor)
                    {
                        // EL was read before the removal, so it is still the first replaced
                        // element and supplies the format.
                        PAR.m_arrELEMENT.RemoveRange(j, strVanaTekst.Length);
                        for (int k = 0; k < strUusTekst.Length; k++)
                        {
                            char sMärk = strUusTekst[k];
                            ELMÄRK ELM = new ELMÄRK();
                            ELM.m_sMärk = sMärk;
                            ELM.m_KIRI = (KIRI)EL.m_KIRI.Clone();
                            ELM.m_nEsiletõst = EL.m_nEsiletõst;
                            ELM.ArvutaSuurus(nSuum);
                            PAR.m_arrELEMENT.Insert(j + k, ELM);
                        }
                        nKursor += strUusTekst.Length;
                        nShiftKursor = nKursor;
                        return true;
                    }
                    nElemendiLoendur++;
    
                    if (EL.GetType() == typeof(ELTABEL))
                    {
                        if ((EL as ELTABEL).LisaTekst(strVanaTekst, strUusTekst, ref nElemendiLoendur, ref nKursor, ref nShiftKursor, nSuum))
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }
    
        /// <summary>
        /// Appends the cell to strSisu: a header of the four numbers separated by ERA.g_strLAT and
        /// closed by ERA.g_strLATT, then each paragraph as ERA.g_strPAR plus its TooSisu. Each
        /// element follows as ERA.g_strELAL, its index, m_nEsiletõst, the KIRI string, a type code
        /// 01 to 10 and its content, closed by ERA.g_strELLP and the same index. Ava reads this
        /// layout back.
        /// </summary>
        public void Salvesta(ref string strSisu, ref int nElementIndeks)
        {
            strSisu += m_nVeerg.ToString();
            strSisu += ERA.g_strLAT;
            strSisu += m_nRida.ToString();
            strSisu += ERA.g_strLAT;
            strSisu += m_nLaius.ToString();
            strSisu += ERA.g_strLAT;
            strSisu += m_nKõrgus.ToString();
            strSisu += ERA.g_strLATT;
            for (int i = 0; i < m_arrPARAGRAAF.Count; i++)
            {
                PARAGRAAF PAR = m_arrPARAGRAAF[i];
                strSisu += ERA.g_strPAR + PAR.TooSisu();
                for (int j = 0; j < PAR.m_arrELEMENT.Count; j++)
                {
                    ELEMENT EL = PAR.m_arrELEMENT[j];
    
                    // The element index is zero-padded to 5 digits, so the reader can slice fixed
                    // widths. Indices of 100000 or more go on from "00000".
                    string strElementIndeks = (nElementIndeks % 100000).ToString("00000");
                    strSisu += ERA.g_strELAL;
                    strSisu += strElementIndeks;
                    int n = EL.m_nEsiletõst ;
                    // m_nEsiletõst is left-padded with zeros to 11 characters, so 255 becomes
                    // "00000000255". Ava reads it back with a fixed 11-character Substring.
                    string strn = new string('0', 11 - n.ToString().Length) + n.ToString();
                    strSisu += strn;
                    strSisu += EL.m_KIRI.TooSõne();
                    // The index rises before a nested table is written, so a table's contents get
                    // later indices than the table element.
                    nElementIndeks++;
    
                    if (EL.GetType() == typeof(ELMÄRK))
                    {
                        strSisu += "01" + (EL as ELMÄRK).TooSisu();
                    }
                    else if (EL.GetType() == typeof(ELENTER))
                    {
                        strSisu += "02";
                    }
                    else if (EL.GetType() == typeof(ELTAB))
                    {
                        strSisu += "03";
                    }
                    else if (EL.GetType() == typeof(ELPEALDIS))
                    {
                        strSisu += "04" + (EL as ELPEALDIS).TooSisu();
                    }
                    else if (EL.GetType() == typeof(ELTBOKS))
                    {
                        strSisu += "05" + (EL as ELTBOKS).TooSisu();
                    }
                    else if (EL.GetType() == typeof(ELVALEM))
                    {
                        strSisu += "06" + (EL as ELVALEM).TooSisu();
                    }
                    else if (EL.GetType() == typeof(ELKUJUND))
                    {
                        strSisu += "07" + (EL as ELKUJUND).TooSisu();
                    }
                    else if (EL.GetType() == typeof(ELPILT))
                    {
                        strSisu += "08" + (EL as ELPILT).TooSisu();
                    }
                    else if (EL.GetType() == typeof(ELJOONIS))
                    {
                        strSisu += "09" + (EL as ELJOONIS).TooSisu();
                    }
                    else if (EL.GetType() == typeof(ELTABEL))
                    {
                        strSisu += "10" + (EL as ELTABEL).TooSisu();
                        (EL as ELTABEL).Salvesta(ref strSisu, ref nElementIndeks, strElementIndeks);
                    }
                    strSisu += ERA.g_strELLP;
                    strSisu += strElementIndeks;
                }
            }
        }
    
        /// <summary>
        /// Reads a cell written by Salvesta starting at nIndeks and returns where the cell's end
        /// marker begins. The header is restored, the lists cleared, and the text scanned one char
        /// at a time. A paragraph marker starts a PARAGRAAF, and an element marker parses one
        /// element into the current paragraph, so an element before any paragraph marker meets a
        /// null PAR. m_nKõrgus keeps the stored value.
        /// </summary>
        public int Ava(string strSisu, int nIndeks, int nSuum, string strLahterElementIndeks)
        {
            // Only the first character of ERA.g_strLATT and of ERA.g_strLAT serves as a delimiter
            // here.
            string s = strSisu.Substring(nIndeks, strSisu.IndexOf(ERA.g_strLATT[0], nIndeks) - nIndeks);
            string[] arr = s.Split(ERA.g_strLAT[0]);
            m_nVeerg = Int32.Parse(arr[0]);
            m_nRida = Int32.Parse(arr[1]);
            m_nLaius = Int32.Parse(arr[2]);
            m_nKõrgus = Int32.Parse(arr[3]);
            nIndeks = strSisu.IndexOf(ERA.g_strLATT[0], nIndeks) + 1;
    
            m_arrPARAGRAAF.Clear();
            m_arrRIDA.Clear();
            PARAGRAAF PAR = null;
            for (int i = nIndeks; i < strSisu.Length; i++)
            {
                // Stops only at ERA.g_strLTLP followed by this cell's own index string, so end
                // markers of other cells do not match. If the marker is never found, the scan runs
                // to the end and the method returns the position just past the header.
                if (strSisu[i] == ERA.g_strLTLP[0] && strSisu.Substring(i + 1, 5) == strLahterElementIndeks)
                {
                    nIndeks = i;
                    break;
                }
                else if (strSisu[i] == ERA.g_strPAR[0])
                {
                    if (PAR != null)
                    {
                        m_arrPARAGRAAF.Add(PAR);
                    }
                    PAR = new PARAGRAAF();
                    string s1 = strSisu.Substring(i + 1, strSisu.IndexOf(ERA.g_strPARLP, i) - (i + 1));
                    PAR.SätiSisust(s1);
                }
                else if (strSisu[i] == ERA.g_strELAL[0])
                {
                    // Offsets follow Salvesta: the 5-character index at i+1, the 11-character
                    // m_nEsiletõst at i+6 and the KIRI from i+17. TooSõnest returns the position
                    // where the two-digit type code starts.
                    string strElementIndeks = strSisu.Substring(i + 1, 5);
                    int nEsiletõst = Int32.Parse(strSisu.Substring(i + 6, 11));
                    KIRI ELK = new KIRI();
                    i = ELK.TooSõnest(strSisu, i + 17);
                    // The element's data runs up to its own ERA.g_strELLP plus index, so markers
                    // of nested elements inside it do not end it early.
                    string s1 = strSisu.Substring(i, strSisu.IndexOf(ERA.g_strELLP + strElementIndeks, i) - i);
                    int nTüüp = Int32.Parse(s1.Substring(0, 2));
                    switch (nTüüp)
                    {
                        case 1:
                            ELMÄRK ELM = new ELMÄRK();
                            ELM.SätiSisust(s1.Substring(2));
                            ELM.m_nEsiletõst = nEsiletõst;
                            ELM.m_KIRI = ELK;
                            ELM.ArvutaSuurus(nSuum);
                            PAR.m_arrELEMENT.Add(ELM);
                            break;
                        case 2:
                            ELENTER ELE = new ELENTER();
                            ELE.m_nEsiletõst = nEsiletõst;
                            ELE.m_KIRI = ELK;
                            ELE.ArvutaSuurus(nSuum);
                            PAR.m_arrELEMENT.Add(ELE);
                            break;
                        case 3:
                            ELTAB ELA = new ELTAB();
                            ELA.m_nEsiletõst = nEsiletõst;
                            ELA.m_KIRI = ELK;
                            ELA.ArvutaSuurus(nSuum);
                            PAR.m_arrELEMENT.Add(ELA);
                            break;
                        case 4:
                            ELPEALDIS ELE1 = new ELPEALDIS(nSuum);
                            ELE1.SätiSisust(s1.Substring(2), nSuum);
                            ELE1.m_nEsiletõst = nEsiletõst;
                            ELE1.m_KIRI = ELK;
                            PAR.m_arrELEMENT.Add(ELE1);
                            break;
                        case 5:
                            ELTBOKS ELE2 = new ELTBOKS(nSuum);
                            ELE2.SätiSisust(s1.Substring(2), nSuum);
                            ELE2.m_nEsiletõst = nEsiletõst;
                            ELE2.m_KIRI = ELK;
                            PAR.m_arrELEMENT.Add(ELE2);
                            break;
                        case 6:
                            ELVALEM ELE3 = new ELVALEM(nSuum);
                            ELE3.SätiSisust(s1.Substring(2), nSuum);
                            ELE3.m_nEsiletõst = nEsiletõst;
                            ELE3.m_KIRI = ELK;
                            PAR.m_arrELEMENT.Add(ELE3);
                            break;
                        case 7:
                            ELKUJUND ELE4 = new ELKUJUND();
                            ELE4.SätiSisust(s1.Substring(2));
                            ELE4.m_nEsiletõst = nEsiletõst;
                            ELE4.m_KIRI = ELK;
                            PAR.m_arrELEMENT.Add(ELE4);
                            break;
                        case 8:
                            ELPILT ELE5 = new ELPILT();
                            ELE5.SätiSisust(s1.Substring(2));
                            ELE5.m_nEsiletõst = nEsiletõst;
                            ELE5.m_KIRI = ELK;
                            PAR.m_arrELEMENT.Add(ELE5);
                            break;
                        case 9:
                            ELJOONIS ELE6 = new ELJOONIS(nSuum);
                            ELE6.SätiSisust(s1.Substring(2));
                            ELE6.m_nEsiletõst = nEsiletõst;
                            ELE6.m_KIRI = ELK;
                            PAR.m_arrELEMENT.Add(ELE6);
                            break;
                        // A table starts as 1 by 1 at this cell's wrap width, and SätiSisust and
                        // Ava then load it. The scan then jumps to the table's closing marker, so
                        // its contents are not read again as this cell's elements.
                        case 10:
                            ELTABEL ELE7 = new ELTABEL(1, 1, TooLaius(nSuum) - (5 * nSuum / 100), nSuum);
                            i = ELE7.SätiSisust(s1.Substring(2));
                            ELE7.m_nEsiletõst = nEsiletõst;
                            ELE7.m_KIRI = ELK;
                            i = ELE7.Ava(s1, i, nSuum, strElementIndeks);
                            i = strSisu.IndexOf(ERA.g_strELLP + strElementIndeks, i);
                            PAR.m_arrELEMENT.Add(ELE7);
                            break;
                    }
                }
            }
            if (PAR != null)
            {
                m_arrPARAGRAAF.Add(PAR);
            }
    
            // As in Clone, each paragraph gets one RIDA before ReastaElemendid lays the cell out.
            for (int i = 0; i < m_arrPARAGRAAF.Count; i++)
            {
                RIDA rdUus = new RIDA();
                rdUus.m_PARAGRAAF = m_arrPARAGRAAF[i];
                m_arrRIDA.Add(rdUus);
            }
            ReastaElemendid(nSuum);
            return nIndeks;
        }
    
        /// <summary>
        /// Searches this cell and its nested tables for a table under ptPunkt whose TooLohiVeerg
        /// reports a column at the point's x offset from the table's left edge. It returns that
        /// table and that column.
        /// </summary>
        public bool TooTabelPunktist(Point ptNihe, Point ptPunkt, ref ELEMENT UusTabelElement, ref int nUusLohiVeerg, int nSuum)
        {
            ptNihe.Offset(3 * nSuum / 100, 3 * nSuum / 100);
            int nYY = 0;
            for (int i = 0; i < m_arrRIDA.Count; i++)
            {
                RIDA RD = m_arrRIDA[i];
                for (int j = 0; j < RD.m_arrELEMENT.Count; j++)
                {
                    ELEMENT EL = RD.m_arrELEMENT[j];
                    Point pt2 = new Point(ptNihe.X, nYY + ptNihe.Y);
                    Point pt = new Point(EL.TooX(nSuum) + pt2.X, EL.TooY(nSuum) + pt2.Y);
                    Rectangle r = new Rectangle();
    
                    r = new Rectangle(pt, EL.TooSuurus(nSuum));
    
                    // Every element's box here is its own TooSuurus. A table under the point that
                    // reports no column is still searched below for nested tables.
                    if (r.Contains(ptPunkt) && EL.GetType() == typeof(ELTABEL))
                    {
                        int x = ptPunkt.X - r.Left;
                        int nLahtriVeerg = 0;
    
                        if ((EL as ELTABEL).TooLohiVeerg(ref nLahtriVeerg, x, nSuum))
                        {
                            UusTabelElement = EL;
                            nUusLohiVeerg = nLahtriVeerg;
                            return true;
                        }
                    }
    
                    if (EL.GetType() == typeof(ELTABEL))
                    {
                        if ((EL as ELTABEL).TooTabelPunktist(pt, ptPunkt, ref UusTabelElement, ref nUusLohiVeerg, nSuum))
                        {
                            return true;
                        }
                    }
                }
                nYY += RD.m_nKõrgus;
            }
            return false;
        }
    
        /// <summary>
        /// Removes the given table element from whichever paragraph holds it, at any depth. EL as
        /// ELTABEL is null for other element types, so for a non-null tabel only a table element
        /// can match. Nothing is re-wrapped here.
        /// </summary>
        public bool KustutaTabel(ELTABEL tabel)
        {
            for (int i = 0; i < m_arrPARAGRAAF.Count; i++)
            {
                PARAGRAAF PAR = m_arrPARAGRAAF[i];
                for (int j = 0; j < PAR.m_arrELEMENT.Count; j++)
                {
                    ELEMENT EL = PAR.m_arrELEMENT[j];
                    if ((EL as ELTABEL) == tabel)
                    {
                        PAR.m_arrELEMENT.RemoveAt(j);
                        return true;
                    }
    
                    if (EL.GetType() == typeof(ELTABEL))
                    {
                        if ((EL as ELTABEL).KustutaTabel(tabel))
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }
    }
}
