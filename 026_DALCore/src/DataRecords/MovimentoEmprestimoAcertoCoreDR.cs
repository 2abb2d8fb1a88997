/*
 * Maps MovimentoEmprestimoAcerto rows to and from Entity.MovimentoEmprestimoAcerto: two Guid
 * references, the decimals Qtde, Vendido and Devolvido, Status, and two dates. Reading runs
 * allFields to list the columns, buildIndex to record each column's ordinal in the matching int
 * field, and fill to read the row through those ordinals. Writing uses getParameters for the
 * values, allInsert with allInsertValues for an INSERT, and allUpdateValues for an UPDATE, all
 * keyed by the same field lambdas. Each instance also creates a Movimento_ProdutoCoreDR and a
 * MovimentoCoreDR, but its join methods only call the plain ones.
 */
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity;
using System.Data;
using System.Data.SqlClient;
using static Util.Extensions.SqlDataReaderExtension;

namespace DALCore.DataRecords
{
    /// <summary>
    /// Maps the MovimentoEmprestimoAcerto table. The int fields hold the column ordinals that buildIndex fills and
    /// fill reads through.
    /// </summary>
    public class MovimentoEmprestimoAcertoCoreDR : DataRecord<Entity.MovimentoEmprestimoAcerto>
    {
        /// <summary>
        /// These are ordinal fields. They hold 0 until buildIndex sets them, and fill reads through
        /// whatever they hold.
        /// </summary>
        public int Ide;
        /// <summary>
        /// Id is selected and read back but appears in no write list, so it is never sent on insert
        /// or update.
        /// </summary>
        public int Id;
        /// <summary>
        /// MovimentoEmprestimo__Ide and MovimentoProduto__Ide are Guid columns, written as
        /// UniqueIdentifier and read with toGuid.
        /// </summary>
        public int MovimentoEmprestimo__Ide;
        public int MovimentoProduto__Ide;
        /// <summary>
        /// Qtde, Vendido and Devolvido are sent as SqlDbType.Decimal and read with toDecimal.
        /// </summary>
        public int Qtde;
        public int Vendido;
        public int Devolvido;
        public int DataAlteracao;
        public int Status;
        /// <summary>
        /// DataAcerto comes after Status in every list here. A new column must go in the matching
        /// position in allInsert and allInsertValues, since SQL pairs them by position.
        /// </summary>
        public int DataAcerto;

        // The loaned movement's product line and its movement.
        public Movimento_ProdutoCoreDR MovimentoProdutoDR = new Movimento_ProdutoCoreDR();
        /// <summary>
        /// Constructing MovimentoCoreDR runs its own field initializers, which create a separate
        /// record for each related table (FilialDR, OperacaoDR, the five Movimento_NFeCoreDR
        /// instances and the rest). Every new instance of this class therefore allocates that whole
        /// set.
        /// </summary>
        public MovimentoCoreDR MovimentoDR = new MovimentoCoreDR();

        /// <summary>
        /// The key condition is on Ide only, in the same equalOnlyField form that allUpdateValues
        /// uses per column.
        /// </summary>
        public override string PK { get => SqlFilter.equalOnlyField(() => Ide); }

        /// <summary>
        /// Nine parameters in the same order as allInsert, named with SqlFilter.get so they match
        /// the placeholders in allInsertValues; Id has none.
        /// </summary>
        public override SqlParameter[] getParameters(Entity.MovimentoEmprestimoAcerto obj) => new[]
        {
            SqlDbParameter.create(SqlFilter.get(() => Ide), SqlDbType.UniqueIdentifier, obj.Ide),
            SqlDbParameter.create(SqlFilter.get(() => MovimentoEmprestimo__Ide), SqlDbType.UniqueIdentifier, obj.MovimentoEmprestimo__Ide),
            SqlDbParameter.create(SqlFilter.get(() => MovimentoProduto__Ide), SqlDbType.UniqueIdentifier, obj.MovimentoProduto__Ide),
            SqlDbParameter.create(SqlFilter.get(() => Qtde), SqlDbType.Decimal, obj.Qtde),
            SqlDbParameter.create(SqlFilter.get(() => Vendido), SqlDbType.Decimal, obj.Vendido),
            SqlDbParameter.create(SqlFilter.get(() => Devolvido), SqlDbType.Decimal, obj.Devolvido),
            SqlDbParameter.create(SqlFilter.get(() => DataAlteracao), SqlDbType.DateTime, obj.DataAlteracao),
            SqlDbParameter.create(SqlFilter.get(() => Status), SqlDbType.Int, obj.Status),
            SqlDbParameter.create(SqlFilter.get(() => DataAcerto), SqlDbType.DateTime, obj.DataAcerto),
        };

        /// <summary>
        /// Column list for the INSERT, paired by position with allInsertValues.
        /// </summary>
        public override string allInsert() => $@"
                    {SqlField.onlyField(() => Ide)},
                    {SqlField.onlyField(() => MovimentoEmprestimo__Ide)},
                    {SqlField.onlyField(() => MovimentoProduto__Ide)},
                    {SqlField.onlyField(() => Qtde)},
                    {SqlField.onlyField(() => Vendido)},
                    {SqlField.onlyField(() => Devolvido)},
                    {SqlField.onlyField(() => DataAlteracao)},
                    {SqlField.onlyField(() => Status)},
                    {SqlField.onlyField(() => DataAcerto)}
                    ";

