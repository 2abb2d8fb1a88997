/*
 * Represents a channel with its list of Canal_Abastecimento_Bico entries and its Filial, and
 * exposes display text, colours and sizes for a tile view. Status_Tile holds one status letter per
 * side; getLadoStatus picks a side's letter by 1-based index, and the four description and four
 * colour properties each map that letter to a label or a hex colour. Letters outside L, C, A, B, P
 * and E, including the "F" fallback, become "Falha" and grey. Filial__Codigo reads and writes
 * through the Filial object.
 */
using System;
using Util.Extensions;
using System.Collections.Generic;

namespace Entity
{
    [Serializable]
    public class Canal_Abastecimento 
    {
        public Guid Ide { get; set; }
        public int Id { get; set; }
        public int Codigo { get; set; }
        public List<Canal_Abastecimento_Bico> Bicos { get; set; }
        public string Status_Tile { get; set; }
        public Filial Filial { get; set; }
                /// <summary>
                /// Flat view of Filial.Codigo; both accessors first create an empty Filial when it
                /// is null, so even a read can replace a null Filial.
                /// </summary>
                public int Filial__Codigo
        {
            get
            {
                if (Filial == null)
                    Filial = new Filial();
                return Filial.Codigo;
            }
            set
            {
                if (Filial == null)
                    Filial = new Filial();
                Filial.Codigo = value;
            }
        }
        public DateTime Data_Alteracao { get; set; }
        public int Status { get; set; }
        public bool Clicked { get; set; }

        public Canal_Abastecimento()
        {
            Ide = Guid.Empty;
            Id = 0;
            Codigo = 0;
            Bicos = new List<Canal_Abastecimento_Bico>();
            Filial = new Filial();
            // Goes through the setter, so the code lands on the Filial created just above.
            Filial__Codigo = 0;
            Data_Alteracao = new DateTime(1900, 1, 1);
            Status = 0;
        }

        /// <summary>
        /// Pads codes below 10 with one leading zero: 7 gives "07", while 12 and 123 are returned
        /// as they are.
        /// </summary>
        public string getCodigoDoisDigitos
        {
            get
            {
                string codigo = string.Empty;
                if (Codigo < 10)
                {
                    codigo = string.Format("0{0}", Codigo);
                }
                else
                    codigo = Codigo.ToString();

                return codigo;
            }
        }

        /// <summary>
        /// The same six letters and labels appear in all four side properties, so a new status has
        /// to be added to each of them.
        /// </summary>
        public string getDescricaoStatusUm
        {
            get
            {
                switch (getLadoStatus(1))
                {
                    case "L": return "Livre";
                    case "C": return "Concluiu";
                    case "A": return "Abastecendo";
                    case "B": return "Bloqueado";
                    case "P": return "Pronta";
                    case "E": return "Em espera";

                    default: return "Falha";
                }
            }
        }

        /// <summary>
        /// Same mapping as side 1, applied to the second letter of Status_Tile.
        /// </summary>
        public string getDescricaoStatusDois
        {
            get
            {
                switch (getLadoStatus(2))
                {
                    case "L": return "Livre";
                    case "C": return "Concluiu";
                    case "A": return "Abastecendo";
                    case "B": return "Bloqueado";
                    case "P": return "Pronta";
                    case "E": return "Em espera";

                    default: return "Falha";
                }
            }
        }

        public string getDescricaoStatusTres
        {
            get
            {
                switch (getLadoStatus(3))
                {
                    case "L": return "Livre";
                    case "C": return "Concluiu";
                    case "A": return "Abastecendo";
                    case "B": return "Bloqueado";
                    case "P": return "Pronta";
                    case "E": return "Em espera";

                    default: return "Falha";
                }
            }
        }

        public string getDescricaoStatusQuatro
        {
            get
            {
                switch (getLadoStatus(4))
                {
                    case "L": return "Livre";
                    case "C": return "Concluiu";
                    case "A": return "Abastecendo";
                    case "B": return "Bloqueado";
                    case "P": return "Pronta";
                    case "E": return "Em espera";

                    default: return "Falha";
                }
            }
        }

