/*
 * Lays out a table as a row-major grid of TBLAHTER cells, sizes it, draws it and routes editing,
 * cursor, clipboard and save/load calls to its cells. Every geometric pass first finds each row's
 * tallest cell, then walks the cells row by row, advancing x by cell width plus one pixel and y by
 * row height plus one pixel for the grid lines. Editing calls pass one shared element counter
 * through the cells in list order and stop at the first cell that reports it handled the call.
 * After the grid's shape or content changes, ArvutaLahtriteKõrgused must run before ArvutaSuurus,
 * because the size is summed from the equalized cell heights.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using EvtaRix.boks;
using EvtaRix.boks.pealdis;
using EvtaRix.objekt;

namespace EvtaRix.dokument.element
{
	public class ELTABEL : ELEMENT
	{
		public int m_nVeerge; // tabeli veergude arv
		public int m_nRidu; // tabeli ridade arv
		/// <summary>
		/// Cell of row i and column j sits at index i * m_nVeerge + j; every indexed loop below
		/// depends on this order and on Count being m_nVeerge * m_nRidu.
		/// </summary>
		public List<TBLAHTER> m_arrLAHTER; // tabeli lahtrid
		/// <summary>
		/// Set to zero here and to the zoom passed to Clone; no other shown code reads it.
		/// </summary>
		public int m_nSuum; // selle objekti suurus

		public ELTABEL(int nVeerge, int nRidu, int nAknaLaius, int nSuum)
		{
			m_nSuum = 0;
			m_nVeerge = nVeerge;
			m_nRidu = nRidu;

			m_arrLAHTER = new List<TBLAHTER>();
			// Shares the window width among the columns after one pixel per vertical grid line
			// (columns + 1): a width of 400 with 3 columns gives (400 - 4) / 3 = 132 per cell. A
			// column count of zero throws DivideByZeroException.
			int nLaius = (nAknaLaius - (nVeerge + 1)) / nVeerge;
			for (int i = 0; i < nRidu; i++)
			{
				for (int j = 0; j < nVeerge; j++)
				{
					TBLAHTER lahter = new TBLAHTER(j, i, nLaius, nSuum, this);
					m_arrLAHTER.Add(lahter);
				}
			}

			// Gives every cell a height at once, so the table can be measured and drawn right
			// after construction.
			ArvutaLahtriteKõrgused(nSuum);
		}

		// Arvutab tabeli suuruse ja positsioneerib lahtrid
		public void ArvutaSuurus(int nSuum)
		{
			int[] arrVeergudeLaiused = new int[m_nVeerge];
			int[] arrRiduKõrgused = new int[m_nRidu];

			for (int i = 0; i < m_nRidu; i++)
			{
				for (int j = 0; j < m_nVeerge; j++)
				{
					TBLAHTER lahter = m_arrLAHTER[i * m_nVeerge + j];
					// A column is as wide as its widest cell, and a row as tall as its tallest
					// cell.
					if (arrVeergudeLaiused[j] < lahter.TooLaius(nSuum))
						arrVeergudeLaiused[j] = lahter.TooLaius(nSuum);
					if (arrRiduKõrgused[i] < lahter.m_nKõrgus)
						arrRiduKõrgused[i] = lahter.m_nKõrgus;
				}
			}

			// Column widths 100 and 50 give a table width of 150 + 2 + 1 = 153.
			SätiLaius(arrVeergudeLaiused.Sum() + m_nVeerge + 1); // lahtrite reservatud laiused + veergude arv + 1 (parempoolne raam)
			SätiKõrgus(arrRiduKõrgused.Sum() + m_nRidu + 1); // lahtrite reservatud kõrgused + ridade arv + 1 (alumine raam)
			m_nTõus = 0;
		}

		// Arvutab lahtrite kõrguse
		public void ArvutaLahtriteKõrgused(int nSuum)
		{
			int[] arrRiduKõrgused = new int[m_nRidu];

			for (int i = 0; i < m_nRidu; i++)
			{
				for (int j = 0; j < m_nVeerge; j++)
				{
					TBLAHTER lahter = m_arrLAHTER[i * m_nVeerge + j];
					// Each cell first measures its own content; the second pass then gives every
					// cell in a row the row's maximum, so borders line up and later passes can
					// read one height per row.
					lahter.ArvutaKõrgus(nSuum);
					if (arrRiduKõrgused[i] < lahter.m_nKõrgus)
						arrRiduKõrgused[i] = lahter.m_nKõrgus;
				}
			}

			for (int i = 0; i < m_nRidu; i++)
				for (int j = 0; j < m_nVeerge; j++)
					m_arrLAHTER[i * m_nVeerge + j].m_nKõrgus = arrRiduKõrgused[i];
		}

		// Joonistab objekti
		public void Joonista(Point ptNihe, IntPtr hDC, bool bValitud, int nSuum, ref int nElemendiLoendur, int n1, int n2, IntPtr hAknaRegioon, bool bFookuses, int nKursor, int nShiftKursor, bool bKuvaMärgid)
		{
			Point ptA = new Point(TooX(nSuum)+ptNihe.X, TooY(nSuum)+ptNihe.Y);

			int[] arrRiduKõrgused = new int[m_nRidu];
			for (int i = 0; i < m_nRidu; i++)
			{
				for (int j = 0; j < m_nVeerge; j++)
				{
					TBLAHTER lahter = m_arrLAHTER[i * m_nVeerge + j];
					if (arrRiduKõrgused[i] < lahter.m_nKõrgus)
						arrRiduKõrgused[i] = lahter.m_nKõrgus;
				}
			}

			// A one-pixel solid grey pen for the grid; the previous pen is reselected before this
			// one is deleted, since a GDI object should not be deleted while still selected into
			// the device context.
			IntPtr hŠarž = WIN32.CreatePen(WIN32.PenStyle.PS_SOLID, 1, (uint) ColorTranslator.ToWin32(Color.FromArgb(194, 194, 194)));
			IntPtr hVanaŠarž = WIN32.SelectObject(hDC, hŠarž);
			int nY = ptA.Y;

			for (int i = 0; i < m_nRidu; i++)
			{
				int nX = ptA.X;

				for (int j = 0; j < m_nVeerge; j++)
				{
					TBLAHTER lahter = m_arrLAHTER[i * m_nVeerge + j];

					// Each cell draws only its own bottom and right borders; the table's top and
					// left edges are drawn once after the loop, so shared borders are not drawn
					// twice.
					WIN32.MoveToEx(hDC, nX, nY + lahter.m_nKõrgus + 1, IntPtr.Zero);
					WIN32.LineTo(hDC, nX + lahter.TooLaius(nSuum) + 2, nY + lahter.m_nKõrgus + 1);

					WIN32.MoveToEx(hDC, nX + lahter.TooLaius(nSuum) + 1, nY, IntPtr.Zero);
					WIN32.LineTo(hDC, nX + lahter.TooLaius(nSuum) + 1, nY + lahter.m_nKõrgus + 1);

					// The cell's content is drawn at the cell's top-left corner, inside the
					// borders around it.
					lahter.JoonistaLahter(hDC, ref nElemendiLoendur, new Point(nX, nY), nSuum, n1, n2, hAknaRegioon, bFookuses, nKursor, nShiftKursor, bKuvaMärgid);
					nX += lahter.TooLaius(nSuum) + 1;
				}
				// Steps by the row maximum rather than the cell height, so rows stay aligned even
				// if heights were not equalized.
				nY += arrRiduKõrgused[i] + 1;
			}

			WIN32.MoveToEx(hDC, ptA.X, ptA.Y, IntPtr.Zero);
			WIN32.LineTo(hDC, ptA.X+TooLaius(nSuum), ptA.Y);

			WIN32.MoveToEx(hDC, ptA.X, ptA.Y, IntPtr.Zero);
			WIN32.LineTo(hDC, ptA.X, ptA.Y+TooKõrgus(nSuum));

			WIN32.SelectObject(hDC, hVanaŠarž);
			WIN32.DeleteObject(hŠarž);
		}

		// Arvutab elemendi maksimaalse indeksi
		public void TooMaksKursor(ref int nElemendiLoendur)
		{
			for (int i = 0; i < m_arrLAHTER.Count; i++)
			{
				TBLAHTER lahter = m_arrLAHTER[i];
				// Cells take consecutive ranges of the shared counter in list order; each cell
				// records where its range starts, and its own TooMaksKursor advances the counter
				// past its elements.
				lahter.m_nAlgusIndeks = nElemendiLoendur;
				lahter.TooMaksKursor(ref nElemendiLoendur);
			}
		}

		// Joonistab kursori objekti ees
		public void JoonistaKursor(IntPtr hDC, ref int nElemendiLoendur, int nKursor, Point ptNihe, bool bFookuses, int nSuum)
		{
			// Computes the same cell origins as Joonista, so the cursor lands where the cell
			// content was drawn.
			Point ptA = new Point(TooX(nSuum)+ptNihe.X, TooY(nSuum)+ptNihe.Y);

			int[] arrRiduKõrgused = new int[m_nRidu];
			for (int i = 0; i < m_nRidu; i++)
			{
				for (int j = 0; j < m_nVeerge; j++)
				{
					TBLAHTER lahter = m_arrLAHTER[i * m_nVeerge + j];
					if (arrRiduKõrgused[i] < lahter.m_nKõrgus)
						arrRiduKõrgused[i] = lahter.m_nKõrgus;
				}
			}

			int nY = ptA.Y;
			for (int i = 0; i < m_nRidu; i++)
			{
				int nX = ptA.X;

				for (int j = 0; j < m_nVeerge; j++)
				{
					TBLAHTER lahter = m_arrLAHTER[i * m_nVeerge + j];

					lahter.JoonistaKursor(hDC, ref nElemendiLoendur, nKursor, new Point(nX, nY), bFookuses, nSuum);

					nX += lahter.TooLaius(nSuum) + 1;
				}
				nY += arrRiduKõrgused[i] + 1;
			}
		}

		// Muudab tabeli suurust
		public void Suumi(int nSuum)
		{
			for (int i = 0; i < m_arrLAHTER.Count; i++)
			{
				m_arrLAHTER[i].Suumi(nSuum);
			}
		}

		// Lisab märgi objektisse
		public bool LisaMärk(char sMärk, ref int nElemendiLoendur, ref int nKursor, ref int nShiftKursor, int nSuum, bool bInsertSees)
		{
			// This and the other boolean forwarders below try the cells in row-major order,
			// passing the shared counter and cursor by reference; the first cell that returns true
			// ends the search, and false means no cell took the action.
			for (int i = 0; i < m_arrLAHTER.Count; i++)
			{
				if (m_arrLAHTER[i].LisaMärk(sMärk, ref nElemendiLoendur, ref nKursor, ref nShiftKursor, nSuum, bInsertSees))
					return true;
			}
			return false;
		}

		// Lisab teksti objekti
		public bool LisaTekst(string strVanaTekst, string strUusTekst, ref int nElemendiLoendur, ref int nKursor, ref int nShiftKursor, int nSuum)
		{
			for (int i = 0; i < m_arrLAHTER.Count; i++)
			{
				if (m_arrLAHTER[i].LisaTekst(strVanaTekst, strUusTekst, ref nElemendiLoendur, ref nKursor, ref nShiftKursor, nSuum))
					return true;
			}
			return false;
		}

		// Lisab sümboli
		public bool LisaSümbol(char sMärk, string strKirjatüüp, ref int nElemendiLoendur, ref int nKursor, ref int nShiftKursor, int nSuum)
		{
			for (int i = 0; i < m_arrLAHTER.Count; i++)
			{
				if (m_arrLAHTER[i].LisaSümbol(sMärk, strKirjatüüp, ref nElemendiLoendur, ref nKursor, ref nShiftKursor, nSuum))
					return true;
			}
			return false;
		}

		// Lisab sümbolid
		public bool LisaSümbolid(string strSümbolid, string[] arrKirjatüüp, ref int nElemendiLoendur, ref int nKursor, ref int nShiftKursor, int nSuum)
		{
			for (int i = 0; i < m_arrLAHTER.Count; i++)
			{
				if (m_arrLAHTER[i].LisaSümbolid(strSümbolid, arrKirjatüüp, ref nElemendiLoendur, ref nKursor, ref nShiftKursor, nSuum))
					return true;
			}
			return false;
		}

		// Lisab enterklahvi
		public bool KlahvEnter(ref int nElemendiLoendur, ref int nKursor, ref int nShiftKursor, int nSuum)
		{
			for (int i = 0; i < m_arrLAHTER.Count; i++)
			{
				if (m_arrLAHTER[i].KlahvEnter(ref nElemendiLoendur, ref nKursor, ref nShiftKursor, nSuum))
					return true;
			}
			return false;
		}

		// Lisab tabi objekti
		public bool LisaTab(ref int nElemendiLoendur, ref int nKursor, ref int nShiftKursor, int nSuum)
		{
			for (int i = 0; i < m_arrLAHTER.Count; i++)
			{
				if (m_arrLAHTER[i].LisaTab(ref nElemendiLoendur, ref nKursor, ref nShiftKursor, nSuum))
					return true;
			}
			return false;
		}

		// Lisab pildi objekti
		public bool LisaPilt(Bitmap bmPilt, ref int nElemendiLoendur, ref int nKursor, ref int nShiftKursor, int nSuum)
		{
			for (int i = 0; i < m_arrLAHTER.Count; i++)
			{
				if (m_arrLAHTER[i].LisaPilt(bmPilt, ref nElemendiLoendur, ref nKursor, ref nShiftKursor, nSuum))
					return true;
			}
			return false;
		}

		// Lisab tabeli objekti
		public bool LisaTabel(int nVeerge, int nRidu, ref int nElemendiLoendur, ref int nKursor, ref int nShiftKursor, int nSuum)
		{
			for (int i = 0; i < m_arrLAHTER.Count; i++)
			{
				if (m_arrLAHTER[i].LisaTabel(nVeerge, nRidu, ref nElemendiLoendur, ref nKursor, ref nShiftKursor, nSuum))
					return true;
			}
			return false;
		}

		// Viib kursori rea algusse
		public bool KlahvHome(ref int nElemendiLoendur, ref int nKursor)
		{
			for (int i = 0; i < m_arrLAHTER.Count; i++)
			{
				if (m_arrLAHTER[i].KlahvHome(ref nElemendiLoendur, ref nKursor))
					return true;
			}
			return false;
		}

		// Viib kursori rea lõppu
		public bool KlahvEnd(ref int nElemendiLoendur, ref int nKursor)
		{
			for (int i = 0; i < m_arrLAHTER.Count; i++)
			{
				if (m_arrLAHTER[i].KlahvEnd(ref nElemendiLoendur, ref nKursor))
					return true;
			}
			return false;
		}

		// Kustutab objekti
		public bool KustutaElement(ref int nElemendiLoendur, int nIndeks)
		{
			for (int i = 0; i < m_arrLAHTER.Count; i++)
			{
				if (m_arrLAHTER[i].KustutaElement(ref nElemendiLoendur, nIndeks))
					return true;
			}
			return false;
		}

		// Kustutab eelmise objekti
		public bool EelKustutaElement(ref int nElemendiLoendur, int nIndeks)
		{
			for (int i = 0; i < m_arrLAHTER.Count; i++)
			{
				if (m_arrLAHTER[i].EelKustutaElement(ref nElemendiLoendur, nIndeks))
					return true;
			}
			return false;
		}

		// Lisab tekstibloki
		public bool LisaTekstiboks(ref int nElemendiLoendur, ref int nKursor, ref int nShiftKursor, int nSuum)
		{
			for (int i = 0; i < m_arrLAHTER.Count; i++)
			{
				if (m_arrLAHTER[i].LisaTekstiboks(ref nElemendiLoendur, ref nKursor, ref nShiftKursor, nSuum))
					return true;
			}
			return false;
		}

		// Lisab pealdise
		public bool LisaPealdis(List<PPARAGRAAF> arrPEALDISPARAGRAAF, ref int nElemendiLoendur, ref int nKursor, ref int nShiftKursor, int nSuum)
		{
			for (int i = 0; i < m_arrLAHTER.Count; i++)
			{
				if (m_arrLAHTER[i].LisaPealdis(arrPEALDISPARAGRAAF, ref nElemendiLoendur, ref nKursor, ref nShiftKursor, nSuum))
					return true;
			}
			return false;
		}

		// Lisab kujundi
		public bool LisaKujund(ELKUJUND.KTÜÜP tüüp, ref int nElemendiLoendur, ref int nKursor, ref int nShiftKursor, int nSuum)
		{
			for (int i = 0; i < m_arrLAHTER.Count; i++)
			{
				if (m_arrLAHTER[i].LisaKujund(tüüp, ref nElemendiLoendur, ref nKursor, ref nShiftKursor, nSuum))
					return true;
			}
			return false;
		}

		// Arvutab objektide suurused
		public void ReastaElemendid(int nSuum)
		{
			// Reflows every cell's content; cell heights may change, so heights and size may need
			// recomputing afterwards.
			for (int i = 0; i < m_arrLAHTER.Count; i++)
			{
				m_arrLAHTER[i].ReastaElemendid(nSuum);
			}
		}

		// Lisab joonise
		public bool LisaJoonis(ref int nElemendiLoendur, ref int nKursor, ref int nShiftKursor, int nSuum)
		{
			for (int i = 0; i < m_arrLAHTER.Count; i++)
			{
				if (m_arrLAHTER[i].LisaJoonis(ref nElemendiLoendur, ref nKursor, ref nShiftKursor, nSuum))
					return true;
			}
			return false;
		}

		// Lisab valemi
		public bool LisaValem(ref int nElemendiLoendur, ref int nKursor, ref int nShiftKursor, int nSuum)
		{
			for (int i = 0; i < m_arrLAHTER.Count; i++)
			{
				if (m_arrLAHTER[i].LisaValem(ref nElemendiLoendur, ref nKursor, ref nShiftKursor, nSuum))
					return true;
			}
			return false;
		}

		// Muudab vormelis loendi tüüpi osa objekti
		public bool MuudaLoend(ref int nElemendiLoendur, int nKursor, int nSuum, LOEND loend)
		{
			for (int i = 0; i < m_arrLAHTER.Count; i++)
			{
				if (m_arrLAHTER[i].MuudaLoend(ref nElemendiLoendur, nKursor, nSuum, loend))
					return true;
			}
			return false;
		}

		// Muudab objekti vormingut
		public void VormindaElement(ref int nElemendiLoendur, int n1, int n2, int nSuum, VORMING vorming)
		{
			// Unlike the boolean forwarders, every cell is visited, so a range given by n1 and n2
			// can span several cells.
			for (int i = 0; i < m_arrLAHTER.Count; i++)
			{
				m_arrLAHTER[i].VormindaElement(ref nElemendiLoendur, n1, n2, nSuum, vorming);
			}
		}

		// Muudab paragrahvi vormingut
		public void VormindaParagraaf(ref int nElemendiLoendur, int n1, int n2, VORMPARAGRAAF vorming)
		{
			for (int i = 0; i < m_arrLAHTER.Count; i++)
			{
				m_arrLAHTER[i].VormindaParagraaf(ref nElemendiLoendur, n1, n2, vorming);
			}
		}

		// Arvutab välja, mitmendad tekst- ja blokielemendid asuvad kahe etteantud kursori vahet
		public bool TooKursorid(ref int nElemendiLoendur, int n, ref int n1, ref int n2)
		{
			for (int i = 0; i < m_arrLAHTER.Count; i++)
			{
				if (m_arrLAHTER[i].TooKursorid(ref nElemendiLoendur, n, ref n1, ref n2))
					return true;
			}

			return false;
		}

		// Arvutab välja elemendi maksimaalsed x ja y väärtused
		public bool TooElemendiRuut(ref int nElemendiLoendur, int nKursor, Point ptNihe, ref Rectangle rElement, int nSuum)
		{
			// ptNihe is used as the table's top-left corner itself, unlike Joonista and
			// JoonistaKursor, which add the table's own TooX and TooY; the same holds for the
			// other hit-test and positioning methods below.
			Point ptA = ptNihe;

			int[] arrRiduKõrgused = new int[m_nRidu];
			for (int i = 0; i < m_nRidu; i++)
			{
				for (int j = 0; j < m_nVeerge; j++)
				{
					TBLAHTER lahter = m_arrLAHTER[i * m_nVeerge + j];
					if (arrRiduKõrgused[i] < lahter.m_nKõrgus)
						arrRiduKõrgused[i] = lahter.m_nKõrgus;
				}
			}

			int nY = ptA.Y;
			for (int i = 0; i < m_nRidu; i++)
			{
				int nX = ptA.X;

				for (int j = 0; j < m_nVeerge; j++)
				{
					TBLAHTER lahter = m_arrLAHTER[i * m_nVeerge + j];

					// Stops at the first cell that finds the element at nKursor; the following
					// cells are not visited and the counter is not advanced past them.
					if (lahter.TooElemendiRuut(ref nElemendiLoendur, nKursor, new Point(nX, nY), ref rElement, nSuum))
						return true;

					nX += lahter.TooLaius(nSuum) + 1;
				}
				nY += arrRiduKõrgused[i] + 1;
			}

			return false;
		}

		// Positsioneerib tabeli elemendid
		public void PositsioneeriElemendid(List<ELEMENT> arrKOIKELEMENDID, Point ptNihe, int nSuum)
		{
			Point ptA = ptNihe;

			int[] arrRiduKõrgused = new int[m_nRidu];
			for (int i = 0; i < m_nRidu; i++)
			{
				for (int j = 0; j < m_nVeerge; j++)
				{
					TBLAHTER lahter = m_arrLAHTER[i * m_nVeerge + j];
					if (arrRiduKõrgused[i] < lahter.m_nKõrgus)
						arrRiduKõrgused[i] = lahter.m_nKõrgus;
				}
			}

			int nY = ptA.Y;
			for (int i = 0; i < m_nRidu; i++)
			{
				int nX = ptA.X;

				for (int j = 0; j < m_nVeerge; j++)
				{
					TBLAHTER lahter = m_arrLAHTER[i * m_nVeerge + j];

					// Each cell positions its elements relative to its own origin in the grid.
					lahter.PositsioneeriElemendid(arrKOIKELEMENDID, new Point(nX, nY), nSuum);

					nX += lahter.TooLaius(nSuum) + 1;
				}
				nY += arrRiduKõrgused[i] + 1;
			}
		}

		// Nihutab kursori hiireklikile kõige lähemale
		public bool TooKursorPunktist(Point ptPunkt, ref int nElemendiLoendur, Point ptNihe, ref int nKursor, int nSuum)
		{
			Point ptA = ptNihe;

			int[] arrRiduKõrgused = new int[m_nRidu];
			for (int i = 0; i < m_nRidu; i++)
			{
				for (int j = 0; j < m_nVeerge; j++)
				{
					TBLAHTER lahter = m_arrLAHTER[i * m_nVeerge + j];
					if (arrRiduKõrgused[i] < lahter.m_nKõrgus)
						arrRiduKõrgused[i] = lahter.m_nKõrgus;
				}
			}

			int nY = ptA.Y;
			for (int i = 0; i < m_nRidu; i++)
			{
				int nX = ptA.X;

				for (int j = 0; j < m_nVeerge; j++)
				{
					TBLAHTER lahter = m_arrLAHTER[i * m_nVeerge + j];

					// The first cell that places the cursor for the clicked point wins; cells
					// after it are not checked.
					if (lahter.TooKursorPunktist(ptPunkt, ref nElemendiLoendur, new Point(nX, nY), ref nKursor, nSuum))
						return true;

					nX += lahter.TooLaius(nSuum) + 1;
				}
				nY += arrRiduKõrgused[i] + 1;
			}

			return false;
		}

		public object Clone(int nSuum)
		{
			// The zoom is stored on this table before copying, so the copy carries the same value.
			m_nSuum = nSuum;
			object obj = this.MemberwiseClone();
			ELTABEL p = obj as ELTABEL;
			// MemberwiseClone would share the cell list, so the copy gets a new list of cloned
			// cells whose table back-reference points to the copy, not to this table.
			p.m_arrLAHTER = new List<TBLAHTER>();
			for (int i = 0; i < m_arrLAHTER.Count; i++)
			{
				TBLAHTER l = (TBLAHTER) m_arrLAHTER[i].Clone(nSuum);
				l.m_TABEL = p;
				p.m_arrLAHTER.Add(l);
			}
			return obj;
		}

		// Kopeerib lõikelauda
		public void KopeeriLõikelauda(List<LÕIKELAUD> arr, ref int nElemendiLoendur, int n1, int n2)
		{
			// Every cell is asked to copy whatever part of the n1 to n2 range it holds into arr.
			for (int i = 0; i < m_arrLAHTER.Count; i++)
			{
				m_arrLAHTER[i].KopeeriLõikelauda(arr, ref nElemendiLoendur, n1, n2);
			}
		}

		// Kleebib lõikelauast
		public void KleebiLõikelauast(ref int nElemendiLoendur, List<LÕIKELAUD> arrResultaat, ref int nKursor, int nSuum, ref int nIndeks)
		{
			for (int i = 0; i < m_arrLAHTER.Count; i++)
			{
				m_arrLAHTER[i].KleebiLõikelauast(ref nElemendiLoendur, arrResultaat, ref nKursor, nSuum, ref nIndeks);
			}
		}

		// Kleebib lõikelauast
		public void KleebiLõikelauast(ref int nElemendiLoendur, string strResultaat, ref int nKursor, int nSuum, ref int nIndeks)
		{
			for (int i = 0; i < m_arrLAHTER.Count; i++)
			{
				m_arrLAHTER[i].KleebiLõikelauast(ref nElemendiLoendur, strResultaat, ref nKursor, nSuum, ref nIndeks);
			}
		}

		// Kleebib lõikelauast
		public void KleebiLõikelauast(ref int nElemendiLoendur, Bitmap bm, ref int nKursor, int nSuum)
		{
			for (int i = 0; i < m_arrLAHTER.Count; i++)
			{
				m_arrLAHTER[i].KleebiLõikelauast(ref nElemendiLoendur, bm, ref nKursor, nSuum);
			}
		}

		// Otsib stringi
		public void Otsi(ref string strJada)
		{
			for (int i = 0; i < m_arrLAHTER.Count; i++)
			{
				m_arrLAHTER[i].Otsi(ref strJada);
			}
		}

		/// <summary>
		/// Writes only the column and row counts, joined by one separator and ended by a
		/// terminator; the cells themselves are written by Salvesta.
		/// </summary>
		public string TooSisu()
		{
			string strTulemus = "";

			strTulemus += m_nVeerge.ToString() + ERA.g_strLAT + m_nRidu.ToString() + ERA.g_strLATT;

			return strTulemus;
		}

		public int SätiSisust(string str)
		{
			// Takes the text up to the first terminator character and splits it on the separator's
			// first character; int.Parse throws FormatException if either count is not a number.
			string[] arrStrings = str.Substring(0, str.IndexOf(ERA.g_strLATT[0], 0)).Split(ERA.g_strLAT[0]);
			m_nVeerge = int.Parse(arrStrings[0]);
			m_nRidu = int.Parse(arrStrings[1]);

			// Returns the position of the terminator, where the reader continues.
			return str.IndexOf(ERA.g_strLATT[0], 0);
		}

		public void Salvesta(ref string strSisu, ref int nElementIndeks, string strElementIndeks)
		{
			for (int i = 0; i < m_arrLAHTER.Count; i++)
			{
				TBLAHTER lahter = m_arrLAHTER[i];

				// Each cell is written between a start marker and an end marker, both followed by
				// the table's element index, so that Ava can find cells belonging to this table
				// even when cells hold nested tables with other indexes.
				strSisu += ERA.g_strLTS + strElementIndeks; // tekstilahtri algus
				lahter.Salvesta(ref strSisu, ref nElementIndeks);
				strSisu += ERA.g_strLTLP + strElementIndeks; // tekstilahtri lõpp
			}

			strSisu += ERA.g_strLHTS + strElementIndeks; // talelõpp
		}

		/// <summary>
		/// The column and row counts are not read here, so SätiSisust must have set them first; the
		/// heights and size computed at the end index cells through those counts.
		/// </summary>
		public int Ava(string strSisu, int nIndeks, int nSuum, string strElementIndeks)
		{
			m_arrLAHTER.Clear();

			for (int i = nIndeks; i < strSisu.Length; i++)
			{
				// Matches a marker only when the next five characters equal strElementIndeks, so
				// the index string must be five characters long; a marker character within the
				// last five characters of the text makes Substring throw
				// ArgumentOutOfRangeException.
				if (strSisu[i] == ERA.g_strLTS[0] && strSisu.Substring(i + 1, 5) == strElementIndeks) // tekstilahtri algus
				{
					// The cell starts with placeholder row, column and width; its Ava fills it
					// from the text and returns where it stopped, and the loop's increment resumes
					// after that point.
					TBLAHTER lahter = new TBLAHTER(0, 0, 0, nSuum, this);
					i = lahter.Ava(strSisu, i + 6, nSuum, strElementIndeks); // +6, sest peale indeksi on lat
					m_arrLAHTER.Add(lahter);
				}
				else if (strSisu[i] == ERA.g_strLHTS[0] && strSisu.Substring(i + 1, 5) == strElementIndeks) // talelõpp
				{
					ArvutaLahtriteKõrgused(nSuum);
					ArvutaSuurus(nSuum);
					// Returns the position of the table end marker, or zero below if no end marker
					// follows.
					return i;
				}
			}

			return 0;
		}

		// Tagastab true ja lohistatava veeru numbri, kui sobiv veerg leidub
		public bool TooLohiVeerg(ref int nVeerg, int x, int nSuum)
		{
			int[] arrVeergudeLaiused = new int[m_nVeerge];

			for (int i = 0; i < m_nRidu; i++)
			{
				for (int j = 0; j < m_nVeerge; j++)
				{
					TBLAHTER lahter = m_arrLAHTER[i * m_nVeerge + j];
					if (arrVeergudeLaiused[j] < lahter.TooLaius(nSuum))
						arrVeergudeLaiused[j] = lahter.TooLaius(nSuum);
				}
			}

			// x is measured from the table's left edge; the border after column i sits at the sum
			// of widths through i plus one pixel per column, and x within 3 pixels of it selects
			// that column. Widths 100 and 50 put borders at 101 and 152, so x = 99 gives column 0,
			// and x near the left edge matches nothing.
			int nX = 0;
			for (int i = 0; i < m_nVeerge; i++)
			{
				nX += arrVeergudeLaiused[i] + 1;
				if (x >= nX - 3 && x <= nX + 3)
				{
					nVeerg = i;
					return true;
				}
			}
			return false;
		}

		// Muudab veeru laiust 
		public void MuudaVeeruLaius(int nVeerg, int nNiheX, int nSuum)
		{
			for (int i = 0; i < m_nRidu; i++)
			{
				for (int j = 0; j < m_nVeerge; j++)
				{
					if (j == nVeerg)
					{
						TBLAHTER lahter = m_arrLAHTER[i * m_nVeerge + j];
						// Works in zoom-100 units: a drag of 20 pixels at zoom 200 is 20 * 100 /
						// 200 = 10 units, so a 150-unit cell becomes 140. A positive offset
						// narrows the column, and a result of 10 or less leaves the cell
						// unchanged.
						int nLaius = lahter.TooLaius(100) - (nNiheX * 100) / nSuum;
						if (nLaius > 10)
						{
							lahter.SätiLaius(nLaius);
							// A new width reflows the cell's content, which can change its height,
							// so heights and size are recomputed after the loop.
							lahter.ReastaElemendid(nSuum);
						}
					}
				}
			}

			ArvutaLahtriteKõrgused(nSuum);
			ArvutaSuurus(nSuum);
		}

		// Tagastab elemendi, mille peale hiireklikk langes
		public bool TooTabelPunktist(Point ptNihe, Point ptPunkt, ref ELEMENT UusTabelElement, ref int nUusLohiVeerg, int nSuum)
		{
			Point ptA = ptNihe;

			int[] arrRiduKõrgused = new int[m_nRidu];
			for (int i = 0; i < m_nRidu; i++)
			{
				for (int j = 0; j < m_nVeerge; j++)
				{
					TBLAHTER lahter = m_arrLAHTER[i * m_nVeerge + j];
					if (arrRiduKõrgused[i] < lahter.m_nKõrgus)
						arrRiduKõrgused[i] = lahter.m_nKõrgus;
				}
			}

			int nY = ptA.Y;
			for (int i = 0; i < m_nRidu; i++)
			{
				int nX = ptA.X;

				for (int j = 0; j < m_nVeerge; j++)
				{
					TBLAHTER lahter = m_arrLAHTER[i * m_nVeerge + j];

					// Each cell is hit-tested at its grid origin; the first cell that returns an
					// element and a drag column ends the search.
					if (lahter.TooTabelPunktist(new Point(nX, nY), ptPunkt, ref UusTabelElement, ref nUusLohiVeerg, nSuum))
						return true;

					nX += lahter.TooLaius(nSuum) + 1;
				}
				nY += arrRiduKõrgused[i] + 1;
			}

			return false;
		}

		// Kustutab rea
		public void KustutaRida(int nRida, int nSuum)
		{
			bool bLeitud;
			do
			{
				bLeitud = false;

				// RemoveAt during a forward loop skips the element that moves into the freed
				// index, so the pass repeats until no cell of the row is left.
				for (int i = 0; i < m_arrLAHTER.Count; i++)
				{
					if (m_arrLAHTER[i].m_nRida == nRida)
					{
						m_arrLAHTER.RemoveAt(i);
						bLeitud = true;
					}
				}
			} while (bLeitud);

			for (int i = 0; i < m_arrLAHTER.Count; i++)
			{
				TBLAHTER lahter = m_arrLAHTER[i];
				// Rows below the removed one move up by one, keeping row numbers contiguous.
				if (lahter.m_nRida > nRida)
					lahter.m_nRida--;
			}

			m_nRidu--;

			ArvutaLahtriteKõrgused(nSuum);
			ArvutaSuurus(nSuum);
		}
		// Kustutab tabeli
		public bool KustutaTabel(ELTABEL tabel)
		{
			for (int i = 0; i < m_arrLAHTER.Count; i++)
			{
				// Asks each cell in turn to remove the given nested table, stopping at the first
				// cell that does.
				if (m_arrLAHTER[i].KustutaTabel(tabel))
					return true;
			}
			return false;
		}

		// Kustutab veeru
		public void KustutaVeerg(int nVeerg, int nSuum)
		{
			bool bLeitud;
			do
			{
				bLeitud = false;

				// Same repeated pass as in KustutaRida, since removing while iterating forwards
				// can skip a cell of the column.
				for (int i = 0; i < m_arrLAHTER.Count; i++)
				{
					if (m_arrLAHTER[i].m_nVeerg == nVeerg)
					{
						m_arrLAHTER.RemoveAt(i);
						bLeitud = true;
					}
				}
			} while (bLeitud);

			for (int i = 0; i < m_arrLAHTER.Count; i++)
			{
				TBLAHTER lahter = m_arrLAHTER[i];
				if (lahter.m_nVeerg > nVeerg)
					lahter.m_nVeerg--;
			}

			m_nVeerge--;

			ArvutaLahtriteKõrgused(nSuum);
			ArvutaSuurus(nSuum);
		}

		// Lisab ühe rea
		public void LisaRida(int nUusRida, int nSuum)
		{
			for (int i = 0; i < m_arrLAHTER.Count; i++)
			{
				TBLAHTER lahter = m_arrLAHTER[i];
				// Row numbers at or after the new row shift down first, so the new cells can take
				// nUusRida without clashing.
				if (lahter.m_nRida >= nUusRida)
					lahter.m_nRida++;
			}

			int[] arrVeergudeLaiused = new int[m_nVeerge];
			// Widths are measured at zoom 100 and the new cells are built at zoom 100, so each new
			// cell matches its column's widest unscaled width. The indexed loop only reads widths,
			// so the row numbers shifted above do not matter here.
			for (int i = 0; i < m_nRidu; i++)
			{
				for (int j = 0; j < m_nVeerge; j++)
				{
					TBLAHTER lahter = m_arrLAHTER[i * m_nVeerge + j];
					if (arrVeergudeLaiused[j] < lahter.TooLaius(100))
						arrVeergudeLaiused[j] = lahter.TooLaius(100);
				}
			}

			// Appending after the last row adds the cells at the end of the list; otherwise they
			// are inserted before the first cell of the row that used to be nUusRida, now numbered
			// nUusRida + 1, keeping the list row-major.
			if (nUusRida == m_nRidu)
			{
				for (int j = 0; j < m_nVeerge; j++)
				{
					TBLAHTER lahter = new TBLAHTER(j, nUusRida, arrVeergudeLaiused[j], 100, this);
					m_arrLAHTER.Add(lahter);
				}
			}
			else
			{
				for (int i = 0; i < m_arrLAHTER.Count; i++)
				{
					if (m_arrLAHTER[i].m_nRida == nUusRida + 1)
					{
						for (int j = 0; j < m_nVeerge; j++)
						{
							TBLAHTER lahter = new TBLAHTER(j, nUusRida, arrVeergudeLaiused[j], 100, this);
							m_arrLAHTER.Insert(i + j, lahter);
						}
						break;
					}
				}
			}

			m_nRidu++;

			ArvutaLahtriteKõrgused(nSuum);
			ArvutaSuurus(nSuum);
		}

		// Lisab ühe veeru
		public void LisaVeerg(int nUusVeerg, int nSuum)
		{
			// Holds the new cells so that the renumbering loop below does not shift their column
			// number.
			List<TBLAHTER> arrLisatud = new List<TBLAHTER>();

			int nRida = 0;
			int i = 0;
			while (true)
			{
				if (i == m_arrLAHTER.Count)
					break;
				// A new cell of width 150 at zoom 100 is inserted before each cell already in the
				// target column, one per row, with rows counted from zero. The extra increment
				// steps over the matched cell, which moved one place right after the insertion.
				if (m_arrLAHTER[i].m_nVeerg == nUusVeerg)
				{
					TBLAHTER lahter = new TBLAHTER(nUusVeerg, nRida, 150, 100, this);
					m_arrLAHTER.Insert(i, lahter);
					arrLisatud.Add(lahter);
					nRida++;
					i++;
				}
				i++;
			}

			for (i = 0; i < m_arrLAHTER.Count; i++)
			{
				TBLAHTER lahter = m_arrLAHTER[i];
				// Existing cells at or right of the new column move right by one; the new cells
				// keep nUusVeerg.
				if (lahter.m_nVeerg >= nUusVeerg && !arrLisatud.Contains(lahter))
					lahter.m_nVeerg++;
			}

			m_nVeerge++;

			ArvutaLahtriteKõrgused(nSuum);
			ArvutaSuurus(nSuum);
		}
	}
}
