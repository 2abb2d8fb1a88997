/*
 * Maps rows of the FormaPagamento table to and from FormaPagamento entities for the shared
 * DataRecord base. Each int field holds a column ordinal for the column of the same name.
 * buildIndex or buildIndexJoin resolves those ordinals from a SqlDataReader, and fill or fillJoin
 * then uses them to copy one row into a new entity, so indexing must happen first for each reader.
 * For writes, allInsert, allInsertValues and allUpdateValues produce column lists and
 * placeholders. The placeholder names come from the same lambdas that getParameters uses, so the
 * SQL text and the parameter array agree on names.
 */
using Entity;
using System;
using System.Data.SqlClient;
using DALCore.Databases.SqlRecords;
using System.Linq.Expressions;
using Util.Extensions;

namespace DALCore.DataRecords
{
    /// <summary>
    /// Keep every column in step across all members. A new column needs an int field and an entry
    /// in getParameters, allInsert, allInsertValues, allUpdateValues, fill, buildIndex and
    /// allFields. The SqlDbType given in getParameters must also suit the dr.toX converter that
    /// fill uses for that column.
    /// </summary>
    public class FormaPagamentoCoreDR : DALCore.Databases.DataRecord<FormaPagamento>
    {
        /// <summary>
        /// Bare table name, without the AS clause that TABLE_ALIAS adds.
        /// </summary>
        public override string TABLE_NAME { get; } = "FormaPagamento";

        /// <summary>
        /// Table name plus an AS clause that names the table after this class. SQL built from this
        /// string therefore refers to the table as FormaPagamentoCoreDR.
        /// </summary>
        public override string TABLE_ALIAS { get; } = "FormaPagamento AS FormaPagamentoCoreDR";

        /// <summary>
        /// Holds a column ordinal in the current reader, not a column value. buildIndex sets it and
        /// fill reads it. Until buildIndex runs it is 0, like every int field here, so fill would
        /// read every column from ordinal 0. The lambdas such as () =&gt; Ide give the SQL helpers
        /// the member itself, so the field name doubles as the column name.
        /// </summary>
        public int Ide;

        public int Descricao;

        public int UtilizarEm;

        public int Tipo;

        public int TipoParcelamento;

        /// <summary>
        /// Unlike the __Ide links, which are sent as UniqueIdentifier and read with toGuid, this
        /// link is sent as Int and read with toInt.
        /// </summary>
        public int Banco__Codigo;

        public int DividirEm;

        public int Intervalo;

        public int TipoIntervalo;

        public int DiaBase;

        public int ComEntradaObrigatoria;

        public int SolicitarCliente;

        public int SelfSendNfce;

        public int Inativo;

        public int ContaBancariaCarteira__Ide;

        public int UtilizarTef;

        public int ContaBancaria__Ide;

        public int TicketAutomatico;

        /// <summary>
        /// Written as a DateTime parameter, and also the column behind DataAlteracaoForSave.
        /// </summary>
        public int DataAlteracao;

        public int SelfSendCfe;

        public int LayoutTicket__Ide;

        public int FinanciadoAdministradora;

        public int Comportamento;

        public int SolicitarAutorizacao;

        public int ParcelaQtdeMax;

        public int TabelaPreco__Ide;

        public int ValorMinimoAceito;

        public int UsarComoEntrada;

        public int Status;

        /// <summary>
        /// Selected by allFields and read by fill, but it appears in none of getParameters,
        /// allInsert, allInsertValues or allUpdateValues, so this class never writes it.
        /// </summary>
        public int Id;

        public int EntradaPercMinimo;

        public int ViasTef;

        public int Codigo;

        public int FormaPagamentoFilialCodigo;

        public int AdministradoraCartao__Ide;

        public int SaveWeb;

        public int UtilizarAutoatendimento;

        public int PixTroco;

        /// <summary>
        /// Mapper for the joined AdministradoraCartao columns. It is created with this record, so
        /// buildIndexJoin and fillJoin can call it directly, and it keeps its own ordinals apart
        /// from this record's.
        /// </summary>
        public AdministradoraCartaoCoreDR AdministradoraCartaoDR = new AdministradoraCartaoCoreDR();

