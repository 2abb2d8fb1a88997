/*
 * Translates a DevExpress CriteriaOperator filter tree into a SQL WHERE fragment plus the
 * parameters that fragment refers to. compile passes the root to compileNode, which picks a
 * handler by operator type. Groups, NOT, BETWEEN and IN recurse or expand into simpler
 * comparisons, and every leaf ends in compileComparison or compileLike. Those two resolve the
 * column through the caller's function and append a parameter to the shared result, named from a
 * per-instance counter. Any shape outside the handled cases throws ExceptionFP through
 * unsupported. A second compile on the same instance replaces Where but appends to the same
 * Parameters and continues the counter.
 */
using DevExpress.Data.Filtering;
using DALCore.Databases.SqlRecords;
using Entity.Models.Input.GridFilterInputModels;
using System;
using System.Collections.Generic;
using System.Linq;
using Util.Extensions;
using Util.Exceptions;
namespace BLL.CustomClasses {
    public sealed class GridFilterCompiler {
		/// <summary>
		/// Maps a grid property name to the field model that supplies MemberExpression, Alias and
		/// SqlDbType; resolveField turns a null model, or one without MemberExpression, into an
		/// unsupported-filter error.
		/// </summary>
		private readonly Func<string, GridFilterFieldInputModel> customFilterFunction;

		/// <summary>
		/// Shared accumulator: compile sets Where, and every handler that binds a value adds to
		/// Parameters while the tree is being walked.
		/// </summary>
		private readonly GridFilterResultInputModel result = new GridFilterResultInputModel();

		/// <summary>
		/// Starts at 0 and grows by one for each parameter created, so each parameter in one
		/// instance gets a distinct alias.
		/// </summary>
		private int parameterIndex;

		public GridFilterCompiler(Func<string, GridFilterFieldInputModel> customFilterFunction) {
			this.customFilterFunction = customFilterFunction;
		}

		public GridFilterResultInputModel compile(CriteriaOperator filter) {
			result.Where = compileNode(filter);
			return result;
		}
		
		/// <summary>
		/// The type checks run in order and the first match wins; a null node or any other operator
		/// type, such as a bare property or constant at the top, is rejected.
		/// </summary>
		private string compileNode(CriteriaOperator node) {
			if (node is GroupOperator) return compileGroup((GroupOperator)node);

			if (node is UnaryOperator) return compileUnary((UnaryOperator)node);

			if (node is BinaryOperator) return compileBinary((BinaryOperator)node);

			if (node is BetweenOperator) return compileBetween((BetweenOperator)node);

			if (node is InOperator) return compileIn((InOperator)node);

			if (node is FunctionOperator) return compileFunction((FunctionOperator)node);

			throw unsupported(node == null ? "nó nulo" : node.GetType().Name);
		}
		/// <summary>
		/// Operands are compiled before the operator type is checked, so a bad operand fails first;
		/// And over A and B yields "(A AND B)", and the parentheses keep precedence when the group
		/// is nested inside OR or NOT.
		/// </summary>
		private string compileGroup(GroupOperator group) {
			if (group.Operands == null || group.Operands.Count.Equals(0)) {
				throw unsupported("grupo sem operandos");
			}
			var nodes = new List<string>();
			foreach (CriteriaOperator operand in group.Operands) {
				nodes.Add(compileNode(operand));
			}

			var separator = group.OperatorType.Equals(GroupOperatorType.And) ? " AND "
				: group.OperatorType.Equals(GroupOperatorType.Or) ? " OR " : null;
			if (separator == null) {
				throw unsupported($"grupo {group.OperatorType}");
			}
			return "(" + string.Join(separator, nodes) + ")";
		}

		/// <summary>
		/// IsNull applies only to a plain property; Not(IsNull(property)) collapses into a single
		/// IS NOT NULL test, any other Not wraps the compiled operand, and every other unary type
		/// throws.
		/// </summary>
		private string compileUnary(UnaryOperator unary) {
			var property = unary.Operand as OperandProperty;

			if (unary.OperatorType.Equals(UnaryOperatorType.IsNull) && property != null) {
				var field = resolveField(property);
				return SqlFilter.isNull(field.MemberExpression, field.Alias);
			}

			if (unary.OperatorType.Equals(UnaryOperatorType.Not)) {
				var innerUnary = unary.Operand as UnaryOperator;
				var innerProperty = innerUnary == null ? null : innerUnary.Operand as OperandProperty;
				if (innerUnary != null && innerUnary.OperatorType.Equals(UnaryOperatorType.IsNull) && innerProperty != null) {
					var field = resolveField(innerProperty);
					return SqlFilter.isNotNull(field.MemberExpression, field.Alias);
				}
				return $"NOT ({compileNode(unary.Operand)})";
			}
			throw unsupported($"unário {unary.OperatorType}");
		}

