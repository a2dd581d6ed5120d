/*
 * Defines the protocol buffer messages for a gRPC app service. There is a streamed reply with a
 * readiness flag, a field-less status request, a status reply with three service-up flags, an
 * endpoint-switch request wrapping an ApiEndpointOptions message, and two field-less replies. Each
 * class serializes through WriteTo, which reaches InternalWriteTo, and parses through the static
 * Parser or MergeFrom, which reaches an InternalMergeFrom loop over wire tags. CalculateSize must
 * agree with InternalWriteTo byte for byte. Fields at their default (false or null) are never
 * written. Unrecognised tags are kept in _unknownFields, so they survive a read and write round
 * trip.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace BrabeZa.AppService.Grpc {

#region Messages
/// <summary>
/// GetDedicatedIpStatusStreamReply
/// </summary>
[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
public sealed partial class GetDedicatedIpStatusStreamReply : pb::IMessage<GetDedicatedIpStatusStreamReply>
    , pb::IBufferMessage
{
  /// <summary>
  /// One parser is shared by every caller. Its factory builds an empty instance that parsing then
  /// fills through MergeFrom, so OnConstruction also runs for every parsed message.
  /// </summary>
  private static readonly pb::MessageParser<GetDedicatedIpStatusStreamReply> _parser = new pb::MessageParser<GetDedicatedIpStatusStreamReply>(() => new GetDedicatedIpStatusStreamReply());
  /// <summary>
  /// Stays null until a field with an unrecognised tag is read. When set, it is written back out,
  /// counted in CalculateSize, compared in Equals and mixed into the hash.
  /// </summary>
  private pb::UnknownFieldSet _unknownFields;

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public static pb::MessageParser<GetDedicatedIpStatusStreamReply> Parser { get { return _parser; } }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public static pbr::MessageDescriptor Descriptor {
    // This is index 0 of the descriptor's message type list. Each class here uses a fixed index
    // from 0 to 5, and that index has to match the message order in the reflection descriptor, or
    // reflection and the JSON text in ToString would describe the wrong type.
    get { return global::BrabeZa.AppService.Grpc.AppServiceReflection.Descriptor.MessageTypes[0]; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public GetDedicatedIpStatusStreamReply() {
    // OnConstruction is a partial method with no body in this part; if no other partial part gives
    // it one, the call is dropped when compiling.
    OnConstruction();
  }

  partial void OnConstruction();

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public GetDedicatedIpStatusStreamReply(GetDedicatedIpStatusStreamReply other) : this() {
    isReady_ = other.isReady_;
    // The unknown fields are cloned rather than shared, so later merges into the copy do not
    // change the set held by the source.
    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public GetDedicatedIpStatusStreamReply Clone() {
    return new GetDedicatedIpStatusStreamReply(this);
  }

  /// <summary>Field number for the "is_ready" field.</summary>
  public const int IsReadyFieldNumber = 1;
  /// <summary>
  /// False is both the default and the value that is never written, so after parsing, a reader
  /// cannot tell a sender's false from a field that was left out.
  /// </summary>
  private bool isReady_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public bool IsReady {
    get { return isReady_; }
    set {
      isReady_ = value;
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public override bool Equals(object other) {
    return Equals(other as GetDedicatedIpStatusStreamReply);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public bool Equals(GetDedicatedIpStatusStreamReply other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    // The flag is compared first. The static Equals then treats two null unknown-field sets as
    // equal and a null set against a non-null one as unequal.
    if (IsReady != other.IsReady) return false;
    return Equals(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public override int GetHashCode() {
    int hash = 1;
    // Boolean.GetHashCode gives 1 for true, so with IsReady true and no unknown fields the hash is
    // 1 ^ 1 = 0, and with it false the hash stays 1.
    if (IsReady != false) hash ^= IsReady.GetHashCode();
    if (_unknownFields != null) {
      hash ^= _unknownFields.GetHashCode();
    }
    return hash;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public override string ToString() {
    return pb::JsonFormatter.ToDiagnosticString(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public void WriteTo(pb::CodedOutputStream output) {
    // WriteRawMessage reaches the explicit IBufferMessage.InternalWriteTo below, which does the
    // field-by-field encoding.
    output.WriteRawMessage(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
    if (IsReady != false) {
      // Tag 8 is field number 1 shifted left three bits, with wire type 0 (varint) in the low
      // bits.
      output.WriteRawTag(8);
      output.WriteBool(IsReady);
    }
    if (_unknownFields != null) {
      _unknownFields.WriteTo(ref output);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public int CalculateSize() {
    int size = 0;
    if (IsReady != false) {
      // One byte for tag 8 and one byte for the encoded bool. This must stay in step with
      // InternalWriteTo, because output buffers are sized from this result.
      size += 1 + 1;
    }
    if (_unknownFields != null) {
      size += _unknownFields.CalculateSize();
    }
    return size;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public void MergeFrom(GetDedicatedIpStatusStreamReply other) {
    // Merging null is a no-op rather than an error.
    if (other == null) {
      return;
    }
    // Only a true value is copied, so merging a message whose flag is false never clears a true
    // already held here.
    if (other.IsReady != false) {
      IsReady = other.IsReady;
    }
    // The other message's unknown fields are added to this one's, creating the set if this side
    // had none.
    _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public void MergeFrom(pb::CodedInputStream input) {
    input.ReadRawMessage(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
    uint tag;
    // ReadTag returns 0 at the end of input, which ends the loop. Fields are taken in the order
    // they arrive, so if tag 8 appears twice, the last value wins.
    while ((tag = input.ReadTag()) != 0) {
    switch(tag) {
        default:
          // Any other tag is stored here instead of being dropped, including field 1 sent with a
          // wire type other than varint.
          _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
          break;
        case 8: {
          IsReady = input.ReadBool();
          break;
        }
      }
    }
  }

}

/// <summary>
/// GetServicesStatusRequest
/// </summary>
[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
public sealed partial class GetServicesStatusRequest : pb::IMessage<GetServicesStatusRequest>
    , pb::IBufferMessage
{
  /// <summary>
  /// Parsing any input gives an instance whose only content is whatever unknown fields the input
  /// held.
  /// </summary>
  private static readonly pb::MessageParser<GetServicesStatusRequest> _parser = new pb::MessageParser<GetServicesStatusRequest>(() => new GetServicesStatusRequest());
  private pb::UnknownFieldSet _unknownFields;

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public static pb::MessageParser<GetServicesStatusRequest> Parser { get { return _parser; } }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public static pbr::MessageDescriptor Descriptor {
    // This is index 1 in the descriptor list. The message declares no fields, so equality,
    // hashing, size and writing below deal only with unknown fields.
    get { return global::BrabeZa.AppService.Grpc.AppServiceReflection.Descriptor.MessageTypes[1]; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public GetServicesStatusRequest() {
    OnConstruction();
  }

  partial void OnConstruction();

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public GetServicesStatusRequest(GetServicesStatusRequest other) : this() {
    // There are no declared fields to copy, so a clone differs from a new instance only by the
    // cloned unknown fields.
    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public GetServicesStatusRequest Clone() {
    return new GetServicesStatusRequest(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public override bool Equals(object other) {
    return Equals(other as GetServicesStatusRequest);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public bool Equals(GetServicesStatusRequest other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    // Two instances without unknown fields are always equal, since both sets are null.
    return Equals(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public override int GetHashCode() {
    // An instance without unknown fields hashes to 1.
    int hash = 1;
    if (_unknownFields != null) {
      hash ^= _unknownFields.GetHashCode();
    }
    return hash;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public override string ToString() {
    return pb::JsonFormatter.ToDiagnosticString(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public void WriteTo(pb::CodedOutputStream output) {
    output.WriteRawMessage(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
    // With no unknown fields, nothing is written and the encoded message is zero bytes long.
    if (_unknownFields != null) {
      _unknownFields.WriteTo(ref output);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public int CalculateSize() {
    int size = 0;
    if (_unknownFields != null) {
      size += _unknownFields.CalculateSize();
    }
    // This is 0 for an instance without unknown fields, matching the empty output of
    // InternalWriteTo.
    return size;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public void MergeFrom(GetServicesStatusRequest other) {
    if (other == null) {
      return;
    }
    // Only unknown fields can be merged, because the message has no declared fields.
    _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public void MergeFrom(pb::CodedInputStream input) {
    input.ReadRawMessage(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
    uint tag;
    while ((tag = input.ReadTag()) != 0) {
    switch(tag) {
        default:
          // Every tag lands in this default branch, since the switch has no other case.
          _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
          break;
      }
    }
  }

}

/// <summary>
///GetServicesStatusReply
/// </summary>
[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
public sealed partial class GetServicesStatusReply : pb::IMessage<GetServicesStatusReply>
    , pb::IBufferMessage
{
  private static readonly pb::MessageParser<GetServicesStatusReply> _parser = new pb::MessageParser<GetServicesStatusReply>(() => new GetServicesStatusReply());
  private pb::UnknownFieldSet _unknownFields;

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public static pb::MessageParser<GetServicesStatusReply> Parser { get { return _parser; } }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public static pbr::MessageDescriptor Descriptor {
    // This is index 2 in the descriptor list, so it must stay the third message in the reflection
    // descriptor.
    get { return global::BrabeZa.AppService.Grpc.AppServiceReflection.Descriptor.MessageTypes[2]; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public GetServicesStatusReply() {
    OnConstruction();
  }

  partial void OnConstruction();

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public GetServicesStatusReply(GetServicesStatusReply other) : this() {
    // All three flags are plain bool copies. Only the unknown fields need a clone call to avoid
    // being shared.
    appServiceUp_ = other.appServiceUp_;
    vpnServiceUp_ = other.vpnServiceUp_;
    sysServiceUp_ = other.sysServiceUp_;
    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public GetServicesStatusReply Clone() {
    return new GetServicesStatusReply(this);
  }

  /// <summary>Field number for the "app_service_up" field.</summary>
  public const int AppServiceUpFieldNumber = 1;
  /// <summary>
  /// Each flag follows the same rule as IsReady in the streamed reply: false is the default and is
  /// never put on the wire.
  /// </summary>
  private bool appServiceUp_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public bool AppServiceUp {
    get { return appServiceUp_; }
    set {
      appServiceUp_ = value;
    }
  }

  /// <summary>Field number for the "vpn_service_up" field.</summary>
  public const int VpnServiceUpFieldNumber = 2;
  private bool vpnServiceUp_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public bool VpnServiceUp {
    get { return vpnServiceUp_; }
    set {
      vpnServiceUp_ = value;
    }
  }

  /// <summary>Field number for the "sys_service_up" field.</summary>
  public const int SysServiceUpFieldNumber = 3;
  private bool sysServiceUp_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public bool SysServiceUp {
    get { return sysServiceUp_; }
    set {
      sysServiceUp_ = value;
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public override bool Equals(object other) {
    return Equals(other as GetServicesStatusReply);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public bool Equals(GetServicesStatusReply other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    // Flags are compared in field-number order, stopping at the first difference, before the
    // unknown fields are compared.
    if (AppServiceUp != other.AppServiceUp) return false;
    if (VpnServiceUp != other.VpnServiceUp) return false;
    if (SysServiceUp != other.SysServiceUp) return false;
    return Equals(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public override int GetHashCode() {
    int hash = 1;
    // Each true flag XORs in 1. For example, AppServiceUp and VpnServiceUp true gives 1 ^ 1 ^ 1 =
    // 1, the same hash as all three false; Equals still tells the two apart.
    if (AppServiceUp != false) hash ^= AppServiceUp.GetHashCode();
    if (VpnServiceUp != false) hash ^= VpnServiceUp.GetHashCode();
    if (SysServiceUp != false) hash ^= SysServiceUp.GetHashCode();
    if (_unknownFields != null) {
      hash ^= _unknownFields.GetHashCode();
    }
    return hash;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public override string ToString() {
    return pb::JsonFormatter.ToDiagnosticString(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public void WriteTo(pb::CodedOutputStream output) {
    output.WriteRawMessage(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
    if (AppServiceUp != false) {
      // Tag 8 is field 1 with wire type 0 (varint).
      output.WriteRawTag(8);
      output.WriteBool(AppServiceUp);
    }
    if (VpnServiceUp != false) {
      // Tag 16 is field 2 (2 << 3 = 16) with wire type 0.
      output.WriteRawTag(16);
      output.WriteBool(VpnServiceUp);
    }
    if (SysServiceUp != false) {
      // Tag 24 is field 3 (3 << 3 = 24) with wire type 0. Flags are written in field-number order,
      // before any unknown fields.
      output.WriteRawTag(24);
      output.WriteBool(SysServiceUp);
    }
    if (_unknownFields != null) {
      _unknownFields.WriteTo(ref output);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public int CalculateSize() {
    int size = 0;
    if (AppServiceUp != false) {
      // Each true flag costs one tag byte plus one value byte, so all three true give a size of 6
      // and all false give 0.
      size += 1 + 1;
    }
    if (VpnServiceUp != false) {
      size += 1 + 1;
    }
    if (SysServiceUp != false) {
      size += 1 + 1;
    }
    if (_unknownFields != null) {
      size += _unknownFields.CalculateSize();
    }
    return size;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public void MergeFrom(GetServicesStatusReply other) {
    if (other == null) {
      return;
    }
    // Each flag is copied only when true in the other message, so a merge can set flags but never
    // turn one back to false.
    if (other.AppServiceUp != false) {
      AppServiceUp = other.AppServiceUp;
    }
    if (other.VpnServiceUp != false) {
      VpnServiceUp = other.VpnServiceUp;
    }
    if (other.SysServiceUp != false) {
      SysServiceUp = other.SysServiceUp;
    }
    _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public void MergeFrom(pb::CodedInputStream input) {
    input.ReadRawMessage(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
    uint tag;
    // Fields may come in any order, and each case sets only its own flag. A flag whose tag never
    // appears keeps its current value, which is false on a fresh instance.
    while ((tag = input.ReadTag()) != 0) {
    switch(tag) {
        default:
          _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
          break;
        // Tag 8 is field 1, varint.
        case 8: {
          AppServiceUp = input.ReadBool();
          break;
        }
        // Tag 16 is field 2, varint.
        case 16: {
          VpnServiceUp = input.ReadBool();
          break;
        }
        // Tag 24 is field 3, varint.
        case 24: {
          SysServiceUp = input.ReadBool();
          break;
        }
      }
    }
  }

}

/// <summary>
///SwitchApiEndpointRequest
/// </summary>
[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
public sealed partial class SwitchApiEndpointRequest : pb::IMessage<SwitchApiEndpointRequest>
    , pb::IBufferMessage
{
  private static readonly pb::MessageParser<SwitchApiEndpointRequest> _parser = new pb::MessageParser<SwitchApiEndpointRequest>(() => new SwitchApiEndpointRequest());
  private pb::UnknownFieldSet _unknownFields;

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public static pb::MessageParser<SwitchApiEndpointRequest> Parser { get { return _parser; } }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public static pbr::MessageDescriptor Descriptor {
    // This is index 3 in the descriptor list.
    get { return global::BrabeZa.AppService.Grpc.AppServiceReflection.Descriptor.MessageTypes[3]; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public SwitchApiEndpointRequest() {
    OnConstruction();
  }

  partial void OnConstruction();

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public SwitchApiEndpointRequest(SwitchApiEndpointRequest other) : this() {
    // The nested message is deep-copied with its own Clone, so changing it on the copy leaves the
    // source alone. Null stays null.
    apiEndpointOptions_ = other.apiEndpointOptions_ != null ? other.apiEndpointOptions_.Clone() : null;
    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public SwitchApiEndpointRequest Clone() {
    return new SwitchApiEndpointRequest(this);
  }

  /// <summary>Field number for the "api_endpoint_options" field.</summary>
  public const int ApiEndpointOptionsFieldNumber = 1;
  /// <summary>
  /// Null means the field is absent. It is the only state in which the field is left out when
  /// writing.
  /// </summary>
  private global::BrabeZa.AppService.Grpc.ApiEndpointOptions apiEndpointOptions_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public global::BrabeZa.AppService.Grpc.ApiEndpointOptions ApiEndpointOptions {
    get { return apiEndpointOptions_; }
    set {
      apiEndpointOptions_ = value;
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public override bool Equals(object other) {
    return Equals(other as SwitchApiEndpointRequest);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public bool Equals(SwitchApiEndpointRequest other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    // The static object.Equals treats two null nested messages as equal; otherwise it defers to
    // the nested type's own Equals.
    if (!object.Equals(ApiEndpointOptions, other.ApiEndpointOptions)) return false;
    return Equals(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public override int GetHashCode() {
    int hash = 1;
    // This is skipped when the nested message is null, so an absent field and no unknown fields
    // give a hash of 1.
    if (apiEndpointOptions_ != null) hash ^= ApiEndpointOptions.GetHashCode();
    if (_unknownFields != null) {
      hash ^= _unknownFields.GetHashCode();
    }
    return hash;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public override string ToString() {
    return pb::JsonFormatter.ToDiagnosticString(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public void WriteTo(pb::CodedOutputStream output) {
    output.WriteRawMessage(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
    if (apiEndpointOptions_ != null) {
      // Tag 10 is field 1 (1 << 3) with wire type 2, meaning length-delimited, as nested messages
      // are encoded.
      output.WriteRawTag(10);
      // WriteMessage writes the nested message's byte length first, then its fields, so the reader
      // knows where it ends.
      output.WriteMessage(ApiEndpointOptions);
    }
    if (_unknownFields != null) {
      _unknownFields.WriteTo(ref output);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public int CalculateSize() {
    int size = 0;
    if (apiEndpointOptions_ != null) {
      // One byte for tag 10, plus ComputeMessageSize, which counts both the length prefix and the
      // nested message's own encoded size.
      size += 1 + pb::CodedOutputStream.ComputeMessageSize(ApiEndpointOptions);
    }
    if (_unknownFields != null) {
      size += _unknownFields.CalculateSize();
    }
    return size;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public void MergeFrom(SwitchApiEndpointRequest other) {
    if (other == null) {
      return;
    }
    if (other.apiEndpointOptions_ != null) {
      // If this side has no nested message yet, an empty one is created first. The other message's
      // contents are then merged into it, instead of this side taking the other's instance.
      if (apiEndpointOptions_ == null) {
        ApiEndpointOptions = new global::BrabeZa.AppService.Grpc.ApiEndpointOptions();
      }
      // This is a field-by-field merge of the nested message, so values already here that the
      // other side leaves at default are kept.
      ApiEndpointOptions.MergeFrom(other.ApiEndpointOptions);
    }
    // Unknown fields at this level are merged separately from any inside the nested message.
    _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public void MergeFrom(pb::CodedInputStream input) {
    input.ReadRawMessage(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
    uint tag;
    while ((tag = input.ReadTag()) != 0) {
    switch(tag) {
        default:
          _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
          break;
        case 10: {
          // The nested message is created only when its tag first appears, which keeps the
          // null-means-absent rule for inputs without field 1.
          if (apiEndpointOptions_ == null) {
            ApiEndpointOptions = new global::BrabeZa.AppService.Grpc.ApiEndpointOptions();
          }
          // ReadMessage reads the length prefix and fills the existing instance. If tag 10 appears
          // more than once, each occurrence merges into the same nested message rather than
          // replacing it.
          input.ReadMessage(ApiEndpointOptions);
          break;
        }
      }
    }
  }

}

/// <summary>
///SwitchApiEndpointReply
/// </summary>
[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
public sealed partial class SwitchApiEndpointReply : pb::IMessage<SwitchApiEndpointReply>
    , pb::IBufferMessage
{
  private static readonly pb::MessageParser<SwitchApiEndpointReply> _parser = new pb::MessageParser<SwitchApiEndpointReply>(() => new SwitchApiEndpointReply());
  private pb::UnknownFieldSet _unknownFields;

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public static pb::MessageParser<SwitchApiEndpointReply> Parser { get { return _parser; } }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public static pbr::MessageDescriptor Descriptor {
    // This is index 4 in the descriptor list. Like the status request, this reply declares no
    // fields.
    get { return global::BrabeZa.AppService.Grpc.AppServiceReflection.Descriptor.MessageTypes[4]; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public SwitchApiEndpointReply() {
    OnConstruction();
  }

  partial void OnConstruction();

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public SwitchApiEndpointReply(SwitchApiEndpointReply other) : this() {
    // With no declared fields, the copy carries only the cloned unknown fields.
    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public SwitchApiEndpointReply Clone() {
    return new SwitchApiEndpointReply(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public override bool Equals(object other) {
    return Equals(other as SwitchApiEndpointReply);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public bool Equals(SwitchApiEndpointReply other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    // Equality depends only on the unknown fields, so any two instances without them are equal.
    return Equals(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public override int GetHashCode() {
    int hash = 1;
    if (_unknownFields != null) {
      hash ^= _unknownFields.GetHashCode();
    }
    return hash;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public override string ToString() {
    return pb::JsonFormatter.ToDiagnosticString(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public void WriteTo(pb::CodedOutputStream output) {
    output.WriteRawMessage(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
    // An instance without unknown fields writes nothing, so its encoded form is empty.
    if (_unknownFields != null) {
      _unknownFields.WriteTo(ref output);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public int CalculateSize() {
    int size = 0;
    if (_unknownFields != null) {
      size += _unknownFields.CalculateSize();
    }
    return size;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public void MergeFrom(SwitchApiEndpointReply other) {
    if (other == null) {
      return;
    }
    // Only unknown fields are merged, since the reply has no fields of its own.
    _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public void MergeFrom(pb::CodedInputStream input) {
    input.ReadRawMessage(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
    uint tag;
    while ((tag = input.ReadTag()) != 0) {
    switch(tag) {
        default:
          // Every tag is kept as an unknown field, because no case handles a declared field.
          _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
          break;
      }
    }
  }

}

/// <summary>
/// GenerateErrorReply
/// </summary>
[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
public sealed partial class GenerateErrorReply : pb::IMessage<GenerateErrorReply>
    , pb::IBufferMessage
{
  private static readonly pb::MessageParser<GenerateErrorReply> _parser = new pb::MessageParser<GenerateErrorReply>(() => new GenerateErrorReply());
  private pb::UnknownFieldSet _unknownFields;

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public static pb::MessageParser<GenerateErrorReply> Parser { get { return _parser; } }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public static pbr::MessageDescriptor Descriptor {
    // This is index 5, the last entry this code reads from the descriptor list. It is another
    // message with no declared fields.
    get { return global::BrabeZa.AppService.Grpc.AppServiceReflection.Descriptor.MessageTypes[5]; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public GenerateErrorReply() {
    OnConstruction();
  }

  partial void OnConstruction();

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public GenerateErrorReply(GenerateErrorReply other) : this() {
    // The only state copied is the unknown field set.
    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public GenerateErrorReply Clone() {
    return new GenerateErrorReply(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public override bool Equals(object other) {
    return Equals(other as GenerateErrorReply);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public bool Equals(GenerateErrorReply other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    // Equal whenever both sides have the same unknown fields, including when both have none.
    return Equals(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public override int GetHashCode() {
    int hash = 1;
    if (_unknownFields != null) {
      hash ^= _unknownFields.GetHashCode();
    }
    return hash;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public override string ToString() {
    return pb::JsonFormatter.ToDiagnosticString(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public void WriteTo(pb::CodedOutputStream output) {
    output.WriteRawMessage(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
    // Nothing is written unless unknown fields were picked up while parsing or merging.
    if (_unknownFields != null) {
      _unknownFields.WriteTo(ref output);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public int CalculateSize() {
    int size = 0;
    if (_unknownFields != null) {
      size += _unknownFields.CalculateSize();
    }
    // This matches InternalWriteTo: 0 when there are no unknown fields, otherwise the size of the
    // unknown set alone.
    return size;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public void MergeFrom(GenerateErrorReply other) {
    if (other == null) {
      return;
    }
    // Merging only combines unknown fields. Null input returns early, as in every class here.
    _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public void MergeFrom(pb::CodedInputStream input) {
    input.ReadRawMessage(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
    uint tag;
    while ((tag = input.ReadTag()) != 0) {
    switch(tag) {
        default:
          // Every tag read goes to the unknown set, so anything a sender includes is kept and
          // written back out.
          _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
          break;
      }
    }
  }

}

#endregion

}

#endregion Designer generated code
