/*
 * Maps the Delivery table to Entity.Delivery objects. Each int field stands for one column: the
 * lambdas hand the field itself to the Sql helpers, and once buildIndex has run the field's value
 * is that column's ordinal in the current SqlDataReader. Writes pair getParameters with the column
 * list from allInsert and the placeholders from allInsertValues or allUpdateValues. Reads use
 * allFields for the select list and fill to copy one row. The join variants chain into
 * EntregadorDR and its VeiculoDR, so the index step and the fill step must use the same variant on
 * the same reader.
 */
using DALCore.Databases.SqlRecords;
using Entity;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq.Expressions;
using Util.Extensions;

namespace DALCore.DataRecords
{
    public class DeliveryCoreDR : DALCore.Databases.DataRecord<Entity.Delivery>
    {
        /// <summary>
        /// Until buildIndex runs, every ordinal field keeps the int default of 0, so fill would
        /// read column 0 for all of them.
        /// </summary>
        public int Ide;
        /// <summary>
        /// Id is indexed, selected and filled but is absent from getParameters, allInsert,
        /// allInsertValues and allUpdateValues, so inserts and updates never write it.
        /// </summary>
        public int Id;
        public int Entregador__Codigo;
        public int Entregador__Ide;
        public int Data;
        public int Data_Alteracao;
        public int Status;
        public int Retorno_Data;
        public int Retorno_Por;
        public int Retorno_Por__Ide;
        public int Responsavel;
        public int Responsavel__Ide;
        public int EntregadorIfood;
        public int TrackingUrl;
        public int IdIfoodSolicitacaoEntregador;
        public int EnderecoAntigo__Ide;
        public int CodigoEntrega;

        /// <summary>
        /// EntregadorDR supplies the employee columns and, through its VeiculoDR, the vehicle
        /// columns for the join variants. It keeps its own ordinals, which are indexed without the
        /// alias given to this record.
        /// </summary>
        public FuncionarioCoreDR EntregadorDR = new DataRecords.FuncionarioCoreDR();
        public FuncionarioCoreDR Retorno_PorObjDR = new DataRecords.FuncionarioCoreDR();
        public FuncionarioCoreDR ResponsavelObjDR = new DataRecords.FuncionarioCoreDR();

        public override string TABLE_NAME { get; } = "Delivery";
        /// <summary>
        /// The alias given to the Delivery table is the class name, DeliveryCoreDR.
        /// </summary>
        public override string TABLE_ALIAS { get; } = "Delivery AS DeliveryCoreDR";

        /// <summary>
        /// The key condition is built on Ide alone, by the same helper that produces each entry of
        /// allUpdateValues.
        /// </summary>
        public override string PK => SqlFilter.equalOnlyField(() => Ide);

