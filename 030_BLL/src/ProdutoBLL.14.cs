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

namespace BLL
{
    public partial class ProdutoBLL
    {
        /// <summary>
        /// Applies one attribute to every listed product in a single UPDATE. The shape of newCampo
        /// depends on campo: an entity for the hierarchy, brand and fiscal branches, a Produto for
        /// FRACIONADO and SINC_WEB, a List&lt;int&gt; for FILIAL, and a scalar elsewhere; a wrong
        /// shape fails at the cast.
        /// </summary>
        private static void updateCamposEmLote(CamposForAlteracaoLoteEnumerator campo, List<Produto> produtos, object newCampo)
        {
            // Validation runs before any SQL is built, so a rejected value never reaches the
            // database.
            isValidUpdateCampos(campo, newCampo);
            ProdutoDAL db = new ProdutoDAL();

            // Only the chosen ids are touched, and rows whose status matches the parameter below
            // (INATIVO) are skipped.
            db.where = db.tbl.Ide.inForGuidOnlyField<int>(produtos.Select(i => i.Ide).ToList()) + @" AND
                          " + db.tbl.Status.notEqualOnlyField() + "";

            // The status parameter is created first; every branch appends its own parameters after
            // it.
            db.param = new List<SqlParameter>() {
                SqlDbParameter.create(db.tbl.Status.get(),  SqlDbType.Int, Util.Enumerators.Registro.Status.INATIVO.toInt())
            };

            // The category levels store both the numeric code and the Guid, so both columns are
            // set together to keep them in step.
            if (campo.Equals(CamposForAlteracaoLoteEnumerator.CLASSE)) {

                      db.field = db.tbl.Classe.equalOnlyField() + @",
                              " + db.tbl.Classe__Ide.equalOnlyField();

                db.param.Add(SqlDbParameter.create(db.tbl.Classe.get(), SqlDbType.Int, ((Classe)newCampo).Codigo));
                db.param.Add(SqlDbParameter.create(db.tbl.Classe__Ide.get(), SqlDbType.UniqueIdentifier, ((Classe)newCampo).Ide));

            } else if (campo.Equals(CamposForAlteracaoLoteEnumerator.SUBCLASSE)) {

                      db.field = db.tbl.Subclasse.equalOnlyField() + @",
                              " + db.tbl.Subclasse__Ide.equalOnlyField();

                db.param.Add(SqlDbParameter.create(db.tbl.Subclasse.get(), SqlDbType.Int, ((Subclasse) newCampo).Codigo));
                db.param.Add(SqlDbParameter.create(db.tbl.Subclasse__Ide.get(), SqlDbType.UniqueIdentifier, ((Subclasse) newCampo).Ide));

            } else if (campo.Equals(CamposForAlteracaoLoteEnumerator.GRUPO)) {

                      db.field = db.tbl.Grupo.equalOnlyField() + @",
                              " + db.tbl.Grupo__Ide.equalOnlyField();

                db.param.Add(SqlDbParameter.create(db.tbl.Grupo.get(), SqlDbType.Int, ((Grupo) newCampo).Codigo));
                db.param.Add(SqlDbParameter.create(db.tbl.Grupo__Ide.get(), SqlDbType.UniqueIdentifier, ((Grupo) newCampo).Ide));

            } else if (campo.Equals(CamposForAlteracaoLoteEnumerator.FAMILIA)) {

                      db.field = db.tbl.Familia.equalOnlyField() + @",
                              " + db.tbl.Familia__Ide.equalOnlyField();

                db.param.Add(SqlDbParameter.create(db.tbl.Familia.get(), SqlDbType.Int, ((Familia) newCampo).Codigo));
                db.param.Add(SqlDbParameter.create(db.tbl.Familia__Ide.get(), SqlDbType.UniqueIdentifier, ((Familia) newCampo).Ide));

            } else if (campo.Equals(CamposForAlteracaoLoteEnumerator.MARCA)) {

                      db.field = db.tbl.Marca.equalOnlyField() + @"";

                db.param.Add(SqlDbParameter.create(db.tbl.Marca.get(), SqlDbType.UniqueIdentifier, ((Marca)newCampo).Ide));

            } else if (campo.Equals(CamposForAlteracaoLoteEnumerator.AREA_IMPRESSAO)) {

                db.field = db.tbl.Area_Impressao__Ide.equalOnlyField() + @"";

                db.param.Add(SqlDbParameter.create(db.tbl.Area_Impressao__Ide.get(), SqlDbType.UniqueIdentifier, ((Area_Impressao)newCampo).Ide));

            } else if (campo.Equals(CamposForAlteracaoLoteEnumerator.CLASSIFICACAO_MERCADOLOGICA)) {

                db.field = db.tbl.Classificacao_Mercadologica__Ide.equalOnlyField() + @"";

                db.param.Add(SqlDbParameter.create(db.tbl.Classificacao_Mercadologica__Ide.get(), SqlDbType.UniqueIdentifier, ((Classificacao_Mercadologica) newCampo).Ide));

            } else if (campo.Equals(CamposForAlteracaoLoteEnumerator.CLASSE_IMPOSTO)) {

                db.field = db.tbl.ClasseImposto__Ide.equalOnlyField() + @"";

                db.param.Add(SqlDbParameter.create(db.tbl.ClasseImposto__Ide.get(), SqlDbType.UniqueIdentifier, ((ClasseImposto)newCampo).Ide));

            } else if (campo.Equals(CamposForAlteracaoLoteEnumerator.UNIDADE_VENDA)){

                db.field = db.tbl.Unidade_Venda__Ide.equalOnlyField() + @"";

                db.param.Add(SqlDbParameter.create(db.tbl.Unidade_Venda__Ide.get(), SqlDbType.UniqueIdentifier, ((UnidadeMedida)newCampo).Ide));

            } else if (campo.Equals(CamposForAlteracaoLoteEnumerator.CEST)) {

                db.field = db.tbl.CEST.equalOnlyField() + @"";

                db.param.Add(SqlDbParameter.create(db.tbl.CEST.get(), SqlDbType.UniqueIdentifier, ((Cest)newCampo).Ide));

            } else if (campo.Equals(CamposForAlteracaoLoteEnumerator.NCM)) {

                // The CEST is looked up from the new NCM and written in the same statement, so the
                // two codes cannot diverge. cest is used without a null check, so an NCM with no
                // matching CEST fails here before any update runs.
                Cest cest = CestBLL.getByNCM(newCampo.ToString());

                db.field = db.tbl.NCM.equalOnlyField() + @",
                              " + db.tbl.CEST.equalOnlyField() + @" ";

                db.param.Add(SqlDbParameter.create(db.tbl.NCM.get(), SqlDbType.VarChar,         newCampo.ToString()));
                db.param.Add(SqlDbParameter.create(db.tbl.CEST.get(), SqlDbType.UniqueIdentifier, cest.Ide));

            } else if (campo.Equals(CamposForAlteracaoLoteEnumerator.FRACIONADO)) {

                db.field = db.tbl.Fracionado.equalOnlyField() + @", 
                              " + db.tbl.Qtde_Decimal.equalOnlyField();

                db.param.Add(SqlDbParameter.create(db.tbl.Fracionado.get(),     SqlDbType.Bit, ((Produto) newCampo).Fracionado));
                db.param.Add(SqlDbParameter.create(db.tbl.Qtde_Decimal.get(),   SqlDbType.Int, ((Produto) newCampo).Qtde_Decimal));
                // When a product stops being fractional, sale by price is switched off and sale by
                // dimension goes back to unit, since neither applies to whole-unit sales.
                if (!((Produto)newCampo).Fracionado)
                {
                    db.field = db.field + ", " + db.tbl.Venda_Por_Preco.equalOnlyField() + @", 
                                     " + db.tbl.VendaPorDimensao.equalOnlyField();

                    db.param.Add(SqlDbParameter.create(db.tbl.Venda_Por_Preco.get(), SqlDbType.Bit, false));
                    db.param.Add(SqlDbParameter.create(db.tbl.VendaPorDimensao.get(), SqlDbType.Int, Produto.VENDA_POR_DIMENSAO.UNIDADE.toInt()));
                }
            }
            else if (campo.Equals(CamposForAlteracaoLoteEnumerator.EXPORTAR_BALANCA))
            {

                db.field = db.tbl.Exportar_Balanca.equalOnlyField() + @"";

                db.param.Add(SqlDbParameter.create(db.tbl.Exportar_Balanca.get(), SqlDbType.Bit, newCampo.toBoolObject()));

            } else if (campo.Equals(CamposForAlteracaoLoteEnumerator.BLOQUEADO)) {

                db.field = db.tbl.Bloqueado.equalOnlyField() + @"";

                db.param.Add(SqlDbParameter.create(db.tbl.Bloqueado.get(), SqlDbType.Bit, newCampo.toBoolObject()));

            } else if (campo.Equals(CamposForAlteracaoLoteEnumerator.BLOQUEADO_PARA_VENDA)) {

                db.field = db.tbl.BloqueadoParaVenda.equalOnlyField() + @"";

                db.param.Add(SqlDbParameter.create(db.tbl.BloqueadoParaVenda.get(), SqlDbType.Bit, newCampo.toBoolObject()));

            } else if (campo.Equals(CamposForAlteracaoLoteEnumerator.INATIVO))
            {

                db.field = db.tbl.Inativo.equalOnlyField() + @"";

                db.param.Add(SqlDbParameter.create(db.tbl.Inativo.get(), SqlDbType.Bit, newCampo.toBoolObject()));

            } else if (campo.Equals(CamposForAlteracaoLoteEnumerator.INSUMO)){

                db.field = db.tbl.Insumo.equalOnlyField() + @"";
                // Products that use a kit are excluded from the insumo change by an extra
                // condition bound to false.
                db.where = db.where + " AND " + db.tbl.UtilizaKit.equalOnlyField();
                db.param.Add(SqlDbParameter.create(db.tbl.Insumo.get(), SqlDbType.Bit, newCampo.toBoolObject()));
                db.param.Add(SqlDbParameter.create(db.tbl.UtilizaKit.get(), SqlDbType.Bit, false));

            } else if (campo.Equals(CamposForAlteracaoLoteEnumerator.CASHBACK)){

                db.field = db.tbl.NaoGeraCashback.equalOnlyField() + @"";

                db.param.Add(SqlDbParameter.create(db.tbl.NaoGeraCashback.get(), SqlDbType.Bit, newCampo.toBoolObject()));

            } else if (campo.Equals(CamposForAlteracaoLoteEnumerator.FILIAL)) {

                db.field = db.tbl.ProdutoFilialCodigo.equalOnlyField() + @"";

                // The branch list is stored as one comma-separated string in a single column,
                // replacing any previous list rather than merging with it.
                db.param.Add(SqlDbParameter.create(db.tbl.ProdutoFilialCodigo.get(), SqlDbType.VarChar, ((List<int>)newCampo).convertToStringWithVirgulas(true)));

            } else if (campo.Equals(CamposForAlteracaoLoteEnumerator.TIPO_MERCADORIA))
            {
                db.field = db.tbl.TipoMercadoria.equalOnlyField() + @"";

                db.param.Add(SqlDbParameter.create(db.tbl.TipoMercadoria.get(), SqlDbType.Int, newCampo.toInt()));

            } else if (campo.Equals(CamposForAlteracaoLoteEnumerator.ORIGEM_MERCADORIA))
            {

                db.field = db.tbl.Origem_Mercadoria.equalOnlyField() + @"";

                db.param.Add(SqlDbParameter.create(db.tbl.Origem_Mercadoria.get(), SqlDbType.Int, newCampo.toInt()));

            } else if (campo.Equals(CamposForAlteracaoLoteEnumerator.IMPRIMIR_INDIVIDUAL))
            {

                db.field = db.tbl.ImpressaoIndividual.equalOnlyField() + @"";

                db.param.Add(SqlDbParameter.create(db.tbl.ImpressaoIndividual.get(), SqlDbType.Bit, newCampo.toBoolObject()));

            } else if (campo.Equals(CamposForAlteracaoLoteEnumerator.DEPARTAMENTO))
            {

                db.field = db.tbl.Departamento.equalOnlyField() + @"";

                db.param.Add(SqlDbParameter.create(db.tbl.Departamento.get(), SqlDbType.Int, newCampo.toInt()));

            } else if (campo.Equals(CamposForAlteracaoLoteEnumerator.EXIGE_SENHA))
            {

                db.field = db.tbl.ExigeSenha.equalOnlyField() + @"";

                db.param.Add(SqlDbParameter.create(db.tbl.ExigeSenha.get(), SqlDbType.Bit, newCampo.toBoolObject()));

            } else if (campo.Equals(CamposForAlteracaoLoteEnumerator.NATUREZA_RECEITA))
            {

                db.field = db.tbl.NatRecPisCofins.equalOnlyField() + @"";

                db.param.Add(SqlDbParameter.create(db.tbl.NatRecPisCofins.get(), SqlDbType.VarChar, newCampo.toString()));

            } else if (campo.Equals(CamposForAlteracaoLoteEnumerator.CONTROLA_ESTOQUE))
            {

                db.field = db.tbl.Controlar_Estoque.equalOnlyField() + @"";

                db.param.Add(SqlDbParameter.create(db.tbl.Controlar_Estoque.get(), SqlDbType.Bit, newCampo.toBoolObject()));

            } else if (campo.Equals(CamposForAlteracaoLoteEnumerator.SINC_WEB))
            {

                // The web sync flag and the variable flag are always written together from the
                // same Produto.
                db.field = db.tbl.SincronizaWeb.equalOnlyField() + @",
                              " + db.tbl.Variavel.equalOnlyField();

                db.param.Add(SqlDbParameter.create(db.tbl.SincronizaWeb.get(), SqlDbType.Bit, ((Produto)newCampo).SincronizaWeb));
                db.param.Add(SqlDbParameter.create(db.tbl.Variavel.get(), SqlDbType.Bit, ((Produto)newCampo).Variavel));
            }

            // Every branch, including NONE, gets the last-change timestamp; because of the leading
            // comma, a branch that sets no field would leave the SET clause starting with a comma.
            db.field = db.field + ", " + db.tbl.Ultima_Alteracao.equalOnlyField();

            // Local time from the application machine is used, not the database server clock.
            db.param.Add(SqlDbParameter.create(db.tbl.Ultima_Alteracao.get(), SqlDbType.DateTime, DateTime.Now));

            // NONE builds parameters but never runs the update, so choosing no field changes
            // nothing. A campo value with no branch above still runs with only the timestamp
            // field.
            if (!campo.Equals(CamposForAlteracaoLoteEnumerator.NONE))
                db.updateField();
        }
    }
}
