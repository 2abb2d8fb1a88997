/*
 * Builds the SQL text used to read product movement line items for a SPED export. Nothing is run
 * here: each method returns a string fragment for a caller to put into a query. selectForSped
 * lists the line item's own columns. selectCompleteForSped adds to these the columns of the
 * product, sale unit, CEST, grade, size, colour and composition. joinForSped supplies the joins
 * that bring those tables in, so the complete select only works in a query that also contains
 * these joins, and the sale unit alias aliasUnVnd must be the same in both.
 */
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Util.Enumerators;
using Util.Extensions;
using Entity;

namespace DAL.DataRecords
{
    public partial class Movimento_ProdutoDR : DALCore.DataRecords.Movimento_ProdutoCoreDR
    {
        #region - selects && joins -
        
        /// <summary>
        /// Returns only a comma-separated column list, with no SELECT keyword and no trailing
        /// comma, so a caller can place it after SELECT or put it inside a longer list, as
        /// selectCompleteForSped does.
        /// </summary>
        public string selectForSped()
        {
            // Each column comes from a property lambda rather than a typed name. To add a field,
            // put a comma after the last entry and add the new one before the closing quote; a
            // dangling comma would break every query built from this list. The line breaks and
            // indentation become part of the SQL as whitespace.
            return $@"{SqlField.get( () => Ide)},
                      {SqlField.get( () => Movimento__Ide)},
                      {SqlField.get( () => Tipo)},
                      {SqlField.get( () => Qtde)},
                      {SqlField.get( () => Valor_Total)},
                      {SqlField.get( () => Valor_Seguro)},
                      {SqlField.get( () => Desc_Valor)},
                      {SqlField.get( () => Valor_Final)},
                      {SqlField.get( () => Valor_Promocao)},
                      {SqlField.get( () => FormaPagamentoDesconto)},
                      {SqlField.get( () => Perc_Cred_ICMS)},
                      {SqlField.get( () => Valor_Cred_ICMS)},
                      {SqlField.get( () => Complemento)},
                      {SqlField.get( () => CFOP)},
                      {SqlField.get( () => vFCP)},
                      {SqlField.get( () => vICMSUFDest)},
                      {SqlField.get( () => vICMSUFRemet)},
                      {SqlField.get( () => CSOSN)},
                      {SqlField.get( () => ICMS_CST)},
                      {SqlField.get( () => Base_ICMS)},
                      {SqlField.get( () => ICMS_Perc)},
                      {SqlField.get( () => pFCP)},
                      {SqlField.get( () => Valor_ICMS)},
                      {SqlField.get( () => IPI_CST)},
                      {SqlField.get( () => PIS_CST)},
                      {SqlField.get( () => COFINS_CST)},
                      {SqlField.get( () => Base_PIS)},
                      {SqlField.get( () => PIS_Perc)},
                      {SqlField.get( () => Valor_PIS)},
                      {SqlField.get( () => Base_COFINS)},
                      {SqlField.get( () => COFINS_Perc)},
                      {SqlField.get( () => Valor_COFINS)},
                      {SqlField.get( () => Valor_ICMS_ST)},
                      {SqlField.get( () => pFCPST)},
                      {SqlField.get( () => vFCPST)},
                      {SqlField.get( () => Base_ICMS_ST)},
                      {SqlField.get( () => ICMS_Perc_ST)},
                      {SqlField.get( () => Base_IPI)},
                      {SqlField.get( () => Valor_IPI)},
                      {SqlField.get( () => pRedBC)},
                      {SqlField.get( () => Origem_Mercadoria)},
                      {SqlField.get( () => Produto__Codigo)},
                      {SqlField.get( () => Produto__Ide)},
                      {SqlField.get( () => Relacionado__Ide)},
                      {SqlField.get( () => Efetivado_Estoque_Data)},
                      {SqlField.get( () => Linha)},
                      {SqlField.get( () => DctfNatRecPIS)},
                      {SqlField.get( () => NatRecPisCofins)},
                      {SqlField.get( () => DctfNatRecCofins)},
                      {SqlField.get( () => Valor_Outro)},
                      {SqlField.get( () => Valor_ICMS_ST_Ret)},
                      {SqlField.get( () => Base_ICMS_ST_Ret)},
                      {SqlField.get( () => ICMS_Perc_ST_Ret)},
                      {SqlField.get( () => AdRemIcmsMonofasico)},
                      {SqlField.get( () => AdRemIcmsMonofasicoReducao)},
                      {SqlField.get( () => AdRemIcmsMonofasicoRetido)},
                      {SqlField.get( () => PercentualDestinoAdRemIcmsMonofasicoRetencao)},
                      {SqlField.get( () => PercentualDiferimentoMonofasico)}";
        }

