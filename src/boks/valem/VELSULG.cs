using System;
using System.Collections.Generic;
using System.Drawing;
using EvtaRix.objekt;
using EvtaRix.dokument.element;

namespace EvtaRix.boks.valem
{
    // Sulud sisaldav suurem element
    public class VELSULG : VELEMENT, ICloneable
    {
        // Kuvatavad elemendid
        public List<VELEMENT> m_arrELEMENT1;
        // Sulu laius
        private int m_nSulgLaius;

        #region Omaduste seadmine

        /////////////////////////////////////////////////////////////////////////////////////////
        // Elemendi loomine
        /////////////////////////////////////////////////////////////////////////////////////////
        public VELSULG(int nSuum)
        {
            // Sulu laiuse lähtestamine
            m_nSulgLaius = 0;
            // Elementide loendi loomine
            m_arrELEMENT1 = new List<VELEMENT>();
            // Kuvatav element
            VELENTER ELEMENT1 = new VELENTER();
            // The placeholder is sized with the flag true; ArvutaTekstigaSuurus later passes the
            // same flag only while the list holds a single element, which is the state of a fresh
            // group.
            ELEMENT1.ArvutaSuurus(nSuum, true);
            // A new group therefore starts with exactly one child, the VELENTER that the rest of
            // the class keeps as the final element and that takes the only cursor number inside an
            // empty group.
            m_arrELEMENT1.Add(ELEMENT1);
        }

        /////////////////////////////////////////////////////////////////////////////////////////
        // Kloonib elemendi
        /////////////////////////////////////////////////////////////////////////////////////////
        public object Clone()
        {
            // Valmistab ette koopia
            VELSULG KOOPIA = this.MemberwiseClone() as VELSULG;
            // Tühjendab koopiaobjekti elementide massiivi
            KOOPIA.m_arrELEMENT1 = new List<VELEMENT>();
            // Koopeerib alammärgised
            for (int nI = 0; nI < m_arrELEMENT1.Count; nI++)
            {
                // MemberwiseClone copied the reference to this list, so the copy was given a fresh
                // list above; each child is now cloned by its runtime type so the copy and the
                // original share no child objects.
                VELEMENT ELEMENT = m_arrELEMENT1[nI];
                // GetType() compared with typeof matches the exact type only; a child whose type
                // is none of the seven below, or is a subclass of one, is not added to the copy.
                if (ELEMENT.GetType() == typeof(VELMÄRK))
                {
                    // Clone returns object, so each branch casts the result back to the child's
                    // type before adding it to the copy's list.
                    VELMÄRK KOOPIA1 = (VELMÄRK)(ELEMENT as VELMÄRK).Clone();
                    KOOPIA.m_arrELEMENT1.Add(KOOPIA1);
                }
                else if (ELEMENT.GetType() == typeof(VELENTER))
                {
                    // The placeholder is cloned as well, so the copy keeps its own trailing
                    // VELENTER instead of sharing the original's.
                    VELENTER KOOPIA1 = (VELENTER)(ELEMENT as VELENTER).Clone();
                    KOOPIA.m_arrELEMENT1.Add(KOOPIA1);
                }
                else if (ELEMENT.GetType() == typeof(VELASTE))
                {
                    VELASTE KOOPIA1 = (VELASTE)(ELEMENT as VELASTE).Clone();
                    KOOPIA.m_arrELEMENT1.Add(KOOPIA1);
                }
                else if (ELEMENT.GetType() == typeof(VELJUUR))
                {
                    VELJUUR KOOPIA1 = (VELJUUR)(ELEMENT as VELJUUR).Clone();
                    KOOPIA.m_arrELEMENT1.Add(KOOPIA1);
                }
                else if (ELEMENT.GetType() == typeof(VELMURD))
                {
                    VELMURD KOOPIA1 = (VELMURD)(ELEMENT as VELMURD).Clone();
                    KOOPIA.m_arrELEMENT1.Add(KOOPIA1);
                }
                else if (ELEMENT.GetType() == typeof(VELRUUTJUUR))
                {
                    VELRUUTJUUR KOOPIA1 = (VELRUUTJUUR)(ELEMENT as VELRUUTJUUR).Clone();
                    KOOPIA.m_arrELEMENT1.Add(KOOPIA1);
                }
                else if (ELEMENT.GetType() == typeof(VELSULG))
                {
                    // Recursion into a nested group: its own Clone repeats this deep copy for its
                    // children, so the whole subtree below this group is duplicated.
                    VELSULG KOOPIA1 = (VELSULG)(ELEMENT as VELSULG).Clone();
                    KOOPIA.m_arrELEMENT1.Add(KOOPIA1);
                }
            }
            // Tagastab koopia
            return KOOPIA;
        }

        /////////////////////////////////////////////////////////////////////////////////////////
        // Arvutab tekstiga suurused
        /////////////////////////////////////////////////////////////////////////////////////////
        public void ArvutaTekstigaSuurus(int nSuum, bool bArvutaTekstiSuurus)
        {
            // Arvutab alammärgistele suurused, et saada teada suurima märgise
            Size SUURUS = new Size(0, 0);
            // Kuvatavate märgiste suuruste arvutamine
            for (int nI = 0; nI < m_arrELEMENT1.Count; nI++)
            {
                // First pass: bring every child's size up to date. The running width and height
                // built here are discarded by the reset before the second pass; only the refreshed
                // child sizes and the fractions' baselines are used afterwards.
                VELEMENT ELEMENT = m_arrELEMENT1[nI];
                if (ELEMENT.GetType() == typeof(VELMÄRK))
                {
                    VELMÄRK MÄRK = ELEMENT as VELMÄRK;
                    // Märgise suuruse arvutamine
                    if (bArvutaTekstiSuurus)
                    {
                        // Character glyphs are measured only when asked; with false the m_cSuurus
                        // left by an earlier measurement is reused as it is.
                        MÄRK.ArvutaSuurus(nSuum);
                    }
                    // Suuremaks arvu seadmine
                    // Märgise laius ja positsioon
                    SUURUS.Width += MÄRK.m_cSuurus.Width;
                    // Kõrgus
                    if (SUURUS.Height < MÄRK.m_cSuurus.Height)
                    {
                        // Width is the sum and height the tallest child: children 10, 20 and 12 px
                        // wide and 16, 24 and 16 px tall give a total of 42 by 24.
                        SUURUS.Height = MÄRK.m_cSuurus.Height;
                    }
                }
                else if (ELEMENT.GetType() == typeof(VELENTER))
                {
                    VELENTER KOHT = ELEMENT as VELENTER;
                    // The placeholder is re-measured on every call, whatever bArvutaTekstiSuurus
                    // says; its flag is true only when the list holds one element, so its size can
                    // depend on whether the group has anything else in it.
                    KOHT.ArvutaSuurus(nSuum, (m_arrELEMENT1.Count == 1) ? true : false);
                    // Suuremaks arvu seadmine
                    // Märgise laius ja positsioon
                    SUURUS.Width += KOHT.m_cSuurus.Width;
                    // Kõrgus
                    if (SUURUS.Height < KOHT.m_cSuurus.Height)
                    {
                        SUURUS.Height = KOHT.m_cSuurus.Height;
                    }
                }
                else if (ELEMENT.GetType() == typeof(VELASTE))
                {
                    // Powers, roots and nested groups size themselves recursively with the same
                    // zoom and measuring flag before their size is added to the totals.
                    VELASTE ASTE = ELEMENT as VELASTE;
                    // Elemendi suuruse seadmine
                    ASTE.ArvutaTekstigaSuurus(nSuum, bArvutaTekstiSuurus);
                    // Suuremaks arvu seadmine
                    // Märgise laius ja positsioon
                    SUURUS.Width += ASTE.m_cSuurus.Width;
                    // Kõrgus
                    if (SUURUS.Height < ASTE.m_cSuurus.Height)
                    {
                        SUURUS.Height = ASTE.m_cSuurus.Height;
                    }
                }
                else if (ELEMENT.GetType() == typeof(VELJUUR))
                {
                    VELJUUR JUUR = ELEMENT as VELJUUR;
                    // Elemendi suuruse seadmine
                    JUUR.ArvutaTekstigaSuurus(nSuum, bArvutaTekstiSuurus);
                    // Suuremaks arvu seadmine
                    // Märgise laius ja positsioon
                    SUURUS.Width += JUUR.m_cSuurus.Width;
                    // Kõrgus
                    if (SUURUS.Height < JUUR.m_cSuurus.Height)
                    {
                        SUURUS.Height = JUUR.m_cSuurus.Height;
                    }
                }
                else if (ELEMENT.GetType() == typeof(VELMURD))
                {
                    // In this first pass fractions are sized with 0 as the shared baseline,
                    // because the largest baseline among sibling fractions is not known until
                    // every fraction has been measured once.
                    VELMURD MURD = ELEMENT as VELMURD;
                    // Elemendi suuruse seadmine
                    MURD.ArvutaTekstigaSuurus(nSuum, 0, bArvutaTekstiSuurus);
                    // Suuremaks arvu seadmine
                    // Märgise laius ja positsioon
                    SUURUS.Width += MURD.m_cSuurus.Width;
                    // Kõrgus
                    if (SUURUS.Height < MURD.m_cSuurus.Height)
                    {
                        SUURUS.Height = MURD.m_cSuurus.Height;
                    }
                }
                else if (ELEMENT.GetType() == typeof(VELRUUTJUUR))
                {
                    VELRUUTJUUR RUUTJUUR = ELEMENT as VELRUUTJUUR;
                    // Elemendi suuruse seadmine
                    RUUTJUUR.ArvutaTekstigaSuurus(nSuum, bArvutaTekstiSuurus);
                    // Suuremaks arvu seadmine
                    // Märgise laius ja positsioon
                    SUURUS.Width += RUUTJUUR.m_cSuurus.Width;
                    // Kõrgus
                    if (SUURUS.Height < RUUTJUUR.m_cSuurus.Height)
                    {
                        SUURUS.Height = RUUTJUUR.m_cSuurus.Height;
                    }
                }
                else if (ELEMENT.GetType() == typeof(VELSULG))
                {
                    // A nested group re-enters this method, so the sizing runs bottom-up through
                    // the whole subtree before this group's own totals are final.
                    VELSULG SULG = ELEMENT as VELSULG;
                    // Elemendi suuruse seadmine
                    SULG.ArvutaTekstigaSuurus(nSuum, bArvutaTekstiSuurus);
                    // Suuremaks arvu seadmine
                    // Märgise laius ja positsioon
                    SUURUS.Width += SULG.m_cSuurus.Width;
                    // Kõrgus
                    if (SUURUS.Height < SULG.m_cSuurus.Height)
                    {
                        SUURUS.Height = SULG.m_cSuurus.Height;
                    }
                }
            }
            // Leiab murdude suurima baasjoone
            int nMurtudePAKS = 0;
            // Largest m_nBaasJoon among the fraction children, read after the first pass so each
            // value is fresh; it stays 0 when the group holds no fraction, and Reasta looks for
            // the same maximum.
            for (int nI = 0; nI < m_arrELEMENT1.Count; nI++)
            {
                VELEMENT ELEMENT = m_arrELEMENT1[nI];
                if (ELEMENT.GetType() == typeof(VELMURD))
                {
                    VELMURD MURD = ELEMENT as VELMURD;
                    if (nMurtudePAKS < MURD.m_nBaasJoon)
                    {
                        nMurtudePAKS = MURD.m_nBaasJoon;
                    }
                }
            }
            // Lähteelementide suuruste arvutamine
            SUURUS = new Size(0, 0);
            // Second pass: rebuild the totals from zero. Characters and placeholders are not
            // measured again, only summed; every composite is measured again and fractions now
            // receive the common baseline.
            for (int nI = 0; nI < m_arrELEMENT1.Count; nI++)
            {
                VELEMENT ELEMENT = m_arrELEMENT1[nI];
                if (ELEMENT.GetType() == typeof(VELMÄRK))
                {
                    VELMÄRK MÄRK = ELEMENT as VELMÄRK;
                    // Suuremaks arvu seadmine
                    // Märgise laius ja positsioon
                    SUURUS.Width += MÄRK.m_cSuurus.Width;
                    // Kõrgus
                    if (SUURUS.Height < MÄRK.m_cSuurus.Height)
                    {
                        SUURUS.Height = MÄRK.m_cSuurus.Height;
                    }
                }
                else if (ELEMENT.GetType() == typeof(VELENTER))
                {
                    VELENTER KOHT = ELEMENT as VELENTER;
                    // Suuremaks arvu seadmine
                    // Märgise laius ja positsioon
                    SUURUS.Width += KOHT.m_cSuurus.Width;
                    // Kõrgus
                    if (SUURUS.Height < KOHT.m_cSuurus.Height)
                    {
                        SUURUS.Height = KOHT.m_cSuurus.Height;
                    }
                }
                else if (ELEMENT.GetType() == typeof(VELASTE))
                {
                    // Powers, roots and nested groups are measured a second time with the same
                    // arguments as in the first pass, then summed like the others.
                    VELASTE ASTE = ELEMENT as VELASTE;
                    // Elemendi suuruse seadmine
                    ASTE.ArvutaTekstigaSuurus(nSuum, bArvutaTekstiSuurus);
                    // Suuremaks arvu seadmine
                    // Märgise laius ja positsioon
                    SUURUS.Width += ASTE.m_cSuurus.Width;
                    // Kõrgus
                    if (SUURUS.Height < ASTE.m_cSuurus.Height)
                    {
                        SUURUS.Height = ASTE.m_cSuurus.Height;
                    }
                }
                else if (ELEMENT.GetType() == typeof(VELJUUR))
                {
                    VELJUUR JUUR = ELEMENT as VELJUUR;
                    // Elemendi suuruse seadmine
                    JUUR.ArvutaTekstigaSuurus(nSuum, bArvutaTekstiSuurus);
                    // Suuremaks arvu seadmine
                    // Märgise laius ja positsioon
                    SUURUS.Width += JUUR.m_cSuurus.Width;
                    // Kõrgus
                    if (SUURUS.Height < JUUR.m_cSuurus.Height)
                    {
                        SUURUS.Height = JUUR.m_cSuurus.Height;
                    }
                }
                else if (ELEMENT.GetType() == typeof(VELMURD))
                {
                    // The one call that differs from the first pass: each fraction receives the
                    // largest fraction baseline of the group, so with fractions whose baselines
                    // are 14 and 20 both are handed 20 and can line up.
                    VELMURD MURD = ELEMENT as VELMURD;
                    // Elemendi suuruse seadmine
                    MURD.ArvutaTekstigaSuurus(nSuum, nMurtudePAKS, bArvutaTekstiSuurus);
                    // Suuremaks arvu seadmine
                    // Märgise laius ja positsioon
                    SUURUS.Width += MURD.m_cSuurus.Width;
                    // Kõrgus
                    if (SUURUS.Height < MURD.m_cSuurus.Height)
                    {
                        SUURUS.Height = MURD.m_cSuurus.Height;
                    }
                }
                else if (ELEMENT.GetType() == typeof(VELRUUTJUUR))
                {
                    VELRUUTJUUR RUUTJUUR = ELEMENT as VELRUUTJUUR;
                    // Elemendi suuruse seadmine
                    RUUTJUUR.ArvutaTekstigaSuurus(nSuum, bArvutaTekstiSuurus);
                    // Suuremaks arvu seadmine
                    // Märgise laius ja positsioon
                    SUURUS.Width += RUUTJUUR.m_cSuurus.Width;
                    // Kõrgus
                    if (SUURUS.Height < RUUTJUUR.m_cSuurus.Height)
                    {
                        SUURUS.Height = RUUTJUUR.m_cSuurus.Height;
                    }
                }
                else if (ELEMENT.GetType() == typeof(VELSULG))
                {
                    VELSULG SULG = ELEMENT as VELSULG;
                    // Elemendi suuruse seadmine
                    SULG.ArvutaTekstigaSuurus(nSuum, bArvutaTekstiSuurus);
                    // Suuremaks arvu seadmine
                    // Märgise laius ja positsioon
                    SUURUS.Width += SULG.m_cSuurus.Width;
                    // Kõrgus
                    if (SUURUS.Height < SULG.m_cSuurus.Height)
                    {
                        SUURUS.Height = SULG.m_cSuurus.Height;
                    }
                }
            }
            // Leiab sulu laiuse
            Bitmap BITMAP = new Bitmap(1, 1);   // Joonistusala
            // A 1×1 bitmap supplies a Graphics and a device context purely for measuring text;
            // nothing is drawn on it.
            Graphics GRAFIKA = Graphics.FromImage(BITMAP);   // Joonistusalast grafiline objekt
            // Leiab teksti kõrguse
            float INT_TEKSTI_KÕRGUS = SUURUS.Height * 72 / GRAFIKA.DpiX;
            // Leiab teksti laiuse
            IntPtr COMPATIBLE_HDC = GRAFIKA.GetHdc();   // Lõuendikonteksti pealiskiht
            // The bracket font size converts the content height from pixels to points, height × 72
            // / DpiX: 24 px at 96 DPI gives 18 pt, so the parenthesis glyph grows with the tallest
            // child.
            Font FONT = new Font("Arial", INT_TEKSTI_KÕRGUS);   // Kirjasti pealiskiht
            // Font.ToHfont returns a GDI font handle that the caller owns, which is why it is
            // released with DeleteObject further down.
            IntPtr TEEKIRI_HFONT = FONT.ToHfont();   // Teegi poolne kirjasti pealiskiht
            // SelectObject returns the font that was selected in the context before, kept so it
            // can be put back before the new handle is deleted.
            IntPtr SELECTED_FONT = WIN32.SelectObject(COMPATIBLE_HDC, TEEKIRI_HFONT);    // Seadistatud kirjasti pealiskiht
            Size SIZE = new Size();
            // Measures a single "(" glyph in the selected font; its width is the space reserved on
            // each side of the content.
            WIN32.GetTextExtentPoint(COMPATIBLE_HDC, "(", 1, ref SIZE);
            // Taastab eelmise kirjasti ja kustutab loodud kirjasti
            IntPtr DELETE_SELECTED_FONT = WIN32.SelectObject(COMPATIBLE_HDC, SELECTED_FONT);
            // The handle is deleted only after the earlier font was selected back, since a GDI
            // object should not be deleted while it is still selected into a device context.
            WIN32.DeleteObject(TEEKIRI_HFONT);
            // Stored for Reasta, which starts the children this far right of the group's X, and
            // for Joonista, which draws ")" this far in from the right edge.
            m_nSulgLaius = SIZE.Width;
            // Vabastab objektid
            GRAFIKA.ReleaseHdc();
            // ReleaseHdc comes before Dispose; the Graphics cannot be used again while its HDC is
            // held out.
            GRAFIKA.Dispose();
            BITMAP.Dispose();
            // Suuruse seadmine
            m_cSuurus.Width = SUURUS.Width;
            // One bracket width on each side: 42 px of content with a 7 px "(" gives a group 56 px
            // wide.
            m_cSuurus.Width += m_nSulgLaius * 2;
            m_cSuurus.Height = SUURUS.Height;
            // A group's baseline is its whole height; a parent group's Reasta divides this value
            // by its nKordaja when placing the group vertically.
            m_nBaasJoon = m_cSuurus.Height;
            // m_cSuurus1 keeps the content size without brackets; Reasta uses its height as the
            // row height when there is no fraction among the children.
            m_cSuurus1 = SUURUS;
        }

