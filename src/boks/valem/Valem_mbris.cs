/*
 * Hosts an editable formula as a list of top-level elements and draws it onto an offscreen bitmap,
 * which is then copied to a child view that has two scrollbars. Some elements (VELASTE, VELJUUR,
 * VELMURD, VELRUUTJUUR, VELSULG) hold further positions of their own. Cursor, selection, insert,
 * delete, copy and format all use one flat position numbering: each top-level element takes one
 * position, and a nested type's inner positions come right after it, so every walk passes a ref
 * counter down into those types. Edits follow one order: change m_arrELEMENT, call ReastaSuurenda
 * to size the elements and wrap them into rows, then call Värskenda to set the scroll ranges,
 * scroll the cursor into view, paint and update the owning form. Undo keeps paired snapshots:
 * KoopiaMiinus stores the state before a change and KoopiaPluss the state after it, and a
 * one-second idle timer groups runs of typing into one entry.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using EvtaRix.dokument;
using EvtaRix.dialoog;
using EvtaRix.objekt;

namespace EvtaRix.boks.valem
{
    /// <summary>
    /// The pair m_nKursor/m_nShiftKursor marks a selection that runs from the smaller value up to,
    /// but not including, the larger one. Equal values mean an empty selection, which is a plain
    /// insertion point.
    /// </summary>
    public class ValemÜmbris : Control
    {
        #region TOOTLIKKUSE MUUTUJAD...

        /// <summary>
        /// Child control that shows the painted bitmap. Its client size sets the wrap width in
        /// ReastaSuurenda and the scroll ranges in Värskenda.
        /// </summary>
        ValemVaade m_cVaade;
        HScrollBar m_cHoriKerimisriba;
        VScrollBar m_cVertKerimisriba;

        /// <summary>
        /// Top-level elements in display order. The constructor seeds it with one VELENTER, and the
        /// delete walks never remove the last entry of this list.
        /// </summary>
        public List<VELEMENT> m_arrELEMENT;

        /// <summary>
        /// Scale value passed to every sizing and layout call. It starts at 100 and Säti replaces
        /// it. The gap between rows is 3 * m_nSuum / 100 pixels, so 3 pixels at 100.
        /// </summary>
        int m_nSuum;
        /// <summary>
        /// Flat position of the insertion point. Its valid range is 0 to TooMaksKursor() - 1, and
        /// the delete paths clamp it back into that range after removing elements.
        /// </summary>
        int m_nKursor;
        /// <summary>
        /// Anchor end of the selection. Värskenda resets it to m_nKursor unless the caller passes
        /// the block flag or the shift flag.
        /// </summary>
        int m_nShiftKursor;

        /// <summary>
        /// Width and height of the laid-out formula from the last ReastaSuurenda. Värskenda uses it
        /// to size both scroll ranges.
        /// </summary>
        Size m_cSuurus;
        /// <summary>
        /// Offscreen buffer sized to the view's client area by Küljenda. m_gGraafika draws into it,
        /// and Värskenda copies the finished image to the view.
        /// </summary>
        Bitmap m_bmGraafika;
        Graphics m_gGraafika;

        /// <summary>
        /// Undo history. The miinus list holds the state taken before each change and the pluss
        /// list the state after it. Each list is capped at m_nMaksKoopia by dropping its oldest
        /// entry.
        /// </summary>
        public List<VKOOPIA> m_arrTAGASIVÕTMAmiinus;
        List<VKOOPIA> m_arrTAGASIVÕTMApluss;
        /// <summary>
        /// Redo history. TagasiVõtma fills both redo lists, and every KoopiaMiinus empties them.
        /// </summary>
        public List<VKOOPIA> m_arrUUESTITEGEMAmiinus;
        List<VKOOPIA> m_arrUUESTITEGEMApluss;
        /// <summary>
        /// Largest length of each history list. When a list already holds 99 entries, the next push
        /// first removes index 0.
        /// </summary>
        int m_nMaksKoopia;

        /// <summary>
        /// Started in the constructor and not stopped in this class. Each tick checks whether an
        /// open typing group has been idle long enough to close.
        /// </summary>
        Timer m_tAegur;
        /// <summary>
        /// Time of the latest typing-related call. Every AlustaKirjutamist call refreshes it.
        /// </summary>
        DateTime m_dtAlgusAeg;
        /// <summary>
        /// True while a typing group is open: its before snapshot is stored and the matching after
        /// snapshot is still pending.
        /// </summary>
        bool m_bKirjuta;

        #endregion

        #region LOOJA...

        /// <summary>
        /// Builds the child controls and history lists, adds the starting VELENTER through
        /// LooEnter, then attaches the event handlers. Because LooEnter already paints, the drawing
        /// surface must exist before that call.
        /// </summary>
        public ValemÜmbris()
        {
            m_arrELEMENT = new List<VELEMENT>();

            m_nSuum = 100;
            m_nKursor = 0;
            m_nShiftKursor = 0;
            m_cSuurus = new Size();            

            // A 1x1 placeholder, so that m_gGraafika is valid when LooEnter paints. Küljenda
            // replaces it once the view has a non-zero size.
            m_bmGraafika = new Bitmap(1, 1);
            m_gGraafika = Graphics.FromImage(m_bmGraafika);

            m_cVaade = new ValemVaade();
            m_cHoriKerimisriba = new HScrollBar();
            m_cVertKerimisriba = new VScrollBar();

            m_arrTAGASIVÕTMAmiinus = new List<VKOOPIA>();
            m_arrTAGASIVÕTMApluss = new List<VKOOPIA>();
            m_arrUUESTITEGEMAmiinus = new List<VKOOPIA>();
            m_arrUUESTITEGEMApluss = new List<VKOOPIA>();
            m_nMaksKoopia = 99;

            Controls.Add(m_cVaade);
            Controls.Add(m_cHoriKerimisriba);
            Controls.Add(m_cVertKerimisriba);

            m_dtAlgusAeg = DateTime.Now;
            m_bKirjuta = false;
            m_tAegur = new Timer();
            m_tAegur.Start();

            // At this point no form owns the control, so FindForm() returns null and Värskenda
            // skips the form updates.
            LooEnter();

            this.Layout += new LayoutEventHandler(ValemÜmbris_Layout);

            this.Resize += new EventHandler(ValemÜmbris_Resize);
            this.KeyDown += new KeyEventHandler(ValemÜmbris_KeyDown);
            this.KeyPress += new KeyPressEventHandler(ValemÜmbris_KeyPress);
            this.GotFocus += new EventHandler(ValemÜmbris_GotFocus);
            this.LostFocus += new EventHandler(ValemÜmbris_LostFocus);

            m_cHoriKerimisriba.Scroll += new ScrollEventHandler(M_cHoriKerimisriba_Scroll);
            m_cVertKerimisriba.Scroll += new ScrollEventHandler(M_cVertKerimisriba_Scroll);
            this.MouseWheel += new MouseEventHandler(ValemÜmbris_MouseWheel);

            m_tAegur.Tick += new EventHandler(M_tAegur_Tick);
        }
        /// <summary>
        /// Closes the typing group once more than one second has passed since the last typing call.
        /// Example: keys at 0.0 s and 0.4 s keep one group open; the first tick after 1.4 s calls
        /// LõpetaKirjutamine, so both keys are undone together.
        /// </summary>
        private void M_tAegur_Tick(object sender, EventArgs e)
        {
            if(m_bKirjuta == true)
            {
                // Converting both times to TimeSpan and subtracting gives the time elapsed since
                // m_dtAlgusAeg.
                TimeSpan alg = new TimeSpan(m_dtAlgusAeg.Ticks);
                TimeSpan lopp = new TimeSpan(DateTime.Now.Ticks);
                TimeSpan erl = lopp.Subtract(alg);

                if (erl.TotalSeconds > 1.0f)
                {
                    LõpetaKirjutamine();
                }
            }
        }
        /// <summary>
        /// Opens a typing group or extends the open one. Every call moves the idle start forward.
        /// Only the first call of a group stores the before snapshot, so a burst of inserts and
        /// deletes shares one undo entry.
        /// </summary>
        private void AlustaKirjutamist()
        {
            m_dtAlgusAeg = DateTime.Now;

            if (m_bKirjuta == false)
            {                
                KoopiaMiinus("Kirjutamine");
                m_bKirjuta = true;
            }
        }
        /// <summary>
        /// Stores the after snapshot of an open group and marks the group closed. When no group is
        /// open it does nothing, so repeated calls add no extra after snapshot.
        /// </summary>
        private void LõpetaKirjutamine()
        {
            if (m_bKirjuta == true)
            {
                m_bKirjuta = false;                
                KoopiaPluss("Kirjutamine");
            }
        }
        /// <summary>
        /// Moves the vertical bar by 5 for each wheel event: up for a positive delta, down
        /// otherwise. The value is clamped to Minimum and Maximum so the assignment stays in range.
        /// Example: Value 3, Minimum 0, wheel up gives 0 rather than -2.
        /// </summary>
        private void ValemÜmbris_MouseWheel(object sender, MouseEventArgs e)
        {
            if (e.Delta > 0)
            {
                if (m_cVertKerimisriba.Value - 5 >= m_cVertKerimisriba.Minimum)
                {
                    m_cVertKerimisriba.Value -= 5;
                }
                else
                {
                    m_cVertKerimisriba.Value = m_cVertKerimisriba.Minimum;
                }
            }
            else
            {
                if (m_cVertKerimisriba.Value + 5 <= m_cVertKerimisriba.Maximum)
                {                    
                    m_cVertKerimisriba.Value += 5;
                }
                else
                {
                    m_cVertKerimisriba.Value = m_cVertKerimisriba.Maximum;
                }
            }

            // Repaints with the block flag, so the selection survives. The cursor is not scrolled
            // back into view, since that would cancel the wheel move.
            Värskenda(false, false, true, false);
        }
        /// <summary>
        /// A scrollbar move only needs a repaint. Joonista reads both bar values as the drawing
        /// origin.
        /// </summary>
        private void M_cVertKerimisriba_Scroll(object sender, ScrollEventArgs e)
        {
            Värskenda(false, false, true, false);
        }
        private void M_cHoriKerimisriba_Scroll(object sender, ScrollEventArgs e)
        {
            Värskenda(false, false, true, false);
        }
        /// <summary>
        /// Focus changes repaint the control and keep the selection.
        /// </summary>
        private void ValemÜmbris_LostFocus(object sender, EventArgs e)
        {
            Värskenda(false, false, true, false);
        }
        private void ValemÜmbris_GotFocus(object sender, EventArgs e)
        {
            Värskenda(false, false, true, false);
        }
        /// <summary>
        /// KeyPress supplies the typed character. LisaMärk drops control characters, such as the
        /// char 8 that Backspace also raises here, so Back is handled only by KlahvAlla.
        /// </summary>
        private void ValemÜmbris_KeyPress(object sender, KeyPressEventArgs e)
        {
            LisaMärk(e.KeyChar);
        }
        private void ValemÜmbris_KeyDown(object sender, KeyEventArgs e)
        {
            KlahvAlla(e.KeyCode, e.Shift);
        }
        /// <summary>
        /// Handles keys by key code. Left and Right move the cursor one flat position and pass the
        /// Shift state to Värskenda, which keeps the anchor while Shift is held and collapses the
        /// selection otherwise. Up, Down, Tab and Escape reach KeyDown through IsInputKey but have
        /// no case here.
        /// </summary>
        private void KlahvAlla(Keys klahv, bool bShiftSees)
        {
            switch (klahv)
            {
                case Keys.Left:
                    if (m_nKursor > 0)
                    {
                        m_nKursor--;
                        Värskenda(false, true, false, bShiftSees);
                    }
                    break;
                case Keys.Right:
                    // The right limit TooMaksKursor() - 1 is the position of the final element, so
                    // the cursor can sit in front of it but never past it.
                    if (m_nKursor < TooMaksKursor() - 1)
                    {
                        m_nKursor++;
                        Värskenda(false, true, false, bShiftSees);
                    }
                    break;
                // Delete removes the selection if there is one, otherwise the element at the
                // cursor. The cursor does not move, because the next element slides into that
                // position.
                case Keys.Delete:
                    if (KustutaValitudElemendid() == false)
                    {
                        KustutaElement(m_nKursor);
                    }
                    break;
                // Back with no selection first steps left and then deletes there, so it removes
                // the element before the cursor. At position 0 it does nothing.
                case Keys.Back:
                    if (KustutaValitudElemendid() == false)
                    {
                        if (m_nKursor > 0)
                        {
                            m_nKursor--;
                            KustutaElement(m_nKursor);
                        }
                    }
                    break;
            }
        }
        /// <summary>
        /// Marks the arrows, Tab and Escape as input keys, so KeyDown reaches this control instead
        /// of the form using them to move focus. Shift is cleared first, so Shift+Left and
        /// Shift+Right also match and can extend a selection.
        /// </summary>
        protected override bool IsInputKey(Keys keyData)
        {
            keyData &= ~Keys.Shift;

            if (keyData == Keys.Left || keyData == Keys.Right ||
                keyData == Keys.Up || keyData == Keys.Down || 
                keyData == Keys.Tab || keyData == Keys.Escape)
            {
                return (true);
            }
            else
            {
                return (base.IsInputKey(keyData));
            }
        }
        /// <summary>
        /// Removes every position in the selection and reports whether anything was removed. An
        /// empty selection (n1 == n2) runs no iteration and returns false, which is how the Delete
        /// and Back paths know to fall back to deleting a single element.
        /// </summary>
        private bool KustutaValitudElemendid()
        {
            // n1 and n2 are the selection bounds in ascending order, whichever end the cursor is
            // at.
            int n1 = (m_nKursor < m_nShiftKursor) ? m_nKursor : m_nShiftKursor;
            int n2 = (m_nKursor > m_nShiftKursor) ? m_nKursor : m_nShiftKursor;

            bool bKustutatud = false;
            // Always removes at n1. Each removal shifts the later elements down by the positions
            // it removed, so the next selected element is now at n1. The loop stops once n2 - n1
            // positions are gone, because a removed container takes its nested positions with it.
            int nSihtMaks = TooMaksKursor() - (n2 - n1);
            for (int i = n1; i < n2 && TooMaksKursor() > nSihtMaks; i++)
            {
                // KustutaElementValitud does no relayout, so the single ReastaSuurenda below
                // covers the whole batch. Example: if positions 2 to 4 are three plain characters,
                // nSihtMaks is the total minus 3, and three removals at position 2 end the loop.
                if (KustutaElementValitud(n1) == true)
                {
                    bKustutatud = true;
                }
            }

            if (bKustutatud == true)
            {
                // The cursor lands where the selection began, then is clamped to the last valid
                // position in case the removal shortened the formula below it.
                m_nKursor = n1;
                m_nShiftKursor = m_nKursor;
                ReastaSuurenda(new Point(0, 0), m_cVaade.ClientSize.Width, false);
                int nMKursor = TooMaksKursor();
                if (m_nKursor > nMKursor - 1)
                {
                    m_nKursor = nMKursor - 1;
                }
                Värskenda(true, true, false, false);
            }
            else
            {
                return (false);
            }

            return (true);
        }

        #endregion



        #region VALEMIELEMENTIDE MUUTMISE MEETODID...

        /// <summary>
        /// Inserts one typed character as a VELMÄRK. Codes below 32 are ignored, so the Enter and
        /// Tab characters insert nothing. The typing group opens before the insert, so its before
        /// snapshot shows the formula without the new character.
        /// </summary>
        public void LisaMärk(char sMärk)
        {
            if (((int)sMärk) >= 32)
            {                
                AlustaKirjutamist();

                VELMÄRK cELEMENT = new VELMÄRK();
                cELEMENT.m_sMärk = sMärk;

                LisaElement(cELEMENT);
            }
        }
        /// <summary>
        /// Each of these structure inserts opens the typing group, builds the element at the
        /// current scale and places it at the cursor through LisaElement.
        /// </summary>
        public void LisaAste()
        {
            AlustaKirjutamist();

            VELASTE cELEMENT = new VELASTE(m_nSuum);

            LisaElement(cELEMENT);
        }
        public void LisaJuur()
        {
            AlustaKirjutamist();

            VELJUUR cELEMENT = new VELJUUR(m_nSuum);

            LisaElement(cELEMENT);
        }
        public void LisaMurd()
        {
            AlustaKirjutamist();

            VELMURD cELEMENT = new VELMURD(m_nSuum);

            LisaElement(cELEMENT);
        }
        public void LisaRuutjuur()
        {
            AlustaKirjutamist();

            VELRUUTJUUR cELEMENT = new VELRUUTJUUR(m_nSuum);

            LisaElement(cELEMENT);
        }
        public void LisaSulg()
        {
            AlustaKirjutamist();

            VELSULG cELEMENT = new VELSULG(m_nSuum);

            LisaElement(cELEMENT);
        }
        /// <summary>
        /// Inserts at the cursor by walking the top-level elements with a flat position counter.
        /// Any selection is removed first. When a top-level element's position equals the cursor,
        /// the new element goes in just before it; otherwise the counter steps past that element
        /// and each nested type may insert among its own positions, updating the cursor pair
        /// through ref. If no position matches, nothing is inserted.
        /// </summary>
        private void LisaElement(VELEMENT UusElement)
        {
            KustutaValitudElemendid();

            int nPositsioon = 0;

            for (int i = 0; i < m_arrELEMENT.Count; i++)
            {
                VELEMENT cELEMENT = m_arrELEMENT[i];

                if (nPositsioon == m_nKursor)
                {
                    // The new element takes a clone of the text settings of the element it is
                    // placed before, so it matches the formatting at the cursor. VELMÄRK and
                    // VELENTER are sized here; the other types get their size in ReastaSuurenda.
                    UusElement.m_KIRI = ((VKIRI)cELEMENT.m_KIRI.Clone());

                    if (UusElement.GetType() == typeof(VELMÄRK))
                    {
                        (UusElement as VELMÄRK).ArvutaSuurus(m_nSuum);
                    }
                    else if (UusElement.GetType() == typeof(VELENTER))
                    {
                        (UusElement as VELENTER).ArvutaSuurus(m_nSuum, (m_arrELEMENT.Count == 1));
                    }

                    m_arrELEMENT.Insert(i, UusElement);

                    // The cursor moves past the new element and the selection collapses onto it.
                    // Example: with the cursor at 2, the element is inserted at index 2 and the
                    // cursor becomes 3.
                    m_nKursor++;
                    m_nShiftKursor = m_nKursor;

                    ReastaSuurenda(new Point(0, 0), m_cVaade.ClientSize.Width, false);
                    Värskenda(true, true, false, false);

                    break;
                }
                else
                {
                    // The counter advances for the element itself before a nested type counts its
                    // inner positions. This matches the numbering used by TooMaksKursor and
                    // Joonista.
                    nPositsioon++;

                    if (cELEMENT.GetType() == typeof(VELASTE))
                    {
                        // A nested type returns true only if it inserted. It then has already
                        // moved the cursor pair, so only relayout and repaint remain here.
                        if ((cELEMENT as VELASTE).LisaElement(UusElement, ref nPositsioon, m_nSuum, ref m_nKursor, ref m_nShiftKursor) == true)
                        {
                            ReastaSuurenda(new Point(0, 0), m_cVaade.ClientSize.Width, false);
                            Värskenda(true, true, false, false);

                            break;
                        }
                    }
                    else if (cELEMENT.GetType() == typeof(VELJUUR))
                    {
                        if ((cELEMENT as VELJUUR).LisaElement(UusElement, ref nPositsioon, m_nSuum, ref m_nKursor, ref m_nShiftKursor) == true)
                        {
                            ReastaSuurenda(new Point(0, 0), m_cVaade.ClientSize.Width, false);
                            Värskenda(true, true, false, false);

                            break;
                        }
                    }
                    else if (cELEMENT.GetType() == typeof(VELMURD))
                    {
                        if ((cELEMENT as VELMURD).LisaElement(UusElement, ref nPositsioon, m_nSuum, ref m_nKursor, ref m_nShiftKursor) == true)
                        {
                            ReastaSuurenda(new Point(0, 0), m_cVaade.ClientSize.Width, false);
                            Värskenda(true, true, false, false);

                            break;
                        }
                    }
                    else if (cELEMENT.GetType() == typeof(VELRUUTJUUR))
                    {
                        if ((cELEMENT as VELRUUTJUUR).LisaElement(UusElement, ref nPositsioon, m_nSuum, ref m_nKursor, ref m_nShiftKursor) == true)
                        {
                            ReastaSuurenda(new Point(0, 0), m_cVaade.ClientSize.Width, false);
                            Värskenda(true, true, false, false);

                            break;
                        }
                    }
                    else if (cELEMENT.GetType() == typeof(VELSULG))
                    {
                        if ((cELEMENT as VELSULG).LisaElement(UusElement, ref nPositsioon, m_nSuum, ref m_nKursor, ref m_nShiftKursor) == true)
                        {
                            ReastaSuurenda(new Point(0, 0), m_cVaade.ClientSize.Width, false);
                            Värskenda(true, true, false, false);

                            break;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Inserts a string of characters, each with the font name set to Arial.
        /// </summary>
        public void LisaSümbolid(string strSümbolid)
        {
            string[] arrKirjatüübid = new string[strSümbolid.Length];
            for (int i = 0; i < arrKirjatüübid.Length; i++)
            {
                arrKirjatüübid[i] = @"Arial";
            }

            LisaSümbolid(strSümbolid, arrKirjatüübid);
        }
        /// <summary>
        /// Inserts each character of strSümbolid as its own VELMÄRK at the cursor, in order, with
        /// arrKirjatüübid[j] as the font name of character j. The array must be at least as long as
        /// the string. All characters share one typing group and one relayout at the end.
        /// </summary>
        public void LisaSümbolid(string strSümbolid, string[] arrKirjatüübid)
        {
            AlustaKirjutamist();

            KustutaValitudElemendid();

            int nPositsioon = 0;
            for (int i = 0; i < m_arrELEMENT.Count; i++)
            {
                VELEMENT cELEMENT = m_arrELEMENT[i];

                if (nPositsioon == m_nKursor)
                {
                    for (int j = 0; j < strSümbolid.Length; j++)
                    {
                        VELMÄRK cUusELEMENT = new VELMÄRK();
                        // Each character copies the text settings of the element at the cursor
                        // position and overrides only the font name. Inserting at i + j keeps the
                        // string's order: with i = 4 and two characters, the first goes to index
                        // 4, the second to 5, and the old element moves to 6.
                        cUusELEMENT.m_KIRI = ((VKIRI)cELEMENT.m_KIRI.Clone());
                        cUusELEMENT.m_KIRI.m_strKirjatüüp = arrKirjatüübid[j];
                        cUusELEMENT.m_sMärk = strSümbolid[j];

                        cUusELEMENT.ArvutaSuurus(m_nSuum);

                        m_arrELEMENT.Insert(i + j, cUusELEMENT);

                        m_nKursor++;
                        m_nShiftKursor = m_nKursor;
                    }

                    ReastaSuurenda(new Point(0, 0), m_cVaade.ClientSize.Width, false);
                    Värskenda(true, true, false, false);

                    break;
                }
                else
                {
                    nPositsioon++;

                    if (cELEMENT.GetType() == typeof(VELASTE))
                    {
                        if ((cELEMENT as VELASTE).LisaSümbolid(strSümbolid, arrKirjatüübid, ref nPositsioon, m_nSuum, ref m_nKursor, ref m_nShiftKursor) == true)
                        {
                            ReastaSuurenda(new Point(0, 0), m_cVaade.ClientSize.Width, false);
                            Värskenda(true, true, false, false);

                            break;
                        }
                    }
                    else if (cELEMENT.GetType() == typeof(VELJUUR))
                    {
                        if ((cELEMENT as VELJUUR).LisaSümbolid(strSümbolid, arrKirjatüübid, ref nPositsioon, m_nSuum, ref m_nKursor, ref m_nShiftKursor) == true)
                        {
                            ReastaSuurenda(new Point(0, 0), m_cVaade.ClientSize.Width, false);
                            Värskenda(true, true, false, false);

                            break;
                        }
                    }
                    else if (cELEMENT.GetType() == typeof(VELMURD))
                    {
                        if ((cELEMENT as VELMURD).LisaSümbolid(strSümbolid, arrKirjatüübid, ref nPositsioon, m_nSuum, ref m_nKursor, ref m_nShiftKursor) == true)
                        {
                            ReastaSuurenda(new Point(0, 0), m_cVaade.ClientSize.Width, false);
                            Värskenda(true, true, false, false);

                            break;
                        }
                    }
                    else if (cELEMENT.GetType() == typeof(VELRUUTJUUR))
                    {
                        if ((cELEMENT as VELRUUTJUUR).LisaSümbolid(strSümbolid, arrKirjatüübid, ref nPositsioon, m_nSuum, ref m_nKursor, ref m_nShiftKursor) == true)
                        {
                            ReastaSuurenda(new Point(0, 0), m_cVaade.ClientSize.Width, false);
                            Värskenda(true, true, false, false);

                            break;
                        }
                    }
                    else if (cELEMENT.GetType() == typeof(VELSULG))
                    {
                        if ((cELEMENT as VELSULG).LisaSümbolid(strSümbolid, arrKirjatüübid, ref nPositsioon, m_nSuum, ref m_nKursor, ref m_nShiftKursor) == true)
                        {
                            ReastaSuurenda(new Point(0, 0), m_cVaade.ClientSize.Width, false);
                            Värskenda(true, true, false, false);

                            break;
                        }
                    }
                }
            }
        }

        #endregion
        #region VALEMIÜMBRISE MEETODID...

        /// <summary>
        /// Resize and Layout both rerun Küljenda.
        /// </summary>
        private void ValemÜmbris_Resize(object sender, EventArgs e)
        {
            Küljenda();
        }
        private void ValemÜmbris_Layout(object sender, LayoutEventArgs e)
        {
            Küljenda();
        }
        /// <summary>
        /// Gives the view the client area minus one vertical scrollbar width on the right and one
        /// horizontal scrollbar height at the bottom, and puts the bars along those two edges. It
        /// then recreates the offscreen buffer at the view's new size.
        /// </summary>
        private void Küljenda()
        {
            Size cSuurus = ClientSize;
            int nHoriKerimisribaKõrgus = SystemInformation.HorizontalScrollBarHeight;
            int nVertKerimisribaLaius = SystemInformation.VerticalScrollBarWidth;

            m_cVaade.SetBounds(0, 0, cSuurus.Width - nVertKerimisribaLaius, cSuurus.Height - nHoriKerimisribaKõrgus);
            m_cHoriKerimisriba.SetBounds(0, cSuurus.Height - nHoriKerimisribaKõrgus, cSuurus.Width - nVertKerimisribaLaius, nHoriKerimisribaKõrgus);
            m_cVertKerimisriba.SetBounds(cSuurus.Width - nVertKerimisribaLaius, 0, nVertKerimisribaLaius, cSuurus.Height  - nHoriKerimisribaKõrgus);

            // The Bitmap constructor rejects a zero width or height, hence this guard. The old
            // bitmap and Graphics are disposed before they are replaced.
            if (m_cVaade.ClientSize.Width > 0 && m_cVaade.ClientSize.Height > 0)
            {
                m_bmGraafika.Dispose();
                m_bmGraafika = new Bitmap(m_cVaade.ClientSize.Width, m_cVaade.ClientSize.Height);

                m_gGraafika.Dispose();
                m_gGraafika = Graphics.FromImage(m_bmGraafika);
            }
        }
        /// <summary>
        /// Shared refresh after any change. The flags choose whether the scroll ranges are
        /// recomputed and whether the cursor element is scrolled into view. The anchor is kept when
        /// bBlokeeriKursor or bShiftSees is true; otherwise m_nShiftKursor is reset to m_nKursor.
        /// It always repaints. When a form owns the control, it also passes the element at the
        /// selection start to that form's bars.
        /// </summary>
        private void Värskenda(bool bSätiKerimisribad, bool bNäitaKursor, bool bBlokeeriKursor, bool bShiftSees)
        {
            if(bBlokeeriKursor == false && bShiftSees == false)
            {
                m_nShiftKursor = m_nKursor;
            }

            Size cAknaSuurus = m_cVaade.ClientSize;

            if (bSätiKerimisribad == true)
            {
                if (cAknaSuurus.Width != 0 && m_cSuurus.Width > cAknaSuurus.Width)
                {
                    m_cHoriKerimisriba.Minimum = 0;
                    // A WinForms scrollbar can be scrolled by the user only up to Maximum -
                    // LargeChange + 1, so adding LargeChange makes the reachable range about equal
                    // to the overflow. Example: content 800 wide, view 500, LargeChange 10:
                    // Maximum is 310 and the last reachable value is 301.
                    m_cHoriKerimisriba.Maximum = m_cSuurus.Width - cAknaSuurus.Width + m_cHoriKerimisriba.LargeChange;
                }
                else
                {
                    // When the formula fits, or the view has zero size, both ends are 0 and the
                    // bar has no range.
                    m_cHoriKerimisriba.Minimum = 0;
                    m_cHoriKerimisriba.Maximum = 0;
                }

                if (cAknaSuurus.Height != 0 && m_cSuurus.Height > cAknaSuurus.Height)
                {
                    m_cVertKerimisriba.Minimum = 0;
                    m_cVertKerimisriba.Maximum = m_cSuurus.Height - cAknaSuurus.Height + m_cVertKerimisriba.LargeChange;
                }
                else
                {
                    m_cVertKerimisriba.Minimum = 0;
                    m_cVertKerimisriba.Maximum = 0;
                }
            }

            if (bNäitaKursor == true)
            {
                VELEMENT cKursorilEElement = TooElement(m_nKursor);
                // TooElement returns null when the cursor position has no element, and then no
                // scrolling is done.
                if (cKursorilEElement != null)
                {
                    Rectangle rcPositsioon = new Rectangle(cKursorilEElement.m_ptPositsioon, cKursorilEElement.m_cSuurus);
                    // Scrolls just enough to bring the cursor element's rectangle into view. If
                    // the element lies before the view, the view moves to its left or top edge; if
                    // it extends past the view, the view moves to its right or bottom edge.
                    // Example: element at X 600 with width 20, view width 500, Value 0: 620 - 0 >
                    // 500, so Value becomes 120. A Value outside Minimum..Maximum throws, and the
                    // empty catch then leaves the remaining bar as it was.
                    try
                    {
                        int nxPos = m_cHoriKerimisriba.Value;

                        if (nxPos > rcPositsioon.Left)
                        {
                            nxPos = rcPositsioon.Left;
                        }
                        if (rcPositsioon.Right - nxPos > cAknaSuurus.Width)
                        {
                            nxPos = rcPositsioon.Right - cAknaSuurus.Width;
                        }

                        m_cHoriKerimisriba.Value = nxPos;

                        int nyPos = m_cVertKerimisriba.Value;
                        if (nyPos > rcPositsioon.Top)
                        {
                            nyPos = rcPositsioon.Top;
                        }
                        if (rcPositsioon.Bottom - nyPos > cAknaSuurus.Height)
                        {
                            nyPos = rcPositsioon.Bottom - cAknaSuurus.Height;
                        }

                        m_cVertKerimisriba.Value = nyPos;
                    }
                    catch { }
                }
            }

            // The formula is painted into the buffer first and the finished image is copied to the
            // view in one DrawImage, so the view never shows a half-drawn frame.
            Joonista(m_gGraafika);

            Graphics g = m_cVaade.CreateGraphics();
            g.DrawImage(m_bmGraafika, new Point(0, 0));
            g.Dispose();

            if (FindForm() != null)
            {
                Ülesanne cForm = FindForm() as Ülesanne;
                // The form's bars show the element at the selection start, whichever end the
                // cursor is at.
                int nKursMuutuja = (m_nKursor < m_nShiftKursor) ? (m_nKursor) : (m_nShiftKursor);
                VELEMENT cElement = TooElement(nKursMuutuja);
                cForm.m_cRaam.MuudaVormingRiba(cElement);
            }

            if (FindForm() != null)
            {
                (FindForm() as Ülesanne).m_cRaam.SätiRibadMenüü();
            }
        }
        /// <summary>
        /// Draws the formula with GDI on the device context of g. SetWindowOrgEx moves the logical
        /// origin to the two scroll values, so elements keep their layout coordinates and still
        /// appear scrolled. The background fill runs from 0,0 to the view size plus the scroll
        /// offset, which covers the visible window in logical units. VELMÄRK and VELENTER are drawn
        /// here; the nested types draw themselves and their inner positions and are given the
        /// selection bounds and the cursor.
        /// </summary>
        public void Joonista(Graphics g)
        {
            IntPtr hdc = g.GetHdc();
            WIN32.SetWindowOrgEx(hdc, m_cHoriKerimisriba.Value, m_cVertKerimisriba.Value, IntPtr.Zero);

            IntPtr hgbr = WIN32.CreateSolidBrush(ColorTranslator.ToWin32(SystemColors.Window));
            WIN32.RECT uRect = new WIN32.RECT(new Rectangle(0, 0, m_cVaade.ClientSize.Width + m_cHoriKerimisriba.Value, m_cVaade.ClientSize.Height + m_cVertKerimisriba.Value));
            WIN32.FillRect(hdc, ref uRect, hgbr);
            WIN32.DeleteObject(hgbr);

            // The same rectangle becomes a region selected into the DC. It is passed to the
            // element draw calls, and after the loop the clip is cleared and the region deleted.
            IntPtr hgn = WIN32.CreateRectRgn(uRect.Left, uRect.Top, uRect.Right, uRect.Bottom);

            WIN32.SelectObject(hdc, hgn);

            int nValdKursor1 = (m_nKursor < m_nShiftKursor) ? (m_nKursor) : (m_nShiftKursor);
            int nValdKursor2 = (m_nKursor > m_nShiftKursor) ? (m_nKursor) : (m_nShiftKursor);

            int nPositsioon = 0;

            for (int j = 0; j < m_arrELEMENT.Count; j++)
            {
                VELEMENT cELEMENT = m_arrELEMENT[j];

                // A position is drawn selected when it lies in [start, end). With start 2 and end
                // 4, positions 2 and 3 are selected.
                bool bValitud = false;
                if (nPositsioon >= nValdKursor1 && nPositsioon < nValdKursor2)
                {
                    bValitud = true;
                }

                if (cELEMENT.GetType() == typeof(VELMÄRK))
                {
                    (cELEMENT as VELMÄRK).Joonista(hdc, bValitud, m_nSuum, hgn);
                }
                else if (cELEMENT.GetType() == typeof(VELENTER))
                {
                    (cELEMENT as VELENTER).Joonista(hdc, bValitud);
                }

                // The caret is a vertical bar two pixels wide at the left edge of the element at
                // the cursor, as tall as that element. The old pen is selected back before the new
                // one is deleted, because GDI should not delete an object that is still selected.
                if (nPositsioon == m_nKursor)
                {
                    Point ptüAlgus = new Point(cELEMENT.m_ptPositsioon.X, cELEMENT.m_ptPositsioon.Y);

                    IntPtr hpen = WIN32.CreatePen(WIN32.PenStyle.PS_SOLID, 1, (uint)ColorTranslator.ToWin32(Color.FromArgb(32, 32, 32)));
                    IntPtr hpeno = WIN32.SelectObject(hdc, hpen);

                    WIN32.MoveToEx(hdc, ptüAlgus.X, ptüAlgus.Y, IntPtr.Zero);
                    WIN32.LineTo(hdc, ptüAlgus.X, ptüAlgus.Y + cELEMENT.m_cSuurus.Height);

                    WIN32.MoveToEx(hdc, ptüAlgus.X + 1, ptüAlgus.Y, IntPtr.Zero);
                    WIN32.LineTo(hdc, ptüAlgus.X + 1, ptüAlgus.Y + cELEMENT.m_cSuurus.Height);

                    WIN32.SelectObject(hdc, hpeno);
                    WIN32.DeleteObject(hpen);
                }
                // The counter steps past the top-level element before the nested types number
                // their inner positions from the next value.
                nPositsioon++;

                if (cELEMENT.GetType() == typeof(VELASTE))
                {
                    (cELEMENT as VELASTE).Joonista(hdc, ref nPositsioon, m_nSuum, nValdKursor1, nValdKursor2, m_nKursor, hgn);
                }
                else if (cELEMENT.GetType() == typeof(VELJUUR))
                {
                    (cELEMENT as VELJUUR).Joonista(hdc, ref nPositsioon, m_nSuum, nValdKursor1, nValdKursor2, m_nKursor, hgn);
                }
                else if (cELEMENT.GetType() == typeof(VELMURD))
                {
                    (cELEMENT as VELMURD).Joonista(hdc, ref nPositsioon, m_nSuum, nValdKursor1, nValdKursor2, m_nKursor, hgn);
                }
                else if (cELEMENT.GetType() == typeof(VELRUUTJUUR))
                {
                    (cELEMENT as VELRUUTJUUR).Joonista(hdc, ref nPositsioon, m_nSuum, nValdKursor1, nValdKursor2, m_nKursor, hgn);
                }
                else if (cELEMENT.GetType() == typeof(VELSULG))
                {
                    (cELEMENT as VELSULG).Joonista(hdc, ref nPositsioon, m_nSuum, nValdKursor1, nValdKursor2, m_nKursor, hgn);
                }
            }

            // The clip is cleared, the region freed and the DC released before the caller uses the
            // Graphics again; the DrawImage in Värskenda depends on that release.
            WIN32.SelectClipRgn(hdc, IntPtr.Zero);
            WIN32.DeleteObject(hgn);

            g.ReleaseHdc();
        }
        /// <summary>
        /// Loads a formula by cloning each element of arrELEMENT according to its exact type; types
        /// not in this list are skipped. The scale is replaced, cursor and anchor go to 0, and all
        /// undo and redo history is cleared. The vertical range is reset, and the layout is rebuilt
        /// with text sizes recomputed at the new scale. The refresh does not scroll to the cursor.
        /// </summary>
        public void Säti(List<VELEMENT> arrELEMENT, int nSuum)
        {
            m_nSuum = nSuum;
            m_nKursor = 0;
            m_nShiftKursor = 0;

            m_cVertKerimisriba.Minimum = 0;
            m_cVertKerimisriba.Maximum = 0;

            m_arrELEMENT.Clear();
            m_arrTAGASIVÕTMAmiinus.Clear();
            m_arrTAGASIVÕTMApluss.Clear();
            m_arrUUESTITEGEMAmiinus.Clear();
            m_arrUUESTITEGEMApluss.Clear();

            for (int i = 0; i < arrELEMENT.Count; i++)
            {
                VELEMENT cELEMENT = arrELEMENT[i];

                if (cELEMENT.GetType() == typeof(VELMÄRK))
                {
                    VELMÄRK cUusELEMENT = (VELMÄRK)((cELEMENT as VELMÄRK).Clone());
                    m_arrELEMENT.Add((VELEMENT)cUusELEMENT);
                }
                else if (cELEMENT.GetType() == typeof(VELENTER))
                {
                    VELENTER cUusELEMENT = (VELENTER)((cELEMENT as VELENTER).Clone());
                    m_arrELEMENT.Add((VELEMENT)cUusELEMENT);
                }
                else if (cELEMENT.GetType() == typeof(VELASTE))
                {
                    VELASTE cUusELEMENT = (VELASTE)((cELEMENT as VELASTE).Clone());
                    m_arrELEMENT.Add((VELEMENT)cUusELEMENT);
                }
                else if (cELEMENT.GetType() == typeof(VELJUUR))
                {
                    VELJUUR cUusELEMENT = (VELJUUR)((cELEMENT as VELJUUR).Clone());
                    m_arrELEMENT.Add((VELEMENT)cUusELEMENT);
                }
                else if (cELEMENT.GetType() == typeof(VELMURD))
                {
                    VELMURD cUusELEMENT = (VELMURD)((cELEMENT as VELMURD).Clone());
                    m_arrELEMENT.Add((VELEMENT)cUusELEMENT);
                }
                else if (cELEMENT.GetType() == typeof(VELRUUTJUUR))
                {
                    VELRUUTJUUR cUusELEMENT = (VELRUUTJUUR)((cELEMENT as VELRUUTJUUR).Clone());
                    m_arrELEMENT.Add((VELEMENT)cUusELEMENT);
                }
                else if (cELEMENT.GetType() == typeof(VELSULG))
                {
                    VELSULG cUusELEMENT = (VELSULG)((cELEMENT as VELSULG).Clone());
                    m_arrELEMENT.Add((VELEMENT)cUusELEMENT);
                }
            }

            ReastaSuurenda(new Point(0, 0), m_cVaade.ClientSize.Width, true);
            Värskenda(true, false, false, false);
        }
        /// <summary>
        /// Adds the VELENTER the list starts with, sized as the only element. It is laid out with
        /// window width 0, which is harmless because a row always keeps its first element.
        /// </summary>
        private void LooEnter()
        {
            VELENTER cELEMENT = new VELENTER();
            cELEMENT.ArvutaSuurus(m_nSuum, true);

            m_arrELEMENT.Add(cELEMENT);

            ReastaSuurenda(new Point(0, 0), 0, false);
            Värskenda(true, true, false, false);
        }
        /// <summary>
        /// Sizes every top-level element and wraps them into rows no wider than nAknaLaius, storing
        /// each element's position and the total size in m_cSuurus. The first pass sizes each
        /// element, recomputing VELMÄRK text only when bArvutaTekstiSuurus is true and sizing
        /// VELMURD with baseline 0. The highest top-level VELMURD baseline found next feeds a
        /// second sizing pass over the nested types. The last pass fills rows greedily and lays out
        /// each finished row with Reasta.
        /// </summary>
        private void ReastaSuurenda(Point ptPositsioon, int nAknaLaius, bool bArvutaTekstiSuurus)
        {
            #region KÕIGE KOKKU SUUR SUURUSE ARVUTAMISE OSA...

            Size si = new Size(0, 0);

            for (int refIteraator = 0; refIteraator < m_arrELEMENT.Count; refIteraator++)
            {
                VELEMENT _cEL = m_arrELEMENT[refIteraator];

                if (_cEL.GetType() == typeof(VELMÄRK))
                {
                    VELMÄRK cELEMENT = _cEL as VELMÄRK;
                    if (bArvutaTekstiSuurus == true)
                    {
                        cELEMENT.ArvutaSuurus(m_nSuum);
                    }

                    si.Width += cELEMENT.m_cSuurus.Width;
                    if (si.Height < cELEMENT.m_cSuurus.Height) { si.Height = cELEMENT.m_cSuurus.Height; }
                }
                else if (_cEL.GetType() == typeof(VELENTER))
                {
                    VELENTER cELEMENT = _cEL as VELENTER;
                    // VELENTER is resized on every layout and told whether it is the list's only
                    // element.
                    cELEMENT.ArvutaSuurus(m_nSuum, (m_arrELEMENT.Count == 1));

                    si.Width += cELEMENT.m_cSuurus.Width;
                    if (si.Height < cELEMENT.m_cSuurus.Height) { si.Height = cELEMENT.m_cSuurus.Height; }
                }
                else if (_cEL.GetType() == typeof(VELASTE))
                {
                    VELASTE cELEMENT = _cEL as VELASTE;
                    cELEMENT.ArvutaTekstigaSuurus(m_nSuum, bArvutaTekstiSuurus);

                    si.Width += cELEMENT.m_cSuurus.Width;
                    if (si.Height < cELEMENT.m_cSuurus.Height) { si.Height = cELEMENT.m_cSuurus.Height; }
                }
                else if (_cEL.GetType() == typeof(VELJUUR))
                {
                    VELJUUR cELEMENT = _cEL as VELJUUR;
                    cELEMENT.ArvutaTekstigaSuurus(m_nSuum, bArvutaTekstiSuurus);

                    si.Width += cELEMENT.m_cSuurus.Width;
                    if (si.Height < cELEMENT.m_cSuurus.Height) { si.Height = cELEMENT.m_cSuurus.Height; }
                }
                else if (_cEL.GetType() == typeof(VELMURD))
                {
                    VELMURD cELEMENT = _cEL as VELMURD;
                    cELEMENT.ArvutaTekstigaSuurus(m_nSuum, 0, bArvutaTekstiSuurus);

                    si.Width += cELEMENT.m_cSuurus.Width;
                    if (si.Height < cELEMENT.m_cSuurus.Height) { si.Height = cELEMENT.m_cSuurus.Height; }
                }
                else if (_cEL.GetType() == typeof(VELRUUTJUUR))
                {
                    VELRUUTJUUR cELEMENT = _cEL as VELRUUTJUUR;
                    cELEMENT.ArvutaTekstigaSuurus(m_nSuum, bArvutaTekstiSuurus);

                    si.Width += cELEMENT.m_cSuurus.Width;
                    if (si.Height < cELEMENT.m_cSuurus.Height) { si.Height = cELEMENT.m_cSuurus.Height; }
                }
                else if (_cEL.GetType() == typeof(VELSULG))
                {
                    VELSULG cELEMENT = _cEL as VELSULG;
                    cELEMENT.ArvutaTekstigaSuurus(m_nSuum, bArvutaTekstiSuurus);

                    si.Width += cELEMENT.m_cSuurus.Width;
                    if (si.Height < cELEMENT.m_cSuurus.Height) { si.Height = cELEMENT.m_cSuurus.Height; }
                }
            }

            // Highest m_nBaasJoon among the top-level VELMURD elements, or 0 when there is none.
            // The second pass gives it to every VELMURD.
            int nPealmineBaasJoon = 0;
            for (int i = 0; i < m_arrELEMENT.Count; i++)
            {
                VELEMENT cELEMENT = m_arrELEMENT[i];

                if (cELEMENT.GetType() == typeof(VELMURD))
                {
                    VELMURD cMURD = cELEMENT as VELMURD;
                    if (nPealmineBaasJoon < cMURD.m_nBaasJoon)
                    {
                        nPealmineBaasJoon = cMURD.m_nBaasJoon;
                    }
                }
            }

            #endregion

            #region TEKSTI SUURUSE ARVUTAMINE...

            si = new Size(0, 0);

            for (int refIteraator = 0; refIteraator < m_arrELEMENT.Count; refIteraator++)
            {
                VELEMENT _cEL = m_arrELEMENT[refIteraator];

                if (_cEL.GetType() == typeof(VELMÄRK))
                {
                    VELMÄRK cELEMENT = _cEL as VELMÄRK;

                    si.Width += cELEMENT.m_cSuurus.Width;
                    if (si.Height < cELEMENT.m_cSuurus.Height) { si.Height = cELEMENT.m_cSuurus.Height; }
                }
                else if (_cEL.GetType() == typeof(VELENTER))
                {
                    VELENTER cELEMENT = _cEL as VELENTER;

                    si.Width += cELEMENT.m_cSuurus.Width;
                    if (si.Height < cELEMENT.m_cSuurus.Height) { si.Height = cELEMENT.m_cSuurus.Height; }
                }
                else if (_cEL.GetType() == typeof(VELASTE))
                {
                    VELASTE cELEMENT = _cEL as VELASTE;
                    cELEMENT.ArvutaTekstigaSuurus(m_nSuum, bArvutaTekstiSuurus);

                    si.Width += cELEMENT.m_cSuurus.Width;
                    if (si.Height < cELEMENT.m_cSuurus.Height) { si.Height = cELEMENT.m_cSuurus.Height; }
                }
                else if (_cEL.GetType() == typeof(VELJUUR))
                {
                    VELJUUR cELEMENT = _cEL as VELJUUR;
                    cELEMENT.ArvutaTekstigaSuurus(m_nSuum, bArvutaTekstiSuurus);

                    si.Width += cELEMENT.m_cSuurus.Width;
                    if (si.Height < cELEMENT.m_cSuurus.Height) { si.Height = cELEMENT.m_cSuurus.Height; }
                }
                else if (_cEL.GetType() == typeof(VELMURD))
                {
                    VELMURD cELEMENT = _cEL as VELMURD;
                    // Only VELMURD receives the shared baseline; the other nested types are sized
                    // again with the same arguments as in the first pass.
                    cELEMENT.ArvutaTekstigaSuurus(m_nSuum, nPealmineBaasJoon, bArvutaTekstiSuurus);

                    si.Width += cELEMENT.m_cSuurus.Width;
                    if (si.Height < cELEMENT.m_cSuurus.Height) { si.Height = cELEMENT.m_cSuurus.Height; }
                }
                else if (_cEL.GetType() == typeof(VELRUUTJUUR))
                {
                    VELRUUTJUUR cELEMENT = _cEL as VELRUUTJUUR;
                    cELEMENT.ArvutaTekstigaSuurus(m_nSuum, bArvutaTekstiSuurus);

                    si.Width += cELEMENT.m_cSuurus.Width;
                    if (si.Height < cELEMENT.m_cSuurus.Height) { si.Height = cELEMENT.m_cSuurus.Height; }
                }
                else if (_cEL.GetType() == typeof(VELSULG))
                {
                    VELSULG cELEMENT = _cEL as VELSULG;
                    cELEMENT.ArvutaTekstigaSuurus(m_nSuum, bArvutaTekstiSuurus);

                    si.Width += cELEMENT.m_cSuurus.Width;
                    if (si.Height < cELEMENT.m_cSuurus.Height) { si.Height = cELEMENT.m_cSuurus.Height; }
                }
            }

            #endregion

            #region KIRJELEMENTIDE RIDADE SUURUSE OSA...

            int nRidaLaius = 0;
            int nRidaKõrgus = 0;
            int nRidaAlg = 0;

            Size cSuurus = new Size(0, 0);
            for (int refBetween = 0; refBetween < m_arrELEMENT.Count; refBetween++)
            {
                VELEMENT cELEMENT = m_arrELEMENT[refBetween];

                // A row ends when the next element would push it past the window width, but only
                // once the row already holds an element, so an element wider than the window still
                // gets a row of its own. Example: width 100 and element widths 40, 40, 40: the
                // third gives 80 + 40 = 120 > 100 and starts row two.
                if (refBetween > nRidaAlg && nRidaLaius + cELEMENT.m_cSuurus.Width > nAknaLaius)
                {
                    // Reasta receives the row's first and last index, the row's top y (start plus
                    // the height used so far) and the tallest height in the row as the baseline.
                    Reasta(nRidaAlg, refBetween - 1, ptPositsioon.X, ptPositsioon.Y + cSuurus.Height, nRidaKõrgus);

                    if (cSuurus.Width < nRidaLaius)
                    {
                        cSuurus.Width = nRidaLaius;
                    }

                    cSuurus.Height += nRidaKõrgus;
                    // Rows are separated by 3 * m_nSuum / 100 pixels. No gap is added after the
                    // last row.
                    cSuurus.Height += (3 * m_nSuum) / 100;

                    nRidaAlg = refBetween;
                    nRidaLaius = 0;
                    nRidaKõrgus = 0;
                }

                if (nRidaKõrgus < cELEMENT.m_cSuurus.Height)
                {
                    nRidaKõrgus = cELEMENT.m_cSuurus.Height;
                }

                nRidaLaius += cELEMENT.m_cSuurus.Width;
            }
            // The loop closes a row only when an element overflows, so the final row is laid out
            // here.
            Reasta(nRidaAlg, m_arrELEMENT.Count - 1, ptPositsioon.X, ptPositsioon.Y + cSuurus.Height, nRidaKõrgus);

            if (cSuurus.Width < nRidaLaius)
            {
                cSuurus.Width = nRidaLaius;
            }

            cSuurus.Height += nRidaKõrgus;

            #endregion

            #region VALEMI SUURUSE MÄÄRAMINE...

            // The total width is the widest row and the height is the sum of the rows and gaps;
            // Värskenda turns this into the scroll ranges.
            m_cSuurus = cSuurus;

            #endregion
        }
        /// <summary>
        /// Places elements nRidaAlg..nRidaVg from left to right, starting at nxPos, and sets each Y
        /// against a shared baseline. Without a VELMURD in the row, the baseline is the row height
        /// passed in.
        /// </summary>
        private void Reasta(int nRidaAlg, int nRidaVg, int nxPos, int nyPos, int nBaasJoon)
        {
            #region KÕIGE PEALMISE BAASJOONE LEIDMINE...

            int nPealmineBaasJoon = 0;
            for (int i = nRidaAlg; i <= nRidaVg; i++)
            {
                VELEMENT cELEMENT = m_arrELEMENT[i];

                if (cELEMENT.GetType() == typeof(VELMURD))
                {
                    VELMURD cMURD = cELEMENT as VELMURD;
                    if (nPealmineBaasJoon < cMURD.m_nBaasJoon)
                    {
                        nPealmineBaasJoon = cMURD.m_nBaasJoon;
                    }
                }
            }

            // nJärg is the divisor applied to heights. With 1, elements sit on the bottom of the
            // row and +, -, *, / and = are centred in its height. With 2, each VELMÄRK and
            // VELENTER is centred on the highest VELMURD baseline.
            int nJärg = 1;
            if (nPealmineBaasJoon != 0)
            {
                nBaasJoon = nPealmineBaasJoon;
                nJärg = 2;
            }

            #endregion

            int x = nxPos;
            int y = nyPos;

            for (int i = nRidaAlg; i <= nRidaVg; i++)
            {
                VELEMENT cELEMENT = m_arrELEMENT[i];

                if (cELEMENT.GetType() == typeof(VELMÄRK))
                {
                    VELMÄRK cMÄRK = cELEMENT as VELMÄRK;
                    cMÄRK.m_ptPositsioon.X = x;
                    if (nJärg == 1)
                    {
                        if (cMÄRK.m_sMärk == '+' || cMÄRK.m_sMärk == '-' || cMÄRK.m_sMärk == '*' || cMÄRK.m_sMärk == '/' || cMÄRK.m_sMärk == '=')
                        {
                            // Example: row height 30 and a '+' of height 20 give Y = y + 5. A
                            // digit of height 20 in the same row gets Y = y + 10, so its bottom is
                            // on the row bottom.
                            cMÄRK.m_ptPositsioon.Y = y + ((nBaasJoon - cMÄRK.m_cSuurus.Height) / 2);
                        }
                        else
                        {
                            cMÄRK.m_ptPositsioon.Y = y + (nBaasJoon - (cMÄRK.m_cSuurus.Height / nJärg));
                        }
                    }
                    else
                    {
                        // Example: baseline 30 and height 20 give Y = y + 20, so the element spans
                        // y + 20 to y + 40 and its middle sits on the baseline.
                        cMÄRK.m_ptPositsioon.Y = y + (nBaasJoon - (cMÄRK.m_cSuurus.Height / nJärg));
                    }

                    // x grows by each element's width, so the elements sit edge to edge with no
                    // spacing.
                    x += cMÄRK.m_cSuurus.Width;
                }
                else if (cELEMENT.GetType() == typeof(VELENTER))
                {
                    VELENTER cENTER = cELEMENT as VELENTER;
                    cENTER.m_ptPositsioon.X = x;
                    cENTER.m_ptPositsioon.Y = y + (nBaasJoon - (cENTER.m_cSuurus.Height / nJärg));

                    x += cENTER.m_cSuurus.Width;
                }
                else if (cELEMENT.GetType() == typeof(VELASTE))
                {
                    VELASTE cASTE = cELEMENT as VELASTE;
                    cASTE.m_ptPositsioon.X = x;
                    // A nested type aligns its own m_nBaasJoon, halved when nJärg is 2, with the
                    // row baseline. Its Reasta runs only after its position is set.
                    cASTE.m_ptPositsioon.Y = y + (nBaasJoon - (cASTE.m_nBaasJoon / nJärg));
                    cASTE.Reasta(m_nSuum);

                    x += cASTE.m_cSuurus.Width;
                }
                else if (cELEMENT.GetType() == typeof(VELJUUR))
                {
                    VELJUUR cJUUR = cELEMENT as VELJUUR;
                    cJUUR.m_ptPositsioon.X = x;
                    cJUUR.m_ptPositsioon.Y = y + (nBaasJoon - (cJUUR.m_nBaasJoon / nJärg));
                    cJUUR.Reasta(m_nSuum);

                    x += cJUUR.m_cSuurus.Width;
                }
                else if (cELEMENT.GetType() == typeof(VELMURD))
                {
                    VELMURD cMURD = cELEMENT as VELMURD;
                    cMURD.m_ptPositsioon.X = x;
                    // VELMURD's baseline is not divided by nJärg, so it meets the row baseline
                    // exactly.
                    cMURD.m_ptPositsioon.Y = y + (nBaasJoon - (cMURD.m_nBaasJoon));
                    cMURD.Reasta(m_nSuum);

                    x += cMURD.m_cSuurus.Width;
                }
                else if (cELEMENT.GetType() == typeof(VELRUUTJUUR))
                {
                    VELRUUTJUUR cRUUTJUUR = cELEMENT as VELRUUTJUUR;
                    cRUUTJUUR.m_ptPositsioon.X = x;
                    cRUUTJUUR.m_ptPositsioon.Y = y + (nBaasJoon - (cRUUTJUUR.m_nBaasJoon / nJärg));
                    cRUUTJUUR.Reasta(m_nSuum);

                    x += cRUUTJUUR.m_cSuurus.Width;
                }
                else if (cELEMENT.GetType() == typeof(VELSULG))
                {
                    VELSULG cSULG = cELEMENT as VELSULG;
                    cSULG.m_ptPositsioon.X = x;
                    cSULG.m_ptPositsioon.Y = y + (nBaasJoon - (cSULG.m_nBaasJoon / nJärg));
                    cSULG.Reasta(m_nSuum);

                    x += cSULG.m_cSuurus.Width;
                }
            }
        }
        /// <summary>
        /// Counts all flat positions: one per top-level element plus whatever each nested type
        /// adds. Example: three characters and the trailing VELENTER give 4, so the cursor ranges
        /// from 0 to 3.
        /// </summary>
        private int TooMaksKursor()
        {
            int nPositsioon = 0;
            for (int i = 0; i < m_arrELEMENT.Count; i++)
            {
                VELEMENT cELEMENT = m_arrELEMENT[i];

                if (cELEMENT.GetType() == typeof(VELASTE))
                {
                    (cELEMENT as VELASTE).TooMaksKursor(ref nPositsioon);
                }
                else if (cELEMENT.GetType() == typeof(VELJUUR))
                {
                    (cELEMENT as VELJUUR).TooMaksKursor(ref nPositsioon);
                }
                else if (cELEMENT.GetType() == typeof(VELMURD))
                {
                    (cELEMENT as VELMURD).TooMaksKursor(ref nPositsioon);
                }
                else if (cELEMENT.GetType() == typeof(VELRUUTJUUR))
                {
                    (cELEMENT as VELRUUTJUUR).TooMaksKursor(ref nPositsioon);
                }
                else if (cELEMENT.GetType() == typeof(VELSULG))
                {
                    (cELEMENT as VELSULG).TooMaksKursor(ref nPositsioon);
                }

                nPositsioon++;
            }

            return (nPositsioon);
        }
        /// <summary>
        /// Maps a point in the view to a flat position. The point is first shifted by the scroll
        /// values into layout coordinates. VELMÄRK and VELENTER are hit-tested by their rectangles,
        /// and the nested types test their own contents. Returns -1 when nothing contains the
        /// point, which callers treat as "do not move".
        /// </summary>
        private int TooKursorPunktist(Point ptPunkt)
        {
            int nTagastusKursor = -1;

            Point ptKerimine = new Point(m_cHoriKerimisriba.Value, m_cVertKerimisriba.Value);
            ptPunkt.Offset(ptKerimine);

            int nKursor = 0;
            for (int i = 0; i < m_arrELEMENT.Count; i++)
            {
                VELEMENT cELEMENT = m_arrELEMENT[i];

                if (cELEMENT.GetType() == typeof(VELMÄRK) || cELEMENT.GetType() == typeof(VELENTER))
                {
                    Rectangle rcPositsioon = new Rectangle(cELEMENT.m_ptPositsioon, cELEMENT.m_cSuurus);
                    if (rcPositsioon.Contains(ptPunkt) == true)
                    {
                        return (nKursor);
                    }
                }

                // As in the other walks, the counter steps past the element before a nested type
                // numbers its inner positions.
                nKursor++;

                if (cELEMENT.GetType() == typeof(VELASTE))
                {
                    if ((cELEMENT as VELASTE).TooKursorPunktist(ref nKursor, ptPunkt, ref nTagastusKursor) == true)
                    {
                        return (nTagastusKursor);
                    }
                }
                else if (cELEMENT.GetType() == typeof(VELJUUR))
                {
                    if ((cELEMENT as VELJUUR).TooKursorPunktist(ref nKursor, ptPunkt, ref nTagastusKursor) == true)
                    {
                        return (nTagastusKursor);
                    }
                }
                else if (cELEMENT.GetType() == typeof(VELMURD))
                {
                    if ((cELEMENT as VELMURD).TooKursorPunktist(ref nKursor, ptPunkt, ref nTagastusKursor) == true)
                    {
                        return (nTagastusKursor);
                    }
                }
                else if (cELEMENT.GetType() == typeof(VELRUUTJUUR))
                {
                    if ((cELEMENT as VELRUUTJUUR).TooKursorPunktist(ref nKursor, ptPunkt, ref nTagastusKursor) == true)
                    {
                        return (nTagastusKursor);
                    }
                }
                else if (cELEMENT.GetType() == typeof(VELSULG))
                {
                    if ((cELEMENT as VELSULG).TooKursorPunktist(ref nKursor, ptPunkt, ref nTagastusKursor) == true)
                    {
                        return (nTagastusKursor);
                    }
                }
            }

            return (nTagastusKursor);
        }
        /// <summary>
        /// A left click sets the cursor: with Shift held the anchor stays, so the selection
        /// extends; otherwise the selection collapses at the click. A right click moves the cursor
        /// only when it lands outside the current selection, so a click inside it leaves the
        /// selection unchanged.
        /// </summary>
        public void HiirAlla(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                Point pt = e.Location;
                int nÜrik = TooKursorPunktist(pt);
                if (nÜrik != -1)
                {
                    if (((ModifierKeys & Keys.Shift) == Keys.Shift))
                    {
                        m_nKursor = nÜrik;
                        Värskenda(false, true, false, true);
                    }
                    else
                    {
                        m_nKursor = nÜrik;
                        m_nShiftKursor = nÜrik;
                        Värskenda(false, true, false, false);
                    }
                }
            }
            else if (e.Button == MouseButtons.Right)
            {
                int nKursMuutuja1 = (m_nKursor < m_nShiftKursor) ? (m_nKursor) : (m_nShiftKursor);
                int nKursMuutuja2 = (m_nKursor > m_nShiftKursor) ? (m_nKursor) : (m_nShiftKursor);

                Point pt = e.Location;
                int nÜrik = TooKursorPunktist(pt);
                if (nÜrik != -1)
                {
                    // The end bound counts as inside here, so a right click on the position just
                    // after the selection also keeps it.
                    if (nÜrik < nKursMuutuja1 || nÜrik > nKursMuutuja2)
                    {
                        m_nKursor = nÜrik;
                        m_nShiftKursor = m_nKursor;
                        Värskenda(false, true, true, false);
                    }
                }
            }
        }
        /// <summary>
        /// While the left button is held, each move puts the cursor under the pointer and keeps the
        /// anchor, so dragging builds a selection. The I-beam pointer is set on every move.
        /// </summary>
        public void HiirLiiguta(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                Point pt = e.Location;
                int nÜrik = TooKursorPunktist(pt);
                if (nÜrik != -1)
                {
                    m_nKursor = nÜrik;
                    Värskenda(false, true, false, true);
                }
            }

            Cursor = Cursors.IBeam;
        }
        /// <summary>
        /// Removes the element at flat position nKursor and refreshes. Opening the typing group
        /// first puts the deletion into the same undo entry as nearby typing.
        /// </summary>
        private void KustutaElement(int nKursor)
        {
            AlustaKirjutamist();

            int nPositsioon = 0;

            for (int i = 0; i < m_arrELEMENT.Count; i++)
            {
                VELEMENT cELEMENT = m_arrELEMENT[i];

                // The last top-level element is never removed, so the list cannot become empty.
                if (nPositsioon == nKursor && i != m_arrELEMENT.Count - 1)
                {
                    m_arrELEMENT.RemoveAt(i);

                    ReastaSuurenda(new Point(0, 0), m_cVaade.ClientSize.Width, false);

                    // After a removal the layout is rebuilt and m_nKursor is clamped to
                    // TooMaksKursor() - 1. Example: four positions, cursor 3, and one removal
                    // leave three positions, so the cursor becomes 2.
                    int nMKursor = TooMaksKursor();
                    if (m_nKursor > nMKursor - 1)
                    {
                        m_nKursor = nMKursor - 1;
                    }

                    Värskenda(true, true, false, false);

                    break;
                }

                nPositsioon++;

                if (cELEMENT.GetType() == typeof(VELASTE))
                {
                    // A nested type returns true when it removed something from its own contents;
                    // the same relayout, clamp and repaint follow.
                    if ((cELEMENT as VELASTE).KustutaElement(ref nPositsioon, nKursor) == true)
                    {
                        ReastaSuurenda(new Point(0, 0), m_cVaade.ClientSize.Width, false);

                        int nMKursor = TooMaksKursor();
                        if (m_nKursor > nMKursor - 1)
                        {
                            m_nKursor = nMKursor - 1;
                        }

                        Värskenda(true, true, false, false);

                        break;
                    }
                }
                else if (cELEMENT.GetType() == typeof(VELJUUR))
                {
                    if ((cELEMENT as VELJUUR).KustutaElement(ref nPositsioon, nKursor) == true)
                    {
                        ReastaSuurenda(new Point(0, 0), m_cVaade.ClientSize.Width, false);

                        int nMKursor = TooMaksKursor();
                        if (m_nKursor > nMKursor - 1)
                        {
                            m_nKursor = nMKursor - 1;
                        }

                        Värskenda(true, true, false, false);

                        break;
                    }
                }
                else if (cELEMENT.GetType() == typeof(VELMURD))
                {
                    if ((cELEMENT as VELMURD).KustutaElement(ref nPositsioon, nKursor) == true)
                    {
                        ReastaSuurenda(new Point(0, 0), m_cVaade.ClientSize.Width, false);

                        int nMKursor = TooMaksKursor();
                        if (m_nKursor > nMKursor - 1)
                        {
                            m_nKursor = nMKursor - 1;
                        }

                        Värskenda(true, true, false, false);

                        break;
                    }
                }
                else if (cELEMENT.GetType() == typeof(VELRUUTJUUR))
                {
                    if ((cELEMENT as VELRUUTJUUR).KustutaElement(ref nPositsioon, nKursor) == true)
                    {
                        ReastaSuurenda(new Point(0, 0), m_cVaade.ClientSize.Width, false);

                        int nMKursor = TooMaksKursor();
                        if (m_nKursor > nMKursor - 1)
                        {
                            m_nKursor = nMKursor - 1;
                        }

                        Värskenda(true, true, false, false);

                        break;
                    }
                }
                else if (cELEMENT.GetType() == typeof(VELSULG))
                {
                    if ((cELEMENT as VELSULG).KustutaElement(ref nPositsioon, nKursor) == true)
                    {
                        ReastaSuurenda(new Point(0, 0), m_cVaade.ClientSize.Width, false);

                        int nMKursor = TooMaksKursor();
                        if (m_nKursor > nMKursor - 1)
                        {
                            m_nKursor = nMKursor - 1;
                        }

                        Värskenda(true, true, false, false);

                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Same search and removal as KustutaElement, but without relayout, clamp or repaint. It
        /// returns whether anything was removed, so KustutaValitudElemendid can batch several
        /// removals.
        /// </summary>
        private bool KustutaElementValitud(int nKursor)
        {
            AlustaKirjutamist();

            int nPositsioon = 0;

            for (int i = 0; i < m_arrELEMENT.Count; i++)
            {
                VELEMENT cELEMENT = m_arrELEMENT[i];

                if (nPositsioon == nKursor && i != m_arrELEMENT.Count - 1)
                {
                    m_arrELEMENT.RemoveAt(i);

                    return (true);
                }

                nPositsioon++;

                if (cELEMENT.GetType() == typeof(VELASTE))
                {
                    if ((cELEMENT as VELASTE).KustutaElement(ref nPositsioon, nKursor) == true)
                    {
                        return (true);
                    }
                }
                else if (cELEMENT.GetType() == typeof(VELJUUR))
                {
                    if ((cELEMENT as VELJUUR).KustutaElement(ref nPositsioon, nKursor) == true)
                    {
                        return (true);
                    }
                }
                else if (cELEMENT.GetType() == typeof(VELMURD))
                {
                    if ((cELEMENT as VELMURD).KustutaElement(ref nPositsioon, nKursor) == true)
                    {
                        return (true);
                    }
                }
                else if (cELEMENT.GetType() == typeof(VELRUUTJUUR))
                {
                    if ((cELEMENT as VELRUUTJUUR).KustutaElement(ref nPositsioon, nKursor) == true)
                    {
                        return (true);
                    }
                }
                else if (cELEMENT.GetType() == typeof(VELSULG))
                {
                    if ((cELEMENT as VELSULG).KustutaElement(ref nPositsioon, nKursor) == true)
                    {
                        return (true);
                    }
                }
            }

            return (false);
        }
        /// <summary>
        /// Finds the element at a flat position, at the top level or nested. cTagastus stays null
        /// unless an element is found, so a position past the end gives null.
        /// </summary>
        public VELEMENT TooElement(int nKursor)
        {
            VELEMENT cTagastus = null;

            int nPositsioon = 0;
            for (int i = 0; i < m_arrELEMENT.Count; i++)
            {
                VELEMENT cELEMENT = m_arrELEMENT[i];

                if (nPositsioon == nKursor)
                {
                    return (cELEMENT);
                }

                nPositsioon++;

                if (cELEMENT.GetType() == typeof(VELASTE))
                {
                    if ((cELEMENT as VELASTE).TooElement(ref nPositsioon, nKursor, ref cTagastus) == true)
                    {
                        return (cTagastus);
                    }
                }
                else if (cELEMENT.GetType() == typeof(VELJUUR))
                {
                    if ((cELEMENT as VELJUUR).TooElement(ref nPositsioon, nKursor, ref cTagastus) == true)
                    {
                        return (cTagastus);
                    }
                }
                else if (cELEMENT.GetType() == typeof(VELMURD))
                {
                    if ((cELEMENT as VELMURD).TooElement(ref nPositsioon, nKursor, ref cTagastus) == true)
                    {
                        return (cTagastus);
                    }
                }
                else if (cELEMENT.GetType() == typeof(VELRUUTJUUR))
                {
                    if ((cELEMENT as VELRUUTJUUR).TooElement(ref nPositsioon, nKursor, ref cTagastus) == true)
                    {
                        return (cTagastus);
                    }
                }
                else if (cELEMENT.GetType() == typeof(VELSULG))
                {
                    if ((cELEMENT as VELSULG).TooElement(ref nPositsioon, nKursor, ref cTagastus) == true)
                    {
                        return (cTagastus);
                    }
                }
            }

            return (cTagastus);
        }
        /// <summary>
        /// Applies one format change to every element whose flat position is in [n1, n2), both
        /// top-level and nested. An empty range changes nothing.
        /// </summary>
        private void VormindaElement(VVORMING vorming, int n1, int n2)
        {
            int nPositsioon = 0;

            for (int i = 0; i < m_arrELEMENT.Count; i++)
            {
                VELEMENT cELEMANT = m_arrELEMENT[i];

                if (nPositsioon >= n1 && nPositsioon < n2)
                {
                    switch (vorming.m_TÜÜP)
                    {
                        case VVORMING.VTÜÜP.Kirjatüüp:
                            cELEMANT.m_KIRI.m_strKirjatüüp = vorming.m_oVäärtus.ToString();
                            break;
                        case VVORMING.VTÜÜP.Suurus:
                            // Values arrive as objects and are turned back into their types
                            // through ToString and Parse. A size must therefore be an integer or
                            // its string form, a flag a bool, and a colour the Win32 integer as a
                            // string.
                            cELEMANT.m_KIRI.m_nSuurus = int.Parse(vorming.m_oVäärtus.ToString());
                            break;
                        case VVORMING.VTÜÜP.Paks:
                            cELEMANT.m_KIRI.m_bPaks = bool.Parse(vorming.m_oVäärtus.ToString());
                            break;
                        case VVORMING.VTÜÜP.Kaldkiri:
                            cELEMANT.m_KIRI.m_bKaldkiri = bool.Parse(vorming.m_oVäärtus.ToString());
                            break;
                        case VVORMING.VTÜÜP.Allakriipsutama:
                            cELEMANT.m_KIRI.m_bAllakriipsutatud = bool.Parse(vorming.m_oVäärtus.ToString());
                            break;
                        case VVORMING.VTÜÜP.Läbikriipsutama:
                            cELEMANT.m_KIRI.m_bLäbikriipsutatud = bool.Parse(vorming.m_oVäärtus.ToString());
                            break;
                        case VVORMING.VTÜÜP.Ülaindeks:
                            cELEMANT.m_KIRI.m_bÜlaindeks = bool.Parse(vorming.m_oVäärtus.ToString());
                            // Superscript and subscript exclude each other: turning one on clears
                            // the other, while turning one off leaves the other unchanged.
                            if (cELEMANT.m_KIRI.m_bÜlaindeks == true)
                            {
                                cELEMANT.m_KIRI.m_bAlaindeks = false;
                            }
                            break;
                        case VVORMING.VTÜÜP.Alaindeks:
                            cELEMANT.m_KIRI.m_bAlaindeks = bool.Parse(vorming.m_oVäärtus.ToString());
                            if (cELEMANT.m_KIRI.m_bAlaindeks == true)
                            {
                                cELEMANT.m_KIRI.m_bÜlaindeks = false;
                            }
                            break;
                        case VVORMING.VTÜÜP.Kirjavärv:
                            cELEMANT.m_KIRI.m_clKirjavärv = ColorTranslator.FromWin32(int.Parse(vorming.m_oVäärtus.ToString()));
                            break;
                        case VVORMING.VTÜÜP.Kiri:
                            // Kiri replaces all text settings at once through VKIRI.Säti with the
                            // given ELEMENTKIRI.
                            cELEMANT.m_KIRI.Säti(vorming.m_oVäärtus as ELEMENTKIRI);
                            break;
                    }
                }

                nPositsioon++;

                if (cELEMANT.GetType() == typeof(VELASTE))
                {
                    (cELEMANT as VELASTE).VormindaElement(ref nPositsioon, n1, n2, vorming);
                }
                else if (cELEMANT.GetType() == typeof(VELJUUR))
                {
                    (cELEMANT as VELJUUR).VormindaElement(ref nPositsioon, n1, n2, vorming);
                }
                else if (cELEMANT.GetType() == typeof(VELMURD))
                {
                    (cELEMANT as VELMURD).VormindaElement(ref nPositsioon, n1, n2, vorming);
                }
                else if (cELEMANT.GetType() == typeof(VELRUUTJUUR))
                {
                    (cELEMANT as VELRUUTJUUR).VormindaElement(ref nPositsioon, n1, n2, vorming);
                }
                else if (cELEMANT.GetType() == typeof(VELSULG))
                {
                    (cELEMANT as VELSULG).VormindaElement(ref nPositsioon, n1, n2, vorming);
                }
            }
        }

        #endregion
        #region VORMINDAMISE MEETODID...

        /// <summary>
        /// Opens a colour picker as a drop-down at ptAsukoht relative to cJuhtija, preset to the
        /// colour of the element at the selection start. The chosen colour is applied by
        /// CValijaKirjavärv_ValitudKlikkida. Margins and padding are zeroed so the drop-down is no
        /// larger than the picker.
        /// </summary>
        public void VormingKirjavärv(Point ptAsukoht, Control cJuhtija)
        {
            int nKursMuutuja = (m_nKursor < m_nShiftKursor) ? (m_nKursor) : (m_nShiftKursor);
            VELEMENT cELEMENT = TooElement(nKursMuutuja);

            VärviValija cValija = new VärviValija(cELEMENT.m_KIRI.m_clKirjavärv);
            cValija.ValitudKlikkida += new ValitudKlikkidaSündmus(CValijaKirjavärv_ValitudKlikkida);

            ToolStripDropDown cTDD = new ToolStripDropDown();
            cTDD.Margin = Padding.Empty;
            cTDD.Padding = Padding.Empty;

            ToolStripControlHost cTSCH = new ToolStripControlHost(cValija);
            cTSCH.Margin = Padding.Empty;
            cTSCH.Padding = Padding.Empty;

            cTDD.Items.Add(cTSCH);
            cTDD.Show(cJuhtija, ptAsukoht);

            cValija.Focus();
        }
        /// <summary>
        /// Applies the chosen colour to the selection as a Win32 colour string. It relayouts
        /// without recomputing VELMÄRK text sizes, keeps the selection with the block flag and
        /// gives focus back to this control.
        /// </summary>
        private void CValijaKirjavärv_ValitudKlikkida(Color cl)
        {
            int nKursMuutuja = (m_nKursor < m_nShiftKursor) ? (m_nKursor) : (m_nShiftKursor);
            VELEMENT cELEMENT = TooElement(nKursMuutuja);
            nKursMuutuja = (m_nKursor < m_nShiftKursor) ? (m_nKursor) : (m_nShiftKursor);
            int nKursMuutuja2 = (m_nKursor > m_nShiftKursor) ? (m_nKursor) : (m_nShiftKursor);

            VVORMING cVORMING = new VVORMING();
            cVORMING.m_TÜÜP = VVORMING.VTÜÜP.Kirjavärv;
            cVORMING.m_oVäärtus = ColorTranslator.ToWin32(cl).ToString();

            VormindaElement(cVORMING, nKursMuutuja, nKursMuutuja2);

            ReastaSuurenda(new Point(0, 0), m_cVaade.ClientSize.Width, false);
            Värskenda(true, true, true, false);

            Focus();
        }
        /// <summary>
        /// Sets the font name on the selection between a before and an after snapshot, then
        /// relayouts with text sizes recomputed.
        /// </summary>
        public void VormingKirjatüüp(string strKirjatüüp)
        {
            Focus();

            KoopiaMiinus("Vormindamine");

            int nKursMuutuja = (m_nKursor < m_nShiftKursor) ? (m_nKursor) : (m_nShiftKursor);
            VELEMENT cELEMENT = TooElement(nKursMuutuja);
            nKursMuutuja = (m_nKursor < m_nShiftKursor) ? (m_nKursor) : (m_nShiftKursor);
            int nKursMuutuja2 = (m_nKursor > m_nShiftKursor) ? (m_nKursor) : (m_nShiftKursor);
            
            VVORMING cVORMING = new VVORMING();
            cVORMING.m_TÜÜP = VVORMING.VTÜÜP.Kirjatüüp;
            cVORMING.m_oVäärtus = strKirjatüüp;

            VormindaElement(cVORMING, nKursMuutuja, nKursMuutuja2);

            ReastaSuurenda(new Point(0, 0), m_cVaade.ClientSize.Width, true);
            Värskenda(true, true, true, false);

            KoopiaPluss("Vormindamine");
        }
        /// <summary>
        /// Accepts sizes from 1 to 1200; a value outside that range shows a message and changes
        /// nothing. The try covers the whole operation, so a non-numeric string, or any exception
        /// in the formatting steps, shows the same catch message.
        /// </summary>
        public void VormingSuurus(string strSuurus)
        {
            try
            {
                int nSuurus = int.Parse(strSuurus);
                if (nSuurus < 1 || nSuurus > 1200)
                {
                    MessageBox.Show(@"Kirjasuurus 1 - 1200!");
                }
                else
                {
                    Focus();

                    KoopiaMiinus("Vormindamine");
                    
                    int nKursMuutuja = (m_nKursor < m_nShiftKursor) ? (m_nKursor) : (m_nShiftKursor);
                    VELEMENT cELEMENT = TooElement(nKursMuutuja);
                    nKursMuutuja = (m_nKursor < m_nShiftKursor) ? (m_nKursor) : (m_nShiftKursor);
                    int nKursMuutuja2 = (m_nKursor > m_nShiftKursor) ? (m_nKursor) : (m_nShiftKursor);

                    VVORMING cVORMING = new VVORMING();
                    cVORMING.m_TÜÜP = VVORMING.VTÜÜP.Suurus;
                    cVORMING.m_oVäärtus = strSuurus;

                    VormindaElement(cVORMING, nKursMuutuja, nKursMuutuja2);

                    ReastaSuurenda(new Point(0, 0), m_cVaade.ClientSize.Width, true);
                    Värskenda(true, true, true, false);

                    KoopiaPluss("Vormindamine");
                }
            }
            catch
            {
                MessageBox.Show(@"Täisarv reguleerib!");
            }
        }
        /// <summary>
        /// Each toggle reads its flag from the element at the selection start and gives every
        /// selected element the opposite value. Example: first selected element on, the rest off,
        /// so all end up off. The same rule holds for the toggles below.
        /// </summary>
        public void VormingÜlaindeks()
        {
            KoopiaMiinus("Vormindamine");
            
            int nKursMuutuja = (m_nKursor < m_nShiftKursor) ? (m_nKursor) : (m_nShiftKursor);
            VELEMENT cELEMENT = TooElement(nKursMuutuja);
            nKursMuutuja = (m_nKursor < m_nShiftKursor) ? (m_nKursor) : (m_nShiftKursor);
            int nKursMuutuja2 = (m_nKursor > m_nShiftKursor) ? (m_nKursor) : (m_nShiftKursor);

            VVORMING cVORMING = new VVORMING();
            cVORMING.m_TÜÜP = VVORMING.VTÜÜP.Ülaindeks;
            cVORMING.m_oVäärtus = !(cELEMENT.m_KIRI.m_bÜlaindeks);

            VormindaElement(cVORMING, nKursMuutuja, nKursMuutuja2);

            ReastaSuurenda(new Point(0, 0), m_cVaade.ClientSize.Width, true);
            Värskenda(true, true, true, false);

            KoopiaPluss("Vormindamine");
        }
        public void VormingAlaindeks()
        {
            KoopiaMiinus("Vormindamine");
            
            int nKursMuutuja = (m_nKursor < m_nShiftKursor) ? (m_nKursor) : (m_nShiftKursor);
            VELEMENT cELEMENT = TooElement(nKursMuutuja);
            nKursMuutuja = (m_nKursor < m_nShiftKursor) ? (m_nKursor) : (m_nShiftKursor);
            int nKursMuutuja2 = (m_nKursor > m_nShiftKursor) ? (m_nKursor) : (m_nShiftKursor);

            VVORMING cVORMING = new VVORMING();
            cVORMING.m_TÜÜP = VVORMING.VTÜÜP.Alaindeks;
            cVORMING.m_oVäärtus = !(cELEMENT.m_KIRI.m_bAlaindeks);

            VormindaElement(cVORMING, nKursMuutuja, nKursMuutuja2);

            ReastaSuurenda(new Point(0, 0), m_cVaade.ClientSize.Width, true);
            Värskenda(true, true, true, false);

            KoopiaPluss("Vormindamine");
        }
        public void VormingLäbikriipsutama()
        {
            KoopiaMiinus("Vormindamine");
            
            int nKursMuutuja = (m_nKursor < m_nShiftKursor) ? (m_nKursor) : (m_nShiftKursor);
            VELEMENT cELEMENT = TooElement(nKursMuutuja);
            nKursMuutuja = (m_nKursor < m_nShiftKursor) ? (m_nKursor) : (m_nShiftKursor);
            int nKursMuutuja2 = (m_nKursor > m_nShiftKursor) ? (m_nKursor) : (m_nShiftKursor);

            VVORMING cVORMING = new VVORMING();
            cVORMING.m_TÜÜP = VVORMING.VTÜÜP.Läbikriipsutama;
            cVORMING.m_oVäärtus = !(cELEMENT.m_KIRI.m_bLäbikriipsutatud);

            VormindaElement(cVORMING, nKursMuutuja, nKursMuutuja2);

            ReastaSuurenda(new Point(0, 0), m_cVaade.ClientSize.Width, true);
            Värskenda(true, true, true, false);

            KoopiaPluss("Vormindamine");
        }
        public void VormingAllakriipsutama()
        {
            KoopiaMiinus("Vormindamine");
            
            int nKursMuutuja = (m_nKursor < m_nShiftKursor) ? (m_nKursor) : (m_nShiftKursor);
            VELEMENT cELEMENT = TooElement(nKursMuutuja);
            nKursMuutuja = (m_nKursor < m_nShiftKursor) ? (m_nKursor) : (m_nShiftKursor);
            int nKursMuutuja2 = (m_nKursor > m_nShiftKursor) ? (m_nKursor) : (m_nShiftKursor);

            VVORMING cVORMING = new VVORMING();
            cVORMING.m_TÜÜP = VVORMING.VTÜÜP.Allakriipsutama;
            cVORMING.m_oVäärtus = !(cELEMENT.m_KIRI.m_bAllakriipsutatud);

            VormindaElement(cVORMING, nKursMuutuja, nKursMuutuja2);

            ReastaSuurenda(new Point(0, 0), m_cVaade.ClientSize.Width, true);
            Värskenda(true, true, true, false);

            KoopiaPluss("Vormindamine");
        }
        public void VormingKaldkiri()
        {
            KoopiaMiinus("Vormindamine");
            
            int nKursMuutuja = (m_nKursor < m_nShiftKursor) ? (m_nKursor) : (m_nShiftKursor);
            VELEMENT cELEMENT = TooElement(nKursMuutuja);
            nKursMuutuja = (m_nKursor < m_nShiftKursor) ? (m_nKursor) : (m_nShiftKursor);
            int nKursMuutuja2 = (m_nKursor > m_nShiftKursor) ? (m_nKursor) : (m_nShiftKursor);

            VVORMING cVORMING = new VVORMING();
            cVORMING.m_TÜÜP = VVORMING.VTÜÜP.Kaldkiri;
            cVORMING.m_oVäärtus = !(cELEMENT.m_KIRI.m_bKaldkiri);

            VormindaElement(cVORMING, nKursMuutuja, nKursMuutuja2);

            ReastaSuurenda(new Point(0, 0), m_cVaade.ClientSize.Width, true);
            Värskenda(true, true, true, false);

            KoopiaPluss("Vormindamine");
        }
        public void VormingPaks()
        {
            KoopiaMiinus("Vormindamine");
            
            int nKursMuutuja = (m_nKursor < m_nShiftKursor) ? (m_nKursor) : (m_nShiftKursor);
            VELEMENT cELEMENT = TooElement(nKursMuutuja);
            nKursMuutuja = (m_nKursor < m_nShiftKursor) ? (m_nKursor) : (m_nShiftKursor);
            int nKursMuutuja2 = (m_nKursor > m_nShiftKursor) ? (m_nKursor) : (m_nShiftKursor);

            VVORMING cVORMING = new VVORMING();
            cVORMING.m_TÜÜP = VVORMING.VTÜÜP.Paks;
            cVORMING.m_oVäärtus = !(cELEMENT.m_KIRI.m_bPaks);

            VormindaElement(cVORMING, nKursMuutuja, nKursMuutuja2);

            ReastaSuurenda(new Point(0, 0), m_cVaade.ClientSize.Width, true);
            Värskenda(true, true, true, false);

            KoopiaPluss("Vormindamine");
        }
        /// <summary>
        /// Replaces all text settings of the selection with UusKiri, then gives focus back to this
        /// control.
        /// </summary>
        public void VormingKiri(ELEMENTKIRI UusKiri)
        {
            KoopiaMiinus("Vormindamine");
            
            int nKursMuutuja = (m_nKursor < m_nShiftKursor) ? (m_nKursor) : (m_nShiftKursor);
            VELEMENT cELEMENT = TooElement(nKursMuutuja);
            nKursMuutuja = (m_nKursor < m_nShiftKursor) ? (m_nKursor) : (m_nShiftKursor);
            int nKursMuutuja2 = (m_nKursor > m_nShiftKursor) ? (m_nKursor) : (m_nShiftKursor);

            VVORMING cVORMING = new VVORMING();
            cVORMING.m_TÜÜP = VVORMING.VTÜÜP.Kiri;
            cVORMING.m_oVäärtus = UusKiri;

            VormindaElement(cVORMING, nKursMuutuja, nKursMuutuja2);

            ReastaSuurenda(new Point(0, 0), m_cVaade.ClientSize.Width, true);
            Värskenda(true, true, true, false);

            KoopiaPluss("Vormindamine");
            Focus();
        }

        /// <summary>
        /// Returns the element at the selection start, or null when that position has no element.
        /// </summary>
        public VELEMENT TooValitudElement()
        {
            int nKursMuutuja = (m_nKursor < m_nShiftKursor) ? (m_nKursor) : (m_nShiftKursor);
            VELEMENT cELEMENT = TooElement(nKursMuutuja);

            return (cELEMENT);
        }

        #endregion
        #region KOOPIA MEETODID...

        /// <summary>
        /// Stores the after snapshot of an edit together with the cursor and anchor, dropping the
        /// oldest entry at the cap. It then asks the owning form to refresh its bars.
        /// </summary>
        private void KoopiaPluss(string strTegevus)
        {
            if (m_arrTAGASIVÕTMApluss.Count == m_nMaksKoopia)
            {
                m_arrTAGASIVÕTMApluss.RemoveAt(0);
            }

            VKOOPIA cKoopia = new VKOOPIA();
            cKoopia.LisaKoopia(strTegevus, m_arrELEMENT, m_nKursor, m_nShiftKursor);
            m_arrTAGASIVÕTMApluss.Add(cKoopia);

            if (FindForm() != null)
            {
                (FindForm() as Ülesanne).m_cRaam.SätiRibadMenüü();
            }
        }
        /// <summary>
        /// Stores the before snapshot of an edit. Any open typing group is closed first, so that
        /// group gets its after snapshot before this one starts. The redo lists are emptied because
        /// a new edit ends the redo chain.
        /// </summary>
        private void KoopiaMiinus(string strTegevus)
        {
            LõpetaKirjutamine();

            m_arrUUESTITEGEMAmiinus.Clear();
            m_arrUUESTITEGEMApluss.Clear();

            if (m_arrTAGASIVÕTMAmiinus.Count == m_nMaksKoopia)
            {
                m_arrTAGASIVÕTMAmiinus.RemoveAt(0);
            }

            VKOOPIA cKoopia = new VKOOPIA();
            cKoopia.LisaKoopia(strTegevus, m_arrELEMENT, m_nKursor, m_nShiftKursor);
            m_arrTAGASIVÕTMAmiinus.Add(cKoopia);
        }
        /// <summary>
        /// Undoes the latest edit when an after snapshot exists. The latest after and before
        /// snapshots are copied onto the redo lists, the formula and cursor pair are restored from
        /// the before snapshot, and both undo entries are removed. Any open typing group is closed
        /// first, so the typing just done is what gets undone.
        /// </summary>
        public void TagasiVõtma()
        {
            LõpetaKirjutamine();

            if (m_arrTAGASIVÕTMApluss.Count > 0)
            {
                if (m_arrUUESTITEGEMApluss.Count == m_nMaksKoopia)
                {
                    m_arrUUESTITEGEMApluss.RemoveAt(0);
                }

                VKOOPIA cKoopia = new VKOOPIA();
                cKoopia.LisaKoopia(m_arrTAGASIVÕTMApluss.Last());

                m_arrUUESTITEGEMApluss.Add(cKoopia);

                if (m_arrUUESTITEGEMAmiinus.Count == m_nMaksKoopia)
                {
                    m_arrUUESTITEGEMAmiinus.RemoveAt(0);
                }

                cKoopia = new VKOOPIA();
                cKoopia.LisaKoopia(m_arrTAGASIVÕTMAmiinus.Last());

                m_arrUUESTITEGEMAmiinus.Add(cKoopia);

                // The restore must come after the copies onto the redo lists and before the two
                // entries are removed, because it reads the last before snapshot.
                m_arrTAGASIVÕTMAmiinus.Last().SätiKoopiast(m_arrELEMENT, ref m_nKursor, ref m_nShiftKursor);

                m_arrTAGASIVÕTMApluss.RemoveAt(m_arrTAGASIVÕTMApluss.Count - 1);
                m_arrTAGASIVÕTMAmiinus.RemoveAt(m_arrTAGASIVÕTMAmiinus.Count - 1);

                ReastaSuurenda(new Point(0, 0), m_cVaade.ClientSize.Width, true);
                Värskenda(true, true, false, false);

                Focus();
            }
        }
        /// <summary>
        /// Mirrors TagasiVõtma: moves the latest redo pair back onto the undo lists and restores
        /// the formula and cursor pair from the redo after snapshot.
        /// </summary>
        public void UuestiTegema()
        {
            LõpetaKirjutamine();

            if (m_arrUUESTITEGEMApluss.Count > 0)
            {
                if (m_arrTAGASIVÕTMApluss.Count == m_nMaksKoopia)
                {
                    m_arrTAGASIVÕTMApluss.RemoveAt(0);
                }

                VKOOPIA cKoopia = new VKOOPIA();
                cKoopia.LisaKoopia(m_arrUUESTITEGEMApluss.Last());

                m_arrTAGASIVÕTMApluss.Add(cKoopia);

                if (m_arrTAGASIVÕTMAmiinus.Count == m_nMaksKoopia)
                {
                    m_arrTAGASIVÕTMAmiinus.RemoveAt(0);
                }

                cKoopia = new VKOOPIA();
                cKoopia.LisaKoopia(m_arrUUESTITEGEMAmiinus.Last());

                m_arrTAGASIVÕTMAmiinus.Add(cKoopia);

                m_arrUUESTITEGEMApluss.Last().SätiKoopiast(m_arrELEMENT, ref m_nKursor, ref m_nShiftKursor);

                m_arrUUESTITEGEMApluss.RemoveAt(m_arrUUESTITEGEMApluss.Count - 1);
                m_arrUUESTITEGEMAmiinus.RemoveAt(m_arrUUESTITEGEMAmiinus.Count - 1);

                ReastaSuurenda(new Point(0, 0), m_cVaade.ClientSize.Width, true);
                Värskenda(true, true, false, false);

                Focus();
            }
        }

        #endregion
        #region REDIGEERIMISE MEETODID...

        /// <summary>
        /// Opens the font dialog with the text settings of the selection start and, on OK, applies
        /// the result through VormingKiri. The dialog is disposed in both cases.
        /// </summary>
        public void VormindaFont()
        {            
            ELEMENTKIRI cKiri = new ELEMENTKIRI();
            ElementFont cElementFont = new ElementFont(TooValitudElement().m_KIRI.TooElementKiri());
            if (cElementFont.ShowDialog() == DialogResult.OK)
            {
                VormingKiri(cElementFont.UusKiri);
            }
            cElementFont.Dispose();
        }
        /// <summary>
        /// Lowers the size of the selection start by one and applies that size to the whole
        /// selection, stopping at 1. VormingSuurendaFont below raises it the same way, up to 1200.
        /// Example: first selected size 12 and others 20: all become 11.
        /// </summary>
        public void VormingVähendaFont()
        {
            int nKursMuutuja = (m_nKursor < m_nShiftKursor) ? (m_nKursor) : (m_nShiftKursor);
            VELEMENT cKiriFont = TooElement(nKursMuutuja);
            nKursMuutuja = (m_nKursor < m_nShiftKursor) ? (m_nKursor) : (m_nShiftKursor);
            int nKursMuutuja2 = (m_nKursor > m_nShiftKursor) ? (m_nKursor) : (m_nShiftKursor);

            int nSuurus = cKiriFont.m_KIRI.m_nSuurus;
            if (nSuurus > 1)
            {
                nSuurus--;                
                KoopiaMiinus("Vormindamine");

                VVORMING cVORMING = new VVORMING();
                cVORMING.m_TÜÜP = VVORMING.VTÜÜP.Suurus;
                cVORMING.m_oVäärtus = nSuurus.ToString();

                VormindaElement(cVORMING, nKursMuutuja, nKursMuutuja2);

                ReastaSuurenda(new Point(0, 0), m_cVaade.ClientSize.Width, true);
                Värskenda(true, true, true, false);

                KoopiaPluss("Vormindamine");
            }
        }
        public void VormingSuurendaFont()
        {
            int nKursMuutuja = (m_nKursor < m_nShiftKursor) ? (m_nKursor) : (m_nShiftKursor);
            VELEMENT cKiriFont = TooElement(nKursMuutuja);
            nKursMuutuja = (m_nKursor < m_nShiftKursor) ? (m_nKursor) : (m_nShiftKursor);
            int nKursMuutuja2 = (m_nKursor > m_nShiftKursor) ? (m_nKursor) : (m_nShiftKursor);

            int nSuurus = cKiriFont.m_KIRI.m_nSuurus;
            if (nSuurus < 1200)
            {
                nSuurus++;
                KoopiaMiinus("Vormindamine");

                VVORMING cVORMING = new VVORMING();
                cVORMING.m_TÜÜP = VVORMING.VTÜÜP.Suurus;
                cVORMING.m_oVäärtus = nSuurus.ToString();

                VormindaElement(cVORMING, nKursMuutuja, nKursMuutuja2);

                ReastaSuurenda(new Point(0, 0), m_cVaade.ClientSize.Width, true);
                Värskenda(true, true, true, false);

                KoopiaPluss("Vormindamine");
            }
        }
        /// <summary>
        /// Cut copies the selected characters and then removes the selection. The removal opens a
        /// typing group, which gives it its undo entry.
        /// </summary>
        public void RedigeeriLõika()
        {
            RedigeeriKopeeri();
            KustutaValitudElemendid();
        }
        /// <summary>
        /// Copies only the VELMÄRK characters inside the selection, with nested characters gathered
        /// by each nested type, as plain text. The clipboard is cleared first and set only when the
        /// result is non-empty, because Clipboard.SetText rejects an empty string.
        /// </summary>
        public void RedigeeriKopeeri()
        {
            int nKursMuutuja1 = (m_nKursor < m_nShiftKursor) ? (m_nKursor) : (m_nShiftKursor);
            int nKursMuutuja2 = (m_nKursor > m_nShiftKursor) ? (m_nKursor) : (m_nShiftKursor);

            string strKopeeritud = "";

            int nPositsioon = 0;
            for (int i = 0; i < m_arrELEMENT.Count; i++)
            {
                VELEMENT cELEMENT = m_arrELEMENT[i];

                if (nPositsioon >= nKursMuutuja1 && nPositsioon < nKursMuutuja2)
                {
                    if (cELEMENT.GetType() == typeof(VELMÄRK))
                    {
                        strKopeeritud += (cELEMENT as VELMÄRK).m_sMärk.ToString();
                    }
                }

                nPositsioon++;

                if (cELEMENT.GetType() == typeof(VELASTE))
                {
                    (cELEMENT as VELASTE).RedigeeriKopeeri(ref nPositsioon, nKursMuutuja1, nKursMuutuja2, ref strKopeeritud);
                }
                else if (cELEMENT.GetType() == typeof(VELJUUR))
                {
                    (cELEMENT as VELJUUR).RedigeeriKopeeri(ref nPositsioon, nKursMuutuja1, nKursMuutuja2, ref strKopeeritud);
                }
                else if (cELEMENT.GetType() == typeof(VELMURD))
                {
                    (cELEMENT as VELMURD).RedigeeriKopeeri(ref nPositsioon, nKursMuutuja1, nKursMuutuja2, ref strKopeeritud);
                }
                else if (cELEMENT.GetType() == typeof(VELRUUTJUUR))
                {
                    (cELEMENT as VELRUUTJUUR).RedigeeriKopeeri(ref nPositsioon, nKursMuutuja1, nKursMuutuja2, ref strKopeeritud);
                }
                else if (cELEMENT.GetType() == typeof(VELSULG))
                {
                    (cELEMENT as VELSULG).RedigeeriKopeeri(ref nPositsioon, nKursMuutuja1, nKursMuutuja2, ref strKopeeritud);
                }
            }

            Clipboard.Clear();
            if (strKopeeritud.Length > 0)
            {
                Clipboard.SetText(strKopeeritud);
            }
        }
        /// <summary>
        /// Pastes clipboard text as characters at the cursor, between a before and an after
        /// snapshot. Codes below 32, including line breaks and tabs, are skipped. Each character is
        /// inserted without relayout, and one layout and repaint follow the loop.
        /// </summary>
        public void RedigeeriKleebi()
        {
            if (Clipboard.ContainsText() == true)
            {
                KoopiaMiinus("Kleepimine");

                string sKleebi = Clipboard.GetText();
                for (int i = 0; i < sKleebi.Length; i++)
                {
                    if (((int)sKleebi[i]) >= 32)
                    {
                        VELMÄRK cMÄRK = new VELMÄRK();
                        cMÄRK.m_sMärk = sKleebi[i];

                        LisaElementUuendamata(cMÄRK);
                    }
                }

                ReastaSuurenda(new Point(0, 0), m_cVaade.ClientSize.Width, false);
                Värskenda(true, true, false, false);

                KoopiaPluss("Kleepimine");
            }
        }
        /// <summary>
        /// LisaElement without the relayout and repaint; callers must run ReastaSuurenda and
        /// Värskenda afterwards. The selection removal at the start only acts on the first call of
        /// a batch, since each insert collapses the selection.
        /// </summary>
        private void LisaElementUuendamata(VELEMENT UusElement)
        {
            KustutaValitudElemendid();

            int nPositsioon = 0;

            for (int i = 0; i < m_arrELEMENT.Count; i++)
            {
                VELEMENT cELEMENT = m_arrELEMENT[i];

                if (nPositsioon == m_nKursor)
                {
                    UusElement.m_KIRI = ((VKIRI)cELEMENT.m_KIRI.Clone());

                    if (UusElement.GetType() == typeof(VELMÄRK))
                    {
                        (UusElement as VELMÄRK).ArvutaSuurus(m_nSuum);
                    }
                    else if (UusElement.GetType() == typeof(VELENTER))
                    {
                        (UusElement as VELENTER).ArvutaSuurus(m_nSuum, (m_arrELEMENT.Count == 1));
                    }

                    m_arrELEMENT.Insert(i, UusElement);

                    m_nKursor++;
                    m_nShiftKursor = m_nKursor;

                    break;
                }
                else
                {
                    nPositsioon++;

                    if (cELEMENT.GetType() == typeof(VELASTE))
                    {
                        if ((cELEMENT as VELASTE).LisaElement(UusElement, ref nPositsioon, m_nSuum, ref m_nKursor, ref m_nShiftKursor) == true)
                        {
                            break;
                        }
                    }
                    else if (cELEMENT.GetType() == typeof(VELJUUR))
                    {
                        if ((cELEMENT as VELJUUR).LisaElement(UusElement, ref nPositsioon, m_nSuum, ref m_nKursor, ref m_nShiftKursor) == true)
                        {
                            break;
                        }
                    }
                    else if (cELEMENT.GetType() == typeof(VELMURD))
                    {
                        if ((cELEMENT as VELMURD).LisaElement(UusElement, ref nPositsioon, m_nSuum, ref m_nKursor, ref m_nShiftKursor) == true)
                        {
                            break;
                        }
                    }
                    else if (cELEMENT.GetType() == typeof(VELRUUTJUUR))
                    {
                        if ((cELEMENT as VELRUUTJUUR).LisaElement(UusElement, ref nPositsioon, m_nSuum, ref m_nKursor, ref m_nShiftKursor) == true)
                        {
                            break;
                        }
                    }
                    else if (cELEMENT.GetType() == typeof(VELSULG))
                    {
                        if ((cELEMENT as VELSULG).LisaElement(UusElement, ref nPositsioon, m_nSuum, ref m_nKursor, ref m_nShiftKursor) == true)
                        {
                            break;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Same rule as the Delete key: remove the selection if there is one, otherwise the element
        /// at the cursor.
        /// </summary>
        public void RedigeeriKustuta()
        {
            if (KustutaValitudElemendid() == false)
            {
                KustutaElement(m_nKursor);
            }
        }
        /// <summary>
        /// Anchors at 0 and puts the cursor on the last position. The selection therefore covers
        /// every position except the final element's.
        /// </summary>
        public void RedigeeriValiKõik()
        {
            m_nShiftKursor = 0;
            m_nKursor = TooMaksKursor() - 1;

            Värskenda(false, true, true, false);
        }

        #endregion

        #region TOOTLIKKUSE METHODID...

        /// <summary>
        /// Undo is available when an after snapshot exists, and redo likewise for the redo after
        /// list.
        /// </summary>
        public bool OnTagasiVõtma()
        {
            return (m_arrTAGASIVÕTMApluss.Count > 0);
        }
        public bool OnUuestiTegema()
        {
            return (m_arrUUESTITEGEMApluss.Count > 0);
        }
        /// <summary>
        /// Copy and cut are available only for a non-empty selection.
        /// </summary>
        public bool OnKopeeri()
        {
            return ((m_nKursor == m_nShiftKursor) == false);
        }
        public bool OnLõika()
        {
            return ((m_nKursor == m_nShiftKursor) == false);
        }
        /// <summary>
        /// Paste is available whenever the clipboard holds text.
        /// </summary>
        public bool OnKleebi()
        {
            return (Clipboard.ContainsText());
        }

        #endregion
    }
}
