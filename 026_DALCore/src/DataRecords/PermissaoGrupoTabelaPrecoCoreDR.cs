/*
 * Maps rows of the PermissaoGrupoTabelaPreco table, which holds two Guid references, Grupo__Ide
 * and TabelaPreco__Ide, to PermissaoGrupoTabelaPreco entities. It also builds the SQL fragments
 * and parameters to read and write them. The int fields hold reader column ordinals that
 * buildIndex sets and fill uses. The join path also reads the linked price table from the same
 * row: buildIndexJoin sets ordinals on the nested TabelaPrecoDR and fillJoin reads through them,
 * so buildIndexJoin has to run on the reader first.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Entity;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Util.Extensions;

namespace DALCore.DataRecords {

    public class PermissaoGrupoTabelaPrecoCoreDR : DataRecord<PermissaoGrupoTabelaPreco> {

        public override string TABLE_NAME { get; } = "PermissaoGrupoTabelaPreco";
        public override string TABLE_ALIAS { get; } = "PermissaoGrupoTabelaPreco AS PermissaoGrupoTabelaPrecoCoreDR";
        public int Ide;
        public int Grupo__Ide;
        public int TabelaPreco__Ide;
        public int DataAlteracao;
        public int Status;
        public int SaveWeb;
        /// <summary>
        /// Each instance owns its own nested record, and that record keeps its own column ordinals.
        /// The join path therefore depends on the state this object holds between buildIndexJoin
        /// and fillJoin.
        /// </summary>
        public TabelaPrecoCoreDR TabelaPrecoDR = new TabelaPrecoCoreDR();
        public override string PK {
            get {
                return SqlFilter.equalOnlyField<Int32>(() => Ide);
            }
        }
        public override string DataAlteracaoForSave {
            get {
                return SqlFilter.lessOnlyField<Int32>(() => DataAlteracao);
            }
        }
        /// <summary>
        /// Ide is written here, so the key value comes from the caller's object. All six columns
        /// are sent, in the same order as allInsert.
        /// </summary>
        public override SqlParameter[] getParameters(PermissaoGrupoTabelaPreco obj) {
            SqlParameter[] i = new SqlParameter[] { 
                SqlDbParameter.create(SqlFilter.get<Int32>(() => Ide), SqlDbType.UniqueIdentifier, obj.Ide), 
                SqlDbParameter.create(SqlFilter.get<Int32>(() => Grupo__Ide), SqlDbType.UniqueIdentifier, obj.Grupo__Ide), 
                SqlDbParameter.create(SqlFilter.get<Int32>(() => TabelaPreco__Ide), SqlDbType.UniqueIdentifier, obj.TabelaPreco__Ide), 
                SqlDbParameter.create(SqlFilter.get<Int32>(() => DataAlteracao), SqlDbType.DateTime, obj.DataAlteracao), 
                SqlDbParameter.create(SqlFilter.get<Int32>(() => Status), SqlDbType.Int, obj.Status),
                SqlDbParameter.create(SqlFilter.get<Int32>(() => SaveWeb), SqlDbType.Bit, obj.SaveWeb)
                };
            return i;
        }
        public override string allInsert() {
            return @"
                    " + SqlField.onlyField<Int32>(() => Ide) + @",
                    " + SqlField.onlyField<Int32>(() => Grupo__Ide) + @",
                    " + SqlField.onlyField<Int32>(() => TabelaPreco__Ide) + @",
                    " + SqlField.onlyField<Int32>(() => DataAlteracao) + @",
                    " + SqlField.onlyField<Int32>(() => Status) + @",
                    " + SqlField.onlyField<Int32>(() => SaveWeb) + @"
                    ";
        }
        public override string allInsertValues() {
            return @"
                    " + SqlFilter.get<Int32>(() => Ide) + @",
                    " + SqlFilter.get<Int32>(() => Grupo__Ide) + @",
                    " + SqlFilter.get<Int32>(() => TabelaPreco__Ide) + @",
                    " + SqlFilter.get<Int32>(() => DataAlteracao) + @",
                    " + SqlFilter.get<Int32>(() => Status) + @",
                    " + SqlFilter.get<Int32>(() => SaveWeb) + @"
                    ";
        }
        /// <summary>
        /// The SET list includes Ide, the same column PK filters on, so an update writes the key
        /// with the parameter value.
        /// </summary>
        public override string allUpdateValues() {
            return @"
                    " + SqlFilter.equalOnlyField<Int32>(() => Ide) + @",
                    " + SqlFilter.equalOnlyField<Int32>(() => Grupo__Ide) + @",
                    " + SqlFilter.equalOnlyField<Int32>(() => TabelaPreco__Ide) + @",
                    " + SqlFilter.equalOnlyField<Int32>(() => DataAlteracao) + @",
                    " + SqlFilter.equalOnlyField<Int32>(() => Status) + @",
                    " + SqlFilter.equalOnlyField<Int32>(() => SaveWeb) + @"
                    ";
        }
        public override PermissaoGrupoTabelaPreco fill(SqlDataReader dr) {
            PermissaoGrupoTabelaPreco i = new PermissaoGrupoTabelaPreco();
            i.Ide = dr.toGuid(Ide);
            i.Grupo__Ide = dr.toGuid(Grupo__Ide);
            i.TabelaPreco__Ide = dr.toGuid(TabelaPreco__Ide);
            i.DataAlteracao = dr.toDateTime(DataAlteracao);
            i.Status = dr.toInt(Status);
            i.SaveWeb = dr.toBool(SaveWeb);
            return i;
        }
        /// <summary>
        /// fill reads this table's columns first. TabelaPrecoDR.fill then reads the price-table
        /// columns from the same reader row, at the ordinals set in buildIndexJoin.
        /// </summary>
        public override PermissaoGrupoTabelaPreco fillJoin(SqlDataReader dr) {
            PermissaoGrupoTabelaPreco i = fill(dr);
            i.TabelaPreco = TabelaPrecoDR.fill(dr);
            return i;
        }
        public override void buildIndex(SqlDataReader dr, string alias = null) {
            Ide = SqlFunction.getIndex<Int32>(() => Ide, dr, alias);
            Grupo__Ide = SqlFunction.getIndex<Int32>(() => Grupo__Ide, dr, alias);
            TabelaPreco__Ide = SqlFunction.getIndex<Int32>(() => TabelaPreco__Ide, dr, alias);
            DataAlteracao = SqlFunction.getIndex<Int32>(() => DataAlteracao, dr, alias);
            Status = SqlFunction.getIndex<Int32>(() => Status, dr, alias);
            SaveWeb = SqlFunction.getIndex<Int32>(() => SaveWeb, dr, alias);
        }
        /// <summary>
        /// The nested lookup is called without the alias passed here, so the price-table columns
        /// are looked up without it.
        /// </summary>
        public override void buildIndexJoin(SqlDataReader dr, string alias = null) {
            buildIndex(dr, alias);
            TabelaPrecoDR.buildIndex(dr);
        }
        /// <summary>
        /// Lists only this table's six columns. The price-table columns that buildIndexJoin and
        /// fillJoin read are not among them.
        /// </summary>
        public override string allFields(string alias = null) {
            return @"
                    " + SqlField.get<Int32>(() => Ide, alias) + @",
                    " + SqlField.get<Int32>(() => Grupo__Ide, alias) + @",
                    " + SqlField.get<Int32>(() => TabelaPreco__Ide, alias) + @",
                    " + SqlField.get<Int32>(() => DataAlteracao, alias) + @",
                    " + SqlField.get<Int32>(() => Status, alias) + @",
                    " + SqlField.get<Int32>(() => SaveWeb, alias) + @"
                    ";
        }
    }
}
