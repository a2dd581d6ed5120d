/*
 * Switches the system DNS to a supplied set of SmartDNS addresses through DnsUtils, persists the
 * on/off flag in application settings, and watches for those addresses being changed from outside.
 * SmartDnsAddresses must be assigned before SetSmartDnsMode, since both the switch and the
 * periodic check read that array. While the mode is on, a System.Timers.Timer compares the current
 * DNS with the array every five seconds. On a mismatch it stops, clears the persisted state and
 * raises DnsSettingsResetted. ClearSmartDnsMode is the deliberate counterpart: it stops the timer
 * and asks DnsUtils to restore the previous addresses.
 */
using System;
using System.Management;
using System.Timers;

namespace BrabeZa.Managers
{
  public class SmartDnsManager : IDisposable
  {
    // 5 sec interval to compare dns settings with SmartDNS
    const double CheckInterval = 5d;

    string[] _smartDnsAddresses;
    readonly DnsUtils _dnsUtils;
    readonly Timer _timer;
    /// <summary>
    /// Raised from Timer_Elapsed, which System.Timers.Timer runs on a thread-pool thread, so UI
    /// handlers must marshal back to their own thread.
    /// </summary>
    public event EventHandler DnsSettingsResetted;

    #region constructors
    /// <summary>
    /// The timer interval is in milliseconds, so CheckInterval 5 becomes 5000 ms. The timer is only
    /// created and wired here and stays stopped until SetSmartDnsMode succeeds.
    /// </summary>
    public SmartDnsManager(DnsUtils dnsUtils)
    {
      _dnsUtils = dnsUtils;

      // set check interval
      _timer = new Timer(CheckInterval * 1000);
      _timer.Elapsed += Timer_Elapsed;
    }
    #endregion
    #region public functions
    public bool IsSmartDnsUsed
    {
      get { return Properties.Settings.Default.SmartDnsIsUsed; }
      set
      {
        // Saves only when the value actually changes, avoiding a settings write on every
        // assignment.
        if(Properties.Settings.Default.SmartDnsIsUsed == value) return;
        Properties.Settings.Default.SmartDnsIsUsed = value;
        Properties.Settings.Default.Save();
      }
    }

    public string[] SmartDnsAddresses
    {
      set { _smartDnsAddresses = value; }
    }

    public bool SetSmartDnsMode()
    {
      try
      {
        AppUtils.LogManager.LogVsoAndTraceMessage("Start to turn on the \"Video Streaming Optimizer\" feature");
        // On failure nothing is persisted and the timer is not started, so the stored flag keeps
        // its previous value.
        if ( !_dnsUtils.SetDnsAddresses( _smartDnsAddresses, true ) )
        {
          AppUtils.LogManager.LogVsoAndTraceMessage("\"Video Streaming Optimizer\" feature is not turned on");
          return false;
        }

        Properties.Settings.Default.SmartDnsIsUsed = true;
        Properties.Settings.Default.Save();

        // start timer to check the dns interval
        _timer.Start();

        AppUtils.LogManager.LogVsoAndTraceMessage("\"Video Streaming Optimizer\" feature is turned on");
        return true;
      }
      catch (Exception e)
      {
        AppUtils.LogManager.LogVsoAndTraceMessage(string.Format("SetSmartDnsMode() error: {0}", e.Message));
        return false;
      }
    }

    public bool ClearSmartDnsMode()
    {
      try
      {
        AppUtils.LogManager.LogVsoAndTraceMessage("Start to turn off the \"Video Streaming Optimizer\" feature");
        // Stopped before the restore so a check cannot run against the restored addresses and
        // report them as a manual reset; the finally block stops it again if anything throws.
        _timer.Stop();
        _dnsUtils.RestoreDnsAddresses( true );

        // Clears the stored DnsServers setting along with the flag, the same pair that
        // Timer_Elapsed clears.
        Properties.Settings.Default.DnsServers = string.Empty;
        Properties.Settings.Default.SmartDnsIsUsed = false;
        Properties.Settings.Default.Save();

        AppUtils.LogManager.LogVsoAndTraceMessage("\"Video Streaming Optimizer\" feature is turned off");
        return true;
      }
      catch ( Exception e )
      {
        AppUtils.LogManager.LogVsoAndTraceMessage(string.Format("ClearSmartDnsMode() error: {0}", e.Message));
        return false;
      }
      finally
      {
        _timer.Stop();
      }
    }
    #endregion

    #region private functions
    /// <summary>
    /// The timer is stopped before the state is cleared, so one mismatch raises the event once;
    /// checking resumes only through another SetSmartDnsMode. Unlike ClearSmartDnsMode, this path
    /// does not call RestoreDnsAddresses and leaves the current DNS settings as they are.
    /// </summary>
    void Timer_Elapsed(object sender, ElapsedEventArgs e)
    {
      // return if current DNS settings equals to SmartDNS settings
      if ( _dnsUtils.CheckDnsAddresses( _smartDnsAddresses, true ) ) 
        return;

      // first stop sending status queries
      _timer.Stop();

      // clear SmartDNS state
      try
      {
        AppUtils.LogManager.LogVsoAndTraceMessage("SmartDNS settings are resetted manually - start to turn off the \"Video Streaming Optimizer\" feature");
        Properties.Settings.Default.DnsServers = string.Empty;
        Properties.Settings.Default.SmartDnsIsUsed = false;
        Properties.Settings.Default.Save();

        AppUtils.LogManager.LogVsoAndTraceMessage("\"Video Streaming Optimizer\" feature is turned off");

        if ( DnsSettingsResetted != null )
          DnsSettingsResetted( this, EventArgs.Empty );
      }
      catch ( Exception ex )
      {
        // Exceptions from the settings save or from event handlers are logged and swallowed here,
        // because nothing on the timer thread would observe them.
        AppUtils.LogManager.LogVsoAndTraceMessage(string.Format("DnsSettingsResetted event handler error: {0}", ex.Message));
      }
    }

    /// <summary>
    /// Unhooks the handler before disposing so a late Elapsed cannot run against the disposed
    /// manager's state.
    /// </summary>
    public void Dispose()
    {
      if(_timer.Enabled) _timer.Stop();
      _timer.Elapsed -= Timer_Elapsed;
      _timer.Dispose();
    }
    #endregion
  }
}