        /// <summary>
        /// Builds one parameter for each of the 16 written columns. Each is named by SqlFilter.get,
        /// the helper that also yields the placeholders in allInsertValues, so names and
        /// placeholders line up. Guid members go as UniqueIdentifier, dates as DateTime, codes and
        /// Status as Int, and text as VarChar.
        /// </summary>
        public override SqlParameter[] getParameters(Delivery obj)
        {
            return new SqlParameter[]
            {
                SqlDbParameter.create(SqlFilter.get(() => Ide), SqlDbType.UniqueIdentifier, obj.Ide),
                SqlDbParameter.create(SqlFilter.get(() => Entregador__Codigo), SqlDbType.Int, obj.Entregador__Codigo),
                SqlDbParameter.create(SqlFilter.get(() => Entregador__Ide), SqlDbType.UniqueIdentifier, obj.Entregador__Ide),
                SqlDbParameter.create(SqlFilter.get(() => Data), SqlDbType.DateTime, obj.Data),
                SqlDbParameter.create(SqlFilter.get(() => Data_Alteracao), SqlDbType.DateTime, obj.Data_Alteracao),
                SqlDbParameter.create(SqlFilter.get(() => Status), SqlDbType.Int, obj.Status),
                SqlDbParameter.create(SqlFilter.get(() => Retorno_Data), SqlDbType.DateTime, obj.Retorno_Data),
                SqlDbParameter.create(SqlFilter.get(() => Retorno_Por), SqlDbType.Int, obj.Retorno_Por),
                SqlDbParameter.create(SqlFilter.get(() => Retorno_Por__Ide), SqlDbType.UniqueIdentifier, obj.Retorno_Por__Ide),
                SqlDbParameter.create(SqlFilter.get(() => Responsavel), SqlDbType.Int, obj.Responsavel),
                SqlDbParameter.create(SqlFilter.get(() => Responsavel__Ide), SqlDbType.UniqueIdentifier, obj.Responsavel__Ide),
                SqlDbParameter.create(SqlFilter.get(() => EntregadorIfood), SqlDbType.VarChar, obj.EntregadorIfood),
                SqlDbParameter.create(SqlFilter.get(() => TrackingUrl), SqlDbType.VarChar, obj.TrackingUrl),
                SqlDbParameter.create(SqlFilter.get(() => IdIfoodSolicitacaoEntregador), SqlDbType.UniqueIdentifier, obj.IdIfoodSolicitacaoEntregador),
                SqlDbParameter.create(SqlFilter.get(() => EnderecoAntigo__Ide), SqlDbType.UniqueIdentifier, obj.EnderecoAntigo__Ide),
                SqlDbParameter.create(SqlFilter.get(() => CodigoEntrega), SqlDbType.VarChar, obj.CodigoEntrega)
            };
        }

        /// <summary>
        /// Column list for INSERT. It must keep the same 16 entries, in the same order, as
        /// allInsertValues, because a column is paired with the value at the same position; for
        /// example, the sixth column, Status, takes the sixth placeholder.
        /// </summary>
        public override string allInsert()
        {
            return $@"
                    {SqlField.onlyField(() => Ide)},
                    {SqlField.onlyField(() => Entregador__Codigo)},
                    {SqlField.onlyField(() => Entregador__Ide)},
                    {SqlField.onlyField(() => Data)},
                    {SqlField.onlyField(() => Data_Alteracao)},
                    {SqlField.onlyField(() => Status)},
                    {SqlField.onlyField(() => Retorno_Data)},
                    {SqlField.onlyField(() => Retorno_Por)},
                    {SqlField.onlyField(() => Retorno_Por__Ide)},
                    {SqlField.onlyField(() => Responsavel)},
                    {SqlField.onlyField(() => Responsavel__Ide)},
                    {SqlField.onlyField(() => EntregadorIfood)},
                    {SqlField.onlyField(() => TrackingUrl)},
                    {SqlField.onlyField(() => IdIfoodSolicitacaoEntregador)},
                    {SqlField.onlyField(() => EnderecoAntigo__Ide)},
                    {SqlField.onlyField(() => CodigoEntrega)}
                    ";
        }

        /// <summary>
        /// Value list for INSERT, with one placeholder per column in allInsert order. A member
        /// added here also needs an entry in allInsert and a parameter in getParameters.
        /// </summary>
        public override string allInsertValues()
        {
            return $@"
                    {SqlFilter.get(() => Ide)},
                    {SqlFilter.get(() => Entregador__Codigo)},
                    {SqlFilter.get(() => Entregador__Ide)},
                    {SqlFilter.get(() => Data)},
                    {SqlFilter.get(() => Data_Alteracao)},
                    {SqlFilter.get(() => Status)},
                    {SqlFilter.get(() => Retorno_Data)},
                    {SqlFilter.get(() => Retorno_Por)},
                    {SqlFilter.get(() => Retorno_Por__Ide)},
                    {SqlFilter.get(() => Responsavel)},
                    {SqlFilter.get(() => Responsavel__Ide)},
                    {SqlFilter.get(() => EntregadorIfood)},
                    {SqlFilter.get(() => TrackingUrl)},
                    {SqlFilter.get(() => IdIfoodSolicitacaoEntregador)},                    
                    {SqlFilter.get(() => EnderecoAntigo__Ide)},
                    {SqlFilter.get(() => CodigoEntrega)}
                    ";
        }

