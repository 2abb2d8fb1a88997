using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using Util;
using Util.Enumerators;
using Util.Extensions;
using Entity.Enumerators.ConfiguracaoEnumerators.OperacaoEnumerators;

namespace Entity
{
	/// <summary>
	/// The class can be serialized because it is marked Serializable. Every layout member holds a
	/// LayoutImpressao or EtiquetaReport object, so those classes must also be serializable for a
	/// serialization of the whole graph to succeed.
	/// </summary>
	[Serializable()]
	public class Operacao
	{
		/// <summary>
		/// Starts as Guid.Empty, so an empty Ide marks an instance that no stored row has filled
		/// in.
		/// </summary>
		public Guid Ide { get; set; }
		public int Codigo { get; set; }
		/// <summary>
		/// A string code, not an enum. isSaida and isEntrada compare it with
		/// OperacaoTipoEntradaSaidaEnumerator members through toString(), so it must not be null
		/// when either is called.
		/// </summary>
		public string Entrada_Saida { get; set; }
		public string Nome { get; set; }
		public bool Estoque { get; set; }
		public bool Financeiro { get; set; }
		public bool Comissao { get; set; }
		public bool TotalSomaComissao { get; set; }
		public bool Nota { get; set; }
		public bool CupomFiscal { get; set; }
        /// <summary>
        /// Holds a TIPO member as a string. Each predicate below compares it with
        /// TIPO.X.toStringDescription(), so a value stored in any other form matches none of them.
        /// </summary>
        public string Tipo { get; set; }
		public bool PercAproveitamento { get; set; }
		public bool DetalheNFe { get; set; }
		public bool DetalheTicket { get; set; }
		public bool CalculaICMS { get; set; }
		public bool CalculaIPI { get; set; }
		public bool CalculaPIS { get; set; }
		public bool CalculaCOFINS { get; set; }
		public string ObsFiscais { get; set; }
		public string ObsNFCe { get; set; }
		public bool Ticket { get; set; }
		public DateTime Data_Alteracao { get; set; }
		public bool Solicitar_Ticket { get; set; }
		public bool Solicitar_Impressora { get; set; }
		public bool Imprime_Agrupado { get; set; }
		public LayoutImpressao Layout_Ticket { get; set; }
		public int Status { get; set; }
		/// <summary>
		/// Reading this getter has a side effect: when Layout_Ticket is null it first assigns a new
		/// LayoutImpressao and then returns that object's Ide. The setter likewise creates the
		/// object before storing the Guid.
		/// </summary>
		public Guid Layout_Ticket__Ide { get { if (Layout_Ticket == null) Layout_Ticket = new LayoutImpressao(); return Layout_Ticket.Ide; } set { if (Layout_Ticket == null) Layout_Ticket = new LayoutImpressao(); Layout_Ticket.Ide = value; } }
		public bool Solicita_Liberar_Movimento { get; set; }
		public int Tipo_Baixa_Estoque { get; set; }
		public bool Permite_Baixa_Parcial_Estoque { get; set; }
		public bool Emitir_NF_Sem_Receb { get; set; }
		public LayoutImpressao Layout_Ticket_OS { get; set; }
		/// <summary>
		/// Same create-on-null pattern as Layout_Ticket__Ide, applied to Layout_Ticket_OS.
		/// </summary>
		public Guid Layout_Ticket_OS__Ide { get { if (Layout_Ticket_OS == null) Layout_Ticket_OS = new LayoutImpressao(); return Layout_Ticket_OS.Ide; } set { if (Layout_Ticket_OS == null) Layout_Ticket_OS = new LayoutImpressao(); Layout_Ticket_OS.Ide = value; } }
		public bool Permite_Abertura_OS { get; set; }
		public bool PermiteEmitirCfe { get; set; }
		public bool CalculaISS { get; set; }
		public bool PermiteEmitirNFSe { get; set; }
		public LayoutImpressao LayoutTicketCozinha { get; set; }
		/// <summary>
		/// Unlike Layout_Ticket__Ide, the getter does not create anything. When LayoutTicketCozinha
		/// is null it returns new Guid(), which is Guid.Empty, and the property stays null. Only
		/// the setter creates the object.
		/// </summary>
		public Guid LayoutTicketCozinha__Ide { get => LayoutTicketCozinha?.Ide ?? new Guid(); set { if (LayoutTicketCozinha == null) LayoutTicketCozinha = new LayoutImpressao(); LayoutTicketCozinha.Ide = value; } }
		public LayoutImpressao LayoutTicketCozinhaCancelamento { get; set; }
		public Guid LayoutTicketCozinhaCancelamento__Ide { get => LayoutTicketCozinhaCancelamento?.Ide ?? new Guid(); set { if (LayoutTicketCozinhaCancelamento == null) LayoutTicketCozinhaCancelamento = new LayoutImpressao(); LayoutTicketCozinhaCancelamento.Ide = value; } }
		public bool Inativo { get; set; }
		public string Descricao { get; set; }
		public bool ImprimeAgrupadoCozinha { get; set; }
		public EtiquetaReport LayoutNFe { get; set; }
		/// <summary>
		/// Has no null handling, so both directions require LayoutNFe to be non-null. The
		/// constructor satisfies this by assigning a new EtiquetaReport.
		/// </summary>
		public Guid LayoutNFe__Ide { get => LayoutNFe .Ide; set => LayoutNFe.Ide = value; }
		public EtiquetaReport LayoutCarne { get; set; }
		public Guid LayoutCarne__Ide { get => LayoutCarne .Ide; set => LayoutCarne.Ide = value; }
		public EtiquetaReport LayoutNFeCancelamento { get; set; }
		/// <summary>
		/// Has the same non-null requirement as LayoutNFe__Ide, met by the constructor assigning a
		/// new EtiquetaReport.
		/// </summary>
		public Guid LayoutNFeCancelamento__Ide { get => LayoutNFeCancelamento.Ide; set => LayoutNFeCancelamento.Ide = value; }
		public bool SaveWeb { get; set; }
		public decimal Cashback { get; set; }
		public int ValidadeMesesCashback { get; set; }
		public LayoutImpressao LayoutTicketPosDroid { get; set; }
		/// <summary>
		/// Null-tolerant like LayoutTicketCozinha__Ide: the getter returns Guid.Empty when
		/// LayoutTicketPosDroid is null, and the setter creates the object.
		/// </summary>
		public Guid LayoutTicketPosDroid__Ide { get => LayoutTicketPosDroid?.Ide ?? new Guid(); set { if (LayoutTicketPosDroid == null) LayoutTicketPosDroid = new LayoutImpressao(); LayoutTicketPosDroid.Ide = value; } }
		public EtiquetaReport LayoutImpressaoDav { get; set; }
		/// <summary>
		/// The property name differs from its backing object, LayoutImpressaoDav. It needs that
		/// object to be non-null, which the constructor ensures.
		/// </summary>
		public Guid LayoutDav__Ide { get => LayoutImpressaoDav.Ide; set => LayoutImpressaoDav.Ide = value; }
		public bool NaoRecalcularPreco { get; set; }
		public bool CalculaIs { get; set; }
		public bool CalculaIbsCbs { get; set; }
		public string infAdFisco { get; set; }
		public EtiquetaReport LayoutImpressaoDavNfse { get; set; }
		/// <summary>
		/// Pass-through to LayoutImpressaoDavNfse with no null check. The constructor creates that
		/// report object.
		/// </summary>
		public Guid LayoutDavNfse__Ide { get => LayoutImpressaoDavNfse.Ide; set => LayoutImpressaoDavNfse.Ide = value; }
        /// <summary>
        /// Sets a default for every property rather than relying on CLR defaults. Strings start
        /// empty instead of null, which keeps the Equals calls on Tipo and Entrada_Saida from
        /// throwing. Each layout object is created so the non-null-checked __Ide accessors work.
        /// </summary>
        public Operacao()
        {
			Ide = Guid.Empty;
			// Status is an int, so the ATIVO member is converted with toInt() and cast before it
			// is stored.
			Status = (int)Registro.Status.ATIVO.toInt();
			Codigo = 0;
			Entrada_Saida = string.Empty;
			Tipo = string.Empty;
			Nome = string.Empty;
			Estoque = false;
			Financeiro = false;
			// Comissao, the four Calcula* tax flags (ICMS, IPI, PIS, COFINS) and Ticket default to
			// true; every other flag defaults to false.
			Comissao = true;
			TotalSomaComissao = false;
			Nota = false;
			CupomFiscal = false;
			PercAproveitamento = false;
			DetalheNFe = false;
			DetalheTicket = false;
			CalculaICMS = true;
			CalculaIPI = true;
			CalculaPIS = true;
			CalculaCOFINS = true;
			ObsFiscais = string.Empty;
			ObsNFCe = string.Empty;
			Ticket = true;
			// Uses 1900-01-01 as the "never changed" value rather than DateTime.MinValue.
			Data_Alteracao = new DateTime(1900, 1, 1);
			Solicitar_Ticket = false;
			Solicitar_Impressora = false;
			Imprime_Agrupado = false;
			Layout_Ticket = new LayoutImpressao();
			Solicita_Liberar_Movimento = false;
			Tipo_Baixa_Estoque = (int)TIPO_BAIXA_ESTOQUE.None;
			Permite_Baixa_Parcial_Estoque = false;
			Emitir_NF_Sem_Receb = false;
			Layout_Ticket_OS = new LayoutImpressao();
			PermiteEmitirCfe = false;
			CalculaISS = false;
			PermiteEmitirNFSe = false;
			LayoutTicketCozinha = new LayoutImpressao();
			LayoutTicketCozinhaCancelamento = new LayoutImpressao();
			Inativo = false;
			Descricao = string.Empty;
			ImprimeAgrupadoCozinha = false;
			LayoutNFe = new EtiquetaReport();
			LayoutCarne = new EtiquetaReport();
			LayoutNFeCancelamento = new EtiquetaReport();
			SaveWeb = false;
			Cashback = 0;
			ValidadeMesesCashback = 0;
			LayoutTicketPosDroid = new LayoutImpressao();
			LayoutImpressaoDav = new EtiquetaReport();
			NaoRecalcularPreco = false;
			CalculaIs = CalculaIbsCbs = false;
			infAdFisco = string.Empty;
			LayoutImpressaoDavNfse = new EtiquetaReport();
        }