        /// <summary>
        /// Mapper for the joined Banco columns, indexed in buildIndexJoin and read in fillJoin like
        /// the other related mappers.
        /// </summary>
        public BancoCoreDR BancoDR = new BancoCoreDR();

        /// <summary>
        /// Mapper for the joined ContaBancariaCarteira columns, used the same way as the Banco
        /// mapper.
        /// </summary>
        public ContaBancariaCarteiraCoreDR ContaBancariaCarteiraDR = new ContaBancariaCarteiraCoreDR();

        /// <summary>
        /// Mapper for the joined ContaBancaria columns, used the same way as the Banco mapper.
        /// </summary>
        public ContaBancariaCoreDR ContaBancariaDR = new ContaBancariaCoreDR();

        public Movimento_FinanceiroCoreDR Movimento_FinanceiroDR;

        public BandeiraCartaoCoreDR BandeiraCartaoCoreDR = new BandeiraCartaoCoreDR();

        public Cli_ForCoreDR CliForCoreDR = new Cli_ForCoreDR();

        /// <summary>
        /// Key condition built from Ide alone, with the same helper that allUpdateValues uses. The
        /// row is therefore identified by its GUID, not by Id or Codigo.
        /// </summary>
        public override string PK => SqlFilter.equalOnlyField(() => Ide);

        /// <summary>
        /// Uses lessOnlyField instead of equalOnlyField, so the base class gets a less-than
        /// comparison on DataAlteracao rather than an equality match.
        /// </summary>
        public override string DataAlteracaoForSave => SqlFilter.lessOnlyField(() => DataAlteracao);

