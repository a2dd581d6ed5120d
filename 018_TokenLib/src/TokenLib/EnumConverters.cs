/*
 * Converts error, credential and plain enum values to and from a big-endian byte stream, so they
 * can cross the native boundary inside a buffer. Each converter exposes one shared INSTANCE and
 * three methods that must agree on layout: Read decodes, Write encodes, and AllocationSize
 * predicts how many bytes Write will produce. Variants that carry data are written as a 4-byte tag
 * (1, 2, 3...) followed by their fields in a fixed order, each field delegated to that field
 * type's own converter. Plain enums are written as a single 4-byte integer equal to the member's
 * numeric value plus one.
 */
using System;
using System.Collections.Concurrent;
using System.Runtime.InteropServices;
using System.Diagnostics.CodeAnalysis;





namespace TokenLib {
    /// <summary>
    /// Handles the three ClientCallbackException variants; it also implements
    /// CallStatusErrorHandler&lt;ClientCallbackException&gt;, so it can be passed wherever that
    /// handler interface is expected.
    /// </summary>
    internal class FfiConverterTypeClientCallbackException: FfiConverterRustBuffer<ClientCallbackException>, CallStatusErrorHandler<ClientCallbackException> {
        /// <summary>
        /// The converter keeps no instance state, so this single object serves every caller.
        /// </summary>
        public static FfiConverterTypeClientCallbackException INSTANCE = new FfiConverterTypeClientCallbackException();

        /// <summary>
        /// Reads the 4-byte tag first, then reads exactly the fields that variant carries, in the
        /// order Write emitted them.
        /// </summary>
        override public ClientCallbackException Read(BigEndianStream stream) {
            var value = stream.ReadInt();
            switch (value) {
                case 1: return new ClientCallbackException.Network(
                    FfiConverterString.INSTANCE.Read(stream)
                    );
                // C# evaluates arguments left to right, so the first string on the stream is
                // passed first; Write emits storageId before reason, so a round trip holds only if
                // the constructor takes them in that order.
                case 2: return new ClientCallbackException.Storage(
                    FfiConverterString.INSTANCE.Read(stream),
                    FfiConverterString.INSTANCE.Read(stream)
                    );
                case 3: return new ClientCallbackException.UnexpectedException(
                    FfiConverterString.INSTANCE.Read(stream)
                    );
                // A tag such as 0 or 4 throws here, after the tag's 4 bytes have already been
                // consumed from the stream.
                default: throw new InternalException(String.Format("invalid error value '{0}' in FfiConverterTypeClientCallbackException.Read()", value));
            }
        }

        /// <summary>
        /// Adds 4 bytes for the tag to the sizes of the carried strings, e.g. Storage is 4 +
        /// size(storageId) + size(reason); this must match exactly what Write produces.
        /// </summary>
        public override int AllocationSize(ClientCallbackException value) {
            // A null value matches none of the type patterns and falls to the discard arm, so it
            // throws InternalException.
            return value switch {
                ClientCallbackException.Network variantValue => 4
                + FfiConverterString.INSTANCE.AllocationSize(variantValue.reason),
                ClientCallbackException.Storage variantValue => 4
                + FfiConverterString.INSTANCE.AllocationSize(variantValue.storageId)
                + FfiConverterString.INSTANCE.AllocationSize(variantValue.reason),
                ClientCallbackException.UnexpectedException variantValue => 4
                + FfiConverterString.INSTANCE.AllocationSize(variantValue.reason),
                _ => throw new InternalException(String.Format("invalid error value '{0}' in FfiConverterTypeClientCallbackException.AllocationSize()", value))
            };
        }