        /// <summary>
        /// Puts the line item's columns first, then the columns of related records. The sale unit
        /// list gets aliasUnVnd, the same alias its join uses, and CEST gets null. The group table
        /// is joined but none of its columns are selected, so that join only filters rows.
        /// </summary>
        public string selectCompleteForSped()
        {
            // Every piece must return a non-empty list, or an empty entry leaves two commas
            // together. Composition columns come from a LEFT JOIN, so they read as NULL for
            // products that have no composition.
            return $@" 
                    {selectForSped()},
                    {ProdutoForSpedDR.selectForSped()},
                    {ProdutoForSpedDR.UnidadeVendaDR.selectForSped(aliasUnVnd)},
                    {ProdutoForSpedDR.CESTDR.selectForSped(null)},
                    {ProdutoSpedGradeDR.selectForSped()}, 
                    {ProdutoSpedGradeDR.TamanhoDR.selectForSped()}, 
                    {ProdutoSpedGradeDR.CorDR.selectForSped()},
                    {ProdutoComposicaoSpedDR.selectForSped()}";
        }
        
        /// <summary>
        /// Returns join clauses meant to follow a FROM on this record's TABLE_ALIAS, which the
        /// first join uses for its left side. The order is required: the sale unit, group and CEST
        /// joins use product columns, and the size and colour joins use grade columns, so each
        /// table has to be joined before anything that refers to it. The grade is matched by
        /// Produto__Codigo_Grade against its Codigo, not its Ide.
        /// </summary>
        public string joinForSped()
        {
            // The joins are INNER but the composition's, which a plain product lacks: a line item
            // missing any of the others drops out of the export: product, sale unit, group, CEST,
            // a non-deleted grade, size or colour. Status filters sit on the ON clause, so deleted
            // grade and composition rows never match.
            return $@"{SqlJoin.join(SqlJoin.TIPO_JOIN.INNER_JOIN, ProdutoForSpedDR.TABLE_ALIAS, () => Produto__Ide, () => ProdutoForSpedDR.Ide, TABLE_ALIAS)}
                      {SqlJoin.join(SqlJoin.TIPO_JOIN.INNER_JOIN, ProdutoForSpedDR.UnidadeVendaDR.TABLE_ALIAS, () => ProdutoForSpedDR.Unidade_Venda__Ide, () => ProdutoForSpedDR.UnidadeVendaDR.Ide, "", null, aliasUnVnd)}
                      {SqlJoin.join(SqlJoin.TIPO_JOIN.INNER_JOIN, ProdutoForSpedDR.GrupoDR.TABLE_ALIAS, () => ProdutoForSpedDR.Grupo__Ide, () => ProdutoForSpedDR.GrupoDR.Ide)}
                      {SqlJoin.join(SqlJoin.TIPO_JOIN.INNER_JOIN, ProdutoForSpedDR.CESTDR.TABLE_ALIAS, () => ProdutoForSpedDR.CEST, () => ProdutoForSpedDR.CESTDR.Ide)}
                      {SqlJoin.join(SqlJoin.TIPO_JOIN.INNER_JOIN, ProdutoSpedGradeDR.TABLE_ALIAS, () => Produto__Codigo_Grade, () => ProdutoSpedGradeDR.Codigo)} AND {SqlField.tableAndField(() => ProdutoSpedGradeDR.Status)} <> {Registro.Status.Excluido.toInt()}
                      {SqlJoin.join(SqlJoin.TIPO_JOIN.INNER_JOIN, ProdutoSpedGradeDR.TamanhoDR.TABLE_ALIAS, () => ProdutoSpedGradeDR.Tamanho__Ide, () => ProdutoSpedGradeDR.TamanhoDR.Ide)}
                      {SqlJoin.join(SqlJoin.TIPO_JOIN.INNER_JOIN, ProdutoSpedGradeDR.CorDR.TABLE_ALIAS, () => ProdutoSpedGradeDR.Cor__Ide, () => ProdutoSpedGradeDR.CorDR.Ide)}
                      {SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT_JOIN, ProdutoComposicaoSpedDR.TABLE_ALIAS, () => ProdutoForSpedDR.Ide, () => ProdutoComposicaoSpedDR.Produto__Ide)} AND {SqlField.tableAndField(() => ProdutoComposicaoDR.Status)} <> {Registro.Status.Excluido.toInt()}
                      ";
        }

        #endregion
    }
}
