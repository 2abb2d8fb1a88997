/*
 * Maps rows of the Financeiro_Conta table to Entity.Financeiro_Conta objects and back again. Each
 * int field names one column through a lambda selector. After buildIndex runs against a
 * SqlDataReader, that field holds the position SqlFunction.getIndex reported, and fill uses those
 * positions to read one row into a new entity. For writes, getParameters turns an entity into
 * SqlParameters named by the same SqlFilter.get selectors that allInsertValues uses, while
 * allInsert, allUpdateValues and allFields supply the column text. buildIndex or buildIndexJoin
 * must run on a reader before fill or fillJoin reads from it.
 */
using System.Data.Common;
using System.Data.SqlClient;
using System.Linq.Expressions;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Util.Extensions;

namespace DALCore.DataRecords
{

    /// <summary>
    /// Each column-bearing member except Id takes part in both the read path and the write path. Id
    /// appears only in allFields, buildIndex and fill, so rows supply it but getParameters,
    /// allInsert, allInsertValues and allUpdateValues never send it. Adding a column means touching
    /// the field declarations and all seven lists in this class. The entity property, the SqlDbType
    /// in getParameters and the reader conversion in fill must agree for that column.
    /// </summary>
    public class Financeiro_ContaCoreDR : DataRecord<Entity.Financeiro_Conta>
    {
            /// <summary>
            /// The int fields start at 0 and only buildIndex overwrites them. On a fresh instance
            /// every field equals 0, so fill passes 0 to every conversion until buildIndex has run.
            /// Each field's name is also the selector handed to the SqlFilter, SqlField and
            /// SqlFunction helpers, so renaming a field changes what those helpers receive. Ide is
            /// the key that PK compares on; it is sent as UniqueIdentifier and read with toGuid.
            /// </summary>
            public int Ide = 0;
            /// <summary>
            /// Movimento__Ide, like the other fields ending in __Ide, is sent as UniqueIdentifier
            /// and read back with toGuid.
            /// </summary>
            public int Movimento__Ide = 0;
            public int Filial__Codigo = 0;
            /// <summary>
            /// Pagar_Receber, Tipo, Tipo_Conta, Tipo_Recebimento and Situacao are sent as VarChar
            /// and read with toString. The entity therefore carries them as text, and this class
            /// applies no check on which values they may hold.
            /// </summary>
            public int Pagar_Receber = 0;
            public int Tipo = 0;
            public int Tipo_Conta = 0;
            public int Tipo_Recebimento = 0;
            public int Situacao = 0;
            public int Caixa__Codigo = 0;
            /// <summary>
            /// Cliente__Codigo is the only column sent as BigInt and read with toLong. The other
            /// __Codigo columns, such as Filial__Codigo and Caixa__Codigo, use Int and toInt, so a
            /// change to this column's width must be made in both getParameters and fill.
            /// </summary>
            public int Cliente__Codigo = 0;
            public int Cli_For__Ide = 0;
            public int Plano_Conta__Codigo = 0;
            public int Centro_Custo__Ide = 0;
            public int Vendedor__Codigo = 0;
            public int Vendedor__Ide = 0;
            public int Sequencia = 0;
            /// <summary>
            /// NFCe and NFe are sent as Int and read with toInt, unlike the VarChar Fatura and
            /// Descricao that follow.
            /// </summary>
            public int NFCe = 0;
            public int NFe = 0;
            public int Fatura = 0;
            public int Descricao = 0;
            /// <summary>
            /// Emissao through Quitacao_Original, and the later date columns such as
            /// Data_Alteracao, Data_Criacao, DataCompetencia, EmissaoDfe and DataEstorno, are all
            /// sent as DateTime and read with toDateTime.
            /// </summary>
            public int Emissao = 0;
            public int Vencimento = 0;
            public int Vencimento_Original = 0;
            public int Quitacao = 0;
            public int Quitacao_Original = 0;
            /// <summary>
            /// Valor, Desconto, Juros, Multa, Valor_Final and Valor_Quitado are sent as Decimal and
            /// read with toDecimal. This class stores each one independently and derives none of
            /// them from the others. For example, Valor_Final is written exactly as the entity
            /// carries it, whatever Valor, Desconto, Juros and Multa hold.
            /// </summary>
            public int Valor = 0;
            public int Desconto = 0;
            public int Juros = 0;
            public int Multa = 0;
            public int Valor_Final = 0;
            public int Valor_Quitado = 0;
            /// <summary>
            /// Cartao_Numero, Boleto_Nosso_Numero, Boleto_DV and the Cheque_* text columns are sent
            /// as VarChar. Cheque_Banco__Codigo is the Int exception among them.
            /// </summary>
            public int Cartao_Numero = 0;
            public int Boleto_Nosso_Numero = 0;
            public int Boleto_DV = 0;
            public int Cheque_Banco__Codigo = 0;
            public int Cheque_Agencia = 0;
            public int Cheque_Conta = 0;
            public int Cheque_Numero = 0;
            public int Cheque_Terceiro = 0;
            /// <summary>
            /// Data_Alteracao is also the column behind DataAlteracaoForSave. Its parameter from
            /// getParameters is the value that comparison names at save time.
            /// </summary>
            public int Data_Alteracao = 0;
            public int Parcela_Numero = 0;
            public int Parcela_Descricao = 0;
            public int Data_Criacao = 0;
            /// <summary>
            /// DataCompetencia is a DateTime column like Emissao; it is read and written with the
            /// same DateTime handling.
            /// </summary>
            public int DataCompetencia = 0;
            public int Tela_Origem = 0;
            public int Tela_Destino = 0;
            /// <summary>
            /// Ide_Origem and Ide_Destino are UniqueIdentifier columns paired with the VarChar
            /// Tela_Origem and Tela_Destino; this class stores the four without relating them.
            /// </summary>
            public int Ide_Origem = 0;
            public int Ide_Destino = 0;
            public int Machine_Name = 0;
            public int Versao = 0;
            /// <summary>
            /// Id is indexed and read, but no parameter, insert column or update assignment in this
            /// class carries it. Whatever value the entity holds in Id is therefore never written
            /// back by this record.
            /// </summary>
            public int Id = 0;
            public int Nosso_Numero = 0;
            public int Conta_Corrente_Carteira__Ide = 0;
            public int Save_Machine_Mac = 0;
            public int Machine_Mac_Alteracao = 0;
            public int Machine_Name_Alteracao = 0;
            public int Funcionario_Alteracao__Ide = 0;
            /// <summary>
            /// Funcionario_Alteracao is an Int column, while Funcionario_Alteracao__Ide next to it
            /// is a UniqueIdentifier. Both are written and read separately.
            /// </summary>
            public int Funcionario_Alteracao = 0;
            /// <summary>
            /// Status and Controle are Int columns read with toInt.
            /// </summary>
            public int Status = 0;
            public int Quitacao_Filial__Codigo = 0;
            public int Controle = 0;
            /// <summary>
            /// ValorLiquido is another independent Decimal; nothing here computes it from Valor or
            /// the other amounts.
            /// </summary>
            public int ValorLiquido = 0;
            public int NotaEntrada = 0;
            public int ModeloDfe = 0;
            public int SerieDfe = 0;
            public int SubserieDfe = 0;
            /// <summary>
            /// The *Dfe block mixes types. ModeloDfe, CfopDfe, ModalidadeFreteDfe and CstIcmsDfe
            /// are Int. SerieDfe, SubserieDfe and ChaveDfe are VarChar. The two dates are DateTime,
            /// and the remaining amounts and IcmsPercDfe are Decimal.
            /// </summary>
            public int ChaveDfe = 0;
            public int EmissaoDfe = 0;
            public int DataHoraEntradaDfe = 0;
            public int CfopDfe = 0;
            public int BcIcmsDfe = 0;
            public int ValorIcmsDfe = 0;
            public int IcmsPercDfe = 0;
            public int BcIcmsStDfe = 0;
            public int ValorIcmsStDfe = 0;
            public int ValorFreteDfe = 0;
            public int ValorSeguroDfe = 0;
            public int ValorOutrosDfe = 0;
            public int ValorDescontoDfe = 0;
            public int ValorTotalDfe = 0;
            /// <summary>
            /// ConfirmacaoEntregue, SaveWeb and BoletoExportado are the three columns sent as Bit
            /// and read with toBool. The entity holds them as booleans.
            /// </summary>
            public int ConfirmacaoEntregue = 0;
            public int TokenBridge = 0;
            public int ValorIsencaoDfe = 0;
            public int ModalidadeFreteDfe = 0;
            public int CstIcmsDfe = 0;
            /// <summary>
            /// IdMercos is an Int column; it is written and read like the other Int columns,
            /// unrelated to Id.
            /// </summary>
            public int IdMercos = 0;
            public int FuncionarioQuitacao__Ide = 0;
            public int FuncionarioEstorno__Ide = 0;
            public int DataEstorno = 0;
            public int GeradoDoContrato__Ide = 0;
            public int AdministradoraCartao__Ide = 0;
            public int SaveWeb = 0;
            public int MovimentoGeradoPorRecebimento__Ide = 0;
            public int Vendedor2__Ide = 0;
            public int Caixa__Ide = 0;
            public int PlanoConta1__Ide = 0;
            public int DadosGnre = 0;
            /// <summary>
            /// BoletoExportado is last in every list. A new column appended after it in each list
            /// keeps allInsert and allInsertValues aligned position by position.
            /// </summary>
            public int BoletoExportado = 0;

