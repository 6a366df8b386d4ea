using System;
using System.Drawing;
using System.Windows.Forms;
using EvtaRix.dokument.element;

namespace EvtaRix.dokument
{
	public partial class DokÜmbris: Control
	{
		#region Lisamine

		/// <summary>
		/// Asks for a picture file and inserts the picture at the cursor. A file that can't be
		/// read as a picture gets a message and leaves the document and its history as they are.
		/// </summary>
		public void LisaPilt()
		{
			OpenFileDialog ofd = new OpenFileDialog();
			ofd.Title = "Lisa pilt";
			ofd.Filter = "BMP failid|*.bmp|JPG failid|*.jpg|GIF failid|*.gif|PNG failid|*.png|Kõik failid|*.*";
			ofd.FilterIndex = 5;
			ofd.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
			if (ofd.ShowDialog() == DialogResult.OK)
			{
				Bitmap bmPilt;
				try
				{
					// The picture is copied, so it doesn't keep the file open.
					Bitmap bmOriginaal = new Bitmap(ofd.FileName);
					bmPilt = new Bitmap(bmOriginaal);
					bmOriginaal.Dispose();
				}
				catch (Exception)
				{
					MessageBox.Show("Mittesobiv failitüüp.");
					ofd.Dispose();
					return;
				}
				LisaPilt(bmPilt);
			}
			ofd.Dispose();
			Focus();
		}

		/// <summary>
		/// Inserts the picture before the element at the cursor, also inside a table cell, with
		/// its natural size, the font and highlight of that element, and an undo step.
		/// </summary>
		public void LisaPilt(Bitmap bmPilt)
		{
			KoopiaMiinus("Elemendi lisamine");

			KustutaValitudElemendid();

			int nPealeElementeKokku = 0;
			for (int nP = 0; nP < m_arrPARAGRAAF.Count; nP++)
			{
				PARAGRAAF cPARAGRAAF = m_arrPARAGRAAF[nP];
				for (int nE = 0; nE < cPARAGRAAF.m_arrELEMENT.Count; nE++)
				{
					ELEMENT cELEMENT = cPARAGRAAF.m_arrELEMENT[nE];
					if (nPealeElementeKokku == m_nKursor)
					{
						ELPILT cELPILT = new ELPILT();
						cELPILT.m_bmKujutis = bmPilt;
						cELPILT.m_KIRI = (KIRI)cELEMENT.m_KIRI.Clone();
						cELPILT.m_nEsiletõst = cELEMENT.m_nEsiletõst;
						cELPILT.ArvutaSuurus(m_nSuum);

						cPARAGRAAF.m_arrELEMENT.Insert(nE, cELPILT);
						cPARAGRAAF.ReastaRead(m_arrRIDA, m_cVaade.ClientSize.Width, m_nSuum, m_arrPARAGRAAF);

						Värskenda(true, true, false, false, true);

						KoopiaPluss("Elemendi lisamine");
						return;
					}

					nPealeElementeKokku++;

					if (cELEMENT.GetType() == typeof(ELTABEL) &&
						(cELEMENT as ELTABEL).LisaPilt(bmPilt, ref nPealeElementeKokku, ref m_nKursor, ref m_nShiftKursor, m_nSuum))
					{
						cPARAGRAAF.ReastaRead(m_arrRIDA, m_cVaade.ClientSize.Width, m_nSuum, m_arrPARAGRAAF);
						(cELEMENT as ELTABEL).ArvutaLahtriteKõrgused(m_nSuum);
						(cELEMENT as ELTABEL).ArvutaSuurus(m_nSuum);

						Värskenda(true, true, false, false, true);

						KoopiaPluss("Elemendi lisamine");
						return;
					}
				}
			}
		}

		#endregion
	}
}