        #endregion

        #region Joonistamine ja muud meetodid

        /////////////////////////////////////////////////////////////////////////////////////////
        // Suuruste järgi ümber asend
        /////////////////////////////////////////////////////////////////////////////////////////
        public void Reasta(int nSuum)
        {
            // Ühtlustamine
            int nVasak = m_ptPositsioon.X;
            // Reads the sizes, baselines and m_nSulgLaius left by ArvutaTekstigaSuurus and the
            // position already set in m_ptPositsioon, so it must run after sizing and after this
            // group itself has been placed.
            int nÜlemine = m_ptPositsioon.Y;
            // Default reference height is the content height; with it, characters are
            // bottom-aligned to the row and composites sit on it by their baseline.
            int nAla = m_cSuurus1.Height;
            int nMurdude_Kõrgus = 0;
            // Divisor applied to child heights or baselines below: 1 gives bottom alignment, 2 is
            // chosen when fractions are present so children are centred on the fraction baseline.
            int nKordaja = 1;
            // Leiab, kas on murde
            for (int nI = 0; nI < m_arrELEMENT1.Count; nI++)
            {
                VELEMENT ELEMENT = m_arrELEMENT1[nI];
                // The same largest fraction baseline that the sizing pass handed to every
                // fraction.
                if (ELEMENT.GetType() == typeof(VELMURD) && nMurdude_Kõrgus < ELEMENT.m_nBaasJoon)
                {
                    nMurdude_Kõrgus = ELEMENT.m_nBaasJoon;
                }
            }
            // With fractions the reference height becomes that baseline: a 16 px character with
            // nAla 20 gets Y = top + 20 − 16/2 = top + 12, so its middle sits on the fraction
            // baseline.
            if (nMurdude_Kõrgus != 0)
            {
                nAla = nMurdude_Kõrgus;
                nKordaja = 2;
            }
            // Alammärgiste ümberasetamine
            int nX = nVasak + m_nSulgLaius;
            // Children start right after the opening bracket and all use the group's top as their
            // vertical origin.
            int nY = nÜlemine;
            for (int nI = 0; nI < m_arrELEMENT1.Count; nI++)
            {
                VELEMENT ELEMENT = m_arrELEMENT1[nI];
                if (ELEMENT.GetType() == typeof(VELMÄRK))
                {
                    VELMÄRK MÄRK = ELEMENT as VELMÄRK;
                    // Märgise positsioon
                    MÄRK.m_ptPositsioon.X = nX;
                    // Without fractions the five operator characters are centred in the row: nAla
                    // 24 and a 16 px glyph give Y = top + 4. With fractions they fall to the else
                    // branch and are centred on the fraction baseline like every other character.
                    if (nKordaja == 1 && (MÄRK.m_sMärk == '+' || MÄRK.m_sMärk == '-' ||
                        MÄRK.m_sMärk == '*' || MÄRK.m_sMärk == '/' || MÄRK.m_sMärk == '='))
                    {
                        MÄRK.m_ptPositsioon.Y = nY + (nAla - MÄRK.m_cSuurus.Height) / 2;
                    }
                    else
                    {
                        // Without fractions this bottom-aligns the glyph: nAla 24 and height 16
                        // give Y = top + 8; with fractions the divisor of 2 centres it on the
                        // baseline instead.
                        MÄRK.m_ptPositsioon.Y = nY + (nAla - MÄRK.m_cSuurus.Height / nKordaja);
                    }
                    // Märgise laius
                    nX += MÄRK.m_cSuurus.Width;
                }
                else if (ELEMENT.GetType() == typeof(VELENTER))
                {
                    VELENTER KOHT = ELEMENT as VELENTER;
                    // Kohamärgise positsioon
                    KOHT.m_ptPositsioon.X = nX;
                    // The placeholder follows the same rule as an ordinary character,
                    // bottom-aligned or centred on the fraction baseline.
                    KOHT.m_ptPositsioon.Y = nY + (nAla - KOHT.m_cSuurus.Height / nKordaja);
                    // Märgise laius
                    nX += KOHT.m_cSuurus.Width;
                }
                else if (ELEMENT.GetType() == typeof(VELASTE))
                {
                    VELASTE ASTE = ELEMENT as VELASTE;
                    // Elemendi positsioon
                    ASTE.m_ptPositsioon.X = nX;
                    // Composites are placed by their baseline, not their height: with nKordaja 1
                    // the baseline lands on the row bottom, with 2 the point half a baseline below
                    // their top lands on the fraction baseline. The position is set before the
                    // child's Reasta runs, since that call lays out the child's contents.
                    ASTE.m_ptPositsioon.Y = nY + (nAla - ASTE.m_nBaasJoon / nKordaja);
                    // Elemendi suuruse seadmine
                    ASTE.Reasta(nSuum);
                    // Märgise laius
                    nX += ASTE.m_cSuurus.Width;
                }
                else if (ELEMENT.GetType() == typeof(VELJUUR))
                {
                    VELJUUR JUUR = ELEMENT as VELJUUR;
                    // Elemendi positsioon
                    JUUR.m_ptPositsioon.X = nX;
                    // Roots follow the same baseline rule and are then laid out from the position
                    // just given.
                    JUUR.m_ptPositsioon.Y = nY + (nAla - JUUR.m_nBaasJoon / nKordaja);
                    // Elemendi suuruse seadmine
                    JUUR.Reasta(nSuum);
                    // Märgise laius
                    nX += JUUR.m_cSuurus.Width;
                }
                else if (ELEMENT.GetType() == typeof(VELMURD))
                {
                    VELMURD MURD = ELEMENT as VELMURD;
                    // Elemendi positsioon
                    MURD.m_ptPositsioon.X = nX;
                    // Fractions ignore nKordaja: each one's top is set so its own baseline sits at
                    // nAla, and because nAla is the largest fraction baseline, the fraction with
                    // that baseline starts exactly at the group's top.
                    MURD.m_ptPositsioon.Y = nY + (nAla - MURD.m_nBaasJoon);
                    // Elemendi suuruse seadmine
                    MURD.Reasta(nSuum);
                    // Märgise laius
                    nX += MURD.m_cSuurus.Width;
                }
                else if (ELEMENT.GetType() == typeof(VELRUUTJUUR))
                {
                    VELRUUTJUUR RUUTJUUR = ELEMENT as VELRUUTJUUR;
                    // Elemendi positsioon
                    RUUTJUUR.m_ptPositsioon.X = nX;
                    // Square roots use the same baseline rule as powers and roots.
                    RUUTJUUR.m_ptPositsioon.Y = nY + (nAla - RUUTJUUR.m_nBaasJoon / nKordaja);
                    // Elemendi suuruse seadmine
                    RUUTJUUR.Reasta(nSuum);
                    // Märgise laius
                    nX += RUUTJUUR.m_cSuurus.Width;
                }
                else if (ELEMENT.GetType() == typeof(VELSULG))
                {
                    VELSULG SULG = ELEMENT as VELSULG;
                    // Elemendi positsioon
                    SULG.m_ptPositsioon.X = nX;
                    // A nested group reports its full height as baseline, so without fractions its
                    // top aligns with this group's top when heights match; its own Reasta then
                    // places its children from here.
                    SULG.m_ptPositsioon.Y = nY + (nAla - SULG.m_nBaasJoon / nKordaja);
                    // Elemendi suuruse seadmine
                    SULG.Reasta(nSuum);
                    // Märgise laius
                    nX += SULG.m_cSuurus.Width;
                }

            }
        }

