/*
 * Maps rows of the Mesa table to Mesa objects and Mesa objects back to SQL text and parameters.
 * The int fields named after columns do two jobs: lambdas over them are passed to the SqlField,
 * SqlFilter and SqlFunction helpers, which work from the field, and once buildIndex runs they hold
 * each column's position in the reader. So buildIndex (or buildIndexJoin) must run on a reader
 * before fill (or fillJoin) reads its rows. The join variants also read the Setor and Funcionario
 * columns through their own record objects.
 */
namespace DALCore.DataRecords
{
    using System;
    using Entity;
    using System.Data.SqlClient;
    using System.Data;
    using Databases.SqlRecords;
    using Util.Extensions;
    using Databases;

    /// <summary>
    /// The same eighteen columns appear, in the same order, in getParameters, allInsert,
    /// allInsertValues, allUpdateValues, fill, buildIndex and allFields, so adding or removing a
    /// column means editing every one of these lists together.
    /// </summary>
    public class MesaCoreDR : DataRecord<Mesa>
    {
        #region Fields
        /// <summary>
        /// Holds the reader ordinal of the Ide column after buildIndex. Like every int field below,
        /// it stays 0 until then, so a fill before buildIndex reads every property from column 0.
        /// </summary>
        public int Ide;
        public int SetorIde;
        public int Numero;
        public int Lugares;
        public int Limite;
        /// <summary>
        /// Besides its ordinal role, this field is the one DataAlteracaoForSave is built from.
        /// </summary>
        public int Data_Alteracao;
        public int Tipo;
        public int ReservaData;
        public int Reserva__Ide;
        public int Status;
        public int Funcionario__Ide;
        public int CodigoCatraca;
        public int GarcomNotificacaoData;
        public int ApelidoComanda;
        public int SaveWeb;
        public int AbertaSemProduto;
        public int Filial__Codigo;
        public int Inativo;
        public Movimento_MesaCoreDR Movimento_MesaDR;
        #endregion

        #region Definitions
        /// <summary>
        /// Table name for the generated SQL; TABLE_ALIAS gives the same table the alias MesaCoreDR.
        /// </summary>
        public override string TABLE_NAME { get; } = "Mesa";
        public override string TABLE_ALIAS { get; } = "Mesa AS MesaCoreDR";

        /// <summary>
        /// Each MesaCoreDR owns its own related record objects, and their ordinals live in them,
        /// not in this class. Only SetorDR and FuncionarioDR are used by buildIndexJoin and
        /// fillJoin; MesaReservaDR is created but not read by any method here.
        /// </summary>
        public SetorCoreDR SetorDR = new SetorCoreDR();
        public FuncionarioCoreDR FuncionarioDR = new FuncionarioCoreDR();
        public MesaReservaCoreDR MesaReservaDR = new MesaReservaCoreDR();
        #endregion
        #region Constructor
        public MesaCoreDR() { }
        #endregion

        #region Overide Virtual Property
        /// <summary>
        /// Key condition built with equalOnlyField on Ide, the same helper allUpdateValues uses for
        /// every column.
        /// </summary>
        public override string PK => SqlFilter.equalOnlyField(() => Ide);

        /// <summary>
        /// Built with lessOnlyField rather than equalOnlyField, so this condition compares
        /// Data_Alteracao with a "less" form instead of an equality.
        /// </summary>
        public override string DataAlteracaoForSave => SqlFilter.lessOnlyField(() => Data_Alteracao);
        #endregion

        #region Overide method's

