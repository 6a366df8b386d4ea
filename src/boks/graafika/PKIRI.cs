/*
 * Describes a font by family name, a float m_fSuurus and four style flags, and converts it to and
 * from a System.Drawing.Font and a text record. TooKiri builds a Font, optionally scaled by a
 * percentage, and falls back to the system default family, style or whole font when a step fails.
 * SätiKiri copies the description out of an existing Font. TooSõne and SätiSõnest store the six
 * fields joined by ERA.g_strF, and JELPEALDIS embeds that string as one field of its own record.
 */
using EvtaRix.objekt;
using System;
using System.Drawing;

namespace EvtaRix.boks.graafika
{
    public class PKIRI : ICloneable
    {
        public string m_strKirjatüüp;
        public float m_fSuurus;
        public bool m_bPaks;
        public bool m_bKaldkiri;
        public bool m_bAllakriipsutatud;
        public bool m_bLäbikriipsutatud;

        public PKIRI()
        {
            m_strKirjatüüp = "Arial";
            m_fSuurus = 13.0f;
            m_bPaks = false;
            m_bKaldkiri = false;
            m_bAllakriipsutatud = false;
            m_bLäbikriipsutatud = false;
        }

        public Font TooKiri(int nSuum)
        {
            Font font = null;

            // nSuum is a percentage: size 13 at nSuum 150 gives 13 × 150 / 100 = 19.5 points.
            // nSuum 0 gives size 0, which the Font constructor rejects, so the catch below returns
            // the default font.
            float fKso = (float)(((float)m_fSuurus * nSuum) / 100);

            FontFamily fontFamily = null;
            try
            {
                // FontFamily throws ArgumentException for a name that is not installed, so the
                // family falls back to that of SystemFonts.DefaultFont.
                fontFamily = new FontFamily(m_strKirjatüüp);
            }
            catch (Exception)
            {
                fontFamily = SystemFonts.DefaultFont.FontFamily;
            }

            FontStyle fontStyle = FontStyle.Regular;
            if (m_bPaks == true)
            {
                fontStyle |= FontStyle.Bold;
            }
            if (m_bKaldkiri == true)
            {
                fontStyle |= FontStyle.Italic;
            }
            if (m_bAllakriipsutatud == true)
            {
                fontStyle |= FontStyle.Underline;
            }
            if (m_bLäbikriipsutatud == true)
            {
                fontStyle |= FontStyle.Strikeout;
            }
            // If the combined style is not available in the family, all requested styles are
            // dropped together and the default font's style is used instead.
            if (fontFamily.IsStyleAvailable(fontStyle) == false)
            {
                fontStyle = SystemFonts.DefaultFont.Style;
            }
            try
            {
                font = new Font(fontFamily, fKso, fontStyle);
            }
            catch (Exception)
            {
                font = SystemFonts.DefaultFont;
            }

            return font;
        }

        public object Clone()
        {
            return (object)this.MemberwiseClone();
        }

        /// <summary>
        /// Same steps as TooKiri(int) but at the unscaled m_fSuurus, so the two bodies must be kept
        /// in step when either changes.
        /// </summary>
        public Font TooKiri()
        {
            Font font = null;

            FontFamily fontFamily = null;
            try
            {
                fontFamily = new FontFamily(m_strKirjatüüp);
            }
            catch (Exception)
            {
                fontFamily = SystemFonts.DefaultFont.FontFamily;
            }

            FontStyle fontStyle = FontStyle.Regular;
            if (m_bPaks == true)
            {
                fontStyle |= FontStyle.Bold;
            }
            if (m_bKaldkiri == true)
            {
                fontStyle |= FontStyle.Italic;
            }
            if (m_bAllakriipsutatud == true)
            {
                fontStyle |= FontStyle.Underline;
            }
            if (m_bLäbikriipsutatud == true)
            {
                fontStyle |= FontStyle.Strikeout;
            }
            if (fontFamily.IsStyleAvailable(fontStyle) == false)
            {
                fontStyle = SystemFonts.DefaultFont.Style;
            }
            try
            {
                // The Font constructor takes the size in points by default, which matches SätiKiri
                // reading SizeInPoints, so a Font copied in and rebuilt keeps its size.
                font = new Font(fontFamily, m_fSuurus, fontStyle);
            }
            catch (Exception)
            {
                font = SystemFonts.DefaultFont;
            }

            return font;
        }

        public void SätiKiri(Font font)
        {
            m_strKirjatüüp = font.Name;
            m_fSuurus = font.SizeInPoints;
            m_bPaks = font.Bold;
            m_bKaldkiri = font.Italic;
            m_bAllakriipsutatud = font.Underline;
            m_bLäbikriipsutatud = font.Strikeout;
        }

        public string TooSõne()
        {
            string str = "";
            str = m_strKirjatüüp + ERA.g_strF +
                  m_fSuurus.ToString() + ERA.g_strF +
                  m_bPaks.ToString() + ERA.g_strF +
                  m_bKaldkiri.ToString() + ERA.g_strF +
                  m_bAllakriipsutatud.ToString() + ERA.g_strF +
                  m_bLäbikriipsutatud.ToString();

            return str;
        }

        public void SätiSõnest(string str)
        {
            // Expects six parts in TooSõne order. The bool fields accept the "True"/"False" text
            // that bool.ToString writes, and a short or malformed record throws with the earlier
            // fields already replaced.
            string[] sõned = str.Split(ERA.g_strF[0]);

            m_strKirjatüüp = sõned[0];
            m_fSuurus = float.Parse(sõned[1]);
            m_bPaks = bool.Parse(sõned[2]);
            m_bKaldkiri = bool.Parse(sõned[3]);
            m_bAllakriipsutatud = bool.Parse(sõned[4]);
            m_bLäbikriipsutatud = bool.Parse(sõned[5]);
        }
    }
}
