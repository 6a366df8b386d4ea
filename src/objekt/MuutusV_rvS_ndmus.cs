using System.Drawing;

namespace EvtaRix.objekt
{
	/// <summary>
	/// Muutus
	/// </summary>
	public delegate void MuutusVärvSündmus(Color cl);
}
