using System;
using System.Linq.Expressions;

namespace Util
{
    public static partial class Tool
    {
        /// <summary>
        /// GETNAME written with an untyped, unused parameter: GETNAME(x => obj.Campo) gives
        /// "Campo".
        /// </summary>
        public static string GETNAME(Expression<Func<object, object>> expression) => getMemberNames(expression.Body, false);

        /// <summary>
        /// GETNAME written without a parameter: GETNAME(() => obj.Campo) gives "Campo".
        /// </summary>
        public static string GETNAME<T>(Expression<Func<T>> expression) => getMemberNames(expression.Body, false);
    }
}
