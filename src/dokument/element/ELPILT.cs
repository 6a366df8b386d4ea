using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using EvtaRix.objekt;

namespace EvtaRix.dokument.element
{
    /// <summary>
    /// Picture in the text, placed and wrapped like the other objects. Its size is kept at zoom
    /// 100 and includes the padding and border bands; the picture is stretched to the inner area.
    /// </summary>
    public class ELPILT : OBJEKT, ICloneable
    {
        public Bitmap m_bmKujutis;

        public ELPILT()
        {
            m_bmKujutis = null;
        }

        /// <summary>
        /// Outer size = content size plus border and padding, both taken at zoom 100.
        /// </summary>
        public void ArvutaSuurus(int nLaius, int nKõrgus)
        {
            SätiLaius(nLaius + m_SERV.TooLaius(100) + m_TÄIDIS.TooLaius(100));
            SätiKõrgus(nKõrgus + m_SERV.TooKõrgus(100) + m_TÄIDIS.TooKõrgus(100));
            m_nTõus = 0;
        }

        /// <summary>
        /// A picture that has no size yet takes the size of its image; a size given earlier (by
        /// dragging or the size dialog) is kept, since it doesn't depend on the zoom.
        /// </summary>
        public void ArvutaSuurus(int nSuum)
        {
            if (TooLaius(100) == 0 && TooKõrgus(100) == 0)
                AutoSuurus(nSuum);
            m_nTõus = 0;
        }

        public void AutoSuurus(int nSuum)
        {
            ArvutaSuurus(m_bmKujutis.Width, m_bmKujutis.Height);
        }

        public void Joonista(Point pt, IntPtr hDC, int nReaKõrgus, bool bValitud, int nSuum, bool bUjuv)
        {
            pt.Offset(TooX(nSuum), TooY(nSuum));
            // Inline pictures sit on the bottom of their line.
            if (!bUjuv)
                pt.Offset(0, nReaKõrgus - TooKõrgus(nSuum));

            int nÄär = m_SERV.TooÄär(nSuum) + m_TÄIDIS.TooÄär(nSuum);
            Size cSisu = new Size(TooLaius(nSuum) - (m_SERV.TooLaius(nSuum) + m_TÄIDIS.TooLaius(nSuum)),
                TooKõrgus(nSuum) - (m_SERV.TooKõrgus(nSuum) + m_TÄIDIS.TooKõrgus(nSuum)));

            WIN32.SetWindowOrgEx(hDC, -pt.X, -pt.Y, IntPtr.Zero);
            if (cSisu.Width > 0 && cSisu.Height > 0)
            {
                // The picture is scaled to the inner area first, so BitBlt copies it 1:1.
                Bitmap bm = new Bitmap(m_bmKujutis, cSisu);
                IntPtr hMemDC = WIN32.CreateCompatibleDC(hDC);
                IntPtr hBitmap = bm.GetHbitmap();
                IntPtr hOld = WIN32.SelectObject(hMemDC, hBitmap);
                WIN32.BitBlt(hDC, nÄär, nÄär, cSisu.Width, cSisu.Height, hMemDC, 0, 0, WIN32.TernaryRasterOperations.SRCCOPY);
                WIN32.SelectObject(hMemDC, hOld);
                WIN32.DeleteObject(hBitmap);
                WIN32.DeleteDC(hMemDC);
                bm.Dispose();
            }
            JoonistaServ(hDC, new Rectangle(0, 0, TooLaius(nSuum), TooKõrgus(nSuum)), nSuum);

            if (bValitud)
                WIN32.PatBlt(hDC, 0, 0, TooLaius(nSuum), TooKõrgus(nSuum), WIN32.TernaryRasterOperations.PATINVERT);

            WIN32.SetWindowOrgEx(hDC, 0, 0, IntPtr.Zero);
        }

        /// <summary>
        /// The image is copied, so the clone can be changed or disposed separately.
        /// </summary>
        public object Clone()
        {
            ELPILT c = (ELPILT)MemberwiseClone();
            c.m_bmKujutis = (Bitmap)m_bmKujutis.Clone();
            return c;
        }

        /// <summary>
        /// Geometry at zoom 100, bands, border colour and wrap mode, then the image as Base64 PNG,
        /// each field ended by g_strINF.
        /// </summary>
        public string TooSisu()
        {
            MemoryStream ms = new MemoryStream();
            m_bmKujutis.Save(ms, ImageFormat.Png);

            return TooX(100).ToString() + ERA.g_strINF +
                TooY(100).ToString() + ERA.g_strINF +
                TooLaius(100).ToString() + ERA.g_strINF +
                TooKõrgus(100).ToString() + ERA.g_strINF +
                m_TÄIDIS.TooÄär(100).ToString() + ERA.g_strINF +
                m_SERV.TooÄär(100).ToString() + ERA.g_strINF +
                m_nServVärv.ToString() + ERA.g_strINF +
                m_MÄHKIMINE.ToString() + ERA.g_strINF +
                Convert.ToBase64String(ms.ToArray()) + ERA.g_strINF;
        }

        public void SätiSisust(string str)
        {
            string[] arr = str.Split(ERA.g_strINF[0]);
            SätiX(int.Parse(arr[0]));
            SätiY(int.Parse(arr[1]));
            SätiLaius(int.Parse(arr[2]));
            SätiKõrgus(int.Parse(arr[3]));
            m_TÄIDIS.SätiÄär(int.Parse(arr[4]));
            m_SERV.SätiÄär(int.Parse(arr[5]));
            m_nServVärv = int.Parse(arr[6]);
            m_MÄHKIMINE = (MÄHKIMINE)Enum.Parse(typeof(MÄHKIMINE), arr[7]);

            // Image.FromStream needs its stream for as long as the image lives, so the stream
            // stays open.
            byte[] by = Convert.FromBase64String(arr[8]);
            m_bmKujutis = (Bitmap)Image.FromStream(new MemoryStream(by));
            m_nTõus = 0;
        }
    }
}
