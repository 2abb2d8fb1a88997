/*
 * Maps rows of the Financeiro_Caixa_Mov table to Financeiro_Caixa_Mov entities for the DataRecord
 * base class. It supplies the table name and alias, the INSERT column and value lists, the UPDATE
 * assignments, the SqlParameters for a save, the select list, and the methods that turn a
 * SqlDataReader row back into an entity. Each column is represented by a public int field that
 * does two jobs. Passed inside a lambda such as () => Ide, it gives the SqlFilter, SqlField and
 * SqlFunction helpers the column to work on. As a value, it holds the index that buildIndex got
 * from SqlFunction.getIndex and that fill hands to the reader. Reading therefore needs buildIndex,
 * or buildIndexJoin for joined rows, to run against a reader before fill or fillJoin reads from
 * it; the joined path fills the entity and then lets four related DataRecords read their own
 * columns from the same row.
 */
namespace DALCore.DataRecords
{
    using Entity;
    using DALCore;
    using System;
    using System.Data.SqlClient;
    using System.Linq.Expressions;
    using DALCore.Databases;
    using Util.Extensions;
    using Util;
    using System.Data;
    using DALCore.Databases.SqlRecords;

    /// <summary>
    /// The class holds state: its 34 int fields are overwritten by every buildIndex call, so an
    /// instance's indexes belong to the reader it was last indexed against, and each instance
    /// creates its own four related DataRecords when it is constructed.
    /// </summary>
    public class Financeiro_Caixa_MovCoreDR : DataRecord<Financeiro_Caixa_Mov>
    {
        /// <summary>
        /// TABLE_NAME is the bare table name; TABLE_ALIAS below is the same table followed by AS
        /// and an alias, the form a FROM or JOIN clause takes.
        /// </summary>
        public override string TABLE_NAME { get; } = "Financeiro_Caixa_Mov";
        
        /// <summary>
        /// The alias is the class name itself, written as "table AS alias", so the table can be
        /// qualified by that name when it is joined with the related tables.
        /// </summary>
        public override string TABLE_ALIAS { get; } = "Financeiro_Caixa_Mov AS Financeiro_Caixa_MovCoreDR";
        
        //Campos da Tabela
        public int Ide;
        /// <summary>
        /// Like Ide above it, every int field here stands for one column. Passed in a lambda it
        /// names the column for the Sql helpers, and its value is the index buildIndex stored,
        /// which fill passes to the reader. All start at 0 until buildIndex runs, so a fill on an
        /// unindexed instance passes index 0 for every column.
        /// </summary>
        public int Filial;
        public int Mov_Caixa;
        public int Caixa;
        public int Abertura;
        public int Fechamento;
        public int Abertura_Usuario;
        public int Abertura_Usuario__Ide;
        public int Fechamento_Usuario;
        public int Fechamento_Usuario__Ide;
        public int Confere_Dinheiro;
        public int Confere_Cheque;
        public int Confere_Cartao;
        public int Confere_Cartao_Credito;
        public int Confere_Cartao_Debito;
        public int Confere_Parcelamento_Boleto;
        public int Confere_Parcelamento_Carne;
        public int Confere_Parcelamento_Carteira;
        public int Confere_Outros;
        public int Data_Alteracao;
        /// <summary>
        /// Id is looked up in buildIndex, read in fill and listed in allFields, but it appears in
        /// none of getParameters, allInsert, allInsertValues or allUpdateValues, so this class
        /// reads it and never writes it.
        /// </summary>
        public int Id;
        public int MachineName;
        public int FundoProximaAbertura;
        public int FundoAberturaAtual;
        public int FundoAberturaEsperada;
        public int SaveMachineMac;
        public int ConferePix;
        public int CaixaWeb;
        public int SaveWeb;
        public int Caixa__Ide;
        public int ConfereCartaoVoucher;
        public int ConfereContaBancaria;
        public int Observacao;
        public int MachineNameFechamento;            
        
