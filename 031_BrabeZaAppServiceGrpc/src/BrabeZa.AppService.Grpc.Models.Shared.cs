/*
 * Enums shared by the gRPC service's messages. Each number is what protobuf serializes, so
 * existing numbers must not change, and OriginalName links each member to its schema name for
 * protobuf reflection.
 */
#pragma warning disable CS0612, CS1591, CS3021, IDE1006
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace BrabeZa.AppService.Grpc {

  #region Enums
  /// <summary>
  /// Unknown is 0, the C# default value, so an unset field reads as Unknown rather than as any real
  /// state.
  /// </summary>
  public enum AppInternetConnectivityState {
    [pbr::OriginalName("APP_INTERNET_CONNECTIVITY_STATE_UNKNOWN")] Unknown = 0,
    [pbr::OriginalName("APP_INTERNET_CONNECTIVITY_STATE_CAPTIVE_PORTAL")] CaptivePortal = 1,
    [pbr::OriginalName("APP_INTERNET_CONNECTIVITY_STATE_HAS_INTERNET")] HasInternet = 2,
    [pbr::OriginalName("APP_INTERNET_CONNECTIVITY_STATE_NO_INTERNET")] NoInternet = 3,
    [pbr::OriginalName("APP_INTERNET_CONNECTIVITY_STATE_UNSURE")] Unsure = 4,
  }

  /// <summary>
  /// An unset billing status reads as Unavailable, since it is 0.
  /// </summary>
  public enum DipBillingStatus {
    [pbr::OriginalName("UNAVAILABLE")] Unavailable = 0,
    [pbr::OriginalName("RENEWING")] Renewing = 1,
    [pbr::OriginalName("EXPIRING")] Expiring = 2,
    [pbr::OriginalName("ALREADY_EXPIRED")] AlreadyExpired = 3,
  }

  /// <summary>
  /// NotSetUp, at 0, is the default for an unset subscription status.
  /// </summary>
  public enum DipSubscriptionStatus {
    [pbr::OriginalName("NOT_SET_UP")] NotSetUp = 0,
    [pbr::OriginalName("LOCKED")] Locked = 1,
    [pbr::OriginalName("EXPIRED")] Expired = 2,
    [pbr::OriginalName("IN_USE")] InUse = 3,
    [pbr::OriginalName("NOT_AVAILABLE")] NotAvailable = 4,
  }

  /// <summary>
  /// Window is 0 and is therefore the default handle type.
  /// </summary>
  public enum HandleType {
    [pbr::OriginalName("WINDOW")] Window = 0,
    [pbr::OriginalName("MOUSE")] Mouse = 1,
  }
  #endregion

}

#endregion Designer generated code
