/*
 * Holds a city with its state abbreviation, state and city codes, and builds its display text and
 * the city code used for NF-e.
 */
using System;

namespace Entity
{
    [Serializable]
    public class Cidades
    {
        /// <summary>
        /// Names the property that serves as the key.
        /// </summary>
        public const string PK = "Ide";

        public string Cidade { get; set; }
        public string UF { get; set; }
        public int Cod_UF { get; set; }
        public int Cod_Cidade { get; set; }
        public DateTime Data_Alteracao { get; set; }
        public Guid Ide { get; set; }
        public int Status { get; set; }
        public int Id { get; set; }
        public bool SaveWeb { get; set; }

        public Cidades()
        {
            Ide = Guid.Empty;
            Cidade = string.Empty;
            UF = string.Empty;
            Cod_UF = 0;
            Cod_Cidade = 0;
            Data_Alteracao = new DateTime(1900, 1, 1);
            Status = 0;
            Id = 0;
            SaveWeb = false;
        }

        public string getCidadeWithUf
        {
            // For Cidade "Springfield" and UF "XX" this gives "Springfield - XX".
            get => Cidade + " - " + UF;
        }

        public string getCodCidadeNFe
        {
            // UF "EX" gives the fixed code "9999999" in place of Cod_Cidade; UF must not be null,
            // or Equals throws.
            get => UF.Equals("EX") ? "9999999" : Cod_Cidade.ToString();
        }
    }
}