		/// <summary>
		/// Only a property compared with a constant is accepted; two properties or two constants
		/// throw.
		/// </summary>
		private string compileBinary(BinaryOperator binary) {
			var leftProperty = binary.LeftOperand as OperandProperty;
			var leftConstant = binary.LeftOperand as OperandValue;
			var rightProperty = binary.RightOperand as OperandProperty;
			var rightConstant = binary.RightOperand as OperandValue;

			if (leftProperty != null && rightConstant != null) return compileComparison(binary.OperatorType, leftProperty, rightConstant.Value);

			// valor constante do lado esquerdo: inverte o operador para a propriedade do lado direito
			if (rightProperty != null && leftConstant != null) return compileComparison(reverse(binary.OperatorType), rightProperty, leftConstant.Value);

			throw unsupported($"binário {binary.OperatorType}");
		}

		/// <summary>
		/// Both ends are inclusive: Age between 1 and 10 becomes (Age &gt;= p0 AND Age &lt;= p1),
		/// with one parameter for each end.
		/// </summary>
		private string compileBetween(BetweenOperator between) {
			var property = between.TestExpression as OperandProperty;
			var begin = between.BeginExpression as OperandValue;
			var end = between.EndExpression as OperandValue;
			if (property == null || begin == null || end == null) throw unsupported("intervalo");

			var lower = compileComparison(BinaryOperatorType.GreaterOrEqual, property, begin.Value);
			var upper = compileComparison(BinaryOperatorType.LessOrEqual, property, end.Value);
			return "(" + lower + " AND " + upper + ")";
		}

		/// <summary>
		/// Each listed value becomes an equality and they are joined with OR; a null value turns
		/// into an IS NULL test via compileComparison, and an empty list throws.
		/// </summary>
		private string compileIn(InOperator inOperator) {
			var property = inOperator.LeftOperand as OperandProperty;
			if (property == null || inOperator.Operands == null || inOperator.Operands.Count.Equals(0)) throw unsupported("in");

			var comparisons = new List<string>();
			foreach (CriteriaOperator operand in inOperator.Operands) {
				var value = operand as OperandValue;
				if (value == null) throw unsupported("in com operando não escalar");
				comparisons.Add(compileComparison(BinaryOperatorType.Equal, property, value.Value));
			}
			return "(" + string.Join(" OR ", comparisons) + ")";
		}

