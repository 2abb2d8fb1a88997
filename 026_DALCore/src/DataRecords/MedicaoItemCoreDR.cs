/*
 * Maps MedicaoItem rows between SQL Server and the MedicaoItem entity. The int fields of the
 * record do two jobs: the lambdas given to the Sql helpers use them as column names, and once
 * resolved they hold reader ordinals. A read first calls buildIndex, or buildIndexJoin for joined
 * queries, against a reader so that each field holds the position of its column. Then fill or
 * fillJoin copies a row into a new entity. Writes go the other way: allInsert, allInsertValues and
 * allUpdateValues build the column and placeholder lists, and getParameters supplies the matching
 * values from an entity.
 */
#pragma warning disable CS1591
namespace DALCore.DataRecords
{
    using System.Data;
    using System.Data.SqlClient;
    using System.Linq.Expressions;
    using DALCore.Databases;
    using DALCore.Databases.SqlRecords;
    using Entity;
    using Util;
    using Util.Extensions;

    /// <summary>
    /// Holds no row data itself. Every int member stores where a column sits in a reader, so an
    /// instance has to be indexed against a reader before it fills rows from that reader.
    /// </summary>
    public class MedicaoItemCoreDR : DataRecord<MedicaoItem>
    {
        /// <summary>
        /// Nested records whose own index fields are set by buildIndexJoin and read by fillJoin to
        /// pick up the joined product and sale columns.
        /// </summary>
        public MovimentoEmprestimoCoreDR MovimentoEmprestimoDR = new MovimentoEmprestimoCoreDR();
        public Movimento_ProdutoCoreDR Movimento_ProdutoDR = new Movimento_ProdutoCoreDR();
        /// <summary>
        /// Ide is written as a uniqueidentifier parameter, used alone in the PK filter and also
        /// included in the update list built below.
        /// </summary>
        public int Ide;
        /// <summary>
        /// Id is read by fill and selected by allFields, but it appears in none of the insert,
        /// update or parameter lists, so nothing here ever writes it.
        /// </summary>
        public int Id;
        public int MovimentoEmprestimo__Ide;
        public int MovimentoProduto__Ide;
        public int Periodo;
        public int DataInicial;
        public int DataFinal;
        public int Qtde;
        public int Dias;
        public int ValorUnitario;
        public int ValorTotal;
        public int DataAlteracao;
        public int Status;
        public int Situacao;

        /// <summary>
        /// The key condition is built from Ide alone; the lambda supplies the column name, not the
        /// int value the field holds.
        /// </summary>
        public override string PK => SqlFilter.equalOnlyField(() => Ide);
        public override string TABLE_NAME { get; } = "MedicaoItem";
        public override string TABLE_ALIAS { get; } = "MedicaoItem AS MedicaoItemCoreDR";

        /// <summary>
        /// Returns thirteen parameters, one per column of allInsert and in the same order, with Id
        /// left out. Each name comes from SqlFilter.get, the same helper that writes the
        /// placeholders in allInsertValues and allUpdateValues, so names and placeholders line up.
        /// Guid keys are sent as UniqueIdentifier, and quantity and money values as Decimal.
        /// </summary>
        public override SqlParameter[] getParameters(MedicaoItem obj)
        {
            return new[] {
            SqlDbParameter.create( SqlFilter.get( () => Ide ),SqlDbType.UniqueIdentifier,obj.Ide),
                SqlDbParameter.create( SqlFilter.get( () => MovimentoEmprestimo__Ide ),SqlDbType.UniqueIdentifier,obj.MovimentoEmprestimo__Ide),
                SqlDbParameter.create( SqlFilter.get( () => MovimentoProduto__Ide ),SqlDbType.UniqueIdentifier,obj.MovimentoProduto__Ide),
                SqlDbParameter.create( SqlFilter.get( () => Periodo ),SqlDbType.VarChar,obj.Periodo),
                SqlDbParameter.create( SqlFilter.get( () => DataInicial ),SqlDbType.DateTime,obj.DataInicial),
                SqlDbParameter.create( SqlFilter.get( () => DataFinal ),SqlDbType.DateTime,obj.DataFinal),
                SqlDbParameter.create( SqlFilter.get( () => Qtde ),SqlDbType.Decimal,obj.Qtde),
                SqlDbParameter.create( SqlFilter.get( () => Dias ),SqlDbType.Int,obj.Dias),
                SqlDbParameter.create( SqlFilter.get( () => ValorUnitario ),SqlDbType.Decimal,obj.ValorUnitario),
                SqlDbParameter.create( SqlFilter.get( () => ValorTotal ),SqlDbType.Decimal,obj.ValorTotal),
                SqlDbParameter.create( SqlFilter.get( () => DataAlteracao ),SqlDbType.DateTime,obj.DataAlteracao),
                SqlDbParameter.create( SqlFilter.get( () => Status ),SqlDbType.Int,obj.Status),
                SqlDbParameter.create( SqlFilter.get( () => Situacao ),SqlDbType.Int,obj.Situacao)
            };
        }