        //Campos em Relacionamento
        public FilialCoreDR FilialObjDR = new FilialCoreDR();
        /// <summary>
        /// Each related DataRecord is kept in a field so it can hold the column indexes of its
        /// joined table between buildIndexJoin and fillJoin; they are used only on that join path.
        /// </summary>
        public CaixaCoreDR CaixaDR = new CaixaCoreDR();
        /// <summary>
        /// Opening and closing operator both use FuncionarioCoreDR, yet they need two instances:
        /// with a single one, the "fechamento" call in buildIndexJoin would overwrite the indexes
        /// stored by the "abertura" call, and fillJoin would then read the closing operator's
        /// columns for both objects.
        /// </summary>
        public FuncionarioCoreDR Abertura_UsuarioObjDR = new FuncionarioCoreDR();
        public FuncionarioCoreDR Fechamento_UsuarioObjDR = new FuncionarioCoreDR();

        //Montagem do Where da PK
        public override string PK => SqlFilter.equalOnlyField(() => Ide)
        ;

        /// <summary>
        /// PK, just above, is the key condition built with SqlFilter.equalOnlyField on Ide; this
        /// condition is built on Data_Alteracao with SqlFilter.lessOnlyField instead, and
        /// getParameters also supplies a parameter for Data_Alteracao.
        /// </summary>
        public override string DataAlteracaoForSave => SqlFilter.lessOnlyField(() => Data_Alteracao);

