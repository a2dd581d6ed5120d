/*
 * Holds an HTTP-style reply: a 16-bit status code, a list of headers and a raw body. Equality,
 * hashing and copying treat the list and the array as references, not contents. Two responses are
 * equal only when they share the very same list and array instances. The constructor stores the
 * caller's list and array without copying them, so later changes the caller makes show through
 * this record.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Text;
using Serialization;
using Axiom;
namespace TokenLib {
public record Response
: IEquatable<Response>
{
    /// <summary>
    /// A ushort limits status codes to 0–65535.
    /// </summary>
    private readonly ushort m_statusCode__;
    private readonly List<HttpHeader> m_headers__;
    private readonly byte[] m_body__;

    public Response(
      ushort statusCode,
      List<HttpHeader> headers,
      byte[] body
    )
    {
        this.statusCode = statusCode;
        this.headers = headers;
        this.body = body;
    }
    protected virtual Type EqualityContract
    {
        get
        {
            return typeof(Response);
        }
    }
    public ushort statusCode {
        get { return m_statusCode__; }
        init { m_statusCode__ = value; }
    }

    public List<HttpHeader> headers {
        get { return m_headers__; }
        init { m_headers__ = value; }
    }

    public byte[] body {
        get { return m_body__; }
        init { m_body__ = value; }
    }

    public override string ToString()
    {
        StringBuilder stringBuilder = new StringBuilder();
        stringBuilder.Append("Response");
        stringBuilder.Append(" { ");

        if (PrintMembers(stringBuilder))
            stringBuilder.Append(' ');
        stringBuilder.Append('}');

        return stringBuilder.ToString();
    }

    protected virtual bool PrintMembers(StringBuilder builder)
    {
        RuntimeHelpers.EnsureSufficientExecutionStack();

        builder.Append("statusCode = ");
        builder.Append(this.@statusCode.ToString());
        builder.Append(", headers = ");
        // List and byte[] inherit ToString from object, so these print type names such as
        // "System.Byte[]" rather than the headers or bytes.
        builder.Append((object)this.@headers);
        builder.Append(", body = ");
        builder.Append((object)this.@body);

        return true;
    }

    public override int GetHashCode()
    {
        // Both the list and the array hash by identity, so adding headers or changing body bytes
        // after the response is put in a hash set does not change its hash.
        return ((EqualityComparer<Type>.Default.GetHashCode(EqualityContract) * -1521134295 + EqualityComparer<UInt16>.Default.GetHashCode(@statusCode)) * -1521134295 + EqualityComparer<List<HttpHeader>>.Default.GetHashCode(@headers)) * -1521134295 + EqualityComparer<byte[]>.Default.GetHashCode(@body);
    }

    public virtual bool Equals(Response other)
    {
        // Two responses built from separate arrays that hold the same bytes compare unequal here.
        return (object)this == (object)other || (object)other != null && EqualityContract == other.EqualityContract && EqualityComparer<UInt16>.Default.Equals(@statusCode, other.@statusCode) && EqualityComparer<List<HttpHeader>>.Default.Equals(@headers, other.@headers) && EqualityComparer<byte[]>.Default.Equals(@body, other.@body);
    }

    protected Response(Response original)
    {
        this.@statusCode = original.@statusCode;
        // The copy shares the original's list and array, so a header added through one is seen
        // through the other.
        this.@headers = original.@headers;
        this.@body = original.@body;
    }

    public void Deconstruct(out ushort statusCode, out List<HttpHeader> headers, out byte[] body)
    {
        statusCode = this.statusCode;
        headers = this.headers;
        body = this.body;
    }
}
}
