/*
 * Builds a Movimento with every field set to a default value, and adds read-only views over its
 * MDFe entries, referenced documents, service order, payments and linked exchange (Troca). It also
 * holds the machine and version stamps written on save, effectivation and de-effectivation. The
 * constructor reads Login.get for the current user and the branch's city. The stamping methods
 * also read Login.get and change nothing while IsSyncBridge is true, unless setEffectProperties is
 * forced. The remaining-value getters combine Total_Final, the active financial entries and the
 * Troca's total, so they depend on Financeiro and Troca being loaded.
 */
using Util;
using Util.Enumerators;
using Util.Extensions;
using Util.Interfaces;
using Entity.Enumerators;
using System;
using System.Collections.Generic;
using System.Linq;
using MovimentoEnumerators = Entity.Enumerators.MovimentoEnumerators;

namespace Entity
{
	public partial class Movimento : ICloneable
	{
		/// <summary>
		/// Gives every reference member a fresh instance, empty string or empty list, so getters
		/// such as MovimentoOS__NumeroOS, CliFor__Nome or getEnderecoPrincipalOrEntrega can be read
		/// on a new record without a null check. Dates default to 1900-01-01 or
		/// Tool.getDefaultDateTime(), and identifiers default to Guid.Empty.
		/// </summary>
		public Movimento()
		{
			Filial = new Filial();
			Tipo = string.Empty;
			Data = Tool.getDefaultDateTime();
			Operacao = new Operacao();
			Tipo_Operacao = string.Empty;
			Cli_For = new Cli_For();
			// With no logged-in user (Login.get.User is null), the operator is a blank
			// Funcionario; otherwise it takes Login.get.copyUser.
			Operador = Login.get.User == null ? new Funcionario() : Login.get.copyUser;
			Vendedor__Codigo = 0;
			Nota_Entrada = 0;
			Nota_Entrada_Emissao = new DateTime(1900, 1, 1);
			Nota_Entrada_Serie = 0;
			Nota_Entrada_Modelo = 0;
			Nota_Entrada_Chave_Acesso = string.Empty;
			Observacao = string.Empty;
			Ref_Interna = string.Empty;
			Data_Alteracao = DateTime.Now;
			Total_Produtos = 0.00m;
			Total_Desconto = 0.00m;
			Total_Final = 0.00m;
			Base_ICMS = 0.00m;
			Valor_ICMS = 0.00m;
			Base_ICMS_ST = 0.00m;
			Valor_ICMS_ST = 0.00m;
			Valor_PIS = 0.00m;
			Valor_COFINS = 0.00m;
			Valor_Aprox_Trib = 0.00m;
			// Freight type starts as SemFrete, stored as its int value.
			Frete_Tipo = MovimentoEnumerators.TipoFreteEnumerator.SemFrete.toInt();
			Efetivado = false;
			Efetivado_Data = new DateTime(1900, 1, 1);
			Efetivado_Por = 0;
			Desefetivado = false;
			Desefetivado_Data = new DateTime(1900, 1, 1);
			Funcionario_Desefetivacao = new Funcionario();
			Desefetivado_Por = 0;
			NFe_Identificador = Guid.Empty;
			NFCe_Identificador = Guid.Empty;
			MDFeIdentificador = Guid.Empty;
			CFeIdentificador = Guid.Empty;
			NFSeIdentificador = Guid.Empty;
			CidadeFimMDFe = string.Empty;
			Caixa = new Caixa();
			Valor_Frete = 0.00m;
			Transportadora_ID = 0;
			Transp_Por = string.Empty;
			Transp_Fisica_Juridica = string.Empty;
			Transp_CNPJ = string.Empty;
			Transp_Nome = string.Empty;
			Transp_Tipo_IE = string.Empty;
			Transp_IE = string.Empty;
			Transp_Endereco = string.Empty;
			Transp_Numero = string.Empty;
			Transp_Complemento = string.Empty;
			Transp_Bairro = string.Empty;
			Transp_Cidade = string.Empty;
			Transp_UF = string.Empty;
			Transp_Placa = string.Empty;
			Transp_Placa_UF = string.Empty;
			Transp_RNTC = string.Empty;
			Transp_Qtde = string.Empty;
			Transp_Especie = string.Empty;
			Transp_Marca = string.Empty;
			// The chained assignment sets both Transp_Numeracao and TransportadoraCep to empty.
			Transp_Numeracao = TransportadoraCep = string.Empty;
			Peso_Liquido = 0.0000m;
			Peso_Bruto = 0.0000m;
			Pagamento_Frete = 0;
			Valor_ICMS_Desonerado = 0.00m;
			Cupom = false;
			CCF = 0;
			COO = 0;
			CF_Imp_Modelo = string.Empty;
			CF_Imp_Serial = string.Empty;
			Ide = Guid.Empty;
			Troca_Sequencia = 0;
			Valor_Seguro = 0.00m;
			Valor_Outro = 0;
			Base_IPI = 0;
			Valor_IPI = 0;
			Base_PIS = 0;
			Base_COFINS = 0;
			EfetivadoEstoque = false;
			EfetivadoEstoqueData = new DateTime(1900, 1, 1);
			EfetivadoEstoquePor = 0;
			EfetivadoFinanceiro = false;
			EfetivadoFinanceiroData = new DateTime(1900, 1, 1);
			EfetivadoFinanceiroPor = 0;
			Caixa_MovIde = Guid.Empty;
			Troca__Ide = Guid.Empty;
			Efetivado_Estoque_Bridge = false;
			Desefetivado_Estoque_Bridge = false;
			Liberou_Desc = false;
			Usuario_Liberou_Desc = new Funcionario();
			Data_Liberou_Desc = new DateTime(1900, 1, 1);
			Liberou_Saida = false;
			Liberou_User = new Funcionario();
			Produtos = new List<Movimento_Produto>();
			Financeiro = new List<Movimento_Financeiro>();
			// Each fiscal document object is pre-tagged with its model code: 55 for NFe, 65 for
			// NFCe (which also gets Tipo_Documento 1) and 59 for CFe. MDFe and NFSe keep the
			// defaults from Movimento_NFe's own constructor.
			NFe = new Movimento_NFe { Modelo = 55 };
			NFCe = new Movimento_NFe { Modelo = 65, Tipo_Documento = 1 };
			CFe = new Movimento_NFe { Modelo = 59 };
			MDFe = new Movimento_NFe();
			NFSe = new Movimento_NFe();
			Movimento_Mesa = new Movimento_Mesa();
			Save_Machine_Name = string.Empty;
			Save_Versao = string.Empty;
			Efetivado_Machine_Name = string.Empty;
			Efetivado_Versao = string.Empty;
			Desefetivado_Machine_Name = string.Empty;
			Desefetivado_Versao = string.Empty;
			Transferencia__Ide = Guid.Empty;
			Status = 0;
			Pedido_Filial = 0;
			Pedido_Previsao = new DateTime(1900, 1, 1);
			Abastecimento = new Fuel_Abastecimento();
			Abastecimento__Ide = Guid.Empty;
			Pedido_Numero = 0;
			Total_Promocao = 0;
			Total_Comissao = 0.00m;
			Delivery_Status = 0;
			Delivery_Status_History = new List<Movimento_Delivery_Status>();
			Save_Machine_Mac = string.Empty;
			Efetivado_Machine_Mac = string.Empty;
			Desefetivado_Machine_Mac = string.Empty;
			Machine_Mac_Alteracao = string.Empty;
			Machine_Name_Alteracao = string.Empty;
			Liberar_Movimento = 0;
			Delivery = new Delivery();
			Delivery__Ide = Guid.Empty;
			vFCP = 0;
			vFCPST = 0;
			vFCPSTRet = 0;
			// Items_Carregados starts as true on a newly built record.
			Items_Carregados = true;
			Contagem_Comportamento = string.Empty;
			Data_Saida = new DateTime(1900, 1, 1);
			Vendedor = new Funcionario();
			Funcionario_Efetivacao = new Funcionario();
			Funcionario_Efetivacao_Estoque = new Funcionario();
			Funcionario_Efetivacao_Financeiro = new Funcionario();
			Movimento_OS = new Movimento_OS();
			ModoRecebimento = false;
			xNEmp = string.Empty;
			xPed = string.Empty;
			xCont = string.Empty;
			UFIniMDFe = string.Empty;
			UFFimMDFe = string.Empty;
			QtdeNFeRelMDFe = 0;
			ValorCargaMDFe = 0;
			// The MDFe cargo unit of measure defaults to KG.
			CodUnidMedidaCargaMDFe = Movimento.CODIGO_UNIDADE_MEDIDA_MDFE.KG.toInt();
			PesoTotalCargaMDFe = 0;
			Veiculo = new Veiculo();
			MovMDFe = new List<MovimentoMDFe>();
			Romaneio = new Romaneio();
			DataAcerto = new DateTime(1900, 1, 1);
			TokenBridge = Guid.Empty;
			ModoTroca = false;
			NotaEntradaRecebimento = Tool.getDefaultDateTime();
			// The emission type defaults to NFe.
			tipo_NFe_Emissao = Movimento_NFe.MODELO.NFe;
			FormaPagamentoTotalJuros = 0;
			FormaPagamentoTotalDesconto = 0;
			IdMercos = 0;
			DocumentosReferenciados = new List<MovimentoDocumentoReferenciado>();
			IdIfood = Guid.Empty;
			ReferenceIfood = string.Empty;
			NroPedidoCcm = 0;
			PendenteCcmPedido = false;
			NroPedidoTelriBex = 0;
			PendenteTelriBex = false;
			RetiradaLojaIfood = false;
			SenhaPedido = 0;
			// If Login.get.Filial is null, or it has no Cidades, a blank Cidades is used.
			// Otherwise the city comes from Login.get.copyFilial.
			CidadePrestacao = Login.get.Filial?.Cidades == null ? new Cidades() : Login.get.copyFilial.Cidades;
			RetiradaLoja = false;
			ClienteComissionado1 = new Cli_For();
			ClienteComissionado2 = new Cli_For();
			// Chained assignments here and below reset several fields to the same value in one
			// statement.
			ClienteComissionado1__Ide = ClienteComissionado2__Ide = Guid.Empty;
			MovimentoRelacionadoPai__Ide = Guid.Empty;
			MotivoCancelamento__Ide = Guid.Empty;
			MotivoCancelamento__Codigo = 0;
			SituacaoMovimento = Movimento.SITUACAO_MOVIMENTO.NONE.toInt();
			TicketImpressoData = Tool.getDefaultDateTime();
			TicketImpressoPor = new Funcionario();
			SincronizadoScanntech = MovimentoEnumerators.SyncScanntech.None.toInt();
			Recebedor = new Cli_For_Contato();
			EnderecoEntrega = new EnderecoPessoa();
			EnderecoCobranca = new EnderecoPessoa();
			AutorizadoDownloadXmlNfe = string.Empty;
			ValorAproximadoTributosEstadual = 0.00m;
			ValorAproximadoTributosMunicipal = 0.00m;
			MotivoDescontoAcrescimo__Ide = Guid.Empty;
			TicketImpresso = false;
			PessoaContato = new Cli_For_Contato();
			ConferidoPor = new Funcionario();
			DataConferencia = Tool.getDefaultDateTime();
			TotalServico = 0.00m;
			TotalComissaoServico = 0.00m;
			ValorIcmsStDesonerado = 0.00m;
			ValorPisSt = 0.00m;
			ValorCofinsSt = 0.00m;
			MovimentoConferenciaPedido = new MovimentoConferenciaPedido();
			listProdutosRelatorioQtdeConferenciaPedido = new List<Movimento_Produto>();
			listProdutosRelatorioValorConferenciaPedido = new List<Movimento_Produto>();
			IdNuvemShop = 0;
			ExpedicaoRelacionada = new Expedicao();
			IndicadorPresenca = DfeEnumerators.IndicadorPresencaEnumerator.None.toInt();
			IndicadorConsumidorFinal = DfeEnumerators.IndicadorConsumidorFinalEnumerator.None.toInt();
			// The price table starts as a new TabelaPreco named "Custo1".
			TabelaPreco = new TabelaPreco { Nome = "Custo1" };
			SaveWeb = false;
			FotosMovimento = new List<Foto>();
			Vendedor2 = new Entity.Models.View.FuncionarioViewModels.FuncionarioForComissaoViewModel();
			DavImpressoData = Tool.getDefaultDateTime();
			SincronizadoCresceVendas = MovimentoEnumerators.SyncCresceVendas.None.toInt();
			tpEnteGov = tpOperGov = 0;
			TotalDescontoValeComprasCresceVendas = 0;
			UltimoMovimentoImportado__Ide = Guid.Empty;
			vIs = pRedutor = 0.00m;
			SerieGuia = NumeroGuia = string.Empty;
			UfGuia = string.Empty;
			DefensivosAgricolas = string.Empty;
			PedidoCondicoesPagamento = string.Empty;
			InformacoesFisco = string.Empty;
			tpGuia = MovimentoEnumerators.TipoGuiaInformacoesAgriculasEnumerator.None.toInt();
		}