			/// <summary>
			/// Each helper record is its own instance because buildIndex stores positions in
			/// instance fields. If one object served two roles, the second buildIndex call would
			/// replace the positions the first had stored.
			/// </summary>
			public FilialCoreDR FilialDR = new FilialCoreDR();
			public CaixaCoreDR CaixaDR = new CaixaCoreDR();
			public Cli_ForCoreDR ClienteDR = new Cli_ForCoreDR();
			/// <summary>
			/// VendedorDR and Funcionario_AlteracaoObjDR are both FuncionarioCoreDR but separate
			/// objects. Each keeps its own stored positions and fills its own entity property in
			/// fillJoin.
			/// </summary>
			public FuncionarioCoreDR VendedorDR = new FuncionarioCoreDR();
			public FuncionarioCoreDR Funcionario_AlteracaoObjDR = new FuncionarioCoreDR();
			public FuncionarioCoreDR FuncionarioQuitacaoDR = new FuncionarioCoreDR();
			public AdministradoraCartaoCoreDR AdministradoraCartaoDR = new AdministradoraCartaoCoreDR();
			public ContaBancariaCarteiraCoreDR ContaBancariaCarteiraDR = new ContaBancariaCarteiraCoreDR();
			/// <summary>
			/// PlanoConta1DR is the record fillJoin uses for the entity's Plano_Conta property.
			/// </summary>
			public PlanoConta1CoreDR PlanoConta1DR = new PlanoConta1CoreDR();
			public FinanceiroContaContratoCoreDR ContratoDR = new FinanceiroContaContratoCoreDR();
			public CentroCustoCoreDR CentroCustoDR = new CentroCustoCoreDR();
			public BancoCoreDR ChequeBancoDR = new BancoCoreDR();

        /// <summary>
        /// TABLE_NAME is the bare table name; TABLE_ALIAS below gives the same table an alias.
        /// </summary>
        public override string TABLE_NAME { get; } = "Financeiro_Conta";
        /// <summary>
        /// The alias equals the class name. In SQL Server, once a table is aliased in a FROM clause
        /// its columns must be qualified with the alias, so SQL built on this fragment refers to
        /// Financeiro_ContaCoreDR, not Financeiro_Conta.
        /// </summary>
        public override string TABLE_ALIAS { get; } = "Financeiro_Conta AS Financeiro_ContaCoreDR";

        /// <summary>
        /// PK is built with equalOnlyField on Ide, the same helper allUpdateValues uses for each
        /// assignment. The key text and the parameter it refers to both come from the one Ide
        /// selector, which ties it to the Ide entry in getParameters.
        /// </summary>
        public override string PK => SqlFilter.equalOnlyField(() => Ide);
        /// <summary>
        /// DataAlteracaoForSave uses lessOnlyField instead of equalOnlyField, again on a single
        /// selector. The value it names is the Data_Alteracao parameter that getParameters builds
        /// from the entity being saved.
        /// </summary>
        public override string DataAlteracaoForSave => SqlFilter.lessOnlyField(() => Data_Alteracao);

