/*
 * Maps rows of the Financeiro_Caixa table to Financeiro_Caixa entities, and builds the SQL text
 * and parameters the DataRecord base type needs to read, insert and update them. Each int field
 * does two jobs. Lambdas such as () => Ide hand the member to the SqlField, SqlFilter and
 * SqlFunction helpers, and buildIndex stores a reader column position in the field, which fill
 * then reads through. A reader must go through buildIndex, or buildIndexJoin, before fill or
 * fillJoin runs on rows of that same result set. The write side (getParameters, allInsert,
 * allInsertValues, allUpdateValues) lists every column field except Id in one shared order, while
 * the read side (allFields, buildIndex, fill, fillJoin) also covers Id.
 */
using System;
using System.Data.SqlClient;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity;
using Util;
using Util.Extensions;

namespace DALCore.DataRecords
{
    /// <summary>
    /// An instance keeps column positions in its fields between calls. After it is indexed against
    /// one reader, it should fill only rows of that reader until buildIndex runs again. The nested
    /// record objects below keep their own positions the same way.
    /// </summary>
    public class Financeiro_CaixaCoreDR : DataRecord<Financeiro_Caixa>
    {

        /// <summary>
        /// TABLE_ALIAS names the same table under the alias Financeiro_CaixaCoreDR. If the table is
        /// renamed, both strings have to change together.
        /// </summary>
        public override string TABLE_NAME => "Financeiro_Caixa";
        public override string TABLE_ALIAS => "Financeiro_Caixa AS Financeiro_CaixaCoreDR";
        
        /// <summary>
        /// Column fields start at 0, as every C# int field does. If fill runs before buildIndex has
        /// set them, every member is read from reader position 0. Each field is also referenced by
        /// lambda in every SQL list below, so adding or renaming a column means editing all of
        /// those lists.
        /// </summary>
        public int Ide;
        public int Movimento__Ide;
        public int Filial__Codigo;
        public int Caixa__Codigo;
        public int Usuario_Caixa__Codigo;
        public int Usuario_Caixa__Ide;
        public int Movimento_Filial;
        public int Movimento_Sequencia;
        public int Tipo_Movimentacao;
        public int Data;
        public int Descricao;
        public int Dinheiro;
        public int Cheque;
        public int Cartao;
        public int Parcelamento_Boleto;
        public int Parcelamento_Carne;
        public int Parcelamento_Carteira;
        public int Outros;
        public int Troco;
        public int Data_Alteracao;
        public int Caixa_MovIde;
        public int Machine_Name;
        public int Versao;
        /// <summary>
        /// Id is read by allFields, buildIndex, fill and fillJoin, but it appears in none of the
        /// parameter, insert or update lists. A value set on the entity's Id is therefore not
        /// written by this record.
        /// </summary>
        public int Id;
        public int Save_Machine_Mac;
        public int Machine_Mac_Alteracao;
        public int Machine_Name_Alteracao;
        public int Cartao_Credito;
        public int Cartao_Debito;
        public int TokenBridge;
        public int Pix;
        public int SaveWeb;
        public int Caixa__Ide;
        public int CartaoVoucher;
        public int ContaBancaria;

        /// <summary>
        /// These are record helpers for related tables. buildIndexJoin indexes FilialDR, CaixaDR
        /// and Usuario_CaixaDR against the current reader, and fillJoin builds the entity's Filial,
        /// Caixa and Usuario_Caixa from them. Each helper is created once with this instance, so
        /// its stored positions last between calls, like this class's own fields.
        /// </summary>
        public FilialCoreDR FilialDR = new();
        public CaixaCoreDR CaixaDR = new();
        public FuncionarioCoreDR Usuario_CaixaDR = new();
        public MovimentoCoreDR MovimentoDR = new();
        public Financeiro_Caixa_MovCoreDR Financeiro_Caixa_MovDR = new();