        //Atribuição dos parâmetros
        public override SqlParameter[] getParameters(Financeiro_Caixa_Mov obj)
        {
            // Builds one parameter per written column, 33 in all (every field except Id), each
            // named by SqlFilter.get, the same call allInsertValues uses for its placeholders, so
            // both lists must gain or lose a column together. The SqlDbType of each entry matches
            // the reader method fill uses for that column: UniqueIdentifier with toGuid, DateTime
            // with toDateTime, Decimal with toDecimal, Bit with toBool, VarChar with toString and
            // Int with toInt.
            return new SqlParameter[]
            {
                SqlDbParameter.create(SqlFilter.get(() => Ide), System.Data.SqlDbType.UniqueIdentifier, obj.Ide),
                SqlDbParameter.create(SqlFilter.get(() => Filial), System.Data.SqlDbType.Int, obj.Filial),
                SqlDbParameter.create(SqlFilter.get(() => Mov_Caixa), System.Data.SqlDbType.Int, obj.Mov_Caixa),
                SqlDbParameter.create(SqlFilter.get(() => Caixa), System.Data.SqlDbType.Int, obj.Caixa),
                SqlDbParameter.create(SqlFilter.get(() => Abertura), System.Data.SqlDbType.DateTime, obj.Abertura),
                SqlDbParameter.create(SqlFilter.get(() => Fechamento), System.Data.SqlDbType.DateTime, obj.Fechamento),
                SqlDbParameter.create(SqlFilter.get(() => Abertura_Usuario), System.Data.SqlDbType.Int, obj.Abertura_Usuario),
                SqlDbParameter.create(SqlFilter.get(() => Abertura_Usuario__Ide), System.Data.SqlDbType.UniqueIdentifier, obj.Abertura_Usuario__Ide),
                SqlDbParameter.create(SqlFilter.get(() => Fechamento_Usuario), System.Data.SqlDbType.Int, obj.Fechamento_Usuario),
                SqlDbParameter.create(SqlFilter.get(() => Fechamento_Usuario__Ide), System.Data.SqlDbType.UniqueIdentifier, obj.Fechamento_Usuario__Ide),
                SqlDbParameter.create(SqlFilter.get(() => Confere_Dinheiro), System.Data.SqlDbType.Decimal, obj.Confere_Dinheiro),
                SqlDbParameter.create(SqlFilter.get(() => Confere_Cheque), System.Data.SqlDbType.Decimal, obj.Confere_Cheque),
                SqlDbParameter.create(SqlFilter.get(() => Confere_Cartao), System.Data.SqlDbType.Decimal, obj.Confere_Cartao),
                SqlDbParameter.create(SqlFilter.get(() => Confere_Cartao_Credito), System.Data.SqlDbType.Decimal, obj.Confere_Cartao_Credito),
                SqlDbParameter.create(SqlFilter.get(() => Confere_Cartao_Debito), System.Data.SqlDbType.Decimal, obj.Confere_Cartao_Debito),
                SqlDbParameter.create(SqlFilter.get(() => Confere_Parcelamento_Boleto), System.Data.SqlDbType.Decimal, obj.Confere_Parcelamento_Boleto),
                SqlDbParameter.create(SqlFilter.get(() => Confere_Parcelamento_Carne), System.Data.SqlDbType.Decimal, obj.Confere_Parcelamento_Carne),
                SqlDbParameter.create(SqlFilter.get(() => Confere_Parcelamento_Carteira), System.Data.SqlDbType.Decimal, obj.Confere_Parcelamento_Carteira),
                SqlDbParameter.create(SqlFilter.get(() => Confere_Outros), System.Data.SqlDbType.Decimal, obj.Confere_Outros),
                SqlDbParameter.create(SqlFilter.get(() => Data_Alteracao), System.Data.SqlDbType.DateTime, obj.Data_Alteracao),
                SqlDbParameter.create(SqlFilter.get(() => MachineName), System.Data.SqlDbType.VarChar, obj.MachineName),
                SqlDbParameter.create(SqlFilter.get(() => FundoProximaAbertura), System.Data.SqlDbType.Decimal, obj.FundoProximaAbertura),
                SqlDbParameter.create(SqlFilter.get(() => FundoAberturaAtual), System.Data.SqlDbType.Decimal, obj.FundoAberturaAtual),
                SqlDbParameter.create(SqlFilter.get(() => FundoAberturaEsperada), System.Data.SqlDbType.Decimal, obj.FundoAberturaEsperada),
                SqlDbParameter.create(SqlFilter.get(() => SaveMachineMac), System.Data.SqlDbType.VarChar, obj.SaveMachineMac),
                SqlDbParameter.create(SqlFilter.get(() => ConferePix), System.Data.SqlDbType.Decimal, obj.ConferePix),
                SqlDbParameter.create(SqlFilter.get(() => CaixaWeb), System.Data.SqlDbType.Bit, obj.CaixaWeb),
                SqlDbParameter.create(SqlFilter.get(() => SaveWeb), System.Data.SqlDbType.Bit, obj.SaveWeb),
                SqlDbParameter.create(SqlFilter.get(() => Caixa__Ide), System.Data.SqlDbType.UniqueIdentifier, obj.Caixa__Ide),
                SqlDbParameter.create(SqlFilter.get(() => ConfereCartaoVoucher), System.Data.SqlDbType.Decimal, obj.ConfereCartaoVoucher),
                SqlDbParameter.create(SqlFilter.get(() => ConfereContaBancaria), System.Data.SqlDbType.Decimal, obj.ConfereContaBancaria),
                SqlDbParameter.create(SqlFilter.get(() => Observacao), System.Data.SqlDbType.VarChar, obj.Observacao),
                SqlDbParameter.create(SqlFilter.get(() => MachineNameFechamento), System.Data.SqlDbType.VarChar, obj.MachineNameFechamento),
            };
        }        

