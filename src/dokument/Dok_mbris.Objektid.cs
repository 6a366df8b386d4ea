/*
 * Inserts embedded objects (text box, shape, drawing, formula, caption) at the element position
 * held by m_nKursor, and changes list style, paragraph alignment and font colour for the element
 * or range there. Each insert method runs between KoopiaMiinus and KoopiaPluss calls with the same
 * label. It deletes the selection, then walks paragraphs in order and counts elements until the
 * count equals m_nKursor. ELTABEL methods that take the counter by ref handle the elements nested
 * in tables. After the paragraph is re-wrapped and Värskenda runs, the Aktiveeri methods place an
 * editor control over the new object at m_arrKOIKELEMENDID[m_nKursor]. They record that index in
 * m_nBoksIndeks, which LiigutaJuhtijaid checks when it moves the open editor.
 * PositsioneeriElemendid rebuilds m_arrKOIKELEMENDID with each element's screen rectangle.
 */
using System;
using System.Collections.Generic;

namespace EvtaRix.dokument
{
    public partial class DokÜmbris : System.Windows.Forms.Control
    {
        /// <summary>
        /// Inserts a text box before the element that the cursor counter reaches, and then opens
        /// the text box editor over it. Example with no tables: two paragraphs with 3 and 2
        /// elements and m_nKursor = 4. The first paragraph uses counts 0–2, the second paragraph's
        /// nE = 0 uses count 3, and nE = 1 matches, so the box goes in at index 1 of the second
        /// paragraph. If no element ever matches, the loops end without inserting and without the
        /// closing KoopiaPluss.
        /// </summary>
        public void LisaTekstiboks()
        {
            // This opens the labelled pair; the matching KoopiaPluss with the same label runs only
            // on the two return paths that actually insert.
            KoopiaMiinus("Elemendi lisamine");

            // The selection is removed first, so the counting below works on m_nKursor as
            // KustutaValitudElemendid leaves it.
            KustutaValitudElemendid();

            // Counts the elements passed so far in document order, including the ones that ELTABEL
            // calls count inside tables through the ref argument.
            int nPealeElementeKokku = 0;
            for (int nP = 0; nP < m_arrPARAGRAAF.Count; nP++)
            {
                element.PARAGRAAF cPARAGRAAF = m_arrPARAGRAAF[nP];
                for (int nE = 0; nE < cPARAGRAAF.m_arrELEMENT.Count; nE++)
                {
                    element.ELEMENT cELEMENT = cPARAGRAAF.m_arrELEMENT[nE];
                    // The comparison happens before the increment, so the element at count
                    // m_nKursor is the one the new object is placed in front of.
                    if (nPealeElementeKokku == m_nKursor)
                    {
                        element.ELTBOKS cELTBOKS = new element.ELTBOKS(m_nSuum);
                        // The new box takes its KIRI from the element at the cursor through
                        // Clone() instead of sharing the reference, and it also copies that
                        // element's m_nEsiletõst.
                        cELTBOKS.m_KIRI = (element.KIRI)cELEMENT.m_KIRI.Clone();
                        cELTBOKS.m_nEsiletõst = cELEMENT.m_nEsiletõst;
                        // The size is computed from the arguments 200, 200 before insertion, so
                        // the re-wrap below already sees the object's size.
                        cELTBOKS.ArvutaSuurus(200, 200);

                        // Insert at nE pushes the cursor element one index to the right, so the
                        // new box sits directly before it in the same paragraph.
                        cPARAGRAAF.m_arrELEMENT.Insert(nE, cELTBOKS);
                        // Only the paragraph that received the element is re-wrapped into
                        // m_arrRIDA, using the view's client width and the current zoom.
                        cPARAGRAAF.ReastaRead(m_arrRIDA, m_cVaade.ClientSize.Width, m_nSuum, m_arrPARAGRAAF);

                        Värskenda(true, true, false, false, true);

                        // This runs after the re-wrap and Värskenda, so it reads the element at
                        // m_nKursor after the insertion has been laid out.
                        AktiveeriTekstiboks();

                        KoopiaPluss("Elemendi lisamine");
                        // Returning ends both loops, so exactly one object is inserted per call.
                        return;
                    }
                    else
                    {
                        // A table counts as one element here; its inner elements are added to the
                        // counter by the call below.
                        nPealeElementeKokku++;

                        // An exact type match is used, so a subclass of ELTABEL would not be
                        // searched. ELTABEL.LisaTekstiboks gets the counter, m_nKursor and
                        // m_nShiftKursor by ref, so it can advance or change them. It returns true
                        // only when it inserted inside the table.
                        if (cELEMENT.GetType() == typeof(element.ELTABEL))
                            if (((element.ELTABEL)cELEMENT).LisaTekstiboks(ref nPealeElementeKokku, ref m_nKursor, ref m_nShiftKursor, m_nSuum))
                            {
                                // After an insert inside a table, the outer paragraph is
                                // re-wrapped, then the table's cell heights are recomputed, and
                                // then the table's own size.
                                cPARAGRAAF.ReastaRead(m_arrRIDA, m_cVaade.ClientSize.Width, m_nSuum, m_arrPARAGRAAF);
                                ((element.ELTABEL)cELEMENT).ArvutaLahtriteKõrgused(m_nSuum);
                                ((element.ELTABEL)cELEMENT).ArvutaSuurus(m_nSuum);

                                Värskenda(true, true, false, false, true);

                                AktiveeriTekstiboks();

                                KoopiaPluss("Elemendi lisamine");
                                return;
                            }
                    }
                }
            }
        }