        /// <summary>
        /// The key condition is an equality test on Ide alone, built with the same
        /// SqlFilter.equalOnlyField call that allUpdateValues uses for Ide.
        /// </summary>
        public override string PK => SqlFilter.equalOnlyField(() => Ide);
        /// <summary>
        /// Unlike PK, this uses lessOnlyField, so the condition on Data_Alteracao is a less-than
        /// test rather than an equality test.
        /// </summary>
        public override string DataAlteracaoForSave => SqlFilter.lessOnlyField(() => Data_Alteracao);

        /// <summary>
        /// Builds one SqlParameter per written column and names each with SqlFilter.get.
        /// allInsertValues uses that same call for its placeholders, so a placeholder and its
        /// parameter stay paired as long as both lists name the same fields. The declared SqlDbType
        /// has to agree with the converter fill uses for that column. UniqueIdentifier columns are
        /// read back with toGuid, Decimal amounts with toDecimal, SaveWeb (Bit) with toBool,
        /// VarChar text with toString, and DateTime with toDateTime. Id gets no parameter.
        /// </summary>
        public override SqlParameter[] getParameters(Financeiro_Caixa obj) =>
            new SqlParameter[]
            {
                SqlDbParameter.create(SqlFilter.get(() => Ide), System.Data.SqlDbType.UniqueIdentifier, obj.Ide),
                SqlDbParameter.create(SqlFilter.get(() => Movimento__Ide), System.Data.SqlDbType.UniqueIdentifier, obj.Movimento__Ide),
                SqlDbParameter.create(SqlFilter.get(() => Filial__Codigo), System.Data.SqlDbType.Int, obj.Filial__Codigo),
                SqlDbParameter.create(SqlFilter.get(() => Caixa__Codigo), System.Data.SqlDbType.Int, obj.Caixa__Codigo),
                SqlDbParameter.create(SqlFilter.get(() => Usuario_Caixa__Codigo), System.Data.SqlDbType.Int, obj.Usuario_Caixa__Codigo),
                SqlDbParameter.create(SqlFilter.get(() => Usuario_Caixa__Ide), System.Data.SqlDbType.UniqueIdentifier, obj.Usuario_Caixa__Ide),
                SqlDbParameter.create(SqlFilter.get(() => Movimento_Filial), System.Data.SqlDbType.Int, obj.Movimento_Filial),
                SqlDbParameter.create(SqlFilter.get(() => Movimento_Sequencia), System.Data.SqlDbType.Int, obj.Movimento_Sequencia),
                SqlDbParameter.create(SqlFilter.get(() => Tipo_Movimentacao), System.Data.SqlDbType.VarChar, obj.Tipo_Movimentacao),
                SqlDbParameter.create(SqlFilter.get(() => Data), System.Data.SqlDbType.DateTime, obj.Data),
                SqlDbParameter.create(SqlFilter.get(() => Descricao), System.Data.SqlDbType.VarChar, obj.Descricao),
                SqlDbParameter.create(SqlFilter.get(() => Dinheiro), System.Data.SqlDbType.Decimal, obj.Dinheiro),
                SqlDbParameter.create(SqlFilter.get(() => Cheque), System.Data.SqlDbType.Decimal, obj.Cheque),
                SqlDbParameter.create(SqlFilter.get(() => Cartao), System.Data.SqlDbType.Decimal, obj.Cartao),
                SqlDbParameter.create(SqlFilter.get(() => Parcelamento_Boleto), System.Data.SqlDbType.Decimal, obj.Parcelamento_Boleto),
                SqlDbParameter.create(SqlFilter.get(() => Parcelamento_Carne), System.Data.SqlDbType.Decimal, obj.Parcelamento_Carne),
                SqlDbParameter.create(SqlFilter.get(() => Parcelamento_Carteira), System.Data.SqlDbType.Decimal, obj.Parcelamento_Carteira),
                SqlDbParameter.create(SqlFilter.get(() => Outros), System.Data.SqlDbType.Decimal, obj.Outros),
                SqlDbParameter.create(SqlFilter.get(() => Troco), System.Data.SqlDbType.Decimal, obj.Troco),
                SqlDbParameter.create(SqlFilter.get(() => Data_Alteracao), System.Data.SqlDbType.DateTime, obj.Data_Alteracao),
                SqlDbParameter.create(SqlFilter.get(() => Caixa_MovIde), System.Data.SqlDbType.UniqueIdentifier, obj.Caixa_MovIde),
                SqlDbParameter.create(SqlFilter.get(() => Machine_Name), System.Data.SqlDbType.VarChar, obj.Machine_Name),
                SqlDbParameter.create(SqlFilter.get(() => Versao), System.Data.SqlDbType.VarChar, obj.Versao),
                SqlDbParameter.create(SqlFilter.get(() => Save_Machine_Mac), System.Data.SqlDbType.VarChar, obj.Save_Machine_Mac),
                SqlDbParameter.create(SqlFilter.get(() => Machine_Mac_Alteracao), System.Data.SqlDbType.VarChar, obj.Machine_Mac_Alteracao),
                SqlDbParameter.create(SqlFilter.get(() => Machine_Name_Alteracao), System.Data.SqlDbType.VarChar, obj.Machine_Name_Alteracao),
                SqlDbParameter.create(SqlFilter.get(() => Cartao_Credito), System.Data.SqlDbType.Decimal, obj.Cartao_Credito),
                SqlDbParameter.create(SqlFilter.get(() => Cartao_Debito), System.Data.SqlDbType.Decimal, obj.Cartao_Debito),
                SqlDbParameter.create(SqlFilter.get(() => TokenBridge), System.Data.SqlDbType.UniqueIdentifier, obj.TokenBridge),
                SqlDbParameter.create(SqlFilter.get(() => Pix), System.Data.SqlDbType.Decimal, obj.Pix),
                SqlDbParameter.create(SqlFilter.get(() => SaveWeb), System.Data.SqlDbType.Bit, obj.SaveWeb),
                SqlDbParameter.create(SqlFilter.get(() => Caixa__Ide), System.Data.SqlDbType.UniqueIdentifier, obj.Caixa__Ide),
                SqlDbParameter.create(SqlFilter.get(() => CartaoVoucher), System.Data.SqlDbType.Decimal, obj.CartaoVoucher),
                SqlDbParameter.create(SqlFilter.get(() => ContaBancaria), System.Data.SqlDbType.Decimal, obj.ContaBancaria),
            };