        /// <summary>
        /// Builds one parameter per column, each named by SqlFilter.get on the matching field.
        /// allInsertValues uses the same name for each column, so an insert built from these lists
        /// lines up with these values. The SqlDbType here has to agree with the CLR type fill
        /// produces for that column: Guid maps to UniqueIdentifier, bool to Bit, DateTime to
        /// DateTime, decimal to Decimal, and string to VarChar.
        /// </summary>
        public override SqlParameter[] getParameters(Mesa obj)
        {
            var sqlParameters = new SqlParameter[]
            {
                SqlDbParameter.create(SqlFilter.get(() => Ide), SqlDbType.UniqueIdentifier, obj.Ide),
                SqlDbParameter.create(SqlFilter.get(() => SetorIde), SqlDbType.UniqueIdentifier, obj.SetorIde),
                SqlDbParameter.create(SqlFilter.get(() => Numero), SqlDbType.Int, obj.Numero),
                SqlDbParameter.create(SqlFilter.get(() => Lugares), SqlDbType.Int, obj.Lugares),
                SqlDbParameter.create(SqlFilter.get(() => Limite), SqlDbType.Decimal, obj.Limite),
                SqlDbParameter.create(SqlFilter.get(() => Data_Alteracao), SqlDbType.DateTime, obj.Data_Alteracao),
                SqlDbParameter.create(SqlFilter.get(() => Tipo), SqlDbType.Int, obj.Tipo),
                SqlDbParameter.create(SqlFilter.get(() => ReservaData), SqlDbType.DateTime, obj.ReservaData),
                SqlDbParameter.create(SqlFilter.get(() => Reserva__Ide), SqlDbType.UniqueIdentifier, obj.Reserva__Ide),
                SqlDbParameter.create(SqlFilter.get(() => Status), SqlDbType.Int, obj.Status),
                SqlDbParameter.create(SqlFilter.get(() => Funcionario__Ide), SqlDbType.UniqueIdentifier, obj.Funcionario__Ide),
                SqlDbParameter.create(SqlFilter.get(() => CodigoCatraca), SqlDbType.VarChar, obj.CodigoCatraca),
                SqlDbParameter.create(SqlFilter.get(() => GarcomNotificacaoData), SqlDbType.DateTime, obj.GarcomNotificacaoData),
                SqlDbParameter.create(SqlFilter.get(() => ApelidoComanda), SqlDbType.VarChar, obj.ApelidoComanda),
                SqlDbParameter.create(SqlFilter.get(() => SaveWeb), SqlDbType.Bit, obj.SaveWeb),
                SqlDbParameter.create(SqlFilter.get(() => AbertaSemProduto), SqlDbType.Bit, obj.AbertaSemProduto),
                SqlDbParameter.create(SqlFilter.get(() => Filial__Codigo), SqlDbType.Int, obj.Filial__Codigo),
                SqlDbParameter.create(SqlFilter.get(() => Inativo), SqlDbType.Bit, obj.Inativo)
            };
            return sqlParameters;
        }


        /// <summary>
        /// Column list for an INSERT, in the same order as allInsertValues so that each column
        /// pairs with the value in the same position.
        /// </summary>
        public override string allInsert()
        {
            return $@"
                    {SqlField.onlyField(() => Ide)},
                    {SqlField.onlyField(() => SetorIde)},
                    {SqlField.onlyField(() => Numero)},
                    {SqlField.onlyField(() => Lugares)},
                    {SqlField.onlyField(() => Limite)},
                    {SqlField.onlyField(() => Data_Alteracao)},
                    {SqlField.onlyField(() => Tipo)},
                    {SqlField.onlyField(() => ReservaData)},
                    {SqlField.onlyField(() => Reserva__Ide)},
                    {SqlField.onlyField(() => Status)},
                    {SqlField.onlyField(() => Funcionario__Ide)},
                    {SqlField.onlyField(() => CodigoCatraca)},
                    {SqlField.onlyField(() => GarcomNotificacaoData)},
                    {SqlField.onlyField(() => ApelidoComanda)},
                    {SqlField.onlyField(() => SaveWeb)},
                    {SqlField.onlyField(() => AbertaSemProduto)},
                    {SqlField.onlyField(() => Filial__Codigo)},
                    {SqlField.onlyField(() => Inativo)}
                    ";
        }