        public override string allInsertValues() => $@"
                    {SqlFilter.get(() => Ide)},
                    {SqlFilter.get(() => MovimentoEmprestimo__Ide)},
                    {SqlFilter.get(() => MovimentoProduto__Ide)},
                    {SqlFilter.get(() => Qtde)},
                    {SqlFilter.get(() => Vendido)},
                    {SqlFilter.get(() => Devolvido)},
                    {SqlFilter.get(() => DataAlteracao)},
                    {SqlFilter.get(() => Status)},
                    {SqlFilter.get(() => DataAcerto)}
                    ";

        /// <summary>
        /// The SET list covers the same nine columns as the insert, Ide included.
        /// </summary>
        public override string allUpdateValues() => $@"
                    {SqlFilter.equalOnlyField(() => Ide)},
                    {SqlFilter.equalOnlyField(() => MovimentoEmprestimo__Ide)},
                    {SqlFilter.equalOnlyField(() => MovimentoProduto__Ide)},
                    {SqlFilter.equalOnlyField(() => Qtde)},
                    {SqlFilter.equalOnlyField(() => Vendido)},
                    {SqlFilter.equalOnlyField(() => Devolvido)},
                    {SqlFilter.equalOnlyField(() => DataAlteracao)},
                    {SqlFilter.equalOnlyField(() => Status)},
                    {SqlFilter.equalOnlyField(() => DataAcerto)}
                    ";

        public override string TABLE_NAME { get; } = "MovimentoEmprestimoAcerto";
        public override string TABLE_ALIAS { get; } = "MovimentoEmprestimoAcerto AS MovimentoEmprestimoAcertoCoreDR";

        /// <summary>
        /// Reads only this table's ten columns into a new entity, one converter per property type;
        /// the two nested records are not read here.
        /// </summary>
        public override Entity.MovimentoEmprestimoAcerto fill(SqlDataReader dr)
        {
            Entity.MovimentoEmprestimoAcerto __entity = new Entity.MovimentoEmprestimoAcerto();
            __entity.Ide = dr.toGuid(Ide);
            __entity.Id = dr.toInt(Id);
            __entity.MovimentoEmprestimo__Ide = dr.toGuid(MovimentoEmprestimo__Ide);
            __entity.MovimentoProduto__Ide = dr.toGuid(MovimentoProduto__Ide);
            __entity.Qtde = dr.toDecimal(Qtde);
            __entity.Vendido = dr.toDecimal(Vendido);
            __entity.Devolvido = dr.toDecimal(Devolvido);
            __entity.DataAlteracao = dr.toDateTime(DataAlteracao);
            __entity.Status = dr.toInt(Status);
            __entity.DataAcerto = dr.toDateTime(DataAcerto);
            return __entity;
        }

        /// <summary>
        /// Both join methods defer to their plain versions, so a joined read fills and indexes only
        /// this table's columns.
        /// </summary>
        public override Entity.MovimentoEmprestimoAcerto fillJoin(SqlDataReader dr) => fill(dr);

        /// <summary>
        /// Each call replaces every stored ordinal. Pass the same alias that was given to
        /// allFields, because both hand it to the column-naming helpers.
        /// </summary>
        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            this.Ide = SqlFunction.getIndex(() => this.Ide, dr, alias);
            this.Id = SqlFunction.getIndex(() => this.Id, dr, alias);
            this.MovimentoEmprestimo__Ide = SqlFunction.getIndex(() => this.MovimentoEmprestimo__Ide, dr, alias);
            this.MovimentoProduto__Ide = SqlFunction.getIndex(() => this.MovimentoProduto__Ide, dr, alias);
            this.Qtde = SqlFunction.getIndex(() => this.Qtde, dr, alias);
            this.Vendido = SqlFunction.getIndex(() => this.Vendido, dr, alias);
            this.Devolvido = SqlFunction.getIndex(() => this.Devolvido, dr, alias);
            this.DataAlteracao = SqlFunction.getIndex(() => this.DataAlteracao, dr, alias);
            this.Status = SqlFunction.getIndex(() => this.Status, dr, alias);
            this.DataAcerto = SqlFunction.getIndex(() => this.DataAcerto, dr, alias);
        }

        public override void buildIndexJoin(SqlDataReader dr, string alias = null) => buildIndex(dr, alias);

        /// <summary>
        /// Lists all ten columns for a SELECT, Id included, each qualified through SqlField.get
        /// with the optional alias.
        /// </summary>
        public override string allFields(string alias = null) => $@"
                {SqlField.get(() => Ide, alias)},
                {SqlField.get(() => Id, alias)},
                {SqlField.get(() => MovimentoEmprestimo__Ide, alias)},
                {SqlField.get(() => MovimentoProduto__Ide, alias)},
                {SqlField.get(() => Qtde, alias)},
                {SqlField.get(() => Vendido, alias)},
                {SqlField.get(() => Devolvido, alias)},
                {SqlField.get(() => DataAlteracao, alias)},
                {SqlField.get(() => Status, alias)},
                {SqlField.get(() => DataAcerto, alias)}
                ";
    }
}