        /// <summary>
        /// Column names for the insert, one SqlField.onlyField entry per written field, with no
        /// alias. This list pairs with allInsertValues by position: the first name here (Ide) takes
        /// the first placeholder there, and so on down both lists. Reordering one list without the
        /// other would put values into the wrong columns.
        /// </summary>
        public override String allInsert() =>
            $@"
                    {SqlField.onlyField(() => Ide)},
                    {SqlField.onlyField(() => Movimento__Ide)},
                    {SqlField.onlyField(() => Filial__Codigo)},
                    {SqlField.onlyField(() => Caixa__Codigo)},
                    {SqlField.onlyField(() => Usuario_Caixa__Codigo)},
                    {SqlField.onlyField(() => Usuario_Caixa__Ide)},
                    {SqlField.onlyField(() => Movimento_Filial)},
                    {SqlField.onlyField(() => Movimento_Sequencia)},
                    {SqlField.onlyField(() => Tipo_Movimentacao)},
                    {SqlField.onlyField(() => Data)},
                    {SqlField.onlyField(() => Descricao)},
                    {SqlField.onlyField(() => Dinheiro)},
                    {SqlField.onlyField(() => Cheque)},
                    {SqlField.onlyField(() => Cartao)},
                    {SqlField.onlyField(() => Parcelamento_Boleto)},
                    {SqlField.onlyField(() => Parcelamento_Carne)},
                    {SqlField.onlyField(() => Parcelamento_Carteira)},
                    {SqlField.onlyField(() => Outros)},
                    {SqlField.onlyField(() => Troco)},
                    {SqlField.onlyField(() => Data_Alteracao)},
                    {SqlField.onlyField(() => Caixa_MovIde)},
                    {SqlField.onlyField(() => Machine_Name)},
                    {SqlField.onlyField(() => Versao)},
                    {SqlField.onlyField(() => Save_Machine_Mac)},
                    {SqlField.onlyField(() => Machine_Mac_Alteracao)},
                    {SqlField.onlyField(() => Machine_Name_Alteracao)},
                    {SqlField.onlyField(() => Cartao_Credito)},
                    {SqlField.onlyField(() => Cartao_Debito)},
                    {SqlField.onlyField(() => TokenBridge)},
                    {SqlField.onlyField(() => Pix)},
                    {SqlField.onlyField(() => SaveWeb)},
                    {SqlField.onlyField(() => Caixa__Ide)},
                    {SqlField.onlyField(() => CartaoVoucher)},
                    {SqlField.onlyField(() => ContaBancaria)}
                    ";

