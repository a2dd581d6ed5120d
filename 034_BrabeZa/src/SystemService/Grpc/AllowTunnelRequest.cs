/*
 * Represents a protobuf message whose only field is the string AdapterId, together with its wire
 * encoding, parsing, deep copy, value equality and merge logic from Google.Protobuf. Output runs
 * WriteTo → InternalWriteTo, and input runs MergeFrom(CodedInputStream) → InternalMergeFrom. The
 * byte counts in CalculateSize must stay in step with InternalWriteTo. Data under unrecognised
 * tags is retained in _unknownFields so that re-serialising does not drop it.
 */
using pb = global::Google.Protobuf;

namespace BrabeZa.SystemService.Grpc {

	public sealed class AllowTunnelRequest: pb::IMessage<AllowTunnelRequest>, pb::IMessage, System.IEquatable<AllowTunnelRequest>, pb::IDeepCloneable<AllowTunnelRequest>, pb::IBufferMessage {
		/// <summary>
		/// One parser instance is reused; the lambda gives it a fresh message for every parse.
		/// </summary>
		private static readonly pb::MessageParser<AllowTunnelRequest> _parser = new pb::MessageParser<AllowTunnelRequest>(() => new AllowTunnelRequest());
		/// <summary>
		/// Null until unknown data is met; guarded by null checks wherever it is read.
		/// </summary>
		private pb::UnknownFieldSet _unknownFields;

		[System.Diagnostics.DebuggerNonUserCode]
		public static pb::MessageParser<AllowTunnelRequest> Parser {
			get {
				return _parser;
			}
		}

		[System.Diagnostics.DebuggerNonUserCode]
		public static pb::Reflection.MessageDescriptor Descriptor {
			get {
				// Refers to this message by its slot in the descriptor's message list, which has
				// to match the schema order.
				return SystemServiceReflection.Descriptor.MessageTypes[5];
			}
		}

		[System.Diagnostics.DebuggerNonUserCode]
		pb::Reflection.MessageDescriptor pb::IMessage.Descriptor {
			get {
				return Descriptor;
			}
		}

		[System.Diagnostics.DebuggerNonUserCode]
		public AllowTunnelRequest() {
		}

		[System.Diagnostics.DebuggerNonUserCode]
		public AllowTunnelRequest(AllowTunnelRequest other): this() {
			adapterId_ = other.adapterId_;
			// The string is shared by reference because it is immutable; the unknown fields are
			// deep-cloned.
			_unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
		}

		[System.Diagnostics.DebuggerNonUserCode]
		public AllowTunnelRequest Clone() {
			return new AllowTunnelRequest(this);
		}

		public const int AdapterIdFieldNumber = 1;
		private string adapterId_ = "";

		[System.Diagnostics.DebuggerNonUserCode]
		public string AdapterId {
			get {
				return adapterId_;
			}
			set {
				// Null is refused with an exception, so AdapterId always holds a string, possibly
				// empty.
				adapterId_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
			}
		}

		[System.Diagnostics.DebuggerNonUserCode]
		public override bool Equals(object other) {
			return Equals(other as AllowTunnelRequest);
		}

		[System.Diagnostics.DebuggerNonUserCode]
		public bool Equals(AllowTunnelRequest other) {
			if (other == null) {
				return false;
			}
			if (ReferenceEquals(other, this)) {
				return true;
			}
			if (AdapterId != other.AdapterId) return false;
			// Messages differing only in unknown fields are unequal.
			return Equals(_unknownFields, other._unknownFields);
		}

		[System.Diagnostics.DebuggerNonUserCode]
		public override int GetHashCode() {
			int hash = 1;
			// The empty string is the default and is left out of the hash, so an untouched message
			// hashes to 1.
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
				// Writes tag 10, which is field 1 with wire type 2: (1 << 3) | 2 = 10, then the
				// length-prefixed UTF-8 text.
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
				// Must match the bytes written above: a 5-character ASCII id costs 1 + 1 + 5 = 7.
				size += 1 + pb::CodedOutputStream.ComputeStringSize(AdapterId);
			}
			if (_unknownFields != null) {
				size += _unknownFields.CalculateSize();
			}
			return size;
		}

		[System.Diagnostics.DebuggerNonUserCode]
		public void MergeFrom(AllowTunnelRequest other) {
			if (other == null) {
				return;
			}
			// An empty AdapterId in the source counts as unset and leaves the current value alone.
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
			// A zero tag marks the end of input; duplicates of field 1 overwrite, so the final
			// occurrence wins.
			while ((tag = input.ReadTag()) != 0) {
				if (tag == 10) {
					AdapterId = input.ReadString();
					continue;
				}
				// Every tag other than 10 is stored as unknown, so newer senders' extra fields
				// pass through unchanged.
				_unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
			}
		}
	}
}
