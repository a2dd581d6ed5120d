/*
 * Converts several record types to and from a big-endian byte stream, one converter class per
 * record. Read builds a record by pulling its fields from the stream in a fixed order,
 * AllocationSize sums the per-field sizes, and Write emits the fields in that same order. Each
 * converter hands its fields to shared per-type converters for strings, 32-bit unsigned integers,
 * booleans and sequences, all reached through their static INSTANCE field. The three methods of a
 * class must list the same fields in the same order, or a value written and read back lands in the
 * wrong fields.
 */
using System;
using RustBuffer = TokenLib.RustBuffer;

namespace TokenLib {
#pragma warning disable 8625


/// <summary>
/// Handles a location item laid out as five strings followed by two 32-bit unsigned integers.
/// </summary>
internal class FfiConverterTypeDTSDIPLocationsItem : FfiConverterRustBuffer<DtsdipLocationsItem> {
    /// <summary>
    /// A single shared instance; other converters, such as the sequence converter used by the
    /// locations response, reach it through this field.
    /// </summary>
    public static FfiConverterTypeDTSDIPLocationsItem INSTANCE = new FfiConverterTypeDTSDIPLocationsItem();
    /// <summary>
    /// C# evaluates named arguments in the order they are written, not the constructor's parameter
    /// order, so the stream is consumed id, country, continent, region, name, availableIps,
    /// totalIps, matching Write.
    /// </summary>
    public override DtsdipLocationsItem Read(BigEndianStream stream) {
        return new DtsdipLocationsItem(
            id: FfiConverterString.INSTANCE.Read(stream),
            country: FfiConverterString.INSTANCE.Read(stream),
            continent: FfiConverterString.INSTANCE.Read(stream),
            region: FfiConverterString.INSTANCE.Read(stream),
            name: FfiConverterString.INSTANCE.Read(stream),
            availableIps: FfiConverterUInt32.INSTANCE.Read(stream),
            totalIps: FfiConverterUInt32.INSTANCE.Read(stream)
        );
    }

    /// <summary>
    /// The total is the sum of each field converter's own size, so a variable-length string field
    /// changes the result with its contents.
    /// </summary>
    public override int AllocationSize(DtsdipLocationsItem value) {
        return 
            FfiConverterString.INSTANCE.AllocationSize(value.id) +
            FfiConverterString.INSTANCE.AllocationSize(value.country) +
            FfiConverterString.INSTANCE.AllocationSize(value.continent) +
            FfiConverterString.INSTANCE.AllocationSize(value.region) +
            FfiConverterString.INSTANCE.AllocationSize(value.name) +
            FfiConverterUInt32.INSTANCE.AllocationSize(value.availableIps) +
            FfiConverterUInt32.INSTANCE.AllocationSize(value.totalIps);
    }

    /// <summary>
    /// Field order here is the wire layout and must stay identical to Read's.
    /// </summary>
    public override void Write(DtsdipLocationsItem value, BigEndianStream stream) {
            FfiConverterString.INSTANCE.Write(value.id, stream);
            FfiConverterString.INSTANCE.Write(value.country, stream);
            FfiConverterString.INSTANCE.Write(value.continent, stream);
            FfiConverterString.INSTANCE.Write(value.region, stream);
            FfiConverterString.INSTANCE.Write(value.name, stream);
            // Both counts share a type, so swapping these two lines would not fail; the values
            // would silently trade places on the other side.
            FfiConverterUInt32.INSTANCE.Write(value.availableIps, stream);
            FfiConverterUInt32.INSTANCE.Write(value.totalIps, stream);
        
    }
}


/// <summary>
/// Wraps one list of location items, so its whole layout, size and order come from the sequence
/// converter.
/// </summary>
internal class FfiConverterTypeDTSDIPLocationsResponse: FfiConverterRustBuffer<DtsdipLocationsResponse> {
    public static FfiConverterTypeDTSDIPLocationsResponse INSTANCE = new FfiConverterTypeDTSDIPLocationsResponse();
    public override DtsdipLocationsResponse Read(BigEndianStream stream) {
        return new DtsdipLocationsResponse(
            locations: FfiConverterSequenceTypeDTSDIPLocationsItem.INSTANCE.Read(stream)
        );
    }

    /// <summary>
    /// With one field, the record's size is exactly the sequence's size.
    /// </summary>
    public override int AllocationSize(DtsdipLocationsResponse value) {
        return 
            FfiConverterSequenceTypeDTSDIPLocationsItem.INSTANCE.AllocationSize(value.locations);
    }

    public override void Write(DtsdipLocationsResponse value, BigEndianStream stream) {
            FfiConverterSequenceTypeDTSDIPLocationsItem.INSTANCE.Write(value.locations, stream);
        
    }
}


/// <summary>
/// Same single-field pattern as the locations response, holding a list of lightway configurations.
/// </summary>
internal class FfiConverterTypeDTSGetProtocolConfigurationsResponse: FfiConverterRustBuffer<DtsGetProtocolConfigurationsResponse> {
    public static FfiConverterTypeDTSGetProtocolConfigurationsResponse INSTANCE = new FfiConverterTypeDTSGetProtocolConfigurationsResponse();
    public override DtsGetProtocolConfigurationsResponse Read(BigEndianStream stream) {
        return new DtsGetProtocolConfigurationsResponse(
            lightway: FfiConverterSequenceTypeLightwayConfiguration.INSTANCE.Read(stream)
        );
    }

