/*
 * Describes a font for pealdis text: family, integer m_nSuurus, four style flags, the m_bÜlaindeks
 * and m_bAlaindeks flags, and a colour. TooKiri turns it into a Font scaled by a percentage and,
 * on request, shrunk for those two flags, with fallbacks to system defaults. TooSõne and
 * SätiSõnest store all nine fields joined by ERA.g_strF. The colour is not part of the Font; it
 * travels only in the field and the text record.
 */
using System;
using EvtaRix.objekt;
using System.Drawing;

namespace EvtaRix.boks.pealdis
{
    public class PKIRI: ICloneable
    {
        public string m_strKirjatüüp;
        public int m_nSuurus;
        public bool m_bPaks;
        public bool m_bKaldkiri;
        public bool m_bAllakriipsutatud;
        public bool m_bLäbikriipsutatud;
        public bool m_bÜlaindeks;
        public bool m_bAlaindeks;
        public Color m_clKirjavärv;

        public PKIRI()
        {
            m_strKirjatüüp = "Arial";
            m_nSuurus = 12;
            m_bPaks = false;
            m_bKaldkiri = false;
            m_bAllakriipsutatud = false;
            m_bLäbikriipsutatud = false;
            m_bÜlaindeks = false;
            m_bAlaindeks = false;
            m_clKirjavärv = Color.FromArgb(0x00, 0x00, 0x00);
        }

        public Font TooKiri(int nSuum, bool bIndeks)
        {
            Font font = null;

            // Integer arithmetic truncates: size 12 at nSuum 150 gives 1800 / 100 = 18, and at
            // nSuum 33 gives 396 / 100 = 3.
            int nKso = (int)(((int)m_nSuurus * nSuum) / 100);
            if (bIndeks)
            {
                // The size is cut to 60 % only when the caller passes bIndeks and either index
                // flag is set, again truncated: 18 becomes 1080 / 100 = 10.
                if ((m_bÜlaindeks == true) || (m_bAlaindeks == true))
                {
                    nKso = (int)(nKso * 60 / 100);
                }
            }

            FontFamily fontFamily = null;
            try
            {
                // An unknown family name throws, and the default font's family is used instead.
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
                // A size of 0, from a small m_nSuurus or nSuum, makes the Font constructor throw,
                // so the default font is returned.
                font = new Font(fontFamily, (float)nKso, fontStyle);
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

        public string TooSõne()
        {
            string str = "";
            str = m_strKirjatüüp + ERA.g_strF +
                  m_nSuurus.ToString() + ERA.g_strF +
                  m_bPaks.ToString() + ERA.g_strF +
                  m_bKaldkiri.ToString() + ERA.g_strF +
                  m_bAllakriipsutatud.ToString() + ERA.g_strF +
                  m_bLäbikriipsutatud.ToString() + ERA.g_strF +
                  m_bÜlaindeks.ToString() + ERA.g_strF +
                  m_bAlaindeks.ToString() + ERA.g_strF +
                  ColorTranslator.ToWin32(m_clKirjavärv).ToString();

            return str;
        }

        public void SätiSõnest(string str)
        {
            // Reads nine parts in TooSõne order. The last part is a Win32 colour, so alpha is lost
            // and the colour reloads as opaque.
            string[] sõned = str.Split(ERA.g_strF[0]);

            m_strKirjatüüp = sõned[0];
            m_nSuurus = int.Parse(sõned[1]);
            m_bPaks = bool.Parse(sõned[2]);
            m_bKaldkiri = bool.Parse(sõned[3]);
            m_bAllakriipsutatud = bool.Parse(sõned[4]);
            m_bLäbikriipsutatud = bool.Parse(sõned[5]);
            m_bÜlaindeks = bool.Parse(sõned[6]);
            m_bAlaindeks = bool.Parse(sõned[7]);
            m_clKirjavärv = ColorTranslator.FromWin32(int.Parse(sõned[8]));
        }
    }
}