        /// <summary>
        /// Builds one SqlParameter per written column from the entity's current values. Names come
        /// from SqlFilter.get, the same call that produces the placeholders in allInsertValues, so
        /// names and placeholders match as long as both lists use identical selectors. A null obj
        /// throws NullReferenceException at the first obj property access, before the array exists.
        /// </summary>
        public override SqlParameter[] getParameters(Entity.Financeiro_Conta obj)
        {
            // Each entry pairs a SqlDbType with the entity value, and that type must agree with
            // the conversion fill uses. For example, Cliente__Codigo is BigInt here and toLong
            // there; changing only one side makes writes and reads disagree. Id has no entry, so
            // the array always holds one element fewer than the list of fields.
            SqlParameter[] lstSqlParameter =
            {
                SqlDbParameter.create(SqlFilter.get(() => Ide), System.Data.SqlDbType.UniqueIdentifier, obj.Ide),
                SqlDbParameter.create(SqlFilter.get(() => Movimento__Ide), System.Data.SqlDbType.UniqueIdentifier, obj.Movimento__Ide),
                SqlDbParameter.create(SqlFilter.get(() => Filial__Codigo), System.Data.SqlDbType.Int, obj.Filial__Codigo),
                SqlDbParameter.create(SqlFilter.get(() => Pagar_Receber), System.Data.SqlDbType.VarChar, obj.Pagar_Receber),
                SqlDbParameter.create(SqlFilter.get(() => Tipo), System.Data.SqlDbType.VarChar, obj.Tipo),
                SqlDbParameter.create(SqlFilter.get(() => Tipo_Conta), System.Data.SqlDbType.VarChar, obj.Tipo_Conta),
                SqlDbParameter.create(SqlFilter.get(() => Tipo_Recebimento), System.Data.SqlDbType.VarChar, obj.Tipo_Recebimento),
                SqlDbParameter.create(SqlFilter.get(() => Situacao), System.Data.SqlDbType.VarChar, obj.Situacao),
                SqlDbParameter.create(SqlFilter.get(() => Caixa__Codigo), System.Data.SqlDbType.Int, obj.Caixa__Codigo),
                SqlDbParameter.create(SqlFilter.get(() => Cliente__Codigo), System.Data.SqlDbType.BigInt, obj.Cliente__Codigo),
                SqlDbParameter.create(SqlFilter.get(() => Cli_For__Ide), System.Data.SqlDbType.UniqueIdentifier, obj.Cli_For__Ide),
                SqlDbParameter.create(SqlFilter.get(() => Plano_Conta__Codigo), System.Data.SqlDbType.Int, obj.Plano_Conta__Codigo),
                SqlDbParameter.create(SqlFilter.get(() => Centro_Custo__Ide), System.Data.SqlDbType.UniqueIdentifier, obj.Centro_Custo__Ide),
                SqlDbParameter.create(SqlFilter.get(() => Vendedor__Codigo), System.Data.SqlDbType.Int, obj.Vendedor__Codigo),
                SqlDbParameter.create(SqlFilter.get(() => Vendedor__Ide), System.Data.SqlDbType.UniqueIdentifier, obj.Vendedor__Ide),
                SqlDbParameter.create(SqlFilter.get(() => Sequencia), System.Data.SqlDbType.Int, obj.Sequencia),
                SqlDbParameter.create(SqlFilter.get(() => NFCe), System.Data.SqlDbType.Int, obj.NFCe),
                SqlDbParameter.create(SqlFilter.get(() => NFe), System.Data.SqlDbType.Int, obj.NFe),
                SqlDbParameter.create(SqlFilter.get(() => Fatura), System.Data.SqlDbType.VarChar, obj.Fatura),
                SqlDbParameter.create(SqlFilter.get(() => Descricao), System.Data.SqlDbType.VarChar, obj.Descricao),
                SqlDbParameter.create(SqlFilter.get(() => Emissao), System.Data.SqlDbType.DateTime, obj.Emissao),
                SqlDbParameter.create(SqlFilter.get(() => Vencimento), System.Data.SqlDbType.DateTime, obj.Vencimento),
                SqlDbParameter.create(SqlFilter.get(() => Vencimento_Original), System.Data.SqlDbType.DateTime, obj.Vencimento_Original),
                SqlDbParameter.create(SqlFilter.get(() => Quitacao), System.Data.SqlDbType.DateTime, obj.Quitacao),
                SqlDbParameter.create(SqlFilter.get(() => Quitacao_Original), System.Data.SqlDbType.DateTime, obj.Quitacao_Original),
                SqlDbParameter.create(SqlFilter.get(() => Valor), System.Data.SqlDbType.Decimal, obj.Valor),
                SqlDbParameter.create(SqlFilter.get(() => Desconto), System.Data.SqlDbType.Decimal, obj.Desconto),
                SqlDbParameter.create(SqlFilter.get(() => Juros), System.Data.SqlDbType.Decimal, obj.Juros),
                SqlDbParameter.create(SqlFilter.get(() => Multa), System.Data.SqlDbType.Decimal, obj.Multa),
                SqlDbParameter.create(SqlFilter.get(() => Valor_Final), System.Data.SqlDbType.Decimal, obj.Valor_Final),
                SqlDbParameter.create(SqlFilter.get(() => Valor_Quitado), System.Data.SqlDbType.Decimal, obj.Valor_Quitado),
                SqlDbParameter.create(SqlFilter.get(() => Cartao_Numero), System.Data.SqlDbType.VarChar, obj.Cartao_Numero),
                SqlDbParameter.create(SqlFilter.get(() => Boleto_Nosso_Numero), System.Data.SqlDbType.VarChar, obj.Boleto_Nosso_Numero),
                SqlDbParameter.create(SqlFilter.get(() => Boleto_DV), System.Data.SqlDbType.VarChar, obj.Boleto_DV),
                SqlDbParameter.create(SqlFilter.get(() => Cheque_Banco__Codigo), System.Data.SqlDbType.Int, obj.Cheque_Banco__Codigo),
                SqlDbParameter.create(SqlFilter.get(() => Cheque_Agencia), System.Data.SqlDbType.VarChar, obj.Cheque_Agencia),
                SqlDbParameter.create(SqlFilter.get(() => Cheque_Conta), System.Data.SqlDbType.VarChar, obj.Cheque_Conta),
                SqlDbParameter.create(SqlFilter.get(() => Cheque_Numero), System.Data.SqlDbType.VarChar, obj.Cheque_Numero),
                SqlDbParameter.create(SqlFilter.get(() => Cheque_Terceiro), System.Data.SqlDbType.VarChar, obj.Cheque_Terceiro),
                SqlDbParameter.create(SqlFilter.get(() => Data_Alteracao), System.Data.SqlDbType.DateTime, obj.Data_Alteracao),
                SqlDbParameter.create(SqlFilter.get(() => Parcela_Numero), System.Data.SqlDbType.Int, obj.Parcela_Numero),
                SqlDbParameter.create(SqlFilter.get(() => Parcela_Descricao), System.Data.SqlDbType.VarChar, obj.Parcela_Descricao),
                SqlDbParameter.create(SqlFilter.get(() => Data_Criacao), System.Data.SqlDbType.DateTime, obj.Data_Criacao),
                SqlDbParameter.create(SqlFilter.get(() => DataCompetencia), System.Data.SqlDbType.DateTime, obj.DataCompetencia),
                SqlDbParameter.create(SqlFilter.get(() => Tela_Origem), System.Data.SqlDbType.VarChar, obj.Tela_Origem),
                SqlDbParameter.create(SqlFilter.get(() => Tela_Destino), System.Data.SqlDbType.VarChar, obj.Tela_Destino),
                SqlDbParameter.create(SqlFilter.get(() => Ide_Origem), System.Data.SqlDbType.UniqueIdentifier, obj.Ide_Origem),
                SqlDbParameter.create(SqlFilter.get(() => Ide_Destino), System.Data.SqlDbType.UniqueIdentifier, obj.Ide_Destino),
                SqlDbParameter.create(SqlFilter.get(() => Machine_Name), System.Data.SqlDbType.VarChar, obj.Machine_Name),
                SqlDbParameter.create(SqlFilter.get(() => Versao), System.Data.SqlDbType.VarChar, obj.Versao),
                SqlDbParameter.create(SqlFilter.get(() => Nosso_Numero), System.Data.SqlDbType.VarChar, obj.Nosso_Numero),
                SqlDbParameter.create(SqlFilter.get(() => Conta_Corrente_Carteira__Ide), System.Data.SqlDbType.UniqueIdentifier, obj.Conta_Corrente_Carteira__Ide),
                SqlDbParameter.create(SqlFilter.get(() => Save_Machine_Mac), System.Data.SqlDbType.VarChar, obj.Save_Machine_Mac),
                SqlDbParameter.create(SqlFilter.get(() => Machine_Mac_Alteracao), System.Data.SqlDbType.VarChar, obj.Machine_Mac_Alteracao),
                SqlDbParameter.create(SqlFilter.get(() => Machine_Name_Alteracao), System.Data.SqlDbType.VarChar, obj.Machine_Name_Alteracao),
                SqlDbParameter.create(SqlFilter.get(() => Funcionario_Alteracao__Ide), System.Data.SqlDbType.UniqueIdentifier, obj.Funcionario_Alteracao__Ide),
                SqlDbParameter.create(SqlFilter.get(() => Funcionario_Alteracao), System.Data.SqlDbType.Int, obj.Funcionario_Alteracao),
                SqlDbParameter.create(SqlFilter.get(() => Status), System.Data.SqlDbType.Int, obj.Status),
                SqlDbParameter.create(SqlFilter.get(() => Quitacao_Filial__Codigo), System.Data.SqlDbType.Int, obj.Quitacao_Filial__Codigo),
                SqlDbParameter.create(SqlFilter.get(() => Controle), System.Data.SqlDbType.Int, obj.Controle),
                SqlDbParameter.create(SqlFilter.get(() => ValorLiquido), System.Data.SqlDbType.Decimal, obj.ValorLiquido),
                SqlDbParameter.create(SqlFilter.get(() => NotaEntrada), System.Data.SqlDbType.Int, obj.NotaEntrada),
                SqlDbParameter.create(SqlFilter.get(() => ModeloDfe), System.Data.SqlDbType.Int, obj.ModeloDfe),
                SqlDbParameter.create(SqlFilter.get(() => SerieDfe), System.Data.SqlDbType.VarChar, obj.SerieDfe),
                SqlDbParameter.create(SqlFilter.get(() => SubserieDfe), System.Data.SqlDbType.VarChar, obj.SubserieDfe),
                SqlDbParameter.create(SqlFilter.get(() => ChaveDfe), System.Data.SqlDbType.VarChar, obj.ChaveDfe),
                SqlDbParameter.create(SqlFilter.get(() => EmissaoDfe), System.Data.SqlDbType.DateTime, obj.EmissaoDfe),
                SqlDbParameter.create(SqlFilter.get(() => DataHoraEntradaDfe), System.Data.SqlDbType.DateTime, obj.DataHoraEntradaDfe),
                SqlDbParameter.create(SqlFilter.get(() => CfopDfe), System.Data.SqlDbType.Int, obj.CfopDfe),
                SqlDbParameter.create(SqlFilter.get(() => BcIcmsDfe), System.Data.SqlDbType.Decimal, obj.BcIcmsDfe),
                SqlDbParameter.create(SqlFilter.get(() => ValorIcmsDfe), System.Data.SqlDbType.Decimal, obj.ValorIcmsDfe),
                SqlDbParameter.create(SqlFilter.get(() => IcmsPercDfe), System.Data.SqlDbType.Decimal, obj.IcmsPercDfe),
                SqlDbParameter.create(SqlFilter.get(() => BcIcmsStDfe), System.Data.SqlDbType.Decimal, obj.BcIcmsStDfe),
                SqlDbParameter.create(SqlFilter.get(() => ValorIcmsStDfe), System.Data.SqlDbType.Decimal, obj.ValorIcmsStDfe),
                SqlDbParameter.create(SqlFilter.get(() => ValorFreteDfe), System.Data.SqlDbType.Decimal, obj.ValorFreteDfe),
                SqlDbParameter.create(SqlFilter.get(() => ValorSeguroDfe), System.Data.SqlDbType.Decimal, obj.ValorSeguroDfe),
                SqlDbParameter.create(SqlFilter.get(() => ValorOutrosDfe), System.Data.SqlDbType.Decimal, obj.ValorOutrosDfe),
                SqlDbParameter.create(SqlFilter.get(() => ValorDescontoDfe), System.Data.SqlDbType.Decimal, obj.ValorDescontoDfe),
                SqlDbParameter.create(SqlFilter.get(() => ValorTotalDfe), System.Data.SqlDbType.Decimal, obj.ValorTotalDfe),
                SqlDbParameter.create(SqlFilter.get(() => ConfirmacaoEntregue), System.Data.SqlDbType.Bit, obj.ConfirmacaoEntregue),
                SqlDbParameter.create(SqlFilter.get(() => TokenBridge), System.Data.SqlDbType.UniqueIdentifier, obj.TokenBridge),
                SqlDbParameter.create(SqlFilter.get(() => ValorIsencaoDfe), System.Data.SqlDbType.Decimal, obj.ValorIsencaoDfe),
                SqlDbParameter.create(SqlFilter.get(() => ModalidadeFreteDfe), System.Data.SqlDbType.Int, obj.ModalidadeFreteDfe),
                SqlDbParameter.create(SqlFilter.get(() => CstIcmsDfe), System.Data.SqlDbType.Int, obj.CstIcmsDfe),
                SqlDbParameter.create(SqlFilter.get(() => IdMercos), System.Data.SqlDbType.Int, obj.IdMercos),
                SqlDbParameter.create(SqlFilter.get(() => FuncionarioQuitacao__Ide), System.Data.SqlDbType.UniqueIdentifier, obj.FuncionarioQuitacao__Ide),
                SqlDbParameter.create(SqlFilter.get(() => FuncionarioEstorno__Ide), System.Data.SqlDbType.UniqueIdentifier, obj.FuncionarioEstorno__Ide),
                SqlDbParameter.create(SqlFilter.get(() => DataEstorno), System.Data.SqlDbType.DateTime, obj.DataEstorno),
                SqlDbParameter.create(SqlFilter.get(() => GeradoDoContrato__Ide), System.Data.SqlDbType.UniqueIdentifier, obj.GeradoDoContrato__Ide),
                SqlDbParameter.create(SqlFilter.get(() => AdministradoraCartao__Ide), System.Data.SqlDbType.UniqueIdentifier, obj.AdministradoraCartao__Ide),
                SqlDbParameter.create(SqlFilter.get(() => SaveWeb), System.Data.SqlDbType.Bit, obj.SaveWeb),
                SqlDbParameter.create(SqlFilter.get(() => MovimentoGeradoPorRecebimento__Ide), System.Data.SqlDbType.UniqueIdentifier, obj.MovimentoGeradoPorRecebimento__Ide),
                SqlDbParameter.create(SqlFilter.get(() => Vendedor2__Ide), System.Data.SqlDbType.UniqueIdentifier, obj.Vendedor2__Ide),
                SqlDbParameter.create(SqlFilter.get(() => Caixa__Ide), System.Data.SqlDbType.UniqueIdentifier, obj.Caixa__Ide),
                SqlDbParameter.create(SqlFilter.get(() => PlanoConta1__Ide), System.Data.SqlDbType.UniqueIdentifier, obj.PlanoConta1__Ide),
                SqlDbParameter.create(SqlFilter.get(() => DadosGnre), System.Data.SqlDbType.VarChar, obj.DadosGnre),
                SqlDbParameter.create(SqlFilter.get(() => BoletoExportado), System.Data.SqlDbType.Bit, obj.BoletoExportado)
            };
                
            // The array is allocated anew on every call, so two commands built from separate calls
            // never share the same array.
            return lstSqlParameter;
        }

