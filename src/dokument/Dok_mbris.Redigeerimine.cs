/*
 * Carries the editing commands of the document control: zoom, list and font-size formatting,
 * clipboard cut, copy and paste, delete, select all, auto-size, and showing the search or replace
 * frame. Elements sit in the paragraphs of m_arrPARAGRAAF. They are addressed by a flat index
 * (m_nKursor, m_nShiftKursor) that counts every element in order, and a table's inner elements are
 * counted right after the table itself. Most formatting and paste commands bracket their change
 * with KoopiaMiinus and KoopiaPluss under the same label. ReastaElemendid then lays the rows out
 * again before Värskenda redraws. When the formula, text or drawing box is visible, most commands
 * go to that box instead of the document.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using EvtaRix.dialoog;
using EvtaRix.dokument.element;
using EvtaRix.objekt;
using EvtaRix.boks.tekst;
using EvtaRix.boks.graafika;
using EvtaRix.boks.valem;


namespace EvtaRix.dokument
{
    public partial class DokÜmbris : Control
    {
        /// <summary>
        /// Stores the new zoom and makes each top-level element recompute its size for it. The
        /// checks compare exact types, so an element whose type is not one of those listed keeps
        /// its old size here. Layout and redraw run only after every listed element has its new
        /// size.
        /// </summary>
        public void Suumi(int nSuum)
        {
            m_nSuum = nSuum;
            for (int i = 0; i < m_arrPARAGRAAF.Count; i++)
            {
                PARAGRAAF PAR = m_arrPARAGRAAF[i];
                for (int j = 0; j < PAR.m_arrELEMENT.Count; j++)
                {
                    ELEMENT ELE = PAR.m_arrELEMENT[j];
                    if (ELE.GetType() == typeof(ELMÄRK))
                        (ELE as ELMÄRK).ArvutaSuurus(m_nSuum);
                    else if (ELE.GetType() == typeof(ELENTER))
                        (ELE as ELENTER).ArvutaSuurus(m_nSuum);
                    else if (ELE.GetType() == typeof(ELTAB))
                        (ELE as ELTAB).ArvutaSuurus(m_nSuum);
                    else if (ELE.GetType() == typeof(ELPEALDIS))
                        (ELE as ELPEALDIS).Suumi(m_nSuum);
                    else if (ELE.GetType() == typeof(ELTBOKS))
                        (ELE as ELTBOKS).Suumi(m_nSuum);
                    else if (ELE.GetType() == typeof(ELVALEM))
                        (ELE as ELVALEM).Säti(m_nSuum);
                    else if (ELE.GetType() == typeof(ELTABEL))
                    {
                        (ELE as ELTABEL).Suumi(m_nSuum);
                        (ELE as ELTABEL).ArvutaLahtriteKõrgused(m_nSuum);
                        (ELE as ELTABEL).ArvutaSuurus(m_nSuum);
                    }
                }
            }
            ReastaElemendid();
            Värskenda(true, true, true, false, false);
            Focus();
        }
        /// <summary>
        /// Toggles a bullet list on the paragraph that holds the selection start. No list gives a
        /// bullet list, a bullet list is removed (the value becomes null), and any other list is
        /// replaced by a bullet list. Only that first paragraph decides the value, which
        /// VormindaParagraaf then applies using the i and j from TooKursorid.
        /// </summary>
        public void VormingTäpp()
        {
            KoopiaMiinus("Vormindamine");
            // The selection start is the smaller of the two cursors, whichever way the selection
            // was made.
            int n = m_nKursor < m_nShiftKursor ? m_nKursor : m_nShiftKursor;
            ELEMENT ELE = m_arrKOIKELEMENDID[n];
            int i = 0;
            int j = 0;
            TooKursorid(n, ref i, ref j);
            LOEND l = null;
            // The test compares the exact type, so only a plain LDTÄPP counts as already bulleted
            // and is switched off.
            if (ELE.m_PARAGRAAF.m_LOEND == null)
                l = new LDTÄPP();
            else if (ELE.m_PARAGRAAF.m_LOEND.GetType() == typeof(LDTÄPP))
                l = null;
            else
                l = new LDTÄPP();
            VORMPARAGRAAF VORMP = new VORMPARAGRAAF();
            VORMP.m_TÜÜP = VORMPARAGRAAF.PTÜÜP.Loend; VORMP.m_oVäärtus = l;
            VormindaParagraaf(VORMP, i, j);
            ReastaElemendid();
            Värskenda(true, true, true, false, true);
            KoopiaPluss("Vormindamine");
        }
        /// <summary>
        /// The same toggle as VormingTäpp, but for a numbered list, so using it on a bullet
        /// paragraph switches that paragraph to numbers.
        /// </summary>
        public void VormingNumber()
        {
            KoopiaMiinus("Vormindamine");
            int n = m_nKursor < m_nShiftKursor ? m_nKursor : m_nShiftKursor;
            ELEMENT ELE = m_arrKOIKELEMENDID[n];
            int i = 0;
            int j = 0;
            TooKursorid(n, ref i, ref j);
            LOEND l = null;
            if (ELE.m_PARAGRAAF.m_LOEND == null)
                l = new LDNUMBER();
            else if (ELE.m_PARAGRAAF.m_LOEND.GetType() == typeof(LDNUMBER))
                l = null;
            else
                l = new LDNUMBER();
            VORMPARAGRAAF VORMP = new VORMPARAGRAAF();
            VORMP.m_TÜÜP = VORMPARAGRAAF.PTÜÜP.Loend; VORMP.m_oVäärtus = l;
            VormindaParagraaf(VORMP, i, j);
            ReastaElemendid();
            Värskenda(true, true, true, false, true);
            KoopiaPluss("Vormindamine");
        }
        /// <summary>
        /// Shrinking the font goes to the open formula box first, then the text box, and acts on
        /// the document only when neither is visible. The new size is one less than the size of the
        /// first selected element, so a first element at size 12 gives 11.
        /// </summary>
        public void VormingVähendaFont()
        {
            if (m_cValemBoks.Visible)
                m_cValemBoks.VormingVähendaFont();
            else if (m_cTekstiboks.Visible)
                m_cTekstiboks.VormingVähendaFont();
            else
            {
                int n = m_nKursor < m_nShiftKursor ? m_nKursor : m_nShiftKursor;
                ELEMENT ELE = m_arrKOIKELEMENDID[n];
                int i = 0;
                int j = 0;
                TooKursorid(n, ref i, ref j);
                int k = ELE.m_KIRI.m_nSuurus;
                // Size 1 is the floor. At 1 nothing changes, and because KoopiaMiinus comes after
                // this check, no labelled step is recorded either.
                if (k > 1)
                {
                    k--;
                    KoopiaMiinus("Vormindamine");
                    VORMING VORM = new VORMING();
                    VORM.m_TÜÜP = VORMING.VTÜÜP.Suurus; VORM.m_oVäärtus = k;
                    VormindaElement(VORM, i, j);
                    ReastaElemendid();
                    Värskenda(true, true, true, false, true);
                    KoopiaPluss("Vormindamine");
                }
            }
        }
        /// <summary>
        /// Mirrors VormingVähendaFont, but adds one to the first selected element's size.
        /// </summary>
        public void VormingSuurendaFont()
        {
            if (m_cValemBoks.Visible)
                m_cValemBoks.VormingSuurendaFont();
            else if (m_cTekstiboks.Visible)
                m_cTekstiboks.VormingSuurendaFont();
            else
            {
                int n = m_nKursor < m_nShiftKursor ? m_nKursor : m_nShiftKursor;
                ELEMENT ELE = m_arrKOIKELEMENDID[n];
                int i = 0;
                int j = 0;
                TooKursorid(n, ref i, ref j);
                int k = ELE.m_KIRI.m_nSuurus;
                // 1200 is the ceiling. At 1200 the call does nothing and records no step.
                if (k < 1200)
                {
                    k++;
                    KoopiaMiinus("Vormindamine");
                    VORMING VORM = new VORMING();
                    VORM.m_TÜÜP = VORMING.VTÜÜP.Suurus; VORM.m_oVäärtus = k;
                    VormindaElement(VORM, i, j);
                    ReastaElemendid();
                    Värskenda(true, true, true, false, true);
                    KoopiaPluss("Vormindamine");
                }
            }
        }
        /// <summary>
        /// Collects the selected elements into a list of LÕIKELAUD entries and puts it on the
        /// system clipboard under the custom format "MFU", which KleebiLõikelauast reads back. The
        /// range is half-open: with cursors 2 and 5, the elements with flat index 2, 3 and 4 are
        /// copied. An empty selection still puts an empty list on the clipboard.
        /// </summary>
        public void KopeeriLõikelauda()
        {
            List<LÕIKELAUD> lkl = new List<LÕIKELAUD>();

            int nKursor = m_nKursor < m_nShiftKursor ? m_nKursor : m_nShiftKursor;
            int nKursor1 = m_nKursor > m_nShiftKursor ? m_nKursor : m_nShiftKursor;
            int nk = 0;
            for (int i = 0; i < m_arrPARAGRAAF.Count; i++)
            {
                PARAGRAAF PAR = m_arrPARAGRAAF[i];
                for (int j = 0; j < PAR.m_arrELEMENT.Count; j++)
                {
                    ELEMENT ELE = PAR.m_arrELEMENT[j];
                    // Type codes: 1 holds one character (a letter, a newline for ELENTER, a tab
                    // for ELTAB), and 2 to 7 carry the TooSisu text of the other element kinds.
                    // The paste side relies on these same codes.
                    if (nk >= nKursor && nk < nKursor1)
                    {
                        if (ELE.GetType() == typeof(ELMÄRK))
                            lkl.Add(new LÕIKELAUD(1, (ELE as ELMÄRK).m_sMärk.ToString()));
                        else if (ELE.GetType() == typeof(ELENTER))
                            lkl.Add(new LÕIKELAUD(1, '\n'.ToString()));
                        else if (ELE.GetType() == typeof(ELTAB))
                            lkl.Add(new LÕIKELAUD(1, '\t'.ToString()));
                        else if (ELE.GetType() == typeof(ELPEALDIS))
                            lkl.Add(new LÕIKELAUD(2, (ELE as ELPEALDIS).TooSisu()));
                        else if (ELE.GetType() == typeof(ELTBOKS))
                            lkl.Add(new LÕIKELAUD(3, (ELE as ELTBOKS).TooSisu()));
                        else if (ELE.GetType() == typeof(ELVALEM))
                            lkl.Add(new LÕIKELAUD(4, (ELE as ELVALEM).TooSisu()));
                        else if (ELE.GetType() == typeof(ELKUJUND))
                            lkl.Add(new LÕIKELAUD(5, (ELE as ELKUJUND).TooSisu()));
                        else if (ELE.GetType() == typeof(ELPILT))
                            lkl.Add(new LÕIKELAUD(6, (ELE as ELPILT).TooSisu()));
                        else if (ELE.GetType() == typeof(ELJOONIS))
                            lkl.Add(new LÕIKELAUD(7, (ELE as ELJOONIS).TooSisu()));
                    }
                    // The counter moves before the table is asked to copy, so the table's inner
                    // elements take the flat indices right after the table. The shared ref nk then
                    // keeps the elements after the table numbered in step.
                    nk++;
                    if (ELE.GetType() == typeof(ELTABEL))
                        (ELE as ELTABEL).KopeeriLõikelauda(lkl, ref nk, nKursor, nKursor1);
                }
            }
            Clipboard.Clear();
            Clipboard.SetData("MFU", lkl);
        }
        public void KleebiLõikelauast()
        {
            // Image is checked first, then text, then "MFU". Data offered in more than one format
            // is therefore pasted as the first match. Mono reports an image for any text that
            // another X program offers, so the image itself is asked for.
            if (Clipboard.GetImage() != null)
            {
                // Deletes the selection, then inserts one ELPILT before the element whose flat
                // index equals the cursor. The picture takes that element's font and highlight.
                Bitmap bmKU = (Bitmap)Clipboard.GetImage();
                KoopiaMiinus("Kleepimine");
                KustutaValitudElemendid();
                int n = m_nKursor;
                int nk = 0;
                for (int i = 0; i < m_arrPARAGRAAF.Count; i++)
                {
                    PARAGRAAF PAR = m_arrPARAGRAAF[i];
                    for (int j = 0; j < PAR.m_arrELEMENT.Count; j++)
                    {
                        ELEMENT ELE = PAR.m_arrELEMENT[j];
                        if (nk == n)
                        {
                            ELPILT PI = new ELPILT();
                            // The picture gets its own clone of the clipboard bitmap, so the same
                            // bitmap can also be handed to a table below.
                            PI.m_bmKujutis = (Bitmap)bmKU.Clone();
                            PI.m_KIRI = (KIRI)ELE.m_KIRI.Clone();
                            PI.m_nEsiletõst = ELE.m_nEsiletõst;
                            PI.ArvutaSuurus(m_nSuum);
                            // Inserting at j pushes ELE to j + 1, so the loop meets ELE again with
                            // nk one higher. Because that no longer equals n, only one picture is
                            // inserted.
                            PAR.m_arrELEMENT.Insert(j, PI);
                        }
                        nk++;
                        if (ELE.GetType() == typeof(ELTABEL))
                            (ELE as ELTABEL).KleebiLõikelauast(ref nk, bmKU, ref n, m_nSuum);
                    }
                }
                // Unless a table's KleebiLõikelauast moves n, n is still the old cursor. The shift
                // cursor therefore stays before the picture and the cursor moves after it, which
                // leaves the picture selected.
                m_nKursor++;
                m_nShiftKursor = n;
                ReastaElemendid();
                Värskenda(true, true, false, false, true);
                KoopiaPluss("Kleepimine");
            }
            else if (Clipboard.ContainsText())
            {
                // Windows line ends are turned into single "\n", so each line break gives one
                // paragraph split rather than a split plus a "\r" pasted as a character.
                string sTekst = Clipboard.GetText().Replace("\r\n", "\n");
                KoopiaMiinus("Kleepimine");
                KustutaValitudElemendid();
                int n = m_nKursor;
                int nT = 0;
                int nk = 0;
                for (int i = 0; i < m_arrPARAGRAAF.Count; i++)
                {
                    PARAGRAAF PAR = m_arrPARAGRAAF[i];
                    for (int j = 0; j < PAR.m_arrELEMENT.Count; j++)
                    {
                        ELEMENT ELE = PAR.m_arrELEMENT[j];
                        // One character is inserted per visit. After an insert n grows by one, and
                        // the loop meets ELE again with nk equal to the new n, so the next
                        // character also goes in before ELE. Pasting "ab" at cursor 3: 'a' goes in
                        // at index 3, ELE comes back at nk 4 and 'b' goes in, then ELE comes back
                        // at nk 5 with no text left, and the cursor ends at 5.
                        if (nk == n && nT < sTekst.Length)
                        {
                            char c = sTekst[nT];
                            nT++;
                            if (c == '\n')
                            {
                                // A newline splits the paragraph. A new paragraph takes the same
                                // alignment and line-break flag, plus a clone of a bullet or
                                // numbered list. It receives every element from j onward, and PAR
                                // is closed with a new ELENTER that uses ELE's font.
                                PARAGRAAF PARU = new PARAGRAAF();
                                PARU.m_Joondus = PAR.m_Joondus;
                                PARU.m_bMurraRida = PAR.m_bMurraRida;
                                if (PAR.m_LOEND != null)
                                {
                                    if (PAR.m_LOEND.GetType() == typeof(LDTÄPP))
                                        PARU.m_LOEND = (LDTÄPP)((PAR.m_LOEND as LDTÄPP).Clone());
                                    else if (PAR.m_LOEND.GetType() == typeof(LDNUMBER))
                                        PARU.m_LOEND = (LDNUMBER)((PAR.m_LOEND as LDNUMBER).Clone());
                                }
                                else
                                    PARU.m_LOEND = null;
                                // AddRange must run before RemoveRange, since the moved range is
                                // read from PAR.
                                PARU.m_arrELEMENT.AddRange(PAR.m_arrELEMENT.GetRange(j, PAR.m_arrELEMENT.Count - j));
                                PAR.m_arrELEMENT.RemoveRange(j, PAR.m_arrELEMENT.Count - j);
                                ELENTER EE = new ELENTER();
                                EE.m_KIRI = (KIRI)ELE.m_KIRI.Clone();
                                EE.m_nEsiletõst = ELE.m_nEsiletõst;
                                EE.ArvutaSuurus(m_nSuum);
                                PAR.m_arrELEMENT.Add(EE);
                                // After the split, PAR ends at the new ELENTER, so the inner loop
                                // stops and the next outer pass starts on PARU with ELE first. The
                                // next character therefore still lands before ELE.
                                m_arrPARAGRAAF.Insert(i + 1, PARU);
                                // A RIDA for the new paragraph goes right after the last row that
                                // belongs to PAR, so m_arrRIDA names PARU before ReastaElemendid
                                // lays it out. The backward search stops at PAR's last row.
                                for (int g = m_arrRIDA.Count - 1; g >= 0; g--)
                                    if (m_arrRIDA[g].m_PARAGRAAF == PAR)
                                    {
                                        RIDA rida1 = new RIDA();
                                        rida1.m_PARAGRAAF = PARU;
                                        m_arrRIDA.Insert(g + 1, rida1);
                                        break;
                                    }
                            }
                            else if (c == '\t')
                            {
                                ELTAB ET = new ELTAB();
                                ET.m_KIRI = (KIRI)ELE.m_KIRI.Clone();
                                ET.m_nEsiletõst = ELE.m_nEsiletõst;
                                ET.ArvutaSuurus(m_nSuum);
                                PAR.m_arrELEMENT.Insert(j, ET);
                            }
                            else
                            {
                                ELMÄRK EM = new ELMÄRK();
                                EM.m_sMärk = c;
                                EM.m_KIRI = (KIRI)ELE.m_KIRI.Clone();
                                EM.m_nEsiletõst = ELE.m_nEsiletõst;
                                EM.ArvutaSuurus(m_nSuum);
                                PAR.m_arrELEMENT.Insert(j, EM);
                            }
                            n++;
                        }
                        nk++;
                        // nk, n and nT are passed by ref, so a table can take text and move the
                        // counters for the elements that follow it.
                        if (ELE.GetType() == typeof(ELTABEL))
                            (ELE as ELTABEL).KleebiLõikelauast(ref nk, sTekst, ref n, m_nSuum, ref nT);
                    }
                }
                // Both cursors end just after the pasted text, so nothing stays selected.
                m_nKursor = n;
                m_nShiftKursor = n;
                ReastaElemendid();
                Värskenda(true, true, false, false, true);
                KoopiaPluss("Kleepimine");
            }
            else if (Clipboard.ContainsData("MFU"))
            {
                List<LÕIKELAUD> lkl = null;
                // Replays a list made by KopeeriLõikelauda. Code 1 is pasted like one text
                // character. Codes 2 to 7 rebuild the matching element from its stored text with
                // SätiSisust. Insertion follows the same one-entry-per-visit pattern as text
                // paste, with nLkl stepping through the list as nT steps through the text.
                lkl = (List<LÕIKELAUD>)Clipboard.GetData("MFU");
                KoopiaMiinus("Kleepimine");
                KustutaValitudElemendid();
                int n = m_nKursor;
                int nLkl = 0;
                int nk = 0;
                for (int i = 0; i < m_arrPARAGRAAF.Count; i++)
                {
                    PARAGRAAF PAR = m_arrPARAGRAAF[i];
                    for (int j = 0; j < PAR.m_arrELEMENT.Count; j++)
                    {
                        ELEMENT ELE = PAR.m_arrELEMENT[j];
                        if (nk == n && nLkl < lkl.Count)
                        {
                            LÕIKELAUD lkla = lkl[nLkl];
                            nLkl++;
                            if (lkla.m_nTüüp == 1)
                            {
                                char c = lkla.m_strAndmed[0];
                                if (c == '\n')
                                {
                                    PARAGRAAF PARU = new PARAGRAAF();
                                    PARU.m_Joondus = PAR.m_Joondus;
                                    PARU.m_bMurraRida = PAR.m_bMurraRida;
                                    if (PAR.m_LOEND != null)
                                    {
                                        if (PAR.m_LOEND.GetType() == typeof(LDTÄPP))
                                            PARU.m_LOEND = (LDTÄPP)((PAR.m_LOEND as LDTÄPP).Clone());
                                        else if (PAR.m_LOEND.GetType() == typeof(LDNUMBER))
                                            PARU.m_LOEND = (LDNUMBER)((PAR.m_LOEND as LDNUMBER).Clone());
                                    }
                                    else
                                        PARU.m_LOEND = null;
                                    PARU.m_arrELEMENT.AddRange(PAR.m_arrELEMENT.GetRange(j, PAR.m_arrELEMENT.Count - j));
                                    PAR.m_arrELEMENT.RemoveRange(j, PAR.m_arrELEMENT.Count - j);
                                    ELENTER EE = new ELENTER();
                                    EE.m_KIRI = (KIRI)ELE.m_KIRI.Clone();
                                    EE.m_nEsiletõst = ELE.m_nEsiletõst;
                                    EE.ArvutaSuurus(m_nSuum);
                                    PAR.m_arrELEMENT.Add(EE);
                                    m_arrPARAGRAAF.Insert(i + 1, PARU);
                                    for (int g = m_arrRIDA.Count - 1; g >= 0; g--)
                                        if (m_arrRIDA[g].m_PARAGRAAF == PAR)
                                        {
                                            RIDA rida1 = new RIDA();
                                            rida1.m_PARAGRAAF = PARU;
                                            m_arrRIDA.Insert(g + 1, rida1);
                                            break;
                                        }
                                }
                                else if (c == '\t')
                                {
                                    ELTAB ET = new ELTAB();
                                    ET.m_KIRI = (KIRI)ELE.m_KIRI.Clone();
                                    ET.m_nEsiletõst = ELE.m_nEsiletõst;
                                    ET.ArvutaSuurus(m_nSuum);
                                    PAR.m_arrELEMENT.Insert(j, ET);
                                }
                                else
                                {
                                    ELMÄRK EM = new ELMÄRK();
                                    EM.m_sMärk = c;
                                    EM.m_KIRI = (KIRI)ELE.m_KIRI.Clone();
                                    EM.m_nEsiletõst = ELE.m_nEsiletõst;
                                    EM.ArvutaSuurus(m_nSuum);
                                    PAR.m_arrELEMENT.Insert(j, EM);
                                }
                            }
                            else if (lkla.m_nTüüp == 2)
                            {
                                // ELPEALDIS, ELTBOKS, ELVALEM and ELJOONIS take the zoom in their
                                // constructor; ELKUJUND and ELPILT are built without it.
                                ELPEALDIS EE = new ELPEALDIS(m_nSuum);
                                EE.m_KIRI = (KIRI)ELE.m_KIRI.Clone();
                                EE.m_nEsiletõst = ELE.m_nEsiletõst;
                                EE.SätiSisust(lkla.m_strAndmed, m_nSuum);
                                PAR.m_arrELEMENT.Insert(j, EE);
                            }
                            else if (lkla.m_nTüüp == 3)
                            {
                                ELTBOKS EE = new ELTBOKS(m_nSuum);
                                EE.m_KIRI = (KIRI)ELE.m_KIRI.Clone();
                                EE.m_nEsiletõst = ELE.m_nEsiletõst;
                                EE.SätiSisust(lkla.m_strAndmed, m_nSuum);
                                PAR.m_arrELEMENT.Insert(j, EE);
                            }
                            else if (lkla.m_nTüüp == 4)
                            {
                                ELVALEM EE = new ELVALEM(m_nSuum);
                                EE.m_KIRI = (KIRI)ELE.m_KIRI.Clone();
                                EE.m_nEsiletõst = ELE.m_nEsiletõst;
                                EE.SätiSisust(lkla.m_strAndmed, m_nSuum);
                                PAR.m_arrELEMENT.Insert(j, EE);
                            }
                            else if (lkla.m_nTüüp == 5)
                            {
                                ELKUJUND EE = new ELKUJUND();
                                EE.m_KIRI = (KIRI)ELE.m_KIRI.Clone();
                                EE.m_nEsiletõst = ELE.m_nEsiletõst;
                                EE.SätiSisust(lkla.m_strAndmed);
                                PAR.m_arrELEMENT.Insert(j, EE);
                            }
                            else if (lkla.m_nTüüp == 6)
                            {
                                ELPILT EE = new ELPILT();
                                EE.m_KIRI = (KIRI)ELE.m_KIRI.Clone();
                                EE.m_nEsiletõst = ELE.m_nEsiletõst;
                                EE.SätiSisust(lkla.m_strAndmed);
                                PAR.m_arrELEMENT.Insert(j, EE);
                            }
                            else if (lkla.m_nTüüp == 7)
                            {
                                ELJOONIS EE = new ELJOONIS(m_nSuum);
                                EE.m_KIRI = (KIRI)ELE.m_KIRI.Clone();
                                EE.m_nEsiletõst = ELE.m_nEsiletõst;
                                EE.SätiSisust(lkla.m_strAndmed);
                                PAR.m_arrELEMENT.Insert(j, EE);
                            }
                            n++;
                        }
                        nk++;
                        if (ELE.GetType() == typeof(ELTABEL))
                            (ELE as ELTABEL).KleebiLõikelauast(ref nk, lkl, ref n, m_nSuum, ref nLkl);
                    }
                }
                // As with text paste, both cursors end after the last pasted entry.
                m_nKursor = n;
                m_nShiftKursor = n;
                ReastaElemendid();
                Värskenda(true, true, false, false, true);
                KoopiaPluss("Kleepimine");
            }
        }
        /// <summary>
        /// Cut goes to the visible editing box in the order formula, text, drawing. In the document
        /// it copies first and deletes second, since the copy reads the very elements the delete
        /// removes.
        /// </summary>
        public void RedigeeriLõika()
        {
            if (m_cValemBoks.Visible)			// Valemi tekst on endiselt tekstboksis
                m_cValemBoks.RedigeeriLõika();
            else if (m_cTekstiboks.Visible)
                m_cTekstiboks.RedigeeriLõika();
            else if (m_cJoonisBoks.Visible)
                m_cJoonisBoks.RedigeeriLõika();
            else
            {
                KopeeriLõikelauda();
                KustutaValitudElemendid();
            }
        }
        /// <summary>
        /// Copy uses the same box order and otherwise leaves the document unchanged.
        /// </summary>
        public void RedigeeriKopeeri()
        {
            if (m_cValemBoks.Visible)			// Valemi tekst on endiselt tekstboksis
                m_cValemBoks.RedigeeriKopeeri();
            else if (m_cTekstiboks.Visible)
                m_cTekstiboks.RedigeeriKopeeri();
            else if (m_cJoonisBoks.Visible)
                m_cJoonisBoks.RedigeeriKopeeri();
            else
                KopeeriLõikelauda();
        }
        /// <summary>
        /// Paste uses the same box order and otherwise hands over to KleebiLõikelauast, which picks
        /// an image, text or "MFU".
        /// </summary>
        public void RedigeeriKleebi()
        {
            if (m_cValemBoks.Visible)			// Valemi tekst on endiselt tekstboksis
                m_cValemBoks.RedigeeriKleebi();
            else if (m_cTekstiboks.Visible)
                m_cTekstiboks.RedigeeriKleebi();
            else if (m_cJoonisBoks.Visible)
                m_cJoonisBoks.RedigeeriKleebi();
            else
                KleebiLõikelauast();
        }
        /// <summary>
        /// Delete follows the same box order for the editing boxes.
        /// </summary>
        public void RedigeeriKustuta()
        {
            if (m_cValemBoks.Visible)				// siis valemi tekst on endiselt tekstboksis
                m_cValemBoks.RedigeeriKustuta();
            else if (m_cTekstiboks.Visible)
                m_cTekstiboks.RedigeeriKustuta();
            else if (m_cJoonisBoks.Visible)
                m_cJoonisBoks.RedigeeriKustuta();
            else
            {
                // When KustutaValitudElemendid returns false, the single element at the cursor is
                // removed instead. The shift cursor is then set to the cursor so no selection
                // remains.
                if (!KustutaValitudElemendid())
                {
                    KustutaElement(m_nKursor);
                    ReastaElemendid();
                    m_nShiftKursor = m_nKursor;
                    Värskenda(true, true, false, false, true);
                }
            }
        }
        /// <summary>
        /// Select-all follows the same box order for the editing boxes.
        /// </summary>
        public void RedigeeriValiKõik()
        {
            if (m_cValemBoks.Visible)			// Eks valemi tekst on endiselt tekstboksis
                m_cValemBoks.RedigeeriValiKõik();
            else if (m_cTekstiboks.Visible)
                m_cTekstiboks.RedigeeriValiKõik();
            else if (m_cJoonisBoks.Visible)
                m_cJoonisBoks.RedigeeriValiKõik();
            else
            {
                // The selection runs from 0 to m_nMaksKursor - 1. Because copy uses a half-open
                // range, the element at that last index is not copied.
                m_nShiftKursor = 0;
                m_nKursor = m_nMaksKursor - 1;
                Värskenda(true, false, true, false, false);
            }
        }
        /// <summary>
        /// Auto-size acts only when the element at the cursor is exactly a drawing, text box,
        /// formula or picture. Any other element leaves the call with no effect and no KoopiaMiinus
        /// step.
        /// </summary>
        public void ElementAutosuurus()
        {
            if (m_arrKOIKELEMENDID[m_nKursor].GetType() == typeof(ELJOONIS))
                AutosuurusJoonis();
            else if (m_arrKOIKELEMENDID[m_nKursor].GetType() == typeof(ELTBOKS))
                AutosuurusTBoks();
            else if (m_arrKOIKELEMENDID[m_nKursor].GetType() == typeof(ELVALEM))
                AutosuurusValem();
            else if (m_arrKOIKELEMENDID[m_nKursor].GetType() == typeof(ELPILT))
                AutosuurusPilt();
        }
        /// <summary>
        /// Each Autosuurus method casts the element at the cursor with as, so it needs that element
        /// to be of its own type. ElementAutosuurus checks this before calling.
        /// </summary>
        public void AutosuurusJoonis()
        {
            KoopiaMiinus("Elemendi vormindamine");
            (m_arrKOIKELEMENDID[m_nKursor] as ELJOONIS).AutoSuurus(m_nSuum);
            ReastaElemendid();
            Värskenda(true, true, false, false, true);
            KoopiaPluss("Elemendi vormindamine");
        }
        public void AutosuurusTBoks()
        {
            KoopiaMiinus("Elemendi vormindamine");
            (m_arrKOIKELEMENDID[m_nKursor] as ELTBOKS).AutoSuurus(m_nSuum);
            ReastaElemendid();
            Värskenda(true, true, false, false, true);
            KoopiaPluss("Elemendi vormindamine");
        }
        public void AutosuurusValem()
        {
            KoopiaMiinus("Elemendi vormindamine");
            (m_arrKOIKELEMENDID[m_nKursor] as ELVALEM).AutoSuurus(m_nSuum);
            ReastaElemendid();
            Värskenda(true, true, false, false, true);
            KoopiaPluss("Elemendi vormindamine");
        }
        public void AutosuurusPilt()
        {
            KoopiaMiinus("Elemendi vormindamine");
            (m_arrKOIKELEMENDID[m_nKursor] as ELPILT).AutoSuurus(m_nSuum);
            ReastaElemendid();
            Värskenda(true, true, false, false, true);
            KoopiaPluss("Elemendi vormindamine");
        }
        /// <summary>
        /// Only one of the search and replace frames is shown at a time, because each method hides
        /// the other frame before showing its own.
        /// </summary>
        public void OtsiKuva()
        {
            RaamAsenda.Hide();
            RaamOtsi.Show();
        }
        public void AsendaKuva()
        {
            RaamOtsi.Hide();
            RaamAsenda.Show();
        }
    }
}
