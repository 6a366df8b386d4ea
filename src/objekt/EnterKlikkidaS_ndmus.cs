namespace EvtaRix.objekt
{
	/// <summary>
	/// Muutus
	/// </summary>
	public delegate void EnterKlikkidaSündmus(object sender);
}