		/// <summary>
		/// Anything that is not Saida yields "Entrada". That includes the constructor's empty
		/// Entrada_Saida, so a fresh instance reports "Entrada" even though isEntrada() is false.
		/// </summary>
		public string getTipo => isSaida() ? "Saída" : "Entrada";

		/// <summary>
		/// Each call builds a new list, so a caller that adds to or removes from the result does
		/// not change what later callers get.
		/// </summary>
		public static List<string> getTipoVndDev() => new List<string>() { TIPO.VENDA.toStringDescription(), TIPO.DEVOLUCAO_CLIENTE.toStringDescription() };
		public static List<string> getTipoNFeAjusteComplementarEntrada() => new List<string>() { TIPO.NFeAjusteEntrada.toStringDescription(), TIPO.ComplementarEntrada.toStringDescription() };
		public static List<string> getTipoNFeAjusteComplementarSaida() => new List<string>() { TIPO.NFeAjusteSaida.toStringDescription(), TIPO.ComplementarSaida.toStringDescription() };

		/// <summary>
		/// Both checks are exact, case-sensitive string matches. For an empty Entrada_Saida both
		/// return false.
		/// </summary>
		public bool isSaida() => this.Entrada_Saida.Equals(OperacaoTipoEntradaSaidaEnumerator.Saida.toString());
		public bool isEntrada() => this.Entrada_Saida.Equals(OperacaoTipoEntradaSaidaEnumerator.Entrada.toString());

