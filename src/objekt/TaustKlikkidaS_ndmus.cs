namespace EvtaRix.objekt
{
	/// <summary>
	/// Muutus
	/// </summary>
	public delegate void TaustKlikkidaSündmus(int n);
}
