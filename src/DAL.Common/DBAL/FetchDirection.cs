namespace DAL.Common.DBAL
{
	/// <summary>
	/// Woher ein Datensatz gelesen wird
	/// </summary>
	public enum FetchDirection
	{
		ClientServer
	}
}
