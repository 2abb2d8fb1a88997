/*
 * Describes a mapped table by name, alias and primary key, and builds its field list and aliased
 * names.
 */
using System.Linq.Expressions;
using Util.Extensions;

namespace DALCore.Interfaces
{
    public interface IDataRecord
    {
        string TABLE_NAME { get; }
        string TABLE_ALIAS { get; }
        string PK { get; }

        string allFields(string alias = null);
        string customTable_Alias(string alias);
        string customField_Alias(string alias);
    }
}
