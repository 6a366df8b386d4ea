using System.Drawing;
using System.Windows.Forms;
using EvtaRix.dokument.element;

namespace EvtaRix.dokument
{
	public partial class DokÜmbris: Control
	{
		#region Hiir

		/// <summary>
		/// A press on the handles of the selected object starts resizing it (handles 1 to 8,
		/// clockwise from the top left) or moving it (9, inside); a press on a table's column
		/// border starts changing that column's width; any other press puts the caret at the
		/// point, which selects an object that is hit there.
		/// </summary>
		public void HiirAlla(MouseEventArgs e)
		{
			if (e.Button != MouseButtons.Left)
				return;

			m_nLohistaIndeks = TooLohistaja(e.Location);
			if (m_nLohistaIndeks != 0)
			{
				m_mLohistaElement = m_nKursor;
				m_rLohistaRuut = m_arrKOIKELEMENDID[m_nKursor].m_rAsukoht;
				m_rUusLohistaRuut = m_rLohistaRuut;
				m_ptLohistaPunkt = e.Location;
				return;
			}

			if (TooTabelPunktist(e.Location, ref m_LohiTabel, ref m_nLohiVeerg))
			{
				m_bLohistaTabel = true;
				m_nXalgul = e.X;
				return;
			}

			int nKursor = TooKursorPunktist(e.Location);
			if (nKursor >= 0)
			{
				m_nKursor = nKursor;
				m_nShiftKursor = nKursor;
				Värskenda(true, false);
			}
		}

		/// <summary>
		/// With the button down: a drag on handles resizes or moves the preview frame, a drag on a
		/// column border changes the column's width, and any other drag extends the selection
		/// from the pressed point.
		/// </summary>
		public void HiirLiiguta(MouseEventArgs e)
		{
			if (e.Button != MouseButtons.Left || HiirLiigutaLohista(e.Location))
				return;

			if (m_bLohistaTabel)
			{
				// One undo step covers the whole drag; it is opened at the first move.
				if (!m_bKoopiaMiinusSees)
				{
					KoopiaMiinus("Veeru laius");
					m_bKoopiaMiinusSees = true;
				}
				(m_LohiTabel as ELTABEL).MuudaVeeruLaius(m_nLohiVeerg, m_nXalgul - e.X, m_nSuum);
				m_nXalgul = e.X;
				ReastaElemendid();
				Värskenda(false, true, true, false, true);
				return;
			}

			int nKursor = TooKursorPunktist(e.Location);
			if (nKursor >= 0 && nKursor != m_nKursor)
			{
				m_nKursor = nKursor;
				Värskenda(true, false, true, false);
			}
		}

		public void HiirÜles(MouseEventArgs e)
		{
			HiirÜlesLohista(e.Location);
			if (m_bKoopiaMiinusSees)
				KoopiaPluss("Veeru laius");
			m_bKoopiaMiinusSees = false;
			m_bLohistaTabel = false;
			m_LohiTabel = null;
		}

		/// <summary>
		/// A double click on a formula, drawing or text box opens its editor over it.
		/// </summary>
		public void HiirTopeltAlla(MouseEventArgs e)
		{
			m_nLohistaIndeks = 0;
			int nKursor = TooKursorPunktist(e.Location);
			if (nKursor < 0)
				return;
			m_nKursor = nKursor;
			m_nShiftKursor = nKursor;
			Värskenda(true, false);
			System.Type t = m_arrKOIKELEMENDID[m_nKursor].GetType();
			if (t == typeof(ELVALEM))
				AktiveeriValem();
			else if (t == typeof(ELJOONIS))
				AktiveeriJoonis();
			else if (t == typeof(ELTBOKS))
				AktiveeriTekstiboks();
		}

		/// <summary>
		/// Which handle of the selected object lies under the point, as JoonistaLohistajad draws
		/// them: 8-pixel squares at the corners, in the middle of the top and bottom edges of an
		/// object wider than 32 and of the sides of one taller than 32; 9 is the rest of the
		/// object, 0 is outside it or no single object selected.
		/// </summary>
		private int TooLohistaja(Point pt)
		{
			if (m_nKursor != m_nShiftKursor || m_nKursor >= m_arrKOIKELEMENDID.Count)
				return 0;
			ELEMENT cElement = m_arrKOIKELEMENDID[m_nKursor];
			if (!(cElement is OBJEKT) && cElement.GetType() != typeof(ELKUJUND))
				return 0;
			Rectangle r = cElement.m_rAsukoht;
			if (!r.Contains(pt))
				return 0;

			bool bLai = r.Width > 32, bKõrge = r.Height > 32;
			bool bVasak = pt.X < r.Left + 8, bParem = pt.X >= r.Right - 8;
			bool bÜleval = pt.Y < r.Top + 8, bAll = pt.Y >= r.Bottom - 8;
			bool bKeskX = bLai && pt.X >= r.Left + (r.Width - 8) / 2 && pt.X < r.Left + (r.Width - 8) / 2 + 8;
			bool bKeskY = bKõrge && pt.Y >= r.Top + (r.Height - 8) / 2 && pt.Y < r.Top + (r.Height - 8) / 2 + 8;

			if (bÜleval && bVasak) return 1;
			if (bÜleval && bParem) return 3;
			if (bAll && bParem) return 5;
			if (bAll && bVasak) return 7;
			if (bÜleval && bKeskX) return 2;
			if (bParem && bKeskY) return 4;
			if (bAll && bKeskX) return 6;
			if (bVasak && bKeskY) return 8;
			return 9;
		}

		#endregion
	}
}
