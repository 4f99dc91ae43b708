using System;

namespace DAL.Common.Forms
{
	/// <summary>
	/// Ein Programm, das drucken und eine Druckvorschau zeigen kann
	/// </summary>
	public interface ControlPrint
	{
		void Print(object sender, EventArgs e);
		void PrintPreview(object sender, EventArgs e);
	}
}
