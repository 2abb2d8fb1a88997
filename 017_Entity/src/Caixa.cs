/*
 * Holds one cash register's settings as plain properties: a code, a name, a Guid and an int
 * identifier, a list of Financeiro_Caixa entries, a destination register given both as an int and
 * as a Guid, a status number and many boolean switches. There is no behaviour beyond the
 * constructor. The constructor sets every boolean switch to false except Confere_Dinheiro, empties
 * the strings, zeroes the identifiers and sets Status from the NORMAL registro status.
 */
namespace Entity
{
	using System;
	using System.Collections.Generic;
	using Util.Extensions;

	[Serializable()]
	public class Caixa
	{
		public int Codigo { get; set; }

		public string Nome { get; set; }
		/// <summary>
		/// The constructor starts this as an empty list, not null, so entries can be added straight
		/// away.
		/// </summary>
		public List<Financeiro_Caixa> Movimentacao { get; set; }
		public DateTime Data_Alteracao { get; set; }
		public int Caixa_Destino { get; set; } //Não armazena FK para Caixa.

		public bool Confere_Dinheiro { get; set; }
		public bool Confere_Cheque { get; set; }

		public bool Confere_Parcelamento_Boleto { get; set; }
		public bool Confere_Parcelamento_Carne { get; set; }
		public bool Confere_Parcelamento_Carteira { get; set; }
		public bool Confere_Cartao { get; set; }
		public bool Confere_Outros { get; set; }

		public bool Resumo_Vendedor { get; set; }
		public bool Resumo_Modo_Consumo { get; set; }
		public bool Resumo_Movimento_Aberto { get; set; }
		public bool Detalhamento_Cancelamento_Mov { get; set; }
		public bool Detalhamento_Cancelamento_Item { get; set; }
		public bool Isencao_Taxa_Servico { get; set; }

		public bool Resumo_Produtos_Vendidos { get; set; }
		public bool Informacao_Sobre_Pessoas { get; set; }

		public bool Computado { get; set; }

		public bool Fundo_Troco { get; set; }

		public bool Resumo_Vendas { get; set; }

        public bool ConferePix { get; set; }
        public bool Resumo_Caixa { get; set; }
        public Guid Ide { get; set; }
		public int Id { get; set; }
		public bool SaveWeb { get; set; }
        public bool BaixaAutomaticaCartaoPixOnFechamento { get; set; }
        public bool Inativo { get; set; }
		/// <summary>
		/// Stored as an int; the constructor fills it by converting the enum value with the toInt
		/// extension from Util.Extensions.
		/// </summary>
		public int Status { get; set; }
		/// <summary>
		/// This is the Guid form of the destination, next to the int Caixa_Destino. The constructor
		/// resets both (0 and Guid.Empty), and nothing in this class keeps the two in step.
		/// </summary>
		public Guid CaixaDestino__Ide { get; set; }

		public bool ResumoFormaPagamento { get; set; }

        public bool ResumoDelivery { get; set; }

		public bool ConfereContaBancaria { get; set; }

		public bool VisualizaObservacao { get; set; }

        public bool DetalhamentoRetiradas { get; set; }

        public bool ResumoFormaPagamentoTrocoAbateDinheiro { get; set; }

        public bool CaixaPadraoBridge { get; set; }

        public bool BloquearFechamentoMesaAberto { get; set; }

        public bool BloquearFechamentoPedidoAberto { get; set; }

        public bool BloquearFechamentoDeliveryAberto { get; set; }

        public bool ResumoTotalTaxaEntrega { get; set; }

        public bool EnviarEmailFechamento { get; set; }

        public bool VendasIfood { get; set; }

        public bool FundoTrocoNaoAbateCaixaDestino { get; set; }

        public bool InformarSaldoParaProximaAbertura { get; set; }

        public bool DiferencaUltimoFechamento { get; set; }

        public bool ResumoSaldoProximaAbertura { get; set; }

		public bool ConferenciaDinheiroIgualSaldoProximaAbertura { get; set; }

		public string ShipayClientId { get; set; }

		public bool DetalhamentoRecebimento { get; set; }

		public Caixa()
		{
			this.Nome = String.Empty;
			this.Data_Alteracao = Util.Tool.getDefaultDateTime();
			this.Caixa_Destino = 0;
			// Confere_Dinheiro is the only boolean switch that starts true.
			this.Confere_Dinheiro = true;
			// The chained assignment runs right to left and gives false to every property listed.
			// ConfereContaBancaria and VisualizaObservacao are set to false separately below, so
			// every switch other than Confere_Dinheiro starts false.
			this.Confere_Cheque = this.Confere_Cartao = this.Confere_Parcelamento_Boleto = this.Confere_Parcelamento_Carne
				 = this.Confere_Parcelamento_Carteira = this.Confere_Outros = this.Resumo_Vendedor = this.Resumo_Modo_Consumo = this.Resumo_Movimento_Aberto
				 = this.Detalhamento_Cancelamento_Mov = this.Detalhamento_Cancelamento_Item = this.Isencao_Taxa_Servico = this.Resumo_Produtos_Vendidos
				 = this.Informacao_Sobre_Pessoas = this.Computado = this.Fundo_Troco = this.Resumo_Vendas = this.Resumo_Caixa = this.ResumoFormaPagamento
                 = this.ResumoDelivery = this.DetalhamentoRetiradas = this.CaixaPadraoBridge = this.ResumoFormaPagamentoTrocoAbateDinheiro
                 = this.BloquearFechamentoMesaAberto = this.BloquearFechamentoPedidoAberto = this.BloquearFechamentoDeliveryAberto = this.ResumoTotalTaxaEntrega
                 = this.EnviarEmailFechamento
                 = this.VendasIfood = this.FundoTrocoNaoAbateCaixaDestino = this.InformarSaldoParaProximaAbertura = this.DiferencaUltimoFechamento
                 = this.ResumoSaldoProximaAbertura = this.ConferenciaDinheiroIgualSaldoProximaAbertura = this.ConferePix 
				 = this.BaixaAutomaticaCartaoPixOnFechamento = this.Inativo = this.SaveWeb = this.DetalhamentoRecebimento = false;

			this.Movimentacao = new List<Financeiro_Caixa>();
			this.Ide = System.Guid.Empty;
			this.Id = 0;
			this.SaveWeb = false;
			this.Status = Util.Enumerators.Registro.Status.NORMAL.toInt();
			this.CaixaDestino__Ide = System.Guid.Empty;
			this.ConfereContaBancaria = false;
			this.VisualizaObservacao = false;
			// Starts as an empty string rather than null, like Nome.
			this.ShipayClientId = string.Empty;
		}
	}
}
