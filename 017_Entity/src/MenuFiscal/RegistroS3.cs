/*
 * S3 record: one item line of a table account, with CNPJ, opening date, table number, product code
 * and description, quantity, unit, unit price and the decimal places for quantity and price.
 */
using System;
using Util.Extensions;

namespace Entity.MenuFiscal
{
    public class RegistroS3
    {
        public string Tipo => "S3";
        public string Cnpj { get; set; }
        public DateTime DataAbertura { get; set; }
        /// <summary>
        /// Here the table number is an int, while RegistroS2 keeps it as text.
        /// </summary>
        public int NumeroOuConta { get; set; }
        public string Codigo { get; set; }
        public string Descricao { get; set; }
        public decimal Qtde { get; set; }
        public string Unidade { get; set; }
        public decimal ValorUnitario { get; set; }
        public int CasaDecimalQtde { get; set; }
        public int CasaDecimalValor { get; set; }

        public RegistroS3()
        {
            this.Cnpj = this.Codigo = this.Descricao = this.Unidade = string.Empty;
            this.DataAbertura = Util.Tool.getDefaultDateTime();
            this.CasaDecimalQtde = this.CasaDecimalValor = 0;
            this.Qtde = this.ValorUnitario = 0.0m;
        }

        /// <summary>
        /// Reads the opening date and table number from movimento.Movimento_Mesa, and the rest from
        /// the item and its Produto.
        /// </summary>
        public static RegistroS3 toS3(Movimento movimento, Movimento_Produto movimentoProduto, string cnpjFilial)
        {
            RegistroS3 registro = new RegistroS3();

            registro.Cnpj = cnpjFilial;
            registro.DataAbertura = movimento.Movimento_Mesa.Data_Abertura;
            registro.NumeroOuConta = movimento.Movimento_Mesa.Mesa.Numero;
            registro.Codigo = movimentoProduto.getCodigo_PadraoFilial;
            // Without a grade id, the description is the product name alone. With a grade id, the
            // grade text is appended: name "Camiseta" and grade text "M/Azul" give "Camiseta -
            // M/Azul". The grade text comes from Produto.SelectedGrade, so that must be the item's
            // grade when this runs.
            registro.Descricao = movimentoProduto.ProdutoGrade__Ide.isEmpty() ? movimentoProduto.Produto.Nome : movimentoProduto.Produto.Nome + " - " + movimentoProduto.Produto.SelectedGrade.getNomeTamanhoAndCor;
            registro.Qtde = movimentoProduto.Qtde;
            registro.Unidade = movimentoProduto.Produto.Unidade.Codigo;
            registro.ValorUnitario = movimentoProduto.Valor_Unit;
            // The decimal places come from the product, so the quantity and price can be written
            // with the product's own precision.
            registro.CasaDecimalQtde = movimentoProduto.Produto.Qtde_Decimal;
            registro.CasaDecimalValor = movimentoProduto.Produto.Preco_Decimal;

            return registro;
        }
    }
}