        /// <summary>
        /// Placeholders for the insert, paired by position with allInsert. Each SqlFilter.get entry
        /// gives the name that getParameters also assigns to the matching SqlParameter, so all
        /// three lists must hold the same fields. Entries are comma-separated and the last one has
        /// no comma, so appending a field also means adding a comma to the previous last line.
        /// </summary>
        public override String allInsertValues() =>
            $@"
                    {SqlFilter.get(() => Ide)},
                    {SqlFilter.get(() => Movimento__Ide)},
                    {SqlFilter.get(() => Filial__Codigo)},
                    {SqlFilter.get(() => Caixa__Codigo)},
                    {SqlFilter.get(() => Usuario_Caixa__Codigo)},
                    {SqlFilter.get(() => Usuario_Caixa__Ide)},
                    {SqlFilter.get(() => Movimento_Filial)},
                    {SqlFilter.get(() => Movimento_Sequencia)},
                    {SqlFilter.get(() => Tipo_Movimentacao)},
                    {SqlFilter.get(() => Data)},
                    {SqlFilter.get(() => Descricao)},
                    {SqlFilter.get(() => Dinheiro)},
                    {SqlFilter.get(() => Cheque)},
                    {SqlFilter.get(() => Cartao)},
                    {SqlFilter.get(() => Parcelamento_Boleto)},
                    {SqlFilter.get(() => Parcelamento_Carne)},
                    {SqlFilter.get(() => Parcelamento_Carteira)},
                    {SqlFilter.get(() => Outros)},
                    {SqlFilter.get(() => Troco)},
                    {SqlFilter.get(() => Data_Alteracao)},
                    {SqlFilter.get(() => Caixa_MovIde)},
                    {SqlFilter.get(() => Machine_Name)},
                    {SqlFilter.get(() => Versao)},
                    {SqlFilter.get(() => Save_Machine_Mac)},
                    {SqlFilter.get(() => Machine_Mac_Alteracao)},
                    {SqlFilter.get(() => Machine_Name_Alteracao)},
                    {SqlFilter.get(() => Cartao_Credito)},
                    {SqlFilter.get(() => Cartao_Debito)},
                    {SqlFilter.get(() => TokenBridge)},
                    {SqlFilter.get(() => Pix)},
                    {SqlFilter.get(() => SaveWeb)},
                    {SqlFilter.get(() => Caixa__Ide)},
                    {SqlFilter.get(() => CartaoVoucher)},
                    {SqlFilter.get(() => ContaBancaria)}
                    ";

