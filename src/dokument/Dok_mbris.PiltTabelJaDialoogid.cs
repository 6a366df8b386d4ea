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


		/// <summary>
		/// Inserts a table of nVeerge columns and nRidu rows, as wide as the view, before the
		/// element at the cursor (also inside a table cell), and puts the caret in its first cell.
		/// </summary>
		public void LisaTabel(int nVeerge, int nRidu)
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
						ELTABEL cELTABEL = new ELTABEL(nVeerge, nRidu, m_cVaade.ClientSize.Width, m_nSuum);
						cELTABEL.m_KIRI = (KIRI)cELEMENT.m_KIRI.Clone();
						cELTABEL.m_nEsiletõst = cELEMENT.m_nEsiletõst;
						cELTABEL.ArvutaSuurus(m_nSuum);

						cPARAGRAAF.m_arrELEMENT.Insert(nE, cELTABEL);
						m_nKursor++;
						m_nShiftKursor = m_nKursor;
						ReastaElemendid();

						Värskenda(true, true, false, false, true);

						KoopiaPluss("Elemendi lisamine");
						return;
					}

					nPealeElementeKokku++;

					if (cELEMENT.GetType() == typeof(ELTABEL) &&
						(cELEMENT as ELTABEL).LisaTabel(nVeerge, nRidu, ref nPealeElementeKokku, ref m_nKursor, ref m_nShiftKursor, m_nSuum))
					{
						ReastaElemendid();

						Värskenda(true, true, false, false, true);

						KoopiaPluss("Elemendi lisamine");
						return;
					}
				}
			}
		}

		#endregion

		#region Tabel

		/// <summary>
		/// Inserts a column before the column of the cell at the cursor.
		/// </summary>
		public void LisaVeerg()
		{
			TBLAHTER cLahter = TooValitudElement().m_TabelLahter;
			KoopiaMiinus("Veeru lisamine");
			cLahter.m_TABEL.LisaVeerg(cLahter.m_nVeerg, m_nSuum);
			MuudetudTabel(cLahter.m_TABEL, "Veeru lisamine");
		}

		/// <summary>
		/// Inserts a row before the row of the cell at the cursor.
		/// </summary>
		public void LisaRida()
		{
			TBLAHTER cLahter = TooValitudElement().m_TabelLahter;
			KoopiaMiinus("Rea lisamine");
			cLahter.m_TABEL.LisaRida(cLahter.m_nRida, m_nSuum);
			MuudetudTabel(cLahter.m_TABEL, "Rea lisamine");
		}

		/// <summary>
		/// Adds a row after the last row of the table at the cursor, as Tab in its last cell does.
		/// </summary>
		public void LisaUusRida()
		{
			ELTABEL cTabel = TooValitudElement().m_TabelLahter.m_TABEL;
			KoopiaMiinus("Rea lisamine");
			cTabel.LisaRida(cTabel.m_nRidu, m_nSuum);
			MuudetudTabel(cTabel, "Rea lisamine");
		}

		public void KustutaVeerg()
		{
			TBLAHTER cLahter = TooValitudElement().m_TabelLahter;
			KoopiaMiinus("Veeru kustutamine");
			cLahter.m_TABEL.KustutaVeerg(cLahter.m_nVeerg, m_nSuum);
			MuudetudTabel(cLahter.m_TABEL, "Veeru kustutamine");
		}

		public void KustutaRida()
		{
			TBLAHTER cLahter = TooValitudElement().m_TabelLahter;
			KoopiaMiinus("Rea kustutamine");
			cLahter.m_TABEL.KustutaRida(cLahter.m_nRida, m_nSuum);
			MuudetudTabel(cLahter.m_TABEL, "Rea kustutamine");
		}

		/// <summary>
		/// Lays the document out after a table changed; a table left with no rows or columns is
		/// removed. Closes the undo step.
		/// </summary>
		private void MuudetudTabel(ELTABEL cTabel, string strKirjeldus)
		{
			if (cTabel.m_nRidu == 0 || cTabel.m_nVeerge == 0)
				KustutaTabel(cTabel);
			m_nShiftKursor = m_nKursor;
			ReastaElemendid();
			Värskenda(true, true, false, false, true);
			KoopiaPluss(strKirjeldus);
		}

		#endregion

		#region Objekt

		/// <summary>
		/// Adds the formula's working out, step by step, below it.
		/// </summary>
		public void RehkendaValem()
		{
			ELVALEM cValem = TooValitudElement() as ELVALEM;
			KoopiaMiinus("Rehkendamine");
			cValem.Arvuta(m_nSuum);
			cValem.Säti(m_nSuum);
			cValem.AutoSuurus(m_nSuum);
			ObjektMuudetud(cValem, "Rehkendamine");
		}

		/// <summary>
		/// Position (at zoom 100), wrap mode and size of the selected object. The original size
		/// that the dialog can reset to is a picture's own size; other objects have none.
		/// </summary>
		public void PaigutusSuurusDialoog()
		{
			OBJEKT cObjekt = TooValitudElement() as OBJEKT;
			dialoog.PaigutusSuurus cDialoog = new dialoog.PaigutusSuurus();
			cDialoog.BoksX.Text = cObjekt.TooX(100).ToString();
			cDialoog.BoksY.Text = cObjekt.TooY(100).ToString();
			cDialoog.BoksLaius.Text = cObjekt.TooLaius(100).ToString();
			cDialoog.BoksKõrgus.Text = cObjekt.TooKõrgus(100).ToString();
			cDialoog.ValikReale.Checked = cObjekt.m_MÄHKIMINE == OBJEKT.MÄHKIMINE.Reale;
			cDialoog.ValikEtte.Checked = cObjekt.m_MÄHKIMINE == OBJEKT.MÄHKIMINE.Ette;
			cDialoog.ValikTaha.Checked = cObjekt.m_MÄHKIMINE == OBJEKT.MÄHKIMINE.Taha;
			Bitmap bmPilt = cObjekt is ELPILT ? (cObjekt as ELPILT).m_bmKujutis : null;
			int nÄäred = cObjekt.m_SERV.TooLaius(100) + cObjekt.m_TÄIDIS.TooLaius(100);
			cDialoog.PealdisOrgLaius.Text = bmPilt == null ? "0" : (bmPilt.Width + nÄäred).ToString();
			cDialoog.PealdisOrgKõrgus.Text = bmPilt == null ? "0" : (bmPilt.Height + nÄäred).ToString();
			if (cDialoog.ShowDialog() == DialogResult.OK)
			{
				KoopiaMiinus("Elemendi vormindamine");
				cObjekt.m_MÄHKIMINE = cDialoog.ValikReale.Checked ? OBJEKT.MÄHKIMINE.Reale :
					cDialoog.ValikEtte.Checked ? OBJEKT.MÄHKIMINE.Ette : OBJEKT.MÄHKIMINE.Taha;
				cObjekt.SätiX(int.Parse(cDialoog.BoksX.Text));
				cObjekt.SätiY(int.Parse(cDialoog.BoksY.Text));
				cObjekt.SätiLaius(int.Parse(cDialoog.BoksLaius.Text));
				cObjekt.SätiKõrgus(int.Parse(cDialoog.BoksKõrgus.Text));
				ObjektMuudetud(cObjekt, "Elemendi vormindamine");
			}
			cDialoog.Dispose();
		}

		/// <summary>
		/// Position, wrap mode and size of the selected shape.
		/// </summary>
		public void PaigutusÜksus2Dialoog()
		{
			ELKUJUND cKujund = TooValitudElement() as ELKUJUND;
			dialoog.PaigutusSuurus2 cDialoog = new dialoog.PaigutusSuurus2();
			cDialoog.BoksX.Text = cKujund.TooX(100).ToString();
			cDialoog.BoksY.Text = cKujund.TooY(100).ToString();
			cDialoog.BoksLaius.Text = cKujund.TooLaius(100).ToString();
			cDialoog.BoksKõrgus.Text = cKujund.TooKõrgus(100).ToString();
			cDialoog.ValikEtte.Checked = cKujund.m_MÄHKIMINE == ELKUJUND.MÄHKIMINE.Ette;
			cDialoog.ValikTaha.Checked = cKujund.m_MÄHKIMINE == ELKUJUND.MÄHKIMINE.Taha;
			if (cDialoog.ShowDialog() == DialogResult.OK)
			{
				KoopiaMiinus("Elemendi vormindamine");
				cKujund.m_MÄHKIMINE = cDialoog.ValikEtte.Checked ? ELKUJUND.MÄHKIMINE.Ette : ELKUJUND.MÄHKIMINE.Taha;
				cKujund.SätiX(int.Parse(cDialoog.BoksX.Text));
				cKujund.SätiY(int.Parse(cDialoog.BoksY.Text));
				cKujund.SätiLaius(int.Parse(cDialoog.BoksLaius.Text));
				cKujund.SätiKõrgus(int.Parse(cDialoog.BoksKõrgus.Text));
				ObjektMuudetud(cKujund, "Elemendi vormindamine");
			}
			cDialoog.Dispose();
		}

		/// <summary>
		/// Border colour, border and padding widths of the selected object. The content keeps its
		/// size, so the object grows or shrinks with the bands.
		/// </summary>
		public void ServTäidisDialoog()
		{
			OBJEKT cObjekt = TooValitudElement() as OBJEKT;
			dialoog.ServTäidis cDialoog = new dialoog.ServTäidis();
			cDialoog.BoksVärv.SätiVärv(cObjekt.m_nServVärv);
			cDialoog.BoksServPaksus.Text = cObjekt.m_SERV.TooÄär(100).ToString();
			cDialoog.BoksTäidisPaksus.Text = cObjekt.m_TÄIDIS.TooÄär(100).ToString();
			if (cDialoog.ShowDialog() == DialogResult.OK)
			{
				KoopiaMiinus("Elemendi vormindamine");
				int nÄäred = cObjekt.m_SERV.TooLaius(100) + cObjekt.m_TÄIDIS.TooLaius(100);
				cObjekt.m_nServVärv = cDialoog.BoksVärv.TooVärv();
				cObjekt.m_SERV.SätiÄär(int.Parse(cDialoog.BoksServPaksus.Text));
				cObjekt.m_TÄIDIS.SätiÄär(int.Parse(cDialoog.BoksTäidisPaksus.Text));
				nÄäred = cObjekt.m_SERV.TooLaius(100) + cObjekt.m_TÄIDIS.TooLaius(100) - nÄäred;
				cObjekt.SätiLaius(cObjekt.TooLaius(100) + nÄäred);
				cObjekt.SätiKõrgus(cObjekt.TooKõrgus(100) + nÄäred);
				ObjektMuudetud(cObjekt, "Elemendi vormindamine");
			}
			cDialoog.Dispose();
		}

		/// <summary>
		/// Line colour and width, fill and angle of the selected shape.
		/// </summary>
		public void KujundOmadusedDialoog()
		{
			ELKUJUND cKujund = TooValitudElement() as ELKUJUND;
			dialoog.KujundOmadused cDialoog = new dialoog.KujundOmadused();
			cDialoog.BoksJooneVärv.SätiVärv(cKujund.m_clJoon);
			cDialoog.BoksPaksus.Text = cKujund.m_nPaksus.ToString();
			cDialoog.BoksTagaplaan.SätiVärv(cKujund.m_nTagaplaan);
			cDialoog.BoksNurk.Text = cKujund.m_fNurk.ToString();
			if (cDialoog.ShowDialog() == DialogResult.OK)
			{
				KoopiaMiinus("Elemendi vormindamine");
				cKujund.m_clJoon = cDialoog.BoksJooneVärv.Värv;
				cKujund.m_nPaksus = int.Parse(cDialoog.BoksPaksus.Text);
				cKujund.m_nTagaplaan = cDialoog.BoksTagaplaan.TooVärv();
				cKujund.m_fNurk = float.Parse(cDialoog.BoksNurk.Text);
				ObjektMuudetud(cKujund, "Elemendi vormindamine");
			}
			cDialoog.Dispose();
		}

		/// <summary>
		/// Alignment of the selected caption's paragraphs; the dialog lists Vasak, Keskel, Parem.
		/// </summary>
		public void HorisontaalJoondusDialoog()
		{
			ELPEALDIS cPealdis = TooValitudElement() as ELPEALDIS;
			dialoog.HoriJoondus cDialoog = new dialoog.HoriJoondus((int)cPealdis.m_arrPPARAGRAAF[0].m_Joondus - 1);
			if (cDialoog.ShowDialog() == DialogResult.OK)
			{
				KoopiaMiinus("Elemendi vormindamine");
				foreach (boks.pealdis.PPARAGRAAF p in cPealdis.m_arrPPARAGRAAF)
					p.m_Joondus = (boks.pealdis.PPARAGRAAF.HoriJoondus)(cDialoog.Joondus + 1);
				ObjektMuudetud(cPealdis, "Elemendi vormindamine");
			}
			cDialoog.Dispose();
		}

		/// <summary>
		/// Edits the selected caption's text in the caption dialog; the caption then takes the
		/// size of its new text.
		/// </summary>
		public void MuudaTekstDialoog()
		{
			ELPEALDIS cPealdis = TooValitudElement() as ELPEALDIS;
			dialoog.LisaPealdis cDialoog = new dialoog.LisaPealdis();
			cDialoog.BoksTekst.Säti(cPealdis.m_arrPPARAGRAAF, m_nSuum);
			if (cDialoog.ShowDialog() == DialogResult.OK)
			{
				KoopiaMiinus("Elemendi vormindamine");
				cPealdis.Säti(cDialoog.BoksTekst.m_arrPARAGRAAF, m_nSuum);
				cPealdis.AutoSuurus(m_nSuum);
				ObjektMuudetud(cPealdis, "Elemendi vormindamine");
			}
			cDialoog.Dispose();
		}

		/// <summary>
		/// The selected caption takes the size of its text.
		/// </summary>
		public void AutosuurusÜksusDialoog()
		{
			ELPEALDIS cPealdis = TooValitudElement() as ELPEALDIS;
			KoopiaMiinus("Elemendi vormindamine");
			cPealdis.AutoSuurus(m_nSuum);
			ObjektMuudetud(cPealdis, "Elemendi vormindamine");
		}

		/// <summary>
		/// Lays an object's content out again in its new size, then the document, and closes
		/// the undo step.
		/// </summary>
		private void ObjektMuudetud(ELEMENT cElement, string strKirjeldus)
		{
			if (cElement.GetType() == typeof(ELTBOKS))
				(cElement as ELTBOKS).ReastaElemendid(m_nSuum);
			else if (cElement.GetType() == typeof(ELPEALDIS))
				(cElement as ELPEALDIS).ReastaElemendid(m_nSuum);
			else if (cElement.GetType() == typeof(ELVALEM))
				(cElement as ELVALEM).Säti(m_nSuum);
			ReastaElemendid();
			Värskenda(true, true, false, false, true);
			KoopiaPluss(strKirjeldus);
		}

		#endregion
	}
}