		#region Propriedades Complementares

		public List<MovimentoMDFe> MovMDFe { get; set; }

		/// <summary>
		/// Excludes entries whose Status is Apagado. Each call builds a new list, so adding to or
		/// removing from the result does not change MovMDFe. This throws if MovMDFe has been set to
		/// null.
		/// </summary>
		public List<MovimentoMDFe> MDFeOnlyAtivos {
			get { return MovMDFe.Where(i => !i.Status.Equals((int)Registro.Status.Apagado)).ToList(); }
		}
		/// <summary>
		/// Same as MDFeOnlyAtivos, but also narrowed to CIDADE_CARREGAMENTO entries. The percurso,
		/// descarregamento and condutor views below follow the same pattern.
		/// </summary>
		public List<MovimentoMDFe> MDFeOnlyAtivosCarregamentos {
			get { return MovMDFe.Where(i => !i.Status.Equals((int)Registro.Status.Apagado) && i.Tipo.Equals((int)MovimentoMDFe.TIPO.CIDADE_CARREGAMENTO)).ToList(); }
		}
		public List<MovimentoMDFe> MDFeOnlyAtivosPercursos {
			get { return MovMDFe.Where(i => !i.Status.Equals((int)Registro.Status.Apagado) && i.Tipo.Equals((int)MovimentoMDFe.TIPO.INF_PERCURSO)).ToList(); }
		}
		public List<MovimentoMDFe> MDFeOnlyAtivosDescarregamentos {
			get { return MovMDFe.Where(i => !i.Status.Equals((int)Registro.Status.Apagado) && i.Tipo.Equals((int)MovimentoMDFe.TIPO.CIDADE_DESCARREGAMENTO)).ToList(); }
		}
		/// <summary>
		/// Treats both INF_NFE and NOTA_AVULSA entries as notes.
		/// </summary>
		public List<MovimentoMDFe> MDFeOnlyAtivosNotas{
			get{ return MovMDFe.Where(i => 
					!i.Status.Equals((int)Registro.Status.Apagado) && 
					(i.Tipo.Equals((int)MovimentoMDFe.TIPO.INF_NFE) || i.Tipo.Equals((int)MovimentoMDFe.TIPO.NOTA_AVULSA))).ToList(); }
		}
		public List<MovimentoMDFe> MDFeOnlyAtivosCondutor{
			get{ return MovMDFe.Where(i => !i.Status.Equals((int)Registro.Status.Apagado) && i.Tipo.Equals((int)MovimentoMDFe.TIPO.CONDUTOR)).ToList(); }
		}

