/*
 * Holds one opening-hours entry for a branch: an opening and closing time, plus days of the week
 * and modules kept as integer masks. Each mask has two views, the int property used for storage
 * and an ObservableCollection of its parts. Setting the int rebuilds the collection through
 * decomposeBitwise, and reading the int sums the collection back.
 */
using System;
using Util;
using Util.Extensions;
using Entity.Enumerators;
using System.Collections.ObjectModel;
using System.Linq;

namespace Entity
{
    [Serializable]
    public class HorarioFuncionamento
    {
        #region Basic
        public Guid Ide { get; set; }
        public int Id { get; set; }
        /// <summary>
        /// Private, so outside code reaches the branch only through Filial__Codigo; the constructor
        /// creates it so that forwarder does not start from null.
        /// </summary>
        Filial Filial { get; set; }
        public int Filial__Codigo
        {
            get { return this.Filial.Codigo; }
            set { this.Filial.Codigo = value; }
        }

        #region DiaSemana
        /// <summary>
        /// Sum adds entries as they are, so a collection holding 1 and 4 reads as 5; the sum equals
        /// the original mask only while each entry is a distinct bit.
        /// </summary>
        public int DiaSemana
        {
            get { return DiaSemanaSelecionado.Sum(); }
            set { DiaSemanaSelecionado = new ObservableCollection<int>(value.decomposeBitwise()); }
        }
        #endregion /DiaSemana


        public DateTime HorarioAbertura { get; set; }
        public DateTime HorarioFechamento { get; set; }

        #region Modulo

        public int Modulo
        {
            get { return ModuloSelecionado.Sum(); }
            set { ModuloSelecionado = new ObservableCollection<int>(value.decomposeBitwise()); }
        }
        #endregion /Modulo

        public int Status { get; set; }
        public DateTime DataAlteracao { get; set; }
        #endregion /Basic

        public HorarioFuncionamento()
        {
            this.Ide = Guid.Empty;
            this.Id = 0;
            this.HorarioAbertura = Tool.getDefaultDateTime();
            this.HorarioFechamento = Tool.getDefaultDateTime();
            this.Status = 0;
            this.DataAlteracao = Tool.getDefaultDateTime();

            this.Filial = new Entity.Filial();
            this.DiaSemanaSelecionado = new ObservableCollection<int>();
            this.ModuloSelecionado = new ObservableCollection<int>();
        }

        #region Selecionados
        public ObservableCollection<int> DiaSemanaSelecionado { get; set; }
        public ObservableCollection<int> ModuloSelecionado { get; set; }
        #endregion /Selecionados
    }
}
