/*
 * Holds two string fields, a receituário number and a responsible technician's CPF, and starts
 * both empty rather than null.
 */
namespace Entity
{
    public class DefensivosAgricolas
    {
        public string nReceituario { get; set; }
        public string CpfResponsavelTecnico { get; set; }

        public DefensivosAgricolas()
        {
            nReceituario = CpfResponsavelTecnico = string.Empty;
        }
    }
}
