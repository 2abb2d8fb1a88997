/*
 * Maps the MovimentoConferenciaPedido table to its entity for SQL reads and writes. The int fields
 * named after columns hold no row data. buildIndex, or buildIndexJoin, stores in each one the
 * reader ordinal of its column, and fill then reads each column at that stored ordinal, so
 * indexing must run on a reader before fill is called on it. Writes go the other way:
 * getParameters builds typed parameters from an entity, while allInsert, allInsertValues and
 * allUpdateValues build the matching column and value lists. The join variants chain the same
 * steps through an embedded employee record to populate ConferidoPor.
 */
using Entity;
using System;
using System.Data.SqlClient;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using System.Data;
using Util.Extensions;

namespace DALCore.DataRecords
{
    /// <summary>
    /// Camada Record baseada no Core, com plugs necessários para Joins. 
    /// Classe do Record referente a Tabela MovimentoConferenciaPedido
    /// <para>Toda modificação nesta classe, será sobreescrita na próxima geração.</para>
    /// <para>Para modificação na geração, crie/modifique o arquivo copiando o nome da tabela: MovimentoConferenciaPedidoDR.cs</para>
    /// </summary>
    public class MovimentoConferenciaPedidoCoreDR : DataRecord<MovimentoConferenciaPedido>
    {
        #region Campos

        public override string TABLE_NAME { get; } = "MovimentoConferenciaPedido";

        /// <summary>
        /// Table name with an alias attached, for queries such as joins where the bare name could
        /// clash.
        /// </summary>
        public override string TABLE_ALIAS { get; } = "MovimentoConferenciaPedido AS MovimentoConferenciaPedidoCoreDR";

        /// <summary>
        /// Campo Chave - Identificador único da Tabela.
        /// </summary>
        public int Ide;

        /// <summary>
        /// Like Ide, each int field below holds a column ordinal set by buildIndex, not a stored
        /// value. Id is read by fill and listed in allFields but takes no part in the insert or
        /// update lists or in getParameters.
        /// </summary>
        public int Id;

        public int Movimento__Ide;

        public int Pedido__Ide;

        public int ConferidoPor__Ide;

        public int TipoCalculoImposto;

        public int MargemQtde;

        public int MargemValor;

        public int DataAlteracao;

        public int Status;

        public int MargemFracionado;

        #endregion Campos

        #region Things

        // Declarações dos DataRecords referenciadas pelo DataRecord principal
        public FuncionarioCoreDR FuncionarioDR = new FuncionarioCoreDR();

        /// <summary>
        /// Equality condition on Ide alone, so Ide by itself picks the row wherever PK is used.
        /// </summary>
        public override string PK =>
                    SqlFilter.equalOnlyField(() => Ide );
        #endregion Things

        #region Funcoes

        /// <summary>
        /// Atribui os valores de Entity em um array de parâmetros.
        /// </summary>
        public override SqlParameter[] getParameters(MovimentoConferenciaPedido obj)
        {
            // Ten parameters, one per written column, with Id left out. Each name comes from the
            // same SqlFilter.get lambda used in allInsertValues, which keeps the two paired. Ide
            // and the three __Ide links are sent as UniqueIdentifier, and the margins as Decimal.
            SqlParameter[] parameters =
            {
                SqlDbParameter.create( SqlFilter.get(()=> Ide) , SqlDbType.UniqueIdentifier, obj.Ide) ,
                SqlDbParameter.create( SqlFilter.get(()=> Movimento__Ide) , SqlDbType.UniqueIdentifier, obj.Movimento__Ide) ,
                SqlDbParameter.create( SqlFilter.get(()=> Pedido__Ide) , SqlDbType.UniqueIdentifier, obj.Pedido__Ide) ,
                SqlDbParameter.create( SqlFilter.get(()=> ConferidoPor__Ide) , SqlDbType.UniqueIdentifier, obj.ConferidoPor__Ide) ,
                SqlDbParameter.create( SqlFilter.get(()=> TipoCalculoImposto) , SqlDbType.Int, obj.TipoCalculoImposto) ,
                SqlDbParameter.create( SqlFilter.get(()=> MargemQtde) , SqlDbType.Decimal, obj.MargemQtde) ,
                SqlDbParameter.create( SqlFilter.get(()=> MargemValor) , SqlDbType.Decimal, obj.MargemValor) ,
                SqlDbParameter.create( SqlFilter.get(()=> DataAlteracao) , SqlDbType.DateTime, obj.DataAlteracao) ,
                SqlDbParameter.create( SqlFilter.get(()=> Status) , SqlDbType.Int, obj.Status) ,
                SqlDbParameter.create( SqlFilter.get(()=> MargemFracionado) , SqlDbType.Decimal, obj.MargemFracionado) 
            };
            return parameters;
        }

