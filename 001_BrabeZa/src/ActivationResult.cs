using System.Net.NetworkInformation;
using System.Runtime.ExceptionServices;
using System.Security;
using System.Security.AccessControl;
using System.Security.Principal;
using Ionic.Zip;
using Ionic.Zlib;
using Microsoft.Win32;

namespace BrabeZa
{
  //bug 5543
  //don't let users to start VPN whehn having no Internet connection
  public class ActivationResult
  {
    /// <summary>
    /// Plain data holder; both values are set by the caller and not validated here.
    /// </summary>
    public EActivationStage Stage { get; set; }
    public bool IsActivated { get; set; }
  }
}