		public List<MovimentoDocumentoReferenciado> DocumentosReferenciadosOnlyAtivos
		{
			get { return DocumentosReferenciados.Where(i => i.Status.isNotApagado()).ToList(); }
		}

		/// <summary>
		/// True only when all three conditions hold: at least one non-deleted referenced document
		/// exists, Dados_NFe is model NFe, and its Finalidade is Devolucao.
		/// </summary>
		public bool DocumentoReferenciadoPorProduto
		{
			get { return DocumentosReferenciadosOnlyAtivos.Any() && Dados_NFe.Modelo.Equals((int)Movimento_NFe.MODELO.NFe) && Dados_NFe.Finalidade.Equals((int)Movimento_NFe.FINALIDADE.Devolucao); }
		}

		/// <summary>
		/// Unlike MDFeOnlyAtivosCondutor, this view does not filter by Status, so deleted driver
		/// entries are included.
		/// </summary>
		public List<MovimentoMDFe> MDFeCondutor{
			get{ return MovMDFe.Where(i => i.Tipo.Equals((int)MovimentoMDFe.TIPO.CONDUTOR)).ToList(); }
		}

		/// <summary>
		/// The field initializer runs before the constructor body, which then replaces this
		/// instance with another new Expedicao.
		/// </summary>
		public Expedicao ExpedicaoRelacionada = new Expedicao();

