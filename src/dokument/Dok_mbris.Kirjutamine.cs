/*
 * Handles typing and editing in the document control: inserting characters, symbols and tabs at
 * the cursor, deleting the selection, turning a mouse point into a cursor position, and resizing
 * or moving an element by dragging its handles. Cursor positions are flat indices counted over
 * each paragraph's elements in order. A table takes one index and is followed by the indices of
 * its cell contents, which ELTABEL methods advance by ref. Inserts follow one order:
 * AlustaKirjutamist, remove the selection, change a paragraph's element list, reflow that
 * paragraph with ReastaRead, then call Värskenda. Värskenda recomputes the scroll ranges, scrolls
 * the cursor into view, clamps the cursor, repositions the elements and repaints through an
 * off-screen bitmap.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using EvtaRix.dialoog;

using EvtaRix.dokument.element;
using EvtaRix.boks.tekst;
using EvtaRix.boks.valem;


namespace EvtaRix.dokument
{
	/// <summary>
	/// Aktiivala ülesandeplokid
	/// </summary>
	public partial class DokÜmbris : Control
	{
		/// <summary>
		/// Sätib kerimisribad, viib kursori nähtavale ja joonistab dokumendi uuesti.
		/// </summary>
		/// <param name="bNäitaKursor">Kui on tõene, peetakse valitav element horisontaalsel kerimisribal ja pannakse vertikaalsele</param>
		/// <param name="bSätiKerimisribad">Kas reguleerida kerimisribasid (väiksematel ajadel ei reguleerita)</param>
		/// <param name="bBlokeeriKursor">Kui on tõene, ei seata Shift-kursorit võrdseks kursoriga (Ctrl-vajutused jmt)</param>
		/// <param name="bShiftSees">Kui on tõene, siis käituda nii, nagu oleks nupud Shift sees (osutatud liikumiste korral)</param>
		/// <param name="bMuudetud">Kui on tõene, ongi tekst muudetud ehk killast välja tulnud.</param>
		public void Värskenda(bool bNäitaKursor, bool bSätiKerimisribad = false, bool bBlokeeriKursor = false, bool bShiftSees = false, bool bMuudetud = false)
		{
			// Unless a Shift move or a blocked cursor is requested, the selection collapses onto
			// the cursor.
			if (!bShiftSees && !bBlokeeriKursor)
				m_nShiftKursor = m_nKursor;
			// An edit resets m_bOtsitavLeitud, so a later search does not rely on the earlier
			// match.
			if (bMuudetud)
				m_bOtsitavLeitud = false;

			int nArv;

			if (bSätiKerimisribad)
			{
				// Content extent is the widest right edge (X plus width at the current zoom) of
				// any row element, and the sum of all row heights.
				Size ptMaksimum = new Size(0, 0);
				foreach (RIDA rida in m_arrRIDA)
				{
					foreach (ELEMENT element in rida.m_arrELEMENT)
					{
						if (element.GetType() == typeof(ELENTER) || element.GetType() == typeof(ELMÄRK) || element.GetType() == typeof(ELTAB))
						{
							if (ptMaksimum.Width < element.TooX(m_nSuum) + element.TooLaius(m_nSuum))
								ptMaksimum.Width = element.TooX(m_nSuum) + element.TooLaius(m_nSuum);
						}
						else
						{
							if (ptMaksimum.Width < element.TooX(m_nSuum) + element.TooLaius(m_nSuum))
								ptMaksimum.Width = element.TooX(m_nSuum) + element.TooLaius(m_nSuum);
						}
					}
					ptMaksimum.Height += rida.m_nKõrgus;
				}
				// Content narrower than the view gets no horizontal scrolling. Otherwise
				// LargeChange is added because a WinForms scroll bar's Value only reaches Maximum
				// - LargeChange + 1. For example, content 900, view 600 and LargeChange 50 give
				// Maximum 350, so scrolling ends near the 300-pixel overflow.
				if (ptMaksimum.Width < this.m_cVaade.ClientSize.Width)
					m_cHoriKerimisriba.Maximum = 0;
				else
				{
					// If setting Maximum throws, the bar falls back to Maximum 0.
					try { m_cHoriKerimisriba.Maximum = ptMaksimum.Width - this.m_cVaade.ClientSize.Width + m_cHoriKerimisriba.LargeChange; }
					catch { m_cHoriKerimisriba.Maximum = 0; }
				}
				// The vertical range follows the same rule, using the summed row heights.
				if (ptMaksimum.Height < this.m_cVaade.ClientSize.Height)
					m_cVertKerimisriba.Maximum = 0;
				else
				{
					try { m_cVertKerimisriba.Maximum = ptMaksimum.Height - this.m_cVaade.ClientSize.Height + m_cVertKerimisriba.LargeChange; }
					catch { m_cVertKerimisriba.Maximum = 0; }
				}
			}
			if (bNäitaKursor)
			{
				// Finds the cursor's rectangle in document coordinates by walking the rows with a
				// flat index, while nY tracks the top of each row.
				Rectangle rKursorRuut = new Rectangle(0, 0, 0, 0);
				nArv = 0;
				int nY = 0;
				bool bLeitud = false;
				for (int nRida = 0; nRida < m_arrRIDA.Count; nRida++)
				{
					RIDA rida = m_arrRIDA[nRida];
					for (int nIndeks = 0; nIndeks < rida.m_arrELEMENT.Count; nIndeks++)
					{
						ELEMENT element = rida.m_arrELEMENT[nIndeks];
						if (m_nKursor == nArv)
						{
							if (element.GetType() == typeof(ELENTER) || element.GetType() == typeof(ELMÄRK) || element.GetType() == typeof(ELTAB))
							{
								rKursorRuut = new Rectangle(element.TooX(m_nSuum), nY, element.TooLaius(m_nSuum), rida.m_nKõrgus);
							}
							else
							{
								rKursorRuut = new Rectangle(element.TooX(m_nSuum), nY, element.TooLaius(m_nSuum), rida.m_nKõrgus);
							}
						}
						nArv++;
						// A table moves nArv past its cell contents. If the cursor lies inside the
						// table, TooElemendiRuut fills the rectangle and both loops stop.
						if (element.GetType() == typeof(ELTABEL))
						{
							Point ptPunkt = new Point(element.TooX(m_nSuum), nY);
							if ((element as ELTABEL).TooElemendiRuut(ref nArv, m_nKursor, ptPunkt, ref rKursorRuut, m_nSuum))
							{
								bLeitud = true;
								break;
							}
						}
					}
					if (bLeitud)
						break;
					nY += rida.m_nKõrgus;
				}
				// Scrolls as little as needed: a cursor left of or above the view becomes the
				// view's start, and one past the far edge becomes its end. For example, Value 0,
				// rectangle Right 900 and view width 600 give Value 300. A Value outside the bar's
				// range throws, and the empty catch ignores it.
				try
				{
					int nV = m_cHoriKerimisriba.Value;
					if (nV > rKursorRuut.Left)
						nV = rKursorRuut.Left;
					if (rKursorRuut.Right - nV > this.m_cVaade.ClientSize.Width)
						nV = rKursorRuut.Right - this.m_cVaade.ClientSize.Width;
					m_cHoriKerimisriba.Value = nV;
					nV = m_cVertKerimisriba.Value;
					if (nV > rKursorRuut.Top)
						nV = rKursorRuut.Top;
					if (rKursorRuut.Bottom - nV > this.m_cVaade.ClientSize.Height)
						nV = rKursorRuut.Bottom - this.m_cVaade.ClientSize.Height;
					m_cVertKerimisriba.Value = nV;
				}
				catch { }
			}

			if (bMuudetud)
				m_bMuudetud = true;

			// TooMaksKursor gives the number of cursor positions. A cursor at or past it is pulled
			// back to the last position and the selection is collapsed, so count 10 and cursor 12
			// give 9. A count of 0 leaves the cursor as it is.
			m_nMaksKursor = TooMaksKursor();

			nArv = m_nMaksKursor;
			if (m_nKursor > nArv - 1 && nArv > 0)
			{
				m_nKursor = nArv - 1;
				m_nShiftKursor = m_nKursor;
			}
			PositsioneeriElemendid();

			// Drawing only happens when the flat element list is non-empty. The frame is drawn
			// into m_bmGraafika through m_gGraafika and then copied to the view with one
			// DrawImage.
			if (m_arrKOIKELEMENDID.Count > 0)
			{
				LiigutaJuhtijaid();

				Joonista(m_gGraafika);
				Graphics g = m_cVaade.CreateGraphics();
				g.DrawImage(m_bmGraafika, new Point(0, 0));
				g.Dispose();

				// Toolbars follow the element at the selection start, but only while neither the
				// text box nor the formula box editor is shown and the control sits in a form.
				if (this.FindForm() != null && !m_cTekstiboks.Visible && !m_cValemBoks.Visible)
				{
					Ülesanne cÜlesanne = this.FindForm() as Ülesanne;
					int nKursorIndeks = (m_nKursor < m_nShiftKursor ? m_nKursor : m_nShiftKursor);
					ELEMENT cElement = m_arrKOIKELEMENDID[nKursorIndeks];

					cÜlesanne.m_cRaam.MuudaVormingRiba(cElement);
					cÜlesanne.m_cRaam.MuudaStandardRiba(m_nSuum, m_bKuvaMärgid);
				}
			}

			m_cRaam.SätiRibadMenüü();
		}

		/// <summary>
		/// Returns the element at the selection start, the smaller of the cursor and the Shift
		/// cursor, from the flat list of all elements.
		/// </summary>
		public ELEMENT TooValitudElement()
		{
			int nKursor = (m_nKursor < m_nShiftKursor ? m_nKursor : m_nShiftKursor);
			ELEMENT element = m_arrKOIKELEMENDID[nKursor];
			return element;
		}

		/// <summary>
		/// Lisab järjendisse arrELEMENT kursori kohale tähemärgi sMärk.
		/// </summary>
		/// <param name="sMärk">Lisatav tähemärk.</param>
		void LisaMärk(char sMärk)
		{
			// Characters below space are ignored, so control keys insert nothing.
			if (sMärk >= ' ')
			{
				AlustaKirjutamist();
				// Typing over a selection first removes it, which leaves the cursor at the
				// selection's start.
				KustutaValitudElemendid();
				int nIndeks = 0;
				for (int nP = 0; nP < m_arrPARAGRAAF.Count; nP++)
				{
					PARAGRAAF para = m_arrPARAGRAAF[nP];
					for (int nE = 0; nE < para.m_arrELEMENT.Count; nE++)
					{
						ELEMENT element = para.m_arrELEMENT[nE];
						if (nIndeks == m_nKursor)
						{
							// Overwrite mode (m_bInsertSees) replaces an ELMÄRK in place. The
							// paragraph's last element is never overwritten, so typing at a
							// paragraph's end always inserts.
							if (m_bInsertSees && element.GetType() == typeof(ELMÄRK) && nE < para.m_arrELEMENT.Count - 1)
							{
								((ELMÄRK)element).m_sMärk = sMärk;
								((ELMÄRK)element).ArvutaSuurus(m_nSuum);
							}
							else
							{
								// The new character gets a cloned KIRI and the highlight of the
								// element at the cursor, which is the element after it, and is
								// inserted before that element.
								ELMÄRK märk = new ELMÄRK();
								märk.m_sMärk = sMärk;
								märk.m_KIRI = (KIRI)element.m_KIRI.Clone();
								märk.m_nEsiletõst = element.m_nEsiletõst;

								märk.ArvutaSuurus(m_nSuum);
								para.m_arrELEMENT.Insert(nE, märk);
							}

							// Both cursors move past the character. Only this paragraph's rows are
							// reflowed before the refresh, which sets the modified flag.
							m_nKursor++;
							m_nShiftKursor = m_nKursor;
							para.ReastaRead(m_arrRIDA, this.m_cVaade.ClientSize.Width, m_nSuum, m_arrPARAGRAAF, null);
							Värskenda(true, true, false, false, true);
							return;
						}
						nIndeks = nIndeks + 1;
						// The table itself takes one index. ELTABEL.LisaMärk then looks for the
						// cursor among its cells and updates nIndeks and both cursors by ref. When
						// it inserts, the paragraph rows, cell heights and table size are
						// recomputed.
						if (element.GetType() == typeof(ELTABEL) &&(element as ELTABEL).LisaMärk(sMärk, ref nIndeks, ref m_nKursor, ref m_nShiftKursor, m_nSuum, m_bInsertSees))
						{
							para.ReastaRead(m_arrRIDA, this.m_cVaade.ClientSize.Width, m_nSuum, m_arrPARAGRAAF, null);
							(element as ELTABEL).ArvutaLahtriteKõrgused(m_nSuum);
							(element as ELTABEL).ArvutaSuurus(m_nSuum);
							Värskenda(true, true, false, false, true);
							return;
						}
					}
				}
			}
		}

		/// <summary>
		/// Plokk tähemärgi lisamiseks järjendisse arrELEMENT kursori kohale või asendamiseks.
		/// Tähemärk võetakse dialoogiga Sümbolid.
		/// </summary>
		public void LisaSümbol()
		{
			// The dialog is disposed whether or not OK was pressed.
			Sümbolid cSymb = new Sümbolid();
			if (cSymb.ShowDialog() == DialogResult.OK)
			{
				string strKirjatüüp = cSymb.BoksSümbolid.Kirjatüüp;
				char sMärk = cSymb.BoksSümbolid.Märk;
				LisaSümbol(sMärk, strKirjatüüp);
			}
			cSymb.Dispose();
		}

		/// <summary>
		/// Plokk tähemärgi lisamiseks järjendisse arrELEMENT kursori kohale.
		/// </summary>
		/// <param name="sMärk">Lisatav tähemärk, mille sümbolikirjatüübi nimi on strKirjatüüp.</param>
		void LisaSümbol(char sMärk, string strKirjatüüp)
		{
			// An open formula editor or text box editor takes the symbol instead of the document.
			if (m_cValemBoks.Visible)
			{
				m_cValemBoks.LisaSümbolid(sMärk.ToString(), new string[] { strKirjatüüp });
			}
			else if (m_cTekstiboks.Visible)
			{
				m_cTekstiboks.LisaSümbolid(sMärk.ToString(), new string[] { strKirjatüüp });
			}
			else
			{
				AlustaKirjutamist();
				KustutaValitudElemendid();
				int nArv = 0;
				for (int nP = 0; nP < m_arrPARAGRAAF.Count; nP++)
				{
					PARAGRAAF para = m_arrPARAGRAAF[nP];
					for (int nE = 0; nE < para.m_arrELEMENT.Count; nE++)
					{
						ELEMENT element = para.m_arrELEMENT[nE];
						if (nArv == m_nKursor)
						{
							// Always inserts and never overwrites. The font is cloned from the
							// element at the cursor, and only its typeface name is replaced by
							// strKirjatüüp.
							ELMÄRK märk = new ELMÄRK();
							märk.m_sMärk = sMärk;
							märk.m_KIRI = (KIRI)element.m_KIRI.Clone();
							märk.m_nEsiletõst = element.m_nEsiletõst;
							märk.m_KIRI.m_strKirjatüüp = strKirjatüüp;

							märk.ArvutaSuurus(m_nSuum);
							para.m_arrELEMENT.Insert(nE, märk);
							m_nKursor++;
							m_nShiftKursor = m_nKursor;
							para.ReastaRead(m_arrRIDA, this.m_cVaade.ClientSize.Width, m_nSuum, m_arrPARAGRAAF, null);
							Värskenda(true, true, false, false, true);
							return;
						}
						nArv++;
						// Inside a table, the cells take the symbol the same way LisaMärk does,
						// and the table's layout is then recomputed.
						if (element.GetType() == typeof(ELTABEL) && (element as ELTABEL).LisaSümbol(sMärk, strKirjatüüp, ref nArv, ref m_nKursor, ref m_nShiftKursor, m_nSuum))
						{
							para.ReastaRead(m_arrRIDA, this.m_cVaade.ClientSize.Width, m_nSuum, m_arrPARAGRAAF, null);
							(element as ELTABEL).ArvutaLahtriteKõrgused(m_nSuum);
							(element as ELTABEL).ArvutaSuurus(m_nSuum);
							Värskenda(true, true, false, false, true);
							return;
						}
					}
				}
			}
		}

		/// <summary>
		/// Deletes the element at flat index nIndeks and returns true when something was removed. A
		/// paragraph's last element is only removed when it is an ELENTER of a paragraph that is
		/// not the last, which merges the paragraphs. Otherwise the search moves on and may end
		/// with false. Rows are not reflowed here, so the caller must call ReastaElemendid.
		/// </summary>
		bool KustutaElement(int nIndeks)
		{
			int nArv = 0;
			for (int nP = 0; nP < m_arrPARAGRAAF.Count; nP++)
			{
				PARAGRAAF para = m_arrPARAGRAAF[nP];
				for (int nE = 0; nE < para.m_arrELEMENT.Count; nE++)
				{
					ELEMENT element = para.m_arrELEMENT[nE];
					if (nArv == nIndeks)
					{
						// Deleting this ELENTER joins the next paragraph's elements onto this one
						// and drops the next paragraph.
						if (element.GetType() == typeof(ELENTER) && nP < m_arrPARAGRAAF.Count - 1)
						{
							AlustaKirjutamist();
							para.m_arrELEMENT.RemoveAt(nE); // Olemasolev enter kaob
							// Järgmise paragrahvi elemendid lähevad samasse paragrahvi, järgneb nende paigutamine ümber
							PARAGRAAF para2 = m_arrPARAGRAAF[nP + 1];
							para.m_arrELEMENT.AddRange(para2.m_arrELEMENT.GetRange(0, para2.m_arrELEMENT.Count));

							// Removes every row that belongs to para2. The scan restarts after
							// each removal because RemoveAt shifts the later indices.
							bool bTükk = true;
							while (bTükk)
							{
								bTükk = false;
								for (int nR = 0; nR < m_arrRIDA.Count; nR++)
								{
									if (m_arrRIDA[nR].m_PARAGRAAF == para2)
									{
										m_arrRIDA.RemoveAt(nR);
										bTükk = true;
										break;
									}
								}
							}
							m_arrPARAGRAAF.RemoveAt(nP + 1);
							return true;
						}
						else if (nE < para.m_arrELEMENT.Count - 1)
						{
							AlustaKirjutamist();
							para.m_arrELEMENT.RemoveAt(nE);
							return true;
						}
					}
					nArv++;
					if (element.GetType() == typeof(ELTABEL))
					{
						// n is a copy, so the check does not advance nArv. When EelKustutaElement
						// reports a deletion inside the table, AlustaKirjutamist runs first.
						// KustutaElement then moves nArv past the table by ref.
						int n = nArv;
						if ((element as ELTABEL).EelKustutaElement(ref n, nIndeks))
							AlustaKirjutamist();
						if ((element as ELTABEL).KustutaElement(ref nArv, nIndeks))
							return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Kustuta valitud elemendid märkide massiivist.
		/// Tagastab tõene, kui kustutamine õnnestus, väär muul korral.
		/// </summary>
		bool KustutaValitudElemendid()
		{
			int nAlates = (m_nKursor < m_nShiftKursor ? m_nKursor : m_nShiftKursor);
			int nKuni = (m_nKursor > m_nShiftKursor ? m_nKursor : m_nShiftKursor);
			if (nAlates != nKuni)
			{
				// Each pass deletes at nAlates, because the following elements shift down into
				// that index. Elements that cannot be deleted stay and then take later deletions
				// in their place.
				// A table takes its cells' indices with it, so the count of removed indices is
				// measured on each pass.
				int nJäänud = nKuni - nAlates;
				// For example, a selection 3..8 gives nJäänud 5. If index 3 is a table whose
				// removal lowers TooMaksKursor by 5, a single pass finishes. A pass that lowers
				// nothing still counts 1, so the loop always ends.
				int nMaks = TooMaksKursor();
				while (nJäänud > 0)
				{
					KustutaElement(nAlates);
					int nUusMaks = TooMaksKursor();
					nJäänud -= (nMaks > nUusMaks ? nMaks - nUusMaks : 1);
					nMaks = nUusMaks;
				}
				// Deletions do not reflow, so all paragraphs and tables are laid out again before
				// the cursor is set to the selection start.
				ReastaElemendid();
				m_nKursor = nAlates;
				m_nShiftKursor = m_nKursor;
				Värskenda(true, true, false, false, true);
				return true;
			}
			// An empty selection deletes nothing and triggers no refresh.
			return false;
		}

		/// <summary>
		/// Reastab tabelite elemendid ja paragrahvide read uuesti ning arvutab tabelite suurused.
		/// </summary>
		public void ReastaElemendid()
		{
			// Each table is reflowed and its paragraph re-rowed before the cell heights and table
			// size are computed. Each paragraph is re-rowed once more after its last table so its
			// rows use the final sizes. A paragraph without tables is re-rowed once.
			for (int ip = 0; ip < m_arrPARAGRAAF.Count; ip++)
			{
				PARAGRAAF para = m_arrPARAGRAAF[ip];
				for (int ie = 0; ie < para.m_arrELEMENT.Count; ie++)
				{
					ELEMENT eleTab = para.m_arrELEMENT[ie];
					if (eleTab.GetType() == typeof(ELTABEL))
					{
						(eleTab as ELTABEL).ReastaElemendid(m_nSuum);
						para.ReastaRead(m_arrRIDA, this.m_cVaade.ClientSize.Width, m_nSuum, m_arrPARAGRAAF, null);
						(eleTab as ELTABEL).ArvutaLahtriteKõrgused(m_nSuum);
						(eleTab as ELTABEL).ArvutaSuurus(m_nSuum);
					}
				}
				para.ReastaRead(m_arrRIDA, m_cVaade.ClientSize.Width, m_nSuum, m_arrPARAGRAAF, null);
			}
		}

		/// <summary>
		/// Inserts a tab at the cursor after clearing the selection, using the same walk as
		/// LisaMärk but never overwriting. The tab copies the font and highlight of the element at
		/// the cursor.
		/// </summary>
		void LisaTab()
		{
			AlustaKirjutamist();
			KustutaValitudElemendid();
			int nArv = 0;
			for (int nP = 0; nP < m_arrPARAGRAAF.Count; nP++)
			{
				PARAGRAAF para = m_arrPARAGRAAF[nP];
				for (int nE = 0; nE < para.m_arrELEMENT.Count; nE++)
				{
					ELEMENT element = para.m_arrELEMENT[nE];
					if (nArv == m_nKursor)
					{
						ELTAB tab = new ELTAB();
						tab.m_KIRI = (KIRI)element.m_KIRI.Clone();
						tab.m_nEsiletõst = element.m_nEsiletõst;
						tab.ArvutaSuurus(m_nSuum);
						para.m_arrELEMENT.Insert(nE, tab);
						m_nKursor++;
						m_nShiftKursor = m_nKursor;
						para.ReastaRead(m_arrRIDA, this.m_cVaade.ClientSize.Width, m_nSuum, m_arrPARAGRAAF, null);
						Värskenda(true, true, false, false, true);
						return;
					}
					nArv = nArv + 1;
					// Inside a table, ELTABEL.LisaTab inserts among the cells and updates the
					// cursors by ref, and the table's layout is then recomputed.
					if (element.GetType() == typeof(ELTABEL) && (element as ELTABEL).LisaTab(ref nArv, ref m_nKursor, 
						ref m_nShiftKursor, m_nSuum))
					{
						para.ReastaRead(m_arrRIDA, this.m_cVaade.ClientSize.Width, m_nSuum, m_arrPARAGRAAF, null);
						(element as ELTABEL).ArvutaLahtriteKõrgused(m_nSuum);
						(element as ELTABEL).ArvutaSuurus(m_nSuum);
						Värskenda(true, true, false, false, true);
						return;
					}
				}
			}
		}

		/// <summary>
		/// Otsib välja kursori, mis asub või on lähim hiire punktile.
		/// </summary>
		int TooKursorPunktist(Point ptPunkt)
		{
			// Stays -1 when no row yields a match.
			int nIndeks = -1;
			int nArv = 0;
			int nY = 0;
			for (int nRida = 0; nRida < m_arrRIDA.Count; nRida++)
			{
				RIDA rida = m_arrRIDA[nRida];
				// nTagumine holds the flat index of the row's first element, which is used for
				// points left of the row.
				int nTagumine = nArv;
				for (int nElem = 0; nElem < rida.m_arrELEMENT.Count; nElem++)
				{
					ELEMENT element = rida.m_arrELEMENT[nElem];
					// Rectangles are in view coordinates: the scroll offsets are subtracted and
					// the row's top is added.
					Point ptKerim = new Point(-m_cHoriKerimisriba.Value, nY - m_cVertKerimisriba.Value);
					Point ptAlgus = new Point(element.TooX(m_nSuum) + ptKerim.X, element.TooY(m_nSuum) + ptKerim.Y);
					Rectangle r;

					r = new Rectangle();
					// Objects wrapped in line (Reale) are hit as a strip of their own width and
					// the row's height. Floating objects and ELKUJUND use their own size, and
					// other elements fill the row's height.
					if (element.GetType() == typeof(ELPILT) || element.GetType() == typeof(ELVALEM) || element.GetType() == typeof(ELJOONIS) || 
						element.GetType() == typeof(ELTBOKS) || element.GetType() == typeof(ELPEALDIS))
					{
						if ((element as OBJEKT).m_MÄHKIMINE == OBJEKT.MÄHKIMINE.Reale)
							r = new Rectangle(ptAlgus, new Size(element.TooLaius(m_nSuum), rida.m_nKõrgus));
						else
							r = new Rectangle(ptAlgus, element.TooSuurus(m_nSuum));
					}
					else if (element.GetType() == typeof(ELKUJUND))
						r = new Rectangle(ptAlgus, element.TooSuurus(m_nSuum));
					else
						r = new Rectangle(ptAlgus, new Size(element.TooLaius(m_nSuum), rida.m_nKõrgus));

					// A direct hit on an element that is not a table returns at once. Tables go on
					// to the search among their cells.
					if (r.Contains(ptPunkt) && element.GetType() != typeof(ELTABEL))
					{
						nIndeks = nArv;
						return nIndeks;
					}

					// A point at the height of this row without hitting an element goes to the
					// start of the row if it is left of the row's elements, else to the row's end.
					// A point below an element goes to that element, so the last
					// match going down the document wins. If nothing matches, -1 is returned.
					if (r.Contains(new Point(r.Left, ptPunkt.Y)))
						nIndeks = ptPunkt.X < r.Left ? nTagumine : nArv;
					else if (r.Bottom < ptPunkt.Y)
						nIndeks = nArv; // kuni viimaseni

					nArv = nArv + 1;
					// The table goes on with the hit test among its cells and returns at once when
					// that search reports a match.
					if (element.GetType() == typeof(ELTABEL) && (element as ELTABEL).TooKursorPunktist(ptPunkt, ref nArv, ptAlgus, ref nIndeks, m_nSuum))
						return nIndeks;
				}
				nY += rida.m_nKõrgus;
			}

			return nIndeks;
		} // TooKursorPunktist

		/// <summary>
		/// While a handle index is set, moves the edges of m_rUusLohistaRuut by the mouse delta
		/// since the last event. Handles 1 to 8 are corners and edges going clockwise from
		/// top-left, and 9 moves the whole box. For example, handle 1 with delta (5,3) gives X+5,
		/// Y+3, W-5, H-3, so the bottom-right corner stays. Returns true when a drag took the move.
		/// The repaint leaves the cursor and scroll bars alone.
		/// </summary>
		bool HiirLiigutaLohista(Point ptPunkt)
		{
			if (m_nLohistaIndeks != 0)
			{
				int nLX = ptPunkt.X - m_ptLohistaPunkt.X;
				int nLY = ptPunkt.Y - m_ptLohistaPunkt.Y;
				m_ptLohistaPunkt = ptPunkt;
				switch (m_nLohistaIndeks)
				{
					case 1:
						m_rUusLohistaRuut.X = m_rUusLohistaRuut.X + nLX;
						m_rUusLohistaRuut.Y = m_rUusLohistaRuut.Y + nLY;
						m_rUusLohistaRuut.Width = m_rUusLohistaRuut.Width - nLX;
						m_rUusLohistaRuut.Height = m_rUusLohistaRuut.Height - nLY;
						break;
					case 2:
						m_rUusLohistaRuut.Y = m_rUusLohistaRuut.Y + nLY;
						m_rUusLohistaRuut.Height = m_rUusLohistaRuut.Height - nLY;
						break;
					case 3:
						m_rUusLohistaRuut.Y = m_rUusLohistaRuut.Y + nLY;
						m_rUusLohistaRuut.Width = m_rUusLohistaRuut.Width + nLX;
						m_rUusLohistaRuut.Height = m_rUusLohistaRuut.Height - nLY;
						break;
					case 4:
						m_rUusLohistaRuut.Width = m_rUusLohistaRuut.Width + nLX;
						break;
					case 5:
						m_rUusLohistaRuut.Width = m_rUusLohistaRuut.Width + nLX;
						m_rUusLohistaRuut.Height = m_rUusLohistaRuut.Height + nLY;
						break;
					case 6:
						m_rUusLohistaRuut.Height = m_rUusLohistaRuut.Height + nLY;
						break;
					case 7:
						m_rUusLohistaRuut.X = m_rUusLohistaRuut.X + nLX;
						m_rUusLohistaRuut.Width = m_rUusLohistaRuut.Width - nLX;
						m_rUusLohistaRuut.Height = m_rUusLohistaRuut.Height + nLY;
						break;
					case 8:
						m_rUusLohistaRuut.X = m_rUusLohistaRuut.X + nLX;
						m_rUusLohistaRuut.Width = m_rUusLohistaRuut.Width - nLX;
						break;
					case 9:
						m_rUusLohistaRuut.X = m_rUusLohistaRuut.X + nLX;
						m_rUusLohistaRuut.Y = m_rUusLohistaRuut.Y + nLY;
						break;
				}
				Värskenda(false, false, false, false, false);
				return true;
			}
			return false;
		} // HiirLiigutaLohista

		/// <summary>
		/// On release, the last delta is applied the same way. The rectangle is then written to
		/// element m_mLohistaElement between KoopiaMiinus and KoopiaPluss, which get the same
		/// label.
		/// </summary>
		void HiirÜlesLohista(Point ptPunkt)
		{
			if (m_nLohistaIndeks != 0)
			{
				int nLX = ptPunkt.X - m_ptLohistaPunkt.X;
				int nLY = ptPunkt.Y - m_ptLohistaPunkt.Y;
				m_ptLohistaPunkt = ptPunkt;
				switch (m_nLohistaIndeks)
				{
					case 1:
						m_rUusLohistaRuut.X = m_rUusLohistaRuut.X + nLX;
						m_rUusLohistaRuut.Y = m_rUusLohistaRuut.Y + nLY;
						m_rUusLohistaRuut.Width = m_rUusLohistaRuut.Width - nLX;
						m_rUusLohistaRuut.Height = m_rUusLohistaRuut.Height - nLY;
						break;
					case 2:
						m_rUusLohistaRuut.Y = m_rUusLohistaRuut.Y + nLY;
						m_rUusLohistaRuut.Height = m_rUusLohistaRuut.Height - nLY;
						break;
					case 3:
						m_rUusLohistaRuut.Y = m_rUusLohistaRuut.Y + nLY;
						m_rUusLohistaRuut.Width = m_rUusLohistaRuut.Width + nLX;
						m_rUusLohistaRuut.Height = m_rUusLohistaRuut.Height - nLY;
						break;
					case 4:
						m_rUusLohistaRuut.Width = m_rUusLohistaRuut.Width + nLX;
						break;
					case 5:
						m_rUusLohistaRuut.Width = m_rUusLohistaRuut.Width + nLX;
						m_rUusLohistaRuut.Height = m_rUusLohistaRuut.Height + nLY;
						break;
					case 6:
						m_rUusLohistaRuut.Height = m_rUusLohistaRuut.Height + nLY;
						break;
					case 7:
						m_rUusLohistaRuut.X = m_rUusLohistaRuut.X + nLX;
						m_rUusLohistaRuut.Width = m_rUusLohistaRuut.Width - nLX;
						m_rUusLohistaRuut.Height = m_rUusLohistaRuut.Height + nLY;
						break;
					case 8:
						m_rUusLohistaRuut.X = m_rUusLohistaRuut.X + nLX;
						m_rUusLohistaRuut.Width = m_rUusLohistaRuut.Width - nLX;
						break;
					case 9:
						m_rUusLohistaRuut.X = m_rUusLohistaRuut.X + nLX;
						m_rUusLohistaRuut.Y = m_rUusLohistaRuut.Y + nLY;
						break;
				}
				KoopiaMiinus("Elemendi suumimine");
				ELEMENT cElement = m_arrKOIKELEMENDID[m_mLohistaElement];
				if ((cElement.GetType() == typeof(ELPILT) || cElement.GetType() == typeof(ELVALEM) || cElement.GetType() == typeof(ELJOONIS) || 
					cElement.GetType() == typeof(ELTBOKS) || cElement.GetType() == typeof(ELPEALDIS)) &&
					(cElement as OBJEKT).m_MÄHKIMINE != OBJEKT.MÄHKIMINE.Reale)
				{
					// For floating objects, the new position is the element's position plus how
					// far the rectangle's origin moved from m_rLohistaRuut. The new size is the
					// rectangle's size.
					int nRistkülgsuus2 = cElement.TooX(m_nSuum) + (m_rUusLohistaRuut.X - m_rLohistaRuut.X);
					int nRistkülgsuus3 = cElement.TooY(m_nSuum) + (m_rUusLohistaRuut.Y - m_rLohistaRuut.Y);
					int nRistkülgsuus4 = m_rUusLohistaRuut.Width;
					int nRistkülgsuus5 = m_rUusLohistaRuut.Height;

					// Converts zoomed screen pixels to units at zoom 100 by integer division, so
					// width 301 at m_nSuum 200 becomes 150.
					nRistkülgsuus2 = nRistkülgsuus2 * 100 / m_nSuum;
					nRistkülgsuus3 = nRistkülgsuus3 * 100 / m_nSuum;
					nRistkülgsuus4 = nRistkülgsuus4 * 100 / m_nSuum;
					nRistkülgsuus5 = nRistkülgsuus5 * 100 / m_nSuum;

					// A side of 6 units or less is rejected and the element stays unchanged. The
					// KoopiaMiinus and KoopiaPluss calls still run.
					if (nRistkülgsuus4 > 6 && nRistkülgsuus5 > 6)
					{
						cElement.SätiX(nRistkülgsuus2);
						cElement.SätiY(nRistkülgsuus3);
						cElement.SätiLaius(nRistkülgsuus4);
						cElement.SätiKõrgus(nRistkülgsuus5);

						// Text boxes and captions reflow their content. A formula reflows to its
						// inner width, which is its width minus border and padding.
						if (cElement.GetType() == typeof(ELTBOKS))
						{
							(cElement as ELTBOKS).ReastaElemendid(m_nSuum);
						}
						else if (cElement.GetType() == typeof(ELPEALDIS))
						{
							(cElement as ELPEALDIS).ReastaElemendid(m_nSuum);
						}
						else if (cElement.GetType() == typeof(ELVALEM))
						{
							(cElement as ELVALEM).ReastaSuurenda(new Point(0, 0)
								, (cElement as ELVALEM).TooLaius(m_nSuum) - ((cElement as ELVALEM).m_SERV.TooLaius(m_nSuum) + (cElement as ELVALEM).m_TÄIDIS.TooLaius(m_nSuum))
								, m_nSuum);

						}
						// The element's new size changes the rows around it, so the whole document
						// is laid out again.
						ReastaElemendid();
					}
				}
				else if (cElement.GetType() == typeof(ELKUJUND))
				{
					// ELKUJUND takes the new position and size in the same way but has no content
					// to reflow.
					int nRistkülgsuus2 = cElement.TooX(m_nSuum) + (m_rUusLohistaRuut.X - m_rLohistaRuut.X);
					int nRistkülgsuus3 = cElement.TooY(m_nSuum) + (m_rUusLohistaRuut.Y - m_rLohistaRuut.Y);
					int nRistkülgsuus4 = m_rUusLohistaRuut.Width;
					int nRistkülgsuus5 = m_rUusLohistaRuut.Height;

					nRistkülgsuus2 = nRistkülgsuus2 * 100 / m_nSuum;
					nRistkülgsuus3 = nRistkülgsuus3 * 100 / m_nSuum;
					nRistkülgsuus4 = nRistkülgsuus4 * 100 / m_nSuum;
					nRistkülgsuus5 = nRistkülgsuus5 * 100 / m_nSuum;

					if (nRistkülgsuus4 > 6 && nRistkülgsuus5 > 6)
					{
						cElement.SätiX(nRistkülgsuus2);
						cElement.SätiY(nRistkülgsuus3);
						cElement.SätiLaius(nRistkülgsuus4);
						cElement.SätiKõrgus(nRistkülgsuus5);

						ReastaElemendid();
					}
				}
				else
				{
					// Elements wrapped in line, and others, only change size, because their
					// position comes from the text flow.
					int nRistkülgsuus4 = m_rUusLohistaRuut.Width;
					int nRistkülgsuus5 = m_rUusLohistaRuut.Height;

					nRistkülgsuus4 = nRistkülgsuus4 * 100 / m_nSuum;
					nRistkülgsuus5 = nRistkülgsuus5 * 100 / m_nSuum;

					if (nRistkülgsuus4 > 6 && nRistkülgsuus5 > 6)
					{
						cElement.SätiLaius(nRistkülgsuus4);
						cElement.SätiKõrgus(nRistkülgsuus5);

						if (cElement.GetType() == typeof(ELTBOKS))
						{
							(cElement as ELTBOKS).ReastaElemendid(m_nSuum);
						}
						else if (cElement.GetType() == typeof(ELPEALDIS))
						{
							(cElement as ELPEALDIS).ReastaElemendid(m_nSuum);
						}
						else if (cElement.GetType() == typeof(ELVALEM))
						{
							(cElement as ELVALEM).ReastaSuurenda(new Point(0, 0), (cElement as ELVALEM).TooLaius(m_nSuum) - ((cElement as ELVALEM).m_SERV.TooLaius(m_nSuum) + (cElement as ELVALEM).m_TÄIDIS.TooLaius(m_nSuum)), m_nSuum);
						}
						ReastaElemendid();
					}
				}
				// Ends the drag and refreshes with the modified flag so the cursor and scroll
				// ranges match the new layout.
				m_nLohistaIndeks = 0;
				Värskenda(true, true, false, false, true);
				KoopiaPluss("Elemendi suumimine");
			}
		} // HiirÜlesLohista
	}
}