        /// <summary>
        /// The tag written for each variant must be the same number that Read maps back to that
        /// variant: Network 1, Storage 2, UnexpectedException 3.
        /// </summary>
        public override void Write(ClientCallbackException value, BigEndianStream stream) {
            switch (value) {
                case ClientCallbackException.Network variantValue: {
                    stream.WriteInt(1);
                    FfiConverterString.INSTANCE.Write(
                        variantValue.reason, stream);
                    return;
                }
                case ClientCallbackException.Storage variantValue: {
                    // Fields follow the tag in the same order Read consumes them and
                    // AllocationSize counts them.
                    stream.WriteInt(2);
                    FfiConverterString.INSTANCE.Write(
                        variantValue.storageId, stream);
                    FfiConverterString.INSTANCE.Write(
                        variantValue.reason, stream);
                    return;
                }
                case ClientCallbackException.UnexpectedException variantValue: {
                    stream.WriteInt(3);
                    FfiConverterString.INSTANCE.Write(
                        variantValue.reason, stream);
                    return;
                }
                // Reached for null or for any subclass that is not one of the three handled
                // variants.
                default: throw new InternalException(String.Format("invalid error value '{0}' in FfiConverterTypeClientCallbackException.Write()", value));
            }

        }
    }










    /// <summary>
    /// Handles Credentials, a two-variant value: tag 1 carries OAuth arguments and tag 2 carries a
    /// bearer token string.
    /// </summary>
    internal class FfiConverterTypeCredentials: FfiConverterRustBuffer<Credentials>{
        /// <summary>
        /// The field is typed as the base converter, so callers reach only the members declared on
        /// FfiConverterRustBuffer&lt;Credentials&gt;.
        /// </summary>
        public static FfiConverterRustBuffer<Credentials> INSTANCE = new FfiConverterTypeCredentials();

        /// <summary>
        /// The OAuth payload is decoded by FfiConverterTypeOAuthArgs, so its layout follows
        /// whatever that converter reads.
        /// </summary>
        public override Credentials Read(BigEndianStream stream) {
            var value = stream.ReadInt();
            switch (value) {
                case 1: return new Credentials.Oauth(
                    FfiConverterTypeOAuthArgs.INSTANCE.Read(stream)
                    );
                case 2: return new Credentials.Bearer(
                    FfiConverterString.INSTANCE.Read(stream)
                    );
                // Any tag other than 1 or 2 is rejected, and the message reports the raw tag
                // value.
                default: throw new InternalException(String.Format("invalid enum value '{0}' in FfiConverterTypeCredentials.Read()", value));
            }
        }

        /// <summary>
        /// For example, a bearer token takes 4 tag bytes plus whatever the string converter reports
        /// for the token.
        /// </summary>
        public override int AllocationSize(Credentials value) {
            return value switch {
                Credentials.Oauth variantValue => 4
                + FfiConverterTypeOAuthArgs.INSTANCE.AllocationSize(variantValue.oauthCredentials),
                Credentials.Bearer variantValue => 4
                + FfiConverterString.INSTANCE.AllocationSize(variantValue.bearerToken),
                _ => throw new InternalException(String.Format("invalid enum value '{0}' in FfiConverterTypeCredentials.AllocationSize()", value))
            };
        }

        /// <summary>
        /// Writes tag 1 for Oauth and tag 2 for Bearer, matching Read, then delegates the single
        /// payload field.
        /// </summary>
        public override void Write(Credentials value, BigEndianStream stream) {
            switch (value) {
                case Credentials.Oauth variantValue: {
                    stream.WriteInt(1);
                    FfiConverterTypeOAuthArgs.INSTANCE.Write(
                        variantValue.oauthCredentials, stream);
                    return;
                }
                case Credentials.Bearer variantValue: {
                    stream.WriteInt(2);
                    FfiConverterString.INSTANCE.Write(
                        variantValue.bearerToken, stream);
                    return;
                }
                // A null Credentials or an unknown subclass ends here with InternalException.
                default: throw new InternalException(String.Format("invalid enum value '{0}' in FfiConverterTypeCredentials.Write()", value));
            }

        }
    }




    /// <summary>
    /// Encodes DipHealthStatus, a plain enum, as one 4-byte integer with no payload.
    /// </summary>
    internal class FfiConverterTypeDIPHealthStatus: FfiConverterRustBuffer<DipHealthStatus> {
        public static FfiConverterTypeDIPHealthStatus INSTANCE = new FfiConverterTypeDIPHealthStatus();

