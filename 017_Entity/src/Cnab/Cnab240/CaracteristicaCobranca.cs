/*
 * Plain holder for a set of charging characteristics: four integer codes and a Documento string.
 * The constructor zeroes each integer and sets Documento to empty, so no field starts null.
 */
namespace Entity.Cnab.Cnab240
{
    public class CaracteristicaCobranca
    {
        public int Carteira { get; set; }
        public int Cadastramento { get; set; }
        public string Documento { get; set; }
        public int EmissaoBoleto { get; set; }
        public int DistribBoleto { get; set; }

        public CaracteristicaCobranca()
        {
            Carteira = 0;
            Cadastramento = 0;
            Documento = string.Empty;
            EmissaoBoleto = 0;
            DistribBoleto = 0;
        }
    }
}
