/*
 * Pairs a member-selecting lambda with an alias and a SqlDbType, describing one filterable grid
 * column.
 */
using System.Linq.Expressions;
using System.Data;

namespace Entity.Models.Input.GridFilterInputModels
{
    public class GridFilterFieldInputModel
    {
        public LambdaExpression MemberExpression { get; set; }
        public string Alias { get; set; }
        public SqlDbType SqlDbType { get; set; }
    }
}