        /// <summary>
        /// Returns the INSERT column list, comma separated, with SqlField.onlyField giving each
        /// column without an alias. An INSERT column list pairs with its VALUES list by position,
        /// so this list and allInsertValues must keep the same 33 columns in the same order.
        /// </summary>
        public override string allInsert()
        {
            // The last entry has no trailing comma, so a column added at the end also needs a
            // comma after the entry that was last before it, here and in the other lists built
            // this way.
            return @"
                    " + SqlField.onlyField(() => Ide) + @",
                    " + SqlField.onlyField(() => Filial) + @",
                    " + SqlField.onlyField(() => Mov_Caixa) + @",
                    " + SqlField.onlyField(() => Caixa) + @",
                    " + SqlField.onlyField(() => Abertura) + @",
                    " + SqlField.onlyField(() => Fechamento) + @",
                    " + SqlField.onlyField(() => Abertura_Usuario) + @",
                    " + SqlField.onlyField(() => Abertura_Usuario__Ide) + @",
                    " + SqlField.onlyField(() => Fechamento_Usuario) + @",
                    " + SqlField.onlyField(() => Fechamento_Usuario__Ide) + @",
                    " + SqlField.onlyField(() => Confere_Dinheiro) + @",
                    " + SqlField.onlyField(() => Confere_Cheque) + @",
                    " + SqlField.onlyField(() => Confere_Cartao) + @",
                    " + SqlField.onlyField(() => Confere_Cartao_Credito) + @",
                    " + SqlField.onlyField(() => Confere_Cartao_Debito) + @",
                    " + SqlField.onlyField(() => Confere_Parcelamento_Boleto) + @",
                    " + SqlField.onlyField(() => Confere_Parcelamento_Carne) + @",
                    " + SqlField.onlyField(() => Confere_Parcelamento_Carteira) + @",
                    " + SqlField.onlyField(() => Confere_Outros) + @",
                    " + SqlField.onlyField(() => Data_Alteracao) + @",
                    " + SqlField.onlyField(() => MachineName) + @",
                    " + SqlField.onlyField(() => FundoProximaAbertura) + @",
                    " + SqlField.onlyField(() => FundoAberturaAtual) + @",
                    " + SqlField.onlyField(() => FundoAberturaEsperada) + @",
                    " + SqlField.onlyField(() => SaveMachineMac) + @",
                    " + SqlField.onlyField(() => ConferePix) + @",
                    " + SqlField.onlyField(() => CaixaWeb) + @",
                    " + SqlField.onlyField(() => SaveWeb) + @",
                    " + SqlField.onlyField(() => Caixa__Ide) + @",
                    " + SqlField.onlyField(() => ConfereCartaoVoucher) + @",
                    " + SqlField.onlyField(() => ConfereContaBancaria) + @",
                    " + SqlField.onlyField(() => Observacao) + @",
                    " + SqlField.onlyField(() => MachineNameFechamento) + @"
                    ";
        }

        /// <summary>
        /// Returns the VALUES list: one SqlFilter.get placeholder per column, in allInsert's order,
        /// each answered by the parameter getParameters builds from the same call.
        /// </summary>
        public override string allInsertValues()
        {
            return @"
                    " + SqlFilter.get(() => Ide) + @",
                    " + SqlFilter.get(() => Filial) + @",
                    " + SqlFilter.get(() => Mov_Caixa) + @",
                    " + SqlFilter.get(() => Caixa) + @",
                    " + SqlFilter.get(() => Abertura) + @",
                    " + SqlFilter.get(() => Fechamento) + @",
                    " + SqlFilter.get(() => Abertura_Usuario) + @",
                    " + SqlFilter.get(() => Abertura_Usuario__Ide) + @",
                    " + SqlFilter.get(() => Fechamento_Usuario) + @",
                    " + SqlFilter.get(() => Fechamento_Usuario__Ide) + @",
                    " + SqlFilter.get(() => Confere_Dinheiro) + @",
                    " + SqlFilter.get(() => Confere_Cheque) + @",
                    " + SqlFilter.get(() => Confere_Cartao) + @",
                    " + SqlFilter.get(() => Confere_Cartao_Credito) + @",
                    " + SqlFilter.get(() => Confere_Cartao_Debito) + @",
                    " + SqlFilter.get(() => Confere_Parcelamento_Boleto) + @",
                    " + SqlFilter.get(() => Confere_Parcelamento_Carne) + @",
                    " + SqlFilter.get(() => Confere_Parcelamento_Carteira) + @",
                    " + SqlFilter.get(() => Confere_Outros) + @",
                    " + SqlFilter.get(() => Data_Alteracao) + @",
                    " + SqlFilter.get(() => MachineName) + @",
                    " + SqlFilter.get(() => FundoProximaAbertura) + @",
                    " + SqlFilter.get(() => FundoAberturaAtual) + @",
                    " + SqlFilter.get(() => FundoAberturaEsperada) + @",
                    " + SqlFilter.get(() => SaveMachineMac) + @",
                    " + SqlFilter.get(() => ConferePix) + @",
                    " + SqlFilter.get(() => CaixaWeb) + @",
                    " + SqlFilter.get(() => SaveWeb) + @",
                    " + SqlFilter.get(() => Caixa__Ide) + @",
                    " + SqlFilter.get(() => ConfereCartaoVoucher) + @",
                    " + SqlFilter.get(() => ConfereContaBancaria) + @",
                    " + SqlFilter.get(() => Observacao) + @",
                    " + SqlFilter.get(() => MachineNameFechamento) + @"
                    ";
        }