		#region MovimentoOS

		/// <summary>
		/// These OS getters read straight through Movimento_OS, so they throw if Movimento_OS is
		/// set to null.
		/// </summary>
		public DateTime MovimentoOS__DataCadastro
		{
			get
			{
				return Movimento_OS.Cadastro_Data;
			}
		}

		public DateTime MovimentoOS__DataPrevisao
		{
			get
			{
				return Movimento_OS.Data_Prevista_Conclusao;
			}
		}

		public DateTime MovimentoOS__DataConclusao
		{
			get
			{
				return Movimento_OS.Data_Conclusao;
			}
		}

		public int MovimentoOS__NumeroOS
		{
			get
			{
				return Movimento_OS.Codigo_OS;
			}
		}

		public Guid CliFor__Ide
		{
			get
			{
				return Cli_For.Ide;
			}
		}

		public string CliFor__Nome
		{
			get
			{
				return Cli_For.Nome;
			}
		}

		/// <summary>
		/// Goes two levels deep, so OS_Situacao must also be non-null.
		/// </summary>
		public string MovimentoOS__SituacaoSigla
		{
			get
			{
				return Movimento_OS.OS_Situacao.Sigla;
			}
		}

		public string MovimentoOS__TipoNome
		{
			get
			{
				return Movimento_OS.OS_Tipo.Nome;
			}
		}

