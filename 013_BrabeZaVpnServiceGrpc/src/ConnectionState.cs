/*
 * Defines two protobuf message classes for the VPN service's gRPC contract. ConnectionState
 * reports a status, a reason, a protocol, an adapter and a list of endpoints. VpnEndpoint
 * describes one endpoint and nests a credentials message and a WireGuard settings message. Each
 * class writes itself through InternalWriteTo, which CalculateSize sizes in advance, and reads
 * through InternalMergeFrom, which the static Parser and MergeFrom(CodedInputStream) reach via
 * IBufferMessage. Fields holding their default value (zero, empty string, false or null) are
 * neither written nor hashed. Tags the parser does not recognize are kept in _unknownFields, so
 * they survive a parse-and-write round trip.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace BrabeZa.VpnService.Grpc {

  #region Messages
  /// <summary>
  /// Message holding one connection's state. Its repeated endpoint field ties it to VpnEndpoint
  /// through _repeated_vpnEndpointIps_codec.
  /// </summary>
  public sealed class ConnectionState : pb::IMessage<ConnectionState>
      , pb::IBufferMessage
  {
    /// <summary>
    /// Shared parser whose factory creates an empty ConnectionState for each parse. Parsing then
    /// fills that instance through InternalMergeFrom.
    /// </summary>
    private readonly static pb::MessageParser<ConnectionState> _parser = new pb::MessageParser<ConnectionState>(() => new ConnectionState());
    /// <summary>
    /// Stays null until an unrecognized tag is read or merged in, which is why every use below
    /// checks for null first.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;
    /// <summary>
    /// Tag 26 is (field 3 &lt;&lt; 3) | wire type 2, meaning length-delimited. Writing, sizing and
    /// parsing the endpoint list all use this one codec, so they agree on how each element is
    /// framed.
    /// </summary>
    private readonly static pb::FieldCodec<global::BrabeZa.VpnService.Grpc.VpnEndpoint> _repeated_vpnEndpointIps_codec
        = pb::FieldCodec.ForMessage(26, global::BrabeZa.VpnService.Grpc.VpnEndpoint.Parser);

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pb::MessageParser<ConnectionState> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pbr::MessageDescriptor Descriptor {
      // Returns the eighth message type (index 7) from the service's reflection descriptor, so
      // this index must match the declaration order there.
      get { return global::BrabeZa.VpnService.Grpc.VpnServiceReflection.Descriptor.MessageTypes[7]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public ConnectionState() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public ConnectionState(ConnectionState other) : this() {
      // Enum fields are value types and copy directly. The endpoint list is cloned instead of
      // shared, and the protobuf RepeatedField clones message elements as well, so editing the
      // copy's endpoints leaves the source unchanged.
      status_ = other.status_;
      reason_ = other.reason_;
      vpnEndpointIps_ = other.vpnEndpointIps_.Clone();
      vpnEndpointProtocol_ = other.vpnEndpointProtocol_;
      adapter_ = other.adapter_;
      // Unknown fields are carried over too, so a clone writes the same bytes as its source.
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public ConnectionState Clone() {
      return new ConnectionState(this);
    }

    /// <summary>Field number for the "status" field.</summary>
    public const int StatusFieldNumber = 1;
    /// <summary>
    /// The default 0 is NotConnected. Because default values are never written, a reader cannot
    /// tell an explicit NotConnected from an absent field.
    /// </summary>
    private global::BrabeZa.VpnService.Grpc.ConnectionState.Types.Status status_ = 0;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::BrabeZa.VpnService.Grpc.ConnectionState.Types.Status Status {
      get { return status_; }
      set {
        status_ = value;
      }
    }

    /// <summary>Field number for the "reason" field.</summary>
    public const int ReasonFieldNumber = 2;
    /// <summary>
    /// The default 0 is Init, and it is skipped on the wire just like Status.
    /// </summary>
    private global::BrabeZa.VpnService.Grpc.ConnectionState.Types.Reason reason_ = 0;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::BrabeZa.VpnService.Grpc.ConnectionState.Types.Reason Reason {
      get { return reason_; }
      set {
        reason_ = value;
      }
    }

    /// <summary>Field number for the "vpn_endpoint_ips" field.</summary>
    public const int VpnEndpointIpsFieldNumber = 3;
    /// <summary>
    /// This field is readonly and has no setter, so the list is never null. Callers change its
    /// contents through the VpnEndpointIps property instead of replacing it.
    /// </summary>
    private readonly pbc::RepeatedField<global::BrabeZa.VpnService.Grpc.VpnEndpoint> vpnEndpointIps_ = new pbc::RepeatedField<global::BrabeZa.VpnService.Grpc.VpnEndpoint>();
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public pbc::RepeatedField<global::BrabeZa.VpnService.Grpc.VpnEndpoint> VpnEndpointIps {
      get { return vpnEndpointIps_; }
    }

    /// <summary>Field number for the "vpn_endpoint_protocol" field.</summary>
    public const int VpnEndpointProtocolFieldNumber = 4;
    /// <summary>
    /// The default 0 is omitted on the wire. Parsing accepts any integer for this enum, including
    /// values it does not declare.
    /// </summary>
    private global::BrabeZa.VpnService.Grpc.VpnProtocol vpnEndpointProtocol_ = 0;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::BrabeZa.VpnService.Grpc.VpnProtocol VpnEndpointProtocol {
      get { return vpnEndpointProtocol_; }
      set {
        vpnEndpointProtocol_ = value;
      }
    }

    /// <summary>Field number for the "adapter" field.</summary>
    public const int AdapterFieldNumber = 5;
    /// <summary>
    /// The enum type comes from a shared namespace, but it is encoded here as field 5 like any
    /// other enum.
    /// </summary>
    private global::BrabeZa.Common.Shared.Adapter adapter_ = 0;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::BrabeZa.Common.Shared.Adapter Adapter {
      get { return adapter_; }
      set {
        adapter_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override bool Equals(object other) {
      return Equals(other as ConnectionState);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool Equals(ConnectionState other) {
      // The null and same-reference checks settle the cheap cases before any field is compared.
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (Status != other.Status) return false;
      if (Reason != other.Reason) return false;
      // RepeatedField equality compares element by element in order. Two lists holding the same
      // endpoints in a different order are therefore unequal.
      if(!vpnEndpointIps_.Equals(other.vpnEndpointIps_)) return false;
      if (VpnEndpointProtocol != other.VpnEndpointProtocol) return false;
      if (Adapter != other.Adapter) return false;
      // The static object.Equals treats two null unknown-field sets as equal, so messages that
      // never saw unknown tags still compare equal.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override int GetHashCode() {
      // Starts at 1 and XORs in each non-default field. Default fields add nothing, which keeps
      // the hash consistent with Equals: messages that differ only in unset fields cannot exist,
      // since unset means default.
      int hash = 1;
      if (Status != 0) hash ^= Status.GetHashCode();
      if (Reason != 0) hash ^= Reason.GetHashCode();
      // The list is hashed even when empty, so it contributes to every hash.
      hash ^= vpnEndpointIps_.GetHashCode();
      if (VpnEndpointProtocol != 0) hash ^= VpnEndpointProtocol.GetHashCode();
      if (Adapter != 0) hash ^= Adapter.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void WriteTo(pb::CodedOutputStream output) {
      // WriteRawMessage routes through IBufferMessage to InternalWriteTo, which holds the actual
      // field encoding.
      output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Fields are written in ascending field-number order. Tag 8 is (1 << 3) | 0, meaning varint.
      // For example, Status = Connected writes the two bytes 8 and 2.
      if (Status != 0) {
        output.WriteRawTag(8);
        output.WriteEnum((int) Status);
      }
      if (Reason != 0) {
        output.WriteRawTag(16);
        output.WriteEnum((int) Reason);
      }
      // Writes one tag-26 length-prefixed entry per endpoint, and nothing at all when the list is
      // empty.
      vpnEndpointIps_.WriteTo(ref output, _repeated_vpnEndpointIps_codec);
      if (VpnEndpointProtocol != 0) {
        output.WriteRawTag(32);
        output.WriteEnum((int) VpnEndpointProtocol);
      }
      if (Adapter != 0) {
        output.WriteRawTag(40);
        output.WriteEnum((int) Adapter);
      }
      // Unknown fields go last, after all known fields, preserving what was parsed.
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int CalculateSize() {
      // Must mirror InternalWriteTo exactly, because enclosing messages use this size as a length
      // prefix. Each leading 1 is the single tag byte, since every tag here is below 128. For
      // example, Status = Connected with Reason = Error gives 2 + 2 = 4 bytes.
      int size = 0;
      if (Status != 0) {
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) Status);
      }
      if (Reason != 0) {
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) Reason);
      }
      size += vpnEndpointIps_.CalculateSize(_repeated_vpnEndpointIps_codec);
      if (VpnEndpointProtocol != 0) {
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) VpnEndpointProtocol);
      }
      if (Adapter != 0) {
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) Adapter);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(ConnectionState other) {
      // Merging from null is a no-op rather than an error.
      if (other == null) {
        return;
      }
      // Only non-default values overwrite. If this is Connected and other is NotConnected (0),
      // this stays Connected, so a merge can never clear a field back to its default.
      if (other.Status != 0) {
        Status = other.Status;
      }
      if (other.Reason != 0) {
        Reason = other.Reason;
      }
      // Endpoints are appended, not replaced. Merging the same source twice therefore lists its
      // endpoints twice.
      vpnEndpointIps_.Add(other.vpnEndpointIps_);
      if (other.VpnEndpointProtocol != 0) {
        VpnEndpointProtocol = other.VpnEndpointProtocol;
      }
      if (other.Adapter != 0) {
        Adapter = other.Adapter;
      }
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(pb::CodedInputStream input) {
      // ReadRawMessage routes to InternalMergeFrom. Values read are layered over the current ones
      // rather than starting from an empty message.
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of the current message or input, which ends the loop.
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          default:
            // Covers any tag not listed below, including a known field number arriving with an
            // unexpected wire type. For example, field 1 sent as tag 10, which is (1 << 3) | 2,
            // lands here and is kept as unknown.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 8: {
            // ReadEnum yields an int and the cast keeps it even when it names no declared member.
            // When the tag repeats, the last occurrence wins.
            Status = (global::BrabeZa.VpnService.Grpc.ConnectionState.Types.Status) input.ReadEnum();
            break;
          }
          case 16: {
            Reason = (global::BrabeZa.VpnService.Grpc.ConnectionState.Types.Reason) input.ReadEnum();
            break;
          }
          case 26: {
            // Each tag-26 occurrence appends one decoded VpnEndpoint to the list.
            vpnEndpointIps_.AddEntriesFrom(ref input, _repeated_vpnEndpointIps_codec);
            break;
          }
          case 32: {
            VpnEndpointProtocol = (global::BrabeZa.VpnService.Grpc.VpnProtocol) input.ReadEnum();
            break;
          }
          case 40: {
            Adapter = (global::BrabeZa.Common.Shared.Adapter) input.ReadEnum();
            break;
          }
        }
      }
    }
    #region Nested types
    /// <summary>Container for nested types declared in the ConnectionState message type.</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static class Types {
      /// <summary>
      /// Lifecycle stage of the connection. NotConnected is 0, so it is the value of a fresh or
      /// unset message.
      /// </summary>
      public enum Status {
        [pbr::OriginalName("NOT_CONNECTED")] NotConnected = 0,
        [pbr::OriginalName("CONNECTING")] Connecting = 1,
        [pbr::OriginalName("CONNECTED")] Connected = 2,
        [pbr::OriginalName("DISCONNECTING")] Disconnecting = 3,
        [pbr::OriginalName("DISCONNECTED")] Disconnected = 4,
      }

      /// <summary>
      /// Why the connection reached its status. Init is 0, so it is the value of a fresh or unset
      /// message.
      /// </summary>
      public enum Reason {
        [pbr::OriginalName("INIT")] Init = 0,
        [pbr::OriginalName("SUCCESS")] Success = 1,
        [pbr::OriginalName("ERROR")] Error = 2,
        [pbr::OriginalName("SERVER_GOODBYE")] ServerGoodbye = 3,
      }

    }
    #endregion

  }

  /// <summary>
  /// Message describing one VPN endpoint: protocol, address, port, string settings, a flag, and two
  /// optional nested messages.
  /// </summary>
  public sealed class VpnEndpoint : pb::IMessage<VpnEndpoint>
      , pb::IBufferMessage
  {
    private readonly static pb::MessageParser<VpnEndpoint> _parser = new pb::MessageParser<VpnEndpoint>(() => new VpnEndpoint());
    private pb::UnknownFieldSet _unknownFields;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pb::MessageParser<VpnEndpoint> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public static pbr::MessageDescriptor Descriptor {
      // Returns the ninth message type (index 8) from the same reflection descriptor as
      // ConnectionState.
      get { return global::BrabeZa.VpnService.Grpc.VpnServiceReflection.Descriptor.MessageTypes[8]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public VpnEndpoint() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public VpnEndpoint(VpnEndpoint other) : this() {
      protocol_ = other.protocol_;
      ip_ = other.ip_;
      port_ = other.port_;
      serverDn_ = other.serverDn_;
      // Nested messages are cloned only when present. A null source stays null in the copy, so
      // presence is preserved.
      Credentials = other.credentials_ != null ? other.Credentials.Clone() : null;
      locationName_ = other.locationName_;
      fmInput_ = other.fmInput_;
      fmServer_ = other.fmServer_;
      obfsMethodName_ = other.obfsMethodName_;
      openvpnConfig_ = other.openvpnConfig_;
      authToken_ = other.authToken_;
      isDip_ = other.isDip_;
      // Same presence-preserving clone as for Credentials.
      WireGuardSettings = other.wireGuardSettings_ != null ? other.WireGuardSettings.Clone() : null;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public VpnEndpoint Clone() {
      return new VpnEndpoint(this);
    }

    /// <summary>Field number for the "protocol" field.</summary>
    public const int ProtocolFieldNumber = 1;
    /// <summary>
    /// Enum field 1. The default 0 is not written.
    /// </summary>
    private global::BrabeZa.VpnService.Grpc.VpnProtocol protocol_ = 0;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::BrabeZa.VpnService.Grpc.VpnProtocol Protocol {
      get { return protocol_; }
      set {
        protocol_ = value;
      }
    }

    /// <summary>Field number for the "ip" field.</summary>
    public const int IpFieldNumber = 2;
    /// <summary>
    /// Every string field starts as "", and its setter throws ArgumentNullException on null. This
    /// is why the .Length checks in hashing, writing and merging never meet a null.
    /// </summary>
    private string ip_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public string Ip {
      get { return ip_; }
      set {
        ip_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "port" field.</summary>
    public const int PortFieldNumber = 3;
    /// <summary>
    /// A port of 0 counts as unset and is omitted. Values are written as varints, so small ports
    /// take fewer bytes.
    /// </summary>
    private uint port_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public uint Port {
      get { return port_; }
      set {
        port_ = value;
      }
    }

    /// <summary>Field number for the "server_dn" field.</summary>
    public const int ServerDnFieldNumber = 4;
    private string serverDn_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public string ServerDn {
      get { return serverDn_; }
      set {
        serverDn_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "credentials" field.</summary>
    public const int CredentialsFieldNumber = 5;
    /// <summary>
    /// Presence of this field is tracked by null rather than by default value. A non-null but empty
    /// VpnCredentials is still written as tag 42 plus a zero length, which takes 2 bytes.
    /// </summary>
    private global::BrabeZa.VpnService.Grpc.VpnCredentials credentials_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::BrabeZa.VpnService.Grpc.VpnCredentials Credentials {
      get { return credentials_; }
      set {
        credentials_ = value;
      }
    }

    /// <summary>Field number for the "location_name" field.</summary>
    public const int LocationNameFieldNumber = 6;
    private string locationName_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public string LocationName {
      get { return locationName_; }
      set {
        locationName_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "fm_input" field.</summary>
    public const int FmInputFieldNumber = 7;
    private string fmInput_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public string FmInput {
      get { return fmInput_; }
      set {
        fmInput_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "fm_server" field.</summary>
    public const int FmServerFieldNumber = 8;
    private string fmServer_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public string FmServer {
      get { return fmServer_; }
      set {
        fmServer_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "obfs_method_name" field.</summary>
    public const int ObfsMethodNameFieldNumber = 9;
    private string obfsMethodName_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public string ObfsMethodName {
      get { return obfsMethodName_; }
      set {
        obfsMethodName_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "openvpn_config" field.</summary>
    public const int OpenvpnConfigFieldNumber = 10;
    private string openvpnConfig_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public string OpenvpnConfig {
      get { return openvpnConfig_; }
      set {
        openvpnConfig_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "auth_token" field.</summary>
    public const int AuthTokenFieldNumber = 11;
    private string authToken_ = "";
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public string AuthToken {
      get { return authToken_; }
      set {
        authToken_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
      }
    }

    /// <summary>Field number for the "is_dip" field.</summary>
    public const int IsDipFieldNumber = 12;
    /// <summary>
    /// Only true is ever written. False and absent read back the same.
    /// </summary>
    private bool isDip_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool IsDip {
      get { return isDip_; }
      set {
        isDip_ = value;
      }
    }

    /// <summary>Field number for the "wire_guard_settings" field.</summary>
    public const int WireGuardSettingsFieldNumber = 13;
    /// <summary>
    /// Presence is tracked by null, the same as for Credentials.
    /// </summary>
    private global::BrabeZa.VpnService.Grpc.WireGuardSettings wireGuardSettings_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public global::BrabeZa.VpnService.Grpc.WireGuardSettings WireGuardSettings {
      get { return wireGuardSettings_; }
      set {
        wireGuardSettings_ = value;
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override bool Equals(object other) {
      return Equals(other as VpnEndpoint);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public bool Equals(VpnEndpoint other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      if (Protocol != other.Protocol) return false;
      // String comparison with != is ordinal and by value, so distinct string instances with the
      // same text count as equal.
      if (Ip != other.Ip) return false;
      if (Port != other.Port) return false;
      if (ServerDn != other.ServerDn) return false;
      // object.Equals handles either side being null before calling the nested message's own
      // Equals.
      if (!object.Equals(Credentials, other.Credentials)) return false;
      if (LocationName != other.LocationName) return false;
      if (FmInput != other.FmInput) return false;
      if (FmServer != other.FmServer) return false;
      if (ObfsMethodName != other.ObfsMethodName) return false;
      if (OpenvpnConfig != other.OpenvpnConfig) return false;
      if (AuthToken != other.AuthToken) return false;
      if (IsDip != other.IsDip) return false;
      if (!object.Equals(WireGuardSettings, other.WireGuardSettings)) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override int GetHashCode() {
      // Uses the same XOR scheme as ConnectionState. Empty strings, 0, false and null sub-messages
      // are skipped to keep the hash consistent with Equals.
      int hash = 1;
      if (Protocol != 0) hash ^= Protocol.GetHashCode();
      if (Ip.Length != 0) hash ^= Ip.GetHashCode();
      if (Port != 0) hash ^= Port.GetHashCode();
      if (ServerDn.Length != 0) hash ^= ServerDn.GetHashCode();
      if (credentials_ != null) hash ^= Credentials.GetHashCode();
      if (LocationName.Length != 0) hash ^= LocationName.GetHashCode();
      if (FmInput.Length != 0) hash ^= FmInput.GetHashCode();
      if (FmServer.Length != 0) hash ^= FmServer.GetHashCode();
      if (ObfsMethodName.Length != 0) hash ^= ObfsMethodName.GetHashCode();
      if (OpenvpnConfig.Length != 0) hash ^= OpenvpnConfig.GetHashCode();
      if (AuthToken.Length != 0) hash ^= AuthToken.GetHashCode();
      if (IsDip != false) hash ^= IsDip.GetHashCode();
      if (wireGuardSettings_ != null) hash ^= WireGuardSettings.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void WriteTo(pb::CodedOutputStream output) {
      output.WriteRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Written in field-number order. Tag 18 is (2 << 3) | 2 for a length-delimited string, and
      // tag 24 is (3 << 3) | 0 for the Port varint.
      if (Protocol != 0) {
        output.WriteRawTag(8);
        output.WriteEnum((int) Protocol);
      }
      if (Ip.Length != 0) {
        output.WriteRawTag(18);
        output.WriteString(Ip);
      }
      if (Port != 0) {
        output.WriteRawTag(24);
        output.WriteUInt32(Port);
      }
      if (ServerDn.Length != 0) {
        output.WriteRawTag(34);
        output.WriteString(ServerDn);
      }
      // Written whenever the object exists, even if all its own fields are defaults.
      if (credentials_ != null) {
        output.WriteRawTag(42);
        output.WriteMessage(Credentials);
      }
      if (LocationName.Length != 0) {
        output.WriteRawTag(50);
        output.WriteString(LocationName);
      }
      if (FmInput.Length != 0) {
        output.WriteRawTag(58);
        output.WriteString(FmInput);
      }
      if (FmServer.Length != 0) {
        output.WriteRawTag(66);
        output.WriteString(FmServer);
      }
      if (ObfsMethodName.Length != 0) {
        output.WriteRawTag(74);
        output.WriteString(ObfsMethodName);
      }
      if (OpenvpnConfig.Length != 0) {
        output.WriteRawTag(82);
        output.WriteString(OpenvpnConfig);
      }
      if (AuthToken.Length != 0) {
        output.WriteRawTag(90);
        output.WriteString(AuthToken);
      }
      // Tag 96 is (12 << 3) | 0, so the bool is encoded as a one-byte varint.
      if (IsDip != false) {
        output.WriteRawTag(96);
        output.WriteBool(IsDip);
      }
      if (wireGuardSettings_ != null) {
        // Tag 106 is (13 << 3) | 2, which still fits in a single tag byte.
        output.WriteRawTag(106);
        output.WriteMessage(WireGuardSettings);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public int CalculateSize() {
      // Mirrors InternalWriteTo field by field. A string costs its tag byte, a varint length and
      // its UTF-8 bytes, so an 8-character ASCII value takes 1 + 1 + 8 = 10 bytes. Port 300 needs
      // a 2-byte varint, giving 3 bytes.
      int size = 0;
      if (Protocol != 0) {
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) Protocol);
      }
      if (Ip.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(Ip);
      }
      if (Port != 0) {
        size += 1 + pb::CodedOutputStream.ComputeUInt32Size(Port);
      }
      if (ServerDn.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(ServerDn);
      }
      if (credentials_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(Credentials);
      }
      if (LocationName.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(LocationName);
      }
      if (FmInput.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(FmInput);
      }
      if (FmServer.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(FmServer);
      }
      if (ObfsMethodName.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(ObfsMethodName);
      }
      if (OpenvpnConfig.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(OpenvpnConfig);
      }
      if (AuthToken.Length != 0) {
        size += 1 + pb::CodedOutputStream.ComputeStringSize(AuthToken);
      }
      if (IsDip != false) {
        // One tag byte plus one byte for the value true.
        size += 1 + 1;
      }
      if (wireGuardSettings_ != null) {
        size += 1 + pb::CodedOutputStream.ComputeMessageSize(WireGuardSettings);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(VpnEndpoint other) {
      // Merging from null is a no-op rather than an error.
      if (other == null) {
        return;
      }
      if (other.Protocol != 0) {
        Protocol = other.Protocol;
      }
      // Empty strings in other never overwrite existing values here.
      if (other.Ip.Length != 0) {
        Ip = other.Ip;
      }
      if (other.Port != 0) {
        Port = other.Port;
      }
      if (other.ServerDn.Length != 0) {
        ServerDn = other.ServerDn;
      }
      // The nested message is merged field by field, and a fresh instance is created first when
      // this side has none. Other's instance is therefore never assigned here by reference.
      if (other.credentials_ != null) {
        if (credentials_ == null) {
          Credentials = new global::BrabeZa.VpnService.Grpc.VpnCredentials();
        }
        Credentials.MergeFrom(other.Credentials);
      }
      if (other.LocationName.Length != 0) {
        LocationName = other.LocationName;
      }
      if (other.FmInput.Length != 0) {
        FmInput = other.FmInput;
      }
      if (other.FmServer.Length != 0) {
        FmServer = other.FmServer;
      }
      if (other.ObfsMethodName.Length != 0) {
        ObfsMethodName = other.ObfsMethodName;
      }
      if (other.OpenvpnConfig.Length != 0) {
        OpenvpnConfig = other.OpenvpnConfig;
      }
      if (other.AuthToken.Length != 0) {
        AuthToken = other.AuthToken;
      }
      // A merge can set IsDip to true but never back to false.
      if (other.IsDip != false) {
        IsDip = other.IsDip;
      }
      if (other.wireGuardSettings_ != null) {
        if (wireGuardSettings_ == null) {
          WireGuardSettings = new global::BrabeZa.VpnService.Grpc.WireGuardSettings();
        }
        WireGuardSettings.MergeFrom(other.WireGuardSettings);
      }
      // Unknown fields from both sides are combined, not replaced.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    public void MergeFrom(pb::CodedInputStream input) {
      input.ReadRawMessage(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          default:
            // Unrecognized tags are stored rather than dropped, so InternalWriteTo can emit them
            // again.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 8: {
            Protocol = (global::BrabeZa.VpnService.Grpc.VpnProtocol) input.ReadEnum();
            break;
          }
          case 18: {
            // When a string field repeats in the input, the last occurrence wins.
            Ip = input.ReadString();
            break;
          }
          case 24: {
            Port = input.ReadUInt32();
            break;
          }
          case 34: {
            ServerDn = input.ReadString();
            break;
          }
          case 42: {
            // Repeated occurrences of field 5 merge into the same instance instead of replacing
            // it, following protobuf's rule for embedded messages.
            if (credentials_ == null) {
              Credentials = new global::BrabeZa.VpnService.Grpc.VpnCredentials();
            }
            input.ReadMessage(Credentials);
            break;
          }
          case 50: {
            LocationName = input.ReadString();
            break;
          }
          case 58: {
            FmInput = input.ReadString();
            break;
          }
          case 66: {
            FmServer = input.ReadString();
            break;
          }
          case 74: {
            ObfsMethodName = input.ReadString();
            break;
          }
          case 82: {
            OpenvpnConfig = input.ReadString();
            break;
          }
          case 90: {
            AuthToken = input.ReadString();
            break;
          }
          case 96: {
            // ReadBool treats any nonzero varint as true.
            IsDip = input.ReadBool();
            break;
          }
          case 106: {
            // Same create-then-merge handling as field 5, so split occurrences of field 13
            // combine.
            if (wireGuardSettings_ == null) {
              WireGuardSettings = new global::BrabeZa.VpnService.Grpc.WireGuardSettings();
            }
            input.ReadMessage(WireGuardSettings);
            break;
          }
        }
      }
    }
  }

  #endregion

}

#endregion Designer generated code
