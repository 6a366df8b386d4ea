/*
 * A single point with m_nPaksus and a colour. TooSisu serialises it as four fields (X, Y,
 * m_nPaksus, Win32 colour) joined by ERA.g_strTK, and SätiSisust restores them in the same order.
 * SätiSisust needs at least four numeric fields; otherwise it throws part-way through. Clone is a
 * plain memberwise copy of value-type fields.
 */
using EvtaRix.objekt;
using System;
using System.Drawing;

namespace EvtaRix.boks.graafika
{
    public class JELPUNKT :JELEMENT, ICloneable
    {
        public Point m_pt;
        public int m_nPaksus;
        public Color m_cl;

        public JELPUNKT()
        {
            m_pt = new Point();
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
                  m_nPaksus.ToString() + ERA.g_strTK +
                  ColorTranslator.ToWin32(m_cl).ToString();

            return str;
        }

        public void SätiSisust(string str)
        {
            string[] sõned = str.Split(ERA.g_strTK[0]);

            m_pt.X = int.Parse(sõned[0]);
            m_pt.Y = int.Parse(sõned[1]);
            m_nPaksus = int.Parse(sõned[2]);
            m_cl = ColorTranslator.FromWin32(int.Parse(sõned[3]));
        }
    }
}
