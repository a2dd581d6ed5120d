/*
 * Account states numbered from 1, so Trial is 1 and Business is 5.
 */
namespace BrabeZa.Client.Windows.Options.Account
{
    public enum AccountState
    {
        Trial = 1,
        AutoRenew,
        Active,
        ActiveExpiringSoon,
        Business
    }
}
