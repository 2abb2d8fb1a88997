/*
 * Maps rows of SQL result sets about product delivery entries into view models, through four pairs
 * of methods. A buildIndexFor method runs first against a reader. It asks SqlFunction.getIndex for
 * the column position of each field it needs and stores that position in this record's own fields
 * and in the nested records under MovimentoDR. The matching fillFor method then runs per row,
 * passing those stored positions to the reader's conversion extensions. Every pair shares the same
 * position fields, so any build call overwrites what an earlier one stored, and a fill must follow
 * its own build on the same result set.
 */
using System.Data.SqlClient;

using Entity.Models;
using DALCore;
using DALCore.DataRecords;
using DALCore.Databases.SqlRecords;
using Entity.Models.View.MovimentoProdutoEntregaViewModels;
using Util.Extensions;
using Util;
using Entity.Models.View.MovimentoProdutoViewModels;

namespace DAL.DataRecords
{
    /// <summary>
    /// Extends the core record with query-specific column maps; fields used unqualified here, such
    /// as Ide, Qtde and DataEntrega, come from MovimentoProdutoEntregaCoreDR and hold column
    /// positions.
    /// </summary>
    public class MovimentoProdutoEntregaDR : MovimentoProdutoEntregaCoreDR
    {

        /// <summary>
        /// Holds nested records for the movement header, its customer and its product line, and
        /// every method here walks through it. Nothing in this class creates it, so it and the
        /// nested records a method touches must already be set before that method runs, or the
        /// assignment throws.
        /// </summary>
        public MovimentoDR MovimentoDR;


        /// <summary>
        /// Looks up six columns for a product's scheduled-delivery detail: the movement's branch,
        /// date and sequence, the customer name, the delivery date and the final balance quantity.
        /// </summary>
        public void buildIndexForDetalheProduto(SqlDataReader dr)
        {
            this.MovimentoDR.Filial__Codigo = SqlFunction.getIndex(() => MovimentoDR.Filial__Codigo, dr);
            this.MovimentoDR.Data = SqlFunction.getIndex(() => MovimentoDR.Data, dr);
            this.MovimentoDR.Sequencia = SqlFunction.getIndex(() => MovimentoDR.Sequencia, dr);
            this.MovimentoDR.Cli_ForDR.Nome = SqlFunction.getIndex(() => MovimentoDR.Cli_ForDR.Nome, dr);
            DataEntrega = SqlFunction.getIndex(() => DataEntrega, dr);
            QtdeSaldoFinal = SqlFunction.getIndex(() => QtdeSaldoFinal, dr);
            
        }

        /// <summary>
        /// Builds one detail row from the current reader row, using the positions stored by
        /// buildIndexForDetalheProduto; the movement date is placed in DataVenda.
        /// </summary>
        public DetalheProdutoEntregaProgramadaViewModel fillForDetalheProduto(SqlDataReader dr)
        {
            var result = new DetalheProdutoEntregaProgramadaViewModel();

            result.Filial__Codigo = dr.toInt(MovimentoDR.Filial__Codigo);
            result.DataVenda = dr.toDateTime(MovimentoDR.Data);
            result.Sequencia = dr.toInt(MovimentoDR.Sequencia);
            result.Cliente__Nome = dr.toString(MovimentoDR.Cli_ForDR.Nome);
            result.DataEntrega = dr.toDateTime(DataEntrega);
            result.QtdeSaldoFinal = dr.toDecimal(QtdeSaldoFinal);

            return result;

        }