        /// <summary>
        /// Returns the SET list as one equalOnlyField entry per written column, in the same order
        /// as the insert lists. Ide is its first entry, the same equalOnlyField(() =&gt; Ide) text
        /// PK uses, so the key column appears in the SET list as well as in the key condition; Id
        /// is absent, as in the insert lists.
        /// </summary>
        public override string allUpdateValues()
        {
            return @"
                    " + SqlFilter.equalOnlyField(() => Ide) + @",
                    " + SqlFilter.equalOnlyField(() => Filial) + @",
                    " + SqlFilter.equalOnlyField(() => Mov_Caixa) + @",
                    " + SqlFilter.equalOnlyField(() => Caixa) + @",
                    " + SqlFilter.equalOnlyField(() => Abertura) + @",
                    " + SqlFilter.equalOnlyField(() => Fechamento) + @",
                    " + SqlFilter.equalOnlyField(() => Abertura_Usuario) + @",
                    " + SqlFilter.equalOnlyField(() => Abertura_Usuario__Ide) + @",
                    " + SqlFilter.equalOnlyField(() => Fechamento_Usuario) + @",
                    " + SqlFilter.equalOnlyField(() => Fechamento_Usuario__Ide) + @",
                    " + SqlFilter.equalOnlyField(() => Confere_Dinheiro) + @",
                    " + SqlFilter.equalOnlyField(() => Confere_Cheque) + @",
                    " + SqlFilter.equalOnlyField(() => Confere_Cartao) + @",
                    " + SqlFilter.equalOnlyField(() => Confere_Cartao_Credito) + @",
                    " + SqlFilter.equalOnlyField(() => Confere_Cartao_Debito) + @",
                    " + SqlFilter.equalOnlyField(() => Confere_Parcelamento_Boleto) + @",
                    " + SqlFilter.equalOnlyField(() => Confere_Parcelamento_Carne) + @",
                    " + SqlFilter.equalOnlyField(() => Confere_Parcelamento_Carteira) + @",
                    " + SqlFilter.equalOnlyField(() => Confere_Outros) + @",
                    " + SqlFilter.equalOnlyField(() => Data_Alteracao) + @",
                    " + SqlFilter.equalOnlyField(() => MachineName) + @",
                    " + SqlFilter.equalOnlyField(() => FundoProximaAbertura) + @",
                    " + SqlFilter.equalOnlyField(() => FundoAberturaAtual) + @",
                    " + SqlFilter.equalOnlyField(() => FundoAberturaEsperada) + @",
                    " + SqlFilter.equalOnlyField(() => SaveMachineMac) + @",
                    " + SqlFilter.equalOnlyField(() => ConferePix) + @",
                    " + SqlFilter.equalOnlyField(() => CaixaWeb) + @",
                    " + SqlFilter.equalOnlyField(() => SaveWeb) + @",
                    " + SqlFilter.equalOnlyField(() => Caixa__Ide) + @",
                    " + SqlFilter.equalOnlyField(() => ConfereCartaoVoucher) + @",
                    " + SqlFilter.equalOnlyField(() => ConfereContaBancaria) + @",
                    " + SqlFilter.equalOnlyField(() => Observacao) + @",
                    " + SqlFilter.equalOnlyField(() => MachineNameFechamento) + @"
                    ";
        }