        /////////////////////////////////////////////////////////////////////////////////////////
        // Joonistab elemendi koos sulgude, alammärkide ja kursoriga
        /////////////////////////////////////////////////////////////////////////////////////////
        public void Joonista(IntPtr hDC, ref int nElemendiLoendur, int nSuum, int n1, int n2,
            int nKursor, IntPtr hAknaRegioon)
        {
            // Muudan tausta läbipaistvaks
            WIN32.SetBkMode(hDC, WIN32.BkMode.TRANSPARENT);
            // Sulu märgi värv
            WIN32.SetTextColor(hDC, System.Drawing.ColorTranslator.ToWin32(Color.FromArgb(0, 0, 200)));
            // Joonistan sulu
            Graphics GRAFIKA = Graphics.FromHdc(hDC);	// Joonistusalast grafiline objekt
            // The bracket font size follows the group's full height, converted from pixels to
            // points as in sizing, so the drawn glyph matches the width measured there.
            float GR_EM_SIZE = this.m_cSuurus.Height * 72 / GRAFIKA.DpiX;	// Sulu kirjasti suurus
            // The Graphics is only needed for DpiX and is disposed at once, before raw GDI calls
            // draw on the same hDC.
            GRAFIKA.Dispose();
            // Font(string, float) measures its size in points, so FOONT.Size below is the point
            // size computed above.
            Font FOONT = new Font("Arial", GR_EM_SIZE);	// Avaneva sulu kirjasti pealiskiht
            IntPtr hFONT = FOONT.ToHfont();	// Avaneva sulu teegi poolne kirjasti pealiskiht
            // The previous font is kept to restore the context; the background mode and text
            // colour set above remain in effect on the hDC after this method returns.
            IntPtr hOLD_FONT = WIN32.SelectObject(hDC, hFONT);	// Sulu kirjasti pealiskihi seadmine
            FontFamily PEREKOND = new FontFamily("Arial");
            float DESCENT = PEREKOND.GetCellDescent(FontStyle.Regular);
            // Cell descent in design units times the size over the em height gives the descent in
            // the font's size units; both glyphs are drawn that much above the group's top.
            float DESCENT_PXL = (FOONT.Size * DESCENT / PEREKOND.GetEmHeight(FontStyle.Regular));
            // Joonistan avaneva sulu märgi
            WIN32.TextOut(hDC, this.m_ptPositsioon.X, (int)(this.m_ptPositsioon.Y - DESCENT_PXL), "(", 1);
            // Joonistan sulgeva sulu märgi
            WIN32.TextOut(hDC, this.m_ptPositsioon.X + this.m_cSuurus.Width - m_nSulgLaius, (int)(this.m_ptPositsioon.Y - DESCENT_PXL), ")", 1);
            // Vabastan sulu kirjasti
            WIN32.SelectObject(hDC, hOLD_FONT);
            // The bracket font is selected out before it is deleted, the same order as in the
            // sizing code.
            WIN32.DeleteObject(hFONT);
            // Alammärkide loendur ja joonistamine
            for (int nI = 0; nI < m_arrELEMENT1.Count; nI++)
            {
                // Children are numbered in drawing order, one number each, with a composite
                // child's descendants numbered right after it; the selection range and nKursor
                // refer to these numbers.
                VELEMENT ELEMENT = m_arrELEMENT1[nI];
                // Alammärkide taustavärviga märkimise indikaator
                bool bLAHTER_VALITUD = false;
                // Kontrollin, kas alammärk jääb valitavasse regiooni
                if (nElemendiLoendur >= n1 && nElemendiLoendur < n2)
                {
                    // Half-open range: with n1 3 and n2 5, numbers 3 and 4 are highlighted and 5
                    // is not; n1 equal to n2 highlights nothing.
                    bLAHTER_VALITUD = true;
                }
                // Alammärgi joonistamine
                if (ELEMENT.GetType() == typeof(VELMÄRK))
                {
                    VELMÄRK JÄRGMINE_MÄRK = ELEMENT as VELMÄRK;
                    // Only characters and placeholders are painted directly; composite children
                    // paint themselves in the recursive calls after the counter moves on.
                    JÄRGMINE_MÄRK.Joonista(hDC, bLAHTER_VALITUD, nSuum, hAknaRegioon);
                }
                else if (ELEMENT.GetType() == typeof(VELENTER))
                {
                    VELENTER KOHT = ELEMENT as VELENTER;
                    // The placeholder gets only the selection flag, no zoom or clipping region.
                    KOHT.Joonista(hDC, bLAHTER_VALITUD);
                }
                // Kursori joonistamine
                if (nElemendiLoendur == nKursor)
                {
                    // Teeb kursori alammärgi vasakule servale
                    Point ptTIPP = new Point(ELEMENT.m_ptPositsioon.X, ELEMENT.m_ptPositsioon.Y);
                    // The cursor is a two-pixel-wide dark bar at the left edge of the child
                    // holding the cursor number, as tall as that child; for a composite child it
                    // stands at the composite's left edge.
                    IntPtr hPEN = WIN32.CreatePen(WIN32.PenStyle.PS_SOLID, 1, (uint)ColorTranslator.ToWin32(Color.FromArgb(32, 32, 32)));
                    IntPtr hTMP_PEN = WIN32.SelectObject(hDC, hPEN);
                    WIN32.MoveToEx(hDC, ptTIPP.X, ptTIPP.Y, IntPtr.Zero);
                    WIN32.LineTo(hDC, ptTIPP.X, ptTIPP.Y + ELEMENT.m_cSuurus.Height);
                    WIN32.MoveToEx(hDC, ptTIPP.X + 1, ptTIPP.Y, IntPtr.Zero);
                    WIN32.LineTo(hDC, ptTIPP.X + 1, ptTIPP.Y + ELEMENT.m_cSuurus.Height);
                    // The previous pen is selected back before the created pen is deleted, the
                    // same ownership rule as for the fonts.
                    WIN32.SelectObject(hDC, hTMP_PEN);
                    WIN32.DeleteObject(hPEN);
                }
                // Indeksi suurendamine
                nElemendiLoendur++;
                // Joonistamine
                if (ELEMENT.GetType() == typeof(VELASTE))
                {
                    VELASTE ASTE = ELEMENT as VELASTE;
                    // The recursive call continues the shared counter, so on return it points past
                    // this child's whole subtree and the next sibling gets the next free number.
                    ASTE.Joonista(hDC, ref nElemendiLoendur, nSuum, n1, n2, nKursor,
                        hAknaRegioon);
                }
                else if (ELEMENT.GetType() == typeof(VELJUUR))
                {
                    VELJUUR JUUR = ELEMENT as VELJUUR;
                    JUUR.Joonista(hDC, ref nElemendiLoendur, nSuum, n1, n2, nKursor,
                        hAknaRegioon);
                }
                else if (ELEMENT.GetType() == typeof(VELMURD))
                {
                    VELMURD MURD = ELEMENT as VELMURD;
                    MURD.Joonista(hDC, ref nElemendiLoendur, nSuum, n1, n2, nKursor,
                        hAknaRegioon);
                }
                else if (ELEMENT.GetType() == typeof(VELRUUTJUUR))
                {
                    VELRUUTJUUR RUUTJUUR = ELEMENT as VELRUUTJUUR;
                    RUUTJUUR.Joonista(hDC, ref nElemendiLoendur, nSuum, n1, n2, nKursor,
                        hAknaRegioon);
                }
                else if (ELEMENT.GetType() == typeof(VELSULG))
                {
                    VELSULG SULG = ELEMENT as VELSULG;
                    SULG.Joonista(hDC, ref nElemendiLoendur, nSuum, n1, n2, nKursor,
                        hAknaRegioon);
                }
            }
        }

        /////////////////////////////////////////////////////////////////////////////////////////
        // Lisab elemendi
        /////////////////////////////////////////////////////////////////////////////////////////
        public bool LisaElement(VELEMENT UusElement, ref int nElemendiLoendur, int nSuum,
            ref int nKursor, ref int nShiftKursor)
        {
            // Alammärkide loendur
            for (int nI = 0; nI < m_arrELEMENT1.Count; nI++)
            {
                // Uses the numbering of Joonista: the child whose number equals nKursor is the one
                // the new element is placed in front of.
                VELEMENT ELEMENT = m_arrELEMENT1[nI];
                // At the match, the new element takes a clone of the cursor child's m_KIRI so it
                // inherits that child's formatting, is sized if it is a character or placeholder,
                // and is inserted before that child. The Count == 1 test runs before the insert,
                // so it is true only when the list held a single element. Composite elements are
                // inserted unsized.
                if (nElemendiLoendur == nKursor)
                {
                    // Kloonin olemasoleva lipiku
                    UusElement.m_KIRI = (VKIRI)ELEMENT.m_KIRI.Clone();
                    // Arvutan suuruse
                    if (UusElement.GetType() == typeof(VELMÄRK))
                    {
                        (UusElement as VELMÄRK).ArvutaSuurus(nSuum);
                    }
                    else if (UusElement.GetType() == typeof(VELENTER))
                    {
                        (UusElement as VELENTER).ArvutaSuurus(nSuum,
                            (m_arrELEMENT1.Count == 1) ? true : false);
                    }
                    // Lisab elemendi
                    m_arrELEMENT1.Insert(nI, UusElement);
                    // Suurendab kursorit
                    nKursor++;
                    // The child the cursor was on now has a number one higher, so incrementing
                    // nKursor keeps the cursor on it: cursor 4 becomes 5, and nShiftKursor ends
                    // equal to it.
                    nShiftKursor = nKursor;
                    // Lisamise õnnestumine
                    return true;
                }
                // Indeksi suurendamine
                nElemendiLoendur++;
                // Lisamine
                if (ELEMENT.GetType() == typeof(VELASTE))
                {
                    VELASTE ASTE = ELEMENT as VELASTE;
                    // Descends into the composite; true ends the whole search, otherwise the
                    // counter returns advanced past that subtree and the scan continues with the
                    // next sibling.
                    if (ASTE.LisaElement(UusElement, ref nElemendiLoendur, nSuum, ref nKursor,
                        ref nShiftKursor))
                    {
                        // Lisamise õnnestumine
                        return true;
                    }
                }
                else if (ELEMENT.GetType() == typeof(VELJUUR))
                {
                    VELJUUR JUUR = ELEMENT as VELJUUR;
                    // The same descent into a root; the search stops at the first level that
                    // reaches the cursor number.
                    if (JUUR.LisaElement(UusElement, ref nElemendiLoendur, nSuum, ref nKursor,
                        ref nShiftKursor))
                    {
                        // Lisamise õnnestumine
                        return true;
                    }
                }
                else if (ELEMENT.GetType() == typeof(VELMURD))
                {
                    VELMURD MURD = ELEMENT as VELMURD;
                    if (MURD.LisaElement(UusElement, ref nElemendiLoendur, nSuum, ref nKursor,
                        ref nShiftKursor))
                    {
                        // Lisamise õnnestumine
                        return true;
                    }
                }
                else if (ELEMENT.GetType() == typeof(VELRUUTJUUR))
                {
                    VELRUUTJUUR RUUTJUUR = ELEMENT as VELRUUTJUUR;
                    if (RUUTJUUR.LisaElement(UusElement, ref nElemendiLoendur, nSuum, ref nKursor,
                        ref nShiftKursor))
                    {
                        // Lisamise õnnestumine
                        return true;
                    }
                }
                else if (ELEMENT.GetType() == typeof(VELSULG))
                {
                    VELSULG SULG = ELEMENT as VELSULG;
                    // A nested group runs this same method on its own list, so the insert can
                    // happen at any depth.
                    if (SULG.LisaElement(UusElement, ref nElemendiLoendur, nSuum, ref nKursor, ref nShiftKursor))
                    {
                        // Lisamise õnnestumine
                        return true;
                    }
                }
            }
            // Lisamise ebaõnnestumine
            return false;
        }

