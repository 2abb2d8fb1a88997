/*
 * Groups the KDS product lines of one order and derives order-level values from them: status,
 * elapsed-time text, preparation time and header labels. Most of these values are built on
 * getStatusPedido, which recomputes from the lines on every read. setPronto is the only member
 * that changes the lines.
 */
using Entity.Enumerators;
using System;
using System.Collections.Generic;
using System.Linq;
using Util;
using Util.Extensions;
using MovimentoProdutoKdsEnumerators = Entity.Enumerators.MovimentoProdutoKdsEnumerators;

namespace Entity
{
	public class PedidoKds
	{
		public List<MovimentoProdutoKds> ProdutosKds { get; set; }

		public Guid MovimentoIde { get; set; }
		public int NumeroMesa { get; set; }
		public int NumeroPedido { get; set; }
		public int Sequencia { get; set; }
		public DateTime DataLancamento { get; set; }
		public DateTime DataEntrega { get; set; }

		public PedidoKds()
		{
			MovimentoIde = Guid.Empty;
			ProdutosKds = new List<MovimentoProdutoKds>();
			NumeroMesa = Sequencia = 0;
			DataLancamento = DataEntrega = Tool.getDefaultDateTime();
		}

		/// <summary>
		/// Returns a new list sorted by StatusProduto, highest first; ProdutosKds itself keeps its
		/// order.
		/// </summary>
		public List<MovimentoProdutoKds> getProdutosKds => ProdutosKds.OrderByDescending(i => i.StatusProduto).ToList();
		/// <summary>
		/// LINQ Max on an empty list of DateTime throws, so this needs at least one product line.
		/// </summary>
		public DateTime getDataEntrega => ProdutosKds.Max(i => i.DataEntregue);

		/// <summary>
		/// The checks run in order. If no line is non-cancelled, the status is Cancelado, which
		/// includes an empty list. Otherwise, if no line is undelivered, it is Entregue. Otherwise,
		/// if any line is active, it is Ativo. In every other case it is Pronto.
		/// </summary>
		public int getStatusPedido
		{
			get
			{
				if (!ProdutosKds.Any(i => i.isNotCancelado))
					return MovimentoProdutoKdsEnumerators.StatusProdutoKdsEnumerator.Cancelado.toInt();
				else if (!ProdutosKds.Any(i => i.isNotEntregue))
					return MovimentoProdutoKdsEnumerators.StatusProdutoKdsEnumerator.Entregue.toInt();
				else if (ProdutosKds.Any(i => i.isAtivo))
					return MovimentoProdutoKdsEnumerators.StatusProdutoKdsEnumerator.Ativo.toInt();
				else
					return MovimentoProdutoKdsEnumerators.StatusProdutoKdsEnumerator.Pronto.toInt();
			}
		}

		/// <summary>
		/// Only an Ativo order shows the time elapsed since DataLancamento; the other statuses
		/// return fixed labels. getStatusPedido can be evaluated up to three times here.
		/// </summary>
		public string getTempoPerdido
		{
			get
			{
				if (getStatusPedido.Equals(MovimentoProdutoKdsEnumerators.StatusProdutoKdsEnumerator.Ativo.toInt()))
					return DataLancamento.toStringIntervaloTempo();
				else if (getStatusPedido.Equals(MovimentoProdutoKdsEnumerators.StatusProdutoKdsEnumerator.Cancelado.toInt()))
					return "Cancelado";
				else if (getStatusPedido.Equals(MovimentoProdutoKdsEnumerators.StatusProdutoKdsEnumerator.Entregue.toInt()))
					return "Entregue";
				else
					return "Pronto!";
			}
		}

		public int getTempoPreparoPedido
		{
			get
			{
				// Uses only active lines that have a nonzero preparation time and takes the
				// shortest. For example, active lines at 10 and 15 minutes give 10, and with no
				// such line the result is 0.
				List<MovimentoProdutoKds> lista = ProdutosKds.Where(i => i.TempoPreparo.isNotZero() && i.isAtivo).ToList();
				return lista.Count.isNotZero() ? lista.Min(i => i.TempoPreparo) : 0;
			}
		}

		/// <summary>
		/// For example, 10 gives "Tempo: 10 min", and 0 gives an empty string.
		/// </summary>
		public string getStrTempoPreparoPedido => getTempoPreparoPedido.isNotZero() ? $"Tempo: {getTempoPreparoPedido} min" : string.Empty;
		public string getNumeroAndTipoMesa
		{
			get
			{
				// The table type comes only from the first product line. An unknown type gives an
				// empty label.
				int tipoMesa = ProdutosKds.FirstOrDefault().TipoMesa;

				if (tipoMesa.Equals(Mesa.TIPO_MESA.MESA.toInt()))
					return $"Mesa: {NumeroMesa}";
				else if (tipoMesa.Equals(Mesa.TIPO_MESA.COMANDA.toInt()))
					return $"Com: {NumeroMesa}";
				else if (tipoMesa.Equals(Mesa.TIPO_MESA.PEDIDO.toInt()))
					return $"Ped: {NumeroMesa}";
				else
					return string.Empty;
			}
		}

		/// <summary>
		/// Whether the number shows depends on the first line's Pedido, but the text prints this
		/// order's NumeroPedido.
		/// </summary>
		public string getStrNumeroPedido => ProdutosKds.FirstOrDefault().Pedido.isNotZero() ? $"Nº ped: {NumeroPedido}" : string.Empty;

		/// <summary>
		/// For example, an order launched at 12:00 with a 10-minute preparation time counts as late
		/// after 12:10. A preparation time of 0 is never late.
		/// </summary>
		public bool isAtrasado => getTempoPreparoPedido.isNotZero() && DataLancamento.AddMinutes(getTempoPreparoPedido) < DateTime.Now;
		public bool isNotPronto => !isPronto;
		public bool isPronto => getStatusPedido.Equals(MovimentoProdutoKdsEnumerators.StatusProdutoKdsEnumerator.Pronto.toInt());
		/// <summary>
		/// Unlike the other flags, this one does not use getStatusPedido. It is true whenever no
		/// line is active, which includes an empty list.
		/// </summary>
		public bool isEntregue => !ProdutosKds.Any(i => i.isAtivo);
		public bool isAtivo => getStatusPedido.Equals(MovimentoProdutoKdsEnumerators.StatusProdutoKdsEnumerator.Ativo.toInt());
		public bool isCancelado => getStatusPedido.Equals(MovimentoProdutoKdsEnumerators.StatusProdutoKdsEnumerator.Cancelado.toInt());

		/// <summary>
		/// Sets every non-cancelled line to Pronto, including lines that were already delivered.
		/// </summary>
		public void setPronto()
		{
			foreach (var item in ProdutosKds.Where(i => i.isNotCancelado))
				item.StatusProduto = MovimentoProdutoKdsEnumerators.StatusProdutoKdsEnumerator.Pronto.toInt();
		}
	}
}