		/// <summary>
		/// Formats as "Codigo - Tipo". For example, Codigo 5 with Tipo holding the COMPRA code
		/// gives "5 - " followed by that code, not a readable name.
		/// </summary>
		public string getCodigoAndTipo => string.Format("{0} - {1}", Codigo, Tipo);

		public string getCodigoAndNomeString => string.Format("{0} - {1}", Codigo, Nome);

		/// <summary>
		/// Maps Tipo to a Portuguese label by comparing it, in order, with one TIPO member's
		/// toStringDescription() per branch. The paired transfer types and the paired free types
		/// each collapse to one shared label. Any string matching no branch, including the default
		/// empty Tipo, returns string.Empty.
		/// </summary>
		public string getTipo__Nome
		{
			get
			{
				if (Tipo.Equals(TIPO.VENDA.toStringDescription()))
					return "Venda";
				else if (Tipo.Equals(TIPO.TRANSFERENCIA_SAIDA.toStringDescription()) || Tipo.Equals(TIPO.TRANSFERENCIA_ENTRADA.toStringDescription()))
					return "Transferência";
				else if (Tipo.Equals(TIPO.GRATIS_SAIDA.toStringDescription()) || Tipo.Equals(TIPO.GRATIS_ENTRADA.toStringDescription()))
					return "Grátis";
				else if (Tipo.Equals(TIPO.ORCAMENTO.toStringDescription()))
					return "Orçamento";
				else if (Tipo.Equals(TIPO.DEVOLUCAO_FORNECEDOR.toStringDescription()))
					return "Devolução fornecedor";
				else if (Tipo.Equals(TIPO.OUTRAS_SAIDAS.toStringDescription()))
					return "Outras Saídas";
				else if (Tipo.Equals(TIPO.COMPRA.toStringDescription()))
					return "Compra";
				else if (Tipo.Equals(TIPO.PEDIDO_DE_COMPRA.toStringDescription()))
					return "Pedido de compra";
				else if (Tipo.Equals(TIPO.DEVOLUCAO_CLIENTE.toStringDescription()))
					return "Devolução Entrada";
				else if (Tipo.Equals(TIPO.OUTRAS_ENTRADAS.toStringDescription()))
					return "Outras Entradas";
				else if (Tipo.Equals(TIPO.AJUSTE_MANUAL.toStringDescription()))
					return "Ajuste manual";
				else if (Tipo.Equals(TIPO.EMPRESTIMO_SAIDA.toStringDescription()))
					return "Empréstimo saída";
				else if (Tipo.Equals(TIPO.EMPRESTIMO_ENTRADA.toStringDescription()))
					return "Empréstimo entrada";
				else if (Tipo.Equals(TIPO.ACERTO_EMPRESTIMO_SAIDA.toStringDescription()))
					return "Acerto empréstimo saída";
				else if (Tipo.Equals(TIPO.ACERTO_EMPRESTIMO_ENTRADA.toStringDescription()))
					return "Acerto empréstimo entrada";
				else if (Tipo.Equals(TIPO.AjusteEstoqueEntrada.toStringDescription()))
					return "Ajuste de estoque entrada";
				else if (Tipo.Equals(TIPO.AjusteEstoqueSaida.toStringDescription()))
					return "Ajuste de estoque saída";
				else if (Tipo.Equals(TIPO.BAIXA_RESERVA.toStringDescription()))
					return "Baixa reserva";
				else if (Tipo.Equals(TIPO.RESERVA.toStringDescription()))
					return "Reserva";
				else if (Tipo.Equals(TIPO.ComplementarSaida.toStringDescription()))
					return "Complementar saída";
				else if (Tipo.Equals(TIPO.NFeAjusteSaida.toStringDescription()))
					return "Nfe de ajuste saída";
				else if (Tipo.Equals(TIPO.ENCOMENDA.toStringDescription()))
					return "Encomenda";
				else if (Tipo.Equals(TIPO.RETORNO_RESERVA.toStringDescription()))
					return "Retorno de reserva";
				else if (Tipo.Equals(TIPO.NFeAjusteEntrada.toStringDescription()))
					return "Nfe de ajuste entrada";
				else if (Tipo.Equals(TIPO.ComplementarEntrada.toStringDescription()))
					return "Complementar entrada";
				else if (Tipo.Equals(TIPO.MDF.toStringDescription()))
					return "MDF-e";
				else if (Tipo.Equals(TIPO.Industria.toStringDescription()))
					return "Indústria";
				else if (Tipo.Equals(TIPO.NFeRecebimento.toStringDescription()))
					return "NFC-e de recebimento";
				else if (Tipo.Equals(TIPO.Cotacao.toStringDescription()))
					return "Cotação";
				else
					return string.Empty;
			}
		}

