/*
 * Maps SqlDataReader rows to ProdutoEncarte entities and ProdutoEncarteViewModel objects in two
 * steps for each query shape. First a build method stores each column's ordinal in this object's
 * index fields and in those of the attached ProdutoDR, EncarteDR and ProdutoPrecoDR. Then the
 * matching fill method reads one row through those ordinals. The pairs are
 * buildIndexFromProdutoEncarte with fillFromProdutoEncarte, buildIndexForConsultaPdv with
 * fillJoinForConsultaPdv, buildIndexForHeaderEncarte with fillForHeaderEncarte, and
 * buildIndexForEncarte with fillForEncarte or fillFromEncarte. Every build method writes to the
 * same fields, so an instance holds only the layout of the reader it indexed last.
 */
using DALCore.Databases.SqlRecords;
using DALCore.DataRecords;
using Entity;
using Entity.Models.View.ProdutoViewModel;
using System.Linq.Expressions;
using System.Data.SqlClient;
using static Util.Extensions.SqlDataReaderExtension;

namespace DAL.DataRecords
{
    public class ProdutoEncarteDR : ProdutoEncarteCoreDR
    {
        /// <summary>
        /// These are never assigned in this class, so the caller must set them first. Otherwise
        /// buildIndexFromProdutoEncarte, buildIndexForEncarte and the fills that read product or
        /// price columns throw NullReferenceException. The ConsultaPdv and HeaderEncarte pairs do
        /// not touch them.
        /// </summary>
        public ProdutoDR ProdutoDR;
        public EncarteDR EncarteDR;
        public ProdutoPrecoDR ProdutoPrecoDR;
        public void buildIndexFromProdutoEncarte(SqlDataReader dr)
        {
            Ide = SqlFunction.getIndex(() => this.ProdutoDR.Ide, dr);
            Produto__Ide = SqlFunction.getIndex(() => Produto__Ide, dr);
            Encarte__Ide = SqlFunction.getIndex(() => Encarte__Ide, dr);
            PrecoEncarte = SqlFunction.getIndex(() => PrecoEncarte, dr);
            DataAlteracao = SqlFunction.getIndex(() => DataAlteracao, dr);
            this.EncarteDR.TabelaPreco__Ide = SqlFunction.getIndex(() => this.EncarteDR.TabelaPreco__Ide, dr);
            this.EncarteDR.DataInicial = SqlFunction.getIndex(() => this.EncarteDR.DataInicial, dr);
            this.EncarteDR.DataFinal = SqlFunction.getIndex(() => this.EncarteDR.DataFinal, dr);
            // This runs last, so its Ide ordinal replaces the one resolved at the top of this
            // method. It also adds the Status, ProdutoDR and ProdutoPrecoDR ordinals.
            buildIndexForEncarte(dr);
        }
        /// <summary>
        /// Call buildIndexFromProdutoEncarte on the same reader first. The result carries Ide,
        /// PrecoEncarte and the product codes and name, but leaves Status, Custo and Preco unset.
        /// </summary>
        public ProdutoEncarteViewModel fillFromProdutoEncarte(SqlDataReader dr)
        {
            ProdutoEncarteViewModel retorno = new ProdutoEncarteViewModel();
            retorno.Ide = dr.toGuid(this.Ide);
            retorno.PrecoEncarte = dr.toDecimal(this.PrecoEncarte);
            retorno.Produto__Ide = dr.toGuid(this.ProdutoDR.Ide);
            retorno.Codigo = dr.toString(this.ProdutoDR.Codigo);
            retorno.CodigoOrdenacao = dr.toString(this.ProdutoDR.Codigo_Ordenacao);
            retorno.CodigoFabricante1 = dr.toString(this.ProdutoDR.Codigo_Fabricante1);
            retorno.CodigoFabricante1Ordenacao = dr.toString(this.ProdutoDR.Codigo_Fabricante1_Ordenacao);
            retorno.CodigoFabricante2 = dr.toString(this.ProdutoDR.Codigo_Fabricante2);
            retorno.CodigoFabricante2Ordenacao = dr.toString(this.ProdutoDR.Codigo_Fabricante2_Ordenacao);
            retorno.CodigoEan = dr.toString(this.ProdutoDR.Codigo_EAN);
            retorno.CodigoEanOrdenacao = dr.toString(this.ProdutoDR.Codigo_EAN_Ordenacao);
            retorno.Nome = dr.toString(this.ProdutoDR.Nome);
            return retorno;
        }
        /// <summary>
        /// Expects buildIndexForConsultaPdv to have run.
        /// </summary>
        public ProdutoEncarte fillJoinForConsultaPdv(SqlDataReader dr)
        {
            ProdutoEncarte retorno = new ProdutoEncarte();
            retorno.Status = dr.toInt(this.Status);
            retorno.Ide = dr.toGuid(this.Ide);
            retorno.Produto__Ide = dr.toGuid(this.Produto__Ide);
            retorno.Encarte__Ide = dr.toGuid(this.Encarte__Ide);
            retorno.PrecoEncarte = dr.toDecimal(this.PrecoEncarte);
            retorno.DataAlteracao = dr.toDateTime(this.DataAlteracao);
            retorno.SaveWeb = dr.toBool(this.SaveWeb);
            return retorno;
        }
        /// <summary>
        /// Resolves exactly the seven ordinals that fillJoinForConsultaPdv reads. Any property
        /// added to that fill needs a matching line here, or the fill reads with whatever ordinal
        /// the field last held.
        /// </summary>
        public void buildIndexForConsultaPdv(SqlDataReader dr)
        {
            Ide = SqlFunction.getIndex(() => Ide, dr);
            Produto__Ide = SqlFunction.getIndex(() => Produto__Ide, dr);
            Encarte__Ide = SqlFunction.getIndex(() => Encarte__Ide, dr);
            PrecoEncarte = SqlFunction.getIndex(() => PrecoEncarte, dr);
            DataAlteracao = SqlFunction.getIndex(() => DataAlteracao, dr);
            Status = SqlFunction.getIndex(() => Status, dr);
            SaveWeb = SqlFunction.getIndex(() => SaveWeb, dr);
        }
        /// <summary>
        /// Resolves the ordinals that fillForHeaderEncarte reads, including Ide.
        /// </summary>
        public void buildIndexForHeaderEncarte(SqlDataReader dr)
        {
            Ide = SqlFunction.getIndex(() => Ide, dr);
            Produto__Ide = SqlFunction.getIndex(() => Produto__Ide, dr);
            Encarte__Ide = SqlFunction.getIndex(() => Encarte__Ide, dr);
            PrecoEncarte = SqlFunction.getIndex(() => PrecoEncarte, dr);
            DataAlteracao = SqlFunction.getIndex(() => DataAlteracao, dr);
            Status = SqlFunction.getIndex(() => Status, dr);
        }
        /// <summary>
        /// Reads the same columns as fillJoinForConsultaPdv except SaveWeb. Because of that, it
        /// also works after buildIndexForConsultaPdv, whose columns are a superset.
        /// </summary>
        public ProdutoEncarte fillForHeaderEncarte(SqlDataReader dr)
        {
            ProdutoEncarte retorno = new ProdutoEncarte();
            retorno.Ide = dr.toGuid(this.Ide);
            retorno.Produto__Ide = dr.toGuid(this.Produto__Ide);
            retorno.Encarte__Ide = dr.toGuid(this.Encarte__Ide);
            retorno.PrecoEncarte = dr.toDecimal(this.PrecoEncarte);
            retorno.DataAlteracao = dr.toDateTime(this.DataAlteracao);
            retorno.Status = dr.toInt(this.Status);
            return retorno;
        }
        /// <summary>
        /// Leaves Produto__Ide, Encarte__Ide and DataAlteracao untouched. A fill that reads those
        /// after only this call uses ordinals from an earlier build.
        /// </summary>
        public void buildIndexForEncarte(SqlDataReader dr)
        {
            Ide = SqlFunction.getIndex(() => Ide, dr);
            Status = SqlFunction.getIndex(() => Status, dr);
            PrecoEncarte = SqlFunction.getIndex(() => PrecoEncarte, dr);
            this.ProdutoDR.Ide = SqlFunction.getIndex(() => this.ProdutoDR.Ide, dr);
            this.ProdutoDR.Codigo = SqlFunction.getIndex(() => this.ProdutoDR.Codigo, dr);
            this.ProdutoDR.Codigo_Ordenacao = SqlFunction.getIndex(() => this.ProdutoDR.Codigo_Ordenacao, dr);
            this.ProdutoDR.Codigo_Fabricante1 = SqlFunction.getIndex(() => this.ProdutoDR.Codigo_Fabricante1, dr);
            this.ProdutoDR.Codigo_Fabricante1_Ordenacao = SqlFunction.getIndex(() => this.ProdutoDR.Codigo_Fabricante1_Ordenacao, dr);
            this.ProdutoDR.Codigo_Fabricante2 = SqlFunction.getIndex(() => this.ProdutoDR.Codigo_Fabricante2, dr);
            this.ProdutoDR.Codigo_Fabricante2_Ordenacao = SqlFunction.getIndex(() => this.ProdutoDR.Codigo_Fabricante2_Ordenacao, dr);
            this.ProdutoDR.Codigo_EAN = SqlFunction.getIndex(() => this.ProdutoDR.Codigo_EAN, dr);
            this.ProdutoDR.Codigo_EAN_Ordenacao = SqlFunction.getIndex(() => this.ProdutoDR.Codigo_EAN_Ordenacao, dr);
            this.ProdutoDR.Nome = SqlFunction.getIndex(() => this.ProdutoDR.Nome, dr);
            this.ProdutoDR.Custo1 = SqlFunction.getIndex(() => this.ProdutoDR.Custo1, dr);
            this.ProdutoPrecoDR.Preco = SqlFunction.getIndex(() => this.ProdutoPrecoDR.Preco, dr);
        }
        /// <summary>
        /// Builds the whole view model through fillForEncarte, then sets Ide and Status again from
        /// the same ordinals, so the values match fillForEncarte's.
        /// </summary>
        public ProdutoEncarteViewModel fillFromEncarte(SqlDataReader dr)
        {
            ProdutoEncarteViewModel retorno = fillForEncarte(dr);
            retorno.Ide = dr.toGuid(Ide);
            retorno.Status = dr.toInt(Status);
            return retorno;
        }
        /// <summary>
        /// Call buildIndexForEncarte first. Unlike fillFromProdutoEncarte, this also fills Status,
        /// Custo from ProdutoDR.Custo1 and Preco from ProdutoPrecoDR.Preco.
        /// </summary>
        public ProdutoEncarteViewModel fillForEncarte(SqlDataReader dr) => new ProdutoEncarteViewModel
        {
            Ide = dr.toGuid(Ide),
            Status = dr.toInt(Status),
            PrecoEncarte = dr.toDecimal(PrecoEncarte),
            Produto__Ide = dr.toGuid(this.ProdutoDR.Ide),
            Codigo = dr.toString(this.ProdutoDR.Codigo),
            CodigoOrdenacao = dr.toString(this.ProdutoDR.Codigo_Ordenacao),
            CodigoFabricante1 = dr.toString(this.ProdutoDR.Codigo_Fabricante1),
            CodigoFabricante1Ordenacao = dr.toString(this.ProdutoDR.Codigo_Fabricante1_Ordenacao),
            CodigoFabricante2 = dr.toString(this.ProdutoDR.Codigo_Fabricante2),
            CodigoFabricante2Ordenacao = dr.toString(this.ProdutoDR.Codigo_Fabricante2_Ordenacao),
            CodigoEan = dr.toString(this.ProdutoDR.Codigo_EAN),
            CodigoEanOrdenacao = dr.toString(this.ProdutoDR.Codigo_EAN_Ordenacao),
            Nome = dr.toString(this.ProdutoDR.Nome),
            Custo = dr.toDecimal(this.ProdutoDR.Custo1),
            Preco = dr.toDecimal(this.ProdutoPrecoDR.Preco)
        };
    }
}
