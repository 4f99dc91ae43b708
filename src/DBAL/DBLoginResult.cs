namespace DBAL
{
	/// <summary>
	/// Ergebnis des Server-Login-Dialogs
	/// </summary>
	public enum DBLoginResult
	{
		OK,
		Break
	}
}
