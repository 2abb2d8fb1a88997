/*
 * Stores and loads the product lines of a transfer. Each method builds a new
 * Transferencia_ProdutoDAL, sets its where or field text with a matching parameter list, and runs
 * one query. save picks insert or update by first checking whether the Ide exists. delProdutos
 * uses list and save to mark lines as excluded rather than delete rows. list enriches lines
 * through fill, while listTransferenciaProdutoByIdes returns them as read.
 * geraTransferencia_ProdutosByListMovimento_Produto builds lines in memory from movement items,
 * pricing them from the default cost table when transfer with price is on.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using DAL;
using DAL.DataRecords;
using DALCore.Databases.SqlRecords;
using Entity;
using Util;
using Util.Exceptions;
using Util.Extensions;

namespace BLL
{
    public class Transferencia_ProdutoBLL{

        public static bool valNotExists(Transferencia_Produto obj){
            Transferencia_ProdutoDAL db = new Transferencia_ProdutoDAL();
            // The parameter name comes from SqlFilter.get on the same column expression, so it
            // matches the placeholder that SqlFilter.equal writes into the filter.
            db.where = "(" + SqlFilter.equal(() => db.tbl.Ide) + ")";
            
            var d = db;
            List<SqlParameter> c = new List<SqlParameter>();
            c.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, obj.Ide));
            d.param = c;
            return db.notExists();
        }

        public static void save(Transferencia_Produto obj){
            // The Ide is filled before the existence check, so a new object gets a Guid, is not
            // found, and is inserted.
            obj.Ide = obj.Ide.genGuidIfEmpty();
            // Outside the sync bridge the change time is stamped and SaveWeb is cleared. Under the
            // bridge the incoming values are kept as they are.
            if (!Login.get.IsSyncBridge)
            {
                obj.Data_Alteracao = DateTime.Now;
                obj.SaveWeb = false;
            }
            Transferencia_ProdutoDAL db = new Transferencia_ProdutoDAL();
            // The existence check and the write are two separate queries.
            if (valNotExists(obj))
                db.insert(obj);
            else db.update(obj);
        }

        /// <summary>
        /// Moves every line from one product Ide to another. The where placeholder gets the "old"
        /// suffix so that it and the new value, both on Produto__Ide, bind to two separate
        /// parameters.
        /// </summary>
        public static void updateProdutoIde(Guid ideAntigo, Guid ideNovo)
        {
            Transferencia_ProdutoDAL db = new Transferencia_ProdutoDAL();
            db.field = SqlFilter.equalOnlyField(() => db.tbl.Produto__Ide) ?? "";
            db.where = "(" + SqlFilter.equalOnlyField(() => db.tbl.Produto__Ide, "old") + ")";
            
            var d = db;
            List<SqlParameter> c = new List<SqlParameter>();
            c.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Produto__Ide), SqlDbType.UniqueIdentifier, ideNovo));
            c.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Produto__Ide, "old"), SqlDbType.UniqueIdentifier, ideAntigo));
            d.param = c;
            
            db.updateField();
        }

        /// <summary>
        /// Follows the same pattern as updateProdutoIde, applied to ProdutoGrade__Ide.
        /// </summary>
        public static void updateProdutoGradeIde(Guid ideAntigo, Guid ideNovo)
        {
            Transferencia_ProdutoDAL db = new Transferencia_ProdutoDAL();
            db.field = SqlFilter.equalOnlyField(() => db.tbl.ProdutoGrade__Ide) ?? "";
            db.where = SqlFilter.equalOnlyField(() => db.tbl.ProdutoGrade__Ide, "old") ?? "";
            
            var d = db;
            List<SqlParameter> c = new List<SqlParameter>();
            c.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoGrade__Ide), SqlDbType.UniqueIdentifier, ideNovo));
            c.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.ProdutoGrade__Ide, "old"), SqlDbType.UniqueIdentifier, ideAntigo));
            d.param = c;
            
            db.updateField();
        }

        private static Transferencia_Produto fill(Transferencia_Produto obj){
            obj.Tabela_Preco = TabelaPrecoBLL.get(obj.Tabela_Preco__Ide);
            
            // A line with a grade Ide is resolved through the grade; otherwise it is resolved by
            // product code. For example, an empty ProdutoGrade__Ide with code 123 looks up product
            // 123.
            Produto prod = obj.ProdutoGrade__Ide.isNotEmpty() ? ProdutoBLL.getByIdeGrade(obj.ProdutoGrade__Ide) : ProdutoBLL.get(obj.Produto__Codigo);

            // A product whose Ide comes back empty counts as not found, and the message includes
            // the product code.
            if (prod.Ide.isEmpty())
                throw new ExceptionFP("Prod: " + obj.Produto__Codigo + " - Um produto desta transferência não foi encontrado no banco de dados local.");
            obj.Produto = prod;
            // The composition is loaded only for manufactured products.
            if(obj.Produto.Fabricado) 
                obj.Produto.ProdutosComposicao = ProdutoComposicaoBLL.getByProdutoToLight(obj.Produto.Ide);

            return obj;
        }

        private static List<Transferencia_Produto> fillList(List<Transferencia_Produto> lo){
            // fill changes each item in place, so the list comes back with the same objects.
            lo.ForEach(i => fill(i));
            return lo;
        }

        public static List<Transferencia_Produto> list(Guid transfIde){
            Transferencia_ProdutoDAL db = new Transferencia_ProdutoDAL();
            // Lines whose Tipo equals the excluded description are filtered out, so marked lines
            // never reach callers.
            db.where = SqlFilter.equal(() => db.tbl.Transferencia__Ide) + " AND\r\n                          " + 
                       SqlFilter.notEqual(() => db.tbl.Tipo);
            
            var d = db;
            List<SqlParameter> c = new List<SqlParameter>();
            c.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Transferencia__Ide), SqlDbType.UniqueIdentifier, transfIde));
            c.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Tipo), SqlDbType.VarChar, Movimento_Produto.TIPO.EXCLUIDO.toStringDescription()));
            d.param = c;
            return fillList(db.list());
        }

        public static List<Transferencia_Produto> listTransferenciaProdutoByIdes(List<Guid> idesTransferenciaProduto){
            // An empty id list returns at once, so no IN filter is built from an empty set.
            if (idesTransferenciaProduto.isEmpty())
                return new List<Transferencia_Produto>();

            Transferencia_ProdutoDAL db = new Transferencia_ProdutoDAL();
            db.where = SqlFilter.inForGuid(() => db.tbl.Ide, idesTransferenciaProduto) ?? "";
            return db.list();
        }

        public static void delProdutos(Guid transfIde){
            Transferencia_ProdutoDAL db = new Transferencia_ProdutoDAL();            
            List<Transferencia_Produto> lo = list(transfIde);
            // Each active line gets the excluded Tipo and is saved again. Because list skips
            // excluded lines, a second call finds nothing left to mark.
            lo.ForEach(i =>{ 
                i.Tipo = Movimento_Produto.TIPO.EXCLUIDO.toStringDescription(); 
                save(i); 
            });
        }

        /// <summary>
        /// Builds a movement item from the transfer line, adds it to obj.Produtos, saves it, then
        /// adjusts stock. The stock adjustment gets !semEstoque and whether the operation type is
        /// an outgoing transfer.
        /// </summary>
        public static void saveMovimento_Produto(Movimento obj, Transferencia_Produto transfProd, bool semEstoque){
            Movimento_Produto entMp = MovimentoBLL.getTransferenceItem(obj, transfProd, semEstoque);

            obj.Produtos.Add(entMp);

            Movimento_ProdutoBLL.save(entMp, true, true, false, false, false, false);

            Estoque_AtualBLL.inventoryAdjustment(obj, entMp, !semEstoque, obj.Tipo_Operacao.Equals(Operacao.TIPO.TRANSFERENCIA_SAIDA.toStringDescription()), true, false, false, true, false, false, null, false, false);
        }


        public static void geraTransferencia_ProdutosByListMovimento_Produto(Transferencia o, List<Movimento_Produto> lo){
            // Both configs are read once, before the loop.
            bool trasfcp = Configs.Transferencia_ConfigBLL.get().Transferencia_Com_Preco;
            Entity.Configs.Tabela_Preco_Config tc = Configs.Tabela_Preco_ConfigBLL.get();

            foreach (Movimento_Produto i in lo){
                // Each line gets a fresh Guid and an empty Tipo, so it is not excluded. Its grade
                // comes from the product's selected grade.
                Transferencia_Produto tp = new Transferencia_Produto(){
                    Ide = Guid.NewGuid(),
                    Transferencia__Ide = o.Ide,
                    Tipo = string.Empty,
                    Produto = i.Produto,
                    Qtde = i.Qtde,
                    Produto__Tipo = i.Produto.Tipo,
                    ProdutoGrade__Ide = i.Produto.SelectedGrade.Ide,
                    Produto__Codigo_Grade = i.Produto.SelectedGrade.Codigo,
                    DesefetivadoEstoque = i.Desefetivado_Estoque,
                    DesefetivadoEstoqueData = i.Desefetivado_Estoque_Data,
                    DesefetivadoEstoquePor__Ide = i.Desefetivado_Estoque_Por,
                    DesefetivadoEstoqueMachineMac = i.Desefetivado_Estoque_Machine_Mac,
                    DesefetivadoEstoqueMachineName = i.Desefetivado_Estoque_Machine_Name,
                    DesefetivadoEstoqueVersao = i.Desefetivado_Estoque_Versao,
                    DesefetivadoEstoqueBridge = i.Desefetivado_Estoque_Bridge
                };

                if(trasfcp) {

                    // Both the config value and the default cost table are the same for every
                    // item. So when it is missing, the throw happens on the first item, before
                    // anything is added to o.
                    if (tc.Tabela_Padrao_Custo.Equals(Guid.Empty)){
                        throw new ExceptionFP("Não existe tabela de preço configurada, configure a tabela de Custo padrão a ser utilizada");
                    }

                    tp.Valor_Unit = i.Produto.getPrecoTabela(tc.Tabela_Padrao_Custo, true);
                    // For example, a unit value of 2.50 with Qtde 4 gives a total of 10.00.
                    tp.Valor_Total = tp.Valor_Unit * tp.Qtde;
                    tp.Tabela_Preco__Ide = tc.Tabela_Padrao_Custo;
                }

                // Lines are only added in memory; nothing is saved here.
                o.Transferencia_Produtos.Add(tp);
            }
        }
    }
}
