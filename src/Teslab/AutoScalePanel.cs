namespace Teslab.AutoScalePanel
{
	/// <summary>
	/// Panel der Programme
	/// </summary>
	public class AutoScalePanel : System.Windows.Forms.Panel
	{
	}
}
