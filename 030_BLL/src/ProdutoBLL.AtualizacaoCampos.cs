/*
 * Updates product rows one field group at a time. It covers a bulk rename, an NCM change keyed by
 * product code, a tax-class change, and a GTIN-driven refresh that asks an external lookup about
 * each product's EAN and writes back name, NCM, CEST and EAN. Every update follows the same order:
 * create a ProdutoDAL, set its SET-field string, its WHERE string and its parameter list, then
 * call updateField. The two isValidUpdateCampos overloads check bulk-change arguments per field
 * kind and throw ExceptionFP with a user-facing message, so a bad batch is rejected before any row
 * is written.
 */
using BLL.Configs;
using BLL.NFe.XML;
using DAL;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity;
using Entity.Configs;
using Entity.Enumerators;
using Entity.Enumerators.EstoqueEnumerators.ProdutoEnumerators;
using Entity.Models.View;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using static Util.Enumerators.Registro;
using Util.Exceptions;
using Util.Extensions;
using ProdutoEnumerators = Entity.Enumerators.ProdutoEnumerators;
using ProdutoViewModel = Entity.Models.View.ProdutoViewModel;

namespace BLL
{
    public partial class ProdutoBLL
    {

        /// <summary>
        /// Validates the whole list first through the single-value overload, which rejects a null
        /// list and any product whose NomeAlterar is empty, so one blank name blocks every write.
        /// It then updates each product's name and timestamp and, when the config flag is on,
        /// records description history for that product.
        /// </summary>
        private static void updateNomeEmLote(List<Produto> produtos)
        {

            isValidUpdateCampos(ProdutoEnumerators.CamposForAlteracaoLoteEnumerator.NOME, produtos);

            // The configuration is read once, before the loop, so every product in the batch uses
            // the same GerarHistoricoDescricao setting.
            ProdutoConfig config = ProdutoConfigBLL.get();

            foreach (Produto produtoSelecionado in produtos)
            {
                // A fresh DAL is created per product because field, where and param are instance
                // state that the previous iteration's updateField already consumed.
                ProdutoDAL db = new ProdutoDAL(); 
                db.field =
                              SqlFilter.equalOnlyField(() => db.tbl.Nome)
                              + @",
                              " + SqlFilter.equalOnlyField(() => db.tbl.Ultima_Alteracao)
                              ;

                // The row is matched by Ide and must also have a status different from the value
                // bound below. Rows already marked EXCLUIDO therefore keep their old name.
                db.where =
                              SqlFilter.equalOnlyField(() => db.tbl.Ide)
                              + " AND" + @"
                              " + SqlFilter.notEqualOnlyField(() => db.tbl.Status);

                // Parameter names are taken from the same column expressions used to build field
                // and where. Nome is bound from NomeAlterar, not from Nome, and the timestamp is
                // the local clock at the moment of this product's update.
                db.param = new List<SqlParameter>()
                            {
                                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Nome), System.Data.SqlDbType.VarChar, produtoSelecionado.NomeAlterar),
                                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ultima_Alteracao), System.Data.SqlDbType.DateTime, DateTime.Now),
                                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, produtoSelecionado.Ide),
                                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Status), System.Data.SqlDbType.Int, Status.EXCLUIDO__INT.toInt()),
                            };
                db.updateField();
                // History is saved whenever the flag is set, whether or not updateField changed a
                // row, for example when the product was excluded.
                if (config.GerarHistoricoDescricao)
                    HistoricoDescricaoProdutoBLL.saveHistoricoDescricaoProduto(produtoSelecionado, true);
            }
        }

        /// <summary>
        /// Sets the NCM on every row whose Codigo equals the given code, with no status filter and
        /// without touching Ultima_Alteracao. If two rows share a code, both are changed.
        /// </summary>
        public static void updateNcmByProduto(string codigo, string novoNcm)
        {
            ProdutoDAL db = new ProdutoDAL();
            // The null-coalescing fallback to an empty string means a null from equalOnlyField
            // gives an empty SET list rather than a null field.
            db.field =
                          SqlFilter.equalOnlyField(() => db.tbl.NCM) ?? "";
            db.where =
                        "(" + SqlFilter.equalOnlyField(() => db.tbl.Codigo) + ")";

            db.param = new List<SqlParameter>()
                {
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.NCM), System.Data.SqlDbType.VarChar, novoNcm),
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.Codigo), System.Data.SqlDbType.VarChar, codigo),
                };
            db.updateField();
        }

        /// <summary>
        /// Writes only the tax-class reference and the timestamp for the row matching produto.Ide.
        /// produto.ClasseImposto must be non-null, since its Ide is read directly.
        /// </summary>
        public static void updateClasseImpostoByProduto(Produto produto)
        {
            ProdutoDAL db = new ProdutoDAL();
            db.field =
                          SqlFilter.equalOnlyField(() => db.tbl.ClasseImposto__Ide)
                          + @",
                          " + SqlFilter.equalOnlyField(() => db.tbl.Ultima_Alteracao);

            db.where =
                        "(" + SqlFilter.equalOnlyField(() => db.tbl.Ide) + ")";

            db.param = new List<SqlParameter>()
                {
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.ClasseImposto__Ide), System.Data.SqlDbType.UniqueIdentifier, produto.ClasseImposto.Ide),
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ultima_Alteracao), System.Data.SqlDbType.DateTime, DateTime.Now),
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, produto.Ide),
                };
            db.updateField();
        }

        /// <summary>
        /// Writes name, NCM, CEST, EAN and timestamp together for the row with produto.Ide,
        /// whichever of them actually changed. updateListProdutosByConsultarGtin calls this after
        /// it has edited the product in memory.
        /// </summary>
        public static void updateCamposGtinNFe(Produto produto)
        {
            ProdutoDAL db = new ProdutoDAL();
            db.field =
                          SqlFilter.equalOnlyField(() => db.tbl.Nome)
                            + @",
                            " + SqlFilter.equalOnlyField(() => db.tbl.NCM)
                            + @",
                            " + SqlFilter.equalOnlyField(() => db.tbl.CEST)
                            + @",
                            " + SqlFilter.equalOnlyField(() => db.tbl.Codigo_EAN)
                            + @",
                            " + SqlFilter.equalOnlyField(() => db.tbl.Ultima_Alteracao);

            db.where =
                          SqlFilter.equalOnlyField(() => db.tbl.Ide)
                          ?? "";

            // Parameters are listed in a different order from the SET columns; they are matched by
            // name, not position. CEST is bound as UniqueIdentifier because produto.CEST holds the
            // Ide of a Cest record, not the CEST code itself.
            db.param = new List<SqlParameter>()
                {
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), System.Data.SqlDbType.UniqueIdentifier, produto.Ide),
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.Nome), System.Data.SqlDbType.VarChar, produto.Nome),
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.NCM), System.Data.SqlDbType.VarChar, produto.NCM),
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.CEST), System.Data.SqlDbType.UniqueIdentifier, produto.CEST),
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.Codigo_EAN), System.Data.SqlDbType.VarChar, produto.Codigo_EAN),
                    SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ultima_Alteracao), System.Data.SqlDbType.DateTime, DateTime.Now),
                };
            db.updateField();
        }

        /// <summary>
        /// Runs each product's EAN through the GTIN lookup. On a found status it copies the
        /// selected fields (name, NCM, CEST) that differ. On any other status it adds the product
        /// to the returned list and, depending on tipoEanInvalido, either clears the EAN or moves
        /// it to an additional code. The result holds only the products whose EAN was not found; an
        /// empty list means every lookup succeeded.
        /// </summary>
        public static List<ProdutoViewModel.ConsultarGtinViewModel> updateListProdutosByConsultarGtin(List<Produto> listProdutos, TipoEanInvalidoEnumerator tipoEanInvalido, bool atualizarNome, bool atualizarNCM, bool atualizarCest)
        {
            List<ProdutoViewModel.ConsultarGtinViewModel> listProdutoViewModel = new List<ProdutoViewModel.ConsultarGtinViewModel>();

            foreach (Produto produto in listProdutos)
            {
                // Each product starts with an empty result and _isUpdate false, so the finally
                // block writes only when this product was actually changed.
                DadosProdutoGtin dadosProdutoGtin = new DadosProdutoGtin();
                bool _isUpdate = false;
                try
                {
                    // Progress text shown to the user while the possibly slow external lookup
                    // runs, one message per product.
                    CommonVr.setSplashScreenState("Verificando item " + produto.Codigo + " - " + produto.getNome);
                    // getCodigo_EAN__NF is the EAN sent to the lookup. The same value is later
                    // used for the returned view model and for the additional-code transfer.
                    dadosProdutoGtin = NfConsultarGtinBLL.sendAjustarEan(produto.getCodigo_EAN__NF);

                    // Only status 9490 counts as found. Any other returned status is handled below
                    // as an invalid EAN.
                    if (dadosProdutoGtin.CodigoStatus.Equals((int)DfeEnumerators.RetornoRejeicaoConsultarGtin.PRODUTO_ENCONTRADO__9490))
                    {
                        // Each of the three fields is overwritten only when its flag is on and the
                        // returned value differs, so matching values do not trigger a database
                        // write on their own.
                        if (atualizarNome)
                            if(!produto.Nome.Equals(dadosProdutoGtin.NomeProduto))
                            {
                                produto.Nome = dadosProdutoGtin.NomeProduto;
                                _isUpdate = true;
                            }

                        if (atualizarNCM)
                            if (!produto.NCM.Equals(dadosProdutoGtin.Ncm))
                            {
                                produto.NCM = dadosProdutoGtin.Ncm;
                                _isUpdate = true;
                            }

                        // Compares by CEST code through CESTobj, while the product itself stores
                        // the CEST record's Guid in produto.CEST.
                        if (atualizarCest)
                            if (!produto.CESTobj.Codigo.Equals(dadosProdutoGtin.CestCodigo))
                            {
                                // An empty returned code clears the product's CEST to Guid.Empty.
                                if (dadosProdutoGtin.CestCodigo.isEmpty())
                                    produto.CEST = new Guid();
                                else
                                {
                                    Guid idCestPreenchida = listProdutos.FirstOrDefault(i => i.CEST.Equals(dadosProdutoGtin.CestCodigo))?.CEST ?? new Guid();
                                    // When no Guid was found in the batch, the CEST record is
                                    // fetched, or created if missing, from the returned code and
                                    // NCM, and its Ide is stored on the product.
                                    if (idCestPreenchida.isEmpty())
                                    {
                                        Cest cest = CestBLL.getOrSaveCestNotExist(dadosProdutoGtin.CestCodigo, dadosProdutoGtin.Ncm);
                                        produto.CEST = cest.Ide;
                                    }
                                    else
                                        produto.CEST = idCestPreenchida;
                                }
                                _isUpdate = true;
                            }

                        // The in-memory timestamp takes the lookup's response date only when at
                        // least one field changed.
                        if (_isUpdate)
                            produto.Ultima_Alteracao = dadosProdutoGtin.DataRespota;
                    }
                    else
                    {
                        // The product is reported before any EAN handling, so it appears in the
                        // result for every tipoEanInvalido option, including options that change
                        // nothing.
                        listProdutoViewModel.Add(new ProdutoViewModel.ConsultarGtinViewModel(produto.Ide, produto.getCodigo_PadraoFilial, produto.getCodigo_EAN__NF, produto.getNome));
                        // REMOVER clears the EAN on the selected grade for grade products,
                        // otherwise on the product itself. Either way the product is then marked
                        // for writing.
                        if (tipoEanInvalido.Equals(TipoEanInvalidoEnumerator.REMOVER__INT))
                        {
                            if (produto.isGrade())
                                produto.SelectedGrade.CodigoEan = string.Empty;
                            else
                                produto.Codigo_EAN = string.Empty;
                            _isUpdate = true;
                        }
                        else if (tipoEanInvalido.Equals(TipoEanInvalidoEnumerator.TRANSFERIR_CODIGO_ADICIONAL__INT))
                        {
                            // If the EAN is already among the product's additional codes, it is
                            // only cleared, which avoids saving the same additional code twice.
                            if (produto.CodigoAdicional.Any(i => i.CodigoAdicional.Equals(produto.getCodigo_EAN__NF)))
                            {
                                if (produto.isGrade())
                                    produto.SelectedGrade.CodigoEan = string.Empty;
                                else
                                    produto.Codigo_EAN = string.Empty;
                            }
                            else
                            {
                                // Otherwise a new additional code holding the old EAN is linked to
                                // the product, added to its in-memory list and saved immediately,
                                // before the EAN is cleared.
                                ProdutoCodigoAdicional codigAdicional = new ProdutoCodigoAdicional();
                                codigAdicional.Produto__Ide = produto.Ide;
                                codigAdicional.CodigoAdicional = produto.getCodigo_EAN__NF;

                                produto.CodigoAdicional.Add(codigAdicional);
                                ProdutoCodigoAdicionalBLL.save(codigAdicional);

                                if (produto.isGrade())
                                    produto.SelectedGrade.CodigoEan = string.Empty;
                                else
                                    produto.Codigo_EAN = string.Empty;
                            }
                            _isUpdate = true;
                        }
                    }
                }
                catch
                {
                    throw;
                }
                finally
                {
                    // The write sits in finally, so changes already made to this product are still
                    // persisted when a later step for it throws; the exception then propagates and
                    // the remaining products are not processed.
                    if (_isUpdate)
                    {
                        updateCamposGtinNFe(produto);
                        // The grade's EAN is written through ProdutoGradeBLL whenever
                        // SelectedGrade has an Ide. SelectedGrade must therefore be non-null for
                        // every product that reaches this point.
                        if (produto.SelectedGrade.Ide.isNotEmpty())
                            ProdutoGradeBLL.updateCodigoEan(produto.SelectedGrade.Ide, produto.SelectedGrade.CodigoEan, false, false);
                    }
                }
            }

            return listProdutoViewModel;
        }

        /// <summary>
        /// Checks a from/to bulk change. For each field kind, both values must be of the expected
        /// type and must differ, and some kinds also require a non-blank new value. Field kinds
        /// with no branch here, such as NOME, pass without checks.
        /// </summary>
        private static void isValidUpdateCampos(ProdutoEnumerators.CamposForAlteracaoLoteEnumerator campo, object oldCampo, object newCampo)
        {
            if (campo.Equals(ProdutoEnumerators.CamposForAlteracaoLoteEnumerator.NULL))
                throw new ExceptionFP("Informe o campo que deseja alterar.");

            else if (campo.Equals(ProdutoEnumerators.CamposForAlteracaoLoteEnumerator.CLASSE))
            {
                // The as-cast yields null both for a null argument and for an object of another
                // type, so both cases produce the same message.
                if ((oldCampo as Classe == null) || (newCampo as Classe == null))
                    throw new ExceptionFP("Objeto inválido.");

                // Classe, Subclasse, Grupo, Familia, Marca, Area_Impressao and ClasseImposto are
                // compared by Codigo. Equal codes mean the change would do nothing and is refused.
                if (((Classe)oldCampo).Codigo.Equals(((Classe)newCampo).Codigo))
                    throw new ExceptionFP("Os campos de e para devem ser diferentes.");
            }

            else if (campo.Equals(ProdutoEnumerators.CamposForAlteracaoLoteEnumerator.SUBCLASSE))
            {
                if ((oldCampo as Subclasse == null) || (newCampo as Subclasse == null))
                    throw new ExceptionFP("Objeto inválido.");

                if (((Subclasse)oldCampo).Codigo.Equals(((Subclasse)newCampo).Codigo))
                    throw new ExceptionFP("Os campos de e para devem ser diferentes.");
            }

            else if (campo.Equals(ProdutoEnumerators.CamposForAlteracaoLoteEnumerator.GRUPO))
            {
                if ((oldCampo as Grupo == null) || (newCampo as Grupo == null))
                    throw new ExceptionFP("Objeto inválido.");

                if (((Grupo)oldCampo).Codigo.Equals(((Grupo)newCampo).Codigo))
                    throw new ExceptionFP("Os campos de e para devem ser diferentes.");
            }

            else if (campo.Equals(ProdutoEnumerators.CamposForAlteracaoLoteEnumerator.FAMILIA))
            {
                if ((oldCampo as Familia == null) || (newCampo as Familia == null))
                    throw new ExceptionFP("Objeto inválido.");

                if (((Familia)oldCampo).Codigo.Equals(((Familia)newCampo).Codigo))
                    throw new ExceptionFP("Os campos de e para devem ser diferentes.");
            }

            else if (campo.Equals(ProdutoEnumerators.CamposForAlteracaoLoteEnumerator.MARCA))
            {
                if ((oldCampo as Marca == null) || (newCampo as Marca == null))
                    throw new ExceptionFP("Objeto inválido.");

                if (((Marca)oldCampo).Codigo.Equals(((Marca)newCampo).Codigo))
                    throw new ExceptionFP("Os campos de e para devem ser diferentes.");
            }

            else if (campo.Equals(ProdutoEnumerators.CamposForAlteracaoLoteEnumerator.AREA_DE_IMPRESSAO))
            {
                if ((oldCampo as Area_Impressao == null) || (newCampo as Area_Impressao == null))
                    throw new ExceptionFP("Objeto inválido.");

                if (((Area_Impressao)oldCampo).Codigo.Equals(((Area_Impressao)newCampo).Codigo))
                    throw new ExceptionFP("Os campos de e para devem ser diferentes.");
            }

            else if (campo.Equals(ProdutoEnumerators.CamposForAlteracaoLoteEnumerator.CLASSIFICACAOMERCADOLOGICA))
            {
                if ((oldCampo as Classificacao_Mercadologica == null) || (newCampo as Classificacao_Mercadologica == null))
                    throw new ExceptionFP("Objeto inválido.");

                // Classificacao_Mercadologica, UnidadeMedida and Cest are compared by Ide instead
                // of Codigo.
                if (((Classificacao_Mercadologica)oldCampo).Ide.Equals(((Classificacao_Mercadologica)newCampo).Ide))
                    throw new ExceptionFP("Os campos de e para devem ser diferentes.");
            }

            else if (campo.Equals(ProdutoEnumerators.CamposForAlteracaoLoteEnumerator.CLASSE_IMPOSTO))
            {
                if ((oldCampo as ClasseImposto == null) || (newCampo as ClasseImposto == null))
                    throw new ExceptionFP("Objeto inválido.");

                if (((ClasseImposto)oldCampo).Codigo.Equals(((ClasseImposto)newCampo).Codigo))
                    throw new ExceptionFP("Os campos de e para devem ser diferentes.");

                // A new ClasseImposto's default Codigo marks "none selected", so a target tax
                // class still carrying that code is refused as blank.
                if(((ClasseImposto)newCampo).Codigo.Equals(new ClasseImposto().Codigo))
                    throw new ExceptionFP("Informe uma Classe de Imposto. Esse campo é obrigatório");
            }

            else if (campo.Equals(ProdutoEnumerators.CamposForAlteracaoLoteEnumerator.UNIDADE_DE_VENDA))
            {
                if ((oldCampo as UnidadeMedida == null) || (newCampo as UnidadeMedida == null))
                    throw new ExceptionFP("Objeto inválido.");

                if (((UnidadeMedida)oldCampo).Ide.Equals(((UnidadeMedida)newCampo).Ide))
                    throw new ExceptionFP("Os campos de e para devem ser diferentes.");

                // An empty Ide on the target unit means no unit was chosen.
                if (((UnidadeMedida)newCampo).Ide.isEmpty())
                    throw new ExceptionFP("Informe uma unidade de venda. Esse campo é obrigatório");
            }

            else if (campo.Equals(ProdutoEnumerators.CamposForAlteracaoLoteEnumerator.CEST))
            {
                if ((oldCampo as Cest == null) || (newCampo as Cest == null))
                    throw new ExceptionFP("Objeto inválido.");

                if (((Cest)oldCampo).Ide.Equals(((Cest)newCampo).Ide))
                    throw new ExceptionFP("Os campos de e para devem ser diferentes.");
            }

            else if (campo.Equals(ProdutoEnumerators.CamposForAlteracaoLoteEnumerator.NCM))
            {
                // NCM values arrive as plain strings and are compared by their text. For example,
                // from "1234" to "1234" is refused as no change, and any value to "" is refused as
                // blank.
                if ((oldCampo as string == null) || (newCampo as string == null))
                    throw new ExceptionFP("Objeto inválido.");

                if (oldCampo.ToString().Equals(newCampo.ToString()))
                    throw new ExceptionFP("Os campos de e para devem ser diferentes.");

                if (newCampo.ToString().isEmpty())
                    throw new ExceptionFP("Informe um NCM. Esse campo é obrigatório");
            }

        }

        /// <summary>
        /// Checks a single-value bulk change where only the new value matters, such as a list of
        /// renamed products, a price, or a list of branch numbers. Each branch enforces the
        /// expected runtime type and, for some kinds, non-emptiness. Unlisted kinds pass unchecked.
        /// </summary>
        private static void isValidUpdateCampos(ProdutoEnumerators.CamposForAlteracaoLoteEnumerator campo, object newCampo)
        {
            if (campo.Equals(ProdutoEnumerators.CamposForAlteracaoLoteEnumerator.NULL))
                throw new ExceptionFP("Informe o campo que deseja alterar.");

            else if (campo.Equals(ProdutoEnumerators.CamposForAlteracaoLoteEnumerator.CLASSE))
            {
                if ((newCampo as Classe == null))
                    throw new ExceptionFP("Objeto inválido.");
            }
            else if (campo.Equals(ProdutoEnumerators.CamposForAlteracaoLoteEnumerator.SUBCLASSE))
            {
                if ((newCampo as Subclasse == null))
                    throw new ExceptionFP("Objeto inválido.");
            }
            else if (campo.Equals(ProdutoEnumerators.CamposForAlteracaoLoteEnumerator.GRUPO))
            {
                if ((newCampo as Grupo == null))
                    throw new ExceptionFP("Objeto inválido.");
            }
            else if (campo.Equals(ProdutoEnumerators.CamposForAlteracaoLoteEnumerator.FAMILIA))
            {
                if ((newCampo as Familia == null))
                    throw new ExceptionFP("Objeto inválido.");
            }
            else if (campo.Equals(ProdutoEnumerators.CamposForAlteracaoLoteEnumerator.MARCA))
            {
                if ((newCampo as Marca == null))
                    throw new ExceptionFP("Objeto inválido.");
            }
            else if (campo.Equals(ProdutoEnumerators.CamposForAlteracaoLoteEnumerator.AREA_DE_IMPRESSAO))
            {
                if ((newCampo as Area_Impressao == null))
                    throw new ExceptionFP("Objeto inválido.");
            }
            else if (campo.Equals(ProdutoEnumerators.CamposForAlteracaoLoteEnumerator.CLASSIFICACAOMERCADOLOGICA))
            {
                if ((newCampo as Classificacao_Mercadologica == null))
                    throw new ExceptionFP("Objeto inválido.");
            }
            else if (campo.Equals(ProdutoEnumerators.CamposForAlteracaoLoteEnumerator.CLASSE_IMPOSTO))
            {
                if ((newCampo as ClasseImposto == null))
                    throw new ExceptionFP("Objeto inválido.");

                // Same default-Codigo test as the from/to overload: an unselected tax class is
                // refused.
                if (((ClasseImposto)newCampo).Codigo.Equals(new ClasseImposto().Codigo))
                    throw new ExceptionFP("Informe uma Classe de Imposto. Esse campo é obrigatório");
            }
            else if (campo.Equals(ProdutoEnumerators.CamposForAlteracaoLoteEnumerator.UNIDADE_DE_VENDA))
            {
                if ((newCampo as UnidadeMedida == null))
                    throw new ExceptionFP("Objeto inválido.");

                if (((UnidadeMedida)newCampo).Ide.isEmpty())
                    throw new ExceptionFP("Informe uma unidade de venda. Esse campo é obrigatório");
            }
            else if (campo.Equals(ProdutoEnumerators.CamposForAlteracaoLoteEnumerator.CEST))
            {
                if ((newCampo as Cest == null))
                    throw new ExceptionFP("Objeto inválido.");
            }
            else if (campo.Equals(ProdutoEnumerators.CamposForAlteracaoLoteEnumerator.NCM))
            {
                if ((newCampo as string == null))
                    throw new ExceptionFP("Objeto inválido.");

                if (newCampo.ToString().isEmpty())
                    throw new ExceptionFP("Informe um NCM. Esse campo é obrigatório");
            }

            else if (campo.Equals(ProdutoEnumerators.CamposForAlteracaoLoteEnumerator.NOME))
            {
                // For NOME, the value is the whole list of products whose NomeAlterar will be
                // written, as passed by updateNomeEmLote.
                if ((newCampo as List<Produto> == null))
                    throw new ExceptionFP("Objeto inválido.");

                // A single product with an empty NomeAlterar rejects the entire batch.
                if ((((List<Produto>)newCampo).Where(i => i.NomeAlterar.isEmpty())).Any())
                    throw new ExceptionFP("Nome é obrigatório");
            }

            else if (campo.Equals(ProdutoEnumerators.CamposForAlteracaoLoteEnumerator.PRECO_VENDA))
            {
                if ((newCampo as ProdutoPreco == null))
                    throw new ExceptionFP("Objeto inválido.");
            }
            else if (campo.Equals(ProdutoEnumerators.CamposForAlteracaoLoteEnumerator.DESCONTINUADO_ITEM))
            {
                if ((newCampo as Produto == null))
                    throw new ExceptionFP("Objeto inválido.");
            }
            else if (campo.Equals(ProdutoEnumerators.CamposForAlteracaoLoteEnumerator.DESCONTINUADO_SUBONJUNTO))
            {
                // A boxed bool passes the as bool? test and only null fails, so both true and
                // false are accepted.
                if ((newCampo as bool? == null))
                    throw new ExceptionFP("Objeto inválido.");
            }
            else if (campo.Equals(ProdutoEnumerators.CamposForAlteracaoLoteEnumerator.SERVICO_ECOMMERCE))
            {
                if ((newCampo as List<int> == null))
                    throw new ExceptionFP("Objeto inválido.");

                // An empty list of branch numbers is refused; at least one branch must be
                // selected.
                if (newCampo.ToString().isEmpty() || !((List<int>)newCampo).Any())
                    throw new ExceptionFP("Selecione pelo menos uma filial para sincronizar");
            }
        }

    }
}
