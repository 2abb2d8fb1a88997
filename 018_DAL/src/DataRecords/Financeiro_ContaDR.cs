/*
 * Maps rows of financial account queries to Financeiro_Conta entities, wrapper objects, chart rows
 * and bank-movement view models, adding many query shapes on top of Financeiro_ContaCoreDR. Each
 * shape is a pair. A buildIndex method runs once per reader, looks up the ordinal of every column
 * it needs, and stores it in an int field of this object or of a nested DR. The matching fill
 * method then runs per row and reads values at those stored ordinals. Because the ordinals live in
 * instance fields, a fill is only valid after its own buildIndex on the same reader, and each
 * buildIndex overwrites whatever earlier calls left in the fields it sets.
 */
using System;
using System.Data.SqlClient;
using System.Linq.Expressions;
using DALCore.Databases.SqlRecords;
using Util.Extensions;
using DALCore.DataRecords;
using Util;
using DALCore.Databases;
using Entity.Models.View;
using Entity.Reports.FinanceiroRelatorios.GraficoRelatorio;
using Entity.Models.View.ContaBancariaViewModels;

namespace DAL.DataRecords
{
    /// <summary>
    /// Fields such as Ide, Quitacao or Valor on this class hold column ordinals returned by
    /// SqlFunction.getIndex, not data. The entity a fill method returns carries the same-named
    /// properties with the row's actual values. Join variants reuse the core buildIndex and fill
    /// for the account columns and hand each joined table to a nested DR object, whose own ordinal
    /// fields are resolved in the same call.
    /// </summary>
    public class Financeiro_ContaDR : Financeiro_ContaCoreDR
    {
        /// <summary>
        /// Resolves the account columns under the given alias and the card administrator columns
        /// without an alias. fillJoinOnlyAdministradoraCartao reads exactly this shape.
        /// </summary>
        public void buildIndexJoinOnlyAdministradoraCartao(System.Data.SqlClient.SqlDataReader dr, String alias = null)
        {
            this.buildIndex(dr, alias);
            this.AdministradoraCartaoDR.buildIndex(dr, null);
        }

        /// <summary>
        /// Builds the account with the core fill, then attaches the card administrator read from
        /// the same row. buildIndexJoinOnlyAdministradoraCartao must have run on this reader first,
        /// or AdministradoraCartaoDR reads ordinals left over from another query.
        /// </summary>
        public Entity.Financeiro_Conta fillJoinOnlyAdministradoraCartao(System.Data.SqlClient.SqlDataReader dr)
        {
            Entity.Financeiro_Conta obj = fill(dr);
            obj.AdministradoraCartao = AdministradoraCartaoDR.fill(dr);
            return obj;
        }

        /// <summary>
        /// Resolves only the Ide column, for result sets that return just keys.
        /// </summary>
        public void buildIndexIde(System.Data.SqlClient.SqlDataReader dr, String alias = null)
        {
            Ide = SqlFunction.getIndex<int>(() => Ide, dr, alias);
        }

        /// <summary>
        /// Returns an entity with only Ide set, read as a Guid. Every other property keeps its
        /// default, so the result is not a full record.
        /// </summary>
        public Entity.Financeiro_Conta fillIde(System.Data.SqlClient.SqlDataReader dr)
        {
            Entity.Financeiro_Conta obj = new Entity.Financeiro_Conta();
            obj.Ide = dr.toGuid(Ide);
            return obj;
        }

        /// <summary>
        /// Resolves just the three columns of a grouped result: Quitacao, Plano_Conta__Codigo and
        /// Valor_Quitado. Every other ordinal field is left as a previous call set it.
        /// </summary>
        public void buildIndexGroupByQuitadoMesAndPlano(System.Data.SqlClient.SqlDataReader dr, String alias = null)
        {
            Quitacao = SqlFunction.getIndex<int>(() => Quitacao, dr, alias);
            Plano_Conta__Codigo = SqlFunction.getIndex<int>(() => Plano_Conta__Codigo, dr, alias);
            Valor_Quitado = SqlFunction.getIndex<int>(() => Valor_Quitado, dr, alias);
        }

        /// <summary>
        /// Creates a bare entity from one grouped row. For example, a row with plan code 12 and a
        /// settled total of 350.00 gives Plano_Conta__Codigo = 12, Valor_Quitado = 350.00, and the
        /// row's date in Quitacao; nothing else is populated.
        /// </summary>
        public Entity.Financeiro_Conta fillGroupByQuitadoMesAndPlano(System.Data.SqlClient.SqlDataReader dr)
        {
            Entity.Financeiro_Conta obj = new Entity.Financeiro_Conta();
            obj.Quitacao = dr.toDateTime(Quitacao);
            obj.Plano_Conta__Codigo = dr.toInt(Plano_Conta__Codigo);
            obj.Valor_Quitado = dr.toDecimal(Valor_Quitado);
            return obj;
        }
        /// <summary>
        /// Resolves the account, client, branch and employee columns, all without an alias, for
        /// credit rows coming from the cash register.
        /// </summary>
        public void buildIndexJoinCreditoFromFinanceiroCaixa(System.Data.SqlClient.SqlDataReader dr)
        {
            this.buildIndex(dr, null);
            this.ClienteDR.buildIndex(dr, null);
            this.FilialDR.buildIndex(dr, null);
            this.FuncionarioDR.buildIndex(dr, null);
        }

        /// <summary>
        /// The employee columns resolved by FuncionarioDR are stored in Vendedor, so in this shape
        /// the joined employee is the account's seller. ClienteDR, FilialDR and FuncionarioDR must
        /// all have been indexed by buildIndexJoinCreditoFromFinanceiroCaixa.
        /// </summary>
        public Entity.Financeiro_Conta fillJoinCreditoFromFinanceiroCaixa(System.Data.SqlClient.SqlDataReader dr)
        {
            Entity.Financeiro_Conta obj = fill(dr);
            obj.Filial = FilialDR.fill(dr);
            obj.Cliente = ClienteDR.fill(dr);
            obj.Vendedor = FuncionarioDR.fill(dr);
            return obj;
        }

