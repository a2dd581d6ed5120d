/*
 * A write-only builder: the caller sets fields and flags, then passes the object to
 * IClient.Activate.
 */
namespace Xc {

public interface IActivationRequest
{
	public void SetIDFA(string token, bool limited);

	public string InstallationIdSignature { set; }

	public string Referrer { set; }

	public string SearchAdsJson { set; }

	public byte[] Receipt { set; }

	public string UTMCampaign { set; }

	public void SetIAPAware();

	public void SetDeviceInformation(string manu, string bios, string plat, string oem);
}

}