        /// <summary>
        /// Looks up the widest column set, for delivery administration: the entry's own fields, the
        /// product codes, name, weights and decimal setting, the grid id with color and size codes
        /// and names, the movement's date, branch, sequence and effective date, and the customer's
        /// code, name, id, city and district.
        /// </summary>
        public void buildIndexForAdminEntregas(SqlDataReader dr)
        {
            Ide = SqlFunction.getIndex(() => Ide, dr);
            this.MovimentoDR.Movimento_ProdutoDR.ProdutoDR.Ide = SqlFunction.getIndex(() => MovimentoDR.Movimento_ProdutoDR.ProdutoDR.Ide, dr);
            this.MovimentoDR.Movimento_ProdutoDR.ProdutoDR.Codigo = SqlFunction.getIndex(() => MovimentoDR.Movimento_ProdutoDR.ProdutoDR.Codigo, dr);
            this.MovimentoDR.Movimento_ProdutoDR.ProdutoDR.Codigo_Fabricante1 = SqlFunction.getIndex(() => MovimentoDR.Movimento_ProdutoDR.ProdutoDR.Codigo_Fabricante1, dr);
            this.MovimentoDR.Movimento_ProdutoDR.ProdutoDR.Codigo_Fabricante2 = SqlFunction.getIndex(() => MovimentoDR.Movimento_ProdutoDR.ProdutoDR.Codigo_Fabricante2, dr);
            this.MovimentoDR.Movimento_ProdutoDR.ProdutoDR.Codigo_EAN = SqlFunction.getIndex(() => MovimentoDR.Movimento_ProdutoDR.ProdutoDR.Codigo_EAN, dr);
            this.MovimentoDR.Movimento_ProdutoDR.ProdutoDR.Nome = SqlFunction.getIndex(() => MovimentoDR.Movimento_ProdutoDR.ProdutoDR.Nome, dr);
            this.MovimentoDR.Movimento_ProdutoDR.ProdutoDR.Peso_Liquido = SqlFunction.getIndex(() => MovimentoDR.Movimento_ProdutoDR.ProdutoDR.Peso_Liquido, dr);
            this.MovimentoDR.Movimento_ProdutoDR.ProdutoDR.Peso_Bruto = SqlFunction.getIndex(() => MovimentoDR.Movimento_ProdutoDR.ProdutoDR.Peso_Bruto, dr);
            this.MovimentoDR.Movimento_ProdutoDR.ProdutoDR.Qtde_Decimal = SqlFunction.getIndex(() => MovimentoDR.Movimento_ProdutoDR.ProdutoDR.Qtde_Decimal, dr);
            this.MovimentoDR.Movimento_ProdutoDR.ProdutoGrade__Ide = SqlFunction.getIndex(() => MovimentoDR.Movimento_ProdutoDR.ProdutoGrade__Ide, dr);
            this.MovimentoDR.Movimento_ProdutoDR.ProdutoGradeDR.CorDR.Codigo = SqlFunction.getIndex(() => MovimentoDR.Movimento_ProdutoDR.ProdutoGradeDR.CorDR.Codigo, dr);
            this.MovimentoDR.Movimento_ProdutoDR.ProdutoGradeDR.CorDR.Nome = SqlFunction.getIndex(() => MovimentoDR.Movimento_ProdutoDR.ProdutoGradeDR.CorDR.Nome, dr);
            this.MovimentoDR.Movimento_ProdutoDR.ProdutoGradeDR.TamanhoDR.Codigo = SqlFunction.getIndex(() => MovimentoDR.Movimento_ProdutoDR.ProdutoGradeDR.TamanhoDR.Codigo, dr);
            this.MovimentoDR.Movimento_ProdutoDR.ProdutoGradeDR.TamanhoDR.Nome = SqlFunction.getIndex(() => MovimentoDR.Movimento_ProdutoDR.ProdutoGradeDR.TamanhoDR.Nome, dr);
            this.MovimentoDR.Data = SqlFunction.getIndex(() => MovimentoDR.Data, dr);
            this.MovimentoDR.Filial__Codigo = SqlFunction.getIndex(() => MovimentoDR.Filial__Codigo, dr);
            this.MovimentoDR.Sequencia = SqlFunction.getIndex(() => MovimentoDR.Sequencia, dr);
            this.MovimentoDR.Efetivado_Data = SqlFunction.getIndex(() => MovimentoDR.Efetivado_Data, dr);
            this.MovimentoDR.Cli_ForDR.Codigo = SqlFunction.getIndex(() => MovimentoDR.Cli_ForDR.Codigo, dr);
            this.MovimentoDR.Cli_ForDR.Nome = SqlFunction.getIndex(() => MovimentoDR.Cli_ForDR.Nome, dr);
            this.MovimentoDR.Cli_For__Ide = SqlFunction.getIndex(() => MovimentoDR.Cli_For__Ide, dr);
            MovimentoProduto__Ide = SqlFunction.getIndex(() => MovimentoProduto__Ide, dr);
            Movimento__Ide = SqlFunction.getIndex(() => Movimento__Ide, dr);
            DataEntrega = SqlFunction.getIndex(() => DataEntrega, dr);
            TipoEntrega = SqlFunction.getIndex(() => TipoEntrega, dr);
            Localizacao = SqlFunction.getIndex(() => Localizacao, dr);
            AlteradoManual = SqlFunction.getIndex(() => AlteradoManual, dr);
            Obs = SqlFunction.getIndex(() => Obs, dr);
            Qtde = SqlFunction.getIndex(() => Qtde, dr);
            QtdeEntregue = SqlFunction.getIndex(() => QtdeEntregue, dr);
            QtdePendenteReservar = SqlFunction.getIndex(() => QtdePendenteReservar, dr);
            QtdeSaldoFinal = SqlFunction.getIndex(() => QtdeSaldoFinal, dr);

            Movimento__Ide = SqlFunction.getIndex(() => Movimento__Ide, dr);
            MovimentoProduto__Ide = SqlFunction.getIndex(() => MovimentoProduto__Ide, dr);

            // Customer city and district are stored on Cli_ForDR and read back by
            // fillForAdminEntregas into the flat Cidade and Bairro fields.
            this.MovimentoDR.Cli_ForDR.Cidade = SqlFunction.getIndex(() => MovimentoDR.Cli_ForDR.Cidade, dr);
            this.MovimentoDR.Cli_ForDR.Bairro = SqlFunction.getIndex(() => MovimentoDR.Cli_ForDR.Bairro, dr);


        }

