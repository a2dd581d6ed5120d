/*
 * Defines five immutable records that carry data across a foreign-function boundary, each paired
 * with a converter that turns it into bytes in a big-endian stream and back. Every converter's
 * Read, AllocationSize and Write visit the record's fields in the same fixed order, handing each
 * field to the string, unsigned 32-bit, boolean or sequence converter for its type. A caller sizes
 * a buffer with AllocationSize and fills it with Write, and Read consumes that same layout back
 * into a record. The two response records each hold one list, which is handled by a sequence
 * converter.
 */
using System;
using System.Collections.Generic;

namespace uniffi.kp_token_lib {
    /// <summary>
    /// Properties are init-only, so a value is fixed once the constructor or an object initializer
    /// sets it, and a changed copy is made with a with-expression.
    /// </summary>
    public record DtsdipLocationsItem {
        public string id { get; init; }
        public string country { get; init; }
        public string continent { get; init; }
        public string region { get; init; }
        public string name { get; init; }
        public uint availableIps { get; init; }
        public uint totalIps { get; init; }
        public DtsdipLocationsItem(string id, string country, string continent, string region, string name, uint availableIps, uint totalIps) {
            this.id = id;
            this.country = country;
            this.continent = continent;
            this.region = region;
            this.name = name;
            this.availableIps = availableIps;
            this.totalIps = totalIps;
        }
    }
    /// <summary>
    /// The static INSTANCE is the shared converter that other converters call. Its field order is
    /// the wire layout, so reordering a line in Read, AllocationSize or Write misaligns every field
    /// that follows.
    /// </summary>
    class FfiConverterTypeDTSDIPLocationsItem : FfiConverterRustBuffer<DtsdipLocationsItem> {
        public static FfiConverterTypeDTSDIPLocationsItem INSTANCE = new FfiConverterTypeDTSDIPLocationsItem();

        /// <summary>
        /// Constructor arguments are evaluated left to right, so the stream is consumed as id,
        /// country, continent, region and name, then availableIps and totalIps. Swapping two string
        /// lines would quietly put country into id without any error.
        /// </summary>
        override public DtsdipLocationsItem Read(BigEndianStream stream) {
            return new DtsdipLocationsItem(
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterUInt32.INSTANCE.Read(stream),
                FfiConverterUInt32.INSTANCE.Read(stream)
            );
        }

        /// <summary>
        /// The total is the sum of each field's encoded size as its converter reports it, so it
        /// grows with the five string lengths. It must match what Write emits, or the reserved
        /// buffer will not fit the written bytes.
        /// </summary>
        override public int AllocationSize(DtsdipLocationsItem value) {
            return FfiConverterString.INSTANCE.AllocationSize(value.id) +
                FfiConverterString.INSTANCE.AllocationSize(value.country) +
                FfiConverterString.INSTANCE.AllocationSize(value.continent) +
                FfiConverterString.INSTANCE.AllocationSize(value.region) +
                FfiConverterString.INSTANCE.AllocationSize(value.name) +
                FfiConverterUInt32.INSTANCE.AllocationSize(value.availableIps) +
                FfiConverterUInt32.INSTANCE.AllocationSize(value.totalIps);
        }

        /// <summary>
        /// Writes in exactly the order Read consumes.
        /// </summary>
        override public void Write(DtsdipLocationsItem value, BigEndianStream stream) {
            FfiConverterString.INSTANCE.Write(value.id, stream);
            FfiConverterString.INSTANCE.Write(value.country, stream);
            FfiConverterString.INSTANCE.Write(value.continent, stream);
            FfiConverterString.INSTANCE.Write(value.region, stream);
            FfiConverterString.INSTANCE.Write(value.name, stream);
            FfiConverterUInt32.INSTANCE.Write(value.availableIps, stream);
            FfiConverterUInt32.INSTANCE.Write(value.totalIps, stream);
        }
    }

    /// <summary>
    /// The record stores a reference to the list it is given. Mutating that list after construction
    /// changes the record's contents even though the property is init-only.
    /// </summary>
    public record DtsdipLocationsResponse {
        public List<DtsdipLocationsItem> locations { get; init; }
        public DtsdipLocationsResponse(List<DtsdipLocationsItem> locations) {
            this.locations = locations;
        }
    }
    /// <summary>
    /// The response is encoded as nothing but its one list, so its bytes are identical to those of
    /// a bare sequence of location items.
    /// </summary>
    class FfiConverterTypeDTSDIPLocationsResponse : FfiConverterRustBuffer<DtsdipLocationsResponse> {
        public static FfiConverterTypeDTSDIPLocationsResponse INSTANCE = new FfiConverterTypeDTSDIPLocationsResponse();

        override public DtsdipLocationsResponse Read(BigEndianStream stream) {
            return new DtsdipLocationsResponse(
                FfiConverterSequenceTypeDTSDIPLocationsItem.INSTANCE.Read(stream)
            );
        }

        override public int AllocationSize(DtsdipLocationsResponse value) {
            return FfiConverterSequenceTypeDTSDIPLocationsItem.INSTANCE.AllocationSize(value.locations);
        }

        override public void Write(DtsdipLocationsResponse value, BigEndianStream stream) {
            FfiConverterSequenceTypeDTSDIPLocationsItem.INSTANCE.Write(value.locations, stream);
        }
    }

