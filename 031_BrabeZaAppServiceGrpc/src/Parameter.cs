/*
 * Defines Parameter, a protocol buffer message that holds at most one application setting at a
 * time, chosen from 29 alternatives in the oneof named parameter: booleans, several enums, one
 * int, and nested messages such as NotificationData, Timestamp and ThreatManagerSettings. All
 * alternatives share one object slot, parameter_, and a case marker, parameterCase_, so assigning
 * any alternative replaces whichever one was held before. Bytes come in through InternalMergeFrom,
 * which maps each wire tag to the matching alternative, and go out through InternalWriteTo, whose
 * length CalculateSize must predict exactly. Copying, merging, equality and hashing all branch on
 * the case marker and also carry along any unrecognised fields kept in _unknownFields.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace BrabeZa.AppService.Grpc {

  /// <summary>
  /// Only the alternative named by ParameterCase has meaning; every other property reads as its
  /// type's default, so callers check ParameterCase before trusting a value such as false or null.
  /// </summary>
  public sealed class Parameter : pb::IMessage<Parameter>
      , pb::IBufferMessage
  {
    /// <summary>
    /// The factory lambda gives each parse a fresh empty Parameter, so parsed messages never share
    /// state with each other or with a cached instance.
    /// </summary>
    private static readonly pb::MessageParser<Parameter> _parser = new pb::MessageParser<Parameter>(() => new Parameter());
    /// <summary>
    /// Fields read from the wire whose tag matches no case in InternalMergeFrom land here. They are
    /// cloned, merged, compared, hashed, sized and written back, so a newer sender's data survives
    /// a round trip through this type. It stays null until such a field is first seen.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pb::MessageParser<Parameter> Parser { get { return _parser; } }

    /// <summary>
    /// The index selects the fifth message type declared in the ParametersReflection file
    /// descriptor, so it must follow the declaration order of that file; a different position would
    /// describe some other message to reflection and JSON formatting.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pbr::MessageDescriptor Descriptor {
      get { return global::BrabeZa.AppService.Grpc.ParametersReflection.Descriptor.MessageTypes[4]; }
    }

    /// <summary>
    /// Explicit IMessage implementation that forwards to the static descriptor, so code holding
    /// only an IMessage reference still reaches the same MessageDescriptor.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    /// <summary>
    /// Leaves parameterCase_ at None, parameter_ null and _unknownFields null, which is the state
    /// of an empty message that writes zero bytes.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public Parameter() {
    }

    /// <summary>
    /// Deep copy: booleans, enums and the int are copied by value, while nested messages are
    /// cloned, so changing the copy's sub-messages never touches the original. When other holds
    /// None, no case matches and the copy stays empty apart from unknown fields.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public Parameter(Parameter other) : this() {
      // Only one branch can run because other holds at most one alternative; each assignment goes
      // through the property setter, which sets both parameter_ and parameterCase_ together.
      switch (other.ParameterCase) {
        case ParameterOneofCase.EnableSoldavel:
          EnableSoldavel = other.EnableSoldavel;
          break;
        case ParameterOneofCase.EnableLogging:
          EnableLogging = other.EnableLogging;
          break;
        case ParameterOneofCase.NotificationsConnectionStatus:
          NotificationsConnectionStatus = other.NotificationsConnectionStatus;
          break;
        case ParameterOneofCase.UiAutoConnectOnLaunch:
          UiAutoConnectOnLaunch = other.UiAutoConnectOnLaunch;
          break;
        case ParameterOneofCase.UiLaunchOnStartup:
          UiLaunchOnStartup = other.UiLaunchOnStartup;
          break;
        case ParameterOneofCase.UiStartMinimized:
          UiStartMinimized = other.UiStartMinimized;
          break;
        case ParameterOneofCase.UiConnectedAppQuitAction:
          UiConnectedAppQuitAction = other.UiConnectedAppQuitAction;
          break;
        case ParameterOneofCase.UiConnectedLocationChangeAction:
          UiConnectedLocationChangeAction = other.UiConnectedLocationChangeAction;
          break;
        case ParameterOneofCase.UiHideWhenMinimizedAction:
          UiHideWhenMinimizedAction = other.UiHideWhenMinimizedAction;
          break;
        case ParameterOneofCase.NetworkLockEnabled:
          NetworkLockEnabled = other.NetworkLockEnabled;
          break;
        case ParameterOneofCase.NetworkLockAllowLocal:
          NetworkLockAllowLocal = other.NetworkLockAllowLocal;
          break;
        case ParameterOneofCase.NetworkLockDisableIpv6:
          NetworkLockDisableIpv6 = other.NetworkLockDisableIpv6;
          break;
        case ParameterOneofCase.LightwayCipher:
          LightwayCipher = other.LightwayCipher;
          break;
        case ParameterOneofCase.Protocol:
          Protocol = other.Protocol;
          break;
        case ParameterOneofCase.SplitTunnelApplications:
          // Clone rather than share the reference; otherwise a later MergeFrom on either message
          // would silently change the other's split tunnel list.
          SplitTunnelApplications = other.SplitTunnelApplications.Clone();
          break;
        case ParameterOneofCase.SplitTunnelMode:
          SplitTunnelMode = other.SplitTunnelMode;
          break;
        case ParameterOneofCase.LastActivated:
          // The Timestamp is cloned for the same reason, since Timestamp is itself a mutable
          // message.
          LastActivated = other.LastActivated.Clone();
          break;
        case ParameterOneofCase.UiPasswordManagerNotificationActivated:
          UiPasswordManagerNotificationActivated = other.UiPasswordManagerNotificationActivated;
          break;
        case ParameterOneofCase.UiPasswordManagerPromo:
          // The three NotificationData alternatives, here and below, are each cloned on their own;
          // they are separate alternatives that happen to share one type.
          UiPasswordManagerPromo = other.UiPasswordManagerPromo.Clone();
          break;
        case ParameterOneofCase.UiPasswordManagerBump:
          UiPasswordManagerBump = other.UiPasswordManagerBump.Clone();
          break;
        case ParameterOneofCase.UiPasswordManagerToast:
          UiPasswordManagerToast = other.UiPasswordManagerToast.Clone();
          break;
        case ParameterOneofCase.ClientAutoUpdateEnabled:
          ClientAutoUpdateEnabled = other.ClientAutoUpdateEnabled;
          break;
        case ParameterOneofCase.EnableThreatManager:
          EnableThreatManager = other.EnableThreatManager;
          break;
        case ParameterOneofCase.ThreatManagerSettings:
          ThreatManagerSettings = other.ThreatManagerSettings.Clone();
          break;
        case ParameterOneofCase.EnableLightwayTurbo:
          EnableLightwayTurbo = other.EnableLightwayTurbo;
          break;
        case ParameterOneofCase.PkfTunnels:
          PkfTunnels = other.PkfTunnels;
          break;
        case ParameterOneofCase.UiSendDiagnosticConnectionErrorsAction:
          UiSendDiagnosticConnectionErrorsAction = other.UiSendDiagnosticConnectionErrorsAction;
          break;
        case ParameterOneofCase.EnableSendConnectionErrors:
          EnableSendConnectionErrors = other.EnableSendConnectionErrors;
          break;
        case ParameterOneofCase.EnableSystrayNotifications:
          EnableSystrayNotifications = other.EnableSystrayNotifications;
          break;
      }

      // Unknown fields are copied as well, so a clone writes the same bytes as its source,
      // including fields this type does not recognise.
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    /// <summary>
    /// Returns a deep copy built by the copy constructor above.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public Parameter Clone() {
      return new Parameter(this);
    }

    /// <summary>Field number for the "enable_soldavel" field.</summary>
    public const int EnableSoldavelFieldNumber = 1;
    /// <summary>
    /// Pattern shared by every scalar alternative: the getter unboxes parameter_ only when this
    /// alternative is active and otherwise returns false, and the setter stores the value and
    /// claims the oneof. Setting false still makes this the active case, which differs from an
    /// empty message on the wire and in Equals.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool EnableSoldavel {
      get { return parameterCase_ == ParameterOneofCase.EnableSoldavel ? (bool) parameter_ : false; }
      set {
        parameter_ = value;
        parameterCase_ = ParameterOneofCase.EnableSoldavel;
      }
    }

    /// <summary>Field number for the "enable_logging" field.</summary>
    public const int EnableLoggingFieldNumber = 2;
    /// <summary>
    /// Same pattern as EnableSoldavel; assigning this after EnableSoldavel drops the earlier value,
    /// because both share parameter_.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool EnableLogging {
      get { return parameterCase_ == ParameterOneofCase.EnableLogging ? (bool) parameter_ : false; }
      set {
        parameter_ = value;
        parameterCase_ = ParameterOneofCase.EnableLogging;
      }
    }

    /// <summary>Field number for the "notifications_connection_status" field.</summary>
    public const int NotificationsConnectionStatusFieldNumber = 3;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool NotificationsConnectionStatus {
      get { return parameterCase_ == ParameterOneofCase.NotificationsConnectionStatus ? (bool) parameter_ : false; }
      set {
        parameter_ = value;
        parameterCase_ = ParameterOneofCase.NotificationsConnectionStatus;
      }
    }

    /// <summary>Field number for the "ui_auto_connect_on_launch" field.</summary>
    public const int UiAutoConnectOnLaunchFieldNumber = 4;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool UiAutoConnectOnLaunch {
      get { return parameterCase_ == ParameterOneofCase.UiAutoConnectOnLaunch ? (bool) parameter_ : false; }
      set {
        parameter_ = value;
        parameterCase_ = ParameterOneofCase.UiAutoConnectOnLaunch;
      }
    }

    /// <summary>Field number for the "ui_launch_on_startup" field.</summary>
    public const int UiLaunchOnStartupFieldNumber = 5;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool UiLaunchOnStartup {
      get { return parameterCase_ == ParameterOneofCase.UiLaunchOnStartup ? (bool) parameter_ : false; }
      set {
        parameter_ = value;
        parameterCase_ = ParameterOneofCase.UiLaunchOnStartup;
      }
    }

    /// <summary>Field number for the "ui_start_minimized" field.</summary>
    public const int UiStartMinimizedFieldNumber = 6;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool UiStartMinimized {
      get { return parameterCase_ == ParameterOneofCase.UiStartMinimized ? (bool) parameter_ : false; }
      set {
        parameter_ = value;
        parameterCase_ = ParameterOneofCase.UiStartMinimized;
      }
    }

    /// <summary>Field number for the "ui_connected_app_quit_action" field.</summary>
    public const int UiConnectedAppQuitActionFieldNumber = 7;
    /// <summary>
    /// Enum alternatives read as UiAction.Ask when another alternative, or none, is active; Ask is
    /// therefore also what an empty message reports for this action.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::BrabeZa.AppService.Grpc.UiAction UiConnectedAppQuitAction {
      get { return parameterCase_ == ParameterOneofCase.UiConnectedAppQuitAction ? (global::BrabeZa.AppService.Grpc.UiAction) parameter_ : global::BrabeZa.AppService.Grpc.UiAction.Ask; }
      set {
        parameter_ = value;
        parameterCase_ = ParameterOneofCase.UiConnectedAppQuitAction;
      }
    }

    /// <summary>Field number for the "ui_connected_location_change_action" field.</summary>
    public const int UiConnectedLocationChangeActionFieldNumber = 8;
    /// <summary>
    /// Shares the UiAction type and its Ask default with the other action alternatives, but has its
    /// own case and field number 8, so the two stay distinct on the wire.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::BrabeZa.AppService.Grpc.UiAction UiConnectedLocationChangeAction {
      get { return parameterCase_ == ParameterOneofCase.UiConnectedLocationChangeAction ? (global::BrabeZa.AppService.Grpc.UiAction) parameter_ : global::BrabeZa.AppService.Grpc.UiAction.Ask; }
      set {
        parameter_ = value;
        parameterCase_ = ParameterOneofCase.UiConnectedLocationChangeAction;
      }
    }

    /// <summary>Field number for the "ui_hide_when_minimized_action" field.</summary>
    public const int UiHideWhenMinimizedActionFieldNumber = 9;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::BrabeZa.AppService.Grpc.UiAction UiHideWhenMinimizedAction {
      get { return parameterCase_ == ParameterOneofCase.UiHideWhenMinimizedAction ? (global::BrabeZa.AppService.Grpc.UiAction) parameter_ : global::BrabeZa.AppService.Grpc.UiAction.Ask; }
      set {
        parameter_ = value;
        parameterCase_ = ParameterOneofCase.UiHideWhenMinimizedAction;
      }
    }

    /// <summary>Field number for the "network_lock_enabled" field.</summary>
    public const int NetworkLockEnabledFieldNumber = 10;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool NetworkLockEnabled {
      get { return parameterCase_ == ParameterOneofCase.NetworkLockEnabled ? (bool) parameter_ : false; }
      set {
        parameter_ = value;
        parameterCase_ = ParameterOneofCase.NetworkLockEnabled;
      }
    }

    /// <summary>Field number for the "network_lock_allow_local" field.</summary>
    public const int NetworkLockAllowLocalFieldNumber = 11;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool NetworkLockAllowLocal {
      get { return parameterCase_ == ParameterOneofCase.NetworkLockAllowLocal ? (bool) parameter_ : false; }
      set {
        parameter_ = value;
        parameterCase_ = ParameterOneofCase.NetworkLockAllowLocal;
      }
    }

    /// <summary>Field number for the "network_lock_disable_ipv6" field.</summary>
    public const int NetworkLockDisableIpv6FieldNumber = 13;
    /// <summary>
    /// The field number here is 13, and nothing in this message uses 12; a value tagged with field
    /// 12 therefore goes into _unknownFields in InternalMergeFrom.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool NetworkLockDisableIpv6 {
      get { return parameterCase_ == ParameterOneofCase.NetworkLockDisableIpv6 ? (bool) parameter_ : false; }
      set {
        parameter_ = value;
        parameterCase_ = ParameterOneofCase.NetworkLockDisableIpv6;
      }
    }

    /// <summary>Field number for the "lightway_cipher" field.</summary>
    public const int LightwayCipherFieldNumber = 14;
    /// <summary>
    /// Reads as LightwayCipherParameter.VpnCipherAuto when this alternative is not active.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::BrabeZa.AppService.Grpc.LightwayCipherParameter LightwayCipher {
      get { return parameterCase_ == ParameterOneofCase.LightwayCipher ? (global::BrabeZa.AppService.Grpc.LightwayCipherParameter) parameter_ : global::BrabeZa.AppService.Grpc.LightwayCipherParameter.VpnCipherAuto; }
      set {
        parameter_ = value;
        parameterCase_ = ParameterOneofCase.LightwayCipher;
      }
    }

    /// <summary>Field number for the "protocol" field.</summary>
    public const int ProtocolFieldNumber = 15;
    /// <summary>
    /// Reads as Protocol.Auto when this alternative is not active. Field number 16 is not used by
    /// this message, so it jumps from 15 to 17.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::BrabeZa.AppService.Grpc.Protocol Protocol {
      get { return parameterCase_ == ParameterOneofCase.Protocol ? (global::BrabeZa.AppService.Grpc.Protocol) parameter_ : global::BrabeZa.AppService.Grpc.Protocol.Auto; }
      set {
        parameter_ = value;
        parameterCase_ = ParameterOneofCase.Protocol;
      }
    }

    /// <summary>Field number for the "split_tunnel_applications" field.</summary>
    public const int SplitTunnelApplicationsFieldNumber = 17;
    /// <summary>
    /// Message-typed alternatives differ from scalars in the setter: assigning null resets the case
    /// to None and empties parameter_, which clears the whole oneof, not just this property. The
    /// getter returns null for every other case.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::BrabeZa.AppService.Grpc.SplitTunnelApplications SplitTunnelApplications {
      get { return parameterCase_ == ParameterOneofCase.SplitTunnelApplications ? (global::BrabeZa.AppService.Grpc.SplitTunnelApplications) parameter_ : null; }
      set {
        parameter_ = value;
        parameterCase_ = value == null ? ParameterOneofCase.None : ParameterOneofCase.SplitTunnelApplications;
      }
    }

    /// <summary>Field number for the "split_tunnel_mode" field.</summary>
    public const int SplitTunnelModeFieldNumber = 18;
    /// <summary>
    /// Reads as SplitTunnelMode.Disabled when this alternative is not active; with field number 18
    /// its tag needs two bytes, as CalculateSize reflects.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::BrabeZa.AppService.Grpc.SplitTunnelMode SplitTunnelMode {
      get { return parameterCase_ == ParameterOneofCase.SplitTunnelMode ? (global::BrabeZa.AppService.Grpc.SplitTunnelMode) parameter_ : global::BrabeZa.AppService.Grpc.SplitTunnelMode.Disabled; }
      set {
        parameter_ = value;
        parameterCase_ = ParameterOneofCase.SplitTunnelMode;
      }
    }

    /// <summary>Field number for the "last_activated" field.</summary>
    public const int LastActivatedFieldNumber = 19;
    /// <summary>
    /// The Timestamp is stored by reference, not copied, so later changes through the caller's
    /// instance show up in this message.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::Google.Protobuf.WellKnownTypes.Timestamp LastActivated {
      get { return parameterCase_ == ParameterOneofCase.LastActivated ? (global::Google.Protobuf.WellKnownTypes.Timestamp) parameter_ : null; }
      set {
        parameter_ = value;
        parameterCase_ = value == null ? ParameterOneofCase.None : ParameterOneofCase.LastActivated;
      }
    }

    /// <summary>Field number for the "ui_password_manager_notification_activated" field.</summary>
    public const int UiPasswordManagerNotificationActivatedFieldNumber = 20;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool UiPasswordManagerNotificationActivated {
      get { return parameterCase_ == ParameterOneofCase.UiPasswordManagerNotificationActivated ? (bool) parameter_ : false; }
      set {
        parameter_ = value;
        parameterCase_ = ParameterOneofCase.UiPasswordManagerNotificationActivated;
      }
    }

    /// <summary>Field number for the "ui_password_manager_promo" field.</summary>
    public const int UiPasswordManagerPromoFieldNumber = 21;
    /// <summary>
    /// Promo, Bump and Toast all hold NotificationData; ParameterCase, not the value's type, tells
    /// them apart.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::BrabeZa.AppService.Grpc.NotificationData UiPasswordManagerPromo {
      get { return parameterCase_ == ParameterOneofCase.UiPasswordManagerPromo ? (global::BrabeZa.AppService.Grpc.NotificationData) parameter_ : null; }
      set {
        parameter_ = value;
        parameterCase_ = value == null ? ParameterOneofCase.None : ParameterOneofCase.UiPasswordManagerPromo;
      }
    }

    /// <summary>Field number for the "ui_password_manager_bump" field.</summary>
    public const int UiPasswordManagerBumpFieldNumber = 22;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::BrabeZa.AppService.Grpc.NotificationData UiPasswordManagerBump {
      get { return parameterCase_ == ParameterOneofCase.UiPasswordManagerBump ? (global::BrabeZa.AppService.Grpc.NotificationData) parameter_ : null; }
      set {
        parameter_ = value;
        parameterCase_ = value == null ? ParameterOneofCase.None : ParameterOneofCase.UiPasswordManagerBump;
      }
    }

    /// <summary>Field number for the "ui_password_manager_toast" field.</summary>
    public const int UiPasswordManagerToastFieldNumber = 23;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::BrabeZa.AppService.Grpc.NotificationData UiPasswordManagerToast {
      get { return parameterCase_ == ParameterOneofCase.UiPasswordManagerToast ? (global::BrabeZa.AppService.Grpc.NotificationData) parameter_ : null; }
      set {
        parameter_ = value;
        parameterCase_ = value == null ? ParameterOneofCase.None : ParameterOneofCase.UiPasswordManagerToast;
      }
    }

    /// <summary>Field number for the "client_auto_update_enabled" field.</summary>
    public const int ClientAutoUpdateEnabledFieldNumber = 24;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool ClientAutoUpdateEnabled {
      get { return parameterCase_ == ParameterOneofCase.ClientAutoUpdateEnabled ? (bool) parameter_ : false; }
      set {
        parameter_ = value;
        parameterCase_ = ParameterOneofCase.ClientAutoUpdateEnabled;
      }
    }

    /// <summary>Field number for the "enable_threat_manager" field.</summary>
    public const int EnableThreatManagerFieldNumber = 25;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool EnableThreatManager {
      get { return parameterCase_ == ParameterOneofCase.EnableThreatManager ? (bool) parameter_ : false; }
      set {
        parameter_ = value;
        parameterCase_ = ParameterOneofCase.EnableThreatManager;
      }
    }

    /// <summary>Field number for the "threat_manager_settings" field.</summary>
    public const int ThreatManagerSettingsFieldNumber = 26;
    /// <summary>
    /// Holds a ThreatManagerSettings message from the BrabeZa.Common.Shared namespace; null in the
    /// setter clears the oneof just as for the other message alternatives.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::BrabeZa.Common.Shared.ThreatManagerSettings ThreatManagerSettings {
      get { return parameterCase_ == ParameterOneofCase.ThreatManagerSettings ? (global::BrabeZa.Common.Shared.ThreatManagerSettings) parameter_ : null; }
      set {
        parameter_ = value;
        parameterCase_ = value == null ? ParameterOneofCase.None : ParameterOneofCase.ThreatManagerSettings;
      }
    }

    /// <summary>Field number for the "enable_lightway_turbo" field.</summary>
    public const int EnableLightwayTurboFieldNumber = 27;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool EnableLightwayTurbo {
      get { return parameterCase_ == ParameterOneofCase.EnableLightwayTurbo ? (bool) parameter_ : false; }
      set {
        parameter_ = value;
        parameterCase_ = ParameterOneofCase.EnableLightwayTurbo;
      }
    }

    /// <summary>Field number for the "pkf_tunnels" field.</summary>
    public const int PkfTunnelsFieldNumber = 28;
    /// <summary>
    /// The only int alternative; it reads as 0 when inactive, so 0 alone cannot show whether it was
    /// set.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int PkfTunnels {
      get { return parameterCase_ == ParameterOneofCase.PkfTunnels ? (int) parameter_ : 0; }
      set {
        parameter_ = value;
        parameterCase_ = ParameterOneofCase.PkfTunnels;
      }
    }

    /// <summary>Field number for the "ui_send_diagnostic_connection_errors_action" field.</summary>
    public const int UiSendDiagnosticConnectionErrorsActionFieldNumber = 29;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::BrabeZa.AppService.Grpc.UiAction UiSendDiagnosticConnectionErrorsAction {
      get { return parameterCase_ == ParameterOneofCase.UiSendDiagnosticConnectionErrorsAction ? (global::BrabeZa.AppService.Grpc.UiAction) parameter_ : global::BrabeZa.AppService.Grpc.UiAction.Ask; }
      set {
        parameter_ = value;
        parameterCase_ = ParameterOneofCase.UiSendDiagnosticConnectionErrorsAction;
      }
    }

    /// <summary>Field number for the "enable_send_connection_errors" field.</summary>
    public const int EnableSendConnectionErrorsFieldNumber = 30;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool EnableSendConnectionErrors {
      get { return parameterCase_ == ParameterOneofCase.EnableSendConnectionErrors ? (bool) parameter_ : false; }
      set {
        parameter_ = value;
        parameterCase_ = ParameterOneofCase.EnableSendConnectionErrors;
      }
    }

    /// <summary>Field number for the "enable_systray_notifications" field.</summary>
    public const int EnableSystrayNotificationsFieldNumber = 31;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool EnableSystrayNotifications {
      get { return parameterCase_ == ParameterOneofCase.EnableSystrayNotifications ? (bool) parameter_ : false; }
      set {
        parameter_ = value;
        parameterCase_ = ParameterOneofCase.EnableSystrayNotifications;
      }
    }

    /// <summary>
    /// Single storage slot for whichever alternative is active: a boxed bool, enum or int, or a
    /// message reference. It is meaningful only together with parameterCase_.
    /// </summary>
    private object parameter_;
    /// <summary>Enum of possible cases for the "parameter" oneof.</summary>
    public enum ParameterOneofCase {
      /// <summary>
      /// Each non-None member's number equals the protobuf field number of its alternative, which
      /// GetHashCode relies on when it mixes in the case as an int.
      /// </summary>
      None = 0,
      EnableSoldavel = 1,
      EnableLogging = 2,
      NotificationsConnectionStatus = 3,
      UiAutoConnectOnLaunch = 4,
      UiLaunchOnStartup = 5,
      UiStartMinimized = 6,
      UiConnectedAppQuitAction = 7,
      UiConnectedLocationChangeAction = 8,
      UiHideWhenMinimizedAction = 9,
      NetworkLockEnabled = 10,
      NetworkLockAllowLocal = 11,
      NetworkLockDisableIpv6 = 13,
      LightwayCipher = 14,
      Protocol = 15,
      SplitTunnelApplications = 17,
      SplitTunnelMode = 18,
      LastActivated = 19,
      UiPasswordManagerNotificationActivated = 20,
      UiPasswordManagerPromo = 21,
      UiPasswordManagerBump = 22,
      UiPasswordManagerToast = 23,
      ClientAutoUpdateEnabled = 24,
      EnableThreatManager = 25,
      ThreatManagerSettings = 26,
      EnableLightwayTurbo = 27,
      PkfTunnels = 28,
      UiSendDiagnosticConnectionErrorsAction = 29,
      EnableSendConnectionErrors = 30,
      EnableSystrayNotifications = 31,
    }
    /// <summary>
    /// Defaults to None; every setter, ClearParameter and the enum branches of InternalMergeFrom
    /// keep it consistent with parameter_.
    /// </summary>
    private ParameterOneofCase parameterCase_;
    /// <summary>
    /// Read-only view of the active alternative; this is the only way to tell an unset alternative
    /// from one set to its default value.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public ParameterOneofCase ParameterCase {
      get { return parameterCase_; }
    }

    /// <summary>
    /// Resets both halves of the oneof together; unknown fields are left untouched.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void ClearParameter() {
      parameterCase_ = ParameterOneofCase.None;
      parameter_ = null;
    }

    /// <summary>
    /// Forwards to the typed overload; the as cast yields null for any other type, which that
    /// overload treats as not equal.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override bool Equals(object other) {
      return Equals(other as Parameter);
    }

    /// <summary>
    /// Value equality over the active alternative, its case and unknown fields; instance identity
    /// is only a shortcut.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool Equals(Parameter other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Each line compares getter results, so for a message holding a different alternative both
      // sides see defaults and these lines pass; the case check below settles those matches.
      if (EnableSoldavel != other.EnableSoldavel) return false;
      if (EnableLogging != other.EnableLogging) return false;
      if (NotificationsConnectionStatus != other.NotificationsConnectionStatus) return false;
      if (UiAutoConnectOnLaunch != other.UiAutoConnectOnLaunch) return false;
      if (UiLaunchOnStartup != other.UiLaunchOnStartup) return false;
      if (UiStartMinimized != other.UiStartMinimized) return false;
      if (UiConnectedAppQuitAction != other.UiConnectedAppQuitAction) return false;
      if (UiConnectedLocationChangeAction != other.UiConnectedLocationChangeAction) return false;
      if (UiHideWhenMinimizedAction != other.UiHideWhenMinimizedAction) return false;
      if (NetworkLockEnabled != other.NetworkLockEnabled) return false;
      if (NetworkLockAllowLocal != other.NetworkLockAllowLocal) return false;
      if (NetworkLockDisableIpv6 != other.NetworkLockDisableIpv6) return false;
      if (LightwayCipher != other.LightwayCipher) return false;
      if (Protocol != other.Protocol) return false;
      // Message alternatives use object.Equals, which is true for two nulls and otherwise calls
      // the nested message's own Equals, so matching content counts as equal even across different
      // instances.
      if (!object.Equals(SplitTunnelApplications, other.SplitTunnelApplications)) return false;
      if (SplitTunnelMode != other.SplitTunnelMode) return false;
      if (!object.Equals(LastActivated, other.LastActivated)) return false;
      if (UiPasswordManagerNotificationActivated != other.UiPasswordManagerNotificationActivated) return false;
      if (!object.Equals(UiPasswordManagerPromo, other.UiPasswordManagerPromo)) return false;
      if (!object.Equals(UiPasswordManagerBump, other.UiPasswordManagerBump)) return false;
      if (!object.Equals(UiPasswordManagerToast, other.UiPasswordManagerToast)) return false;
      if (ClientAutoUpdateEnabled != other.ClientAutoUpdateEnabled) return false;
      if (EnableThreatManager != other.EnableThreatManager) return false;
      if (!object.Equals(ThreatManagerSettings, other.ThreatManagerSettings)) return false;
      if (EnableLightwayTurbo != other.EnableLightwayTurbo) return false;
      if (PkfTunnels != other.PkfTunnels) return false;
      if (UiSendDiagnosticConnectionErrorsAction != other.UiSendDiagnosticConnectionErrorsAction) return false;
      if (EnableSendConnectionErrors != other.EnableSendConnectionErrors) return false;
      if (EnableSystrayNotifications != other.EnableSystrayNotifications) return false;
      // This check is needed because the property comparisons above use getter defaults. For
      // example, an empty message and one holding EnableSoldavel = false agree on every property but
      // differ here.
      if (ParameterCase != other.ParameterCase) return false;
      // The static Equals treats two null sets as equal, so messages that never saw unknown fields
      // compare by their known content alone.
      return Equals(_unknownFields, other._unknownFields);
    }

    /// <summary>
    /// Starts at 1 and XORs in only the active alternative's hash, so it agrees with Equals: equal
    /// messages share the active case, its value and their unknown fields.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override int GetHashCode() {
      int hash = 1;
      if (parameterCase_ == ParameterOneofCase.EnableSoldavel) hash ^= EnableSoldavel.GetHashCode();
      if (parameterCase_ == ParameterOneofCase.EnableLogging) hash ^= EnableLogging.GetHashCode();
      if (parameterCase_ == ParameterOneofCase.NotificationsConnectionStatus) hash ^= NotificationsConnectionStatus.GetHashCode();
      if (parameterCase_ == ParameterOneofCase.UiAutoConnectOnLaunch) hash ^= UiAutoConnectOnLaunch.GetHashCode();
      if (parameterCase_ == ParameterOneofCase.UiLaunchOnStartup) hash ^= UiLaunchOnStartup.GetHashCode();
      if (parameterCase_ == ParameterOneofCase.UiStartMinimized) hash ^= UiStartMinimized.GetHashCode();
      if (parameterCase_ == ParameterOneofCase.UiConnectedAppQuitAction) hash ^= UiConnectedAppQuitAction.GetHashCode();
      if (parameterCase_ == ParameterOneofCase.UiConnectedLocationChangeAction) hash ^= UiConnectedLocationChangeAction.GetHashCode();
      if (parameterCase_ == ParameterOneofCase.UiHideWhenMinimizedAction) hash ^= UiHideWhenMinimizedAction.GetHashCode();
      if (parameterCase_ == ParameterOneofCase.NetworkLockEnabled) hash ^= NetworkLockEnabled.GetHashCode();
      if (parameterCase_ == ParameterOneofCase.NetworkLockAllowLocal) hash ^= NetworkLockAllowLocal.GetHashCode();
      if (parameterCase_ == ParameterOneofCase.NetworkLockDisableIpv6) hash ^= NetworkLockDisableIpv6.GetHashCode();
      if (parameterCase_ == ParameterOneofCase.LightwayCipher) hash ^= LightwayCipher.GetHashCode();
      if (parameterCase_ == ParameterOneofCase.Protocol) hash ^= Protocol.GetHashCode();
      if (parameterCase_ == ParameterOneofCase.SplitTunnelApplications) hash ^= SplitTunnelApplications.GetHashCode();
      if (parameterCase_ == ParameterOneofCase.SplitTunnelMode) hash ^= SplitTunnelMode.GetHashCode();
      if (parameterCase_ == ParameterOneofCase.LastActivated) hash ^= LastActivated.GetHashCode();
      if (parameterCase_ == ParameterOneofCase.UiPasswordManagerNotificationActivated) hash ^= UiPasswordManagerNotificationActivated.GetHashCode();
      if (parameterCase_ == ParameterOneofCase.UiPasswordManagerPromo) hash ^= UiPasswordManagerPromo.GetHashCode();
      if (parameterCase_ == ParameterOneofCase.UiPasswordManagerBump) hash ^= UiPasswordManagerBump.GetHashCode();
      if (parameterCase_ == ParameterOneofCase.UiPasswordManagerToast) hash ^= UiPasswordManagerToast.GetHashCode();
      if (parameterCase_ == ParameterOneofCase.ClientAutoUpdateEnabled) hash ^= ClientAutoUpdateEnabled.GetHashCode();
      if (parameterCase_ == ParameterOneofCase.EnableThreatManager) hash ^= EnableThreatManager.GetHashCode();
      if (parameterCase_ == ParameterOneofCase.ThreatManagerSettings) hash ^= ThreatManagerSettings.GetHashCode();
      if (parameterCase_ == ParameterOneofCase.EnableLightwayTurbo) hash ^= EnableLightwayTurbo.GetHashCode();
      if (parameterCase_ == ParameterOneofCase.PkfTunnels) hash ^= PkfTunnels.GetHashCode();
      if (parameterCase_ == ParameterOneofCase.UiSendDiagnosticConnectionErrorsAction) hash ^= UiSendDiagnosticConnectionErrorsAction.GetHashCode();
      if (parameterCase_ == ParameterOneofCase.EnableSendConnectionErrors) hash ^= EnableSendConnectionErrors.GetHashCode();
      if (parameterCase_ == ParameterOneofCase.EnableSystrayNotifications) hash ^= EnableSystrayNotifications.GetHashCode();
      // Mixing in the case number separates alternatives holding equal values; for example
      // EnableSoldavel = false and EnableLogging = false give the same value hash but differ by
      // case 1 versus 2.
      hash ^= (int) parameterCase_;
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    /// <summary>
    /// Renders the message as JSON text for logs and debugging; this is not the binary wire form.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    /// <summary>
    /// Hands the stream to the library, which reaches InternalWriteTo below through IBufferMessage.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void WriteTo(pb::CodedOutputStream output) {
      output.WriteRawMessage(this);
    }

    /// <summary>
    /// Writes the active alternative as a tag followed by its value, then any unknown fields. At
    /// most one if block fires because parameterCase_ holds one value; an empty message writes only
    /// its unknown fields.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      if (parameterCase_ == ParameterOneofCase.EnableSoldavel) {
        // A protobuf tag is the field number shifted left three bits, ORed with the wire type:
        // field 1 as varint (type 0) gives 1 × 8 + 0 = 8.
        output.WriteRawTag(8);
        output.WriteBool(EnableSoldavel);
      }
      if (parameterCase_ == ParameterOneofCase.EnableLogging) {
        output.WriteRawTag(16);
        output.WriteBool(EnableLogging);
      }
      if (parameterCase_ == ParameterOneofCase.NotificationsConnectionStatus) {
        output.WriteRawTag(24);
        output.WriteBool(NotificationsConnectionStatus);
      }
      if (parameterCase_ == ParameterOneofCase.UiAutoConnectOnLaunch) {
        output.WriteRawTag(32);
        output.WriteBool(UiAutoConnectOnLaunch);
      }
      if (parameterCase_ == ParameterOneofCase.UiLaunchOnStartup) {
        output.WriteRawTag(40);
        output.WriteBool(UiLaunchOnStartup);
      }
      if (parameterCase_ == ParameterOneofCase.UiStartMinimized) {
        output.WriteRawTag(48);
        output.WriteBool(UiStartMinimized);
      }
      if (parameterCase_ == ParameterOneofCase.UiConnectedAppQuitAction) {
        // Enums go out as their int value with wire type 0; field 7 gives 7 × 8 = 56.
        output.WriteRawTag(56);
        output.WriteEnum((int) UiConnectedAppQuitAction);
      }
      if (parameterCase_ == ParameterOneofCase.UiConnectedLocationChangeAction) {
        output.WriteRawTag(64);
        output.WriteEnum((int) UiConnectedLocationChangeAction);
      }
      if (parameterCase_ == ParameterOneofCase.UiHideWhenMinimizedAction) {
        output.WriteRawTag(72);
        output.WriteEnum((int) UiHideWhenMinimizedAction);
      }
      if (parameterCase_ == ParameterOneofCase.NetworkLockEnabled) {
        output.WriteRawTag(80);
        output.WriteBool(NetworkLockEnabled);
      }
      if (parameterCase_ == ParameterOneofCase.NetworkLockAllowLocal) {
        output.WriteRawTag(88);
        output.WriteBool(NetworkLockAllowLocal);
      }
      if (parameterCase_ == ParameterOneofCase.NetworkLockDisableIpv6) {
        output.WriteRawTag(104);
        output.WriteBool(NetworkLockDisableIpv6);
      }
      if (parameterCase_ == ParameterOneofCase.LightwayCipher) {
        output.WriteRawTag(112);
        output.WriteEnum((int) LightwayCipher);
      }
      if (parameterCase_ == ParameterOneofCase.Protocol) {
        output.WriteRawTag(120);
        output.WriteEnum((int) Protocol);
      }
      if (parameterCase_ == ParameterOneofCase.SplitTunnelApplications) {
        // Field 17 as length-delimited (type 2) gives 17 × 8 + 2 = 138, which exceeds 127 and so
        // takes two varint bytes, 138 and 1. WriteMessage then writes the length prefix and body.
        output.WriteRawTag(138, 1);
        output.WriteMessage(SplitTunnelApplications);
      }
      if (parameterCase_ == ParameterOneofCase.SplitTunnelMode) {
        output.WriteRawTag(144, 1);
        output.WriteEnum((int) SplitTunnelMode);
      }
      if (parameterCase_ == ParameterOneofCase.LastActivated) {
        output.WriteRawTag(154, 1);
        output.WriteMessage(LastActivated);
      }
      if (parameterCase_ == ParameterOneofCase.UiPasswordManagerNotificationActivated) {
        output.WriteRawTag(160, 1);
        output.WriteBool(UiPasswordManagerNotificationActivated);
      }
      if (parameterCase_ == ParameterOneofCase.UiPasswordManagerPromo) {
        output.WriteRawTag(170, 1);
        output.WriteMessage(UiPasswordManagerPromo);
      }
      if (parameterCase_ == ParameterOneofCase.UiPasswordManagerBump) {
        output.WriteRawTag(178, 1);
        output.WriteMessage(UiPasswordManagerBump);
      }
      if (parameterCase_ == ParameterOneofCase.UiPasswordManagerToast) {
        output.WriteRawTag(186, 1);
        output.WriteMessage(UiPasswordManagerToast);
      }
      if (parameterCase_ == ParameterOneofCase.ClientAutoUpdateEnabled) {
        output.WriteRawTag(192, 1);
        output.WriteBool(ClientAutoUpdateEnabled);
      }
      if (parameterCase_ == ParameterOneofCase.EnableThreatManager) {
        output.WriteRawTag(200, 1);
        output.WriteBool(EnableThreatManager);
      }
      if (parameterCase_ == ParameterOneofCase.ThreatManagerSettings) {
        output.WriteRawTag(210, 1);
        output.WriteMessage(ThreatManagerSettings);
      }
      if (parameterCase_ == ParameterOneofCase.EnableLightwayTurbo) {
        output.WriteRawTag(216, 1);
        output.WriteBool(EnableLightwayTurbo);
      }
      if (parameterCase_ == ParameterOneofCase.PkfTunnels) {
        output.WriteRawTag(224, 1);
        // WriteInt32 encodes a negative value as a 10-byte varint, so negative tunnel counts cost
        // far more space than small positive ones.
        output.WriteInt32(PkfTunnels);
      }
      if (parameterCase_ == ParameterOneofCase.UiSendDiagnosticConnectionErrorsAction) {
        output.WriteRawTag(232, 1);
        output.WriteEnum((int) UiSendDiagnosticConnectionErrorsAction);
      }
      if (parameterCase_ == ParameterOneofCase.EnableSendConnectionErrors) {
        output.WriteRawTag(240, 1);
        output.WriteBool(EnableSendConnectionErrors);
      }
      if (parameterCase_ == ParameterOneofCase.EnableSystrayNotifications) {
        output.WriteRawTag(248, 1);
        output.WriteBool(EnableSystrayNotifications);
      }
      // Unknown fields come after the known alternative, so they reappear in the output even
      // though this type cannot interpret them.
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    /// <summary>
    /// Must match InternalWriteTo byte for byte, since the library uses this size for length
    /// prefixes of enclosing messages; any change to a write branch needs the same change here.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int CalculateSize() {
      int size = 0;
      if (parameterCase_ == ParameterOneofCase.EnableSoldavel) {
        // One tag byte plus one byte for a bool varint, which is always 0 or 1.
        size += 1 + 1;
      }
      if (parameterCase_ == ParameterOneofCase.EnableLogging) {
        size += 1 + 1;
      }
      if (parameterCase_ == ParameterOneofCase.NotificationsConnectionStatus) {
        size += 1 + 1;
      }
      if (parameterCase_ == ParameterOneofCase.UiAutoConnectOnLaunch) {
        size += 1 + 1;
      }
      if (parameterCase_ == ParameterOneofCase.UiLaunchOnStartup) {
        size += 1 + 1;
      }
      if (parameterCase_ == ParameterOneofCase.UiStartMinimized) {
        size += 1 + 1;
      }
      if (parameterCase_ == ParameterOneofCase.UiConnectedAppQuitAction) {
        // Enum size varies with the value: small non-negative numbers take one byte, and negative
        // ones take ten, as for int32.
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) UiConnectedAppQuitAction);
      }
      if (parameterCase_ == ParameterOneofCase.UiConnectedLocationChangeAction) {
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) UiConnectedLocationChangeAction);
      }
      if (parameterCase_ == ParameterOneofCase.UiHideWhenMinimizedAction) {
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) UiHideWhenMinimizedAction);
      }
      if (parameterCase_ == ParameterOneofCase.NetworkLockEnabled) {
        size += 1 + 1;
      }
      if (parameterCase_ == ParameterOneofCase.NetworkLockAllowLocal) {
        size += 1 + 1;
      }
      if (parameterCase_ == ParameterOneofCase.NetworkLockDisableIpv6) {
        size += 1 + 1;
      }
      if (parameterCase_ == ParameterOneofCase.LightwayCipher) {
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) LightwayCipher);
      }
      if (parameterCase_ == ParameterOneofCase.Protocol) {
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) Protocol);
      }
      if (parameterCase_ == ParameterOneofCase.SplitTunnelApplications) {
        // Two tag bytes for field numbers 16 and up, since their tag values pass 127;
        // ComputeMessageSize adds the length prefix and the nested body. An empty
        // SplitTunnelApplications gives 2 + 1 = 3 bytes.
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(SplitTunnelApplications);
      }
      if (parameterCase_ == ParameterOneofCase.SplitTunnelMode) {
        size += 2 + pb::CodedOutputStream.ComputeEnumSize((int) SplitTunnelMode);
      }
      if (parameterCase_ == ParameterOneofCase.LastActivated) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(LastActivated);
      }
      if (parameterCase_ == ParameterOneofCase.UiPasswordManagerNotificationActivated) {
        size += 2 + 1;
      }
      if (parameterCase_ == ParameterOneofCase.UiPasswordManagerPromo) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(UiPasswordManagerPromo);
      }
      if (parameterCase_ == ParameterOneofCase.UiPasswordManagerBump) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(UiPasswordManagerBump);
      }
      if (parameterCase_ == ParameterOneofCase.UiPasswordManagerToast) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(UiPasswordManagerToast);
      }
      if (parameterCase_ == ParameterOneofCase.ClientAutoUpdateEnabled) {
        size += 2 + 1;
      }
      if (parameterCase_ == ParameterOneofCase.EnableThreatManager) {
        size += 2 + 1;
      }
      if (parameterCase_ == ParameterOneofCase.ThreatManagerSettings) {
        size += 2 + pb::CodedOutputStream.ComputeMessageSize(ThreatManagerSettings);
      }
      if (parameterCase_ == ParameterOneofCase.EnableLightwayTurbo) {
        size += 2 + 1;
      }
      if (parameterCase_ == ParameterOneofCase.PkfTunnels) {
        // For PkfTunnels = 3 the total is 2 + 1 = 3 bytes; for -1 it is 2 + 10 = 12 bytes.
        size += 2 + pb::CodedOutputStream.ComputeInt32Size(PkfTunnels);
      }
      if (parameterCase_ == ParameterOneofCase.UiSendDiagnosticConnectionErrorsAction) {
        size += 2 + pb::CodedOutputStream.ComputeEnumSize((int) UiSendDiagnosticConnectionErrorsAction);
      }
      if (parameterCase_ == ParameterOneofCase.EnableSendConnectionErrors) {
        size += 2 + 1;
      }
      if (parameterCase_ == ParameterOneofCase.EnableSystrayNotifications) {
        size += 2 + 1;
      }
      if (_unknownFields != null) {
        // Unknown fields are measured as they will be written, after the known alternative.
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    /// <summary>
    /// Protobuf merge: when other holds an alternative, it replaces this message's alternative,
    /// except that a message alternative of the same case is merged field by field into the
    /// existing one.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(Parameter other) {
      // Merging null is a no-op rather than an error.
      if (other == null) {
        return;
      }
      // If other holds None, no branch runs and the current alternative is kept, so only unknown
      // fields are merged.
      switch (other.ParameterCase) {
        case ParameterOneofCase.EnableSoldavel:
          EnableSoldavel = other.EnableSoldavel;
          break;
        case ParameterOneofCase.EnableLogging:
          EnableLogging = other.EnableLogging;
          break;
        case ParameterOneofCase.NotificationsConnectionStatus:
          NotificationsConnectionStatus = other.NotificationsConnectionStatus;
          break;
        case ParameterOneofCase.UiAutoConnectOnLaunch:
          UiAutoConnectOnLaunch = other.UiAutoConnectOnLaunch;
          break;
        case ParameterOneofCase.UiLaunchOnStartup:
          UiLaunchOnStartup = other.UiLaunchOnStartup;
          break;
        case ParameterOneofCase.UiStartMinimized:
          UiStartMinimized = other.UiStartMinimized;
          break;
        case ParameterOneofCase.UiConnectedAppQuitAction:
          UiConnectedAppQuitAction = other.UiConnectedAppQuitAction;
          break;
        case ParameterOneofCase.UiConnectedLocationChangeAction:
          UiConnectedLocationChangeAction = other.UiConnectedLocationChangeAction;
          break;
        case ParameterOneofCase.UiHideWhenMinimizedAction:
          UiHideWhenMinimizedAction = other.UiHideWhenMinimizedAction;
          break;
        case ParameterOneofCase.NetworkLockEnabled:
          NetworkLockEnabled = other.NetworkLockEnabled;
          break;
        case ParameterOneofCase.NetworkLockAllowLocal:
          NetworkLockAllowLocal = other.NetworkLockAllowLocal;
          break;
        case ParameterOneofCase.NetworkLockDisableIpv6:
          NetworkLockDisableIpv6 = other.NetworkLockDisableIpv6;
          break;
        case ParameterOneofCase.LightwayCipher:
          LightwayCipher = other.LightwayCipher;
          break;
        case ParameterOneofCase.Protocol:
          Protocol = other.Protocol;
          break;
        case ParameterOneofCase.SplitTunnelApplications:
          // The getter returns null whenever a different alternative is active, so this creates a
          // fresh instance and the setter switches the case; when it is already active, the
          // existing object is merged into in place, which changes the same instance that callers
          // may hold.
          if (SplitTunnelApplications == null) {
            SplitTunnelApplications = new global::BrabeZa.AppService.Grpc.SplitTunnelApplications();
          }
          // MergeFrom on the nested message combines its fields with other's, so a merge of two
          // split tunnel lists keeps entries from both, following the nested type's own merge
          // rules.
          SplitTunnelApplications.MergeFrom(other.SplitTunnelApplications);
          break;
        case ParameterOneofCase.SplitTunnelMode:
          SplitTunnelMode = other.SplitTunnelMode;
          break;
        case ParameterOneofCase.LastActivated:
          if (LastActivated == null) {
            LastActivated = new global::Google.Protobuf.WellKnownTypes.Timestamp();
          }
          // Timestamp merge copies non-default seconds and nanos from other, keeping this side's
          // values where other's are zero.
          LastActivated.MergeFrom(other.LastActivated);
          break;
        case ParameterOneofCase.UiPasswordManagerNotificationActivated:
          UiPasswordManagerNotificationActivated = other.UiPasswordManagerNotificationActivated;
          break;
        case ParameterOneofCase.UiPasswordManagerPromo:
          if (UiPasswordManagerPromo == null) {
            UiPasswordManagerPromo = new global::BrabeZa.AppService.Grpc.NotificationData();
          }
          UiPasswordManagerPromo.MergeFrom(other.UiPasswordManagerPromo);
          break;
        case ParameterOneofCase.UiPasswordManagerBump:
          if (UiPasswordManagerBump == null) {
            UiPasswordManagerBump = new global::BrabeZa.AppService.Grpc.NotificationData();
          }
          UiPasswordManagerBump.MergeFrom(other.UiPasswordManagerBump);
          break;
        case ParameterOneofCase.UiPasswordManagerToast:
          if (UiPasswordManagerToast == null) {
            UiPasswordManagerToast = new global::BrabeZa.AppService.Grpc.NotificationData();
          }
          UiPasswordManagerToast.MergeFrom(other.UiPasswordManagerToast);
          break;
        case ParameterOneofCase.ClientAutoUpdateEnabled:
          ClientAutoUpdateEnabled = other.ClientAutoUpdateEnabled;
          break;
        case ParameterOneofCase.EnableThreatManager:
          EnableThreatManager = other.EnableThreatManager;
          break;
        case ParameterOneofCase.ThreatManagerSettings:
          if (ThreatManagerSettings == null) {
            ThreatManagerSettings = new global::BrabeZa.Common.Shared.ThreatManagerSettings();
          }
          ThreatManagerSettings.MergeFrom(other.ThreatManagerSettings);
          break;
        case ParameterOneofCase.EnableLightwayTurbo:
          EnableLightwayTurbo = other.EnableLightwayTurbo;
          break;
        case ParameterOneofCase.PkfTunnels:
          PkfTunnels = other.PkfTunnels;
          break;
        case ParameterOneofCase.UiSendDiagnosticConnectionErrorsAction:
          UiSendDiagnosticConnectionErrorsAction = other.UiSendDiagnosticConnectionErrorsAction;
          break;
        case ParameterOneofCase.EnableSendConnectionErrors:
          EnableSendConnectionErrors = other.EnableSendConnectionErrors;
          break;
        case ParameterOneofCase.EnableSystrayNotifications:
          EnableSystrayNotifications = other.EnableSystrayNotifications;
          break;
      }

      // Unknown fields from both sides are combined; the static helper copes with either side
      // being null.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    /// <summary>
    /// Hands the stream to the library, which drives InternalMergeFrom below through
    /// IBufferMessage.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }

    /// <summary>
    /// Reads tags until the input ends, routing each to one alternative; a later alternative on the
    /// wire replaces an earlier one, so the last one read wins.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of the current input or nested length limit, which ends the
      // loop.
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          default:
            // Tags not listed below go to _unknownFields, including field numbers 12 and 16 and
            // known fields sent with an unexpected wire type, such as field 1 arriving as tag 10
            // (length-delimited).
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 8: {
            // Booleans go through the setter, which also claims the oneof for this alternative.
            EnableSoldavel = input.ReadBool();
            break;
          }
          case 16: {
            EnableLogging = input.ReadBool();
            break;
          }
          case 24: {
            NotificationsConnectionStatus = input.ReadBool();
            break;
          }
          case 32: {
            UiAutoConnectOnLaunch = input.ReadBool();
            break;
          }
          case 40: {
            UiLaunchOnStartup = input.ReadBool();
            break;
          }
          case 48: {
            UiStartMinimized = input.ReadBool();
            break;
          }
          case 56: {
            // Enum values are stored as the raw int from ReadEnum without checking them against
            // the enum's members, so numbers this code does not define are kept and written back
            // unchanged.
            parameter_ = input.ReadEnum();
            parameterCase_ = ParameterOneofCase.UiConnectedAppQuitAction;
            break;
          }
          case 64: {
            parameter_ = input.ReadEnum();
            parameterCase_ = ParameterOneofCase.UiConnectedLocationChangeAction;
            break;
          }
          case 72: {
            parameter_ = input.ReadEnum();
            parameterCase_ = ParameterOneofCase.UiHideWhenMinimizedAction;
            break;
          }
          case 80: {
            NetworkLockEnabled = input.ReadBool();
            break;
          }
          case 88: {
            NetworkLockAllowLocal = input.ReadBool();
            break;
          }
          case 104: {
            NetworkLockDisableIpv6 = input.ReadBool();
            break;
          }
          case 112: {
            parameter_ = input.ReadEnum();
            parameterCase_ = ParameterOneofCase.LightwayCipher;
            break;
          }
          case 120: {
            parameter_ = input.ReadEnum();
            parameterCase_ = ParameterOneofCase.Protocol;
            break;
          }
          case 138: {
            // A fresh sub-message is filled and then assigned, rather than reading into the
            // current instance.
            global::BrabeZa.AppService.Grpc.SplitTunnelApplications subBuilder = new global::BrabeZa.AppService.Grpc.SplitTunnelApplications();
            // When this alternative is already active, its contents are copied in first so that
            // repeated occurrences of field 17 on the wire merge, as protobuf requires, instead of
            // the last occurrence replacing the earlier ones.
            if (parameterCase_ == ParameterOneofCase.SplitTunnelApplications) {
              subBuilder.MergeFrom(SplitTunnelApplications);
            }
            input.ReadMessage(subBuilder);
            // Assigning the new instance through the setter switches the case; the previous
            // sub-message object is left unmodified.
            SplitTunnelApplications = subBuilder;
            break;
          }
          case 144: {
            parameter_ = input.ReadEnum();
            parameterCase_ = ParameterOneofCase.SplitTunnelMode;
            break;
          }
          case 154: {
            // Same read-then-assign sequence for the Timestamp alternative, merging any earlier
            // Timestamp from this stream first.
            global::Google.Protobuf.WellKnownTypes.Timestamp subBuilder = new global::Google.Protobuf.WellKnownTypes.Timestamp();
            if (parameterCase_ == ParameterOneofCase.LastActivated) {
              subBuilder.MergeFrom(LastActivated);
            }
            input.ReadMessage(subBuilder);
            LastActivated = subBuilder;
            break;
          }
          case 160: {
            UiPasswordManagerNotificationActivated = input.ReadBool();
            break;
          }
          case 170: {
            // The three NotificationData tags, 170, 178 and 186, follow the same pattern, each
            // checking only its own case before merging.
            global::BrabeZa.AppService.Grpc.NotificationData subBuilder = new global::BrabeZa.AppService.Grpc.NotificationData();
            if (parameterCase_ == ParameterOneofCase.UiPasswordManagerPromo) {
              subBuilder.MergeFrom(UiPasswordManagerPromo);
            }
            input.ReadMessage(subBuilder);
            UiPasswordManagerPromo = subBuilder;
            break;
          }
          case 178: {
            global::BrabeZa.AppService.Grpc.NotificationData subBuilder = new global::BrabeZa.AppService.Grpc.NotificationData();
            if (parameterCase_ == ParameterOneofCase.UiPasswordManagerBump) {
              subBuilder.MergeFrom(UiPasswordManagerBump);
            }
            input.ReadMessage(subBuilder);
            UiPasswordManagerBump = subBuilder;
            break;
          }
          case 186: {
            global::BrabeZa.AppService.Grpc.NotificationData subBuilder = new global::BrabeZa.AppService.Grpc.NotificationData();
            if (parameterCase_ == ParameterOneofCase.UiPasswordManagerToast) {
              subBuilder.MergeFrom(UiPasswordManagerToast);
            }
            input.ReadMessage(subBuilder);
            UiPasswordManagerToast = subBuilder;
            break;
          }
          case 192: {
            ClientAutoUpdateEnabled = input.ReadBool();
            break;
          }
          case 200: {
            EnableThreatManager = input.ReadBool();
            break;
          }
          case 210: {
            // ThreatManagerSettings follows the same merge-then-read pattern on tag 210, which is
            // field 26 × 8 + 2.
            global::BrabeZa.Common.Shared.ThreatManagerSettings subBuilder = new global::BrabeZa.Common.Shared.ThreatManagerSettings();
            if (parameterCase_ == ParameterOneofCase.ThreatManagerSettings) {
              subBuilder.MergeFrom(ThreatManagerSettings);
            }
            input.ReadMessage(subBuilder);
            ThreatManagerSettings = subBuilder;
            break;
          }
          case 216: {
            EnableLightwayTurbo = input.ReadBool();
            break;
          }
          case 224: {
            // Reads a varint int32; a 10-byte encoding of a negative number is read back as that
            // negative value.
            PkfTunnels = input.ReadInt32();
            break;
          }
          case 232: {
            // Field 29 as an enum gives tag 29 × 8 = 232, which takes two bytes on the wire but is
            // matched here as the single uint value ReadTag returns.
            parameter_ = input.ReadEnum();
            parameterCase_ = ParameterOneofCase.UiSendDiagnosticConnectionErrorsAction;
            break;
          }
          case 240: {
            EnableSendConnectionErrors = input.ReadBool();
            break;
          }
          case 248: {
            EnableSystrayNotifications = input.ReadBool();
            break;
          }
        }
      }
    }

  }

}

#endregion Designer generated code
