/*
 * Maps the ResumoFinanceiro table to Entity.ResumoFinanceiro for a generic data-record base class,
 * supplying column lists, parameter sets and row readers. Each public int field has two roles. The
 * SqlField, SqlFilter and SqlFunction helpers take a column name from the field through a lambda,
 * and the field's value holds a column index, stored by the buildIndex methods and read back by
 * the fill methods. Because the fields are shared state, an index-building call must come before
 * the matching fill on the same reader. The statement builders all list the same seventeen columns
 * in one order, and a second pair of methods reads summary rows computed from Financeiro_Conta.
 */
using System;
using System.Linq.Expressions;
using System.Runtime.ExceptionServices;
using System.Data;
using System.Data.SqlClient;

using DALCore.Databases.SqlRecords;
using Util.Extensions;

namespace DALCore
{    
    /// <summary>
    /// Instances hold state: the index fields describe one reader layout at a time, so reading a
    /// reader with a different column layout needs the matching index-building call first.
    /// </summary>
    public class ResumoFinanceiroCoreDR : DALCore.Databases.DataRecord<Entity.ResumoFinanceiro>
    {
        /// <summary>
        /// Field names must equal the ResumoFinanceiro column names, since the helpers derive SQL
        /// names from them, and renaming a field renames the column in every statement built here.
        /// The int values are not row data but reader column indexes, left at zero until buildIndex
        /// or buildIndexJoinForFinanceiroConta sets them.
        /// </summary>
        public int Ide;
        public int TotalReceberAteHoje;
        public int QtdeTotalContasAReceberAteHoje;
        public int TotalPagarAteHoje;
        public int QtdeTotalContasAPagarAteHoje;
        public int TotalReceberMes;
        public int QtdeTotalReceberMes;
        public int TotalRecebidoMes;
        public int QtdeTotalRecebidoMes;
        public int TotalPagarMes;
        public int QtdeTotalPagarMes;
        public int TotalPagoMes;
        public int QtdeTotalPagoMes;
        public int DataAlteracao;
        public int Status;
        public int Data;
        public int Filial;

        public override string TABLE_NAME => "ResumoFinanceiro";
        /// <summary>
        /// The table alias is the class name, ResumoFinanceiroCoreDR.
        /// </summary>
        public override string TABLE_ALIAS => "ResumoFinanceiro AS ResumoFinanceiroCoreDR";

        /// <summary>
        /// Key condition built from Ide alone, the column that getParameters binds as a
        /// UniqueIdentifier.
        /// </summary>
        public override string PK
        {
            get
            {
                return SqlFilter.equalOnlyField(() => Ide);
            }
        }

        /// <summary>
        /// Built from DataAlteracao by SqlFilter.lessOnlyField, in the same way PK is built from
        /// Ide by equalOnlyField.
        /// </summary>
        public override string DataAlteracaoForSave
        {
            get
            {
                return SqlFilter.lessOnlyField(() => DataAlteracao);
            }
        }