		public string MovimentoOS__Campo1
		{
			get
			{
				return Movimento_OS.Campo1;
			}
		}

		public string MovimentoOS__SiglaPrioridade
		{
			get
			{
				return Movimento_OS.getSigla_Prioridade;
			}
		}

		#endregion

		public decimal Perc_IPI { get; set; }

		public decimal Total_Lucro_Perc_Mov { get; set; }

		/// <summary>
		/// Nonzero only if three conditions hold: the movement is effectivated, the operation's
		/// Cashback is greater than zero, and the client's Codigo is not 1. In that case
		/// calcValorDesconto is applied, using Operacao.Cashback, to the product total from
		/// getValorFinalForCashback.
		/// </summary>
		public decimal CashBackGerado
		{
			get {
				if (Efetivado && Operacao.Cashback.isGreaterThanZero() && Cli_For.Codigo != 1)
					return getValorFinalForCashback().calcValorDesconto(Operacao.Cashback);
				return 0;
			}
		}

		/// <summary>
		/// Subtracts retained amounts and discounts from the gross total of
		/// ServicosOnlyEntradaSaida. For example, services of 100 and 50 with 10 retained and a 5
		/// discount give 150 - 10 - 5 = 135.
		/// </summary>
		public decimal getValorLiquidoNfse(){
			return ServicosOnlyEntradaSaida.Sum(i => i.Valor_Total) - 
				ServicosOnlyEntradaSaida.Sum(i => i.getTotalRetidoValor()) - 
				ServicosOnlyEntradaSaida.Sum(i => i.Desc_Valor);
		}