        /// <summary>
        /// Select list made of every account column followed by every client column, joined by a
        /// comma. This is the row shape that buildIndexJoinCliente and fillJoinCliente read.
        /// </summary>
        public String selectJoinCliente()
        {
            return allFields(null) + ", " + ClienteDR.allFields(null);
        }
        /// <summary>
        /// Builds an INNER JOIN to the client table under ClienteDR.TABLE_ALIAS, matching this
        /// table's Cli_For__Ide to the client's Ide. As an inner join, it drops accounts that have
        /// no matching client. A null result from SqlJoin.join is turned into an empty string, so
        /// callers always receive a string.
        /// </summary>
        public String joinCliente()
        {
            return SqlJoin.join<int>(SqlJoin.TIPO_JOIN.INNER_JOIN, ClienteDR.TABLE_ALIAS, () => Cli_For__Ide, () => ClienteDR.Ide, TABLE_ALIAS) ?? "";
        }

        /// <summary>
        /// Resolves the account columns and the client columns, both without an alias.
        /// fillJoinCliente reads this shape.
        /// </summary>
        public void buildIndexJoinCliente(System.Data.SqlClient.SqlDataReader dr, String alias = null)
        {
            this.buildIndex(dr, null);
            this.ClienteDR.buildIndex(dr, null);
        }

        /// <summary>
        /// Extends the client shape with the card administrator columns, for
        /// fillJoinClienteAdmCartao.
        /// </summary>
        public void buildIndexJoinClienteAdmCartao(System.Data.SqlClient.SqlDataReader dr, String alias = null)
        {
            this.buildIndex(dr, null);
            this.ClienteDR.buildIndex(dr, null);
            this.AdministradoraCartaoDR.buildIndex(dr, null);
        }

        /// <summary>
        /// Resolves the account, client, client city, client country and card administrator
        /// columns. City and country go through ClienteDR's own nested CidadesDR and PaisDR, so
        /// fillJoinSpedSintegra must read them through the same nested objects.
        /// </summary>
        public void buildIndexJoinSpedSintegra(System.Data.SqlClient.SqlDataReader dr, String alias = null)
        {
            this.buildIndex(dr, null);
            this.ClienteDR.buildIndex(dr, null);
            this.ClienteDR.CidadesDR.buildIndex(dr, null);
            this.ClienteDR.PaisDR.buildIndex(dr, null);
            this.AdministradoraCartaoDR.buildIndex(dr, null);
        }
        /// <summary>
        /// Resolves the account, client and branch columns, plus the bank-account wallet through
        /// ContaBancariaCarteiraDR.buildIndexJoin rather than buildIndex. That call pairs with the
        /// fillJoin used in fillJoinFullImpressaoBoleto; changing one without the other breaks the
        /// pairing.
        /// </summary>
        public void buildindexJoinFullImpressaoBoleto(System.Data.SqlClient.SqlDataReader dr, string alias = null)
        {
            this.buildIndex(dr, null);
            this.ClienteDR.buildIndex(dr, null);
            this.FilialDR.buildIndex(dr, null);
            this.ContaBancariaCarteiraDR.buildIndexJoin(dr, null);
        }

        /// <summary>
        /// Account plus its client, read after buildIndexJoinCliente.
        /// </summary>
        public Entity.Financeiro_Conta fillJoinCliente(System.Data.SqlClient.SqlDataReader dr)
        {
            Entity.Financeiro_Conta obj = fill(dr);
            obj.Cliente = ClienteDR.fill(dr);
            return obj;
        }

        /// <summary>
        /// Account with client and card administrator, read after buildIndexJoinClienteAdmCartao.
        /// </summary>
        public Entity.Financeiro_Conta fillJoinClienteAdmCartao(System.Data.SqlClient.SqlDataReader dr)
        {
            Entity.Financeiro_Conta obj = fill(dr);
            obj.Cliente = ClienteDR.fill(dr);
            obj.AdministradoraCartao = AdministradoraCartaoDR.fill(dr);
            return obj;
        }

        /// <summary>
        /// The two lines after the client assignment write Cidades and Pais into the object that
        /// ClienteDR.fill just returned, so they must stay after it.
        /// </summary>
        public Entity.Financeiro_Conta fillJoinSpedSintegra(System.Data.SqlClient.SqlDataReader dr)
        {
            Entity.Financeiro_Conta obj = fill(dr);
            obj.Cliente = ClienteDR.fill(dr);
            obj.Cliente.Cidades = ClienteDR.CidadesDR.fill(dr);
            obj.Cliente.Pais = ClienteDR.PaisDR.fill(dr);
            obj.AdministradoraCartao = AdministradoraCartaoDR.fill(dr);
            return obj;
        }
        /// <summary>
        /// The wallet is read with fillJoin to match the buildIndexJoin used in
        /// buildindexJoinFullImpressaoBoleto.
        /// </summary>
        public Entity.Financeiro_Conta fillJoinFullImpressaoBoleto(System.Data.SqlClient.SqlDataReader dr)
        {
            Entity.Financeiro_Conta obj = fill(dr);
            obj.Cliente = ClienteDR.fill(dr);
            obj.Filial = FilialDR.fill(dr);
            obj.ContaCorrenteCarteira = ContaBancariaCarteiraDR.fillJoin(dr);
            return obj;
        }

        /// <summary>
        /// Builds an INNER JOIN to the chart-of-accounts table under PlanoConta1DR.TABLE_ALIAS, on
        /// PlanoConta1__Ide equal to PlanoConta1DR.Ide. A null from SqlJoin.join becomes an empty
        /// string.
        /// </summary>
        public String joinPlanoConta()
        {
            return SqlJoin.join<int>(SqlJoin.TIPO_JOIN.INNER_JOIN, PlanoConta1DR.TABLE_ALIAS, () => PlanoConta1__Ide, () => PlanoConta1DR.Ide, "") ?? "";
        }

        /// <summary>
        /// Resolves the account, client and chart-of-accounts columns, for fillJoinClientePlano.
        /// </summary>
        public void buildIndexJoinClientePlano(System.Data.SqlClient.SqlDataReader dr, String alias = null)
        {
            this.buildIndex(dr, null);
            this.ClienteDR.buildIndex(dr, null);
            this.PlanoConta1DR.buildIndex(dr, null);
        }

