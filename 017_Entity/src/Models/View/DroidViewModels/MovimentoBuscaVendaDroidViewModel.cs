/*
 * Summarizes a sale for the Droid sale search. It holds the movement data, customer, status flags
 * and the fiscal document details under Nfce or Cfe. The parameterless constructor creates empty
 * objects for both. The Movimento_NFe constructor fills only the one that matches the document.
 */
using Entity.Enumerators;
using System;
using Util.Extensions;

namespace Entity.Models.View.DroidViewModels
{
    public class MovimentoBuscaVendaDroidViewModel
    {
        #region Propriedades dos Movimentos
        public Guid Ide { get; set; }
        public DateTime Data { get; set; }
        public int Sequencia { get; set; }
        public decimal TotalFinal { get; set; }
        #endregion

        #region Propriedades dos Clientes
        public Guid IdeCliente { get; set; }
        public string NomeCliente { get; set; }
        #endregion

        #region Propriedades do Status
        public bool Efetivado { get; set; }
        public bool Desefetivado { get; set; }

        public MovimentoNfeBuscaVendaDroidViewModel Nfce { get; set; }
        public MovimentoNfeBuscaVendaDroidViewModel Cfe { get; set; }
        #endregion

        /// <summary>
        /// Both document slots get empty instances, so reading Nfce.CorSituacao or Cfe.CorSituacao
        /// does not throw.
        /// </summary>
        public MovimentoBuscaVendaDroidViewModel()
        {
            Nfce = new MovimentoNfeBuscaVendaDroidViewModel();
            Cfe = new MovimentoNfeBuscaVendaDroidViewModel();
        }

        /// <summary>
        /// Copies only the document data. Ide, Data, Sequencia, TotalFinal, customer and status
        /// fields stay at their defaults for the caller to set, and the document slot not chosen
        /// stays null.
        /// </summary>
        public MovimentoBuscaVendaDroidViewModel(Movimento_NFe dados_NFe)
        {
            // isNfce picks the slot: a document for which it returns false goes into Cfe. A null
            // dados_NFe throws here.
            if (dados_NFe.isNfce())
                Nfce = new MovimentoNfeBuscaVendaDroidViewModel(dados_NFe);
            else
                Cfe = new MovimentoNfeBuscaVendaDroidViewModel(dados_NFe);
        }
    }
}