        /// <summary>
        /// Column list for INSERT. It must keep the same thirteen names, in the same order, as
        /// allInsertValues so that each value lands in its own column.
        /// </summary>
        public override string allInsert()
        {
            return $@"
                    {SqlField.onlyField(() => Ide)},
                    {SqlField.onlyField(() => MovimentoEmprestimo__Ide)},
                    {SqlField.onlyField(() => MovimentoProduto__Ide)},
                    {SqlField.onlyField(() => Periodo)},
                    {SqlField.onlyField(() => DataInicial)},
                    {SqlField.onlyField(() => DataFinal)},
                    {SqlField.onlyField(() => Qtde)},
                    {SqlField.onlyField(() => Dias)},
                    {SqlField.onlyField(() => ValorUnitario)},
                    {SqlField.onlyField(() => ValorTotal)},
                    {SqlField.onlyField(() => DataAlteracao)},
                    {SqlField.onlyField(() => Status)},
                    {SqlField.onlyField(() => Situacao)}
                    ";
        }

        /// <summary>
        /// Placeholder list for INSERT values, one per column of allInsert. Adding a column means
        /// adding it here, in allInsert and in getParameters together.
        /// </summary>
        public override string allInsertValues()
        {
            return $@"
                    {SqlFilter.get(() => Ide)},
                    {SqlFilter.get(() => MovimentoEmprestimo__Ide)},
                    {SqlFilter.get(() => MovimentoProduto__Ide)},
                    {SqlFilter.get(() => Periodo)},
                    {SqlFilter.get(() => DataInicial)},
                    {SqlFilter.get(() => DataFinal)},
                    {SqlFilter.get(() => Qtde)},
                    {SqlFilter.get(() => Dias)},
                    {SqlFilter.get(() => ValorUnitario)},
                    {SqlFilter.get(() => ValorTotal)},
                    {SqlFilter.get(() => DataAlteracao)},
                    {SqlFilter.get(() => Status)},
                    {SqlFilter.get(() => Situacao)}
                    ";
        }

        /// <summary>
        /// Builds the SET list as column-equals-placeholder pairs. Ide is included as well, so an
        /// update built from this list also writes the key from the entity's Ide parameter.
        /// </summary>
        public override string allUpdateValues()
        {
            return $@"
                    {SqlFilter.equalOnlyField(() => Ide)},
                    {SqlFilter.equalOnlyField(() => MovimentoEmprestimo__Ide)},
                    {SqlFilter.equalOnlyField(() => MovimentoProduto__Ide)},
                    {SqlFilter.equalOnlyField(() => Periodo)},
                    {SqlFilter.equalOnlyField(() => DataInicial)},
                    {SqlFilter.equalOnlyField(() => DataFinal)},
                    {SqlFilter.equalOnlyField(() => Qtde)},
                    {SqlFilter.equalOnlyField(() => Dias)},
                    {SqlFilter.equalOnlyField(() => ValorUnitario)},
                    {SqlFilter.equalOnlyField(() => ValorTotal)},
                    {SqlFilter.equalOnlyField(() => DataAlteracao)},
                    {SqlFilter.equalOnlyField(() => Status)},
                    {SqlFilter.equalOnlyField(() => Situacao)}
                    ";
        }

        /// <summary>
        /// Reads one row using the ordinals set by buildIndex. The fields start at zero, so calling
        /// fill before buildIndex has run on this reader would point every read at ordinal 0.
        /// </summary>
        public override MedicaoItem fill(SqlDataReader dr)
        {
            // Each call makes a new entity, so rows share nothing except the index fields of this
            // record.
            var e = new MedicaoItem();
            e.Ide = dr.toGuid(Ide);
            e.Id = dr.toInt(Id);
            e.MovimentoEmprestimo__Ide = dr.toGuid(MovimentoEmprestimo__Ide);
            e.MovimentoProduto__Ide = dr.toGuid(MovimentoProduto__Ide);
            e.Periodo = dr.toString(Periodo);
            e.DataInicial = dr.toDateTime(DataInicial);
            e.DataFinal = dr.toDateTime(DataFinal);
            e.Qtde = dr.toDecimal(Qtde);
            e.Dias = dr.toInt(Dias);
            e.ValorUnitario = dr.toDecimal(ValorUnitario);
            e.ValorTotal = dr.toDecimal(ValorTotal);
            e.DataAlteracao = dr.toDateTime(DataAlteracao);
            e.Status = dr.toInt(Status);
            e.Situacao = dr.toInt(Situacao);
            return e;
        }