        /// <summary>
        /// The chart-of-accounts entity read by PlanoConta1DR is stored in Plano_Conta.
        /// </summary>
        public Entity.Financeiro_Conta fillJoinClientePlano(System.Data.SqlClient.SqlDataReader dr)
        {
            Entity.Financeiro_Conta obj = fill(dr);
            obj.Cliente = ClienteDR.fill(dr);
            obj.Plano_Conta = PlanoConta1DR.fill(dr);
            return obj;
        }

        /// <summary>
        /// Resolves the account and chart-of-accounts columns only, for fillJoinPlano.
        /// </summary>
        public void buildIndexJoinPlano(System.Data.SqlClient.SqlDataReader dr, String alias = null)
        {
            this.buildIndex(dr, null);
            this.PlanoConta1DR.buildIndex(dr, null);
        }

        /// <summary>
        /// Account plus Plano_Conta, read after buildIndexJoinPlano.
        /// </summary>
        public Entity.Financeiro_Conta fillJoinPlano(System.Data.SqlClient.SqlDataReader dr)
        {
            Entity.Financeiro_Conta obj = fill(dr);
            obj.Plano_Conta = PlanoConta1DR.fill(dr);
            return obj;
        }

        /// <summary>
        /// The account columns use the given alias. The client part uses
        /// ClienteDR.buildIndexClienteForMercos, which resolves its own column set and must pair
        /// with fillClienteForMercos below.
        /// </summary>
        public void buildIndexFinanceiroContaForMercos(System.Data.SqlClient.SqlDataReader dr, String alias = null)
        {
            this.buildIndex(dr, alias);
            this.ClienteDR.buildIndexClienteForMercos(dr, null);
        }

        /// <summary>
        /// The client is read with fillClienteForMercos, so only the columns resolved by
        /// buildIndexClienteForMercos are expected on the row.
        /// </summary>
        public Entity.Financeiro_Conta fillFinanceiroContaForMercos(System.Data.SqlClient.SqlDataReader dr)
        {
            Entity.Financeiro_Conta obj = fill(dr);
            obj.Cliente = ClienteDR.fillClienteForMercos(dr);
            return obj;
        }

        /// <summary>
        /// Resolves only eight columns for report rows and skips the core buildIndex, so these rows
        /// must be read with fillJoinRelatorio, not fill.
        /// </summary>
        public void buildIndexJoinRelatorio(System.Data.SqlClient.SqlDataReader dr, String alias = null)
        {
            Pagar_Receber = SqlFunction.getIndex<int>(() => Pagar_Receber, dr, alias);
            Tipo = SqlFunction.getIndex<int>(() => Tipo, dr, alias);
            Tipo_Conta = SqlFunction.getIndex<int>(() => Tipo_Conta, dr, alias);
            Situacao = SqlFunction.getIndex<int>(() => Situacao, dr, alias);
            Quitacao = SqlFunction.getIndex<int>(() => Quitacao, dr, alias);
            Valor_Quitado = SqlFunction.getIndex<int>(() => Valor_Quitado, dr, alias);
            Vendedor__Ide = SqlFunction.getIndex<int>(() => Vendedor__Ide, dr, alias);
            Vendedor2__Ide = SqlFunction.getIndex<int>(() => Vendedor2__Ide, dr, alias);
        }

        /// <summary>
        /// Pagar_Receber, Tipo, Tipo_Conta and Situacao are read as strings and the two seller keys
        /// as Guids. Every other property stays at its default.
        /// </summary>
        public Entity.Financeiro_Conta fillJoinRelatorio(System.Data.SqlClient.SqlDataReader dr)
        {
            Entity.Financeiro_Conta obj = new Entity.Financeiro_Conta();
            obj.Pagar_Receber = dr.toString(Pagar_Receber);
            obj.Tipo = dr.toString(Tipo);
            obj.Tipo_Conta = dr.toString(Tipo_Conta);
            obj.Situacao = dr.toString(Situacao);
            obj.Quitacao = dr.toDateTime(Quitacao);
            obj.Valor_Quitado = dr.toDecimal(Valor_Quitado);
            obj.Vendedor__Ide = dr.toGuid(Vendedor__Ide);
            obj.Vendedor2__Ide = dr.toGuid(Vendedor2__Ide);
            return obj;
        }

        /// <summary>
        /// Reads the account and ten joined entities from one wide row. Each nested DR used here
        /// must have resolved its ordinals in buildIndexJoinFull on this same reader.
        /// </summary>
        public Entity.Financeiro_Conta fillJoinFull(System.Data.SqlClient.SqlDataReader dr)
        {
            Entity.Financeiro_Conta obj = fill(dr);
            obj.Filial = FilialDR.fill(dr);
            obj.Caixa = CaixaDR.fill(dr);
            obj.Cliente = ClienteDR.fill(dr);
            obj.Vendedor = VendedorDR.fill(dr);
            obj.Funcionario_AlteracaoObj = Funcionario_AlteracaoObjDR.fill(dr);
            obj.Plano_Conta = PlanoConta1DR.fill(dr);
            obj.AdministradoraCartao = AdministradoraCartaoDR.fill(dr);
            obj.Centro_Custo = CentroCustoDR.fill(dr);
            obj.Cheque_Banco = ChequeBancoDR.fill(dr);
            obj.ContaCorrenteCarteira = ContaBancariaCarteiraDR.fill(dr);
            return obj;
        }

        /// <summary>
        /// Resolves the account columns under the alias and every joined table without one. The set
        /// of nested DRs here must match fillJoinFull exactly; a DR added to only one of the two
        /// would make the fill read ordinals left by an earlier query.
        /// </summary>
        public void buildIndexJoinFull(System.Data.SqlClient.SqlDataReader dr, String alias = null)
        {
            this.buildIndex(dr, alias);
            this.FilialDR.buildIndex(dr, null);
            this.CaixaDR.buildIndex(dr, null);
            this.ClienteDR.buildIndex(dr, null);
            this.VendedorDR.buildIndex(dr, null);
            this.Funcionario_AlteracaoObjDR.buildIndex(dr, null);
            this.PlanoConta1DR.buildIndex(dr, null);
            this.AdministradoraCartaoDR.buildIndex(dr, null);
            this.CentroCustoDR.buildIndex(dr, null);
            this.ChequeBancoDR.buildIndex(dr, null);
            this.ContaBancariaCarteiraDR.buildIndex(dr, null);
        }

