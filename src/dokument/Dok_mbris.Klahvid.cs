/*
 * Keyboard handling for the document control, plus a count of cursor positions. The cursor
 * m_nKursor is an index into the flat element list m_arrKOIKELEMENDID, and m_nShiftKursor is the
 * other end of the selection. KlahvAlla turns each key into a change to these two indexes, to the
 * paragraph list m_arrPARAGRAAF, to the row list m_arrRIDA or to a table, and then calls
 * Värskenda. Editing keys follow a fixed order: change the content, relayout with ReastaElemendid
 * or ReastaRead, collapse the selection by setting m_nShiftKursor equal to m_nKursor, then call
 * Värskenda. TooMaksKursor and the Return and Home/End handlers count positions the same way: one
 * per element, with tables stepping the counter through their own contents by ref.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using EvtaRix.dokument.element;

namespace EvtaRix.dokument
{
    public partial class DokÜmbris : Control
    {
        /// <summary>
        /// Handles one key press; bShiftAll and bCtrlAll are the modifier states. Movement keys
        /// pass bShiftAll on to Värskenda and do not reset the anchor themselves, while editing
        /// keys collapse the selection explicitly.
        /// </summary>
        private void KlahvAlla(Keys Klahv, bool bShiftAll, bool bCtrlAll)
        {
            switch (Klahv)
            {
                case Keys.Back:
                    // If a selection was removed, Backspace stops here and deletes nothing more.
                    if (KustutaValitudElemendid()) return;
                    // At position 0 nothing precedes the cursor, so the key does nothing.
                    if (m_nKursor <= 0) return;
                    // The element before the cursor is removed and the cursor steps back with it;
                    // for example, with the cursor at 5, element 4 is deleted and the cursor
                    // becomes 4, still in front of the same following element.
                    KustutaElement(m_nKursor - 1);
                    m_nKursor--;
                    // Layout is rebuilt before Värskenda so that the redraw uses the positions
                    // left after the deletion.
                    ReastaElemendid();
                    m_nShiftKursor = m_nKursor;
                    Värskenda(true, true, false, false, true);
                    break;
                case Keys.Tab:
                    // Tab inside a table cell without Shift moves between cells; Shift+Tab, or Tab
                    // outside a table, inserts a tab through LisaTab instead.
                    if (m_arrKOIKELEMENDID[m_nKursor].m_TabelLahter != null && !bShiftAll)
                    {
                        // Finds the current cell in its table's cell list; a match counts only
                        // when it is not the last cell, so the last cell falls through to adding a
                        // row.
                        for (int i = 0; i < m_arrKOIKELEMENDID[m_nKursor].m_TabelLahter.m_TABEL.m_arrLAHTER.Count; i++)
                        {
                            if (m_arrKOIKELEMENDID[m_nKursor].m_TabelLahter.m_TABEL.m_arrLAHTER[i] == m_arrKOIKELEMENDID[m_nKursor].m_TabelLahter
                                && i < m_arrKOIKELEMENDID[m_nKursor].m_TabelLahter.m_TABEL.m_arrLAHTER.Count - 1)
                            {
                                // The cursor jumps to the first position of the next cell,
                                // m_nAlgusIndeks, and the selection collapses.
                                m_nKursor = m_arrKOIKELEMENDID[m_nKursor].m_TabelLahter.m_TABEL.m_arrLAHTER[i + 1].m_nAlgusIndeks;
                                m_nShiftKursor = m_nKursor;
                                Värskenda(true, false, false, false, false);
                                return;
                            }
                        }
                        // The current cell is the last one, so a row is added, with the table's
                        // row count m_nRidu as the position argument; KoopiaMiinus and KoopiaPluss
                        // bracket the change with the same label.
                        KoopiaMiinus("Rea lisamine");
                        m_arrKOIKELEMENDID[m_nKursor].m_TabelLahter.m_TABEL.LisaRida(m_arrKOIKELEMENDID[m_nKursor].m_TabelLahter.m_TABEL.m_nRidu, m_nSuum);
                        ReastaElemendid();
                        Värskenda(false, true);
                        KoopiaPluss("Rea lisamine");

                        // The same search runs again after relayout. The former last cell now has
                        // a successor in m_arrLAHTER, so Tab lands there. If no successor is found
                        // even now, the method returns without moving the cursor.
                        for (int i = 0; i < m_arrKOIKELEMENDID[m_nKursor].m_TabelLahter.m_TABEL.m_arrLAHTER.Count; i++)
                        {
                            if (m_arrKOIKELEMENDID[m_nKursor].m_TabelLahter.m_TABEL.m_arrLAHTER[i] == m_arrKOIKELEMENDID[m_nKursor].m_TabelLahter
                                && i < m_arrKOIKELEMENDID[m_nKursor].m_TabelLahter.m_TABEL.m_arrLAHTER.Count - 1)
                            {
                                m_nKursor = m_arrKOIKELEMENDID[m_nKursor].m_TabelLahter.m_TABEL.m_arrLAHTER[i + 1].m_nAlgusIndeks;
                                m_nShiftKursor = m_nKursor;
                                Värskenda(true, false, false, false, false);
                                return;
                            }
                        }
                        return;
                    }
                    LisaTab();
                    break;
                case Keys.Escape:
                    // Escape only collapses the selection; the cursor stays where it is.
                    m_nShiftKursor = m_nKursor;
                    Värskenda(false);
                    break;
                case Keys.PageUp:
                    {
                        // PageUp jumps to an element more than one view height above the cursor's
                        // element, in the same horizontal span where possible.
                        Rectangle r = m_arrKOIKELEMENDID[m_nKursor].m_rAsukoht;
                        int nElemendinumber = -1;
                        // 99999 is the "no distance found yet" value that the second pass compares
                        // against.
                        int y = 99999;
                        // Scanning from the last element backwards, the first element whose top is
                        // more than m_cVaade.ClientSize.Height above the cursor wins, and the loop
                        // stops. For example, with a height of 500 and the cursor at Y 1200, an
                        // element at Y 650 (distance 550) qualifies.
                        for (int i = m_arrKOIKELEMENDID.Count - 1; i >= 0; i--)
                        {
                            ELEMENT cELEMENT = m_arrKOIKELEMENDID[i];
                            if (cELEMENT.m_rAsukoht.Y < r.Y)
                                if (r.Y - cELEMENT.m_rAsukoht.Y > m_cVaade.ClientSize.Height)
                                    if (r.Y > cELEMENT.m_rAsukoht.Y)
                                    {
                                        y = r.Y - cELEMENT.m_rAsukoht.Y;
                                        nElemendinumber = i;
                                        break;
                                    }
                        }
                        // Among elements at exactly that distance, only those whose X lies between
                        // the cursor rectangle's Left and Right qualify; scanning backwards, the
                        // lowest such index is kept. If none qualify, the first pass's choice
                        // stays.
                        for (int i = m_arrKOIKELEMENDID.Count - 1; i >= 0; i--)
                        {
                            ELEMENT cELEMENT = m_arrKOIKELEMENDID[i];
                            if (y == r.Y - cELEMENT.m_rAsukoht.Y)
                                if (cELEMENT.m_rAsukoht.X >= r.Left && cELEMENT.m_rAsukoht.X <= r.Right)
                                {
                                    nElemendinumber = i;
                                }
                        }
                        // When nothing lies more than a screen above, the cursor steps back one
                        // position instead, stopping at 0.
                        if (nElemendinumber == -1)
                        {
                            if (m_nKursor > 0)
                            {
                                m_nKursor--;
                            }
                        }
                        else
                        {
                            m_nKursor = nElemendinumber;
                        }
                        Värskenda(true, false, false, bShiftAll);
                    }
                    break;
                case Keys.PageDown:
                    {
                        // PageDown mirrors PageUp: the forward scan takes the first element more
                        // than a view height below, then the same column refinement runs.
                        Rectangle r = m_arrKOIKELEMENDID[m_nKursor].m_rAsukoht;
                        int nElemendinumber = -1;
                        int y = 99999;
                        for (int i = 0; i < m_arrKOIKELEMENDID.Count; i++)
                        {
                            ELEMENT cELEMENT = m_arrKOIKELEMENDID[i];
                            if (cELEMENT.m_rAsukoht.Y > r.Y)
                                if (cELEMENT.m_rAsukoht.Y - r.Y > m_cVaade.ClientSize.Height)
                                    if (r.Y < cELEMENT.m_rAsukoht.Y)
                                    {
                                        y = cELEMENT.m_rAsukoht.Y - r.Y;
                                        nElemendinumber = i;
                                        break;
                                    }
                        }
                        for (int i = m_arrKOIKELEMENDID.Count - 1; i >= 0; i--)
                        {
                            ELEMENT cELEMENT = m_arrKOIKELEMENDID[i];
                            if (y == cELEMENT.m_rAsukoht.Y - r.Y)
                                if (cELEMENT.m_rAsukoht.X >= r.Left && cELEMENT.m_rAsukoht.X <= r.Right)
                                {
                                    nElemendinumber = i;
                                }
                        }
                        if (nElemendinumber == -1)
                        {
                            // When nothing lies far enough below, the cursor moves one step
                            // forward, but never past m_nMaksKursor - 1.
                            if (m_nKursor < m_nMaksKursor - 1)
                            {
                                m_nKursor++;
                            }
                        }
                        else
                        {
                            m_nKursor = nElemendinumber;
                        }
                        Värskenda(true, false, false, bShiftAll);
                    }
                    break;
                case Keys.Up:
                    {
                        // Up looks for the nearest line above the cursor, not a screen's distance.
                        Rectangle r = m_arrKOIKELEMENDID[m_nKursor].m_rAsukoht;
                        int nElemendinumber = -1;
                        int y = 99999;
                        // Keeps the smallest positive vertical distance; because the comparison is
                        // strict and the scan runs backwards, the highest index wins a tie.
                        for (int i = m_arrKOIKELEMENDID.Count - 1; i >= 0; i--)
                        {
                            ELEMENT cELEMENT = m_arrKOIKELEMENDID[i];
                            if (cELEMENT.m_rAsukoht.Y < r.Y)
                                if (r.Y - cELEMENT.m_rAsukoht.Y < y)
                                    if (r.Y > cELEMENT.m_rAsukoht.Y)
                                    {
                                        y = r.Y - cELEMENT.m_rAsukoht.Y;
                                        nElemendinumber = i;
                                    }
                        }
                        // Column refinement. For example, with the cursor rectangle at X 100..110
                        // and elements at the chosen height with X 90, 105 and 120, only the one
                        // at 105 is within the span, so it is chosen. With no element in the span,
                        // the highest-index element at that height stays selected.
                        for (int i = m_arrKOIKELEMENDID.Count - 1; i >= 0; i--)
                        {
                            ELEMENT cELEMENT = m_arrKOIKELEMENDID[i];
                            if (y == r.Y - cELEMENT.m_rAsukoht.Y)
                                if (cELEMENT.m_rAsukoht.X >= r.Left && cELEMENT.m_rAsukoht.X <= r.Right)
                                {
                                    nElemendinumber = i;
                                }
                        }
                        // On the top line there is nothing above, so Up acts like Left.
                        if (nElemendinumber == -1)
                        {
                            if (m_nKursor > 0)
                            {
                                m_nKursor--;
                            }
                        }
                        else
                        {
                            m_nKursor = nElemendinumber;
                        }
                        Värskenda(true, false, false, bShiftAll);
                    }
                    break;
                case Keys.Down:
                    {
                        Rectangle r = m_arrKOIKELEMENDID[m_nKursor].m_rAsukoht;
                        int nElemendinumber = -1;
                        int y = 99999;
                        // The forward scan with a strict comparison keeps the lowest index among
                        // elements at the nearest line below.
                        for (int i = 0; i < m_arrKOIKELEMENDID.Count; i++)
                        {
                            ELEMENT cELEMENT = m_arrKOIKELEMENDID[i];
                            if (cELEMENT.m_rAsukoht.Y > r.Y)
                                if (cELEMENT.m_rAsukoht.Y - r.Y < y)
                                    if (r.Y < cELEMENT.m_rAsukoht.Y)
                                    {
                                        y = cELEMENT.m_rAsukoht.Y - r.Y;
                                        nElemendinumber = i;
                                    }
                        }
                        for (int i = m_arrKOIKELEMENDID.Count - 1; i >= 0; i--)
                        {
                            ELEMENT cELEMENT = m_arrKOIKELEMENDID[i];
                            if (y == cELEMENT.m_rAsukoht.Y - r.Y)
                                if (cELEMENT.m_rAsukoht.X >= r.Left && cELEMENT.m_rAsukoht.X <= r.Right)
                                {
                                    nElemendinumber = i;
                                }
                        }
                        if (nElemendinumber == -1)
                        {
                            // On the bottom line Down acts like Right, bounded by m_nMaksKursor -
                            // 1.
                            if (m_nKursor < m_nMaksKursor - 1)
                            {
                                m_nKursor++;
                            }
                        }
                        else
                        {
                            m_nKursor = nElemendinumber;
                        }
                        Värskenda(true, false, false, bShiftAll);
                    }
                    break;
                case Keys.Insert:
                    // Only flips the m_bInsertSees flag; no redraw is requested.
                    m_bInsertSees = !m_bInsertSees;
                    break;
                case Keys.Return:
                    {
                        // The selection is deleted before splitting, so Enter replaces the
                        // selected content.
                        AlustaKirjutamist();
                        KustutaValitudElemendid();
                        // i2 counts positions in the same order as m_nKursor: one per element,
                        // with tables advancing it through their contents. If the cursor matches
                        // no element, only the selection removal takes effect.
                        int i2 = 0;
                        for (int i = 0; i < m_arrPARAGRAAF.Count; i++)
                        {
                            PARAGRAAF cPARAGRAAF = m_arrPARAGRAAF[i];
                            for (int j = 0; j < cPARAGRAAF.m_arrELEMENT.Count; j++)
                            {
                                ELEMENT cELEMENT = cPARAGRAAF.m_arrELEMENT[j];
                                if (i2 == m_nKursor)
                                {
                                    // The new paragraph takes m_bMurraRida and m_Joondus from the
                                    // paragraph being split.
                                    PARAGRAAF cPARAGRAAF2 = new PARAGRAAF();
                                    cPARAGRAAF2.m_bMurraRida = cPARAGRAAF.m_bMurraRida;
                                    cPARAGRAAF2.m_Joondus = cPARAGRAAF.m_Joondus;
                                    // Only a marker whose exact type is LDTÄPP or LDNUMBER is
                                    // cloned into the new paragraph; for any other list type, the
                                    // new paragraph's m_LOEND stays as the constructor left it.
                                    if (cPARAGRAAF.m_LOEND != null)
                                    {
                                        if (cPARAGRAAF.m_LOEND.GetType() == typeof(LDTÄPP))
                                        {
                                            cPARAGRAAF2.m_LOEND = (LDTÄPP)((LDTÄPP)cPARAGRAAF.m_LOEND).Clone();
                                        }
                                        else if (cPARAGRAAF.m_LOEND.GetType() == typeof(LDNUMBER))
                                        {
                                            cPARAGRAAF2.m_LOEND = (LDNUMBER)((LDNUMBER)cPARAGRAAF.m_LOEND).Clone();
                                        }
                                    }
                                    else
                                    {
                                        cPARAGRAAF2.m_LOEND = null;
                                    }
                                    // Elements from the cursor to the end move into the new
                                    // paragraph, and the element at the cursor becomes its first.
                                    // GetRange has to run before RemoveRange, or nothing would be
                                    // left to copy.
                                    cPARAGRAAF2.m_arrELEMENT.AddRange(cPARAGRAAF.m_arrELEMENT.GetRange(j, cPARAGRAAF.m_arrELEMENT.Count - j));
                                    cPARAGRAAF.m_arrELEMENT.RemoveRange(j, cPARAGRAAF.m_arrELEMENT.Count - j);

                                    // The old paragraph is closed with an ELENTER that takes a
                                    // clone of the cursor element's KIRI and its m_nEsiletõst,
                                    // then is sized with m_nSuum.
                                    ELENTER cELENTER = new ELENTER();
                                    cELENTER.m_KIRI = (KIRI)cELEMENT.m_KIRI.Clone();
                                    cELENTER.m_nEsiletõst = cELEMENT.m_nEsiletõst;
                                    cELENTER.ArvutaSuurus(m_nSuum);
                                    cPARAGRAAF.m_arrELEMENT.Add(cELENTER);

                                    m_arrPARAGRAAF.Insert(i + 1, cPARAGRAAF2);

                                    // Scanning backwards finds the last row of the old paragraph.
                                    // An empty RIDA owned by the new paragraph goes right after
                                    // it, so that ReastaRead has a row to fill in document order.
                                    for (int j2 = m_arrRIDA.Count - 1; j2 >= 0; j2--)
                                    {
                                        if (m_arrRIDA[j2].m_PARAGRAAF == cPARAGRAAF)
                                        {
                                            RIDA cRIDA = new RIDA();
                                            cRIDA.m_PARAGRAAF = cPARAGRAAF2;
                                            m_arrRIDA.Insert(j2 + 1, cRIDA);
                                            break;
                                        }
                                    }
                                    
                                    // Both halves are relaid at the view's client width, because
                                    // the old paragraph lost elements and the new one has none
                                    // laid out.
                                    cPARAGRAAF.ReastaRead(m_arrRIDA, m_cVaade.ClientSize.Width, m_nSuum, m_arrPARAGRAAF);
                                    cPARAGRAAF2.ReastaRead(m_arrRIDA, m_cVaade.ClientSize.Width, m_nSuum, m_arrPARAGRAAF);

                                    // The added ELENTER takes up one position, so the element that
                                    // was under the cursor now sits one index later, and the
                                    // cursor follows it.
                                    m_nKursor++;
                                    m_nShiftKursor = m_nKursor;
                                    Värskenda(true, true, false, false, true);
                                    return;
                                }
                                else
                                {
                                    i2++;
                                    if (cELEMENT.GetType() == typeof(ELTABEL))
                                    {
                                        // A table gets the counter and both cursor indexes by ref.
                                        // On true it handled Enter inside itself, and the
                                        // paragraph, the cell heights and the table size are
                                        // recomputed in that order. On false, scanning continues
                                        // from wherever the table left i2.
                                        if ((cELEMENT as ELTABEL).KlahvEnter(ref i2, ref m_nKursor, ref m_nShiftKursor, m_nSuum))
                                        {
                                            cPARAGRAAF.ReastaRead(m_arrRIDA, m_cVaade.ClientSize.Width, m_nSuum, m_arrPARAGRAAF);
                                            (cELEMENT as ELTABEL).ArvutaLahtriteKõrgused(m_nSuum);
                                            (cELEMENT as ELTABEL).ArvutaSuurus(m_nSuum);
                                            Värskenda(true, true, false, false, true);
                                            return;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    break;
                case Keys.Delete:
                    // Delete with a selection removes only the selection; otherwise the element at
                    // the cursor is removed, and the next element moves into that index.
                    if (KustutaValitudElemendid()) return;
                    //mehtib kustutamiseks, kursor jääb paika
                    KustutaElement(m_nKursor);
                    ReastaElemendid();
                    m_nShiftKursor = m_nKursor;
                    Värskenda(true, true, false, false, true);
                    break;
                case Keys.Left:
                    // Left stops at 0 and requests no redraw when it cannot move.
                    if (m_nKursor > 0)
                    {
                        m_nKursor--;
                        Värskenda(true, false, false, bShiftAll);
                    }
                    break;
                case Keys.Right:
                    // Right stops at m_nMaksKursor - 1, the last valid position.
                    if (m_nKursor < m_nMaksKursor - 1)
                    {
                        m_nKursor++;
                        Värskenda(true, false, false, bShiftAll);
                    }
                    break;
                case Keys.Home:
                    // Ctrl+Home goes to position 0 without walking the rows.
                    if (bCtrlAll)
                    {
                        m_nKursor = 0;
                        Värskenda(true, false, false, bShiftAll);
                        break;
                    }
                    {
                        // Walks the laid-out rows while counting positions; i3 holds the index of
                        // the current row's first element. For example, if a row starts at 10 and
                        // the cursor is at 12, the cursor becomes 10.
                        int i = 0;
                        for (int i2 = 0; i2 < m_arrRIDA.Count; i2++)
                        {
                            RIDA cRIDA = m_arrRIDA[i2];
                            int i3 = i;
                            for (int i4 = 0; i4 < cRIDA.m_arrELEMENT.Count; i4++)
                            {
                                ELEMENT cELEMENT = cRIDA.m_arrELEMENT[i4];
                                if (i == m_nKursor)
                                {
                                    m_nKursor = i3;
                                    Värskenda(true, false, false, bShiftAll);
                                    return;
                                }
                                else
                                {
                                    i++;
                                    if (cELEMENT.GetType() == typeof(ELTABEL))
                                    {
                                        // A table gets the counter by ref, so that positions
                                        // inside it are counted; when it returns true it has
                                        // placed the cursor itself.
                                        if ((cELEMENT as ELTABEL).KlahvHome(ref i, ref m_nKursor))
                                        {
                                            Värskenda(true, false, false, bShiftAll);
                                            return;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    break;
                case Keys.End:
                    if (bCtrlAll)
                    {
                        // Ctrl+End moves to the last valid position, m_nMaksKursor - 1.
                        m_nKursor = m_nMaksKursor - 1;
                        Värskenda(true, false, false, bShiftAll);
                        break;
                    }
                    {
                        int i = 0;
                        for (int i2 = 0; i2 < m_arrRIDA.Count; i2++)
                        {
                            RIDA cRIDA = m_arrRIDA[i2];
                            int i3 = i;
                            for (int i4 = 0; i4 < cRIDA.m_arrELEMENT.Count; i4++)
                            {
                                ELEMENT cELEMENT = cRIDA.m_arrELEMENT[i4];
                                if (i == m_nKursor)
                                {
                                    // Moves to the row's last element: for a row starting at 10
                                    // with 4 elements, the cursor at 12 becomes 10 + 3 = 13.
                                    m_nKursor = i3 + (cRIDA.m_arrELEMENT.Count - 1);
                                    Värskenda(true, false, false, bShiftAll);
                                    return;
                                }
                                else
                                {
                                    i++;
                                    if (cELEMENT.GetType() == typeof(ELTABEL))
                                    {
                                        if ((cELEMENT as ELTABEL).KlahvEnd(ref i, ref m_nKursor))
                                        {
                                            Värskenda(true, false, false, bShiftAll);
                                            return;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    break;
                // IME keys, Space, Select, Print, Execute, Snapshot and all other keys fall
                // through with no effect here.
                case Keys.IMEConvert:
                    break;
                case Keys.IMENonconvert:
                    break;
                case Keys.IMEAccept:
                    break;
                case Keys.IMEModeChange:
                    break;
                case Keys.Space:
                    break;
                case Keys.Select:
                    break;
                case Keys.Print:
                    break;
                case Keys.Execute:
                    break;
                case Keys.Snapshot:
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Counts the cursor positions in the document by walking every paragraph's elements in
        /// order.
        /// </summary>
        private int TooMaksKursor()
        {
            int nKursor = 0;
            for (int i = 0; i < m_arrPARAGRAAF.Count; i++)
            {
                PARAGRAAF cParaaf = m_arrPARAGRAAF[i];
                for (int j = 0; j < cParaaf.m_arrELEMENT.Count; j++)
                {
                    ELEMENT cElement = cParaaf.m_arrELEMENT[j];
                    // Each element adds one; a table then adds its inner positions through the ref
                    // counter, matching the order used by the Return and Home/End handlers.
                    nKursor++;
                    if (cElement.GetType() == typeof(ELTABEL))
                    {
                        (cElement as ELTABEL).TooMaksKursor(ref nKursor);
                    }
                }
            }
            // An empty paragraph list gives 0.
            return nKursor;
        }
    }
}
