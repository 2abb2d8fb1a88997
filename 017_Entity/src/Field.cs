/*
 * Describes one selectable item, with its text and value inherited from ItemCombobox, plus display
 * settings: size and alignment flags, an alignment code, a group and an object type. It also
 * carries a set of Field and font collections that can hold further items. The two constructors
 * set different subsets of these settings, and the collection properties are left for callers to
 * fill.
 */
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using Util.CustomClasses;
using Windows = System.Windows;

namespace Entity
{
    public partial class Field : ItemCombobox
    {
        public bool showTam { get; set; }
        public bool showAlinhamento { get; set; }
        public string typeAlinhamento { get; set; }
        public LayoutImpressao.GRUPO Grupo { get; set; }
        public TypeObjetos Objeto { get; set; }


        /// <summary>
        /// Defaults are both flags on, alignment code "E" and Grupo NONE; Objeto keeps its type's
        /// default value.
        /// </summary>
        public Field()
        {
            showTam = true;
            showAlinhamento = true;
            typeAlinhamento = "E";
            Grupo = LayoutImpressao.GRUPO.NONE;
        }

        /// <summary>
        /// Copies each argument into its property. Grupo is not assigned here, so it keeps the
        /// enum's zero value rather than the NONE set by the parameterless constructor.
        /// </summary>
        public Field(string text, string value, TypeObjetos objeto, bool tam = true, bool alinhamento = true,string typealinhamento = "E")
        {
            Text = text;
            Value = value;
            Objeto = objeto;
            showTam = tam;
            typeAlinhamento = typealinhamento;
            showAlinhamento = alinhamento;
            
        }

        /// <summary>
        /// Neither constructor assigns these collections. ObservableCollection raises change
        /// notifications when items are added or removed, so lists bound to them can update.
        /// </summary>
        public ObservableCollection<Field> cabFields { get; set; }
        public ObservableCollection<Field> prodCabFields { get; set; }
        public ObservableCollection<Field> prodFields { get; set; }
        public ObservableCollection<Field> rodFields { get; set; }
        
        public ObservableCollection<Field> trocaCabFields { get; set; }
        public ObservableCollection<Field> trocaFields { get; set; }        
        public ObservableCollection<Field> insumoCabFields { get; set; }
        public ObservableCollection<Field> insumoFields { get; set; }

        public ObservableCollection<Field> adicionaisCabFields { get; set; }
        public ObservableCollection<Field> adicionaisFields { get; set; }

        public ObservableCollection<Field> adicionaisInsumoCabFields { get; set; }
        public ObservableCollection<Field> adicionaisInsumoFields { get; set; }


        public ObservableCollection<Field> movFields { get; set; }
        public ObservableCollection<Field> recebiveisCabFields { get; set; }
        public ObservableCollection<Field> itensRecebiveisCabFields { get; set; }
        public ObservableCollection<Field> recebiveisFields { get; set; }
        public ObservableCollection<Field> recebiveisRodape { get; set; }
        public ObservableCollection<Field> canceladosCabFields { get; set; }
        public ObservableCollection<Field> canceladosFields { get; set; }

        public ObservableCollection<Field> sorteioFields { get; set; }
        /// <summary>
        /// Unlike the collections above, these two hold font entries rather than Field items.
        /// </summary>
        public ObservableCollection<FieldFontFamily> fontFamilies { get; set; }
        public ObservableCollection<FieldFontStyle> fontStyles { get; set; }

    }





}