        /// <summary>
        /// Builds one parameter for each written column, 37 in all. Each is named with
        /// SqlFilter.get, so it matches the placeholder that allInsertValues and allUpdateValues
        /// produce for the same column. Types pair with fill's converters: UniqueIdentifier with
        /// toGuid, VarChar with toString, Int with toInt, Bit with toBool, Decimal with toDecimal
        /// and DateTime with toDateTime.
        /// </summary>
        public override SqlParameter[] getParameters(FormaPagamento obj)
        {
            // SqlClient binds parameters to placeholders by name, so this array's order doesn't
            // have to follow the SQL lists. The comma after the last entry is legal in a C# array
            // initializer.
            SqlParameter[] parameters =
            {
                SqlDbParameter.create(SqlFilter.get(() => Ide), System.Data.SqlDbType.UniqueIdentifier, obj.Ide),

                SqlDbParameter.create(SqlFilter.get(() => Descricao), System.Data.SqlDbType.VarChar, obj.Descricao),

                SqlDbParameter.create(SqlFilter.get(() => UtilizarEm), System.Data.SqlDbType.VarChar, obj.UtilizarEm),

                SqlDbParameter.create(SqlFilter.get(() => Tipo), System.Data.SqlDbType.Int, obj.Tipo),

                SqlDbParameter.create(SqlFilter.get(() => TipoParcelamento), System.Data.SqlDbType.VarChar, obj.TipoParcelamento),

                SqlDbParameter.create(SqlFilter.get(() => Banco__Codigo), System.Data.SqlDbType.Int, obj.Banco__Codigo),

                SqlDbParameter.create(SqlFilter.get(() => DividirEm), System.Data.SqlDbType.Int, obj.DividirEm),

                SqlDbParameter.create(SqlFilter.get(() => Intervalo), System.Data.SqlDbType.Int, obj.Intervalo),

                SqlDbParameter.create(SqlFilter.get(() => TipoIntervalo), System.Data.SqlDbType.VarChar, obj.TipoIntervalo),

                SqlDbParameter.create(SqlFilter.get(() => DiaBase), System.Data.SqlDbType.Int, obj.DiaBase),

                SqlDbParameter.create(SqlFilter.get(() => ComEntradaObrigatoria), System.Data.SqlDbType.Bit, obj.ComEntradaObrigatoria),

                SqlDbParameter.create(SqlFilter.get(() => SolicitarCliente), System.Data.SqlDbType.Bit, obj.SolicitarCliente),

                SqlDbParameter.create(SqlFilter.get(() => SelfSendNfce), System.Data.SqlDbType.Bit, obj.SelfSendNfce),

                SqlDbParameter.create(SqlFilter.get(() => Inativo), System.Data.SqlDbType.Bit, obj.Inativo),

                SqlDbParameter.create(SqlFilter.get(() => ContaBancariaCarteira__Ide), System.Data.SqlDbType.UniqueIdentifier, obj.ContaBancariaCarteira__Ide),

                SqlDbParameter.create(SqlFilter.get(() => UtilizarTef), System.Data.SqlDbType.Bit, obj.UtilizarTef),

                SqlDbParameter.create(SqlFilter.get(() => ContaBancaria__Ide), System.Data.SqlDbType.UniqueIdentifier, obj.ContaBancaria__Ide),

                SqlDbParameter.create(SqlFilter.get(() => TicketAutomatico), System.Data.SqlDbType.Bit, obj.TicketAutomatico),

                SqlDbParameter.create(SqlFilter.get(() => DataAlteracao), System.Data.SqlDbType.DateTime, obj.DataAlteracao),

                SqlDbParameter.create(SqlFilter.get(() => SelfSendCfe), System.Data.SqlDbType.Bit, obj.SelfSendCfe),

                SqlDbParameter.create(SqlFilter.get(() => LayoutTicket__Ide), System.Data.SqlDbType.UniqueIdentifier, obj.LayoutTicket__Ide),

                SqlDbParameter.create(SqlFilter.get(() => FinanciadoAdministradora), System.Data.SqlDbType.Bit, obj.FinanciadoAdministradora),

                SqlDbParameter.create(SqlFilter.get(() => Comportamento), System.Data.SqlDbType.Int, obj.Comportamento),

                SqlDbParameter.create(SqlFilter.get(() => SolicitarAutorizacao), System.Data.SqlDbType.Bit, obj.SolicitarAutorizacao),

                SqlDbParameter.create(SqlFilter.get(() => ParcelaQtdeMax), System.Data.SqlDbType.Int, obj.ParcelaQtdeMax),

                SqlDbParameter.create(SqlFilter.get(() => TabelaPreco__Ide), System.Data.SqlDbType.UniqueIdentifier, obj.TabelaPreco__Ide),

                SqlDbParameter.create(SqlFilter.get(() => ValorMinimoAceito), System.Data.SqlDbType.Decimal, obj.ValorMinimoAceito),

                SqlDbParameter.create(SqlFilter.get(() => UsarComoEntrada), System.Data.SqlDbType.Bit, obj.UsarComoEntrada),

                SqlDbParameter.create(SqlFilter.get(() => Status), System.Data.SqlDbType.Int, obj.Status),

                SqlDbParameter.create(SqlFilter.get(() => EntradaPercMinimo), System.Data.SqlDbType.Decimal, obj.EntradaPercMinimo),

                SqlDbParameter.create(SqlFilter.get(() => ViasTef), System.Data.SqlDbType.Int, obj.ViasTef),

                SqlDbParameter.create(SqlFilter.get(() => Codigo), System.Data.SqlDbType.VarChar, obj.Codigo),

                SqlDbParameter.create(SqlFilter.get(() => FormaPagamentoFilialCodigo), System.Data.SqlDbType.VarChar, obj.FormaPagamentoFilialCodigo),

                SqlDbParameter.create(SqlFilter.get(() => AdministradoraCartao__Ide), System.Data.SqlDbType.UniqueIdentifier, obj.AdministradoraCartao__Ide),

                SqlDbParameter.create(SqlFilter.get(() => SaveWeb), System.Data.SqlDbType.Bit, obj.SaveWeb),

                SqlDbParameter.create(SqlFilter.get(() => UtilizarAutoatendimento), System.Data.SqlDbType.Bit, obj.UtilizarAutoatendimento),

                SqlDbParameter.create(SqlFilter.get(() => PixTroco), System.Data.SqlDbType.Bit, obj.PixTroco),

            };

            return parameters;
        }

