/*
 * Maps SqlDataReader rows onto Movimento and Movimento_Produto entities for the cash-register
 * summaries, the point-of-sale search and the sales report. It also builds the SELECT list, joins,
 * parameters and ORDER BY of a query that loads a movement with its operation, cash register,
 * branch, customer, seller, operator and fiscal documents. The small fill methods read only a few
 * columns each and leave every other property at its default. Each buildIndex method registers the
 * same sub-records, under the same aliases, that its paired fill method reads, and those aliases
 * also match the ones used in the SELECT list and joins.
 */
using DALCore.Databases.SqlRecords;
using DALCore.DataRecords;
using Entity;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq.Expressions;
using Util.Extensions;

namespace DAL.DataRecords
{
    public partial class MovimentoDR : MovimentoCoreDR
    {
        #region Metodos

        #region fillListaResumoCaixaMov

        /// <summary>
        /// Builds one row of the canceled-movements summary: table, sequence, Desefetivado_Data,
        /// the Apelido of Funcionario_Desefetivacao and the final total; the movement's own Ide is
        /// not read here.
        /// </summary>
        internal Movimento fillResumoMovCanceladosByCaixaMov(SqlDataReader dr)
        {
            Movimento movimento = new Movimento();

            // The table columns are read under Movimento_MesaDR.MesaDR names, so the query feeding
            // this reader is expected to join the table record and select those columns.
            movimento.Movimento_Mesa.Mesa.Ide = dr.toGuid(Movimento_MesaDR.MesaDR.Ide);
            movimento.Sequencia = dr.toInt(Sequencia);
            movimento.Movimento_Mesa.Mesa.Numero = dr.toInt(Movimento_MesaDR.MesaDR.Numero);
            movimento.Desefetivado_Data = dr.toDateTime(Desefetivado_Data);
            movimento.Funcionario_Desefetivacao.Apelido = dr.toString(Funcionario_DesefetivacaoDR.Apelido);
            movimento.Total_Final = dr.toDecimal(Total_Final);

            return movimento;
        }

        /// <summary>
        /// Header row for the canceled-items summary; unlike fillResumoMovCanceladosByCaixaMov it
        /// also reads the movement's Ide alongside table and sequence.
        /// </summary>
        internal Movimento fillCabecalhoResumoItensCanceladosByCaixaMov(SqlDataReader dr)
        {
            Movimento movimento = new Movimento();

            movimento.Ide = dr.toGuid(Ide);
            movimento.Movimento_Mesa.Mesa.Ide = dr.toGuid(Movimento_MesaDR.MesaDR.Ide);
            movimento.Sequencia = dr.toInt(Sequencia);
            movimento.Movimento_Mesa.Mesa.Numero = dr.toInt(Movimento_MesaDR.MesaDR.Numero);

            return movimento;
        }

        /// <summary>
        /// Header for the service-fee exemption summary, carrying Total_Comissao beside Total_Final
        /// and the table number; its item counterpart, fillItemResumoIsencaoTaxaServicoByCaixaMov,
        /// reads only Comissao and Tipo per item.
        /// </summary>
        internal Movimento fillCabecalhoResumoIsencaoTaxaServicoByCaixaMov(SqlDataReader dr)
        {
            Movimento movimento = new Movimento();

            movimento.Ide = dr.toGuid(Ide);
            movimento.Total_Final = dr.toDecimal(Total_Final);
            movimento.Total_Comissao = dr.toDecimal(Total_Comissao);
            movimento.Movimento_Mesa.Mesa.Numero = dr.toInt(Movimento_MesaDR.MesaDR.Numero);

            return movimento;
        }