        /// <summary>
        /// Splits Status_Tile with splitString(1) and returns the piece at indice; for example
        /// "LAB" gives "L", "A", "B" for sides 1 to 3 and "F" for side 4.
        /// </summary>
        public string getLadoStatus(int indice)
        {
            // A null Status_Tile gives "FFFF", which matches no status letter, so every side then
            // shows "Falha" and grey.
            if (Status_Tile != null)
            {
                List<string> vetorStatus = Status_Tile.splitString(1);
                // A Status_Tile shorter than indice characters gives "F" for that side.
                if (indice > vetorStatus.Count)
                    return "F";
                // indice is 1-based: 1 reads the first piece, and 0 or below would index before
                // the list and throw.
                return vetorStatus[indice - 1];
            }
            else
                return "FFFF";
        }

        /// <summary>
        /// Colour for side 1 as a hex string that the view converts to a colour; the letters match
        /// getDescricaoStatusUm, and any other letter falls back to "#686868".
        /// </summary>
        public string getColorStatusUm
        {            
            get
            {
                switch (getLadoStatus(1))
                {
                    case "L": return "#34c84a";
                    case "C": return "#A4291A";
                    case "A": return "#FFF3E33E";
                    case "B": return "#E80112";
                    case "P": return "#2089F0";
                    case "E": return "#FF7911";

                    default: return "#686868";
                }
            }
        }

        public string getColorStatusDois
        {
            get
            {
                switch (getLadoStatus(2))
                {
                    case "L": return "#34c84a";
                    case "C": return "#A4291A";
                    case "A": return "#FFF3E33E";
                    case "B": return "#E80112";
                    case "P": return "#2089F0";
                    case "E": return "#FF7911";

                    default: return "#686868";
                }
            }
        }

        public string getColorStatusTres
        {
            get
            {
                switch (getLadoStatus(3))
                {
                    case "L": return "#34c84a";
                    case "C": return "#A4291A";
                    case "A": return "#FFF3E33E";
                    case "B": return "#E80112";
                    case "P": return "#2089F0";
                    case "E": return "#FF7911";

                    default: return "#686868";
                }
            }
        }

        public string getColorStatusQuatro
        {
            get
            {
                switch (getLadoStatus(4))
                {
                    case "L": return "#34c84a";
                    case "C": return "#A4291A";
                    case "A": return "#FFF3E33E";
                    case "B": return "#E80112";
                    case "P": return "#2089F0";
                    case "E": return "#FF7911";

                    default: return "#686868";
                }
            }
        }

        /// <summary>
        /// These size and visibility values are constants, unlike Classe's, which depend on its
        /// photo.
        /// </summary>
        public string getHeightCanaisAbastecimento
        {
            get
            {
                return "auto";
            }
        }

        public string getHeightImgCanaisAbastecimento
        {
            get
            {
                return "auto";
            }
        }

        public string getVisibilityCanaisAbastecimentoImg
        {
            get
            {
                return "Visible";
            }
        }

        /// <summary>
        /// Green "#008542" when Clicked, light grey "#D0D0D0" otherwise; a new brush is built on
        /// every read, and the empty brush created first is always replaced.
        /// </summary>
        public System.Windows.Media.Brush getBackgroundColor
        {
            get
            {
                System.Windows.Media.SolidColorBrush cor = new System.Windows.Media.SolidColorBrush();
                if (Clicked)
                {
                    cor = (System.Windows.Media.SolidColorBrush)new System.Windows.Media.BrushConverter().ConvertFromString("#008542");
                }
                else
                    cor = (System.Windows.Media.SolidColorBrush)new System.Windows.Media.BrushConverter().ConvertFromString("#D0D0D0");
                return cor;
            }
        }

        /// <summary>
        /// Always the same dark grey, built as a new brush on each read.
        /// </summary>
        public System.Windows.Media.Brush getForegroundColor
        {
            get
            {
                System.Windows.Media.SolidColorBrush cor = (System.Windows.Media.SolidColorBrush)new System.Windows.Media.BrushConverter().ConvertFromString("#3B3A3A");
                return cor;
            }
        }

    }
}