        /// <summary>
        /// Resolves seven account columns one by one instead of through the core buildIndex. The
        /// client, card administrator and movement tables are then resolved in full.
        /// fillJoinRetiradaCaixa reads exactly this set.
        /// </summary>
        public void buildIndexJoinRetiradaCartao(System.Data.SqlClient.SqlDataReader dr, String alias = null)
        {
            Ide = SqlFunction.getIndex<int>(() => Ide, dr, alias);
            Descricao = SqlFunction.getIndex<int>(() => Descricao, dr, alias);
            Emissao = SqlFunction.getIndex<int>(() => Emissao, dr, alias);
            Vencimento = SqlFunction.getIndex<int>(() => Vencimento, dr, alias);
            Situacao = SqlFunction.getIndex<int>(() => Situacao, dr, alias);
            Valor = SqlFunction.getIndex<int>(() => Valor, dr, alias);
            ValorLiquido = SqlFunction.getIndex<int>(() => ValorLiquido, dr, alias);

            ClienteDR.buildIndex(dr, null);
            AdministradoraCartaoDR.buildIndex(dr, null);
            MovimentoDR.buildIndex(dr, null);
        }

        /// <summary>
        /// The account values are written straight into obj.FC right after construction, so the
        /// wrapper must create FC itself. The joined client, card administrator and movement go
        /// into the wrapper's own properties.
        /// </summary>
        public Entity.Financeiro_ContaWrapper fillJoinRetiradaCaixa(System.Data.SqlClient.SqlDataReader dr)
        {
            Entity.Financeiro_ContaWrapper obj = new Entity.Financeiro_ContaWrapper();
            obj.FC.Ide = dr.toGuid(Ide);
            obj.FC.Descricao = dr.toString(Descricao);
            obj.FC.Emissao = dr.toDateTime(Emissao);
            obj.FC.Vencimento = dr.toDateTime(Vencimento);
            obj.FC.Situacao = dr.toString(Situacao);
            obj.FC.Valor = dr.toDecimal(Valor);
            obj.FC.ValorLiquido = dr.toDecimal(ValorLiquido);

            obj.Cliente = ClienteDR.fill(dr);
            obj.AdminCartao = AdministradoraCartaoDR.fill(dr);
            obj.Movimento = MovimentoDR.fill(dr);
            return obj;
        }

        /// <summary>
        /// Resolves a narrow credit listing: five account columns, the branch code, and the
        /// client's Nome. The Nome ordinal is stored in ClienteDR's field. No alias is applied to
        /// any of them.
        /// </summary>
        public void buildIndexJoinToListCredito(System.Data.SqlClient.SqlDataReader dr)
        {
            Ide = SqlFunction.getIndex<int>(() => Ide, dr);
            Vencimento = SqlFunction.getIndex<int>(() => Vencimento, dr);
            DataCompetencia = SqlFunction.getIndex<int>(() => DataCompetencia, dr);
            Valor = SqlFunction.getIndex<int>(() => Valor, dr);
            Descricao = SqlFunction.getIndex<int>(() => Descricao, dr);

            ClienteDR.Nome = SqlFunction.getIndex<int>(() => ClienteDR.Nome, dr);
            Filial__Codigo = SqlFunction.getIndex<int>(() => Filial__Codigo, dr);
        }

        /// <summary>
        /// Ide is set on the wrapper itself rather than on FC, and the client name is written into
        /// obj.Cliente.Nome. Both FC and Cliente must therefore already exist on a freshly built
        /// wrapper.
        /// </summary>
        public Entity.Financeiro_ContaWrapper fillJoinToListCredito(System.Data.SqlClient.SqlDataReader dr)
        {
            Entity.Financeiro_ContaWrapper obj = new Entity.Financeiro_ContaWrapper();
            obj.Ide = dr.toGuid(Ide);
            obj.FC.Vencimento = dr.toDateTime(Vencimento);
            obj.FC.DataCompetencia = dr.toDateTime(DataCompetencia);
            obj.FC.Valor = dr.toDecimal(Valor);
            obj.FC.Descricao = dr.toString(Descricao);
            obj.Cliente.Nome = dr.toString(ClienteDR.Nome);
            obj.FC.Filial__Codigo = dr.toInt(Filial__Codigo);
            return obj;
        }

        /// <summary>
        /// Resolves the account, client, chart-of-accounts and card administrator columns, all
        /// without an alias.
        /// </summary>
        public void buildIndexJoinClientePlanoAdministradoraCartao(System.Data.SqlClient.SqlDataReader dr)
        {
            this.buildIndex(dr, null);
            this.ClienteDR.buildIndex(dr, null);
            this.PlanoConta1DR.buildIndex(dr, null);
            this.AdministradoraCartaoDR.buildIndex(dr, null);
        }

        /// <summary>
        /// Reads the four parts resolved by buildIndexJoinClientePlanoAdministradoraCartao from the
        /// same row.
        /// </summary>
        public Entity.Financeiro_Conta fillJoinClientePlanoAdministradoraCartao(System.Data.SqlClient.SqlDataReader dr)
        {
            Entity.Financeiro_Conta obj = fill(dr);
            obj.Cliente = ClienteDR.fill(dr);
            obj.Plano_Conta = PlanoConta1DR.fill(dr);
            obj.AdministradoraCartao = AdministradoraCartaoDR.fill(dr);
            return obj;
        }