        /// <summary>
        /// Returns the comma-separated column names for an INSERT, produced by SqlField.onlyField
        /// on each selector. Id is left out, matching getParameters and allInsertValues.
        /// </summary>
        public override string allInsert()
        {
            // An INSERT pairs this list with allInsertValues by position, so both must keep the
            // same order. For example, Tipo is the fifth entry here and its placeholder is the
            // fifth entry there. The list ends at BoletoExportado with no trailing comma.
            return $@"
                    {SqlField.onlyField(() => Ide)},
                    {SqlField.onlyField(() => Movimento__Ide)},
                    {SqlField.onlyField(() => Filial__Codigo)},
                    {SqlField.onlyField(() => Pagar_Receber)},
                    {SqlField.onlyField(() => Tipo)},
                    {SqlField.onlyField(() => Tipo_Conta)},
                    {SqlField.onlyField(() => Tipo_Recebimento)},
                    {SqlField.onlyField(() => Situacao)},
                    {SqlField.onlyField(() => Caixa__Codigo)},
                    {SqlField.onlyField(() => Cliente__Codigo)},
                    {SqlField.onlyField(() => Cli_For__Ide)},
                    {SqlField.onlyField(() => Plano_Conta__Codigo)},
                    {SqlField.onlyField(() => Centro_Custo__Ide)},
                    {SqlField.onlyField(() => Vendedor__Codigo)},
                    {SqlField.onlyField(() => Vendedor__Ide)},
                    {SqlField.onlyField(() => Sequencia)},
                    {SqlField.onlyField(() => NFCe)},
                    {SqlField.onlyField(() => NFe)},
                    {SqlField.onlyField(() => Fatura)},
                    {SqlField.onlyField(() => Descricao)},
                    {SqlField.onlyField(() => Emissao)},
                    {SqlField.onlyField(() => Vencimento)},
                    {SqlField.onlyField(() => Vencimento_Original)},
                    {SqlField.onlyField(() => Quitacao)},
                    {SqlField.onlyField(() => Quitacao_Original)},
                    {SqlField.onlyField(() => Valor)},
                    {SqlField.onlyField(() => Desconto)},
                    {SqlField.onlyField(() => Juros)},
                    {SqlField.onlyField(() => Multa)},
                    {SqlField.onlyField(() => Valor_Final)},
                    {SqlField.onlyField(() => Valor_Quitado)},
                    {SqlField.onlyField(() => Cartao_Numero)},
                    {SqlField.onlyField(() => Boleto_Nosso_Numero)},
                    {SqlField.onlyField(() => Boleto_DV)},
                    {SqlField.onlyField(() => Cheque_Banco__Codigo)},
                    {SqlField.onlyField(() => Cheque_Agencia)},
                    {SqlField.onlyField(() => Cheque_Conta)},
                    {SqlField.onlyField(() => Cheque_Numero)},
                    {SqlField.onlyField(() => Cheque_Terceiro)},
                    {SqlField.onlyField(() => Data_Alteracao)},
                    {SqlField.onlyField(() => Parcela_Numero)},
                    {SqlField.onlyField(() => Parcela_Descricao)},
                    {SqlField.onlyField(() => Data_Criacao)},
                    {SqlField.onlyField(() => DataCompetencia)},
                    {SqlField.onlyField(() => Tela_Origem)},
                    {SqlField.onlyField(() => Tela_Destino)},
                    {SqlField.onlyField(() => Ide_Origem)},
                    {SqlField.onlyField(() => Ide_Destino)},
                    {SqlField.onlyField(() => Machine_Name)},
                    {SqlField.onlyField(() => Versao)},
                    {SqlField.onlyField(() => Nosso_Numero)},
                    {SqlField.onlyField(() => Conta_Corrente_Carteira__Ide)},
                    {SqlField.onlyField(() => Save_Machine_Mac)},
                    {SqlField.onlyField(() => Machine_Mac_Alteracao)},
                    {SqlField.onlyField(() => Machine_Name_Alteracao)},
                    {SqlField.onlyField(() => Funcionario_Alteracao__Ide)},
                    {SqlField.onlyField(() => Funcionario_Alteracao)},
                    {SqlField.onlyField(() => Status)},
                    {SqlField.onlyField(() => Quitacao_Filial__Codigo)},
                    {SqlField.onlyField(() => Controle)},
                    {SqlField.onlyField(() => ValorLiquido)},
                    {SqlField.onlyField(() => NotaEntrada)},
                    {SqlField.onlyField(() => ModeloDfe)},
                    {SqlField.onlyField(() => SerieDfe)},
                    {SqlField.onlyField(() => SubserieDfe)},
                    {SqlField.onlyField(() => ChaveDfe)},
                    {SqlField.onlyField(() => EmissaoDfe)},
                    {SqlField.onlyField(() => DataHoraEntradaDfe)},
                    {SqlField.onlyField(() => CfopDfe)},
                    {SqlField.onlyField(() => BcIcmsDfe)},
                    {SqlField.onlyField(() => ValorIcmsDfe)},
                    {SqlField.onlyField(() => IcmsPercDfe)},
                    {SqlField.onlyField(() => BcIcmsStDfe)},
                    {SqlField.onlyField(() => ValorIcmsStDfe)},
                    {SqlField.onlyField(() => ValorFreteDfe)},
                    {SqlField.onlyField(() => ValorSeguroDfe)},
                    {SqlField.onlyField(() => ValorOutrosDfe)},
                    {SqlField.onlyField(() => ValorDescontoDfe)},
                    {SqlField.onlyField(() => ValorTotalDfe)},
                    {SqlField.onlyField(() => ConfirmacaoEntregue)},
                    {SqlField.onlyField(() => TokenBridge)},
                    {SqlField.onlyField(() => ValorIsencaoDfe)},
                    {SqlField.onlyField(() => ModalidadeFreteDfe)},
                    {SqlField.onlyField(() => CstIcmsDfe)},
                    {SqlField.onlyField(() => IdMercos)},
                    {SqlField.onlyField(() => FuncionarioQuitacao__Ide)},
                    {SqlField.onlyField(() => FuncionarioEstorno__Ide)},
                    {SqlField.onlyField(() => DataEstorno)},
                    {SqlField.onlyField(() => GeradoDoContrato__Ide)},
                    {SqlField.onlyField(() => AdministradoraCartao__Ide)},
                    {SqlField.onlyField(() => SaveWeb)},
                    {SqlField.onlyField(() => MovimentoGeradoPorRecebimento__Ide)},
                    {SqlField.onlyField(() => Vendedor2__Ide)},
                    {SqlField.onlyField(() => Caixa__Ide)},
                    {SqlField.onlyField(() => PlanoConta1__Ide)},
                    {SqlField.onlyField(() => DadosGnre)},
                    {SqlField.onlyField(() => BoletoExportado)}
                    ";
        }

        /// <summary>
        /// Returns the placeholder list for an INSERT. Each entry uses SqlFilter.get, the same call
        /// that names the parameters in getParameters, so every placeholder here has a parameter of
        /// the same name.
        /// </summary>
        public override string allInsertValues()
        {
            // Order here must mirror allInsert exactly. If Pagar_Receber and Tipo were swapped
            // here only, Tipo's value would be stored in the Pagar_Receber column. Both are
            // VarChar, so no type error would reveal the swap.
            return $@"
                    {SqlFilter.get(() => Ide)},
                    {SqlFilter.get(() => Movimento__Ide)},
                    {SqlFilter.get(() => Filial__Codigo)},
                    {SqlFilter.get(() => Pagar_Receber)},
                    {SqlFilter.get(() => Tipo)},
                    {SqlFilter.get(() => Tipo_Conta)},
                    {SqlFilter.get(() => Tipo_Recebimento)},
                    {SqlFilter.get(() => Situacao)},
                    {SqlFilter.get(() => Caixa__Codigo)},
                    {SqlFilter.get(() => Cliente__Codigo)},
                    {SqlFilter.get(() => Cli_For__Ide)},
                    {SqlFilter.get(() => Plano_Conta__Codigo)},
                    {SqlFilter.get(() => Centro_Custo__Ide)},
                    {SqlFilter.get(() => Vendedor__Codigo)},
                    {SqlFilter.get(() => Vendedor__Ide)},
                    {SqlFilter.get(() => Sequencia)},
                    {SqlFilter.get(() => NFCe)},
                    {SqlFilter.get(() => NFe)},
                    {SqlFilter.get(() => Fatura)},
                    {SqlFilter.get(() => Descricao)},
                    {SqlFilter.get(() => Emissao)},
                    {SqlFilter.get(() => Vencimento)},
                    {SqlFilter.get(() => Vencimento_Original)},
                    {SqlFilter.get(() => Quitacao)},
                    {SqlFilter.get(() => Quitacao_Original)},
                    {SqlFilter.get(() => Valor)},
                    {SqlFilter.get(() => Desconto)},
                    {SqlFilter.get(() => Juros)},
                    {SqlFilter.get(() => Multa)},
                    {SqlFilter.get(() => Valor_Final)},
                    {SqlFilter.get(() => Valor_Quitado)},
                    {SqlFilter.get(() => Cartao_Numero)},
                    {SqlFilter.get(() => Boleto_Nosso_Numero)},
                    {SqlFilter.get(() => Boleto_DV)},
                    {SqlFilter.get(() => Cheque_Banco__Codigo)},
                    {SqlFilter.get(() => Cheque_Agencia)},
                    {SqlFilter.get(() => Cheque_Conta)},
                    {SqlFilter.get(() => Cheque_Numero)},
                    {SqlFilter.get(() => Cheque_Terceiro)},
                    {SqlFilter.get(() => Data_Alteracao)},
                    {SqlFilter.get(() => Parcela_Numero)},
                    {SqlFilter.get(() => Parcela_Descricao)},
                    {SqlFilter.get(() => Data_Criacao)},
                    {SqlFilter.get(() => DataCompetencia)},
                    {SqlFilter.get(() => Tela_Origem)},
                    {SqlFilter.get(() => Tela_Destino)},
                    {SqlFilter.get(() => Ide_Origem)},
                    {SqlFilter.get(() => Ide_Destino)},
                    {SqlFilter.get(() => Machine_Name)},
                    {SqlFilter.get(() => Versao)},
                    {SqlFilter.get(() => Nosso_Numero)},
                    {SqlFilter.get(() => Conta_Corrente_Carteira__Ide)},
                    {SqlFilter.get(() => Save_Machine_Mac)},
                    {SqlFilter.get(() => Machine_Mac_Alteracao)},
                    {SqlFilter.get(() => Machine_Name_Alteracao)},
                    {SqlFilter.get(() => Funcionario_Alteracao__Ide)},
                    {SqlFilter.get(() => Funcionario_Alteracao)},
                    {SqlFilter.get(() => Status)},
                    {SqlFilter.get(() => Quitacao_Filial__Codigo)},
                    {SqlFilter.get(() => Controle)},
                    {SqlFilter.get(() => ValorLiquido)},
                    {SqlFilter.get(() => NotaEntrada)},
                    {SqlFilter.get(() => ModeloDfe)},
                    {SqlFilter.get(() => SerieDfe)},
                    {SqlFilter.get(() => SubserieDfe)},
                    {SqlFilter.get(() => ChaveDfe)},
                    {SqlFilter.get(() => EmissaoDfe)},
                    {SqlFilter.get(() => DataHoraEntradaDfe)},
                    {SqlFilter.get(() => CfopDfe)},
                    {SqlFilter.get(() => BcIcmsDfe)},
                    {SqlFilter.get(() => ValorIcmsDfe)},
                    {SqlFilter.get(() => IcmsPercDfe)},
                    {SqlFilter.get(() => BcIcmsStDfe)},
                    {SqlFilter.get(() => ValorIcmsStDfe)},
                    {SqlFilter.get(() => ValorFreteDfe)},
                    {SqlFilter.get(() => ValorSeguroDfe)},
                    {SqlFilter.get(() => ValorOutrosDfe)},
                    {SqlFilter.get(() => ValorDescontoDfe)},
                    {SqlFilter.get(() => ValorTotalDfe)},
                    {SqlFilter.get(() => ConfirmacaoEntregue)},
                    {SqlFilter.get(() => TokenBridge)},
                    {SqlFilter.get(() => ValorIsencaoDfe)},
                    {SqlFilter.get(() => ModalidadeFreteDfe)},
                    {SqlFilter.get(() => CstIcmsDfe)},
                    {SqlFilter.get(() => IdMercos)},
                    {SqlFilter.get(() => FuncionarioQuitacao__Ide)},
                    {SqlFilter.get(() => FuncionarioEstorno__Ide)},
                    {SqlFilter.get(() => DataEstorno)},
                    {SqlFilter.get(() => GeradoDoContrato__Ide)},
                    {SqlFilter.get(() => AdministradoraCartao__Ide)},
                    {SqlFilter.get(() => SaveWeb)},
                    {SqlFilter.get(() => MovimentoGeradoPorRecebimento__Ide)},
                    {SqlFilter.get(() => Vendedor2__Ide)},
                    {SqlFilter.get(() => Caixa__Ide)},
                    {SqlFilter.get(() => PlanoConta1__Ide)},
                    {SqlFilter.get(() => DadosGnre)},
                    {SqlFilter.get(() => BoletoExportado)}
                    ";
        }