        /// <summary>
        /// Assignments for the update, one equalOnlyField entry per written column. The list
        /// includes Ide itself, so the key column is assigned from its own parameter as well, and
        /// Id is absent. The order here pairs with no other list, but each entry still relies on
        /// getParameters supplying a parameter built by the same SqlFilter naming.
        /// </summary>
        public override String allUpdateValues() =>
            $@"
                    {SqlFilter.equalOnlyField(() => Ide)},
                    {SqlFilter.equalOnlyField(() => Movimento__Ide)},
                    {SqlFilter.equalOnlyField(() => Filial__Codigo)},
                    {SqlFilter.equalOnlyField(() => Caixa__Codigo)},
                    {SqlFilter.equalOnlyField(() => Usuario_Caixa__Codigo)},
                    {SqlFilter.equalOnlyField(() => Usuario_Caixa__Ide)},
                    {SqlFilter.equalOnlyField(() => Movimento_Filial)},
                    {SqlFilter.equalOnlyField(() => Movimento_Sequencia)},
                    {SqlFilter.equalOnlyField(() => Tipo_Movimentacao)},
                    {SqlFilter.equalOnlyField(() => Data)},
                    {SqlFilter.equalOnlyField(() => Descricao)},
                    {SqlFilter.equalOnlyField(() => Dinheiro)},
                    {SqlFilter.equalOnlyField(() => Cheque)},
                    {SqlFilter.equalOnlyField(() => Cartao)},
                    {SqlFilter.equalOnlyField(() => Parcelamento_Boleto)},
                    {SqlFilter.equalOnlyField(() => Parcelamento_Carne)},
                    {SqlFilter.equalOnlyField(() => Parcelamento_Carteira)},
                    {SqlFilter.equalOnlyField(() => Outros)},
                    {SqlFilter.equalOnlyField(() => Troco)},
                    {SqlFilter.equalOnlyField(() => Data_Alteracao)},
                    {SqlFilter.equalOnlyField(() => Caixa_MovIde)},
                    {SqlFilter.equalOnlyField(() => Machine_Name)},
                    {SqlFilter.equalOnlyField(() => Versao)},
                    {SqlFilter.equalOnlyField(() => Save_Machine_Mac)},
                    {SqlFilter.equalOnlyField(() => Machine_Mac_Alteracao)},
                    {SqlFilter.equalOnlyField(() => Machine_Name_Alteracao)},
                    {SqlFilter.equalOnlyField(() => Cartao_Credito)},
                    {SqlFilter.equalOnlyField(() => Cartao_Debito)},
                    {SqlFilter.equalOnlyField(() => TokenBridge)},
                    {SqlFilter.equalOnlyField(() => Pix)},
                    {SqlFilter.equalOnlyField(() => SaveWeb)},
                    {SqlFilter.equalOnlyField(() => Caixa__Ide)},
                    {SqlFilter.equalOnlyField(() => CartaoVoucher)},
                    {SqlFilter.equalOnlyField(() => ContaBancaria)}
                    ";