        /// <summary>
        /// One canceled item: when and by whom, quantity, unit and final value, product code and
        /// name, and the product's Fracionado flag and Qtde_Decimal.
        /// </summary>
        internal Movimento_Produto fillItemResumoItensCanceladosByCaixaMov(SqlDataReader dr)
        {
            Movimento_Produto item = new Movimento_Produto();

            item.Cancelado_Data = dr.toDateTime(Movimento_ProdutoDR.Cancelado_Data);
            item.Cancelado_FuncionarioObj.Apelido = dr.toString(Movimento_ProdutoDR.Cancelado_FuncionarioObjDR.Apelido);
            item.Qtde = dr.toDecimal(Movimento_ProdutoDR.Qtde);
            item.Valor_Unit = dr.toDecimal(Movimento_ProdutoDR.Valor_Unit);
            item.Valor_Final = dr.toDecimal(Movimento_ProdutoDR.Valor_Final);
            item.Produto.Codigo = dr.toString(Movimento_ProdutoDR.ProdutoDR.Codigo);
            item.Produto.Nome = dr.toString(Movimento_ProdutoDR.ProdutoDR.Nome);
            item.Produto.Fracionado = dr.toBool(Movimento_ProdutoDR.ProdutoDR.Fracionado);
            item.Produto.Qtde_Decimal = dr.toInt(Movimento_ProdutoDR.ProdutoDR.Qtde_Decimal);
            item.MotivoCancelamento = dr.toString(Movimento_ProdutoDR.MotivoCancelamento);

            // A reason text stored on the item wins; only when it is empty is the name of the
            // linked MotivoCancelamento record used. Example: text "A" with a linked reason named
            // "B" gives "A"; empty text with the same link gives "B".
            if (item.MotivoCancelamento.isEmpty())
                item.MotivoCancelamento = dr.toString(Movimento_ProdutoDR.MotivoCancelamentoDR.Nome);

            return item;
        }

        internal Movimento_Produto fillItemResumoIsencaoTaxaServicoByCaixaMov(SqlDataReader dr)
        {
            Movimento_Produto item = new Movimento_Produto();

            item.Comissao = dr.toDecimal(Movimento_ProdutoDR.Comissao);
            item.Tipo = dr.toString(Movimento_ProdutoDR.Tipo);

            return item;
        }

        #endregion

        /// <summary>
        /// Row for the consumption-mode summary: the table Ide comes from the movement's own
        /// Mesa__Ide column rather than a joined table record, and Delivery_Status is kept as the
        /// raw integer.
        /// </summary>
        internal Movimento fillResumoModoConsumoByCaixaMov(SqlDataReader dr)
        {
            Movimento model = new Movimento();

            model.Movimento_Mesa.Mesa.Ide = dr.toGuid(Mesa__Ide);
            model.Delivery_Status = dr.toInt(Delivery_Status);
            model.Total_Final = dr.toDecimal(Total_Final);
            model.Total_Comissao = dr.toDecimal(Total_Comissao);

            return model;
        }

        // Fill para o controle PDV
        public Movimento fillForBuscaPdv(SqlDataReader dr)
        {
            // this.fill reads the movement's own columns; the lines below attach joined records,
            // so the reader carries seller, customer, movement-table, table and the three
            // fiscal-document columns.
            Movimento movimento = this.fill(dr);

            movimento.Vendedor = VendedorDR.fill(dr);
            movimento.Cli_For = Cli_ForDR.fill(dr);
            movimento.Movimento_Mesa = Movimento_MesaDR.fill(dr);
            // Must follow the previous line: Movimento_MesaDR.fill replaces Movimento_Mesa with a
            // new object, so assigning Mesa earlier would land on an object that is then
            // discarded.
            movimento.Movimento_Mesa.Mesa = Movimento_MesaDR.MesaDR.fill(dr);

            movimento.CFe = CFeDR.fill(dr);
            movimento.NFCe = NFCeDR.fill(dr);
            movimento.NFSe = NFSeDR.fill(dr);

            // The emission model follows from the identifier: a non-empty NFCe_Identificador gives
            // NFCe, anything else, including an empty one, gives CFe; the NFSe and CFe records
            // filled above play no part in this choice.
            movimento.setTipo_NFe_Emissao = movimento.NFCe_Identificador.isNotEmpty() ? Movimento_NFe.MODELO.NFCe : Movimento_NFe.MODELO.CFe;

            return movimento;
        }

        // Fill para a tela Relatorios -> Caixa -> Vendas
        public void buildIndexRelMovimentos(SqlDataReader dr, string alias = null)
        {
            // Indexes the movement, operation, item, product and seller columns for the sales
            // report; only the movement's columns are looked up under the caller's alias.
            this.buildIndex(dr, alias);
            OperacaoDR.buildIndex(dr);
            Movimento_ProdutoDR.buildIndex(dr);
            Movimento_ProdutoDR.ProdutoDR.buildIndex(dr);
            VendedorDR.buildIndex(dr);
        }