        /////////////////////////////////////////////////////////////////////////////////////////
        // Loendab alammärgid kursori suurima väärtuse jaoks
        /////////////////////////////////////////////////////////////////////////////////////////
        public void TooMaksKursor(ref int nElemendiLoendur)
        {
            // Alammärkide loendur
            for (int nI = 0; nI < m_arrELEMENT1.Count; nI++)
            {
                // Unlike the other walks, a composite's subtree is counted before its own number
                // is added; the counter still grows by one per child plus whatever each composite
                // child's own TooMaksKursor adds.
                VELEMENT ELEMENT = m_arrELEMENT1[nI];
                // Alammärkide loendamine
                if (ELEMENT.GetType() == typeof(VELASTE))
                {
                    VELASTE ASTE = ELEMENT as VELASTE;
                    // Nested elements add their own counts through the same ref counter before
                    // this child's number is added.
                    ASTE.TooMaksKursor(ref nElemendiLoendur);
                }
                else if (ELEMENT.GetType() == typeof(VELJUUR))
                {
                    VELJUUR JUUR = ELEMENT as VELJUUR;
                    JUUR.TooMaksKursor(ref nElemendiLoendur);
                }
                else if (ELEMENT.GetType() == typeof(VELMURD))
                {
                    VELMURD MURD = ELEMENT as VELMURD;
                    MURD.TooMaksKursor(ref nElemendiLoendur);
                }
                else if (ELEMENT.GetType() == typeof(VELRUUTJUUR))
                {
                    VELRUUTJUUR RUUTJUUR = ELEMENT as VELRUUTJUUR;
                    RUUTJUUR.TooMaksKursor(ref nElemendiLoendur);
                }
                else if (ELEMENT.GetType() == typeof(VELSULG))
                {
                    VELSULG SULG = ELEMENT as VELSULG;
                    SULG.TooMaksKursor(ref nElemendiLoendur);
                }
                // Indeksi suurendamine
                nElemendiLoendur++;
            }
        }

        /////////////////////////////////////////////////////////////////////////////////////////
        // Otsib kursori asendi punkti järgi ja paigutab kursori
        /////////////////////////////////////////////////////////////////////////////////////////
        public bool TooKursorPunktist(ref int nElemendiLoendur, Point ptPunkt, ref int nKursor)
        {
            // Alammärkide loendur
            for (int nI = 0; nI < m_arrELEMENT1.Count; nI++)
            {
                // Hit test over the same numbering; only characters and placeholders are tested by
                // their own box, composites are searched through their contents.
                VELEMENT ELEMENT = m_arrELEMENT1[nI];
                // Kas kursori asendi fikseerimine või alammärkide läbivaatus
                if ((ELEMENT.GetType() == typeof(VELMÄRK) || ELEMENT.GetType() == typeof(VELENTER)))
                {
                    Rectangle rtKAST = new Rectangle(ELEMENT.m_ptPositsioon, ELEMENT.m_cSuurus);
                    // Rectangle.Contains includes the left and top edges but not the right and
                    // bottom ones: a character at X 10 that is 8 px wide covers x 10 to 17, and x
                    // 18 belongs to a neighbour starting there.
                    if (rtKAST.Contains(ptPunkt))
                    {
                        // The cursor takes this child's number before the counter moves on, so
                        // clicking a character puts the cursor on it.
                        nKursor = nElemendiLoendur;
                        return true;
                    }
                }
                // Indeksi suurendamine
                nElemendiLoendur++;
                // Alammärkide läbivaatus
                if (ELEMENT.GetType() == typeof(VELASTE))
                {
                    VELASTE ASTE = ELEMENT as VELASTE;
                    // When the point lies in none of a composite's characters, the counter comes
                    // back past that subtree and the search goes on with the next sibling.
                    if (ASTE.TooKursorPunktist(ref nElemendiLoendur, ptPunkt, ref nKursor))
                    {
                        return true;
                    }
                }
                else if (ELEMENT.GetType() == typeof(VELJUUR))
                {
                    VELJUUR JUUR = ELEMENT as VELJUUR;
                    if (JUUR.TooKursorPunktist(ref nElemendiLoendur, ptPunkt, ref nKursor))
                    {
                        return true;
                    }
                }
                else if (ELEMENT.GetType() == typeof(VELMURD))
                {
                    VELMURD MURD = ELEMENT as VELMURD;
                    if (MURD.TooKursorPunktist(ref nElemendiLoendur, ptPunkt, ref nKursor))
                    {
                        return true;
                    }
                }
                else if (ELEMENT.GetType() == typeof(VELRUUTJUUR))
                {
                    VELRUUTJUUR RUUTJUUR = ELEMENT as VELRUUTJUUR;
                    if (RUUTJUUR.TooKursorPunktist(ref nElemendiLoendur, ptPunkt, ref nKursor))
                    {
                        return true;
                    }
                }
                else if (ELEMENT.GetType() == typeof(VELSULG))
                {
                    VELSULG SULG = ELEMENT as VELSULG;
                    // A nested group repeats the same hit test on its own children.
                    if (SULG.TooKursorPunktist(ref nElemendiLoendur, ptPunkt, ref nKursor))
                    {
                        return true;
                    }
                }
            }
            // Punkt ei jäänud ühegi alammärgi peale
            return false;
        }

        /////////////////////////////////////////////////////////////////////////////////////////
        // Kustutab elemendi
        /////////////////////////////////////////////////////////////////////////////////////////
        public bool KustutaElement(ref int nElemendiLoendur, int nKursor)
        {
            // Alammärkide loendur
            for (int nI = 0; nI < m_arrELEMENT1.Count; nI++)
            {
                VELEMENT ELEMENT = m_arrELEMENT1[nI];
                // The last child is never removed at this level, which keeps the trailing
                // VELENTER; with the cursor on it, the scan moves on and the method ends up
                // returning false.
                if (nElemendiLoendur == nKursor && nI != m_arrELEMENT1.Count - 1)
                {
                    // Eemaldab elemendi, kui ta ei ole viimane element (tema tüüp ei
                    // ole ENTER)
                    this.m_arrELEMENT1.RemoveAt(nI);
                    // Removing a composite child drops its whole subtree at once; nKursor is not
                    // changed here, so its number now belongs to the element that followed.
                    return true;
                }
                // Indeksi suurendamine
                nElemendiLoendur++;
                // Kustutamine
                if (ELEMENT.GetType() == typeof(VELASTE))
                {
                    VELASTE ASTE = ELEMENT as VELASTE;
                    // Deletion inside a composite follows that element's own rules; true stops the
                    // search at every level above.
                    if (ASTE.KustutaElement(ref nElemendiLoendur, nKursor))
                    {
                        // Kustutamise õnnestumine
                        return true;
                    }
                }
                else if (ELEMENT.GetType() == typeof(VELJUUR))
                {
                    VELJUUR JUUR = ELEMENT as VELJUUR;
                    if (JUUR.KustutaElement(ref nElemendiLoendur, nKursor))
                    {
                        // Kustutamise õnnestumine
                        return true;
                    }
                }
                else if (ELEMENT.GetType() == typeof(VELMURD))
                {
                    VELMURD MURD = ELEMENT as VELMURD;
                    if (MURD.KustutaElement(ref nElemendiLoendur, nKursor))
                    {
                        // Kustutamise õnnestumine
                        return true;
                    }
                }
                else if (ELEMENT.GetType() == typeof(VELRUUTJUUR))
                {
                    VELRUUTJUUR RUUTJUUR = ELEMENT as VELRUUTJUUR;
                    if (RUUTJUUR.KustutaElement(ref nElemendiLoendur, nKursor))
                    {
                        // Kustutamise õnnestumine
                        return true;
                    }
                }
                else if (ELEMENT.GetType() == typeof(VELSULG))
                {
                    VELSULG SULG = ELEMENT as VELSULG;
                    if (SULG.KustutaElement(ref nElemendiLoendur, nKursor))
                    {
                        // Kustutamise õnnestumine
                        return true;
                    }
                }
            }
            // Teda polnud
            return false;
        }

        /////////////////////////////////////////////////////////////////////////////////////////
        // Otsib õige elemendi
        /////////////////////////////////////////////////////////////////////////////////////////
        public bool TooElement(ref int nElemendiLoendur, int nKursor, ref VELEMENT ValituElement)
        {
            // Alammärkide loendur
            for (int nI = 0; nI < m_arrELEMENT1.Count; nI++)
            {
                VELEMENT ELEMENT = m_arrELEMENT1[nI];
                // The first child whose number equals nKursor is returned; the counter is not
                // advanced for the match, and the result can be a composite as well as a character
                // or placeholder.
                if (nElemendiLoendur == nKursor)
                {
                    // Leitud õige alammärk
                    ValituElement = ELEMENT;
                    return true;
                }
                // Indeksi suurendamine
                nElemendiLoendur++;
                // Otsimine
                if (ELEMENT.GetType() == typeof(VELASTE))
                {
                    VELASTE ASTE = ELEMENT as VELASTE;
                    // When the number lies inside a composite, the recursive call fills
                    // ValituElement with the nested element instead.
                    if (ASTE.TooElement(ref nElemendiLoendur, nKursor, ref ValituElement))
                    {
                        // Leidmise õnnestumine
                        return true;
                    }
                }
                else if (ELEMENT.GetType() == typeof(VELJUUR))
                {
                    VELJUUR JUUR = ELEMENT as VELJUUR;
                    if (JUUR.TooElement(ref nElemendiLoendur, nKursor, ref ValituElement))
                    {
                        // Leidmise õnnestumine
                        return true;
                    }
                }
                else if (ELEMENT.GetType() == typeof(VELMURD))
                {
                    VELMURD MURD = ELEMENT as VELMURD;
                    if (MURD.TooElement(ref nElemendiLoendur, nKursor, ref ValituElement))
                    {
                        // Leidmise õnnestumine
                        return true;
                    }
                }
                else if (ELEMENT.GetType() == typeof(VELRUUTJUUR))
                {
                    VELRUUTJUUR RUUTJUUR = ELEMENT as VELRUUTJUUR;
                    if (RUUTJUUR.TooElement(ref nElemendiLoendur, nKursor, ref ValituElement))
                    {
                        // Leidmise õnnestumine
                        return true;
                    }
                }
                else if (ELEMENT.GetType() == typeof(VELSULG))
                {
                    VELSULG SULG = ELEMENT as VELSULG;
                    if (SULG.TooElement(ref nElemendiLoendur, nKursor, ref ValituElement))
                    {
                        // Leidmise õnnestumine
                        return true;
                    }
                }
            }
            // Teda polnud
            return false;
        }

