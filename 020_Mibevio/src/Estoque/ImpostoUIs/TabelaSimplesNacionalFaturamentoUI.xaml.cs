using BLL;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Core;
using Entity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace MibeVio.Estoque.ImpostoUIs
{
    /// <summary>
    /// The branch's revenue of each of the twelve months before the current one (RBT12), which the
    /// automatic ISS rate needs: the informed months are filled in, the others start at zero.
    /// Saving clears Login.get.FaturamentoPendente once every month is informed.
    /// </summary>
    public partial class TabelaSimplesNacionalFaturamentoUI : ThemedWindow
    {
        private List<TabelaSimplesNacionalFaturamento> meses;

        public TabelaSimplesNacionalFaturamentoUI()
        {
            InitializeComponent();
            fillGrid();
        }

        private void fillGrid()
        {
            var informados = TabelaSimplesNacionalFaturamentoBLL.listRbt12(Login.get.Filial.Codigo, DateTime.Now);
            meses = TabelaSimplesNacionalFaturamentoBLL.mesesRbt12(DateTime.Now)
                .Select(mes => informados.FirstOrDefault(i => i.Data.Year.Equals(mes.Year) && i.Data.Month.Equals(mes.Month))
                               ?? new TabelaSimplesNacionalFaturamento { Data = mes, Filial__Codigo = Login.get.Filial.Codigo })
                .ToList();
            gridControl.ItemsSource = meses;
        }

        private void biSalvar_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                foreach (var mes in meses)
                    TabelaSimplesNacionalFaturamentoBLL.save(mes);
                Login.get.FaturamentoPendente = TabelaSimplesNacionalFaturamentoBLL.verifyFaturamentoPendente();
                bStatus.Content = "Gravado.";
                Close();
            }
            catch (Util.Exceptions.ExceptionFP ex)
            {
                bStatus.Content = ex.getExceptionMessage();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.getExceptionMessage());
            }
        }
    }
}