        /// <summary>
        /// Retorna campos para INSERT.
        /// </summary>
        public override string allInsert()
        {
            // Column list in the same order as allInsertValues. Adding a column means adding it
            // here, there and in getParameters, or the INSERT columns and values will not line up.
            return  $@"
                    {SqlField.onlyField(()=> Ide) },
                    {SqlField.onlyField(()=> Movimento__Ide) },
                    {SqlField.onlyField(()=> Pedido__Ide) },
                    {SqlField.onlyField(()=> ConferidoPor__Ide) },
                    {SqlField.onlyField(()=> TipoCalculoImposto) },
                    {SqlField.onlyField(()=> MargemQtde) },
                    {SqlField.onlyField(()=> MargemValor) },
                    {SqlField.onlyField(()=> DataAlteracao) },
                    {SqlField.onlyField(()=> Status) },
                    {SqlField.onlyField(()=> MargemFracionado) }
                    ";
        }

        /// <summary>
        /// Retorna valor para INSERT.
        /// </summary>
        public override string allInsertValues()
        {
            return $@"
                    {SqlFilter.get(()=> Ide )},
                    {SqlFilter.get(()=> Movimento__Ide )},
                    {SqlFilter.get(()=> Pedido__Ide )},
                    {SqlFilter.get(()=> ConferidoPor__Ide )},
                    {SqlFilter.get(()=> TipoCalculoImposto )},
                    {SqlFilter.get(()=> MargemQtde )},
                    {SqlFilter.get(()=> MargemValor )},
                    {SqlFilter.get(()=> DataAlteracao )},
                    {SqlFilter.get(()=> Status )},
                    {SqlFilter.get(()=> MargemFracionado )}
                    ";
        }

        /// <summary>
        /// Retorna todos os campos para UPDATE.
        /// </summary>
		public override string allUpdateValues()
        {
            // Assignment list for UPDATE. It includes Ide and, like the insert lists, omits Id.
            return $@"
                    {SqlFilter.equalOnlyField(()=> Ide )},
                    {SqlFilter.equalOnlyField(()=> Movimento__Ide )},
                    {SqlFilter.equalOnlyField(()=> Pedido__Ide )},
                    {SqlFilter.equalOnlyField(()=> ConferidoPor__Ide )},
                    {SqlFilter.equalOnlyField(()=> TipoCalculoImposto )},
                    {SqlFilter.equalOnlyField(()=> MargemQtde )},
                    {SqlFilter.equalOnlyField(()=> MargemValor )},
                    {SqlFilter.equalOnlyField(()=> DataAlteracao )},
                    {SqlFilter.equalOnlyField(()=> Status )},
                    {SqlFilter.equalOnlyField(()=> MargemFracionado )}
                    ";
        }