        /// <summary>
        /// Seventeen parameters, one per column, each named by SqlFilter.get on the same field that
        /// allInsertValues uses for its placeholders, so parameter names and placeholders line up.
        /// Money totals bind as Decimal; counts, Status and Filial bind as Int; the two dates bind
        /// as DateTime; Ide binds as UniqueIdentifier. Adding a column means adding it here and to
        /// the four list builders below.
        /// </summary>
        public override SqlParameter[] getParameters(Entity.ResumoFinanceiro obj)
        {
            SqlParameter[] parameters = new SqlParameter[]
            {
                SqlDbParameter.create(SqlFilter.get(() => this.Ide), SqlDbType.UniqueIdentifier, obj.Ide),
                SqlDbParameter.create(SqlFilter.get(() => this.TotalReceberAteHoje), SqlDbType.Decimal, obj.TotalReceberAteHoje),
                SqlDbParameter.create(SqlFilter.get(() => this.QtdeTotalContasAReceberAteHoje), SqlDbType.Int, obj.QtdeTotalContasAReceberAteHoje),
                SqlDbParameter.create(SqlFilter.get(() => this.TotalPagarAteHoje), SqlDbType.Decimal, obj.TotalPagarAteHoje),
                SqlDbParameter.create(SqlFilter.get(() => this.QtdeTotalContasAPagarAteHoje), SqlDbType.Int, obj.QtdeTotalContasAPagarAteHoje),
                SqlDbParameter.create(SqlFilter.get(() => this.TotalReceberMes), SqlDbType.Decimal, obj.TotalReceberMes),
                SqlDbParameter.create(SqlFilter.get(() => this.QtdeTotalReceberMes), SqlDbType.Int, obj.QtdeTotalReceberMes),
                SqlDbParameter.create(SqlFilter.get(() => this.TotalRecebidoMes), SqlDbType.Decimal, obj.TotalRecebidoMes),
                SqlDbParameter.create(SqlFilter.get(() => this.QtdeTotalRecebidoMes), SqlDbType.Int, obj.QtdeTotalRecebidoMes),
                SqlDbParameter.create(SqlFilter.get(() => this.TotalPagarMes), SqlDbType.Decimal, obj.TotalPagarMes),
                SqlDbParameter.create(SqlFilter.get(() => this.QtdeTotalPagarMes), SqlDbType.Int, obj.QtdeTotalPagarMes),
                SqlDbParameter.create(SqlFilter.get(() => this.TotalPagoMes), SqlDbType.Decimal, obj.TotalPagoMes),
                SqlDbParameter.create(SqlFilter.get(() => this.QtdeTotalPagoMes), SqlDbType.Int, obj.QtdeTotalPagoMes),
                SqlDbParameter.create(SqlFilter.get(() => this.DataAlteracao), SqlDbType.DateTime, obj.DataAlteracao),
                SqlDbParameter.create(SqlFilter.get(() => this.Status), SqlDbType.Int, obj.Status),
                SqlDbParameter.create(SqlFilter.get(() => this.Data), SqlDbType.DateTime, obj.Data),
                SqlDbParameter.create(SqlFilter.get(() => this.Filial), SqlDbType.Int, obj.Filial)
            };

            return parameters;
        }

        /// <summary>
        /// Column list for an insert; its order must match allInsertValues entry by entry, since
        /// SQL pairs inserted columns with values by position.
        /// </summary>
        public override string allInsert()
        {
            return $@"
                    {SqlField.onlyField(() => this.Ide)},
                    {SqlField.onlyField(() => this.TotalReceberAteHoje)},
                    {SqlField.onlyField(() => this.QtdeTotalContasAReceberAteHoje)},
                    {SqlField.onlyField(() => this.TotalPagarAteHoje)},
                    {SqlField.onlyField(() => this.QtdeTotalContasAPagarAteHoje)},
                    {SqlField.onlyField(() => this.TotalReceberMes)},
                    {SqlField.onlyField(() => this.QtdeTotalReceberMes)},
                    {SqlField.onlyField(() => this.TotalRecebidoMes)},
                    {SqlField.onlyField(() => this.QtdeTotalRecebidoMes)},
                    {SqlField.onlyField(() => this.TotalPagarMes)},
                    {SqlField.onlyField(() => this.QtdeTotalPagarMes)},
                    {SqlField.onlyField(() => this.TotalPagoMes)},
                    {SqlField.onlyField(() => this.QtdeTotalPagoMes)},
                    {SqlField.onlyField(() => this.DataAlteracao)},
                    {SqlField.onlyField(() => this.Status)},
                    {SqlField.onlyField(() => this.Data)},
                    {SqlField.onlyField(() => this.Filial)}
                    ";
        }

        /// <summary>
        /// Value placeholders for the insert, one per column in the allInsert order, each produced
        /// by the same SqlFilter.get call that names the matching parameter in getParameters.
        /// </summary>
        public override string allInsertValues()
        {
            return $@"
                    {SqlFilter.get(() => this.Ide)},
                    {SqlFilter.get(() => this.TotalReceberAteHoje)},
                    {SqlFilter.get(() => this.QtdeTotalContasAReceberAteHoje)},
                    {SqlFilter.get(() => this.TotalPagarAteHoje)},
                    {SqlFilter.get(() => this.QtdeTotalContasAPagarAteHoje)},
                    {SqlFilter.get(() => this.TotalReceberMes)},
                    {SqlFilter.get(() => this.QtdeTotalReceberMes)},
                    {SqlFilter.get(() => this.TotalRecebidoMes)},
                    {SqlFilter.get(() => this.QtdeTotalRecebidoMes)},
                    {SqlFilter.get(() => this.TotalPagarMes)},
                    {SqlFilter.get(() => this.QtdeTotalPagarMes)},
                    {SqlFilter.get(() => this.TotalPagoMes)},
                    {SqlFilter.get(() => this.QtdeTotalPagoMes)},
                    {SqlFilter.get(() => this.DataAlteracao)},
                    {SqlFilter.get(() => this.Status)},
                    {SqlFilter.get(() => this.Data)},
                    {SqlFilter.get(() => this.Filial)}
                    ";
        }

