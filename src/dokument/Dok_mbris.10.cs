using System;
using System.Windows.Forms;

namespace EvtaRix.dokument
{
	public partial class DokÜmbris: Control
	{
		public void LisaTabel(int nVeerud, int nRead) { throw new NotImplementedException("issue 6"); }
		public void LisaVeerg() { throw new NotImplementedException("issue 6"); }
		public void LisaRida() { throw new NotImplementedException("issue 6"); }
		public void LisaUusRida() { throw new NotImplementedException("issue 6"); }
		public void KustutaVeerg() { throw new NotImplementedException("issue 6"); }
		public void KustutaRida() { throw new NotImplementedException("issue 6"); }
		public void RehkendaValem() { throw new NotImplementedException("issue 6"); }
		public void PaigutusSuurusDialoog() { throw new NotImplementedException("issue 6"); }
		public void PaigutusÜksus2Dialoog() { throw new NotImplementedException("issue 6"); }
		public void ServTäidisDialoog() { throw new NotImplementedException("issue 6"); }
		public void KujundOmadusedDialoog() { throw new NotImplementedException("issue 6"); }
		public void HorisontaalJoondusDialoog() { throw new NotImplementedException("issue 6"); }
		public void MuudaTekstDialoog() { throw new NotImplementedException("issue 6"); }
		public void AutosuurusÜksusDialoog() { throw new NotImplementedException("issue 6"); }
	}

	public class PRINT
	{
		public int TeeKoopiaSäti(System.Collections.Generic.List<element.PARAGRAAF> arrPARAGRAAF, int nLaius, int nKõrgus, System.Drawing.Printing.Margins cVeerised, int nSuum) { throw new NotImplementedException("issue 7"); }
		public void PrindiLeht(System.Drawing.Graphics g, int nLeht, int nLaius, int nKõrgus) { throw new NotImplementedException("issue 7"); }
	}
}

namespace EvtaRix.dialoog
{
	public class Midagi : Form { public Midagi() { throw new NotImplementedException("issue 7"); } }
}
