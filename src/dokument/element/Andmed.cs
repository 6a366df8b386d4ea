/*
 * Holds the font settings of document text, whole-document snapshots and list markers. KIRI turns
 * its settings into a GDI+ Font scaled by a zoom percentage. It also writes and reads them as a
 * separator-delimited string, and copies them to and from ELEMENTKIRI. KOOPIA deep-copies a
 * paragraph list and two cursor positions when built, and UuendaDokument later writes a fresh copy
 * back into the caller's lists, recomputing sizes for a zoom. LDNUMBER and LDTÄPP are LOEND list
 * markers: ArvutaSuurus measures the marker text into m_cSuurus through a temporary device
 * context, and Joonista draws it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace EvtaRix.dokument.element
{
    /// <summary>
    /// Five public counters, each starting at 1; nothing in this file reads or changes them.
    /// </summary>
    public class LOENDURID
    {
        public int m_nSulgLoendur = 1;
        public int m_nRuutjuurLoendur = 1;
        public int m_nJuurLoendur = 1;
        public int m_nAsteLoendur = 1;
        public int m_nMurdLoendur = 1;
    }

    // Märgi kiri
    public class KIRI : ICloneable
    {
        public string m_strKirjatüüp;   // Font.Name
        /// <summary>
        /// Size before zoom; TooKiri scales it by the zoom percentage and passes it to Font, which
        /// takes points by default.
        /// </summary>
        public int m_nSuurus;            // Font.Size
        public bool m_bPaks;            // Font.Bold
        public bool m_bKaldkiri;        // Font.Italic
        public bool m_bAllakriipsutatud;    // Font.Underline
        public bool m_bLäbikriipsutatud;    // Font.Strikeout
        
        /// <summary>
        /// These two flags only shrink the font, and only when TooKiri is called with bIndeks true;
        /// raising or lowering the text is not done here.
        /// </summary>
        public bool m_bÜlaindeks; // Ülaindeks
        public bool m_bAlaindeks; // Alaindeks

        /// <summary>
        /// Written and read as a Win32 colour integer, so the alpha channel is not kept.
        /// </summary>
        public Color m_clKirjavärv;

        /// <summary>
        /// Arial, 12, no styles, black; both TooSõnest overloads start from these defaults in their
        /// staging copy.
        /// </summary>
        public KIRI()
        {
            m_strKirjatüüp = "Arial";
            m_nSuurus = 12;
            m_bPaks = false;
            m_bKaldkiri = false;
            m_bAllakriipsutatud = false;
            m_bLäbikriipsutatud = false;
            m_bÜlaindeks = false;
            m_bAlaindeks = false;
            
            m_clKirjavärv = Color.FromArgb(0, 0, 0);
        }

        // Dokumendi kirja küllustamine
        public Font TooKiri(int nSuum, bool bIndeks)
        {
            // Returns a new font that the caller disposes, as the ArvutaSuurus methods below do.
            // Sizes use integer arithmetic and truncate: size 12 at zoom 150 gives 18, and as an
            // index 18 * 60 / 100 = 10.
            Font cFont = null;

            // Fondi suuruse arvutamine
            int nSuurus = m_nSuurus * nSuum / 100;

            // Kui indeks, siis kiri väiksemaks 60%-ni
            if (bIndeks)
            {
                // Without bIndeks the flags are ignored, so a superscript character can still be
                // measured at full size.
                if ((m_bÜlaindeks) || (m_bAlaindeks))
                    nSuurus = nSuurus * 60 / 100;
            }

            // The FontFamily constructor throws for a family name that is not installed; the
            // default font's family is then used, so size and style still apply.
            FontFamily cFamily = null;
            try
            {
                cFamily = new FontFamily(m_strKirjatüüp);
            }
            catch (System.Exception)
            {
                cFamily = System.Drawing.SystemFonts.DefaultFont.FontFamily;
            }

            // Each set flag is OR-ed into the style, so any combination of the four is possible.
            FontStyle cFontStyle = FontStyle.Regular;
            if (m_bPaks)
                cFontStyle |= FontStyle.Bold;
            if (m_bKaldkiri)
                cFontStyle |= FontStyle.Italic;
            if (m_bAllakriipsutatud)
                cFontStyle |= FontStyle.Underline;
            if (m_bLäbikriipsutatud)
                cFontStyle |= FontStyle.Strikeout;

            // If the size truncated to 0 (for example size 1 at zoom 50) or the family lacks the
            // style, the Font constructor throws and the system default font is returned, with the
            // requested size and style ignored.
            try
            {
                cFont = new Font(cFamily, (float)nSuurus, cFontStyle);
            }
            catch (System.Exception)
            {
                cFont = System.Drawing.SystemFonts.DefaultFont;
            }

            return cFont;
        }

        /// <summary>
        /// A shallow copy is enough here because all fields are value types or an immutable string.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }

        // Salvestusele
        public string TooSõne()
        {
            // String formateerimine
            string strTagastus = "";
            // Writes nine fields in a fixed order, each followed by the separator, including the
            // last. The readers below depend on that trailing separator, because the ninth field
            // is only taken when its separator is read. Only the separator's first character is
            // matched when reading.
            strTagastus += m_strKirjatüüp + EvtaRix.objekt.ERA.g_strF;
            strTagastus += m_nSuurus + EvtaRix.objekt.ERA.g_strF;
            strTagastus += (m_bPaks ? "1" : "0") + EvtaRix.objekt.ERA.g_strF;
            strTagastus += (m_bKaldkiri ? "1" : "0") + EvtaRix.objekt.ERA.g_strF;
            strTagastus += (m_bAllakriipsutatud ? "1" : "0") + EvtaRix.objekt.ERA.g_strF;
            strTagastus += (m_bLäbikriipsutatud ? "1" : "0") + EvtaRix.objekt.ERA.g_strF;
            strTagastus += (m_bÜlaindeks ? "1" : "0") + EvtaRix.objekt.ERA.g_strF;
            strTagastus += (m_bAlaindeks ? "1" : "0") + EvtaRix.objekt.ERA.g_strF;
            // The colour is stored as a 0x00BBGGRR integer: pure red (255, 0, 0) becomes 255 and
            // black becomes 0.
            strTagastus += ColorTranslator.ToWin32(m_clKirjavärv) + EvtaRix.objekt.ERA.g_strF;
            return strTagastus;
        }

        /// <summary>
        /// Field-by-field copy into a new ELEMENTKIRI; Säti below does the reverse, so a round trip
        /// keeps all nine values.
        /// </summary>
        public objekt.ELEMENTKIRI TooElementKiri()
        {
            objekt.ELEMENTKIRI cTagastus = new objekt.ELEMENTKIRI();
            cTagastus.m_strKirjatüüp = m_strKirjatüüp;
            cTagastus.m_nSuurus = m_nSuurus;
            cTagastus.m_bPaks = m_bPaks;
            cTagastus.m_bKaldkiri = m_bKaldkiri;
            cTagastus.m_bAllakriipsutatud = m_bAllakriipsutatud;
            cTagastus.m_bLäbikriipsutatud = m_bLäbikriipsutatud;
            cTagastus.m_bÜlaindeks = m_bÜlaindeks;
            cTagastus.m_bAlaindeks = m_bAlaindeks;
            cTagastus.m_clKirjavärv = m_clKirjavärv;

            return cTagastus;
        }

        /// <summary>
        /// Overwrites every field from UusKiri; UusKiri must not be null.
        /// </summary>
        public void Säti(objekt.ELEMENTKIRI UusKiri)
        {
            m_strKirjatüüp = UusKiri.m_strKirjatüüp;
            m_nSuurus = UusKiri.m_nSuurus;
            m_bPaks = UusKiri.m_bPaks;
            m_bKaldkiri = UusKiri.m_bKaldkiri;
            m_bAllakriipsutatud = UusKiri.m_bAllakriipsutatud;
            m_bLäbikriipsutatud = UusKiri.m_bLäbikriipsutatud;
            m_bÜlaindeks = UusKiri.m_bÜlaindeks;
            m_bAlaindeks = UusKiri.m_bAlaindeks;
            m_clKirjavärv = UusKiri.m_clKirjavärv;
        }

        /// <summary>
        /// Reads one record starting at nIndeks and returns the index just past its ninth
        /// separator, so a caller can read the next record from there. Values go into cTemporary
        /// first, so this object changes only when all nine fields were found; otherwise it returns
        /// 0 and keeps its values. A success always returns at least 9, so 0 cannot be mistaken for
        /// a position. A bad size or colour makes int.Parse throw a FormatException before anything
        /// is copied.
        /// </summary>
        public int TooSõnest(string strKiri, int nIndeks)
        {
            // 1. SQRT
            // 2. 10
            // 3. 1
            // 4. 1
            // 5. 0
            // 6. 0
            // 7. 0
            // 8. 0
            // 9. 0
            KIRI cTemporary = new KIRI();

            // nMitmes counts finished fields; nAlgus is where the current field starts.
            int nMitmes = 0;
            int nAlgus = nIndeks;

            for (int i = nIndeks; i < strKiri.Length; i++)
            {
                // Example: for "Arial", separator, "12", separator, ... read from index 0, the
                // first separator at i = 5 yields "Arial" as field 1 and moves nAlgus to 6.
                if (strKiri[i] == objekt.ERA.g_strF[0])
                {
                    string strElement = strKiri.Substring(nAlgus, i - nAlgus);
                    nMitmes += 1;

                    switch (nMitmes)
                    {
                        case 1:
                            cTemporary.m_strKirjatüüp = strElement;
                            break;
                        case 2:
                            cTemporary.m_nSuurus = int.Parse(strElement);
                            break;
                        case 3:
                            // Any text other than "1", including an empty field, reads as false.
                            cTemporary.m_bPaks = (strElement == "1" ? true : false);
                            break;
                        case 4:
                            cTemporary.m_bKaldkiri = (strElement == "1" ? true : false);
                            break;
                        case 5:
                            cTemporary.m_bAllakriipsutatud = (strElement == "1" ? true : false);
                            break;
                        case 6:
                            cTemporary.m_bLäbikriipsutatud = (strElement == "1" ? true : false);
                            break;
                        case 7:
                            cTemporary.m_bÜlaindeks = (strElement == "1" ? true : false);
                            break;
                        case 8:
                            cTemporary.m_bAlaindeks = (strElement == "1" ? true : false);
                            break;
                        case 9:
                            cTemporary.m_clKirjavärv = ColorTranslator.FromWin32(int.Parse(strElement));
                            // The ninth field ends the record, so the staged values are committed
                            // here and parsing stops.
                            m_strKirjatüüp = cTemporary.m_strKirjatüüp;
                            m_nSuurus = cTemporary.m_nSuurus;
                            m_bPaks = cTemporary.m_bPaks;
                            m_bKaldkiri = cTemporary.m_bKaldkiri;
                            m_bAllakriipsutatud = cTemporary.m_bAllakriipsutatud;
                            m_bLäbikriipsutatud = cTemporary.m_bLäbikriipsutatud;
                            m_bÜlaindeks = cTemporary.m_bÜlaindeks;
                            m_bAlaindeks = cTemporary.m_bAlaindeks;
                            m_clKirjavärv = cTemporary.m_clKirjavärv;
                            return i + 1;
                    }
                    // The next field starts right after the separator.
                    nAlgus = i + 1;
                }
            }

            // Reached when the string ends before nine separators.
            return 0;
        }

        /// <summary>
        /// Parses a whole string from index 0 and returns nothing. Unlike the overload above, it
        /// always commits cTemporary after the loop. A short string therefore resets missing fields
        /// to the KIRI defaults instead of keeping the current values. Fields after the ninth, and
        /// text after the last separator, are ignored.
        /// </summary>
        public void TooSõnest(string strKiri)
        {
            // 1. SQRT
            // 2. 10
            // 3. 1
            // 4. 1
            // 5. 0
            // 6. 0
            // 7. 0
            // 8. 0
            // 9. 0

            KIRI cTemporary = new KIRI();

            int nMitmes = 0;
            int nAlgus = 0;

            for (int i = 0; i < strKiri.Length; i++)
            {
                if (strKiri[i] == objekt.ERA.g_strF[0])
                {
                    string strElement = strKiri.Substring(nAlgus, i - nAlgus);
                    nMitmes += 1;

                    switch (nMitmes)
                    {
                        case 1:
                            cTemporary.m_strKirjatüüp = strElement;
                            break;
                        case 2:
                            cTemporary.m_nSuurus = int.Parse(strElement);
                            break;
                        case 3:
                            cTemporary.m_bPaks = (strElement == "1" ? true : false);
                            break;
                        case 4:
                            cTemporary.m_bKaldkiri = (strElement == "1" ? true : false);
                            break;
                        case 5:
                            cTemporary.m_bAllakriipsutatud = (strElement == "1" ? true : false);
                            break;
                        case 6:
                            cTemporary.m_bLäbikriipsutatud = (strElement == "1" ? true : false);
                            break;
                        case 7:
                            cTemporary.m_bÜlaindeks = (strElement == "1" ? true : false);
                            break;
                        case 8:
                            cTemporary.m_bAlaindeks = (strElement == "1" ? true : false);
                            break;
                        case 9:
                            cTemporary.m_clKirjavärv = ColorTranslator.FromWin32(int.Parse(strElement));
                            break;
                    }
                    nAlgus = i + 1;
                }
            }
            // Commit after the loop; this runs even when fewer than nine fields were parsed.
            m_strKirjatüüp = cTemporary.m_strKirjatüüp;
            m_nSuurus = cTemporary.m_nSuurus;
            m_bPaks = cTemporary.m_bPaks;
            m_bKaldkiri = cTemporary.m_bKaldkiri;
            m_bAllakriipsutatud = cTemporary.m_bAllakriipsutatud;
            m_bLäbikriipsutatud = cTemporary.m_bLäbikriipsutatud;
            m_bÜlaindeks = cTemporary.m_bÜlaindeks;
            m_bAlaindeks = cTemporary.m_bAlaindeks;
            m_clKirjavärv = cTemporary.m_clKirjavärv;
        }
    }

    // Koopia
    // Kui muutusid, siis tuleb koopia KOOPIA objekti plus viimase koopia index, mida arvesse läheb (et viimast ei võetaks)
    public class KOOPIA
    {
        /// <summary>
        /// Free text kept with the snapshot; nothing here interprets it.
        /// </summary>
        public string m_strKirjeldus;
        /// <summary>
        /// Private deep copy, so later edits to the live document do not alter the snapshot.
        /// </summary>
        List<PARAGRAAF> m_arrPARAGRAAF;

        /// <summary>
        /// Cursor and selection-anchor values given back to the caller by UuendaDokument.
        /// </summary>
        int m_nKursor;
        int m_nShiftKursor;

        /// <summary>
        /// Copies another snapshot by cloning its paragraphs again, so the two snapshots share no
        /// paragraph or element objects.
        /// </summary>
        public KOOPIA(KOOPIA koopia)
        {
            TeeKoopia(koopia.m_strKirjeldus, koopia.m_arrPARAGRAAF, koopia.m_nKursor, koopia.m_nShiftKursor);
        }

        public KOOPIA(string strKirjeldus, List<PARAGRAAF> arrPARAGRAAF, int nKursor, int nShiftKursor)
        {
            TeeKoopia(strKirjeldus, arrPARAGRAAF, nKursor, nShiftKursor);
        }

        /// <summary>
        /// Builds a new PARAGRAAF for each source paragraph, copying its line-break flag and
        /// alignment, cloning its list marker and copying each element by kind. Types are matched
        /// exactly with GetType, so an element whose runtime type is not one of the ten listed is
        /// added as null.
        /// </summary>
        private void TeeKoopia(string strKirjeldus, List<PARAGRAAF> arrPARAGRAAF, int nKursor, int nShiftKursor)
        {
            m_strKirjeldus = strKirjeldus;
            m_nKursor = nKursor;
            m_nShiftKursor = nShiftKursor;

            // Kõigepealt paragrahvid koopiaks
            m_arrPARAGRAAF = new List<PARAGRAAF>();

            for (int i = 0; i < arrPARAGRAAF.Count; i++)
            {
                PARAGRAAF cPar = arrPARAGRAAF[i];
                PARAGRAAF cUusPar = new PARAGRAAF();
                cUusPar.m_bMurraRida = cPar.m_bMurraRida;
                cUusPar.m_Joondus = cPar.m_Joondus;

                // Kui paragrahv sedastab loendi
                #region Loend
                if (cPar.m_LOEND != null)
                {
                    // A marker of any other LOEND type leaves m_LOEND as the PARAGRAAF constructor
                    // set it.
                    if (cPar.m_LOEND.GetType() == typeof(LDTÄPP))
                        cUusPar.m_LOEND = (LDTÄPP)(cPar.m_LOEND as LDTÄPP).Clone();
                    if (cPar.m_LOEND.GetType() == typeof(LDNUMBER))
                        cUusPar.m_LOEND = (LDNUMBER)(cPar.m_LOEND as LDNUMBER).Clone();
                }
                #endregion

                for (int j = 0; j < cPar.m_arrELEMENT.Count; j++)
                {
                    ELEMENT cEl = cPar.m_arrELEMENT[j];
                    ELEMENT cUusEl = null;

                    #region Elemendite kopeerimine
                    // Character, enter and tab elements are rebuilt here with a cloned KIRI, so a
                    // font change in the live document cannot reach the snapshot.
                    if (cEl.GetType() == typeof(ELMÄRK))
                    {
                        cUusEl = new ELMÄRK();
                        cUusEl.m_KIRI = (KIRI)cEl.m_KIRI.Clone();
                        cUusEl.m_nEsiletõst = cEl.m_nEsiletõst;
                        ((ELMÄRK)cUusEl).m_sMärk = ((ELMÄRK)cEl).m_sMärk;
                    }

                    if (cEl.GetType() == typeof(ELENTER))
                    {
                        cUusEl = new ELENTER();
                        cUusEl.m_KIRI = (KIRI)cEl.m_KIRI.Clone();
                        cUusEl.m_nEsiletõst = cEl.m_nEsiletõst;
                    }

                    if (cEl.GetType() == typeof(ELTAB))
                    {
                        cUusEl = new ELTAB();
                        cUusEl.m_KIRI = (KIRI)cEl.m_KIRI.Clone();
                        cUusEl.m_nEsiletõst = cEl.m_nEsiletõst;
                    }

                    // The remaining kinds copy themselves through their own Clone methods.
                    if (cEl.GetType() == typeof(ELPILT))
                    {
                        cUusEl = (ELPILT)(cEl as ELPILT).Clone();
                    }

                    if (cEl.GetType() == typeof(ELKUJUND))
                    {
                        cUusEl = (ELKUJUND)(cEl as ELKUJUND).Clone();
                    }

                    if (cEl.GetType() == typeof(ELPEALDIS))
                    {
                        cUusEl = (ELPEALDIS)(cEl as ELPEALDIS).Clone();
                    }

                    if (cEl.GetType() == typeof(ELTBOKS))
                    {
                        cUusEl = (ELTBOKS)(cEl as ELTBOKS).Clone();
                    }

                    if (cEl.GetType() == typeof(ELVALEM))
                    {
                        cUusEl = (ELVALEM)(cEl as ELVALEM).Clone();
                    }

                    if (cEl.GetType() == typeof(ELJOONIS))
                    {
                        cUusEl = (ELJOONIS)(cEl as ELJOONIS).Clone();
                    }

                    if (cEl.GetType() == typeof(ELTABEL))
                    {
                        // The argument is the zoom, as in UuendaDokument, so the stored table is
                        // copied at 100 percent.
                        cUusEl = (ELTABEL)(cEl as ELTABEL).Clone(100);
                    }
                    #endregion

                    // Element order is kept, and so is the position of any null entry.
                    cUusPar.m_arrELEMENT.Add(cUusEl);
                }

                m_arrPARAGRAAF.Add(cUusPar);
            }
        }

        /// <summary>
        /// Replaces the contents of the caller's lists with another fresh copy, so the snapshot
        /// stays intact and can be restored again. Cursor values come back through the ref
        /// parameters, and sizes are recomputed for nSuum. Each paragraph gets one RIDA with only
        /// its paragraph set.
        /// </summary>
        public void UuendaDokument(List<PARAGRAAF> arrDOKPARAGRAAF, List<RIDA> arrDOKRIDA, int nSuum, ref int nKursor, ref int nShiftKursor)
        {
            nKursor = m_nKursor;
            nShiftKursor = m_nShiftKursor;

            // The caller's existing paragraph and row objects are dropped from the lists before
            // refilling.
            arrDOKPARAGRAAF.Clear();
            arrDOKRIDA.Clear();

            for (int i = 0; i < m_arrPARAGRAAF.Count; i++)
            {
                PARAGRAAF cPar = m_arrPARAGRAAF[i];
                PARAGRAAF cUusPar = new PARAGRAAF();
                cUusPar.m_bMurraRida = cPar.m_bMurraRida;
                cUusPar.m_Joondus = cPar.m_Joondus;

                // Kui paragrahv sedastab loendi
                #region Loend
                if (cPar.m_LOEND != null)
                {
                    if (cPar.m_LOEND.GetType() == typeof(LDTÄPP))
                        cUusPar.m_LOEND = (LDTÄPP)(cPar.m_LOEND as LDTÄPP).Clone();
                    if (cPar.m_LOEND.GetType() == typeof(LDNUMBER))
                        cUusPar.m_LOEND = (LDNUMBER)(cPar.m_LOEND as LDNUMBER).Clone();
                }
                #endregion

                for (int j = 0; j < cPar.m_arrELEMENT.Count; j++)
                {
                    ELEMENT cEl = cPar.m_arrELEMENT[j];
                    ELEMENT cUusEl = null;

                    #region Elemendite kopeerimine
                    // Unlike TeeKoopia, each rebuilt element is measured at the current zoom right
                    // after it is copied.
                    if (cEl.GetType() == typeof(ELMÄRK))
                    {
                        cUusEl = new ELMÄRK();
                        cUusEl.m_KIRI = (KIRI)cEl.m_KIRI.Clone();
                        cUusEl.m_nEsiletõst = cEl.m_nEsiletõst;
                        ((ELMÄRK)cUusEl).m_sMärk = ((ELMÄRK)cEl).m_sMärk;

                        ((ELMÄRK)cUusEl).ArvutaSuurus(nSuum);
                    }

                    if (cEl.GetType() == typeof(ELENTER))
                    {
                        cUusEl = new ELENTER();
                        cUusEl.m_KIRI = (KIRI)cEl.m_KIRI.Clone();
                        cUusEl.m_nEsiletõst = cEl.m_nEsiletõst;

                        ((ELENTER)cUusEl).ArvutaSuurus(nSuum);
                    }

                    if (cEl.GetType() == typeof(ELTAB))
                    {
                        cUusEl = new ELTAB();
                        cUusEl.m_KIRI = (KIRI)cEl.m_KIRI.Clone();
                        cUusEl.m_nEsiletõst = cEl.m_nEsiletõst;

                        ((ELTAB)cUusEl).ArvutaSuurus(nSuum);
                    }

                    if (cEl.GetType() == typeof(ELPILT))
                    {
                        cUusEl = (ELPILT)(cEl as ELPILT).Clone();

                        ((ELPILT)cUusEl).ArvutaSuurus(nSuum);
                    }

                    // Shapes and drawings are cloned without any size or zoom call.
                    if (cEl.GetType() == typeof(ELKUJUND))
                    {
                        cUusEl = (ELKUJUND)(cEl as ELKUJUND).Clone();
                    }

                    // Captions, text boxes and formulas take the zoom through Säti instead of
                    // ArvutaSuurus.
                    if (cEl.GetType() == typeof(ELPEALDIS))
                    {
                        cUusEl = (ELPEALDIS)(cEl as ELPEALDIS).Clone();
                        (cUusEl as ELPEALDIS).Säti(nSuum);
                    }

                    if (cEl.GetType() == typeof(ELTBOKS))
                    {
                        cUusEl = (ELTBOKS)(cEl as ELTBOKS).Clone();
                        (cUusEl as ELTBOKS).Säti(nSuum);
                    }

                    if (cEl.GetType() == typeof(ELVALEM))
                    {
                        cUusEl = (ELVALEM)(cEl as ELVALEM).Clone();
                        (cUusEl as ELVALEM).Säti(nSuum);
                    }

                    if (cEl.GetType() == typeof(ELJOONIS))
                    {
                        cUusEl = (ELJOONIS)(cEl as ELJOONIS).Clone();
                    }

                    if (cEl.GetType() == typeof(ELTABEL))
                    {
                        // Tables get the current zoom directly, where TeeKoopia passed 100.
                        cUusEl = (ELTABEL)(cEl as ELTABEL).Clone(nSuum);
                    }
                    #endregion

                    cUusPar.m_arrELEMENT.Add(cUusEl);
                }

                arrDOKPARAGRAAF.Add(cUusPar);

                // The RIDA and the paragraph list hold the same PARAGRAAF object.
                RIDA cRida = new RIDA();
                cRida.m_PARAGRAAF = cUusPar;
                arrDOKRIDA.Add(cRida);
            }
        }
    }

    // Loend
    public class LDNUMBER : LOEND
    {
        /// <summary>
        /// Values start at 1, so a field left at 0 matches no case and TooTekst returns an empty
        /// string.
        /// </summary>
        public enum TÜÜP { RoomaVäike = 1, RoomaSuur, NumberVäike, NumberSuur, TähtVäike, TähtSuur }
        public TÜÜP m_TÜÜP;

        /// <summary>
        /// Neither this field nor the next is read anywhere in this file.
        /// </summary>
        public int m_nAlgusNumber;
        public bool m_bJätkaEelmisest;

        /// <summary>
        /// The number that TooTekst turns into text.
        /// </summary>
        public int m_nLoendiNumber;

        public LDNUMBER()
        {
            m_TÜÜP = TÜÜP.NumberSuur;
            m_nAlgusNumber = 1;
            m_bJätkaEelmisest = true;
            m_nLoendiNumber = 1;
        }

        /// <summary>
        /// Measures TooTekst on a 1×1 bitmap's device context. Width comes from the index-sized
        /// font and height from the full font, then 4 * nSuum / 100 pixels are added to the width.
        /// At zoom 150 that is 6 extra pixels.
        /// </summary>
        public void ArvutaSuurus(int nSuum)
        {
            // Joonistamise kiri
            string strTekst = TooTekst();

            Bitmap cBitmap = new System.Drawing.Bitmap(1, 1);
            Graphics cGrafbmp = Graphics.FromImage(cBitmap);
            // The HDC must be released with ReleaseHdc before the Graphics object is disposed, as
            // done at the end.
            IntPtr hDC = cGrafbmp.GetHdc();

            Font cFont = m_KIRI.TooKiri(nSuum, true);
            IntPtr hFont = cFont.ToHfont();
            // SelectObject returns the previously selected font; it is put back before
            // DeleteObject, because ToHfont creates a GDI handle that the Font object does not
            // free.
            IntPtr ojFont = WIN32.SelectObject(hDC, (IntPtr)hFont);

            Size cWinSize = new Size();
            WIN32.GetTextExtentPoint(hDC, strTekst, strTekst.Length, ref cWinSize);

            m_cSuurus.Width = cWinSize.Width;
            WIN32.SelectObject(hDC, ojFont);
            WIN32.DeleteObject(hFont);
            cFont.Dispose();

            // Second measurement with the full-size font; only its height is kept.
            cFont = m_KIRI.TooKiri(nSuum, false);
            hFont = cFont.ToHfont();
            ojFont = WIN32.SelectObject(hDC, (IntPtr)hFont);

            cWinSize = new Size();
            WIN32.GetTextExtentPoint(hDC, strTekst, strTekst.Length, ref cWinSize);

            m_cSuurus.Height = cWinSize.Height;
            WIN32.SelectObject(hDC, ojFont);
            WIN32.DeleteObject(hFont);
            cFont.Dispose();

            cGrafbmp.ReleaseHdc();
            cGrafbmp.Dispose();
            cBitmap.Dispose();

            m_cSuurus.Width += 4 * nSuum / 100;
        }

        // Loendi numbri tekst
        public string TooTekst()
        {
            // The Roman branches only add symbols and never subtract: 4 becomes "IIII" and 1994
            // becomes "MDCCCCLXXXXIIII". 0 gives just "." and m_nLoendiNumber must not be
            // negative, because the loop only ends at zero.
            switch (m_TÜÜP)
            {
                case TÜÜP.RoomaVäike:
                    string strTagastus = "";
                    int nNumber = m_nLoendiNumber;
                    while (nNumber != 0)
                    {
                        if (nNumber >= 1000)
                        {
                            strTagastus += "M";
                            nNumber -= 1000;
                        }
                        else if (nNumber >= 500)
                        {
                            strTagastus += "D";
                            nNumber -= 500;
                        }
                        else if (nNumber >= 100)
                        {
                            strTagastus += "C";
                            nNumber -= 100;
                        }
                        else if (nNumber >= 50)
                        {
                            strTagastus += "L";
                            nNumber -= 50;
                        }
                        else if (nNumber >= 10)
                        {
                            strTagastus += "X";
                            nNumber -= 10;
                        }
                        else if (nNumber >= 5)
                        {
                            strTagastus += "V";
                            nNumber -= 5;
                        }
                        else if (nNumber >= 1)
                        {
                            strTagastus += "I";
                            nNumber -= 1;
                        }
                    }
                    // Lower-case Roman numerals, for example 3 gives "iii.".
                    return strTagastus.ToLower() + ".";
                case TÜÜP.RoomaSuur:

                    string strTagastus2 = "";
                    int nNumber2 = m_nLoendiNumber;
                    while (nNumber2 != 0)
                    {
                        if (nNumber2 >= 1000)
                        {
                            strTagastus2 += "M";
                            nNumber2 -= 1000;
                        }
                        else if (nNumber2 >= 500)
                        {
                            strTagastus2 += "D";
                            nNumber2 -= 500;
                        }
                        else if (nNumber2 >= 100)
                        {
                            strTagastus2 += "C";
                            nNumber2 -= 100;
                        }
                        else if (nNumber2 >= 50)
                        {
                            strTagastus2 += "L";
                            nNumber2 -= 50;
                        }
                        else if (nNumber2 >= 10)
                        {
                            strTagastus2 += "X";
                            nNumber2 -= 10;
                        }
                        else if (nNumber2 >= 5)
                        {
                            strTagastus2 += "V";
                            nNumber2 -= 5;
                        }
                        else if (nNumber2 >= 1)
                        {
                            strTagastus2 += "I";
                            nNumber2 -= 1;
                        }
                    }
                    return strTagastus2.ToUpper() + ".";
                case TÜÜP.NumberVäike:
                    // Upper and lower case do not change digits, so both numeric kinds give the
                    // same text, for example "12.".
                    return m_nLoendiNumber.ToString().ToLower() + ".";
                case TÜÜP.NumberSuur:
                    return m_nLoendiNumber.ToString().ToUpper() + ".";
                case TÜÜP.TähtVäike:

                    int nNumber5 = m_nLoendiNumber;
                    string strTagastus5 = "";

                    // A 28-letter alphabet with š and ž placed after s and ž. Numbers 1 to 27 give
                    // one letter; 28 to 811 give two; 812 and above give an empty string before
                    // the dot. For example, 28 gives nArv 1 and nJääk 0, so "aa", and 56 gives
                    // "ba". Since 27 maps to index 26, "y" only appears as a second letter.
                    // m_nLoendiNumber must be at least 1, or index nNumber5 - 1 is out of range.
                    string[] strAlphabet5 = { "a", "b", "c", "d", "e", "f", "g", "h", "i", "j", "k", "l", "m", "n", "o", "p", "q", "r", "s", "š", "z", "ž", "t", "u", "v", "w", "x", "y" };

                    if (nNumber5 < strAlphabet5.Length)
                    {
                        strTagastus5 = strAlphabet5[nNumber5 - 1].ToString();
                    }
                    else if (nNumber5 >= strAlphabet5.Length + strAlphabet5.Length * strAlphabet5.Length)
                    {
                        strTagastus5 = "";
                    }
                    else
                    {
                        int nArv = nNumber5 / strAlphabet5.Length;
                        int nJääk = nNumber5 - nArv * strAlphabet5.Length;
                        // The first letter picks the block of 28 and the second the position
                        // inside it; for 55, nArv is 1 and nJääk is 27, giving "ay".
                        strTagastus5 = strAlphabet5[nArv - 1].ToString() + strAlphabet5[nJääk].ToString();
                    }

                    return strTagastus5 + ".";
                case TÜÜP.TähtSuur:

                    int nNumber6 = m_nLoendiNumber;
                    string strTagastus6 = "";

                    string[] strAlphabet6 = { "a", "b", "c", "d", "e", "f", "g", "h", "i", "j", "k", "l", "m", "n", "o", "p", "q", "r", "s", "š", "z", "ž", "t", "u", "v", "w", "x", "y" };

                    // Same mapping as the lower-case letters, with the result upper-cased at the
                    // end, so 29 gives "AB.".
                    if (nNumber6 < strAlphabet6.Length)
                    {
                        strTagastus6 = strAlphabet6[nNumber6 - 1].ToString();
                    }
                    else if (nNumber6 >= strAlphabet6.Length + strAlphabet6.Length * strAlphabet6.Length)
                    {
                        strTagastus6 = "";
                    }
                    else
                    {
                        int nArv = nNumber6 / strAlphabet6.Length;
                        int nJääk = nNumber6 - nArv * strAlphabet6.Length;
                        strTagastus6 = strAlphabet6[nArv - 1].ToString() + strAlphabet6[nJääk].ToString();
                    }

                    return strTagastus6.ToUpper() + ".";
            }
            return "";
        }

        /// <summary>
        /// Sets the text colour and a transparent background on hDC, then draws at ptNihe. It
        /// selects no font, so the text uses whatever font is currently selected into hDC.
        /// </summary>
        public void Joonista(IntPtr hDC, Point ptNihe)
        {
            WIN32.SetTextColor(hDC, ColorTranslator.ToWin32(m_KIRI.m_clKirjavärv));
            WIN32.SetBkMode(hDC, WIN32.BkMode.TRANSPARENT);

            string strTekst = TooTekst();
            WIN32.TextOut(hDC, ptNihe.X, ptNihe.Y, strTekst, strTekst.Length);
        }
    }
    /// <summary>
    /// A bullet marker that draws a single character.
    /// </summary>
    public class LDTÄPP : LOEND
    {
        /// <summary>
        /// The bullet character; it defaults to '*'.
        /// </summary>
        public char m_sTäpp;

        public LDTÄPP()
        {
            m_sTäpp = '*';
        }

        /// <summary>
        /// Same measuring steps as LDNUMBER.ArvutaSuurus, applied to the one bullet character:
        /// width from the index-sized font, height from the full font, plus 4 * nSuum / 100 pixels.
        /// </summary>
        public void ArvutaSuurus(int nSuum)
        {
            // Joonistamise kiri
            string strTekst = m_sTäpp.ToString();

            Bitmap cBitmap = new System.Drawing.Bitmap(1, 1);
            Graphics cGrafbmp = Graphics.FromImage(cBitmap);
            IntPtr hDC = cGrafbmp.GetHdc();

            Font cFont = m_KIRI.TooKiri(nSuum, true);
            IntPtr hFont = cFont.ToHfont();
            IntPtr ojFont = WIN32.SelectObject(hDC, (IntPtr)hFont);

            Size cWinSize = new Size();
            WIN32.GetTextExtentPoint(hDC, strTekst, strTekst.Length, ref cWinSize);

            m_cSuurus.Width = cWinSize.Width;
            WIN32.SelectObject(hDC, ojFont);
            WIN32.DeleteObject(hFont);
            cFont.Dispose();

            cFont = m_KIRI.TooKiri(nSuum, false);
            hFont = cFont.ToHfont();
            ojFont = WIN32.SelectObject(hDC, (IntPtr)hFont);

            cWinSize = new Size();
            WIN32.GetTextExtentPoint(hDC, strTekst, strTekst.Length, ref cWinSize);

            m_cSuurus.Height = cWinSize.Height;
            WIN32.SelectObject(hDC, ojFont);
            WIN32.DeleteObject(hFont);
            cFont.Dispose();

            cGrafbmp.ReleaseHdc();
            cGrafbmp.Dispose();
            cBitmap.Dispose();

            m_cSuurus.Width += 4 * nSuum / 100;
        }

        /// <summary>
        /// As in LDNUMBER.Joonista, the font comes from whatever is selected into hDC.
        /// </summary>
        public void Joonista(IntPtr hDC, Point ptNihe)
        {
            WIN32.SetTextColor(hDC, ColorTranslator.ToWin32(m_KIRI.m_clKirjavärv));
            WIN32.SetBkMode(hDC, WIN32.BkMode.TRANSPARENT);

            // Joonistamise kiri
            string strTekst = m_sTäpp.ToString();
            WIN32.TextOut(hDC, ptNihe.X, ptNihe.Y, strTekst, strTekst.Length);
        }
    }
    /// <summary>
    /// Base for list markers: the font settings of the marker and its size, which ArvutaSuurus
    /// fills in.
    /// </summary>
    public class LOEND : ICloneable
    {
        public KIRI m_KIRI;
        public Size m_cSuurus;
        public LOEND()
        {
            m_KIRI = new KIRI();
            m_cSuurus = new Size();
        }

        /// <summary>
        /// MemberwiseClone creates an object of the runtime type, so cloning an LDNUMBER yields an
        /// LDNUMBER with its fields copied. m_KIRI is then replaced by its own copy so the clone
        /// does not share font settings; m_cSuurus is a struct and is copied by value.
        /// </summary>
        public object Clone()
        {
            object cTagastus = this.MemberwiseClone();
            (cTagastus as LOEND).m_KIRI = (KIRI)m_KIRI.Clone();
            return cTagastus;
        }
    }
}