        /// <summary>
        /// Assignment list for an update, one equality per column; Ide is included, so an update
        /// also writes the key column from its parameter.
        /// </summary>
        public override string allUpdateValues()
        {
            return $@"
                    {SqlFilter.equalOnlyField(() => this.Ide)},
                    {SqlFilter.equalOnlyField(() => this.TotalReceberAteHoje)},
                    {SqlFilter.equalOnlyField(() => this.QtdeTotalContasAReceberAteHoje)},
                    {SqlFilter.equalOnlyField(() => this.TotalPagarAteHoje)},
                    {SqlFilter.equalOnlyField(() => this.QtdeTotalContasAPagarAteHoje)},
                    {SqlFilter.equalOnlyField(() => this.TotalReceberMes)},
                    {SqlFilter.equalOnlyField(() => this.QtdeTotalReceberMes)},
                    {SqlFilter.equalOnlyField(() => this.TotalRecebidoMes)},
                    {SqlFilter.equalOnlyField(() => this.QtdeTotalRecebidoMes)},
                    {SqlFilter.equalOnlyField(() => this.TotalPagarMes)},
                    {SqlFilter.equalOnlyField(() => this.QtdeTotalPagarMes)},
                    {SqlFilter.equalOnlyField(() => this.TotalPagoMes)},
                    {SqlFilter.equalOnlyField(() => this.QtdeTotalPagoMes)},
                    {SqlFilter.equalOnlyField(() => this.DataAlteracao)},
                    {SqlFilter.equalOnlyField(() => this.Status)},
                    {SqlFilter.equalOnlyField(() => this.Data)},
                    {SqlFilter.equalOnlyField(() => this.Filial)}
                    ";
        }

        /// <summary>
        /// Builds an entity from the current row, reading each column at the index buildIndex
        /// stored in the field of the same name. If buildIndex has not run on this instance, every
        /// field is still zero and every read is passed index zero.
        /// </summary>
        public override Entity.ResumoFinanceiro fill(SqlDataReader dr)
        {
            Entity.ResumoFinanceiro obj = new Entity.ResumoFinanceiro();
            obj.Ide = dr.toGuid(this.Ide);
            obj.TotalReceberAteHoje = dr.toDecimal(this.TotalReceberAteHoje);
            obj.QtdeTotalContasAReceberAteHoje = dr.toInt(this.QtdeTotalContasAReceberAteHoje);
            obj.TotalPagarAteHoje = dr.toDecimal(this.TotalPagarAteHoje);
            obj.QtdeTotalContasAPagarAteHoje = dr.toInt(this.QtdeTotalContasAPagarAteHoje);
            obj.TotalReceberMes = dr.toDecimal(this.TotalReceberMes);
            obj.QtdeTotalReceberMes = dr.toInt(this.QtdeTotalReceberMes);
            obj.TotalRecebidoMes = dr.toDecimal(this.TotalRecebidoMes);
            obj.QtdeTotalRecebidoMes = dr.toInt(this.QtdeTotalRecebidoMes);
            obj.TotalPagarMes = dr.toDecimal(this.TotalPagarMes);
            obj.QtdeTotalPagarMes = dr.toInt(this.QtdeTotalPagarMes);
            obj.TotalPagoMes = dr.toDecimal(this.TotalPagoMes);
            obj.QtdeTotalPagoMes = dr.toInt(this.QtdeTotalPagoMes);
            obj.DataAlteracao = dr.toDateTime(this.DataAlteracao);
            obj.Status = dr.toInt(this.Status);
            obj.Data = dr.toDateTime(this.Data);
            obj.Filial = dr.toInt(this.Filial);
            return obj;
        }

        /// <summary>
        /// No other record is joined here, so the join variant is just fill.
        /// </summary>
        public override Entity.ResumoFinanceiro fillJoin(SqlDataReader dr)
        {
            Entity.ResumoFinanceiro obj = this.fill(dr);
            return obj;
        }