        public Movimento fillJoinRelMovimentos(SqlDataReader dr)
        {
            var movimento = this.fill(dr);

            movimento.Operacao = OperacaoDR.fill(dr);
            movimento.Vendedor = VendedorDR.fill(dr);

            return movimento;
        }

        // FINAL Fill para a tela Relatorios -> Caixa -> Vendas

        public void buildIndexWithMovMesa(SqlDataReader dr, string alias = null)
        {
            this.buildIndex(dr, alias);

            Movimento_MesaDR.buildIndex(dr);
            Movimento_MesaDR.MesaDR.buildIndex(dr);
        }

        /// <summary>
        /// As in fillForBuscaPdv, the table is attached only after Movimento_Mesa has been replaced
        /// by the object just filled.
        /// </summary>
        public Movimento fillWithMovMesa(SqlDataReader dr, string alias = null)
        {
            var movimento = this.fill(dr);

            movimento.Movimento_Mesa = Movimento_MesaDR.fill(dr);
            movimento.Movimento_Mesa.Mesa = Movimento_MesaDR.MesaDR.fill(dr);

            return movimento;
        }

        /// <summary>
        /// SELECT list for the complete query. Records that occur twice get separate aliases so
        /// their columns do not collide: branch and customer cities, the movement's seller and the
        /// customer's mandatory seller, and the movement's and the seller's cash registers.
        /// </summary>
        public string selectForMovimentoComplete()
        {
            return $@"{allFields()}, 
                    {OperacaoDR.allFields()}, 
                    {this.CaixaDR.allFields(aliasCxMov)}, 
                    {FilialDR.allFields()}, 
                    {FilialDR.CidadesDR.allFields(aliasCidFilial)},
                    {Cli_ForDR.allFields()}, 
                    {Cli_ForDR.CidadesDR.allFields(aliasCidCliente)}, 
                    {Cli_ForDR.Tabela_ObrigatoriaDR.allFields()},
                    {Cli_ForDR.PaisDR.allFields()}, 
                    {Cli_ForDR.Vendedor_ObrigatorioDR.allFields(aliasVndObr)}, 
                    {VendedorDR.allFields(aliasVndMov)}, 
                    {OperadorDR.allFields(aliasOperador)}, 
                    {VendedorDR.CaixaDR.allFields(aliasCxVndMov)},
                    {NFeDR.allFields(aliasNFe)}, 
                    {NFCeDR.allFields(aliasNFCe)}, 
                    {MDFeDR.allFields(aliasMDFe)},
                    {CFeDR.allFields(aliasCFe)},
                    {NFSeDR.allFields(aliasNFSe)}
            ";
        }