        /////////////////////////////////////////////////////////////////////////////////////////
        // Vormindab kirja
        /////////////////////////////////////////////////////////////////////////////////////////
        public void VormindaElement(ref int nElemendiLoendur, int n1, int n2, VVORMING
            vorming)
        {
            // Alammärkide loendur
            for (int nI = 0; nI < m_arrELEMENT1.Count; nI++)
            {
                // Every child whose number lies in [n1, n2) is changed; a composite in range is
                // changed itself, and its descendants are tested against the same range by their
                // own numbers in the recursive call.
                VELEMENT ELEMENT = m_arrELEMENT1[nI];
                // Kontrollin, kas alammärk jääb valitavasse regiooni.
                if (nElemendiLoendur >= n1 && nElemendiLoendur < n2)
                {
                    // Vormindan lahtri kirja vastavalt vormingu tüübile
                    switch (vorming.m_TÜÜP)
                    {
                        case VVORMING.VTÜÜP.Kirjatüüp:
                            // m_oVäärtus is read through ToString in every case except Kiri, so
                            // any object works as long as its text is what that case expects.
                            ELEMENT.m_KIRI.m_strKirjatüüp = vorming.m_oVäärtus.ToString();
                            break;

                        case VVORMING.VTÜÜP.Suurus:
                            // Int32.Parse throws FormatException on text that is not a whole
                            // number; elements earlier in the range have already been changed by
                            // then.
                            ELEMENT.m_KIRI.m_nSuurus = Int32.Parse(vorming.m_oVäärtus.ToString());
                            break;

                        case VVORMING.VTÜÜP.Paks:
                            // Boolean.Parse accepts "True" or "False" in any letter case with
                            // surrounding white space and throws FormatException for any other
                            // text.
                            ELEMENT.m_KIRI.m_bPaks = Boolean.Parse(vorming.m_oVäärtus.ToString());
                            break;

                        case VVORMING.VTÜÜP.Kaldkiri:
                            ELEMENT.m_KIRI.m_bKaldkiri = Boolean.Parse(vorming.m_oVäärtus.ToString());
                            break;

                        case VVORMING.VTÜÜP.Allakriipsutama:
                            ELEMENT.m_KIRI.m_bAllakriipsutatud = Boolean.Parse(vorming.m_oVäärtus.ToString());
                            break;

                        case VVORMING.VTÜÜP.Läbikriipsutama:
                            ELEMENT.m_KIRI.m_bLäbikriipsutatud = Boolean.Parse(vorming.m_oVäärtus.ToString());
                            break;

                        case VVORMING.VTÜÜP.Ülaindeks:
                            // Turning superscript on clears subscript; turning it off leaves
                            // subscript as it was.
                            ELEMENT.m_KIRI.m_bÜlaindeks = Boolean.Parse(vorming.m_oVäärtus.ToString());
                            // Ei saa olla samaaegselt nii alaindeks ja ülaindeks
                            if (ELEMENT.m_KIRI.m_bÜlaindeks == true)
                            {
                                ELEMENT.m_KIRI.m_bAlaindeks = false;
                            }
                            break;

                        case VVORMING.VTÜÜP.Alaindeks:
                            // The same exclusion in the other direction: setting subscript clears
                            // superscript.
                            ELEMENT.m_KIRI.m_bAlaindeks = Boolean.Parse(vorming.m_oVäärtus.ToString());
                            // Ei saa olla samaaegselt nii alaindeks ja ülaindeks
                            if (ELEMENT.m_KIRI.m_bAlaindeks == true)
                            {
                                ELEMENT.m_KIRI.m_bÜlaindeks = false;
                            }
                            break;

                        case VVORMING.VTÜÜP.Kirjavärv:
                            // The value is read as a Win32 COLORREF integer, the form
                            // ColorTranslator.ToWin32 produces elsewhere in this class; for
                            // example 255 gives red.
                            ELEMENT.m_KIRI.m_clKirjavärv = ColorTranslator.FromWin32(Int32.Parse
                                (vorming.m_oVäärtus.ToString()));
                            break;

                        case VVORMING.VTÜÜP.Kiri:
                            // A value that is not an ELEMENTKIRI reaches Säti as null through the
                            // as cast.
                            ELEMENT.m_KIRI.Säti(vorming.m_oVäärtus as ELEMENTKIRI);
                            break;
                    }
                }
                // Indeksi suurendamine
                nElemendiLoendur++;
                // Vormindamine
                if (ELEMENT.GetType() == typeof(VELASTE))
                {
                    VELASTE ASTE = ELEMENT as VELASTE;
                    // Formatting continues inside composites with the same range and counter, so a
                    // selection can cover part of a nested element.
                    ASTE.VormindaElement(ref nElemendiLoendur, n1, n2, vorming);
                }
                else if (ELEMENT.GetType() == typeof(VELJUUR))
                {
                    VELJUUR JUUR = ELEMENT as VELJUUR;
                    JUUR.VormindaElement(ref nElemendiLoendur, n1, n2, vorming);
                }
                else if (ELEMENT.GetType() == typeof(VELMURD))
                {
                    VELMURD MURD = ELEMENT as VELMURD;
                    MURD.VormindaElement(ref nElemendiLoendur, n1, n2, vorming);
                }
                else if (ELEMENT.GetType() == typeof(VELRUUTJUUR))
                {
                    VELRUUTJUUR RUUTJUUR = ELEMENT as VELRUUTJUUR;
                    RUUTJUUR.VormindaElement(ref nElemendiLoendur, n1, n2, vorming);
                }
                else if (ELEMENT.GetType() == typeof(VELSULG))
                {
                    VELSULG SULG = ELEMENT as VELSULG;
                    SULG.VormindaElement(ref nElemendiLoendur, n1, n2, vorming);
                }
            }
        }

        /////////////////////////////////////////////////////////////////////////////////////////
        // Lisab sümboli
        /////////////////////////////////////////////////////////////////////////////////////////
        public bool LisaSümbolid(string strSümbolid, string[] arrKirjatüübid, ref int
            nElemendiLoendur, int nSuum, ref int nKursor, ref int nShiftKursor)
        {
            // Alammärkide loendur
            for (int nI = 0; nI < m_arrELEMENT1.Count; nI++)
            {
                // Same numbering and stopping rule as LisaElement, but one character element is
                // inserted for each symbol in strSümbolid.
                VELEMENT ELEMENT = m_arrELEMENT1[nI];
                // All inserted characters clone the m_KIRI of the child that held the cursor, then
                // take the font name at the same index in arrKirjatüübid, which needs at least one
                // entry per symbol. An empty strSümbolid inserts nothing yet still returns true.
                if (nElemendiLoendur == nKursor)
                {
                    // Lisab sümbolid
                    for (int nJ = 0; nJ < strSümbolid.Length; nJ++)
                    {
                        // Teen märgise
                        VELMÄRK MÄRK = new VELMÄRK();
                        // Kloonin olemasoleva lipiku
                        MÄRK.m_KIRI = (VKIRI)ELEMENT.m_KIRI.Clone();
                        // Muudan kirjatüüpi vastavalt valikule
                        MÄRK.m_KIRI.m_strKirjatüüp = arrKirjatüübid[nJ];
                        // Sümboli paneb
                        MÄRK.m_sMärk = strSümbolid[nJ];
                        // Arvutab suuruse
                        MÄRK.ArvutaSuurus(nSuum);
                        // Lisab elemendi elementide nimekirja
                        this.m_arrELEMENT1.Insert(nI + nJ, MÄRK);
                        // Suurendab kursorit
                        nKursor++;
                        // Each symbol goes at nI + nJ, so "ab" with the cursor child at index 2
                        // puts 'a' at 2, 'b' at 3 and the cursor child at 4; nKursor rises by the
                        // symbol count and stays on that child, with nShiftKursor equal to it.
                        nShiftKursor = nKursor;
                    }
                    // Lisamise õnnestumine
                    return true;
                }
                // Indeksi suurendamine
                nElemendiLoendur++;
                // Lisamine
                if (ELEMENT.GetType() == typeof(VELASTE))
                {
                    VELASTE ASTE = ELEMENT as VELASTE;
                    // Typing inside a composite is handled by that element's own LisaSümbolid,
                    // sharing the counter and cursor references.
                    if (ASTE.LisaSümbolid(strSümbolid, arrKirjatüübid, ref nElemendiLoendur, nSuum, ref nKursor, ref nShiftKursor))
                    {
                        // Lisamise õnnestumine
                        return true;
                    }
                }
                else if (ELEMENT.GetType() == typeof(VELJUUR))
                {
                    VELJUUR JUUR = ELEMENT as VELJUUR;
                    if (JUUR.LisaSümbolid(strSümbolid, arrKirjatüübid, ref nElemendiLoendur, nSuum, ref nKursor, ref nShiftKursor))
                    {
                        // Lisamise õnnestumine
                        return true;
                    }
                }
                else if (ELEMENT.GetType() == typeof(VELMURD))
                {
                    VELMURD MURD = ELEMENT as VELMURD;
                    if (MURD.LisaSümbolid(strSümbolid, arrKirjatüübid, ref nElemendiLoendur, nSuum, ref nKursor, ref nShiftKursor))
                    {
                        // Lisamise õnnestumine
                        return true;
                    }
                }
                else if (ELEMENT.GetType() == typeof(VELRUUTJUUR))
                {
                    VELRUUTJUUR RUUTJUUR = ELEMENT as VELRUUTJUUR;
                    if (RUUTJUUR.LisaSümbolid(strSümbolid, arrKirjatüübid, ref nElemendiLoendur, nSuum, ref nKursor, ref nShiftKursor))
                    {
                        // Lisamise õnnestumine
                        return true;
                    }
                }
                else if (ELEMENT.GetType() == typeof(VELSULG))
                {
                    VELSULG SULG = ELEMENT as VELSULG;
                    if (SULG.LisaSümbolid(strSümbolid, arrKirjatüübid, ref nElemendiLoendur, nSuum, ref nKursor, ref nShiftKursor))
                    {
                        // Lisamise õnnestumine
                        return true;
                    }
                }
            }
            // Lisamise ebaõnnestumine
            return false;
        }

