/*
 * Adds to the product window a static search parameter shared by every instance, a parameterless
 * delegate type and a classification enum.
 */
using System;
using System.ComponentModel;
using DevExpress.Xpf.Ribbon;
using Entity.Parameter;

namespace MibeVio.Estoque
{
	public partial class ProdutoUI : DXRibbonWindow, IDisposable, INotifyPropertyChanged
	{
		private static SuperBuscaProdutoParameter superBuscaProdutoParameter = new SuperBuscaProdutoParameter(false, false, false, false);

		private delegate void SimpleDelegate();

		public enum TIPO_CLASSIFICACAO
		{
			MERCADOLOGICA = 1,
			/// <summary>
			/// Takes the value 2 implicitly, following MERCADOLOGICA = 1.
			/// </summary>
			COMBINACAO
		}
	}
}
