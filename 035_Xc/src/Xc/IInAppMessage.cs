/*
 * A message with an optional button label and the link the button opens.
 */
namespace Xc {

public interface IInAppMessage
{
	public string Id { get; }

	public string Message { get; }

	public string ButtonText { get; }

	public string ButtonUrl { get; }
}

}