        public override DipHealthStatus Read(BigEndianStream stream) {
            // The wire value is one-based, so subtracting 1 recovers the member's number: wire 1
            // gives 0 and wire 3 gives 2.
            var value = stream.ReadInt() - 1;
            // Enum.IsDefined accepts the number only if some member of the enum has that exact
            // value, so a wire 0 (giving -1) or an out-of-range value is rejected unless the enum
            // defines it.
            if (Enum.IsDefined(typeof(DipHealthStatus), value)) {
                return (DipHealthStatus)value;
            } else {
                // The message shows the already shifted value, so a wire 0 is reported as -1.
                throw new InternalException(String.Format("invalid enum value '{0}' in FfiConverterTypeDIPHealthStatus.Read()", value));
            }
        }

        public override int AllocationSize(DipHealthStatus value) {
            // Every plain enum occupies exactly the 4-byte integer, whatever the member.
            return 4;
        }

        public override void Write(DipHealthStatus value, BigEndianStream stream) {
            // Adds 1 to reverse Read's subtraction, e.g. a member with value 0 is written as 1.
            stream.WriteInt((int)value + 1);
        }
    }


    /// <summary>
    /// Environment uses the same one-based 4-byte layout as the other plain enums.
    /// </summary>
    internal class FfiConverterTypeEnvironment: FfiConverterRustBuffer<Environment> {
        public static FfiConverterTypeEnvironment INSTANCE = new FfiConverterTypeEnvironment();

        public override Environment Read(BigEndianStream stream) {
            // Wire 1 maps to the member whose value is 0, wire 2 to the member whose value is 1,
            // and so on.
            var value = stream.ReadInt() - 1;
            if (Enum.IsDefined(typeof(Environment), value)) {
                return (Environment)value;
            } else {
                throw new InternalException(String.Format("invalid enum value '{0}' in FfiConverterTypeEnvironment.Read()", value));
            }
        }

        public override int AllocationSize(Environment value) {
            return 4;
        }

        public override void Write(Environment value, BigEndianStream stream) {
            // The written integer is the member's underlying value plus one, the inverse of Read.
            stream.WriteInt((int)value + 1);
        }
    }


    /// <summary>
    /// IpVersion is encoded as one 4-byte integer holding its numeric value plus one.
    /// </summary>
    internal class FfiConverterTypeIPVersion: FfiConverterRustBuffer<IpVersion> {
        public static FfiConverterTypeIPVersion INSTANCE = new FfiConverterTypeIPVersion();

        public override IpVersion Read(BigEndianStream stream) {
            // Values with no matching IpVersion member after the shift raise InternalException
            // below.
            var value = stream.ReadInt() - 1;
            if (Enum.IsDefined(typeof(IpVersion), value)) {
                return (IpVersion)value;
            } else {
                throw new InternalException(String.Format("invalid enum value '{0}' in FfiConverterTypeIPVersion.Read()", value));
            }
        }

        public override int AllocationSize(IpVersion value) {
            return 4;
        }

        public override void Write(IpVersion value, BigEndianStream stream) {
            stream.WriteInt((int)value + 1);
        }
    }


    /// <summary>
    /// ItemType follows the shared plain-enum layout: one 4-byte integer, offset by one.
    /// </summary>
    internal class FfiConverterTypeItemType: FfiConverterRustBuffer<ItemType> {
        public static FfiConverterTypeItemType INSTANCE = new FfiConverterTypeItemType();

        public override ItemType Read(BigEndianStream stream) {
            // Subtracting 1 undoes the offset applied by Write.
            var value = stream.ReadInt() - 1;
            if (Enum.IsDefined(typeof(ItemType), value)) {
                return (ItemType)value;
            } else {
                throw new InternalException(String.Format("invalid enum value '{0}' in FfiConverterTypeItemType.Read()", value));
            }
        }

        public override int AllocationSize(ItemType value) {
            return 4;
        }

