/*
 * Holds a segment given by two points, with m_nPaksus defaulting to 1 and an opaque black colour,
 * and turns it into one text record and back. TooSisu joins six values with ERA.g_strTK, and
 * SätiSisust splits on that string's first character, so both must keep the same field order.
 * Clone is a shallow copy, which is enough because Point and Color are value types.
 */
using EvtaRix.objekt;
using System;
using System.Drawing;

namespace EvtaRix.boks.graafika
{
    public class JELJOON: JELEMENT, ICloneable
    {
        public Point m_pt1;
        public Point m_pt2;
        public int m_nPaksus;
        public Color m_cl;

        public JELJOON()
        {
            m_pt1 = new Point();
            m_pt2 = new Point();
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
            // The colour is stored through ToWin32, which drops alpha: pure red (255,0,0) becomes
            // 255.
            str = m_pt1.X.ToString() + ERA.g_strTK +
                  m_pt1.Y.ToString() + ERA.g_strTK +
                  m_pt2.X.ToString() + ERA.g_strTK +
                  m_pt2.Y.ToString() + ERA.g_strTK +
                  m_nPaksus.ToString() + ERA.g_strTK +
                  ColorTranslator.ToWin32(m_cl).ToString();

            return str;
        }

        public void SätiSisust(string str)
        {
            string[] sõned = str.Split(ERA.g_strTK[0]);

            m_pt1.X = int.Parse(sõned[0]);
            m_pt1.Y = int.Parse(sõned[1]);
            m_pt2.X = int.Parse(sõned[2]);
            m_pt2.Y = int.Parse(sõned[3]);
            m_nPaksus = int.Parse(sõned[4]);

            m_cl = ColorTranslator.FromWin32(int.Parse(sõned[5]));
        }
    }
}