        /// <summary>
        /// Returns the SET list for an UPDATE, one equalOnlyField assignment per written column.
        /// Ide, Data_Criacao and every other written column are included; only Id is left out.
        /// </summary>
        public override string allUpdateValues()
        {
            // Nothing here skips unchanged columns, so an update writes every value the entity
            // carries. An entity that was only partly filled would overwrite the row's other
            // columns with whatever those properties hold.
            return $@"
                    {SqlFilter.equalOnlyField(() => Ide)},
                    {SqlFilter.equalOnlyField(() => Movimento__Ide)},
                    {SqlFilter.equalOnlyField(() => Filial__Codigo)},
                    {SqlFilter.equalOnlyField(() => Pagar_Receber)},
                    {SqlFilter.equalOnlyField(() => Tipo)},
                    {SqlFilter.equalOnlyField(() => Tipo_Conta)},
                    {SqlFilter.equalOnlyField(() => Tipo_Recebimento)},
                    {SqlFilter.equalOnlyField(() => Situacao)},
                    {SqlFilter.equalOnlyField(() => Caixa__Codigo)},
                    {SqlFilter.equalOnlyField(() => Cliente__Codigo)},
                    {SqlFilter.equalOnlyField(() => Cli_For__Ide)},
                    {SqlFilter.equalOnlyField(() => Plano_Conta__Codigo)},
                    {SqlFilter.equalOnlyField(() => Centro_Custo__Ide)},
                    {SqlFilter.equalOnlyField(() => Vendedor__Codigo)},
                    {SqlFilter.equalOnlyField(() => Vendedor__Ide)},
                    {SqlFilter.equalOnlyField(() => Sequencia)},
                    {SqlFilter.equalOnlyField(() => NFCe)},
                    {SqlFilter.equalOnlyField(() => NFe)},
                    {SqlFilter.equalOnlyField(() => Fatura)},
                    {SqlFilter.equalOnlyField(() => Descricao)},
                    {SqlFilter.equalOnlyField(() => Emissao)},
                    {SqlFilter.equalOnlyField(() => Vencimento)},
                    {SqlFilter.equalOnlyField(() => Vencimento_Original)},
                    {SqlFilter.equalOnlyField(() => Quitacao)},
                    {SqlFilter.equalOnlyField(() => Quitacao_Original)},
                    {SqlFilter.equalOnlyField(() => Valor)},
                    {SqlFilter.equalOnlyField(() => Desconto)},
                    {SqlFilter.equalOnlyField(() => Juros)},
                    {SqlFilter.equalOnlyField(() => Multa)},
                    {SqlFilter.equalOnlyField(() => Valor_Final)},
                    {SqlFilter.equalOnlyField(() => Valor_Quitado)},
                    {SqlFilter.equalOnlyField(() => Cartao_Numero)},
                    {SqlFilter.equalOnlyField(() => Boleto_Nosso_Numero)},
                    {SqlFilter.equalOnlyField(() => Boleto_DV)},
                    {SqlFilter.equalOnlyField(() => Cheque_Banco__Codigo)},
                    {SqlFilter.equalOnlyField(() => Cheque_Agencia)},
                    {SqlFilter.equalOnlyField(() => Cheque_Conta)},
                    {SqlFilter.equalOnlyField(() => Cheque_Numero)},
                    {SqlFilter.equalOnlyField(() => Cheque_Terceiro)},
                    {SqlFilter.equalOnlyField(() => Data_Alteracao)},
                    {SqlFilter.equalOnlyField(() => Parcela_Numero)},
                    {SqlFilter.equalOnlyField(() => Parcela_Descricao)},
                    {SqlFilter.equalOnlyField(() => Data_Criacao)},
                    {SqlFilter.equalOnlyField(() => DataCompetencia)},
                    {SqlFilter.equalOnlyField(() => Tela_Origem)},
                    {SqlFilter.equalOnlyField(() => Tela_Destino)},
                    {SqlFilter.equalOnlyField(() => Ide_Origem)},
                    {SqlFilter.equalOnlyField(() => Ide_Destino)},
                    {SqlFilter.equalOnlyField(() => Machine_Name)},
                    {SqlFilter.equalOnlyField(() => Versao)},
                    {SqlFilter.equalOnlyField(() => Nosso_Numero)},
                    {SqlFilter.equalOnlyField(() => Conta_Corrente_Carteira__Ide)},
                    {SqlFilter.equalOnlyField(() => Save_Machine_Mac)},
                    {SqlFilter.equalOnlyField(() => Machine_Mac_Alteracao)},
                    {SqlFilter.equalOnlyField(() => Machine_Name_Alteracao)},
                    {SqlFilter.equalOnlyField(() => Funcionario_Alteracao__Ide)},
                    {SqlFilter.equalOnlyField(() => Funcionario_Alteracao)},
                    {SqlFilter.equalOnlyField(() => Status)},
                    {SqlFilter.equalOnlyField(() => Quitacao_Filial__Codigo)},
                    {SqlFilter.equalOnlyField(() => Controle)},
                    {SqlFilter.equalOnlyField(() => ValorLiquido)},
                    {SqlFilter.equalOnlyField(() => NotaEntrada)},
                    {SqlFilter.equalOnlyField(() => ModeloDfe)},
                    {SqlFilter.equalOnlyField(() => SerieDfe)},
                    {SqlFilter.equalOnlyField(() => SubserieDfe)},
                    {SqlFilter.equalOnlyField(() => ChaveDfe)},
                    {SqlFilter.equalOnlyField(() => EmissaoDfe)},
                    {SqlFilter.equalOnlyField(() => DataHoraEntradaDfe)},
                    {SqlFilter.equalOnlyField(() => CfopDfe)},
                    {SqlFilter.equalOnlyField(() => BcIcmsDfe)},
                    {SqlFilter.equalOnlyField(() => ValorIcmsDfe)},
                    {SqlFilter.equalOnlyField(() => IcmsPercDfe)},
                    {SqlFilter.equalOnlyField(() => BcIcmsStDfe)},
                    {SqlFilter.equalOnlyField(() => ValorIcmsStDfe)},
                    {SqlFilter.equalOnlyField(() => ValorFreteDfe)},
                    {SqlFilter.equalOnlyField(() => ValorSeguroDfe)},
                    {SqlFilter.equalOnlyField(() => ValorOutrosDfe)},
                    {SqlFilter.equalOnlyField(() => ValorDescontoDfe)},
                    {SqlFilter.equalOnlyField(() => ValorTotalDfe)},
                    {SqlFilter.equalOnlyField(() => ConfirmacaoEntregue)},
                    {SqlFilter.equalOnlyField(() => TokenBridge)},
                    {SqlFilter.equalOnlyField(() => ValorIsencaoDfe)},
                    {SqlFilter.equalOnlyField(() => ModalidadeFreteDfe)},
                    {SqlFilter.equalOnlyField(() => CstIcmsDfe)},
                    {SqlFilter.equalOnlyField(() => IdMercos)},
                    {SqlFilter.equalOnlyField(() => FuncionarioQuitacao__Ide)},
                    {SqlFilter.equalOnlyField(() => FuncionarioEstorno__Ide)},
                    {SqlFilter.equalOnlyField(() => DataEstorno)},
                    {SqlFilter.equalOnlyField(() => GeradoDoContrato__Ide)},
                    {SqlFilter.equalOnlyField(() => AdministradoraCartao__Ide)},
                    {SqlFilter.equalOnlyField(() => SaveWeb)},
                    {SqlFilter.equalOnlyField(() => MovimentoGeradoPorRecebimento__Ide)},
                    {SqlFilter.equalOnlyField(() => Vendedor2__Ide)},
                    {SqlFilter.equalOnlyField(() => Caixa__Ide)},
                    {SqlFilter.equalOnlyField(() => PlanoConta1__Ide)},
                    {SqlFilter.equalOnlyField(() => DadosGnre)},
                    {SqlFilter.equalOnlyField(() => BoletoExportado)}
                    ";
        }