        /// <summary>
        /// Value list for an INSERT, built with the same SqlFilter.get naming that getParameters
        /// uses for its parameters.
        /// </summary>
        public override string allInsertValues()
        {
            return $@"
                    {SqlFilter.get(() => Ide)},
                    {SqlFilter.get(() => SetorIde)},
                    {SqlFilter.get(() => Numero)},
                    {SqlFilter.get(() => Lugares)},
                    {SqlFilter.get(() => Limite)},
                    {SqlFilter.get(() => Data_Alteracao)},
                    {SqlFilter.get(() => Tipo)},
                    {SqlFilter.get(() => ReservaData)},
                    {SqlFilter.get(() => Reserva__Ide)},
                    {SqlFilter.get(() => Status)},
                    {SqlFilter.get(() => Funcionario__Ide)},
                    {SqlFilter.get(() => CodigoCatraca)},
                    {SqlFilter.get(() => GarcomNotificacaoData)},
                    {SqlFilter.get(() => ApelidoComanda)},
                    {SqlFilter.get(() => SaveWeb)},
                    {SqlFilter.get(() => AbertaSemProduto)},
                    {SqlFilter.get(() => Filial__Codigo)},
                    {SqlFilter.get(() => Inativo)}
                    ";
        }

        /// <summary>
        /// SET list for an UPDATE, with one entry per column, Ide included.
        /// </summary>
        public override string allUpdateValues()
        {
            return $@"
                    {SqlFilter.equalOnlyField(() => Ide)},
                    {SqlFilter.equalOnlyField(() => SetorIde)},
                    {SqlFilter.equalOnlyField(() => Numero)},
                    {SqlFilter.equalOnlyField(() => Lugares)},
                    {SqlFilter.equalOnlyField(() => Limite)},
                    {SqlFilter.equalOnlyField(() => Data_Alteracao)},
                    {SqlFilter.equalOnlyField(() => Tipo)},
                    {SqlFilter.equalOnlyField(() => ReservaData)},
                    {SqlFilter.equalOnlyField(() => Reserva__Ide)},
                    {SqlFilter.equalOnlyField(() => Status)},
                    {SqlFilter.equalOnlyField(() => Funcionario__Ide)},
                    {SqlFilter.equalOnlyField(() => CodigoCatraca)},
                    {SqlFilter.equalOnlyField(() => GarcomNotificacaoData)},
                    {SqlFilter.equalOnlyField(() => ApelidoComanda)},
                    {SqlFilter.equalOnlyField(() => SaveWeb)},
                    {SqlFilter.equalOnlyField(() => AbertaSemProduto)},
                    {SqlFilter.equalOnlyField(() => Filial__Codigo)},
                    {SqlFilter.equalOnlyField(() => Inativo)}
                    ";
        }

        /// <summary>
        /// Reads one row by position: each field holds the ordinal that buildIndex found, and the
        /// reader extension named for the target type converts that column. For example, if
        /// buildIndex set Numero to 2, then obj.Numero comes from dr.toInt(2).
        /// </summary>
        public override Mesa fill(SqlDataReader dr)
        {
            var obj = new Mesa();
            obj.Ide = dr.toGuid(Ide);
            obj.SetorIde = dr.toGuid(SetorIde);
            obj.Numero = dr.toInt(Numero);
            obj.Lugares = dr.toInt(Lugares);
            obj.Limite = dr.toDecimal(Limite);
            obj.Data_Alteracao = dr.toDateTime(Data_Alteracao);
            obj.Tipo = dr.toInt(Tipo);
            obj.ReservaData = dr.toDateTime(ReservaData);
            obj.Reserva__Ide = dr.toGuid(Reserva__Ide);
            obj.Status = dr.toInt(Status);
            obj.Funcionario__Ide = dr.toGuid(Funcionario__Ide);
            obj.CodigoCatraca = dr.toString(CodigoCatraca);
            obj.GarcomNotificacaoData = dr.toDateTime(GarcomNotificacaoData);
            obj.ApelidoComanda = dr.toString(ApelidoComanda);
            obj.SaveWeb = dr.toBool(SaveWeb);
            obj.AbertaSemProduto = dr.toBool(AbertaSemProduto);
            obj.Filial__Codigo = dr.toInt(Filial__Codigo);
            obj.Inativo = dr.toBool(Inativo);
            return obj;
        }