        /////////////////////////////////////////////////////////////////////////////////////////
        // Tagastab sisu tekstina
        /////////////////////////////////////////////////////////////////////////////////////////
        public string TooSisu(ref int nElementIndeks)
        {
            // Element
            string strINDEX = "";
            // Five-digit zero-padded element number, e.g. 7 becomes "00007"; a number of six or
            // more digits makes the pad count negative and the string constructor throws
            // ArgumentOutOfRangeException.
            strINDEX = new string('0', 5 - nElementIndeks.ToString().Length)
                + nElementIndeks.ToString();
            // The shared counter advances before any child is written, so elements written after
            // this one, nested ones included, receive later numbers.
            nElementIndeks++;
            // Teen sisu aluse
            string strPALABAS = strINDEX;
            // Elemendi alguse tunnus
            strPALABAS += ERA.g_strEL1a;
            // Elemendi identifikaator
            strPALABAS += strINDEX;
            // Alamelementide lisamine
            for (int nI = 0; nI < m_arrELEMENT1.Count; nI++)
            {
                // Record layout: number, start marker, number again, then per child the VEL
                // marker, a one-digit type code, the child's data and the VV marker, and at the
                // end the end marker and the number. SätiSisust finds the end by the end marker
                // followed by this same number.
                VELEMENT ELEMENT = m_arrELEMENT1[nI];
                // Kontrolli järgmise elemendi tüüpi ja loo kontekstis õige teisendus
                if (ELEMENT.GetType() == typeof(VELMÄRK))
                {
                    VELMÄRK MÄRK = ELEMENT as VELMÄRK;
                    // Valemi tüübi lisamine
                    strPALABAS += ERA.g_strVEL;
                    // Type code 1 is a character; the codes 1 to 7 follow the branch order here,
                    // and SätiSisust tests the same digits.
                    strPALABAS += "1";
                    // Märgi lisamine
                    int nMÄRK = (ELEMENT as VELMÄRK).m_sMärk;
                    // The character's UTF-16 code as five digits: '+' is 43 and is written
                    // "00043"; a char never exceeds 65535, so five digits are always enough.
                    string strINDEX_t = new string('0', 5 - nMÄRK.ToString().Length) +
                        nMÄRK.ToString();
                    // The code sits directly after the type digit, where SätiSisust reads it back
                    // with Substring(nI + 2, 5).
                    strPALABAS += strINDEX_t;
                    // Kirja lisamine
                    strPALABAS += MÄRK.m_KIRI.TooSõne();
                    // Pakendi lõpetamine valemi kohta
                    strPALABAS += ERA.g_strVV;
                }
                else if (ELEMENT.GetType() == typeof(VELENTER))
                {
                    VELENTER ENTER = ELEMENT as VELENTER;
                    // Valemi tüübi lisamine
                    strPALABAS += ERA.g_strVEL;
                    // A placeholder carries only its formatting text, with no character code.
                    strPALABAS += "2";
                    // Kirja lisamine
                    strPALABAS += ENTER.m_KIRI.TooSõne();
                    // Pakendi lõpetamine valemi kohta
                    strPALABAS += ERA.g_strVV;
                }
                else if (ELEMENT.GetType() == typeof(VELASTE))
                {
                    VELASTE ASTE = ELEMENT as VELASTE;
                    // Valemi tüübi lisamine
                    strPALABAS += ERA.g_strVEL;
                    // Composites write their header and then their whole nested record right after
                    // the VV marker; SätiSisust relies on that record starting directly after the
                    // VV character.
                    strPALABAS += "3";
                    // Kirja lisamine
                    strPALABAS += ASTE.m_KIRI.TooSõne();
                    // Pakendi lõpetamine valemi kohta
                    strPALABAS += ERA.g_strVV;
                    // Alamelemendi sisu
                    strPALABAS += ASTE.TooSisu(ref nElementIndeks);
                }
                else if (ELEMENT.GetType() == typeof(VELJUUR))
                {
                    VELJUUR JUUR = ELEMENT as VELJUUR;
                    // Valemi tüübi lisamine
                    strPALABAS += ERA.g_strVEL;
                    strPALABAS += "4";
                    // Kirja lisamine
                    strPALABAS += JUUR.m_KIRI.TooSõne();
                    // Pakendi lõpetamine valemi kohta
                    strPALABAS += ERA.g_strVV;
                    // Alamelemendi sisu
                    strPALABAS += JUUR.TooSisu(ref nElementIndeks);
                }
                else if (ELEMENT.GetType() == typeof(VELMURD))
                {
                    VELMURD MURD = ELEMENT as VELMURD;
                    // Valemi tüübi lisamine
                    strPALABAS += ERA.g_strVEL;
                    strPALABAS += "5";
                    // Kirja lisamine
                    strPALABAS += MURD.m_KIRI.TooSõne();
                    // Pakendi lõpetamine valemi kohta
                    strPALABAS += ERA.g_strVV;
                    // Alamelemendi sisu
                    strPALABAS += MURD.TooSisu(ref nElementIndeks);
                }
                else if (ELEMENT.GetType() == typeof(VELRUUTJUUR))
                {
                    VELRUUTJUUR RUUTJUUR = ELEMENT as VELRUUTJUUR;
                    // Valemi tüübi lisamine
                    strPALABAS += ERA.g_strVEL;
                    strPALABAS += "6";
                    // Kirja lisamine
                    strPALABAS += RUUTJUUR.m_KIRI.TooSõne();
                    // Pakendi lõpetamine valemi kohta
                    strPALABAS += ERA.g_strVV;
                    // Alamelemendi sisu
                    strPALABAS += RUUTJUUR.TooSisu(ref nElementIndeks);
                }
                else if (ELEMENT.GetType() == typeof(VELSULG))
                {
                    VELSULG SULG = ELEMENT as VELSULG;
                    // Valemi tüübi lisamine
                    strPALABAS += ERA.g_strVEL;
                    // A nested group writes its record through this same method, continuing the
                    // shared element number.
                    strPALABAS += "7";
                    // Kirja lisamine
                    strPALABAS += SULG.m_KIRI.TooSõne();
                    // Pakendi lõpetamine valemi kohta
                    strPALABAS += ERA.g_strVV;
                    // Alamelemendi sisu
                    strPALABAS += SULG.TooSisu(ref nElementIndeks);
                }
            }
            // Elemendi lõpu tunnus
            strPALABAS += ERA.g_strEL1l;
            // Elemendi identifikaator
            strPALABAS += strINDEX;
            // Tagastab tulemuse
            return strPALABAS;
        }

        /////////////////////////////////////////////////////////////////////////////////////////
        // Seab sisu teksti järgi
        /////////////////////////////////////////////////////////////////////////////////////////
        public void SätiSisust(string strElemendid, ref int nIndeks, int nSuum)
        {
            // Loendur hüpe
            nIndeks++;
            // Elemendi identifikaator
            string INDEKSS = strElemendid.Substring(nIndeks, 5);
            // Expects nIndeks one character before the element number, which for a nested record
            // is the parent's VV character; after the step the five characters read are the
            // number, and nIndeks then moves on to the start marker.
            nIndeks = nIndeks + 5;
            // Tühjendan loendi
            m_arrELEMENT1.Clear();
            // Clearing drops the VELENTER the constructor added, so the list holds exactly the
            // children read from the text. The flag turns 1 once this element's start marker is
            // seen, and child headers are read only after that.
            int nTSÜKKEL_ALUS = 0;
            // Teksti läbivaatamine
            for (int nI = nIndeks; nI < strElemendid.Length; nI++)
            {
                // Kontrollib, kas käesolev positsioon on elemendi algus või lõpp
                // Elemendi algus
                if (strElemendid[nI] == ERA.g_strEL1a[0] && strElemendid.Substring(nI + 1, 5)
                    == INDEKSS)
                {
                    // Only the first character of each marker is compared, followed by the
                    // five-character number, so only the start and end belonging to this element
                    // match, not those of a nested one.
                    nTSÜKKEL_ALUS = 1;
                }
                // Elemendi lõpp
                else if (strElemendid[nI] == ERA.g_strEL1l[0] && strElemendid.Substring(nI +
                    1, 5) == INDEKSS)
                {
                    // At the end marker nIndeks is left on the first character of the trailing
                    // number, and the caller's loop resumes from there.
                    nI++;
                    nIndeks = nI;
                    return;
                }
                // Alamelementide lugemine
                if (nTSÜKKEL_ALUS == 1 && strElemendid[nI] == ERA.g_strVEL[0])
                {
                    // nI is on the VEL character, and nI + 1 holds the type code written by
                    // TooSisu.
                    int nELEMENT;
                    // VELMÄRK
                    if (strElemendid[nI + 1] == '1')
                    {
                        VELMÄRK MÄRK = new VELMÄRK();
                        // Five digits after the type code are the character code, e.g. "00043"
                        // gives '+'; Int32.Parse throws FormatException if they are not digits.
                        MÄRK.m_sMärk = (char)Int32.Parse(strElemendid.Substring(nI + 2, 5));
                        // IndexOf(char, nI) finds the first VV character at or after nI; if there
                        // is none it returns -1 and the Substring below throws.
                        nELEMENT = strElemendid.IndexOf(ERA.g_strVV[0], nI);
                        // The formatting text runs from after the five-digit code up to the VV
                        // character.
                        string strTEKST_t = strElemendid.Substring(nI + 7, nELEMENT - (nI + 7));
                        MÄRK.m_KIRI = new VKIRI();
                        // No size is computed while reading; ArvutaTekstigaSuurus with measuring
                        // on has to run before layout or drawing.
                        MÄRK.m_KIRI.SätiSõnest(strTEKST_t);
                        m_arrELEMENT1.Add(MÄRK);
                    }
                    // VELENTER
                    else if (strElemendid[nI + 1] == '2')
                    {
                        VELENTER ENTER = new VELENTER();
                        nELEMENT = strElemendid.IndexOf(ERA.g_strVV[0], nI);
                        // Placeholders carry no character code, so their formatting text starts
                        // right after the type code at nI + 2.
                        string strTEKST_t = strElemendid.Substring(nI + 2, nELEMENT - (nI + 2));
                        ENTER.m_KIRI = new VKIRI();
                        ENTER.m_KIRI.SätiSõnest(strTEKST_t);
                        m_arrELEMENT1.Add(ENTER);
                    }
                    // VELASTE
                    else if (strElemendid[nI + 1] == '3')
                    {
                        VELASTE ASTE = new VELASTE(nSuum);
                        nELEMENT = strElemendid.IndexOf(ERA.g_strVV[0], nI);
                        string strTEKST_t = strElemendid.Substring(nI + 2, nELEMENT - (nI + 2));
                        ASTE.m_KIRI = new VKIRI();
                        ASTE.m_KIRI.SätiSõnest(strTEKST_t);
                        // Alamelemendi sisu lugemine
                        nI = nELEMENT;
                        // The nested reader starts on the VV character, steps past it to the
                        // nested number and returns with nI at its own trailing number, so this
                        // loop resumes after the whole nested record.
                        ASTE.SätiSisust(strElemendid, ref nI, nSuum);
                        m_arrELEMENT1.Add(ASTE);
                    }
                    // VELJUUR
                    else if (strElemendid[nI + 1] == '4')
                    {
                        VELJUUR JUUR = new VELJUUR(nSuum);
                        nELEMENT = strElemendid.IndexOf(ERA.g_strVV[0], nI);
                        string strTEKST_t = strElemendid.Substring(nI + 2, nELEMENT - (nI + 2));
                        JUUR.m_KIRI = new VKIRI();
                        JUUR.m_KIRI.SätiSõnest(strTEKST_t);
                        // Alamelemendi sisu lugemine
                        nI = nELEMENT;
                        JUUR.SätiSisust(strElemendid, ref nI, nSuum);
                        m_arrELEMENT1.Add(JUUR);
                    }
                    // VELMURD
                    else if (strElemendid[nI + 1] == '5')
                    {
                        VELMURD MURD = new VELMURD(nSuum);
                        nELEMENT = strElemendid.IndexOf(ERA.g_strVV[0], nI);
                        string strTEKST_t = strElemendid.Substring(nI + 2, nELEMENT - (nI + 2));
                        MURD.m_KIRI = new VKIRI();
                        MURD.m_KIRI.SätiSõnest(strTEKST_t);
                        // Alamelemendi sisu lugemine
                        nI = nELEMENT;
                        // Fractions are read the same way, their constructor given the zoom and
                        // their contents filled by their own SätiSisust.
                        MURD.SätiSisust(strElemendid, ref nI, nSuum);
                        m_arrELEMENT1.Add(MURD);

                    }
                    // VELRUUTJUUR
                    else if (strElemendid[nI + 1] == '6')
                    {
                        VELRUUTJUUR RUUTJUUR = new VELRUUTJUUR(nSuum);
                        nELEMENT = strElemendid.IndexOf(ERA.g_strVV[0], nI);
                        string strTEKST_t = strElemendid.Substring(nI + 2, nELEMENT - (nI + 2));
                        RUUTJUUR.m_KIRI = new VKIRI();
                        RUUTJUUR.m_KIRI.SätiSõnest(strTEKST_t);
                        // Alamelemendi sisu lugemine
                        nI = nELEMENT;
                        RUUTJUUR.SätiSisust(strElemendid, ref nI, nSuum);
                        m_arrELEMENT1.Add(RUUTJUUR);
                    }
                    // VELSULG
                    else if (strElemendid[nI + 1] == '7')
                    {
                        VELSULG SULG = new VELSULG(nSuum);
                        nELEMENT = strElemendid.IndexOf(ERA.g_strVV[0], nI);
                        string strTEKST_t = strElemendid.Substring(nI + 2, nELEMENT - (nI + 2));
                        SULG.m_KIRI = new VKIRI();
                        SULG.m_KIRI.SätiSõnest(strTEKST_t);
                        // Alamelemendi sisu lugemine
                        nI = nELEMENT;
                        // A nested group reads its record through this same method, recursively to
                        // any depth.
                        SULG.SätiSisust(strElemendid, ref nI, nSuum);
                        m_arrELEMENT1.Add(SULG);
                    }
                }
            }
        }