        /// <summary>
        /// Builds an explicit list of 68 account columns, one placeholder per SqlField.get
        /// argument. Placeholder {n} takes the n-th argument, so a new column needs a placeholder
        /// and an argument at the same position. A placeholder beyond the argument count makes
        /// String.Format throw FormatException. buildIndexForWeb and fillForWeb cover this same
        /// list.
        /// </summary>
        public String selectForWeb()
        {
            // The verbatim string keeps its line breaks and indentation, so the list spans several
            // lines of SQL text.
            return String.Format(@"
                {0},
                {1},
                {2},
                {3},
                {4},
                {5},
                {6},
                {7},
                {8},
                {9},
                {10},
                {11},
                {12},
                {13},
                {14},
                {15},
                {16},
                {17},
                {18},
                {19},
                {20},
                {21},
                {22},
                {23},
                {24},
                {25},
                {26},
                {27},
                {28},
                {29},
                {30},
                {31},
                {32},
                {33},
                {34},
                {35},
                {36},
                {37},
                {38},
                {39},
                {40},
                {41},
                {42},
                {43},
                {44},
                {45},
                {46},
                {47},
                {48},
                {49},
                {50},
                {51},
                {52},
                {53},
                {54},
                {55},
                {56},
                {57},
                {58},
                {59},
                {60},
                {61},
                {62},
                {63},
                {64},
                {65},
                {66},
                {67}
                ",
                SqlField.get<int>(() => Ide),
                SqlField.get<int>(() => Movimento__Ide),
                SqlField.get<int>(() => Filial__Codigo),
                SqlField.get<int>(() => Pagar_Receber),
                SqlField.get<int>(() => Tipo),
                SqlField.get<int>(() => Tipo_Conta),
                SqlField.get<int>(() => Tipo_Recebimento),
                SqlField.get<int>(() => Situacao),
                SqlField.get<int>(() => Caixa__Codigo),
                SqlField.get<int>(() => Cliente__Codigo),
                SqlField.get<int>(() => Cli_For__Ide),
                SqlField.get<int>(() => Plano_Conta__Codigo),
                SqlField.get<int>(() => Centro_Custo__Ide),
                SqlField.get<int>(() => Vendedor__Codigo),
                SqlField.get<int>(() => Vendedor__Ide),
                SqlField.get<int>(() => Sequencia),
                SqlField.get<int>(() => NFCe),
                SqlField.get<int>(() => NFe),
                SqlField.get<int>(() => Fatura),
                SqlField.get<int>(() => Descricao),
                SqlField.get<int>(() => Emissao),
                SqlField.get<int>(() => Vencimento),
                SqlField.get<int>(() => Vencimento_Original),
                SqlField.get<int>(() => Quitacao),
                SqlField.get<int>(() => Quitacao_Original),
                SqlField.get<int>(() => Valor),
                SqlField.get<int>(() => Desconto),
                SqlField.get<int>(() => Juros),
                SqlField.get<int>(() => Multa),
                SqlField.get<int>(() => Valor_Final),
                SqlField.get<int>(() => Valor_Quitado),
                SqlField.get<int>(() => Cartao_Numero),
                SqlField.get<int>(() => Boleto_Nosso_Numero),
                SqlField.get<int>(() => Boleto_DV),
                SqlField.get<int>(() => Cheque_Banco__Codigo),
                SqlField.get<int>(() => Cheque_Agencia),
                SqlField.get<int>(() => Cheque_Conta),
                SqlField.get<int>(() => Cheque_Numero),
                SqlField.get<int>(() => Cheque_Terceiro),
                SqlField.get<int>(() => Data_Alteracao),
                SqlField.get<int>(() => Parcela_Numero),
                SqlField.get<int>(() => Parcela_Descricao),
                SqlField.get<int>(() => Data_Criacao),
                SqlField.get<int>(() => DataCompetencia),
                SqlField.get<int>(() => Tela_Origem),
                SqlField.get<int>(() => Tela_Destino),
                SqlField.get<int>(() => Ide_Origem),
                SqlField.get<int>(() => Ide_Destino),
                SqlField.get<int>(() => Machine_Name),
                SqlField.get<int>(() => Versao),
                SqlField.get<int>(() => Nosso_Numero),
                SqlField.get<int>(() => Conta_Corrente_Carteira__Ide),
                SqlField.get<int>(() => Machine_Name_Alteracao),
                SqlField.get<int>(() => Funcionario_Alteracao__Ide),
                SqlField.get<int>(() => Funcionario_Alteracao),
                SqlField.get<int>(() => Status),
                SqlField.get<int>(() => Quitacao_Filial__Codigo),
                SqlField.get<int>(() => Controle),
                SqlField.get<int>(() => ValorLiquido),
                SqlField.get<int>(() => NotaEntrada),
                SqlField.get<int>(() => ConfirmacaoEntregue),
                SqlField.get<int>(() => TokenBridge),
                SqlField.get<int>(() => FuncionarioQuitacao__Ide),
                SqlField.get<int>(() => FuncionarioEstorno__Ide),
                SqlField.get<int>(() => AdministradoraCartao__Ide),
                SqlField.get<int>(() => SaveWeb),
                SqlField.get<int>(() => Caixa__Ide),
                SqlField.get<int>(() => GeradoDoContrato__Ide)
                );
        }

