/*
 * Maps financial movement rows between SQL and in-memory objects. The string methods build select
 * lists and join clauses. The buildIndex methods take column positions from a SqlDataReader and
 * store them in fields of this record and of its related records. The fill methods then read the
 * current row through those stored positions into a Movimento_Financeiro, a Sped view model, a
 * Financeiro_Conta or a CresceVendas payment model. Each fill must follow its matching buildIndex
 * on the same reader, since it reads the fields that call set; a later buildIndex call overwrites
 * them.
 */
using System.Data.SqlClient;
using System.Data.Common;
using Entity;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Util.Extensions;
using Entity.Sped.ViewModel;

using Entity.Models.Input.CresceVendasInputModels;

namespace DAL.DataRecords
{
    public class Movimento_FinanceiroDR : DALCore.DataRecords.Movimento_FinanceiroCoreDR
    {
		/// <summary>
		/// Related record for the client or supplier; it is joined through the card administrator's
		/// Cli_For__Ide column, not through a column of this table.
		/// </summary>
		public DALCore.DataRecords.Cli_ForCoreDR CliForDR = new DALCore.DataRecords.Cli_ForCoreDR();	
		/// <summary>
		/// Related record for the card brand, reached through the card administrator's
		/// Bandeira__Ide column.
		/// </summary>
		public DALCore.DataRecords.BandeiraCartaoCoreDR BandeiraCartaoDR = new DALCore.DataRecords.BandeiraCartaoCoreDR();
        public AdministradoraCartaoDR AdministradoraCartaoDR = new AdministradoraCartaoDR();

        /// <summary>
        /// Separate payment-method record used only by the Sped methods, so its stored column
        /// positions do not collide with those of Forma_PagamentoDR.
        /// </summary>
        public FormaPagamentoDR FormaPagamentoSpedDR = new FormaPagamentoDR();

        /// <summary>
        /// Not created here: joinMovimento reads its TABLE_ALIAS and Ide, so it must be assigned
        /// before that call.
        /// </summary>
        public MovimentoDR MovimentoDR;

		/// <summary>
		/// Returns this record's columns followed by those of eight related records, in the order
		/// joinAll joins them; both must be used together or the related columns have no table to
		/// come from.
		/// </summary>
		public string selectJoinAll()
		{
			return allFields() + @",
                                          " + BancoDR.allFields() + @",
                                          " + AdministradoraCartaoDR.allFields() + @",
                                          " + Forma_PagamentoDR.allFields() + @",
                                          " + ContaBancariaDR.allFields() + @",
                                          " + ContaBancariaCarteiraDR.allFields() + @",
                                          " + Movimento_TEFDR.allFields() + @",
                                          " + CliForDR.allFields() + @",
                                          " + BandeiraCartaoDR.allFields();
		}
		/// <summary>
		/// All joins are LEFT, so a movement row is kept even when it has no bank, card
		/// administrator, payment method, account or TEF record, and those columns come back null.
		/// The TEF join puts a not-equal test on its Status column inside the join condition, which
		/// leaves TEF columns null for excluded rows instead of dropping the movement. The client
		/// or supplier and card brand joins hang off the card administrator alias, so they must
		/// stay after that join.
		/// </summary>
		public string joinAll()
		{
			return SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, BancoDR.TABLE_ALIAS, ()=> Banco__Codigo, ()=> BancoDR.Codigo, TABLE_ALIAS) + @"
                                    " + SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, AdministradoraCartaoDR.TABLE_ALIAS, ()=> AdministradoraCartao__Ide, ()=> AdministradoraCartaoDR.Ide) + @"
                                    " + SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, Forma_PagamentoDR.TABLE_ALIAS, ()=> Forma_Pagamento__Ide, ()=> Forma_PagamentoDR.Ide) + @"
                                    " + SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, ContaBancariaDR.TABLE_ALIAS, ()=> Conta_Corrente__Ide, ()=> ContaBancariaDR.Ide) + @"
                                    " + SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, ContaBancariaCarteiraDR.TABLE_ALIAS, ()=> Conta_Corrente_Carteira__Ide, ()=> ContaBancariaCarteiraDR.Ide) + @"
                                    " + SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, Movimento_TEFDR.TABLE_ALIAS, ()=> Ide, ()=> Movimento_TEFDR.Movimento_Financeiro__Ide) + @" AND " + SqlFilter.notEqual(()=> Movimento_TEFDR.Status) + @"
                                    " + SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, CliForDR.TABLE_ALIAS, ()=> AdministradoraCartaoDR.Cli_For__Ide, ()=> CliForDR.Ide) + @"
                                    " + SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, BandeiraCartaoDR.TABLE_ALIAS, ()=> AdministradoraCartaoDR.Bandeira__Ide, ()=> BandeiraCartaoDR.Ide) + @"                                    
                                    ";
		}