        /// <summary>
        /// Turns the current row into an administration view model, using the positions from
        /// buildIndexForAdminEntregas. Product fields are written into result.Produto, so a newly
        /// created view model must already hold that nested object.
        /// </summary>
        public AdministrarEntregaProgramadaViewModel fillForAdminEntregas(SqlDataReader dr)
        {
            var result = new AdministrarEntregaProgramadaViewModel();

            result.Ide = dr.toGuid(Ide);
            // Product id and grid id are read as Guids through positions stored on the product
            // records under MovimentoDR, not on this record.
            result.Produto.Ide = dr.toGuid(MovimentoDR.Movimento_ProdutoDR.ProdutoDR.Ide);
            result.Produto.Codigo = dr.toString(this.MovimentoDR.Movimento_ProdutoDR.ProdutoDR.Codigo);
            result.Produto.CodigoFabricante1 = dr.toString(this.MovimentoDR.Movimento_ProdutoDR.ProdutoDR.Codigo_Fabricante1);
            result.Produto.CodigoFabricante2 = dr.toString(this.MovimentoDR.Movimento_ProdutoDR.ProdutoDR.Codigo_Fabricante2);
            result.Produto.CodigoEan = dr.toString(this.MovimentoDR.Movimento_ProdutoDR.ProdutoDR.Codigo_EAN);
            result.Produto.Nome = dr.toString(this.MovimentoDR.Movimento_ProdutoDR.ProdutoDR.Nome);
            result.Produto.ProdutoGrade__Ide = dr.toGuid(MovimentoDR.Movimento_ProdutoDR.ProdutoGrade__Ide);
            result.Produto.CodigoCor = dr.toInt(this.MovimentoDR.Movimento_ProdutoDR.ProdutoGradeDR.CorDR.Codigo);
            result.Produto.NomeCor = dr.toString(this.MovimentoDR.Movimento_ProdutoDR.ProdutoGradeDR.CorDR.Nome);
            result.Produto.CodigoTamanho = dr.toInt(this.MovimentoDR.Movimento_ProdutoDR.ProdutoGradeDR.TamanhoDR.Codigo);
            result.Produto.NomeTamanho = dr.toString(this.MovimentoDR.Movimento_ProdutoDR.ProdutoGradeDR.TamanhoDR.Nome);
            result.PesoLiquido = dr.toDecimal(this.MovimentoDR.Movimento_ProdutoDR.ProdutoDR.Peso_Liquido);
            result.PesoBruto = dr.toDecimal(this.MovimentoDR.Movimento_ProdutoDR.ProdutoDR.Peso_Bruto);
            // The product's decimal setting is read as an int, unlike the weights just above,
            // which are read as decimals.
            result.QtdeDecimal = dr.toInt(this.MovimentoDR.Movimento_ProdutoDR.ProdutoDR.Qtde_Decimal);
            result.DataEntrega = dr.toDateTime(DataEntrega);
            result.Qtde = dr.toDecimal(Qtde);
            result.QtdeEntregue = dr.toDecimal(QtdeEntregue);
            result.QtdePendenteReservar = dr.toDecimal(QtdePendenteReservar);
            result.QtdeSaldoFinal = dr.toDecimal(QtdeSaldoFinal);
            result.TipoEntrega = dr.toInt(TipoEntrega);
            result.Localizacao = dr.toString(Localizacao);
            result.Obs = dr.toString(Obs);
            result.AlteradoManual = dr.toBool(AlteradoManual);
            // The effective date comes from the movement header, not from the delivery entry
            // itself.
            result.EfetivadoData = dr.toDateTime(this.MovimentoDR.Efetivado_Data);
            result.Filial = dr.toInt(this.MovimentoDR.Filial__Codigo);
            result.Sequencia = dr.toInt(this.MovimentoDR.Sequencia);
            // The customer code is read as a long, while the branch and sequence above are read as
            // int.
            result.Cliente__Codigo = dr.toLong(this.MovimentoDR.Cli_ForDR.Codigo);
            result.Cliente__Nome = dr.toString(this.MovimentoDR.Cli_ForDR.Nome);
            result.Cliente__Ide = dr.toGuid(this.MovimentoDR.Cli_For__Ide);

            result.MovimentoProduto__Ide = dr.toGuid(MovimentoProduto__Ide);
            result.Movimento__Ide = dr.toGuid(Movimento__Ide);

            result.Cidade = dr.toString(this.MovimentoDR.Cli_ForDR.Cidade);
            result.Bairro = dr.toString(this.MovimentoDR.Cli_ForDR.Bairro);

            return result;

        }