        /// <summary>
        /// Resolves each column of the selectForWeb list, without an alias. A column added to
        /// selectForWeb needs a line here and one in fillForWeb; otherwise its ordinal field keeps
        /// whatever a previous query stored.
        /// </summary>
        public void buildIndexForWeb(System.Data.SqlClient.SqlDataReader dr)
        {
            Ide = SqlFunction.getIndex<int>(() => Ide, dr);
            Movimento__Ide = SqlFunction.getIndex<int>(() => Movimento__Ide, dr);
            Filial__Codigo = SqlFunction.getIndex<int>(() => Filial__Codigo, dr);
            Pagar_Receber = SqlFunction.getIndex<int>(() => Pagar_Receber, dr);
            Tipo = SqlFunction.getIndex<int>(() => Tipo, dr);
            Tipo_Conta = SqlFunction.getIndex<int>(() => Tipo_Conta, dr);
            Tipo_Recebimento = SqlFunction.getIndex<int>(() => Tipo_Recebimento, dr);
            Situacao = SqlFunction.getIndex<int>(() => Situacao, dr);
            Caixa__Codigo = SqlFunction.getIndex<int>(() => Caixa__Codigo, dr);
            Cliente__Codigo = SqlFunction.getIndex<int>(() => Cliente__Codigo, dr);
            Cli_For__Ide = SqlFunction.getIndex<int>(() => Cli_For__Ide, dr);
            Plano_Conta__Codigo = SqlFunction.getIndex<int>(() => Plano_Conta__Codigo, dr);
            Centro_Custo__Ide = SqlFunction.getIndex<int>(() => Centro_Custo__Ide, dr);
            Vendedor__Codigo = SqlFunction.getIndex<int>(() => Vendedor__Codigo, dr);
            Vendedor__Ide = SqlFunction.getIndex<int>(() => Vendedor__Ide, dr);
            Sequencia = SqlFunction.getIndex<int>(() => Sequencia, dr);
            NFCe = SqlFunction.getIndex<int>(() => NFCe, dr);
            NFe = SqlFunction.getIndex<int>(() => NFe, dr);
            Fatura = SqlFunction.getIndex<int>(() => Fatura, dr);
            Descricao = SqlFunction.getIndex<int>(() => Descricao, dr);
            Emissao = SqlFunction.getIndex<int>(() => Emissao, dr);
            Vencimento = SqlFunction.getIndex<int>(() => Vencimento, dr);
            Vencimento_Original = SqlFunction.getIndex<int>(() => Vencimento_Original, dr);
            Quitacao = SqlFunction.getIndex<int>(() => Quitacao, dr);
            Quitacao_Original = SqlFunction.getIndex<int>(() => Quitacao_Original, dr);
            Valor = SqlFunction.getIndex<int>(() => Valor, dr);
            Desconto = SqlFunction.getIndex<int>(() => Desconto, dr);
            Juros = SqlFunction.getIndex<int>(() => Juros, dr);
            Multa = SqlFunction.getIndex<int>(() => Multa, dr);
            Valor_Final = SqlFunction.getIndex<int>(() => Valor_Final, dr);
            Valor_Quitado = SqlFunction.getIndex<int>(() => Valor_Quitado, dr);
            Cartao_Numero = SqlFunction.getIndex<int>(() => Cartao_Numero, dr);
            Boleto_Nosso_Numero = SqlFunction.getIndex<int>(() => Boleto_Nosso_Numero, dr);
            Boleto_DV = SqlFunction.getIndex<int>(() => Boleto_DV, dr);
            Cheque_Banco__Codigo = SqlFunction.getIndex<int>(() => Cheque_Banco__Codigo, dr);
            Cheque_Agencia = SqlFunction.getIndex<int>(() => Cheque_Agencia, dr);
            Cheque_Conta = SqlFunction.getIndex<int>(() => Cheque_Conta, dr);
            Cheque_Numero = SqlFunction.getIndex<int>(() => Cheque_Numero, dr);
            Cheque_Terceiro = SqlFunction.getIndex<int>(() => Cheque_Terceiro, dr);
            Data_Alteracao = SqlFunction.getIndex<int>(() => Data_Alteracao, dr);
            Parcela_Numero = SqlFunction.getIndex<int>(() => Parcela_Numero, dr);
            Parcela_Descricao = SqlFunction.getIndex<int>(() => Parcela_Descricao, dr);
            Data_Criacao = SqlFunction.getIndex<int>(() => Data_Criacao, dr);
            DataCompetencia = SqlFunction.getIndex<int>(() => DataCompetencia, dr);
            Tela_Origem = SqlFunction.getIndex<int>(() => Tela_Origem, dr);
            Tela_Destino = SqlFunction.getIndex<int>(() => Tela_Destino, dr);
            Ide_Origem = SqlFunction.getIndex<int>(() => Ide_Origem, dr);
            Ide_Destino = SqlFunction.getIndex<int>(() => Ide_Destino, dr);
            Machine_Name = SqlFunction.getIndex<int>(() => Machine_Name, dr);
            Versao = SqlFunction.getIndex<int>(() => Versao, dr);
            Nosso_Numero = SqlFunction.getIndex<int>(() => Nosso_Numero, dr);
            Conta_Corrente_Carteira__Ide = SqlFunction.getIndex<int>(() => Conta_Corrente_Carteira__Ide, dr);
            Machine_Name_Alteracao = SqlFunction.getIndex<int>(() => Machine_Name_Alteracao, dr);
            Funcionario_Alteracao__Ide = SqlFunction.getIndex<int>(() => Funcionario_Alteracao__Ide, dr);
            Funcionario_Alteracao = SqlFunction.getIndex<int>(() => Funcionario_Alteracao, dr);
            Status = SqlFunction.getIndex<int>(() => Status, dr);
            Quitacao_Filial__Codigo = SqlFunction.getIndex<int>(() => Quitacao_Filial__Codigo, dr);
            Controle = SqlFunction.getIndex<int>(() => Controle, dr);
            ValorLiquido = SqlFunction.getIndex<int>(() => ValorLiquido, dr);
            NotaEntrada = SqlFunction.getIndex<int>(() => NotaEntrada, dr);
            ConfirmacaoEntregue = SqlFunction.getIndex<int>(() => ConfirmacaoEntregue, dr);
            TokenBridge = SqlFunction.getIndex<int>(() => TokenBridge, dr);
            FuncionarioQuitacao__Ide = SqlFunction.getIndex<int>(() => FuncionarioQuitacao__Ide, dr);
            FuncionarioEstorno__Ide = SqlFunction.getIndex<int>(() => FuncionarioEstorno__Ide, dr);
            AdministradoraCartao__Ide = SqlFunction.getIndex<int>(() => AdministradoraCartao__Ide, dr);
            SaveWeb = SqlFunction.getIndex<int>(() => SaveWeb, dr);
            Caixa__Ide = SqlFunction.getIndex<int>(() => Caixa__Ide, dr);
            GeradoDoContrato__Ide = SqlFunction.getIndex<int>(() => GeradoDoContrato__Ide, dr);
        }

