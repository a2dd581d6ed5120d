/*
 * Argument checks that take a lambda such as () => id only to recover the parameter name for the
 * thrown exception, while the value itself is passed separately and tested. DebuggerStepThrough
 * keeps the debugger from stepping into these helpers.
 */
using System;
using System.Linq.Expressions;

[System.Diagnostics.DebuggerStepThrough]
internal static class Guard
{
    public static void NotNull<T>(Expression<Func<T>> reference, T value)
    {
        if (value == null)
        {
            throw new ArgumentNullException(GetParameterName(reference), "Parameter cannot be null.");
        }
    }

    public static void NotNullOrEmpty(Expression<Func<string>> reference, string value)
    {
        NotNull(reference, value);
        // NotNull runs first, so Length is never read on a null string.
        if (value.Length == 0)
        {
            throw new ArgumentException("Parameter cannot be empty.", GetParameterName(reference));
        }
    }

    public static void IsValid<T>(Expression<Func<T>> reference, T value, Func<T, bool> validate, string message)
    {
        if (!validate(value))
        {
            throw new ArgumentException(message, GetParameterName(reference));
        }
    }

    /// <summary>
    /// string.Format builds the message only when validation fails, so passing args costs nothing
    /// on success.
    /// </summary>
    public static void IsValid<T>(Expression<Func<T>> reference, T value, Func<T, bool> validate, string format,
        params object[] args)
    {
        if (!validate(value))
        {
            throw new ArgumentException(string.Format(format, args), GetParameterName(reference));
        }
    }

    private static string GetParameterName(Expression reference)
    {
        // Expects a lambda whose body is a member access, such as a captured local or field. Any
        // other body makes a cast yield null, and the Member access then throws
        // NullReferenceException.
        return ((reference as LambdaExpression).Body as MemberExpression).Member.Name;
    }
}
