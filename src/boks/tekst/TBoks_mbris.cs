/*
 * Implements a Windows Forms rich-text editing control. A list of paragraphs holds the character,
 * tab and paragraph-end elements, and a list of rows holds the same elements wrapped for display.
 * Keyboard, mouse, clipboard and formatting commands find their target by walking these lists with
 * one flat element index, change the paragraphs, re-wrap through ReastaRead, and then call
 * Värskenda. Värskenda adjusts the scroll bar, renders into an off-screen bitmap through Joonista
 * and copies the result to the child view. The caret index and the anchor index together define a
 * half-open selection that every command shares, and edits are bracketed by KoopiaMiinus and
 * KoopiaPluss, which push before and after snapshots onto paired undo stacks while a timer groups
 * bursts of typing into one undo step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using EvtaRix.objekt;
using EvtaRix.dialoog;

namespace EvtaRix.boks.tekst
{
    /// <summary>
    /// Selle boksi ülesanne on hoida endas ja reguleerida teksti boksi kasutajaliidest.
    /// </summary>
    public class TBoksÜmbris : Control
    {
        /// <summary>
        /// Child view that fills the client area to the left of the scroll bar; each rendered frame
        /// is copied onto it, and its client width is the wrap width handed to ReastaRead.
        /// </summary>
        private TBoksVaade m_cVaade;
        /// <summary>
        /// Vertical scroll bar whose Value is the pixel offset subtracted from row tops both when
        /// drawing and when hit testing mouse points.
        /// </summary>
        private VScrollBar m_cVertKerimisriba;

        /// <summary>
        /// Caret as a flat index: counting every element of every paragraph in order, the caret
        /// sits at the left edge of the element with this index. Valid values run from 0 to
        /// TooMaksKursor() - 1, where the last index is the final paragraph's end element, so the
        /// caret can rest after the last character.
        /// </summary>
        public int m_nKursor;           //kohalikud muutujad
        /// <summary>
        /// Selection anchor. The selection is the half-open range from the smaller to the larger of
        /// this and m_nKursor; equal values mean nothing is selected.
        /// </summary>
        private Int32 m_nShiftKursor;
        /// <summary>
        /// Overwrite mode, flipped by the Insert key; when true, LisaMärk replaces the character at
        /// the caret instead of inserting before it.
        /// </summary>
        private Boolean m_bInsertSees;

        /// <summary>
        /// The document itself: edits, snapshots and the flat caret index are all computed over
        /// these paragraphs. Paragraphs created in this class end with a TELENTER element.
        /// </summary>
        public List<TPARAGRAAF> m_arrTPARAGRAAF;
        /// <summary>
        /// Wrapped display rows rebuilt by ReastaRead. Each row points to its paragraph through
        /// m_PARAGRAAF, and new rows are inserted right after their paragraph's last row so the
        /// rows of one paragraph stay adjacent and in document order. Drawing, hit testing and
        /// vertical navigation walk this list.
        /// </summary>
        private List<TRIDA> m_arrTRIDA;
        /// <summary>
        /// Zoom value passed to every ArvutaSuurus call and to character drawing; it starts at 100
        /// and Säti replaces it.
        /// </summary>
        private int m_nSuum;

        /// <summary>
        /// Back buffer for rendering: Küljenda resizes it to the view, Joonista draws into it
        /// through m_gGraafika, and Värskenda copies it onto the view.
        /// </summary>
        private Bitmap m_bmGraafika;
        private Graphics m_gGraafika;
        /// <summary>
        /// Undo history as two parallel stacks: the miinus stack holds the snapshot taken before
        /// each action and the pluss stack the one taken after it. They are pushed in pairs, so the
        /// last entries of both belong to the same action; the redo stacks below mirror this
        /// pairing.
        /// </summary>
        public List<TKOOPIA> m_arrTAGASIVÕTMAmiinus;
        private List<TKOOPIA> m_arrTAGASIVÕTMApluss;
        public List<TKOOPIA> m_arrUUESTITEGEMAmiinus;
        private List<TKOOPIA> m_arrUUESTITEGEMApluss;
        /// <summary>
        /// Maximum entries per history stack; when a stack is full its oldest entry is dropped
        /// before a push.
        /// </summary>
        private int m_nMaksKoopia;

        /// <summary>
        /// Typing-run state: the timer polls for idleness, m_dtAlgusAeg is the time of the most
        /// recent keystroke in the run, and m_bKirjuta is true while a run has its before-snapshot
        /// pushed but not yet its after-snapshot.
        /// </summary>
        private Timer m_tAegur;
        private DateTime m_dtAlgusAeg;
        private bool m_bKirjuta;

        public TBoksÜmbris()
        {
            m_nKursor = 0;
            m_nShiftKursor = 0;
            m_bInsertSees = false;
            m_arrTPARAGRAAF = new List<TPARAGRAAF>();
            m_arrTRIDA = new List<TRIDA>();
            // The zoom must be set before LooEnter, because LooEnter sizes the starting
            // paragraph-end element with it.
            m_nSuum = 100;
            // A 1x1 placeholder so Küljenda has a bitmap and graphics object to dispose, and
            // Joonista a target to draw on, before the first layout supplies the real size.
            m_bmGraafika = new Bitmap(1, 1);
            m_gGraafika = Graphics.FromImage(m_bmGraafika);

            // LooEnter runs before the view exists and wraps with a literal width of 0; proper
            // wrapping comes from later reflows at the view's width.
            this.LooEnter();
            m_cVaade = new TBoksVaade();
            m_cVertKerimisriba = new VScrollBar();
            m_arrTAGASIVÕTMAmiinus = new List<TKOOPIA>();
            m_arrTAGASIVÕTMApluss = new List<TKOOPIA>();
            m_arrUUESTITEGEMAmiinus = new List<TKOOPIA>();
            m_arrUUESTITEGEMApluss = new List<TKOOPIA>();
            m_nMaksKoopia = 99;

            // The view is added before the scroll bar; their bounds are set in Küljenda on every
            // Layout and Resize.
            this.Controls.Add(m_cVaade);
            this.Controls.Add(m_cVertKerimisriba);

            m_dtAlgusAeg = DateTime.Now;
            m_bKirjuta = false;

            // A Windows Forms timer has a default Interval of 100 ms and raises Tick on the UI
            // thread, so the idle check in M_tAegur_Tick runs about ten times a second alongside
            // the key handlers without locking.
            m_tAegur = new Timer();
            m_tAegur.Start();
            m_tAegur.Tick += new EventHandler(this.M_tAegur_Tick);
            this.Layout += new LayoutEventHandler(this.TBoksÜmbris_Layout);
            this.Resize += new EventHandler(this.TBoksÜmbris_Resize);
            this.KeyPress += new KeyPressEventHandler(this.TBoksÜmbris_KeyPress);
            this.KeyDown += new KeyEventHandler(this.TBoksÜmbris_KeyDown);
            this.GotFocus += new EventHandler(this.TBoksÜmbris_GotFocus);
            this.LostFocus += new EventHandler(this.TBoksÜmbris_LostFocus);
            this.MouseWheel += new MouseEventHandler(this.TBoksÜmbris_MouseWheel);
            m_cVertKerimisriba.Scroll += new ScrollEventHandler(this.M_cVertKerimisriba_Scroll);
        }

        /// <summary>
        /// Closes an open typing run once more than one second has passed since the last
        /// AlustaKirjutamist call. Example: keys at 0.0, 0.4 and 0.9 s each reset the start time,
        /// and a tick at 2.0 s sees 1.1 s elapsed and pushes the after-snapshot, so all three keys
        /// undo as one step.
        /// </summary>
        private void M_tAegur_Tick(object sender, EventArgs e)
        {
            if (m_bKirjuta)
            {
                // Elapsed time is built from raw tick counts; the result equals DateTime.Now minus
                // m_dtAlgusAeg.
                TimeSpan cSpan = new TimeSpan(m_dtAlgusAeg.Ticks);
                TimeSpan cRist = new TimeSpan(DateTime.Now.Ticks);
                TimeSpan cSel = cRist.Subtract(cSpan);
                if (cSel.TotalSeconds > 1)
                {
                    this.LõpetaKirjutamine();
                }
            }
        }

        /// <summary>
        /// Every call restarts the idle clock, but only the first call of a run pushes the
        /// before-snapshot labelled "Kirjutamine". Typing, Return, Tab, symbol insertion and each
        /// element deletion call it. The LõpetaKirjutamine inside KoopiaMiinus does nothing here,
        /// because m_bKirjuta is still false at that moment.
        /// </summary>
        private void AlustaKirjutamist()
        {
            m_dtAlgusAeg = DateTime.Now;
            if (!m_bKirjuta)
            {
                this.KoopiaMiinus("Kirjutamine");
                m_bKirjuta = true;
            }
        }

        /// <summary>
        /// Closes the open run by pushing its matching after-snapshot; with no run open it does
        /// nothing, so callers can invoke it unconditionally before starting other history work.
        /// </summary>
        private void LõpetaKirjutamine()
        {
            if (m_bKirjuta)
            {
                m_bKirjuta = false;
                this.KoopiaPluss("Kirjutamine");
            }
        }

        /// <summary>
        /// A scroll only redraws at the new offset: the caret is not scrolled back into view, and
        /// the anchor is kept.
        /// </summary>
        private void M_cVertKerimisriba_Scroll(object sender, ScrollEventArgs e)
        {
            this.Värskenda(false, false, true, false);
        }

        /// <summary>
        /// Each wheel event moves 5 px up or down depending only on the sign of Delta, clamped to
        /// the bar's range. Unlike dragging, this can set Value all the way to Maximum.
        /// </summary>
        private void TBoksÜmbris_MouseWheel(object sender, MouseEventArgs e)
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
            this.Värskenda(false, false, true, false);
        }

        /// <summary>
        /// Joonista draws the caret only while this control has focus, so a redraw on focus loss
        /// hides it.
        /// </summary>
        private void TBoksÜmbris_LostFocus(object sender, EventArgs e)
        {
            this.Värskenda(false, false, true, false);
        }

        /// <summary>
        /// The redraw on focus gain makes the caret visible again.
        /// </summary>
        private void TBoksÜmbris_GotFocus(object sender, EventArgs e)
        {
            this.Värskenda(false, false, true, false);
        }

        /// <summary>
        /// KeyDown handles navigation and editing keys, and KeyPress afterwards inserts printable
        /// characters. Both events fire for keys such as Back and Return, and LisaMärk ignores
        /// characters below a space so those keys are not handled twice.
        /// </summary>
        private void TBoksÜmbris_KeyDown(object sender, KeyEventArgs e)
        {
            this.KlahvAlla(e.KeyCode, e.Shift, e.Control);
        }

        private void TBoksÜmbris_KeyPress(object sender, KeyPressEventArgs e)
        {
            this.LisaMärk(e.KeyChar);
        }

        private void TBoksÜmbris_Resize(object sender, EventArgs e)
        {
            this.Küljenda();
        }

        private void TBoksÜmbris_Layout(object sender, LayoutEventArgs e)
        {
            this.Küljenda();
        }

        /// <summary>
        /// The view gets the client width minus the system scroll bar width, and the bar occupies
        /// that strip on the right at full height. Rows are not re-wrapped here; only the back
        /// buffer is recreated.
        /// </summary>
        private void Küljenda()
        {
            Size tmp = this.ClientSize;
            int w = SystemInformation.VerticalScrollBarWidth;
            m_cVaade.SetBounds(0, 0, tmp.Width - w, tmp.Height);
            m_cVertKerimisriba.SetBounds(tmp.Width - w, 0, w, tmp.Height);

            // kontroll, muidu on ekraanil traksid
            if (m_cVaade.ClientSize.Width > 0)
                if (m_cVaade.ClientSize.Height > 0)
                {
                    // Loo graafiline alus
                    m_bmGraafika.Dispose();
                    // The back buffer is replaced only when both view dimensions are positive,
                    // because a Bitmap cannot be built with a zero width or height. The old
                    // graphics object is disposed and recreated because it was bound to the old
                    // bitmap.
                    m_bmGraafika = new Bitmap(m_cVaade.ClientSize.Width, m_cVaade.ClientSize.Height);
                    m_gGraafika.Dispose();
                    m_gGraafika = Graphics.FromImage(m_bmGraafika);
                }
        }

        /// <summary>
        /// Builds the starting document: one paragraph holding only a TELENTER, and one row for
        /// that paragraph holding the same element instance. Rows and paragraphs share element
        /// objects, which is how a row shows its paragraph's content.
        /// </summary>
        private void LooEnter()
        {
            TELENTER bEnter = new TELENTER();
            bEnter.ArvutaSuurus(m_nSuum);

            TPARAGRAAF bParagraaf = new TPARAGRAAF();
            bParagraaf.m_arrELEMENT.Add(bEnter);
            m_arrTPARAGRAAF.Add(bParagraaf);

            TRIDA bRida = new TRIDA();
            bRida.m_PARAGRAAF = bParagraaf;
            bRida.m_arrELEMENT.Add(bEnter);
            m_arrTRIDA.Add(bRida);

            bParagraaf.ReastaRead(m_arrTRIDA, 0);
        }

        /// <summary>
        /// During a left-button drag the caret follows the mouse while bBlokeeriKursor keeps the
        /// anchor where the press put it, so the selection grows from there; the caret row is also
        /// scrolled into view.
        /// </summary>
        public void HiirLiiguta(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                m_nKursor = this.TooKursorPunktist(e.Location);
                this.Värskenda(true, false, true, false);
            }

            // The view's mouse cursor is set to an I-beam on every move.
            m_cVaade.Cursor = Cursors.IBeam;
        }

        /// <summary>
        /// Most navigation keys call Värskenda with bShiftAll, so holding Shift extends the
        /// selection from the fixed anchor, while without Shift the anchor collapses onto the new
        /// caret position.
        /// </summary>
        private void KlahvAlla(Keys Klahv, Boolean bShiftAll, Boolean bCtrlAll)
        {
            switch (Klahv)
            {
                case Keys.Back:

                    // When a selection existed, deleting it is the whole action; at index 0 there
                    // is nothing before the caret. Otherwise the element before the caret is
                    // removed, and if that element is a paragraph end KustutaElement merges the
                    // paragraphs. Example: with "a¶" and "b¶" and the caret at 2 before b, Back
                    // deletes index 1, the paragraphs become "ab¶" and the caret moves to 1.
                    if (this.KustutaValitudElemendid() || m_nKursor <= 0)
                    {
                        return;
                    }

                    this.KustutaElement(m_nKursor - 1);
                    --m_nKursor;
                    this.ReastaElemendid();
                    // The anchor is collapsed onto the new caret so that no selection remains
                    // after the deletion.
                    m_nShiftKursor = m_nKursor;
                    this.Värskenda(true, true, false, false);
                    break;

                case Keys.Tab:

                    this.LisaTab();
                    break;

                case Keys.Escape:

                    // Escape clears the selection without moving the caret.
                    m_nShiftKursor = m_nKursor;
                    this.Värskenda(false, false, false, false);
                    break;

                case Keys.PageUp:
                    {
                        // The first loop counts the rows from the first row whose bottom lies
                        // below the scroll offset up to the first row that crosses the view's
                        // bottom, capped so the target row cannot go below 0. Example: 20 px rows,
                        // scroll 0, a 100 px view and the caret in row 7 give a count of 6, so the
                        // target is row 1.
                        Int32 nValitudRida = this.TooValitudElemendiRida();

                        Int32 nPikksuum = 0;
                        Int32 nRidasid = 0;
                        for (Int32 i = 0; i < m_arrTRIDA.Count; ++i)
                        {
                            nPikksuum += m_arrTRIDA[i].m_nKõrgus;
                            if (nPikksuum > m_cVertKerimisriba.Value &&
                               (nValitudRida - nRidasid) > 0)
                            {
                                ++nRidasid;
                            }
                            if (nPikksuum > m_cVertKerimisriba.Value + m_cVaade.ClientSize.Height)
                            {
                                break;
                            }
                        }

                        // The column to keep is the X position of the element at the selection
                        // start.
                        TELEMENT cTELEMENT = this.TooValitudElement();

                        // From the first row, PageUp goes to the start of the document.
                        if (nValitudRida == 0)
                        {
                            m_nKursor = 0;
                            this.Värskenda(true, false, false, bShiftAll);
                        }
                        else
                        {
                            // The second loop walks the flat index. Inside the target row,
                            // nTulemus starts at the row's first index and moves to each element
                            // whose X is not to the right of the reference, ending on the last
                            // such element. Example: reference X 40 and target elements at X 0,
                            // 10, 25 and 45 select the element at 25.
                            System.Int32 nTulemus = -1;
                            Int32 nUusKursor = 0;
                            for (Int32 i = 0; i < m_arrTRIDA.Count; ++i)
                            {
                                TRIDA cTRIDA = m_arrTRIDA[i];

                                Int32 nKursor = nUusKursor;
                                for (Int32 j = 0; j < cTRIDA.m_arrELEMENT.Count; ++j)
                                {
                                    if (i == (nValitudRida - nRidasid))
                                    {
                                        if (nTulemus == -1)
                                        {
                                            nTulemus = nKursor;
                                        }

                                        TELEMENT cElement = cTRIDA.m_arrELEMENT[j];
                                        if (cTELEMENT.m_ptPositsioon.X >= cElement.m_ptPositsioon.X)
                                        {
                                            nTulemus = nUusKursor;
                                        }
                                    }
                                    ++nUusKursor;
                                }
                            }
                            m_nKursor = nTulemus;
                            this.Värskenda(true, false, false, bShiftAll);
                        }
                    }
                    break;

                case Keys.PageDown:
                    {
                        // PageDown mirrors PageUp: the row count is capped so the target stays at
                        // or above the last row, and from the last row the caret jumps to the last
                        // index.
                        Int32 nValitudRida = this.TooValitudElemendiRida();

                        Int32 nPikksuum = 0;
                        Int32 nRidasid = 0;
                        for (Int32 i = 0; i < m_arrTRIDA.Count; ++i)
                        {
                            nPikksuum += m_arrTRIDA[i].m_nKõrgus;
                            if (nPikksuum > m_cVertKerimisriba.Value &&
                               (nValitudRida + nRidasid) < m_arrTRIDA.Count - 1)
                            {
                                ++nRidasid;
                            }
                            if (nPikksuum > m_cVertKerimisriba.Value + m_cVaade.ClientSize.Height)
                            {
                                break;
                            }
                        }

                        TELEMENT cTELEMENT = this.TooValitudElement();

                        if (nValitudRida == m_arrTRIDA.Count - 1)
                        {
                            m_nKursor = this.TooMaksKursor() - 1;
                            this.Värskenda(true, false, false, bShiftAll);
                        }
                        else
                        {
                            System.Int32 nTulemus = -1;
                            Int32 nUusKursor = 0;
                            for (Int32 i = 0; i < m_arrTRIDA.Count; ++i)
                            {
                                TRIDA cTRIDA = m_arrTRIDA[i];

                                Int32 nKursor = nUusKursor;
                                for (Int32 j = 0; j < cTRIDA.m_arrELEMENT.Count; ++j)
                                {
                                    if (i == (nValitudRida + nRidasid))
                                    {
                                        if (nTulemus == -1)
                                        {
                                            nTulemus = nKursor;
                                        }

                                        TELEMENT cElement = cTRIDA.m_arrELEMENT[j];
                                        if (cTELEMENT.m_ptPositsioon.X >= cElement.m_ptPositsioon.X)
                                        {
                                            nTulemus = nUusKursor;
                                        }
                                    }
                                    ++nUusKursor;
                                }
                            }
                            m_nKursor = nTulemus;
                            this.Värskenda(true, false, false, bShiftAll);
                        }
                    }
                    break;

                case Keys.Up:
                    {
                        // Up uses the same column search on the previous row; from row 0 the caret
                        // goes to index 0.
                        TELEMENT cTELEMENT = this.TooValitudElement();

                        Int32 nValitudRida = this.TooValitudElemendiRida();
                        if (nValitudRida == 0)
                        {
                            m_nKursor = 0;
                            this.Värskenda(true, false, false, bShiftAll);
                        }
                        else
                        {
                            System.Int32 nTulemus = -1;
                            Int32 nUusKursor = 0;
                            for (Int32 i = 0; i < m_arrTRIDA.Count; ++i)
                            {
                                TRIDA cTRIDA = m_arrTRIDA[i];

                                Int32 nKursor = nUusKursor;
                                for (Int32 j = 0; j < cTRIDA.m_arrELEMENT.Count; ++j)
                                {
                                    if (i == (nValitudRida - 1))
                                    {
                                        if (nTulemus == -1)
                                        {
                                            nTulemus = nKursor;
                                        }

                                        TELEMENT cElement = cTRIDA.m_arrELEMENT[j];
                                        if (cTELEMENT.m_ptPositsioon.X >= cElement.m_ptPositsioon.X)
                                        {
                                            nTulemus = nUusKursor;
                                        }
                                    }
                                    ++nUusKursor;
                                }
                            }
                            m_nKursor = nTulemus;
                            this.Värskenda(true, false, false, bShiftAll);
                        }
                    }
                    break;

                case Keys.Down:
                    {
                        TELEMENT cTELEMENT = this.TooValitudElement();

                        Int32 nValitudRida = this.TooValitudElemendiRida();
                        // Down uses the same column search on the next row; from the last row the
                        // caret goes to the last index, which is the final paragraph's end
                        // element.
                        if (nValitudRida == m_arrTRIDA.Count - 1)
                        {
                            m_nKursor = this.TooMaksKursor() - 1;
                            this.Värskenda(true, false, false, bShiftAll);
                        }
                        else
                        {
                            System.Int32 nTulemus = -1;
                            Int32 nUusKursor = 0;
                            for (Int32 i = 0; i < m_arrTRIDA.Count; ++i)
                            {
                                TRIDA cTRIDA = m_arrTRIDA[i];

                                Int32 nKursor = nUusKursor;
                                for (Int32 j = 0; j < cTRIDA.m_arrELEMENT.Count; ++j)
                                {
                                    if (i == (nValitudRida + 1))
                                    {
                                        if (nTulemus == -1)
                                        {
                                            nTulemus = nKursor;
                                        }

                                        TELEMENT cElement = cTRIDA.m_arrELEMENT[j];
                                        if (cTELEMENT.m_ptPositsioon.X >= cElement.m_ptPositsioon.X)
                                        {
                                            nTulemus = nUusKursor;
                                        }
                                    }
                                    ++nUusKursor;
                                }
                            }
                            m_nKursor = nTulemus;
                            this.Värskenda(true, false, false, bShiftAll);
                        }
                    }
                    break;

                case Keys.Insert:

                    // Only the mode changes; nothing is redrawn.
                    m_bInsertSees = !m_bInsertSees;
                    break;

                case Keys.Left:

                    // Left stops at index 0.
                    if (m_nKursor > 0)
                    {
                        --m_nKursor;
                        this.Värskenda(true, false, false, bShiftAll);
                    }
                    break;

                case Keys.Right:

                    // Right stops at TooMaksKursor() - 1, so the caret never moves past the final
                    // paragraph's end element.
                    if (m_nKursor < this.TooMaksKursor() - 1)
                    {
                        ++m_nKursor;
                        this.Värskenda(true, false, false, bShiftAll);
                    }
                    break;

                case Keys.Home:
                    // Ctrl+Home goes to the start of the document; plain Home goes to the start of
                    // the caret's displayed row, which is a wrapped line and not necessarily the
                    // paragraph start.
                    if (bCtrlAll)
                    {
                        m_nKursor = 0;
                        this.Värskenda(true, false, false, bShiftAll);
                    }
                    else
                    {
                        Int32 nKursor = 0;
                        for (Int32 i = 0; i < m_arrTRIDA.Count; ++i)
                        {
                            TRIDA cTRIDA = m_arrTRIDA[i];

                            Int32 nAlguskursor = nKursor;
                            for (Int32 j = 0; j < cTRIDA.m_arrELEMENT.Count; ++j)
                            {
                                if (nKursor == m_nKursor)
                                {
                                    // nAlguskursor is the flat index of the first element of the
                                    // row that contains the caret.
                                    m_nKursor = nAlguskursor;
                                    this.Värskenda(true, false, false, bShiftAll);
                                    return;
                                }
                                ++nKursor;
                            }
                        }
                    }
                    break;

                case Keys.End:
                    // Ctrl+End goes to the last index. Plain End goes to the row's last element:
                    // for a row holding flat indices 10 to 14 the caret becomes 14, at the left
                    // edge of the row's final element.
                    if (bCtrlAll)
                    {
                        m_nKursor = this.TooMaksKursor() - 1;
                        this.Värskenda(true, false, false, bShiftAll);
                    }
                    else
                    {
                        Int32 nKursor = 0;
                        for (Int32 i = 0; i < m_arrTRIDA.Count; ++i)
                        {
                            TRIDA cTRIDA = m_arrTRIDA[i];

                            Int32 nAlguskursor = nKursor;
                            for (Int32 j = 0; j < cTRIDA.m_arrELEMENT.Count; ++j)
                            {
                                if (nKursor == m_nKursor)
                                {
                                    m_nKursor = nAlguskursor + cTRIDA.m_arrELEMENT.Count - 1;
                                    this.Värskenda(true, false, false, bShiftAll);
                                    return;
                                }
                                ++nKursor;
                            }
                        }
                    }
                    break;

                case Keys.Return:

                    // Return joins the current typing run, so it undoes together with the
                    // surrounding keystrokes, and it replaces any selection.
                    this.AlustaKirjutamist();

                    this.KustutaValitudElemendid();

                    int nKursor2 = 0;

                    for (int i = 0; i < m_arrTPARAGRAAF.Count; ++i)
                    {
                        TPARAGRAAF cTPARAGRAAF = m_arrTPARAGRAAF[i];
                        for (int j = 0; j < cTPARAGRAAF.m_arrELEMENT.Count; ++j)
                        {
                            if (nKursor2 == m_nKursor)
                            {
                                TELEMENT cTELEMENT = cTPARAGRAAF.m_arrELEMENT[j];

                                TPARAGRAAF uusParagraaf = new TPARAGRAAF();
                                uusParagraaf.m_Joondus = cTPARAGRAAF.m_Joondus;
                                // Elements from the caret onward move to the new paragraph, which
                                // copies the alignment. GetRange copies references, so the same
                                // element objects are moved, not cloned. Example: "ab¶" with the
                                // caret at 1 becomes "a¶" and "b¶".
                                uusParagraaf.m_arrELEMENT.AddRange(cTPARAGRAAF.m_arrELEMENT.GetRange(j, cTPARAGRAAF.m_arrELEMENT.Count - j));
                                cTPARAGRAAF.m_arrELEMENT.RemoveRange(j, cTPARAGRAAF.m_arrELEMENT.Count - j);

                                // The shortened paragraph gets a fresh end element whose font is
                                // cloned from the element at the caret, so the break takes that
                                // element's formatting.
                                TELENTER uusEnter = new TELENTER();
                                uusEnter.m_KIRI = (TKIRI)cTELEMENT.m_KIRI.Clone();
                                uusEnter.ArvutaSuurus(m_nSuum);
                                cTPARAGRAAF.m_arrELEMENT.Add(uusEnter);

                                m_arrTPARAGRAAF.Insert(i + 1, uusParagraaf);

                                // Searching backwards finds the old paragraph's last row, and the
                                // new empty row is inserted right after it so rows stay in
                                // paragraph order before both paragraphs are re-wrapped.
                                for (Int32 k = m_arrTRIDA.Count - 1; k >= 0; --k)
                                {
                                    if (m_arrTRIDA[k].m_PARAGRAAF == cTPARAGRAAF)
                                    {
                                        TRIDA uusRida = new TRIDA();
                                        uusRida.m_PARAGRAAF = uusParagraaf;
                                        m_arrTRIDA.Insert(k + 1, uusRida);
                                        break;
                                    }
                                }

                                cTPARAGRAAF.ReastaRead(m_arrTRIDA, m_cVaade.ClientSize.Width);
                                uusParagraaf.ReastaRead(m_arrTRIDA, m_cVaade.ClientSize.Width);

                                // The new TELENTER shifted the element that was at the caret up by
                                // one, so the caret follows it to the start of the new paragraph.
                                ++m_nKursor;
                                m_nShiftKursor = m_nKursor;
                                this.Värskenda(true, true, false, false);

                                return;
                            }
                            ++nKursor2;
                        }
                    }

                    break;

                case Keys.Delete:

                    // Delete removes the selection, or else the element at the caret.
                    this.Kustuta();
                    break;
            }
        }

        /// <summary>
        /// Total element count over all paragraphs; callers subtract 1 to get the last valid caret
        /// index. Example: paragraphs with 3 and 5 elements give 8, so the last index is 7.
        /// </summary>
        private Int32 TooMaksKursor()
        {
            Int32 nTulemus = 0;
            for (Int32 i = 0; i < m_arrTPARAGRAAF.Count; ++i)
            {
                TPARAGRAAF cTPARAGRAAF = m_arrTPARAGRAAF[i];
                nTulemus += cTPARAGRAAF.m_arrELEMENT.Count;
            }
            return nTulemus;
        }

        /// <summary>
        /// A left press places the caret and collapses the anchor onto it. A right press outside
        /// the selection moves the caret there, while a press at or between its ends keeps the
        /// selection so the context menu acts on it. Example: with selection 4 to 9, a right click
        /// at 6 or 9 keeps it, and one at 12 moves the caret.
        /// </summary>
        public void HiirAlla(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                m_nKursor = this.TooKursorPunktist(e.Location);
                m_nShiftKursor = m_nKursor;
                this.Värskenda(true, false, false, false);
                return;
            }
            if (e.Button == MouseButtons.Right)
            {
                Int32 nA = (m_nKursor < m_nShiftKursor ? m_nKursor : m_nShiftKursor);
                Int32 nL = (m_nKursor > m_nShiftKursor ? m_nKursor : m_nShiftKursor);

                Int32 nParemKlikk = this.TooKursorPunktist(e.Location);

                if ((nParemKlikk < nA) || (nParemKlikk > nL))
                {
                    m_nKursor = nParemKlikk;
                    m_nShiftKursor = m_nKursor;
                    this.Värskenda(true, false, false, false);
                }
            }
        }

        public void HiirÜles(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                // A new context menu is built on every right-button release and shown at the mouse
                // location in the view's coordinates. Cut, copy and paste get their enabled state
                // from OnLõika, OnKopeeri and OnKleebi; Delete, Select all, Font and Paragraph
                // stay enabled.
                ContextMenuStrip moKontekstmenüü = new ContextMenuStrip();

                ToolStripMenuItem moRedigeeriLõika = new ToolStripMenuItem("Lõ&ika");
                moRedigeeriLõika.ShortcutKeys = Keys.Control | Keys.X;
                moKontekstmenüü.Items.Add(moRedigeeriLõika);
                moRedigeeriLõika.Click += new EventHandler(this.LõikaÜksus_Click);

                ToolStripMenuItem moRedigeeriKopeeri = new ToolStripMenuItem("&Kopeeri");
                moRedigeeriKopeeri.ShortcutKeys = Keys.Control | Keys.Insert;
                moKontekstmenüü.Items.Add(moRedigeeriKopeeri);
                moRedigeeriKopeeri.Click += new EventHandler(this.KopeeriÜksus_Click);

                ToolStripMenuItem moRedigeeriKleebi = new ToolStripMenuItem("Kl&eebi");
                moRedigeeriKleebi.ShortcutKeys = Keys.Shift | Keys.Insert;
                moKontekstmenüü.Items.Add(moRedigeeriKleebi);
                moRedigeeriKleebi.Click += new EventHandler(this.KleebiÜksus_Click);

                ToolStripMenuItem moRedigeeriKustuta = new ToolStripMenuItem("K&ustuta");
                moKontekstmenüü.Items.Add(moRedigeeriKustuta);
                moRedigeeriKustuta.Click += new EventHandler(this.KustutaÜksus_Click);

                moKontekstmenüü.Items.Add(new ToolStripSeparator());
                ToolStripMenuItem moRedigeeriValiKõik = new ToolStripMenuItem("&Vali kõik");
                moKontekstmenüü.Items.Add(moRedigeeriValiKõik);
                moRedigeeriValiKõik.Click += new EventHandler(this.ValiKõikÜksus_Click);

                moKontekstmenüü.Items.Add(new ToolStripSeparator());

                ToolStripMenuItem moVormindaFont = new ToolStripMenuItem("&Font...");
                moKontekstmenüü.Items.Add(moVormindaFont);
                moVormindaFont.Click += new EventHandler(this.FontÜksus_Click);

                ToolStripMenuItem moVormindaLõik = new ToolStripMenuItem("&Lõik...");
                moKontekstmenüü.Items.Add(moVormindaLõik);
                moVormindaLõik.Click += new EventHandler(this.LõikÜksus_Click);

                moKontekstmenüü.Show(m_cVaade, e.Location);

                // The enabled states are set after Show and are computed from the current
                // selection and clipboard contents.
                moRedigeeriLõika.Enabled = OnLõika();
                moRedigeeriKopeeri.Enabled = OnKopeeri();
                moRedigeeriKleebi.Enabled = OnKleebi();
            }
        }

        private void ValiKõikÜksus_Click(object sender, EventArgs e)
        {
            this.RedigeeriValiKõik();
        }
        
        public void RedigeeriValiKõik()
        {
            // Anchor 0 and caret at the last index select everything except the final paragraph
            // end element, and bBlokeeriKursor stops Värskenda from collapsing the anchor.
            // Example: 8 elements give the range 0 to 7.
            m_nShiftKursor = 0;
            m_nKursor = this.TooMaksKursor() - 1;
            this.Värskenda(true, false, true, false);
        }

        private void KustutaÜksus_Click(object sender, EventArgs e)
        {
            this.RedigeeriKustuta();
        }

        /// <summary>
        /// The public Redigeeri methods let other menus run the same commands as the context menu
        /// items.
        /// </summary>
        public void RedigeeriKustuta()
        {
            this.Kustuta();
        }

        private void KleebiÜksus_Click(object sender, EventArgs e)
        {
            this.RedigeeriKleebi();
        }

        public void RedigeeriKleebi()
        {
            this.KleebiLõikelauast();
        }

        private void KopeeriÜksus_Click(object sender, EventArgs e)
        {
            this.RedigeeriKopeeri();
        }

        public void RedigeeriKopeeri()
        {
            this.KopeeriLõikelauda();
        }

        private void LõikaÜksus_Click(object sender, EventArgs e)
        {
            this.RedigeeriLõika();
        }

        /// <summary>
        /// Cut copies the selection as plain text and then deletes it; the deletion reaches the
        /// undo history through the typing run that KustutaElement opens.
        /// </summary>
        public void RedigeeriLõika()
        {
            this.KopeeriLõikelauda();
            this.KustutaValitudElemendid();
        }

        /// <summary>
        /// With no selection, the element at the caret is removed and the caret index stays, so the
        /// following element moves under the caret; at the final paragraph end nothing is removed.
        /// </summary>
        private void Kustuta()
        {
            if ( !this.KustutaValitudElemendid() )
            {
                this.KustutaElement(m_nKursor);
                this.ReastaElemendid();
                m_nShiftKursor = m_nKursor;
                this.Värskenda(true, true, false, false);
            }
        }

        /// <summary>
        /// Pastes clipboard text at the caret as a single undo step. "\n" or "\r\n" starts a new
        /// paragraph, "\t" becomes a tab, and every other character becomes a character element,
        /// including other control characters.
        /// </summary>
        private void KleebiLõikelauast()
        {
            if (Clipboard.ContainsText())
            {
                this.KoopiaMiinus("Kleepimine");

                this.KustutaValitudElemendid();

                // nKursor is the insertion index. Every pasted character adds exactly one element,
                // so stepping by one keeps it just before the element that was at the caret.
                // Example: pasting "x\ny" at 3 inserts x at 3, splits at 4 with the new end
                // element at 4, inserts y at 5, and leaves the caret at 6. CRLF is reduced to LF
                // first so a Windows line break yields one paragraph break.
                Int32 nKursor = m_nKursor;

                // Loeme teksti sisestusest
                String sText = Clipboard.GetText().Replace("\r\n", "\n");

                // Teeme siinsed tekstielemendid valmis
                for (Int32 c = 0; c < sText.Length; c++)
                {
                    // The flat position is searched again from the start for every character,
                    // because the previous insertion changed the paragraph lists.
                    Int32 nKursor2 = 0;

                    for (Int32 i = 0; i < m_arrTPARAGRAAF.Count; ++i)
                    {
                        TPARAGRAAF cTPARAGRAAF = m_arrTPARAGRAAF[i];
                        for (Int32 j = 0; j < cTPARAGRAAF.m_arrELEMENT.Count; ++j)
                        {
                            if (nKursor2 == nKursor)
                            {
                                Char cTäht = sText[c];

                                // A newline splits the paragraph exactly as Return does and adds
                                // an empty row after the old paragraph's rows, but wrapping is
                                // deferred to the single ReastaElemendid call after the loop.
                                if (cTäht == '\n')
                                {
                                    TELEMENT cTELEMENT = cTPARAGRAAF.m_arrELEMENT[j];

                                    TPARAGRAAF uusParagraaf = new TPARAGRAAF();
                                    uusParagraaf.m_Joondus = cTPARAGRAAF.m_Joondus;
                                    uusParagraaf.m_arrELEMENT.AddRange(cTPARAGRAAF.m_arrELEMENT.GetRange(j, cTPARAGRAAF.m_arrELEMENT.Count - j));
                                    cTPARAGRAAF.m_arrELEMENT.RemoveRange(j, cTPARAGRAAF.m_arrELEMENT.Count - j);

                                    TELENTER uusEnter = new TELENTER();
                                    
                                    // Each new element clones the font of the element at the
                                    // insertion point, so pasted text takes the formatting of the
                                    // text it is inserted before.
                                    uusEnter.m_KIRI = (TKIRI)cTELEMENT.m_KIRI.Clone();
                                    uusEnter.ArvutaSuurus(m_nSuum);

                                    cTPARAGRAAF.m_arrELEMENT.Add(uusEnter);

                                    m_arrTPARAGRAAF.Insert(i + 1, uusParagraaf);

                                    for (Int32 k = m_arrTRIDA.Count - 1; k >= 0; --k)
                                    {
                                        if (m_arrTRIDA[k].m_PARAGRAAF == cTPARAGRAAF)
                                        {
                                            TRIDA uusRida = new TRIDA();
                                            uusRida.m_PARAGRAAF = uusParagraaf;
                                            m_arrTRIDA.Insert(k + 1, uusRida);
                                            break;
                                        }
                                    }
                                }
                                else if(cTäht == '\t')
                                {
                                    TELEMENT cTELEMENT = cTPARAGRAAF.m_arrELEMENT[j];

                                    TELTAB uusTAB = new TELTAB();
                                    uusTAB.m_KIRI = (TKIRI)cTELEMENT.m_KIRI.Clone();
                                    uusTAB.ArvutaSuurus(m_nSuum);

                                    cTPARAGRAAF.m_arrELEMENT.Insert(j, uusTAB);
                                }
                                else
                                {
                                    TELEMENT cTELEMENT = cTPARAGRAAF.m_arrELEMENT[j];

                                    TELMÄRK uusMärk = new TELMÄRK();
                                    uusMärk.m_sMärk = cTäht;
                                    uusMärk.m_KIRI = (TKIRI)cTELEMENT.m_KIRI.Clone();
                                    uusMärk.ArvutaSuurus(m_nSuum);

                                    cTPARAGRAAF.m_arrELEMENT.Insert(j, uusMärk);
                                }
                            }
                            ++nKursor2;
                        }
                    }
                    
                    ++nKursor;
                }

                m_nKursor = nKursor;
                m_nShiftKursor = nKursor;

                // The whole document is re-wrapped once, after all characters are in place.
                this.ReastaElemendid();
                this.Värskenda(true, true, false, false);

                this.KoopiaPluss("Kleepimine");
            }
        }

        /// <summary>
        /// Builds the plain text of the half-open selection by walking rows in flat order:
        /// paragraph ends become "\n", tabs "\t", and characters themselves, while other element
        /// types add nothing. Example: "ab¶cd¶" with selection 1 to 4 yields "b\nc".
        /// </summary>
        private void KopeeriLõikelauda()
        {
            // Arvutame valitud alguskursori ja lõppkursori
            Int32 nA = (m_nKursor < m_nShiftKursor ? m_nKursor : m_nShiftKursor);
            Int32 nL = (m_nKursor > m_nShiftKursor ? m_nKursor : m_nShiftKursor);
            
            // Kopeerime valitud elemendid lõikelauale
            String sText = "";
            Int32 nKursor = 0;
            for (Int32 i = 0; i < m_arrTRIDA.Count; ++i)
            {
                TRIDA cTRIDA = m_arrTRIDA[i];
                for (Int32 j = 0; j < cTRIDA.m_arrELEMENT.Count; ++j)
                {
                    if (nA <= nKursor && nKursor < nL)
                    {
                        TELEMENT cTELEMENT = cTRIDA.m_arrELEMENT[j];
                        if (cTELEMENT.GetType() == typeof(TELENTER))
                        {
                            sText += System.Convert.ToString('\n');
                        }
                        else
                        {
                            if (cTELEMENT.GetType() == typeof(TELTAB))
                            {
                                sText += System.Convert.ToString('\t');
                            }
                            else
                            {
                                if (cTELEMENT.GetType() == typeof(TELMÄRK))
                                {
                                    sText += System.Convert.ToString(((TELMÄRK)cTELEMENT).m_sMärk);
                                }
                            }
                        }
                    }

                    ++nKursor;
                }
            }

            // The clipboard is cleared and then given only the text format.
            Clipboard.Clear();
            Clipboard.SetText(sText);
        }

        private void LõikÜksus_Click(object sender, EventArgs e)
        {
            this.VormindaLõik();
        }

        private void FontÜksus_Click(object sender, EventArgs e)
        {
            this.VormindaFont();
        }

        /// <summary>
        /// Renders the whole document into the given Graphics through GDI calls on its device
        /// context: a window-coloured background, every element with its selection flag, and then
        /// the caret. Each row is placed at its cumulative top minus the scroll value, and rows
        /// outside the view are drawn as well.
        /// </summary>
        public void Joonista(Graphics g)
        {
            // From GetHdc until ReleaseHdc at the end, the device context is held and the Graphics
            // object itself is not used for drawing.
            IntPtr hDC = g.GetHdc();

            IntPtr hBrush = WIN32.CreateSolidBrush(ColorTranslator.ToWin32( SystemColors.Window ));
            WIN32.RECT hRect = new WIN32.RECT(m_cVaade.ClientRectangle);
            WIN32.FillRect(hDC, ref hRect, hBrush);
            // The brush is deleted right after the fill; every GDI object created in this method
            // is released before it returns.
            WIN32.DeleteObject(hBrush);

            Int32 nFirst = (m_nKursor < m_nShiftKursor ? m_nKursor : m_nShiftKursor);
            Int32 nLast = (m_nKursor > m_nShiftKursor ? m_nKursor : m_nShiftKursor);

            // Joonistame igale elemendile tausta vastavalt valimise olekule
            Int32 nVertPikkus = 0;
            // nVertPikkus accumulates row heights to give each row's top in document coordinates,
            // and nElemendiKursor is the running flat index.
            Int32 nElemendiKursor = 0;
            for (Int32 i = 0; i < m_arrTRIDA.Count; ++i)
            {
                TRIDA cTRIDA = m_arrTRIDA[i];
                for (Int32 j = 0; j < cTRIDA.m_arrELEMENT.Count; ++j)
                {
                    TELEMENT cTELEMENT = cTRIDA.m_arrELEMENT[j];
                    // Example: a row whose top is at 120 with scroll value 100 is drawn 20 px
                    // below the view's top.
                    Point ptNihe = new Point(0, nVertPikkus - m_cVertKerimisriba.Value);

                    Boolean bValitud = false;
                    // The highlight covers nFirst through nLast - 1, matching the half-open
                    // selection, so the element at the later end is not highlighted.
                    if (nElemendiKursor >= nFirst && nElemendiKursor < nLast)
                    {
                        bValitud = true;
                    }

                    // Types are compared exactly, so any other element type is counted in the flat
                    // index but not drawn.
                    if (cTELEMENT.GetType() == typeof(TELMÄRK))
                    {
                        ((TELMÄRK)cTELEMENT).Joonista(ptNihe, hDC, cTRIDA.m_nTõus, cTRIDA.m_nKõrgus, bValitud, m_nSuum);
                    }
                    else if (cTELEMENT.GetType() == typeof(TELTAB))
                    {
                        ((TELTAB)cTELEMENT).Joonista(ptNihe, hDC, cTRIDA.m_nKõrgus, bValitud);
                    }
                    else if (cTELEMENT.GetType() == typeof(TELENTER))
                    {
                        ((TELENTER)cTELEMENT).Joonista(ptNihe, hDC, cTRIDA.m_nKõrgus, bValitud);
                    }

                    nElemendiKursor++;
                }
                nVertPikkus += cTRIDA.m_nKõrgus;
            }

            // Joonistame igale elemendile kursori vastavalt kursori olekule
            nElemendiKursor = 0;
            // The caret is drawn in a second pass so that the selection backgrounds drawn for
            // later elements cannot cover it.
            nVertPikkus = 0;
            for (Int32 i = 0; i < m_arrTRIDA.Count; ++i)
            {
                TRIDA cTRIDA = m_arrTRIDA[i];
                for (Int32 j = 0; j < cTRIDA.m_arrELEMENT.Count; ++j)
                {
                    TELEMENT cTELEMENT = cTRIDA.m_arrELEMENT[j];
                    Point ptNihe = new Point(0, nVertPikkus - m_cVertKerimisriba.Value);

                    // The caret is drawn only while focused: two adjacent one-pixel vertical
                    // lines, 2 px wide, at the left edge of the caret element and one row high.
                    // The previous pen is selected back before the new one is deleted, because GDI
                    // objects should not be deleted while selected into a device context.
                    if (this.Focused && nElemendiKursor == m_nKursor)
                    {
                        Point ptAlguspunkt = new Point(cTELEMENT.m_ptPositsioon.X + ptNihe.X, cTELEMENT.m_ptPositsioon.Y + ptNihe.Y);

                        IntPtr hCurPen = WIN32.CreatePen(WIN32.PenStyle.PS_SOLID, 1, (UInt32)ColorTranslator.ToWin32( Color.FromArgb(32, 32, 32) ));
                        IntPtr hOldPen = WIN32.SelectObject(hDC, hCurPen);

                        WIN32.MoveToEx(hDC, ptAlguspunkt.X, ptAlguspunkt.Y, IntPtr.Zero);
                        WIN32.LineTo(hDC, ptAlguspunkt.X, ptAlguspunkt.Y + cTRIDA.m_nKõrgus);
                        WIN32.MoveToEx(hDC, ptAlguspunkt.X + 1, ptAlguspunkt.Y, IntPtr.Zero);
                        WIN32.LineTo(hDC, ptAlguspunkt.X + 1, ptAlguspunkt.Y + cTRIDA.m_nKõrgus);

                        WIN32.SelectObject(hDC, hOldPen);
                        WIN32.DeleteObject(hCurPen);
                    }

                    ++nElemendiKursor;
                }
                nVertPikkus += cTRIDA.m_nKõrgus;
            }

            g.ReleaseHdc();
        }

        /*
         * bNäitaKursor = true tähendab tekstikursori kuvamist
         * bSätiKerimisribad = true tähendab kerimisribade alghindade proovimist
         * bBlokeeriKursor = true tähendab, et koopia roll valitud kursori järgijast muutub.
         */
        public void Värskenda(Boolean bNäitaKursor, Boolean bSätiKerimisribad, Boolean bBlokeeriKursor, Boolean bShiftSees)
        {
            // The anchor follows the caret unless Shift is held or bBlokeeriKursor is set; mouse
            // drags, wheel scrolling, select-all and formatting pass the block flag to keep the
            // selection.
            if (!bShiftSees && !bBlokeeriKursor)
            {
                m_nShiftKursor = m_nKursor;
            }

            // The scroll range comes from the sum of all row heights.
            if (bSätiKerimisribad)
            {
                Size ptKoordinaat = new Size(0, 0);

                for (int i = 0; i < m_arrTRIDA.Count; ++i)
                {
                    TRIDA cTRIDA = m_arrTRIDA[i];
                    for (int j = 0; j < cTRIDA.m_arrELEMENT.Count; ++j)
                    {
                        TELEMENT cTELEMENT = cTRIDA.m_arrELEMENT[j];
                        if (ptKoordinaat.Width < cTELEMENT.m_ptPositsioon.X + cTELEMENT.m_cSuurus.Width)
                        {
                            ptKoordinaat.Width = cTELEMENT.m_ptPositsioon.X + cTELEMENT.m_cSuurus.Width;
                        }
                    }
                    ptKoordinaat.Height += cTRIDA.m_nKõrgus;
                }

                // When the content fits in the view, or the view has no height yet, the range
                // collapses to 0 to 0.
                if (m_cVaade.ClientSize.Height == 0 || ptKoordinaat.Height < m_cVaade.ClientSize.Height)
                {
                    m_cVertKerimisriba.Minimum = 0;
                    m_cVertKerimisriba.Maximum = 0;
                }
                else
                {
                    try
                    {
                        m_cVertKerimisriba.Minimum = 0;
                        // LargeChange is added because a user-moved scroll bar stops at Maximum -
                        // LargeChange + 1. Example: 500 px of content, a 300 px view and
                        // LargeChange 10 give Maximum 210, and dragging reaches 201; any exception
                        // here collapses the range to 0 to 0.
                        m_cVertKerimisriba.Maximum = ptKoordinaat.Height - m_cVaade.ClientSize.Height + m_cVertKerimisriba.LargeChange;
                    }
                    catch
                    {
                        m_cVertKerimisriba.Minimum = 0;
                        m_cVertKerimisriba.Maximum = 0;
                    }
                }
            }

            if (bNäitaKursor)
            {
                // The caret element's rectangle is computed in document coordinates; if the caret
                // index matches no element it stays empty at the top, which scrolls toward the
                // start.
                Rectangle ptPositsioon = new Rectangle(0, 0, 0, 0);
                Int32 nKursor = 0;
                Int32 nVertPikkus = 0;
                for (Int32 i = 0; i < m_arrTRIDA.Count; ++i)
                {
                    TRIDA cTRIDA = m_arrTRIDA[i];
                    for (Int32 j = 0; j < cTRIDA.m_arrELEMENT.Count; ++j)
                    {
                        TELEMENT cTELEMENT = cTRIDA.m_arrELEMENT[j];
                        if (m_nKursor == nKursor)
                        {
                            ptPositsioon = new Rectangle(cTELEMENT.m_ptPositsioon.X, nVertPikkus, cTELEMENT.m_cSuurus.Width, cTRIDA.m_nKõrgus);
                        }
                        ++nKursor;
                    }
                    nVertPikkus += cTRIDA.m_nKõrgus;
                }

                // Setting Value outside Minimum to Maximum throws ArgumentOutOfRangeException;
                // swallowing it leaves the scroll position unchanged.
                try
                {
                    // Kerimisriba kerimine
                    Int32 nUusVäärtus = m_cVertKerimisriba.Value;
                    // The scroll moves as little as needed: up to the caret row's top when the row
                    // is above the view, or down so its bottom meets the view's bottom. Example:
                    // scroll 0, view 300 and a caret row from 320 to 340 give a new value of 40.
                    if (nUusVäärtus > ptPositsioon.Top)
                    {
                        nUusVäärtus = ptPositsioon.Top;
                    }

                    if (ptPositsioon.Bottom - nUusVäärtus > m_cVaade.ClientSize.Height)
                    {
                        nUusVäärtus = ptPositsioon.Bottom - m_cVaade.ClientSize.Height;
                    }
                    m_cVertKerimisriba.Value = nUusVäärtus;
                }
                catch
                {
                }
            }

            // Joonistame graafilisse aluse kõik vajaliku
            this.Joonista(m_gGraafika);

            // Joonistame vaate graafika põhja peale
            Graphics g = m_cVaade.CreateGraphics();
            // Drawing off-screen and then copying once with DrawImage means the view never shows a
            // half-drawn frame.
            g.DrawImage(m_bmGraafika, new Point(0,0));
            g.Dispose();

            // vormingu muutused värskendatuvad vastavalt muutunule
            if (this.FindForm() != null)
            {
                // Each refresh passes the element at the selection start to the host's
                // MuudaVormingRiba, reached by casting the form to Ülesanne, and then calls
                // SätiRibadMenüü on the same host.
                EvtaRix.dokument.Ülesanne cÜlesanne = this.FindForm() as EvtaRix.dokument.Ülesanne;
                Int32 nA = (m_nKursor < m_nShiftKursor ? m_nKursor : m_nShiftKursor);
                TELEMENT cTELEMENT = this.TooValitudElement();
                cÜlesanne.m_cRaam.MuudaVormingRiba(cTELEMENT);
            }
            if (this.FindForm() != null)
            {
                ((this.FindForm() as EvtaRix.dokument.Ülesanne)).m_cRaam.SätiRibadMenüü();
            }

        }

        /// <summary>
        /// Characters below a space are ignored here because KeyDown already handles those keys. In
        /// overwrite mode a TELMÄRK at the caret is changed in place unless it is its paragraph's
        /// last element; otherwise a new character with the caret element's font is inserted before
        /// the caret. In both cases the caret advances and only this paragraph is re-wrapped.
        /// Example: overwriting at 1 in "abc¶" with x gives "axc¶" and caret 2.
        /// </summary>
        private void LisaMärk(Char sMärk)
        {
            if (sMärk >= ' ')
            {
                this.AlustaKirjutamist();
                this.KustutaValitudElemendid();

                Int32 nKursor = 0;
                for (Int32 i = 0; i < m_arrTPARAGRAAF.Count; ++i)
                {
                    TPARAGRAAF cTPARAGRAAF = m_arrTPARAGRAAF[i];
                    for (Int32 j = 0; j < cTPARAGRAAF.m_arrELEMENT.Count; ++j)
                    {
                        if (nKursor == m_nKursor)
                        {
                            TELEMENT cELEMENT = cTPARAGRAAF.m_arrELEMENT[j];

                            if (m_bInsertSees && cELEMENT.GetType() == typeof(TELMÄRK) && j < cTPARAGRAAF.m_arrELEMENT.Count - 1)
                            {
                                ((TELMÄRK)cELEMENT).m_sMärk = sMärk;
                                ((TELMÄRK)cELEMENT).ArvutaSuurus(m_nSuum);
                            }
                            else
                            {
                                TELMÄRK uusElement = new TELMÄRK();
                                uusElement.m_sMärk = sMärk;
                                uusElement.m_KIRI = (TKIRI)cELEMENT.m_KIRI.Clone();
                                uusElement.ArvutaSuurus(m_nSuum);

                                cTPARAGRAAF.m_arrELEMENT.Insert(j, uusElement);
                            }

                            ++m_nKursor;
                            m_nShiftKursor = m_nKursor;
                            cTPARAGRAAF.ReastaRead(m_arrTRIDA, m_cVaade.ClientSize.Width);
                            this.Värskenda(true, true, false, false);
                            return;
                        }
                        ++nKursor;
                    }
                }
            }
        }

        /// <summary>
        /// Inserts each character of strSümbolid at consecutive positions from the caret, each with
        /// the caret element's font but with the font name taken from arrKirjatüübid at the same
        /// position, so the array needs at least as many entries as the string. Example: a
        /// two-character string at paragraph position j lands at j and j + 1, and the caret
        /// advances by 2. The paragraph is re-wrapped after each character and the view refreshed
        /// once at the end.
        /// </summary>
        public void LisaSümbolid(String strSümbolid, String[] arrKirjatüübid)
        {
            this.AlustaKirjutamist();
            this.KustutaValitudElemendid();

            Int32 nKursor = 0;
            for (Int32 i = 0; i < m_arrTPARAGRAAF.Count; ++i)
            {
                TPARAGRAAF cTPARAGRAAF = m_arrTPARAGRAAF[i];
                for (Int32 j = 0; j < cTPARAGRAAF.m_arrELEMENT.Count; ++j)
                {
                    if (nKursor == m_nKursor)
                    {
                        TELEMENT cELEMENT = cTPARAGRAAF.m_arrELEMENT[j];

                        for (Int32 x = 0; x < strSümbolid.Length; x++)
                        {
                            TELMÄRK uusElement = new TELMÄRK();
                            uusElement.m_sMärk = strSümbolid[x];
                            uusElement.m_KIRI = (TKIRI)cELEMENT.m_KIRI.Clone();
                            uusElement.m_KIRI.m_strKirjatüüp = arrKirjatüübid[x];
                            uusElement.ArvutaSuurus(m_nSuum);

                            cTPARAGRAAF.m_arrELEMENT.Insert(j + x, uusElement);

                            ++m_nKursor;
                            m_nShiftKursor = m_nKursor;
                            cTPARAGRAAF.ReastaRead(m_arrTRIDA, m_cVaade.ClientSize.Width);
                        }

                        this.Värskenda(true, true, false, false);
                        return;
                    }
                    ++nKursor;
                }
            }
        }

        /// <summary>
        /// Removes the element at flat index nIndeks and returns true, or returns false when
        /// nothing is removed. A paragraph end that is not in the last paragraph is removed by
        /// merging the next paragraph into this one; any other element is removed only if it is not
        /// its paragraph's last element. Each removal opens or extends a typing run. Rows still
        /// list removed elements until re-wrapped, so every caller runs ReastaElemendid next.
        /// </summary>
        private Boolean KustutaElement(Int32 nIndeks)
        {
            Int32 nKursor = 0;
            for (Int32 i = 0; i < m_arrTPARAGRAAF.Count; ++i)
            {
                TPARAGRAAF tmpTPARAGRAAF = m_arrTPARAGRAAF[i];
                for (Int32 j = 0; j < tmpTPARAGRAAF.m_arrELEMENT.Count; ++j)
                {
                    if (nKursor == nIndeks)
                    {
                        if (tmpTPARAGRAAF.m_arrELEMENT[j].GetType() == typeof(TELENTER) &&
                            i < m_arrTPARAGRAAF.Count - 1)
                        {
                            this.AlustaKirjutamist();

                            tmpTPARAGRAAF.m_arrELEMENT.RemoveAt(j);
                            TPARAGRAAF cTPARAGRAAF = m_arrTPARAGRAAF[i + 1];
                            // All of the next paragraph's elements are appended, so the merged
                            // paragraph ends with the next paragraph's end element and keeps this
                            // paragraph's alignment.
                            tmpTPARAGRAAF.m_arrELEMENT.AddRange(cTPARAGRAAF.m_arrELEMENT.GetRange(0, cTPARAGRAAF.m_arrELEMENT.Count));
                            Boolean bMuutus;
                             // Every row of the absorbed paragraph is removed one at a time,
                             // restarting the scan after each removal because RemoveAt shifts the
                             // later indices.
                             do{
                                  bMuutus = false;
                                  for (Int32 k = 0; k < m_arrTRIDA.Count; ++k)
                                  {
                                      if (m_arrTRIDA[k].m_PARAGRAAF == cTPARAGRAAF)
                                      {
                                          m_arrTRIDA.RemoveAt(k);
                                          bMuutus = true;
                                          break;
                                      }
                                  }
                             } while (bMuutus);

                            m_arrTPARAGRAAF.RemoveAt(i + 1);

                            return true;
                        }
                        else if(j < tmpTPARAGRAAF.m_arrELEMENT.Count-1)
                        {
                            this.AlustaKirjutamist();

                            tmpTPARAGRAAF.m_arrELEMENT.RemoveAt(j);

                            return true;
                        }
                    }
                    ++nKursor;
                }
            }
            return false;
        }

        /// <summary>
        /// Removes nL - nA elements, always at index nA, since each removal shifts the rest left.
        /// Example: the range 3 to 6 deletes index 3 three times. It returns true whenever a
        /// selection existed, even if some removals were refused, and false with nothing changed
        /// otherwise; the caret and anchor collapse to nA.
        /// </summary>
        private Boolean KustutaValitudElemendid()
        {
            Int32 nA = (m_nKursor < m_nShiftKursor ? m_nKursor : m_nShiftKursor);
            Int32 nL = (m_nKursor > m_nShiftKursor ? m_nKursor : m_nShiftKursor);

            if (nA != nL)
            {
                for (Int32 i = nA; i < nL; ++i)
                {
                    this.KustutaElement(nA);
                }
                this.ReastaElemendid();

                m_nKursor = nA;
                m_nShiftKursor = m_nKursor;
                this.Värskenda(true, true, false, false);

                return true;
            }
            return false;
        }

        /// <summary>
        /// Re-wraps every paragraph at the view's current width; used after edits that may touch
        /// several paragraphs or leave stale rows.
        /// </summary>
        public void ReastaElemendid()
        {
            for (int b = 0; b < m_arrTPARAGRAAF.Count; b++)
            {
                m_arrTPARAGRAAF[b].ReastaRead(m_arrTRIDA, m_cVaade.ClientSize.Width);
            }
        }

        /// <summary>
        /// Inserts a tab before the caret with the caret element's font, as part of the typing run
        /// and replacing any selection; unlike characters, tabs are never overwritten.
        /// </summary>
        private void LisaTab()
        {
            this.AlustaKirjutamist();
            this.KustutaValitudElemendid();

            Int32 nKursor = 0;
            for (Int32 i = 0; i < m_arrTPARAGRAAF.Count; ++i)
            {
                TPARAGRAAF tmpTPARAGRAAF = m_arrTPARAGRAAF[i];
                for (Int32 j = 0; j < tmpTPARAGRAAF.m_arrELEMENT.Count; ++j)
                {
                    if (nKursor == m_nKursor)
                    {
                        TELEMENT cELEMENT = tmpTPARAGRAAF.m_arrELEMENT[j];
                        TELTAB uusElement = new TELTAB();
                        uusElement.m_KIRI = (TKIRI)cELEMENT.m_KIRI.Clone();
                        uusElement.ArvutaSuurus(m_nSuum);
                        tmpTPARAGRAAF.m_arrELEMENT.Insert(j, uusElement);
                        ++m_nKursor;
                        m_nShiftKursor = m_nKursor;
                        tmpTPARAGRAAF.ReastaRead(m_arrTRIDA, m_cVaade.ClientSize.Width);
                        this.Värskenda(true, true, false, false);
                        return;
                    }
                    ++nKursor;
                }
            }
        }

        /// <summary>
        /// Maps a view point to a flat index. An element hit directly returns its index at once. If
        /// the point is only in an element's vertical band, the fallback becomes the first index of
        /// that row, and if an element lies wholly above the point, the fallback becomes that
        /// element's index; the last fallback set wins. So a click left or right of a row's
        /// elements gives the row's first index, and a click below all text gives the last element
        /// of the last row.
        /// </summary>
        private Int32 TooKursorPunktist(Point ptPunkt)
        {
            Int32 nKursor = 0;
            Int32 nTulemus = 0;
            Int32 nHoideVert = 0;
            for (Int32 i = 0; i < m_arrTRIDA.Count; ++i)
            {
                TRIDA cTRIDA = m_arrTRIDA[i];

                Int32 nHoideKursor = nTulemus;
                for (Int32 j = 0; j < cTRIDA.m_arrELEMENT.Count; ++j)
                {
                    TELEMENT cTELEMENT = cTRIDA.m_arrELEMENT[j];
                    Point ptNihe = new Point(0, nHoideVert - m_cVertKerimisriba.Value);

                    Point ptLoppPunkt = new Point(cTELEMENT.m_ptPositsioon.X + ptNihe.X, cTELEMENT.m_ptPositsioon.Y + ptNihe.Y);
                    Rectangle moAla = new Rectangle(ptLoppPunkt, new Size(cTELEMENT.m_cSuurus.Width, cTRIDA.m_nKõrgus));

                    // Rectangle.Contains excludes the right and bottom edges, so a point on an
                    // element's right edge belongs to the next element.
                    if (moAla.Contains(ptPunkt))
                    {
                        // Sees
                        return nTulemus;
                    }
                    else if(moAla.Contains(new Point(moAla.Left, ptPunkt.Y)))
                    {
                        // Element samas reas. Ainult x ei ole õige..
                        nKursor = nHoideKursor;
                    }
                    else if(moAla.Bottom < ptPunkt.Y)
                    {
                        // Edaspool on veel.. Aga õige täpse asukoht leia edaspoolt.
                        nKursor = nTulemus;
                    }

                    ++nTulemus;
                }
                nHoideVert += cTRIDA.m_nKõrgus;
            }
            return nKursor;
        }

        /// <summary>
        /// Returns the row index that holds the caret itself, not the selection start, or 0 when
        /// the caret index matches no element.
        /// </summary>
        private Int32 TooValitudElemendiRida()
        {
            Int32 nKursor = m_nKursor;
            Int32 nPuhver = 0;
            for (Int32 i = 0; i < m_arrTRIDA.Count; ++i)
            {
                TRIDA cTRIDA = m_arrTRIDA[i];
                for (Int32 j = 0; j < cTRIDA.m_arrELEMENT.Count; ++j)
                {
                    if (nPuhver == nKursor)
                    {
                        return i;
                    }
                    ++nPuhver;
                }
            }
            return 0;
        }

        /// <summary>
        /// Returns the element at the selection start, searched through the paragraphs, or null
        /// when that index matches no element. Formatting commands read the current attributes from
        /// it.
        /// </summary>
        public TELEMENT TooValitudElement()
        {
            Int32 nA = m_nKursor < m_nShiftKursor ? m_nKursor : m_nShiftKursor;
            
            Int32 nPuhver = 0;
            for (Int32 i = 0; i < m_arrTPARAGRAAF.Count; ++i)
            {
                TPARAGRAAF cTPARAGRAAF = m_arrTPARAGRAAF[i];
                for (Int32 j = 0; j < cTPARAGRAAF.m_arrELEMENT.Count; ++j)
                {
                    if (nPuhver == nA)
                    {
                        return cTPARAGRAAF.m_arrELEMENT[j];
                    }
                    ++nPuhver;
                }
            }
            return null;
        }

        /// <summary>
        /// Arrow keys, Tab and Escape, with or without Shift, are declared input keys so that
        /// KeyDown receives them instead of the form using them for focus navigation; other
        /// combinations go to the base class.
        /// </summary>
        protected override bool IsInputKey(Keys keyData)
        {
            keyData &= ~Keys.Shift;
            switch (keyData)
            {
                case Keys.Left:
                case Keys.Right:
                case Keys.Up:
                case Keys.Down:
                case Keys.Tab:
                case Keys.Escape:
                    return true;
            }
            return base.IsInputKey(keyData);
        }

        /// <summary>
        /// Replaces the whole document: the caret, anchor, overwrite mode, scroll range and all
        /// four history stacks are reset. New paragraph and element objects are built with cloned
        /// fonts and sized at the new zoom, so the passed list is not stored; element types other
        /// than the three handled are dropped. Each paragraph gets one empty row, then everything
        /// is wrapped and the scroll range recomputed without scrolling to the caret.
        /// </summary>
        public void Säti(List<TPARAGRAAF> arrPARAGRAAF, Int32 nSuum)
        {
            m_nSuum = nSuum;

            m_nKursor = 0;
            m_nShiftKursor = 0;
            m_bInsertSees = false;
            m_cVertKerimisriba.Minimum = 0;
            m_cVertKerimisriba.Maximum = 0;
            m_arrTPARAGRAAF.Clear();
            m_arrTRIDA.Clear();
            m_arrTAGASIVÕTMAmiinus.Clear();
            m_arrTAGASIVÕTMApluss.Clear();
            m_arrUUESTITEGEMAmiinus.Clear();
            m_arrUUESTITEGEMApluss.Clear();

            for (int i = 0; i < arrPARAGRAAF.Count; ++i)
            {
                TPARAGRAAF cParagraaf = arrPARAGRAAF[i];
                TPARAGRAAF uusParagraaf = new TPARAGRAAF();
                uusParagraaf.m_Joondus = cParagraaf.m_Joondus;
                for (int j = 0; j < cParagraaf.m_arrELEMENT.Count; j++)
                {
                    TELEMENT cElement = cParagraaf.m_arrELEMENT[j];
                    if (cElement.GetType() == typeof(TELMÄRK))
                    {
                        TELMÄRK cTELMÄRK = new TELMÄRK();
                        cTELMÄRK.m_sMärk = ((TELMÄRK)cElement).m_sMärk;
                        cTELMÄRK.m_KIRI = (TKIRI)cElement.m_KIRI.Clone();
                        cTELMÄRK.ArvutaSuurus(nSuum);
                        uusParagraaf.m_arrELEMENT.Add(cTELMÄRK);
                    }
                    else if (cElement.GetType() == typeof(TELTAB))
                    {
                        TELTAB cTELTAB = new TELTAB();
                        cTELTAB.m_KIRI = (TKIRI)cElement.m_KIRI.Clone();
                        cTELTAB.ArvutaSuurus(nSuum);
                        uusParagraaf.m_arrELEMENT.Add(cTELTAB);
                    }
                    else if (cElement.GetType() == typeof(TELENTER))
                    {
                        TELENTER cTELENTER = new TELENTER();
                        cTELENTER.m_KIRI = (TKIRI)cElement.m_KIRI.Clone();
                        cTELENTER.ArvutaSuurus(nSuum);
                        uusParagraaf.m_arrELEMENT.Add(cTELENTER);
                    }
                }
                m_arrTPARAGRAAF.Add(uusParagraaf);

                TRIDA cRida = new TRIDA();
                cRida.m_PARAGRAAF = uusParagraaf;
                m_arrTRIDA.Add(cRida);
            }

            this.ReastaElemendid();
            this.Värskenda(false, true, false, false);
        }

        /// <summary>
        /// Chooses the range a formatting command affects. A non-empty selection is returned as is.
        /// Otherwise the range is the word around index n inside its paragraph, bounded by spaces
        /// or tabs, and if n matches no element the callers' initial values are left unchanged.
        /// </summary>
        private void TooKursorid(int n, ref int n1, ref int n2)
        {
            int a = (m_nKursor < m_nShiftKursor ? m_nKursor : m_nShiftKursor);
            int l = (m_nKursor > m_nShiftKursor ? m_nKursor : m_nShiftKursor);

            if (a != l)
            {
                n1 = a;
                n2 = l;
                return;
            }

            int nPikkus = 0;
            for (int i = 0; i < m_arrTPARAGRAAF.Count; ++i)
            {
                TPARAGRAAF cTPARAGRAAF = m_arrTPARAGRAAF[i];
                int nAjuti = nPikkus;
                for (int j = 0; j < cTPARAGRAAF.m_arrELEMENT.Count; ++j)
                {
                    TELEMENT cTELEMENT = cTPARAGRAAF.m_arrELEMENT[j];
                    if (nPikkus == n)
                    {
                        n1 = nAjuti;

                        // The backward scan starts at the element before n; the nearest space or
                        // tab becomes n1 and is included, and with none found n1 is the paragraph
                        // start.
                        for (int k = j - 1; k >= 0; --k)
                        {
                            TELEMENT uusELEMENT = cTPARAGRAAF.m_arrELEMENT[k];
                            if ((uusELEMENT.GetType() == typeof(TELMÄRK) && ((TELMÄRK)uusELEMENT).m_sMärk == ' ') ||
                                uusELEMENT.GetType() == typeof(TELTAB))
                            {
                                n1 = nAjuti + k;
                                break;
                            }
                        }

                        // The default end lies past the paragraph's last element, so the paragraph
                        // end element is included when no separator follows.
                        n2 = nAjuti + cTPARAGRAAF.m_arrELEMENT.Count;

                        // The forward scan starts after n, and the first space or tab found
                        // becomes the excluded end. Example: "ab cd¶" starting at 0 with n = 4
                        // gives 2 to 6, covering " cd¶", while n = 0 gives 0 to 2, covering "ab".
                        for (int k = j + 1; k < cTPARAGRAAF.m_arrELEMENT.Count; ++k)
                        {
                            TELEMENT uusELEMENT = cTPARAGRAAF.m_arrELEMENT[k];
                            if ((uusELEMENT.GetType() == typeof(TELMÄRK) && ((TELMÄRK)uusELEMENT).m_sMärk == ' ') ||
                                uusELEMENT.GetType() == typeof(TELTAB))
                            {
                                n2 = nAjuti + k;
                                break;
                            }
                        }
                        return;
                    }
                    ++nPikkus;
                }
            }
        }

        /// <summary>
        /// Applies one attribute to every element in flat range n1 to n2, excluding n2. The value
        /// arrives as an object and is converted through ToString: an integer for size, "True" or
        /// "False" for the style flags, a Win32 colour integer for the text colour, or an
        /// ELEMENTKIRI for the whole font.
        /// </summary>
        private void VormindaElement(TVORMING vorming, int n1, int n2)
        {
            Int32 nKursor = 0;
            for (Int32 i = 0; i < m_arrTPARAGRAAF.Count; ++i)
            {
                TPARAGRAAF cTPARAGRAAF = m_arrTPARAGRAAF[i];
                for (Int32 j = 0; j < cTPARAGRAAF.m_arrELEMENT.Count; ++j)
                {
                    TELEMENT cELEMENT = cTPARAGRAAF.m_arrELEMENT[j];

                    if (nKursor >= n1 && nKursor < n2)
                    {
                        switch (vorming.m_TÜÜP)
                        {
                            case TVORMING.VTÜÜP.Kirjatüüp:
                                {
                                    cELEMENT.m_KIRI.m_strKirjatüüp = vorming.m_oVäärtus.ToString();
                                }
                                break;
                            case TVORMING.VTÜÜP.Suurus:
                                {
                                    cELEMENT.m_KIRI.m_nSuurus = Int32.Parse(vorming.m_oVäärtus.ToString());
                                }
                                break;
                            case TVORMING.VTÜÜP.Paks:
                                {
                                    cELEMENT.m_KIRI.m_bPaks = Boolean.Parse(vorming.m_oVäärtus.ToString());
                                }
                                break;
                            case TVORMING.VTÜÜP.Kaldkiri:
                                {
                                    cELEMENT.m_KIRI.m_bKaldkiri = Boolean.Parse(vorming.m_oVäärtus.ToString());
                                }
                                break;
                            case TVORMING.VTÜÜP.Allakriipsutama:
                                {
                                    cELEMENT.m_KIRI.m_bAllakriipsutatud = Boolean.Parse(vorming.m_oVäärtus.ToString());
                                }
                                break;
                            case TVORMING.VTÜÜP.Läbikriipsutama:
                                {
                                    cELEMENT.m_KIRI.m_bLäbikriipsutatud = Boolean.Parse(vorming.m_oVäärtus.ToString());
                                }
                                break;
                            case TVORMING.VTÜÜP.Ülaindeks:
                                {
                                    // Superscript and subscript exclude each other: switching one
                                    // on clears the other, as the subscript case does in reverse.
                                    cELEMENT.m_KIRI.m_bÜlaindeks = Boolean.Parse(vorming.m_oVäärtus.ToString());
                                    if (cELEMENT.m_KIRI.m_bÜlaindeks)
                                    {
                                        cELEMENT.m_KIRI.m_bAlaindeks = false;
                                    }
                                }
                                break;
                            case TVORMING.VTÜÜP.Alaindeks:
                                {
                                    cELEMENT.m_KIRI.m_bAlaindeks = Boolean.Parse(vorming.m_oVäärtus.ToString());
                                    if (cELEMENT.m_KIRI.m_bAlaindeks)
                                    {
                                        cELEMENT.m_KIRI.m_bÜlaindeks = false;
                                    }
                                }
                                break;
                            case TVORMING.VTÜÜP.Kirjavärv:
                                {
                                    // The colour string is the Win32 integer produced by
                                    // ColorTranslator.ToWin32 in CValijaKirjavärv, and FromWin32
                                    // turns it back into a Color.
                                    cELEMENT.m_KIRI.m_clKirjavärv = ColorTranslator.FromWin32(Int32.Parse(vorming.m_oVäärtus.ToString()));
                                }
                                break;
                            case TVORMING.VTÜÜP.Kiri:
                                {
                                    cELEMENT.m_KIRI.Säti((vorming.m_oVäärtus as EvtaRix.objekt.ELEMENTKIRI));
                                }
                                break;
                            default:
                                break;
                        }
                        
                        // Each element's size is recomputed because font changes alter its
                        // measurements; positions are updated by the caller's ReastaElemendid.
                        if (cELEMENT.GetType() == typeof(TELMÄRK))
                        {
                            (cELEMENT as TELMÄRK).ArvutaSuurus(m_nSuum);
                        }
                        else if (cELEMENT.GetType() == typeof(TELENTER))
                        {
                            (cELEMENT as TELENTER).ArvutaSuurus(m_nSuum);
                        }
                        else if (cELEMENT.GetType() == typeof(TELTAB))
                        {
                            (cELEMENT as TELTAB).ArvutaSuurus(m_nSuum);
                        }
                    }

                    ++nKursor;
                }
            }
        }

        /// <summary>
        /// Sets the alignment of every paragraph that has at least one element in the range, so a
        /// range inside one word changes its whole paragraph. Joondus parses the value's enum name;
        /// Lõik maps the ELEMENTLÕIK alignment, and any value other than the four handled leaves
        /// the paragraph as it was.
        /// </summary>
        private void VormindaParagraaf(TVORMPARAGRAAF vorming, Int32 n1, Int32 n2)
        {
            Int32 nKursor = 0;
            for (Int32 i = 0; i < m_arrTPARAGRAAF.Count; ++i)
            {
                TPARAGRAAF cTPARAGRAAF = m_arrTPARAGRAAF[i];
                for (Int32 j = 0; j < cTPARAGRAAF.m_arrELEMENT.Count; ++j, ++nKursor)
                {
                    TELEMENT cELEMENT = cTPARAGRAAF.m_arrELEMENT[j];

                    if (nKursor >= n1 && nKursor < n2)
                    {
                        switch (vorming.m_TÜÜP)
                        {
                            case TVORMPARAGRAAF.PTÜÜP.Joondus:
                                {
                                    // The value is a HoriJoondus whose ToString yields its name,
                                    // which Enum.Parse turns back into the enum.
                                    cTPARAGRAAF.m_Joondus = (TPARAGRAAF.HoriJoondus)Enum.Parse(typeof(TPARAGRAAF.HoriJoondus), vorming.m_oVäärtus.ToString());
                                }
                                break;
                            case TVORMPARAGRAAF.PTÜÜP.Lõik:
                                {
                                    switch ((vorming.m_oVäärtus as EvtaRix.objekt.ELEMENTLÕIK).m_JOONDUS)
                                    {
                                        case EvtaRix.objekt.ELEMENTLÕIK.JOONDUS.Vasak:
                                            {
                                                cTPARAGRAAF.m_Joondus = TPARAGRAAF.HoriJoondus.Vasak;
                                            }
                                            break;
                                        case EvtaRix.objekt.ELEMENTLÕIK.JOONDUS.Keskel:
                                            {
                                                cTPARAGRAAF.m_Joondus = TPARAGRAAF.HoriJoondus.Keskel;
                                            }
                                            break;
                                        case EvtaRix.objekt.ELEMENTLÕIK.JOONDUS.Parem:
                                            {
                                                cTPARAGRAAF.m_Joondus = TPARAGRAAF.HoriJoondus.Parem;
                                            }
                                            break;
                                        case EvtaRix.objekt.ELEMENTLÕIK.JOONDUS.Rööp:
                                            {
                                                cTPARAGRAAF.m_Joondus = TPARAGRAAF.HoriJoondus.Rööp;
                                            }
                                            break;
                                    }
                                }
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// All formatting commands below follow one pattern: before-snapshot, range from
        /// TooKursorid at the selection start, apply, re-wrap everything, refresh with the anchor
        /// kept, after-snapshot. This one applies the paragraph alignment from UusLõik and then
        /// gives keyboard focus back to this control.
        /// </summary>
        public void VormingLõik(ELEMENTLÕIK UusLõik)
        {
            this.KoopiaMiinus("Vorminda");

            Int32 nA = (m_nKursor < m_nShiftKursor ? m_nKursor : m_nShiftKursor);

            TELEMENT cELEMENT = this.TooValitudElement();

            Int32 n1 = 0;
            Int32 n2 = 0;
            this.TooKursorid(nA, ref n1, ref n2);

            TVORMPARAGRAAF tmpTVORMINGPARAGRAAF = new TVORMPARAGRAAF();
            tmpTVORMINGPARAGRAAF.m_TÜÜP = TVORMPARAGRAAF.PTÜÜP.Lõik;
            tmpTVORMINGPARAGRAAF.m_oVäärtus = UusLõik;

            this.VormindaParagraaf(tmpTVORMINGPARAGRAAF, n1, n2);

            this.ReastaElemendid();
            this.Värskenda(true, true, true, false);

            this.KoopiaPluss("Vorminda");

            this.Focus();
        }

        /// <summary>
        /// Sets justified alignment on every paragraph touched by the range.
        /// </summary>
        public void VormingRööp()
        {
            this.KoopiaMiinus("Vorminda");

            Int32 nA = (m_nKursor < m_nShiftKursor ? m_nKursor : m_nShiftKursor);

            TELEMENT cELEMENT = this.TooValitudElement();

            Int32 n1 = 0;
            Int32 n2 = 0;
            this.TooKursorid(nA, ref n1, ref n2);

            TVORMPARAGRAAF tmpTVORMINGPARAGRAAF = new TVORMPARAGRAAF();
            tmpTVORMINGPARAGRAAF.m_TÜÜP = TVORMPARAGRAAF.PTÜÜP.Joondus;
            tmpTVORMINGPARAGRAAF.m_oVäärtus = TPARAGRAAF.HoriJoondus.Rööp;

            this.VormindaParagraaf(tmpTVORMINGPARAGRAAF, n1, n2);

            this.ReastaElemendid();
            this.Värskenda(true, true, true, false);

            this.KoopiaPluss("Vorminda");
        }

        /// <summary>
        /// Sets right alignment on every paragraph touched by the range.
        /// </summary>
        public void VormingParem()
        {
            this.KoopiaMiinus("Vorminda");

            Int32 nA = (m_nKursor < m_nShiftKursor ? m_nKursor : m_nShiftKursor);

            TELEMENT cELEMENT = this.TooValitudElement();

            Int32 n1 = 0;
            Int32 n2 = 0;
            this.TooKursorid(nA, ref n1, ref n2);

            TVORMPARAGRAAF tmpTVORMINGPARAGRAAF = new TVORMPARAGRAAF();
            tmpTVORMINGPARAGRAAF.m_TÜÜP = TVORMPARAGRAAF.PTÜÜP.Joondus;
            tmpTVORMINGPARAGRAAF.m_oVäärtus = TPARAGRAAF.HoriJoondus.Parem;

            this.VormindaParagraaf(tmpTVORMINGPARAGRAAF, n1, n2);

            this.ReastaElemendid();
            this.Värskenda(true, true, true, false);

            this.KoopiaPluss("Vorminda");
        }

        /// <summary>
        /// Sets centred alignment on every paragraph touched by the range.
        /// </summary>
        public void VormingKeskele()
        {
            this.KoopiaMiinus("Vorminda");

            Int32 nA = (m_nKursor < m_nShiftKursor ? m_nKursor : m_nShiftKursor);

            TELEMENT cELEMENT = this.TooValitudElement();

            Int32 n1 = 0;
            Int32 n2 = 0;
            this.TooKursorid(nA, ref n1, ref n2);

            TVORMPARAGRAAF tmpTVORMINGPARAGRAAF = new TVORMPARAGRAAF();
            tmpTVORMINGPARAGRAAF.m_TÜÜP = TVORMPARAGRAAF.PTÜÜP.Joondus;
            tmpTVORMINGPARAGRAAF.m_oVäärtus = TPARAGRAAF.HoriJoondus.Keskel;

            this.VormindaParagraaf(tmpTVORMINGPARAGRAAF, n1, n2);

            this.ReastaElemendid();
            this.Värskenda(true, true, true, false);

            this.KoopiaPluss("Vorminda");
        }

        /// <summary>
        /// Sets left alignment on every paragraph touched by the range.
        /// </summary>
        public void VormingVasak()
        {
            this.KoopiaMiinus("Vorminda");

            Int32 nA = (m_nKursor < m_nShiftKursor ? m_nKursor : m_nShiftKursor);

            TELEMENT cELEMENT = this.TooValitudElement();

            Int32 n1 = 0;
            Int32 n2 = 0;
            this.TooKursorid(nA, ref n1, ref n2);

            TVORMPARAGRAAF tmpTVORMINGPARAGRAAF = new TVORMPARAGRAAF();
            tmpTVORMINGPARAGRAAF.m_TÜÜP = TVORMPARAGRAAF.PTÜÜP.Joondus;
            tmpTVORMINGPARAGRAAF.m_oVäärtus = TPARAGRAAF.HoriJoondus.Vasak;

            this.VormindaParagraaf(tmpTVORMINGPARAGRAAF, n1, n2);

            this.ReastaElemendid();
            this.Värskenda(true, true, true, false);

            this.KoopiaPluss("Vorminda");
        }

        /// <summary>
        /// Opens a VärviValija in a drop-down at ptAsukoht relative to cJuhtija, preset to the
        /// selection-start element's colour; nothing changes until its ValitudKlikkida event
        /// reports a colour. Zero margins and padding make the drop-down fit the picker exactly.
        /// </summary>
        public void VormingKirjavärv(Point ptAsukoht, Control cJuhtija)
        {
            VärviValija cVärviValija = new VärviValija(this.TooValitudElement().m_KIRI.m_clKirjavärv);

            cVärviValija.ValitudKlikkida += new ValitudKlikkidaSündmus(this.CValijaKirjavärv_ValitudKlikkida);

            ToolStripDropDown cTDP = new ToolStripDropDown();
            cTDP.Margin = Padding.Empty;
            cTDP.Padding = Padding.Empty;

            ToolStripControlHost cTCH = new ToolStripControlHost(cVärviValija);
            cTCH.Margin = Padding.Empty;
            cTCH.Padding = Padding.Empty;
            cTDP.Items.Add(cTCH);

            cTDP.Show(cJuhtija, ptAsukoht);
            cVärviValija.Focus();
        }

        /// <summary>
        /// Applies the picked colour to the formatting range as one undo step, encoded as a Win32
        /// colour integer string for VormindaElement, and returns focus to this control.
        /// </summary>
        private void CValijaKirjavärv_ValitudKlikkida(Color cl)
        {
            this.KoopiaMiinus("Vorminda");

            Int32 nA = (m_nKursor < m_nShiftKursor ? m_nKursor : m_nShiftKursor);

            TELEMENT cELEMENT = this.TooValitudElement();

            Int32 n1 = 0;
            Int32 n2 = 0;
            this.TooKursorid(nA, ref n1, ref n2);

            TVORMING uusVorming = new TVORMING();
            uusVorming.m_TÜÜP = TVORMING.VTÜÜP.Kirjavärv;
            uusVorming.m_oVäärtus = ColorTranslator.ToWin32(cl).ToString();

            this.VormindaElement(uusVorming, n1, n2);

            this.ReastaElemendid();
            this.Värskenda(true, true, true, false);

            this.KoopiaPluss("Vorminda");

            this.Focus();
        }

        /// <summary>
        /// Takes focus first, then applies the font name to the formatting range as one undo step.
        /// </summary>
        public void VormingKirjatüüp(String strKirjatüüp)
        {
            this.Focus();

            this.KoopiaMiinus("Vorminda");

            Int32 nA = (m_nKursor < m_nShiftKursor ? m_nKursor : m_nShiftKursor);

            TELEMENT cELEMENT = this.TooValitudElement();

            Int32 n1 = 0;
            Int32 n2 = 0;
            this.TooKursorid(nA, ref n1, ref n2);

            TVORMING uusVorming = new TVORMING();
            uusVorming.m_TÜÜP = TVORMING.VTÜÜP.Kirjatüüp;
            uusVorming.m_oVäärtus = strKirjatüüp;

            this.VormindaElement(uusVorming, n1, n2);

            this.ReastaElemendid();
            this.Värskenda(true, true, true, false);

            this.KoopiaPluss("Vorminda");
        }

        /// <summary>
        /// Sizes outside 1 to 1200, the same bounds used by VormingVähendaFont and
        /// VormingSuurendaFont, show a message and change nothing. The catch covers the whole
        /// block, so a failed parse or any exception during formatting shows the second message.
        /// </summary>
        public void VormingSuurus(String strSuurus)
        {
            Int32 nSuurus = 0;
            try
            {
                nSuurus = Int32.Parse(strSuurus);
                if (nSuurus < 1 || nSuurus > 1200)
                    MessageBox.Show("Kirjasuurus 1 - 1200!");
                else
                {
                    this.Focus();

                    this.KoopiaMiinus("Vorminda");

                    Int32 nA = (m_nKursor < m_nShiftKursor ? m_nKursor : m_nShiftKursor);

                    TELEMENT cELEMENT = this.TooValitudElement();

                    Int32 n1 = 0;
                    Int32 n2 = 0;
                    this.TooKursorid(nA, ref n1, ref n2);

                    TVORMING uusVorming = new TVORMING();
                    uusVorming.m_TÜÜP = TVORMING.VTÜÜP.Suurus;
                    uusVorming.m_oVäärtus = nSuurus;

                    this.VormindaElement(uusVorming, n1, n2);

                    this.ReastaElemendid();
                    this.Värskenda(true, true, true, false);

                    this.KoopiaPluss("Vorminda");
                }
            }
            catch
            {
                MessageBox.Show("Täisarv reguleerib!");
            }
        }

        /// <summary>
        /// Toggles superscript according to the selection-start element and applies the result
        /// uniformly. Example: if the first selected element is already superscript, the whole
        /// range loses superscript, including elements that lacked it.
        /// </summary>
        public void VormingÜlaindeks()
        {
            this.KoopiaMiinus("Vorminda");

            Int32 nA = (m_nKursor < m_nShiftKursor ? m_nKursor : m_nShiftKursor);

            TELEMENT cELEMENT = this.TooValitudElement();

            Int32 n1 = 0;
            Int32 n2 = 0;
            this.TooKursorid(nA, ref n1, ref n2);

            TVORMING tmpTVORMING = new TVORMING();
            tmpTVORMING.m_TÜÜP = TVORMING.VTÜÜP.Ülaindeks;
            tmpTVORMING.m_oVäärtus = !(cELEMENT.m_KIRI.m_bÜlaindeks);

            this.VormindaElement(tmpTVORMING, n1, n2);

            this.ReastaElemendid();
            this.Värskenda(true, true, true, false);

            this.KoopiaPluss("Vorminda");
        }

        /// <summary>
        /// Toggles subscript the same way, based on the selection-start element; turning it on also
        /// clears superscript in VormindaElement.
        /// </summary>
        public void VormingAlaindeks()
        {
            this.KoopiaMiinus("Vorminda");

            Int32 nA = (m_nKursor < m_nShiftKursor ? m_nKursor : m_nShiftKursor);

            TELEMENT cELEMENT = this.TooValitudElement();

            Int32 n1 = 0;
            Int32 n2 = 0;
            this.TooKursorid(nA, ref n1, ref n2);

            TVORMING tmpTVORMING = new TVORMING();
            tmpTVORMING.m_TÜÜP = TVORMING.VTÜÜP.Alaindeks;
            tmpTVORMING.m_oVäärtus = !(cELEMENT.m_KIRI.m_bAlaindeks);

            this.VormindaElement(tmpTVORMING, n1, n2);

            this.ReastaElemendid();
            this.Värskenda(true, true, true, false);

            this.KoopiaPluss("Vorminda");
        }

        /// <summary>
        /// Toggles strikethrough for the whole range based on the selection-start element.
        /// </summary>
        public void VormingLäbikriipsutama()
        {
            this.KoopiaMiinus("Vorminda");

            Int32 nA = (m_nKursor < m_nShiftKursor ? m_nKursor : m_nShiftKursor);

            TELEMENT cELEMENT = this.TooValitudElement();

            Int32 n1 = 0;
            Int32 n2 = 0;
            this.TooKursorid(nA, ref n1, ref n2);

            TVORMING tmpTVORMING = new TVORMING();
            tmpTVORMING.m_TÜÜP = TVORMING.VTÜÜP.Läbikriipsutama;
            tmpTVORMING.m_oVäärtus = !(cELEMENT.m_KIRI.m_bLäbikriipsutatud);

            this.VormindaElement(tmpTVORMING, n1, n2);

            this.ReastaElemendid();
            this.Värskenda(true, true, true, false);

            this.KoopiaPluss("Vorminda");
        }

        /// <summary>
        /// Toggles underline for the whole range based on the selection-start element.
        /// </summary>
        public void VormingAllakriipsutama()
        {
            this.KoopiaMiinus("Vorminda");

            Int32 nA = (m_nKursor < m_nShiftKursor ? m_nKursor : m_nShiftKursor);

            TELEMENT cELEMENT = this.TooValitudElement();

            Int32 n1 = 0;
            Int32 n2 = 0;
            this.TooKursorid(nA, ref n1, ref n2);

            TVORMING tmpTVORMING = new TVORMING();
            tmpTVORMING.m_TÜÜP = TVORMING.VTÜÜP.Allakriipsutama;
            tmpTVORMING.m_oVäärtus = !(cELEMENT.m_KIRI.m_bAllakriipsutatud);

            this.VormindaElement(tmpTVORMING, n1, n2);

            this.ReastaElemendid();
            this.Värskenda(true, true, true, false);

            this.KoopiaPluss("Vorminda");
        }

        /// <summary>
        /// Toggles italic for the whole range based on the selection-start element.
        /// </summary>
        public void VormingKaldkiri()
        {
            this.KoopiaMiinus("Vorminda");

            Int32 nA = (m_nKursor < m_nShiftKursor ? m_nKursor : m_nShiftKursor);

            TELEMENT cELEMENT = this.TooValitudElement();

            Int32 n1 = 0;
            Int32 n2 = 0;
            this.TooKursorid(nA, ref n1, ref n2);

            TVORMING tmpTVORMING = new TVORMING();
            tmpTVORMING.m_TÜÜP = TVORMING.VTÜÜP.Kaldkiri;
            tmpTVORMING.m_oVäärtus = !(cELEMENT.m_KIRI.m_bKaldkiri);

            this.VormindaElement(tmpTVORMING, n1, n2);

            this.ReastaElemendid();
            this.Värskenda(true, true, true, false);

            this.KoopiaPluss("Vorminda");
        }

        /// <summary>
        /// Toggles bold for the whole range based on the selection-start element.
        /// </summary>
        public void VormingPaks()
        {
            this.KoopiaMiinus("Vorminda");

            Int32 nA = (m_nKursor < m_nShiftKursor ? m_nKursor : m_nShiftKursor);

            TELEMENT cELEMENT = this.TooValitudElement();

            Int32 n1 = 0;
            Int32 n2 = 0;
            this.TooKursorid(nA, ref n1, ref n2);

            TVORMING tmpTVORMING = new TVORMING();
            tmpTVORMING.m_TÜÜP = TVORMING.VTÜÜP.Paks;
            tmpTVORMING.m_oVäärtus = !(cELEMENT.m_KIRI.m_bPaks);

            this.VormindaElement(tmpTVORMING, n1, n2);

            this.ReastaElemendid();
            this.Värskenda(true, true, true, false);

            this.KoopiaPluss("Vorminda");
        }

        /// <summary>
        /// Applies a complete font description to the range through TKIRI.Säti and returns focus to
        /// this control.
        /// </summary>
        public void VormingKiri(ELEMENTKIRI UusKiri)
        {
            this.KoopiaMiinus("Vorminda");

            Int32 nA = (m_nKursor < m_nShiftKursor ? m_nKursor : m_nShiftKursor);

            TELEMENT cELEMENT = this.TooValitudElement();

            Int32 n1 = 0;
            Int32 n2 = 0;
            this.TooKursorid(nA, ref n1, ref n2);

            TVORMING uusVorming = new TVORMING();
            uusVorming.m_TÜÜP = TVORMING.VTÜÜP.Kiri;
            uusVorming.m_oVäärtus = UusKiri;

            this.VormindaElement(uusVorming, n1, n2);

            this.ReastaElemendid();
            this.Värskenda(true, true, true, false);

            this.KoopiaPluss("Vorminda");

            this.Focus();
        }

        /// <summary>
        /// Pushes the after-snapshot of the paragraphs, caret and anchor. It must follow the
        /// KoopiaMiinus of the same action so that both undo stacks stay paired. The host menus are
        /// refreshed so that undo becomes available.
        /// </summary>
        private void KoopiaPluss(string strTegevus)
        {
            // Both undo stacks grow together and reach the limit together, so they drop their
            // oldest entries in step and the pairing holds.
            if (m_arrTAGASIVÕTMApluss.Count == m_nMaksKoopia)
                m_arrTAGASIVÕTMApluss.RemoveAt(0);

            TKOOPIA cKoopia = new TKOOPIA();
            cKoopia.LisaKoopia(strTegevus, m_arrTPARAGRAAF, m_nKursor, m_nShiftKursor);
            m_arrTAGASIVÕTMApluss.Add(cKoopia);

            if (this.FindForm() != null)
            {
                ((this.FindForm() as EvtaRix.dokument.Ülesanne)).m_cRaam.SätiRibadMenüü();
            }
        }

        /// <summary>
        /// Any open typing run is closed first, so its after-snapshot is stored before this
        /// action's before-snapshot. Starting a new action clears both redo stacks.
        /// </summary>
        private void KoopiaMiinus(String strTegevus)
        {
            this.LõpetaKirjutamine();

            m_arrUUESTITEGEMAmiinus.Clear();
            m_arrUUESTITEGEMApluss.Clear();

            if (m_arrTAGASIVÕTMAmiinus.Count == m_nMaksKoopia)
                m_arrTAGASIVÕTMAmiinus.RemoveAt(0);

            TKOOPIA cKoopia = new TKOOPIA();
            cKoopia.LisaKoopia(strTegevus, m_arrTPARAGRAAF, m_nKursor, m_nShiftKursor);
            m_arrTAGASIVÕTMAmiinus.Add(cKoopia);
        }

        /// <summary>
        /// Closes an open typing run so pending typing can be undone, copies the top undo pair onto
        /// the redo stacks, restores the before-snapshot, and pops the pair. Example: typing "abc"
        /// and then applying bold leaves two pairs; the first undo restores the state before bold,
        /// the second the state before typing.
        /// </summary>
        public void TagasiVõtma()
        {
            this.LõpetaKirjutamine();

            if (m_arrTAGASIVÕTMApluss.Count > 0)
            {
                TKOOPIA cKoopia;

                if (m_arrUUESTITEGEMApluss.Count == m_nMaksKoopia)
                    m_arrUUESTITEGEMApluss.RemoveAt(0);
                cKoopia = new TKOOPIA();
                // A new TKOOPIA is filled from the top entry instead of storing the same reference
                // on the redo stack.
                cKoopia.LisaKoopia(m_arrTAGASIVÕTMApluss.Last());
                m_arrUUESTITEGEMApluss.Add(cKoopia);

                if (m_arrUUESTITEGEMAmiinus.Count == m_nMaksKoopia)
                    m_arrUUESTITEGEMAmiinus.RemoveAt(0);
                cKoopia = new TKOOPIA();
                cKoopia.LisaKoopia(m_arrTAGASIVÕTMAmiinus.Last());
                m_arrUUESTITEGEMAmiinus.Add(cKoopia);

                // The paragraphs, rows, caret and anchor are restored from the top
                // before-snapshot, which must happen before the pops remove that entry.
                m_arrTAGASIVÕTMAmiinus.Last().SätiKoopiast(m_arrTPARAGRAAF, m_arrTRIDA, ref m_nKursor, ref m_nShiftKursor, m_nSuum);

                m_arrTAGASIVÕTMApluss.RemoveAt(m_arrTAGASIVÕTMApluss.Count - 1);
                m_arrTAGASIVÕTMAmiinus.RemoveAt(m_arrTAGASIVÕTMAmiinus.Count - 1);
                // After the restore, every paragraph is re-wrapped at the current view width and
                // the scroll range recomputed.
                this.ReastaElemendid();
                this.Värskenda(true, true, false, false);
                this.Focus();
            }
        }

        /// <summary>
        /// Redo restores the "after" snapshot of the top redo pair and moves the pair back onto the
        /// undo stacks. Every new action clears the redo stacks in KoopiaMiinus, so redo is only
        /// available until the next edit.
        /// </summary>
        public void UuestiTegema()
        {
            this.LõpetaKirjutamine();

            if (m_arrUUESTITEGEMApluss.Count > 0)
            {
                TKOOPIA cKoopia;

                // Same limit as for undo: the redo pair is pushed back onto the undo stacks,
                // dropping the oldest undo entries when they are full.
                if (m_arrTAGASIVÕTMApluss.Count == m_nMaksKoopia)
                    m_arrTAGASIVÕTMApluss.RemoveAt(0);
                cKoopia = new TKOOPIA();
                cKoopia.LisaKoopia(m_arrUUESTITEGEMApluss.Last());
                m_arrTAGASIVÕTMApluss.Add(cKoopia);

                if (m_arrTAGASIVÕTMAmiinus.Count == m_nMaksKoopia)
                    m_arrTAGASIVÕTMAmiinus.RemoveAt(0);
                cKoopia = new TKOOPIA();
                cKoopia.LisaKoopia(m_arrUUESTITEGEMAmiinus.Last());
                m_arrTAGASIVÕTMAmiinus.Add(cKoopia);

                // Redo restores the after-snapshot, the state reached when the action originally
                // finished.
                m_arrUUESTITEGEMApluss.Last().SätiKoopiast(m_arrTPARAGRAAF, m_arrTRIDA, ref m_nKursor, ref m_nShiftKursor, m_nSuum);

                m_arrUUESTITEGEMApluss.RemoveAt(m_arrUUESTITEGEMApluss.Count - 1);
                m_arrUUESTITEGEMAmiinus.RemoveAt(m_arrUUESTITEGEMAmiinus.Count - 1);
                this.ReastaElemendid();
                this.Värskenda(true, true, false, false);
                this.Focus();
            }
        }

        /// <summary>
        /// The font dialog starts from the selection-start element's font, and only an OK result
        /// applies the chosen font through VormingKiri; the dialog is disposed either way.
        /// </summary>
        private void VormindaFont()
        {
            ELEMENTKIRI cKiri = new ELEMENTKIRI();
            ElementFont cDlg = new ElementFont(this.TooValitudElement().m_KIRI.TooElementKiri());
            if (cDlg.ShowDialog() == DialogResult.OK)
            {
                this.VormingKiri(cDlg.UusKiri);
            }
            cDlg.Dispose();
        }

        /// <summary>
        /// The paragraph settings come from the selection-start element's paragraph. The same
        /// ELEMENTLÕIK instance goes to the dialog and, after OK, to VormingLõik, so only changes
        /// the dialog makes to that instance are applied.
        /// </summary>
        private void VormindaLõik()
        {
            ELEMENTLÕIK UusLõik = new ELEMENTLÕIK();
            UusLõik = this.TooValitudElement().m_PARAGRAAF.TooElementLõik();
            ElementParagraaf cDlg = new ElementParagraaf(UusLõik);
            if (cDlg.ShowDialog() == DialogResult.OK)
            {
                this.VormingLõik(UusLõik);
            }
            cDlg.Dispose();
        }

        /// <summary>
        /// The new size is the selection-start element's size minus 1, applied uniformly to the
        /// range; at size 1 nothing happens and no undo entry is made. Example: selected sizes 12
        /// and 20, with 12 first, both become 11.
        /// </summary>
        public void VormingVähendaFont()
        {
            int a = (this.m_nKursor < this.m_nShiftKursor ? this.m_nKursor : this.m_nShiftKursor);

            TELEMENT cELEMENT = this.TooValitudElement();

            int n1 = 0;
            int n2 = 0;
            this.TooKursorid(a, ref n1, ref n2);

            int nSuurus = cELEMENT.m_KIRI.m_nSuurus;
            if (nSuurus > 1)
            {
                --nSuurus;

                this.KoopiaMiinus("Vorminda");

                TVORMING tmpTVORMING = new TVORMING();
                tmpTVORMING.m_TÜÜP = TVORMING.VTÜÜP.Suurus;
                tmpTVORMING.m_oVäärtus = nSuurus;

                this.VormindaElement(tmpTVORMING, n1, n2);

                this.ReastaElemendid();
                this.Värskenda(true, true, true, false);

                this.KoopiaPluss("Vorminda");
            }
        }

        /// <summary>
        /// The new size is the selection-start element's size plus 1, up to 1200, applied uniformly
        /// to the range; at 1200 nothing happens and no undo entry is made.
        /// </summary>
        public void VormingSuurendaFont()
        {
            int a = (this.m_nKursor < this.m_nShiftKursor ? this.m_nKursor : this.m_nShiftKursor);

            TELEMENT cELEMENT = this.TooValitudElement();

            int n1 = 0;
            int n2 = 0;
            this.TooKursorid(a, ref n1, ref n2);

            int nSuurus = cELEMENT.m_KIRI.m_nSuurus;
            if (nSuurus < 1200)
            {
                ++nSuurus;

                this.KoopiaMiinus("Vorminda");

                TVORMING tmpTVORMING = new TVORMING();
                tmpTVORMING.m_TÜÜP = TVORMING.VTÜÜP.Suurus;
                tmpTVORMING.m_oVäärtus = nSuurus;

                this.VormindaElement(tmpTVORMING, n1, n2);

                this.ReastaElemendid();
                this.Värskenda(true, true, true, false);

                this.KoopiaPluss("Vorminda");
            }

        }

        /// <summary>
        /// Undo is offered only once an after-snapshot exists, so typing in a run that is still
        /// open does not count until the run closes.
        /// </summary>
        public Boolean OnTagasiVõtma()
        {
            return m_arrTAGASIVÕTMApluss.Count > 0;
        }

        /// <summary>
        /// Redo is offered while the redo stacks hold a pair, which lasts only until the next new
        /// action.
        /// </summary>
        public Boolean OnUuestiTegema()
        {
            return m_arrUUESTITEGEMApluss.Count > 0;
        }

        /// <summary>
        /// Copy needs a non-empty selection.
        /// </summary>
        public Boolean OnKopeeri()
        {
            return !(m_nKursor == m_nShiftKursor);
        }

        /// <summary>
        /// Cut needs a non-empty selection.
        /// </summary>
        public Boolean OnLõika()
        {
            return !(m_nKursor == m_nShiftKursor);
        }

        /// <summary>
        /// Paste needs text on the clipboard.
        /// </summary>
        public Boolean OnKleebi()
        {
            return Clipboard.ContainsText();
        }
    }
}
