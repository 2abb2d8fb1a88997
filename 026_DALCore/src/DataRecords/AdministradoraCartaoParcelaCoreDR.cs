/*
 * Maps the AdministradoraCartaoParcela entity to and from its SQL table by supplying the pieces
 * the DataRecord base class asks for. These pieces are the column lists for insert, select and
 * update, the matching parameter array, a key filter, and the conversion from a reader row to an
 * entity. The int fields carry no row data: buildIndex fills them with reader column ordinals, and
 * fill then uses those ordinals to read a row. The same fields also serve as lambda targets for
 * the SqlField, SqlFilter and SqlFunction helpers. The parameter, insert and update lists name the
 * same eleven columns in the same order, while Id appears only on the read side.
 */
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity;
using System.Data.SqlClient;
using Util.Extensions;

namespace DALCore.DataRecords
{
    public class AdministradoraCartaoParcelaCoreDR : DataRecord<AdministradoraCartaoParcela>
    {
		#region Campos do Banco de Dados
        /// <summary>
        /// Each field holds the column ordinal stored by buildIndex, not a value. Until buildIndex
        /// runs, every field is 0, so fill would read column 0 for every property.
        /// </summary>
        public int Ide;
        public int Filial__Codigo;
        /// <summary>
        /// Id is resolved by buildIndex, read by fill and selected by allFields, but it is left out
        /// of getParameters and the insert and update lists, so it is never written from the
        /// entity.
        /// </summary>
        public int Id;
        public int AdministradoraCartao__Ide;
        public int ContaBancaria__Ide;
        public int ParcelaDe;
        public int ParcelaAte;
        /// <summary>
        /// Taxa and TaxaFixa are ints because they hold ordinals. The values they locate are read
        /// with toDecimal and sent as SqlDbType.Decimal.
        /// </summary>
        public int Taxa;
        public int TaxaFixa;
        public int DataAlteracao;
        public int SaveWeb;
        public int Status;
        #endregion

        #region PK
        /// <summary>
        /// Key filter on the Ide column, built by SqlFilter.equalOnlyField. The key here is Ide,
        /// not the int Id.
        /// </summary>
        public override string PK
        {
            get
            {
                return SqlFilter.equalOnlyField(() => Ide);
            }
        }
        #endregion

        #region DataAlteracaoForSave
        /// <summary>
        /// Condition on the DataAlteracao column, built with SqlFilter.lessOnlyField, that the base
        /// class takes through this override.
        /// </summary>
        public override string DataAlteracaoForSave
        {
            get
            {
                return SqlFilter.lessOnlyField(() => DataAlteracao);
            }
        }
        #endregion

        #region getParameters
        /// <summary>
        /// Builds one parameter per written column, naming each with the same SqlFilter.get call
        /// that allInsertValues uses, so every name equals its placeholder. The three key columns
        /// go as UniqueIdentifier. The installment range is split: for a range of 2 to 6,
        /// ParcelaRange.StartInt sends 2 as ParcelaDe and EndInt sends 6 as ParcelaAte.
        /// </summary>
        public override SqlParameter[] getParameters(AdministradoraCartaoParcela obj)
        {
            var param = new SqlParameter[]
            {
                 SqlDbParameter.create(SqlFilter.get(()=> Ide), System.Data.SqlDbType.UniqueIdentifier, obj.Ide)
                ,SqlDbParameter.create(SqlFilter.get(()=> Filial__Codigo), System.Data.SqlDbType.Int, obj.Filial__Codigo)
                ,SqlDbParameter.create(SqlFilter.get(()=> AdministradoraCartao__Ide), System.Data.SqlDbType.UniqueIdentifier, obj.AdministradoraCartao__Ide)
                ,SqlDbParameter.create(SqlFilter.get(()=> ContaBancaria__Ide), System.Data.SqlDbType.UniqueIdentifier, obj.ContaBancaria__Ide)
                ,SqlDbParameter.create(SqlFilter.get(()=> ParcelaDe), System.Data.SqlDbType.Int, obj.ParcelaRange.StartInt)
                ,SqlDbParameter.create(SqlFilter.get(()=> ParcelaAte), System.Data.SqlDbType.Int, obj.ParcelaRange.EndInt)
                ,SqlDbParameter.create(SqlFilter.get(()=> Taxa), System.Data.SqlDbType.Decimal, obj.Taxa)
                ,SqlDbParameter.create(SqlFilter.get(()=> TaxaFixa), System.Data.SqlDbType.Decimal, obj.TaxaFixa)
                ,SqlDbParameter.create(SqlFilter.get(()=> DataAlteracao), System.Data.SqlDbType.DateTime, obj.DataAlteracao)
                ,SqlDbParameter.create(SqlFilter.get(()=> SaveWeb), System.Data.SqlDbType.Bit, obj.SaveWeb)
                ,SqlDbParameter.create(SqlFilter.get(()=> Status), System.Data.SqlDbType.Int, obj.Status)
            };

            return param;
        }
        #endregion