        /// <summary>
        /// SET list for UPDATE. Ide is listed alongside the other 15 written columns and takes its
        /// value from the same parameter set that getParameters builds.
        /// </summary>
        public override string allUpdateValues()
        {
            return $@"
                    {SqlFilter.equalOnlyField(() => Ide)},
                    {SqlFilter.equalOnlyField(() => Entregador__Codigo)},
                    {SqlFilter.equalOnlyField(() => Entregador__Ide)},
                    {SqlFilter.equalOnlyField(() => Data)},
                    {SqlFilter.equalOnlyField(() => Data_Alteracao)},
                    {SqlFilter.equalOnlyField(() => Status)},
                    {SqlFilter.equalOnlyField(() => Retorno_Data)},
                    {SqlFilter.equalOnlyField(() => Retorno_Por)},
                    {SqlFilter.equalOnlyField(() => Retorno_Por__Ide)},
                    {SqlFilter.equalOnlyField(() => Responsavel)},
                    {SqlFilter.equalOnlyField(() => Responsavel__Ide)},
                    {SqlFilter.equalOnlyField(() => EntregadorIfood)},
                    {SqlFilter.equalOnlyField(() => TrackingUrl)},
                    {SqlFilter.equalOnlyField(() => IdIfoodSolicitacaoEntregador)},
                    {SqlFilter.equalOnlyField(() => EnderecoAntigo__Ide)},
                    {SqlFilter.equalOnlyField(() => CodigoEntrega)}
                    ";
        }

        /// <summary>
        /// Copies one row into a new Delivery by reading each column at the ordinal stored in the
        /// matching field, so buildIndex or a buildIndexJoin variant must have run on this reader
        /// first. The converter follows the entity member's type: toGuid, toInt, toDateTime or
        /// toString.
        /// </summary>
        public override Entity.Delivery fill(SqlDataReader dr)
        {
            Entity.Delivery obj = new Entity.Delivery();
            obj.Ide = dr.toGuid(Ide);
            obj.Id = dr.toInt(Id);
            obj.Entregador__Codigo = dr.toInt(Entregador__Codigo);
            obj.Entregador__Ide = dr.toGuid(Entregador__Ide);
            obj.Data = dr.toDateTime(Data);
            obj.Data_Alteracao = dr.toDateTime(Data_Alteracao);
            obj.Status = dr.toInt(Status);
            obj.Retorno_Data = dr.toDateTime(Retorno_Data);
            obj.Retorno_Por = dr.toInt(Retorno_Por);
            obj.Retorno_Por__Ide = dr.toGuid(Retorno_Por__Ide);
            obj.Responsavel = dr.toInt(Responsavel);
            obj.Responsavel__Ide = dr.toGuid(Responsavel__Ide);
            obj.EntregadorIfood = dr.toString(EntregadorIfood);
            obj.TrackingUrl = dr.toString(TrackingUrl);
            obj.IdIfoodSolicitacaoEntregador = dr.toGuid(IdIfoodSolicitacaoEntregador);
            obj.EnderecoAntigo__Ide = dr.toGuid(EnderecoAntigo__Ide);
            obj.CodigoEntrega = dr.toString(CodigoEntrega);
            return obj;
        }

        /// <summary>
        /// Returns the delivery with its Entregador and that employee's Veiculo, all read from one
        /// joined row. It pairs with buildIndexJoin, which indexes the same three records in the
        /// same order.
        /// </summary>
        public override Entity.Delivery fillJoin(SqlDataReader dr)
        {
            var obj = fillJoinOnlyEntregador(dr);
            obj.Entregador.Veiculo = EntregadorDR.VeiculoDR.fill(dr);
            return obj;
        }

        /// <summary>
        /// Fills the delivery, then fills the Entregador from the same reader through EntregadorDR,
        /// whose ordinals come from buildIndexJoinOnlyEntregador. The Veiculo is left as the
        /// employee fill leaves it.
        /// </summary>
        public Entity.Delivery fillJoinOnlyEntregador(SqlDataReader dr)
        {
            var obj = this.fill(dr);           
            obj.Entregador = EntregadorDR.fill(dr);
            return obj;
        }