        /// <summary>
        /// Reads the reader's current row into a new entity using the positions stored by
        /// buildIndex. fill never calls Read itself, so the caller must already have advanced the
        /// reader onto a row. It also assumes buildIndex ran on a reader with the same column
        /// layout.
        /// </summary>
        public override Entity.Financeiro_Conta fill(SqlDataReader dr)
        {
            // A new entity per call means each row gets its own object, even when one record
            // instance fills many rows in a loop.
            var e = new Entity.Financeiro_Conta();

            // Each line passes the stored position to a Util.Extensions conversion chosen to match
            // the column's type. How NULL database values come out is decided by those extensions,
            // not here.
            e.Ide = dr.toGuid(Ide);
            e.Movimento__Ide = dr.toGuid(Movimento__Ide);
            e.Filial__Codigo = dr.toInt(Filial__Codigo);
            e.Pagar_Receber = dr.toString(Pagar_Receber);
            e.Tipo = dr.toString(Tipo);
            e.Tipo_Conta = dr.toString(Tipo_Conta);
            e.Tipo_Recebimento = dr.toString(Tipo_Recebimento);
            e.Situacao = dr.toString(Situacao);
            e.Caixa__Codigo = dr.toInt(Caixa__Codigo);
            // toLong matches the BigInt type getParameters uses for Cliente__Codigo; the other
            // codes use toInt.
            e.Cliente__Codigo = dr.toLong(Cliente__Codigo);
            e.Cli_For__Ide = dr.toGuid(Cli_For__Ide);
            e.Plano_Conta__Codigo = dr.toInt(Plano_Conta__Codigo);
            e.Centro_Custo__Ide = dr.toGuid(Centro_Custo__Ide);
            e.Vendedor__Codigo = dr.toInt(Vendedor__Codigo);
            e.Vendedor__Ide = dr.toGuid(Vendedor__Ide);
            e.Sequencia = dr.toInt(Sequencia);
            e.NFCe = dr.toInt(NFCe);
            e.NFe = dr.toInt(NFe);
            e.Fatura = dr.toString(Fatura);
            e.Descricao = dr.toString(Descricao);
            e.Emissao = dr.toDateTime(Emissao);
            e.Vencimento = dr.toDateTime(Vencimento);
            e.Vencimento_Original = dr.toDateTime(Vencimento_Original);
            e.Quitacao = dr.toDateTime(Quitacao);
            e.Quitacao_Original = dr.toDateTime(Quitacao_Original);
            e.Valor = dr.toDecimal(Valor);
            e.Desconto = dr.toDecimal(Desconto);
            e.Juros = dr.toDecimal(Juros);
            e.Multa = dr.toDecimal(Multa);
            e.Valor_Final = dr.toDecimal(Valor_Final);
            e.Valor_Quitado = dr.toDecimal(Valor_Quitado);
            e.Cartao_Numero = dr.toString(Cartao_Numero);
            e.Boleto_Nosso_Numero = dr.toString(Boleto_Nosso_Numero);
            e.Boleto_DV = dr.toString(Boleto_DV);
            e.Cheque_Banco__Codigo = dr.toInt(Cheque_Banco__Codigo);
            e.Cheque_Agencia = dr.toString(Cheque_Agencia);
            e.Cheque_Conta = dr.toString(Cheque_Conta);
            e.Cheque_Numero = dr.toString(Cheque_Numero);
            e.Cheque_Terceiro = dr.toString(Cheque_Terceiro);
            e.Data_Alteracao = dr.toDateTime(Data_Alteracao);
            e.Parcela_Numero = dr.toInt(Parcela_Numero);
            e.Parcela_Descricao = dr.toString(Parcela_Descricao);
            e.Data_Criacao = dr.toDateTime(Data_Criacao);
            e.DataCompetencia = dr.toDateTime(DataCompetencia);
            e.Tela_Origem = dr.toString(Tela_Origem);
            e.Tela_Destino = dr.toString(Tela_Destino);
            e.Ide_Origem = dr.toGuid(Ide_Origem);
            e.Ide_Destino = dr.toGuid(Ide_Destino);
            e.Machine_Name = dr.toString(Machine_Name);
            e.Versao = dr.toString(Versao);
            // This is the one place Id reaches the entity; the write methods never send it back.
            e.Id = dr.toInt(Id);
            e.Nosso_Numero = dr.toString(Nosso_Numero);
            e.Conta_Corrente_Carteira__Ide = dr.toGuid(Conta_Corrente_Carteira__Ide);
            e.Save_Machine_Mac = dr.toString(Save_Machine_Mac);
            e.Machine_Mac_Alteracao = dr.toString(Machine_Mac_Alteracao);
            e.Machine_Name_Alteracao = dr.toString(Machine_Name_Alteracao);
            e.Funcionario_Alteracao__Ide = dr.toGuid(Funcionario_Alteracao__Ide);
            e.Funcionario_Alteracao = dr.toInt(Funcionario_Alteracao);
            e.Status = dr.toInt(Status);
            e.Quitacao_Filial__Codigo = dr.toInt(Quitacao_Filial__Codigo);
            e.Controle = dr.toInt(Controle);
            e.ValorLiquido = dr.toDecimal(ValorLiquido);
            e.NotaEntrada = dr.toInt(NotaEntrada);
            e.ModeloDfe = dr.toInt(ModeloDfe);
            e.SerieDfe = dr.toString(SerieDfe);
            e.SubserieDfe = dr.toString(SubserieDfe);
            e.ChaveDfe = dr.toString(ChaveDfe);
            e.EmissaoDfe = dr.toDateTime(EmissaoDfe);
            e.DataHoraEntradaDfe = dr.toDateTime(DataHoraEntradaDfe);
            e.CfopDfe = dr.toInt(CfopDfe);
            e.BcIcmsDfe = dr.toDecimal(BcIcmsDfe);
            e.ValorIcmsDfe = dr.toDecimal(ValorIcmsDfe);
            e.IcmsPercDfe = dr.toDecimal(IcmsPercDfe);
            e.BcIcmsStDfe = dr.toDecimal(BcIcmsStDfe);
            e.ValorIcmsStDfe = dr.toDecimal(ValorIcmsStDfe);
            e.ValorFreteDfe = dr.toDecimal(ValorFreteDfe);
            e.ValorSeguroDfe = dr.toDecimal(ValorSeguroDfe);
            e.ValorOutrosDfe = dr.toDecimal(ValorOutrosDfe);
            e.ValorDescontoDfe = dr.toDecimal(ValorDescontoDfe);
            e.ValorTotalDfe = dr.toDecimal(ValorTotalDfe);
            // toBool here and for SaveWeb and BoletoExportado matches the Bit type those three
            // columns use in getParameters.
            e.ConfirmacaoEntregue = dr.toBool(ConfirmacaoEntregue);
            e.TokenBridge = dr.toGuid(TokenBridge);
            e.ValorIsencaoDfe = dr.toDecimal(ValorIsencaoDfe);
            e.ModalidadeFreteDfe = dr.toInt(ModalidadeFreteDfe);
            e.CstIcmsDfe = dr.toInt(CstIcmsDfe);
            e.IdMercos = dr.toInt(IdMercos);
            e.FuncionarioQuitacao__Ide = dr.toGuid(FuncionarioQuitacao__Ide);
            e.FuncionarioEstorno__Ide = dr.toGuid(FuncionarioEstorno__Ide);
            e.DataEstorno = dr.toDateTime(DataEstorno);
            e.GeradoDoContrato__Ide = dr.toGuid(GeradoDoContrato__Ide);
            e.AdministradoraCartao__Ide = dr.toGuid(AdministradoraCartao__Ide);
            e.SaveWeb = dr.toBool(SaveWeb);
            e.MovimentoGeradoPorRecebimento__Ide = dr.toGuid(MovimentoGeradoPorRecebimento__Ide);
            e.Vendedor2__Ide = dr.toGuid(Vendedor2__Ide);
            e.Caixa__Ide = dr.toGuid(Caixa__Ide);
            e.PlanoConta1__Ide = dr.toGuid(PlanoConta1__Ide);
            e.DadosGnre = dr.toString(DadosGnre);
            e.BoletoExportado = dr.toBool(BoletoExportado);
            // The returned entity has only column properties set; navigation properties such as
            // Filial are assigned by fillJoin.
            return e;
        }