        #region allInsert
        /// <summary>
        /// Insert column list in the same order as allInsertValues. Adding a column means adding it
        /// here, there and in getParameters at the same position.
        /// </summary>
        public override string allInsert()
        {
            return @"
                    " + SqlField.onlyField(() => Ide) + @",
                    " + SqlField.onlyField(() => Filial__Codigo) + @",
                    " + SqlField.onlyField(() => AdministradoraCartao__Ide) + @",
                    " + SqlField.onlyField(() => ContaBancaria__Ide) + @",
                    " + SqlField.onlyField(() => ParcelaDe) + @",
                    " + SqlField.onlyField(() => ParcelaAte) + @",
                    " + SqlField.onlyField(() => Taxa) + @",
                    " + SqlField.onlyField(() => TaxaFixa) + @",
                    " + SqlField.onlyField(() => DataAlteracao) + @",
                    " + SqlField.onlyField(() => SaveWeb) + @",
                    " + SqlField.onlyField(() => Status) + @"
                    ";
        }
        #endregion

        #region allInsertValues
        /// <summary>
        /// Placeholders matching allInsert one to one. Each comes from SqlFilter.get, the same call
        /// getParameters uses for parameter names.
        /// </summary>
        public override string allInsertValues()
        {
            return @"
                    " + SqlFilter.get(() => Ide) + @",
                    " + SqlFilter.get(() => Filial__Codigo) + @",
                    " + SqlFilter.get(() => AdministradoraCartao__Ide) + @",
                    " + SqlFilter.get(() => ContaBancaria__Ide) + @",
                    " + SqlFilter.get(() => ParcelaDe) + @",
                    " + SqlFilter.get(() => ParcelaAte) + @",
                    " + SqlFilter.get(() => Taxa) + @",
                    " + SqlFilter.get(() => TaxaFixa) + @",
                    " + SqlFilter.get(() => DataAlteracao) + @",
                    " + SqlFilter.get(() => SaveWeb) + @",
                    " + SqlFilter.get(() => Status) + @"
                    ";
        }
        #endregion

        #region allUpdateValues
        /// <summary>
        /// Update assignments built with SqlFilter.equalOnlyField, as PK is. Like the insert lists,
        /// this includes Ide and omits Id.
        /// </summary>
        public override string allUpdateValues()
        {
            return @"
                    " + SqlFilter.equalOnlyField(() => Ide) + @",
                    " + SqlFilter.equalOnlyField(() => Filial__Codigo) + @",
                    " + SqlFilter.equalOnlyField(() => AdministradoraCartao__Ide) + @",
                    " + SqlFilter.equalOnlyField(() => ContaBancaria__Ide) + @",
                    " + SqlFilter.equalOnlyField(() => ParcelaDe) + @",
                    " + SqlFilter.equalOnlyField(() => ParcelaAte) + @",
                    " + SqlFilter.equalOnlyField(() => Taxa) + @",
                    " + SqlFilter.equalOnlyField(() => TaxaFixa) + @",
                    " + SqlFilter.equalOnlyField(() => DataAlteracao) + @",
                    " + SqlFilter.equalOnlyField(() => SaveWeb) + @",
                    " + SqlFilter.equalOnlyField(() => Status) + @"
                    ";
        }
        #endregion