    public override int AllocationSize(DtsGetProtocolConfigurationsResponse value) {
        return 
            FfiConverterSequenceTypeLightwayConfiguration.INSTANCE.AllocationSize(value.lightway);
    }

    public override void Write(DtsGetProtocolConfigurationsResponse value, BigEndianStream stream) {
            FfiConverterSequenceTypeLightwayConfiguration.INSTANCE.Write(value.lightway, stream);
        
    }
}


/// <summary>
/// Decimal here resolves to a record inside TokenLib, not System.Decimal: name lookup within the
/// namespace finds it first, and its constructor takes unscaledValue and scale.
/// </summary>
internal class FfiConverterTypeDecimal: FfiConverterRustBuffer<Decimal> {
    public static FfiConverterTypeDecimal INSTANCE = new FfiConverterTypeDecimal();
    /// <summary>
    /// The number travels as a string of unscaled digits followed by a 32-bit unsigned scale; the
    /// string must be read before the scale.
    /// </summary>
    public override Decimal Read(BigEndianStream stream) {
        return new Decimal(
            unscaledValue: FfiConverterString.INSTANCE.Read(stream),
            scale: FfiConverterUInt32.INSTANCE.Read(stream)
        );
    }

    public override int AllocationSize(Decimal value) {
        return 
            FfiConverterString.INSTANCE.AllocationSize(value.unscaledValue) +
            FfiConverterUInt32.INSTANCE.AllocationSize(value.scale);
    }

    /// <summary>
    /// Writes the string then the scale, mirroring Read.
    /// </summary>
    public override void Write(Decimal value, BigEndianStream stream) {
            FfiConverterString.INSTANCE.Write(value.unscaledValue, stream);
            FfiConverterUInt32.INSTANCE.Write(value.scale, stream);
        
    }
}


/// <summary>
/// Lays out three 32-bit unsigned counts, then a string, then a boolean.
/// </summary>
internal class FfiConverterTypeDipStatus: FfiConverterRustBuffer<DipStatus> {
    public static FfiConverterTypeDipStatus INSTANCE = new FfiConverterTypeDipStatus();
    /// <summary>
    /// A reader that changes any count's position would shift the string and boolean reads onto the
    /// wrong bytes.
    /// </summary>
    public override DipStatus Read(BigEndianStream stream) {
        return new DipStatus(
            totalLicenses: FfiConverterUInt32.INSTANCE.Read(stream),
            licensesAssigned: FfiConverterUInt32.INSTANCE.Read(stream),
            unlockedLicenses: FfiConverterUInt32.INSTANCE.Read(stream),
            backupPassword: FfiConverterString.INSTANCE.Read(stream),
            pendingDipAssignment: FfiConverterBoolean.INSTANCE.Read(stream)
        );
    }

    /// <summary>
    /// Three fixed-width counts plus the string's variable size plus the boolean's size.
    /// </summary>
    public override int AllocationSize(DipStatus value) {
        return 
            FfiConverterUInt32.INSTANCE.AllocationSize(value.totalLicenses) +
            FfiConverterUInt32.INSTANCE.AllocationSize(value.licensesAssigned) +
            FfiConverterUInt32.INSTANCE.AllocationSize(value.unlockedLicenses) +
            FfiConverterString.INSTANCE.AllocationSize(value.backupPassword) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.pendingDipAssignment);
    }

    /// <summary>
    /// Must write the fields in the exact order Read consumes them.
    /// </summary>
    public override void Write(DipStatus value, BigEndianStream stream) {
            FfiConverterUInt32.INSTANCE.Write(value.totalLicenses, stream);
            FfiConverterUInt32.INSTANCE.Write(value.licensesAssigned, stream);
            FfiConverterUInt32.INSTANCE.Write(value.unlockedLicenses, stream);
            FfiConverterString.INSTANCE.Write(value.backupPassword, stream);
            FfiConverterBoolean.INSTANCE.Write(value.pendingDipAssignment, stream);
        
    }
}


/// <summary>
/// Serializes a header as two strings, key then val.
/// </summary>
internal class FfiConverterTypeHttpHeader: FfiConverterRustBuffer<HttpHeader> {
    public static FfiConverterTypeHttpHeader INSTANCE = new FfiConverterTypeHttpHeader();
    public override HttpHeader Read(BigEndianStream stream) {
        return new HttpHeader(
            key: FfiConverterString.INSTANCE.Read(stream),
            val: FfiConverterString.INSTANCE.Read(stream)
        );
    }

    public override int AllocationSize(HttpHeader value) {
        return 
            FfiConverterString.INSTANCE.AllocationSize(value.key) +
            FfiConverterString.INSTANCE.AllocationSize(value.val);
    }

    /// <summary>
    /// Key first, then val; reversing either side alone would swap them on decode.
    /// </summary>
    public override void Write(HttpHeader value, BigEndianStream stream) {
            FfiConverterString.INSTANCE.Write(value.key, stream);
            FfiConverterString.INSTANCE.Write(value.val, stream);
        
    }
}
#pragma warning restore 8625
}
