/*
 * Carries a city's Ide, name and code for SPED output, either defaulted or copied from a Cidades
 * entity.
 */
using System;

namespace Entity.Sped.ViewModel
{
    public class CidadesSpedViewModel
    {
        public Guid Ide { get; set; }
        public string Cidade { get; set; }
        public int Cod_Cidade { get; set; }

        public CidadesSpedViewModel()
        {
            Ide = Guid.Empty;
            Cidade = string.Empty;
            Cod_Cidade = 0;
        }

        /// <summary>
        /// Copies three fields. A null cidade throws NullReferenceException.
        /// </summary>
        public CidadesSpedViewModel(Cidades cidade)
        {
            Ide = cidade.Ide;
            Cidade = cidade.Cidade;
            Cod_Cidade = cidade.Cod_Cidade;
        }
    }
}