        /// <summary>
        /// The seller and operator joins are followed by a Status not-equal filter joined with AND,
        /// which extends that join's condition. Because these are LEFT JOINs, a removed seller or
        /// operator leaves the movement row in place with empty columns instead of dropping it.
        /// </summary>
        public string joinForMovimentoComplete()
        {
            // Each join follows the record its source column belongs to. Filial comes before its
            // Cidades, and Cli_For before its Cidades, Tabela_Obrigatoria, Pais and
            // Vendedor_Obrigatorio. The movement's seller comes before the seller's cash register,
            // which names aliasVndMov as its source. City joins match UF and Cidade together.
            // Every join is a LEFT JOIN, so a movement lacking a customer, seller or fiscal
            // document still yields a row.
            return
                    $@"{SqlJoin.join<int>(SqlJoin.TIPO_JOIN.LEFT_JOIN, NFeDR.TABLE_ALIAS, () => NFe_Identificador, () => NFeDR.Ide, TABLE_ALIAS, null, aliasNFe)}
                      {SqlJoin.join<int>(SqlJoin.TIPO_JOIN.LEFT_JOIN, NFCeDR.TABLE_ALIAS, () => NFCe_Identificador, () => NFCeDR.Ide, "", null, aliasNFCe)}
                      {SqlJoin.join<int>(SqlJoin.TIPO_JOIN.LEFT_JOIN, MDFeDR.TABLE_ALIAS, () => MDFeIdentificador, () => MDFeDR.Ide, "", null, aliasMDFe)}
                      {SqlJoin.join<int>(SqlJoin.TIPO_JOIN.LEFT_JOIN, CFeDR.TABLE_ALIAS, () => CFeIdentificador, () => CFeDR.Ide, "", null, aliasCFe)}
                      {SqlJoin.join<int>(SqlJoin.TIPO_JOIN.LEFT_JOIN, NFSeDR.TABLE_ALIAS, () => NFSeIdentificador, () => NFSeDR.Ide, "", null, aliasNFSe)}
                      {SqlJoin.join<int>(SqlJoin.TIPO_JOIN.LEFT_JOIN, FilialDR.TABLE_ALIAS, () => Filial__Codigo, () => FilialDR.Codigo, "", null, null)}
                      {SqlJoin.join<int>(SqlJoin.TIPO_JOIN.LEFT_JOIN, OperacaoDR.TABLE_ALIAS, () => Operacao__Ide, () => OperacaoDR.Ide, "", null, null)}
                      {SqlJoin.join<int>(SqlJoin.TIPO_JOIN.LEFT_JOIN, CaixaDR.TABLE_ALIAS, () => Caixa__Ide, () => CaixaDR.Ide, "", null, aliasCxMov)}
                      {SqlJoin.join<int>(SqlJoin.TIPO_JOIN.LEFT_JOIN, FilialDR.CidadesDR.TABLE_ALIAS, new List<Expression<Func<int>>> { () => FilialDR.UF, () => FilialDR.Cidade }, new List<Expression<Func<int>>> { () => FilialDR.CidadesDR.UF, () => FilialDR.CidadesDR.Cidade }, "", null, aliasCidFilial, true)}
                      {SqlJoin.join<int>(SqlJoin.TIPO_JOIN.LEFT_JOIN, Cli_ForDR.TABLE_ALIAS, () => Cli_For__Ide, () => Cli_ForDR.Ide, "", null, null)}
                      {SqlJoin.join<int>(SqlJoin.TIPO_JOIN.LEFT_JOIN, Cli_ForDR.CidadesDR.TABLE_ALIAS, new List<Expression<Func<int>>> { () => Cli_ForDR.UF, () => Cli_ForDR.Cidade }, new List<Expression<Func<int>>> { () => Cli_ForDR.CidadesDR.UF, () => Cli_ForDR.CidadesDR.Cidade }, "", null, aliasCidCliente, true)}
                      {SqlJoin.join<int>(SqlJoin.TIPO_JOIN.LEFT_JOIN, Cli_ForDR.Tabela_ObrigatoriaDR.TABLE_ALIAS, () => Cli_ForDR.Tabela_Obrigatoria__Ide, () => Cli_ForDR.Tabela_ObrigatoriaDR.Ide, "", null, null)}
                      {SqlJoin.join<int>(SqlJoin.TIPO_JOIN.LEFT_JOIN, Cli_ForDR.PaisDR.TABLE_ALIAS, () => Cli_ForDR.Pais__Ide, () => Cli_ForDR.PaisDR.Ide, "", null, null)}
                      {SqlJoin.join<int>(SqlJoin.TIPO_JOIN.LEFT_JOIN, Cli_ForDR.Vendedor_ObrigatorioDR.TABLE_ALIAS, () => Cli_ForDR.Vendedor_Obrigatorio__Ide, () => Cli_ForDR.Vendedor_ObrigatorioDR.Ide, "", null, aliasVndObr)}
                      {SqlJoin.join<int>(SqlJoin.TIPO_JOIN.LEFT_JOIN, VendedorDR.TABLE_ALIAS, () => Vendedor__Ide, () => VendedorDR.Ide, "", null, aliasVndMov)} AND {SqlFilter.notEqual<int>(() => VendedorDR.Status, aliasVndMov, null)}             
                      {SqlJoin.join<int>(SqlJoin.TIPO_JOIN.LEFT_JOIN, OperadorDR.TABLE_ALIAS, () => Operador__Ide, () => VendedorDR.Ide, "", null, aliasOperador)} AND {SqlFilter.notEqual<int>(() => OperadorDR.Status, aliasOperador, null)}
                      {SqlJoin.join<int>(SqlJoin.TIPO_JOIN.LEFT_JOIN, VendedorDR.CaixaDR.TABLE_ALIAS, () => VendedorDR.Caixa__Ide, () => VendedorDR.CaixaDR.Ide, "", aliasVndMov, aliasCxVndMov)}
                    ";
        }

