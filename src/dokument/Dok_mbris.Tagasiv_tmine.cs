using System.Collections.Generic;
using System.Windows.Forms;
using EvtaRix.dokument.element;

namespace EvtaRix.dokument
{
	public partial class DokÜmbris: Control
	{
		#region Tagasivõtmine

		/// <summary>
		/// Pushes the "after" snapshot of an edit and refreshes the window's undo and redo
		/// controls. It follows a matching KoopiaMiinus, so the two undo stacks keep the same
		/// length.
		/// </summary>
		private void KoopiaPluss(string strKirjeldus)
		{
			if (m_arrTAGASIVÕTMApluss.Count == m_nMaksKoopia)
				m_arrTAGASIVÕTMApluss.RemoveAt(0);
			m_arrTAGASIVÕTMApluss.Add(new KOOPIA(strKirjeldus, m_arrPARAGRAAF, m_nKursor, m_nShiftKursor));

			if (FindForm() is Ülesanne)
				(FindForm() as Ülesanne).m_cRaam.SätiRibadMenüü();
		}

		/// <summary>
		/// Pushes the "before" snapshot of an edit. An open typing group is closed first, so its
		/// snapshots come before this one. A new edit empties the redo stacks.
		/// </summary>
		private void KoopiaMiinus(string strKirjeldus)
		{
			LõpetaKirjutamine();
			m_arrUUESTITEGEMAmiinus.Clear();
			m_arrUUESTITEGEMApluss.Clear();

			if (m_arrTAGASIVÕTMAmiinus.Count == m_nMaksKoopia)
				m_arrTAGASIVÕTMAmiinus.RemoveAt(0);
			m_arrTAGASIVÕTMAmiinus.Add(new KOOPIA(strKirjeldus, m_arrPARAGRAAF, m_nKursor, m_nShiftKursor));
		}

		/// <summary>
		/// Undo: in an open editor its own step is undone. Otherwise the top pair is copied onto
		/// the redo stacks, the document is rebuilt from the "before" snapshot and the pair is
		/// popped.
		/// </summary>
		public void TagasiVõtma()
		{
			if (m_cJoonisBoks.Visible)
				m_cJoonisBoks.TagasiVõtma();
			else if (m_cTekstiboks.Visible)
				m_cTekstiboks.TagasiVõtma();
			else if (m_cValemBoks.Visible)
				m_cValemBoks.TagasiVõtma();
			else
			{
				LõpetaKirjutamine();
				if (m_arrTAGASIVÕTMApluss.Count > 0)
				{
					TõstaÜmber(m_arrTAGASIVÕTMAmiinus, m_arrTAGASIVÕTMApluss, m_arrUUESTITEGEMAmiinus, m_arrUUESTITEGEMApluss, true);
				}
			}
		}

		/// <summary>
		/// Redo: the top redo pair goes back onto the undo stacks and the document is rebuilt from
		/// its "after" snapshot.
		/// </summary>
		public void UuestiTegema()
		{
			if (m_cJoonisBoks.Visible)
				m_cJoonisBoks.UuestiTegema();
			else if (m_cTekstiboks.Visible)
				m_cTekstiboks.UuestiTegema();
			else if (m_cValemBoks.Visible)
				m_cValemBoks.UuestiTegema();
			else
			{
				LõpetaKirjutamine();
				if (m_arrUUESTITEGEMApluss.Count > 0)
				{
					TõstaÜmber(m_arrUUESTITEGEMAmiinus, m_arrUUESTITEGEMApluss, m_arrTAGASIVÕTMAmiinus, m_arrTAGASIVÕTMApluss, false);
				}
			}
		}

		/// <summary>
		/// Copies the top pair of one pair of stacks onto the other pair, restores the document
		/// from its "before" (undo) or "after" (redo) snapshot and pops the pair.
		/// </summary>
		private void TõstaÜmber(List<KOOPIA> arrMiinus, List<KOOPIA> arrPluss, List<KOOPIA> arrSihtMiinus, List<KOOPIA> arrSihtPluss, bool bEnne)
		{
			if (arrSihtPluss.Count == m_nMaksKoopia)
				arrSihtPluss.RemoveAt(0);
			arrSihtPluss.Add(new KOOPIA(arrPluss[arrPluss.Count - 1]));
			if (arrSihtMiinus.Count == m_nMaksKoopia)
				arrSihtMiinus.RemoveAt(0);
			arrSihtMiinus.Add(new KOOPIA(arrMiinus[arrMiinus.Count - 1]));

			KOOPIA cKoopia = bEnne ? arrMiinus[arrMiinus.Count - 1] : arrPluss[arrPluss.Count - 1];
			cKoopia.UuendaDokument(m_arrPARAGRAAF, m_arrRIDA, m_nSuum, ref m_nKursor, ref m_nShiftKursor);

			arrPluss.RemoveAt(arrPluss.Count - 1);
			arrMiinus.RemoveAt(arrMiinus.Count - 1);
			ReastaElemendid();
			Värskenda(true, true, false, false, true);
			Focus();
		}

		#endregion
	}
}