        /// <summary>
        /// Inserts a shape of the given type at the cursor position, using the same counting walk
        /// as LisaTekstiboks. The size comes from the arguments 100, 100, and no editor control is
        /// opened afterwards.
        /// </summary>
        public void LisaKujund(element.ELKUJUND.KTÜÜP tüüp)
        {
            KoopiaMiinus("Elemendi lisamine");

            KustutaValitudElemendid();

            int nPealeElementeKokku = 0;
            for (int nP = 0; nP < m_arrPARAGRAAF.Count; nP++)
            {
                element.PARAGRAAF cPARAGRAAF = m_arrPARAGRAAF[nP];
                for (int nE = 0; nE < cPARAGRAAF.m_arrELEMENT.Count; nE++)
                {
                    element.ELEMENT cELEMENT = cPARAGRAAF.m_arrELEMENT[nE];
                    if (nPealeElementeKokku == m_nKursor)
                    {
                        // Unlike the other objects, this constructor gets no zoom value; the zoom
                        // enters only through the re-wrap and table calls.
                        element.ELKUJUND cELKUJUND = new element.ELKUJUND();
                        cELKUJUND.m_KIRI = (element.KIRI)cELEMENT.m_KIRI.Clone();
                        cELKUJUND.m_nEsiletõst = cELEMENT.m_nEsiletõst;
                        cELKUJUND.m_TÜÜP = tüüp;
                        cELKUJUND.ArvutaSuurus(100, 100);

                        cPARAGRAAF.m_arrELEMENT.Insert(nE, cELKUJUND);
                        cPARAGRAAF.ReastaRead(m_arrRIDA, m_cVaade.ClientSize.Width, m_nSuum, m_arrPARAGRAAF);

                        Värskenda(true, true, false, false, true);

                        KoopiaPluss("Elemendi lisamine");
                        return;
                    }
                    else
                    {
                        nPealeElementeKokku++;

                        // Inside tables, the shape type is passed on so that ELTABEL.LisaKujund
                        // builds the same kind of shape there.
                        if (cELEMENT.GetType() == typeof(element.ELTABEL))
                            if (((element.ELTABEL)cELEMENT).LisaKujund(tüüp, ref nPealeElementeKokku, ref m_nKursor, ref m_nShiftKursor, m_nSuum))
                            {
                                cPARAGRAAF.ReastaRead(m_arrRIDA, m_cVaade.ClientSize.Width, m_nSuum, m_arrPARAGRAAF);
                                ((element.ELTABEL)cELEMENT).ArvutaLahtriteKõrgused(m_nSuum);
                                ((element.ELTABEL)cELEMENT).ArvutaSuurus(m_nSuum);

                                Värskenda(true, true, false, false, true);

                                KoopiaPluss("Elemendi lisamine");
                                return;
                            }
                    }
                }
            }
        }


        /// <summary>
        /// Same insert as LisaKujund(tüüp), but the type is chosen in a modal dialog. Nothing
        /// changes unless that dialog returns OK.
        /// </summary>
        public void LisaKujund()
        {
            dialoog.LisaKujund cDialoog = new dialoog.LisaKujund();
            if (cDialoog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // The type is read before KoopiaMiinus, so a cancelled dialog leaves no labelled
                // step behind.
                element.ELKUJUND.KTÜÜP tüüp = cDialoog.Tüüp;

                KoopiaMiinus("Elemendi lisamine");

                KustutaValitudElemendid();

                int nPealeElementeKokku = 0;
                for (int nP = 0; nP < m_arrPARAGRAAF.Count; nP++)
                {
                    element.PARAGRAAF cPARAGRAAF = m_arrPARAGRAAF[nP];
                    for (int nE = 0; nE < cPARAGRAAF.m_arrELEMENT.Count; nE++)
                    {
                        element.ELEMENT cELEMENT = cPARAGRAAF.m_arrELEMENT[nE];
                        if (nPealeElementeKokku == m_nKursor)
                        {
                            element.ELKUJUND cELKUJUND = new element.ELKUJUND();
                            cELKUJUND.m_KIRI = (element.KIRI)cELEMENT.m_KIRI.Clone();
                            cELKUJUND.m_nEsiletõst = cELEMENT.m_nEsiletõst;
                            cELKUJUND.m_TÜÜP = tüüp;
                            cELKUJUND.ArvutaSuurus(100, 100);

                            cPARAGRAAF.m_arrELEMENT.Insert(nE, cELKUJUND);
                            cPARAGRAAF.ReastaRead(m_arrRIDA, m_cVaade.ClientSize.Width, m_nSuum, m_arrPARAGRAAF);

                            Värskenda(true, true, false, false, true);

                            KoopiaPluss("Elemendi lisamine");
                            return;
                        }
                        else
                        {
                            nPealeElementeKokku++;

                            if (cELEMENT.GetType() == typeof(element.ELTABEL))
                                if (((element.ELTABEL)cELEMENT).LisaKujund(tüüp, ref nPealeElementeKokku, ref m_nKursor, ref m_nShiftKursor, m_nSuum))
                                {
                                    cPARAGRAAF.ReastaRead(m_arrRIDA, m_cVaade.ClientSize.Width, m_nSuum, m_arrPARAGRAAF);
                                    ((element.ELTABEL)cELEMENT).ArvutaLahtriteKõrgused(m_nSuum);
                                    ((element.ELTABEL)cELEMENT).ArvutaSuurus(m_nSuum);

                                    Värskenda(true, true, false, false, true);

                                    KoopiaPluss("Elemendi lisamine");
                                    return;
                                }
                        }
                    }
                }
            }
            cDialoog.Dispose();
        }