		/// <summary>
		/// INNER join, so movement rows with no matching Movimento row are dropped; the ?? turns a
		/// null join result into an empty string for concatenation.
		/// </summary>
		public string joinMovimento() => SqlJoin.join(SqlJoin.TIPO_JOIN.INNER, MovimentoDR.TABLE_ALIAS, ()=> Movimento__Ide, ()=> MovimentoDR.Ide, TABLE_ALIAS) ?? "";


        // Join
		public void buildIndexJoinFormaPagamento(SqlDataReader dr, string alias = null)
		{
			this.buildIndex(dr, alias);
			Forma_PagamentoDR.buildIndex(dr);
			AdministradoraCartaoDR.buildIndexJoin(dr);
		}
		/// <summary>
		/// The same card administrator columns fill two objects: a plain fill hung under
		/// Forma_Pagamento and a join fill on the movement itself. Both read through the positions
		/// set by AdministradoraCartaoDR.buildIndexJoin.
		/// </summary>
		public Movimento_Financeiro fillJoinFormaPagamento(SqlDataReader dr)
		{
			Movimento_Financeiro obj = this.fill(dr);
			obj.Forma_Pagamento = Forma_PagamentoDR.fill(dr);
			obj.Forma_Pagamento.AdministradoraCartao = AdministradoraCartaoDR.fill(dr);
			obj.AdministradoraCartao = AdministradoraCartaoDR.fillJoin(dr);
			return obj;
		}
        
        /// <summary>
        /// Indexes only the four columns of a summary query, amount plus payment method identity,
        /// description and type; other fields keep whatever positions they held before.
        /// </summary>
        public void buildIndexResumoFormaPagamentoByCaixaMov(System.Data.SqlClient.SqlDataReader dr, string alias = null)
		{
			Valor = SqlFunction.getIndex(()=>Valor, dr, alias);
			Forma_PagamentoDR.Ide = SqlFunction.getIndex(()=>Forma_PagamentoDR.Ide, dr, alias);
			Forma_PagamentoDR.Descricao = SqlFunction.getIndex(()=>Forma_PagamentoDR.Descricao, dr, alias);
			Forma_PagamentoDR.Tipo = SqlFunction.getIndex(()=>Forma_PagamentoDR.Tipo, dr, alias);
		}
		/// <summary>
		/// Builds a fresh object instead of calling fill and writes into obj.Forma_Pagamento, so a
		/// newly constructed Movimento_Financeiro must already carry that member.
		/// </summary>
		internal Movimento_Financeiro fillResumoFormaPagamentoByCaixaMov(System.Data.SqlClient.SqlDataReader dr)
		{
			Movimento_Financeiro obj = new Movimento_Financeiro();
			obj.Valor = dr.toDecimal(Valor);
			obj.Forma_Pagamento.Ide = dr.toGuid(Forma_PagamentoDR.Ide);
			obj.Forma_Pagamento.Descricao = dr.toString(Forma_PagamentoDR.Descricao);
			obj.Forma_Pagamento.Tipo = dr.toInt(Forma_PagamentoDR.Tipo);
			return obj;
		}

        /// <summary>
        /// Indexes just the Ide column, for queries that only need row identifiers.
        /// </summary>
        public void buildIndexIde(System.Data.SqlClient.SqlDataReader dr, string alias = null)
		{
			Ide = SqlFunction.getIndex(()=>Ide, dr, alias);
		}
		/// <summary>
		/// Returns a Financeiro_Conta rather than a Movimento_Financeiro, carrying only the Guid
		/// read through the Ide position.
		/// </summary>
		public Financeiro_Conta fillIde(SqlDataReader dr)
		{
			Financeiro_Conta obj = new Financeiro_Conta();
			obj.Ide = dr.toGuid(Ide);
			return obj;
		}

