using System;
using System.Linq.Expressions;
using System.Reflection;

namespace BrabeZa.Utils
{
    public static class ExpressionExtensions
    {
        /// <summary>
        /// The member that a lambda such as x =&gt; x.Name or () =&gt; obj.Name reads; a boxing
        /// conversion around it is looked through.
        /// </summary>
        public static MemberInfo GetMemberInfo(this Expression expression)
        {
            var body = expression is LambdaExpression lambda ? lambda.Body : expression;
            if (body is UnaryExpression unary && (unary.NodeType == ExpressionType.Convert || unary.NodeType == ExpressionType.ConvertChecked))
            {
                body = unary.Operand;
            }

            if (body is MemberExpression member)
            {
                return member.Member;
            }

            throw new ArgumentException($"Expression '{expression}' does not refer to a member", nameof(expression));
        }
    }

    public static class MiscUtils
    {
        /// <summary>
        /// MiscUtils.GetMemberName(() =&gt; new Preferences().Protocol) gives "Protocol".
        /// </summary>
        public static string GetMemberName<T>(Expression<Func<T>> memberExpression)
        {
            return memberExpression.GetMemberInfo().Name;
        }

        /// <summary>
        /// Windows 7 (NT 6.1). Elsewhere OSVersion is another system's version, so it is false.
        /// </summary>
        public static bool IsWindows7()
        {
            var os = Environment.OSVersion;
            return os.Platform == PlatformID.Win32NT && os.Version.Major == 6 && os.Version.Minor == 1;
        }
    }
}
