/*
 * Lists the three modes a progress bar animation can take.
 */
namespace BrabeZa.Client.Windows.Framework
{
	public enum ProgressBarAnimationMode
	{
		Normal,
		Reset,
		FromBeginning
	}
}
