/*
 * An element made of one point, m_nLaius and m_nKõrgus (both 0 at first), m_nPaksus and a colour.
 * TooSisu joins the six values with ERA.g_strTK in that order, ending with the Win32 colour.
 * SätiSisust splits on the first character of ERA.g_strTK and parses the values back in the same
 * order. Clone is memberwise, and all fields are values, so the copy is independent.
 */
using EvtaRix.objekt;
using System;
using System.Drawing;

namespace EvtaRix.boks.graafika
{
    public class JELRISTKÜLIK : JELEMENT, ICloneable
    {
        public Point m_pt;
        public int m_nLaius;
        public int m_nKõrgus;
        public int m_nPaksus;
        public Color m_cl;

        public JELRISTKÜLIK()
        {
            m_pt = new Point();
            m_nLaius = 0;
            m_nKõrgus = 0;
            m_nPaksus = 1;
            m_cl = Color.FromArgb(0x00, 0x00, 0x00);
        }

        public object Clone()
        {
            return (object)this.MemberwiseClone();
        }

        public string TooSisu()
        {
            string str = "";
            str = m_pt.X.ToString() + ERA.g_strTK +
                  m_pt.Y.ToString() + ERA.g_strTK +
                  m_nLaius.ToString() + ERA.g_strTK +
                  m_nKõrgus.ToString() + ERA.g_strTK +
                  m_nPaksus.ToString() + ERA.g_strTK +
                  ColorTranslator.ToWin32(m_cl).ToString();

            return str;
        }

        public void SätiSisust(string str)
        {
            string[] sõned = str.Split(ERA.g_strTK[0]);

            m_pt.X = int.Parse(sõned[0]);
            m_pt.Y = int.Parse(sõned[1]);
            m_nLaius = int.Parse(sõned[2]);
            m_nKõrgus = int.Parse(sõned[3]);
            m_nPaksus = int.Parse(sõned[4]);
            m_cl = ColorTranslator.FromWin32(int.Parse(sõned[5]));
        }
    }
}