        /// <summary>
        /// Fills the base columns first, then adds display data from the joined product and sale
        /// rows. It needs buildIndexJoin rather than only buildIndex, or the nested ordinals stay
        /// at zero.
        /// </summary>
        public override MedicaoItem fillJoin(SqlDataReader dr)
        {
            var e = fill(dr);
            e.MovimentoProdutoLinha = dr.toInt(Movimento_ProdutoDR.Linha);
            e.ProdutoCodigo = dr.toString(Movimento_ProdutoDR.ProdutoDR.Codigo);
            e.ProdutoNome = dr.toString(Movimento_ProdutoDR.ProdutoDR.Nome);
            e.MovimentoSequencia = dr.toInt(MovimentoEmprestimoDR.MovimentoVendaDR.Sequencia);
            e.MovimentoReferenciaInterna = dr.toString(MovimentoEmprestimoDR.MovimentoVendaDR.Ref_Interna);
            return e;
        }

        /// <summary>
        /// Resolves each column's ordinal through SqlFunction.getIndex and passes alias on, so
        /// columns can be looked up under the alias the query used. Id is resolved here too,
        /// although it is never written.
        /// </summary>
        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            Ide = SqlFunction.getIndex(() => Ide, dr, alias);
            Id = SqlFunction.getIndex(() => Id, dr, alias);
            MovimentoEmprestimo__Ide = SqlFunction.getIndex(() => MovimentoEmprestimo__Ide, dr, alias);
            MovimentoProduto__Ide = SqlFunction.getIndex(() => MovimentoProduto__Ide, dr, alias);
            Periodo = SqlFunction.getIndex(() => Periodo, dr, alias);
            DataInicial = SqlFunction.getIndex(() => DataInicial, dr, alias);
            DataFinal = SqlFunction.getIndex(() => DataFinal, dr, alias);
            Qtde = SqlFunction.getIndex(() => Qtde, dr, alias);
            Dias = SqlFunction.getIndex(() => Dias, dr, alias);
            ValorUnitario = SqlFunction.getIndex(() => ValorUnitario, dr, alias);
            ValorTotal = SqlFunction.getIndex(() => ValorTotal, dr, alias);
            DataAlteracao = SqlFunction.getIndex(() => DataAlteracao, dr, alias);
            Status = SqlFunction.getIndex(() => Status, dr, alias);
            Situacao = SqlFunction.getIndex(() => Situacao, dr, alias);
        }

        /// <summary>
        /// Reuses buildIndex for this table's columns, then resolves the joined columns on the
        /// nested records.
        /// </summary>
        public override void buildIndexJoin(SqlDataReader dr, string alias = null)
        {
            buildIndex(dr, alias);
            // The joined lookups pass no alias, so they resolve the same way whatever alias was
            // given for this table's own columns.
            Movimento_ProdutoDR.Linha = SqlFunction.getIndex(() => Movimento_ProdutoDR.Linha, dr);
            Movimento_ProdutoDR.ProdutoDR.Codigo = SqlFunction.getIndex(() => Movimento_ProdutoDR.ProdutoDR.Codigo, dr);
            Movimento_ProdutoDR.ProdutoDR.Nome = SqlFunction.getIndex(() => Movimento_ProdutoDR.ProdutoDR.Nome, dr);
            MovimentoEmprestimoDR.MovimentoVendaDR.Sequencia = SqlFunction.getIndex(() => MovimentoEmprestimoDR.MovimentoVendaDR.Sequencia, dr);
            MovimentoEmprestimoDR.MovimentoVendaDR.Ref_Interna = SqlFunction.getIndex(() => MovimentoEmprestimoDR.MovimentoVendaDR.Ref_Interna, dr);
        }

        /// <summary>
        /// SELECT list of all fourteen columns, Id included, with alias passed to each. It has to
        /// cover every column buildIndex looks up, because those lookups run against the reader
        /// this list produces.
        /// </summary>
        public override string allFields(string alias = null)
        {
            return $@"
                {SqlField.get(() => Ide, alias)},
                {SqlField.get(() => Id, alias)},
                {SqlField.get(() => MovimentoEmprestimo__Ide, alias)},
                {SqlField.get(() => MovimentoProduto__Ide, alias)},
                {SqlField.get(() => Periodo, alias)},
                {SqlField.get(() => DataInicial, alias)},
                {SqlField.get(() => DataFinal, alias)},
                {SqlField.get(() => Qtde, alias)},
                {SqlField.get(() => Dias, alias)},
                {SqlField.get(() => ValorUnitario, alias)},
                {SqlField.get(() => ValorTotal, alias)},
                {SqlField.get(() => DataAlteracao, alias)},
                {SqlField.get(() => Status, alias)},
                {SqlField.get(() => Situacao, alias)}
                ";
        }
    }
}
