using System;
using System.Diagnostics;
using System.Linq.Expressions;

/// <summary>
/// Provides guard clauses for method argument validation.
/// </summary>
[DebuggerStepThrough]
public static class Guard {
    /// <summary>
    /// Ensures a parameter is not null.
    /// </summary>
    /// <param name="reference">The reference to the parameter that should not be null.</param>
    /// <param name="value">The value of the parameter that should not be null.</param>
    /// <exception cref="ArgumentNullException">when the parameter value is null</exception>
    public static void NotNull<T>(Expression<Func<T>> reference, T value) {
        // ReferenceEquals is used so that an overloaded equality operator on T cannot hide a null;
        // for a value type T this test is never true.
        if (ReferenceEquals(value, null))
            throw new ArgumentNullException(GetParameterName(reference), "Parameter cannot be null.");
    }

    /// <summary>
    /// Ensures a string parameter is not null and has a length > 0.
    /// </summary>
    /// <param name="reference">The reference to the parameter that should not be null or empty.</param>
    /// <param name="value">The value of the parameter that should not be null or empty.</param>
    /// <exception cref="ArgumentNullException">when the parameter value is null</exception>
    /// <exception cref="ArgumentException">when the parameter value is empty</exception>
    public static void NotNullOrEmpty(Expression<Func<string>> reference, string value) {
        // The null check runs first so that the Length read below never meets a null and a null
        // value raises ArgumentNullException, not ArgumentException.
        NotNull(reference, value);
        if (value.Length == 0) {
            throw new ArgumentException("Parameter cannot be empty.", GetParameterName(reference));
        }
    }

    /// <summary>
    /// Ensures a parameter value satisfies the provided validation function.
    /// </summary>
    /// <typeparam name="T">The type of the parameter</typeparam>
    /// <param name="reference">A reference to the parameter that should be validated.</param>
    /// <param name="value">The value of the parameter that should be validated.</param>
    /// <param name="validate">A function that determines if the parameter value is valid.</param>
    /// <param name="message">The message used in the <see cref="ArgumentException"/>.</param>
    /// <exception cref="ArgumentException">when the parameter value fails validation.</exception>
    public static void IsValid<T>(Expression<Func<T>> reference, T value, Func<T, bool> validate, string message) {
        // The validate delegate is called with the value as given, so a null value reaches it
        // unchanged and the delegate must handle that itself.
        if (!validate(value))
            throw new ArgumentException(message, GetParameterName(reference));
    }

    /// <summary>
    /// Ensures a parameter value satisfies the provided validation function.
    /// </summary>
    /// <typeparam name="T">The type of the parameter</typeparam>
    /// <param name="reference">A reference to the parameter that should be validated.</param>
    /// <param name="value">The value of the parameter that should be validated.</param>
    /// <param name="validate">A function that determines if the parameter value is valid.</param>
    /// <param name="format">a composite format string for the failed validation exception message, using a {n} token
    /// to replace the parameter value.</param>
    /// <param name="args">an array of arguments to include in the validation exception message.</param>
    /// <exception cref="ArgumentException">when the parameter value fails validation.</exception>
    public static void IsValid<T>(Expression<Func<T>> reference, T value, Func<T, bool> validate, string format, params object[] args) {
        // The message is formatted only when validation fails, so a passing call pays no
        // formatting cost; format must have no more tokens than args supplies or string.Format
        // throws.
        if (!validate(value))
            throw new ArgumentException(string.Format(format, args), GetParameterName(reference));
    }

    /// <summary>
    /// Only a lambda whose body is a plain member access, such as () =&gt; name, is accepted; any
    /// other shape makes a cast yield null and this throws NullReferenceException instead of the
    /// intended argument exception.
    /// </summary>
    static string GetParameterName(Expression reference) =>
        ((reference as LambdaExpression).Body as MemberExpression).Member.Name;

}