        /// <summary>
        /// Builds the base entity, then fills seven related entities from the same row. Each helper
        /// record must have been indexed on this reader, which buildIndexJoin does for exactly
        /// these seven.
        /// </summary>
        public override Entity.Financeiro_Conta fillJoin(SqlDataReader dr)
        {
            // Calling fill first reads the table's own columns with this record's positions, so
            // the base values stay the same as in a plain fill.
            var e = fill(dr);
            // Each helper's fill returns a new entity of its own type, assigned straight to the
            // matching navigation property.
            e.Filial = FilialDR.fill(dr);
            e.Caixa = CaixaDR.fill(dr);
            e.Cliente = ClienteDR.fill(dr);
            // VendedorDR and Funcionario_AlteracaoObjDR fill different properties from their own
            // stored positions, even though both are FuncionarioCoreDR.
            e.Vendedor = VendedorDR.fill(dr);
            e.Funcionario_AlteracaoObj = Funcionario_AlteracaoObjDR.fill(dr);
            // The entity's Plano_Conta property is filled by PlanoConta1DR, the record
            // buildIndexJoin indexes for it.
            e.Plano_Conta = PlanoConta1DR.fill(dr);
            e.AdministradoraCartao = AdministradoraCartaoDR.fill(dr);
            // Only the seven properties assigned above come from the row in this method.
            return e;
        }

        /// <summary>
        /// Stores, in each int field, the position SqlFunction.getIndex reports for that selector
        /// on this reader with the given alias. The positions live on this instance, so re-running
        /// on another reader replaces all of them. For example, if getIndex reports 4 for Valor,
        /// fill later calls dr.toDecimal(4).
        /// </summary>
        public override void buildIndex(SqlDataReader dr, string alias = null)
        {
            // The same alias is forwarded to every lookup, so one call applies it to all of this
            // table's columns.
            Ide = SqlFunction.getIndex(() => Ide, dr, alias);
            Movimento__Ide = SqlFunction.getIndex(() => Movimento__Ide, dr, alias);
            Filial__Codigo = SqlFunction.getIndex(() => Filial__Codigo, dr, alias);
            Pagar_Receber = SqlFunction.getIndex(() => Pagar_Receber, dr, alias);
            Tipo = SqlFunction.getIndex(() => Tipo, dr, alias);
            Tipo_Conta = SqlFunction.getIndex(() => Tipo_Conta, dr, alias);
            Tipo_Recebimento = SqlFunction.getIndex(() => Tipo_Recebimento, dr, alias);
            Situacao = SqlFunction.getIndex(() => Situacao, dr, alias);
            Caixa__Codigo = SqlFunction.getIndex(() => Caixa__Codigo, dr, alias);
            Cliente__Codigo = SqlFunction.getIndex(() => Cliente__Codigo, dr, alias);
            Cli_For__Ide = SqlFunction.getIndex(() => Cli_For__Ide, dr, alias);
            Plano_Conta__Codigo = SqlFunction.getIndex(() => Plano_Conta__Codigo, dr, alias);
            Centro_Custo__Ide = SqlFunction.getIndex(() => Centro_Custo__Ide, dr, alias);
            Vendedor__Codigo = SqlFunction.getIndex(() => Vendedor__Codigo, dr, alias);
            Vendedor__Ide = SqlFunction.getIndex(() => Vendedor__Ide, dr, alias);
            Sequencia = SqlFunction.getIndex(() => Sequencia, dr, alias);
            NFCe = SqlFunction.getIndex(() => NFCe, dr, alias);
            NFe = SqlFunction.getIndex(() => NFe, dr, alias);
            Fatura = SqlFunction.getIndex(() => Fatura, dr, alias);
            Descricao = SqlFunction.getIndex(() => Descricao, dr, alias);
            Emissao = SqlFunction.getIndex(() => Emissao, dr, alias);
            Vencimento = SqlFunction.getIndex(() => Vencimento, dr, alias);
            Vencimento_Original = SqlFunction.getIndex(() => Vencimento_Original, dr, alias);
            Quitacao = SqlFunction.getIndex(() => Quitacao, dr, alias);
            Quitacao_Original = SqlFunction.getIndex(() => Quitacao_Original, dr, alias);
            Valor = SqlFunction.getIndex(() => Valor, dr, alias);
            Desconto = SqlFunction.getIndex(() => Desconto, dr, alias);
            Juros = SqlFunction.getIndex(() => Juros, dr, alias);
            Multa = SqlFunction.getIndex(() => Multa, dr, alias);
            Valor_Final = SqlFunction.getIndex(() => Valor_Final, dr, alias);
            Valor_Quitado = SqlFunction.getIndex(() => Valor_Quitado, dr, alias);
            Cartao_Numero = SqlFunction.getIndex(() => Cartao_Numero, dr, alias);
            Boleto_Nosso_Numero = SqlFunction.getIndex(() => Boleto_Nosso_Numero, dr, alias);
            Boleto_DV = SqlFunction.getIndex(() => Boleto_DV, dr, alias);
            Cheque_Banco__Codigo = SqlFunction.getIndex(() => Cheque_Banco__Codigo, dr, alias);
            Cheque_Agencia = SqlFunction.getIndex(() => Cheque_Agencia, dr, alias);
            Cheque_Conta = SqlFunction.getIndex(() => Cheque_Conta, dr, alias);
            Cheque_Numero = SqlFunction.getIndex(() => Cheque_Numero, dr, alias);
            Cheque_Terceiro = SqlFunction.getIndex(() => Cheque_Terceiro, dr, alias);
            Data_Alteracao = SqlFunction.getIndex(() => Data_Alteracao, dr, alias);
            Parcela_Numero = SqlFunction.getIndex(() => Parcela_Numero, dr, alias);
            Parcela_Descricao = SqlFunction.getIndex(() => Parcela_Descricao, dr, alias);
            Data_Criacao = SqlFunction.getIndex(() => Data_Criacao, dr, alias);
            DataCompetencia = SqlFunction.getIndex(() => DataCompetencia, dr, alias);
            Tela_Origem = SqlFunction.getIndex(() => Tela_Origem, dr, alias);
            Tela_Destino = SqlFunction.getIndex(() => Tela_Destino, dr, alias);
            Ide_Origem = SqlFunction.getIndex(() => Ide_Origem, dr, alias);
            Ide_Destino = SqlFunction.getIndex(() => Ide_Destino, dr, alias);
            Machine_Name = SqlFunction.getIndex(() => Machine_Name, dr, alias);
            Versao = SqlFunction.getIndex(() => Versao, dr, alias);
            // Id is indexed like the written columns so that fill can read it, even though the
            // write lists leave it out.
            Id = SqlFunction.getIndex(() => Id, dr, alias);
            Nosso_Numero = SqlFunction.getIndex(() => Nosso_Numero, dr, alias);
            Conta_Corrente_Carteira__Ide = SqlFunction.getIndex(() => Conta_Corrente_Carteira__Ide, dr, alias);
            Save_Machine_Mac = SqlFunction.getIndex(() => Save_Machine_Mac, dr, alias);
            Machine_Mac_Alteracao = SqlFunction.getIndex(() => Machine_Mac_Alteracao, dr, alias);
            Machine_Name_Alteracao = SqlFunction.getIndex(() => Machine_Name_Alteracao, dr, alias);
            Funcionario_Alteracao__Ide = SqlFunction.getIndex(() => Funcionario_Alteracao__Ide, dr, alias);
            Funcionario_Alteracao = SqlFunction.getIndex(() => Funcionario_Alteracao, dr, alias);
            Status = SqlFunction.getIndex(() => Status, dr, alias);
            Quitacao_Filial__Codigo = SqlFunction.getIndex(() => Quitacao_Filial__Codigo, dr, alias);
            Controle = SqlFunction.getIndex(() => Controle, dr, alias);
            ValorLiquido = SqlFunction.getIndex(() => ValorLiquido, dr, alias);
            NotaEntrada = SqlFunction.getIndex(() => NotaEntrada, dr, alias);
            ModeloDfe = SqlFunction.getIndex(() => ModeloDfe, dr, alias);
            SerieDfe = SqlFunction.getIndex(() => SerieDfe, dr, alias);
            SubserieDfe = SqlFunction.getIndex(() => SubserieDfe, dr, alias);
            ChaveDfe = SqlFunction.getIndex(() => ChaveDfe, dr, alias);
            EmissaoDfe = SqlFunction.getIndex(() => EmissaoDfe, dr, alias);
            DataHoraEntradaDfe = SqlFunction.getIndex(() => DataHoraEntradaDfe, dr, alias);
            CfopDfe = SqlFunction.getIndex(() => CfopDfe, dr, alias);
            BcIcmsDfe = SqlFunction.getIndex(() => BcIcmsDfe, dr, alias);
            ValorIcmsDfe = SqlFunction.getIndex(() => ValorIcmsDfe, dr, alias);
            IcmsPercDfe = SqlFunction.getIndex(() => IcmsPercDfe, dr, alias);
            BcIcmsStDfe = SqlFunction.getIndex(() => BcIcmsStDfe, dr, alias);
            ValorIcmsStDfe = SqlFunction.getIndex(() => ValorIcmsStDfe, dr, alias);
            ValorFreteDfe = SqlFunction.getIndex(() => ValorFreteDfe, dr, alias);
            ValorSeguroDfe = SqlFunction.getIndex(() => ValorSeguroDfe, dr, alias);
            ValorOutrosDfe = SqlFunction.getIndex(() => ValorOutrosDfe, dr, alias);
            ValorDescontoDfe = SqlFunction.getIndex(() => ValorDescontoDfe, dr, alias);
            ValorTotalDfe = SqlFunction.getIndex(() => ValorTotalDfe, dr, alias);
            ConfirmacaoEntregue = SqlFunction.getIndex(() => ConfirmacaoEntregue, dr, alias);
            TokenBridge = SqlFunction.getIndex(() => TokenBridge, dr, alias);
            ValorIsencaoDfe = SqlFunction.getIndex(() => ValorIsencaoDfe, dr, alias);
            ModalidadeFreteDfe = SqlFunction.getIndex(() => ModalidadeFreteDfe, dr, alias);
            CstIcmsDfe = SqlFunction.getIndex(() => CstIcmsDfe, dr, alias);
            IdMercos = SqlFunction.getIndex(() => IdMercos, dr, alias);
            FuncionarioQuitacao__Ide = SqlFunction.getIndex(() => FuncionarioQuitacao__Ide, dr, alias);
            FuncionarioEstorno__Ide = SqlFunction.getIndex(() => FuncionarioEstorno__Ide, dr, alias);
            DataEstorno = SqlFunction.getIndex(() => DataEstorno, dr, alias);
            GeradoDoContrato__Ide = SqlFunction.getIndex(() => GeradoDoContrato__Ide, dr, alias);
            AdministradoraCartao__Ide = SqlFunction.getIndex(() => AdministradoraCartao__Ide, dr, alias);
            SaveWeb = SqlFunction.getIndex(() => SaveWeb, dr, alias);
            MovimentoGeradoPorRecebimento__Ide = SqlFunction.getIndex(() => MovimentoGeradoPorRecebimento__Ide, dr, alias);
            Vendedor2__Ide = SqlFunction.getIndex(() => Vendedor2__Ide, dr, alias);
            Caixa__Ide = SqlFunction.getIndex(() => Caixa__Ide, dr, alias);
            PlanoConta1__Ide = SqlFunction.getIndex(() => PlanoConta1__Ide, dr, alias);
            DadosGnre = SqlFunction.getIndex(() => DadosGnre, dr, alias);
            // BoletoExportado is the last lookup; a new column needs its own line here as well as
            // in fill and allFields.
            BoletoExportado = SqlFunction.getIndex(() => BoletoExportado, dr, alias);
        }
        /// <summary>
        /// Indexes this record with the caller's alias and the seven helper records fillJoin uses.
        /// It must run on a reader before fillJoin reads rows from it.
        /// </summary>
        public override void buildIndexJoin(SqlDataReader dr, string alias = null)
        {
            // Only this call receives alias. Each helper's buildIndex below is called without one,
            // so their lookups use that method's default.
            buildIndex(dr, alias);
            // Each helper writes positions into its own instance, which is why every related role
            // has a separate record object.
            FilialDR.buildIndex(dr);
            CaixaDR.buildIndex(dr);
            ClienteDR.buildIndex(dr);
            // The seven helpers indexed here are the same seven, and the same instances, that
            // fillJoin fills from.
            VendedorDR.buildIndex(dr);
            Funcionario_AlteracaoObjDR.buildIndex(dr);
            PlanoConta1DR.buildIndex(dr);
            AdministradoraCartaoDR.buildIndex(dr);
        }

