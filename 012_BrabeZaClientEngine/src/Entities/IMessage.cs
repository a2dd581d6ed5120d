/*
 * Message contract with body text plus one button label and its link.
 */
namespace BrabeZa.Client.Engine.Entities
{
    public interface IMessage
    {
        string MessageBody { get; set; }
        string Button { get; set; }
        string ButtonLink { get; set; }
    }    
}
