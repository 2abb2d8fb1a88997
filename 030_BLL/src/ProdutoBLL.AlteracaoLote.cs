/*
 * Applies one field change to many products at once with a single parameterized UPDATE run through
 * ProdutoDAL. The caller names the field with CamposForAlteracaoLoteEnumerator and passes the new
 * value as an object whose runtime type depends on that field. The method first calls
 * isValidUpdateCampos, then builds a WHERE clause that limits the update to the given product
 * identifiers and skips inactive rows. It then chooses a SET list and matching parameters for the
 * chosen field, and appends the last-change timestamp. The update runs only when the field is not
 * NONE.
 */
using DAL;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using Entity.Enumerators.ProdutoEnumerators;
using Util.Extensions;

namespace BLL
{
    public partial class ProdutoBLL
    {
        /// <summary>
        /// The type newCampo must have depends on campo: Classe, Subclasse, Grupo, Familia, Marca,
        /// Area_Impressao, Classificacao_Mercadologica, ClasseImposto, UnidadeMedida or Cest for
        /// the lookup fields; Produto for FRACIONADO and SINC_WEB; List&lt;int&gt; for FILIAL; and
        /// a value convertible by toBoolObject or toInt for the flags and codes. A value of the
        /// wrong type fails at the cast inside its branch.
        /// </summary>
        private static void updateCamposEmLote(CamposForAlteracaoLoteEnumerator campo, List<Produto> produtos, object newCampo)
        {
            // This is called before the DAL object exists, so any exception it raises stops the
            // batch before any SQL is assembled.
            isValidUpdateCampos(campo, newCampo);
            ProdutoDAL db = new ProdutoDAL();

            // The clause reads Ide IN (the product identifiers) AND Status <> @Status. Because the
            // Status parameter below is bound to INATIVO, a product whose id is in the list but
            // whose status is inactive is not touched.
            db.where = SqlFilter.inForGuidOnlyField(() => db.tbl.Ide, produtos.Select(i => i.Ide).ToList()) + @" AND
                          " + SqlFilter.notEqualOnlyField(() => db.tbl.Status) + "";

            // The parameter list starts with only the Status value used by the WHERE clause. Each
            // branch appends parameters whose names come from SqlFilter.get on the same column
            // passed to equalOnlyField, so every placeholder in field or where has a matching
            // parameter.
            db.param = new List<SqlParameter>() {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status),  SqlDbType.Int, Util.Enumerators.Registro.Status.INATIVO.toInt())
            };

