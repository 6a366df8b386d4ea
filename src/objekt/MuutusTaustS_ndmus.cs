namespace EvtaRix.objekt
{
	/// <summary>
	/// Muutus
	/// </summary>
	public delegate void MuutusTaustSündmus(int n);
}
