/*
 * Defines two protocol buffer messages: a request that carries a list of Feature messages, and a
 * card record with flags, two 64-bit integers, several strings, a double, a string-to-string map
 * and a priority. Each class serializes itself by handing itself to the output stream in WriteTo,
 * which then calls back its InternalWriteTo. Parsing works the same way:
 * MergeFrom(CodedInputStream) leads back to InternalMergeFrom, which dispatches on each tag it
 * reads. CalculateSize must count exactly the bytes InternalWriteTo emits. Fields holding their
 * default value are not written, hashed or merged, and tags the classes do not know are kept in
 * _unknownFields and written back out.
 */
namespace BrabeZa.Common.Shared
{
    /// <summary>
    /// Holds one repeated field of Feature messages (field 1) and any unrecognized fields. It has
    /// no scalar fields, so its whole state is the list plus _unknownFields.
    /// </summary>
    public sealed class RefreshFeaturesRequest : Google.Protobuf.IMessage<RefreshFeaturesRequest>, Google.Protobuf.IMessage, global::System.IEquatable<RefreshFeaturesRequest>, Google.Protobuf.IDeepCloneable<RefreshFeaturesRequest>, Google.Protobuf.IBufferMessage
    {
        /// <summary>
        /// One parser is shared by all callers. For each parse it creates an empty instance, which
        /// InternalMergeFrom then fills.
        /// </summary>
        private static readonly Google.Protobuf.MessageParser<RefreshFeaturesRequest> _parser = new Google.Protobuf.MessageParser<RefreshFeaturesRequest>(() => new RefreshFeaturesRequest());
        /// <summary>
        /// Stays null until a parse or merge meets a tag this class does not handle. Those bytes
        /// are kept so they can be written out again unchanged.
        /// </summary>
        private Google.Protobuf.UnknownFieldSet _unknownFields;

