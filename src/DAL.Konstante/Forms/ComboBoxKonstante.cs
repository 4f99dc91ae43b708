using System.Windows.Forms;

namespace DAL.Konstante.Forms
{
	/// <summary>
	/// Auswahl einer Konstanten (Items sind KonstantenItemView, gezeigt mit ihrer Bezeichnung)
	/// </summary>
	public class ComboBoxKonstante : ComboBox
	{
		public KonstantenItemView SelectedKonstante
		{
			get { return this.SelectedItem as KonstantenItemView; }
		}
	}
}
