/*
 * Maps MovimentoProdutoKds rows to and from Entity.MovimentoProdutoKds: Guid references, text
 * fields such as ProdutoNome and Observacao, ints such as TempoPreparo and NumeroMesa, several
 * dates, and two status columns. Reading runs allFields for the SELECT list, then buildIndex to
 * store each column's ordinal in the matching int field, then fill to read the row through those
 * ordinals. Writing pairs getParameters with allInsert and allInsertValues for an INSERT, or with
 * allUpdateValues for an UPDATE. Unlike the other records in this folder, it also overrides
 * DataAlteracaoForSave, with a less-than condition on DataAlteracao.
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
    /// Maps the MovimentoProdutoKds table. The int fields hold the column ordinals that buildIndex fills and
    /// fill reads through.
    /// </summary>
    public class MovimentoProdutoKdsCoreDR : DataRecord<Entity.MovimentoProdutoKds>
    {
        /// <summary>
        /// These fields hold column ordinals, not values. They start at 0 and only become correct
        /// once buildIndex has run against the reader that fill will read.
        /// </summary>
        public int Ide;
        /// <summary>
        /// Id is selected and read by fill but left out of getParameters and all three write lists,
        /// so it only flows from the database into the entity.
        /// </summary>
        public int Id;
        /// <summary>
        /// Movimento__Ide and MovimentoProduto__Ide are Guid columns, UniqueIdentifier on write and
        /// toGuid on read.
        /// </summary>
        public int Movimento__Ide;
        public int MovimentoProduto__Ide;
        /// <summary>
        /// Sequencia and Filial are plain ints, sent as SqlDbType.Int and read with toInt.
        /// </summary>
        public int Sequencia;
        public int Filial;
        public int DataLancamento;
        /// <summary>
        /// Qtde here is sent as VarChar and read with toString, so the entity holds it as text. In
        /// MovimentoEmprestimoAcertoCoreDR the same name is a decimal.
        /// </summary>
        public int Qtde;
        /// <summary>
        /// FuncionarioApelido, ProdutoNome, Observacao, AdicionalKitCombinado and Insumos are all
        /// VarChar on write and toString on read.
        /// </summary>
        public int FuncionarioApelido;
        /// <summary>
        /// TempoPreparo is an Int column, both written and read.
        /// </summary>
        public int TempoPreparo;
        public int ProdutoNome;
        public int Observacao;
        public int AdicionalKitCombinado;
        public int Insumos;
        /// <summary>
        /// TipoMesa, NumeroMesa and Pedido are Int columns, written and read like the other ints.
        /// </summary>
        public int TipoMesa;
        public int NumeroMesa;
        public int Pedido;
        /// <summary>
        /// DataLancamento, DataPronto, DataEntregue and DataAlteracao are each DateTime parameters
        /// read with toDateTime.
        /// </summary>
        public int DataPronto;
        public int DataEntregue;
        /// <summary>
        /// StatusProduto and Status are distinct Int columns. Both appear in every write list and
        /// in fill, so setting one never changes the other.
        /// </summary>
        public int StatusProduto;
        public int DataAlteracao;
        /// <summary>
        /// AreaImpressao__Ide and Setor__Ide are Guid columns placed after DataAlteracao and before
        /// Status in each list.
        /// </summary>
        public int AreaImpressao__Ide;
        public int Setor__Ide;
        public int Status;

        /// <summary>
        /// The key condition uses Ide only, in the same equalOnlyField form as the per-column
        /// assignments of allUpdateValues.
        /// </summary>
        public override string PK { get => SqlFilter.equalOnlyField(() => Ide); }

        /// <summary>
        /// Built with lessOnlyField where PK uses equalOnlyField, and from the same DataAlteracao
        /// lambda that names that field's parameter in getParameters.
        /// </summary>
        public override string DataAlteracaoForSave { get => SqlFilter.lessOnlyField(() => DataAlteracao); }

        /// <summary>
        /// There are 23 parameters, one for each column except Id, in the same order as allInsert.
        /// Names come from SqlFilter.get, matching the placeholders in allInsertValues, so a new
        /// column needs the same lambda in both.
        /// </summary>
        public override SqlParameter[] getParameters(Entity.MovimentoProdutoKds obj) => new[]
        {
            SqlDbParameter.create(SqlFilter.get(() => Ide), SqlDbType.UniqueIdentifier, obj.Ide),
            SqlDbParameter.create(SqlFilter.get(() => Movimento__Ide), SqlDbType.UniqueIdentifier, obj.Movimento__Ide),
            SqlDbParameter.create(SqlFilter.get(() => MovimentoProduto__Ide), SqlDbType.UniqueIdentifier, obj.MovimentoProduto__Ide),
            SqlDbParameter.create(SqlFilter.get(() => Sequencia), SqlDbType.Int, obj.Sequencia),
            SqlDbParameter.create(SqlFilter.get(() => Filial), SqlDbType.Int, obj.Filial),
            SqlDbParameter.create(SqlFilter.get(() => DataLancamento), SqlDbType.DateTime, obj.DataLancamento),
            SqlDbParameter.create(SqlFilter.get(() => Qtde), SqlDbType.VarChar, obj.Qtde),
            SqlDbParameter.create(SqlFilter.get(() => FuncionarioApelido), SqlDbType.VarChar, obj.FuncionarioApelido),
            SqlDbParameter.create(SqlFilter.get(() => TempoPreparo), SqlDbType.Int, obj.TempoPreparo),
            SqlDbParameter.create(SqlFilter.get(() => ProdutoNome), SqlDbType.VarChar, obj.ProdutoNome),
            SqlDbParameter.create(SqlFilter.get(() => Observacao), SqlDbType.VarChar, obj.Observacao),
            SqlDbParameter.create(SqlFilter.get(() => AdicionalKitCombinado), SqlDbType.VarChar, obj.AdicionalKitCombinado),
            SqlDbParameter.create(SqlFilter.get(() => Insumos), SqlDbType.VarChar, obj.Insumos),
            SqlDbParameter.create(SqlFilter.get(() => TipoMesa), SqlDbType.Int, obj.TipoMesa),
            SqlDbParameter.create(SqlFilter.get(() => NumeroMesa), SqlDbType.Int, obj.NumeroMesa),
            SqlDbParameter.create(SqlFilter.get(() => Pedido), SqlDbType.Int, obj.Pedido),
            SqlDbParameter.create(SqlFilter.get(() => DataPronto), SqlDbType.DateTime, obj.DataPronto),
            SqlDbParameter.create(SqlFilter.get(() => DataEntregue), SqlDbType.DateTime, obj.DataEntregue),
            SqlDbParameter.create(SqlFilter.get(() => StatusProduto), SqlDbType.Int, obj.StatusProduto),
            SqlDbParameter.create(SqlFilter.get(() => DataAlteracao), SqlDbType.DateTime, obj.DataAlteracao),
            SqlDbParameter.create(SqlFilter.get(() => AreaImpressao__Ide), SqlDbType.UniqueIdentifier, obj.AreaImpressao__Ide),
            SqlDbParameter.create(SqlFilter.get(() => Setor__Ide), SqlDbType.UniqueIdentifier, obj.Setor__Ide),
            SqlDbParameter.create(SqlFilter.get(() => Status), SqlDbType.Int, obj.Status),
        };

        /// <summary>
        /// The 23 insert columns. SQL pairs them by position with allInsertValues, so a field added
        /// or moved here must move there in the same place.
        /// </summary>
        public override string allInsert() => $@"
                    {SqlField.onlyField(() => Ide)},
                    {SqlField.onlyField(() => Movimento__Ide)},
                    {SqlField.onlyField(() => MovimentoProduto__Ide)},
                    {SqlField.onlyField(() => Sequencia)},
                    {SqlField.onlyField(() => Filial)},
                    {SqlField.onlyField(() => DataLancamento)},
                    {SqlField.onlyField(() => Qtde)},
                    {SqlField.onlyField(() => FuncionarioApelido)},
                    {SqlField.onlyField(() => TempoPreparo)},
                    {SqlField.onlyField(() => ProdutoNome)},
                    {SqlField.onlyField(() => Observacao)},
                    {SqlField.onlyField(() => AdicionalKitCombinado)},
                    {SqlField.onlyField(() => Insumos)},
                    {SqlField.onlyField(() => TipoMesa)},
                    {SqlField.onlyField(() => NumeroMesa)},
                    {SqlField.onlyField(() => Pedido)},
                    {SqlField.onlyField(() => DataPronto)},
                    {SqlField.onlyField(() => DataEntregue)},
                    {SqlField.onlyField(() => StatusProduto)},
                    {SqlField.onlyField(() => DataAlteracao)},
                    {SqlField.onlyField(() => AreaImpressao__Ide)},
                    {SqlField.onlyField(() => Setor__Ide)},
                    {SqlField.onlyField(() => Status)}
                    ";

        /// <summary>
        /// The placeholders, in allInsert's order, each naming the parameter getParameters builds
        /// for that field.
        /// </summary>
        public override string allInsertValues() => $@"
                    {SqlFilter.get(() => Ide)},
                    {SqlFilter.get(() => Movimento__Ide)},
                    {SqlFilter.get(() => MovimentoProduto__Ide)},
                    {SqlFilter.get(() => Sequencia)},
                    {SqlFilter.get(() => Filial)},
                    {SqlFilter.get(() => DataLancamento)},
                    {SqlFilter.get(() => Qtde)},
                    {SqlFilter.get(() => FuncionarioApelido)},
                    {SqlFilter.get(() => TempoPreparo)},
                    {SqlFilter.get(() => ProdutoNome)},
                    {SqlFilter.get(() => Observacao)},
                    {SqlFilter.get(() => AdicionalKitCombinado)},
                    {SqlFilter.get(() => Insumos)},
                    {SqlFilter.get(() => TipoMesa)},
                    {SqlFilter.get(() => NumeroMesa)},
                    {SqlFilter.get(() => Pedido)},
                    {SqlFilter.get(() => DataPronto)},
                    {SqlFilter.get(() => DataEntregue)},
                    {SqlFilter.get(() => StatusProduto)},
                    {SqlFilter.get(() => DataAlteracao)},
                    {SqlFilter.get(() => AreaImpressao__Ide)},
                    {SqlFilter.get(() => Setor__Ide)},
                    {SqlFilter.get(() => Status)}
                    ";

        /// <summary>
        /// Assignments for an UPDATE over the same 23 columns, Ide and both status columns
        /// included, Id left out.
        /// </summary>
        public override string allUpdateValues() => $@"
                    {SqlFilter.equalOnlyField(() => Ide)},
                    {SqlFilter.equalOnlyField(() => Movimento__Ide)},
                    {SqlFilter.equalOnlyField(() => MovimentoProduto__Ide)},
                    {SqlFilter.equalOnlyField(() => Sequencia)},
                    {SqlFilter.equalOnlyField(() => Filial)},
                    {SqlFilter.equalOnlyField(() => DataLancamento)},
                    {SqlFilter.equalOnlyField(() => Qtde)},
                    {SqlFilter.equalOnlyField(() => FuncionarioApelido)},
                    {SqlFilter.equalOnlyField(() => TempoPreparo)},
                    {SqlFilter.equalOnlyField(() => ProdutoNome)},
                    {SqlFilter.equalOnlyField(() => Observacao)},
                    {SqlFilter.equalOnlyField(() => AdicionalKitCombinado)},
                    {SqlFilter.equalOnlyField(() => Insumos)},
                    {SqlFilter.equalOnlyField(() => TipoMesa)},
                    {SqlFilter.equalOnlyField(() => NumeroMesa)},
                    {SqlFilter.equalOnlyField(() => Pedido)},
                    {SqlFilter.equalOnlyField(() => DataPronto)},
                    {SqlFilter.equalOnlyField(() => DataEntregue)},
                    {SqlFilter.equalOnlyField(() => StatusProduto)},
                    {SqlFilter.equalOnlyField(() => DataAlteracao)},
                    {SqlFilter.equalOnlyField(() => AreaImpressao__Ide)},
                    {SqlFilter.equalOnlyField(() => Setor__Ide)},
                    {SqlFilter.equalOnlyField(() => Status)}
                    ";

        /// <summary>
        /// Table name and alias. The alias pairs the table with the class name, as the other
        /// records in this folder do.
        /// </summary>
        public override string TABLE_NAME { get; } = "MovimentoProdutoKds";
        public override string TABLE_ALIAS { get; } = "MovimentoProdutoKds AS MovimentoProdutoKdsCoreDR";

        /// <summary>
        /// Reads all 24 columns, Id included, into a new entity, choosing toGuid, toInt, toString
        /// or toDateTime per property. Qtde goes through toString like the other text columns.
        /// </summary>
        public override Entity.MovimentoProdutoKds fill(SqlDataReader dr)
        {
            Entity.MovimentoProdutoKds __entity = new Entity.MovimentoProdutoKds();
            __entity.Ide = dr.toGuid(Ide);
            __entity.Id = dr.toInt(Id);
            __entity.Movimento__Ide = dr.toGuid(Movimento__Ide);
            __entity.MovimentoProduto__Ide = dr.toGuid(MovimentoProduto__Ide);
            __entity.Sequencia = dr.toInt(Sequencia);
            __entity.Filial = dr.toInt(Filial);
            __entity.DataLancamento = dr.toDateTime(DataLancamento);
            __entity.Qtde = dr.toString(Qtde);
            __entity.FuncionarioApelido = dr.toString(FuncionarioApelido);
            __entity.TempoPreparo = dr.toInt(TempoPreparo);
            __entity.ProdutoNome = dr.toString(ProdutoNome);
            __entity.Observacao = dr.toString(Observacao);
            __entity.AdicionalKitCombinado = dr.toString(AdicionalKitCombinado);
            __entity.Insumos = dr.toString(Insumos);
            __entity.TipoMesa = dr.toInt(TipoMesa);
            __entity.NumeroMesa = dr.toInt(NumeroMesa);
            __entity.Pedido = dr.toInt(Pedido);
            __entity.DataPronto = dr.toDateTime(DataPronto);
            __entity.DataEntregue = dr.toDateTime(DataEntregue);
            __entity.StatusProduto = dr.toInt(StatusProduto);
            __entity.DataAlteracao = dr.toDateTime(DataAlteracao);
            __entity.AreaImpressao__Ide = dr.toGuid(AreaImpressao__Ide);
            __entity.Setor__Ide = dr.toGuid(Setor__Ide);
            __entity.Status = dr.toInt(Status);
            return __entity;
        }

        /// <summary>
        /// There are no nested records here, so joined reads and index building simply reuse the
        /// plain methods.
        /// </summary>
        public override Entity.MovimentoProdutoKds fillJoin(SqlDataReader dr) => fill(dr);

        /// <summary>
        /// Overwrites all 24 ordinals from the reader's columns. The alias goes to getIndex just as
        /// allFields passes it to SqlField.get, so buildIndex(dr, alias) matches a SELECT built
        /// with allFields(alias).
        /// </summary>
        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            this.Ide = SqlFunction.getIndex(() => this.Ide, dr, alias);
            this.Id = SqlFunction.getIndex(() => this.Id, dr, alias);
            this.Movimento__Ide = SqlFunction.getIndex(() => this.Movimento__Ide, dr, alias);
            this.MovimentoProduto__Ide = SqlFunction.getIndex(() => this.MovimentoProduto__Ide, dr, alias);
            this.Sequencia = SqlFunction.getIndex(() => this.Sequencia, dr, alias);
            this.Filial = SqlFunction.getIndex(() => this.Filial, dr, alias);
            this.DataLancamento = SqlFunction.getIndex(() => this.DataLancamento, dr, alias);
            this.Qtde = SqlFunction.getIndex(() => this.Qtde, dr, alias);
            this.FuncionarioApelido = SqlFunction.getIndex(() => this.FuncionarioApelido, dr, alias);
            this.TempoPreparo = SqlFunction.getIndex(() => this.TempoPreparo, dr, alias);
            this.ProdutoNome = SqlFunction.getIndex(() => this.ProdutoNome, dr, alias);
            this.Observacao = SqlFunction.getIndex(() => this.Observacao, dr, alias);
            this.AdicionalKitCombinado = SqlFunction.getIndex(() => this.AdicionalKitCombinado, dr, alias);
            this.Insumos = SqlFunction.getIndex(() => this.Insumos, dr, alias);
            this.TipoMesa = SqlFunction.getIndex(() => this.TipoMesa, dr, alias);
            this.NumeroMesa = SqlFunction.getIndex(() => this.NumeroMesa, dr, alias);
            this.Pedido = SqlFunction.getIndex(() => this.Pedido, dr, alias);
            this.DataPronto = SqlFunction.getIndex(() => this.DataPronto, dr, alias);
            this.DataEntregue = SqlFunction.getIndex(() => this.DataEntregue, dr, alias);
            this.StatusProduto = SqlFunction.getIndex(() => this.StatusProduto, dr, alias);
            this.DataAlteracao = SqlFunction.getIndex(() => this.DataAlteracao, dr, alias);
            this.AreaImpressao__Ide = SqlFunction.getIndex(() => this.AreaImpressao__Ide, dr, alias);
            this.Setor__Ide = SqlFunction.getIndex(() => this.Setor__Ide, dr, alias);
            this.Status = SqlFunction.getIndex(() => this.Status, dr, alias);
        }

        public override void buildIndexJoin(SqlDataReader dr, string alias = null) => buildIndex(dr, alias);

        /// <summary>
        /// SELECT list of all 24 columns, Id included, in the same order buildIndex looks them up.
        /// </summary>
        public override string allFields(string alias = null) => $@"
                {SqlField.get(() => Ide, alias)},
                {SqlField.get(() => Id, alias)},
                {SqlField.get(() => Movimento__Ide, alias)},
                {SqlField.get(() => MovimentoProduto__Ide, alias)},
                {SqlField.get(() => Sequencia, alias)},
                {SqlField.get(() => Filial, alias)},
                {SqlField.get(() => DataLancamento, alias)},
                {SqlField.get(() => Qtde, alias)},
                {SqlField.get(() => FuncionarioApelido, alias)},
                {SqlField.get(() => TempoPreparo, alias)},
                {SqlField.get(() => ProdutoNome, alias)},
                {SqlField.get(() => Observacao, alias)},
                {SqlField.get(() => AdicionalKitCombinado, alias)},
                {SqlField.get(() => Insumos, alias)},
                {SqlField.get(() => TipoMesa, alias)},
                {SqlField.get(() => NumeroMesa, alias)},
                {SqlField.get(() => Pedido, alias)},
                {SqlField.get(() => DataPronto, alias)},
                {SqlField.get(() => DataEntregue, alias)},
                {SqlField.get(() => StatusProduto, alias)},
                {SqlField.get(() => DataAlteracao, alias)},
                {SqlField.get(() => AreaImpressao__Ide, alias)},
                {SqlField.get(() => Setor__Ide, alias)},
                {SqlField.get(() => Status, alias)}
                ";
    }
}
