/*
 * Paints the document control's content onto a Graphics by taking its device handle and drawing
 * with GDI calls in four passes over the same rows (m_arrRIDA) and their elements. Each pass
 * resets a running element index i and a row top nY. That keeps an element's index in step with
 * the cursor positions m_nKursor and m_nShiftKursor, and places its origin at the row top shifted
 * by both scroll bars. The first pass draws objects whose wrap mode is Taha, the second draws
 * m_LOEND markers, ELMÄRK, ELTAB, ELENTER, ELTABEL and Reale objects, the third draws object marks
 * and Ette objects, and the fourth draws the cursor bar, so later passes paint over earlier ones.
 * All passes share one clip region built from m_cVaade's client rectangle, which is released with
 * the device handle before the GDI+ focus rectangle is drawn.
 */
using System;
using System.Resources;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;


using EvtaRix.dokument.element;

namespace EvtaRix.dokument
{
    public partial class DokÜmbris : Control
    {
        /// <summary>
        /// Draws the whole visible document in one call: background, four element passes, then the
        /// focus rectangle. The Graphics is held as a raw device handle from the start until just
        /// before the last step, so no GDI+ drawing on g may be added before the ReleaseHdc call.
        /// </summary>
        public void Joonista(Graphics g)
        {
            // From here until ReleaseHdc the Graphics object cannot be drawn on through GDI+; all
            // drawing goes through hDC.
            IntPtr hDC = g.GetHdc();
            // The brush is used for one fill only and is deleted straight after it, so the
            // background is painted in the system window colour before any element draws over it.
            IntPtr hBrush = WIN32.CreateSolidBrush(ColorTranslator.ToWin32(SystemColors.Window));
            // The same rectangle serves both as the area cleared to the background colour and as
            // the bounds of the clip region built below.
            WIN32.RECT RECT = (WIN32.RECT)m_cVaade.ClientRectangle;
            WIN32.FillRect(hDC, ref RECT, hBrush);
            WIN32.DeleteObject(hBrush);

            // The clip region keeps element drawing inside the view's client rectangle; the handle
            // is also passed to the element drawing methods and is deleted only after clipping is
            // removed at the end.
            IntPtr hClipRgn = WIN32.CreateRectRgn(RECT.Left, RECT.Top, RECT.Right, RECT.Bottom);
            WIN32.SelectObject(hDC, hClipRgn);



            // iAlum and iYlem order the two cursor positions so the selection test works whichever
            // way the selection was made. Example: m_nKursor 5 and m_nShiftKursor 2 give iAlum 2
            // and iYlem 5, so elements 2, 3 and 4 count as selected and element 5 does not; with
            // equal positions no element is selected.
            int iAlum = m_nKursor < m_nShiftKursor ? m_nKursor : m_nShiftKursor;
            int iYlem = m_nKursor > m_nShiftKursor ? m_nKursor : m_nShiftKursor;


            // nY is the top of the current row in unscrolled document coordinates, and i is the
            // flat element index across all rows, the same numbering m_nKursor uses.
            int nY = 0, i = 0;
            // First pass: only objects with wrap mode Taha are drawn here, before any ELMÄRK or
            // other in-line element, so everything drawn later paints over them.
            for (int n = 0; n < m_arrRIDA.Count; n++)
            {
                RIDA rida = m_arrRIDA[n];

                for (int m = 0; m < rida.m_arrELEMENT.Count; m++)
                {
                    ELEMENT e = rida.m_arrELEMENT[m];
                    // The origin of an element is the row top moved up by the vertical scroll
                    // value and left by the horizontal one. Example: nY 120 with vertical scroll
                    // 100 and horizontal scroll 30 gives p = (-30, 20); each element adds its own
                    // TooX/TooY to this.
                    Point p = new Point(-m_cHoriKerimisriba.Value, nY - m_cVertKerimisriba.Value);

                    // v marks the element as selected when its index falls in the half-open range
                    // [iAlum, iYlem).
                    bool v = false;
                    if (i >= iAlum && i < iYlem)
                    {
                        v = true;
                    }
                    // i is advanced before the type checks, so the element just handled has index
                    // i - 1 in the cursor tests below.
                    i++;

                    // A table advances i past its contained elements, as in the other passes.
                    if (e.GetType() == typeof(ELTABEL))
                    {
                        ((ELTABEL)e).TooMaksKursor(ref i);
                    }

                    // Each object kind is tested by exact type, so a subclass of one of these
                    // types would match none of the branches and would not be drawn.
                    if (e.GetType() == typeof(ELPILT))
                    {
                        // The final true argument is passed for the Taha and Ette cases and false
                        // for Reale in the second pass.
                        if ((e as OBJEKT).m_MÄHKIMINE == OBJEKT.MÄHKIMINE.Taha)
                        {
                            ((ELPILT)e).Joonista(p, hDC, rida.m_nKõrgus, v, m_nSuum, true);

                            // Handles are drawn only when the control has focus, the cursor sits
                            // on this object (index i - 1 after the increment) and there is no
                            // selection extent, that is both cursor positions are equal.
                            if (Focused && m_nKursor == i - 1 && m_nKursor == m_nShiftKursor)
                            {
                                // Here the handle rectangle starts at the object's own TooX/TooY
                                // offset from the row origin, with no row-height adjustment,
                                // unlike the Reale objects in the second pass.
                                Point lp = new Point(e.TooX(m_nSuum) + p.X, e.TooY(m_nSuum) + p.Y);
                                ((ELPILT)e).JoonistaLohistajad(hDC, new Rectangle(lp, e.TooSuurus(m_nSuum)), hClipRgn);
                            }
                        }
                    }
                    else if (e.GetType() == typeof(ELTBOKS))
                    {
                        if ((e as OBJEKT).m_MÄHKIMINE == OBJEKT.MÄHKIMINE.Taha)
                        {
                            ((ELTBOKS)e).Joonista(p, hDC, rida.m_nKõrgus, v, m_nSuum, true, hClipRgn);

                            if (Focused && m_nKursor == i - 1 && m_nKursor == m_nShiftKursor)
                            {
                                Point lp = new Point(e.TooX(m_nSuum) + p.X, e.TooY(m_nSuum) + p.Y);
                                ((ELTBOKS)e).JoonistaLohistajad(hDC, new Rectangle(lp, e.TooSuurus(m_nSuum)), hClipRgn);
                            }
                        }
                    }
                    else if (e.GetType() == typeof(ELPEALDIS))
                    {
                        if ((e as OBJEKT).m_MÄHKIMINE == OBJEKT.MÄHKIMINE.Taha)
                        {
                            ((ELPEALDIS)e).Joonista(p, hDC, rida.m_nKõrgus, v, m_nSuum, true, hClipRgn);

                            if (Focused && m_nKursor == i - 1 && m_nKursor == m_nShiftKursor)
                            {
                                Point lp = new Point(e.TooX(m_nSuum) + p.X, e.TooY(m_nSuum) + p.Y);
                                ((ELPEALDIS)e).JoonistaLohistajad(hDC, new Rectangle(lp, e.TooSuurus(m_nSuum)), hClipRgn);
                            }
                        }
                    }
                    else if (e.GetType() == typeof(ELKUJUND))
                    {
                        // ELKUJUND is checked against its own MÄHKIMINE enum rather than OBJEKT's,
                        // and its Joonista takes no boolean flag.
                        if ((e as ELKUJUND).m_MÄHKIMINE == ELKUJUND.MÄHKIMINE.Taha)
                        {
                            ((ELKUJUND)e).Joonista(p, hDC, rida.m_nKõrgus, v, m_nSuum, hClipRgn);

                            if (Focused && m_nKursor == i - 1 && m_nKursor == m_nShiftKursor)
                            {
                                Point lp = new Point(e.TooX(m_nSuum) + p.X, e.TooY(m_nSuum) + p.Y);
                                ((ELKUJUND)e).JoonistaLohistajad(hDC, new Rectangle(lp, e.TooSuurus(m_nSuum)), hClipRgn);
                            }
                        }
                    }
                    else if (e.GetType() == typeof(ELVALEM))
                    {
                        if ((e as OBJEKT).m_MÄHKIMINE == OBJEKT.MÄHKIMINE.Taha)
                        {
                            ((ELVALEM)e).Joonista(p, hDC, rida.m_nKõrgus, v, m_nSuum, true, hClipRgn);

                            if (Focused && m_nKursor == i - 1 && m_nKursor == m_nShiftKursor)
                            {
                                Point lp = new Point(e.TooX(m_nSuum) + p.X, e.TooY(m_nSuum) + p.Y);
                                ((ELVALEM)e).JoonistaLohistajad(hDC, new Rectangle(lp, e.TooSuurus(m_nSuum)), hClipRgn);
                            }
                        }
                    }
                    else if (e.GetType() == typeof(ELJOONIS))
                    {

                        if ((e as OBJEKT).m_MÄHKIMINE == OBJEKT.MÄHKIMINE.Taha)
                        {
                            ((ELJOONIS)e).Joonista(p, hDC, rida.m_nKõrgus, v, m_nSuum, true, hClipRgn);

                            if (Focused && m_nKursor == i - 1 && m_nKursor == m_nShiftKursor)
                            {
                                Point lp = new Point(e.TooX(m_nSuum) + p.X, e.TooY(m_nSuum) + p.Y);
                                ((ELJOONIS)e).JoonistaLohistajad(hDC, new Rectangle(lp, e.TooSuurus(m_nSuum)), hClipRgn);
                            }
                        }
                    }
                }

                // Rows are stacked by their stored heights, so nY after row n is the sum of the
                // heights of rows 0 to n.
                nY += rida.m_nKõrgus;
            }


            // Second pass: i and nY restart from zero so indices and positions match the first
            // pass element for element. ELTABEL here takes i by reference and the selection
            // bounds, so the table itself advances i past its contents.
            nY = 0; i = 0;
            for (int n = 0; n < m_arrRIDA.Count; n++)
            {
                RIDA rida = m_arrRIDA[n];

                // A paragraph's m_LOEND marker is drawn only on the row flagged m_bEsirida, so a
                // paragraph spread over several rows gets one marker.
                if (rida.m_PARAGRAAF.m_LOEND != null)
                {
                    if (rida.m_bEsirida)
                    {
                        // The marker font comes from the m_LOEND's own m_KIRI at the current zoom.
                        System.Drawing.Font oFont = rida.m_PARAGRAAF.m_LOEND.m_KIRI.TooKiri(m_nSuum, true);
                        // ToHfont creates a separate GDI font handle; it and the GDI+ Font are
                        // both released after use.
                        IntPtr hFont = oFont.ToHfont();
                        IntPtr hOldFont = WIN32.SelectObject(hDC, hFont);
                        // The marker receives only the row origin; its own Joonista decides where
                        // within the row it draws.
                        Point p = new Point(-m_cHoriKerimisriba.Value, nY - m_cVertKerimisriba.Value);

                        {
                            // Only LDNUMBER and LDTÄPP are handled; any other m_LOEND type gets
                            // its font selected and released with nothing drawn.
                            if (rida.m_PARAGRAAF.m_LOEND.GetType() == typeof(LDNUMBER))
                            {
                                ((LDNUMBER)(rida.m_PARAGRAAF.m_LOEND)).Joonista(hDC, p);
                            }
                            else if (rida.m_PARAGRAAF.m_LOEND.GetType() == typeof(LDTÄPP))
                            {
                                ((LDTÄPP)(rida.m_PARAGRAAF.m_LOEND)).Joonista(hDC, p);
                            }
                        }

                        // The previous font is restored before the new one is deleted, so the GDI
                        // font handle is not deleted while still selected into hDC.
                        WIN32.SelectObject(hDC, hOldFont);
                        WIN32.DeleteObject(hFont);
                        oFont.Dispose();
                    }
                }


                // Elements of each row are drawn in list order, so a later element overlaps an
                // earlier one where they meet.
                for (int m = 0; m < rida.m_arrELEMENT.Count; m++)
                {
                    ELEMENT e = rida.m_arrELEMENT[m];
                    Point p = new Point(-m_cHoriKerimisriba.Value, nY - m_cVertKerimisriba.Value);

                    bool v = false;
                    if (i >= iAlum && i < iYlem)
                    {
                        v = true;
                    }
                    i++;


                    // ELMÄRK receives m_nTõus and m_nTekstiKõrgus as well as the row height, and
                    // unlike the objects it takes no clip region.
                    if (e.GetType() == typeof(ELMÄRK))
                    {
                        ((ELMÄRK)e).Joonista(p, hDC, rida.m_nTõus, rida.m_nKõrgus, rida.m_nTekstiKõrgus, v, m_nSuum);
                    }
                    else if (e.GetType() == typeof(ELPILT))
                    {
                        // Only Reale objects are drawn in this pass; Taha ones were drawn before
                        // and Ette ones come after.
                        if ((e as OBJEKT).m_MÄHKIMINE == OBJEKT.MÄHKIMINE.Reale)
                        {
                            ((ELPILT)e).Joonista(p, hDC, rida.m_nKõrgus, v, m_nSuum, false);

                            // The handle test repeats the first pass's rule: focused, cursor on
                            // index i - 1, and no selection.
                            if (Focused && m_nKursor == i - 1 && m_nKursor == m_nShiftKursor)
                            {
                                Point lp = new Point(e.TooX(m_nSuum) + p.X, e.TooY(m_nSuum) + p.Y);
                                // The handle rectangle is pushed down by the row height minus the
                                // object height. Example: row height 40 and object height 30 move
                                // it 10 pixels down from the TooY position.
                                lp.Y += rida.m_nKõrgus - e.TooKõrgus(m_nSuum);
                                ((ELPILT)e).JoonistaLohistajad(hDC, new Rectangle(lp, e.TooSuurus(m_nSuum)), hClipRgn);
                            }
                        }
                    }
                    else if (e.GetType() == typeof(ELTAB))
                    {
                        ((ELTAB)e).Joonista(p, hDC, rida.m_nKõrgus, rida.m_nTekstiKõrgus, v, m_bKuvaMärgid, hClipRgn, m_nSuum);
                    }
                    else if (e.GetType() == typeof(ELENTER))
                    {
                        ((ELENTER)e).Joonista(p, hDC, rida.m_nKõrgus, rida.m_nTekstiKõrgus, v, rida.m_nTõus, m_nSuum, m_bKuvaMärgid);
                    }
                    else if (e.GetType() == typeof(ELTABEL))
                    {
                        ((ELTABEL)e).Joonista(p, hDC, v, m_nSuum, ref i, iAlum, iYlem, hClipRgn, Focused, m_nKursor, m_nShiftKursor, m_bKuvaMärgid);
                    }
                    else if (e.GetType() == typeof(ELTBOKS))
                    {
                        // ELTBOKS, ELPEALDIS, ELVALEM and ELJOONIS follow the same Reale drawing
                        // and handle steps as ELPILT above, adding hClipRgn to their Joonista
                        // call.
                        if ((e as OBJEKT).m_MÄHKIMINE == OBJEKT.MÄHKIMINE.Reale)
                        {
                            ((ELTBOKS)e).Joonista(p, hDC, rida.m_nKõrgus, v, m_nSuum, false, hClipRgn);

                            if (Focused && m_nKursor == i - 1 && m_nKursor == m_nShiftKursor)
                            {
                                Point lp = new Point(e.TooX(m_nSuum) + p.X, e.TooY(m_nSuum) + p.Y);
                                // Same shift as for ELPILT: row height minus the box height is
                                // added to the handle top.
                                lp.Y += rida.m_nKõrgus - e.TooKõrgus(m_nSuum);
                                ((ELTBOKS)e).JoonistaLohistajad(hDC, new Rectangle(lp, e.TooSuurus(m_nSuum)), hClipRgn);
                            }
                        }
                    }
                    else if (e.GetType() == typeof(ELPEALDIS))
                    {
                        if ((e as OBJEKT).m_MÄHKIMINE == OBJEKT.MÄHKIMINE.Reale)
                        {
                            ((ELPEALDIS)e).Joonista(p, hDC, rida.m_nKõrgus, v, m_nSuum, false, hClipRgn);

                            if (Focused && m_nKursor == i - 1 && m_nKursor == m_nShiftKursor)
                            {
                                Point lp = new Point(e.TooX(m_nSuum) + p.X, e.TooY(m_nSuum) + p.Y);
                                lp.Y += rida.m_nKõrgus - e.TooKõrgus(m_nSuum);
                                ((ELPEALDIS)e).JoonistaLohistajad(hDC, new Rectangle(lp, e.TooSuurus(m_nSuum)), hClipRgn);
                            }
                        }
                    }
                    else if (e.GetType() == typeof(ELVALEM))
                    {
                        if ((e as OBJEKT).m_MÄHKIMINE == OBJEKT.MÄHKIMINE.Reale)
                        {
                            ((ELVALEM)e).Joonista(p, hDC, rida.m_nKõrgus, v, m_nSuum, false, hClipRgn);

                            if (Focused && m_nKursor == i - 1 && m_nKursor == m_nShiftKursor)
                            {
                                Point lp = new Point(e.TooX(m_nSuum) + p.X, e.TooY(m_nSuum) + p.Y);
                                lp.Y += rida.m_nKõrgus - e.TooKõrgus(m_nSuum);
                                ((ELVALEM)e).JoonistaLohistajad(hDC, new Rectangle(lp, e.TooSuurus(m_nSuum)), hClipRgn);
                            }
                        }
                    }
                    else if (e.GetType() == typeof(ELJOONIS))
                    {
                        if ((e as OBJEKT).m_MÄHKIMINE == OBJEKT.MÄHKIMINE.Reale)
                        {
                            ((ELJOONIS)e).Joonista(p, hDC, rida.m_nKõrgus, v, m_nSuum, false, hClipRgn);

                            if (Focused && m_nKursor == i - 1 && m_nKursor == m_nShiftKursor)
                            {
                                Point lp = new Point(e.TooX(m_nSuum) + p.X, e.TooY(m_nSuum) + p.Y);
                                lp.Y += rida.m_nKõrgus - e.TooKõrgus(m_nSuum);
                                ((ELJOONIS)e).JoonistaLohistajad(hDC, new Rectangle(lp, e.TooSuurus(m_nSuum)), hClipRgn);
                            }
                        }
                    }
                }

                nY += rida.m_nKõrgus;
            }

            // Third pass: restarts i and nY again; it draws object marks for every object when
            // m_bKuvaMärgid is set, and the Ette objects with their handles on top of everything
            // drawn so far.
            i = 0;
            nY = 0;
            for (int n = 0; n < m_arrRIDA.Count; n++)
            {
                RIDA rida = m_arrRIDA[n];

                for (int m = 0; m < rida.m_arrELEMENT.Count; m++)
                {
                    ELEMENT e = rida.m_arrELEMENT[m];
                    Point p = new Point(-m_cHoriKerimisriba.Value, nY - m_cVertKerimisriba.Value);

                    bool v = false;
                    if (i >= iAlum && i < iYlem)
                    {
                        v = true;
                    }
                    i++;

                    // A table advances i past its contained elements, as in the other passes.
                    if (e.GetType() == typeof(ELTABEL))
                    {
                        ((ELTABEL)e).TooMaksKursor(ref i);
                    }

                    // For each object type the object mark is drawn first, whatever the wrap mode,
                    // and the object itself only when its mode is Ette.
                    if (e.GetType() == typeof(ELPILT))
                    {
                        // Object marks appear only while m_bKuvaMärgid is set; the same flag is
                        // passed to ELTAB, ELENTER and ELTABEL in the second pass.
                        if (m_bKuvaMärgid)
                        {
                            // Objekti saatmärk
                            int nTagasi = 0;
                            // Scans backwards from the element just before this object to find the
                            // nearest earlier element in the row of one of the listed kinds.
                            for (int nTag = m - 1; nTag >= 0; nTag--)
                            {
                                ELEMENT et = rida.m_arrELEMENT[nTag];
                                // The stopping kinds are ELENTER, ELMÄRK and ELTAB of any kind,
                                // and ELJOONIS, ELPEALDIS, ELTBOKS and ELVALEM only in Reale mode;
                                // other elements are skipped over.
                                if (et.GetType() == typeof(ELENTER) || et.GetType() == typeof(ELMÄRK) || et.GetType() == typeof(ELTAB) ||
                                    (et.GetType() == typeof(ELJOONIS) && (et as OBJEKT).m_MÄHKIMINE == OBJEKT.MÄHKIMINE.Reale) ||
                                    (et.GetType() == typeof(ELPEALDIS) && (et as OBJEKT).m_MÄHKIMINE == OBJEKT.MÄHKIMINE.Reale) ||
                                    (et.GetType() == typeof(ELTBOKS) && (et as OBJEKT).m_MÄHKIMINE == OBJEKT.MÄHKIMINE.Reale) ||
                                    (et.GetType() == typeof(ELVALEM) && (et as OBJEKT).m_MÄHKIMINE == OBJEKT.MÄHKIMINE.Reale))
                                {
                                    // nTagasi becomes the right edge of that element. Example:
                                    // TooX 50 and TooLaius 12 give 62. If nothing earlier in the
                                    // row matches, it stays 0 and the mark sits at the row's left
                                    // origin.
                                    nTagasi = et.TooX(m_nSuum) + (et).TooLaius(m_nSuum);
                                    break;
                                }
                            }
                            // The mark's X is that right edge moved by the horizontal scroll
                            // offset held in p.X.
                            Point smp = new Point(nTagasi + p.X, p.Y);
                            // Together with the next line this adds the object height back after
                            // subtracting it, so the mark's Y ends at the row bottom. Example: p.Y
                            // 20, row height 40, object height 30 gives 20 + 10 + 30 = 60, which
                            // equals 20 + 40.
                            smp.Y += rida.m_nKõrgus - e.TooKõrgus(m_nSuum);
                            smp.Y += e.TooKõrgus(m_nSuum);
                            // The mark is drawn before the object itself, so an Ette object drawn
                            // next can cover it.
                            JoonistaObjektiMärk(hDC, smp);
                        }

                        // Objekti enda joonistamine, kui enne teksti.
                        if ((e as OBJEKT).m_MÄHKIMINE == OBJEKT.MÄHKIMINE.Ette)
                        {
                            ((ELPILT)e).Joonista(p, hDC, rida.m_nKõrgus, v, m_nSuum, true);

                            // Same handle rule as the other passes; the rectangle uses the
                            // object's TooX/TooY offset without the row-height shift used for
                            // Reale objects.
                            if (Focused && m_nKursor == i - 1 && m_nKursor == m_nShiftKursor)
                            {
                                Point lp = new Point(e.TooX(m_nSuum) + p.X, e.TooY(m_nSuum) + p.Y);
                                ((ELPILT)e).JoonistaLohistajad(hDC, new Rectangle(lp, e.TooSuurus(m_nSuum)), hClipRgn);
                            }
                        }
                    }
                    else if (e.GetType() == typeof(ELTBOKS))
                    {
                        // ELTBOKS repeats the ELPILT steps: a backward scan for the preceding
                        // right edge, a mark at the row bottom, then the box itself if it is Ette.
                        if (m_bKuvaMärgid)
                        {
                            // Objekti saatmärk
                            int nTagasi = 0;
                            for (int nTag = m - 1; nTag >= 0; nTag--)
                            {
                                ELEMENT et = rida.m_arrELEMENT[nTag];
                                if (et.GetType() == typeof(ELENTER) || et.GetType() == typeof(ELMÄRK) || et.GetType() == typeof(ELTAB) ||
                                    (et.GetType() == typeof(ELJOONIS) && (et as OBJEKT).m_MÄHKIMINE == OBJEKT.MÄHKIMINE.Reale) ||
                                    (et.GetType() == typeof(ELPEALDIS) && (et as OBJEKT).m_MÄHKIMINE == OBJEKT.MÄHKIMINE.Reale) ||
                                    (et.GetType() == typeof(ELTBOKS) && (et as OBJEKT).m_MÄHKIMINE == OBJEKT.MÄHKIMINE.Reale) ||
                                    (et.GetType() == typeof(ELVALEM) && (et as OBJEKT).m_MÄHKIMINE == OBJEKT.MÄHKIMINE.Reale))
                                {
                                    nTagasi = et.TooX(m_nSuum) + (et).TooLaius(m_nSuum);
                                    break;
                                }
                            }
                            Point smp = new Point(nTagasi + p.X, p.Y);
                            smp.Y += rida.m_nKõrgus - e.TooKõrgus(m_nSuum);
                            smp.Y += e.TooKõrgus(m_nSuum);
                            JoonistaObjektiMärk(hDC, smp);
                        }

                        // Only Ette boxes are drawn in this pass; the mark above is drawn for
                        // every wrap mode.
                        if ((e as OBJEKT).m_MÄHKIMINE == OBJEKT.MÄHKIMINE.Ette)
                        {
                            ((ELTBOKS)e).Joonista(p, hDC, rida.m_nKõrgus, v, m_nSuum, true, hClipRgn);

                            if (Focused && m_nKursor == i - 1 && m_nKursor == m_nShiftKursor)
                            {
                                Point lp = new Point(e.TooX(m_nSuum) + p.X, e.TooY(m_nSuum) + p.Y);
                                ((ELTBOKS)e).JoonistaLohistajad(hDC, new Rectangle(lp, e.TooSuurus(m_nSuum)), hClipRgn);
                            }
                        }
                    }
                    else if (e.GetType() == typeof(ELPEALDIS))
                    {
                        if (m_bKuvaMärgid)
                        {
                            // Objekti saatmärk
                            int nTagasi = 0;
                            for (int nTag = m - 1; nTag >= 0; nTag--)
                            {
                                ELEMENT et = rida.m_arrELEMENT[nTag];
                                if (et.GetType() == typeof(ELENTER) || et.GetType() == typeof(ELMÄRK) || et.GetType() == typeof(ELTAB) ||
                                    (et.GetType() == typeof(ELJOONIS) && (et as OBJEKT).m_MÄHKIMINE == OBJEKT.MÄHKIMINE.Reale) ||
                                    (et.GetType() == typeof(ELPEALDIS) && (et as OBJEKT).m_MÄHKIMINE == OBJEKT.MÄHKIMINE.Reale) ||
                                    (et.GetType() == typeof(ELTBOKS) && (et as OBJEKT).m_MÄHKIMINE == OBJEKT.MÄHKIMINE.Reale) ||
                                    (et.GetType() == typeof(ELVALEM) && (et as OBJEKT).m_MÄHKIMINE == OBJEKT.MÄHKIMINE.Reale))
                                {
                                    nTagasi = et.TooX(m_nSuum) + (et).TooLaius(m_nSuum);
                                    break;
                                }
                            }
                            Point smp = new Point(nTagasi + p.X, p.Y);
                            smp.Y += rida.m_nKõrgus - e.TooKõrgus(m_nSuum);
                            smp.Y += e.TooKõrgus(m_nSuum);
                            JoonistaObjektiMärk(hDC, smp);
                        }

                        if ((e as OBJEKT).m_MÄHKIMINE == OBJEKT.MÄHKIMINE.Ette)
                        {
                            ((ELPEALDIS)e).Joonista(p, hDC, rida.m_nKõrgus, v, m_nSuum, true, hClipRgn);

                            if (Focused && m_nKursor == i - 1 && m_nKursor == m_nShiftKursor)
                            {
                                Point lp = new Point(e.TooX(m_nSuum) + p.X, e.TooY(m_nSuum) + p.Y);
                                ((ELPEALDIS)e).JoonistaLohistajad(hDC, new Rectangle(lp, e.TooSuurus(m_nSuum)), hClipRgn);
                            }
                        }
                    }
                    else if (e.GetType() == typeof(ELKUJUND))
                    {
                        // ELKUJUND uses the same mark logic as the other objects, even though its
                        // wrap mode is checked through its own enum below.
                        if (m_bKuvaMärgid)
                        {
                            // Objekti saatmärk
                            int nTagasi = 0;
                            for (int nTag = m - 1; nTag >= 0; nTag--)
                            {
                                ELEMENT et = rida.m_arrELEMENT[nTag];
                                if (et.GetType() == typeof(ELENTER) || et.GetType() == typeof(ELMÄRK) || et.GetType() == typeof(ELTAB) ||
                                    (et.GetType() == typeof(ELJOONIS) && (et as OBJEKT).m_MÄHKIMINE == OBJEKT.MÄHKIMINE.Reale) ||
                                    (et.GetType() == typeof(ELPEALDIS) && (et as OBJEKT).m_MÄHKIMINE == OBJEKT.MÄHKIMINE.Reale) ||
                                    (et.GetType() == typeof(ELTBOKS) && (et as OBJEKT).m_MÄHKIMINE == OBJEKT.MÄHKIMINE.Reale) ||
                                    (et.GetType() == typeof(ELVALEM) && (et as OBJEKT).m_MÄHKIMINE == OBJEKT.MÄHKIMINE.Reale))
                                {
                                    nTagasi = et.TooX(m_nSuum) + (et).TooLaius(m_nSuum);
                                    break;
                                }
                            }
                            Point smp = new Point(nTagasi + p.X, p.Y);
                            smp.Y += rida.m_nKõrgus - e.TooKõrgus(m_nSuum);
                            smp.Y += e.TooKõrgus(m_nSuum);
                            JoonistaObjektiMärk(hDC, smp);
                        }

                        // ELKUJUND has no Reale branch in the second pass, so only its Taha and
                        // Ette modes lead to it being drawn.
                        if ((e as ELKUJUND).m_MÄHKIMINE == ELKUJUND.MÄHKIMINE.Ette)
                        {
                            ((ELKUJUND)e).Joonista(p, hDC, rida.m_nKõrgus, v, m_nSuum, hClipRgn);

                            if (Focused && m_nKursor == i - 1 && m_nKursor == m_nShiftKursor)
                            {
                                Point lp = new Point(e.TooX(m_nSuum) + p.X, e.TooY(m_nSuum) + p.Y);
                                ((ELKUJUND)e).JoonistaLohistajad(hDC, new Rectangle(lp, e.TooSuurus(m_nSuum)), hClipRgn);
                            }
                        }
                    }
                    else if (e.GetType() == typeof(ELVALEM))
                    {
                        // ELVALEM repeats the same mark-then-Ette sequence; the mark position rule
                        // is identical to the ELPILT case.
                        if (m_bKuvaMärgid)
                        {
                            // Objekti saatmärk
                            int nTagasi = 0;
                            for (int nTag = m - 1; nTag >= 0; nTag--)
                            {
                                ELEMENT et = rida.m_arrELEMENT[nTag];
                                if (et.GetType() == typeof(ELENTER) || et.GetType() == typeof(ELMÄRK) || et.GetType() == typeof(ELTAB) ||
                                    (et.GetType() == typeof(ELJOONIS) && (et as OBJEKT).m_MÄHKIMINE == OBJEKT.MÄHKIMINE.Reale) ||
                                    (et.GetType() == typeof(ELPEALDIS) && (et as OBJEKT).m_MÄHKIMINE == OBJEKT.MÄHKIMINE.Reale) ||
                                    (et.GetType() == typeof(ELTBOKS) && (et as OBJEKT).m_MÄHKIMINE == OBJEKT.MÄHKIMINE.Reale) ||
                                    (et.GetType() == typeof(ELVALEM) && (et as OBJEKT).m_MÄHKIMINE == OBJEKT.MÄHKIMINE.Reale))
                                {
                                    nTagasi = et.TooX(m_nSuum) + (et).TooLaius(m_nSuum);
                                    break;
                                }
                            }
                            Point smp = new Point(nTagasi + p.X, p.Y);
                            smp.Y += rida.m_nKõrgus - e.TooKõrgus(m_nSuum);
                            smp.Y += e.TooKõrgus(m_nSuum);
                            JoonistaObjektiMärk(hDC, smp);
                        }

                        if ((e as OBJEKT).m_MÄHKIMINE == OBJEKT.MÄHKIMINE.Ette)
                        {
                            ((ELVALEM)e).Joonista(p, hDC, rida.m_nKõrgus, v, m_nSuum, true, hClipRgn);

                            if (Focused && m_nKursor == i - 1 && m_nKursor == m_nShiftKursor)
                            {
                                Point lp = new Point(e.TooX(m_nSuum) + p.X, e.TooY(m_nSuum) + p.Y);
                                ((ELVALEM)e).JoonistaLohistajad(hDC, new Rectangle(lp, e.TooSuurus(m_nSuum)), hClipRgn);
                            }
                        }
                    }
                    else if (e.GetType() == typeof(ELJOONIS))
                    {
                        // ELJOONIS repeats the same mark-then-Ette sequence as the other objects.
                        if (m_bKuvaMärgid)
                        {
                            // Objekti saatmärk
                            int nTagasi = 0;
                            for (int nTag = m - 1; nTag >= 0; nTag--)
                            {
                                ELEMENT et = rida.m_arrELEMENT[nTag];
                                if (et.GetType() == typeof(ELENTER) || et.GetType() == typeof(ELMÄRK) || et.GetType() == typeof(ELTAB) ||
                                    (et.GetType() == typeof(ELJOONIS) && (et as OBJEKT).m_MÄHKIMINE == OBJEKT.MÄHKIMINE.Reale) ||
                                    (et.GetType() == typeof(ELPEALDIS) && (et as OBJEKT).m_MÄHKIMINE == OBJEKT.MÄHKIMINE.Reale) ||
                                    (et.GetType() == typeof(ELTBOKS) && (et as OBJEKT).m_MÄHKIMINE == OBJEKT.MÄHKIMINE.Reale) ||
                                    (et.GetType() == typeof(ELVALEM) && (et as OBJEKT).m_MÄHKIMINE == OBJEKT.MÄHKIMINE.Reale))
                                {
                                    nTagasi = et.TooX(m_nSuum) + (et).TooLaius(m_nSuum);
                                    break;
                                }
                            }
                            Point smp = new Point(nTagasi + p.X, p.Y);
                            smp.Y += rida.m_nKõrgus - e.TooKõrgus(m_nSuum);
                            smp.Y += e.TooKõrgus(m_nSuum);
                            JoonistaObjektiMärk(hDC, smp);
                        }

                        if ((e as OBJEKT).m_MÄHKIMINE == OBJEKT.MÄHKIMINE.Ette)
                        {
                            ((ELJOONIS)e).Joonista(p, hDC, rida.m_nKõrgus, v, m_nSuum, true, hClipRgn);

                            if (Focused && m_nKursor == i - 1 && m_nKursor == m_nShiftKursor)
                            {
                                Point lp = new Point(e.TooX(m_nSuum) + p.X, e.TooY(m_nSuum) + p.Y);
                                ((ELJOONIS)e).JoonistaLohistajad(hDC, new Rectangle(lp, e.TooSuurus(m_nSuum)), hClipRgn);
                            }
                        }
                    }
                }

                nY += rida.m_nKõrgus;
            }



            // Fourth pass: only draws the cursor bar, so it is drawn over the three content
            // passes.
            i = 0;
            nY = 0;
            for (int n = 0; n < m_arrRIDA.Count; n++)
            {
                RIDA rida = m_arrRIDA[n];

                for (int m = 0; m < rida.m_arrELEMENT.Count; m++)
                {
                    ELEMENT e = rida.m_arrELEMENT[m];
                    Point p = new Point(-m_cHoriKerimisriba.Value, nY - m_cVertKerimisriba.Value);


                    // The cursor check uses i before it is increased, so here the element at the
                    // cursor has index i itself, not i - 1 as in the handle tests.
                    if (Focused && i == m_nKursor)
                    {
                        // For the six object types the cursor is shown by their handles in the
                        // earlier passes, so no bar is drawn for them.
                        if (e.GetType() != typeof(ELPILT) && e.GetType() != typeof(ELTBOKS) && e.GetType() != typeof(ELPEALDIS) &&
                        e.GetType() != typeof(ELJOONIS) && e.GetType() != typeof(ELVALEM) && e.GetType() != typeof(ELKUJUND))
                        {

                            // ip is the bottom pixel row of the element's line: TooY plus the row
                            // height minus one, moved by the scroll offsets in p.
                            Point ip = new Point(e.TooX(m_nSuum) + p.X, e.TooY(m_nSuum) + p.Y + (rida.m_nKõrgus - 1));

                            // A one-pixel solid dark-grey pen is created for each cursor drawing
                            // and deleted right after it.
                            IntPtr hPen = WIN32.CreatePen(WIN32.PenStyle.PS_SOLID, 1, (uint)ColorTranslator.ToWin32(Color.FromArgb(32, 32, 32)));
                            IntPtr hOldPen = WIN32.SelectObject(hDC, hPen);

                            // The bar runs from the row bottom upward by the row's text height.
                            // Example: ip.Y 59 with text height 16 draws from 59 up to 43.
                            WIN32.MoveToEx(hDC, ip.X, ip.Y, IntPtr.Zero);
                            WIN32.LineTo(hDC, ip.X, ip.Y - (rida.m_nTekstiKõrgus));

                            // A second line one pixel to the right makes the bar two pixels wide.
                            WIN32.MoveToEx(hDC, ip.X + 1, ip.Y, IntPtr.Zero);
                            WIN32.LineTo(hDC, ip.X + 1, ip.Y - (rida.m_nTekstiKõrgus));

                            // The old pen is restored before deleting the new one so the pen being
                            // deleted is no longer selected into hDC.
                            WIN32.SelectObject(hDC, hOldPen);
                            WIN32.DeleteObject(hPen);
                        }
                    }
                    // i is increased for every element, so the index stays in line with the other
                    // passes.
                    i++;

                    // A table draws any cursor inside itself and moves i past its contained
                    // elements by reference.
                    if (e.GetType() == typeof(ELTABEL))
                    {
                        ((ELTABEL)e).JoonistaKursor(hDC, ref i, m_nKursor, p, Focused, m_nSuum);
                    }
                }

                nY += rida.m_nKõrgus;
            }

            // Clipping is removed before the region is deleted, so hDC is no longer bound to the
            // region when it is freed.
            WIN32.SelectClipRgn(hDC, IntPtr.Zero);
            WIN32.DeleteObject(hClipRgn);
            // The device handle is returned here, after which g can be used for GDI+ drawing
            // again.
            g.ReleaseHdc();




            // A nonzero m_nLohistaIndeks triggers drawing of m_rUusLohistaRuut; zero draws nothing
            // more.
            if (m_nLohistaIndeks != 0)
            {
                // This is drawn through GDI+ on g after the handle release, on top of everything
                // painted above.
                ControlPaint.DrawFocusRectangle(g, m_rUusLohistaRuut);
            }
        }
    }
}
