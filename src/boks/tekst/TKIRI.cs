/*
 * Font settings for one element. They build a GDI+ Font at a zoom level, copy to and from
 * ELEMENTKIRI, and round-trip through a delimited string.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;

namespace EvtaRix.boks.tekst
{
  public class TKIRI : ICloneable
  {
    public String m_strKirjatüüp;
    public int m_nSuurus;
    public Boolean m_bPaks;             // kui tõene, siis kiri on raske
    public Boolean m_bKaldkiri;         // kui tõene, siis kiri on kaldu
    public Boolean m_bAllakriipsutatud; // kui tõene, siis kiri on allakriipsutatud
    public Boolean m_bLäbikriipsutatud; // kui tõene, siis kiri on läbikriipsutatud
    public Boolean m_bÜlaindeks;        // kui tõene, siis kiri on ülaindeks
    public Boolean m_bAlaindeks;        // kui tõene, siis kiri on alaindeks
    public Color   m_clKirjavärv;       // kirjavärv

    public TKIRI()
    {					
      m_strKirjatüüp = "Arial";
      m_nSuurus = 12;
      m_bPaks = false;
      m_bKaldkiri = false;
      m_bAllakriipsutatud = false;
      m_bLäbikriipsutatud = false;
      m_bÜlaindeks = false;
      m_bAlaindeks = false;
      m_clKirjavärv = Color.FromArgb(0,0,0);
    }

    /// <summary>
    /// nSuum is a percentage: size 12 at zoom 150 gives 18, with integer division truncating. With
    /// bIndeks and super- or subscript set it shrinks to 60%, so 18 becomes 10.
    /// </summary>
    public Font TooKiri(int nSuum, bool bIndeks)
    {
      Font fFont = null;
      int nSuurus = (m_nSuurus * nSuum) / 100;
      if (bIndeks) if (m_bÜlaindeks || m_bAlaindeks) nSuurus = (nSuurus * 60) / 100;  // 60%
      // kontroll 1. kas leidub antud nimega kirjatüüp
      FontFamily ffKirjatüüp = null;
      try
      {
          // Constructing the family throws for a name that is not installed, and the default
          // font's family is used instead.
          ffKirjatüüp = new FontFamily(m_strKirjatüüp);
      }
      catch(Exception)
      {
          ffKirjatüüp = SystemFonts.DefaultFont.FontFamily;
      }
      // kontroll 2. kas kirjatüübil leidub antud stiil
      FontStyle fsStyle = FontStyle.Regular;
      if (m_bPaks) fsStyle |= FontStyle.Bold;
      if (m_bKaldkiri) fsStyle |= FontStyle.Italic;
      if (m_bAllakriipsutatud) fsStyle |= FontStyle.Underline;
      if (m_bLäbikriipsutatud) fsStyle |= FontStyle.Strikeout;
      // If the family does not offer the combined style, the whole combination is dropped for the
      // default font's style, not just the missing flag.
      if (!ffKirjatüüp.IsStyleAvailable(fsStyle)) fsStyle = SystemFonts.DefaultFont.Style;
      try
      {
          fFont = new Font(ffKirjatüüp, nSuurus, fsStyle);
      }
      catch(Exception)
      {
          // Creating the Font can still throw, for example when the size truncates to 0 at low
          // zoom (12 at zoom 5); the default font is returned then.
          fFont = SystemFonts.DefaultFont;
      }
      return fFont;
    }

    /// <summary>
    /// The shallow copy is independent because every field is a value type or an immutable string.
    /// </summary>
    public object Clone()
    {
      return MemberwiseClone();
    }

    public EvtaRix.objekt.ELEMENTKIRI TooElementKiri()
    {
      EvtaRix.objekt.ELEMENTKIRI elementKiri = new EvtaRix.objekt.ELEMENTKIRI();
      elementKiri.m_strKirjatüüp = m_strKirjatüüp;
      elementKiri.m_nSuurus = m_nSuurus;
      elementKiri.m_bPaks = m_bPaks;
      elementKiri.m_bKaldkiri = m_bKaldkiri;
      elementKiri.m_bAllakriipsutatud = m_bAllakriipsutatud;
      elementKiri.m_bLäbikriipsutatud = m_bLäbikriipsutatud;
      elementKiri.m_bÜlaindeks = m_bÜlaindeks;
      elementKiri.m_bAlaindeks = m_bAlaindeks;
      elementKiri.m_clKirjavärv = m_clKirjavärv;
      return elementKiri;
    }

    public void Säti(EvtaRix.objekt.ELEMENTKIRI UusKiri)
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
    /// Writes nine fields in fixed order, separated by ERA.g_strF. The colour goes through ToWin32,
    /// which keeps only red, green and blue, so alpha is lost on a round trip.
    /// </summary>
    public String TooSõne()
    {
      String s = "";
      s += m_strKirjatüüp + EvtaRix.objekt.ERA.g_strF +
        m_nSuurus.ToString() + EvtaRix.objekt.ERA.g_strF +
        m_bPaks.ToString() + EvtaRix.objekt.ERA.g_strF +
        m_bKaldkiri.ToString() + EvtaRix.objekt.ERA.g_strF +
        m_bAllakriipsutatud.ToString() + EvtaRix.objekt.ERA.g_strF +
        m_bLäbikriipsutatud.ToString() + EvtaRix.objekt.ERA.g_strF +
        m_bÜlaindeks.ToString() + EvtaRix.objekt.ERA.g_strF +
        m_bAlaindeks.ToString() + EvtaRix.objekt.ERA.g_strF +
        ColorTranslator.ToWin32(m_clKirjavärv).ToString();
      return s;
    }

    /// <summary>
    /// Reads back the TooSõne order, splitting only on the first character of g_strF. Fewer than
    /// nine parts, or values that fail to parse, throw. Booleans parse the True or False text that
    /// ToString wrote.
    /// </summary>
    public void SätiSõnest(string str)
    {
      string[] aStr = str.Split(new char[] { EvtaRix.objekt.ERA.g_strF[0] });
      m_strKirjatüüp = aStr[0];
      m_nSuurus = int.Parse(aStr[1]);
      m_bPaks = Boolean.Parse(aStr[2]);
      m_bKaldkiri = Boolean.Parse(aStr[3]);
      m_bAllakriipsutatud = Boolean.Parse(aStr[4]);
      m_bLäbikriipsutatud = Boolean.Parse(aStr[5]);
      m_bÜlaindeks = Boolean.Parse(aStr[6]);
      m_bAlaindeks = Boolean.Parse(aStr[7]);
      m_clKirjavärv = ColorTranslator.FromWin32(int.Parse(aStr[8]));
    }
  }
}