		/// <summary>
		/// Builds a fresh two-item list on every call. List.Contains tolerates a null Tipo and
		/// returns false, unlike the Tipo.Equals checks below, which need a non-null Tipo.
		/// </summary>
		public bool isEmprestimo() => new List<string>() { TIPO.EMPRESTIMO_ENTRADA.toStringDescription(), TIPO.EMPRESTIMO_SAIDA.toStringDescription() }.Contains(Tipo);

		public bool isOrcamento() => Tipo.Equals(TIPO.ORCAMENTO.toStringDescription());
		public bool isNotOrcamento() => !this.isOrcamento();
		public bool isVenda() => Tipo.Equals(TIPO.VENDA.toStringDescription());
		public bool isNotVenda() => !this.isVenda();
		public bool isCompra() => Tipo.Equals(TIPO.COMPRA.toStringDescription());
		public bool isNotCompra() => !this.isCompra();
		public bool isOutrasEntradas() => Tipo.Equals(TIPO.OUTRAS_ENTRADAS.toStringDescription());
		public bool isDevolucaoFornecedor() => Tipo.Equals(TIPO.DEVOLUCAO_FORNECEDOR.toStringDescription());
		public bool isDevolucaoCliente() => Tipo.Equals(TIPO.DEVOLUCAO_CLIENTE.toStringDescription());
		public bool isPedidoCompra() => Tipo.Equals(TIPO.PEDIDO_DE_COMPRA.toStringDescription());
		public bool isNotPedidoCompra() => !this.isPedidoCompra();
		public bool isNFeComplementarEntrada() => Tipo.Equals(TIPO.ComplementarEntrada.toStringDescription());
		public bool isNFeComplementarSaida() => Tipo.Equals(TIPO.ComplementarSaida.toStringDescription());
		public bool isNotNFeComplementarEntrada() => !this.isNFeComplementarEntrada();
		public bool isNotNFeComplementarSaida() => !this.isNFeComplementarSaida();
		public bool isNfeAjusteEntrada() => Tipo.Equals(TIPO.NFeAjusteEntrada.toStringDescription());
		public bool isNfeAjusteSaida() => Tipo.Equals(TIPO.NFeAjusteSaida.toStringDescription());
		public bool isNotNfeAjusteEntrada() => !this.isNfeAjusteEntrada();
		public bool isNotNfeAjusteSaida() => !this.isNfeAjusteSaida();
		/// <summary>
		/// True for any of four types: adjustment NF-e for entry or exit, and complementary NF-e
		/// for entry or exit.
		/// </summary>
		public bool isNFeAjusteOuComplementar() => this.isNfeAjusteEntrada() || this.isNfeAjusteSaida() || this.isNFeComplementarEntrada() || this.isNFeComplementarSaida();
		public bool isNotNFeAjusteOuComplementar() => !this.isNFeAjusteOuComplementar();
		public bool isNfceRecebimento() => Tipo.Equals(TIPO.NFeRecebimento.toStringDescription());
		public bool isNotNfceRecebimento() => !this.isNfceRecebimento();
		public bool isCotacao() => Tipo.Equals(TIPO.Cotacao.toStringDescription());
		public bool isNotCotacao() => !this.isCotacao();

