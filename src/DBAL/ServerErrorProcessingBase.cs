using System;

namespace DBAL
{
	/// <summary>
	/// Meldet Serverfehler an den eingetragenen ServerErrorHandler, sofern er nicht unterdrückt ist.
	/// </summary>
	public class ServerErrorProcessingBase
	{
		public delegate void ServerErrorHandler(Exception ex);

		public static ServerErrorHandler ServerError = null;
		public static bool SuspressErrorHandler = false;

		internal static void OnServerError(Exception ex)
		{
			if(ServerError != null && !SuspressErrorHandler)
				ServerError(ex);
		}
	}
}
