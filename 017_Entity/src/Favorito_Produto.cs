/*
 * Holds a favourite-product entry that links a product to a sector with an order number, plus a
 * status, a change date and a web-save flag. The constructor builds empty Setor and Produto
 * objects so that the pass-through properties have an object to read and write.
 */
using System;
using Newtonsoft.Json;
using Util;
using Util.Enumerators;
using Util.Extensions;

namespace Entity
{
    [Serializable]
    public class Favorito_Produto
    {
        #region Construtor
        public Favorito_Produto()
        {
            this.Ide = Guid.Empty;
            this.Setor__Ide = Guid.Empty;
            this.Setor = new Setor();
            this.Ordem = 0;
            this.Produto = new Produto();
            this.DataAlteracao = Tool.getDefaultDateTime();
            this.Status = Registro.Status.ATIVO.toInt();
            this.SaveWeb = false;
        }
        #endregion

        #region Properties
        public Guid Ide { get; set; }
        /// <summary>
        /// The getter reads Setor.Ide directly, while the setter first creates a Setor when it is
        /// null and then writes the id into it.
        /// </summary>
        public Guid Setor__Ide  { get { return this.Setor.Ide; } set { if(this.Setor == null) this.Setor = new Setor(); this.Setor.Ide = value; } }
        public Setor Setor  { get; set; }
        public int Ordem { get; set; }
        public Produto Produto  { get; set; }
        public string Produto__Codigo  { get { return this.Produto.Codigo; } set { if (this.Produto == null) this.Produto = new Produto(); this.Produto.Codigo = value; } }
        public Guid Produto__Ide { get => this.Produto.Ide;  set => this.Produto.Ide = value; }
        public DateTime DataAlteracao { get; set; }
        public int Status { get; set; }
        public bool SaveWeb { get; set; }
        #endregion
    }
}