            // Each branch replaces db.field with the SET assignments for its field and appends
            // their parameters. Hierarchy fields write both the numeric code and the Ide so the
            // two columns stay consistent.
            if (campo.Equals(CamposForAlteracaoLoteEnumerator.CLASSE)) {

                      db.field = SqlFilter.equalOnlyField(() => db.tbl.Classe) + @",
                              " + SqlFilter.equalOnlyField(() => db.tbl.Classe__Ide);

                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Classe), SqlDbType.Int, ((Classe)newCampo).Codigo));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Classe__Ide), SqlDbType.UniqueIdentifier, ((Classe)newCampo).Ide));

            } else if (campo.Equals(CamposForAlteracaoLoteEnumerator.SUBCLASSE)) {

                      db.field = SqlFilter.equalOnlyField(() => db.tbl.Subclasse) + @",
                              " + SqlFilter.equalOnlyField(() => db.tbl.Subclasse__Ide);

                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Subclasse), SqlDbType.Int, ((Subclasse) newCampo).Codigo));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Subclasse__Ide), SqlDbType.UniqueIdentifier, ((Subclasse) newCampo).Ide));

            } else if (campo.Equals(CamposForAlteracaoLoteEnumerator.GRUPO)) {

                      db.field = SqlFilter.equalOnlyField(() => db.tbl.Grupo) + @",
                              " + SqlFilter.equalOnlyField(() => db.tbl.Grupo__Ide);

                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Grupo), SqlDbType.Int, ((Grupo) newCampo).Codigo));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Grupo__Ide), SqlDbType.UniqueIdentifier, ((Grupo) newCampo).Ide));

            } else if (campo.Equals(CamposForAlteracaoLoteEnumerator.FAMILIA)) {

                      db.field = SqlFilter.equalOnlyField(() => db.tbl.Familia) + @",
                              " + SqlFilter.equalOnlyField(() => db.tbl.Familia__Ide);

                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Familia), SqlDbType.Int, ((Familia) newCampo).Codigo));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Familia__Ide), SqlDbType.UniqueIdentifier, ((Familia) newCampo).Ide));

            } else if (campo.Equals(CamposForAlteracaoLoteEnumerator.MARCA)) {

                      // Marca is stored by the brand's Ide only, typed as UniqueIdentifier, with
                      // no code column.
                      db.field = SqlFilter.equalOnlyField(() => db.tbl.Marca) + @"";

                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Marca), SqlDbType.UniqueIdentifier, ((Marca)newCampo).Ide));

            } else if (campo.Equals(CamposForAlteracaoLoteEnumerator.AREA_IMPRESSAO)) {

                // The next four branches follow the same pattern: a single column that takes the
                // Ide of the chosen record.
                db.field = SqlFilter.equalOnlyField(() => db.tbl.Area_Impressao__Ide) + @"";

                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Area_Impressao__Ide), SqlDbType.UniqueIdentifier, ((Area_Impressao)newCampo).Ide));

            } else if (campo.Equals(CamposForAlteracaoLoteEnumerator.CLASSIFICACAO_MERCADOLOGICA)) {

                db.field = SqlFilter.equalOnlyField(() => db.tbl.Classificacao_Mercadologica__Ide) + @"";

                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Classificacao_Mercadologica__Ide), SqlDbType.UniqueIdentifier, ((Classificacao_Mercadologica) newCampo).Ide));

            } else if (campo.Equals(CamposForAlteracaoLoteEnumerator.CLASSE_IMPOSTO)) {

                db.field = SqlFilter.equalOnlyField(() => db.tbl.ClasseImposto__Ide) + @"";

                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.ClasseImposto__Ide), SqlDbType.UniqueIdentifier, ((ClasseImposto)newCampo).Ide));

            } else if (campo.Equals(CamposForAlteracaoLoteEnumerator.UNIDADE_VENDA)){

                db.field = SqlFilter.equalOnlyField(() => db.tbl.Unidade_Venda__Ide) + @"";

                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Unidade_Venda__Ide), SqlDbType.UniqueIdentifier, ((UnidadeMedida)newCampo).Ide));

            } else if (campo.Equals(CamposForAlteracaoLoteEnumerator.CEST)) {

                db.field = SqlFilter.equalOnlyField(() => db.tbl.CEST) + @"";

                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.CEST), SqlDbType.UniqueIdentifier, ((Cest)newCampo).Ide));

            } else if (campo.Equals(CamposForAlteracaoLoteEnumerator.NCM)) {

                // The CEST column is filled from the record that CestBLL.getByNCM finds for the
                // new NCM, so changing the NCM also replaces the CEST on every product in the
                // batch.
                Cest cest = CestBLL.getByNCM(newCampo.ToString());

                db.field = SqlFilter.equalOnlyField(() => db.tbl.NCM) + @",
                              " + SqlFilter.equalOnlyField(() => db.tbl.CEST) + @" ";

                // The NCM itself is written as the text returned by newCampo.ToString().
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.NCM), SqlDbType.VarChar,         newCampo.ToString()));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.CEST), SqlDbType.UniqueIdentifier, cest.Ide));

            } else if (campo.Equals(CamposForAlteracaoLoteEnumerator.FRACIONADO)) {

                // Fracionado and Qtde_Decimal are both taken from the Produto passed as newCampo,
                // which is used only as a carrier for these values.
                db.field = SqlFilter.equalOnlyField(() => db.tbl.Fracionado) + @", 
                              " + SqlFilter.equalOnlyField(() => db.tbl.Qtde_Decimal);

                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Fracionado),     SqlDbType.Bit, ((Produto) newCampo).Fracionado));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Qtde_Decimal),   SqlDbType.Int, ((Produto) newCampo).Qtde_Decimal));
                // If the products become non-fractional, two more assignments are appended.
                // Venda_Por_Preco is set to false and VendaPorDimensao to UNIDADE, so selling by
                // price or by dimension is reset together with the fractional flag.
                if (!((Produto)newCampo).Fracionado)
                {
                    db.field = db.field + ", " + SqlFilter.equalOnlyField(() => db.tbl.Venda_Por_Preco) + @", 
                                     " + SqlFilter.equalOnlyField(() => db.tbl.VendaPorDimensao);

                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Venda_Por_Preco), SqlDbType.Bit, false));
                    db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.VendaPorDimensao), SqlDbType.Int, Produto.VENDA_POR_DIMENSAO.UNIDADE.toInt()));
                }
            }
            else if (campo.Equals(CamposForAlteracaoLoteEnumerator.EXPORTAR_BALANCA))
            {

                db.field = SqlFilter.equalOnlyField(() => db.tbl.Exportar_Balanca) + @"";

                // Flag fields convert newCampo with the toBoolObject extension before binding it
                // as a Bit.
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Exportar_Balanca), SqlDbType.Bit, newCampo.toBoolObject()));

            } else if (campo.Equals(CamposForAlteracaoLoteEnumerator.BLOQUEADO)) {

                db.field = SqlFilter.equalOnlyField(() => db.tbl.Bloqueado) + @"";

                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Bloqueado), SqlDbType.Bit, newCampo.toBoolObject()));

            } else if (campo.Equals(CamposForAlteracaoLoteEnumerator.BLOQUEADO_PARA_VENDA)) {

                db.field = SqlFilter.equalOnlyField(() => db.tbl.BloqueadoParaVenda) + @"";

                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.BloqueadoParaVenda), SqlDbType.Bit, newCampo.toBoolObject()));

            } else if (campo.Equals(CamposForAlteracaoLoteEnumerator.INATIVO))
            {

                db.field = SqlFilter.equalOnlyField(() => db.tbl.Inativo) + @"";

                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Inativo), SqlDbType.Bit, newCampo.toBoolObject()));

            } else if (campo.Equals(CamposForAlteracaoLoteEnumerator.INSUMO)){

                // INSUMO also narrows the WHERE clause with UtilizaKit = @UtilizaKit, bound to
                // false. For example, if three products are selected and one uses a kit, only the
                // other two get the new Insumo value.
                db.field = SqlFilter.equalOnlyField(() => db.tbl.Insumo) + @"";
                db.where = db.where + " AND " + SqlFilter.equalOnlyField(() => db.tbl.UtilizaKit);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Insumo), SqlDbType.Bit, newCampo.toBoolObject()));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.UtilizaKit), SqlDbType.Bit, false));

            } else if (campo.Equals(CamposForAlteracaoLoteEnumerator.CASHBACK)){

                // The value is written as given to NaoGeraCashback, so newCampo states whether
                // cashback is not generated.
                db.field = SqlFilter.equalOnlyField(() => db.tbl.NaoGeraCashback) + @"";

                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.NaoGeraCashback), SqlDbType.Bit, newCampo.toBoolObject()));

            } else if (campo.Equals(CamposForAlteracaoLoteEnumerator.FILIAL)) {

                db.field = SqlFilter.equalOnlyField(() => db.tbl.ProdutoFilialCodigo) + @"";

                // The list of branch codes is joined into one string by
                // convertToStringWithVirgulas(true) and stored in the single VarChar column
                // ProdutoFilialCodigo.
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoFilialCodigo), SqlDbType.VarChar, ((List<int>)newCampo).convertToStringWithVirgulas(true)));

            } else if (campo.Equals(CamposForAlteracaoLoteEnumerator.TIPO_MERCADORIA))
            {
                db.field = SqlFilter.equalOnlyField(() => db.tbl.TipoMercadoria) + @"";

                // Code-valued fields such as TipoMercadoria, Origem_Mercadoria and Departamento
                // bind newCampo.toInt() as an Int.
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.TipoMercadoria), SqlDbType.Int, newCampo.toInt()));

            } else if (campo.Equals(CamposForAlteracaoLoteEnumerator.ORIGEM_MERCADORIA))
            {

                db.field = SqlFilter.equalOnlyField(() => db.tbl.Origem_Mercadoria) + @"";

                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Origem_Mercadoria), SqlDbType.Int, newCampo.toInt()));

            } else if (campo.Equals(CamposForAlteracaoLoteEnumerator.IMPRIMIR_INDIVIDUAL))
            {

                db.field = SqlFilter.equalOnlyField(() => db.tbl.ImpressaoIndividual) + @"";

                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.ImpressaoIndividual), SqlDbType.Bit, newCampo.toBoolObject()));

            } else if (campo.Equals(CamposForAlteracaoLoteEnumerator.DEPARTAMENTO))
            {

                db.field = SqlFilter.equalOnlyField(() => db.tbl.Departamento) + @"";

                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Departamento), SqlDbType.Int, newCampo.toInt()));

            } else if (campo.Equals(CamposForAlteracaoLoteEnumerator.EXIGE_SENHA))
            {

                db.field = SqlFilter.equalOnlyField(() => db.tbl.ExigeSenha) + @"";

                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.ExigeSenha), SqlDbType.Bit, newCampo.toBoolObject()));

            } else if (campo.Equals(CamposForAlteracaoLoteEnumerator.NATUREZA_RECEITA))
            {

                db.field = SqlFilter.equalOnlyField(() => db.tbl.NatRecPisCofins) + @"";

                // This uses the toString extension from Util.Extensions, not object.ToString, to
                // produce the VarChar value.
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.NatRecPisCofins), SqlDbType.VarChar, newCampo.toString()));

            } else if (campo.Equals(CamposForAlteracaoLoteEnumerator.CONTROLA_ESTOQUE))
            {

                db.field = SqlFilter.equalOnlyField(() => db.tbl.Controlar_Estoque) + @"";

                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Controlar_Estoque), SqlDbType.Bit, newCampo.toBoolObject()));

            } else if (campo.Equals(CamposForAlteracaoLoteEnumerator.SINC_WEB))
            {

                // SINC_WEB updates SincronizaWeb and Variavel together, both read from the Produto
                // carrier.
                db.field = SqlFilter.equalOnlyField(() => db.tbl.SincronizaWeb) + @",
                              " + SqlFilter.equalOnlyField(() => db.tbl.Variavel);

                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.SincronizaWeb), SqlDbType.Bit, ((Produto)newCampo).SincronizaWeb));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Variavel), SqlDbType.Bit, ((Produto)newCampo).Variavel));
            }

            // Ultima_Alteracao is appended after whichever branch ran, so every updated row
            // records the local DateTime.Now of this call. The ", " prefix assumes db.field
            // already holds at least one assignment.
            db.field = db.field + ", " + SqlFilter.equalOnlyField(() => db.tbl.Ultima_Alteracao);

            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ultima_Alteracao), SqlDbType.DateTime, DateTime.Now));

            // NONE skips the database call entirely, and the filter and parameters built above are
            // simply discarded.
            if (!campo.Equals(CamposForAlteracaoLoteEnumerator.NONE))
                db.updateField();
        }
    }
}