        /// <summary>
        /// Builds a complete entity from a selectForWeb row without using the core fill. Each
        /// column is converted by its kind: Guid for keys, int for codes, decimal for amounts,
        /// DateTime for dates and bool for flags.
        /// </summary>
        public Entity.Financeiro_Conta fillForWeb(System.Data.SqlClient.SqlDataReader dr)
        {
            Entity.Financeiro_Conta obj = new Entity.Financeiro_Conta();
            obj.Ide = dr.toGuid(Ide);
            obj.Movimento__Ide = dr.toGuid(Movimento__Ide);
            obj.Filial__Codigo = dr.toInt(Filial__Codigo);
            obj.Pagar_Receber = dr.toString(Pagar_Receber);
            obj.Tipo = dr.toString(Tipo);
            obj.Tipo_Conta = dr.toString(Tipo_Conta);
            obj.Tipo_Recebimento = dr.toString(Tipo_Recebimento);
            obj.Situacao = dr.toString(Situacao);
            obj.Caixa__Codigo = dr.toInt(Caixa__Codigo);
            // The client code is read as a long, while the other codes in this mapping are read as
            // int.
            obj.Cliente__Codigo = dr.toLong(Cliente__Codigo);
            obj.Cli_For__Ide = dr.toGuid(Cli_For__Ide);
            obj.Plano_Conta__Codigo = dr.toInt(Plano_Conta__Codigo);
            obj.Centro_Custo__Ide = dr.toGuid(Centro_Custo__Ide);
            obj.Vendedor__Codigo = dr.toInt(Vendedor__Codigo);
            obj.Vendedor__Ide = dr.toGuid(Vendedor__Ide);
            obj.Sequencia = dr.toInt(Sequencia);
            obj.NFCe = dr.toInt(NFCe);
            obj.NFe = dr.toInt(NFe);
            obj.Fatura = dr.toString(Fatura);
            obj.Descricao = dr.toString(Descricao);
            obj.Emissao = dr.toDateTime(Emissao);
            obj.Vencimento = dr.toDateTime(Vencimento);
            obj.Vencimento_Original = dr.toDateTime(Vencimento_Original);
            obj.Quitacao = dr.toDateTime(Quitacao);
            obj.Quitacao_Original = dr.toDateTime(Quitacao_Original);
            obj.Valor = dr.toDecimal(Valor);
            obj.Desconto = dr.toDecimal(Desconto);
            obj.Juros = dr.toDecimal(Juros);
            obj.Multa = dr.toDecimal(Multa);
            obj.Valor_Final = dr.toDecimal(Valor_Final);
            obj.Valor_Quitado = dr.toDecimal(Valor_Quitado);
            obj.Cartao_Numero = dr.toString(Cartao_Numero);
            obj.Boleto_Nosso_Numero = dr.toString(Boleto_Nosso_Numero);
            obj.Boleto_DV = dr.toString(Boleto_DV);
            obj.Cheque_Banco__Codigo = dr.toInt(Cheque_Banco__Codigo);
            obj.Cheque_Agencia = dr.toString(Cheque_Agencia);
            obj.Cheque_Conta = dr.toString(Cheque_Conta);
            obj.Cheque_Numero = dr.toString(Cheque_Numero);
            obj.Cheque_Terceiro = dr.toString(Cheque_Terceiro);
            obj.Data_Alteracao = dr.toDateTime(Data_Alteracao);
            obj.Parcela_Numero = dr.toInt(Parcela_Numero);
            obj.Parcela_Descricao = dr.toString(Parcela_Descricao);
            obj.Data_Criacao = dr.toDateTime(Data_Criacao);
            obj.DataCompetencia = dr.toDateTime(DataCompetencia);
            obj.Tela_Origem = dr.toString(Tela_Origem);
            obj.Tela_Destino = dr.toString(Tela_Destino);
            obj.Ide_Origem = dr.toGuid(Ide_Origem);
            obj.Ide_Destino = dr.toGuid(Ide_Destino);
            obj.Machine_Name = dr.toString(Machine_Name);
            obj.Versao = dr.toString(Versao);
            obj.Nosso_Numero = dr.toString(Nosso_Numero);
            obj.Conta_Corrente_Carteira__Ide = dr.toGuid(Conta_Corrente_Carteira__Ide);
            obj.Machine_Name_Alteracao = dr.toString(Machine_Name_Alteracao);
            obj.Funcionario_Alteracao__Ide = dr.toGuid(Funcionario_Alteracao__Ide);
            // Funcionario_Alteracao is read as an int code. Funcionario_Alteracao__Ide, on the
            // line before, is the Guid key; both are kept.
            obj.Funcionario_Alteracao = dr.toInt(Funcionario_Alteracao);
            obj.Status = dr.toInt(Status);
            obj.Quitacao_Filial__Codigo = dr.toInt(Quitacao_Filial__Codigo);
            obj.Controle = dr.toInt(Controle);
            obj.ValorLiquido = dr.toDecimal(ValorLiquido);
            obj.NotaEntrada = dr.toInt(NotaEntrada);
            // ConfirmacaoEntregue and SaveWeb are the only columns this mapping reads as bool.
            obj.ConfirmacaoEntregue = dr.toBool(ConfirmacaoEntregue);
            obj.TokenBridge = dr.toGuid(TokenBridge);
            obj.FuncionarioQuitacao__Ide = dr.toGuid(FuncionarioQuitacao__Ide);
            obj.FuncionarioEstorno__Ide = dr.toGuid(FuncionarioEstorno__Ide);
            obj.AdministradoraCartao__Ide = dr.toGuid(AdministradoraCartao__Ide);
            obj.SaveWeb = dr.toBool(SaveWeb);
            obj.Caixa__Ide = dr.toGuid(Caixa__Ide);
            obj.GeradoDoContrato__Ide = dr.toGuid(GeradoDoContrato__Ide);
            return obj;
        }

        /// <summary>
        /// Resolves only Pagar_Receber, Quitacao and Valor, for the balance chart rows.
        /// </summary>
        public void buildIndexForGraficoBalanco(System.Data.SqlClient.SqlDataReader dr)
        {
            Pagar_Receber = SqlFunction.getIndex<int>(() => Pagar_Receber, dr);
            Quitacao = SqlFunction.getIndex<int>(() => Quitacao, dr);
            Valor = SqlFunction.getIndex<int>(() => Valor, dr);
        }
        /// <summary>
        /// The chart entry's Nome takes the text of the Pagar_Receber column, so each point is
        /// labelled by that column's value. It sits alongside the settlement date and the value.
        /// </summary>
        public Entity.Reports.FinanceiroRelatorios.GraficoRelatorio.GraficoBalancoRelatorio fillForGraficoBalancoMensal(System.Data.SqlClient.SqlDataReader dr)
        {
            Entity.Reports.FinanceiroRelatorios.GraficoRelatorio.GraficoBalancoRelatorio obj = new Entity.Reports.FinanceiroRelatorios.GraficoRelatorio.GraficoBalancoRelatorio();
            obj.Nome = dr.toString(Pagar_Receber);
            obj.Quitacao = dr.toDateTime(Quitacao);
            obj.Valor = dr.toDecimal(Valor);
            return obj;
        }