		private string compileFunction(FunctionOperator function) {
			var operatorType = function.OperatorType;

			// Operadores de apenas uma coluna
			if (operatorType.Equals(FunctionOperatorType.IsNull) || operatorType.Equals(FunctionOperatorType.IsNullOrEmpty)) {
				if (function.Operands == null || function.Operands.Count != 1 || !(function.Operands[0] is OperandProperty))
					throw unsupported($"função {operatorType}");

				var property = (OperandProperty)function.Operands[0];
				var field = resolveField(property);
				var isNull = SqlFilter.isNull(field.MemberExpression, field.Alias);

				if (operatorType.Equals(FunctionOperatorType.IsNull)) return isNull;

				// IsNullOrEmpty also matches an empty string, bound as a parameter, and ORs that
				// with the null test.
				var parameterAlias = nextParameterAlias();
				var parameterName = SqlFilter.@get(field.MemberExpression, field.Alias, parameterAlias);
				result.Parameters.Add(SqlDbParameter.create(parameterName, field.SqlDbType, string.Empty));
				return "(" + isNull + " OR " + SqlFilter.equal(field.MemberExpression, field.Alias, parameterAlias) + ")";
			}

			// Contains / StartsWith / EndsWith têm instância e valor de texto
			if (operatorType.Equals(FunctionOperatorType.Contains) || operatorType.Equals(FunctionOperatorType.StartsWith) || operatorType.Equals(FunctionOperatorType.EndsWith)) {
				if (function.Operands == null || function.Operands.Count != 2 || !(function.Operands[0] is OperandProperty) || !(function.Operands[1] is OperandValue))
					throw unsupported($"função {operatorType}");

				var property = (OperandProperty)function.Operands[0];
				var value = (OperandValue)function.Operands[1];

				var text = value.Value as string;
				if (text == null) throw unsupported($"função {operatorType} sem texto");

				// Contains gets both wildcards, StartsWith only the trailing one and EndsWith only
				// the leading one, so StartsWith "ab" yields the pattern ab%.
				var prefix = operatorType.Equals(FunctionOperatorType.Contains) || operatorType.Equals(FunctionOperatorType.EndsWith) ? "%" : string.Empty;
				var suffix = operatorType.Equals(FunctionOperatorType.Contains) || operatorType.Equals(FunctionOperatorType.StartsWith) ? "%" : string.Empty;
				return compileLike(property, text, prefix, suffix);
			}

			throw unsupported($"função {operatorType}");
		}
		/// <summary>
		/// A null value binds no parameter: Equal becomes IS NULL, NotEqual IS NOT NULL, and any
		/// other operator throws.
		/// </summary>
		private string compileComparison(BinaryOperatorType operatorType, OperandProperty property, object value) {
			if (value == null) {
				var field = resolveField(property);
				if (operatorType.Equals(BinaryOperatorType.Equal)) return SqlFilter.isNull(field.MemberExpression, field.Alias);

				if (operatorType.Equals(BinaryOperatorType.NotEqual)) return SqlFilter.isNotNull(field.MemberExpression, field.Alias);

				throw unsupported($"comparação nula {operatorType}");
			}

			if (operatorType.Equals(BinaryOperatorType.Like)) {
				var text = value as string;
				if (text == null) throw unsupported("LIKE sem texto");
				// The LIKE pattern is passed as given, so its wildcards keep their meaning.
				return compileLike(property, text, escape: false);
			}

			// The parameter is added before the operator is matched; an operator that is not
			// matched throws, so no fragment uses that parameter.
			var resolvedField = resolveField(property);
			var alias = nextParameterAlias();
			var name = SqlFilter.@get(resolvedField.MemberExpression, resolvedField.Alias, alias);
			result.Parameters.Add(SqlDbParameter.create(name, resolvedField.SqlDbType, value));

			if (operatorType.Equals(BinaryOperatorType.Equal)) return SqlFilter.equal(resolvedField.MemberExpression, resolvedField.Alias, alias);

			if (operatorType.Equals(BinaryOperatorType.NotEqual)) return SqlFilter.notEqual(resolvedField.MemberExpression, resolvedField.Alias, alias);

			if (operatorType.Equals(BinaryOperatorType.Greater)) return SqlFilter.greater(resolvedField.MemberExpression, resolvedField.Alias, alias);

			if (operatorType.Equals(BinaryOperatorType.GreaterOrEqual)) return SqlFilter.greaterEqual(resolvedField.MemberExpression, resolvedField.Alias, alias);

			if (operatorType.Equals(BinaryOperatorType.Less)) return SqlFilter.less(resolvedField.MemberExpression, resolvedField.Alias, alias);

			if (operatorType.Equals(BinaryOperatorType.LessOrEqual)) return SqlFilter.lessEqual(resolvedField.MemberExpression, resolvedField.Alias, alias);

			throw unsupported($"comparação {operatorType}");
		}
		/// <summary>
		/// Consumes one alias and adds one parameter holding the final pattern.
		/// </summary>
		private string compileLike(OperandProperty property, string value, string prefix = "", string suffix = "", bool escape = true) {
			var field = resolveField(property);
			var alias = nextParameterAlias();
			var name = SqlFilter.@get(field.MemberExpression, field.Alias, alias);
			// The backslash is escaped first so the escapes added for %, _ and [ are not doubled;
			// the user text then matches literally and only the added prefix and suffix act as
			// wildcards, e.g. "50%" with Contains becomes %50\%%.
			// Without escape the value is the pattern itself.
			var pattern = escape ? prefix + value.Replace("\\", "\\\\").Replace("%", "\\%").Replace("_", "\\_").Replace("[", "\\[") + suffix : value;
			result.Parameters.Add(SqlDbParameter.create(name, field.SqlDbType, pattern));
			return SqlFilter.like(field.MemberExpression, field.Alias, alias, true);
		}

		/// <summary>
		/// A null property or an empty PropertyName is rejected before the caller's function is
		/// called.
		/// </summary>
		private GridFilterFieldInputModel resolveField(OperandProperty property) {
			if (property == null || property.PropertyName.isEmpty()) throw unsupported("coluna vazia");

			var field = customFilterFunction(property.PropertyName);
			if (field == null || field.MemberExpression == null) throw unsupported($"coluna {property.PropertyName}");
			return field;
		}
		/// <summary>
		/// Post-increment: the first alias is GridFilter0, the next GridFilter1.
		/// </summary>
		private string nextParameterAlias() => $"GridFilter{parameterIndex++}";
		/// <summary>
		/// Flips direction for ordering operators so the comparison still holds when the operands
		/// swap sides; every other operator is returned unchanged.
		/// </summary>
		private static BinaryOperatorType reverse(BinaryOperatorType operatorType) {
			if (operatorType.Equals(BinaryOperatorType.Greater)) return BinaryOperatorType.Less;
			if (operatorType.Equals(BinaryOperatorType.GreaterOrEqual)) return BinaryOperatorType.LessOrEqual;
			if (operatorType.Equals(BinaryOperatorType.Less)) return BinaryOperatorType.Greater;
			if (operatorType.Equals(BinaryOperatorType.LessOrEqual)) return BinaryOperatorType.GreaterOrEqual;
			return operatorType;
		}
		/// <summary>
		/// Only builds the exception; every caller throws it itself.
		/// </summary>
		private static ExceptionFP unsupported(string detail) {
			return new ExceptionFP($"Filtro de grid não suportado: {detail}.");
		}
    }
}