        /// <summary>
        /// Preenche e retorna MovimentoConferenciaPedido com o retorno do SqlDataReader.
        /// </summary>
        public override MovimentoConferenciaPedido fill(SqlDataReader dr)
        {
            MovimentoConferenciaPedido ret = new MovimentoConferenciaPedido();
            // Each read uses the ordinal stored by buildIndex. Without a prior buildIndex every
            // field is 0, so every property would be read from the first column. The converter for
            // each column matches the SqlDbType that getParameters sends for it, for example
            // toDecimal for MargemQtde.
            ret.Ide = dr.toGuid(this.Ide);
            ret.Id = dr.toInt(this.Id);
            ret.Movimento__Ide = dr.toGuid(this.Movimento__Ide);
            ret.Pedido__Ide = dr.toGuid(this.Pedido__Ide);
            ret.ConferidoPor__Ide = dr.toGuid(this.ConferidoPor__Ide);
            ret.TipoCalculoImposto = dr.toInt(this.TipoCalculoImposto);
            ret.MargemQtde = dr.toDecimal(this.MargemQtde);
            ret.MargemValor = dr.toDecimal(this.MargemValor);
            ret.DataAlteracao = dr.toDateTime(this.DataAlteracao);
            ret.Status = dr.toInt(this.Status);
            ret.MargemFracionado = dr.toDecimal(this.MargemFracionado);
            return ret;
        }

        public override MovimentoConferenciaPedido fillJoin(SqlDataReader dr)
        {
            // Base columns come first, then ConferidoPor is filled by the employee record from the
            // same row. Both sets of ordinals must already be set, which buildIndexJoin does.
            MovimentoConferenciaPedido ret = this.fill(dr);
            ret.ConferidoPor = this.FuncionarioDR.fill(dr);

            return ret;
        }

        /// <summary>
        /// Atualiza os índices do SqlDataReader com o objeto MovimentoConferenciaPedido.
        /// </summary>
        /// <param name="alias">Alias é o 'apelido' da tabela nas querys para evitar conflitos de nomes em querys com JOIN.</param>
        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            // Each call resolves one column's ordinal in dr, qualified by alias when one is given,
            // and overwrites the field. Calling again with another reader or alias replaces all
            // the indices.
            this.Ide = SqlFunction.getIndex(()=> this.Ide, dr, alias);
            this.Id = SqlFunction.getIndex(()=> this.Id, dr, alias);
            this.Movimento__Ide = SqlFunction.getIndex(()=> this.Movimento__Ide, dr, alias);
            this.Pedido__Ide = SqlFunction.getIndex(()=> this.Pedido__Ide, dr, alias);
            this.ConferidoPor__Ide = SqlFunction.getIndex(()=> this.ConferidoPor__Ide, dr, alias);
            this.TipoCalculoImposto = SqlFunction.getIndex(()=> this.TipoCalculoImposto, dr, alias);
            this.MargemQtde = SqlFunction.getIndex(()=> this.MargemQtde, dr, alias);
            this.MargemValor = SqlFunction.getIndex(()=> this.MargemValor, dr, alias);
            this.DataAlteracao = SqlFunction.getIndex(()=> this.DataAlteracao, dr, alias);
            this.Status = SqlFunction.getIndex(()=> this.Status, dr, alias);
            this.MargemFracionado = SqlFunction.getIndex(()=> this.MargemFracionado, dr, alias);
        }

        public override void buildIndexJoin(SqlDataReader dr, string alias = null)
        {
            this.buildIndex(dr, alias);

            // The employee record is called with no alias, while this record's own columns above
            // use alias.
            this.FuncionarioDR.buildIndex(dr);
        }

         /// <summary>
        /// Retorna os campos com Alias da tabela.
        /// </summary>
        public override string allFields(string alias = null)
        {
            // Select list of the same eleven columns that buildIndex looks up, Id included. A
            // query built from it gives fill every column it reads.
            return
                $@"
                {SqlField.get(()=> this.Ide, alias)},
                {SqlField.get(()=> this.Id, alias)},
                {SqlField.get(()=> this.Movimento__Ide, alias)},
                {SqlField.get(()=> this.Pedido__Ide, alias)},
                {SqlField.get(()=> this.ConferidoPor__Ide, alias)},
                {SqlField.get(()=> this.TipoCalculoImposto, alias)},
                {SqlField.get(()=> this.MargemQtde, alias)},
                {SqlField.get(()=> this.MargemValor, alias)},
                {SqlField.get(()=> this.DataAlteracao, alias)},
                {SqlField.get(()=> this.Status, alias)},
                {SqlField.get(()=> this.MargemFracionado, alias)}
                ";
        }
        #endregion Funcoes
    }
}