		#region Wrappers

		public string Vendedor__Apelido{
			get {
				return Vendedor.Apelido;

			}
		}

		public string MovMesa__MesaNumero{
			get {
				return Movimento_Mesa.getNumMesa;

			}
		}

		public string MovMesa__SiglaSituacao{
			get {
				return Movimento_Mesa.getSiglaSituacao;

			}
		}

		public decimal CreditoClienteSoValor { get; set; }

		/// <summary>
		/// Uses the movement's delivery address only when its Ide is set. Otherwise it falls back
		/// to the client's main address. The billing variant below works the same way.
		/// </summary>
		public EnderecoPessoa getEnderecoPrincipalOrEntrega{
			get{
				return EnderecoEntrega.Ide.isNotEmpty() ? EnderecoEntrega : Cli_For.EnderecoPrincipal;
			}
		}

		public EnderecoPessoa getEnderecoPrincipalOrCobranca{
			get{
				return EnderecoCobranca.Ide.isNotEmpty() ? EnderecoCobranca : Cli_For.EnderecoPrincipal;
			}
		}

		/// <summary>
		/// Formats the print date through toStringDateTimeOrEmpty.
		/// </summary>
		public string getTicketImpressoDataHora{
			get{
				return TicketImpressoData.toStringDateTimeOrEmpty();
			}
		}

		/// <summary>
		/// Prefers the table's comanda nickname, and uses the client name when the nickname is
		/// empty.
		/// </summary>
		public string getApelidoComandaOuNomeCliente{
			get{
				return Movimento_Mesa.Mesa.ApelidoComanda.isNotEmpty() ? Movimento_Mesa.Mesa.ApelidoComanda : Cli_For.Nome;
			}
		}

		/// <summary>
		/// Returns a new list on each call with three presence-indicator codes: internet,
		/// teleatendimento and home delivery.
		/// </summary>
		public static List<int> IndicadorPresencialParaEntrega()
		{
			return new List<int> {
				(int)DfeEnumerators.IndicadorPresencaEnumerator.NaoPresencialInternet,
				(int)DfeEnumerators.IndicadorPresencaEnumerator.NaoPresencialTeleatendimento,
				(int)DfeEnumerators.IndicadorPresencaEnumerator.EntregaDomicilio
			};
		}

		public Movimento Troca { get; set; }

		/// <summary>
		/// Returns 0 when Troca__Ide is empty, even if a Troca object is loaded, and also returns 0
		/// when Troca is null.
		/// </summary>
		public decimal getTroca__Total_Final{
			get{
				if(Troca__Ide.Equals(Guid.Empty))
					return 0;
				return Troca != null ? Troca.Total_Final : 0;
			}
		}

		/// <summary>
		/// When Pedido_Filial is 0 this returns 0; any other value returns the POR_FILIAL order
		/// type.
		/// </summary>
		public int getTipoPedido(){

			return Pedido_Filial.Equals(0)? 
				Pedido_Filial : (int)MovimentoPedidoWrapper.TIPO_PEDIDO.POR_FILIAL;
		
		}

