using System;
using System.Linq.Expressions;
namespace BrabeZa.AppService.Grpc.Parameters
{
    /// <summary>
    /// These mappings work only while ParameterName members, ParameterOneofCase members and
    /// Parameter property names are spelled identically.
    /// </summary>
    public static class ParameterConverter
    {
        /// <summary>
        /// Converts ParameterName to ParameterCase.
        /// </summary>
        /// <exception cref="ArgumentException">Unable to convert ParameterName to ParameterCase.</exception>
        public static Parameter.ParameterOneofCase GetCaseByName(ParameterName name)
        {
            // The match is by member name and is case-sensitive, not by numeric value, so the two
            // enums may number their members differently.
            if (Enum.TryParse(name.ToString(), out Parameter.ParameterOneofCase parameterCase))
            {
                return parameterCase;
            }

            throw new ArgumentException(
                $"{name} is not found in {nameof(Parameter.ParameterOneofCase)}", nameof(name));
        }

        /// <summary>
        /// Converts ParameterCase back to ParameterName.
        /// </summary>
        /// <exception cref="ArgumentException">Unable to convert ParameterCase to ParameterName.</exception>
        public static ParameterName GetNameByCase(Parameter.ParameterOneofCase parameterCase)
        {
            if (Enum.TryParse(parameterCase.ToString(), out ParameterName name))
            {
                return name;
            }

            throw new ArgumentException(
                $"{parameterCase} is not found in {nameof(ParameterName)}", nameof(parameterCase));
        }

        /// <summary>
        /// Converts C# property accessor expression to ParameterCase.
        /// </summary>
        /// <exception cref="ArgumentException">Unable to retrieve ParameterCase by C# property expression.</exception>
        public static Parameter.ParameterOneofCase GetCaseByParameter<T>(
            Expression<Func<Parameter, T>> expression)
        {
            // Only a direct property access such as p => p.Name is accepted. Boxing a value-type
            // property to object wraps the body in a conversion node, and that is rejected here.
            if (!(expression.Body is MemberExpression memberExpression))
            {
                throw new ArgumentException(
                    $"Expression \"{expression}\" does not refer to a property.", nameof(expression));
            }

            if (Enum.TryParse<Parameter.ParameterOneofCase>(
                memberExpression.Member.Name, out Parameter.ParameterOneofCase result))
            {
                return result;
            }

            throw new ArgumentException(
                $"Failed to find a ParameterCase matching the property \"{expression}\"",
                nameof(expression));
        }
    }
}