        /// <summary>
        /// Column list for an INSERT, with 37 bare column names from SqlField.onlyField and no
        /// alias. INSERT pairs columns with values by position, so entry n here must be the same
        /// column as entry n in allInsertValues. The last entry has no comma, so appending a column
        /// also means adding a comma to the line before it.
        /// </summary>
        public override string allInsert()
        {
            return $@"
                    {SqlField.onlyField(() => Ide) },
                    {SqlField.onlyField(() => Descricao) },
                    {SqlField.onlyField(() => UtilizarEm) },
                    {SqlField.onlyField(() => Tipo) },
                    {SqlField.onlyField(() => TipoParcelamento) },
                    {SqlField.onlyField(() => Banco__Codigo) },
                    {SqlField.onlyField(() => DividirEm) },
                    {SqlField.onlyField(() => Intervalo) },
                    {SqlField.onlyField(() => TipoIntervalo) },
                    {SqlField.onlyField(() => DiaBase) },
                    {SqlField.onlyField(() => ComEntradaObrigatoria) },
                    {SqlField.onlyField(() => SolicitarCliente) },
                    {SqlField.onlyField(() => SelfSendNfce) },
                    {SqlField.onlyField(() => Inativo) },
                    {SqlField.onlyField(() => ContaBancariaCarteira__Ide) },
                    {SqlField.onlyField(() => UtilizarTef) },
                    {SqlField.onlyField(() => ContaBancaria__Ide) },
                    {SqlField.onlyField(() => TicketAutomatico) },
                    {SqlField.onlyField(() => DataAlteracao) },
                    {SqlField.onlyField(() => SelfSendCfe) },
                    {SqlField.onlyField(() => LayoutTicket__Ide) },
                    {SqlField.onlyField(() => FinanciadoAdministradora) },
                    {SqlField.onlyField(() => Comportamento) },
                    {SqlField.onlyField(() => SolicitarAutorizacao) },
                    {SqlField.onlyField(() => ParcelaQtdeMax) },
                    {SqlField.onlyField(() => TabelaPreco__Ide) },
                    {SqlField.onlyField(() => ValorMinimoAceito) },
                    {SqlField.onlyField(() => UsarComoEntrada) },
                    {SqlField.onlyField(() => Status) },
                    {SqlField.onlyField(() => EntradaPercMinimo) },
                    {SqlField.onlyField(() => ViasTef) },
                    {SqlField.onlyField(() => Codigo) },
                    {SqlField.onlyField(() => FormaPagamentoFilialCodigo) },
                    {SqlField.onlyField(() => AdministradoraCartao__Ide) },
                    {SqlField.onlyField(() => SaveWeb) },
                    {SqlField.onlyField(() => UtilizarAutoatendimento) },
                    {SqlField.onlyField(() => PixTroco) }
                    ";
        }

        /// <summary>
        /// Placeholder list that matches allInsert position by position. Each item is the same
        /// SqlFilter.get name that getParameters gives its parameter. For example, the fourth entry
        /// is Tipo's placeholder, so obj.Tipo lands in the fourth column, Tipo.
        /// </summary>
        public override string allInsertValues()
        {
            return $@"
                    {SqlFilter.get(() => Ide) },
                    {SqlFilter.get(() => Descricao) },
                    {SqlFilter.get(() => UtilizarEm) },
                    {SqlFilter.get(() => Tipo) },
                    {SqlFilter.get(() => TipoParcelamento) },
                    {SqlFilter.get(() => Banco__Codigo) },
                    {SqlFilter.get(() => DividirEm) },
                    {SqlFilter.get(() => Intervalo) },
                    {SqlFilter.get(() => TipoIntervalo) },
                    {SqlFilter.get(() => DiaBase) },
                    {SqlFilter.get(() => ComEntradaObrigatoria) },
                    {SqlFilter.get(() => SolicitarCliente) },
                    {SqlFilter.get(() => SelfSendNfce) },
                    {SqlFilter.get(() => Inativo) },
                    {SqlFilter.get(() => ContaBancariaCarteira__Ide) },
                    {SqlFilter.get(() => UtilizarTef) },
                    {SqlFilter.get(() => ContaBancaria__Ide) },
                    {SqlFilter.get(() => TicketAutomatico) },
                    {SqlFilter.get(() => DataAlteracao) },
                    {SqlFilter.get(() => SelfSendCfe) },
                    {SqlFilter.get(() => LayoutTicket__Ide) },
                    {SqlFilter.get(() => FinanciadoAdministradora) },
                    {SqlFilter.get(() => Comportamento) },
                    {SqlFilter.get(() => SolicitarAutorizacao) },
                    {SqlFilter.get(() => ParcelaQtdeMax) },
                    {SqlFilter.get(() => TabelaPreco__Ide) },
                    {SqlFilter.get(() => ValorMinimoAceito) },
                    {SqlFilter.get(() => UsarComoEntrada) },
                    {SqlFilter.get(() => Status) },
                    {SqlFilter.get(() => EntradaPercMinimo) },
                    {SqlFilter.get(() => ViasTef) },
                    {SqlFilter.get(() => Codigo) },
                    {SqlFilter.get(() => FormaPagamentoFilialCodigo) },
                    {SqlFilter.get(() => AdministradoraCartao__Ide) },
                    {SqlFilter.get(() => SaveWeb) },
                    {SqlFilter.get(() => UtilizarAutoatendimento) },
                    {SqlFilter.get(() => PixTroco) }
                    ";
        }