        /// <summary>
        /// Supplies the values for the two Status filters in joinForMovimentoComplete, both set to
        /// Registro.Status.REMOVIDO. Names come from SqlFilter.get with the same record and alias
        /// as in the join, which is how each parameter meets its filter. Example: a seller whose
        /// Status equals REMOVIDO fails the filter and is joined as empty.
        /// </summary>
        public List<SqlParameter> paramForMovimentoComplete()
        {
            var param = new List<SqlParameter>();

            param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => VendedorDR.Status, aliasVndMov), System.Data.SqlDbType.Int, Util.Enumerators.Registro.Status.REMOVIDO.toInt()));
            param.Add(SqlDbParameter.create(SqlFilter.get<int>(() => OperadorDR.Status, aliasOperador), System.Data.SqlDbType.Int, Util.Enumerators.Registro.Status.REMOVIDO.toInt()));

            return param;
        }

        public string orderByForMovimentoComplete()
        {
            // A null from SqlOrderBy.ascending becomes an empty string.
            return SqlOrderBy.ascending<int>(() => Id) ?? "";
        }

        /// <summary>
        /// Aliases here mirror those in selectForMovimentoComplete: the same record selected under
        /// two aliases, such as VendedorDR's aliasVndMov, is indexed under that same alias.
        /// </summary>
        public void buildIndexJoinComplete(SqlDataReader dr, string alias = null)
        {
            this.buildIndex(dr, alias);
            OperacaoDR.buildIndex(dr);
            CaixaDR.buildIndex(dr, aliasCxMov);
            FilialDR.buildIndex(dr);
            FilialDR.CidadesDR.buildIndex(dr, aliasCidFilial);
            Cli_ForDR.buildIndex(dr);
            Cli_ForDR.CidadesDR.buildIndex(dr, aliasCidCliente);
            Cli_ForDR.Tabela_ObrigatoriaDR.buildIndex(dr);
            Cli_ForDR.PaisDR.buildIndex(dr);
            Cli_ForDR.Vendedor_ObrigatorioDR.buildIndex(dr, aliasVndObr);
            VendedorDR.buildIndex(dr, aliasVndMov);
            OperadorDR.buildIndex(dr, aliasOperador);
            VendedorDR.CaixaDR.buildIndex(dr, aliasCxVndMov);
            NFeDR.buildIndex(dr, aliasNFe);
            NFCeDR.buildIndex(dr, aliasNFCe);
            MDFeDR.buildIndex(dr, aliasMDFe);
            CFeDR.buildIndex(dr, aliasCFe);
            NFSeDR.buildIndex(dr, aliasNFSe);
        }

        public Movimento fillCabecalhoJoinComplete(SqlDataReader dr, string alias = null)
        {
            // Nested objects are filled after their parents, because each parent fill returns a
            // new object. Filial comes before Filial.Cidades, Cli_For before its city, table,
            // country and mandatory seller, and Vendedor before Vendedor.CaixaPadrao. Reordering
            // would assign into an object that is then replaced.
            var model = this.fill(dr);

            model.Operacao = OperacaoDR.fill(dr);
            model.Caixa = CaixaDR.fill(dr);
            model.Filial = FilialDR.fill(dr);
            model.Filial.Cidades = FilialDR.CidadesDR.fill(dr);
            model.Cli_For = Cli_ForDR.fill(dr);
            model.Cli_For.Cidades = Cli_ForDR.CidadesDR.fill(dr);
            model.Cli_For.Tabela_Obrigatoria = Cli_ForDR.Tabela_ObrigatoriaDR.fill(dr);
            model.Cli_For.Pais = Cli_ForDR.PaisDR.fill(dr);
            model.Cli_For.Vendedor_Obrigatorio = Cli_ForDR.Vendedor_ObrigatorioDR.fill(dr);
            model.Vendedor = VendedorDR.fill(dr);
            model.Operador = OperadorDR.fill(dr);
            // The seller's default cash register comes from the columns indexed under
            // aliasCxVndMov, apart from the movement's own Caixa indexed under aliasCxMov.
            model.Vendedor.CaixaPadrao = VendedorDR.CaixaDR.fill(dr);
            model.NFe = NFeDR.fill(dr);
            model.NFCe = NFCeDR.fill(dr);
            model.MDFe = MDFeDR.fill(dr);
            model.CFe = CFeDR.fill(dr);
            model.NFSe = NFSeDR.fill(dr);

            return model;
        }

        #endregion
    }
}