        /// <summary>
        /// Builds an entity from the current reader row, using the positions buildIndex stored in
        /// the fields. For example, if getIndex returned 9 for Data, then Data is filled by
        /// dr.toDateTime reading position 9. Only this table's columns are read, Id included.
        /// Filial, Caixa and Usuario_Caixa are not assigned here; fillJoin assigns them.
        /// </summary>
        public override Financeiro_Caixa fill(SqlDataReader dr) =>
            new()
            {
                Ide = dr.toGuid(Ide),
                Movimento__Ide = dr.toGuid(Movimento__Ide),
                Filial__Codigo = dr.toInt(Filial__Codigo),
                Caixa__Codigo = dr.toInt(Caixa__Codigo),
                Usuario_Caixa__Codigo = dr.toInt(Usuario_Caixa__Codigo),
                Usuario_Caixa__Ide = dr.toGuid(Usuario_Caixa__Ide),
                Movimento_Filial = dr.toInt(Movimento_Filial),
                Movimento_Sequencia = dr.toInt(Movimento_Sequencia),
                Tipo_Movimentacao = dr.toString(Tipo_Movimentacao),
                Data = dr.toDateTime(Data),
                Descricao = dr.toString(Descricao),
                Dinheiro = dr.toDecimal(Dinheiro),
                Cheque = dr.toDecimal(Cheque),
                Cartao = dr.toDecimal(Cartao),
                Parcelamento_Boleto = dr.toDecimal(Parcelamento_Boleto),
                Parcelamento_Carne = dr.toDecimal(Parcelamento_Carne),
                Parcelamento_Carteira = dr.toDecimal(Parcelamento_Carteira),
                Outros = dr.toDecimal(Outros),
                Troco = dr.toDecimal(Troco),
                Data_Alteracao = dr.toDateTime(Data_Alteracao),
                Caixa_MovIde = dr.toGuid(Caixa_MovIde),
                Machine_Name = dr.toString(Machine_Name),
                Versao = dr.toString(Versao),
                Id = dr.toInt(Id),
                Save_Machine_Mac = dr.toString(Save_Machine_Mac),
                Machine_Mac_Alteracao = dr.toString(Machine_Mac_Alteracao),
                Machine_Name_Alteracao = dr.toString(Machine_Name_Alteracao),
                Cartao_Credito = dr.toDecimal(Cartao_Credito),
                Cartao_Debito = dr.toDecimal(Cartao_Debito),
                TokenBridge = dr.toGuid(TokenBridge),
                Pix = dr.toDecimal(Pix),
                SaveWeb = dr.toBool(SaveWeb),
                Caixa__Ide = dr.toGuid(Caixa__Ide),
                CartaoVoucher = dr.toDecimal(CartaoVoucher),
                ContaBancaria = dr.toDecimal(ContaBancaria)
            };

        /// <summary>
        /// Repeats fill's column reads, then fills Filial, Caixa and Usuario_Caixa by calling the
        /// nested records' fill on the same row. That relies on buildIndexJoin having indexed those
        /// records against this reader; after plain buildIndex, their positions are still 0 or left
        /// over from an earlier reader. The column reads are a separate copy of fill's initializer,
        /// so a column added to fill must also be added here.
        /// </summary>
        public override Financeiro_Caixa fillJoin(SqlDataReader dr) => new()
        {
            Ide = dr.toGuid(Ide),
            Movimento__Ide = dr.toGuid(Movimento__Ide),
            Filial__Codigo = dr.toInt(Filial__Codigo),
            Caixa__Codigo = dr.toInt(Caixa__Codigo),
            Usuario_Caixa__Codigo = dr.toInt(Usuario_Caixa__Codigo),
            Usuario_Caixa__Ide = dr.toGuid(Usuario_Caixa__Ide),
            Movimento_Filial = dr.toInt(Movimento_Filial),
            Movimento_Sequencia = dr.toInt(Movimento_Sequencia),
            Tipo_Movimentacao = dr.toString(Tipo_Movimentacao),
            Data = dr.toDateTime(Data),
            Descricao = dr.toString(Descricao),
            Dinheiro = dr.toDecimal(Dinheiro),
            Cheque = dr.toDecimal(Cheque),
            Cartao = dr.toDecimal(Cartao),
            Parcelamento_Boleto = dr.toDecimal(Parcelamento_Boleto),
            Parcelamento_Carne = dr.toDecimal(Parcelamento_Carne),
            Parcelamento_Carteira = dr.toDecimal(Parcelamento_Carteira),
            Outros = dr.toDecimal(Outros),
            Troco = dr.toDecimal(Troco),
            Data_Alteracao = dr.toDateTime(Data_Alteracao),
            Caixa_MovIde = dr.toGuid(Caixa_MovIde),
            Machine_Name = dr.toString(Machine_Name),
            Versao = dr.toString(Versao),
            Id = dr.toInt(Id),
            Save_Machine_Mac = dr.toString(Save_Machine_Mac),
            Machine_Mac_Alteracao = dr.toString(Machine_Mac_Alteracao),
            Machine_Name_Alteracao = dr.toString(Machine_Name_Alteracao),
            Cartao_Credito = dr.toDecimal(Cartao_Credito),
            Cartao_Debito = dr.toDecimal(Cartao_Debito),
            TokenBridge = dr.toGuid(TokenBridge),
            Pix = dr.toDecimal(Pix),
            SaveWeb = dr.toBool(SaveWeb),
            Caixa__Ide = dr.toGuid(Caixa__Ide),
            CartaoVoucher = dr.toDecimal(CartaoVoucher),
            ContaBancaria = dr.toDecimal(ContaBancaria),
            Filial = FilialDR.fill(dr),
            Caixa = CaixaDR.fill(dr),
            Usuario_Caixa = Usuario_CaixaDR.fill(dr)
           };