		/// <summary>
		/// Compares the stored int with the enum member's toInt(). The aliases Normal, AoReceber
		/// and ConfirmarManual share their targets' values, so storing an alias gives the same
		/// result.
		/// </summary>
		public bool isBaixaEstoqueAoGravar() => this.Tipo_Baixa_Estoque.Equals(TIPO_BAIXA_ESTOQUE.AO_GRAVAR.toInt());
		/// <summary>
		/// Requires both the receive-time write-off code and Financeiro. With Tipo_Baixa_Estoque =
		/// AO_RECEBER but Financeiro false, this returns false.
		/// </summary>
		public bool isBaixaEstoqueAoReceber() => this.Financeiro && this.Tipo_Baixa_Estoque.Equals(TIPO_BAIXA_ESTOQUE.AO_RECEBER.toInt());
		/// <summary>
		/// Adds conditions on top of isTipoBaixaAoEfetivar. For example, with Tipo_Baixa_Estoque =
		/// AoEfetivar, Estoque true and Financeiro true, isTipoBaixaAoEfetivar is true but this
		/// returns false.
		/// </summary>
		public bool isBaixaEstoqueAoEfetivar() => this.Estoque && !this.Financeiro && this.isTipoBaixaAoEfetivar();
		public bool isBaixaEstoqueVazio() => this.Tipo_Baixa_Estoque.Equals(TIPO_BAIXA_ESTOQUE.None.toInt());
		public bool isTipoBaixaAoEfetivar() => this.Tipo_Baixa_Estoque.Equals(TIPO_BAIXA_ESTOQUE.AoEfetivar.toInt());

		public static string[] getTipoOperacaoPedidoCotacao() => new string[] { TIPO.PEDIDO_DE_COMPRA.toStringDescription(), TIPO.Cotacao.toStringDescription() };

		/// <summary>
		/// Produces the same "Codigo - Nome" text as getCodigoAndNomeString. For example, Codigo 12
		/// with Nome "Balcão" gives "12 - Balcão".
		/// </summary>
		public string getCodigoNome => string.Format("{0} - {1}", Codigo, Nome);

		/// <summary>
		/// Appends one label plus ", " for each enabled document flag, in a fixed order, then
		/// removes the last two characters. For example, Nota and PermiteEmitirNFSe set gives
		/// "NF-e, NFC-e"-style joins: "NF-e, NFS-e". With no flags set it returns empty.
		/// </summary>
		public string getDfe
		{
			get
			{
				string c = string.Empty;
				if (Nota)
					c += "NF-e, ";
				if (CupomFiscal)
					c += "NFC-e, ";
				if (PermiteEmitirCfe)
					c += "CF-e, ";
				if (PermiteEmitirNFSe)
					c += "NFS-e, ";
				if (Emitir_NF_Sem_Receb)
					c += "DF-e sem receber, ";

				// Substring(0, Length - 2) is reached only when something was appended, so the
				// length is always at least 6 here.
				return c.isNotEmpty() ? c.Substring(0, c.Length - 2) : string.Empty;
			}
		}

