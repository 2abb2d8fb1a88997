using MibeVio.Estoque.Relatorios;

namespace MibeVio.Comercial.TransporteUIs.RomaneioUIs
{
    /// <summary>
    /// The printout of a delivery list (romaneio): number, date, vehicle and description of each
    /// romaneio of the data source the caller gives it.
    /// </summary>
    public class RomaneioUIPrintSource : EstoqueListaRelatorioSource
    {
        public RomaneioUIPrintSource()
            : base("Romaneio", null, ("Numero", "Número"), ("Data", "Data"), ("Veiculo.Placa", "Veículo"), ("Descricao", "Descrição")) { }
    }
}