        public override void Write(ItemType value, BigEndianStream stream) {
            stream.WriteInt((int)value + 1);
        }
    }


    /// <summary>
    /// LibState is carried as a single one-based 4-byte integer.
    /// </summary>
    internal class FfiConverterTypeLibState: FfiConverterRustBuffer<LibState> {
        public static FfiConverterTypeLibState INSTANCE = new FfiConverterTypeLibState();

        public override LibState Read(BigEndianStream stream) {
            // For example, wire 2 yields the LibState member whose value is 1, if one is defined.
            var value = stream.ReadInt() - 1;
            if (Enum.IsDefined(typeof(LibState), value)) {
                return (LibState)value;
            } else {
                throw new InternalException(String.Format("invalid enum value '{0}' in FfiConverterTypeLibState.Read()", value));
            }
        }

        public override int AllocationSize(LibState value) {
            return 4;
        }

        public override void Write(LibState value, BigEndianStream stream) {
            stream.WriteInt((int)value + 1);
        }
    }


    /// <summary>
    /// Method is encoded as its numeric value plus one in 4 bytes.
    /// </summary>
    internal class FfiConverterTypeMethod: FfiConverterRustBuffer<Method> {
        public static FfiConverterTypeMethod INSTANCE = new FfiConverterTypeMethod();

        public override Method Read(BigEndianStream stream) {
            // The shifted value is checked against Method's defined members before the cast.
            var value = stream.ReadInt() - 1;
            if (Enum.IsDefined(typeof(Method), value)) {
                return (Method)value;
            } else {
                throw new InternalException(String.Format("invalid enum value '{0}' in FfiConverterTypeMethod.Read()", value));
            }
        }

        public override int AllocationSize(Method value) {
            return 4;
        }

        public override void Write(Method value, BigEndianStream stream) {
            stream.WriteInt((int)value + 1);
        }
    }


    /// <summary>
    /// ProtocolTransport uses the one-based 4-byte encoding shared by the plain enums here.
    /// </summary>
    internal class FfiConverterTypeProtocolTransport: FfiConverterRustBuffer<ProtocolTransport> {
        public static FfiConverterTypeProtocolTransport INSTANCE = new FfiConverterTypeProtocolTransport();

        public override ProtocolTransport Read(BigEndianStream stream) {
            // Wire 1 maps to the member with value 0; unmatched values throw.
            var value = stream.ReadInt() - 1;
            if (Enum.IsDefined(typeof(ProtocolTransport), value)) {
                return (ProtocolTransport)value;
            } else {
                throw new InternalException(String.Format("invalid enum value '{0}' in FfiConverterTypeProtocolTransport.Read()", value));
            }
        }

        public override int AllocationSize(ProtocolTransport value) {
            return 4;
        }

        public override void Write(ProtocolTransport value, BigEndianStream stream) {
            stream.WriteInt((int)value + 1);
        }
    }


    /// <summary>
    /// SubscriptionStatus is carried as a single 4-byte integer equal to its numeric value plus
    /// one.
    /// </summary>
    internal class FfiConverterTypeSubscriptionStatus: FfiConverterRustBuffer<SubscriptionStatus> {
        public static FfiConverterTypeSubscriptionStatus INSTANCE = new FfiConverterTypeSubscriptionStatus();

        public override SubscriptionStatus Read(BigEndianStream stream) {
            // The value is validated after the shift, so the error message below shows the shifted
            // number, not the raw wire value.
            var value = stream.ReadInt() - 1;
            if (Enum.IsDefined(typeof(SubscriptionStatus), value)) {
                return (SubscriptionStatus)value;
            } else {
                throw new InternalException(String.Format("invalid enum value '{0}' in FfiConverterTypeSubscriptionStatus.Read()", value));
            }
        }

        public override int AllocationSize(SubscriptionStatus value) {
            return 4;
        }

        public override void Write(SubscriptionStatus value, BigEndianStream stream) {
            // Read subtracts the same 1, so Read applied to this output returns the original
            // member.
            stream.WriteInt((int)value + 1);
        }
    }
}