		/// <summary>
		/// Many members here are aliases: an explicit initializer gives them the value of a primary
		/// member. The primary members start at VENDA = 0 and count up to Cotacao = 30. Every alias
		/// carries the same Description as the member it equals, so a description looked up by
		/// value gives the same text whichever name the runtime picks. New aliases must keep that
		/// pairing.
		/// </summary>
		public enum TIPO
		{
			// The names callers also use for these values.
			[Description("COM")]
			Compra = COMPRA,
			[Description("COM")]
			ENTRADA_COMPRA = COMPRA,
			[Description("VND")]
			SAIDA = VENDA,
			[Description("VND")]
			SAIDA_VENDA = VENDA,
			[Description("VND")]
			VND = VENDA,
			[Description("VND")]
			ENTRADA_SAIDA = VENDA,
			[Description("RES")]
			RESERVAO = RESERVA,
			[Description("EMS")]
			SAIDA_EMPRESTIMO = EMPRESTIMO_SAIDA,
			[Description("EMS")]
			VendaEmprestimo = EMPRESTIMO_SAIDA,
			[Description("EME")]
			EmprestimoFornecimento = EMPRESTIMO_ENTRADA,
			[Description("AEE")]
			ENTRADA_DEVOLUCAO_EMPRESTIMO = ACERTO_EMPRESTIMO_ENTRADA,
			[Description("VND")]
			SCR = VENDA,
			[Description("GRS")]
			doacao = GRATIS_SAIDA,
			[Description("GRS")]
			doacaoConsumidor = GRATIS_SAIDA,
			// The names the sales and returns code also uses.
			[Description("VND")]
			Venda = VENDA,
			[Description("VND")]
			Saida = VENDA,
			[Description("DEV")]
			DEVOLUCAO = DEVOLUCAO_CLIENTE,
			[Description("DEV")]
			Devolucao = DEVOLUCAO_CLIENTE,
			[Description("DEV")]
			Estorno = DEVOLUCAO_CLIENTE,
			/// <summary>
			/// The explicit 0 anchors the numbering for everything after it. Inserting a primary
			/// member mid-list shifts the value of every later member and of every alias pointing
			/// at them.
			/// </summary>
			[Description("VND")]
			VENDA = 0,
			[Description("TRS")]
			TRANSFERENCIA_SAIDA,
			[Description("GRS")]
			GRATIS_SAIDA,
			[Description("ORC")]
			ORCAMENTO,
			[Description("DEF")]
			DEVOLUCAO_FORNECEDOR,
			[Description("OTS")]
			OUTRAS_SAIDAS,
			/// <summary>
			/// Holds value 6, shared by the aliases Compra and ENTRADA_COMPRA declared above.
			/// </summary>
			[Description("COM")]
			COMPRA,
			[Description("TRE")]
			TRANSFERENCIA_ENTRADA,
			[Description("GRE")]
			GRATIS_ENTRADA,
			[Description("PED")]
			PEDIDO_DE_COMPRA,
			/// <summary>
			/// Holds value 10. DEVOLUCAO, Devolucao, Estorno, DEVOLUCAO_ENTRADA and
			/// ENTRADA_DEVOLUCAO all resolve to it.
			/// </summary>
			[Description("DEV")]
			DEVOLUCAO_CLIENTE,
			[Description("OTE")]
			OUTRAS_ENTRADAS,
			[Description("AJM")]
			AJUSTE_MANUAL,
			[Description("ENC")]
			ENCOMENDA,
			[Description("RES")]
			RESERVA,
			[Description("MDF")]
			MDF,
			/// <summary>
			/// Holds value 16, the target of the largest group of aliases in the enum.
			/// </summary>
			[Description("EMS")]
			EMPRESTIMO_SAIDA,
			[Description("EME")]
			EMPRESTIMO_ENTRADA,
			[Description("AES")]
			ACERTO_EMPRESTIMO_SAIDA,
			[Description("AEE")]
			ACERTO_EMPRESTIMO_ENTRADA,
			[Description("RET")]
			RETORNO_RESERVA,
			[Description("BAI")]
			BAIXA_RESERVA,
			[Description("AJE")]
			AjusteEstoqueEntrada,
			[Description("AJS")]
			AjusteEstoqueSaida,
			[Description("IND")]
			Industria,
			[Description("CPE")]
			ComplementarEntrada,
			[Description("CPS")]
			ComplementarSaida,
			[Description("NAE")]
			NFeAjusteEntrada,
			[Description("NAS")]
			NFeAjusteSaida,
			[Description("NFR")]
			NFeRecebimento,
			/// <summary>
			/// Cotacao, at 30, is the last implicitly numbered member. Every member declared after
			/// it has an explicit initializer, so adding one without an initializer would take
			/// value 31.
			/// </summary>
			[Description("COT")]
			Cotacao,
			// The names the SPED and SINTEGRA code uses for the same values.
			[Description("NFR")]
			RECEBIMENTO_ELETRONICO = NFeRecebimento,
			/// <summary>
			/// Equals Industria (24) and uses the fully qualified attribute name. That is the same
			/// DescriptionAttribute as the short form, which the System.ComponentModel using makes
			/// available.
			/// </summary>
			[System.ComponentModel.Description("IND")] PRODUCAO = Industria,
			// The names the Estoque screens use for the same values.
			[System.ComponentModel.Description("DEF")] DEVOLUCAO_COMPRA = DEVOLUCAO_FORNECEDOR,
			[System.ComponentModel.Description("AEE")] DevolucaoParcialEmprestimo = ACERTO_EMPRESTIMO_ENTRADA,
			[System.ComponentModel.Description("EME")] ENTRADA_EMPRESTIMO = EMPRESTIMO_ENTRADA,
			[System.ComponentModel.Description("PED")] Pedido = PEDIDO_DE_COMPRA,
			[System.ComponentModel.Description("PED")] Pedido_Compra = PEDIDO_DE_COMPRA,
			[System.ComponentModel.Description("AES")] SAIDA_DEVOLUCAO_EMPRESTIMO = ACERTO_EMPRESTIMO_SAIDA,
			// The names the Estoque screens use for the same values.
			[System.ComponentModel.Description("PED")] PEDIDO_COMPRA = PEDIDO_DE_COMPRA,
			// The names the loan settlement windows give the exit and entry loans they settle.
			[Description("EMS")] VENDA_SAIDA = EMPRESTIMO_SAIDA,
			[Description("EME")] COMPRA_ENTRADA = EMPRESTIMO_ENTRADA,
			[Description("DEV")] DEVOLUCAO_ENTRADA = DEVOLUCAO_CLIENTE,
			[Description("DEV")] ENTRADA_DEVOLUCAO = DEVOLUCAO_CLIENTE,
			[Description("EMS")] EMPRESTIMO = EMPRESTIMO_SAIDA,
			[Description("EMS")] Saida_de_Emprestimo = EMPRESTIMO_SAIDA,
			[Description("EMS")] Saida_de_Emprestimo_Almox_para_Almox = EMPRESTIMO_SAIDA,
			[Description("EME")] EMPRESTIMO_COMPRA = EMPRESTIMO_ENTRADA,
			[Description("AEE")] EMPRESTIMO_DEVOLUCAO_ENTRADA = ACERTO_EMPRESTIMO_ENTRADA,
			[System.ComponentModel.Description("EME")] ENTRADA_POR_EMPRESTIMO = EMPRESTIMO_ENTRADA,
			/// <summary>
			/// NI closes the list as one more name for VENDA, value 0.
			/// </summary>
			[Description("VND")]
			NI = VENDA

		}

