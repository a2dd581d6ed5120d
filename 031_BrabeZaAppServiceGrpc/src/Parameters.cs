/*
 * Defines three protobuf message classes: a container holding three lists of application entries,
 * a single entry with a path and a name string, and a notification record with an optional
 * timestamp and a count. Each class reads and writes the protobuf binary format itself.
 * InternalMergeFrom loops over incoming tags, sends known tags to their fields and keeps
 * unrecognised ones in _unknownFields, which InternalWriteTo writes back out after the known
 * fields. Writing and sizing skip scalar fields left at their defaults (empty string, zero, null
 * message). MergeFrom(other) appends list entries and overwrites only those scalars that are
 * non-default in the other message.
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
/// SplitTunnelApplications represents three lists of applications: internet, VPN and manual types.
/// </summary>
[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
public sealed class SplitTunnelApplications : pb::IMessage<SplitTunnelApplications>, pb::IBufferMessage {
  /// <summary>
  /// One shared parser per type; its factory makes an empty instance, which parsing then fills
  /// through the merge methods below.
  /// </summary>
  private static readonly pb::MessageParser<SplitTunnelApplications> _parser = new pb::MessageParser<SplitTunnelApplications>(() => new SplitTunnelApplications());
  /// <summary>
  /// Holds fields read from input whose tags this class does not recognise; it stays null until the
  /// first such field arrives, so the methods below treat null as "none".
  /// </summary>
  private pb::UnknownFieldSet _unknownFields;

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public static pb::MessageParser<SplitTunnelApplications> Parser { get { return _parser; } }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public static pbr::MessageDescriptor Descriptor {
    // Picks this message's descriptor by position in the reflection descriptor's message list, so
    // index 5 has to match that list's order.
    get { return global::BrabeZa.AppService.Grpc.ParametersReflection.Descriptor.MessageTypes[5]; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public SplitTunnelApplications() {
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public SplitTunnelApplications(SplitTunnelApplications other) : this() {
    // Each list is cloned rather than shared, so adding to or removing from a copy's lists leaves
    // the source's lists unchanged.
    internetApplications_ = other.internetApplications_.Clone();
    vpnApplications_ = other.vpnApplications_.Clone();
    manualApplications_ = other.manualApplications_.Clone();
    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public SplitTunnelApplications Clone() {
    return new SplitTunnelApplications(this);
  }

  /// <summary>Field number for the "internet_applications" field.</summary>
  public const int InternetApplicationsFieldNumber = 1;
  /// <summary>
  /// Wire tag 10 is (field number 1 &lt;&lt; 3) | 2, where 2 is the length-delimited wire type used
  /// for embedded messages; the codec writes and reads each list element under that tag with the
  /// element type's parser.
  /// </summary>
  private static readonly pb::FieldCodec<global::BrabeZa.AppService.Grpc.SplitTunnelApplication> _repeated_internetApplications_codec
      = pb::FieldCodec.ForMessage(10, global::BrabeZa.AppService.Grpc.SplitTunnelApplication.Parser);
  /// <summary>
  /// Read-only with no setter: callers change the list's contents but can never replace it, so it
  /// is never null.
  /// </summary>
  private readonly pbc::RepeatedField<global::BrabeZa.AppService.Grpc.SplitTunnelApplication> internetApplications_ = new pbc::RepeatedField<global::BrabeZa.AppService.Grpc.SplitTunnelApplication>();
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public pbc::RepeatedField<global::BrabeZa.AppService.Grpc.SplitTunnelApplication> InternetApplications {
    get { return internetApplications_; }
  }

  /// <summary>Field number for the "vpn_applications" field.</summary>
  public const int VpnApplicationsFieldNumber = 2;
  /// <summary>
  /// Tag 18 is (2 &lt;&lt; 3) | 2, field 2 as length-delimited elements.
  /// </summary>
  private static readonly pb::FieldCodec<global::BrabeZa.AppService.Grpc.SplitTunnelApplication> _repeated_vpnApplications_codec
      = pb::FieldCodec.ForMessage(18, global::BrabeZa.AppService.Grpc.SplitTunnelApplication.Parser);
  private readonly pbc::RepeatedField<global::BrabeZa.AppService.Grpc.SplitTunnelApplication> vpnApplications_ = new pbc::RepeatedField<global::BrabeZa.AppService.Grpc.SplitTunnelApplication>();
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public pbc::RepeatedField<global::BrabeZa.AppService.Grpc.SplitTunnelApplication> VpnApplications {
    get { return vpnApplications_; }
  }

  /// <summary>Field number for the "manual_applications" field.</summary>
  public const int ManualApplicationsFieldNumber = 3;
  /// <summary>
  /// Tag 26 is (3 &lt;&lt; 3) | 2, field 3 as length-delimited elements.
  /// </summary>
  private static readonly pb::FieldCodec<global::BrabeZa.AppService.Grpc.SplitTunnelApplication> _repeated_manualApplications_codec
      = pb::FieldCodec.ForMessage(26, global::BrabeZa.AppService.Grpc.SplitTunnelApplication.Parser);
  private readonly pbc::RepeatedField<global::BrabeZa.AppService.Grpc.SplitTunnelApplication> manualApplications_ = new pbc::RepeatedField<global::BrabeZa.AppService.Grpc.SplitTunnelApplication>();
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public pbc::RepeatedField<global::BrabeZa.AppService.Grpc.SplitTunnelApplication> ManualApplications {
    get { return manualApplications_; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public override bool Equals(object other) {
    return Equals(other as SplitTunnelApplications);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public bool Equals(SplitTunnelApplications other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    // List equality compares element by element in order, so the same applications in a different
    // order make the messages unequal.
    if(!internetApplications_.Equals(other.internetApplications_)) return false;
    if(!vpnApplications_.Equals(other.vpnApplications_)) return false;
    if(!manualApplications_.Equals(other.manualApplications_)) return false;
    // Unrecognised fields count too: two messages with equal lists but different unknown data are
    // unequal.
    return Equals(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public override int GetHashCode() {
    // The parts are XOR-combined; because x ^ x is 0, two equal lists cancel each other, e.g.
    // identical internet and VPN lists leave only the manual list's hash mixed into 1.
    int hash = 1;
    hash ^= internetApplications_.GetHashCode();
    hash ^= vpnApplications_.GetHashCode();
    hash ^= manualApplications_.GetHashCode();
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
    // Goes through the buffer-based writer, which ends up in InternalWriteTo below.
    output.WriteRawMessage(this);
  }
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
    // Each element is written as its tag, a length prefix and its body; an empty list writes
    // nothing, and the unknown fields follow the three lists.
    internetApplications_.WriteTo(ref output, _repeated_internetApplications_codec);
    vpnApplications_.WriteTo(ref output, _repeated_vpnApplications_codec);
    manualApplications_.WriteTo(ref output, _repeated_manualApplications_codec);
    if (_unknownFields != null) {
      _unknownFields.WriteTo(ref output);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public int CalculateSize() {
    int size = 0;
    // The result has to agree byte for byte with InternalWriteTo, since this size becomes the
    // length prefix when this message is nested inside another.
    size += internetApplications_.CalculateSize(_repeated_internetApplications_codec);
    size += vpnApplications_.CalculateSize(_repeated_vpnApplications_codec);
    size += manualApplications_.CalculateSize(_repeated_manualApplications_codec);
    if (_unknownFields != null) {
      size += _unknownFields.CalculateSize();
    }
    return size;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public void MergeFrom(SplitTunnelApplications other) {
    if (other == null) {
      return;
    }
    // Merging appends the other message's entries after the existing ones, so merging the same
    // message twice duplicates its entries.
    internetApplications_.Add(other.internetApplications_);
    vpnApplications_.Add(other.vpnApplications_);
    manualApplications_.Add(other.manualApplications_);
    _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public void MergeFrom(pb::CodedInputStream input) {
    // Delegates to InternalMergeFrom through the buffer-based reader.
    input.ReadRawMessage(this);
  }
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
    uint tag;
    // ReadTag returns 0 at the end of the input, which ends the loop; fields may arrive in any
    // order and may repeat.
    while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
        default:
          // An unrecognised tag has its value read and kept, so the data is written back unchanged
          // on output.
          _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
          break;
        case 10: {
          // Each occurrence of tag 10 adds one element, so entries of the same list spread through
          // the input accumulate in arrival order.
          internetApplications_.AddEntriesFrom(ref input, _repeated_internetApplications_codec);
          break;
        }
        case 18: {
          vpnApplications_.AddEntriesFrom(ref input, _repeated_vpnApplications_codec);
          break;
        }
        case 26: {
          manualApplications_.AddEntriesFrom(ref input, _repeated_manualApplications_codec);
          break;
        }
      }
    }
  }
}
/// <summary>
/// SplitTunnelApplication structure stores path to the application and its name.
/// </summary>
[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
public sealed class SplitTunnelApplication : pb::IMessage<SplitTunnelApplication>, pb::IBufferMessage {
  /// <summary>
  /// Shared parser; its factory makes an empty entry that parsing then fills.
  /// </summary>
  private static readonly pb::MessageParser<SplitTunnelApplication> _parser = new pb::MessageParser<SplitTunnelApplication>(() => new SplitTunnelApplication());
  private pb::UnknownFieldSet _unknownFields;

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public static pb::MessageParser<SplitTunnelApplication> Parser { get { return _parser; } }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public static pbr::MessageDescriptor Descriptor {
    // Selects this message's descriptor by position 6 in the reflection descriptor's message list.
    get { return global::BrabeZa.AppService.Grpc.ParametersReflection.Descriptor.MessageTypes[6]; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public SplitTunnelApplication() {
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public SplitTunnelApplication(SplitTunnelApplication other) : this() {
    // Strings are immutable, so the copy can share them with the source.
    applicationPath_ = other.applicationPath_;
    applicationName_ = other.applicationName_;
    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public SplitTunnelApplication Clone() {
    return new SplitTunnelApplication(this);
  }

  /// <summary>Field number for the "application_path" field.</summary>
  public const int ApplicationPathFieldNumber = 1;
  /// <summary>
  /// Starts as empty and can never become null, because the setter rejects null; the Length checks
  /// below depend on that.
  /// </summary>
  private string applicationPath_ = "";
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public string ApplicationPath {
    get { return applicationPath_; }
    set {
      // CheckNotNull throws on null; assign an empty string to clear the value instead.
      applicationPath_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  /// <summary>Field number for the "application_name" field.</summary>
  public const int ApplicationNameFieldNumber = 2;
  private string applicationName_ = "";
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public string ApplicationName {
    get { return applicationName_; }
    set {
      applicationName_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public override bool Equals(object other) {
    return Equals(other as SplitTunnelApplication);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public bool Equals(SplitTunnelApplication other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    // String inequality here is an ordinal comparison, so paths differing only in letter case are
    // unequal.
    if (ApplicationPath != other.ApplicationPath) return false;
    if (ApplicationName != other.ApplicationName) return false;
    return Equals(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public override int GetHashCode() {
    int hash = 1;
    // Empty strings are left out of the hash, matching the rule that empty values are not written
    // to the wire.
    if (ApplicationPath.Length != 0) hash ^= ApplicationPath.GetHashCode();
    if (ApplicationName.Length != 0) hash ^= ApplicationName.GetHashCode();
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
    // An empty path is not written at all, so after a round trip it reads back as the default
    // empty string, the same as never set.
    if (ApplicationPath.Length != 0) {
      // Tag 10 is field 1 with the length-delimited wire type; WriteString then writes the UTF-8
      // byte count followed by the bytes.
      output.WriteRawTag(10);
      output.WriteString(ApplicationPath);
    }
    if (ApplicationName.Length != 0) {
      // Tag 18 is field 2, also length-delimited.
      output.WriteRawTag(18);
      output.WriteString(ApplicationName);
    }
    if (_unknownFields != null) {
      _unknownFields.WriteTo(ref output);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public int CalculateSize() {
    int size = 0;
    if (ApplicationPath.Length != 0) {
      // One byte for the tag plus the length prefix and the UTF-8 bytes; for "abc" that is 1 + 1 +
      // 3 = 5 bytes.
      size += 1 + pb::CodedOutputStream.ComputeStringSize(ApplicationPath);
    }
    if (ApplicationName.Length != 0) {
      size += 1 + pb::CodedOutputStream.ComputeStringSize(ApplicationName);
    }
    if (_unknownFields != null) {
      size += _unknownFields.CalculateSize();
    }
    return size;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public void MergeFrom(SplitTunnelApplication other) {
    if (other == null) {
      return;
    }
    // Only non-empty values overwrite, so merging in an entry whose name is empty keeps the
    // current name.
    if (other.ApplicationPath.Length != 0) {
      ApplicationPath = other.ApplicationPath;
    }
    if (other.ApplicationName.Length != 0) {
      ApplicationName = other.ApplicationName;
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
    while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
        default:
          _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
          break;
        case 10: {
          // If tag 10 appears more than once, each read overwrites the last, so the final value in
          // the input wins.
          ApplicationPath = input.ReadString();
          break;
        }
        case 18: {
          ApplicationName = input.ReadString();
          break;
        }
      }
    }
  }
}
/// <summary>
/// NotificationData stores data related with the Split Tunneling notification.
/// </summary>
[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
public sealed class NotificationData : pb::IMessage<NotificationData>, pb::IBufferMessage {
  /// <summary>
  /// Shared parser; its factory makes an empty record that parsing then fills.
  /// </summary>
  private static readonly pb::MessageParser<NotificationData> _parser = new pb::MessageParser<NotificationData>(() => new NotificationData());
  private pb::UnknownFieldSet _unknownFields;

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public static pb::MessageParser<NotificationData> Parser { get { return _parser; } }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public static pbr::MessageDescriptor Descriptor {
    // Selects this message's descriptor by position 7 in the reflection descriptor's message list.
    get { return global::BrabeZa.AppService.Grpc.ParametersReflection.Descriptor.MessageTypes[7]; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public NotificationData() {
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public NotificationData(NotificationData other) : this() {
    // The timestamp is cloned so the copy can be changed without touching the source; null is kept
    // as null, meaning not set.
    lastShown_ = other.lastShown_ != null ? other.lastShown_.Clone() : null;
    shownTimes_ = other.shownTimes_;
    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public NotificationData Clone() {
    return new NotificationData(this);
  }

  /// <summary>Field number for the "last_shown" field.</summary>
  public const int LastShownFieldNumber = 1;
  /// <summary>
  /// Null means unset; a timestamp that is set, even to zero seconds, is still written, with a
  /// zero-length body.
  /// </summary>
  private global::Google.Protobuf.WellKnownTypes.Timestamp lastShown_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public global::Google.Protobuf.WellKnownTypes.Timestamp LastShown {
    get { return lastShown_; }
    set {
      lastShown_ = value;
    }
  }

  /// <summary>Field number for the "shown_times" field.</summary>
  public const int ShownTimesFieldNumber = 2;
  /// <summary>
  /// Zero is the default and is not written, so a count of zero cannot be told apart from a missing
  /// count.
  /// </summary>
  private int shownTimes_;
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public int ShownTimes {
    get { return shownTimes_; }
    set {
      shownTimes_ = value;
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public override bool Equals(object other) {
    return Equals(other as NotificationData);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public bool Equals(NotificationData other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    // object.Equals handles null on either side and otherwise compares the timestamps by value.
    if (!object.Equals(LastShown, other.LastShown)) return false;
    if (ShownTimes != other.ShownTimes) return false;
    return Equals(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public override int GetHashCode() {
    int hash = 1;
    // The timestamp affects the hash only when set, and a zero count is skipped, matching what is
    // written.
    if (lastShown_ != null) hash ^= LastShown.GetHashCode();
    if (ShownTimes != 0) hash ^= ShownTimes.GetHashCode();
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
    if (lastShown_ != null) {
      // Tag 10 is field 1, length-delimited; WriteMessage writes the timestamp's byte size and
      // then its body.
      output.WriteRawTag(10);
      output.WriteMessage(LastShown);
    }
    if (ShownTimes != 0) {
      // Tag 16 is (2 << 3) | 0, where 0 is the varint wire type; e.g. a count of 5 takes 1 tag
      // byte plus 1 value byte.
      output.WriteRawTag(16);
      output.WriteInt32(ShownTimes);
    }
    if (_unknownFields != null) {
      _unknownFields.WriteTo(ref output);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public int CalculateSize() {
    int size = 0;
    if (lastShown_ != null) {
      size += 1 + pb::CodedOutputStream.ComputeMessageSize(LastShown);
    }
    if (ShownTimes != 0) {
      // Varint size grows with the value: 0 to 127 take 1 byte, 300 takes 2, and a negative count
      // is sign-extended and takes 10.
      size += 1 + pb::CodedOutputStream.ComputeInt32Size(ShownTimes);
    }
    if (_unknownFields != null) {
      size += _unknownFields.CalculateSize();
    }
    return size;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public void MergeFrom(NotificationData other) {
    if (other == null) {
      return;
    }
    if (other.lastShown_ != null) {
      // A Timestamp is allocated only when needed, and the other's value is merged into it instead
      // of replacing the reference, so the existing instance is updated in place.
      if (lastShown_ == null) {
        LastShown = new global::Google.Protobuf.WellKnownTypes.Timestamp();
      }
      LastShown.MergeFrom(other.LastShown);
    }
    if (other.ShownTimes != 0) {
      // A zero count in the other message never overwrites, so merging cannot reset ShownTimes to
      // 0.
      ShownTimes = other.ShownTimes;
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
    while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
        default:
          _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
          break;
        case 10: {
          // Repeated occurrences of tag 10 merge into the same Timestamp instead of replacing it,
          // as the wire format does for embedded messages.
          if (lastShown_ == null) {
            LastShown = new global::Google.Protobuf.WellKnownTypes.Timestamp();
          }
          input.ReadMessage(LastShown);
          break;
        }
        case 16: {
          // A repeated tag 16 overwrites, so the last count in the input wins.
          ShownTimes = input.ReadInt32();
          break;
        }
      }
    }
  }
}

#endregion

}

#endregion Designer generated code
