namespace DBAL.SQL.Client
{
	/// <summary>
	/// Parameter @Name eines SqlCommand
	/// </summary>
	public class SqlParameter
	{
		public string ParameterName;
		public object Value;

		public SqlParameter(string ParameterName, object Value)
		{
			this.ParameterName = ParameterName;
			this.Value = Value;
		}
	}
}