		/// <summary>
		/// Stored in Operacao.Tipo_Baixa_Estoque as an int. None = 0, AO_GRAVAR = 1, AO_RECEBER = 2
		/// and AoEfetivar = 3. The last three members are aliases that repeat their targets' values
		/// and descriptions.
		/// </summary>
		public enum TIPO_BAIXA_ESTOQUE
		{
			/// <summary>
			/// The empty description is what the default None carries.
			/// </summary>
			[Description("")]
			None,
			[Description("Ao gravar")]
			AO_GRAVAR,
			[Description("Ao receber")]
			AO_RECEBER,
			[Description("Ao efetivar")]
			AoEfetivar,
			[System.ComponentModel.Description("Ao receber")] AoReceber = AO_RECEBER,
			[System.ComponentModel.Description("Ao efetivar")] ConfirmarManual = AoEfetivar,
			[System.ComponentModel.Description("Ao gravar")] Normal = AO_GRAVAR
		}
	}

	/// <summary>
	/// A LINQ to SQL context whose DatabaseAttribute names the database. Each Table&lt;T&gt; below
	/// is resolved through the attribute mapping of its entity type.
	/// </summary>
	[System.Data.Linq.Mapping.Database(Name = "MibeVio")]
	public class ormDataContext : System.Data.Linq.DataContext
	{
		
		/// <summary>
		/// Static, so one AttributeMappingSource, and the mapping it builds from the entity
		/// classes' attributes, is shared by every instance made with the constructors that take no
		/// mapping source.
		/// </summary>
		private static System.Data.Linq.Mapping.MappingSource mappingSource = new System.Data.Linq.Mapping.AttributeMappingSource();
		
		/// <summary>
		/// Uses the MibeVioConnectionString application setting; the other constructors take an
		/// explicit connection string or connection instead.
		/// </summary>
		public ormDataContext() : 
				base(global::Entity.Properties.Settings.Default.MibeVioConnectionString, mappingSource)
		{
		}
		
		/// <summary>
		/// Takes a connection string in place of the application setting and uses the shared static
		/// mapping source.
		/// </summary>
		public ormDataContext(string connection) : 
				base(connection, mappingSource)
		{
		}
		
		/// <summary>
		/// Wraps an existing IDbConnection. The connection object is the one passed in; the context
		/// does not create it.
		/// </summary>
		public ormDataContext(System.Data.IDbConnection connection) : 
				base(connection, mappingSource)
		{
		}
		
		/// <summary>
		/// The mappingSource parameter shadows the static field, so this overload uses the caller's
		/// mapping source instead of the shared one.
		/// </summary>
		public ormDataContext(string connection, System.Data.Linq.Mapping.MappingSource mappingSource) : 
				base(connection, mappingSource)
		{
		}
		
		public ormDataContext(System.Data.IDbConnection connection, System.Data.Linq.Mapping.MappingSource mappingSource) : 
				base(connection, mappingSource)
		{
		}
		
		/// <summary>
		/// Each table property calls GetTable&lt;T&gt;() on every read and does not cache the
		/// result in a field. Queries written against it are deferred until enumerated, and the
		/// rows they return are tracked by this context instance.
		/// </summary>
		public System.Data.Linq.Table<ClasseORM> ClasseORMs
		{
			get
			{
				return this.GetTable<ClasseORM>();
			}
		}
		
		public System.Data.Linq.Table<SubclasseORM> SubclasseORMs
		{
			get
			{
				return this.GetTable<SubclasseORM>();
			}
		}
		
		public System.Data.Linq.Table<GrupoORM> GrupoORMs
		{
			get
			{
				return this.GetTable<GrupoORM>();
			}
		}
		
		public System.Data.Linq.Table<FamiliaORM> FamiliaORMs
		{
			get
			{
				return this.GetTable<FamiliaORM>();
			}
		}
		
		public System.Data.Linq.Table<CorORM> CorORMs
		{
			get
			{
				return this.GetTable<CorORM>();
			}
		}
		
		public System.Data.Linq.Table<TamanhoORM> TamanhoORMs
		{
			get
			{
				return this.GetTable<TamanhoORM>();
			}
		}
		
		public System.Data.Linq.Table<CFOPsORM> CFOPsORMs
		{
			get
			{
				return this.GetTable<CFOPsORM>();
			}
		}
		
		public System.Data.Linq.Table<Classes_ImpostoORM> Classes_ImpostoORMs
		{
			get
			{
				return this.GetTable<Classes_ImpostoORM>();
			}
		}
		
		/// <summary>
		/// Rows of this table come back as OperacaoORM objects. The Operacao class above carries no
		/// mapping attributes, so it is not the entity type this context reads.
		/// </summary>
		public System.Data.Linq.Table<OperacaoORM> OperacaoORMs
		{
			get
			{
				return this.GetTable<OperacaoORM>();
			}
		}
		
		public System.Data.Linq.Table<Cli_ForORM> Cli_ForORMs
		{
			get
			{
				return this.GetTable<Cli_ForORM>();
			}
		}
		
		public System.Data.Linq.Table<FilialORM> FilialORMs
		{
			get
			{
				return this.GetTable<FilialORM>();
			}
		}
		
		public System.Data.Linq.Table<FuncionarioORM> FuncionarioORMs
		{
			get
			{
				return this.GetTable<FuncionarioORM>();
			}
		}
		