        /// <summary>
        /// Assignment list for an UPDATE, with one equalOnlyField per written column, the same
        /// helper PK uses. Ide appears here as well as in PK, so the key column is assigned its own
        /// parameter value. Id is left out, as in every write list.
        /// </summary>
        public override string allUpdateValues()
        {
            return $@"
                    {SqlFilter.equalOnlyField(() => Ide) },
                    {SqlFilter.equalOnlyField(() => Descricao) },
                    {SqlFilter.equalOnlyField(() => UtilizarEm) },
                    {SqlFilter.equalOnlyField(() => Tipo) },
                    {SqlFilter.equalOnlyField(() => TipoParcelamento) },
                    {SqlFilter.equalOnlyField(() => Banco__Codigo) },
                    {SqlFilter.equalOnlyField(() => DividirEm) },
                    {SqlFilter.equalOnlyField(() => Intervalo) },
                    {SqlFilter.equalOnlyField(() => TipoIntervalo) },
                    {SqlFilter.equalOnlyField(() => DiaBase) },
                    {SqlFilter.equalOnlyField(() => ComEntradaObrigatoria) },
                    {SqlFilter.equalOnlyField(() => SolicitarCliente) },
                    {SqlFilter.equalOnlyField(() => SelfSendNfce) },
                    {SqlFilter.equalOnlyField(() => Inativo) },
                    {SqlFilter.equalOnlyField(() => ContaBancariaCarteira__Ide) },
                    {SqlFilter.equalOnlyField(() => UtilizarTef) },
                    {SqlFilter.equalOnlyField(() => ContaBancaria__Ide) },
                    {SqlFilter.equalOnlyField(() => TicketAutomatico) },
                    {SqlFilter.equalOnlyField(() => DataAlteracao) },
                    {SqlFilter.equalOnlyField(() => SelfSendCfe) },
                    {SqlFilter.equalOnlyField(() => LayoutTicket__Ide) },
                    {SqlFilter.equalOnlyField(() => FinanciadoAdministradora) },
                    {SqlFilter.equalOnlyField(() => Comportamento) },
                    {SqlFilter.equalOnlyField(() => SolicitarAutorizacao) },
                    {SqlFilter.equalOnlyField(() => ParcelaQtdeMax) },
                    {SqlFilter.equalOnlyField(() => TabelaPreco__Ide) },
                    {SqlFilter.equalOnlyField(() => ValorMinimoAceito) },
                    {SqlFilter.equalOnlyField(() => UsarComoEntrada) },
                    {SqlFilter.equalOnlyField(() => Status) },
                    {SqlFilter.equalOnlyField(() => EntradaPercMinimo) },
                    {SqlFilter.equalOnlyField(() => ViasTef) },
                    {SqlFilter.equalOnlyField(() => Codigo) },
                    {SqlFilter.equalOnlyField(() => FormaPagamentoFilialCodigo) },
                    {SqlFilter.equalOnlyField(() => AdministradoraCartao__Ide) },
                    {SqlFilter.equalOnlyField(() => SaveWeb) },
                    {SqlFilter.equalOnlyField(() => UtilizarAutoatendimento) },
                    {SqlFilter.equalOnlyField(() => PixTroco) }
                    ";
        }

