/*
 * Hosts a text-editing control that keeps paragraphs of character and paragraph-end elements, lays
 * them out into rows and paints them with GDI into an off-screen bitmap, which is then copied onto
 * a child view sitting above a horizontal scroll bar. Keyboard and mouse handlers move a flat
 * cursor index and an anchor index, and insert or delete elements in the paragraph list. They then
 * reflow the affected paragraphs into the shared row list and finish by calling Värskenda.
 * Värskenda can collapse the selection, reset the scroll range and scroll the caret into view
 * before it calls Joonista and copies the bitmap to the view. The cursor index counts elements in
 * order across all rows, but some methods resolve it by walking paragraphs instead, so the code
 * relies on both lists holding the same elements in the same order.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace EvtaRix.boks.pealdis
{
    public class PBoksÜmbris : Control
    {
        /// <summary>
        /// Child view that receives the finished bitmap; its client size sets the buffer size and
        /// the width passed to reflow.
        /// </summary>
        private PBoksVaade m_cVaade;
        /// <summary>
        /// Its Value is the horizontal pixel offset subtracted from every element's X when drawing
        /// and hit-testing.
        /// </summary>
        private HScrollBar m_cHoriKerimisriba;
        /// <summary>
        /// Flat index of the element the caret sits before, counted across all rows; Left and Right
        /// keep it between 0 and the element count minus one.
        /// </summary>
        public int m_nKursor;
        /// <summary>
        /// Selection anchor: the selection runs from the smaller of anchor and cursor up to, but
        /// not including, the larger, so equal values mean nothing is selected.
        /// </summary>
        private int m_nShiftKursor;
        /// <summary>
        /// When true, typing replaces the character at the cursor instead of inserting before it;
        /// the Insert key toggles it.
        /// </summary>
        private bool m_bInsertSees;

        /// <summary>
        /// Owning model that typing and deletion edit; LooEnter seeds it with one paragraph holding
        /// a single PELENTER.
        /// </summary>
        public List<PPARAGRAAF> m_arrPARAGRAAF;
        /// <summary>
        /// Layout rows built from the paragraphs, each pointing back to its paragraph; drawing,
        /// hit-testing, Home and End walk this list rather than the paragraphs.
        /// </summary>
        private List<PRIDA> m_arrTRIDA;
        /// <summary>
        /// Zoom value passed to every size calculation and to character drawing; it starts at 100
        /// and Säti replaces it.
        /// </summary>
        private int m_nSuum;

        /// <summary>
        /// Buffer that Värskenda has Joonista paint into; starts as 1x1 so drawing before the first
        /// layout still has a target, then is recreated at the view's client size.
        /// </summary>
        private Bitmap m_bmGraafika;
        /// <summary>
        /// Graphics bound to m_bmGraafika; it has to be recreated whenever the bitmap is replaced.
        /// </summary>
        private Graphics m_gGraafika;

        public PBoksÜmbris()
        {
            this.m_nKursor = 0;
            this.m_nShiftKursor = 0;
            this.m_bInsertSees = false;

            this.m_arrPARAGRAAF = new List<PPARAGRAAF>();
            this.m_arrTRIDA = new List<PRIDA>();
            this.m_nSuum = 100;

            this.m_bmGraafika = new Bitmap(1, 1);
            this.m_gGraafika = Graphics.FromImage(this.m_bmGraafika);

            // Seeds the model with one paragraph before the view exists, so cursor index 0 names
            // an element from the start.
            this.LooEnter();

            this.m_cVaade = new PBoksVaade();
            this.m_cHoriKerimisriba = new HScrollBar();

            this.Controls.Add(this.m_cVaade);
            this.Controls.Add(this.m_cHoriKerimisriba);

            // Resize and Layout both re-run Küljenda, so the view, the scroll bar and the buffer
            // follow the control's size.
            this.Layout += new LayoutEventHandler(this.PBoksÜmbris_Layout);
            this.Resize += new EventHandler(this.PBoksÜmbris_Resize);
            this.KeyPress += new KeyPressEventHandler(this.PBoksÜmbris_KeyPress);
            this.KeyDown += new KeyEventHandler(this.PBoksÜmbris_KeyDown);
            this.GotFocus += new EventHandler(this.PBoksÜmbris_GotFocus);
            this.LostFocus += new EventHandler(this.PBoksÜmbris_LostFocus);

            // Wheel input scrolls horizontally, since this control has only a horizontal scroll
            // bar.
            this.MouseWheel += new MouseEventHandler(this.PBoksÜmbris_MouseWheel);
            this.m_cHoriKerimisriba.Scroll += new ScrollEventHandler(this.M_cHoriKerimisriba_Scroll);
        }

        private void M_cHoriKerimisriba_Scroll(object sender, ScrollEventArgs e)
        {
            // Repaints at the new offset; passing bBlokeeriKursor as true keeps the current
            // selection.
            this.Värskenda(false, false, true, false);
        }

        private void PBoksÜmbris_MouseWheel(object sender, MouseEventArgs e)
        {
            // Wheel up moves the view 5 pixels left and wheel down 5 pixels right, clamped to the
            // scroll range because an out-of-range Value throws; e.g. Value 3 with wheel up
            // becomes Minimum 0 instead of -2.
            if (e.Delta > 0)
            {
                if (this.m_cHoriKerimisriba.Value - 5 >= this.m_cHoriKerimisriba.Minimum)
                {
                    this.m_cHoriKerimisriba.Value -= 5;
                }
                else
                {
                    this.m_cHoriKerimisriba.Value = this.m_cHoriKerimisriba.Minimum;
                }
            }
            else
            {
                if (this.m_cHoriKerimisriba.Value + 5 <= this.m_cHoriKerimisriba.Maximum)
                {
                    this.m_cHoriKerimisriba.Value += 5;
                }
                else
                {
                    this.m_cHoriKerimisriba.Value = this.m_cHoriKerimisriba.Maximum;
                }
            }

            this.Värskenda(false, false, true, false);
        }

        private void PBoksÜmbris_LostFocus(object sender, EventArgs e)
        {
            // A focus change repaints because the caret is drawn only while the control is
            // focused.
            this.Värskenda(false, false, true, false);
        }

        private void PBoksÜmbris_GotFocus(object sender, EventArgs e)
        {
            this.Värskenda(false, false, true, false);
        }

        private void PBoksÜmbris_KeyDown(object sender, KeyEventArgs e)
        {
            // Navigation and deletion keys go through KlahvAlla; printable characters arrive
            // separately through KeyPress.
            this.KlahvAlla(e.KeyCode, e.Shift, e.Control);
        }

        private void PBoksÜmbris_KeyPress(object sender, KeyPressEventArgs e)
        {
            this.LisaMärk(e.KeyChar);
        }

        private void PBoksÜmbris_Resize(object sender, EventArgs e)
        {
            this.Küljenda();
        }

        private void PBoksÜmbris_Layout(object sender, LayoutEventArgs e)
        {
            this.Küljenda();
        }

        private void Küljenda()
        {
            Size cSuurus = this.ClientSize;
            // The horizontal bar takes the system vertical scroll bar width as its thickness, and
            // the view gets the rest of the height.
            int nKerimisribaLaius = SystemInformation.VerticalScrollBarWidth;

            this.m_cVaade.SetBounds
            (
                0,
                0,
                cSuurus.Width,
                cSuurus.Height - nKerimisribaLaius
            );

            this.m_cHoriKerimisriba.SetBounds
            (
                0,
                cSuurus.Height - nKerimisribaLaius,
                cSuurus.Width,
                nKerimisribaLaius
            );

            // A Bitmap cannot be created with a zero dimension, so a collapsed view keeps the
            // previous buffer.
            if (this.m_cVaade.ClientSize.Width > 0 && this.m_cVaade.ClientSize.Height > 0)
            {
                // The old bitmap and its Graphics are disposed before they are replaced, which
                // releases their GDI resources.
                this.m_bmGraafika.Dispose();
                this.m_bmGraafika =
                    new Bitmap(this.m_cVaade.ClientSize.Width, this.m_cVaade.ClientSize.Height);
                this.m_gGraafika.Dispose();
                this.m_gGraafika = Graphics.FromImage(this.m_bmGraafika);
            }
        }

        private void LooEnter()
        {
            // The same PELENTER instance goes into both the paragraph and the row, and it is
            // measured first so it has a size before any reflow.
            PELENTER cEnter = new PELENTER();
            cEnter.ArvutaSuurus(this.m_nSuum);

            PPARAGRAAF cPARAGRAAF = new PPARAGRAAF();
            cPARAGRAAF.m_arrELEMENT.Add(cEnter);
            this.m_arrPARAGRAAF.Add(cPARAGRAAF);

            PRIDA cTRIDA = new PRIDA();
            cTRIDA.m_PARAGRAAF = cPARAGRAAF;
            cTRIDA.m_arrELEMENT.Add(cEnter);
            this.m_arrTRIDA.Add(cTRIDA);

            // Reflows with width 0 because the constructor calls this before the view exists.
            cPARAGRAAF.ReastaRead(this.m_arrTRIDA, 0);
        }

        public void HiirLiiguta(MouseEventArgs e)
        {
            // Dragging with the left button moves only the cursor. Passing bBlokeeriKursor as true
            // stops Värskenda from resetting the anchor, so the selection grows from the point
            // where the press happened.
            if (e.Button == MouseButtons.Left)
            {
                int nUusKursor = this.TooKursorPunktist(e.Location);
                this.m_nKursor = nUusKursor;
                this.Värskenda(true, false, true, false);
            }

            this.m_cVaade.Cursor = Cursors.Default;
        }

        private void KlahvAlla(Keys Klahv, bool bShiftAll, bool bCtrlAll)
        {
            // Keys pass bShiftAll as bShiftSees, so with Shift held the anchor stays and the
            // selection extends; without Shift, Värskenda collapses the selection onto the new
            // cursor.
            switch (Klahv)
            {
                case Keys.Escape:
                    {
                        // Escape collapses the selection without moving the cursor.
                        this.m_nShiftKursor = this.m_nKursor;
                        this.Värskenda(false, false, false, false);
                    }
                    break;

                case Keys.Insert:
                    {
                        // Only flips the mode; nothing is redrawn.
                        this.m_bInsertSees = !this.m_bInsertSees;
                    }
                    break;

                case Keys.Left:
                    {
                        if (this.m_nKursor > 0)
                        {
                            this.m_nKursor--;
                            this.Värskenda(true, false, false, bShiftAll);
                        }
                    }
                    break;

                case Keys.Right:
                    {
                        // Stops at the total count minus one, so the cursor never goes past the
                        // last element; e.g. with 7 elements it stops at 6.
                        if (this.m_nKursor < this.TooMaksKursor() - 1)
                        {
                            this.m_nKursor++;
                            this.Värskenda(true, false, false, bShiftAll);
                        }
                    }
                    break;

                case Keys.Home:
                    {
                        if(bCtrlAll)
                        {
                            this.m_nKursor = 0;
                            this.Värskenda(true, false, false, bShiftAll);
                            return;
                        }

                        // Walks the rows while nKursor2 holds the flat index of each row's first
                        // element; when the running index reaches the cursor, the cursor jumps to
                        // that row's start. For example, with rows of 3 and 4 elements and the
                        // cursor at 5, the result is 3.
                        int nKursor = 0;
                        for (int index1 = 0; index1 < m_arrTRIDA.Count; index1++)
                        {
                            PRIDA cTRIDA = m_arrTRIDA[index1];
                            int nKursor2 = nKursor;

                            for (int index2 = 0; index2 < cTRIDA.m_arrELEMENT.Count; index2++)
                            {
                                if (nKursor == this.m_nKursor)
                                {
                                    this.m_nKursor = nKursor2;
                                    this.Värskenda(true, false, false, bShiftAll);
                                    return;
                                }

                                nKursor++;
                            }
                        }
                    }
                    break;

                case Keys.End:
                    {
                        if (bCtrlAll)
                        {
                            this.m_nKursor = this.TooMaksKursor() - 1;
                            this.Värskenda(true, false, false, bShiftAll);
                            return;
                        }

                        int nKursor = 0;
                        for (int index1 = 0; index1 < m_arrTRIDA.Count; index1++)
                        {
                            PRIDA cTRIDA = m_arrTRIDA[index1];
                            int nKursor2 = nKursor;

                            for (int index2 = 0; index2 < cTRIDA.m_arrELEMENT.Count; index2++)
                            {
                                if (nKursor == this.m_nKursor)
                                {
                                    // Moves to the row's last element, which is the row start plus
                                    // the count minus one; in the same example, cursor 5 becomes 3
                                    // + 4 - 1 = 6.
                                    this.m_nKursor = nKursor2 + (cTRIDA.m_arrELEMENT.Count - 1);
                                    this.Värskenda(true, false, false, bShiftAll);
                                    return;
                                }

                                nKursor++;
                            }
                        }
                    }
                    break;

                case Keys.Back:
                    {
                        // Any selection is removed first; Backspace deletes the element before the
                        // cursor only when nothing was selected.
                        if (!this.KustutaValitudElemendid())
                        {
                            if (this.m_nKursor > 0)
                            {
                                // The cursor steps left first, so deleting at the new index
                                // removes the element that was before the caret.
                                this.m_nKursor--;
                                this.KustutaElement(this.m_nKursor);
                                // KustutaElement edits only paragraphs, dropping the rows of a
                                // merged paragraph, so every paragraph is reflowed afterwards to
                                // rebuild the rows.
                                this.ReastaElemendid();

                                this.m_nShiftKursor = this.m_nKursor;
                                this.Värskenda(true, true, false, false);
                            }
                        }
                    }
                    break;

                case Keys.Delete:
                    {
                        if(!this.KustutaValitudElemendid())
                        {
                            // Delete removes the element at the cursor itself; the cursor stays
                            // where it is and now names the following element.
                            this.KustutaElement(this.m_nKursor);
                            this.ReastaElemendid();

                            this.m_nShiftKursor = this.m_nKursor;
                            this.Värskenda(true, true, false, false);
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Counts elements by paragraph, not by row; the result is one more than the highest valid
        /// cursor index.
        /// </summary>
        private int TooMaksKursor()
        {
            int nMax = 0;

            for (int index1 = 0; index1 < this.m_arrPARAGRAAF.Count; index1++)
            {
                PPARAGRAAF temp1 = this.m_arrPARAGRAAF[index1];
                nMax = nMax + temp1.m_arrELEMENT.Count;
            }

            return (nMax);
        }

        public void HiirAlla(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // A left press sets the cursor and the anchor together, which starts an empty
                // selection that HiirLiiguta can then extend.
                int nUusKursor = this.TooKursorPunktist(e.Location);
                this.m_nKursor = nUusKursor;
                this.m_nShiftKursor = m_nKursor;
                this.Värskenda(true, false, false, false);
            }
            else if (e.Button == MouseButtons.Right)
            {
                // A right press inside the current range (both ends included) leaves the selection
                // alone; outside it, the caret moves to the click with nothing selected. For
                // example, with selection 2..5, a right-click landing on 4 keeps it, while one on
                // 8 collapses to 8.
                int nAlgus = (this.m_nKursor < this.m_nShiftKursor ? this.m_nKursor : this.m_nShiftKursor);
                int nLõpp = (this.m_nKursor > this.m_nShiftKursor ? this.m_nKursor : this.m_nShiftKursor);

                int nUusKursor = this.TooKursorPunktist(e.Location);
                if (nUusKursor < nAlgus || nUusKursor > nLõpp)
                {
                    this.m_nKursor = nUusKursor;
                    this.m_nShiftKursor = m_nKursor;
                    this.Värskenda(true, false, false, false);
                }
            }
        }

        public void Joonista(Graphics g)
        {
            // Paints through the raw HDC of g, so no Graphics drawing can be mixed in before
            // ReleaseHdc at the end.
            IntPtr hDC = g.GetHdc();
            IntPtr hTaust = WIN32.CreateSolidBrush(ColorTranslator.ToWin32(SystemColors.Window));

            WIN32.RECT rClient = new WIN32.RECT(this.m_cVaade.ClientRectangle);
            WIN32.FillRect(hDC, ref rClient, hTaust);

            // The brush is deleted right after use, so a GDI object is not leaked on each repaint.
            WIN32.DeleteObject(hTaust);

            // Indexes from nAlgus up to, but not including, nLõpp are highlighted; e.g. anchor 5
            // and cursor 2 highlight elements 2, 3 and 4.
            int nAlgus = (this.m_nKursor < this.m_nShiftKursor ? this.m_nKursor : this.m_nShiftKursor);
            int nLõpp = (this.m_nKursor > this.m_nShiftKursor ? this.m_nKursor : this.m_nShiftKursor);

            int nY = 0;
            int nLINE = 0;

            for (int index1 = 0; index1 < this.m_arrTRIDA.Count; index1++)
            {
                PRIDA cTRIDA = m_arrTRIDA[index1];
                for (int index2 = 0; index2 < cTRIDA.m_arrELEMENT.Count; index2++)
                {
                    PELEMENT cELEMENT = cTRIDA.m_arrELEMENT[index2];
                    // Element positions shift left by the scroll value and down by the total
                    // height of the rows above.
                    Point ptNihe = new Point(-this.m_cHoriKerimisriba.Value, nY);

                    bool bValitud = false;
                    if (nLINE >= nAlgus && nLINE < nLõpp)
                    {
                        bValitud = true;
                    }

                    // Only these two exact runtime types draw; an element of any other type is
                    // skipped but still counts toward the index.
                    if (cELEMENT.GetType() == typeof(PELMÄRK))
                    {
                        ((PELMÄRK)(object)cELEMENT).Joonista
                        (
                            ptNihe,
                            hDC,
                            cTRIDA.m_nTõus,
                            cTRIDA.m_nKõrgus,
                            bValitud,
                            this.m_nSuum
                        );
                    }
                    else if (cELEMENT.GetType() == typeof(PELENTER))
                    {
                        ((PELENTER)(object)cELEMENT).Joonista
                        (
                            ptNihe,
                            hDC,
                            cTRIDA.m_nKõrgus,
                            bValitud
                        );
                    }

                    nLINE++;
                }

                nY = nY + cTRIDA.m_nKõrgus;
            }

            // A second pass draws the caret after every element, so no later element's background
            // can paint over it.
            nLINE = 0;
            nY = 0;

            for (int index1 = 0; index1 < this.m_arrTRIDA.Count; index1++)
            {
                PRIDA cTRIDA = m_arrTRIDA[index1];
                for (int index2 = 0; index2 < cTRIDA.m_arrELEMENT.Count; index2++)
                {
                    PELEMENT cELEMENT = cTRIDA.m_arrELEMENT[index2];
                    Point ptNihe = new Point(-this.m_cHoriKerimisriba.Value, nY);

                    // The caret is a two-pixel-wide line at the cursor element's left edge, as
                    // tall as the row, drawn only while the control has focus.
                    if (this.Focused == true && nLINE == this.m_nKursor)
                    {
                        Point ptElemendiAlgus = new Point
                        (
                            cELEMENT.m_ptPositsioon.X + ptNihe.X,
                            cELEMENT.m_ptPositsioon.Y + ptNihe.Y
                        );

                        IntPtr hTuba = WIN32.CreatePen(WIN32.PenStyle.PS_SOLID, 1, (uint)ColorTranslator.ToWin32(Color.FromArgb(32, 32, 32)));
                        IntPtr hVanaTuba = WIN32.SelectObject(hDC, hTuba);

                        WIN32.MoveToEx(hDC, ptElemendiAlgus.X, ptElemendiAlgus.Y, IntPtr.Zero);

                        WIN32.LineTo
                        (
                            hDC,
                            ptElemendiAlgus.X,
                            ptElemendiAlgus.Y + cTRIDA.m_nKõrgus
                        );

                        WIN32.MoveToEx
                        (
                            hDC,
                            ptElemendiAlgus.X + 1,
                            ptElemendiAlgus.Y,
                            IntPtr.Zero
                        );

                        WIN32.LineTo
                        (
                            hDC,
                            ptElemendiAlgus.X + 1,
                            ptElemendiAlgus.Y + cTRIDA.m_nKõrgus
                        );

                        // The old pen is selected back before the new one is deleted, so the DC
                        // never holds a deleted pen.
                        WIN32.SelectObject(hDC, hVanaTuba);
                        WIN32.DeleteObject(hTuba);
                    }

                    nLINE++;
                }

                nY = nY + cTRIDA.m_nKõrgus;
            }

            g.ReleaseHdc();
        }

        /// <summary>
        /// Recomputes view state and repaints. bNäitaKursor scrolls the caret into view, and
        /// bSätiKerimisribad recomputes the scroll range from the content width. Setting either
        /// bBlokeeriKursor or bShiftSees stops the anchor from being reset to the cursor.
        /// </summary>
        public void Värskenda
        (
            bool bNäitaKursor,
            bool bSätiKerimisribad,
            bool bBlokeeriKursor,
            bool bShiftSees
        )
        {
            if(bShiftSees == false && bBlokeeriKursor == false)
            {
                this.m_nShiftKursor = this.m_nKursor;
            }

            if (bSätiKerimisribad == true)
            {
                // The content width is the rightmost element edge across all rows; the height is
                // summed too, but only the width affects the scroll bar.
                Size cKirjaSuurus = new Size(0, 0);

                for (int index1 = 0; index1 < this.m_arrTRIDA.Count; index1++)
                {
                    PRIDA cTRIDA = m_arrTRIDA[index1];

                    for (int index2 = 0; index2 < cTRIDA.m_arrELEMENT.Count; index2++)
                    {
                        PELEMENT cELEMENT = cTRIDA.m_arrELEMENT[index2];
                        if (cKirjaSuurus.Width < cELEMENT.m_ptPositsioon.X + cELEMENT.m_cSuurus.Width)
                        {
                            cKirjaSuurus.Width = cELEMENT.m_ptPositsioon.X + cELEMENT.m_cSuurus.Width;
                        }
                    }

                    cKirjaSuurus.Height = cKirjaSuurus.Height + cTRIDA.m_nKõrgus;
                }

                // Content narrower than the view, or a view of zero width, gets an empty scroll
                // range.
                if
                (
                     this.m_cVaade.ClientSize.Width == 0 ||
                    cKirjaSuurus.Width < this.m_cVaade.ClientSize.Width
                )
                {
                    this.m_cHoriKerimisriba.Minimum = 0;
                    this.m_cHoriKerimisriba.Maximum = 0;
                }
                else
                {
                    try
                    {
                        this.m_cHoriKerimisriba.Minimum = 0;
                        // LargeChange is added because the user can scroll only to Maximum -
                        // LargeChange + 1. For example, content 500, view 300 and LargeChange 10
                        // give Maximum 210 and a reachable offset of 201, just past the 200 hidden
                        // pixels.
                        this.m_cHoriKerimisriba.Maximum =
                            cKirjaSuurus.Width - this.m_cVaade.ClientSize.Width + this.m_cHoriKerimisriba.LargeChange;
                    }
                    catch
                    {
                        // Any failure while setting the range falls back to an empty range instead
                        // of propagating.
                        this.m_cHoriKerimisriba.Minimum = 0;
                        this.m_cHoriKerimisriba.Maximum = 0;
                    }
                }
            }

            if (bNäitaKursor == true)
            {
                // Finds the cursor element's rectangle in content coordinates, with nTõusuKursori
                // summing row heights to give its top; if no element matches, the rectangle stays
                // empty at 0,0.
                Rectangle rKursor = new Rectangle(0, 0, 0, 0);
                int nLINE = 0;

                int nTõusuKursori = 0;
                for (int index1 = 0; index1 < this.m_arrTRIDA.Count; index1++)
                {
                    PRIDA cTRIDA = m_arrTRIDA[index1];

                    for (int index2 = 0; index2 < cTRIDA.m_arrELEMENT.Count; index2++)
                    {
                        PELEMENT cELEMENT = cTRIDA.m_arrELEMENT[index2];

                        if (this.m_nKursor == nLINE)
                        {
                            rKursor = new Rectangle
                            (
                                cELEMENT.m_ptPositsioon.X,
                                nTõusuKursori,
                                cELEMENT.m_cSuurus.Width,
                                cTRIDA.m_nKõrgus
                            );
                        }

                        nLINE++;
                    }

                    nTõusuKursori = nTõusuKursori + cTRIDA.m_nKõrgus;
                }

                // Moves the offset as little as needed: left if the cursor starts before the
                // visible area, right if it ends past it. For example, with view 400, offset 100
                // and the cursor spanning 520 to 530, the offset becomes 130; a cursor at 40 gives
                // 40.
                int nNihe = this.m_cHoriKerimisriba.Value;
                if(nNihe > rKursor.Left)
                {
                    nNihe = rKursor.Left;
                }
                if (rKursor.Right - nNihe > this.m_cVaade.ClientSize.Width)
                {
                    nNihe = rKursor.Right - this.m_cVaade.ClientSize.Width;
                }
                this.m_cHoriKerimisriba.Value = nNihe;
            }

            // Paints the buffer first, then copies it to the view in one DrawImage call.
            this.Joonista(this.m_gGraafika);

            Graphics gGraafika = this.m_cVaade.CreateGraphics();
            gGraafika.DrawImage(this.m_bmGraafika, new Point(0, 0));
            gGraafika.Dispose();
        }

        private void LisaMärk(char sMärk)
        {
            // Control characters below space, such as those that Backspace and Enter produce on
            // KeyPress, are ignored here.
            if (sMärk >= '\x20')
            {
                // Typing replaces any selection, which also moves the cursor to the selection
                // start before the insert position is found.
                this.KustutaValitudElemendid();

                int nJooks = 0;
                for (int index1 = 0; index1 < this.m_arrPARAGRAAF.Count; index1++)
                {
                    PPARAGRAAF cPARAGRAAF = this.m_arrPARAGRAAF[index1];
                    for (int index2 = 0; index2 < cPARAGRAAF.m_arrELEMENT.Count; index2++)
                    {
                        // The cursor is resolved by walking paragraphs; the element found is the
                        // one the caret sits before.
                        if (nJooks == this.m_nKursor)
                        {
                            PELEMENT cENNE = cPARAGRAAF.m_arrELEMENT[index2];
                            // Insert mode overwrites a character in place, but never a paragraph's
                            // final element, so typing at a paragraph end still inserts.
                            if
                            (
                                this.m_bInsertSees == true &&
                                cENNE.GetType() == typeof(PELMÄRK) &&
                                index2 < cPARAGRAAF.m_arrELEMENT.Count - 1
                            )
                            {
                                ((PELMÄRK)(object)cENNE).m_sMärk = sMärk;
                                ((PELMÄRK)(object)cENNE).ArvutaSuurus(this.m_nSuum);
                            }
                            else
                            {
                                PELMÄRK cMÄRK = new PELMÄRK();
                                cMÄRK.m_sMärk = sMärk;
                                // The new character copies the formatting of the element it is
                                // inserted before, so typed text continues that element's style.
                                cMÄRK.m_KIRI = (PKIRI)cENNE.m_KIRI.Clone();
                                cMÄRK.ArvutaSuurus(this.m_nSuum);
                                cPARAGRAAF.m_arrELEMENT.Insert(index2, cMÄRK);
                            }

                            this.m_nKursor++;
                            this.m_nShiftKursor = this.m_nKursor;

                            // Only the edited paragraph is reflowed, using the view's current
                            // width.
                            cPARAGRAAF.ReastaRead(this.m_arrTRIDA, this.m_cVaade.ClientSize.Width);

                            this.Värskenda(true, true, false, false);
                            return;
                        }

                        nJooks++;
                    }
                }
            }
        }

        /// <summary>
        /// Removes the element at flat index nIndeks, counted through paragraphs, and returns
        /// whether anything was removed. A PELENTER with a following paragraph is removed by
        /// merging that paragraph into this one. Any other element is removed only if it is not its
        /// paragraph's last, so the final element of the last paragraph is kept and the method
        /// returns false. Rows of the merged paragraph are discarded, but this does not rebuild the
        /// rows; callers run ReastaElemendid afterwards.
        /// </summary>
        private bool KustutaElement(int nIndeks)
        {
            int nJooks = 0;
            for (int index1 = 0; index1 < this.m_arrPARAGRAAF.Count; index1++)
            {
                PPARAGRAAF cPARAGRAAF = m_arrPARAGRAAF[index1];

                for (int index2 = 0; index2 < cPARAGRAAF.m_arrELEMENT.Count; index2++)
                {
                    if (nJooks == nIndeks)
                    {
                        if
                        (
                            cPARAGRAAF.m_arrELEMENT[index2].GetType() == typeof(PELENTER) &&
                            index1 < this.m_arrPARAGRAAF.Count - 1
                        )
                        {
                            cPARAGRAAF.m_arrELEMENT.RemoveAt(index2);

                            PPARAGRAAF cJÄRGMINE = this.m_arrPARAGRAAF[index1 + 1];
                            // GetRange makes a shallow copy of the next paragraph's list, so the
                            // same element objects now belong to this paragraph.
                            cPARAGRAAF.m_arrELEMENT.AddRange
                            (
                                cJÄRGMINE.m_arrELEMENT.GetRange(0, cJÄRGMINE.m_arrELEMENT.Count)
                            );

                            bool bLeitud = false;
                            // Restarts the scan after each removal because RemoveAt shifts later
                            // indexes, and stops when a full scan finds no row of the absorbed
                            // paragraph.
                            do
                            {
                                bLeitud = false;
                                for (int index3 = 0; index3 < this.m_arrTRIDA.Count; index3++)
                                {
                                    if (this.m_arrTRIDA[index3].m_PARAGRAAF == cJÄRGMINE)
                                    {
                                        this.m_arrTRIDA.RemoveAt(index3);
                                        bLeitud = true;
                                        break;
                                    }
                                }
                            }
                            while (bLeitud == true);

                            // The paragraph is removed only after its rows, so no row is left
                            // pointing at it.
                            this.m_arrPARAGRAAF.RemoveAt(index1 + 1);
                            return (true);
                        }
                        else if (index2 < cPARAGRAAF.m_arrELEMENT.Count - 1)
                        {
                            cPARAGRAAF.m_arrELEMENT.RemoveAt(index2);
                            return (true);
                        }
                    }
                    nJooks++;
                }
            }

            return (false);
        }

        private bool KustutaValitudElemendid()
        {
            int nAlgus = (this.m_nKursor < this.m_nShiftKursor ? this.m_nKursor : this.m_nShiftKursor);
            int nLõpp = (this.m_nKursor > this.m_nShiftKursor ? this.m_nKursor : this.m_nShiftKursor);

            if (nAlgus != nLõpp)
            {
                // Deletes at nAlgus each time because every removal shifts the following elements
                // down; e.g. anchor 5 and cursor 2 delete index 2 three times, removing what were
                // elements 2, 3 and 4.
                for (int index1 = nAlgus; index1 < nLõpp; index1++)
                {
                    this.KustutaElement(nAlgus);
                }
                this.ReastaElemendid();

                this.m_nKursor = nAlgus;
                this.m_nShiftKursor = this.m_nKursor;
                this.Värskenda(true, true, false, false);

                // Returning true tells Backspace and Delete to skip their single-element deletion.
                return (true);
            }

            return (false);
        }

        public void ReastaElemendid()
        {
            // Reflows every paragraph into the shared row list at the view's current client width.
            for (int index1 = 0; index1 < this.m_arrPARAGRAAF.Count; index1++)
            {
                this.m_arrPARAGRAAF[index1].ReastaRead(this.m_arrTRIDA, this.m_cVaade.ClientSize.Width);
            }
        }

        /// <summary>
        /// Hit-tests a view point against each element's rectangle, which is the element width by
        /// the row height, shifted by the scroll offset and the rows above. A direct hit returns
        /// that element's index. Otherwise the last match wins: a point within a row's vertical
        /// band gives the row's first element, and a point below an element gives that element's
        /// index. So a click below all text lands on the final element, and a point above
        /// everything gives 0.
        /// </summary>
        private int TooKursorPunktist(Point ptPunkt)
        {
            int nKursor = 0;
            int nLINE = 0;

            int nY = 0;
            for (int index1 = 0; index1 < this.m_arrTRIDA.Count; index1++)
            {
                PRIDA cTRIDA = this.m_arrTRIDA[index1];
                int nRidaKursor = nLINE;

                for (int index2 = 0; index2 < cTRIDA.m_arrELEMENT.Count; index2++)
                {
                    PELEMENT cELEMENT = cTRIDA.m_arrELEMENT[index2];

                    Point ptNihe = new Point(-this.m_cHoriKerimisriba.Value, nY);
                    Point ptElemendiAlgus = new Point
                    (
                        cELEMENT.m_ptPositsioon.X + ptNihe.X,
                        cELEMENT.m_ptPositsioon.Y + ptNihe.Y
                    );

                    Rectangle rElement = new Rectangle
                    (
                        ptElemendiAlgus,
                        new Size(cELEMENT.m_cSuurus.Width, cTRIDA.m_nKõrgus)
                    );

                    if (rElement.Contains(ptPunkt))
                    {
                        return (nLINE);
                    }

                    // Testing at the element's own left edge checks only whether the point's Y
                    // lies inside this row's band.
                    if (rElement.Contains(new Point(rElement.Left, ptPunkt.Y)))
                    {
                        nKursor = nRidaKursor;
                    }
                    else if (rElement.Bottom < ptPunkt.Y)
                    {
                        nKursor = nLINE;
                    }

                    nLINE++;
                }

                nY = nY + cTRIDA.m_nKõrgus;
            }

            return (nKursor);
        }

        /// <summary>
        /// Returns the element at the selection start, which is the cursor when nothing is
        /// selected, by walking paragraphs; it returns null when that index is past the last
        /// element.
        /// </summary>
        public PELEMENT TooValitudElement()
        {
            int nAlgus = (this.m_nKursor < this.m_nShiftKursor ? this.m_nKursor : this.m_nShiftKursor);

            int nLINE = 0;
            for (int index1 = 0; index1 < this.m_arrPARAGRAAF.Count; index1++)
            {
                PPARAGRAAF cPARAGRAAF = this.m_arrPARAGRAAF[index1];
                for (int index2 = 0; index2 < cPARAGRAAF.m_arrELEMENT.Count; index2++)
                {
                    if (nLINE == nAlgus)
                    {
                        return (cPARAGRAAF.m_arrELEMENT[index2]);
                    }

                    nLINE++;
                }
            }

            return (null);
        }

        protected override bool IsInputKey(Keys keyData)
        {
            // The arrows and Escape, alone or with Shift, are claimed as input keys so that
            // KeyDown receives them instead of the containing form.
            switch (keyData & ~Keys.Shift)
            {
                case Keys.Left:
                case Keys.Right:
                case Keys.Up:
                case Keys.Down:
                case Keys.Escape: return (true);
            }

            return base.IsInputKey(keyData);
        }

        /// <summary>
        /// Replaces the content with copies of the given paragraphs at zoom nSuum and resets the
        /// cursor, the selection, insert mode and the scroll range. Each element is rebuilt as a
        /// new object with a cloned format and a fresh size. Only PELMÄRK and PELENTER elements are
        /// copied; elements of other types are dropped.
        /// </summary>
        public void Säti(List<PPARAGRAAF> arrPARAGRAAF, int nSuum)
        {
            this.m_nSuum = nSuum;

            this.m_nKursor = 0;
            this.m_nShiftKursor = 0;
            this.m_bInsertSees = false;

            this.m_cHoriKerimisriba.Minimum = 0;
            this.m_cHoriKerimisriba.Maximum = 0;

            this.m_arrPARAGRAAF.Clear();
            this.m_arrTRIDA.Clear();

            for(int index1 = 0; index1 < arrPARAGRAAF.Count; index1++)
            {
                PPARAGRAAF cENNE = arrPARAGRAAF[index1];
                PPARAGRAAF cPARAGRAAF = new PPARAGRAAF();
                cPARAGRAAF.m_Joondus = cENNE.m_Joondus;

                for(int index2 = 0; index2 < cENNE.m_arrELEMENT.Count; index2++)
                {
                    PELEMENT cELEMENT = cENNE.m_arrELEMENT[index2];

                    if(cELEMENT.GetType() == typeof(PELMÄRK))
                    {
                        PELMÄRK cMÄRK = new PELMÄRK();
                        cMÄRK.m_sMärk = (cELEMENT as PELMÄRK).m_sMärk;
                        cMÄRK.m_KIRI = (PKIRI)cELEMENT.m_KIRI.Clone();
                        cMÄRK.ArvutaSuurus(nSuum);

                        cPARAGRAAF.m_arrELEMENT.Add(cMÄRK);
                    }
                    else if(cELEMENT.GetType() == typeof(PELENTER))
                    {
                        PELENTER cENTER = new PELENTER();
                        cENTER.m_KIRI = (PKIRI)cELEMENT.m_KIRI.Clone();
                        cENTER.ArvutaSuurus(nSuum);

                        cPARAGRAAF.m_arrELEMENT.Add(cENTER);
                    }
                }

                this.m_arrPARAGRAAF.Add(cPARAGRAAF);

                // Each paragraph starts with one empty row pointing at it, ahead of the reflow
                // below.
                PRIDA cTRIDA = new PRIDA();
                cTRIDA.m_PARAGRAAF = cPARAGRAAF;

                this.m_arrTRIDA.Add(cTRIDA);
            }

            this.ReastaElemendid();
        }
    }
}