        /// <summary>
        /// Builds a new entity from the reader's current row. It reads each column through the
        /// index that buildIndex stored in the matching field and converts it with the reader
        /// extension for its type. It never calls Read itself, so the caller positions the reader
        /// on a row first.
        /// </summary>
        public override Financeiro_Caixa_Mov fill(SqlDataReader dr)
        {
            // A fresh entity is created per call, so entities filled from successive rows share no
            // object.
            Financeiro_Caixa_Mov obj = new Financeiro_Caixa_Mov();
            obj.Ide = dr.toGuid(Ide);
            obj.Filial = dr.toInt(Filial);
            obj.Mov_Caixa = dr.toInt(Mov_Caixa);
            obj.Caixa = dr.toInt(Caixa);
            obj.Abertura = dr.toDateTime(Abertura);
            obj.Fechamento = dr.toDateTime(Fechamento);
            obj.Abertura_Usuario = dr.toInt(Abertura_Usuario);
            obj.Abertura_Usuario__Ide = dr.toGuid(Abertura_Usuario__Ide);
            obj.Fechamento_Usuario = dr.toInt(Fechamento_Usuario);
            obj.Fechamento_Usuario__Ide = dr.toGuid(Fechamento_Usuario__Ide);
            obj.Confere_Dinheiro = dr.toDecimal(Confere_Dinheiro);
            obj.Confere_Cheque = dr.toDecimal(Confere_Cheque);
            obj.Confere_Cartao = dr.toDecimal(Confere_Cartao);
            obj.Confere_Cartao_Credito = dr.toDecimal(Confere_Cartao_Credito);
            obj.Confere_Cartao_Debito = dr.toDecimal(Confere_Cartao_Debito);
            obj.Confere_Parcelamento_Boleto = dr.toDecimal(Confere_Parcelamento_Boleto);
            obj.Confere_Parcelamento_Carne = dr.toDecimal(Confere_Parcelamento_Carne);
            obj.Confere_Parcelamento_Carteira = dr.toDecimal(Confere_Parcelamento_Carteira);
            obj.Confere_Outros = dr.toDecimal(Confere_Outros);
            obj.Data_Alteracao = dr.toDateTime(Data_Alteracao);
            obj.Id = dr.toInt(Id);
            obj.MachineName = dr.toString(MachineName);
            obj.FundoProximaAbertura = dr.toDecimal(FundoProximaAbertura);
            obj.FundoAberturaAtual = dr.toDecimal(FundoAberturaAtual);
            obj.FundoAberturaEsperada = dr.toDecimal(FundoAberturaEsperada);
            obj.SaveMachineMac = dr.toString(SaveMachineMac);
            obj.ConferePix = dr.toDecimal(ConferePix);
            obj.CaixaWeb = dr.toBool(CaixaWeb);
            obj.SaveWeb = dr.toBool(SaveWeb);
            obj.Caixa__Ide = dr.toGuid(Caixa__Ide);
            obj.ConfereCartaoVoucher = dr.toDecimal(ConfereCartaoVoucher);
            obj.ConfereContaBancaria = dr.toDecimal(ConfereContaBancaria);
            obj.Observacao = dr.toString(Observacao);
            // This method does not assign FilialObj, CaixaObj or the two operator objects; only
            // fillJoin sets them.
            obj.MachineNameFechamento = dr.toString(MachineNameFechamento);
            return obj;
        }

        /// <summary>
        /// Fills the entity with fill and then lets each related DataRecord build its object from
        /// that same row, using the indexes buildIndexJoin gave it. No Read happens in between, so
        /// all five objects come from one joined row.
        /// </summary>
        public override Financeiro_Caixa_Mov fillJoin(SqlDataReader dr)
        {
            Financeiro_Caixa_Mov obj = fill(dr);
            obj.FilialObj = FilialObjDR.fill(dr);
            obj.CaixaObj = CaixaDR.fill(dr);
            // The two operator objects are read by separate instances, each through the indexes it
            // stored under its own alias in buildIndexJoin.
            obj.Abertura_UsuarioObj = Abertura_UsuarioObjDR.fill(dr);
            obj.Fechamento_UsuarioObj = Fechamento_UsuarioObjDR.fill(dr);
            return obj;
        }