        /// <summary>
        /// Copies the reader's current row into a new entity, using the ordinals set by the last
        /// buildIndex call. No Read call is made here, so the caller must already have positioned
        /// dr on a row. All 38 selected columns are read, Id included, each with the converter that
        /// matches its type.
        /// </summary>
        public override FormaPagamento fill(SqlDataReader dr)
        {
            // Creates a fresh entity on each call, so objects returned for successive rows don't
            // share state.
            FormaPagamento obj = new FormaPagamento();

            // Ide here is an ordinal, so dr.toGuid(Ide) reads whatever column sits at that
            // position. If buildIndex resolved Ide to 0, this reads column 0 as a GUID.
            obj.Ide = dr.toGuid(Ide);

            obj.Descricao = dr.toString(Descricao);

            obj.UtilizarEm = dr.toString(UtilizarEm);

            obj.Tipo = dr.toInt(Tipo);

            obj.TipoParcelamento = dr.toString(TipoParcelamento);

            obj.Banco__Codigo = dr.toInt(Banco__Codigo);

            obj.DividirEm = dr.toInt(DividirEm);

            obj.Intervalo = dr.toInt(Intervalo);

            obj.TipoIntervalo = dr.toString(TipoIntervalo);

            obj.DiaBase = dr.toInt(DiaBase);

            obj.ComEntradaObrigatoria = dr.toBool(ComEntradaObrigatoria);

            obj.SolicitarCliente = dr.toBool(SolicitarCliente);

            obj.SelfSendNfce = dr.toBool(SelfSendNfce);

            obj.Inativo = dr.toBool(Inativo);

            obj.ContaBancariaCarteira__Ide = dr.toGuid(ContaBancariaCarteira__Ide);

            obj.UtilizarTef = dr.toBool(UtilizarTef);

            obj.ContaBancaria__Ide = dr.toGuid(ContaBancaria__Ide);

            obj.TicketAutomatico = dr.toBool(TicketAutomatico);

            obj.DataAlteracao = dr.toDateTime(DataAlteracao);

            obj.SelfSendCfe = dr.toBool(SelfSendCfe);

            obj.LayoutTicket__Ide = dr.toGuid(LayoutTicket__Ide);

            obj.FinanciadoAdministradora = dr.toBool(FinanciadoAdministradora);

            obj.Comportamento = dr.toInt(Comportamento);

            obj.SolicitarAutorizacao = dr.toBool(SolicitarAutorizacao);

            obj.ParcelaQtdeMax = dr.toInt(ParcelaQtdeMax);

            obj.TabelaPreco__Ide = dr.toGuid(TabelaPreco__Ide);

            // Decimal column, sent with SqlDbType.Decimal in getParameters. EntradaPercMinimo is
            // handled the same way.
            obj.ValorMinimoAceito = dr.toDecimal(ValorMinimoAceito);

            obj.UsarComoEntrada = dr.toBool(UsarComoEntrada);

            obj.Status = dr.toInt(Status);

            obj.Id = dr.toInt(Id);

            obj.EntradaPercMinimo = dr.toDecimal(EntradaPercMinimo);

            obj.ViasTef = dr.toInt(ViasTef);

            obj.Codigo = dr.toString(Codigo);

            obj.FormaPagamentoFilialCodigo = dr.toString(FormaPagamentoFilialCodigo);

            obj.AdministradoraCartao__Ide = dr.toGuid(AdministradoraCartao__Ide);

            obj.SaveWeb = dr.toBool(SaveWeb);

            obj.UtilizarAutoatendimento = dr.toBool(UtilizarAutoatendimento);

            obj.PixTroco = dr.toBool(PixTroco);

            return obj;
        }