        /////////////////////////////////////////////////////////////////////////////////////////
        // Kopeerib valitud märgid lõikelauale
        /////////////////////////////////////////////////////////////////////////////////////////
        public void RedigeeriKopeeri(ref int nElemendiLoendur, int n1, int n2, ref string
            strLõikelaud)
        {
            // Alammärkide loendur
            for (int nI = 0; nI < m_arrELEMENT1.Count; nI++)
            {
                // Only character children in [n1, n2) add text, one char each; placeholders and
                // composite elements add nothing themselves, though characters inside them are
                // collected by the recursive calls in tree order.
                VELEMENT ELEMENT = m_arrELEMENT1[nI];
                // Kontrollin, kas alammärk jääb valitavasse regiooni
                if (nElemendiLoendur >= n1 && nElemendiLoendur < n2)
                {
                    if (ELEMENT.GetType() == typeof(VELMÄRK))
                    {
                        // Lisan elemendi
                        strLõikelaud += (ELEMENT as VELMÄRK).m_sMärk.ToString();
                    }
                }
                // Indeksi suurendamine
                nElemendiLoendur++;
                // Kopeerimine
                if (ELEMENT.GetType() == typeof(VELASTE))
                {
                    VELASTE ASTE = ELEMENT as VELASTE;
                    // The clipboard string is passed by reference, so nested characters are
                    // appended in the place they occupy in the formula.
                    ASTE.RedigeeriKopeeri(ref nElemendiLoendur, n1, n2, ref strLõikelaud);
                }
                else if (ELEMENT.GetType() == typeof(VELJUUR))
                {
                    VELJUUR JUUR = ELEMENT as VELJUUR;
                    JUUR.RedigeeriKopeeri(ref nElemendiLoendur, n1, n2, ref strLõikelaud);
                }
                else if (ELEMENT.GetType() == typeof(VELMURD))
                {
                    VELMURD MURD = ELEMENT as VELMURD;
                    MURD.RedigeeriKopeeri(ref nElemendiLoendur, n1, n2, ref strLõikelaud);
                }
                else if (ELEMENT.GetType() == typeof(VELRUUTJUUR))
                {
                    VELRUUTJUUR RUUTJUUR = ELEMENT as VELRUUTJUUR;
                    RUUTJUUR.RedigeeriKopeeri(ref nElemendiLoendur, n1, n2, ref
                        strLõikelaud);
                }
                else if (ELEMENT.GetType() == typeof(VELSULG))
                {
                    VELSULG SULG = ELEMENT as VELSULG;
                    SULG.RedigeeriKopeeri(ref nElemendiLoendur, n1, n2, ref strLõikelaud);
                }
            }
        }

        /////////////////////////////////////////////////////////////////////////////////////////
        // Paneb rehkendusse
        /////////////////////////////////////////////////////////////////////////////////////////
        public void PaneRehkendusse(ref string strRehkendus, LOENDURID loendurid)
        {
            // Sulgude identifikaator
            string strIND = new string('0', 5 - loendurid.m_nSulgLoendur.ToString().Length)
                + loendurid.m_nSulgLoendur.ToString();
            // The group number comes from loendurid and is then advanced, so a nested group
            // reached later gets a higher number: with the counter at 3 this group is "00003". The
            // same number closes the group, which is how LisaRehkendus pairs its opening and
            // closing tokens.
            loendurid.m_nSulgLoendur++;
            // Sulg
            strRehkendus += ERA.g_strVSULG + strIND;
            // Characters become tokens or text, composites append their own fragments, and the
            // placeholder adds nothing.
            for (int nI = 0; nI < m_arrELEMENT1.Count; nI++)
            {
                VELEMENT ELEMENT = m_arrELEMENT1[nI];
                // Märk
                if (ELEMENT.GetType() == typeof(VELMÄRK))
                {
                    VELMÄRK MÄRK = ELEMENT as VELMÄRK;
                    // Korda
                    if (MÄRK.m_sMärk == '*')
                    {
                        // The five arithmetic characters are replaced by ERA tokens rather than
                        // written as themselves; LisaRehkendus maps the same tokens back.
                        strRehkendus += ERA.g_strKORDA;
                    }
                    // Jagada
                    else if (MÄRK.m_sMärk == '/')
                    {
                        strRehkendus += ERA.g_strJAGADA;
                    }
                    // Liita
                    else if (MÄRK.m_sMärk == '+')
                    {
                        strRehkendus += ERA.g_strLIITA;
                    }
                    // Lahutada
                    else if (MÄRK.m_sMärk == '-')
                    {
                        strRehkendus += ERA.g_strLAHUTADA;
                    }
                    // Võrdub
                    else if (MÄRK.m_sMärk == '=')
                    {
                        strRehkendus += ERA.g_strVÕRDUB;
                    }
                    else
                    {
                        // Funktsioonide nimede tuvastamine järjestikustest märkidest
                        List<VELEMENT>  ELEMENTd = m_arrELEMENT1;
                        // Kas funktsioon leiti
                        bool bFLAG = false;
                        // cosr sinr tanr
                        if (ELEMENTd.Count - 1 >= nI + 4)
                        {
                            // Function names are read from consecutive character children. Count −
                            // 1 >= nI + 4 needs at least five elements from nI on, the four
                            // letters plus one more; with c, o, s, r and the trailing VELENTER
                            // (count 5) at nI 0, the test passes.
                            if (ELEMENTd[nI].GetType() == typeof(VELMÄRK) && ELEMENTd[nI + 1].GetType()
                                == typeof(VELMÄRK) && ELEMENTd[nI + 2].GetType() == typeof(VELMÄRK)
                                && ELEMENTd[nI + 3].GetType() == typeof(VELMÄRK))
                            {
                                string STR = (ELEMENTd[nI] as VELMÄRK).m_sMärk.ToString() +
                                    (ELEMENTd[nI + 1] as VELMÄRK).m_sMärk.ToString() +
                                    (ELEMENTd[nI + 2] as VELMÄRK).m_sMärk.ToString() +
                                    (ELEMENTd[nI + 3] as VELMÄRK).m_sMärk.ToString();
                                // cosr
                                if (STR.Equals("COSR", StringComparison.OrdinalIgnoreCase))
                                {
                                    // Letter case is ignored, so "COSR" and "cosr" give the same
                                    // result: the function marker followed by a three-digit code.
                                    strRehkendus += ERA.g_strFUNKTSIOON + "002";
                                    bFLAG = true;
                                }
                                // sinr
                                else if (STR.Equals("SINR", StringComparison.OrdinalIgnoreCase))
                                {
                                    strRehkendus += ERA.g_strFUNKTSIOON + "003";
                                    bFLAG = true;
                                }
                                // tanr
                                else if (STR.Equals("TANR", StringComparison.OrdinalIgnoreCase))
                                {
                                    strRehkendus += ERA.g_strFUNKTSIOON + "004";
                                    bFLAG = true;
                                }
                            }
                            // nI suurendamine
                            if (bFLAG)
                            {
                                // With the loop's own increment the scan moves four places and
                                // resumes after the last letter of the name.
                                nI += 3;
                            }
                        }
                        // abs cos sin tan exp log. Neljatähelised nimed kontrolliti enne,
                        // sest need algavad samamoodi
                        if (!bFLAG && ELEMENTd.Count - 1 >= nI + 3)
                        {
                            // Three-letter names need at least four elements from nI onward; abs
                            // becomes code 001, and cos, sin, tan, exp and log become 005 to 009.
                            if (ELEMENTd[nI].GetType() == typeof(VELMÄRK) && ELEMENTd[nI + 1].GetType()
                                == typeof(VELMÄRK) && ELEMENTd[nI + 2].GetType() == typeof(VELMÄRK))
                            {
                                string STR = (ELEMENTd[nI] as VELMÄRK).m_sMärk.ToString() +
                                    (ELEMENTd[nI + 1] as VELMÄRK).m_sMärk.ToString() +
                                    (ELEMENTd[nI + 2] as VELMÄRK).m_sMärk.ToString();
                                // abs
                                if (STR.Equals("ABS", StringComparison.OrdinalIgnoreCase))
                                {
                                    strRehkendus += ERA.g_strFUNKTSIOON + "001";
                                    bFLAG = true;
                                }
                                // cos 
                                else if (STR.Equals("COS", StringComparison.OrdinalIgnoreCase))
                                {
                                    strRehkendus += ERA.g_strFUNKTSIOON + "005";
                                    bFLAG = true;
                                }
                                // sin 
                                else if (STR.Equals("SIN", StringComparison.OrdinalIgnoreCase))
                                {
                                    strRehkendus += ERA.g_strFUNKTSIOON + "006";
                                    bFLAG = true;
                                }
                                // tan 
                                else if (STR.Equals("TAN", StringComparison.OrdinalIgnoreCase))
                                {
                                    strRehkendus += ERA.g_strFUNKTSIOON + "007";
                                    bFLAG = true;
                                }
                                // exp
                                else if (STR.Equals("EXP", StringComparison.OrdinalIgnoreCase))
                                {
                                    strRehkendus += ERA.g_strFUNKTSIOON + "008";
                                    bFLAG = true;
                                }
                                // log 
                                else if (STR.Equals("LOG", StringComparison.OrdinalIgnoreCase))
                                {
                                    strRehkendus += ERA.g_strFUNKTSIOON + "009";
                                    bFLAG = true;
                                }
                            }
                            // nI suurendamine
                            if (bFLAG)
                            {
                                // Skips the other two letters; with the loop increment the scan
                                // resumes right after the name.
                                nI += 2;
                            }
                        }
                        // ln
                        if (!bFLAG && ELEMENTd.Count - 1 >= nI + 2)
                        {
                            // The two-letter name ln needs three elements from nI onward and
                            // becomes code 010.
                            if (ELEMENTd[nI].GetType() == typeof(VELMÄRK) && ELEMENTd[nI + 1].GetType()
                                == typeof(VELMÄRK))
                            {
                                string STR = (ELEMENTd[nI] as VELMÄRK).m_sMärk.ToString() +
                                    (ELEMENTd[nI + 1] as VELMÄRK).m_sMärk.ToString();
                                // ln
                                if (STR.Equals("LN", StringComparison.OrdinalIgnoreCase))
                                {
                                    strRehkendus += ERA.g_strFUNKTSIOON + "010";
                                    bFLAG = true;
                                }
                            }
                            // nI suurendamine
                            if (bFLAG)
                            {
                                // Skips the n; any character that starts no known name, such as a
                                // digit or a lone letter, falls through and is written as itself.
                                nI += 1;
                            }
                        }
                        // Kui muudel juhtudel, siis lisatakse element 
                        if (!bFLAG)
                        {
                            // Muu element
                            strRehkendus += MÄRK.m_sMärk.ToString();
                        }
                    }
                }
                // Reavahe
                else if (ELEMENT.GetType() == typeof(VELENTER))
                {
                    // Kohatähist rehkendusse ei lisata
                }
                // Asted
                else if (ELEMENT.GetType() == typeof(VELASTE))
                {
                    VELASTE ASTE = ELEMENT as VELASTE;
                    // Nested elements append their own fragments to the same string and are handed
                    // the same loendurid.
                    ASTE.PaneRehkendusse(ref strRehkendus, loendurid);
                }
                // Juured
                if (ELEMENT.GetType() == typeof(VELJUUR))
                {
                    VELJUUR JUUR = ELEMENT as VELJUUR;
                    JUUR.PaneRehkendusse(ref strRehkendus, loendurid);
                }
                // Murrud
                else if (ELEMENT.GetType() == typeof(VELMURD))
                {
                    VELMURD MURD = ELEMENT as VELMURD;
                    MURD.PaneRehkendusse(ref strRehkendus, loendurid);
                }
                // Ruutjuured
                else if (ELEMENT.GetType() == typeof(VELRUUTJUUR))
                {
                    VELRUUTJUUR RUUTJUUR = ELEMENT as VELRUUTJUUR;
                    RUUTJUUR.PaneRehkendusse(ref strRehkendus, loendurid);
                }
                // Sulud
                else if (ELEMENT.GetType() == typeof(VELSULG))
                {
                    VELSULG SULG = ELEMENT as VELSULG;
                    // A nested group recurses here, writing its own numbered opening and closing
                    // tokens around its contents.
                    SULG.PaneRehkendusse(ref strRehkendus, loendurid);
                }
            }
            // Sulg
            strRehkendus += ERA.g_strPSULG + strIND;
        }