        /// <summary>
        /// For each of the 34 columns, including Id, asks SqlFunction.getIndex for its index in
        /// this reader, optionally under an alias, and stores the result in that column's field.
        /// fill and fillJoin read through these values, so this must run against a reader before
        /// either of them reads from it.
        /// </summary>
        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            // The same alias, null by default, is passed to every lookup, so one call indexes all
            // columns under a single qualifier.
            Ide = SqlFunction.getIndex(() => Ide, dr, alias); 
            Filial = SqlFunction.getIndex(() => Filial, dr, alias); 
            Mov_Caixa = SqlFunction.getIndex(() => Mov_Caixa, dr, alias); 
            Caixa = SqlFunction.getIndex(() => Caixa, dr, alias); 
            Abertura = SqlFunction.getIndex(() => Abertura, dr, alias); 
            Fechamento = SqlFunction.getIndex(() => Fechamento, dr, alias); 
            Abertura_Usuario = SqlFunction.getIndex(() => Abertura_Usuario, dr, alias); 
            Abertura_Usuario__Ide = SqlFunction.getIndex(() => Abertura_Usuario__Ide, dr, alias); 
            Fechamento_Usuario = SqlFunction.getIndex(() => Fechamento_Usuario, dr, alias); 
            Fechamento_Usuario__Ide = SqlFunction.getIndex(() => Fechamento_Usuario__Ide, dr, alias); 
            Confere_Dinheiro = SqlFunction.getIndex(() => Confere_Dinheiro, dr, alias); 
            Confere_Cheque = SqlFunction.getIndex(() => Confere_Cheque, dr, alias); 
            Confere_Cartao = SqlFunction.getIndex(() => Confere_Cartao, dr, alias); 
            Confere_Cartao_Credito = SqlFunction.getIndex(() => Confere_Cartao_Credito, dr, alias); 
            Confere_Cartao_Debito = SqlFunction.getIndex(() => Confere_Cartao_Debito, dr, alias); 
            Confere_Parcelamento_Boleto = SqlFunction.getIndex(() => Confere_Parcelamento_Boleto, dr, alias); 
            Confere_Parcelamento_Carne = SqlFunction.getIndex(() => Confere_Parcelamento_Carne, dr, alias); 
            Confere_Parcelamento_Carteira = SqlFunction.getIndex(() => Confere_Parcelamento_Carteira, dr, alias); 
            Confere_Outros = SqlFunction.getIndex(() => Confere_Outros, dr, alias); 
            Data_Alteracao = SqlFunction.getIndex(() => Data_Alteracao, dr, alias); 
            // Id is indexed like the other columns even though no save path uses it, because fill
            // reads it and allFields selects it.
            Id = SqlFunction.getIndex(() => Id, dr, alias); 
            MachineName = SqlFunction.getIndex(() => MachineName, dr, alias); 
            FundoProximaAbertura = SqlFunction.getIndex(() => FundoProximaAbertura, dr, alias); 
            FundoAberturaAtual = SqlFunction.getIndex(() => FundoAberturaAtual, dr, alias); 
            FundoAberturaEsperada = SqlFunction.getIndex(() => FundoAberturaEsperada, dr, alias); 
            SaveMachineMac = SqlFunction.getIndex(() => SaveMachineMac, dr, alias); 
            ConferePix = SqlFunction.getIndex(() => ConferePix, dr, alias); 
            CaixaWeb = SqlFunction.getIndex(() => CaixaWeb, dr, alias); 
            SaveWeb = SqlFunction.getIndex(() => SaveWeb, dr, alias); 
            Caixa__Ide = SqlFunction.getIndex(() => Caixa__Ide, dr, alias); 
            ConfereCartaoVoucher = SqlFunction.getIndex(() => ConfereCartaoVoucher, dr, alias); 
            ConfereContaBancaria = SqlFunction.getIndex(() => ConfereContaBancaria, dr, alias); 
            Observacao = SqlFunction.getIndex(() => Observacao, dr, alias); 
            MachineNameFechamento = SqlFunction.getIndex(() => MachineNameFechamento, dr, alias);
        }