        /// <summary>
        /// Maps only two columns, the entry id and its final balance quantity.
        /// </summary>
        public void buildIndexForCalculoSaldoFinal(SqlDataReader dr)
        {
            Ide = SqlFunction.getIndex(() => Ide, dr);
            QtdeSaldoFinal = SqlFunction.getIndex(() => QtdeSaldoFinal, dr);
            
        }

        /// <summary>
        /// Pairs each entry id with its final balance for one row, using the two positions stored
        /// by buildIndexForCalculoSaldoFinal.
        /// </summary>
        public MovimentoProdutoEntregaSaldoFinalViewModel fillForCalculoSaldoFinal(SqlDataReader dr)
        {
            var result = new MovimentoProdutoEntregaSaldoFinalViewModel();

            result.Ide = dr.toGuid(Ide);
            result.QtdeSaldoFinal = dr.toDecimal(QtdeSaldoFinal);
            
            return result;

        }

        /// <summary>
        /// Looks up the columns for deliveries still pending against an incoming movement. Product
        /// and grid ids are taken from this record's own fields, not from the product records under
        /// MovimentoDR that the administration map uses.
        /// </summary>
        public void buildIndexForEntregaPendenteMovimentoEntrada(SqlDataReader dr)
        {
            Ide = SqlFunction.getIndex(() => Ide, dr);

            ProdutoGrade__Ide = SqlFunction.getIndex(() => ProdutoGrade__Ide, dr);
            Produto__Ide = SqlFunction.getIndex(() => Produto__Ide, dr);
            MovimentoDR.Sequencia = SqlFunction.getIndex(() => MovimentoDR.Sequencia, dr);
            MovimentoDR.Data = SqlFunction.getIndex(() => MovimentoDR.Data, dr);
            QtdePendenteReservar = SqlFunction.getIndex(() => QtdePendenteReservar, dr);
            Qtde = SqlFunction.getIndex(() => Qtde, dr);
            QtdeSaldoFinal = SqlFunction.getIndex(() => QtdeSaldoFinal, dr);
            DataEntrega = SqlFunction.getIndex(() => DataEntrega, dr);
            TipoEntrega = SqlFunction.getIndex(() => TipoEntrega, dr);
            Localizacao = SqlFunction.getIndex(() => Localizacao, dr);
            Obs = SqlFunction.getIndex(() => Obs, dr);
            this.MovimentoDR.Cli_ForDR.Codigo = SqlFunction.getIndex(() => MovimentoDR.Cli_ForDR.Codigo, dr);
            this.MovimentoDR.Cli_ForDR.Nome = SqlFunction.getIndex(() => MovimentoDR.Cli_ForDR.Nome, dr);
            this.MovimentoDR.Cli_For__Ide = SqlFunction.getIndex(() => MovimentoDR.Cli_For__Ide, dr);
            
        }

        /// <summary>
        /// Fills a pending-item view model from the current row; sequence, movement date and
        /// customer fields are read through MovimentoDR positions, and the rest through this
        /// record's own.
        /// </summary>
        public ItensPendentesEntregaOperacaoEntradaViewModel fillForEntregaPendenteMovimentoEntrada(SqlDataReader dr)
        {
            var result = new ItensPendentesEntregaOperacaoEntradaViewModel();

            result.Ide = dr.toGuid(Ide);
            result.Produto__Ide = dr.toGuid(Produto__Ide);
            result.ProdutoGrade__Ide = dr.toGuid(ProdutoGrade__Ide);
            result.Sequencia = dr.toInt(MovimentoDR.Sequencia);
            result.Movimento__Data = dr.toDateTime(MovimentoDR.Data);
            result.QtdePendenteReservar = dr.toDecimal(QtdePendenteReservar);
            result.Qtde = dr.toDecimal(Qtde);
            result.QtdeSaldoFinal = dr.toDecimal(QtdeSaldoFinal);
            result.DataEntrega = dr.toDateTime(DataEntrega);
            result.TipoEntrega = dr.toInt(TipoEntrega);
            result.Localizacao = dr.toString(Localizacao);
            result.Obs = dr.toString(Obs);
            result.Cliente__Codigo = dr.toLong(MovimentoDR.Cli_ForDR.Codigo);
            result.Cliente__Nome = dr.toString(MovimentoDR.Cli_ForDR.Nome);
            result.Cliente__Ide = dr.toGuid(MovimentoDR.Cli_For__Ide);
            

            return result;

        }

    }
}