        /// <summary>
        /// Runs the same steps as buildIndexJoin. It is not an override, so it is reachable only
        /// through a reference typed as this class. Any change to the helper set should be mirrored
        /// here and in fillJoin.
        /// </summary>
        public void buildIndexJoinRelatorio(SqlDataReader dr, string alias = null)
        {
            // The caller's alias again applies only to this record's own columns, exactly as in
            // buildIndexJoin.
            buildIndex(dr, alias);
            FilialDR.buildIndex(dr);
            CaixaDR.buildIndex(dr);
            ClienteDR.buildIndex(dr);
            VendedorDR.buildIndex(dr);
            Funcionario_AlteracaoObjDR.buildIndex(dr);
            PlanoConta1DR.buildIndex(dr);
            AdministradoraCartaoDR.buildIndex(dr);
        }

        /// <summary>
        /// Returns the select list for this table, passing alias to SqlField.get for each column.
        /// Unlike the insert and update lists it includes Id, so a query built on it supplies every
        /// column fill reads.
        /// </summary>
        public override string allFields(string alias = null)
        {
            // The list ends at BoletoExportado with no trailing comma. A caller that appends more
            // columns, such as a helper record's own list, must add the separating comma itself.
            return $@"
                {SqlField.get(() => Ide, alias)},
                {SqlField.get(() => Movimento__Ide, alias)},
                {SqlField.get(() => Filial__Codigo, alias)},
                {SqlField.get(() => Pagar_Receber, alias)},
                {SqlField.get(() => Tipo, alias)},
                {SqlField.get(() => Tipo_Conta, alias)},
                {SqlField.get(() => Tipo_Recebimento, alias)},
                {SqlField.get(() => Situacao, alias)},
                {SqlField.get(() => Caixa__Codigo, alias)},
                {SqlField.get(() => Cliente__Codigo, alias)},
                {SqlField.get(() => Cli_For__Ide, alias)},
                {SqlField.get(() => Plano_Conta__Codigo, alias)},
                {SqlField.get(() => Centro_Custo__Ide, alias)},
                {SqlField.get(() => Vendedor__Codigo, alias)},
                {SqlField.get(() => Vendedor__Ide, alias)},
                {SqlField.get(() => Sequencia, alias)},
                {SqlField.get(() => NFCe, alias)},
                {SqlField.get(() => NFe, alias)},
                {SqlField.get(() => Fatura, alias)},
                {SqlField.get(() => Descricao, alias)},
                {SqlField.get(() => Emissao, alias)},
                {SqlField.get(() => Vencimento, alias)},
                {SqlField.get(() => Vencimento_Original, alias)},
                {SqlField.get(() => Quitacao, alias)},
                {SqlField.get(() => Quitacao_Original, alias)},
                {SqlField.get(() => Valor, alias)},
                {SqlField.get(() => Desconto, alias)},
                {SqlField.get(() => Juros, alias)},
                {SqlField.get(() => Multa, alias)},
                {SqlField.get(() => Valor_Final, alias)},
                {SqlField.get(() => Valor_Quitado, alias)},
                {SqlField.get(() => Cartao_Numero, alias)},
                {SqlField.get(() => Boleto_Nosso_Numero, alias)},
                {SqlField.get(() => Boleto_DV, alias)},
                {SqlField.get(() => Cheque_Banco__Codigo, alias)},
                {SqlField.get(() => Cheque_Agencia, alias)},
                {SqlField.get(() => Cheque_Conta, alias)},
                {SqlField.get(() => Cheque_Numero, alias)},
                {SqlField.get(() => Cheque_Terceiro, alias)},
                {SqlField.get(() => Data_Alteracao, alias)},
                {SqlField.get(() => Parcela_Numero, alias)},
                {SqlField.get(() => Parcela_Descricao, alias)},
                {SqlField.get(() => Data_Criacao, alias)},
                {SqlField.get(() => DataCompetencia, alias)},
                {SqlField.get(() => Tela_Origem, alias)},
                {SqlField.get(() => Tela_Destino, alias)},
                {SqlField.get(() => Ide_Origem, alias)},
                {SqlField.get(() => Ide_Destino, alias)},
                {SqlField.get(() => Machine_Name, alias)},
                {SqlField.get(() => Versao, alias)},
                {SqlField.get(() => Id, alias)},
                {SqlField.get(() => Nosso_Numero, alias)},
                {SqlField.get(() => Conta_Corrente_Carteira__Ide, alias)},
                {SqlField.get(() => Save_Machine_Mac, alias)},
                {SqlField.get(() => Machine_Mac_Alteracao, alias)},
                {SqlField.get(() => Machine_Name_Alteracao, alias)},
                {SqlField.get(() => Funcionario_Alteracao__Ide, alias)},
                {SqlField.get(() => Funcionario_Alteracao, alias)},
                {SqlField.get(() => Status, alias)},
                {SqlField.get(() => Quitacao_Filial__Codigo, alias)},
                {SqlField.get(() => Controle, alias)},
                {SqlField.get(() => ValorLiquido, alias)},
                {SqlField.get(() => NotaEntrada, alias)},
                {SqlField.get(() => ModeloDfe, alias)},
                {SqlField.get(() => SerieDfe, alias)},
                {SqlField.get(() => SubserieDfe, alias)},
                {SqlField.get(() => ChaveDfe, alias)},
                {SqlField.get(() => EmissaoDfe, alias)},
                {SqlField.get(() => DataHoraEntradaDfe, alias)},
                {SqlField.get(() => CfopDfe, alias)},
                {SqlField.get(() => BcIcmsDfe, alias)},
                {SqlField.get(() => ValorIcmsDfe, alias)},
                {SqlField.get(() => IcmsPercDfe, alias)},
                {SqlField.get(() => BcIcmsStDfe, alias)},
                {SqlField.get(() => ValorIcmsStDfe, alias)},
                {SqlField.get(() => ValorFreteDfe, alias)},
                {SqlField.get(() => ValorSeguroDfe, alias)},
                {SqlField.get(() => ValorOutrosDfe, alias)},
                {SqlField.get(() => ValorDescontoDfe, alias)},
                {SqlField.get(() => ValorTotalDfe, alias)},
                {SqlField.get(() => ConfirmacaoEntregue, alias)},
                {SqlField.get(() => TokenBridge, alias)},
                {SqlField.get(() => ValorIsencaoDfe, alias)},
                {SqlField.get(() => ModalidadeFreteDfe, alias)},
                {SqlField.get(() => CstIcmsDfe, alias)},
                {SqlField.get(() => IdMercos, alias)},
                {SqlField.get(() => FuncionarioQuitacao__Ide, alias)},
                {SqlField.get(() => FuncionarioEstorno__Ide, alias)},
                {SqlField.get(() => DataEstorno, alias)},
                {SqlField.get(() => GeradoDoContrato__Ide, alias)},
                {SqlField.get(() => AdministradoraCartao__Ide, alias)},
                {SqlField.get(() => SaveWeb, alias)},
                {SqlField.get(() => MovimentoGeradoPorRecebimento__Ide, alias)},
                {SqlField.get(() => Vendedor2__Ide, alias)},
                {SqlField.get(() => Caixa__Ide, alias)},
                {SqlField.get(() => PlanoConta1__Ide, alias)},
                {SqlField.get(() => DadosGnre, alias)},
                {SqlField.get(() => BoletoExportado, alias)}
                ";
        }
    }
}