        /// <summary>
        /// Fills the Mesa first, then the linked Setor and Funcionario from the same row. This only
        /// works when buildIndexJoin has set the ordinals of all three records on this reader.
        /// </summary>
        public override Mesa fillJoin(SqlDataReader dr)
        {
            var obj = fill(dr);
            obj.Setor = SetorDR.fill(dr);
            obj.Funcionario = FuncionarioDR.fill(dr);
            return obj;
        }


        /// <summary>
        /// Must run once per reader, before fill. The optional alias is passed to every getIndex
        /// call, so one Mesa can be located among other tables' columns in a joined result.
        /// </summary>
        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            Ide = SqlFunction.getIndex(() => Ide, dr, alias);
            SetorIde = SqlFunction.getIndex(() => SetorIde, dr, alias);
            Numero = SqlFunction.getIndex(() => Numero, dr, alias);
            Lugares = SqlFunction.getIndex(() => Lugares, dr, alias);
            Limite = SqlFunction.getIndex(() => Limite, dr, alias);
            Data_Alteracao = SqlFunction.getIndex(() => Data_Alteracao, dr, alias);
            Tipo = SqlFunction.getIndex(() => Tipo, dr, alias);
            ReservaData = SqlFunction.getIndex(() => ReservaData, dr, alias);
            Reserva__Ide = SqlFunction.getIndex(() => Reserva__Ide, dr, alias);
            Status = SqlFunction.getIndex(() => Status, dr, alias);
            Funcionario__Ide = SqlFunction.getIndex(() => Funcionario__Ide, dr, alias);
            CodigoCatraca = SqlFunction.getIndex(() => CodigoCatraca, dr, alias);
            GarcomNotificacaoData = SqlFunction.getIndex(() => GarcomNotificacaoData, dr, alias);
            ApelidoComanda = SqlFunction.getIndex(() => ApelidoComanda, dr, alias);
            SaveWeb = SqlFunction.getIndex(() => SaveWeb, dr, alias);
            AbertaSemProduto = SqlFunction.getIndex(() => AbertaSemProduto, dr, alias);
            Filial__Codigo = SqlFunction.getIndex(() => Filial__Codigo, dr, alias);
            Inativo = SqlFunction.getIndex(() => Inativo, dr, alias);
        }

        /// <summary>
        /// Indexes the Mesa columns with the given alias, then the Setor and Funcionario columns.
        /// Those two calls pass no alias, so the related records keep their default lookup even
        /// when this table is aliased.
        /// </summary>
        public override void buildIndexJoin(SqlDataReader dr, string alias = null)
        { 
            buildIndex(dr, alias);
            SetorDR.buildIndex(dr);
            FuncionarioDR.buildIndex(dr);
        }


        /// <summary>
        /// SELECT column list, with each column qualified by the optional alias through
        /// SqlField.get. It uses the same column order as the other lists, though fill reads by the
        /// ordinals from buildIndex rather than by this order.
        /// </summary>
        public override string allFields(string alias = null)
        {
            return $@"
                {SqlField.get(() => Ide, alias)},
                {SqlField.get(() => SetorIde, alias)},
                {SqlField.get(() => Numero, alias)},
                {SqlField.get(() => Lugares, alias)},
                {SqlField.get(() => Limite, alias)},
                {SqlField.get(() => Data_Alteracao, alias)},
                {SqlField.get(() => Tipo, alias)},
                {SqlField.get(() => ReservaData, alias)},
                {SqlField.get(() => Reserva__Ide, alias)},
                {SqlField.get(() => Status, alias)},
                {SqlField.get(() => Funcionario__Ide, alias)},
                {SqlField.get(() => CodigoCatraca, alias)},
                {SqlField.get(() => GarcomNotificacaoData, alias)},
                {SqlField.get(() => ApelidoComanda, alias)},
                {SqlField.get(() => SaveWeb, alias)},
                {SqlField.get(() => AbertaSemProduto, alias)},
                {SqlField.get(() => Filial__Codigo, alias)},
                {SqlField.get(() => Inativo, alias)}
                ";
        }
        #endregion
    }
}