        /// <summary>
        /// Fills this record first, then one related object from the same row for each joined
        /// mapper. The reader must come from a query that selects all of those tables' columns, and
        /// buildIndexJoin, not just buildIndex, must already have run on it. Otherwise the related
        /// mappers would read with ordinals left at 0 or from an earlier reader.
        /// </summary>
        public override FormaPagamento fillJoin(SqlDataReader dr)
        {
            // Reuses fill, so the base columns are read exactly as in the non-join path.
            FormaPagamento obj = fill(dr);

            obj.AdministradoraCartao = AdministradoraCartaoDR.fill(dr);

            obj.Banco = BancoDR.fill(dr);

            obj.ContaBancariaCarteira = ContaBancariaCarteiraDR.fill(dr);

            obj.ContaBancaria = ContaBancariaDR.fill(dr);

            return obj;
        }

        /// <summary>
        /// Resolves each column's ordinal in dr through SqlFunction.getIndex, passing alias through
        /// unchanged. This is the same alias argument allFields takes, so the lookup and the select
        /// list agree on naming. Run it once per reader before fill, because ordinals depend on
        /// that query's select list. A new reader needs a new call.
        /// </summary>
        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            // Overwrites the previous ordinal, so this mapper reflects only the reader it was last
            // indexed against.
            Ide = SqlFunction.getIndex(() => Ide, dr, alias);

            Descricao = SqlFunction.getIndex(() => Descricao, dr, alias);

            UtilizarEm = SqlFunction.getIndex(() => UtilizarEm, dr, alias);

            Tipo = SqlFunction.getIndex(() => Tipo, dr, alias);

            TipoParcelamento = SqlFunction.getIndex(() => TipoParcelamento, dr, alias);

            Banco__Codigo = SqlFunction.getIndex(() => Banco__Codigo, dr, alias);

            DividirEm = SqlFunction.getIndex(() => DividirEm, dr, alias);

            Intervalo = SqlFunction.getIndex(() => Intervalo, dr, alias);

            TipoIntervalo = SqlFunction.getIndex(() => TipoIntervalo, dr, alias);

            DiaBase = SqlFunction.getIndex(() => DiaBase, dr, alias);

            ComEntradaObrigatoria = SqlFunction.getIndex(() => ComEntradaObrigatoria, dr, alias);

            SolicitarCliente = SqlFunction.getIndex(() => SolicitarCliente, dr, alias);

            SelfSendNfce = SqlFunction.getIndex(() => SelfSendNfce, dr, alias);

            Inativo = SqlFunction.getIndex(() => Inativo, dr, alias);

            ContaBancariaCarteira__Ide = SqlFunction.getIndex(() => ContaBancariaCarteira__Ide, dr, alias);

            UtilizarTef = SqlFunction.getIndex(() => UtilizarTef, dr, alias);

            ContaBancaria__Ide = SqlFunction.getIndex(() => ContaBancaria__Ide, dr, alias);

            TicketAutomatico = SqlFunction.getIndex(() => TicketAutomatico, dr, alias);

            DataAlteracao = SqlFunction.getIndex(() => DataAlteracao, dr, alias);

            SelfSendCfe = SqlFunction.getIndex(() => SelfSendCfe, dr, alias);

            LayoutTicket__Ide = SqlFunction.getIndex(() => LayoutTicket__Ide, dr, alias);

            FinanciadoAdministradora = SqlFunction.getIndex(() => FinanciadoAdministradora, dr, alias);

            Comportamento = SqlFunction.getIndex(() => Comportamento, dr, alias);

            SolicitarAutorizacao = SqlFunction.getIndex(() => SolicitarAutorizacao, dr, alias);

            ParcelaQtdeMax = SqlFunction.getIndex(() => ParcelaQtdeMax, dr, alias);

            TabelaPreco__Ide = SqlFunction.getIndex(() => TabelaPreco__Ide, dr, alias);

            ValorMinimoAceito = SqlFunction.getIndex(() => ValorMinimoAceito, dr, alias);

            UsarComoEntrada = SqlFunction.getIndex(() => UsarComoEntrada, dr, alias);

            Status = SqlFunction.getIndex(() => Status, dr, alias);

            // Id gets an ordinal like the written columns, because fill reads it.
            Id = SqlFunction.getIndex(() => Id, dr, alias);

            EntradaPercMinimo = SqlFunction.getIndex(() => EntradaPercMinimo, dr, alias);