        /// <summary>
        /// Looks up each column's position once per result set through SqlFunction.getIndex,
        /// passing the member lambda, the reader and the optional alias. The result is stored in
        /// the field of the same name, so fill and fillJoin can read every row by position without
        /// repeating the lookup. The alias is passed through unchanged and defaults to null.
        /// </summary>
        public override void buildIndex(SqlDataReader dr, String alias = null)
        {
            Ide = SqlFunction.getIndex(() => Ide, dr, alias);
            Movimento__Ide = SqlFunction.getIndex(() => Movimento__Ide, dr, alias);
            Filial__Codigo = SqlFunction.getIndex(() => Filial__Codigo, dr, alias);
            Caixa__Codigo = SqlFunction.getIndex(() => Caixa__Codigo, dr, alias);
            Usuario_Caixa__Codigo = SqlFunction.getIndex(() => Usuario_Caixa__Codigo, dr, alias);
            Usuario_Caixa__Ide = SqlFunction.getIndex(() => Usuario_Caixa__Ide, dr, alias);
            Movimento_Filial = SqlFunction.getIndex(() => Movimento_Filial, dr, alias);
            Movimento_Sequencia = SqlFunction.getIndex(() => Movimento_Sequencia, dr, alias);
            Tipo_Movimentacao = SqlFunction.getIndex(() => Tipo_Movimentacao, dr, alias);
            Data = SqlFunction.getIndex(() => Data, dr, alias);
            Descricao = SqlFunction.getIndex(() => Descricao, dr, alias);
            Dinheiro = SqlFunction.getIndex(() => Dinheiro, dr, alias);
            Cheque = SqlFunction.getIndex(() => Cheque, dr, alias);
            Cartao = SqlFunction.getIndex(() => Cartao, dr, alias);
            Parcelamento_Boleto = SqlFunction.getIndex(() => Parcelamento_Boleto, dr, alias);
            Parcelamento_Carne = SqlFunction.getIndex(() => Parcelamento_Carne, dr, alias);
            Parcelamento_Carteira = SqlFunction.getIndex(() => Parcelamento_Carteira, dr, alias);
            Outros = SqlFunction.getIndex(() => Outros, dr, alias);
            Troco = SqlFunction.getIndex(() => Troco, dr, alias);
            Data_Alteracao = SqlFunction.getIndex(() => Data_Alteracao, dr, alias);
            Caixa_MovIde = SqlFunction.getIndex(() => Caixa_MovIde, dr, alias);
            Machine_Name = SqlFunction.getIndex(() => Machine_Name, dr, alias);
            Versao = SqlFunction.getIndex(() => Versao, dr, alias);
            Id = SqlFunction.getIndex(() => Id, dr, alias);
            Save_Machine_Mac = SqlFunction.getIndex(() => Save_Machine_Mac, dr, alias);
            Machine_Mac_Alteracao = SqlFunction.getIndex(() => Machine_Mac_Alteracao, dr, alias);
            Machine_Name_Alteracao = SqlFunction.getIndex(() => Machine_Name_Alteracao, dr, alias);
            Cartao_Credito = SqlFunction.getIndex(() => Cartao_Credito, dr, alias);
            Cartao_Debito = SqlFunction.getIndex(() => Cartao_Debito, dr, alias);
            TokenBridge = SqlFunction.getIndex(() => TokenBridge, dr, alias);
            Pix = SqlFunction.getIndex(() => Pix, dr, alias);
            SaveWeb = SqlFunction.getIndex(() => SaveWeb, dr, alias);
            Caixa__Ide = SqlFunction.getIndex(() => Caixa__Ide, dr, alias);
            CartaoVoucher = SqlFunction.getIndex(() => CartaoVoucher, dr, alias);
            ContaBancaria = SqlFunction.getIndex(() => ContaBancaria, dr, alias);
        }

