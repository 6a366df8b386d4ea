/*
 * A positioned text label made of a point, m_nLaius, m_nKõrgus, a colour, a graafika PKIRI font
 * description and the text itself, which defaults to "Koord". TooSisu writes seven fields joined
 * by ERA.g_strTK, with the font nested as field 5 in PKIRI's own ERA.g_strF format. SätiSisust
 * reverses this and hands that field to PKIRI.SätiSõnest.
 */
using EvtaRix.objekt;
using System;
using System.Drawing;

namespace EvtaRix.boks.graafika
{
    public class JELPEALDIS: JELEMENT, ICloneable
    {
        public Point m_pt;
        public int m_nLaius;
        public int m_nKõrgus;
        public Color m_cl;
        public PKIRI m_KIRI;
        public string m_strTekst;

        public JELPEALDIS ()
        {
            m_pt = new Point();
            m_nLaius = 0;
            m_nKõrgus = 0;
            m_KIRI = new PKIRI();
            m_cl = Color.FromArgb(0x00, 0x00, 0x00);
            m_strTekst = "Koord";
        }

        public object Clone()
        {
            // MemberwiseClone would leave both labels sharing one PKIRI, so the font object is
            // cloned separately. The string can stay shared because strings are immutable.
            object obj = this.MemberwiseClone();
            (obj as JELPEALDIS).m_KIRI = (PKIRI)m_KIRI.Clone();
            return obj;
        }

        public string TooSisu()
        {
            string str = "";
            str = m_pt.X.ToString() + ERA.g_strTK +
                  m_pt.Y.ToString() + ERA.g_strTK +
                  m_nLaius.ToString() + ERA.g_strTK +
                  m_nKõrgus.ToString() + ERA.g_strTK +
                  ColorTranslator.ToWin32(m_cl).ToString() + ERA.g_strTK +
                  m_KIRI.TooSõne() + ERA.g_strTK +
                  m_strTekst;

            return str;
        }

        public void SätiSisust(string str)
        {
            string[] sõned = str.Split(ERA.g_strTK[0]);

            m_pt.X = int.Parse(sõned[0]);
            m_pt.Y = int.Parse(sõned[1]);
            m_nLaius = int.Parse(sõned[2]);
            m_nKõrgus = int.Parse(sõned[3]);
            m_cl = ColorTranslator.FromWin32(int.Parse(sõned[4]));
            // Fills the existing m_KIRI object in place rather than creating a new one, so the
            // label must already hold a PKIRI, as the constructor provides.
            m_KIRI.SätiSõnest(sõned[5]);
            m_strTekst = sõned[6];
        }
    }
}
