/*
 * Holds the text style of a formula element: font name, size, bold, italic, underline, strikeout,
 * superscript and subscript flags, and color. It turns that style into a GDI+ Font scaled by a
 * zoom percentage, falling back to the system default family, style or font when a step fails. The
 * same nine values are copied to and from objekt.ELEMENTKIRI. They are also written to or read
 * from a single string joined with objekt.ERA.g_strF, in one fixed field order shared by TooSõne
 * and SätiSõnest.
 */
using System;
using System.Drawing;

namespace EvtaRix.boks.valem
{
    public class VKIRI : ICloneable
    {
        public string m_strKirjatüüp = "Arial";
        public int m_nSuurus = 12;
        public bool m_bPaks = false;
        public bool m_bKaldkiri = false;
        public bool m_bAllakriipsutatud = false;
        public bool m_bLäbikriipsutatud = false;
        public bool m_bÜlaindeks = false;
        public bool m_bAlaindeks = false;
        public Color m_clKirjavärv = Color.FromArgb(0, 0, 0);

        public VKIRI()
        {
        }

        public Font TooKiri(int nSuum, bool bIndeks)
        {
            Font fntTulemus = null;

            // Integer percentage scaling truncates: size 12 at zoom 150 gives 18, at zoom 75 gives
            // 9, and at zoom 5 gives 0.
            int nSuurus = ((m_nSuurus * nSuum) / 100);

            if (bIndeks == true)
            {
                if (m_bÜlaindeks == true || m_bAlaindeks == true)
                {
                    // Index text is shrunk to 60 percent only when the caller asks for it and an
                    // index flag is set; for example 18 becomes 10, since 1080 / 100 truncates.
                    nSuurus = ((nSuurus * 60) / 100);
                }
            }

            System.Drawing.FontFamily ffmTulemus = null;
            try
            {
                ffmTulemus = new System.Drawing.FontFamily(m_strKirjatüüp);
            }
            catch (Exception)
            {
                // The FontFamily constructor throws when the family name is not installed, so an
                // unknown name falls back to the default family.
                ffmTulemus = System.Drawing.SystemFonts.DefaultFont.FontFamily;
            }
            FontStyle fstKirjatüüp = FontStyle.Regular;
            if (m_bPaks == true)
            {
                fstKirjatüüp |= FontStyle.Bold;
            }
            if (m_bKaldkiri == true)
            {
                fstKirjatüüp |= FontStyle.Italic;
            }
            if (m_bAllakriipsutatud == true)
            {
                fstKirjatüüp |= FontStyle.Underline;
            }
            if (m_bLäbikriipsutatud == true)
            {
                fstKirjatüüp |= FontStyle.Strikeout;
            }
            if (ffmTulemus.IsStyleAvailable(fstKirjatüüp) == false)
            {
                // If the family lacks the combined style, all requested attributes are dropped
                // together, not just the unavailable one.
                fstKirjatüüp = SystemFonts.DefaultFont.Style;
            }
            try
            {
                fntTulemus = new Font(ffmTulemus, nSuurus, fstKirjatüüp);
            }
            catch (Exception)
            {
                // A computed size of 0, as in the zoom 5 example, makes the Font constructor throw
                // and lands here, returning the system default font.
                fntTulemus = SystemFonts.DefaultFont;
            }

            return fntTulemus;
        }

        public object Clone()
        {
            // A shallow copy is enough here because every field is a value type or an immutable
            // string, so changing the clone leaves the original untouched.
            return this.MemberwiseClone();
        }

        public objekt.ELEMENTKIRI TooElementKiri()
        {
            objekt.ELEMENTKIRI eleKiri = new objekt.ELEMENTKIRI();
            eleKiri.m_strKirjatüüp = m_strKirjatüüp;
            eleKiri.m_nSuurus = m_nSuurus;
            eleKiri.m_bPaks = m_bPaks;
            eleKiri.m_bKaldkiri = m_bKaldkiri;
            eleKiri.m_bAllakriipsutatud = m_bAllakriipsutatud;
            eleKiri.m_bLäbikriipsutatud = m_bLäbikriipsutatud;
            eleKiri.m_bÜlaindeks = m_bÜlaindeks;
            eleKiri.m_bAlaindeks = m_bAlaindeks;
            eleKiri.m_clKirjavärv = m_clKirjavärv;
            return eleKiri;
        }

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

        public string TooSõne()
        {
            string strTulemus = "";

            strTulemus += m_strKirjatüüp;
            strTulemus += objekt.ERA.g_strF;
            strTulemus += m_nSuurus.ToString();
            strTulemus += objekt.ERA.g_strF;
            strTulemus += m_bPaks.ToString();
            strTulemus += objekt.ERA.g_strF;
            strTulemus += m_bKaldkiri.ToString();
            strTulemus += objekt.ERA.g_strF;
            strTulemus += m_bAllakriipsutatud.ToString();
            strTulemus += objekt.ERA.g_strF;
            strTulemus += m_bLäbikriipsutatud.ToString();
            strTulemus += objekt.ERA.g_strF;
            strTulemus += m_bÜlaindeks.ToString();
            strTulemus += objekt.ERA.g_strF;
            strTulemus += m_bAlaindeks.ToString();
            strTulemus += objekt.ERA.g_strF;
            // ToWin32 keeps only red, green and blue, so the alpha channel is lost and the color
            // read back by SätiSõnest is opaque.
            strTulemus += System.Drawing.ColorTranslator.ToWin32(m_clKirjavärv).ToString();

            return strTulemus;
        }

        public void SätiSõnest(string str)
        {
            // Only the first character of g_strF is used as the separator, so a font name
            // containing it shifts every later field. Fields are assigned one by one, so fewer
            // than nine parts or a parse failure throws after the earlier fields have already
            // changed.
            string[] strTulemus = str.Split(objekt.ERA.g_strF[0]);

            m_strKirjatüüp = strTulemus[0];
            m_nSuurus = int.Parse(strTulemus[1]);
            m_bPaks = bool.Parse(strTulemus[2]);
            m_bKaldkiri = bool.Parse(strTulemus[3]);
            m_bAllakriipsutatud = bool.Parse(strTulemus[4]);
            m_bLäbikriipsutatud = bool.Parse(strTulemus[5]);
            m_bÜlaindeks = bool.Parse(strTulemus[6]);
            m_bAlaindeks = bool.Parse(strTulemus[7]);
            m_clKirjavärv = System.Drawing.ColorTranslator.FromWin32(int.Parse(strTulemus[8]));
        }
    }
}