            ViasTef = SqlFunction.getIndex(() => ViasTef, dr, alias);

            Codigo = SqlFunction.getIndex(() => Codigo, dr, alias);

            FormaPagamentoFilialCodigo = SqlFunction.getIndex(() => FormaPagamentoFilialCodigo, dr, alias);

            AdministradoraCartao__Ide = SqlFunction.getIndex(() => AdministradoraCartao__Ide, dr, alias);

            SaveWeb = SqlFunction.getIndex(() => SaveWeb, dr, alias);

            UtilizarAutoatendimento = SqlFunction.getIndex(() => UtilizarAutoatendimento, dr, alias);

            PixTroco = SqlFunction.getIndex(() => PixTroco, dr, alias);

        }

        /// <summary>
        /// Indexes this record's columns with the given alias, then each related mapper's columns
        /// with no alias. Only this record's lookup is affected by alias. Call this instead of
        /// buildIndex before fillJoin.
        /// </summary>
        public override void buildIndexJoin(SqlDataReader dr, string alias = null)
        {
            // Each step writes only its own mapper's fields, so this call and the four below don't
            // depend on each other's order.
            buildIndex(dr, alias);

            AdministradoraCartaoDR.buildIndex(dr);

            BancoDR.buildIndex(dr);

            ContaBancariaCarteiraDR.buildIndex(dr);

            ContaBancariaDR.buildIndex(dr);

        }

        /// <summary>
        /// Select list of all 38 columns, Id included, each built by SqlField.get with the given
        /// alias. Pass the same alias to buildIndex for the reader that runs this list, so getIndex
        /// looks up the names this list produces.
        /// </summary>
        public override string allFields(string alias = null)
        {
            // Entries are separated by commas with none after the last one, so a new column means
            // adding a comma to the line before it.
            return $@"
                {SqlField.get(() => Ide, alias) },
                {SqlField.get(() => Descricao, alias) },
                {SqlField.get(() => UtilizarEm, alias) },
                {SqlField.get(() => Tipo, alias) },
                {SqlField.get(() => TipoParcelamento, alias) },
                {SqlField.get(() => Banco__Codigo, alias) },
                {SqlField.get(() => DividirEm, alias) },
                {SqlField.get(() => Intervalo, alias) },
                {SqlField.get(() => TipoIntervalo, alias) },
                {SqlField.get(() => DiaBase, alias) },
                {SqlField.get(() => ComEntradaObrigatoria, alias) },
                {SqlField.get(() => SolicitarCliente, alias) },
                {SqlField.get(() => SelfSendNfce, alias) },
                {SqlField.get(() => Inativo, alias) },
                {SqlField.get(() => ContaBancariaCarteira__Ide, alias) },
                {SqlField.get(() => UtilizarTef, alias) },
                {SqlField.get(() => ContaBancaria__Ide, alias) },
                {SqlField.get(() => TicketAutomatico, alias) },
                {SqlField.get(() => DataAlteracao, alias) },
                {SqlField.get(() => SelfSendCfe, alias) },
                {SqlField.get(() => LayoutTicket__Ide, alias) },
                {SqlField.get(() => FinanciadoAdministradora, alias) },
                {SqlField.get(() => Comportamento, alias) },
                {SqlField.get(() => SolicitarAutorizacao, alias) },
                {SqlField.get(() => ParcelaQtdeMax, alias) },
                {SqlField.get(() => TabelaPreco__Ide, alias) },
                {SqlField.get(() => ValorMinimoAceito, alias) },
                {SqlField.get(() => UsarComoEntrada, alias) },
                {SqlField.get(() => Status, alias) },
                {SqlField.get(() => Id, alias) },
                {SqlField.get(() => EntradaPercMinimo, alias) },
                {SqlField.get(() => ViasTef, alias) },
                {SqlField.get(() => Codigo, alias) },
                {SqlField.get(() => FormaPagamentoFilialCodigo, alias) },
                {SqlField.get(() => AdministradoraCartao__Ide, alias) },
                {SqlField.get(() => SaveWeb, alias) },
                {SqlField.get(() => UtilizarAutoatendimento, alias) },
                {SqlField.get(() => PixTroco, alias) }
                ";
        }
    }
}