    /// <summary>
    /// Same shape as the locations response, but it holds a list of LightwayConfiguration values.
    /// </summary>
    public record DtsGetProtocolConfigurationsResponse {
        public List<LightwayConfiguration> lightway { get; init; }
        public DtsGetProtocolConfigurationsResponse(List<LightwayConfiguration> lightway) {
            this.lightway = lightway;
        }
    }
    /// <summary>
    /// Delegates all three operations to the LightwayConfiguration sequence converter, adding no
    /// bytes of its own.
    /// </summary>
    class FfiConverterTypeDTSGetProtocolConfigurationsResponse : FfiConverterRustBuffer<DtsGetProtocolConfigurationsResponse> {
        public static FfiConverterTypeDTSGetProtocolConfigurationsResponse INSTANCE = new FfiConverterTypeDTSGetProtocolConfigurationsResponse();

        override public DtsGetProtocolConfigurationsResponse Read(BigEndianStream stream) {
            return new DtsGetProtocolConfigurationsResponse(
                FfiConverterSequenceTypeLightwayConfiguration.INSTANCE.Read(stream)
            );
        }

        override public int AllocationSize(DtsGetProtocolConfigurationsResponse value) {
            return FfiConverterSequenceTypeLightwayConfiguration.INSTANCE.AllocationSize(value.lightway);
        }

        override public void Write(DtsGetProtocolConfigurationsResponse value, BigEndianStream stream) {
            FfiConverterSequenceTypeLightwayConfiguration.INSTANCE.Write(value.lightway, stream);
        }
    }

    /// <summary>
    /// Inside this namespace the name Decimal refers to this record, not System.Decimal. Use the
    /// decimal keyword or System.Decimal where the built-in type is meant. The digits travel as
    /// text with a separate unsigned scale, and nothing here parses or checks that string.
    /// </summary>
    public record Decimal {
        public string unscaledValue { get; init; }
        public uint scale { get; init; }
        public Decimal(string unscaledValue, uint scale) {
            this.unscaledValue = unscaledValue;
            this.scale = scale;
        }
    }
    class FfiConverterTypeDecimal : FfiConverterRustBuffer<Decimal> {
        public static FfiConverterTypeDecimal INSTANCE = new FfiConverterTypeDecimal();

        /// <summary>
        /// Reads the string first and then the scale, matching the order in Write below.
        /// </summary>
        override public Decimal Read(BigEndianStream stream) {
            return new Decimal(
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterUInt32.INSTANCE.Read(stream)
            );
        }

        /// <summary>
        /// The size is the string's encoded size plus the scale's, so it varies only with the
        /// length of unscaledValue.
        /// </summary>
        override public int AllocationSize(Decimal value) {
            return FfiConverterString.INSTANCE.AllocationSize(value.unscaledValue) +
                FfiConverterUInt32.INSTANCE.AllocationSize(value.scale);
        }

        override public void Write(Decimal value, BigEndianStream stream) {
            FfiConverterString.INSTANCE.Write(value.unscaledValue, stream);
            FfiConverterUInt32.INSTANCE.Write(value.scale, stream);
        }
    }

    /// <summary>
    /// The compiler-generated equality compares all five properties, including backupPassword, and
    /// the generated ToString prints every public property, backupPassword among them.
    /// </summary>
    public record DipStatus {
        public uint totalLicenses { get; init; }
        public uint licensesAssigned { get; init; }
        public uint unlockedLicenses { get; init; }
        public string backupPassword { get; init; }
        public bool pendingDipAssignment { get; init; }
        public DipStatus(uint totalLicenses, uint licensesAssigned, uint unlockedLicenses, string backupPassword, bool pendingDipAssignment) {
            this.totalLicenses = totalLicenses;
            this.licensesAssigned = licensesAssigned;
            this.unlockedLicenses = unlockedLicenses;
            this.backupPassword = backupPassword;
            this.pendingDipAssignment = pendingDipAssignment;
        }
    }
    class FfiConverterTypeDipStatus : FfiConverterRustBuffer<DipStatus> {
        public static FfiConverterTypeDipStatus INSTANCE = new FfiConverterTypeDipStatus();

        /// <summary>
        /// Reads the three counts in declaration order, then the string, then the flag. The boolean
        /// follows the variable-length string, so its position depends on the string's encoded
        /// length.
        /// </summary>
        override public DipStatus Read(BigEndianStream stream) {
            return new DipStatus(
                FfiConverterUInt32.INSTANCE.Read(stream),
                FfiConverterUInt32.INSTANCE.Read(stream),
                FfiConverterUInt32.INSTANCE.Read(stream),
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterBoolean.INSTANCE.Read(stream)
            );
        }

        /// <summary>
        /// Only backupPassword varies in size. The three counts and the flag add whatever fixed
        /// size their converters report.
        /// </summary>
        override public int AllocationSize(DipStatus value) {
            return FfiConverterUInt32.INSTANCE.AllocationSize(value.totalLicenses) +
                FfiConverterUInt32.INSTANCE.AllocationSize(value.licensesAssigned) +
                FfiConverterUInt32.INSTANCE.AllocationSize(value.unlockedLicenses) +
                FfiConverterString.INSTANCE.AllocationSize(value.backupPassword) +
                FfiConverterBoolean.INSTANCE.AllocationSize(value.pendingDipAssignment);
        }

        /// <summary>
        /// Mirrors Read field for field. Adding a property means adding it at the same position in
        /// all three methods.
        /// </summary>
        override public void Write(DipStatus value, BigEndianStream stream) {
            FfiConverterUInt32.INSTANCE.Write(value.totalLicenses, stream);
            FfiConverterUInt32.INSTANCE.Write(value.licensesAssigned, stream);
            FfiConverterUInt32.INSTANCE.Write(value.unlockedLicenses, stream);
            FfiConverterString.INSTANCE.Write(value.backupPassword, stream);
            FfiConverterBoolean.INSTANCE.Write(value.pendingDipAssignment, stream);
        }
    }
}