        [global::System.Diagnostics.DebuggerNonUserCode]
        public static Google.Protobuf.MessageParser<RefreshFeaturesRequest> Parser
        {
            get { return _parser; }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        public static Google.Protobuf.Reflection.MessageDescriptor Descriptor
        {
            // Looks up this message's descriptor by its position (2) in CommonReflection's list of
            // message types; ContentCard reads position 3.
            get { return global::BrabeZa.Common.Shared.CommonReflection.Descriptor.MessageTypes[2]; }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        Google.Protobuf.Reflection.MessageDescriptor Google.Protobuf.IMessage.Descriptor
        {
            get { return Descriptor; }
        }

        public const int FeaturesFieldNumber = 1;
        /// <summary>
        /// The list is created here and is readonly, so Features is not null. The copy constructor
        /// may still replace it, because constructors can assign readonly fields.
        /// </summary>
        private readonly Google.Protobuf.Collections.RepeatedField<global::BrabeZa.Common.Shared.Feature> features_ = new Google.Protobuf.Collections.RepeatedField<global::BrabeZa.Common.Shared.Feature>();

        [global::System.Diagnostics.DebuggerNonUserCode]
        public RefreshFeaturesRequest()
        {
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        public RefreshFeaturesRequest(RefreshFeaturesRequest other) : this()
        {
            // RepeatedField.Clone also clones each Feature, so changing the copy's features leaves
            // the original's untouched.
            features_ = other.features_.Clone();
            _unknownFields = Google.Protobuf.UnknownFieldSet.Clone(other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        public RefreshFeaturesRequest Clone()
        {
            return new RefreshFeaturesRequest(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        public Google.Protobuf.Collections.RepeatedField<global::BrabeZa.Common.Shared.Feature> Features
        {
            get { return features_; }
        }

        /// <summary>
        /// Tag 10 is field 1 with wire type 2 (1 &lt;&lt; 3 | 2 = 10). Each Feature is therefore
        /// written as a length-prefixed embedded message.
        /// </summary>
        private static readonly Google.Protobuf.FieldCodec<global::BrabeZa.Common.Shared.Feature> _repeated_features_codec
            = Google.Protobuf.FieldCodec.ForMessage(10, global::BrabeZa.Common.Shared.Feature.Parser);

        [global::System.Diagnostics.DebuggerNonUserCode]
        public override bool Equals(object other)
        {
            // An object of any other type becomes null through 'as', so it compares unequal.
            return Equals(other as RefreshFeaturesRequest);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        public bool Equals(RefreshFeaturesRequest other)
        {
            if (ReferenceEquals(other, null))
            {
                return false;
            }
            if (ReferenceEquals(other, this))
            {
                return true;
            }
            // Lists are compared element by element in order, so the same features in a different
            // order are unequal.
            if(!features_.Equals(other.features_)) return false;
            // Unknown fields count too, so two messages that differ only in fields this class
            // cannot name are still unequal.
            return Equals(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        public override int GetHashCode()
        {
            // The hash starts at 1 and XORs in the list's hash. The unknown set is mixed in only
            // when it exists.
            int hash = 1;
            hash ^= features_.GetHashCode();
            if (_unknownFields != null) {
                hash ^= _unknownFields.GetHashCode();
            }
            return hash;
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        public override string ToString()
        {
            return Google.Protobuf.JsonFormatter.ToDiagnosticString(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        public void WriteTo(Google.Protobuf.CodedOutputStream output)
        {
            // The stream calls back InternalWriteTo through IBufferMessage. That member is an
            // explicit interface implementation, so it is reached only through this path or an
            // interface cast.
            output.WriteRawMessage(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        void Google.Protobuf.IBufferMessage.InternalWriteTo(ref Google.Protobuf.WriteContext output)
        {
            // An empty list writes nothing. Otherwise each element is emitted as tag 10, then its
            // length, then the Feature's own bytes.
            features_.WriteTo(ref output, _repeated_features_codec);
            if (_unknownFields != null) {
                _unknownFields.WriteTo(ref output);
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        public int CalculateSize()
        {
            int size = 0;
            // This must match InternalWriteTo byte for byte, because a message that embeds this
            // one uses the figure as its length prefix. Example: one Feature whose own size is 3
            // counts 1 tag byte + 1 length byte + 3 = 5.
            size += features_.CalculateSize(_repeated_features_codec);
            if (_unknownFields != null) {
                size += _unknownFields.CalculateSize();
            }
            return size;
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        public void MergeFrom(RefreshFeaturesRequest other)
        {
            // A null source is ignored instead of throwing.
            if (other == null)
            {
                return;
            }
            // The other message's features are appended after this one's and existing entries
            // stay, so merging the same source twice lists its features twice.
            features_.Add(other.features_);
            _unknownFields = Google.Protobuf.UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        public void MergeFrom(Google.Protobuf.CodedInputStream input)
        {
            // Reads all remaining input through InternalMergeFrom. Nothing is cleared first, so
            // parsed features are added after any already present.
            input.ReadRawMessage(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        void Google.Protobuf.IBufferMessage.InternalMergeFrom(ref Google.Protobuf.ParseContext input)
        {
            uint tag;
            // ReadTag returns 0 at the end of the input, or at the end of the current
            // length-limited message, and that ends the loop.
            while ((tag = input.ReadTag()) != 0)
            {
                switch(tag) {
                    default:
                         // Any tag other than 10 is stored as unknown so it survives a later
                         // write. This includes field 1 arriving with a different wire type.
                         _unknownFields = Google.Protobuf.UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                        break;
                    case 10: {
                        // Each occurrence of tag 10 appends one Feature. The occurrences need not
                        // be next to each other, and all of them are kept.
                        features_.AddEntriesFrom(ref input, _repeated_features_codec);
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Holds nineteen fields numbered 1 to 19: strings, bools, two int64 values, a double, an int32
    /// and a string-to-string map. Each scalar uses its type's default ("", false, 0) to mean
    /// unset. Unset values are not written, not hashed, and do not overwrite anything in a merge.
    /// </summary>
    public sealed class ContentCard : Google.Protobuf.IMessage<ContentCard>, Google.Protobuf.IMessage, global::System.IEquatable<ContentCard>, Google.Protobuf.IDeepCloneable<ContentCard>, Google.Protobuf.IBufferMessage
    {
        private static readonly Google.Protobuf.MessageParser<ContentCard> _parser = new Google.Protobuf.MessageParser<ContentCard>(() => new ContentCard());
        /// <summary>
        /// Unrecognized tags found while parsing go here and are written back after the known
        /// fields.
        /// </summary>
        private Google.Protobuf.UnknownFieldSet _unknownFields;

        [global::System.Diagnostics.DebuggerNonUserCode]
        public static Google.Protobuf.MessageParser<ContentCard> Parser
        {
            get { return _parser; }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        public static Google.Protobuf.Reflection.MessageDescriptor Descriptor
        {
            get { return global::BrabeZa.Common.Shared.CommonReflection.Descriptor.MessageTypes[3]; }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        Google.Protobuf.Reflection.MessageDescriptor Google.Protobuf.IMessage.Descriptor
        {
            get { return Descriptor; }
        }

        public const int IdFieldNumber = 1;
        /// <summary>
        /// Every string field starts as "" and every string setter rejects null. That is why the
        /// .Length checks further down can read these fields without a null test.
        /// </summary>
        private string id_ = "";

        public const int IsViewedFieldNumber = 2;
        private bool isViewed_;

        public const int IsRemovedFieldNumber = 3;
        private bool isRemoved_;

        public const int CreatedatFieldNumber = 4;
        /// <summary>
        /// Createdat and Expiresat are plain int64 values; no unit or range is applied to them
        /// here. A negative value takes 10 bytes on the wire.
        /// </summary>
        private long createdat_;

        public const int IsPinnedFieldNumber = 5;
        private bool isPinned_;

        public const int IsClickedFieldNumber = 6;
        private bool isClicked_;

        public const int ExpiresatFieldNumber = 7;
        private long expiresat_;

        public const int ExtrasFieldNumber = 8;
        /// <summary>
        /// Like the request's list, the map is readonly and has no public setter, so callers edit
        /// it in place.
        /// </summary>
        private readonly Google.Protobuf.Collections.MapField<string, string> extras_ = new Google.Protobuf.Collections.MapField<string, string>();

        public const int IsDismissibleFieldNumber = 9;
        private bool isDismissible_;

        public const int TypeFieldNumber = 10;
        private string type_ = "";

        public const int AspectRatioFieldNumber = 11;
        /// <summary>
        /// Equals compares this value bitwise, so a NaN equals a NaN with the same bits while 0.0
        /// and -0.0 differ. However, -0.0 == 0D is true, so -0.0 is neither written nor hashed.
        /// </summary>
        private double aspectRatio_;

        public const int ImageUriFieldNumber = 12;
        private string imageUri_ = "";

        public const int UrlFieldNumber = 13;
        private string url_ = "";

        public const int UseWebViewFieldNumber = 14;
        private string useWebView_ = "";

        public const int TitleFieldNumber = 15;
        private string title_ = "";

        public const int DescriptionFieldNumber = 16;
        private string description_ = "";

        public const int LinkTextFieldNumber = 17;
        private string linkText_ = "";

        public const int IsTestFieldNumber = 18;
        private bool isTest_;

        public const int PriorityFieldNumber = 19;
        /// <summary>
        /// A negative Priority is written as a sign-extended varint and takes 10 bytes plus its two
        /// tag bytes.
        /// </summary>
        private int priority_;

        [global::System.Diagnostics.DebuggerNonUserCode]
        public ContentCard()
        {
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        public ContentCard(ContentCard other) : this()
        {
            id_ = other.id_;
            isViewed_ = other.isViewed_;
            isRemoved_ = other.isRemoved_;
            createdat_ = other.createdat_;
            isPinned_ = other.isPinned_;
            isClicked_ = other.isClicked_;
            expiresat_ = other.expiresat_;
            extras_ = other.extras_.Clone();
            isDismissible_ = other.isDismissible_;
            type_ = other.type_;
            aspectRatio_ = other.aspectRatio_;
            imageUri_ = other.imageUri_;
            url_ = other.url_;
            useWebView_ = other.useWebView_;
            title_ = other.title_;
            description_ = other.description_;
            linkText_ = other.linkText_;
            isTest_ = other.isTest_;
            priority_ = other.priority_;
            _unknownFields = Google.Protobuf.UnknownFieldSet.Clone(other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        public ContentCard Clone()
        {
            return new ContentCard(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        public string Id
        {
            get { return id_; }
            set
            {
                // ProtoPreconditions.CheckNotNull throws ArgumentNullException when given null.
                // Every string setter below uses the same check to keep these fields non-null.
                id_ = Google.Protobuf.ProtoPreconditions.CheckNotNull(value, "value");
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        public bool IsViewed
        {
            get { return isViewed_; }
            set
            {
                isViewed_ = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        public bool IsRemoved
        {
            get { return isRemoved_; }
            set
            {
                isRemoved_ = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        public long Createdat
        {
            get { return createdat_; }
            set
            {
                createdat_ = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        public bool IsPinned
        {
            get { return isPinned_; }
            set
            {
                isPinned_ = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        public bool IsClicked
        {
            get { return isClicked_; }
            set
            {
                isClicked_ = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        public long Expiresat
        {
            get { return expiresat_; }
            set
            {
                expiresat_ = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        public Google.Protobuf.Collections.MapField<string, string> Extras
        {
            // There is no setter; entries are added, replaced or removed on the returned map.
            get { return extras_; }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        public bool IsDismissible
        {
            get { return isDismissible_; }
            set
            {
                isDismissible_ = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        public string Type
        {
            get { return type_; }
            set
            {
                type_ = Google.Protobuf.ProtoPreconditions.CheckNotNull(value, "value");
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        public double AspectRatio
        {
            get { return aspectRatio_; }
            set
            {
                aspectRatio_ = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        public string ImageUri
        {
            get { return imageUri_; }
            set
            {
                imageUri_ = Google.Protobuf.ProtoPreconditions.CheckNotNull(value, "value");
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        public string Url
        {
            get { return url_; }
            set
            {
                url_ = Google.Protobuf.ProtoPreconditions.CheckNotNull(value, "value");
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        public string UseWebView
        {
            get { return useWebView_; }
            set
            {
                useWebView_ = Google.Protobuf.ProtoPreconditions.CheckNotNull(value, "value");
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        public string Title
        {
            get { return title_; }
            set
            {
                title_ = Google.Protobuf.ProtoPreconditions.CheckNotNull(value, "value");
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        public string Description
        {
            get { return description_; }
            set
            {
                description_ = Google.Protobuf.ProtoPreconditions.CheckNotNull(value, "value");
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        public string LinkText
        {
            get { return linkText_; }
            set
            {
                linkText_ = Google.Protobuf.ProtoPreconditions.CheckNotNull(value, "value");
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        public bool IsTest
        {
            get { return isTest_; }
            set
            {
                isTest_ = value;
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        public int Priority
        {
            get { return priority_; }
            set
            {
                priority_ = value;
            }
        }

        /// <summary>
        /// Each map entry is written under tag 66 (field 8, wire type 2) as a small embedded
        /// message. Inside it, the key goes under tag 10 and the value under tag 18 (field 2 of the
        /// entry, wire type 2).
        /// </summary>
        private static readonly Google.Protobuf.Collections.MapField<string, string>.Codec _map_extras_codec
            = new Google.Protobuf.Collections.MapField<string, string>.Codec(Google.Protobuf.FieldCodec.ForString(10), Google.Protobuf.FieldCodec.ForString(18), 66);

        [global::System.Diagnostics.DebuggerNonUserCode]
        public override bool Equals(object other)
        {
            return Equals(other as ContentCard);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        public bool Equals(ContentCard other)
        {
            if (ReferenceEquals(other, null))
            {
                return false;
            }
            if (ReferenceEquals(other, this))
            {
                return true;
            }
            // String comparisons here use value equality, so two distinct string objects with the
            // same characters match.
            if (Id != other.Id) return false;
            if (IsViewed != other.IsViewed) return false;
            if (IsRemoved != other.IsRemoved) return false;
            if (Createdat != other.Createdat) return false;
            if (IsPinned != other.IsPinned) return false;
            if (IsClicked != other.IsClicked) return false;
            if (Expiresat != other.Expiresat) return false;
            // Maps are compared by key and value, without regard to insertion order.
            if (!Extras.Equals(other.Extras)) return false;
            if (IsDismissible != other.IsDismissible) return false;
            if (Type != other.Type) return false;
            // Bitwise comparison makes NaN equal to itself when the bits match and keeps 0.0 apart
            // from -0.0.
            if (!Google.Protobuf.Collections.ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.Equals(AspectRatio, other.AspectRatio)) return false;
            if (ImageUri != other.ImageUri) return false;
            if (Url != other.Url) return false;
            if (UseWebView != other.UseWebView) return false;
            if (Title != other.Title) return false;
            if (Description != other.Description) return false;
            if (LinkText != other.LinkText) return false;
            if (IsTest != other.IsTest) return false;
            if (Priority != other.Priority) return false;
            // Unknown fields take part last, so leftover bytes from a parse can make otherwise
            // identical cards unequal.
            return Equals(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        public override int GetHashCode()
        {
            int hash = 1;
            // Each field is XORed in only when it differs from its default, the same rule
            // InternalWriteTo uses to decide what to write.
            if (Id.Length != 0) hash ^= Id.GetHashCode();
            if (IsViewed != false) hash ^= IsViewed.GetHashCode();
            if (IsRemoved != false) hash ^= IsRemoved.GetHashCode();
            if (Createdat != 0L) hash ^= Createdat.GetHashCode();
            if (IsPinned != false) hash ^= IsPinned.GetHashCode();
            if (IsClicked != false) hash ^= IsClicked.GetHashCode();
            if (Expiresat != 0L) hash ^= Expiresat.GetHashCode();
            hash ^= Extras.GetHashCode();
            if (IsDismissible != false) hash ^= IsDismissible.GetHashCode();
            if (Type.Length != 0) hash ^= Type.GetHashCode();
            if (AspectRatio != 0D) hash ^= Google.Protobuf.Collections.ProtobufEqualityComparers.BitwiseDoubleEqualityComparer.GetHashCode(AspectRatio);
            if (ImageUri.Length != 0) hash ^= ImageUri.GetHashCode();
            if (Url.Length != 0) hash ^= Url.GetHashCode();
            if (UseWebView.Length != 0) hash ^= UseWebView.GetHashCode();
            if (Title.Length != 0) hash ^= Title.GetHashCode();
            if (Description.Length != 0) hash ^= Description.GetHashCode();
            if (LinkText.Length != 0) hash ^= LinkText.GetHashCode();
            if (IsTest != false) hash ^= IsTest.GetHashCode();
            if (Priority != 0) hash ^= Priority.GetHashCode();
            if (_unknownFields != null) {
                hash ^= _unknownFields.GetHashCode();
            }
            return hash;
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        public override string ToString()
        {
            return Google.Protobuf.JsonFormatter.ToDiagnosticString(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        public void WriteTo(Google.Protobuf.CodedOutputStream output)
        {
            output.WriteRawMessage(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        void Google.Protobuf.IBufferMessage.InternalWriteTo(ref Google.Protobuf.WriteContext output)
        {
            // Fields are written in field-number order, each tag followed by its value. Tag 10 is
            // field 1, length-delimited. The bool and int64 tags use wire type 0, for example 16 =
            // 2 << 3 | 0.
            if (Id.Length != 0) {
                output.WriteRawTag(10);
                output.WriteString(Id);
            }
            if (IsViewed != false) {
                output.WriteRawTag(16);
                output.WriteBool(IsViewed);
            }
            if (IsRemoved != false) {
                output.WriteRawTag(24);
                output.WriteBool(IsRemoved);
            }
            if (Createdat != 0L) {
                output.WriteRawTag(32);
                output.WriteInt64(Createdat);
            }
            if (IsPinned != false) {
                output.WriteRawTag(40);
                output.WriteBool(IsPinned);
            }
            if (IsClicked != false) {
                output.WriteRawTag(48);
                output.WriteBool(IsClicked);
            }
            if (Expiresat != 0L) {
                output.WriteRawTag(56);
                output.WriteInt64(Expiresat);
            }
            // An empty map writes nothing; otherwise one tag-66 entry is written per pair. The map
            // sits between fields 7 and 9 so the output stays in number order.
            extras_.WriteTo(ref output, _map_extras_codec);
            if (IsDismissible != false) {
                output.WriteRawTag(72);
                output.WriteBool(IsDismissible);
            }
            if (Type.Length != 0) {
                output.WriteRawTag(82);
                output.WriteString(Type);
            }
            if (AspectRatio != 0D) {
                // 89 = 11 << 3 | 1, and wire type 1 is a fixed 8-byte value. This matches the 1 +
                // 8 that CalculateSize counts.
                output.WriteRawTag(89);
                output.WriteDouble(AspectRatio);
            }
            if (ImageUri.Length != 0) {
                output.WriteRawTag(98);
                output.WriteString(ImageUri);
            }
            if (Url.Length != 0) {
                output.WriteRawTag(106);
                output.WriteString(Url);
            }
            if (UseWebView.Length != 0) {
                output.WriteRawTag(114);
                output.WriteString(UseWebView);
            }
            if (Title.Length != 0) {
                output.WriteRawTag(122);
                output.WriteString(Title);
            }
            if (Description.Length != 0) {
                // Field 16 gives tag 16 << 3 | 2 = 130, which needs more than seven bits. It is
                // therefore written as two varint bytes, 130 then 1. Fields 16 to 19 all use
                // two-byte tags.
                output.WriteRawTag(130, 1);
                output.WriteString(Description);
            }
            if (LinkText.Length != 0) {
                output.WriteRawTag(138, 1);
                output.WriteString(LinkText);
            }
            if (IsTest != false) {
                // 144 = 18 << 3 | 0, again split across two varint bytes, so IsTest costs 2 tag
                // bytes + 1 value byte.
                output.WriteRawTag(144, 1);
                output.WriteBool(IsTest);
            }
            if (Priority != 0) {
                output.WriteRawTag(152, 1);
                output.WriteInt32(Priority);
            }
            if (_unknownFields != null) {
                _unknownFields.WriteTo(ref output);
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        public int CalculateSize()
        {
            // Mirrors InternalWriteTo field by field: one tag byte for fields 1 to 15 and two for
            // fields 16 to 19. Example: Id "abc" adds 1 + (1 length byte + 3) = 5, and IsViewed
            // true adds 1 + 1 = 2, for 7 in total.
            int size = 0;
            if (Id.Length != 0) {
                size += 1 + Google.Protobuf.CodedOutputStream.ComputeStringSize(Id);
            }
            if (IsViewed != false) {
                size += 1 + 1;
            }
            if (IsRemoved != false) {
                size += 1 + 1;
            }
            if (Createdat != 0L) {
                // ComputeInt64Size gives the varint length. Small positive values take one byte,
                // while negatives take 10 because they are sign-extended to 64 bits.
                size += 1 + Google.Protobuf.CodedOutputStream.ComputeInt64Size(Createdat);
            }
            if (IsPinned != false) {
                size += 1 + 1;
            }
            if (IsClicked != false) {
                size += 1 + 1;
            }
            if (Expiresat != 0L) {
                size += 1 + Google.Protobuf.CodedOutputStream.ComputeInt64Size(Expiresat);
            }
            size += extras_.CalculateSize(_map_extras_codec);
            if (IsDismissible != false) {
                size += 1 + 1;
            }
            if (Type.Length != 0) {
                size += 1 + Google.Protobuf.CodedOutputStream.ComputeStringSize(Type);
            }
            if (AspectRatio != 0D) {
                // A double is always a fixed 8 bytes, whatever its value.
                size += 1 + 8;
            }
            if (ImageUri.Length != 0) {
                size += 1 + Google.Protobuf.CodedOutputStream.ComputeStringSize(ImageUri);
            }
            if (Url.Length != 0) {
                size += 1 + Google.Protobuf.CodedOutputStream.ComputeStringSize(Url);
            }
            if (UseWebView.Length != 0) {
                size += 1 + Google.Protobuf.CodedOutputStream.ComputeStringSize(UseWebView);
            }
            if (Title.Length != 0) {
                size += 1 + Google.Protobuf.CodedOutputStream.ComputeStringSize(Title);
            }
            if (Description.Length != 0) {
                // The 2 here counts the two-byte tag 130, 1 used for field 16.
                size += 2 + Google.Protobuf.CodedOutputStream.ComputeStringSize(Description);
            }
            if (LinkText.Length != 0) {
                size += 2 + Google.Protobuf.CodedOutputStream.ComputeStringSize(LinkText);
            }
            if (IsTest != false) {
                size += 2 + 1;
            }
            if (Priority != 0) {
                size += 2 + Google.Protobuf.CodedOutputStream.ComputeInt32Size(Priority);
            }
            if (_unknownFields != null) {
                size += _unknownFields.CalculateSize();
            }
            return size;
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        public void MergeFrom(ContentCard other)
        {
            // A null source is ignored, the same as in the request's merge.
            if (other == null)
            {
                return;
            }
            // Only values that are set in other overwrite this card. A merge can therefore set
            // IsViewed to true but can never clear it back to false, empty a string or zero a
            // number.
            if (other.Id.Length != 0) {
                Id = other.Id;
            }
            if (other.IsViewed != false) {
                IsViewed = other.IsViewed;
            }
            if (other.IsRemoved != false) {
                IsRemoved = other.IsRemoved;
            }
            if (other.Createdat != 0L) {
                Createdat = other.Createdat;
            }
            if (other.IsPinned != false) {
                IsPinned = other.IsPinned;
            }
            if (other.IsClicked != false) {
                IsClicked = other.IsClicked;
            }
            if (other.Expiresat != 0L) {
                Expiresat = other.Expiresat;
            }
            // The other card's map entries are added into this card's map; the existing map is not
            // replaced.
            extras_.Add(other.extras_);
            if (other.IsDismissible != false) {
                IsDismissible = other.IsDismissible;
            }
            if (other.Type.Length != 0) {
                Type = other.Type;
            }
            if (other.AspectRatio != 0D) {
                AspectRatio = other.AspectRatio;
            }
            if (other.ImageUri.Length != 0) {
                ImageUri = other.ImageUri;
            }
            if (other.Url.Length != 0) {
                Url = other.Url;
            }
            if (other.UseWebView.Length != 0) {
                UseWebView = other.UseWebView;
            }
            if (other.Title.Length != 0) {
                Title = other.Title;
            }
            if (other.Description.Length != 0) {
                Description = other.Description;
            }
            if (other.LinkText.Length != 0) {
                LinkText = other.LinkText;
            }
            if (other.IsTest != false) {
                IsTest = other.IsTest;
            }
            if (other.Priority != 0) {
                Priority = other.Priority;
            }
            // Unknown fields from both cards are combined so neither side's unrecognized bytes are
            // lost.
            _unknownFields = Google.Protobuf.UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        public void MergeFrom(Google.Protobuf.CodedInputStream input)
        {
            // Parses into this existing card, so fields missing from the input keep their current
            // values.
            input.ReadRawMessage(this);
        }

        [global::System.Diagnostics.DebuggerNonUserCode]
        void Google.Protobuf.IBufferMessage.InternalMergeFrom(ref Google.Protobuf.ParseContext input)
        {
            uint tag;
            // The loop stops when ReadTag returns 0 at the end of input. Each known tag must match
            // the exact wire type written in InternalWriteTo.
            while ((tag = input.ReadTag()) != 0)
            {
                switch(tag) {
                    default:
                        // Unknown tags, including a known field number with another wire type, are
                        // kept instead of rejected.
                        _unknownFields = Google.Protobuf.UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
                        break;
                    case 10: {
                        // The string goes through the Id setter. If a field appears more than once
                        // in the input, the later value replaces the earlier one.
                        Id = input.ReadString();
                        break;
                    }
                    case 16: {
                        IsViewed = input.ReadBool();
                        break;
                    }
                    case 24: {
                        IsRemoved = input.ReadBool();
                        break;
                    }
                    case 32: {
                        Createdat = input.ReadInt64();
                        break;
                    }
                    case 40: {
                        IsPinned = input.ReadBool();
                        break;
                    }
                    case 48: {
                        IsClicked = input.ReadBool();
                        break;
                    }
                    case 56: {
                        Expiresat = input.ReadInt64();
                        break;
                    }
                    case 66: {
                        // Each tag-66 occurrence carries one entry and adds it into the map, so
                        // entries from separate occurrences accumulate.
                        extras_.AddEntriesFrom(ref input, _map_extras_codec);
                        break;
                    }
                    case 72: {
                        IsDismissible = input.ReadBool();
                        break;
                    }
                    case 82: {
                        Type = input.ReadString();
                        break;
                    }
                    case 89: {
                        // Reads the fixed 8 bytes that follow tag 89.
                        AspectRatio = input.ReadDouble();
                        break;
                    }
                    case 98: {
                        ImageUri = input.ReadString();
                        break;
                    }
                    case 106: {
                        Url = input.ReadString();
                        break;
                    }
                    case 114: {
                        UseWebView = input.ReadString();
                        break;
                    }
                    case 122: {
                        Title = input.ReadString();
                        break;
                    }
                    // ReadTag returns the decoded tag value, so the two wire bytes 130, 1 arrive
                    // here as the single number 130.
                    case 130: {
                        Description = input.ReadString();
                        break;
                    }
                    case 138: {
                        LinkText = input.ReadString();
                        break;
                    }
                    case 144: {
                        IsTest = input.ReadBool();
                        break;
                    }
                    case 152: {
                        // Reads the varint back into 32 bits. A negative value written as 10 bytes
                        // returns to its original int value.
                        Priority = input.ReadInt32();
                        break;
                    }
                }
            }
        }
    }
}
