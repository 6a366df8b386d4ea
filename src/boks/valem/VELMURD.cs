namespace EvtaRix.boks.valem
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using EvtaRix.objekt;
    
    /// <summary>
    /// The inherited m_cSuurus, m_ptPositsioon and m_nBaasJoon serve as the overall size, the
    /// top-left corner and the vertical offset from the top to the middle of the gap that holds the
    /// bar. m_cSuurus1 and m_cSuurus2 hold the measured sizes of the upper and lower rows, which
    /// Reasta and Joonista need for centring and for placing the bar.
    /// </summary>
    public class VELMURD : VELEMENT, ICloneable
    {
        /// <summary>
        /// Each row starts with a single VELENTER, so a new fraction already has an element in each
        /// row for the cursor numbering to land on and for LisaElement to insert in front of.
        /// </summary>
        public VELMURD(int nSuum) {

            this.m_arrELEMENT1 = new List<VELEMENT>();
            VELENTER oENTER1 = new VELENTER();
            // The true flag is the same value ArvutaTekstigaSuurus passes for a VELENTER that is
            // its row's only element, and sizing it here gives the element a size before any
            // measuring pass runs.
            oENTER1.ArvutaSuurus(nSuum, true);
            this.m_arrELEMENT1.Add(oENTER1);
            
            this.m_arrELEMENT2 = new List<VELEMENT>();
            VELENTER oENTER2 = new VELENTER();
            oENTER2.ArvutaSuurus(nSuum, true);
            this.m_arrELEMENT2.Add(oENTER2);
        }
        
        /// <summary>
        /// MemberwiseClone copies every field, including the size and position values, and then
        /// both lists are replaced by new lists that hold clones of each child, recursing through
        /// nested fractions. Children are matched by exact runtime type against seven classes, so
        /// an element of any other type, including a subclass of one of them, is left out of the
        /// copy. Reference fields other than the two lists still point at the same objects as in
        /// the original.
        /// </summary>
        public object Clone() {

            VELMURD oMURD = this.MemberwiseClone() as VELMURD;
            // A fresh list, so inserts and removals in the copy's upper row do not reach the
            // source row.
            oMURD.m_arrELEMENT1 = new List<VELEMENT>();
            for (int i = 0; i < this.m_arrELEMENT1.Count; i++) {

                VELEMENT oELEMENT = this.m_arrELEMENT1[i];
                // GetType() == typeof(...) is an exact match, so each branch handles only that one
                // class and no derived class.
                if (oELEMENT.GetType() == typeof(VELMÄRK)) {

                    VELMÄRK oMÄRK = (oELEMENT as VELMÄRK).Clone() as VELMÄRK;
                    oMURD.m_arrELEMENT1.Add(oMÄRK);

                } else if (oELEMENT.GetType() == typeof(VELENTER)) {

                    VELENTER oENTER = (oELEMENT as VELENTER).Clone() as VELENTER;
                    oMURD.m_arrELEMENT1.Add(oENTER);

                } else if (oELEMENT.GetType() == typeof(VELASTE)) {

                    VELASTE oASTE = (oELEMENT as VELASTE).Clone() as VELASTE;
                    oMURD.m_arrELEMENT1.Add(oASTE);

                } else if (oELEMENT.GetType() == typeof(VELJUUR)) {

                    VELJUUR oJUUR = (oELEMENT as VELJUUR).Clone() as VELJUUR;
                    oMURD.m_arrELEMENT1.Add(oJUUR);

                } else if (oELEMENT.GetType() == typeof(VELMURD)) {

                    // A nested fraction clones its own two rows the same way, so the whole subtree
                    // below this element is duplicated.
                    VELMURD oMURD1 = (oELEMENT as VELMURD).Clone() as VELMURD;
                    oMURD.m_arrELEMENT1.Add(oMURD1);

                } else if (oELEMENT.GetType() == typeof(VELRUUTJUUR)) {

                    VELRUUTJUUR oRUUTJUUR = (oELEMENT as VELRUUTJUUR).Clone() as VELRUUTJUUR;
                    oMURD.m_arrELEMENT1.Add(oRUUTJUUR);

                } else if (oELEMENT.GetType() == typeof(VELSULG)) {

                    VELSULG oSULG = (oELEMENT as VELSULG).Clone() as VELSULG;
                    oMURD.m_arrELEMENT1.Add(oSULG);
                }
            }

            // The lower row is rebuilt with the same type tests; clones are appended in index
            // order, so the row order is preserved.
            oMURD.m_arrELEMENT2 = new List<VELEMENT>();
            for (int i = 0; i < this.m_arrELEMENT2.Count; i++) {

                VELEMENT oELEMENT = this.m_arrELEMENT2[i];
                if (oELEMENT.GetType() == typeof(VELMÄRK)) {

                    VELMÄRK oMÄRK = (oELEMENT as VELMÄRK).Clone() as VELMÄRK;
                    oMURD.m_arrELEMENT2.Add(oMÄRK);

                } else if (oELEMENT.GetType() == typeof(VELENTER)) {

                    VELENTER oENTER = (oELEMENT as VELENTER).Clone() as VELENTER;
                    oMURD.m_arrELEMENT2.Add(oENTER);

                } else if (oELEMENT.GetType() == typeof(VELASTE)) {

                    VELASTE oASTE = (oELEMENT as VELASTE).Clone() as VELASTE;
                    oMURD.m_arrELEMENT2.Add(oASTE);

                } else if (oELEMENT.GetType() == typeof(VELJUUR)) {

                    VELJUUR oJUUR = (oELEMENT as VELJUUR).Clone() as VELJUUR;
                    oMURD.m_arrELEMENT2.Add(oJUUR);

                } else if (oELEMENT.GetType() == typeof(VELMURD)) {

                    VELMURD oMURD1 = (oELEMENT as VELMURD).Clone() as VELMURD;
                    oMURD.m_arrELEMENT2.Add(oMURD1);

                } else if (oELEMENT.GetType() == typeof(VELRUUTJUUR)) {

                    VELRUUTJUUR oRUUTJUUR = (oELEMENT as VELRUUTJUUR).Clone() as VELRUUTJUUR;
                    oMURD.m_arrELEMENT2.Add(oRUUTJUUR);

                } else if (oELEMENT.GetType() == typeof(VELSULG)) {
                    
                    VELSULG oSULG = (oELEMENT as VELSULG).Clone() as VELSULG;
                    oMURD.m_arrELEMENT2.Add(oSULG);
                }
            }
            
            return oMURD;
        }

        /// <summary>
        /// Upper row: laid out at the top, measured into m_cSuurus1, and visited before the lower
        /// row in every traversal, so its elements and their nested content get the lower numbers.
        /// </summary>
        public List<VELEMENT> m_arrELEMENT1;
        /// <summary>
        /// Lower row: placed below the upper row and the gap, measured into m_cSuurus2, and
        /// numbered after every element of the upper row including all of their nested children.
        /// </summary>
        public List<VELEMENT> m_arrELEMENT2;

        /// <summary>
        /// Measures both rows and sets m_cSuurus, m_cSuurus1, m_cSuurus2 and m_nBaasJoon. nSuum
        /// scales the spacing in hundredths, so the gap between rows is 6 * nSuum / 100 in integer
        /// arithmetic; bArvutaTekstiSuurus decides whether marks are remeasured or keep their
        /// stored size; nTestKoguBaasJoon lets a parent stretch the height when this fraction is
        /// aligned to a deeper bar line among its siblings. Each row is measured twice: once to
        /// learn the nested fractions' bar lines, then again so every nested fraction in a row is
        /// measured against the largest of them.
        /// </summary>
        public void ArvutaTekstigaSuurus(int nSuum, int nTestKoguBaasJoon, bool bArvutaTekstiSuurus)
        {
            // First pass over the upper row. Children are sized here mostly for the side effect on
            // their own sizes and bar lines, because these running totals are reset before they
            // are used.
            Size cSuum1 = new Size(0, 0);
            for (int i = 0; i < this.m_arrELEMENT1.Count; i++) {

                VELEMENT oELEMENT = this.m_arrELEMENT1[i];
                if (oELEMENT.GetType() == typeof(VELMÄRK)) {

                    VELMÄRK oMÄRK = oELEMENT as VELMÄRK;
                    // Marks are measured only when the flag is set; otherwise their stored
                    // m_cSuurus is taken as it is, so after marks are created without a size the
                    // flag has to be true.
                    if (bArvutaTekstiSuurus == true) oMÄRK.ArvutaSuurus(nSuum);
                    // Row width is the sum of child widths and row height the tallest child: marks
                    // of 10x16 and 8x20 give a row of 18x20.
                    cSuum1.Width += oMÄRK.m_cSuurus.Width;
                    if (cSuum1.Height < oMÄRK.m_cSuurus.Height) cSuum1.Height = oMÄRK.m_cSuurus.Height;

                }
                else if (oELEMENT.GetType() == typeof(VELENTER))
                {

                    VELENTER oENTER = oELEMENT as VELENTER;
                    // The second argument is true only when the VELENTER is the row's only
                    // element, that is, the row is otherwise empty; it is recomputed on every pass
                    // because inserts and deletes change the count.
                    oENTER.ArvutaSuurus(nSuum, this.m_arrELEMENT1.Count == 1);
                    cSuum1.Width += oENTER.m_cSuurus.Width;
                    if (cSuum1.Height < oENTER.m_cSuurus.Height) cSuum1.Height = oENTER.m_cSuurus.Height;

                }
                else if (oELEMENT.GetType() == typeof(VELASTE))
                {

                    VELASTE oASTE = oELEMENT as VELASTE;
                    // Containers are measured through their own ArvutaTekstigaSuurus, with the
                    // same flag passed on.
                    oASTE.ArvutaTekstigaSuurus(nSuum, bArvutaTekstiSuurus);
                    cSuum1.Width += oASTE.m_cSuurus.Width;
                    if (cSuum1.Height < oASTE.m_cSuurus.Height) cSuum1.Height = oASTE.m_cSuurus.Height;

                }
                else if (oELEMENT.GetType() == typeof(VELJUUR))
                {

                    VELJUUR oJUUR = oELEMENT as VELJUUR;
                    oJUUR.ArvutaTekstigaSuurus(nSuum, bArvutaTekstiSuurus);

                    cSuum1.Width += oJUUR.m_cSuurus.Width;
                    if (cSuum1.Height < oJUUR.m_cSuurus.Height) cSuum1.Height = oJUUR.m_cSuurus.Height;

                }
                else if (oELEMENT.GetType() == typeof(VELMURD))
                {

                    VELMURD oMURD = oELEMENT as VELMURD;
                    // A nested fraction is first measured with a baseline of 0, which does not
                    // stretch it, so its own m_nBaasJoon is known before the alignment pass below.
                    oMURD.ArvutaTekstigaSuurus(nSuum, 0, bArvutaTekstiSuurus);
                    cSuum1.Width += oMURD.m_cSuurus.Width;
                    if (cSuum1.Height < oMURD.m_cSuurus.Height) cSuum1.Height = oMURD.m_cSuurus.Height;

                }
                else if (oELEMENT.GetType() == typeof(VELRUUTJUUR))
                {

                    VELRUUTJUUR oRUUTJUUR = oELEMENT as VELRUUTJUUR;
                    oRUUTJUUR.ArvutaTekstigaSuurus(nSuum, bArvutaTekstiSuurus);
                    cSuum1.Width += oRUUTJUUR.m_cSuurus.Width;
                    if (cSuum1.Height < oRUUTJUUR.m_cSuurus.Height) cSuum1.Height = oRUUTJUUR.m_cSuurus.Height;
                }
                else if (oELEMENT.GetType() == typeof(VELSULG))
                {

                    VELSULG oSULG = oELEMENT as VELSULG;
                    oSULG.ArvutaTekstigaSuurus(nSuum, bArvutaTekstiSuurus);
                    cSuum1.Width += oSULG.m_cSuurus.Width;
                    if (cSuum1.Height < oSULG.m_cSuurus.Height) cSuum1.Height = oSULG.m_cSuurus.Height;

                }
            }

            // First pass over the lower row, with the same per-type rules as the upper row; its
            // totals are likewise replaced before use.
            Size cSuum2 = new Size(0, 0);
            for (int i = 0; i < this.m_arrELEMENT2.Count; i++) {

                VELEMENT oELEMENT = this.m_arrELEMENT2[i];
                if (oELEMENT.GetType() == typeof(VELMÄRK)) {

                    VELMÄRK oMÄRK = oELEMENT as VELMÄRK;
                    if (bArvutaTekstiSuurus == true) oMÄRK.ArvutaSuurus(nSuum);
                    cSuum2.Width += oMÄRK.m_cSuurus.Width;
                    if (cSuum2.Height < oMÄRK.m_cSuurus.Height) cSuum2.Height = oMÄRK.m_cSuurus.Height;

                }
                else if (oELEMENT.GetType() == typeof(VELENTER))
                {

                    VELENTER oENTER = oELEMENT as VELENTER;
                    oENTER.ArvutaSuurus(nSuum, this.m_arrELEMENT2.Count == 1);
                    cSuum2.Width += oENTER.m_cSuurus.Width;
                    if (cSuum2.Height < oENTER.m_cSuurus.Height) cSuum2.Height = oENTER.m_cSuurus.Height;

                }
                else if (oELEMENT.GetType() == typeof(VELASTE))
                {

                    VELASTE oASTE = oELEMENT as VELASTE;
                    oASTE.ArvutaTekstigaSuurus(nSuum, bArvutaTekstiSuurus);
                    cSuum2.Width += oASTE.m_cSuurus.Width;
                    if (cSuum2.Height < oASTE.m_cSuurus.Height) cSuum2.Height = oASTE.m_cSuurus.Height;

                }
                else if (oELEMENT.GetType() == typeof(VELJUUR))
                {

                    VELJUUR oJUUR = oELEMENT as VELJUUR;
                    oJUUR.ArvutaTekstigaSuurus(nSuum, bArvutaTekstiSuurus);
                    cSuum2.Width += oJUUR.m_cSuurus.Width;
                    if (cSuum2.Height < oJUUR.m_cSuurus.Height) cSuum2.Height = oJUUR.m_cSuurus.Height;

                }
                else if (oELEMENT.GetType() == typeof(VELMURD))
                {

                    VELMURD oMURD = oELEMENT as VELMURD;
                    oMURD.ArvutaTekstigaSuurus(nSuum, 0, bArvutaTekstiSuurus);
                    cSuum2.Width += oMURD.m_cSuurus.Width;
                    if (cSuum2.Height < oMURD.m_cSuurus.Height) cSuum2.Height = oMURD.m_cSuurus.Height;

                }
                else if (oELEMENT.GetType() == typeof(VELRUUTJUUR))
                {

                    VELRUUTJUUR oRUUTJUUR = oELEMENT as VELRUUTJUUR;
                    oRUUTJUUR.ArvutaTekstigaSuurus(nSuum, bArvutaTekstiSuurus);
                    cSuum2.Width += oRUUTJUUR.m_cSuurus.Width;
                    if (cSuum2.Height < oRUUTJUUR.m_cSuurus.Height) cSuum2.Height = oRUUTJUUR.m_cSuurus.Height;
                }
                else if (oELEMENT.GetType() == typeof(VELSULG))
                {

                    VELSULG oSULG = oELEMENT as VELSULG;
                    oSULG.ArvutaTekstigaSuurus(nSuum, bArvutaTekstiSuurus);
                    cSuum2.Width += oSULG.m_cSuurus.Width;
                    if (cSuum2.Height < oSULG.m_cSuurus.Height) cSuum2.Height = oSULG.m_cSuurus.Height;

                }
            }


            // Largest bar line among nested fractions in the upper row, 0 when there are none. It
            // is used only when measuring nested VELMURD in the next pass.
            int nBaasJoon = 0;
            for (int i = 0; i < this.m_arrELEMENT1.Count; i++) {

                VELEMENT oELEMENT = this.m_arrELEMENT1[i];
                if (oELEMENT.GetType() == typeof(VELMURD)) {

                    VELMURD oMURD = oELEMENT as VELMURD;
                    if (nBaasJoon < oMURD.m_nBaasJoon) nBaasJoon = oMURD.m_nBaasJoon;
                }
            }


            cSuum1 = new Size(0, 0);
            for (int i = 0; i < this.m_arrELEMENT1.Count; i++) {

                VELEMENT oELEMENT = this.m_arrELEMENT1[i];
                if (oELEMENT.GetType() == typeof(VELMÄRK)) {

                    VELMÄRK oMÄRK = oELEMENT as VELMÄRK;
                    cSuum1.Width += oMÄRK.m_cSuurus.Width;
                    if (cSuum1.Height < oMÄRK.m_cSuurus.Height) cSuum1.Height = oMÄRK.m_cSuurus.Height;

                }
                else if (oELEMENT.GetType() == typeof(VELENTER))
                {

                    VELENTER oENTER = oELEMENT as VELENTER;
                    cSuum1.Width += oENTER.m_cSuurus.Width;
                    if (cSuum1.Height < oENTER.m_cSuurus.Height) cSuum1.Height = oENTER.m_cSuurus.Height;

                }
                else if (oELEMENT.GetType() == typeof(VELASTE))
                {

                    VELASTE oASTE = oELEMENT as VELASTE;
                    oASTE.ArvutaTekstigaSuurus(nSuum, bArvutaTekstiSuurus);
                    cSuum1.Width += oASTE.m_cSuurus.Width;
                    if (cSuum1.Height < oASTE.m_cSuurus.Height) cSuum1.Height = oASTE.m_cSuurus.Height;

                }
                else if (oELEMENT.GetType() == typeof(VELJUUR))
                {

                    VELJUUR oJUUR = oELEMENT as VELJUUR;
                    oJUUR.ArvutaTekstigaSuurus(nSuum, bArvutaTekstiSuurus);
                    cSuum1.Width += oJUUR.m_cSuurus.Width;
                    if (cSuum1.Height < oJUUR.m_cSuurus.Height) cSuum1.Height = oJUUR.m_cSuurus.Height;

                }
                else if (oELEMENT.GetType() == typeof(VELMURD))
                {

                    VELMURD oMURD = oELEMENT as VELMURD;
                    // Passing the row maximum instead of 0 is what lets the stretch test at the
                    // end of this method apply to shallower sibling fractions.
                    oMURD.ArvutaTekstigaSuurus(nSuum, nBaasJoon, bArvutaTekstiSuurus);
                    cSuum1.Width += oMURD.m_cSuurus.Width;
                    if (cSuum1.Height < oMURD.m_cSuurus.Height) cSuum1.Height = oMURD.m_cSuurus.Height;

                }
                else if (oELEMENT.GetType() == typeof(VELRUUTJUUR))
                {

                    VELRUUTJUUR oRUUTJUUR = oELEMENT as VELRUUTJUUR;
                    oRUUTJUUR.ArvutaTekstigaSuurus(nSuum, bArvutaTekstiSuurus);
                    cSuum1.Width += oRUUTJUUR.m_cSuurus.Width;
                    if (cSuum1.Height < oRUUTJUUR.m_cSuurus.Height) cSuum1.Height = oRUUTJUUR.m_cSuurus.Height;
                }
                else if (oELEMENT.GetType() == typeof(VELSULG))
                {

                    VELSULG oSULG = oELEMENT as VELSULG;
                    oSULG.ArvutaTekstigaSuurus(nSuum, bArvutaTekstiSuurus);
                    cSuum1.Width += oSULG.m_cSuurus.Width;
                    if (cSuum1.Height < oSULG.m_cSuurus.Height) cSuum1.Height = oSULG.m_cSuurus.Height;

                }
            }

            // Maximum bar line for the lower row, taken after its first pass has refreshed the
            // nested fractions' m_nBaasJoon.
            nBaasJoon = 0;
            for (int i = 0; i < this.m_arrELEMENT2.Count; i++) {

                VELEMENT oELEMENT = this.m_arrELEMENT2[i];
                if (oELEMENT.GetType() == typeof(VELMURD)) {

                    VELMURD oMURD = oELEMENT as VELMURD;
                    if (nBaasJoon < oMURD.m_nBaasJoon) nBaasJoon = oMURD.m_nBaasJoon;
                }
            }

            // Second pass for the lower row; its result becomes m_cSuurus2, the size Reasta and
            // Joonista use for the lower row.
            cSuum2 = new Size(0, 0);
            for (int i = 0; i < this.m_arrELEMENT2.Count; i++) {

                VELEMENT oELEMENT = this.m_arrELEMENT2[i];
                if (oELEMENT.GetType() == typeof(VELMÄRK)) {

                    VELMÄRK oMÄRK = oELEMENT as VELMÄRK;
                    cSuum2.Width += oMÄRK.m_cSuurus.Width;
                    if (cSuum2.Height < oMÄRK.m_cSuurus.Height) cSuum2.Height = oMÄRK.m_cSuurus.Height;

                }
                else if (oELEMENT.GetType() == typeof(VELENTER))
                {

                    VELENTER oENTER = oELEMENT as VELENTER;
                    cSuum2.Width += oENTER.m_cSuurus.Width;
                    if (cSuum2.Height < oENTER.m_cSuurus.Height) cSuum2.Height = oENTER.m_cSuurus.Height;

                }
                else if (oELEMENT.GetType() == typeof(VELASTE))
                {

                    VELASTE oASTE = oELEMENT as VELASTE;
                    oASTE.ArvutaTekstigaSuurus(nSuum, bArvutaTekstiSuurus);
                    cSuum2.Width += oASTE.m_cSuurus.Width;
                    if (cSuum2.Height < oASTE.m_cSuurus.Height) cSuum2.Height = oASTE.m_cSuurus.Height;

                }
                else if (oELEMENT.GetType() == typeof(VELJUUR))
                {

                    VELJUUR oJUUR = oELEMENT as VELJUUR;
                    oJUUR.ArvutaTekstigaSuurus(nSuum, bArvutaTekstiSuurus);
                    cSuum2.Width += oJUUR.m_cSuurus.Width;
                    if (cSuum2.Height < oJUUR.m_cSuurus.Height) cSuum2.Height = oJUUR.m_cSuurus.Height;

                }
                else if (oELEMENT.GetType() == typeof(VELMURD))
                {

                    VELMURD oMURD = oELEMENT as VELMURD;
                    oMURD.ArvutaTekstigaSuurus(nSuum, nBaasJoon, bArvutaTekstiSuurus);
                    cSuum2.Width += oMURD.m_cSuurus.Width;
                    if (cSuum2.Height < oMURD.m_cSuurus.Height) cSuum2.Height = oMURD.m_cSuurus.Height;

                }
                else if (oELEMENT.GetType() == typeof(VELRUUTJUUR))
                {

                    VELRUUTJUUR oRUUTJUUR = oELEMENT as VELRUUTJUUR;
                    oRUUTJUUR.ArvutaTekstigaSuurus(nSuum, bArvutaTekstiSuurus);
                    cSuum2.Width += oRUUTJUUR.m_cSuurus.Width;
                    if (cSuum2.Height < oRUUTJUUR.m_cSuurus.Height) cSuum2.Height = oRUUTJUUR.m_cSuurus.Height;
                }
                else if (oELEMENT.GetType() == typeof(VELSULG))
                {

                    VELSULG oSULG = oELEMENT as VELSULG;
                    oSULG.ArvutaTekstigaSuurus(nSuum, bArvutaTekstiSuurus);
                    cSuum2.Width += oSULG.m_cSuurus.Width;
                    if (cSuum2.Height < oSULG.m_cSuurus.Height) cSuum2.Height = oSULG.m_cSuurus.Height;

                }
            }

            // The wider row sets the width and the narrower one is centred on it in Reasta. Height
            // stacks both rows with a gap of 6 * nSuum / 100 between them: at nSuum 100, rows of
            // 30x20 and 50x24 give 50x50.
            if (cSuum1.Width < cSuum2.Width) this.m_cSuurus.Width = cSuum2.Width; else this.m_cSuurus.Width = cSuum1.Width;
            this.m_cSuurus.Height = cSuum1.Height; this.m_cSuurus.Height += cSuum2.Height;
            this.m_cSuurus.Height += 6 * nSuum / 100;
            // The bar line sits in the middle of the gap, the upper row height plus half the gap:
            // 20 + 3 = 23 in that example. Integer division truncates, so at nSuum 150 the gap is
            // 9 while the half gap is 4.
            this.m_nBaasJoon = cSuum1.Height + (3 * nSuum / 100);

            // Kept for Reasta, which centres each row against the other and starts the lower row
            // below the upper one, and for Joonista, which places the bar under the upper row.
            this.m_cSuurus1 = cSuum1;
            this.m_cSuurus2 = cSuum2;

            
            // Stretch only when the caller's bar line, less half a gap, lies below this one. The
            // part above the lower row then becomes nTestKoguBaasJoon - 3 * nSuum / 100 instead of
            // the upper row height, and m_nBaasJoon itself is left unchanged. With
            // nTestKoguBaasJoon 31 and the 20 and 24 high rows above, 28 > 23, so the height
            // becomes 28 + 24 + 6 = 58.
            if (nTestKoguBaasJoon - (3 * nSuum / 100) > this.m_nBaasJoon) {

                this.m_cSuurus.Height = nTestKoguBaasJoon - (3 * nSuum / 100);
                this.m_cSuurus.Height += cSuum2.Height;
                this.m_cSuurus.Height += 6 * nSuum / 100;
            }
        }

        /// <summary>
        /// Places every child from this element's m_ptPositsioon, using the sizes and bar lines set
        /// by ArvutaTekstigaSuurus, so that method must have run first. Each row is centred
        /// horizontally against the wider row, children are packed left to right, and container
        /// children receive their position before their own Reasta runs, because their layout
        /// starts from it.
        /// </summary>
        public void Reasta(int nSuum) {

            int nX = this.m_ptPositsioon.X; int nY = this.m_ptPositsioon.Y;
            // Vertical reference for the upper row: normally the row height, so with nKordaja 1
            // children are aligned to the row's bottom.
            int nBaasJoon = this.m_cSuurus1.Height; int nMAXBaasJoon = 0;
            int nKordaja = 1;
            // Only nested VELMURD are looked at here; other containers' m_nBaasJoon does not
            // affect the row's reference line.
            for (int i = 0; i < this.m_arrELEMENT1.Count; i++) {

                VELEMENT oELEMENT = this.m_arrELEMENT1[i];
                if (oELEMENT.GetType() == typeof(VELMURD)) if (nMAXBaasJoon < oELEMENT.m_nBaasJoon) nMAXBaasJoon = oELEMENT.m_nBaasJoon;
            }
            // With a nested fraction present, the reference becomes the largest nested bar line
            // and nKordaja becomes 2, which halves the heights and bar lines subtracted below, so
            // marks and VELENTER are centred on that line instead of sitting on the row's bottom.
            if (nMAXBaasJoon != 0) { nBaasJoon = nMAXBaasJoon; nKordaja = 2; }

            // Centres the upper row over a wider lower row: widths 30 and 50 shift it right by (50
            // - 30) / 2 = 10.
            int nXX = nX; if (this.m_cSuurus2.Width > this.m_cSuurus1.Width) nXX += (this.m_cSuurus2.Width - this.m_cSuurus1.Width) / 2;
            int nYY = nY;
            for (int i = 0; i < this.m_arrELEMENT1.Count; i++) {

                VELEMENT oELEMENT = this.m_arrELEMENT1[i];
                if (oELEMENT.GetType() == typeof(VELMÄRK)) {

                    VELMÄRK oMÄRK = oELEMENT as VELMÄRK;
                    oMÄRK.m_ptPositsioon.X = nXX;
                    // Operator marks in a row without nested fractions are centred vertically in
                    // the row: row height 20 and mark height 10 give an offset of 5. Every other
                    // mark, and every mark when nKordaja is 2, uses the else branch, which with
                    // nKordaja 2 puts the mark's middle on the reference line: reference 23 and
                    // height 16 give y = top + 23 - 8 = top + 15.
                    if (nKordaja == 1 && (oMÄRK.m_sMärk == '+' || oMÄRK.m_sMärk == '-' || oMÄRK.m_sMärk == '*' || oMÄRK.m_sMärk == '/' || oMÄRK.m_sMärk == '=')) oMÄRK.m_ptPositsioon.Y = nYY + (nBaasJoon - oMÄRK.m_cSuurus.Height) / 2;
                    else oMÄRK.m_ptPositsioon.Y = nYY + (nBaasJoon - oMÄRK.m_cSuurus.Height / nKordaja);

                    // Advance by the child's width; children in a row are packed with no spacing
                    // between them.
                    nXX += oMÄRK.m_cSuurus.Width;

                }
                else if (oELEMENT.GetType() == typeof(VELENTER))
                {

                    VELENTER oENTER = oELEMENT as VELENTER;
                    oENTER.m_ptPositsioon.X = nXX;
                    // Same rule as for plain marks: bottom-aligned to the row when nKordaja is 1,
                    // centred on the nested bar line when it is 2.
                    oENTER.m_ptPositsioon.Y = nYY + (nBaasJoon - oENTER.m_cSuurus.Height / nKordaja);
                    nXX += oENTER.m_cSuurus.Width;

                }
                else if (oELEMENT.GetType() == typeof(VELASTE))
                {

                    VELASTE oASTE = oELEMENT as VELASTE;
                    oASTE.m_ptPositsioon.X = nXX;
                    // Containers are placed by their own m_nBaasJoon, divided by nKordaja, and
                    // then laid out with Reasta, which reads the position just set.
                    oASTE.m_ptPositsioon.Y = nYY + (nBaasJoon - oASTE.m_nBaasJoon / nKordaja);
                    oASTE.Reasta(nSuum);
                    nXX += oASTE.m_cSuurus.Width;

                }
                else if (oELEMENT.GetType() == typeof(VELJUUR))
                {

                    VELJUUR oJUUR = oELEMENT as VELJUUR;
                    oJUUR.m_ptPositsioon.X = nXX;
                    oJUUR.m_ptPositsioon.Y = nYY + (nBaasJoon - oJUUR.m_nBaasJoon / nKordaja);
                    // Reasta on the child has to follow the position assignment; called first, it
                    // would lay the child out from its previous position.
                    oJUUR.Reasta(nSuum);
                    nXX += oJUUR.m_cSuurus.Width;

                }
                else if (oELEMENT.GetType() == typeof(VELMURD))
                {

                    VELMURD oMURD = oELEMENT as VELMURD;
                    oMURD.m_ptPositsioon.X = nXX;
                    // A nested fraction's bar line is put exactly on the reference, with no
                    // nKordaja division; since the reference is the largest nested bar line, every
                    // nested fraction in this row has its bar at the same height.
                    oMURD.m_ptPositsioon.Y = nYY + (nBaasJoon - oMURD.m_nBaasJoon);
                    oMURD.Reasta(nSuum);
                    nXX += oMURD.m_cSuurus.Width;

                }
                else if (oELEMENT.GetType() == typeof(VELRUUTJUUR))
                {

                    VELRUUTJUUR oRUUTJUUR = oELEMENT as VELRUUTJUUR;
                    oRUUTJUUR.m_ptPositsioon.X = nXX;
                    oRUUTJUUR.m_ptPositsioon.Y = nYY + (nBaasJoon - oRUUTJUUR.m_nBaasJoon / nKordaja);
                    oRUUTJUUR.Reasta(nSuum);
                    nXX += oRUUTJUUR.m_cSuurus.Width;
                }
                else if (oELEMENT.GetType() == typeof(VELSULG))
                {

                    VELSULG oSULG = oELEMENT as VELSULG;
                    oSULG.m_ptPositsioon.X = nXX;
                    // Same placement by the container's own bar line as the other containers,
                    // followed by its own layout.
                    oSULG.m_ptPositsioon.Y = nYY + (nBaasJoon - oSULG.m_nBaasJoon / nKordaja);
                    oSULG.Reasta(nSuum);
                    nXX += oSULG.m_cSuurus.Width;

                }
            }

            // The lower row uses the same rules, with its own height as the default reference.
            nBaasJoon = this.m_cSuurus2.Height; nMAXBaasJoon = 0;
            nKordaja = 1;
            for (int i = 0; i < this.m_arrELEMENT2.Count; i++) {

                VELEMENT oELEMENT = this.m_arrELEMENT2[i];
                if (oELEMENT.GetType() == typeof(VELMURD)) if (nMAXBaasJoon < oELEMENT.m_nBaasJoon) nMAXBaasJoon = oELEMENT.m_nBaasJoon;
            }
            // The lower row's reference is chosen only from nested fractions in the lower row,
            // independently of the upper row.
            if (nMAXBaasJoon != 0) {nBaasJoon = nMAXBaasJoon; nKordaja = 2;}

            // Centres the lower row under a wider upper row, by half the width difference.
            nXX = nX; if (this.m_cSuurus1.Width > this.m_cSuurus2.Width) nXX += (this.m_cSuurus1.Width - this.m_cSuurus2.Width) / 2;
            // The lower row starts below the upper row and the full gap: at nSuum 100 with a
            // 20-high upper row, 26 below this element's top.
            nYY = nY + this.m_cSuurus1.Height + (6 * nSuum / 100);
            for (int i = 0; i < this.m_arrELEMENT2.Count; i++) {

                VELEMENT oELEMENT = this.m_arrELEMENT2[i];
                if (oELEMENT.GetType() == typeof(VELMÄRK)) {

                    VELMÄRK oMÄRK = oELEMENT as VELMÄRK;
                    oMÄRK.m_ptPositsioon.X = nXX;
                    // Same operator centring as in the upper row, measured within the lower row's
                    // height.
                    if (nKordaja == 1 && (oMÄRK.m_sMärk == '+' || oMÄRK.m_sMärk == '-' || oMÄRK.m_sMärk == '*' || oMÄRK.m_sMärk == '/' || oMÄRK.m_sMärk == '=')) oMÄRK.m_ptPositsioon.Y = nYY + (nBaasJoon - oMÄRK.m_cSuurus.Height) / 2;
                    else oMÄRK.m_ptPositsioon.Y = nYY + (nBaasJoon - oMÄRK.m_cSuurus.Height / nKordaja);
                    
                    nXX += oMÄRK.m_cSuurus.Width;

                }
                else if (oELEMENT.GetType() == typeof(VELENTER))
                {

                    VELENTER oENTER = oELEMENT as VELENTER;
                    oENTER.m_ptPositsioon.X = nXX;
                    oENTER.m_ptPositsioon.Y = nYY + (nBaasJoon - oENTER.m_cSuurus.Height / nKordaja);
                    nXX += oENTER.m_cSuurus.Width;

                }
                else if (oELEMENT.GetType() == typeof(VELASTE))
                {

                    VELASTE oASTE = oELEMENT as VELASTE;
                    oASTE.m_ptPositsioon.X = nXX;
                    // Containers in the lower row are placed by their bar lines relative to the
                    // lower row's reference, then laid out.
                    oASTE.m_ptPositsioon.Y = nYY + (nBaasJoon - oASTE.m_nBaasJoon / nKordaja);
                    oASTE.Reasta(nSuum);
                    nXX += oASTE.m_cSuurus.Width;

                }
                else if (oELEMENT.GetType() == typeof(VELJUUR))
                {

                    VELJUUR oJUUR = oELEMENT as VELJUUR;
                    oJUUR.m_ptPositsioon.X = nXX;
                    oJUUR.m_ptPositsioon.Y = nYY + (nBaasJoon - oJUUR.m_nBaasJoon / nKordaja);
                    oJUUR.Reasta(nSuum);
                    nXX += oJUUR.m_cSuurus.Width;

                }
                else if (oELEMENT.GetType() == typeof(VELMURD))
                {

                    VELMURD oMURD = oELEMENT as VELMURD;
                    oMURD.m_ptPositsioon.X = nXX;
                    // Nested fraction bars in the lower row all land at nYY plus that row's
                    // largest nested bar line.
                    oMURD.m_ptPositsioon.Y = nYY + (nBaasJoon - oMURD.m_nBaasJoon);
                    oMURD.Reasta(nSuum);
                    nXX += oMURD.m_cSuurus.Width;

                }
                else if (oELEMENT.GetType() == typeof(VELRUUTJUUR))
                {

                    VELRUUTJUUR oRUUTJUUR = oELEMENT as VELRUUTJUUR;
                    oRUUTJUUR.m_ptPositsioon.X = nXX;
                    oRUUTJUUR.m_ptPositsioon.Y = nYY + (nBaasJoon - oRUUTJUUR.m_nBaasJoon / nKordaja);
                    oRUUTJUUR.Reasta(nSuum);
                    nXX += oRUUTJUUR.m_cSuurus.Width;
                }
                else if (oELEMENT.GetType() == typeof(VELSULG))
                {

                    VELSULG oSULG = oELEMENT as VELSULG;
                    oSULG.m_ptPositsioon.X = nXX;
                    oSULG.m_ptPositsioon.Y = nYY + (nBaasJoon - oSULG.m_nBaasJoon / nKordaja);
                    oSULG.Reasta(nSuum);
                    nXX += oSULG.m_cSuurus.Width;

                }
            }
        }

        /// <summary>
        /// Draws the bar, then both rows, advancing the shared counter nElemendiLoendur once per
        /// element in the same order as the other traversals. Elements whose number lies in the
        /// half-open range from n1 to n2 are drawn as selected, and the element whose number equals
        /// nKursor gets a two-pixel caret at its left edge. Only VELMÄRK and VELENTER are drawn
        /// here; containers draw themselves and their children through their own Joonista.
        /// Positions must already be set by Reasta.
        /// </summary>
        public void Joonista(IntPtr hDC, ref int nElemendiLoendur, int nSuum, int n1, int n2, int nKursor, IntPtr hAknaRegioon) {

            // The bar is 2 * nSuum / 100 one-pixel lines thick: 2 lines at nSuum 100, and none at
            // all below nSuum 50, where the integer division gives 0.
            int nY = 2 * nSuum / 100;
            // Solid one-pixel pen in RGB 0, 0, 200; ColorTranslator.ToWin32 turns the colour into
            // the COLORREF value the GDI call takes.
            IntPtr oPen60 = IntPtr.Zero; oPen60 = WIN32.CreatePen(WIN32.PenStyle.PS_SOLID, 1, (UInt32)ColorTranslator.ToWin32(Color.FromArgb(0, 0, 200)));
            // The previously selected pen is kept so it can be selected back before this pen is
            // deleted, leaving the device context with the pen it had.
            IntPtr nPen = IntPtr.Zero; nPen = WIN32.SelectObject(hDC, oPen60);
            for (int i = 0; i < nY; i++) {
                // Lines start 2 * nSuum / 100 below the upper row and span the full width; at
                // nSuum 100 with a 20-high upper row they fall 22 and 23 below the top, inside the
                // 6-unit gap that runs from 20 to 26.
                WIN32.MoveToEx(hDC, this.m_ptPositsioon.X, this.m_ptPositsioon.Y + this.m_cSuurus1.Height + (2 * nSuum / 100) + i, IntPtr.Zero);
                WIN32.LineTo(hDC, this.m_ptPositsioon.X + this.m_cSuurus.Width, this.m_ptPositsioon.Y + this.m_cSuurus1.Height + (2 * nSuum / 100) + i);
            }
            WIN32.SelectObject(hDC, nPen);
            WIN32.DeleteObject(oPen60);

            for (int i = 0; i < this.m_arrELEMENT1.Count; i++) {

                VELEMENT oELEMENT = this.m_arrELEMENT1[i];

                // The selection test uses the number before it is advanced, so it applies to this
                // element itself: with n1 3 and n2 5, numbers 3 and 4 are drawn selected.
                bool bValitud = false;
                if (nElemendiLoendur >= n1 && nElemendiLoendur < n2) bValitud = true;

                if (oELEMENT.GetType() == typeof(VELMÄRK)) {
                    
                    VELMÄRK oMÄRK = oELEMENT as VELMÄRK;
                    oMÄRK.Joonista(hDC, bValitud, nSuum, hAknaRegioon);

                }
                else if (oELEMENT.GetType() == typeof(VELENTER)) {

                    VELENTER oENTER = oELEMENT as VELENTER;
                    oENTER.Joonista(hDC, bValitud);
                    
                }

                // Caret: two vertical one-pixel lines at x and x + 1, as tall as the element,
                // drawn with a dark grey pen that is created, swapped back out and deleted on each
                // use.
                if (nElemendiLoendur == nKursor) {

                    Point ptA = new Point(oELEMENT.m_ptPositsioon.X, oELEMENT.m_ptPositsioon.Y);
                    IntPtr oPen61f = IntPtr.Zero; oPen61f = WIN32.CreatePen(WIN32.PenStyle.PS_SOLID, 1, (UInt32)ColorTranslator.ToWin32(Color.FromArgb(32, 32, 32)));
                    IntPtr nPen1 = IntPtr.Zero; nPen1 = WIN32.SelectObject(hDC, oPen61f);
                    WIN32.MoveToEx(hDC, ptA.X, ptA.Y, IntPtr.Zero); WIN32.LineTo(hDC, ptA.X, ptA.Y + oELEMENT.m_cSuurus.Height);
                    WIN32.MoveToEx(hDC, ptA.X + 1, ptA.Y, IntPtr.Zero); WIN32.LineTo(hDC, ptA.X + 1, ptA.Y + oELEMENT.m_cSuurus.Height);
                    WIN32.SelectObject(hDC, nPen1);
                    WIN32.DeleteObject(oPen61f);
                }

                // The counter is advanced before descending, so a container's children are
                // numbered after the container itself.
                nElemendiLoendur++;
                if (oELEMENT.GetType() == typeof(VELASTE)) {

                    VELASTE oASTE = oELEMENT as VELASTE;
                    // The nested call takes the same counter by ref and returns it advanced past
                    // all of its content, so the next sibling here gets the right number.
                    oASTE.Joonista(hDC, ref nElemendiLoendur, nSuum, n1, n2, nKursor, hAknaRegioon);
                
                } else if (oELEMENT.GetType() == typeof(VELJUUR)) {

                    VELJUUR oJUUR = oELEMENT as VELJUUR;
                    oJUUR.Joonista(hDC, ref nElemendiLoendur, nSuum, n1, n2, nKursor, hAknaRegioon);

                } else if (oELEMENT.GetType() == typeof(VELMURD)) {

                    VELMURD oMURD = oELEMENT as VELMURD;
                    oMURD.Joonista(hDC, ref nElemendiLoendur, nSuum, n1, n2, nKursor, hAknaRegioon);

                } else if (oELEMENT.GetType() == typeof(VELRUUTJUUR)) {

                    VELRUUTJUUR oRUUTJUUR = oELEMENT as VELRUUTJUUR;
                    oRUUTJUUR.Joonista(hDC, ref nElemendiLoendur, nSuum, n1, n2, nKursor, hAknaRegioon);
                }
                else if (oELEMENT.GetType() == typeof(VELSULG))
                {

                    VELSULG oSULG = oELEMENT as VELSULG;
                    oSULG.Joonista(hDC, ref nElemendiLoendur, nSuum, n1, n2, nKursor, hAknaRegioon);

                }
            }



            // Lower row: numbering continues from where the upper row, with all of its nested
            // content, left off.
            for (int i = 0; i < this.m_arrELEMENT2.Count; i++) {

                VELEMENT oELEMENT = this.m_arrELEMENT2[i];

                bool bValitud = false;
                if (nElemendiLoendur >= n1 && nElemendiLoendur < n2) bValitud = true;

                if (oELEMENT.GetType() == typeof(VELMÄRK)) {

                    VELMÄRK oMÄRK = oELEMENT as VELMÄRK;
                    oMÄRK.Joonista(hDC, bValitud, nSuum, hAknaRegioon);

                }
                else if (oELEMENT.GetType() == typeof(VELENTER))
                {

                    VELENTER oENTER = oELEMENT as VELENTER;
                    oENTER.Joonista(hDC, bValitud);

                }

                // Same caret drawing for the lower row; numbers are unique across the tree, so at
                // most one element anywhere gets the caret.
                if (nElemendiLoendur == nKursor) {

                    Point ptA = new Point(oELEMENT.m_ptPositsioon.X, oELEMENT.m_ptPositsioon.Y);
                    IntPtr oPen61f = IntPtr.Zero; oPen61f = WIN32.CreatePen(WIN32.PenStyle.PS_SOLID, 1, (UInt32)ColorTranslator.ToWin32(Color.FromArgb(32, 32, 32)));
                    IntPtr nPen1 = IntPtr.Zero; nPen1 = WIN32.SelectObject(hDC, oPen61f);
                    WIN32.MoveToEx(hDC, ptA.X, ptA.Y, IntPtr.Zero); WIN32.LineTo(hDC, ptA.X, ptA.Y + oELEMENT.m_cSuurus.Height);
                    WIN32.MoveToEx(hDC, ptA.X + 1, ptA.Y, IntPtr.Zero); WIN32.LineTo(hDC, ptA.X + 1, ptA.Y + oELEMENT.m_cSuurus.Height);
                    WIN32.SelectObject(hDC, nPen1);
                    WIN32.DeleteObject(oPen61f);
                }

                nElemendiLoendur++;
                if (oELEMENT.GetType() == typeof(VELASTE))
                {

                    VELASTE oASTE = oELEMENT as VELASTE;
                    oASTE.Joonista(hDC, ref nElemendiLoendur, nSuum, n1, n2, nKursor, hAknaRegioon);

                } else if (oELEMENT.GetType() == typeof(VELJUUR))
                {

                    VELJUUR oJUUR = oELEMENT as VELJUUR;
                    oJUUR.Joonista(hDC, ref nElemendiLoendur, nSuum, n1, n2, nKursor, hAknaRegioon);

                } else if (oELEMENT.GetType() == typeof(VELMURD))
                {

                    VELMURD oMURD = oELEMENT as VELMURD;
                    oMURD.Joonista(hDC, ref nElemendiLoendur, nSuum, n1, n2, nKursor, hAknaRegioon);

                } else if (oELEMENT.GetType() == typeof(VELRUUTJUUR))
                {

                    VELRUUTJUUR oRUUTJUUR = oELEMENT as VELRUUTJUUR;
                    oRUUTJUUR.Joonista(hDC, ref nElemendiLoendur, nSuum, n1, n2, nKursor, hAknaRegioon);
                }
                else if (oELEMENT.GetType() == typeof(VELSULG))
                {

                    VELSULG oSULG = oELEMENT as VELSULG;
                    oSULG.Joonista(hDC, ref nElemendiLoendur, nSuum, n1, n2, nKursor, hAknaRegioon);

                }
            }
        }

        /// <summary>
        /// Inserts UusElement in front of the element whose number equals nKursor, searching both
        /// rows and every nested container in numbering order. Returns true as soon as the insert
        /// is done, so each caller up the tree stops at once; false means the cursor lies outside
        /// this subtree and nElemendiLoendur has been advanced past all of it.
        /// </summary>
        public bool LisaElement(VELEMENT UusElement, ref int nElemendiLoendur, int nSuum, ref int nKursor, ref int nShiftKursor) {

            for (int i = 0; i < this.m_arrELEMENT1.Count; i++) {

                VELEMENT oELEMENT = this.m_arrELEMENT1[i];
                // The test comes before the counter step, so it checks this element's own number.
                if (nElemendiLoendur == nKursor) {

                    // The new element gets the result of Clone on the font settings of the element
                    // it is placed in front of. Only VELMÄRK and VELENTER are measured here; any
                    // other element type keeps whatever size it has until the next
                    // ArvutaTekstigaSuurus.
                    UusElement.m_KIRI = oELEMENT.m_KIRI.Clone() as VKIRI;
                    if (UusElement.GetType() == typeof(VELMÄRK)) (UusElement as VELMÄRK).ArvutaSuurus(nSuum);
                    else if (UusElement.GetType() == typeof(VELENTER)) (UusElement as VELENTER).ArvutaSuurus(nSuum, this.m_arrELEMENT1.Count == 1);
                    // Inserting at the cursor element's index pushes that element one place right.
                    // The count test just above ran before this insert, so it is true only when
                    // the row held a single element.
                    this.m_arrELEMENT1.Insert(i, UusElement);

                    // The cursor number grows by one so it still names the element that was at the
                    // cursor, now one position later; nShiftKursor is set to the same number.
                    nKursor++;
                    nShiftKursor = nKursor;

                    return true;
                }

                // Counted before the recursion, matching Joonista's numbering, so a cursor number
                // inside a container reaches that container's own LisaElement.
                nElemendiLoendur++;
                if (oELEMENT.GetType() == typeof(VELASTE)) {

                    // A container that finds the cursor returns true, and that result is passed
                    // straight up without searching the rest of this row or the lower row.
                    VELASTE oASTE = oELEMENT as VELASTE;
                    if (oASTE.LisaElement(UusElement, ref nElemendiLoendur, nSuum, ref nKursor, ref nShiftKursor) == true) return true;
                
                } else if (oELEMENT.GetType() == typeof(VELJUUR)) {

                    VELJUUR oJUUR = oELEMENT as VELJUUR;
                    if (oJUUR.LisaElement(UusElement, ref nElemendiLoendur, nSuum, ref nKursor, ref nShiftKursor) == true) return true;

                } else if (oELEMENT.GetType() == typeof(VELMURD)) {

                    VELMURD oMURD = oELEMENT as VELMURD;
                    if (oMURD.LisaElement(UusElement, ref nElemendiLoendur, nSuum, ref nKursor, ref nShiftKursor) == true) return true;

                } else if (oELEMENT.GetType() == typeof(VELRUUTJUUR)) {

                    VELRUUTJUUR oRUUTJUUR = oELEMENT as VELRUUTJUUR;
                    if (oRUUTJUUR.LisaElement(UusElement, ref nElemendiLoendur, nSuum, ref nKursor, ref nShiftKursor) == true) return true;
                }
                else if (oELEMENT.GetType() == typeof(VELSULG))
                {

                    VELSULG oSULG = oELEMENT as VELSULG;
                    if (oSULG.LisaElement(UusElement, ref nElemendiLoendur, nSuum, ref nKursor, ref nShiftKursor) == true) return true;

                }
            }

            // The lower row is searched only after the upper row and all its nested content failed
            // to match.
            for (int i = 0; i < this.m_arrELEMENT2.Count; i++) {

                VELEMENT oELEMENT = this.m_arrELEMENT2[i];
                if (nElemendiLoendur == nKursor) {

                    // Here the font settings are taken from the lower-row element at the cursor.
                    UusElement.m_KIRI = oELEMENT.m_KIRI.Clone() as VKIRI;
                    if (UusElement.GetType() == typeof(VELMÄRK)) (UusElement as VELMÄRK).ArvutaSuurus(nSuum);
                    else if (UusElement.GetType() == typeof(VELENTER)) (UusElement as VELENTER).ArvutaSuurus(nSuum, this.m_arrELEMENT2.Count == 1);
                    this.m_arrELEMENT2.Insert(i, UusElement);

                    nKursor++;
                    nShiftKursor = nKursor;

                    return true;
                }

                nElemendiLoendur++;
                if (oELEMENT.GetType() == typeof(VELASTE)) {

                    VELASTE oASTE = oELEMENT as VELASTE;
                    if (oASTE.LisaElement(UusElement, ref nElemendiLoendur, nSuum, ref nKursor, ref nShiftKursor) == true) return true;
                
                } else if (oELEMENT.GetType() == typeof(VELJUUR)) {

                    VELJUUR oJUUR = oELEMENT as VELJUUR;
                    if (oJUUR.LisaElement(UusElement, ref nElemendiLoendur, nSuum, ref nKursor, ref nShiftKursor) == true) return true;

                } else if (oELEMENT.GetType() == typeof(VELMURD)) {

                    VELMURD oMURD = oELEMENT as VELMURD;
                    if (oMURD.LisaElement(UusElement, ref nElemendiLoendur, nSuum, ref nKursor, ref nShiftKursor) == true) return true;

                } else if (oELEMENT.GetType() == typeof(VELRUUTJUUR)) {

                    VELRUUTJUUR oRUUTJUUR = oELEMENT as VELRUUTJUUR;
                    if (oRUUTJUUR.LisaElement(UusElement, ref nElemendiLoendur, nSuum, ref nKursor, ref nShiftKursor) == true) return true;
                }
                else if (oELEMENT.GetType() == typeof(VELSULG))
                {

                    VELSULG oSULG = oELEMENT as VELSULG;
                    if (oSULG.LisaElement(UusElement, ref nElemendiLoendur, nSuum, ref nKursor, ref nShiftKursor) == true) return true;

                }
            }

            return false;
        }

        /// <summary>
        /// Advances nElemendiLoendur by the number of elements in this subtree, one for each
        /// element of both rows plus everything nested in them, without looking at any cursor. Here
        /// each element is counted after its children, unlike the other traversals, but the total
        /// is the same. Example: an upper row of two marks and a VELENTER and a lower row holding
        /// only a VELENTER add 4.
        /// </summary>
        public void TooMaksKursor(ref int nElemendiLoendur) {

            for (int i = 0; i < this.m_arrELEMENT1.Count; i++) {

                VELEMENT oELEMENT = this.m_arrELEMENT1[i];
                if (oELEMENT.GetType() == typeof(VELASTE)) {

                    VELASTE oASTE = oELEMENT as VELASTE;
                    oASTE.TooMaksKursor(ref nElemendiLoendur);
                
                } else if (oELEMENT.GetType() == typeof(VELJUUR)) {

                    VELJUUR oJUUR = oELEMENT as VELJUUR;
                    oJUUR.TooMaksKursor(ref nElemendiLoendur);

                } else if (oELEMENT.GetType() == typeof(VELMURD)) {

                    VELMURD oMURD = oELEMENT as VELMURD;
                    oMURD.TooMaksKursor(ref nElemendiLoendur);

                } else if (oELEMENT.GetType() == typeof(VELRUUTJUUR)) {

                    VELRUUTJUUR oRUUTJUUR = oELEMENT as VELRUUTJUUR;
                    oRUUTJUUR.TooMaksKursor(ref nElemendiLoendur);
                }
                else if (oELEMENT.GetType() == typeof(VELSULG))
                {

                    VELSULG oSULG = oELEMENT as VELSULG;
                    oSULG.TooMaksKursor(ref nElemendiLoendur);

                }

                // Counting after the recursion still adds exactly one per element of this row.
                nElemendiLoendur++;
            }

            for (int i = 0; i < this.m_arrELEMENT2.Count; i++) {

                VELEMENT oELEMENT = this.m_arrELEMENT2[i];
                if (oELEMENT.GetType() == typeof(VELASTE)) {

                    VELASTE oASTE = oELEMENT as VELASTE;
                    oASTE.TooMaksKursor(ref nElemendiLoendur);

                } else if (oELEMENT.GetType() == typeof(VELJUUR)) {

                    VELJUUR oJUUR = oELEMENT as VELJUUR;
                    oJUUR.TooMaksKursor(ref nElemendiLoendur);

                } else if (oELEMENT.GetType() == typeof(VELMURD)) {

                    VELMURD oMURD = oELEMENT as VELMURD;
                    oMURD.TooMaksKursor(ref nElemendiLoendur);

                } else if (oELEMENT.GetType() == typeof(VELRUUTJUUR)) {

                    VELRUUTJUUR oRUUTJUUR = oELEMENT as VELRUUTJUUR;
                    oRUUTJUUR.TooMaksKursor(ref nElemendiLoendur);
                }
                else if (oELEMENT.GetType() == typeof(VELSULG))
                {

                    VELSULG oSULG = oELEMENT as VELSULG;
                    oSULG.TooMaksKursor(ref nElemendiLoendur);

                }

                // Same one-per-element count for the lower row.
                nElemendiLoendur++;
            }
        }

        /// <summary>
        /// Finds the element under ptPunkt and stores its number in nKursor. Only VELMÄRK and
        /// VELENTER rectangles are tested, the first one containing the point in numbering order
        /// wins, and containers are reached only through their children. Rectangle.Contains
        /// excludes the right and bottom edges, so a point on the border between two neighbours in
        /// a row belongs to the right-hand one. With no hit it returns false and nKursor keeps its
        /// value.
        /// </summary>
        public bool TooKursorPunktist(ref int nElemendiLoendur, Point ptPunkt, ref int nKursor) {

            for (int i = 0; i < this.m_arrELEMENT1.Count; i++) {

                VELEMENT oELEMENT = this.m_arrELEMENT1[i];
                // Containers are not hit-tested themselves, so a point inside a container but
                // outside all of its children's rectangles does not select the container.
                if (oELEMENT.GetType() == typeof(VELMÄRK) || oELEMENT.GetType() == typeof(VELENTER)) {

                    // Built from the position set by Reasta and the size from
                    // ArvutaTekstigaSuurus, so both must be current for the hit test to match what
                    // is on screen.
                    Rectangle rRect = new Rectangle(oELEMENT.m_ptPositsioon, oELEMENT.m_cSuurus);
                    if (rRect.Contains(ptPunkt)) {

                        nKursor = nElemendiLoendur;
                        return true;
                    }
                }

                // The numbering step matches Joonista's, so the number stored in nKursor is the
                // one Joonista draws the caret for.
                nElemendiLoendur++;
                if (oELEMENT.GetType() == typeof(VELASTE)) {

                    VELASTE oASTE = oELEMENT as VELASTE;
                    if (oASTE.TooKursorPunktist(ref nElemendiLoendur, ptPunkt, ref nKursor) == true) return true;
                
                } else if (oELEMENT.GetType() == typeof(VELJUUR)) {

                    VELJUUR oJUUR = oELEMENT as VELJUUR;
                    if (oJUUR.TooKursorPunktist(ref nElemendiLoendur, ptPunkt, ref nKursor) == true) return true;

                } else if (oELEMENT.GetType() == typeof(VELMURD)) {

                    VELMURD oMURD = oELEMENT as VELMURD;
                    if (oMURD.TooKursorPunktist(ref nElemendiLoendur, ptPunkt, ref nKursor) == true) return true;

                } else if (oELEMENT.GetType() == typeof(VELRUUTJUUR)) {

                    VELRUUTJUUR oRUUTJUUR = oELEMENT as VELRUUTJUUR;
                    if (oRUUTJUUR.TooKursorPunktist(ref nElemendiLoendur, ptPunkt, ref nKursor) == true) return true;
                }
                else if (oELEMENT.GetType() == typeof(VELSULG))
                {

                    VELSULG oSULG = oELEMENT as VELSULG;
                    if (oSULG.TooKursorPunktist(ref nElemendiLoendur, ptPunkt, ref nKursor) == true) return true;

                }
            }

            // The lower row is tested only after nothing in the upper row or its nested content
            // contained the point.
            for (int i = 0; i < this.m_arrELEMENT2.Count; i++) {

                VELEMENT oELEMENT = this.m_arrELEMENT2[i];
                if (oELEMENT.GetType() == typeof(VELMÄRK) || oELEMENT.GetType() == typeof(VELENTER)) {

                    Rectangle rRect = new Rectangle(oELEMENT.m_ptPositsioon, oELEMENT.m_cSuurus);
                    if (rRect.Contains(ptPunkt)) {

                        nKursor = nElemendiLoendur;
                        return true;
                    }
                }

                nElemendiLoendur++;
                if (oELEMENT.GetType() == typeof(VELASTE)) {

                    VELASTE oASTE = oELEMENT as VELASTE;
                    if (oASTE.TooKursorPunktist(ref nElemendiLoendur, ptPunkt, ref nKursor) == true) return true;
                
                } else if (oELEMENT.GetType() == typeof(VELJUUR)) {

                    VELJUUR oJUUR = oELEMENT as VELJUUR;
                    if (oJUUR.TooKursorPunktist(ref nElemendiLoendur, ptPunkt, ref nKursor) == true) return true;

                } else if (oELEMENT.GetType() == typeof(VELMURD)) {

                    VELMURD oMURD = oELEMENT as VELMURD;
                    if (oMURD.TooKursorPunktist(ref nElemendiLoendur, ptPunkt, ref nKursor) == true) return true;
                
                } else if (oELEMENT.GetType() == typeof(VELRUUTJUUR)) {

                    VELRUUTJUUR oRUUTJUUR = oELEMENT as VELRUUTJUUR;
                    if (oRUUTJUUR.TooKursorPunktist(ref nElemendiLoendur, ptPunkt, ref nKursor) == true) return true;
                }
                else if (oELEMENT.GetType() == typeof(VELSULG))
                {

                    VELSULG oSULG = oELEMENT as VELSULG;
                    if (oSULG.TooKursorPunktist(ref nElemendiLoendur, ptPunkt, ref nKursor) == true) return true;

                }
            }

            return false;
        }

        /// <summary>
        /// Removes the element whose number equals nKursor, together with all of its nested content
        /// if it is a container. The last element of a row is never removed: the match is ignored
        /// and the search goes on, so deleting at a row's end returns false. nKursor is not changed
        /// here; after a removal that number belongs to the element that followed the removed one
        /// in its row.
        /// </summary>
        public bool KustutaElement(ref int nElemendiLoendur, int nKursor) {

            for (int i = 0; i < this.m_arrELEMENT1.Count; i++) {

                VELEMENT oELEMENT = this.m_arrELEMENT1[i];
                if (nElemendiLoendur == nKursor) {

                    // Keeps each row's trailing element; on the last element execution falls
                    // through to the counting and recursion below.
                    if (i != this.m_arrELEMENT1.Count - 1) {

                        this.m_arrELEMENT1.RemoveAt(i);
                        return true;
                    }
                }

                nElemendiLoendur++;
                if (oELEMENT.GetType() == typeof(VELASTE)) {

                    VELASTE oASTE = oELEMENT as VELASTE;
                    // A container that performs the removal in one of its own rows reports true,
                    // which ends the search here as well.
                    if (oASTE.KustutaElement(ref nElemendiLoendur, nKursor) == true) return true;
                
                } else if (oELEMENT.GetType() == typeof(VELJUUR)) {

                    VELJUUR oJUUR = oELEMENT as VELJUUR;
                    if (oJUUR.KustutaElement(ref nElemendiLoendur, nKursor) == true) return true;

                } else if (oELEMENT.GetType() == typeof(VELMURD)) {

                    VELMURD oMURD = oELEMENT as VELMURD;
                    if (oMURD.KustutaElement(ref nElemendiLoendur, nKursor) == true) return true;

                } else if (oELEMENT.GetType() == typeof(VELRUUTJUUR)) {

                    VELRUUTJUUR oRUUTJUUR = oELEMENT as VELRUUTJUUR;
                    if (oRUUTJUUR.KustutaElement(ref nElemendiLoendur, nKursor) == true) return true;
                }
                else if (oELEMENT.GetType() == typeof(VELSULG))
                {

                    VELSULG oSULG = oELEMENT as VELSULG;
                    if (oSULG.KustutaElement(ref nElemendiLoendur, nKursor) == true) return true;

                }
            }

            // Lower row handled the same way, including the rule that its last element stays.
            for (int i = 0; i < this.m_arrELEMENT2.Count; i++) {

                VELEMENT oELEMENT = this.m_arrELEMENT2[i];
                if (nElemendiLoendur == nKursor) {

                    if (i != this.m_arrELEMENT2.Count - 1) {

                        this.m_arrELEMENT2.RemoveAt(i);
                        return true;
                    }
                }

                nElemendiLoendur++;
                if (oELEMENT.GetType() == typeof(VELASTE)) {

                    VELASTE oASTE = oELEMENT as VELASTE;
                    if (oASTE.KustutaElement(ref nElemendiLoendur, nKursor) == true) return true;
                
                } else if (oELEMENT.GetType() == typeof(VELJUUR)) {

                    VELJUUR oJUUR = oELEMENT as VELJUUR;
                    if (oJUUR.KustutaElement(ref nElemendiLoendur, nKursor) == true) return true;

                } else if (oELEMENT.GetType() == typeof(VELMURD)) {

                    VELMURD oMURD = oELEMENT as VELMURD;
                    if (oMURD.KustutaElement(ref nElemendiLoendur, nKursor) == true) return true;

                } else if (oELEMENT.GetType() == typeof(VELRUUTJUUR)) {

                    VELRUUTJUUR oRUUTJUUR = oELEMENT as VELRUUTJUUR;
                    if (oRUUTJUUR.KustutaElement(ref nElemendiLoendur, nKursor) == true) return true;
                }
                else if (oELEMENT.GetType() == typeof(VELSULG))
                {

                    VELSULG oSULG = oELEMENT as VELSULG;
                    if (oSULG.KustutaElement(ref nElemendiLoendur, nKursor) == true) return true;

                }
            }

            return false;
        }

        /// <summary>
        /// Looks up the element numbered nKursor and returns it through ValituElement, searching
        /// the upper row, its nested content, then the lower row. On false the reference is left as
        /// it was. The element handed back is the same object held in the row, so changes made
        /// through it change this fraction.
        /// </summary>
        public bool TooElement(ref int nElemendiLoendur, int nKursor, ref VELEMENT ValituElement) {

            for (int i = 0; i < this.m_arrELEMENT1.Count; i++) {

                VELEMENT oELEMENT = this.m_arrELEMENT1[i];
                if (nElemendiLoendur == nKursor) {

                    ValituElement = oELEMENT;
                    return true;
                }

                nElemendiLoendur++;
                if (oELEMENT.GetType() == typeof(VELASTE)) {

                    VELASTE oASTE = oELEMENT as VELASTE;
                    if (oASTE.TooElement(ref nElemendiLoendur, nKursor, ref ValituElement) == true) return true;
                
                } else if (oELEMENT.GetType() == typeof(VELJUUR)) {

                    VELJUUR oJUUR = oELEMENT as VELJUUR;
                    if (oJUUR.TooElement(ref nElemendiLoendur, nKursor, ref ValituElement) == true) return true;

                } else if (oELEMENT.GetType() == typeof(VELMURD)) {

                    VELMURD oMURD = oELEMENT as VELMURD;
                    if (oMURD.TooElement(ref nElemendiLoendur, nKursor, ref ValituElement) == true) return true;

                } else if (oELEMENT.GetType() == typeof(VELRUUTJUUR)) {

                    VELRUUTJUUR oRUUTJUUR = oELEMENT as VELRUUTJUUR;
                    if (oRUUTJUUR.TooElement(ref nElemendiLoendur, nKursor, ref ValituElement) == true) return true;
                }
                else if (oELEMENT.GetType() == typeof(VELSULG))
                {

                    VELSULG oSULG = oELEMENT as VELSULG;
                    if (oSULG.TooElement(ref nElemendiLoendur, nKursor, ref ValituElement) == true) return true;

                }
            }

            for (int i = 0; i < this.m_arrELEMENT2.Count; i++) {

                VELEMENT oELEMENT = this.m_arrELEMENT2[i];
                if (nElemendiLoendur == nKursor) {

                    ValituElement = oELEMENT;
                    return true;
                }

                nElemendiLoendur++;
                if (oELEMENT.GetType() == typeof(VELASTE)) {

                    VELASTE oASTE = oELEMENT as VELASTE;
                    if (oASTE.TooElement(ref nElemendiLoendur, nKursor, ref ValituElement) == true) return true;
                
                } else if (oELEMENT.GetType() == typeof(VELJUUR)) {

                    VELJUUR oJUUR = oELEMENT as VELJUUR;
                    if (oJUUR.TooElement(ref nElemendiLoendur, nKursor, ref ValituElement) == true) return true;

                } else if (oELEMENT.GetType() == typeof(VELMURD)) {

                    VELMURD oMURD = oELEMENT as VELMURD;
                    if (oMURD.TooElement(ref nElemendiLoendur, nKursor, ref ValituElement) == true) return true;

                } else if (oELEMENT.GetType() == typeof(VELRUUTJUUR)) {

                    VELRUUTJUUR oRUUTJUUR = oELEMENT as VELRUUTJUUR;
                    if (oRUUTJUUR.TooElement(ref nElemendiLoendur, nKursor, ref ValituElement) == true) return true;
                }
                else if (oELEMENT.GetType() == typeof(VELSULG))
                {

                    VELSULG oSULG = oELEMENT as VELSULG;
                    if (oSULG.TooElement(ref nElemendiLoendur, nKursor, ref ValituElement) == true) return true;

                }
            }

            return false;
        }
        
        /// <summary>
        /// Applies one formatting change, chosen by vorming.m_TÜÜP, to the m_KIRI of every element
        /// whose number is in the half-open range from n1 to n2, containers included, then recurses
        /// so selected nested elements change too. The value is read through ToString and parsed
        /// per kind: int.Parse for size and colour, bool.Parse for the flags, so text that does not
        /// parse throws FormatException. Every element visited advances the counter, selected or
        /// not.
        /// </summary>
        public void VormindaElement(ref int nElemendiLoendur, int n1, int n2, VVORMING vorming) {

            for (int i = 0; i < this.m_arrELEMENT1.Count; i++) {

                VELEMENT oELEMENT = this.m_arrELEMENT1[i];

                // Half-open range: n1 2 and n2 4 change elements 2 and 3 and leave 4 as it is.
                if (nElemendiLoendur >= n1 && nElemendiLoendur < n2) {

                    // The change is made to the selected element before its children are visited,
                    // so a container and its selected children both change.
                    switch (vorming.m_TÜÜP) {

                        case VVORMING.VTÜÜP.Kirjatüüp:
                            oELEMENT.m_KIRI.m_strKirjatüüp = vorming.m_oVäärtus.ToString();
                            break;
                        case VVORMING.VTÜÜP.Suurus:
                            // The font size must be a whole number: text such as "12" parses,
                            // "12.5" throws.
                            oELEMENT.m_KIRI.m_nSuurus = int.Parse(vorming.m_oVäärtus.ToString());
                            break;
                        case VVORMING.VTÜÜP.Paks:
                            // bool.Parse accepts "True" or "False" in any letter case, which
                            // matches what ToString gives for a boxed bool.
                            oELEMENT.m_KIRI.m_bPaks = bool.Parse(vorming.m_oVäärtus.ToString());
                            break;
                        case VVORMING.VTÜÜP.Kaldkiri:
                            oELEMENT.m_KIRI.m_bKaldkiri = bool.Parse(vorming.m_oVäärtus.ToString());
                            break;
                        case VVORMING.VTÜÜP.Allakriipsutama:
                            oELEMENT.m_KIRI.m_bAllakriipsutatud = bool.Parse(vorming.m_oVäärtus.ToString());
                            break;
                        case VVORMING.VTÜÜP.Läbikriipsutama:
                            oELEMENT.m_KIRI.m_bLäbikriipsutatud = bool.Parse(vorming.m_oVäärtus.ToString());
                            break;
                        case VVORMING.VTÜÜP.Ülaindeks:
                            // Superscript and subscript exclude each other: turning one on clears
                            // the other, while turning one off leaves the other as it was.
                            oELEMENT.m_KIRI.m_bÜlaindeks = bool.Parse(vorming.m_oVäärtus.ToString());
                            if (oELEMENT.m_KIRI.m_bÜlaindeks == true) oELEMENT.m_KIRI.m_bAlaindeks = false;
                            break;
                        case VVORMING.VTÜÜP.Alaindeks:
                            oELEMENT.m_KIRI.m_bAlaindeks = bool.Parse(vorming.m_oVäärtus.ToString());
                            if (oELEMENT.m_KIRI.m_bAlaindeks == true) oELEMENT.m_KIRI.m_bÜlaindeks = false;
                            break;
                        case VVORMING.VTÜÜP.Kirjavärv:
                            // The number is read as a Win32 COLORREF, whose low byte is red: 255
                            // gives pure red.
                            oELEMENT.m_KIRI.m_clKirjavärv = ColorTranslator.FromWin32(int.Parse(vorming.m_oVäärtus.ToString()));
                            break;
                        case VVORMING.VTÜÜP.Kiri:
                            // The value is cast with as, so anything that is not an ELEMENTKIRI
                            // reaches Säti as null.
                            oELEMENT.m_KIRI.Säti(vorming.m_oVäärtus as ELEMENTKIRI);
                            break;
                    }
                }

                nElemendiLoendur++;
                if (oELEMENT.GetType() == typeof(VELASTE)) {

                    VELASTE oASTE = oELEMENT as VELASTE;
                    oASTE.VormindaElement(ref nElemendiLoendur, n1, n2, vorming);
                
                } else if (oELEMENT.GetType() == typeof(VELJUUR)) {

                    VELJUUR oJUUR = oELEMENT as VELJUUR;
                    oJUUR.VormindaElement(ref nElemendiLoendur, n1, n2, vorming);

                } else if (oELEMENT.GetType() == typeof(VELMURD)) {

                    VELMURD oMURD = oELEMENT as VELMURD;
                    oMURD.VormindaElement(ref nElemendiLoendur, n1, n2, vorming);

                } else if (oELEMENT.GetType() == typeof(VELRUUTJUUR)) {

                    VELRUUTJUUR oRUUTJUUR = oELEMENT as VELRUUTJUUR;
                    oRUUTJUUR.VormindaElement(ref nElemendiLoendur, n1, n2, vorming);
                }
                else if (oELEMENT.GetType() == typeof(VELSULG))
                {

                    VELSULG oSULG = oELEMENT as VELSULG;
                    oSULG.VormindaElement(ref nElemendiLoendur, n1, n2, vorming);

                }

            }

            // The lower row gets the same treatment; its numbers continue after the upper row's.
            for (int i = 0; i < this.m_arrELEMENT2.Count; i++) {

                VELEMENT oELEMENT = this.m_arrELEMENT2[i];

                if (nElemendiLoendur >= n1 && nElemendiLoendur < n2) {

                    switch (vorming.m_TÜÜP) {

                        case VVORMING.VTÜÜP.Kirjatüüp:
                            oELEMENT.m_KIRI.m_strKirjatüüp = vorming.m_oVäärtus.ToString();
                            break;
                        case VVORMING.VTÜÜP.Suurus:
                            oELEMENT.m_KIRI.m_nSuurus = int.Parse(vorming.m_oVäärtus.ToString());
                            break;
                        case VVORMING.VTÜÜP.Paks:
                            oELEMENT.m_KIRI.m_bPaks = bool.Parse(vorming.m_oVäärtus.ToString());
                            break;
                        case VVORMING.VTÜÜP.Kaldkiri:
                            oELEMENT.m_KIRI.m_bKaldkiri = bool.Parse(vorming.m_oVäärtus.ToString());
                            break;
                        case VVORMING.VTÜÜP.Allakriipsutama:
                            oELEMENT.m_KIRI.m_bAllakriipsutatud = bool.Parse(vorming.m_oVäärtus.ToString());
                            break;
                        case VVORMING.VTÜÜP.Läbikriipsutama:
                            oELEMENT.m_KIRI.m_bLäbikriipsutatud = bool.Parse(vorming.m_oVäärtus.ToString());
                            break;
                        case VVORMING.VTÜÜP.Ülaindeks:
                            oELEMENT.m_KIRI.m_bÜlaindeks = bool.Parse(vorming.m_oVäärtus.ToString());
                            if (oELEMENT.m_KIRI.m_bÜlaindeks == true) oELEMENT.m_KIRI.m_bAlaindeks = false;
                            break;
                        case VVORMING.VTÜÜP.Alaindeks:
                            oELEMENT.m_KIRI.m_bAlaindeks = bool.Parse(vorming.m_oVäärtus.ToString());
                            if (oELEMENT.m_KIRI.m_bAlaindeks == true) oELEMENT.m_KIRI.m_bÜlaindeks = false;
                            break;
                        case VVORMING.VTÜÜP.Kirjavärv:
                            oELEMENT.m_KIRI.m_clKirjavärv = ColorTranslator.FromWin32(int.Parse(vorming.m_oVäärtus.ToString()));
                            break;
                        case VVORMING.VTÜÜP.Kiri:
                            oELEMENT.m_KIRI.Säti(vorming.m_oVäärtus as ELEMENTKIRI);
                            break;
                    }
                }

                nElemendiLoendur++;
                if (oELEMENT.GetType() == typeof(VELASTE)) {

                    VELASTE oASTE = oELEMENT as VELASTE;
                    oASTE.VormindaElement(ref nElemendiLoendur, n1, n2, vorming);
                
                } else if (oELEMENT.GetType() == typeof(VELJUUR)) {

                    VELJUUR oJUUR = oELEMENT as VELJUUR;
                    oJUUR.VormindaElement(ref nElemendiLoendur, n1, n2, vorming);

                } else if (oELEMENT.GetType() == typeof(VELMURD)) {

                    VELMURD oMURD = oELEMENT as VELMURD;
                    oMURD.VormindaElement(ref nElemendiLoendur, n1, n2, vorming);

                } else if (oELEMENT.GetType() == typeof(VELRUUTJUUR)) {

                    VELRUUTJUUR oRUUTJUUR = oELEMENT as VELRUUTJUUR;
                    oRUUTJUUR.VormindaElement(ref nElemendiLoendur, n1, n2, vorming);
                }
                else if (oELEMENT.GetType() == typeof(VELSULG))
                {

                    VELSULG oSULG = oELEMENT as VELSULG;
                    oSULG.VormindaElement(ref nElemendiLoendur, n1, n2, vorming);

                }

            }
        }

        /// <summary>
        /// Inserts one VELMÄRK per character of strSümbolid in front of the element numbered
        /// nKursor, keeping the characters in order, and moves the cursor past them. Each mark gets
        /// the result of Clone on the cursor element's font settings, with the font name replaced
        /// by the matching entry of arrKirjatüübid, which therefore needs at least as many entries
        /// as the string has characters. Returns true once the cursor is found, even for an empty
        /// string, which inserts nothing.
        /// </summary>
        public bool LisaSümbolid(string strSümbolid, string[] arrKirjatüübid, ref int nElemendiLoendur, int nSuum, ref int nKursor, ref int nShiftKursor) {

            for (int i = 0; i < this.m_arrELEMENT1.Count; i++) {

                VELEMENT oELEMENT = this.m_arrELEMENT1[i];
                if (nElemendiLoendur == nKursor) {

                    for(int j = 0; j < strSümbolid.Length; j++) {

                        // Each mark is measured as it is made, so the new marks have sizes even if
                        // the next ArvutaTekstigaSuurus runs with its flag false.
                        VELMÄRK oMÄRK = new VELMÄRK();
                        oMÄRK.m_KIRI = oELEMENT.m_KIRI.Clone() as VKIRI;
                        oMÄRK.m_KIRI.m_strKirjatüüp = arrKirjatüübid[j];
                        oMÄRK.m_sMärk = strSümbolid[j];
                        oMÄRK.ArvutaSuurus(nSuum);
                        // Index i + j keeps the order: inserting "ab" at index 2 puts a at 2 and b
                        // at 3 and moves the cursor element to 4, while nKursor grows by 2.
                        this.m_arrELEMENT1.Insert(i + j, oMÄRK);

                        nKursor++;
                        nShiftKursor = nKursor;
                    }
                    return true;
                }

                // Counted before the recursion, as in LisaElement, so the cursor number means the
                // same element in both.
                nElemendiLoendur++;
                if (oELEMENT.GetType() == typeof(VELASTE)) {

                    VELASTE oASTE = oELEMENT as VELASTE;
                    if (oASTE.LisaSümbolid(strSümbolid, arrKirjatüübid, ref nElemendiLoendur, nSuum, ref nKursor, ref nShiftKursor) == true) return true;
                
                } else if (oELEMENT.GetType() == typeof(VELJUUR)) {

                    VELJUUR oJUUR = oELEMENT as VELJUUR;
                    if (oJUUR.LisaSümbolid(strSümbolid, arrKirjatüübid, ref nElemendiLoendur, nSuum, ref nKursor, ref nShiftKursor) == true) return true;

                } else if (oELEMENT.GetType() == typeof(VELMURD)) {

                    VELMURD oMURD = oELEMENT as VELMURD;
                    if (oMURD.LisaSümbolid(strSümbolid, arrKirjatüübid, ref nElemendiLoendur, nSuum, ref nKursor, ref nShiftKursor) == true) return true;

                } else if (oELEMENT.GetType() == typeof(VELRUUTJUUR)) {

                    VELRUUTJUUR oRUUTJUUR = oELEMENT as VELRUUTJUUR;
                    if (oRUUTJUUR.LisaSümbolid(strSümbolid, arrKirjatüübid, ref nElemendiLoendur, nSuum, ref nKursor, ref nShiftKursor) == true) return true;
                }
                else if (oELEMENT.GetType() == typeof(VELSULG))
                {

                    VELSULG oSULG = oELEMENT as VELSULG;
                    if (oSULG.LisaSümbolid(strSümbolid, arrKirjatüübid, ref nElemendiLoendur, nSuum, ref nKursor, ref nShiftKursor) == true) return true;

                }
            }

            // The lower row search runs only after the upper row and its nested content did not
            // hold the cursor.
            for (int i = 0; i < this.m_arrELEMENT2.Count; i++) {

                VELEMENT oELEMENT = this.m_arrELEMENT2[i];
                if (nElemendiLoendur == nKursor) {

                    for(int j = 0; j < strSümbolid.Length; j++) {

                        VELMÄRK oMÄRK = new VELMÄRK();
                        oMÄRK.m_KIRI = oELEMENT.m_KIRI.Clone() as VKIRI;
                        oMÄRK.m_KIRI.m_strKirjatüüp = arrKirjatüübid[j];
                        oMÄRK.m_sMärk = strSümbolid[j];
                        oMÄRK.ArvutaSuurus(nSuum);
                        this.m_arrELEMENT2.Insert(i + j, oMÄRK);

                        nKursor++;
                        nShiftKursor = nKursor;
                    }
                    return true;
                }

                nElemendiLoendur++;
                if (oELEMENT.GetType() == typeof(VELASTE)) {

                    VELASTE oASTE = oELEMENT as VELASTE;
                    if (oASTE.LisaSümbolid(strSümbolid, arrKirjatüübid, ref nElemendiLoendur, nSuum, ref nKursor, ref nShiftKursor) == true) return true;
                
                } else if (oELEMENT.GetType() == typeof(VELJUUR)) {

                    VELJUUR oJUUR = oELEMENT as VELJUUR;
                    if (oJUUR.LisaSümbolid(strSümbolid, arrKirjatüübid, ref nElemendiLoendur, nSuum, ref nKursor, ref nShiftKursor) == true) return true;

                } else if (oELEMENT.GetType() == typeof(VELMURD)) {

                    VELMURD oMURD = oELEMENT as VELMURD;
                    if (oMURD.LisaSümbolid(strSümbolid, arrKirjatüübid, ref nElemendiLoendur, nSuum, ref nKursor, ref nShiftKursor) == true) return true;

                } else if (oELEMENT.GetType() == typeof(VELRUUTJUUR)) {

                    VELRUUTJUUR oRUUTJUUR = oELEMENT as VELRUUTJUUR;
                    if (oRUUTJUUR.LisaSümbolid(strSümbolid, arrKirjatüübid, ref nElemendiLoendur, nSuum, ref nKursor, ref nShiftKursor) == true) return true;
                }
                else if (oELEMENT.GetType() == typeof(VELSULG))
                {

                    VELSULG oSULG = oELEMENT as VELSULG;
                    if (oSULG.LisaSümbolid(strSümbolid, arrKirjatüübid, ref nElemendiLoendur, nSuum, ref nKursor, ref nShiftKursor) == true) return true;

                }
            }

            return false;
        }

        /// <summary>
        /// Writes this fraction and all nested elements as text and returns it. The layout is id,
        /// EL1a marker, id, the upper row's records, EL1l marker, id, EL2a marker, id, the lower
        /// row's records, EL2l marker, id, where id is this fraction's five-digit number. Each
        /// record is the VEL marker, a type digit from 1 to 7, a five-digit character code for
        /// marks only, the font settings from TooSõne and the VV marker, followed for containers by
        /// their own TooSisu output. SätiSisust reads this order back.
        /// </summary>
        public string TooSisu(ref int nElementIndeks){

            // Zero-padded five-digit id: index 7 gives "00007". The index is advanced before
            // nested containers write, so ids are handed out in pre-order and each one is unique
            // within a single output. An index above 99999 makes the pad count negative, which the
            // string constructor rejects with an exception.
            string strID = new string('0', 5 - nElementIndeks.ToString().Length) + nElementIndeks.ToString(); nElementIndeks++;
            string strElemendid = strID;
            strElemendid += ERA.g_strEL1a;
            strElemendid += strID;

            for (int i = 0; i < this.m_arrELEMENT1.Count; i++) {

                VELEMENT oELEMENT = this.m_arrELEMENT1[i];
                if (oELEMENT.GetType() == typeof(VELMÄRK)) {

                    VELMÄRK oMÄRK = oELEMENT as VELMÄRK;

                    strElemendid += ERA.g_strVEL;
                    strElemendid += "1";

                    // The character is written as its numeric code in five digits, enough for any
                    // char value up to 65535: 'A' is 65 and becomes "00065".
                    int nMärk = (oELEMENT as VELMÄRK).m_sMärk;
                    string strMÄRK = new string('0', 5 - nMärk.ToString().Length) + nMärk.ToString();
                    strElemendid += strMÄRK; 

                    strElemendid += oMÄRK.m_KIRI.TooSõne(); 
                    strElemendid += ERA.g_strVV;

                } else if (oELEMENT.GetType() == typeof(VELENTER)) {

                    VELENTER oENTER = oELEMENT as VELENTER;

                    strElemendid += ERA.g_strVEL;
                    // A VELENTER record carries no character code, only font settings, so it is
                    // five characters shorter than a mark's; SätiSisust reads its settings from
                    // two characters after the marker instead of seven.
                    strElemendid += "2";

                    strElemendid += oENTER.m_KIRI.TooSõne(); 
                    strElemendid += ERA.g_strVV;
                    
                } else if (oELEMENT.GetType() == typeof(VELASTE)) {

                    VELASTE oASTE = oELEMENT as VELASTE;

                    strElemendid += ERA.g_strVEL;
                    strElemendid += "3";

                    strElemendid += oASTE.m_KIRI.TooSõne(); 
                    strElemendid += ERA.g_strVV;

                    // Nested content follows right after the container's record and uses the same
                    // ref index, so ids keep counting across the whole tree.
                    strElemendid += oASTE.TooSisu(ref nElementIndeks);

                } else if (oELEMENT.GetType() == typeof(VELJUUR)) {

                    VELJUUR oJUUR = oELEMENT as VELJUUR;

                    strElemendid += ERA.g_strVEL;
                    strElemendid += "4";

                    strElemendid += oJUUR.m_KIRI.TooSõne(); 
                    strElemendid += ERA.g_strVV;

                    strElemendid += oJUUR.TooSisu(ref nElementIndeks);

                } else if (oELEMENT.GetType() == typeof(VELMURD)) {
                    
                    VELMURD oMURD = oELEMENT as VELMURD;

                    strElemendid += ERA.g_strVEL;
                    strElemendid += "5";

                    strElemendid += oMURD.m_KIRI.TooSõne(); 
                    strElemendid += ERA.g_strVV;

                    // A nested fraction writes its own id-tagged sections here; its markers carry
                    // its own id, not this one.
                    strElemendid += oMURD.TooSisu(ref nElementIndeks);

                } else if (oELEMENT.GetType() == typeof(VELRUUTJUUR)) {
                    
                    VELRUUTJUUR oRUUTJUUR = oELEMENT as VELRUUTJUUR;

                    strElemendid += ERA.g_strVEL;
                    strElemendid += "6";

                    strElemendid += oRUUTJUUR.m_KIRI.TooSõne(); 
                    strElemendid += ERA.g_strVV;

                    strElemendid += oRUUTJUUR.TooSisu(ref nElementIndeks);
                }
                else if (oELEMENT.GetType() == typeof(VELSULG))
                {

                    VELSULG oSULG = oELEMENT as VELSULG;

                    strElemendid += ERA.g_strVEL;
                    strElemendid += "7";

                    strElemendid += oSULG.m_KIRI.TooSõne();
                    strElemendid += ERA.g_strVV;

                    strElemendid += oSULG.TooSisu(ref nElementIndeks);

                }
            }
            
            // The closing marker repeats this fraction's id so SätiSisust can tell it from the
            // section markers of nested fractions, which carry other ids.
            strElemendid += ERA.g_strEL1l;
            strElemendid += strID;


            strElemendid += ERA.g_strEL2a;
            strElemendid += strID;

            for (int i = 0; i < this.m_arrELEMENT2.Count; i++) {

                VELEMENT oELEMENT = this.m_arrELEMENT2[i];
                if (oELEMENT.GetType() == typeof(VELMÄRK)) {

                    VELMÄRK oMÄRK = oELEMENT as VELMÄRK;

                    strElemendid += ERA.g_strVEL;
                    strElemendid += "1";

                    int nMärk = (oELEMENT as VELMÄRK).m_sMärk;
                    string strMÄRK = new string('0', 5 - nMärk.ToString().Length) + nMärk.ToString();
                    strElemendid += strMÄRK; 

                    strElemendid += oMÄRK.m_KIRI.TooSõne(); 
                    strElemendid += ERA.g_strVV;

                } else if (oELEMENT.GetType() == typeof(VELENTER)) {

                    VELENTER oENTER = oELEMENT as VELENTER;

                    strElemendid += ERA.g_strVEL;
                    strElemendid += "2";

                    strElemendid += oENTER.m_KIRI.TooSõne(); 
                    strElemendid += ERA.g_strVV;
                    
                } else if (oELEMENT.GetType() == typeof(VELASTE)) {

                    VELASTE oASTE = oELEMENT as VELASTE;

                    strElemendid += ERA.g_strVEL;
                    strElemendid += "3";

                    strElemendid += oASTE.m_KIRI.TooSõne(); 
                    strElemendid += ERA.g_strVV;

                    strElemendid += oASTE.TooSisu(ref nElementIndeks);

                } else if (oELEMENT.GetType() == typeof(VELJUUR)) {

                    VELJUUR oJUUR = oELEMENT as VELJUUR;

                    strElemendid += ERA.g_strVEL;
                    strElemendid += "4";

                    strElemendid += oJUUR.m_KIRI.TooSõne(); 
                    strElemendid += ERA.g_strVV;

                    strElemendid += oJUUR.TooSisu(ref nElementIndeks);

                } else if (oELEMENT.GetType() == typeof(VELMURD)) {
                    
                    VELMURD oMURD = oELEMENT as VELMURD;

                    strElemendid += ERA.g_strVEL;
                    strElemendid += "5";

                    strElemendid += oMURD.m_KIRI.TooSõne(); 
                    strElemendid += ERA.g_strVV;

                    strElemendid += oMURD.TooSisu(ref nElementIndeks);

                } else if (oELEMENT.GetType() == typeof(VELRUUTJUUR)) {
                    
                    VELRUUTJUUR oRUUTJUUR = oELEMENT as VELRUUTJUUR;

                    strElemendid += ERA.g_strVEL;
                    strElemendid += "6";

                    strElemendid += oRUUTJUUR.m_KIRI.TooSõne(); 
                    strElemendid += ERA.g_strVV;

                    strElemendid += oRUUTJUUR.TooSisu(ref nElementIndeks);
                }
                else if (oELEMENT.GetType() == typeof(VELSULG))
                {

                    VELSULG oSULG = oELEMENT as VELSULG;

                    strElemendid += ERA.g_strVEL;
                    strElemendid += "7";

                    strElemendid += oSULG.m_KIRI.TooSõne();
                    strElemendid += ERA.g_strVV;

                    strElemendid += oSULG.TooSisu(ref nElementIndeks);

                }
            }
            
            // The lower row's closing marker and id end this fraction's text; SätiSisust stops its
            // scan there.
            strElemendid += ERA.g_strEL2l;
            strElemendid += strID;

            return strElemendid;
        }

        /// <summary>
        /// Rebuilds both rows from text written by TooSisu. On entry nIndeks points at the
        /// character just before this fraction's id, which is where a parent leaves it after
        /// reading the container record. A section marker counts only when the five characters
        /// after it equal this id, so markers of nested fractions are passed over. On return
        /// nIndeks points at the first digit of the id after the EL2l marker; if that marker is
        /// never found, nIndeks is not updated.
        /// </summary>
        public void SätiSisust(string strElemendid, ref int nIndeks, int nSuum) {

            nIndeks++;
            // The id is the five characters after the one-step move; nIndeks then points at the
            // EL1a marker, where the scan begins.
            string strMURDID = strElemendid.Substring(nIndeks, 5);
            nIndeks += 5;

            // Existing rows, including the VELENTER added by the constructor, are discarded, so
            // the rows end up holding exactly what the text lists.
            this.m_arrELEMENT1.Clear();
            this.m_arrELEMENT2.Clear();
            // 0 outside any section, 1 inside the upper row, 2 inside the lower row; records seen
            // while it is 0 are not added to either row.
            int nELEMENTTYYP = 0;
            for (int i = nIndeks; i < strElemendid.Length; i++) {

                // Only the first character of each ERA marker is compared, together with the
                // five-character id that follows it.
                if (strElemendid[i] == ERA.g_strEL1a[0] && strElemendid.Substring(i + 1, 5) == strMURDID) nELEMENTTYYP = 1;
                else if (strElemendid[i] == ERA.g_strEL1l[0] && strElemendid.Substring(i + 1, 5) == strMURDID) nELEMENTTYYP = 0;
                else if(strElemendid[i] == ERA.g_strEL2a[0] && strElemendid.Substring(i + 1, 5) == strMURDID) nELEMENTTYYP = 2;
                else if(strElemendid[i] == ERA.g_strEL2l[0] && strElemendid.Substring(i + 1, 5) == strMURDID) { i++; nIndeks = i; return; }

                // Inside the upper row only the VEL marker character starts a record; any other
                // character is passed by.
                if (nELEMENTTYYP == 1) {

                    if (strElemendid[i] == ERA.g_strVEL[0]) {

                        if (strElemendid[i + 1] == '1') {

                            VELMÄRK oMÄRK = new VELMÄRK();
                            // The five digits after the marker and type digit give the character
                            // code: "00065" becomes 'A'.
                            oMÄRK.m_sMärk = (char)(int.Parse(strElemendid.Substring(i + 2, 5)));

                            // The font settings run from seven characters into the record (marker,
                            // type digit, five-digit code) up to the next VV marker character,
                            // found by IndexOf from the record start.
                            int j = strElemendid.IndexOf(ERA.g_strVV[0], i);
                            string strKIRI = strElemendid.Substring(i + 7, j - (i + 7));
                            oMÄRK.m_KIRI = new VKIRI();
                            oMÄRK.m_KIRI.SätiSõnest(strKIRI);

                            this.m_arrELEMENT1.Add(oMÄRK);
                            
                        } else if (strElemendid[i + 1] == '2') {

                            VELENTER oENTER = new VELENTER();

                            int j = strElemendid.IndexOf(ERA.g_strVV[0], i);
                            // A VELENTER record's settings start two characters in, after the
                            // marker and the type digit.
                            string strKIRI = strElemendid.Substring(i + 2, j - (i + 2));
                            oENTER.m_KIRI = new VKIRI();
                            oENTER.m_KIRI.SätiSõnest(strKIRI);

                            this.m_arrELEMENT1.Add(oENTER);
                            
                        } else if (strElemendid[i + 1] == '3') {

                            // Container records: the settings end at VV, then i is moved to that
                            // VV so the nested SätiSisust, which steps one character first, starts
                            // on the nested id that TooSisu wrote right after it.
                            VELASTE oASTE = new VELASTE(nSuum);

                            int j = strElemendid.IndexOf(ERA.g_strVV[0], i);
                            string strKIRI = strElemendid.Substring(i + 2, j - (i + 2));
                            oASTE.m_KIRI = new VKIRI();
                            oASTE.m_KIRI.SätiSõnest(strKIRI);

                            i = j;
                            // The nested call moves i past all nested content, so this loop
                            // resumes after it and never reads nested records as its own.
                            oASTE.SätiSisust(strElemendid, ref i, nSuum);

                            this.m_arrELEMENT1.Add(oASTE);
                            
                        } else if (strElemendid[i + 1] == '4') {

                            VELJUUR oJUUR = new VELJUUR(nSuum);

                            int j = strElemendid.IndexOf(ERA.g_strVV[0], i);
                            string strKIRI = strElemendid.Substring(i + 2, j - (i + 2));
                            oJUUR.m_KIRI = new VKIRI();
                            oJUUR.m_KIRI.SätiSõnest(strKIRI);

                            i = j;
                            oJUUR.SätiSisust(strElemendid, ref i, nSuum);

                            this.m_arrELEMENT1.Add(oJUUR);
                            
                        } else if (strElemendid[i + 1] == '5') {

                            // A new VELMURD starts with the constructor's VELENTER in each row,
                            // which its own SätiSisust then clears.
                            VELMURD oMURD = new VELMURD(nSuum);

                            int j = strElemendid.IndexOf(ERA.g_strVV[0], i);
                            string strKIRI = strElemendid.Substring(i + 2, j - (i + 2));
                            oMURD.m_KIRI = new VKIRI();
                            oMURD.m_KIRI.SätiSõnest(strKIRI);

                            i = j;
                            oMURD.SätiSisust(strElemendid, ref i, nSuum);

                            this.m_arrELEMENT1.Add(oMURD);
                            
                        } else if (strElemendid[i + 1] == '6') {

                            VELRUUTJUUR oRUUTJUUR = new VELRUUTJUUR(nSuum);

                            int j = strElemendid.IndexOf(ERA.g_strVV[0], i);
                            string strKIRI = strElemendid.Substring(i + 2, j - (i + 2));
                            oRUUTJUUR.m_KIRI = new VKIRI();
                            oRUUTJUUR.m_KIRI.SätiSõnest(strKIRI);

                            i = j;
                            oRUUTJUUR.SätiSisust(strElemendid, ref i, nSuum);

                            this.m_arrELEMENT1.Add(oRUUTJUUR);

                        }
                        else if (strElemendid[i + 1] == '7')
                        {
                            VELSULG oSULG = new VELSULG(nSuum);

                            int j = strElemendid.IndexOf(ERA.g_strVV[0], i);
                            string strKIRI = strElemendid.Substring(i + 2, j - (i + 2));
                            oSULG.m_KIRI = new VKIRI();
                            oSULG.m_KIRI.SätiSõnest(strKIRI);

                            i = j;
                            oSULG.SätiSisust(strElemendid, ref i, nSuum);

                            this.m_arrELEMENT1.Add(oSULG);

                        }
                    }
                }
                else if (nELEMENTTYYP == 2)
                {

                    // The lower row section is read with the same record rules as the upper row.
                    if (strElemendid[i] == ERA.g_strVEL[0])
                    {

                        if (strElemendid[i + 1] == '1')
                        {

                            VELMÄRK oMÄRK = new VELMÄRK();
                            oMÄRK.m_sMärk = (char)(int.Parse(strElemendid.Substring(i + 2, 5)));

                            int j = strElemendid.IndexOf(ERA.g_strVV[0], i);
                            string strKIRI = strElemendid.Substring(i + 7, j - (i + 7));
                            oMÄRK.m_KIRI = new VKIRI();
                            oMÄRK.m_KIRI.SätiSõnest(strKIRI);

                            this.m_arrELEMENT2.Add(oMÄRK);

                        }
                        else if (strElemendid[i + 1] == '2')
                        {

                            VELENTER oENTER = new VELENTER();

                            int j = strElemendid.IndexOf(ERA.g_strVV[0], i);
                            string strKIRI = strElemendid.Substring(i + 2, j - (i + 2));
                            oENTER.m_KIRI = new VKIRI();
                            oENTER.m_KIRI.SätiSõnest(strKIRI);

                            this.m_arrELEMENT2.Add(oENTER);

                        }
                        else if (strElemendid[i + 1] == '3')
                        {

                            VELASTE oASTE = new VELASTE(nSuum);

                            int j = strElemendid.IndexOf(ERA.g_strVV[0], i);
                            string strKIRI = strElemendid.Substring(i + 2, j - (i + 2));
                            oASTE.m_KIRI = new VKIRI();
                            oASTE.m_KIRI.SätiSõnest(strKIRI);

                            i = j;
                            oASTE.SätiSisust(strElemendid, ref i, nSuum);

                            this.m_arrELEMENT2.Add(oASTE);

                        }
                        else if (strElemendid[i + 1] == '4')
                        {

                            VELJUUR oJUUR = new VELJUUR(nSuum);

                            int j = strElemendid.IndexOf(ERA.g_strVV[0], i);
                            string strKIRI = strElemendid.Substring(i + 2, j - (i + 2));
                            oJUUR.m_KIRI = new VKIRI();
                            oJUUR.m_KIRI.SätiSõnest(strKIRI);

                            i = j;
                            oJUUR.SätiSisust(strElemendid, ref i, nSuum);

                            this.m_arrELEMENT2.Add(oJUUR);

                        }
                        else if (strElemendid[i + 1] == '5')
                        {

                            VELMURD oMURD = new VELMURD(nSuum);

                            int j = strElemendid.IndexOf(ERA.g_strVV[0], i);
                            string strKIRI = strElemendid.Substring(i + 2, j - (i + 2));
                            oMURD.m_KIRI = new VKIRI();
                            oMURD.m_KIRI.SätiSõnest(strKIRI);

                            i = j;
                            oMURD.SätiSisust(strElemendid, ref i, nSuum);

                            this.m_arrELEMENT2.Add(oMURD);

                        }
                        else if (strElemendid[i + 1] == '6')
                        {

                            VELRUUTJUUR oRUUTJUUR = new VELRUUTJUUR(nSuum);

                            int j = strElemendid.IndexOf(ERA.g_strVV[0], i);
                            string strKIRI = strElemendid.Substring(i + 2, j - (i + 2));
                            oRUUTJUUR.m_KIRI = new VKIRI();
                            oRUUTJUUR.m_KIRI.SätiSõnest(strKIRI);

                            i = j;
                            oRUUTJUUR.SätiSisust(strElemendid, ref i, nSuum);

                            this.m_arrELEMENT2.Add(oRUUTJUUR);

                        }
                        else if (strElemendid[i + 1] == '7')
                        {
                            VELSULG oSULG = new VELSULG(nSuum);

                            int j = strElemendid.IndexOf(ERA.g_strVV[0], i);
                            string strKIRI = strElemendid.Substring(i + 2, j - (i + 2));
                            oSULG.m_KIRI = new VKIRI();
                            oSULG.m_KIRI.SätiSõnest(strKIRI);

                            i = j;
                            oSULG.SätiSisust(strElemendid, ref i, nSuum);

                            this.m_arrELEMENT2.Add(oSULG);

                        }
                    }
                }
            }
        }

        /// <summary>
        /// Appends to strLõikelaud the character of every VELMÄRK whose number lies in the
        /// half-open range from n1 to n2, walking both rows and nested content in numbering order.
        /// VELENTER and container elements add no characters of their own, so structure is
        /// flattened: selecting a fraction whose rows hold the marks 1 and 2 appends "12".
        /// </summary>
        public void RedigeeriKopeeri(ref int nElemendiLoendur, int n1, int n2, ref string strLõikelaud) {

            for (int i = 0; i < this.m_arrELEMENT1.Count; i++) {
                
                VELEMENT oELEMENT = this.m_arrELEMENT1[i];

                // Only marks add text, each as its single character; every element still advances
                // the counter below.
                if (nElemendiLoendur >= n1 && nElemendiLoendur < n2) if (oELEMENT.GetType() == typeof(VELMÄRK)) strLõikelaud += (oELEMENT as VELMÄRK).m_sMärk.ToString();

                nElemendiLoendur++;
                if (oELEMENT.GetType() == typeof(VELASTE)) {

                    VELASTE oASTE = oELEMENT as VELASTE;
                    oASTE.RedigeeriKopeeri(ref nElemendiLoendur, n1, n2, ref strLõikelaud);
                
                } else if (oELEMENT.GetType() == typeof(VELJUUR)) {

                    VELJUUR oJUUR = oELEMENT as VELJUUR;
                    oJUUR.RedigeeriKopeeri(ref nElemendiLoendur, n1, n2, ref strLõikelaud);

                } else if (oELEMENT.GetType() == typeof(VELMURD)) {

                    VELMURD oMURD = oELEMENT as VELMURD;
                    oMURD.RedigeeriKopeeri(ref nElemendiLoendur, n1, n2, ref strLõikelaud);
                
                } else if (oELEMENT.GetType() == typeof(VELRUUTJUUR)) {

                    VELRUUTJUUR oRUUTJUUR = oELEMENT as VELRUUTJUUR;
                    oRUUTJUUR.RedigeeriKopeeri(ref nElemendiLoendur, n1, n2, ref strLõikelaud);
                }
                else if (oELEMENT.GetType() == typeof(VELSULG))
                {

                    VELSULG oSULG = oELEMENT as VELSULG;
                    oSULG.RedigeeriKopeeri(ref nElemendiLoendur, n1, n2, ref strLõikelaud);

                }
            }

            // Lower row characters follow the upper row's in the clipboard text, in the same
            // numbering order.
            for (int i = 0; i < this.m_arrELEMENT2.Count; i++) {
                
                VELEMENT oELEMENT = this.m_arrELEMENT2[i];

                if (nElemendiLoendur >= n1 && nElemendiLoendur < n2) if (oELEMENT.GetType() == typeof(VELMÄRK)) strLõikelaud += (oELEMENT as VELMÄRK).m_sMärk.ToString();

                nElemendiLoendur++;
                if (oELEMENT.GetType() == typeof(VELASTE)) {

                    VELASTE oASTE = oELEMENT as VELASTE;
                    oASTE.RedigeeriKopeeri(ref nElemendiLoendur, n1, n2, ref strLõikelaud);
                
                } else if (oELEMENT.GetType() == typeof(VELJUUR)) {

                    VELJUUR oJUUR = oELEMENT as VELJUUR;
                    oJUUR.RedigeeriKopeeri(ref nElemendiLoendur, n1, n2, ref strLõikelaud);

                } else if (oELEMENT.GetType() == typeof(VELMURD)) {

                    VELMURD oMURD = oELEMENT as VELMURD;
                    oMURD.RedigeeriKopeeri(ref nElemendiLoendur, n1, n2, ref strLõikelaud);

                } else if (oELEMENT.GetType() == typeof(VELRUUTJUUR)) {

                    VELRUUTJUUR oRUUTJUUR = oELEMENT as VELRUUTJUUR;
                    oRUUTJUUR.RedigeeriKopeeri(ref nElemendiLoendur, n1, n2, ref strLõikelaud);
                }
                else if (oELEMENT.GetType() == typeof(VELSULG))
                {

                    VELSULG oSULG = oELEMENT as VELSULG;
                    oSULG.RedigeeriKopeeri(ref nElemendiLoendur, n1, n2, ref strLõikelaud);

                }
            }
        }

        /// <summary>
        /// Appends this fraction to a calculation string: MURD marker and id, MURD1 and id, the
        /// upper row's tokens, MURD2 and id, MURD3 and id, the lower row's tokens, MURD4 and id.
        /// Operator marks become ERA operator markers, runs of marks spelling a known function name
        /// become FUNKTSIOON plus a three-digit code, other marks are copied as characters,
        /// VELENTER adds nothing, and containers append their own form. The MURD branch of
        /// LisaRehkendus reads this layout back.
        /// </summary>
        public void PaneRehkendusse(ref string strRehkendus, EvtaRix.dokument.element.LOENDURID loendurid)
        {

            // The id comes from the counter shared through loendurid and is advanced at once, so
            // nested fractions written later get higher ids and every fraction in one string has
            // its own. Five digits, zero-padded: counter 12 gives "00012".
            string strMurdID = new string('0', 5 - loendurid.m_nMurdLoendur.ToString().Length) + loendurid.m_nMurdLoendur.ToString(); loendurid.m_nMurdLoendur++;
            // Opening marker with the id, then the start marker of the upper row with the same id.
            strRehkendus += ERA.g_strMURD + strMurdID;

            strRehkendus += ERA.g_strMURD1 + strMurdID;
            for (int i = 0; i < this.m_arrELEMENT1.Count; i++) {

                VELEMENT oELEMENT = this.m_arrELEMENT1[i];
                if (oELEMENT.GetType() == typeof(VELMÄRK)) {

                    VELMÄRK oMÄRK = oELEMENT as VELMÄRK;
                    // Operator characters are tested first, so a function name is never matched
                    // starting on one of them.
                    if (oMÄRK.m_sMärk == '*') {

                        strRehkendus += ERA.g_strKORDA;

                    }else if (oMÄRK.m_sMärk == '/') {

                        strRehkendus += ERA.g_strJAGADA;
                    
                    } else if (oMÄRK.m_sMärk == '+') {

                        strRehkendus += ERA.g_strLIITA;

                    } else if (oMÄRK.m_sMärk == '-') {

                        strRehkendus += ERA.g_strLAHUTADA;

                    } else if (oMÄRK.m_sMärk == '=') {

                        strRehkendus += ERA.g_strVÕRDUB;
                    
                    } else {

                        List<VELEMENT> arrELEMENT = this.m_arrELEMENT1;

                        bool bLeitud = false;
                        // Four-letter names are tried first, so "cosr" is not read as "cos"
                        // followed by r. The test needs i + 4 to be a valid index, so at least one
                        // element must follow the four letters; a row's trailing VELENTER meets
                        // that when the name sits right before it.
                        if (arrELEMENT.Count - 1 >= i + 4) {

                            if (arrELEMENT[i].GetType() == typeof(VELMÄRK) && arrELEMENT[i + 1].GetType() == typeof(VELMÄRK) && arrELEMENT[i + 2].GetType() == typeof(VELMÄRK) && arrELEMENT[i + 3].GetType() == typeof(VELMÄRK)) {

                                string strMÄRGID = (arrELEMENT[i] as VELMÄRK).m_sMärk.ToString() + (arrELEMENT[i + 1] as VELMÄRK).m_sMärk.ToString() + (arrELEMENT[i + 2] as VELMÄRK).m_sMärk.ToString() + (arrELEMENT[i + 3] as VELMÄRK).m_sMärk.ToString();
                                // The comparison ignores case, so COSR, cosr and CosR all give
                                // code 002.
                                if (strMÄRGID.Equals("COSR", StringComparison.OrdinalIgnoreCase) == true) {

                                    strRehkendus += ERA.g_strFUNKTSIOON + "002";
                                    bLeitud = true;

                                } else if (strMÄRGID.Equals("SINR", StringComparison.OrdinalIgnoreCase) == true) {

                                    strRehkendus += ERA.g_strFUNKTSIOON + "003";
                                    bLeitud = true;

                                } else if (strMÄRGID.Equals("TANR", StringComparison.OrdinalIgnoreCase) == true) {

                                    strRehkendus += ERA.g_strFUNKTSIOON + "004";
                                    bLeitud = true;

                                }
                            }

                            // Skip the three extra marks of the name; the loop's own step passes
                            // the fourth.
                            if (bLeitud == true) i += 3;
                        }

                        if (bLeitud == false) {

                            // Three-letter names need i + 3 to be a valid index, one element past
                            // the three letters.
                            if (arrELEMENT.Count - 1 >= i + 3) {

                                if (arrELEMENT[i].GetType() == typeof(VELMÄRK) && arrELEMENT[i + 1].GetType() == typeof(VELMÄRK) && arrELEMENT[i + 2].GetType() == typeof(VELMÄRK)) {

                                    string strMÄRGID = (arrELEMENT[i] as VELMÄRK).m_sMärk.ToString() + (arrELEMENT[i + 1] as VELMÄRK).m_sMärk.ToString() + (arrELEMENT[i + 2] as VELMÄRK).m_sMärk.ToString();
                                    if (strMÄRGID.Equals("ABS", StringComparison.OrdinalIgnoreCase) == true) {

                                        strRehkendus += ERA.g_strFUNKTSIOON + "001";
                                        bLeitud = true;

                                    } else if (strMÄRGID.Equals("COS", StringComparison.OrdinalIgnoreCase) == true) {

                                        strRehkendus += ERA.g_strFUNKTSIOON + "005";
                                        bLeitud = true;

                                    } else if (strMÄRGID.Equals("SIN", StringComparison.OrdinalIgnoreCase) == true) {

                                        strRehkendus += ERA.g_strFUNKTSIOON + "006";
                                        bLeitud = true;

                                    } else if (strMÄRGID.Equals("TAN", StringComparison.OrdinalIgnoreCase) == true) {

                                        strRehkendus += ERA.g_strFUNKTSIOON + "007";
                                        bLeitud = true;

                                    } else if (strMÄRGID.Equals("EXP", StringComparison.OrdinalIgnoreCase) == true) {

                                        strRehkendus += ERA.g_strFUNKTSIOON + "008";
                                        bLeitud = true;

                                    } else if (strMÄRGID.Equals("LOG", StringComparison.OrdinalIgnoreCase) == true) {

                                        strRehkendus += ERA.g_strFUNKTSIOON + "009";
                                        bLeitud = true;

                                    }
                                }

                                // Skip the two extra letters of the matched name.
                                if (bLeitud == true) i += 2;
                            }
                        }

                        if (bLeitud == false) {

                            // ln is the only two-letter name, and it needs one element after its
                            // two letters.
                            if (arrELEMENT.Count - 1 >= i + 2) {

                                if (arrELEMENT[i].GetType() == typeof(VELMÄRK) && arrELEMENT[i + 1].GetType() == typeof(VELMÄRK)) {

                                    string strMÄRGID = (arrELEMENT[i] as VELMÄRK).m_sMärk.ToString() + (arrELEMENT[i + 1] as VELMÄRK).m_sMärk.ToString();
                                    if (strMÄRGID.Equals("LN", StringComparison.OrdinalIgnoreCase) == true) {

                                        strRehkendus += ERA.g_strFUNKTSIOON + "010";
                                        bLeitud = true;

                                    }
                                }

                                if (bLeitud == true) i++;
                            }
                        }

                        // No name matched: the mark itself is written, so "x" or "2" passes
                        // through unchanged.
                        if (bLeitud == false) strRehkendus += oMÄRK.m_sMärk.ToString();
                    }

                } else if (oELEMENT.GetType() == typeof(VELENTER)) {

                    
                    
                } else if (oELEMENT.GetType() == typeof(VELASTE)) {

                    VELASTE oASTE = oELEMENT as VELASTE;
                    // Containers append their own marker form with the same loendurid, so fraction
                    // ids stay unique across nesting.
                    oASTE.PaneRehkendusse(ref strRehkendus, loendurid);
                    
                } else if (oELEMENT.GetType() == typeof(VELJUUR)) {

                    VELJUUR oJUUR = oELEMENT as VELJUUR;
                    oJUUR.PaneRehkendusse(ref strRehkendus, loendurid);

                } else if (oELEMENT.GetType() == typeof(VELMURD)) {

                    VELMURD oMURD = oELEMENT as VELMURD;
                    oMURD.PaneRehkendusse(ref strRehkendus, loendurid);

                } else if (oELEMENT.GetType() == typeof(VELRUUTJUUR)) {

                    VELRUUTJUUR oRUUTJUUR = oELEMENT as VELRUUTJUUR;
                    oRUUTJUUR.PaneRehkendusse(ref strRehkendus, loendurid);
                }
                else if (oELEMENT.GetType() == typeof(VELSULG))
                {

                    VELSULG oSULG = oELEMENT as VELSULG;
                    oSULG.PaneRehkendusse(ref strRehkendus, loendurid);

                }
            }

            // The upper row's closing marker, followed by the lower row's opening marker;
            // LisaRehkendus cuts each body out between such a pair.
            strRehkendus += ERA.g_strMURD2 + strMurdID;

            strRehkendus += ERA.g_strMURD3 + strMurdID;
            for (int i = 0; i < this.m_arrELEMENT2.Count; i++) {

                VELEMENT oELEMENT = this.m_arrELEMENT2[i];
                if (oELEMENT.GetType() == typeof(VELMÄRK)) {

                    VELMÄRK oMÄRK = oELEMENT as VELMÄRK;
                    if (oMÄRK.m_sMärk == '*') {

                        strRehkendus += ERA.g_strKORDA;
                    }
                    else if (oMÄRK.m_sMärk == '/')
                    {

                        strRehkendus += ERA.g_strJAGADA;

                    }
                    else if (oMÄRK.m_sMärk == '+')
                    {

                        strRehkendus += ERA.g_strLIITA;

                    }
                    else if (oMÄRK.m_sMärk == '-')
                    {

                        strRehkendus += ERA.g_strLAHUTADA;

                    }
                    else if (oMÄRK.m_sMärk == '=')
                    {

                        strRehkendus += ERA.g_strVÕRDUB;

                    }
                    else
                    {

                        List<VELEMENT> arrELEMENT = this.m_arrELEMENT2;

                        bool bLeitud = false;
                        // Same longest-name-first matching as in the upper row, applied to the
                        // lower row's elements.
                        if (arrELEMENT.Count - 1 >= i + 4) {

                            if (arrELEMENT[i].GetType() == typeof(VELMÄRK) && arrELEMENT[i + 1].GetType() == typeof(VELMÄRK) && arrELEMENT[i + 2].GetType() == typeof(VELMÄRK) && arrELEMENT[i + 3].GetType() == typeof(VELMÄRK)) {

                                string strMÄRGID = (arrELEMENT[i] as VELMÄRK).m_sMärk.ToString() + (arrELEMENT[i + 1] as VELMÄRK).m_sMärk.ToString() + (arrELEMENT[i + 2] as VELMÄRK).m_sMärk.ToString() + (arrELEMENT[i + 3] as VELMÄRK).m_sMärk.ToString();
                                if (strMÄRGID.Equals("COSR", StringComparison.OrdinalIgnoreCase) == true) {

                                    strRehkendus += ERA.g_strFUNKTSIOON + "002";
                                    bLeitud = true;

                                } else if (strMÄRGID.Equals("SINR", StringComparison.OrdinalIgnoreCase) == true) {

                                    strRehkendus += ERA.g_strFUNKTSIOON + "003";
                                    bLeitud = true;

                                } else if (strMÄRGID.Equals("TANR", StringComparison.OrdinalIgnoreCase) == true) {

                                    strRehkendus += ERA.g_strFUNKTSIOON + "004";
                                    bLeitud = true;

                                }
                            }

                            if (bLeitud == true) i += 3;
                        }

                        if (bLeitud == false) {

                            if (arrELEMENT.Count - 1 >= i + 3) {

                                if (arrELEMENT[i].GetType() == typeof(VELMÄRK) && arrELEMENT[i + 1].GetType() == typeof(VELMÄRK) && arrELEMENT[i + 2].GetType() == typeof(VELMÄRK)) {

                                    string strMÄRGID = (arrELEMENT[i] as VELMÄRK).m_sMärk.ToString() + (arrELEMENT[i + 1] as VELMÄRK).m_sMärk.ToString() + (arrELEMENT[i + 2] as VELMÄRK).m_sMärk.ToString();
                                    if (strMÄRGID.Equals("ABS", StringComparison.OrdinalIgnoreCase) == true) {

                                        strRehkendus += ERA.g_strFUNKTSIOON + "001";
                                        bLeitud = true;

                                    } else if (strMÄRGID.Equals("COS", StringComparison.OrdinalIgnoreCase) == true) {

                                        strRehkendus += ERA.g_strFUNKTSIOON + "005";
                                        bLeitud = true;

                                    } else if (strMÄRGID.Equals("SIN", StringComparison.OrdinalIgnoreCase) == true) {

                                        strRehkendus += ERA.g_strFUNKTSIOON + "006";
                                        bLeitud = true;

                                    } else if (strMÄRGID.Equals("TAN", StringComparison.OrdinalIgnoreCase) == true) {

                                        strRehkendus += ERA.g_strFUNKTSIOON + "007";
                                        bLeitud = true;

                                    } else if (strMÄRGID.Equals("EXP", StringComparison.OrdinalIgnoreCase) == true) {

                                        strRehkendus += ERA.g_strFUNKTSIOON + "008";
                                        bLeitud = true;

                                    } else if (strMÄRGID.Equals("LOG", StringComparison.OrdinalIgnoreCase) == true) {

                                        strRehkendus += ERA.g_strFUNKTSIOON + "009";
                                        bLeitud = true;

                                    }
                                }

                                if (bLeitud == true) i += 2;
                            }
                        }

                        if (bLeitud == false) {

                            if (arrELEMENT.Count - 1 >= i + 2) {

                                if (arrELEMENT[i].GetType() == typeof(VELMÄRK) && arrELEMENT[i + 1].GetType() == typeof(VELMÄRK)) {

                                    string strMÄRGID = (arrELEMENT[i] as VELMÄRK).m_sMärk.ToString() + (arrELEMENT[i + 1] as VELMÄRK).m_sMärk.ToString();
                                    if (strMÄRGID.Equals("LN", StringComparison.OrdinalIgnoreCase) == true) {

                                        strRehkendus += ERA.g_strFUNKTSIOON + "010";
                                        bLeitud = true;

                                    }
                                }

                                if (bLeitud == true) i++;
                            }
                        }

                        if (bLeitud == false) strRehkendus += oMÄRK.m_sMärk.ToString();
                    }

                } else if (oELEMENT.GetType() == typeof(VELENTER)) {

                    
                    
                } else if (oELEMENT.GetType() == typeof(VELASTE)) {

                    VELASTE oASTE = oELEMENT as VELASTE;
                    oASTE.PaneRehkendusse(ref strRehkendus, loendurid);
                    
                } else if (oELEMENT.GetType() == typeof(VELJUUR)) {

                    VELJUUR oJUUR = oELEMENT as VELJUUR;
                    oJUUR.PaneRehkendusse(ref strRehkendus, loendurid);

                } else if (oELEMENT.GetType() == typeof(VELMURD)) {

                    VELMURD oMURD = oELEMENT as VELMURD;
                    oMURD.PaneRehkendusse(ref strRehkendus, loendurid);

                } else if (oELEMENT.GetType() == typeof(VELRUUTJUUR)) {

                    VELRUUTJUUR oRUUTJUUR = oELEMENT as VELRUUTJUUR;
                    oRUUTJUUR.PaneRehkendusse(ref strRehkendus, loendurid);
                }
                else if (oELEMENT.GetType() == typeof(VELSULG))
                {

                    VELSULG oSULG = oELEMENT as VELSULG;
                    oSULG.PaneRehkendusse(ref strRehkendus, loendurid);

                }
            }

            // Closing marker with the id; the reader locates it by id, so the end of this
            // fraction's text is found even with other fractions nested inside.
            strRehkendus += ERA.g_strMURD4 + strMurdID;
        }

        /// <summary>
        /// Replaces both rows with elements rebuilt from two calculation strings, one per row, in
        /// the form PaneRehkendusse writes for each row. Operator markers and plain characters
        /// become VELMÄRK, FUNKTSIOON codes become the lowercase name spelled as marks, and VSULG,
        /// RUUTJUUR, JUUR, ASTE and MURD markers become VELSULG, VELRUUTJUUR, VELJUUR, VELASTE and
        /// VELMURD built recursively from the text between their id-tagged markers. Every new
        /// element gets a fresh VKIRI, so earlier font settings are not carried over, and nothing
        /// is measured here.
        /// </summary>
        public void LisaRehkendus(string strRehkendus1, string strRehkendus2, int nSuum){

            this.m_arrELEMENT1.Clear(); this.m_arrELEMENT2.Clear();
            // arrELEMENT points at the row being filled; it is switched to the lower row after the
            // first string.
            List<VELEMENT> arrELEMENT = this.m_arrELEMENT1;

            string strRehkendus = strRehkendus1;
            for (int i = 0; i < strRehkendus.Length; i++) {

                // Each operator marker is two characters; the i++ here plus the loop step moves
                // past both. The test i + 2 < Length means a marker in the last two characters of
                // the string is not taken as an operator.
                if (i + 2 < strRehkendus.Length && strRehkendus.Substring(i, 2) == ERA.g_strKORDA) {

                    VELMÄRK oMÄRK = new VELMÄRK();
                    oMÄRK.m_sMärk = '*';
                    oMÄRK.m_KIRI = new VKIRI();
                    arrELEMENT.Add(oMÄRK);
                    i++;

                } else if (i + 2 < strRehkendus.Length && strRehkendus.Substring(i, 2) == ERA.g_strJAGADA) {

                    VELMÄRK oMÄRK = new VELMÄRK();
                    oMÄRK.m_sMärk = '/';
                    oMÄRK.m_KIRI = new VKIRI();
                    arrELEMENT.Add(oMÄRK);
                    i++;
                
                } else if (i + 2 < strRehkendus.Length && strRehkendus.Substring(i, 2) == ERA.g_strLIITA) {

                    VELMÄRK oMÄRK = new VELMÄRK();
                    oMÄRK.m_sMärk = '+';
                    oMÄRK.m_KIRI = new VKIRI();
                    arrELEMENT.Add(oMÄRK);
                    i++;

                } else if (i + 2 < strRehkendus.Length && strRehkendus.Substring(i, 2) == ERA.g_strLAHUTADA) {

                    VELMÄRK oMÄRK = new VELMÄRK();
                    oMÄRK.m_sMärk = '-';
                    oMÄRK.m_KIRI = new VKIRI();
                    arrELEMENT.Add(oMÄRK);
                    i++;

                } else if (i + 2 < strRehkendus.Length && strRehkendus.Substring(i, 2) == ERA.g_strVÕRDUB) {

                    VELMÄRK oMÄRK = new VELMÄRK();
                    oMÄRK.m_sMärk = '=';
                    oMÄRK.m_KIRI = new VKIRI();
                    arrELEMENT.Add(oMÄRK);
                    i++;

                } else if (strRehkendus[i] >= ' ') {

                    // Any character from space upward becomes a literal mark. Because this test
                    // comes before the FUNKTSIOON and container tests, those branches are reached
                    // only when the current character is below space.
                    VELMÄRK oMÄRK = new VELMÄRK();
                    oMÄRK.m_sMärk = strRehkendus[i];
                    oMÄRK.m_KIRI = new VKIRI();
                    arrELEMENT.Add(oMÄRK);

                } else if (i + 2 < strRehkendus.Length && strRehkendus.Substring(i, 2) == ERA.g_strFUNKTSIOON) {

                    // Three-digit code after the two-character marker: "005" gives 5 and the marks
                    // c, o, s. A code outside 1 to 10 leaves the name empty and adds no marks;
                    // non-digit text makes int.Parse throw.
                    int nFUNKTSIOON = int.Parse(strRehkendus.Substring(i + 2, 3));
                    string strFUNKTSIOON = "";
                    switch (nFUNKTSIOON) {

                        case 1:
                            strFUNKTSIOON = "abs";
                            break;
                        case 2:
                            strFUNKTSIOON = "cosr";
                            break;
                        case 3:
                            strFUNKTSIOON = "sinr";
                            break;
                        case 4:
                            strFUNKTSIOON = "tanr";
                            break;
                        case 5:
                            strFUNKTSIOON = "cos";
                            break;
                        case 6:
                            strFUNKTSIOON = "sin";
                            break;
                        case 7:
                            strFUNKTSIOON = "tan";
                            break;
                        case 8:
                            strFUNKTSIOON = "exp";
                            break;
                        case 9:
                            strFUNKTSIOON = "log";
                            break;
                        case 10:
                            strFUNKTSIOON = "ln";
                            break;
                    }

                    // Each letter of the name becomes a separate mark in the row, as if typed.
                    for (int j = 0; j < strFUNKTSIOON.Length; j++) {

                        VELMÄRK oMÄRK = new VELMÄRK();
                        oMÄRK.m_sMärk = strFUNKTSIOON[j];
                        oMÄRK.m_KIRI = new VKIRI();
                        arrELEMENT.Add(oMÄRK);
                    }
                    // Skip the marker and the code: i += 4 plus the loop step moves five
                    // characters, from the marker start to the first character after the code.
                    i += 4;
                
                } else if (i + 2 < strRehkendus.Length && strRehkendus.Substring(i, 2) == ERA.g_strVSULG)
                {

                    // The closing marker is found by its id anywhere in the string, so ids must be
                    // unique within it. The content runs from i + 7, after the two-character
                    // opening marker and its five-character id, up to the closing marker.
                    int nL6PP = strRehkendus.IndexOf(ERA.g_strPSULG + strRehkendus.Substring(i + 2, 5));
                    string strSULG = strRehkendus.Substring(i + 7, nL6PP - (i + 7));

                    VELSULG oSULG = new VELSULG(nSuum);
                    oSULG.m_KIRI = new VKIRI();
                    oSULG.LisaRehkendus(strSULG, nSuum);
                    arrELEMENT.Add(oSULG);
                    // nL6PP + 6 plus the loop step lands just after the seven-character closing
                    // marker and id.
                    i = nL6PP + 6;

                }
                else if (i + 2 < strRehkendus.Length && strRehkendus.Substring(i, 2) == ERA.g_strRUUTJUUR)
                {

                    // The five-character id after the marker locates the start and end markers of
                    // the single body.
                    string strID = strRehkendus.Substring(i + 2, 5);
                    int nV2LJAS = strRehkendus.IndexOf(ERA.g_strRUUTJUUR1 + strID);
                    int nVIIK = strRehkendus.IndexOf(ERA.g_strRUUTJUUR2 + strID);
                    string strRUUTJUUR = strRehkendus.Substring(nV2LJAS + 7, nVIIK - (nV2LJAS + 7));

                    VELRUUTJUUR oRUUTJUUR = new VELRUUTJUUR(nSuum);
                    oRUUTJUUR.m_KIRI = new VKIRI();
                    oRUUTJUUR.LisaRehkendus(strRUUTJUUR, nSuum);
                    // The single body goes to the LisaRehkendus of VELRUUTJUUR, which takes one
                    // string.
                    arrELEMENT.Add(oRUUTJUUR);
                    i = nVIIK + 6;

                } else if (i + 2 < strRehkendus.Length && strRehkendus.Substring(i, 2) == ERA.g_strJUUR)
                {

                    // Two bodies, each between its own pair of id-tagged markers; both are passed
                    // to VELJUUR to fill its parts.
                    string strID = strRehkendus.Substring(i + 2, 5);
                    int nV2LJAS1 = strRehkendus.IndexOf(ERA.g_strJUUR1 + strID);
                    int nVIIK1 = strRehkendus.IndexOf(ERA.g_strJUUR2 + strID);
                    int nV2LJAS2 = strRehkendus.IndexOf(ERA.g_strJUUR3 + strID);
                    int nVIIK2 = strRehkendus.IndexOf(ERA.g_strJUUR4 + strID);
                    string strJUUR1 = strRehkendus.Substring(nV2LJAS1 + 7, nVIIK1 - (nV2LJAS1 + 7));
                    string strJUUR2 = strRehkendus.Substring(nV2LJAS2 + 7, nVIIK2 - (nV2LJAS2 + 7));

                    VELJUUR oJUUR = new VELJUUR(nSuum);
                    oJUUR.m_KIRI = new VKIRI();
                    oJUUR.LisaRehkendus(strJUUR1, strJUUR2, nSuum);
                    arrELEMENT.Add(oJUUR);
                    // Resume after the last of the four markers and its id.
                    i = nVIIK2 + 6;
                
                } else if (i + 2 < strRehkendus.Length && strRehkendus.Substring(i, 2) == ERA.g_strASTE) {

                    string strID = strRehkendus.Substring(i + 2, 5);
                    int nV2LJAS1 = strRehkendus.IndexOf(ERA.g_strASTE1 + strID);
                    int nVIIK1 = strRehkendus.IndexOf(ERA.g_strASTE2 + strID);
                    int nV2LJAS2 = strRehkendus.IndexOf(ERA.g_strASTE3 + strID);
                    int nVIIK2 = strRehkendus.IndexOf(ERA.g_strASTE4 + strID);
                    string strASTE1 = strRehkendus.Substring(nV2LJAS1 + 7, nVIIK1 - (nV2LJAS1 + 7));
                    string strASTE2 = strRehkendus.Substring(nV2LJAS2 + 7, nVIIK2 - (nV2LJAS2 + 7));

                    VELASTE oASTE = new VELASTE(nSuum);
                    oASTE.m_KIRI = new VKIRI();
                    // VELASTE is filled from its two bodies in the same way.
                    oASTE.LisaRehkendus(strASTE1, strASTE2, nSuum);
                    arrELEMENT.Add(oASTE);
                    i = nVIIK2 + 6;
                
                } else if (i + 2 < strRehkendus.Length && strRehkendus.Substring(i, 2) == ERA.g_strMURD) {

                    // Nested fraction: the same four-marker layout PaneRehkendusse writes, parsed
                    // into a new VELMURD by this same method.
                    string strID = strRehkendus.Substring(i + 2, 5);
                    int nV2LJAS1 = strRehkendus.IndexOf(ERA.g_strMURD1 + strID);
                    int nVIIK1 = strRehkendus.IndexOf(ERA.g_strMURD2 + strID);
                    int nV2LJAS2 = strRehkendus.IndexOf(ERA.g_strMURD3 + strID);
                    int nVIIK2 = strRehkendus.IndexOf(ERA.g_strMURD4 + strID);
                    string strMURD1 = strRehkendus.Substring(nV2LJAS1 + 7, nVIIK1 - (nV2LJAS1 + 7));
                    string strMURD2 = strRehkendus.Substring(nV2LJAS2 + 7, nVIIK2 - (nV2LJAS2 + 7));

                    VELMURD oMURD = new VELMURD(nSuum);
                    oMURD.m_KIRI = new VKIRI();
                    oMURD.LisaRehkendus(strMURD1, strMURD2, nSuum);
                    arrELEMENT.Add(oMURD);
                    i = nVIIK2 + 6;
                
                }
            }

            // Each rebuilt row ends with a VELENTER, the element LisaElement inserts in front of
            // and KustutaElement will not remove.
            VELENTER oENTER1 = new VELENTER();
            oENTER1.m_KIRI = new VKIRI();
            arrELEMENT.Add(oENTER1);

            // Lower row: the same parsing rules applied to the second string.
            arrELEMENT = this.m_arrELEMENT2;
            strRehkendus = strRehkendus2;
            for (int i = 0; i < strRehkendus.Length; i++) {

                if (i + 2 < strRehkendus.Length && strRehkendus.Substring(i, 2) == ERA.g_strKORDA) {

                    VELMÄRK oMÄRK = new VELMÄRK();
                    oMÄRK.m_sMärk = '*';
                    oMÄRK.m_KIRI = new VKIRI();
                    arrELEMENT.Add(oMÄRK);
                    i++;

                } else if (i + 2 < strRehkendus.Length && strRehkendus.Substring(i, 2) == ERA.g_strJAGADA) {

                    VELMÄRK oMÄRK = new VELMÄRK();
                    oMÄRK.m_sMärk = '/';
                    oMÄRK.m_KIRI = new VKIRI();
                    arrELEMENT.Add(oMÄRK);
                    i++;
                
                } else if (i + 2 < strRehkendus.Length && strRehkendus.Substring(i, 2) == ERA.g_strLIITA) {

                    VELMÄRK oMÄRK = new VELMÄRK();
                    oMÄRK.m_sMärk = '+';
                    oMÄRK.m_KIRI = new VKIRI();
                    arrELEMENT.Add(oMÄRK);
                    i++;

                } else if (i + 2 < strRehkendus.Length && strRehkendus.Substring(i, 2) == ERA.g_strLAHUTADA) {

                    VELMÄRK oMÄRK = new VELMÄRK();
                    oMÄRK.m_sMärk = '-';
                    oMÄRK.m_KIRI = new VKIRI();
                    arrELEMENT.Add(oMÄRK);
                    i++;

                } else if (i + 2 < strRehkendus.Length && strRehkendus.Substring(i, 2) == ERA.g_strVÕRDUB) {

                    VELMÄRK oMÄRK = new VELMÄRK();
                    oMÄRK.m_sMärk = '=';
                    oMÄRK.m_KIRI = new VKIRI();
                    arrELEMENT.Add(oMÄRK);
                    i++;

                } else if (strRehkendus[i] >= ' ') {

                    VELMÄRK oMÄRK = new VELMÄRK();
                    oMÄRK.m_sMärk = strRehkendus[i];
                    oMÄRK.m_KIRI = new VKIRI();
                    arrELEMENT.Add(oMÄRK);

                } else if (i + 2 < strRehkendus.Length && strRehkendus.Substring(i, 2) == ERA.g_strFUNKTSIOON) {

                    int nFUNKTSIOON = int.Parse(strRehkendus.Substring(i + 2, 3));
                    string strFUNKTSIOON = "";
                    switch (nFUNKTSIOON) {

                        case 1:
                            strFUNKTSIOON = "abs";
                            break;
                        case 2:
                            strFUNKTSIOON = "cosr";
                            break;
                        case 3:
                            strFUNKTSIOON = "sinr";
                            break;
                        case 4:
                            strFUNKTSIOON = "tanr";
                            break;
                        case 5:
                            strFUNKTSIOON = "cos";
                            break;
                        case 6:
                            strFUNKTSIOON = "sin";
                            break;
                        case 7:
                            strFUNKTSIOON = "tan";
                            break;
                        case 8:
                            strFUNKTSIOON = "exp";
                            break;
                        case 9:
                            strFUNKTSIOON = "log";
                            break;
                        case 10:
                            strFUNKTSIOON = "ln";
                            break;
                    }

                    for (int j = 0; j < strFUNKTSIOON.Length; j++) {

                        VELMÄRK oMÄRK = new VELMÄRK();
                        oMÄRK.m_sMärk = strFUNKTSIOON[j];
                        oMÄRK.m_KIRI = new VKIRI();
                        arrELEMENT.Add(oMÄRK);
                    }
                    i += 4;
                
                } else if (i + 2 < strRehkendus.Length && strRehkendus.Substring(i, 2) == ERA.g_strVSULG)
                {

                    int nL6PP = strRehkendus.IndexOf(ERA.g_strPSULG + strRehkendus.Substring(i + 2, 5));
                    string strSULG = strRehkendus.Substring(i + 7, nL6PP - (i + 7));

                    VELSULG oSULG = new VELSULG(nSuum);
                    oSULG.m_KIRI = new VKIRI();
                    oSULG.LisaRehkendus(strSULG, nSuum);
                    arrELEMENT.Add(oSULG);
                    i = nL6PP + 6;

                }
                else if (i + 2 < strRehkendus.Length && strRehkendus.Substring(i, 2) == ERA.g_strRUUTJUUR)
                {

                    string strID = strRehkendus.Substring(i + 2, 5);
                    int nV2LJAS = strRehkendus.IndexOf(ERA.g_strRUUTJUUR1 + strID);
                    int nVIIK = strRehkendus.IndexOf(ERA.g_strRUUTJUUR2 + strID);
                    string strRUUTJUUR = strRehkendus.Substring(nV2LJAS + 7, nVIIK - (nV2LJAS + 7));

                    VELRUUTJUUR oRUUTJUUR = new VELRUUTJUUR(nSuum);
                    oRUUTJUUR.m_KIRI = new VKIRI();
                    oRUUTJUUR.LisaRehkendus(strRUUTJUUR, nSuum);
                    arrELEMENT.Add(oRUUTJUUR);
                    i = nVIIK + 6;

                } else if (i + 2 < strRehkendus.Length && strRehkendus.Substring(i, 2) == ERA.g_strJUUR)
                {

                    string strID = strRehkendus.Substring(i + 2, 5);
                    int nV2LJAS1 = strRehkendus.IndexOf(ERA.g_strJUUR1 + strID);
                    int nVIIK1 = strRehkendus.IndexOf(ERA.g_strJUUR2 + strID);
                    int nV2LJAS2 = strRehkendus.IndexOf(ERA.g_strJUUR3 + strID);
                    int nVIIK2 = strRehkendus.IndexOf(ERA.g_strJUUR4 + strID);
                    string strJUUR1 = strRehkendus.Substring(nV2LJAS1 + 7, nVIIK1 - (nV2LJAS1 + 7));
                    string strJUUR2 = strRehkendus.Substring(nV2LJAS2 + 7, nVIIK2 - (nV2LJAS2 + 7));

                    VELJUUR oJUUR = new VELJUUR(nSuum);
                    oJUUR.m_KIRI = new VKIRI();
                    oJUUR.LisaRehkendus(strJUUR1, strJUUR2, nSuum);
                    arrELEMENT.Add(oJUUR);
                    i = nVIIK2 + 6;
                
                } else if (i + 2 < strRehkendus.Length && strRehkendus.Substring(i, 2) == ERA.g_strASTE) {

                    string strID = strRehkendus.Substring(i + 2, 5);
                    int nV2LJAS1 = strRehkendus.IndexOf(ERA.g_strASTE1 + strID);
                    int nVIIK1 = strRehkendus.IndexOf(ERA.g_strASTE2 + strID);
                    int nV2LJAS2 = strRehkendus.IndexOf(ERA.g_strASTE3 + strID);
                    int nVIIK2 = strRehkendus.IndexOf(ERA.g_strASTE4 + strID);
                    string strASTE1 = strRehkendus.Substring(nV2LJAS1 + 7, nVIIK1 - (nV2LJAS1 + 7));
                    string strASTE2 = strRehkendus.Substring(nV2LJAS2 + 7, nVIIK2 - (nV2LJAS2 + 7));

                    VELASTE oASTE = new VELASTE(nSuum);
                    oASTE.m_KIRI = new VKIRI();
                    oASTE.LisaRehkendus(strASTE1, strASTE2, nSuum);
                    arrELEMENT.Add(oASTE);
                    i = nVIIK2 + 6;
                
                } else if (i + 2 < strRehkendus.Length && strRehkendus.Substring(i, 2) == ERA.g_strMURD) {

                    string strID = strRehkendus.Substring(i + 2, 5);
                    int nV2LJAS1 = strRehkendus.IndexOf(ERA.g_strMURD1 + strID);
                    int nVIIK1 = strRehkendus.IndexOf(ERA.g_strMURD2 + strID);
                    int nV2LJAS2 = strRehkendus.IndexOf(ERA.g_strMURD3 + strID);
                    int nVIIK2 = strRehkendus.IndexOf(ERA.g_strMURD4 + strID);
                    string strMURD1 = strRehkendus.Substring(nV2LJAS1 + 7, nVIIK1 - (nV2LJAS1 + 7));
                    string strMURD2 = strRehkendus.Substring(nV2LJAS2 + 7, nVIIK2 - (nV2LJAS2 + 7));

                    VELMURD oMURD = new VELMURD(nSuum);
                    oMURD.m_KIRI = new VKIRI();
                    oMURD.LisaRehkendus(strMURD1, strMURD2, nSuum);
                    arrELEMENT.Add(oMURD);
                    i = nVIIK2 + 6;
                
                }

            }

            // Trailing VELENTER for the lower row, with default font settings like the other
            // rebuilt elements.
            VELENTER oENTER2 = new VELENTER();
            oENTER2.m_KIRI = new VKIRI();
            arrELEMENT.Add(oENTER2);
        }
    }
}
