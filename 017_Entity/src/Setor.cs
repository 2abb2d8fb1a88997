/*
 * Describes a sector with a code, a name, an ordering string and a list of favourite products.
 * isSelected marks the sector in product categorisation grids, and the add and remove methods edit
 * the favourites list that the constructor creates.
 */
using System;
using System.Collections.Generic;
using Util.Extensions;

namespace Entity
{
    [Serializable]
    public class Setor
    {
        #region Propriedades

        #region Properties
        public Guid Ide { get; set; }
        public Int32 Codigo { get; set; }
        public String Nome { get; set; }
        public DateTime Data_Alteracao { get; set; }
        public String Ordem { get; set; }
        public Int32 Status { get; set; }
        public bool SaveWeb { get; set; }

        #endregion

        #endregion

        #region Construtor
        public Setor()
        {
            this.Ide = Guid.Empty;
            this.Codigo = 0;
            this.Nome = String.Empty;
            // Uses a fixed literal here, where other entities call Tool.getDefaultDateTime.
            this.Data_Alteracao = new DateTime(1900, 1, 1);
            this.Ordem = String.Empty;
            this.Lst_F_Produto = new List<Favorito_Produto>();
            // Status starts at 0 here, not at the Ativo value the other entities use.
            this.Status = 0;
            this.SaveWeb = false;
        }

        #endregion

        #region Método

        #region Add e Remove itens do FavoritoVM
        public void addLst_F_Produto(Favorito_Produto obj)
        {
            this.Lst_F_Produto.Add(obj);
        }

        /// <summary>
        /// An index of -1 clears the whole list, and a valid index removes one item. Anything below
        /// -1 or past the end is ignored without an error. Example: with 3 items, index 3 fails the
        /// Count - 1 check and nothing is removed.
        /// </summary>
        public void removeLst_F_Produto(int index)
        {
            if (index == -1)
            {
                this.Lst_F_Produto.Clear();
            }
            else if (index > -1)
            {
                if (!(index > this.Lst_F_Produto.Count - 1))
                {
                    this.Lst_F_Produto.RemoveAt(index);
                }
            }
        }
        #endregion
        #endregion

        #region Auxiliar

        #region FavoritoProduto
        /// <summary>
        /// FUNÇÃO: Usada para marcar quais setores estarão selecionados em categorização do Produto.
        /// UTILIZAÇÃO: UCProdutoCategorizacao.cs e WConfigProduto.cs usando a DataGrid
        /// </summary>
        public bool isSelected { get; set; }
        /// <summary>
        /// The constructor creates this list, so the add and remove methods can use it without a
        /// null check.
        /// </summary>
        public List<Favorito_Produto> Lst_F_Produto { get; set; }

        #endregion
        #endregion
    }
}