        /// <summary>
        /// Looks up each column's ordinal in dr, passing alias through, and stores it in the field
        /// of the same name. It covers all 17 columns that allFields selects, Id included.
        /// </summary>
        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            this.Ide = SqlFunction.getIndex(() => this.Ide, dr, alias);
            this.Id = SqlFunction.getIndex(() => this.Id, dr, alias);
            this.Entregador__Codigo = SqlFunction.getIndex(() => this.Entregador__Codigo, dr, alias);
            this.Entregador__Ide = SqlFunction.getIndex(() => this.Entregador__Ide, dr, alias);
            this.Data = SqlFunction.getIndex(() => this.Data, dr, alias);
            this.Data_Alteracao = SqlFunction.getIndex(() => this.Data_Alteracao, dr, alias);
            this.Status = SqlFunction.getIndex(() => this.Status, dr, alias);
            this.Retorno_Data = SqlFunction.getIndex(() => this.Retorno_Data, dr, alias);
            this.Retorno_Por = SqlFunction.getIndex(() => this.Retorno_Por, dr, alias);
            this.Retorno_Por__Ide = SqlFunction.getIndex(() => this.Retorno_Por__Ide, dr, alias);
            this.Responsavel = SqlFunction.getIndex(() => this.Responsavel, dr, alias);
            this.Responsavel__Ide = SqlFunction.getIndex(() => this.Responsavel__Ide, dr, alias);
            this.EntregadorIfood = SqlFunction.getIndex(() => this.EntregadorIfood, dr, alias);
            this.TrackingUrl = SqlFunction.getIndex(() => this.TrackingUrl, dr, alias);
            this.IdIfoodSolicitacaoEntregador = SqlFunction.getIndex(() => this.IdIfoodSolicitacaoEntregador, dr, alias);
            this.EnderecoAntigo__Ide = SqlFunction.getIndex(() => this.EnderecoAntigo__Ide, dr, alias);
            this.CodigoEntrega = SqlFunction.getIndex(() => this.CodigoEntrega, dr, alias); 
        }

        /// <summary>
        /// Indexes the delivery, employee and vehicle columns that fillJoin later reads. Only the
        /// delivery columns receive alias.
        /// </summary>
        public override void buildIndexJoin(SqlDataReader dr, string alias = null)
        {
            this.buildIndexJoinOnlyEntregador(dr, alias);
            this.EntregadorDR.VeiculoDR.buildIndex(dr);            
        }

        /// <summary>
        /// alias reaches only this record's buildIndex; EntregadorDR is indexed without it.
        /// </summary>
        public void buildIndexJoinOnlyEntregador(SqlDataReader dr, string alias = null)
        {
            this.buildIndex(dr, alias);
            this.EntregadorDR.buildIndex(dr); 
        }
        

        /// <summary>
        /// Select list of all 17 columns, with alias passed to SqlField.get for each. This is the
        /// set that buildIndex looks up, so a column added here needs a matching getIndex line and
        /// fill line.
        /// </summary>
        public override string allFields(string alias = null)
        {
            return $@"
                {SqlField.get(() => Ide,alias)},
                {SqlField.get(() => Id,alias)},
                {SqlField.get(() => Entregador__Codigo,alias)},
                {SqlField.get(() => Entregador__Ide,alias)},
                {SqlField.get(() => Data,alias)},
                {SqlField.get(() => Data_Alteracao,alias)},
                {SqlField.get(() => Status,alias)},
                {SqlField.get(() => Retorno_Data,alias)},
                {SqlField.get(() => Retorno_Por,alias)},
                {SqlField.get(() => Retorno_Por__Ide,alias)},
                {SqlField.get(() => Responsavel,alias)},
                {SqlField.get(() => Responsavel__Ide,alias)},
                {SqlField.get(() => EntregadorIfood,alias)},
                {SqlField.get(() => TrackingUrl,alias)},
                {SqlField.get(() => IdIfoodSolicitacaoEntregador,alias)},
                {SqlField.get(() => EnderecoAntigo__Ide,alias)},
                {SqlField.get(() => CodigoEntrega,alias)}
                ";
        }
    }
}