        /// <summary>
        /// Must run before fillJoin on the same reader. It first indexes this record's own columns
        /// with the caller's alias, then each nested record's columns.
        /// </summary>
        public override void buildIndexJoin(SqlDataReader dr, String alias = null)
        {
            buildIndex(dr, alias);
            // The nested records are indexed with no alias argument. Whatever alias was passed in,
            // their columns are looked up with alias null, their buildIndex default.
            FilialDR.buildIndex(dr);
            CaixaDR.buildIndex(dr);
            Usuario_CaixaDR.buildIndex(dr);
        }

        /// <summary>
        /// Select-list text covering every column field, Id included, each qualified with the
        /// optional alias. Its entries match the fields buildIndex looks up. A column added here
        /// without a buildIndex line, or the other way round, leaves fill reading a position that
        /// was never set.
        /// </summary>
        public override string allFields(String alias = null) =>
            $@"
                {SqlField.get(() => Ide, alias)},
                {SqlField.get(() => Movimento__Ide, alias)},
                {SqlField.get(() => Filial__Codigo, alias)},
                {SqlField.get(() => Caixa__Codigo, alias)},
                {SqlField.get(() => Usuario_Caixa__Codigo, alias)},
                {SqlField.get(() => Usuario_Caixa__Ide, alias)},
                {SqlField.get(() => Movimento_Filial, alias)},
                {SqlField.get(() => Movimento_Sequencia, alias)},
                {SqlField.get(() => Tipo_Movimentacao, alias)},
                {SqlField.get(() => Data, alias)},
                {SqlField.get(() => Descricao, alias)},
                {SqlField.get(() => Dinheiro, alias)},
                {SqlField.get(() => Cheque, alias)},
                {SqlField.get(() => Cartao, alias)},
                {SqlField.get(() => Parcelamento_Boleto, alias)},
                {SqlField.get(() => Parcelamento_Carne, alias)},
                {SqlField.get(() => Parcelamento_Carteira, alias)},
                {SqlField.get(() => Outros, alias)},
                {SqlField.get(() => Troco, alias)},
                {SqlField.get(() => Data_Alteracao, alias)},
                {SqlField.get(() => Caixa_MovIde, alias)},
                {SqlField.get(() => Machine_Name, alias)},
                {SqlField.get(() => Versao, alias)},
                {SqlField.get(() => Id, alias)},
                {SqlField.get(() => Save_Machine_Mac, alias)},
                {SqlField.get(() => Machine_Mac_Alteracao, alias)},
                {SqlField.get(() => Machine_Name_Alteracao, alias)},
                {SqlField.get(() => Cartao_Credito, alias)},
                {SqlField.get(() => Cartao_Debito, alias)},
                {SqlField.get(() => TokenBridge, alias)},
                {SqlField.get(() => Pix, alias)},
                {SqlField.get(() => SaveWeb, alias)},
                {SqlField.get(() => Caixa__Ide, alias)},
                {SqlField.get(() => CartaoVoucher, alias)},
                {SqlField.get(() => ContaBancaria, alias)}
                ";

    }
}