        /// <summary>
        /// Looks up the index of each of the seventeen columns in the reader, optionally under
        /// alias, and stores it in the field of the same name; it must run before fill on the same
        /// reader.
        /// </summary>
        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            this.Ide = SqlFunction.getIndex(() => this.Ide, dr, alias);
            this.TotalReceberAteHoje = SqlFunction.getIndex(() => this.TotalReceberAteHoje, dr, alias);
            this.QtdeTotalContasAReceberAteHoje = SqlFunction.getIndex(() => this.QtdeTotalContasAReceberAteHoje, dr, alias);
            this.TotalPagarAteHoje = SqlFunction.getIndex(() => this.TotalPagarAteHoje, dr, alias);
            this.QtdeTotalContasAPagarAteHoje = SqlFunction.getIndex(() => this.QtdeTotalContasAPagarAteHoje, dr, alias);
            this.TotalReceberMes = SqlFunction.getIndex(() => this.TotalReceberMes, dr, alias);
            this.QtdeTotalReceberMes = SqlFunction.getIndex(() => this.QtdeTotalReceberMes, dr, alias);
            this.TotalRecebidoMes = SqlFunction.getIndex(() => this.TotalRecebidoMes, dr, alias);
            this.QtdeTotalRecebidoMes = SqlFunction.getIndex(() => this.QtdeTotalRecebidoMes, dr, alias);
            this.TotalPagarMes = SqlFunction.getIndex(() => this.TotalPagarMes, dr, alias);
            this.QtdeTotalPagarMes = SqlFunction.getIndex(() => this.QtdeTotalPagarMes, dr, alias);
            this.TotalPagoMes = SqlFunction.getIndex(() => this.TotalPagoMes, dr, alias);
            this.QtdeTotalPagoMes = SqlFunction.getIndex(() => this.QtdeTotalPagoMes, dr, alias);
            this.DataAlteracao = SqlFunction.getIndex(() => this.DataAlteracao, dr, alias);
            this.Status = SqlFunction.getIndex(() => this.Status, dr, alias);
            this.Data = SqlFunction.getIndex(() => this.Data, dr, alias);
            this.Filial = SqlFunction.getIndex(() => this.Filial, dr, alias);
        }

        /// <summary>
        /// As with fillJoin, there is nothing joined, so this is plain buildIndex.
        /// </summary>
        public override void buildIndexJoin(SqlDataReader dr, string alias = null)
        {
            this.buildIndex(dr, alias);
        }

        /// <summary>
        /// Select list of the seventeen columns in the usual order, each built by SqlField.get with
        /// the optional alias.
        /// </summary>
        public override string allFields(string alias = null)
        {
            return $@"
                    {SqlField.get(() => this.Ide, alias)},
                    {SqlField.get(() => this.TotalReceberAteHoje, alias)},
                    {SqlField.get(() => this.QtdeTotalContasAReceberAteHoje, alias)},
                    {SqlField.get(() => this.TotalPagarAteHoje, alias)},
                    {SqlField.get(() => this.QtdeTotalContasAPagarAteHoje, alias)},
                    {SqlField.get(() => this.TotalReceberMes, alias)},
                    {SqlField.get(() => this.QtdeTotalReceberMes, alias)},
                    {SqlField.get(() => this.TotalRecebidoMes, alias)},
                    {SqlField.get(() => this.QtdeTotalRecebidoMes, alias)},
                    {SqlField.get(() => this.TotalPagarMes, alias)},
                    {SqlField.get(() => this.QtdeTotalPagarMes, alias)},
                    {SqlField.get(() => this.TotalPagoMes, alias)},
                    {SqlField.get(() => this.QtdeTotalPagoMes, alias)},
                    {SqlField.get(() => this.DataAlteracao, alias)},
                    {SqlField.get(() => this.Status, alias)},
                    {SqlField.get(() => this.Data, alias)},
                    {SqlField.get(() => this.Filial, alias)}
                    ";
        }

