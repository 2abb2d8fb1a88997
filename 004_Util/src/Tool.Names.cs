using System;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace Util
{
    public static partial class Tool
    {
        /// <summary>
        /// The name of the member the expression ends on: GETNAME((decimal i) => mp.Qtde) gives
        /// "Qtde". The records and the field lists build their column and binding names from it.
        /// </summary>
        public static string GETNAME<T>(Expression<Func<T, object>> expression) => getMemberNames(expression.Body, false);

        public static string GETNAME<T, TResult>(Expression<Func<T, TResult>> expression) => getMemberNames(expression.Body, false);

        /// <summary>
        /// The dotted path of members the expression reads; a path that starts at a new object
        /// starts with its type name: (i => new Operacao().Nome) gives "Operacao.Nome".
        /// </summary>
        public static string GetFullName<T>(Expression<Func<T, T>> expression) => getMemberNames(expression.Body, true);

        private static string getMemberNames(Expression body, bool fullPath)
        {
            while (body is UnaryExpression unary)
                body = unary.Operand;

            var names = new List<string>();
            while (body is MemberExpression member)
            {
                names.Insert(0, member.Member.Name);
                if (!fullPath)
                    break;
                body = member.Expression;
                while (body is UnaryExpression inner)
                    body = inner.Operand;
                if (body is NewExpression created)
                {
                    names.Insert(0, created.Type.Name);
                    break;
                }
            }

            if (names.Count == 0)
                throw new ArgumentException("A expressão não acessa um membro.", nameof(body));
            return string.Join(".", names);
        }
    }
}
