/*
 * Argument checks that throw ArgumentNullException or ArgumentException naming the offending
 * parameter, which is read from a lambda such as () => client instead of being passed as a string.
 * NotNullOrEmpty runs the null check before the length check, so null and empty strings raise
 * different exception types.
 */
using System;
using System.Diagnostics;
using System.Linq.Expressions;

[DebuggerStepThrough]
static class Guard
{
    public static void NotNull<T>(
        Expression<Func<T>> reference,
        T value)
    {
        if (value == null)
        {
            throw new ArgumentNullException(
                GetParameterName(reference), 
                "Parameter cannot be null.");
        }
    }

    public static void NotNullOrEmpty(
        Expression<Func<String>> reference,
        String value)
    {
        NotNull(reference, value);

        if (value.Length == 0)
        {
            throw new ArgumentException(
                "Parameter cannot be empty.",
                GetParameterName(reference));
        }
    }

    public static void IsValid<T>(
        Expression<Func<T>> reference,
        T value,
        Func<T, bool> validate,
        string message)
    {
        if(!validate(value))
        {
            throw new ArgumentException(message, GetParameterName(reference));
        }
    }

    public static void IsValid<T>(
        Expression<Func<T>> reference,
        T value,
        Func<T, bool> validate,
        string format,
        params object[] args)
    {
        if (!validate(value))
        {
            throw new ArgumentException(String.Format(format, args), GetParameterName(reference));
        }
    }

    private static string GetParameterName(Expression reference)
    {
        // Works only for a lambda whose body is a member access; a captured parameter compiles to
        // one and yields its name, and any other body throws InvalidCastException.
        return (((MemberExpression)((LambdaExpression)reference).Body).Member).Name;
    }
}
