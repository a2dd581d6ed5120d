/*
 * Holds a single AdapterType enum field as a protobuf message and implements its wire format,
 * parsing, cloning, equality and merging with Google.Protobuf. WriteTo passes control to
 * InternalWriteTo, and MergeFrom(CodedInputStream) passes it to InternalMergeFrom. CalculateSize
 * reproduces the byte count of the write path. Unrecognised tags are kept in _unknownFields for
 * round-tripping.
 */
using pb = global::Google.Protobuf;

namespace BrabeZa.SystemService.Grpc {

	public sealed class AllowXvDnsRequest: pb::IMessage<AllowXvDnsRequest>, pb::IMessage, System.IEquatable<AllowXvDnsRequest>, pb::IDeepCloneable<AllowXvDnsRequest>, pb::IBufferMessage {
		/// <summary>
		/// Shared parser; the lambda supplies a fresh instance for each parse.
		/// </summary>
		private static readonly pb::MessageParser<AllowXvDnsRequest> _parser = new pb::MessageParser<AllowXvDnsRequest>(() => new AllowXvDnsRequest());
		/// <summary>
		/// Created only when unknown data is encountered; otherwise null, and every use checks for
		/// that.
		/// </summary>
		private pb::UnknownFieldSet _unknownFields;

		[System.Diagnostics.DebuggerNonUserCode]
		public static pb::MessageParser<AllowXvDnsRequest> Parser {
			get {
				return _parser;
			}
		}

		[System.Diagnostics.DebuggerNonUserCode]
		public static pb::Reflection.MessageDescriptor Descriptor {
			get {
				// Slot of this message in the descriptor's message list, tied to schema order.
				return SystemServiceReflection.Descriptor.MessageTypes[7];
			}
		}

		[System.Diagnostics.DebuggerNonUserCode]
		pb::Reflection.MessageDescriptor pb::IMessage.Descriptor {
			get {
				return Descriptor;
			}
		}

		[System.Diagnostics.DebuggerNonUserCode]
		public AllowXvDnsRequest() {
		}

		[System.Diagnostics.DebuggerNonUserCode]
		public AllowXvDnsRequest(AllowXvDnsRequest other): this() {
			// The enum is a value type, so assigning it copies it; the unknown fields get a
			// separate deep copy.
			adapterType_ = other.adapterType_;
			_unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
		}

		[System.Diagnostics.DebuggerNonUserCode]
		public AllowXvDnsRequest Clone() {
			return new AllowXvDnsRequest(this);
		}

		public const int AdapterTypeFieldNumber = 1;
		/// <summary>
		/// The enum's zero value is the proto3 default and is treated as unset throughout.
		/// </summary>
		private AdapterType adapterType_ = default;

		[System.Diagnostics.DebuggerNonUserCode]
		public AdapterType AdapterType {
			get {
				return adapterType_;
			}
			set {
				// No null check is needed for a value type, and any integer is accepted, including
				// one with no named member.
				adapterType_ = value;
			}
		}

		[System.Diagnostics.DebuggerNonUserCode]
		public override bool Equals(object other) {
			return Equals(other as AllowXvDnsRequest);
		}

		[System.Diagnostics.DebuggerNonUserCode]
		public bool Equals(AllowXvDnsRequest other) {
			if (other == null) {
				return false;
			}
			if (ReferenceEquals(other, this)) {
				return true;
			}
			if (AdapterType != other.AdapterType) return false;
			return Equals(_unknownFields, other._unknownFields);
		}

		[System.Diagnostics.DebuggerNonUserCode]
		public override int GetHashCode() {
			int hash = 1;
			// The zero value is left out, so a default message hashes to 1.
			if (AdapterType != default) hash ^= AdapterType.GetHashCode();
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
			if (AdapterType != default) {
				// Tag 8 is field 1 with wire type 0 (varint): (1 << 3) | 0 = 8. A zero value is
				// not written at all.
				output.WriteRawTag(8);
				output.WriteEnum((int) AdapterType);
			}
			if (_unknownFields != null) {
				_unknownFields.WriteTo(ref output);
			}
		}

		[System.Diagnostics.DebuggerNonUserCode]
		public int CalculateSize() {
			int size = 0;
			if (AdapterType != default) {
				// The size is one tag byte plus the varint of the integer value; a value of 3
				// costs 1 + 1 = 2 bytes.
				size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) AdapterType);
			}
			if (_unknownFields != null) {
				size += _unknownFields.CalculateSize();
			}
			return size;
		}

		[System.Diagnostics.DebuggerNonUserCode]
		public void MergeFrom(AllowXvDnsRequest other) {
			if (other == null) {
				return;
			}
			// A zero AdapterType in the source counts as unset and never clears a value already
			// set here.
			if (other.AdapterType != default) {
				AdapterType = other.AdapterType;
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
			// A tag of 0 ends the input; if field 1 repeats, the last value read is kept.
			while ((tag = input.ReadTag()) != 0) {
				if (tag == 8) {
					// The cast does not check range, so a number with no named AdapterType member
					// is stored unchanged.
					AdapterType = (AdapterType) input.ReadEnum();
					continue;
				}
				// Any tag other than 8, including field 1 with a wire type other than varint, is
				// kept as unknown.
				_unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
			}
		}
	}
}