        /// <summary>
        /// Shared by the bank-movement pair and the suggestion pair. It resolves ten columns and
        /// stores the client-name and chart-of-accounts-name ordinals in the nested ClienteDR and
        /// PlanoConta1DR fields.
        /// </summary>
        private void buildIndexBaseForContaBancariaMov(System.Data.SqlClient.SqlDataReader dr)
        {
            Ide = SqlFunction.getIndex<int>(() => Ide, dr);
            ClienteDR.Nome = SqlFunction.getIndex<int>(() => ClienteDR.Nome, dr);
            PlanoConta1DR.Nome = SqlFunction.getIndex<int>(() => PlanoConta1DR.Nome, dr);
            Pagar_Receber = SqlFunction.getIndex<int>(() => Pagar_Receber, dr);
            Valor = SqlFunction.getIndex<int>(() => Valor, dr);
            Filial__Codigo = SqlFunction.getIndex<int>(() => Filial__Codigo, dr);
            Vencimento = SqlFunction.getIndex<int>(() => Vencimento, dr);
            Ide_Destino = SqlFunction.getIndex<int>(() => Ide_Destino, dr);
            Situacao = SqlFunction.getIndex<int>(() => Situacao, dr);
            Descricao = SqlFunction.getIndex<int>(() => Descricao, dr);
        }

        /// <summary>
        /// Builds the view model from those ten ordinals. Ide_Destino goes to IdeDestino, and the
        /// client and plan names go to CliForNome and PlanoContaNome. The public callers then set
        /// one extra field each.
        /// </summary>
        private FinanceiroContaForContaBancariaMovViewModel fillBaseForContaBancariaMov(System.Data.SqlClient.SqlDataReader dr)
        {
            Entity.Models.View.ContaBancariaViewModels.FinanceiroContaForContaBancariaMovViewModel obj = new Entity.Models.View.ContaBancariaViewModels.FinanceiroContaForContaBancariaMovViewModel();
            obj.Ide = dr.toGuid(Ide);
            obj.CliForNome = dr.toString(ClienteDR.Nome);
            obj.PlanoContaNome = dr.toString(PlanoConta1DR.Nome);
            obj.PagarReceber = dr.toString(Pagar_Receber);
            obj.Valor = dr.toDecimal(Valor);
            obj.Filial__Codigo = dr.toInt(Filial__Codigo);
            obj.Vencimento = dr.toDateTime(Vencimento);
            obj.IdeDestino = dr.toGuid(Ide_Destino);
            obj.Situacao = dr.toString(Situacao);
            obj.Descricao = dr.toString(Descricao);

            return obj;
        }

        /// <summary>
        /// Adds FinanceiroCaixaLinkDR's Ide_Pai ordinal to the shared ten, and
        /// fillForContaBancariaMov needs it.
        /// </summary>
        public void buildIndexForContaBancariaMov(System.Data.SqlClient.SqlDataReader dr)
        {
            buildIndexBaseForContaBancariaMov(dr);
            FinanceiroCaixaLinkDR.Ide_Pai = SqlFunction.getIndex<int>(() => FinanceiroCaixaLinkDR.Ide_Pai, dr);
        }

        /// <summary>
        /// Copies the link's Ide_Pai into ContaBancariaMov__Ide. If only buildIndexForSugestao had
        /// run, this would read whatever Ide_Pai ordinal an earlier query left.
        /// </summary>
        public FinanceiroContaForContaBancariaMovViewModel fillForContaBancariaMov(System.Data.SqlClient.SqlDataReader dr)
        {
            var obj = fillBaseForContaBancariaMov(dr);
            obj.ContaBancariaMov__Ide = dr.toGuid(FinanceiroCaixaLinkDR.Ide_Pai);
            return obj;
        }

        /// <summary>
        /// Same ten columns as the shared base, without the link parent column.
        /// </summary>
        public void buildIndexForSugestao(System.Data.SqlClient.SqlDataReader dr)
        {
            buildIndexBaseForContaBancariaMov(dr);
        }

        /// <summary>
        /// Marks the row as a suggestion. ContaBancariaMov__Ide keeps its default, since no link
        /// column is read in this shape.
        /// </summary>
        public FinanceiroContaForContaBancariaMovViewModel fillForSugestao(System.Data.SqlClient.SqlDataReader dr)
        {
            var obj = fillBaseForContaBancariaMov(dr);
            obj.IsSugestao = true;
            return obj;
        }

        /// <summary>
        /// Nested mappers, each created once per Financeiro_ContaDR. They keep the ordinals their
        /// buildIndex calls resolve, so one instance holds the shape of one query at a time and
        /// cannot serve two differently shaped readers at once.
        /// </summary>
        public Cli_ForDR ClienteDR = new Cli_ForDR();
        public AdministradoraCartaoDR AdministradoraCartaoDR = new AdministradoraCartaoDR();
        /// <summary>
        /// Used only for its Ide_Pai ordinal in the bank-movement pair.
        /// </summary>
        public Financeiro_Caixa_LinkCoreDR FinanceiroCaixaLinkDR = new Financeiro_Caixa_LinkCoreDR();

        public MovimentoDR MovimentoDR = new MovimentoDR();
        public FilialDR FilialDR = new FilialDR();
        /// <summary>
        /// FuncionarioDR supplies the seller in the credit join from the cash register.
        /// </summary>
        public FuncionarioDR FuncionarioDR = new FuncionarioDR();

        /// <summary>
        /// Same shape as buildIndexJoinOnlyAdministradoraCartao, except that the account columns
        /// are always resolved without an alias.
        /// </summary>
        public void buildIndexJoinAdministradoraCartaoFromBaixaAutomatica(System.Data.SqlClient.SqlDataReader dr)
        {
            this.buildIndex(dr, null);
            this.AdministradoraCartaoDR.buildIndex(dr, null);
        }

        /// <summary>
        /// Account plus card administrator, read after
        /// buildIndexJoinAdministradoraCartaoFromBaixaAutomatica.
        /// </summary>
        public Entity.Financeiro_Conta fillJoinAdministradoraCartaoFromBaixaAutomatica(System.Data.SqlClient.SqlDataReader dr)
        {
            Entity.Financeiro_Conta obj = fill(dr);
            obj.AdministradoraCartao = AdministradoraCartaoDR.fill(dr);
            return obj;
        }

    }
}