        #region fill
        /// <summary>
        /// Creates a new entity from the current reader row using the ordinals stored by
        /// buildIndex, so buildIndex must first have run against a reader with the same columns.
        /// Reads follow the column types: toGuid for the keys, toDecimal for the rates, toBool for
        /// SaveWeb. ParcelaDe and ParcelaAte go back into ParcelaRange, the reverse of
        /// getParameters.
        /// </summary>
        public override AdministradoraCartaoParcela fill(SqlDataReader dr)
        {
            AdministradoraCartaoParcela _admCartParc = new AdministradoraCartaoParcela();
                _admCartParc.Ide = dr.toGuid(Ide);
                _admCartParc.Filial__Codigo = dr.toInt(Filial__Codigo);
                _admCartParc.Id = dr.toInt(Id);
                _admCartParc.AdministradoraCartao__Ide = dr.toGuid(AdministradoraCartao__Ide);
                _admCartParc.ContaBancaria__Ide = dr.toGuid(ContaBancaria__Ide);
                _admCartParc.ParcelaRange.StartInt = dr.toInt(ParcelaDe);
                _admCartParc.ParcelaRange.EndInt = dr.toInt(ParcelaAte);
                _admCartParc.Taxa = dr.toDecimal(Taxa);
                _admCartParc.TaxaFixa = dr.toDecimal(TaxaFixa);
                _admCartParc.DataAlteracao = dr.toDateTime(DataAlteracao);
                _admCartParc.SaveWeb = dr.toBool(SaveWeb);
                _admCartParc.Status = dr.toInt(Status);
            return _admCartParc;
        }
        #endregion

        #region fillJoin
        /// <summary>
        /// No related columns are read for this record, so a joined row is filled exactly as a
        /// plain one.
        /// </summary>
        public override AdministradoraCartaoParcela fillJoin(SqlDataReader dr)
        {
            AdministradoraCartaoParcela _admCartParc = fill(dr);
            return _admCartParc;
        }
        #endregion

        #region buildIndex
        /// <summary>
        /// Resolves each column's ordinal through SqlFunction.getIndex, passing alias on so that
        /// columns selected by allFields under the same alias can be found. The results overwrite
        /// the fields and are shared by every later fill on this instance.
        /// </summary>
        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            Ide = SqlFunction.getIndex(() => Ide, dr, alias);
            Filial__Codigo = SqlFunction.getIndex(() => Filial__Codigo, dr, alias);
            Id = SqlFunction.getIndex(() => Id, dr, alias);
            AdministradoraCartao__Ide = SqlFunction.getIndex(() => AdministradoraCartao__Ide, dr, alias);
            ContaBancaria__Ide = SqlFunction.getIndex(() => ContaBancaria__Ide, dr, alias);
            ParcelaDe = SqlFunction.getIndex(() => ParcelaDe, dr, alias);
            ParcelaAte = SqlFunction.getIndex(() => ParcelaAte, dr, alias);
            Taxa = SqlFunction.getIndex(() => Taxa, dr, alias);
            TaxaFixa = SqlFunction.getIndex(() => TaxaFixa, dr, alias);
            DataAlteracao = SqlFunction.getIndex(() => DataAlteracao, dr, alias);
            SaveWeb = SqlFunction.getIndex(() => SaveWeb, dr, alias);
            Status = SqlFunction.getIndex(() => Status, dr, alias);
        }
        #endregion

        #region buildIndexJoin
        /// <summary>
        /// Joins add no columns for this record, so the ordinals are built as for a plain read.
        /// </summary>
        public override void buildIndexJoin(SqlDataReader dr, string alias = null)
        {
            buildIndex(dr, alias);
        }
        #endregion

        #region allFields
        /// <summary>
        /// Select list of all twelve columns, Id included, each passed through SqlField.get with
        /// the optional alias. buildIndex should receive the same alias so the ordinals it finds
        /// line up with this list.
        /// </summary>
        public override string allFields(string alias = null)
        {
            return @"
                " + SqlField.get(() => Ide, alias) + @",
                " + SqlField.get(() => Filial__Codigo, alias) + @",
                " + SqlField.get(() => Id, alias) + @",
                " + SqlField.get(() => AdministradoraCartao__Ide, alias) + @",
                " + SqlField.get(() => ContaBancaria__Ide, alias) + @",
                " + SqlField.get(() => ParcelaDe, alias) + @",
                " + SqlField.get(() => ParcelaAte, alias) + @",
                " + SqlField.get(() => Taxa, alias) + @",
                " + SqlField.get(() => TaxaFixa, alias) + @",
                " + SqlField.get(() => DataAlteracao, alias) + @",
                " + SqlField.get(() => SaveWeb, alias) + @",
                " + SqlField.get(() => Status, alias) + @"
                ";
        }
        #endregion

        #region TABLE
        /// <summary>
        /// TABLE_NAME is the bare table name. TABLE_ALIAS names the same table with the class name
        /// as its SQL alias.
        /// </summary>
        public override string TABLE_NAME { get; } = "AdministradoraCartaoParcela";
        public override string TABLE_ALIAS { get; } = "AdministradoraCartaoParcela AS AdministradoraCartaoParcelaCoreDR";
        #endregion
    }
}
