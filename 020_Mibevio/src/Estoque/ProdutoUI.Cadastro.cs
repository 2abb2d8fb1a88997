/*
 * Copies values from the loaded product, obj, into the form's controls. Each nutrition field goes
 * to one box or combo, and the product settings in config decide whether the code button shows.
 */
using Entity;

namespace MibeVio.Estoque
{
    public partial class ProdutoUI
    {
        /// <summary>
        /// Shows the product's nutrition facts in the nutrition tab (limpar: an empty table, for
        /// a new product); the save reads them back from the same fields.
        /// </summary>
        private void fillInformacaoNutricional(bool limpar)
        {
            // Because || binds looser than ==, a blank table is used when limpar is set or when
            // obj or its nutrition data is null, so a product without nutrition facts clears the
            // tab.
            var info = limpar || obj?.InformacaoNutricional == null ? new InformacaoNutricional() : obj.InformacaoNutricional;
            txtPorcao.EditValue = info.Porcao;
            // Units and household measures go to combos matched by string value; the numbers go
            // straight to EditValue.
            cbUnidadePorcao.selectIndexFromStringValue(info.UnidadePorcao);
            // The household measure is split in two: its whole part goes in this box and its
            // decimal part in the combo below.
            txtMedidaCaseira.EditValue = info.MedidaCaseiraInteira;
            cbMedidaCaseiraDecimal.selectIndexFromStringValue(info.MedidaCaseiraDecimal);
            cbMedidaCaseira.selectIndexFromStringValue(info.MedidaCaseira);
            txtValorCalorico.EditValue = info.ValorCalorico;
            txtValorCaloricoVd.EditValue = info.ValorCaloricoVd;
            // Each nutrient fills two boxes in the same order: its amount, then its Vd value.
            txtCarboidratos.EditValue = info.Carboidrato;
            txtCarboidratosVd.EditValue = info.CarboidratoVd;
            txtProteinas.EditValue = info.Proteina;
            txtProteinasVd.EditValue = info.ProteinaVd;
            txtGordurasTotais.EditValue = info.GorduraTotal;
            txtGordurasTotaisVd.EditValue = info.GorduraTotalVd;
            txtGordurasSaturadas.EditValue = info.GorduraSaturada;
            txtGordurasSaturadasVd.EditValue = info.GorduraSaturadaVd;
            txtGordurasTrans.EditValue = info.GorduraTrans;
            txtGordurasTransVd.EditValue = info.GorduraTransVd;
            txtColesterol.EditValue = info.Colesterol;
            txtColesterolVd.EditValue = info.ColesterolVd;
            txtFibra.EditValue = info.Fibra;
            txtFibraVd.EditValue = info.FibraVd;
            txtCalcio.EditValue = info.Calcio;
            txtCalcioVd.EditValue = info.CalcioVd;
            txtFerro.EditValue = info.Ferro;
            txtFerroVd.EditValue = info.FerroVd;
            txtSodio.EditValue = info.Sodio;
            txtSodioVd.EditValue = info.SodioVd;
            // From here on each field has a single box: PorcaoPorEmbalagem, the sugars, Lactose,
            // Galactose and the two extra information texts.
            txtPorcaoPorEmbalagem.EditValue = info.PorcaoPorEmbalagem;
            txtAcucarTotal.EditValue = info.AcucarTotal;
            txtAcucarAdicionado.EditValue = info.AcucarAdicionado;
            txtLactose.EditValue = info.Lactose;
            txtGalactose.EditValue = info.Galactose;
            txtObservacaoInformacaoExtra.EditValue = info.ObservacaoInformacaoExtra;
            txtLinhaInformacaoExtra.EditValue = info.LinhaInformacaoExtra;
        }

        /// <summary>
        /// With automatic code generation blocked in the product settings, the button that
        /// generates the next code is hidden.
        /// </summary>
        private void fillGeracaoAutomaticaCodigo() =>
            newCodigo.Visibility = config.BloquearGeracaoCodigoAutomatico ? System.Windows.Visibility.Collapsed : System.Windows.Visibility.Visible;
    }
}