		public System.Data.Linq.Table<Administradoras_CartaoORM> Administradoras_CartaoORMs
		{
			get
			{
				return this.GetTable<Administradoras_CartaoORM>();
			}
		}
		
		public System.Data.Linq.Table<BancoORM> BancoORMs
		{
			get
			{
				return this.GetTable<BancoORM>();
			}
		}
		
		public System.Data.Linq.Table<CaixaORM> CaixaORMs
		{
			get
			{
				return this.GetTable<CaixaORM>();
			}
		}
		
		public System.Data.Linq.Table<Contas_BancariaORM> Contas_BancariaORMs
		{
			get
			{
				return this.GetTable<Contas_BancariaORM>();
			}
		}
		
		public System.Data.Linq.Table<Servidor_EmailORM> Servidor_EmailORMs
		{
			get
			{
				return this.GetTable<Servidor_EmailORM>();
			}
		}
		
		public System.Data.Linq.Table<Classes_Imposto_OperacoesORM> Classes_Imposto_OperacoesORMs
		{
			get
			{
				return this.GetTable<Classes_Imposto_OperacoesORM>();
			}
		}
		
		public System.Data.Linq.Table<Plano_Conta1ORM> Plano_Conta1ORMs
		{
			get
			{
				return this.GetTable<Plano_Conta1ORM>();
			}
		}
		
		public System.Data.Linq.Table<Plano_Conta2ORM> Plano_Conta2ORMs
		{
			get
			{
				return this.GetTable<Plano_Conta2ORM>();
			}
		}
		
		public System.Data.Linq.Table<Plano_Conta3ORM> Plano_Conta3ORMs
		{
			get
			{
				return this.GetTable<Plano_Conta3ORM>();
			}
		}
		
		public System.Data.Linq.Table<Financeiro_CaixaORM> Financeiro_CaixaORMs
		{
			get
			{
				return this.GetTable<Financeiro_CaixaORM>();
			}
		}
		
		public System.Data.Linq.Table<Financeiro_ContaORM> Financeiro_ContaORMs
		{
			get
			{
				return this.GetTable<Financeiro_ContaORM>();
			}
		}
		
		public System.Data.Linq.Table<Movimento_NFeORM> Movimento_NFeORMs
		{
			get
			{
				return this.GetTable<Movimento_NFeORM>();
			}
		}
		
		/// <summary>
		/// MovimentoORM has its own table here, separate from Movimento_NFeORMs,
		/// Movimento_FinanceiroORMs and Movimento_ProdutoORMs. A query joining them must be written
		/// explicitly against each table.
		/// </summary>
		public System.Data.Linq.Table<MovimentoORM> MovimentoORMs
		{
			get
			{
				return this.GetTable<MovimentoORM>();
			}
		}
		
		public System.Data.Linq.Table<Estoque_AtualORM> Estoque_AtualORMs
		{
			get
			{
				return this.GetTable<Estoque_AtualORM>();
			}
		}
		
		public System.Data.Linq.Table<Movimento_FinanceiroORM> Movimento_FinanceiroORMs
		{
			get
			{
				return this.GetTable<Movimento_FinanceiroORM>();
			}
		}
		
		public System.Data.Linq.Table<Movimento_ProdutoORM> Movimento_ProdutoORMs
		{
			get
			{
				return this.GetTable<Movimento_ProdutoORM>();
			}
		}
		
		public System.Data.Linq.Table<CESTORM> CESTORMs
		{
			get
			{
				return this.GetTable<CESTORM>();
			}
		}
		
		public System.Data.Linq.Table<Tabela_PrecoORM> Tabela_PrecoORMs
		{
			get
			{
				return this.GetTable<Tabela_PrecoORM>();
			}
		}
		
		public System.Data.Linq.Table<Produto_PrecoORM> Produto_PrecoORMs
		{
			get
			{
				return this.GetTable<Produto_PrecoORM>();
			}
		}
		
		public System.Data.Linq.Table<Grupo_Mala_DiretaORM> Grupo_Mala_DiretaORMs
		{
			get
			{
				return this.GetTable<Grupo_Mala_DiretaORM>();
			}
		}
		
		public System.Data.Linq.Table<Cli_For_Grupo_Mala_DiretaORM> Cli_For_Grupo_Mala_DiretaORMs
		{
			get
			{
				return this.GetTable<Cli_For_Grupo_Mala_DiretaORM>();
			}
		}
		
		public System.Data.Linq.Table<Produtos_ComposicaoORM> Produtos_ComposicaoORMs
		{
			get
			{
				return this.GetTable<Produtos_ComposicaoORM>();
			}
		}
		
		public System.Data.Linq.Table<Produtos_InsumoORM> Produtos_InsumoORMs
		{
			get
			{
				return this.GetTable<Produtos_InsumoORM>();
			}
		}
		
		/// <summary>
		/// Follows the same pattern as every table above. Exposing a new entity means adding a
		/// mapped type and a property that returns GetTable&lt;T&gt;(), and the attribute mapping
		/// source picks up the new type's attributes.
		/// </summary>
		public System.Data.Linq.Table<ProdutoORM> ProdutoORMs
		{
			get
			{
				return this.GetTable<ProdutoORM>();
			}
		}
	}
}