		public decimal getValorRestanteVenda
		{
			get
			{
				// Financial entries whose Tipo matches one of these descriptions do not count as
				// payment toward the sale: change, credits and cash-entry types.
				List<string> tipoNaoPermitidosNaSoma = new List<string>
				{
					Financeiro_Conta.TIPO.TROCO.toStringDescription(),
					Financeiro_Conta.TIPO.CREDITO_DE_TROCA.toStringDescription(),
					Financeiro_Conta.TIPO.CREDITO_DE_DEVOLUCAO.toStringDescription(),
					Financeiro_Conta.TIPO.GERAR_CREDITO.toStringDescription(),
					Financeiro_Conta.TIPO.CREDITO_GERADO_TROCA_MAIOR.toStringDescription(),
					Financeiro_Conta.TIPO.DINHEIRO_ENTRADA.toStringDescription(),
					Financeiro_Conta.TIPO.DINHEIRO_ENTRADA_GERADO_TROCA_MAIOR.toStringDescription()
				};

				// Rounds to two decimals before subtracting the exchange total. For example,
				// Total_Final 100, counted entries 60 and a Troca total of 20 give (100 - 60) - 20
				// = 20. A negative result means more was paid than owed.
				return (Total_Final - FinanceiroOnlyAtivos.Where(i => !tipoNaoPermitidosNaSoma.Contains(i.Tipo)).Sum(i => i.Valor)).getRound(2) - getTroca__Total_Final;
			}
		}

		/// <summary>
		/// Diferente da propriedade getValorRestanteVenda, só que soma um valor que foi cancelado no TEF. Para que a busca do TEF seja efetuada corretamente em seguida.
		/// </summary>
		public decimal getValorRestanteVendaMenosTefNaoProcessado(){
			// Adds back the value of TEF payments that have no Movimento_TEF__Ide. Only that TEF
			// sum is rounded here.
			return getValorRestanteVenda + FinanceiroOnlyAtivos.Where(i => i.Forma_Pagamento.isTef() && i.Movimento_TEF__Ide.isEmpty()).Sum(i => i.Valor).getRound(2);
		}

		/// <summary>
		/// Clamps the remaining value at zero. getValorRestanteVenda is evaluated up to twice.
		/// </summary>
		public decimal getValorRestanteVendasMovimentoZeroIfNegative{
			get{
				return getValorRestanteVenda.isLessThanZero() ? 0 : getValorRestanteVenda;
			}
		}

		/// <summary>
		/// Counts only products not flagged NaoGeraCashback and subtracts the same sum from the
		/// Troca's products. When Troca is null, nothing is subtracted.
		/// </summary>
		public decimal getValorFinalForCashback(){
			return ProdutosOnlyEntradaSaida.Where(i => !i.Produto.NaoGeraCashback).Sum(i => i.Valor_Final) - (Troca?.ProdutosOnlyEntradaSaida.Where(i => !i.Produto.NaoGeraCashback).Sum(i => i.Valor_Final) ?? 0);
		}

		/// <summary>
		/// Unlike getValorRestanteVenda, this uses RecebidoTotalComDevolucao and neither rounds nor
		/// subtracts the Troca total.
		/// </summary>
		public decimal getValorRestanteVendaComTroca() => Total_Final - RecebidoTotalComDevolucao;

		/// <summary>
		/// Returns the absolute remaining value. Both -15 and 15 give 15.
		/// </summary>
		public decimal getTrocoValor() => getValorRestanteVenda.isLessThanZero() ? getValorRestanteVenda * -1 : getValorRestanteVenda;

		#endregion
		#endregion

		#region Preenchimento de dados de controle

