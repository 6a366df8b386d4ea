/*
 * Holds a text element's font settings as public fields, defaulting to 12-point black Arial with
 * no styling, and turns them into a drawing Font on demand. TooKiri shrinks superscript and
 * subscript size, maps the flags onto a FontStyle, and falls back to the system default when the
 * family or font cannot be created. Clone gives a shallow copy, which duplicates everything here
 * because every field is a value type or an immutable string.
 */
using System;
using System.Drawing;

namespace EvtaRix.objekt
{
    /// <summary>
    ///  Tekstielemendi kirja tüüp, vastab ka HTML-märgenditele                              
    /// </summary>
    public class ELEMENTKIRI : ICloneable
    {
        public string m_strKirjatüüp;           // Kirjatüüp (näiteks Arial, Times, ...)
        public int m_nSuurus;                   // Kirja suurus punktides
        public bool m_bPaks;    
        public bool m_bKaldkiri; 
        public bool m_bAllakriipsutatud; 
        public bool m_bLäbikriipsutatud;
        public bool m_bÜlaindeks;
        public bool m_bAlaindeks;
        public Color m_clKirjavärv;             // Kirja värv

        // KONSTRUKTOR

        public ELEMENTKIRI()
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

        // TööKiri

        public Font TooKiri()
        {
            Font oKiri = null;

            // Ülaindeks või alaindeks vähendab suurust

            int nSuurus = m_nSuurus;

            if (m_bÜlaindeks || m_bAlaindeks)
            {
                // Integer arithmetic truncates: 12 points becomes 7 (720 / 100), and a size of 1
                // becomes 0, which the Font constructor rejects, so the fallback below applies.
                nSuurus = nSuurus * 60 / 100; // 100% asemel 60%
            }

            FontFamily oFamily = null;

            try
            {
                oFamily = new FontFamily(m_strKirjatüüp);
            }
            catch (Exception)
            {
                // An unknown family name makes the FontFamily constructor throw, so the system
                // default family is used instead.
                oFamily = SystemFonts.DefaultFont.FontFamily;
            }

            FontStyle nStil = FontStyle.Regular;

            if (m_bPaks)
                nStil |= FontStyle.Bold;

            if (m_bKaldkiri)
                nStil |= FontStyle.Italic;

            if (m_bAllakriipsutatud)
                nStil |= FontStyle.Underline;

            if (m_bLäbikriipsutatud)
                nStil |= FontStyle.Strikeout;

            try
            {
                oKiri = new Font(oFamily, nSuurus, nStil);
            }
            catch (Exception)
            {
                // The shared default font is returned as is, so the requested size and style are
                // lost.
                oKiri = SystemFonts.DefaultFont;
            }

            return oKiri;
        }

        public object Clone()
        {
            return this.MemberwiseClone();
        }

    }
}