        /// <summary>
        /// The reader must hold columns for this record and for each related record listed here;
        /// the card administrator uses its full join indexing.
        /// </summary>
        public void buildIndexJoinFull(System.Data.SqlClient.SqlDataReader dr, string alias = null)
		{
			this.buildIndex(dr, alias);
			BancoDR.buildIndex(dr);
			AdministradoraCartaoDR.buildIndexJoinFull(dr);
			Forma_PagamentoDR.buildIndex(dr);
			ContaBancariaDR.buildIndex(dr);
			ContaBancariaCarteiraDR.buildIndex(dr);
			Movimento_TEFDR.buildIndex(dr);
		}
		/// <summary>
		/// Reads the row once per related record, each through the positions set by
		/// buildIndexJoinFull, and attaches the results to the movement.
		/// </summary>
		public Movimento_Financeiro fillJoinFull(SqlDataReader dr)
		{
			Movimento_Financeiro obj = this.fill(dr);
			obj.Banco = BancoDR.fill(dr);
			obj.AdministradoraCartao = AdministradoraCartaoDR.fillJoinFull(dr);
			obj.Forma_Pagamento = Forma_PagamentoDR.fill(dr);
			obj.Conta_Corrente = ContaBancariaDR.fill(dr);
			obj.ContaBancariaCarteira = ContaBancariaCarteiraDR.fill(dr);
			obj.Movimento_TEF = Movimento_TEFDR.fill(dr);
			return obj;
		}