        /// <summary>
        /// Indexes this table with the given alias, the branch and register without one, and the
        /// two operators under their own aliases ("abertura", "fechamento"), as they share column
        /// names.
        /// </summary>
        public override void buildIndexJoin(SqlDataReader dr, string alias = null)
        {
            buildIndex(dr, alias);
            FilialObjDR.buildIndex(dr);
            CaixaDR.buildIndex(dr);
            // The two FuncionarioCoreDR instances each receive a different alias here, and
            // fillJoin later fills Abertura_UsuarioObj and Fechamento_UsuarioObj through them.
            Abertura_UsuarioObjDR.buildIndex(dr, "abertura");
            Fechamento_UsuarioObjDR.buildIndex(dr, "fechamento");
        }

        /// <summary>
        /// Returns the select list of all 34 columns, including Id, each passed through
        /// SqlField.get with the optional alias. Its order differs from the insert lists, with
        /// SaveMachineMac and MachineName swapped; fill reads through the indexes buildIndex looks
        /// up for each field, not through positions in this list.
        /// </summary>
        public override string allFields(string alias = null)
        {
            return @"
                " + SqlField.get(() => Ide, alias) + @",
                " + SqlField.get(() => Filial, alias) + @",
                " + SqlField.get(() => Mov_Caixa, alias) + @",
                " + SqlField.get(() => Caixa, alias) + @",
                " + SqlField.get(() => Abertura, alias) + @",
                " + SqlField.get(() => Fechamento, alias) + @",
                " + SqlField.get(() => Abertura_Usuario, alias) + @",
                " + SqlField.get(() => Abertura_Usuario__Ide, alias) + @",
                " + SqlField.get(() => Fechamento_Usuario, alias) + @",
                " + SqlField.get(() => Fechamento_Usuario__Ide, alias) + @",
                " + SqlField.get(() => Confere_Dinheiro, alias) + @",
                " + SqlField.get(() => Confere_Cheque, alias) + @",
                " + SqlField.get(() => Confere_Cartao, alias) + @",
                " + SqlField.get(() => Confere_Cartao_Credito, alias) + @",
                " + SqlField.get(() => Confere_Cartao_Debito, alias) + @",
                " + SqlField.get(() => Confere_Parcelamento_Boleto, alias) + @",
                " + SqlField.get(() => Confere_Parcelamento_Carne, alias) + @",
                " + SqlField.get(() => Confere_Parcelamento_Carteira, alias) + @",
                " + SqlField.get(() => Confere_Outros, alias) + @",
                " + SqlField.get(() => Data_Alteracao, alias) + @",
                " + SqlField.get(() => Id, alias) + @",
                " + SqlField.get(() => SaveMachineMac, alias) + @",
                " + SqlField.get(() => FundoProximaAbertura, alias) + @",
                " + SqlField.get(() => FundoAberturaAtual, alias) + @",
                " + SqlField.get(() => FundoAberturaEsperada, alias) + @",
                " + SqlField.get(() => MachineName, alias) + @",
                " + SqlField.get(() => ConferePix, alias) + @",
                " + SqlField.get(() => CaixaWeb, alias) + @",
                " + SqlField.get(() => SaveWeb, alias) + @",
                " + SqlField.get(() => Caixa__Ide, alias) + @",
                " + SqlField.get(() => ConfereCartaoVoucher, alias) + @",
                " + SqlField.get(() => ConfereContaBancaria, alias) + @",
                " + SqlField.get(() => Observacao, alias) + @",
                " + SqlField.get(() => MachineNameFechamento, alias) + @"
                ";
        }
    	
    }
}
