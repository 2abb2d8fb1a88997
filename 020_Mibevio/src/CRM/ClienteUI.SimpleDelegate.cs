/*
 * Adds to the ClienteUI window a private delegate type taking no arguments and returning nothing.
 */
using DevExpress.Xpf.Core;
using System;
using System.Windows.Markup;

namespace MibeVio.CRM
{
	public partial class ClienteUI : ThemedWindow, IDisposable, IComponentConnector
	{
		private delegate void SimpleDelegate();
	}
}
