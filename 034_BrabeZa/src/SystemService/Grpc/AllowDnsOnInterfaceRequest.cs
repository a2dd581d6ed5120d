/*
 * Wraps one string, AdapterId, as a protobuf message and provides its binary encoding, decoding,
 * deep cloning, equality and merging on top of the Google.Protobuf runtime. Serialization enters
 * through WriteTo and ends in InternalWriteTo. Parsing enters through MergeFrom(CodedInputStream)
 * and ends in InternalMergeFrom. CalculateSize has to count exactly the bytes InternalWriteTo
 * emits. Fields with unrecognised tags are kept in _unknownFields, so they survive a read followed
 * by a write.
 */
using pb = global::Google.Protobuf;

namespace BrabeZa.SystemService.Grpc {

	public sealed class AllowDnsOnInterfaceRequest: pb::IMessage<AllowDnsOnInterfaceRequest>, pb::IMessage, System.IEquatable<AllowDnsOnInterfaceRequest>, pb::IDeepCloneable<AllowDnsOnInterfaceRequest>, pb::IBufferMessage {
		/// <summary>
		/// A single parser is shared by all callers; its factory lambda creates a new instance per
		/// parse, so parsed messages never share state.
		/// </summary>
		private static readonly pb::MessageParser<AllowDnsOnInterfaceRequest> _parser = new pb::MessageParser<AllowDnsOnInterfaceRequest>(() => new AllowDnsOnInterfaceRequest());
		/// <summary>
		/// Stays null until an unrecognised field is read or merged in; each method that touches it
		/// checks for null first.
		/// </summary>
		private pb::UnknownFieldSet _unknownFields;

		[System.Diagnostics.DebuggerNonUserCode]
		public static pb::MessageParser<AllowDnsOnInterfaceRequest> Parser {
			get {
				return _parser;
			}
		}

		[System.Diagnostics.DebuggerNonUserCode]
		public static pb::Reflection.MessageDescriptor Descriptor {
			get {
				// Picks this message by its position in the file descriptor's message list, so the
				// index has to follow the schema's declaration order.
				return SystemServiceReflection.Descriptor.MessageTypes[8];
			}
		}

		[System.Diagnostics.DebuggerNonUserCode]
		pb::Reflection.MessageDescriptor pb::IMessage.Descriptor {
			get {
				return Descriptor;
			}
		}

		[System.Diagnostics.DebuggerNonUserCode]
		public AllowDnsOnInterfaceRequest() {
		}

		[System.Diagnostics.DebuggerNonUserCode]
		public AllowDnsOnInterfaceRequest(AllowDnsOnInterfaceRequest other): this() {
			adapterId_ = other.adapterId_;
			// Copying the string reference is enough because strings are immutable; only the
			// unknown-field set needs its own copy.
			_unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
		}

		[System.Diagnostics.DebuggerNonUserCode]
		public AllowDnsOnInterfaceRequest Clone() {
			return new AllowDnsOnInterfaceRequest(this);
		}

		public const int AdapterIdFieldNumber = 1;
		private string adapterId_ = "";

		[System.Diagnostics.DebuggerNonUserCode]
		public string AdapterId {
			get {
				return adapterId_;
			}
			set {
				// Null is rejected with an exception, so AdapterId is never null and the Length
				// checks below cannot fail.
				adapterId_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
			}
		}

		[System.Diagnostics.DebuggerNonUserCode]
		public override bool Equals(object other) {
			return Equals(other as AllowDnsOnInterfaceRequest);
		}

		[System.Diagnostics.DebuggerNonUserCode]
		public bool Equals(AllowDnsOnInterfaceRequest other) {
			if (other == null) {
				return false;
			}
			if (ReferenceEquals(other, this)) {
				return true;
			}
			if (AdapterId != other.AdapterId) return false;
			// Unknown fields take part in equality: two messages with the same AdapterId but
			// different unread data compare unequal.
			return Equals(_unknownFields, other._unknownFields);
		}

		[System.Diagnostics.DebuggerNonUserCode]
		public override int GetHashCode() {
			int hash = 1;
			// An empty AdapterId adds nothing, so a fresh message hashes to 1, matching the wire
			// rule that an empty string is not sent.
			if (AdapterId.Length != 0) hash ^= AdapterId.GetHashCode();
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
			if (AdapterId.Length != 0) {
				// Tag 10 encodes field 1 with wire type 2 (length-delimited): (1 << 3) | 2 = 10.
				output.WriteRawTag(10);
				output.WriteString(AdapterId);
			}
			if (_unknownFields != null) {
				_unknownFields.WriteTo(ref output);
			}
		}

		[System.Diagnostics.DebuggerNonUserCode]
		public int CalculateSize() {
			int size = 0;
			if (AdapterId.Length != 0) {
				// The size is one tag byte plus the length prefix and the UTF-8 bytes; "eth0"
				// gives 1 + 1 + 4 = 6.
				size += 1 + pb::CodedOutputStream.ComputeStringSize(AdapterId);
			}
			if (_unknownFields != null) {
				size += _unknownFields.CalculateSize();
			}
			return size;
		}

		[System.Diagnostics.DebuggerNonUserCode]
		public void MergeFrom(AllowDnsOnInterfaceRequest other) {
			if (other == null) {
				return;
			}
			// An empty source value is treated as unset and never overwrites a value already held
			// here.
			if (other.AdapterId.Length != 0) {
				AdapterId = other.AdapterId;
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
			// ReadTag returns 0 at end of input, which stops the loop; if field 1 appears twice,
			// the later value replaces the earlier one.
			while ((tag = input.ReadTag()) != 0) {
				if (tag == 10) {
					AdapterId = input.ReadString();
					continue;
				}
				// Any other tag, including field 1 sent with a different wire type, is kept as
				// unknown rather than rejected.
				_unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
			}
		}
	}
}
