/*
 * Carries one string field, Ip, as a protobuf message, with binary encode and decode, copy,
 * equality and merge built on Google.Protobuf. WriteTo hands off to InternalWriteTo, and
 * MergeFrom(CodedInputStream) hands off to InternalMergeFrom. The size reported by CalculateSize
 * must equal the bytes InternalWriteTo produces. Tags the parser does not recognise are kept in
 * _unknownFields and written back out after the known field.
 */
using pb = global::Google.Protobuf;

namespace BrabeZa.SystemService.Grpc {

	public sealed class AllowSpecificIpRequest: pb::IMessage<AllowSpecificIpRequest>, pb::IMessage, System.IEquatable<AllowSpecificIpRequest>, pb::IDeepCloneable<AllowSpecificIpRequest>, pb::IBufferMessage {
		/// <summary>
		/// Static and shared; each parse builds a new instance through the lambda, so results do
		/// not alias one another.
		/// </summary>
		private static readonly pb::MessageParser<AllowSpecificIpRequest> _parser = new pb::MessageParser<AllowSpecificIpRequest>(() => new AllowSpecificIpRequest());
		/// <summary>
		/// Lazily created and null when no unrecognised data has been seen; all uses guard against
		/// null.
		/// </summary>
		private pb::UnknownFieldSet _unknownFields;

		[System.Diagnostics.DebuggerNonUserCode]
		public static pb::MessageParser<AllowSpecificIpRequest> Parser {
			get {
				return _parser;
			}
		}

		[System.Diagnostics.DebuggerNonUserCode]
		public static pb::Reflection.MessageDescriptor Descriptor {
			get {
				// Index into the descriptor's message list; it must line up with where this
				// message sits in the schema.
				return SystemServiceReflection.Descriptor.MessageTypes[9];
			}
		}

		[System.Diagnostics.DebuggerNonUserCode]
		pb::Reflection.MessageDescriptor pb::IMessage.Descriptor {
			get {
				return Descriptor;
			}
		}

		[System.Diagnostics.DebuggerNonUserCode]
		public AllowSpecificIpRequest() {
		}

		[System.Diagnostics.DebuggerNonUserCode]
		public AllowSpecificIpRequest(AllowSpecificIpRequest other): this() {
			ip_ = other.ip_;
			// Ip is copied by reference because strings are immutable, while the unknown fields
			// are cloned so the copy can be changed independently.
			_unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
		}

		[System.Diagnostics.DebuggerNonUserCode]
		public AllowSpecificIpRequest Clone() {
			return new AllowSpecificIpRequest(this);
		}

		public const int IpFieldNumber = 1;
		private string ip_ = "";

		[System.Diagnostics.DebuggerNonUserCode]
		public string Ip {
			get {
				return ip_;
			}
			set {
				// Throws on null, which keeps Ip non-null for the Length tests in hashing, sizing
				// and writing.
				ip_ = pb::ProtoPreconditions.CheckNotNull(value, "value");
			}
		}

		[System.Diagnostics.DebuggerNonUserCode]
		public override bool Equals(object other) {
			return Equals(other as AllowSpecificIpRequest);
		}

		[System.Diagnostics.DebuggerNonUserCode]
		public bool Equals(AllowSpecificIpRequest other) {
			if (other == null) {
				return false;
			}
			if (ReferenceEquals(other, this)) {
				return true;
			}
			if (Ip != other.Ip) return false;
			// Equality also compares retained unknown fields, not just Ip.
			return Equals(_unknownFields, other._unknownFields);
		}

		[System.Diagnostics.DebuggerNonUserCode]
		public override int GetHashCode() {
			int hash = 1;
			// Skipping an empty Ip keeps the hash of a default message at 1.
			if (Ip.Length != 0) hash ^= Ip.GetHashCode();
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
			if (Ip.Length != 0) {
				// Tag 10 is field 1, length-delimited: (1 << 3) | 2. Nothing is written for an
				// empty Ip, since empty is the proto3 default.
				output.WriteRawTag(10);
				output.WriteString(Ip);
			}
			if (_unknownFields != null) {
				_unknownFields.WriteTo(ref output);
			}
		}

		[System.Diagnostics.DebuggerNonUserCode]
		public int CalculateSize() {
			int size = 0;
			if (Ip.Length != 0) {
				size += 1 + pb::CodedOutputStream.ComputeStringSize(Ip);
			}
			if (_unknownFields != null) {
				size += _unknownFields.CalculateSize();
			}
			return size;
		}

		[System.Diagnostics.DebuggerNonUserCode]
		public void MergeFrom(AllowSpecificIpRequest other) {
			if (other == null) {
				return;
			}
			// Only a non-empty Ip from the source replaces the current one; unknown fields from
			// both sides are combined.
			if (other.Ip.Length != 0) {
				Ip = other.Ip;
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
			// The loop runs until ReadTag yields 0 at the end of the message; a repeated field 1
			// leaves the last value read.
			while ((tag = input.ReadTag()) != 0) {
				if (tag == 10) {
					Ip = input.ReadString();
					continue;
				}
				// Unmatched tags are preserved here instead of failing the parse.
				_unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
			}
		}
	}
}