		/// <summary>
		/// Call before saving. While IsSyncBridge is true nothing is changed, so values that came
		/// with the record stay as they are.
		/// </summary>
		public void setSaveProperties()
		{
			if (!Login.get.IsSyncBridge) //se nao for sync, preenche os dados como deve ser tradicionalmente
			{
				//Atualiza a data de alteracao
				Data_Alteracao = DateTime.Now;

				//Caso a propriedade nao tenha sido preenchida, prepenche com o machine_name atual da máquina do operador
				if (Save_Machine_Name.isEmpty())
					Save_Machine_Name = Login.get.Machine_Name.formatMaxLenght(20);

				//Caso a propriedade nao tenha sido preenchida, prepenche com o machine_mac atual da máquina do operador
				if (Save_Machine_Mac.isEmpty())
					Save_Machine_Mac = Login.get.Machine_Mac;

				// The save machine name, MAC and TokenBridge are filled only when empty, so the
				// first saver's values persist across later saves.
				if (TokenBridge.isEmpty())
					TokenBridge = Login.get.TokenBridge;

				//Sempre preencher com as datas ultimas de alteracao
				Machine_Mac_Alteracao = Login.get.Machine_Mac;
				// The alteration stamps are overwritten on every call. Machine names pass through
				// formatMaxLenght(20).
				Machine_Name_Alteracao = Login.get.Machine_Name.formatMaxLenght(20);

				//Preenche a versao para analisar durante um sync como está a versão da machine que está salvando
				Save_Versao = Login.get.AppVersion;
			}
		}

		/// <summary>
		/// Stamps only machine name, MAC and version; it does not touch Efetivado, Efetivado_Data
		/// or Efetivado_Por.
		/// </summary>
		public void setEffectProperties(bool forcaPreencherDados = false)
		{
			// The non-short-circuit | evaluates both operands but gives the same result as ||.
			// Passing true stamps the data even during a sync bridge.
			if (!Login.get.IsSyncBridge | forcaPreencherDados) //se nao for sync ou se a variavel setada forcadamente for verdadeira, preenche os dados como deve ser tradicionalmente
			{
				//Preenche a machine_name no efetivado, para futura conferência por exemplo
				Efetivado_Machine_Name = Login.get.Machine_Name.formatMaxLenght(20);

				//Preenche a machine_mac no efetivado, para futura validação de segurança
				Efetivado_Machine_Mac = Login.get.Machine_Mac;

				//Preenche a versao para analisar durante um sync como está a versão da machine que está salvando
				Efetivado_Versao = Login.get.AppVersion;

			}
		}

		/// <summary>
		/// Unlike setEffectProperties, this has no force flag, so it never stamps while
		/// IsSyncBridge is true.
		/// </summary>
		public void setDefectProperties()
		{
			if (!Login.get.IsSyncBridge) //se nao for sync, preenche os dados como deve ser tradicionalmente
			{
				//Preenche a machine_name no desefetivado, para futura conferência por exemplo
				Desefetivado_Machine_Name = Login.get.Machine_Name.formatMaxLenght(20);

				//Preenche a machine_mac no desefetivado, para futura validação de segurança
				Desefetivado_Machine_Mac = Login.get.Machine_Mac;

				//Preenche a versao para analisar durante um sync como está a versão da machine que está salvando
				Desefetivado_Versao = Login.get.AppVersion;

			}
		}

		#endregion

		/// <summary>
		/// Each check compares setTipo_NFe_Emissao with one MODELO value, so only one of isCfe,
		/// isNfe, isNfce, isMdfe and isNFSe can be true at a time.
		/// </summary>
		public bool isCfe() => setTipo_NFe_Emissao.Equals(Movimento_NFe.MODELO.CFe);
		public bool isNotCfe() => !isCfe();

		public bool isNfe() => setTipo_NFe_Emissao.Equals(Movimento_NFe.MODELO.NFe);
		public bool isNfce() => setTipo_NFe_Emissao.Equals(Movimento_NFe.MODELO.NFCe);
		public bool isNotNfce() => !isNfce();
		public bool isMdfe() => setTipo_NFe_Emissao.Equals(Movimento_NFe.MODELO.MDFE);
		public bool isNotMdfe() => !isMdfe();
		public bool isNFSe() => setTipo_NFe_Emissao.Equals(Movimento_NFe.MODELO.NFSe);
	}
}
