/*
 * An empty class, so a disconnect reply carries no data fields.
 */
namespace BrabeZa.Client.Engine.Dto
{
    public class DisconnectReply
    {
    }
}
