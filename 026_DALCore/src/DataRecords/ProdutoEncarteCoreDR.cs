/*
 * Maps ProdutoEncarte rows to Entity.ProdutoEncarte, with a nested ProdutoCoreDR that reads
 * Produto columns from the same reader when joined. The int fields hold column ordinals, which
 * buildIndex or buildIndexJoin sets and fill or fillJoin then reads. Lambdas on those fields give
 * the column and parameter names for the insert, update and select text. fillJoin depends on
 * buildIndexJoin having resolved the nested record's ordinals first, because ProdutoDR's ordinals
 * are otherwise all 0.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq.Expressions;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Util.Extensions;
namespace DALCore.DataRecords {
    public class ProdutoEncarteCoreDR: DataRecord<Entity.ProdutoEncarte> {
        /// <summary>
        /// This nested record is for the joined Produto row; it keeps its own ordinals, which only
        /// buildIndexJoin sets, and fillJoin reads the Produto through it.
        /// </summary>
        public ProdutoCoreDR ProdutoDR = new ProdutoCoreDR();
        /// <summary>
        /// Each of these is a column ordinal that stays 0 until buildIndex runs.
        /// </summary>
        public int Ide;
        public int Produto__Ide;
        public int Encarte__Ide;
        public int PrecoEncarte;
        public int DataAlteracao;
        public int Status;
        public int SaveWeb;
        public ProdutoEncarteCoreDR() {
        }

        public override string PK {
            get { return SqlFilter.equalOnlyField(() => Ide); }
        }
        /// <summary>
        /// Builds seven parameters in column order; the three GUID columns go as UniqueIdentifier
        /// and PrecoEncarte as Decimal.
        /// </summary>
        public override SqlParameter[] getParameters(Entity.ProdutoEncarte obj) {
            var dbParameter = new SqlParameter[] {
                    SqlDbParameter.create(SqlFilter.get(() => Ide), SqlDbType.UniqueIdentifier, obj.Ide),
                    SqlDbParameter.create(SqlFilter.get(() => Produto__Ide), SqlDbType.UniqueIdentifier, obj.Produto__Ide),
                    SqlDbParameter.create(SqlFilter.get(() => Encarte__Ide), SqlDbType.UniqueIdentifier, obj.Encarte__Ide),
                    SqlDbParameter.create(SqlFilter.get(() => PrecoEncarte), SqlDbType.Decimal, obj.PrecoEncarte),
                    SqlDbParameter.create(SqlFilter.get(() => DataAlteracao), SqlDbType.DateTime, obj.DataAlteracao),
                    SqlDbParameter.create(SqlFilter.get(() => Status), SqlDbType.Int, obj.Status),
                    SqlDbParameter.create(SqlFilter.get(() => SaveWeb), SqlDbType.Int, obj.SaveWeb)
                };
            return dbParameter;
        }

        /// <summary>
        /// Keeps the same order as allInsertValues so each column lines up with its placeholder.
        /// </summary>
        public override string allInsert() {
            return $@"
                    {SqlField.onlyField(() => Ide)},
                    {SqlField.onlyField(() => Produto__Ide)},
                    {SqlField.onlyField(() => Encarte__Ide)},
                    {SqlField.onlyField(() => PrecoEncarte)},
                    {SqlField.onlyField(() => DataAlteracao)},
                    {SqlField.onlyField(() => Status)},
                    {SqlField.onlyField(() => SaveWeb)}
                    ";
        }

        public override string allInsertValues() {
            return $@"
                    {SqlFilter.get(() => Ide)},
                    {SqlFilter.get(() => Produto__Ide)},
                    {SqlFilter.get(() => Encarte__Ide)},
                    {SqlFilter.get(() => PrecoEncarte)},
                    {SqlFilter.get(() => DataAlteracao)},
                    {SqlFilter.get(() => Status)},
                    {SqlFilter.get(() => SaveWeb)}
                    ";
        }
        /// <summary>
        /// Unlike PostCoreDR, Ide is among the assigned columns here, alongside the Ide condition
        /// that PK builds.
        /// </summary>
        public override string allUpdateValues() {
            return $@"
                    {SqlFilter.equalOnlyField(() => Ide)},
                    {SqlFilter.equalOnlyField(() => Produto__Ide)},
                    {SqlFilter.equalOnlyField(() => Encarte__Ide)},
                    {SqlFilter.equalOnlyField(() => PrecoEncarte)},
                    {SqlFilter.equalOnlyField(() => DataAlteracao)},
                    {SqlFilter.equalOnlyField(() => Status)},
                    {SqlFilter.equalOnlyField(() => SaveWeb)}
                    ";
        }
        /// <summary>
        /// Reads only this table's columns; the Produto property gets no value here and is set only
        /// by fillJoin.
        /// </summary>
        public override Entity.ProdutoEncarte fill(SqlDataReader dr) {
            Entity.ProdutoEncarte obj = new Entity.ProdutoEncarte();
            obj.Ide = dr.toGuid(Ide);
            obj.Produto__Ide = dr.toGuid(Produto__Ide);
            obj.Encarte__Ide = dr.toGuid(Encarte__Ide);
            obj.PrecoEncarte = dr.toDecimal(PrecoEncarte);
            obj.DataAlteracao = dr.toDateTime(DataAlteracao);
            obj.Status = dr.toInt(Status);
            obj.SaveWeb = dr.toBool(SaveWeb);
            return obj;
        }
        /// <summary>
        /// Builds the ProdutoEncarte and then the Produto from the same row, so the reader must
        /// carry both tables' columns, with ordinals resolved by buildIndexJoin.
        /// </summary>
        public override Entity.ProdutoEncarte fillJoin(SqlDataReader dr) {
            Entity.ProdutoEncarte obj = this.fill(dr);
            obj.Produto = ProdutoDR.fill(dr);
            return obj;
        }
        public override void buildIndex(SqlDataReader dr, string alias = default(string)) {
            Ide = SqlFunction.getIndex(() => Ide, dr, alias);
            Produto__Ide = SqlFunction.getIndex(() => Produto__Ide, dr, alias);
            Encarte__Ide = SqlFunction.getIndex(() => Encarte__Ide, dr, alias);
            PrecoEncarte = SqlFunction.getIndex(() => PrecoEncarte, dr, alias);
            DataAlteracao = SqlFunction.getIndex(() => DataAlteracao, dr, alias);
            Status = SqlFunction.getIndex(() => Status, dr, alias);
            SaveWeb = SqlFunction.getIndex(() => SaveWeb, dr, alias);
        }
        /// <summary>
        /// The alias is applied to this record's columns only; ProdutoDR.buildIndex is called
        /// without one, so Produto columns are looked up under its default alias argument.
        /// </summary>
        public override void buildIndexJoin(SqlDataReader dr, string alias = default(string)) {
            this.buildIndex(dr, alias);
            ProdutoDR.buildIndex(dr);
        }
        /// <summary>
        /// Selects only this table's seven columns; the Produto columns that fillJoin reads are not
        /// part of this list.
        /// </summary>
        public override string allFields(string alias = default(string)) {
            return $@"
                {SqlField.get(() => Ide, alias)},
                {SqlField.get(() => Produto__Ide, alias)},
                {SqlField.get(() => Encarte__Ide, alias)},
                {SqlField.get(() => PrecoEncarte, alias)},
                {SqlField.get(() => DataAlteracao, alias)},
                {SqlField.get(() => Status, alias)},
                {SqlField.get(() => SaveWeb, alias)}
                ";
        }
        public override string TABLE_NAME { get; } = "ProdutoEncarte";
        /// <summary>
        /// Names the table and gives it the alias ProdutoEncarteCoreDR, which matches the class
        /// name.
        /// </summary>
        public override string TABLE_ALIAS { get; } = "ProdutoEncarte AS ProdutoEncarteCoreDR";
    }
}