        /// <summary>
        /// Held so lambdas can name the Financeiro_ContaCoreDR columns Filial__Codigo and
        /// Valor_Final; none of its values are read here.
        /// </summary>
        public DALCore.DataRecords.Financeiro_ContaCoreDR FinanceiroContaCoreDR = new DALCore.DataRecords.Financeiro_ContaCoreDR();
        /// <summary>
        /// Sets indexes for a summary row computed over Financeiro_Conta. Filial comes from
        /// Filial__Codigo with no alias, and each of the twelve totals and counts comes from a
        /// result column looked up with Valor_Final and the given alias string. Ide, DataAlteracao,
        /// Status and Data keep whatever indexes they held before, so a later fill on a
        /// ResumoFinanceiro reader needs a fresh buildIndex.
        /// </summary>
        public void buildIndexJoinForFinanceiroConta(SqlDataReader dr)
        {
            this.Filial = SqlFunction.getIndex(() => this.FinanceiroContaCoreDR.Filial__Codigo, dr);
            this.TotalReceberAteHoje = SqlFunction.getIndex(() => this.FinanceiroContaCoreDR.Valor_Final, dr, "TotalReceberAteHoje");
            this.QtdeTotalContasAReceberAteHoje = SqlFunction.getIndex(() => this.FinanceiroContaCoreDR.Valor_Final, dr, "QtdeTotalContasAReceberAteHoje");
            this.TotalPagarAteHoje = SqlFunction.getIndex(() => this.FinanceiroContaCoreDR.Valor_Final, dr, "TotalPagarAteHoje");
            this.QtdeTotalContasAPagarAteHoje = SqlFunction.getIndex(() => this.FinanceiroContaCoreDR.Valor_Final, dr, "QtdeTotalContasAPagarAteHoje");
            this.TotalReceberMes = SqlFunction.getIndex(() => this.FinanceiroContaCoreDR.Valor_Final, dr, "TotalReceberMes");
            // The month counts use aliases without "Total" (QtdeReceberMes, QtdeRecebidoMes,
            // QtdePagarMes, QtdePagoMes), while the two AteHoje counts use the field names; the
            // query must produce exactly these aliases.
            this.QtdeTotalReceberMes = SqlFunction.getIndex(() => this.FinanceiroContaCoreDR.Valor_Final, dr, "QtdeReceberMes");
            this.TotalRecebidoMes = SqlFunction.getIndex(() => this.FinanceiroContaCoreDR.Valor_Final, dr, "TotalRecebidoMes");
            this.QtdeTotalRecebidoMes = SqlFunction.getIndex(() => this.FinanceiroContaCoreDR.Valor_Final, dr, "QtdeRecebidoMes");
            this.TotalPagarMes = SqlFunction.getIndex(() => this.FinanceiroContaCoreDR.Valor_Final, dr, "TotalPagarMes");
            this.QtdeTotalPagarMes = SqlFunction.getIndex(() => this.FinanceiroContaCoreDR.Valor_Final, dr, "QtdePagarMes");
            this.TotalPagoMes = SqlFunction.getIndex(() => this.FinanceiroContaCoreDR.Valor_Final, dr, "TotalPagoMes");
            this.QtdeTotalPagoMes = SqlFunction.getIndex(() => this.FinanceiroContaCoreDR.Valor_Final, dr, "QtdePagoMes");
        }
        /// <summary>
        /// Builds a new entity from a summary row, reading the indexes set by
        /// buildIndexJoinForFinanceiroConta, which must run first on the same reader.
        /// </summary>
        public Entity.ResumoFinanceiro fillForFinanceiroConta(SqlDataReader dr)
        {
            Entity.ResumoFinanceiro obj = new Entity.ResumoFinanceiro();
            // Summary rows have no key or modification date, so the entity gets a fresh Guid and
            // the local current time; Status and Data are not set here. For example, a row for
            // Filial 3 becomes an entity with a new Ide, DataAlteracao equal to now, Filial 3, and
            // the twelve totals and counts taken from the row.
            obj.Ide = Guid.NewGuid();
            obj.DataAlteracao = DateTime.Now;
            obj.Filial = dr.toInt(this.Filial);
            obj.TotalReceberAteHoje = dr.toDecimal(this.TotalReceberAteHoje);
            obj.QtdeTotalContasAReceberAteHoje = dr.toInt(this.QtdeTotalContasAReceberAteHoje);
            obj.TotalPagarAteHoje = dr.toDecimal(this.TotalPagarAteHoje);
            obj.QtdeTotalContasAPagarAteHoje = dr.toInt(this.QtdeTotalContasAPagarAteHoje);
            obj.TotalReceberMes = dr.toDecimal(this.TotalReceberMes);
            obj.QtdeTotalReceberMes = dr.toInt(this.QtdeTotalReceberMes);
            obj.TotalRecebidoMes = dr.toDecimal(this.TotalRecebidoMes);
            obj.QtdeTotalRecebidoMes = dr.toInt(this.QtdeTotalRecebidoMes);
            obj.TotalPagarMes = dr.toDecimal(this.TotalPagarMes);
            obj.QtdeTotalPagarMes = dr.toInt(this.QtdeTotalPagarMes);
            obj.TotalPagoMes = dr.toDecimal(this.TotalPagoMes);
            obj.QtdeTotalPagoMes = dr.toInt(this.QtdeTotalPagoMes);
            return obj;
        }
    }
}
