/*
 * Models a protobuf message with two string fields, Server1 and Server2, and provides its binary
 * serialization, parsing, cloning, equality and merging through Google.Protobuf. Writing goes from
 * WriteTo to InternalWriteTo, which emits the fields in number order. Reading goes from
 * MergeFrom(CodedInputStream) to InternalMergeFrom, which dispatches on each tag. CalculateSize
 * mirrors the write path, so the two must be changed together. Unrecognised fields are collected
 * in _unknownFields and written after the known ones.
 */
using pb = global::Google.Protobuf;

namespace BrabeZa.SystemService.Grpc {

	public sealed class AllowVpnDnsRequest: pb::IMessage<AllowVpnDnsRequest>, pb::IMessage, System.IEquatable<AllowVpnDnsRequest>, pb::IDeepCloneable<AllowVpnDnsRequest>, pb::IBufferMessage {
		/// <summary>
		/// The shared parser creates a new message for every parse through this lambda.
		/// </summary>
		private static readonly pb::MessageParser<AllowVpnDnsRequest> _parser = new pb::MessageParser<AllowVpnDnsRequest>(() => new AllowVpnDnsRequest());
		/// <summary>
		/// Remains null unless unrecognised data arrives; all methods test it before use.
		/// </summary>
		private pb::UnknownFieldSet _unknownFields;

		[System.Diagnostics.DebuggerNonUserCode]
		public static pb::MessageParser<AllowVpnDnsRequest> Parser {
			get {
				return _parser;
			}
		}

		[System.Diagnostics.DebuggerNonUserCode]
		public static pb::Reflection.MessageDescriptor Descriptor {
			get {
				// Position of this message in the descriptor's message list; it must match schema
				// order.
				return SystemServiceReflection.Descriptor.MessageTypes[6];
			}
		}

		[System.Diagnostics.DebuggerNonUserCode]
		pb::Reflection.MessageDescriptor pb::IMessage.Descriptor {
			get {
				return Descriptor;
			}
		}

		[System.Diagnostics.DebuggerNonUserCode]
		public AllowVpnDnsRequest() {
		}

		[System.Diagnostics.DebuggerNonUserCode]
		public AllowVpnDnsRequest(AllowVpnDnsRequest other): this() {
			server1_ = other.server1_;
			server2_ = other.server2_;
			// Both strings are immutable and shared by reference; only the unknown-field set is
			// deep-copied.
			_unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
		}

		[System.Diagnostics.DebuggerNonUserCode]
		public AllowVpnDnsRequest Clone() {
			return new AllowVpnDnsRequest(this);
		}

		public const int Server1FieldNumber = 1;
		private string server1_ = "";

		[System.Diagnostics.DebuggerNonUserCode]
		public string Server1 {
			get {
				return server1_;
			}
			set {
				// Both setters reject null, so Server1 and Server2 are always non-null and their
				// Length checks are safe.
				server1_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
			}
		}

		public const int Server2FieldNumber = 2;
		private string server2_ = "";

		[System.Diagnostics.DebuggerNonUserCode]
		public string Server2 {
			get {
				return server2_;
			}
			set {
				server2_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
			}
		}

		[System.Diagnostics.DebuggerNonUserCode]
		public override bool Equals(object other) {
			return Equals(other as AllowVpnDnsRequest);
		}

		[System.Diagnostics.DebuggerNonUserCode]
		public bool Equals(AllowVpnDnsRequest other) {
			if (other == null) {
				return false;
			}
			if (ReferenceEquals(other, this)) {
				return true;
			}
			if (Server1 != other.Server1) return false;
			if (Server2 != other.Server2) return false;
			// Both server strings and the unknown fields have to match for equality.
			return Equals(_unknownFields, other._unknownFields);
		}

		[System.Diagnostics.DebuggerNonUserCode]
		public override int GetHashCode() {
			int hash = 1;
			// Because XOR is order-free, swapping the Server1 and Server2 values gives the same
			// hash even though Equals reports them unequal; a message with both empty hashes to 1.
			if (Server1.Length != 0) hash ^= Server1.GetHashCode();
			if (Server2.Length != 0) hash ^= Server2.GetHashCode();
			if (_unknownFields != null) {
				hash ^= _unknownFields.GetHashCode();
			}
			return hash;
		}

		[System.Diagnostics.DebuggerNonUserCode]
		public override string ToString() {
			return pb::JsonFormatter.ToDiagnosticString(this);
		}

		[System.Diagnostics.DebuggerNonUserCode]
		public void WriteTo(pb::CodedOutputStream output) {
			output.WriteRawMessage(this);
		}

		[System.Diagnostics.DebuggerNonUserCode]
		void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
			if (Server1.Length != 0) {
				// Tag 10 is field 1, length-delimited; empty strings are skipped, as proto3 does
				// not send default values.
				output.WriteRawTag(10);
				output.WriteString(Server1);
			}
			if (Server2.Length != 0) {
				// Tag 18 is field 2, length-delimited: (2 << 3) | 2 = 18.
				output.WriteRawTag(18);
				output.WriteString(Server2);
			}
			if (_unknownFields != null) {
				_unknownFields.WriteTo(ref output);
			}
		}

		[System.Diagnostics.DebuggerNonUserCode]
		public int CalculateSize() {
			int size = 0;
			if (Server1.Length != 0) {
				size += 1 + pb::CodedOutputStream.ComputeStringSize(Server1);
			}
			if (Server2.Length != 0) {
				size += 1 + pb::CodedOutputStream.ComputeStringSize(Server2);
			}
			if (_unknownFields != null) {
				size += _unknownFields.CalculateSize();
			}
			return size;
		}

		[System.Diagnostics.DebuggerNonUserCode]
		public void MergeFrom(AllowVpnDnsRequest other) {
			if (other == null) {
				return;
			}
			// Each field is merged on its own, so a source with only Server2 set keeps this
			// message's Server1.
			if (other.Server1.Length != 0) {
				Server1 = other.Server1;
			}
			if (other.Server2.Length != 0) {
				Server2 = other.Server2;
			}
			_unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
		}

		[System.Diagnostics.DebuggerNonUserCode]
		public void MergeFrom(pb::CodedInputStream input) {
			input.ReadRawMessage(this);
		}

		[System.Diagnostics.DebuggerNonUserCode]
		void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
			uint tag;
			// Reading stops when ReadTag returns 0; fields may arrive in any order, and a repeated
			// one keeps its last value.
			while ((tag = input.ReadTag()) != 0) {
			switch(tag) {
			case 10: {
				Server1 = input.ReadString();
				continue;
			}
			case 18: {
				Server2 = input.ReadString();
				continue;
			}
			}
			// Reached only when neither case matched; that tag's data is saved as unknown instead
			// of causing an error.
			_unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
			}
		}
	}
}
