namespace DAL.Common
{
	/// <summary>
	/// Ein Datensatz, der sich in seine Tabelle zurückschreibt
	/// </summary>
	public abstract class DALItem
	{
		public abstract void Update();
	}
}
