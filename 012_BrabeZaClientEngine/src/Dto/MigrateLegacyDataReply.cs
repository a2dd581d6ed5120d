/*
 * Reply type paired with MigrateLegacyDataArgs; it declares no properties to read.
 */
namespace BrabeZa.Client.Engine.Dto
{
	public class MigrateLegacyDataReply
	{
	}
}