        /////////////////////////////////////////////////////////////////////////////////////////
        // Lisab rehkenduse järgi
        /////////////////////////////////////////////////////////////////////////////////////////
        public void LisaRehkendus(string strRehkendus, int nSuum)
        {
            // Tühjendan loendi
            m_arrELEMENT1.Clear();
            // Rebuilds the children from a calculation string; for a nested group it receives the
            // text between that group's opening and closing tokens. ELEMENTd is the same list
            // under another name.
            List<VELEMENT> ELEMENTd = m_arrELEMENT1;
            // Rehkenduse läbivaatamine märgi kaupa
            for (int nI = 0; nI < strRehkendus.Length; nI++)
            {
                // Korda
                if (nI + 2 < strRehkendus.Length && strRehkendus.Substring(nI, 2) == ERA.g_strKORDA)
                {
                    // Teen märgise
                    VELMÄRK MÄRK = new VELMÄRK();
                    // A two-character operator token needs at least one more character after it
                    // (nI + 2 < Length); when matched, the extra step plus the loop increment
                    // moves past the token.
                    MÄRK.m_sMärk = '*';
                    // Elements rebuilt here get a fresh VKIRI and no size; layout needs a later
                    // ArvutaTekstigaSuurus with measuring on.
                    MÄRK.m_KIRI = new VKIRI();
                    ELEMENTd.Add(MÄRK);
                    // Positsioonimuutus
                    nI += 1;
                }
                // Jagada
                else if (nI + 2 < strRehkendus.Length && strRehkendus.Substring(nI, 2) == ERA.g_strJAGADA)
                {
                    // Teen märgise
                    VELMÄRK MÄRK = new VELMÄRK();
                    MÄRK.m_sMärk = '/';
                    MÄRK.m_KIRI = new VKIRI();
                    ELEMENTd.Add(MÄRK);
                    // Positsioonimuutus
                    nI += 1;
                }
                // Liita
                else if (nI + 2 < strRehkendus.Length && strRehkendus.Substring(nI, 2) == ERA.g_strLIITA)
                {
                    // Teen märgise
                    VELMÄRK MÄRK = new VELMÄRK();
                    MÄRK.m_sMärk = '+';
                    MÄRK.m_KIRI = new VKIRI();
                    ELEMENTd.Add(MÄRK);
                    // Positsioonimuutus
                    nI += 1;
                }
                // Lahutada
                else if (nI + 2 < strRehkendus.Length && strRehkendus.Substring(nI, 2) == ERA.g_strLAHUTADA)
                {
                    // Teen märgise
                    VELMÄRK MÄRK = new VELMÄRK();
                    MÄRK.m_sMärk = '-';
                    MÄRK.m_KIRI = new VKIRI();
                    ELEMENTd.Add(MÄRK);
                    // Positsioonimuutus
                    nI += 1;
                }
                // Võrdub
                else if (nI + 2 < strRehkendus.Length && strRehkendus.Substring(nI, 2) == ERA.g_strVÕRDUB)
                {
                    // Teen märgise
                    VELMÄRK MÄRK = new VELMÄRK();
                    MÄRK.m_sMärk = '=';
                    MÄRK.m_KIRI = new VKIRI();
                    ELEMENTd.Add(MÄRK);
                    // Positsioonimuutus
                    nI += 1;
                }
                // Muu sümbol
                else if (strRehkendus[nI] >= 32)
                {
                    // Teen märgise
                    VELMÄRK MÄRK = new VELMÄRK();
                    // Every character from code 32 up becomes a character element, and this test
                    // comes before the function, bracket, root, power and fraction branches, so
                    // those tokens are reached only when the current character is below 32; the
                    // operator tokens above are tested first and have no such limit.
                    MÄRK.m_sMärk = strRehkendus[nI];
                    MÄRK.m_KIRI = new VKIRI();
                    ELEMENTd.Add(MÄRK);
                }
                // Funktsioon
                else if (nI + 2 < strRehkendus.Length && strRehkendus.Substring(nI, 2) ==
                    ERA.g_strFUNKTSIOON)
                {
                    // The three digits after the two-character function token select the name; an
                    // unlisted code leaves the word empty and adds nothing. Example: token at nI
                    // 10, code at 12 to 14, and nI += 4 plus the loop increment resume the scan at
                    // 15.
                    int nIND = Int32.Parse(strRehkendus.Substring(nI + 2, 3));
                    // Sõna
                    string strSÕNA = "";
                    // Funktsioonile vastav sõna
                    switch (nIND)
                    {
                        // Absoluutväärtus - abs
                        case 1:
                            // The codes match those PaneRehkendusse writes, and names come back in
                            // lower case whatever case was typed.
                            strSÕNA = "abs";
                            break;
                        // cosr
                        case 2:
                            strSÕNA = "cosr";
                            break;
                        // sinr
                        case 3:
                            strSÕNA = "sinr";
                            break;
                        // tanr
                        case 4:
                            strSÕNA = "tanr";
                            break;
                        // cos
                        case 5:
                            strSÕNA = "cos";
                            break;
                        // sin
                        case 6:
                            strSÕNA = "sin";
                            break;
                        // tan
                        case 7:
                            strSÕNA = "tan";
                            break;
                        // exp
                        case 8:
                            strSÕNA = "exp";
                            break;
                        // log
                        case 9:
                            strSÕNA = "log";
                            break;
                        // ln
                        case 10:
                            strSÕNA = "ln";
                            break;
                    }
                    // Vormib sõnast märgid 
                    for (int nJ = 0; nJ < strSÕNA.Length; nJ++)
                    {
                        // Each letter becomes its own character element, so the name can be edited
                        // letter by letter again.
                        VELMÄRK MÄRK = new VELMÄRK();
                        MÄRK.m_sMärk = strSÕNA[nJ];
                        MÄRK.m_KIRI = new VKIRI();
                        ELEMENTd.Add(MÄRK);
                    }
                    // Positsioonimuutus
                    nI += 4;
                }
                // Sulud
                else if (nI + 2 < strRehkendus.Length && strRehkendus.Substring(nI, 2) ==
                    ERA.g_strVSULG)
                {
                    int nLÕPP;
                    string strU1;
                    // Leian sisu
                    nLÕPP = strRehkendus.IndexOf(ERA.g_strPSULG + strRehkendus.Substring(nI + 2,
                        5));
                    // The five characters after the opening token are the group number, and the
                    // closing token with that number ends the contents. IndexOf searches from the
                    // start of the string, so the first such closing token wins; if there is none
                    // it returns -1 and Substring throws.
                    strU1 = strRehkendus.Substring(nI + 7, nLÕPP - (nI + 7));
                    // Asetan elementi
                    VELSULG SULG = new VELSULG(nSuum);
                    SULG.m_KIRI = new VKIRI();
                    // The contents are parsed recursively into the new nested group, whose own
                    // LisaRehkendus ends its list with a VELENTER.
                    SULG.LisaRehkendus(strU1, nSuum);
                    // Scanning then resumes seven characters past the closing token's position,
                    // past the token and its number.
                    ELEMENTd.Add(SULG);
                    // Positsioonimuutus
                    nI = nLÕPP + 6;
                }
                // Ruutjuured
                else if (nI + 2 < strRehkendus.Length && strRehkendus.Substring(nI, 2) ==
                    ERA.g_strRUUTJUUR)
                {
                    int nALGUS, nLÕPP;
                    string strIND, strU1;
                    // Leian indeksi
                    strIND = strRehkendus.Substring(nI + 2, 5);
                    // Leian sisu
                    nALGUS = strRehkendus.IndexOf(ERA.g_strRUUTJUUR1 + strIND);
                    nLÕPP = strRehkendus.IndexOf(ERA.g_strRUUTJUUR2 + strIND);
                    // The square root's contents lie between a start and an end marker carrying
                    // this element's number; both are searched from the start of the string, so
                    // the numbers have to be distinct within it.
                    strU1 = strRehkendus.Substring(nALGUS + 7, nLÕPP - (nALGUS + 7));
                    // Asetan elementi
                    VELRUUTJUUR RUUTJUUR = new VELRUUTJUUR(nSuum);
                    RUUTJUUR.m_KIRI = new VKIRI();
                    RUUTJUUR.LisaRehkendus(strU1, nSuum);
                    // Scanning resumes seven characters past the end marker's position, after the
                    // marker and its number.
                    ELEMENTd.Add(RUUTJUUR);
                    // Positsioonimuutus
                    nI = nLÕPP + 6;
                }
                // Juured
                else if (nI + 2 < strRehkendus.Length && strRehkendus.Substring(nI, 2) ==
                    ERA.g_strJUUR)
                {
                    int nALGUSU, nALGUSE, nLÕPPU, nLÕPPE;
                    string strIND, strU1, strE1;
                    // Leian indeksi
                    strIND = strRehkendus.Substring(nI + 2, 5);
                    // Leian sisu
                    nALGUSU = strRehkendus.IndexOf(ERA.g_strJUUR1 + strIND);
                    nLÕPPU = strRehkendus.IndexOf(ERA.g_strJUUR2 + strIND);
                    nALGUSE = strRehkendus.IndexOf(ERA.g_strJUUR3 + strIND);
                    nLÕPPE = strRehkendus.IndexOf(ERA.g_strJUUR4 + strIND);
                    strU1 = strRehkendus.Substring(nALGUSU + 7, nLÕPPU - (nALGUSU + 7));
                    // Roots have two parts, each between its own pair of numbered markers; both
                    // strings go to the nested LisaRehkendus in that order, and scanning resumes
                    // after the fourth marker.
                    strE1 = strRehkendus.Substring(nALGUSE + 7, nLÕPPE - (nALGUSE + 7));
                    // Asetan elementi
                    VELJUUR JUUR = new VELJUUR(nSuum);
                    JUUR.m_KIRI = new VKIRI();
                    JUUR.LisaRehkendus(strU1, strE1, nSuum);
                    ELEMENTd.Add(JUUR);
                    // Positsioonimuutus
                    nI = nLÕPPE + 6;
                }
                // Astmed
                else if (nI + 2 < strRehkendus.Length && strRehkendus.Substring(nI, 2) ==
                    ERA.g_strASTE)
                {
                    int nALGUSU, nALGUSE, nLÕPPU, nLÕPPE;
                    string strIND, strU1, strE1;
                    // Leian indeksi
                    strIND = strRehkendus.Substring(nI + 2, 5);
                    // Leian sisu
                    nALGUSU = strRehkendus.IndexOf(ERA.g_strASTE1 + strIND);
                    nLÕPPU = strRehkendus.IndexOf(ERA.g_strASTE2 + strIND);
                    nALGUSE = strRehkendus.IndexOf(ERA.g_strASTE3 + strIND);
                    nLÕPPE = strRehkendus.IndexOf(ERA.g_strASTE4 + strIND);
                    strU1 = strRehkendus.Substring(nALGUSU + 7, nLÕPPU - (nALGUSU + 7));
                    // Powers use the same four-marker layout as roots, with their own ERA markers,
                    // and hand both parts to the nested power.
                    strE1 = strRehkendus.Substring(nALGUSE + 7, nLÕPPE - (nALGUSE + 7));
                    // Asetan elementi
                    VELASTE ASTE = new VELASTE(nSuum);
                    ASTE.m_KIRI = new VKIRI();
                    ASTE.LisaRehkendus(strU1, strE1, nSuum);
                    ELEMENTd.Add(ASTE);
                    // Positsioonimuutus
                    nI = nLÕPPE + 6;
                }
                // Murrud
                else if (nI + 2 < strRehkendus.Length && strRehkendus.Substring(nI, 2) ==
                    ERA.g_strMURD)
                {
                    int nALGUSU, nALGUSE, nLÕPPU, nLÕPPE;
                    string strIND, strU1, strE1;
                    // Leian indeksi
                    strIND = strRehkendus.Substring(nI + 2, 5);
                    // Leian sisu
                    nALGUSU = strRehkendus.IndexOf(ERA.g_strMURD1 + strIND);
                    nLÕPPU = strRehkendus.IndexOf(ERA.g_strMURD2 + strIND);
                    nALGUSE = strRehkendus.IndexOf(ERA.g_strMURD3 + strIND);
                    nLÕPPE = strRehkendus.IndexOf(ERA.g_strMURD4 + strIND);
                    strU1 = strRehkendus.Substring(nALGUSU + 7, nLÕPPU - (nALGUSU + 7));
                    // Fractions follow the same four-marker layout; both parts go to the nested
                    // fraction, and scanning continues after the fourth marker and its number.
                    strE1 = strRehkendus.Substring(nALGUSE + 7, nLÕPPE - (nALGUSE + 7));
                    // Asetan elementi
                    VELMURD MURD = new VELMURD(nSuum);
                    MURD.m_KIRI = new VKIRI();
                    MURD.LisaRehkendus(strU1, strE1, nSuum);
                    ELEMENTd.Add(MURD);
                    // Positsioonimuutus
                    nI = nLÕPPE + 6;
                }
            }
            // Lisab lõpetava kohatähise
            VELENTER ENTER = new VELENTER();
            ENTER.m_KIRI = new VKIRI();
            // The trailing VELENTER is added after parsing, so the rebuilt list ends with a
            // placeholder, as a freshly constructed group does.
            ELEMENTd.Add(ENTER);
        }

        #endregion
    }
}