        /// <summary>
        /// No alias is passed, so the columns must carry the names produced by selectCompleteSped.
        /// </summary>
        public void buildIndexJoinFormaPagamentoForSped(SqlDataReader dr)
		{
			Ide = SqlFunction.getIndex(()=>Ide, dr);
			Movimento__Ide = SqlFunction.getIndex(()=>Movimento__Ide, dr);
			Valor = SqlFunction.getIndex(()=>Valor, dr);
			Tipo = SqlFunction.getIndex(()=>Tipo, dr);
			Status = SqlFunction.getIndex(()=>Status, dr);
			FormaPagamentoSpedDR.buildIndexForSped(dr);
			AdministradoraCartaoDR.buildIndexForSped(dr);
		}
		/// <summary>
		/// Selects eight columns: five of this record, the payment method's Ide and the card
		/// administrator's Codigo and Cli_For__Ide, matching what the Sped build and fill methods
		/// read.
		/// </summary>
		public string selectCompleteSped()
		{
			return SqlField.get(()=> Ide) + @",
                            " + SqlField.get(()=> Movimento__Ide) + @",
                            " + SqlField.get(()=> Valor) + @",
                            " + SqlField.get(()=> Tipo) + @",
                            " + SqlField.get(()=> Status) + @",
                            " + SqlField.get(()=> FormaPagamentoSpedDR.Ide) + @", 
                            " + SqlField.get(()=> AdministradoraCartaoDR.Codigo) + @",
                            " + SqlField.get(()=> AdministradoraCartaoDR.Cli_For__Ide);
		}
		/// <summary>
		/// LEFT joins keep movements without a payment method or card administrator; the payment
		/// method join uses this record's alias explicitly.
		/// </summary>
		public string joinForSped()
		{
			return SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, FormaPagamentoSpedDR.TABLE_ALIAS, ()=> Forma_Pagamento__Ide, ()=> FormaPagamentoSpedDR.Ide, TABLE_ALIAS) + @"
                         " + SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, AdministradoraCartaoDR.TABLE_ALIAS, ()=> AdministradoraCartao__Ide, ()=> AdministradoraCartaoDR.Ide);
		}
		/// <summary>
		/// Tipo is read as a string and Status as an int. AdministradoraCartaoDR.fillForSped runs
		/// twice on the same row, giving two separate objects: one under FormaPagamento and one on
		/// the view model itself.
		/// </summary>
		public MovimentoFinanceiroSpedViewModel fillJoinFormaPagamentoForSped(SqlDataReader dr)
		{
			MovimentoFinanceiroSpedViewModel obj = new MovimentoFinanceiroSpedViewModel();
			obj.Ide = dr.toGuid(Ide);
			obj.Movimento__Ide = dr.toGuid(Movimento__Ide);
			obj.Tipo = dr.toString(Tipo);
			obj.Valor = dr.toDecimal(Valor);
			obj.Status = dr.toInt(Status);
			obj.FormaPagamento = FormaPagamentoSpedDR.fillForSped(dr);
			obj.FormaPagamento.AdministradoraCartao = AdministradoraCartaoDR.fillForSped(dr);
			obj.AdministradoraCartao = AdministradoraCartaoDR.fillForSped(dr);
			return obj;
		}

        /// <summary>
        /// Keep this list, buildForWeb and fillForWeb in step: a column added to or removed from
        /// one must be handled in the other two.
        /// </summary>
        public string selectForWeb()
		{
			return @"
                " + SqlField.get(()=>Ide) + @",
                " + SqlField.get(()=>Movimento__Ide) + @",
                " + SqlField.get(()=>Filial) + @",
                " + SqlField.get(()=>Sequencia) + @",
                " + SqlField.get(()=>Tipo) + @",
                " + SqlField.get(()=>Banco__Codigo) + @",                                
                " + SqlField.get(()=>AdministradoraCartao__Ide) + @",
                " + SqlField.get(()=>Linha) + @",
                " + SqlField.get(()=>Vencimento) + @",
                " + SqlField.get(()=>Valor) + @",
                " + SqlField.get(()=>Cheque_Numero) + @",
                " + SqlField.get(()=>Cheque_Terceiro) + @",
                " + SqlField.get(()=>Cheque_Agencia) + @",
                " + SqlField.get(()=>Cheque_Conta) + @",
                " + SqlField.get(()=>Cartao_Numero) + @",
                " + SqlField.get(()=>Cartao_Qtde) + @",
                " + SqlField.get(()=>Tipo_Parcelamento) + @",
                " + SqlField.get(()=>Forma_Pagamento__Ide) + @",
                " + SqlField.get(()=>Parcelamento_Numero) + @",
                " + SqlField.get(()=>Conta_Corrente__Ide) + @",
                " + SqlField.get(()=>Conta_Corrente_Carteira__Ide) + @",
                " + SqlField.get(()=>Save_Versao) + @",
                " + SqlField.get(()=>Machine_Name_Alteracao) + @",
                " + SqlField.get(()=>Machine_Mac_Alteracao) + @",
                " + SqlField.get(()=>Liberar_Movimento) + @",
                " + SqlField.get(()=>Finalidade) + @",
                " + SqlField.get(()=>Descricao) + @",
                " + SqlField.get(()=>TokenBridge) + @",
                " + SqlField.get(()=>FormaPagamentoParcela__Ide) + @",
                " + SqlField.get(()=>FormaPagamentoJuros) + @",
                " + SqlField.get(()=>FormaPagamentoDesconto) + @",
                " + SqlField.get(()=>Save_Machine_Name) + @",
                " + SqlField.get(()=>Save_Machine_Mac) + @",
                " + SqlField.get(()=>Status) + @",
                " + SqlField.get(()=>SaveWeb) + @",
                " + SqlField.get(()=>Data_Alteracao) + @"
                ";
		}
		/// <summary>
		/// Same columns as selectForWeb in a different order; each position is taken from the
		/// reader by the field's expression, not by its place in the list.
		/// </summary>
		public void buildForWeb(SqlDataReader dr)
		{
			Ide = SqlFunction.getIndex(()=>Ide, dr);
			Movimento__Ide = SqlFunction.getIndex(()=>Movimento__Ide, dr);
			Filial = SqlFunction.getIndex(()=>Filial, dr);
			Sequencia = SqlFunction.getIndex(()=>Sequencia, dr);
			Tipo = SqlFunction.getIndex(()=>Tipo, dr);
			Banco__Codigo = SqlFunction.getIndex(()=>Banco__Codigo, dr);
			AdministradoraCartao__Ide = SqlFunction.getIndex(()=>AdministradoraCartao__Ide, dr);
			Linha = SqlFunction.getIndex(()=>Linha, dr);
			Vencimento = SqlFunction.getIndex(()=>Vencimento, dr);
			Valor = SqlFunction.getIndex(()=>Valor, dr);
			Cheque_Numero = SqlFunction.getIndex(()=>Cheque_Numero, dr);
			Cheque_Terceiro = SqlFunction.getIndex(()=>Cheque_Terceiro, dr);
			Cheque_Agencia = SqlFunction.getIndex(()=>Cheque_Agencia, dr);
			Cheque_Conta = SqlFunction.getIndex(()=>Cheque_Conta, dr);
			Cartao_Numero = SqlFunction.getIndex(()=>Cartao_Numero, dr);
			Cartao_Qtde = SqlFunction.getIndex(()=>Cartao_Qtde, dr);
			Tipo_Parcelamento = SqlFunction.getIndex(()=>Tipo_Parcelamento, dr);
			Forma_Pagamento__Ide = SqlFunction.getIndex(()=>Forma_Pagamento__Ide, dr);
			Parcelamento_Numero = SqlFunction.getIndex(()=>Parcelamento_Numero, dr);
			Conta_Corrente__Ide = SqlFunction.getIndex(()=>Conta_Corrente__Ide, dr);
			Conta_Corrente_Carteira__Ide = SqlFunction.getIndex(()=>Conta_Corrente_Carteira__Ide, dr);
			Save_Machine_Name = SqlFunction.getIndex(()=>Save_Machine_Name, dr);
			Save_Versao = SqlFunction.getIndex(()=>Save_Versao, dr);
			Data_Alteracao = SqlFunction.getIndex(()=>Data_Alteracao, dr);
			Save_Machine_Mac = SqlFunction.getIndex(()=>Save_Machine_Mac, dr);
			Machine_Name_Alteracao = SqlFunction.getIndex(()=>Machine_Name_Alteracao, dr);
			Machine_Mac_Alteracao = SqlFunction.getIndex(()=>Machine_Mac_Alteracao, dr);
			Liberar_Movimento = SqlFunction.getIndex(()=>Liberar_Movimento, dr);
			Status = SqlFunction.getIndex(()=>Status, dr);
			Finalidade = SqlFunction.getIndex(()=>Finalidade, dr);
			Descricao = SqlFunction.getIndex(()=>Descricao, dr);
			TokenBridge = SqlFunction.getIndex(()=>TokenBridge, dr);
			FormaPagamentoParcela__Ide = SqlFunction.getIndex(()=>FormaPagamentoParcela__Ide, dr);
			FormaPagamentoJuros = SqlFunction.getIndex(()=>FormaPagamentoJuros, dr);
			FormaPagamentoDesconto = SqlFunction.getIndex(()=>FormaPagamentoDesconto, dr);
			SaveWeb = SqlFunction.getIndex(()=>SaveWeb, dr);
		}
		/// <summary>
		/// Builds a new object field by field instead of calling fill. Tipo, Tipo_Parcelamento and
		/// Parcelamento_Numero are read as strings, Liberar_Movimento and Finalidade as ints, and
		/// SaveWeb as a bool.
		/// </summary>
		public Movimento_Financeiro fillForWeb(SqlDataReader dr)
		{
			Movimento_Financeiro obj = new Movimento_Financeiro();
			obj.Ide = dr.toGuid(Ide);
			obj.Movimento__Ide = dr.toGuid(Movimento__Ide);
			obj.Filial = dr.toInt(Filial);
			obj.Sequencia = dr.toInt(Sequencia);
			obj.Tipo = dr.toString(Tipo);
			obj.Banco__Codigo = dr.toInt(Banco__Codigo);
			obj.AdministradoraCartao__Ide = dr.toGuid(AdministradoraCartao__Ide);
			obj.Linha = dr.toInt(Linha);
			obj.Vencimento = dr.toDateTime(Vencimento);
			obj.Valor = dr.toDecimal(Valor);
			obj.Cheque_Numero = dr.toString(Cheque_Numero);
			obj.Cheque_Terceiro = dr.toString(Cheque_Terceiro);
			obj.Cheque_Agencia = dr.toString(Cheque_Agencia);
			obj.Cheque_Conta = dr.toString(Cheque_Conta);
			obj.Cartao_Numero = dr.toString(Cartao_Numero);
			obj.Cartao_Qtde = dr.toInt(Cartao_Qtde);
			obj.Tipo_Parcelamento = dr.toString(Tipo_Parcelamento);
			obj.Forma_Pagamento__Ide = dr.toGuid(Forma_Pagamento__Ide);
			obj.Parcelamento_Numero = dr.toString(Parcelamento_Numero);
			obj.Conta_Corrente__Ide = dr.toGuid(Conta_Corrente__Ide);
			obj.Conta_Corrente_Carteira__Ide = dr.toGuid(Conta_Corrente_Carteira__Ide);
			obj.Save_Machine_Name = dr.toString(Save_Machine_Name);
			obj.Save_Versao = dr.toString(Save_Versao);
			obj.Data_Alteracao = dr.toDateTime(Data_Alteracao);
			obj.Save_Machine_Mac = dr.toString(Save_Machine_Mac);
			obj.Machine_Name_Alteracao = dr.toString(Machine_Name_Alteracao);
			obj.Machine_Mac_Alteracao = dr.toString(Machine_Mac_Alteracao);
			obj.Liberar_Movimento = dr.toInt(Liberar_Movimento);
			obj.Status = dr.toInt(Status);
			obj.Finalidade = dr.toInt(Finalidade);
			obj.Descricao = dr.toString(Descricao);
			obj.TokenBridge = dr.toGuid(TokenBridge);
			obj.FormaPagamentoParcela__Ide = dr.toGuid(FormaPagamentoParcela__Ide);
			obj.FormaPagamentoJuros = dr.toDecimal(FormaPagamentoJuros);
			obj.FormaPagamentoDesconto = dr.toDecimal(FormaPagamentoDesconto);
			obj.SaveWeb = dr.toBool(SaveWeb);
			return obj;
		}

        /// <summary>
        /// Indexes the movement's amount, installment count, type, card number, movement id and
        /// discount, plus the card administrator's Tipo and Voucher flag, which
        /// fillJoinCresceVendas needs to choose the payment method.
        /// </summary>
        public void buildIndexJoinCresceVendas(SqlDataReader dr)
		{
			Valor = SqlFunction.getIndex(()=>Valor, dr);
			Cartao_Qtde = SqlFunction.getIndex(()=>Cartao_Qtde, dr);
			Tipo = SqlFunction.getIndex(()=>Tipo, dr);
			AdministradoraCartaoDR.Tipo = SqlFunction.getIndex(()=>AdministradoraCartaoDR.Tipo, dr);
			Cartao_Numero = SqlFunction.getIndex(()=>Cartao_Numero, dr);
			Movimento__Ide = SqlFunction.getIndex(()=>Movimento__Ide, dr);
			FormaPagamentoDesconto = SqlFunction.getIndex(()=>FormaPagamentoDesconto, dr);
			AdministradoraCartaoDR.Voucher = SqlFunction.getIndex(()=>AdministradoraCartaoDR.Voucher, dr);
		}
		/// <summary>
		/// The payment method comes from three values: this movement's Tipo, the card
		/// administrator's Tipo and its Voucher flag.
		/// </summary>
		public CresceVendasEnvioVendaFinalPayMethodsInputModel fillJoinCresceVendas(System.Data.SqlClient.SqlDataReader dr)
		{
			CresceVendasEnvioVendaFinalPayMethodsInputModel obj = new CresceVendasEnvioVendaFinalPayMethodsInputModel();
			obj.setPayMethod(dr.toString(Tipo), dr.toString(AdministradoraCartaoDR.Tipo), dr.toBool(AdministradoraCartaoDR.Voucher));
			obj.value = dr.toDecimal(Valor);
			obj.formaPagamentoDesconto = dr.toDecimal(FormaPagamentoDesconto);
			// Splits is set only when the installment count is non-zero: 3 gives splits = 3, while
			// 0 leaves the model's default.
			if (dr.toInt(Cartao_Qtde).isNotZero()) obj.splits = dr.toInt(Cartao_Qtde);
			// The full card number text is passed in, and setBin decides what to take from it.
			obj.setBin(dr.toString(Cartao_Numero));
			// The coupon is the movement's Guid in its default hyphenated text form, so every
			// payment row of the same movement gets the same coupon.
			obj.coupon = dr.toGuid(Movimento__Ide).ToString();
			return obj;
		}
	}
}
