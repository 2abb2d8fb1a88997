/*
 * Holds the state of a DevExpress themed window: the selected record, a close-on-save flag, a
 * contact Guid, a data source and a date range.
 */
using System;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Data;

namespace MibeVio.CRM
{
	public partial class ClienteUI : ThemedWindow, IDisposable
	{
		public Entity.Cli_For selectedObject;
		private bool closeOnSave = false;
		private Guid contatoSelecionado;

		/// <summary>
		/// Starts null, so code reading it must handle null until it is assigned.
		/// </summary>
		private InfiniteSource source = null;
		private String tipoMovimento;

		private DateTime dataINMovimentoProduto;
		private DateTime dataFNMovimentoProduto;
	}
}