        /// <summary>
        /// Inserts a caption whose text comes from a modal dialog, using the same counting walk as
        /// the other insert methods. Nothing changes unless the dialog returns OK.
        /// </summary>
        public void LisaPealdis()
        {
            dialoog.LisaPealdis cDialoog = new dialoog.LisaPealdis();
            if (cDialoog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                List<boks.pealdis.PPARAGRAAF> arrPARAGRAAF = new List<boks.pealdis.PPARAGRAAF>();
                // The dialog's paragraph list is used by reference; the same list is given to Säti
                // here and to ELTABEL.LisaPealdis inside tables.
                arrPARAGRAAF = cDialoog.BoksTekst.m_arrPARAGRAAF;

                KoopiaMiinus("Elemendi lisamine");

                KustutaValitudElemendid();

                int nPealeElementeKokku = 0;
                for (int nP = 0; nP < m_arrPARAGRAAF.Count; nP++)
                {
                    element.PARAGRAAF cPARAGRAAF = m_arrPARAGRAAF[nP];
                    for (int nE = 0; nE < cPARAGRAAF.m_arrELEMENT.Count; nE++)
                    {
                        element.ELEMENT cELEMENT = cPARAGRAAF.m_arrELEMENT[nE];
                        if (nPealeElementeKokku == m_nKursor)
                        {
                            element.ELPEALDIS cELPEALDIS = new element.ELPEALDIS(m_nSuum);
                            cELPEALDIS.m_KIRI = (element.KIRI)cELEMENT.m_KIRI.Clone();
                            cELPEALDIS.m_nEsiletõst = cELEMENT.m_nEsiletõst;
                            // Säti fills the caption with the dialog text. ArvutaSuurus(100, 100)
                            // then sets a starting size, and AutoSuurus runs last so it sizes the
                            // caption against the text that has already been set.
                            cELPEALDIS.Säti(arrPARAGRAAF, m_nSuum);
                            cELPEALDIS.ArvutaSuurus(100, 100);
                            cELPEALDIS.AutoSuurus(m_nSuum);

                            cPARAGRAAF.m_arrELEMENT.Insert(nE, cELPEALDIS);
                            cPARAGRAAF.ReastaRead(m_arrRIDA, m_cVaade.ClientSize.Width, m_nSuum, m_arrPARAGRAAF);

                            Värskenda(true, true, false, false, true);

                            KoopiaPluss("Elemendi lisamine");
                            return;
                        }
                        else
                        {
                            nPealeElementeKokku++;

                            // As with the other objects, a table gets the counter and the cursors
                            // by ref and returns true only if it placed the caption in one of its
                            // cells.
                            if (cELEMENT.GetType() == typeof(element.ELTABEL))
                                if (((element.ELTABEL)cELEMENT).LisaPealdis(arrPARAGRAAF, ref nPealeElementeKokku, ref m_nKursor, ref m_nShiftKursor, m_nSuum))
                                {
                                    cPARAGRAAF.ReastaRead(m_arrRIDA, m_cVaade.ClientSize.Width, m_nSuum, m_arrPARAGRAAF);
                                    ((element.ELTABEL)cELEMENT).ArvutaLahtriteKõrgused(m_nSuum);
                                    ((element.ELTABEL)cELEMENT).ArvutaSuurus(m_nSuum);

                                    Värskenda(true, true, false, false, true);

                                    KoopiaPluss("Elemendi lisamine");
                                    return;
                                }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Keeps an open editor control over the element at m_nKursor after the layout moves. Each
        /// of the three blocks acts only when four things hold: the element has the matching type,
        /// m_nBoksIndeks shows that the editor was opened for this index, nothing is selected
        /// (m_nKursor == m_nShiftKursor), and the control is visible. m_nKursor must be a valid
        /// index into m_arrKOIKELEMENDID.
        /// </summary>
        private void LiigutaJuhtijaid()
        {
            if (m_arrKOIKELEMENDID[m_nKursor].GetType() == typeof(element.ELTBOKS))
                if (m_nBoksIndeks == m_nKursor)
                    if (m_nKursor == m_nShiftKursor)
                        if (m_cTekstiboks.Visible)
                        {
                            // The editor is inset by border plus padding. Example: rect (100, 50,
                            // 200, 120), TooÄär 1 and 4, TooLaius 2 and 8 give X = 105 and width
                            // 190. Y and height follow the same way, using TooKõrgus.
                            System.Drawing.Rectangle rEsimeneAsukoht = m_arrKOIKELEMENDID[m_nKursor].m_rAsukoht;
                            element.ELTBOKS cELTBOKS = (element.ELTBOKS)m_arrKOIKELEMENDID[m_nKursor];
                            m_cTekstiboks.SetBounds(rEsimeneAsukoht.X + cELTBOKS.m_SERV.TooÄär(m_nSuum) + cELTBOKS.m_TÄIDIS.TooÄär(m_nSuum),
                                                    rEsimeneAsukoht.Y + cELTBOKS.m_SERV.TooÄär(m_nSuum) + cELTBOKS.m_TÄIDIS.TooÄär(m_nSuum),
                                                    rEsimeneAsukoht.Width - (cELTBOKS.m_SERV.TooLaius(m_nSuum) + cELTBOKS.m_TÄIDIS.TooLaius(m_nSuum)),
                                                    rEsimeneAsukoht.Height - (cELTBOKS.m_SERV.TooKõrgus(m_nSuum) + cELTBOKS.m_TÄIDIS.TooKõrgus(m_nSuum)));

                            // The element types in the three blocks are exclusive, so at most one
                            // block can apply; the return just skips the remaining checks.
                            return;
                        }


            if (m_arrKOIKELEMENDID[m_nKursor].GetType() == typeof(element.ELJOONIS))
                if (m_nBoksIndeks == m_nKursor)
                    if (m_nKursor == m_nShiftKursor)
                        if (m_cJoonisBoks.Visible)
                        {
                            System.Drawing.Rectangle rEsimeneAsukoht = m_arrKOIKELEMENDID[m_nKursor].m_rAsukoht;
                            element.ELJOONIS cELJOONIS = (element.ELJOONIS)m_arrKOIKELEMENDID[m_nKursor];
                            m_cJoonisBoks.SetBounds(rEsimeneAsukoht.X + cELJOONIS.m_SERV.TooÄär(m_nSuum) + cELJOONIS.m_TÄIDIS.TooÄär(m_nSuum),
                                                    rEsimeneAsukoht.Y + cELJOONIS.m_SERV.TooÄär(m_nSuum) + cELJOONIS.m_TÄIDIS.TooÄär(m_nSuum),
                                                    rEsimeneAsukoht.Width - (cELJOONIS.m_SERV.TooLaius(m_nSuum) + cELJOONIS.m_TÄIDIS.TooLaius(m_nSuum)),
                                                    rEsimeneAsukoht.Height - (cELJOONIS.m_SERV.TooKõrgus(m_nSuum) + cELJOONIS.m_TÄIDIS.TooKõrgus(m_nSuum)));

                            return;
                        }

            if (m_arrKOIKELEMENDID[m_nKursor].GetType() == typeof(element.ELVALEM))
                if (m_nBoksIndeks == m_nKursor)
                    if (m_nKursor == m_nShiftKursor)
                        if (m_cValemBoks.Visible)
                        {
                            System.Drawing.Rectangle rEsimeneAsukoht = m_arrKOIKELEMENDID[m_nKursor].m_rAsukoht;
                            element.ELVALEM cELVALEM = (element.ELVALEM)m_arrKOIKELEMENDID[m_nKursor];
                            m_cValemBoks.SetBounds(rEsimeneAsukoht.X + cELVALEM.m_SERV.TooÄär(m_nSuum) + cELVALEM.m_TÄIDIS.TooÄär(m_nSuum),
                                                   rEsimeneAsukoht.Y + cELVALEM.m_SERV.TooÄär(m_nSuum) + cELVALEM.m_TÄIDIS.TooÄär(m_nSuum),
                                                   rEsimeneAsukoht.Width - (cELVALEM.m_SERV.TooLaius(m_nSuum) + cELVALEM.m_TÄIDIS.TooLaius(m_nSuum)),
                                                   rEsimeneAsukoht.Height - (cELVALEM.m_SERV.TooKõrgus(m_nSuum) + cELVALEM.m_TÄIDIS.TooKõrgus(m_nSuum)));
                        }
        }


        /// <summary>
        /// Opens the text box editor over the element at m_nKursor, but only if that element is an
        /// ELTBOKS; otherwise nothing happens. m_nBoksIndeks is set last, so LiigutaJuhtijaid will
        /// track this element later.
        /// </summary>
        private void AktiveeriTekstiboks()
        {
            if (m_arrKOIKELEMENDID[m_nKursor].GetType() == typeof(element.ELTBOKS))
            {
                System.Drawing.Rectangle rEsimeneAsukoht = m_arrKOIKELEMENDID[m_nKursor].m_rAsukoht;
                element.ELTBOKS cELTBOKS = (element.ELTBOKS)m_arrKOIKELEMENDID[m_nKursor];
                // Inflate with a negative amount d shrinks the rectangle on every side. Example:
                // (100, 50, 200, 120) with d = 5 becomes (105, 55, 190, 110), so each dimension
                // loses 2d.
                rEsimeneAsukoht.Inflate(-(cELTBOKS.m_SERV.TooÄär(m_nSuum) + cELTBOKS.m_TÄIDIS.TooÄär(m_nSuum)),
                                        -(cELTBOKS.m_SERV.TooÄär(m_nSuum) + cELTBOKS.m_TÄIDIS.TooÄär(m_nSuum)));

                m_cTekstiboks.SetBounds(rEsimeneAsukoht.X, rEsimeneAsukoht.Y, rEsimeneAsukoht.Width, rEsimeneAsukoht.Height);
                // The editor gets the box's own paragraph list and the zoom before it is shown and
                // focused.
                m_cTekstiboks.Säti(cELTBOKS.m_arrTPARAGRAAF, m_nSuum);
                m_cTekstiboks.Visible = true;
                m_cTekstiboks.Focus();
                m_nBoksIndeks = m_nKursor;
            }
        }


        /// <summary>
        /// Rebuilds m_arrKOIKELEMENDID from the rows, top to bottom, and sets every element's
        /// screen rectangle. nY holds the top of the current row. Each point is the element's own
        /// TooX/TooY at the current zoom, plus nY, minus the scroll bar positions. Example: row 0
        /// is 30 high and the vertical scroll value is 10, so an element in row 1 with TooY 0 lands
        /// at y = 20.
        /// </summary>
        private void PositsioneeriElemendid()
        {
            // The list is cleared first, so indexes into it, such as m_nKursor and m_nBoksIndeks,
            // refer to this pass's order.
            m_arrKOIKELEMENDID.Clear();

            int nY = 0;
            for (int nR = 0; nR < m_arrRIDA.Count; nR++)
            {
                element.RIDA cRIDA = m_arrRIDA[nR];
                for (int nE = 0; nE < cRIDA.m_arrELEMENT.Count; nE++)
                {
                    element.ELEMENT cELEMENT = cRIDA.m_arrELEMENT[nE];
                    System.Drawing.Point ptAsukoht = new System.Drawing.Point(cELEMENT.TooX(m_nSuum) - m_cHoriKerimisriba.Value, cELEMENT.TooY(m_nSuum) + nY - m_cVertKerimisriba.Value);
                    // Text-like elements move down by the extra row height, so they sit at the
                    // bottom of a row made taller by an object. Example: a row 40 high with text
                    // height 25 gives an offset of 15.
                    if (cELEMENT.GetType() == typeof(element.ELMÄRK) || cELEMENT.GetType() == typeof(element.ELENTER) || cELEMENT.GetType() == typeof(element.ELTAB))
                    {
                        if (cRIDA.m_nKõrgus > cRIDA.m_nTekstiKõrgus)
                            ptAsukoht.Offset(0, cRIDA.m_nKõrgus - cRIDA.m_nTekstiKõrgus);
                    }
                    else
                        if (cELEMENT.GetType() == typeof(element.ELPILT) || cELEMENT.GetType() == typeof(element.ELVALEM) || cELEMENT.GetType() == typeof(element.ELJOONIS) || cELEMENT.GetType() == typeof(element.ELTBOKS) || cELEMENT.GetType() == typeof(element.ELPEALDIS))
                    {
                        // The cast requires all five object types to derive from OBJEKT. Objects
                        // with Reale wrapping align their bottom edge with the row bottom; other
                        // wrapping modes get no offset here.
                        if (((element.OBJEKT)cELEMENT).m_MÄHKIMINE == element.OBJEKT.MÄHKIMINE.Reale)
                            ptAsukoht.Offset(0, cRIDA.m_nKõrgus - cELEMENT.TooKõrgus(m_nSuum));
                    }

                    cELEMENT.m_rAsukoht = new System.Drawing.Rectangle(ptAsukoht, cELEMENT.TooSuurus(m_nSuum));
                    // Exact type checks mean that an element of any other type keeps its unshifted
                    // position.
                    m_arrKOIKELEMENDID.Add(cELEMENT);

                    // The table is added before its contents, so the list order is the table
                    // followed by its inner elements, placed relative to the table's point.
                    if (cELEMENT.GetType() == typeof(element.ELTABEL))
                        ((element.ELTABEL)cELEMENT).PositsioneeriElemendid(m_arrKOIKELEMENDID, ptAsukoht, m_nSuum);
                }

                // The offset grows only after the whole row is done, so all elements of one row
                // share the same nY.
                nY += cRIDA.m_nKõrgus;
            }
        }


        /// <summary>
        /// Inserts a drawing at the cursor position, with a size computed from the arguments 200,
        /// 200. Then AktiveeriJoonis opens the drawing editor over it. The counting walk, the
        /// handling of tables and the labelled calls are the same as in LisaTekstiboks.
        /// </summary>
        public void LisaJoonis()
        {
            KoopiaMiinus("Elemendi lisamine");

            KustutaValitudElemendid();

            int nPealeElementeKokku = 0;
            for (int nP = 0; nP < m_arrPARAGRAAF.Count; nP++)
            {
                element.PARAGRAAF cPARAGRAAF = m_arrPARAGRAAF[nP];
                for (int nE = 0; nE < cPARAGRAAF.m_arrELEMENT.Count; nE++)
                {
                    element.ELEMENT cELEMENT = cPARAGRAAF.m_arrELEMENT[nE];
                    if (nPealeElementeKokku == m_nKursor)
                    {
                        element.ELJOONIS cELJOONIS = new element.ELJOONIS(m_nSuum);
                        cELJOONIS.m_KIRI = (element.KIRI)cELEMENT.m_KIRI.Clone();
                        cELJOONIS.m_nEsiletõst = cELEMENT.m_nEsiletõst;
                        cELJOONIS.ArvutaSuurus(200, 200);

                        cPARAGRAAF.m_arrELEMENT.Insert(nE, cELJOONIS);
                        cPARAGRAAF.ReastaRead(m_arrRIDA, m_cVaade.ClientSize.Width, m_nSuum, m_arrPARAGRAAF);

                        Värskenda(true, true, false, false, true);

                        AktiveeriJoonis();

                        KoopiaPluss("Elemendi lisamine");
                        return;
                    }
                    else
                    {
                        nPealeElementeKokku++;

                        if (cELEMENT.GetType() == typeof(element.ELTABEL))
                            if (((element.ELTABEL)cELEMENT).LisaJoonis(ref nPealeElementeKokku, ref m_nKursor, ref m_nShiftKursor, m_nSuum))
                            {
                                cPARAGRAAF.ReastaRead(m_arrRIDA, m_cVaade.ClientSize.Width, m_nSuum, m_arrPARAGRAAF);
                                ((element.ELTABEL)cELEMENT).ArvutaLahtriteKõrgused(m_nSuum);
                                ((element.ELTABEL)cELEMENT).ArvutaSuurus(m_nSuum);

                                Värskenda(true, true, false, false, true);

                                AktiveeriJoonis();

                                KoopiaPluss("Elemendi lisamine");
                                return;
                            }
                    }
                }
            }
        }


        /// <summary>
        /// Opens the drawing editor over the element at m_nKursor, but only if it is an ELJOONIS.
        /// The editor is inset by border plus padding on every side, loaded with the drawing's
        /// element list and the zoom, then shown and focused. m_nBoksIndeks records the index for
        /// LiigutaJuhtijaid.
        /// </summary>
        private void AktiveeriJoonis()
        {
            if (m_arrKOIKELEMENDID[m_nKursor].GetType() == typeof(element.ELJOONIS))
            {
                System.Drawing.Rectangle rEsimeneAsukoht = m_arrKOIKELEMENDID[m_nKursor].m_rAsukoht;
                element.ELJOONIS cELJOONIS = (element.ELJOONIS)m_arrKOIKELEMENDID[m_nKursor];
                rEsimeneAsukoht.Inflate(-(cELJOONIS.m_SERV.TooÄär(m_nSuum) + cELJOONIS.m_TÄIDIS.TooÄär(m_nSuum)),
                                        -(cELJOONIS.m_SERV.TooÄär(m_nSuum) + cELJOONIS.m_TÄIDIS.TooÄär(m_nSuum)));

                m_cJoonisBoks.SetBounds(rEsimeneAsukoht.X, rEsimeneAsukoht.Y, rEsimeneAsukoht.Width, rEsimeneAsukoht.Height);
                m_cJoonisBoks.Säti(cELJOONIS.m_arrELEMENT, m_nSuum);
                m_cJoonisBoks.Show();
                m_cJoonisBoks.Focus();
                m_nBoksIndeks = m_nKursor;
            }
        }


        /// <summary>
        /// Opens the formula editor over an ELVALEM at m_nKursor. It uses the same inset, loading
        /// and focusing as AktiveeriJoonis, and does nothing for other element types.
        /// </summary>
        private void AktiveeriValem()
        {
            if (m_arrKOIKELEMENDID[m_nKursor].GetType() == typeof(element.ELVALEM))
            {
                System.Drawing.Rectangle rEsimeneAsukoht = m_arrKOIKELEMENDID[m_nKursor].m_rAsukoht;
                element.ELVALEM cELVALEM = (element.ELVALEM)m_arrKOIKELEMENDID[m_nKursor];
                rEsimeneAsukoht.Inflate(-(cELVALEM.m_SERV.TooÄär(m_nSuum) + cELVALEM.m_TÄIDIS.TooÄär(m_nSuum)),
                                        -(cELVALEM.m_SERV.TooÄär(m_nSuum) + cELVALEM.m_TÄIDIS.TooÄär(m_nSuum)));

                m_cValemBoks.SetBounds(rEsimeneAsukoht.X, rEsimeneAsukoht.Y, rEsimeneAsukoht.Width, rEsimeneAsukoht.Height);
                m_cValemBoks.Säti(cELVALEM.m_arrELEMENT, m_nSuum);
                m_cValemBoks.Visible = true;
                m_cValemBoks.Focus();
                m_nBoksIndeks = m_nKursor;
            }
        }


        /// <summary>
        /// Inserts a formula at the cursor position, with a size computed from the arguments 250,
        /// 150. Then AktiveeriValem opens the formula editor, using the same counting walk and
        /// table handling as the other inserts.
        /// </summary>
        public void LisaValem()
        {
            KoopiaMiinus("Elemendi lisamine");

            KustutaValitudElemendid();

            int nPealeElementeKokku = 0;
            for (int nP = 0; nP < m_arrPARAGRAAF.Count; nP++)
            {
                element.PARAGRAAF cPARAGRAAF = m_arrPARAGRAAF[nP];
                for (int nE = 0; nE < cPARAGRAAF.m_arrELEMENT.Count; nE++)
                {
                    element.ELEMENT cELEMENT = cPARAGRAAF.m_arrELEMENT[nE];
                    if (nPealeElementeKokku == m_nKursor)
                    {
                        element.ELVALEM cELVALEM = new element.ELVALEM(m_nSuum);
                        cELVALEM.m_KIRI = (element.KIRI)cELEMENT.m_KIRI.Clone();
                        cELVALEM.m_nEsiletõst = cELEMENT.m_nEsiletõst;
                        cELVALEM.ArvutaSuurus(250, 150);

                        cPARAGRAAF.m_arrELEMENT.Insert(nE, cELVALEM);
                        cPARAGRAAF.ReastaRead(m_arrRIDA, m_cVaade.ClientSize.Width, m_nSuum, m_arrPARAGRAAF);

                        Värskenda(true, true, false, false, true);

                        AktiveeriValem();

                        KoopiaPluss("Elemendi lisamine");
                        return;
                    }
                    else
                    {
                        nPealeElementeKokku++;

                        if (cELEMENT.GetType() == typeof(element.ELTABEL))
                            if (((element.ELTABEL)cELEMENT).LisaValem(ref nPealeElementeKokku, ref m_nKursor, ref m_nShiftKursor, m_nSuum))
                            {
                                cPARAGRAAF.ReastaRead(m_arrRIDA, m_cVaade.ClientSize.Width, m_nSuum, m_arrPARAGRAAF);
                                ((element.ELTABEL)cELEMENT).ArvutaLahtriteKõrgused(m_nSuum);
                                ((element.ELTABEL)cELEMENT).ArvutaSuurus(m_nSuum);

                                Värskenda(true, true, false, false, true);

                                AktiveeriValem();

                                KoopiaPluss("Elemendi lisamine");
                                return;
                            }
                    }
                }
            }
        }


        /// <summary>
        /// Each call creates a new LDTÄPP, so every paragraph changed this way gets its own list
        /// object.
        /// </summary>
        public void LisaLoendTäpp()
        {
            element.LDTÄPP cLOEND = new element.LDTÄPP();
            MuudaLoend(cLOEND);
        }


        /// <summary>
        /// Each call creates a new LDNUMBER and passes it to MuudaLoend.
        /// </summary>
        public void LisaLoendNumber()
        {
            element.LDNUMBER cLOEND = new element.LDNUMBER();
            MuudaLoend(cLOEND);
        }


        /// <summary>
        /// Sets the list style of the paragraph that holds the element at m_nKursor, or of the
        /// paragraph inside a table that holds it. The selection is not deleted first. The ELTABEL
        /// call here gets m_nKursor by value, so the table cannot move the cursor.
        /// </summary>
        public void MuudaLoend(element.LOEND loend)
        {
            KoopiaMiinus("Vormindamine");

            int nPealeElementeKokku = 0;
            for (int nP = 0; nP < m_arrPARAGRAAF.Count; nP++)
            {
                element.PARAGRAAF cPARAGRAAF = m_arrPARAGRAAF[nP];
                for (int nE = 0; nE < cPARAGRAAF.m_arrELEMENT.Count; nE++)
                {
                    element.ELEMENT cELEMENT = cPARAGRAAF.m_arrELEMENT[nE];
                    if (nPealeElementeKokku == m_nKursor)
                    {
                        // The passed object itself is stored, not a copy; callers that pass one
                        // instance to several paragraphs make them share it.
                        cPARAGRAAF.m_LOEND = loend;
                        cPARAGRAAF.ReastaRead(m_arrRIDA, m_cVaade.ClientSize.Width, m_nSuum, m_arrPARAGRAAF);

                        Värskenda(true, true, false, false, true);

                        KoopiaPluss("Vormindamine");
                        return;
                    }
                    else
                    {
                        nPealeElementeKokku++;

                        if (cELEMENT.GetType() == typeof(element.ELTABEL))
                            if (((element.ELTABEL)cELEMENT).MuudaLoend(ref nPealeElementeKokku, m_nKursor, m_nSuum, loend))
                            {
                                cPARAGRAAF.ReastaRead(m_arrRIDA, m_cVaade.ClientSize.Width, m_nSuum, m_arrPARAGRAAF);
                                ((element.ELTABEL)cELEMENT).ArvutaLahtriteKõrgused(m_nSuum);
                                ((element.ELTABEL)cELEMENT).ArvutaSuurus(m_nSuum);

                                Värskenda(true, true, false, false, true);

                                KoopiaPluss("Vormindamine");
                                return;
                            }
                    }
                }
            }
        }


        /// <summary>
        /// Draws the bitmap resource with its bottom centre at pt, through GDI. Example: a 16×16
        /// bitmap at (100, 200) is copied to (92, 184).
        /// </summary>
        private void JoonistaObjektiMärk(IntPtr hDC, System.Drawing.Point pt)
        {
            System.Drawing.Bitmap bmpMärk = (System.Drawing.Bitmap)EvtaRix.Properties.Resources.Ankur;
            IntPtr hdcMem = WIN32.CreateCompatibleDC(hDC);
            // GetHbitmap creates a new GDI bitmap that the caller must delete, which happens
            // below.
            IntPtr hBitmap = bmpMärk.GetHbitmap();
            // The old object of the memory DC is saved, so it can be selected back before the
            // bitmap is deleted; GDI bitmaps should not be deleted while selected into a DC.
            IntPtr hOffscreenBitmapOld = WIN32.SelectObject(hdcMem, hBitmap);

            WIN32.BitBlt(hDC, pt.X - bmpMärk.Width / 2, pt.Y - bmpMärk.Height, bmpMärk.Width, bmpMärk.Height, hdcMem, 0, 0, WIN32.TernaryRasterOperations.SRCCOPY);

            WIN32.SelectObject(hdcMem, hOffscreenBitmapOld);
            WIN32.DeleteObject(hBitmap);
            WIN32.DeleteDC(hdcMem);
        }


        /// <summary>
        /// Sets justified alignment on the paragraphs of the current range. If the text box editor
        /// is visible, the editor handles the change and the method returns before KoopiaMiinus, so
        /// no labelled step is recorded here.
        /// </summary>
        public void VormingRööp()
        {
            if (m_cTekstiboks.Visible)
            {
                m_cTekstiboks.VormingRööp();
                return;
            }

            KoopiaMiinus("Vormindamine");

            // The selection can run in either direction; the smaller index is the start. Example:
            // m_nKursor 7 and m_nShiftKursor 3 give 3.
            int nEsimeneElement = m_nKursor < m_nShiftKursor ? m_nKursor : m_nShiftKursor;
            element.ELEMENT cEsimeneElement = m_arrKOIKELEMENDID[nEsimeneElement];

            int nPilkuAlgus = 0,
                nPilkuLõpp = 0;

            // TooKursorid fills the start and end values from that first index, and
            // VormindaParagraaf uses them as the range to format.
            TooKursorid(nEsimeneElement, ref nPilkuAlgus, ref nPilkuLõpp);

            VORMPARAGRAAF cVORMING = new VORMPARAGRAAF();
            cVORMING.m_TÜÜP = VORMPARAGRAAF.PTÜÜP.Joondus;
            cVORMING.m_oVäärtus = element.PARAGRAAF.HoriJoondus.Rööp;

            VormindaParagraaf(cVORMING, nPilkuAlgus, nPilkuLõpp);

            // After formatting, the whole document is re-wrapped with ReastaElemendid, not a
            // single paragraph, and then Värskenda runs with its third flag true.
            ReastaElemendid();
            Värskenda(true, true, true, false, true);

            KoopiaPluss("Vormindamine");
        }


        /// <summary>
        /// Right alignment; the same steps as VormingRööp, differing only in the HoriJoondus value.
        /// </summary>
        public void VormingParem()
        {
            if (m_cTekstiboks.Visible)
            {
                m_cTekstiboks.VormingParem();
                return;
            }

            KoopiaMiinus("Vormindamine");

            int nEsimeneElement = m_nKursor < m_nShiftKursor ? m_nKursor : m_nShiftKursor;
            element.ELEMENT cEsimeneElement = m_arrKOIKELEMENDID[nEsimeneElement];

            int nPilkuAlgus = 0,
                nPilkuLõpp = 0;

            TooKursorid(nEsimeneElement, ref nPilkuAlgus, ref nPilkuLõpp);

            VORMPARAGRAAF cVORMING = new VORMPARAGRAAF();
            cVORMING.m_TÜÜP = VORMPARAGRAAF.PTÜÜP.Joondus;
            cVORMING.m_oVäärtus = element.PARAGRAAF.HoriJoondus.Parem;

            VormindaParagraaf(cVORMING, nPilkuAlgus, nPilkuLõpp);

            ReastaElemendid();
            Värskenda(true, true, true, false, true);

            KoopiaPluss("Vormindamine");
        }


        /// <summary>
        /// Centred alignment; the same steps as VormingRööp, including handing the change to a
        /// visible text box editor.
        /// </summary>
        public void VormingKeskele()
        {
            if (m_cTekstiboks.Visible)
            {
                m_cTekstiboks.VormingKeskele();
                return;
            }

            KoopiaMiinus("Vormindamine");

            int nEsimeneElement = m_nKursor < m_nShiftKursor ? m_nKursor : m_nShiftKursor;
            element.ELEMENT cEsimeneElement = m_arrKOIKELEMENDID[nEsimeneElement];

            int nPilkuAlgus = 0,
                nPilkuLõpp = 0;

            TooKursorid(nEsimeneElement, ref nPilkuAlgus, ref nPilkuLõpp);

            VORMPARAGRAAF cVORMING = new VORMPARAGRAAF();
            cVORMING.m_TÜÜP = VORMPARAGRAAF.PTÜÜP.Joondus;
            cVORMING.m_oVäärtus = element.PARAGRAAF.HoriJoondus.Keskel;

            VormindaParagraaf(cVORMING, nPilkuAlgus, nPilkuLõpp);

            ReastaElemendid();
            Värskenda(true, true, true, false, true);

            KoopiaPluss("Vormindamine");
        }


        /// <summary>
        /// Left alignment; the same steps as VormingRööp, differing only in the stored value.
        /// </summary>
        public void VormingVasak()
        {
            if (m_cTekstiboks.Visible)
            {
                m_cTekstiboks.VormingVasak();
                return;
            }

            KoopiaMiinus("Vormindamine");

            int nEsimeneElement = m_nKursor < m_nShiftKursor ? m_nKursor : m_nShiftKursor;
            element.ELEMENT cEsimeneElement = m_arrKOIKELEMENDID[nEsimeneElement];

            int nPilkuAlgus = 0,
                nPilkuLõpp = 0;

            TooKursorid(nEsimeneElement, ref nPilkuAlgus, ref nPilkuLõpp);

            VORMPARAGRAAF cVORMING = new VORMPARAGRAAF();
            cVORMING.m_TÜÜP = VORMPARAGRAAF.PTÜÜP.Joondus;
            cVORMING.m_oVäärtus = element.PARAGRAAF.HoriJoondus.Vasak;

            VormindaParagraaf(cVORMING, nPilkuAlgus, nPilkuLõpp);

            ReastaElemendid();
            Värskenda(true, true, true, false, true);

            KoopiaPluss("Vormindamine");
        }



        /// <summary>
        /// Opens a colour picker as a drop-down at ptAsukoht relative to cJuhtija. A visible
        /// formula editor, checked first, or a visible text box editor handles the change itself
        /// instead. The picker starts with the colour of the first selected element. The document
        /// changes only in CValijaKirjavärv_ValitudKlikkida, so closing the picker without a choice
        /// records no labelled step.
        /// </summary>
        public void VormingKirjavärv(System.Drawing.Point ptAsukoht, System.Windows.Forms.Control cJuhtija)
        {
            if (m_cValemBoks.Visible)
            {
                m_cValemBoks.VormingKirjavärv(ptAsukoht, cJuhtija);
                return;
            }

            if (m_cTekstiboks.Visible)
            {
                m_cTekstiboks.VormingKirjavärv(ptAsukoht, cJuhtija);
                return;
            }


            int nEsimeneElement = m_nKursor < m_nShiftKursor ? m_nKursor : m_nShiftKursor;

            objekt.VärviValija cValijaKirjavärv = new EvtaRix.objekt.VärviValija(m_arrKOIKELEMENDID[nEsimeneElement].m_KIRI.m_clKirjavärv);
            cValijaKirjavärv.ValitudKlikkida += new objekt.ValitudKlikkidaSündmus(CValijaKirjavärv_ValitudKlikkida);

            System.Windows.Forms.ToolStripDropDown cVS = new System.Windows.Forms.ToolStripDropDown();
            // Margins and padding are zeroed on both the drop-down and the host, so the picker
            // fills the drop-down with no border gap.
            cVS.Margin = System.Windows.Forms.Padding.Empty;
            cVS.Padding = System.Windows.Forms.Padding.Empty;

            System.Windows.Forms.ToolStripControlHost cCH = new System.Windows.Forms.ToolStripControlHost(cValijaKirjavärv);
            cCH.Margin = System.Windows.Forms.Padding.Empty;
            cCH.Padding = System.Windows.Forms.Padding.Empty;

            cVS.Items.Add(cCH);
            cVS.Show(cJuhtija, ptAsukoht);
            cValijaKirjavärv.Focus();
        }


        /// <summary>
        /// Applies the picked colour to the current range. The first index is recomputed here, so
        /// the selection at click time is used, not the one at the moment the picker opened.
        /// </summary>
        private void CValijaKirjavärv_ValitudKlikkida(System.Drawing.Color cl)
        {
            KoopiaMiinus("Vormindamine");

            int nEsimeneElement = m_nKursor < m_nShiftKursor ? m_nKursor : m_nShiftKursor;
            element.ELEMENT cEsimeneElement = m_arrKOIKELEMENDID[nEsimeneElement];

            int nPilkuAlgus = 0,
                nPilkuLõpp = 0;

            TooKursorid(nEsimeneElement, ref nPilkuAlgus, ref nPilkuLõpp);

            VORMING cVORMING = new VORMING();
            cVORMING.m_TÜÜP = VORMING.VTÜÜP.Kirjavärv;
            // The colour is stored as the decimal text of its Win32 COLORREF value, with red in
            // the low byte. Example: (255, 0, 0) becomes "255".
            cVORMING.m_oVäärtus = System.Drawing.ColorTranslator.ToWin32(cl).ToString();

            VormindaElement(cVORMING, nPilkuAlgus, nPilkuLõpp);

            ReastaElemendid();
            Värskenda(true, true, true, false, true);

            KoopiaPluss("Vormindamine");

            // Focus returns to the document control after the drop-down, which held focus for the
            // picker.
            Focus();
        }
    }
}
