/*
 * Maps SQL Server query rows into Movimento objects with their related records, for NF-e searches,
 * service-order (OS) history, the general movement search, and loading an order and its items.
 * Each join has up to four parts: an allFields method that builds the column list, a join method
 * that builds the JOIN text, a buildIndex method that prepares each record against the open
 * reader, and a fill method that reads the current row into entities. For a query, the same
 * related records, the same aliases and the same Needs* flags must be used in every part. A flag
 * that is true in one part but false in another makes fill read columns the query never selected.
 */
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using DALCore.DataRecords;
using Entity;
using Util;

namespace DAL.DataRecords
{
    public partial class MovimentoDR : MovimentoCoreDR
    {
        #region Busca DANFE NFE
        /// <summary>
        /// Prepares the movement, its Cli_For with the Cli_For's city, and the NF-e record on the
        /// same reader before fillJoinForSearchWithNFe is called. Only the movement itself takes
        /// the optional alias. NFeDR is indexed here without aliasNFe, so the NF-e columns must not
        /// carry that alias in this query.
        /// </summary>
        public void buildIndexJoinForSearchWithNFe(System.Data.SqlClient.SqlDataReader dr, string alias = null)
        {
            this.buildIndex(dr, alias);
            this.Cli_ForDR.buildIndex(dr);
            this.Cli_ForDR.CidadesDR.buildIndex(dr);
            this.NFeDR.buildIndex(dr);
        }

        /// <summary>
        /// Needs buildIndexJoinForSearchWithNFe on the same reader first. Builds the movement, then
        /// hangs the Cli_For, its city and the NF-e record from the same row onto it. The movement
        /// is always marked with the NF-e emission model, whatever the row holds.
        /// </summary>
        public Movimento fillJoinForSearchWithNFe(System.Data.SqlClient.SqlDataReader dr)
        {
            var eEntidade = this.fill(dr);

            eEntidade.Cli_For = this.Cli_ForDR.fill(dr);
            eEntidade.Cli_For.Cidades = this.Cli_ForDR.CidadesDR.fill(dr);
            eEntidade.NFe = this.NFeDR.fill(dr);
            eEntidade.setTipo_NFe_Emissao = Movimento_NFe.MODELO.NFe;

            return eEntidade;
        }
        #endregion Busca DANFE NFE

        #region JoinHistoricoOS
        /// <summary>
        /// Column list for the OS history query. The groups come in this order: movement, OS,
        /// Cli_For, OS situation, OS type. buildIndexJoinHistoricoOS and fillJoinHistoricoOS handle
        /// them in the same order. The line breaks and padding only make the generated SQL easier
        /// to read.
        /// </summary>
        public string allFieldsForHistoricoOS()
        {
            return this.allFields() + $", \r\n " +
                                       $"                       {this.Movimento_OSDR.allFields()}, \r\n " +
                                       $"                       {this.Cli_ForDR.allFields()}, \r\n " +
                                       $"                       {this.Movimento_OSDR.OS_SituacaoDR.allFields()}, \r\n " +
                                       $"                       {this.Movimento_OSDR.OS_TipoDR.allFields()}";
        }

        /// <summary>
        /// Reads one history row. The OS is assigned first because its situation and type are then
        /// set on that OS object. Run buildIndexJoinHistoricoOS on this reader beforehand.
        /// </summary>
        public Movimento fillJoinHistoricoOS(System.Data.SqlClient.SqlDataReader dr)
        {
            var eEntidade = this.fill(dr);
            eEntidade.Movimento_OS = this.Movimento_OSDR.fill(dr);
            eEntidade.Cli_For = this.Cli_ForDR.fill(dr);
            eEntidade.Movimento_OS.OS_Situacao = this.Movimento_OSDR.OS_SituacaoDR.fill(dr);
            eEntidade.Movimento_OS.OS_Tipo = this.Movimento_OSDR.OS_TipoDR.fill(dr);

            return eEntidade;
        }

        /// <summary>
        /// Prepares the movement and the four related records for the history reader. The optional
        /// alias applies only to the movement's own columns.
        /// </summary>
        public void buildIndexJoinHistoricoOS(System.Data.SqlClient.SqlDataReader dr, string alias = null)
        {
            this.buildIndex(dr, alias);
            this.Movimento_OSDR.buildIndex(dr);
            this.Cli_ForDR.buildIndex(dr);
            this.Movimento_OSDR.OS_SituacaoDR.buildIndex(dr);
            this.Movimento_OSDR.OS_TipoDR.buildIndex(dr);
        }

        /// <summary>
        /// Every join here is INNER. A movement appears in the history only if it has an OS, a
        /// Cli_For, and an OS situation and OS type row. Only the first join passes this record's
        /// TABLE_ALIAS as an extra argument.
        /// </summary>
        public string joinForHistoricoOS()
        {
            return SqlJoin.join<int>(SqlJoin.TIPO_JOIN.INNER, Movimento_OSDR.TABLE_ALIAS, () => Movimento_OS__Ide, () => Movimento_OSDR.Ide, TABLE_ALIAS) + $" \r\n " +
                    SqlJoin.join<int>(SqlJoin.TIPO_JOIN.INNER, Cli_ForDR.TABLE_ALIAS, () => Cli_For__Ide, () => Cli_ForDR.Ide) + $" \r\n " +
                    SqlJoin.join<int>(SqlJoin.TIPO_JOIN.INNER, Movimento_OSDR.OS_SituacaoDR.TABLE_ALIAS, () => Movimento_OSDR.OS_Situacao__Ide, () => Movimento_OSDR.OS_SituacaoDR.Ide) + $" \r\n " +
                    SqlJoin.join<int>(SqlJoin.TIPO_JOIN.INNER, Movimento_OSDR.OS_TipoDR.TABLE_ALIAS, () => Movimento_OSDR.OS_Tipo__Ide, () => Movimento_OSDR.OS_TipoDR.Ide);
        }
        #endregion JoinHistoricoOS

        #region Total Informações DTO (Busca, Resumo, PedidoOC, PedidoCustoLoja, TransferenciaPendente)
        /// <summary>
        /// Fixed part of the search column list: the movement, OS, Cli_For, OS situation and type,
        /// and the four fiscal documents (NF-e, NFC-e, CF-e, NFS-e). Each document goes under its
        /// own alias, so the fiscal tables' columns are kept apart. joinForSearch and
        /// buildIndexJoinSearch must use these same aliases.
        /// </summary>
        public string allFieldsForJoinSearch()
        {
            var camposReturn = this.allFields() + $", \r\n " +
                                                  $"                       {this.Movimento_OSDR.allFields()}, \r\n " +
                                                  $"                       {this.Cli_ForDR.allFields()}, \r\n " +
                                                  $"                       {this.Movimento_OSDR.OS_SituacaoDR.allFields()}, \r\n " +
                                                  $"                       {this.Movimento_OSDR.OS_TipoDR.allFields()}, \r\n " +
                                                  $"                       {this.NFeDR.allFields(aliasNFe)}, \r\n " +
                                                  $"                       {this.NFCeDR.allFields(aliasNFCe)}, \r\n " +
                                                  $"                       {this.CFeDR.allFields(aliasCFe)},\r\n" +
                                                  $"                       {this.NFSeDR.allFields(aliasNFSe)}\r\n";

            // Optional groups follow, one per Needs* flag. The same flags decide the matching
            // joins in joinForSearch, the index steps in buildIndexJoinSearch and the reads in
            // fillJoinSearch.
            if (NeedsOperacao)
                camposReturn += ", " + this.OperacaoDR.allFields();

            if (NeedsCaixa)
                camposReturn += ", " + this.CaixaDR.allFields();

            if(NeedsFilial)
                camposReturn += ", " + this.FilialDR.allFields();

            // A table needs two column groups: the movement-table link and the table itself.
            if (NeedsMesa)
                camposReturn += $", {this.Movimento_MesaDR.allFields()}, \r\n" +
                                $"                            {this.Movimento_MesaDR.MesaDR.allFields()}";

            if (NeedsVendedor)
                camposReturn += ", " + VendedorDR.allFields();

            if(NeedsOperador)
                camposReturn += ", " + OperadorDR.allFields(aliasOperador);

            if (NeedsTicketImpressaoPor)
                camposReturn += ", " + TicketImpressaoPorDR.allFields(aliasTicketImpressao);

            if (NeedsContato)
                camposReturn += ", " + PessoaContatoDR.allFields();

            if (NeedsConferidoPor)
                camposReturn += ", " + ConferidoPorDR.allFields(aliasConferidoPor);

            // The second vendor selects the commission column set under aliasVendedor2 rather than
            // the full allFields list. The same narrower set is used again in
            // buildIndexVendedorForComissao and fillVendedorForComissao.
            if (NeedsVendedor2)
                camposReturn += ", " + Vendedor2DR.selectVendedorForComissao(aliasVendedor2);

            return camposReturn;
        }

        /// <summary>
        /// Reads one search row. The eight fixed groups are always read. Each optional group is
        /// read only when its Needs* flag is set. The flags must not change between building the
        /// query and reading its rows.
        /// </summary>
        public Movimento fillJoinSearch(System.Data.SqlClient.SqlDataReader dr)
        {
            var eEntidade = this.fill(dr);
            eEntidade.Movimento_OS = this.Movimento_OSDR.fill(dr);
            eEntidade.Cli_For = this.Cli_ForDR.fill(dr);
            eEntidade.Movimento_OS.OS_Situacao = this.Movimento_OSDR.OS_SituacaoDR.fill(dr);
            eEntidade.Movimento_OS.OS_Tipo = this.Movimento_OSDR.OS_TipoDR.fill(dr);
            eEntidade.NFe = this.NFeDR.fill(dr);
            eEntidade.NFCe = this.NFCeDR.fill(dr);
            eEntidade.CFe = this.CFeDR.fill(dr);
            eEntidade.NFSe = this.NFSeDR.fill(dr);

            if (NeedsOperacao)
                eEntidade.Operacao = this.OperacaoDR.fill(dr);

            if (NeedsCaixa)
                eEntidade.Caixa = this.CaixaDR.fill(dr);

            if (NeedsFilial)
                eEntidade.Filial = this.FilialDR.fill(dr);

            // The table is set on the Movimento_Mesa object just built, so the two reads must stay
            // in this order.
            if (NeedsMesa)
            {
                eEntidade.Movimento_Mesa = this.Movimento_MesaDR.fill(dr);
                eEntidade.Movimento_Mesa.Mesa = this.Movimento_MesaDR.MesaDR.fill(dr);
            }

            if(NeedsVendedor)
                eEntidade.Vendedor = VendedorDR.fill(dr);

            if (NeedsOperador)
                eEntidade.Operador = OperadorDR.fill(dr);

            if (NeedsTicketImpressaoPor)
                eEntidade.TicketImpressoPor = TicketImpressaoPorDR.fill(dr);

            if (NeedsContato)
                eEntidade.PessoaContato = PessoaContatoDR.fill(dr);

            if(NeedsConferidoPor)
                eEntidade.ConferidoPor = ConferidoPorDR.fill(dr);

            // Uses the commission-specific fill to match the narrower column list selected for the
            // second vendor.
            if (NeedsVendedor2)
                eEntidade.Vendedor2 = Vendedor2DR.fillVendedorForComissao(dr);

            return eEntidade;
        }

        /// <summary>
        /// Prepares each record for the search reader. This takes no alias for the movement itself,
        /// unlike the other buildIndex methods. The four fiscal records use the same aliases as in
        /// the column list and the joins.
        /// </summary>
        public void buildIndexJoinSearch(System.Data.SqlClient.SqlDataReader dr)
        {
            this.buildIndex(dr);
            this.Movimento_OSDR.buildIndex(dr);
            this.Cli_ForDR.buildIndex(dr);
            this.Movimento_OSDR.OS_SituacaoDR.buildIndex(dr);
            this.Movimento_OSDR.OS_TipoDR.buildIndex(dr);
            this.NFeDR.buildIndex(dr, aliasNFe);
            this.NFCeDR.buildIndex(dr, aliasNFCe);
            this.CFeDR.buildIndex(dr, aliasCFe);
            this.NFSeDR.buildIndex(dr, aliasNFSe);

            if(NeedsOperacao)
                this.OperacaoDR.buildIndex(dr);

            if (NeedsCaixa)
                this.CaixaDR.buildIndex(dr);

            if (NeedsFilial)
                this.FilialDR.buildIndex(dr);

            if (NeedsMesa)
            {
                this.Movimento_MesaDR.buildIndex(dr);
                this.Movimento_MesaDR.MesaDR.buildIndex(dr);
            }

            if(NeedsVendedor)
                VendedorDR.buildIndex(dr);

            if (NeedsOperador)
                OperadorDR.buildIndex(dr, aliasOperador);

            if (NeedsTicketImpressaoPor)
                TicketImpressaoPorDR.buildIndex(dr, aliasTicketImpressao);

            if (NeedsContato)
                PessoaContatoDR.buildIndex(dr);

            if (NeedsConferidoPor)
                ConferidoPorDR.buildIndex(dr, aliasConferidoPor);

            if (NeedsVendedor2)
                Vendedor2DR.buildIndexVendedorForComissao(dr, aliasVendedor2);
        }

        /// <summary>
        /// Builds the FROM-side joins for the general search. Cli_For is always an INNER join, so a
        /// movement with no matching Cli_For row is left out. The OS join is LEFT only for
        /// TESOURARIA_DETALHADO and INNER for every other treatment. For example, with
        /// TESOURARIA_DETALHADO a movement with no OS still appears, with empty OS columns. With
        /// any other value that movement is dropped. OS situation, OS type and the fiscal documents
        /// are LEFT joins, so their absence never removes a row.
        /// </summary>
        public string joinForSearch(Entity.Movimento.TIPO_TRATAMENTO_MOVIMENTO tratamento)
        {
            var TypeJoin = (tratamento.Equals(Entity.Movimento.TIPO_TRATAMENTO_MOVIMENTO.TESOURARIA_DETALHADO)) ?
                SqlJoin.TIPO_JOIN.LEFT : SqlJoin.TIPO_JOIN.INNER;

            var filter = SqlJoin.join<int>(SqlJoin.TIPO_JOIN.INNER, Cli_ForDR.TABLE_ALIAS, () => Cli_For__Ide, () => Cli_ForDR.Ide, TABLE_ALIAS) + $" \r\n " +
                         SqlJoin.join<int>(TypeJoin, Movimento_OSDR.TABLE_ALIAS, () => Movimento_OS__Ide,() => Movimento_OSDR.Ide) + $" \r\n " +
                         SqlJoin.join<int>(SqlJoin.TIPO_JOIN.LEFT, Movimento_OSDR.OS_SituacaoDR.TABLE_ALIAS,() => Movimento_OSDR.OS_Situacao__Ide,() => Movimento_OSDR.OS_SituacaoDR.Ide) + $" \r\n " +
                         SqlJoin.join<int>(SqlJoin.TIPO_JOIN.LEFT, Movimento_OSDR.OS_TipoDR.TABLE_ALIAS,() => Movimento_OSDR.OS_Tipo__Ide,() => Movimento_OSDR.OS_TipoDR.Ide) + $" \r\n " +
                         SqlJoin.join<int>(SqlJoin.TIPO_JOIN.LEFT, NFeDR.TABLE_ALIAS,() => NFe_Identificador,() => NFeDR.Ide,"",null,aliasNFe) +  $" \r\n " +
                         SqlJoin.join<int>(SqlJoin.TIPO_JOIN.LEFT, NFCeDR.TABLE_ALIAS,() => NFCe_Identificador,() => NFCeDR.Ide,"",null,aliasNFCe) +  $"  \r\n " +
                         SqlJoin.join<int>(SqlJoin.TIPO_JOIN.LEFT, CFeDR.TABLE_ALIAS,() => CFeIdentificador,() => CFeDR.Ide,"", null,aliasCFe) + $" \r\n " +
                         SqlJoin.join<int>(SqlJoin.TIPO_JOIN.LEFT, NFSeDR.TABLE_ALIAS,() => NFSeIdentificador,() => NFSeDR.Ide,"",null,aliasNFSe) + $" \r\n " +
                        $"                            ";

            // The optional joins are all LEFT, so turning a flag on adds columns but never removes
            // movements. Some appends carry no leading separator and rely on the spacing that
            // SqlJoin.join produces.
            if (NeedsOperacao)
                filter += SqlJoin.join<int>(SqlJoin.TIPO_JOIN.LEFT, OperacaoDR.TABLE_ALIAS,  () => Operacao__Ide, () => OperacaoDR.Ide);
            
            if (NeedsCaixa)
                filter += SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, CaixaDR.TABLE_ALIAS, () => Caixa__Codigo, () => CaixaDR.Codigo);

            if(NeedsFilial)
                filter += SqlJoin.join<int>(SqlJoin.TIPO_JOIN.LEFT, FilialDR.TABLE_ALIAS, () => Filial__Codigo, () => FilialDR.Codigo);

            if (NeedsMesa)
                filter += SqlJoin.join<int>(SqlJoin.TIPO_JOIN.LEFT, Movimento_MesaDR.TABLE_ALIAS, () => Movimento_Mesa__Ide, () => Movimento_MesaDR.Ide) + $" \r\n " +
                          SqlJoin.join<int>(SqlJoin.TIPO_JOIN.LEFT, Movimento_MesaDR.MesaDR.TABLE_ALIAS, () => Movimento_MesaDR.Mesa__Ide, () => Movimento_MesaDR.MesaDR.Ide);
            
            if (NeedsVendedor)
                filter += SqlJoin.join(SqlJoin.TIPO_JOIN.LEFT, VendedorDR.TABLE_ALIAS, () => Vendedor__Ide, () => VendedorDR.Ide);
            
            // Joins the vendor table a second time under aliasVendedor2, so that the main vendor
            // and the second vendor can both appear in one row.
            if (NeedsVendedor2)
                filter += " " + SqlJoin.join<int>(SqlJoin.TIPO_JOIN.LEFT, VendedorDR.TABLE_ALIAS, () => Vendedor2__Ide, () => Vendedor2DR.Ide,"",null,aliasVendedor2);

            if (NeedsOperador)
                filter += SqlJoin.join<int>(SqlJoin.TIPO_JOIN.LEFT, OperadorDR.TABLE_ALIAS, () => Operador__Ide, () => OperadorDR.Ide,"",null,aliasOperador);

            if (NeedsTicketImpressaoPor)
                filter += SqlJoin.join<int>(SqlJoin.TIPO_JOIN.LEFT, TicketImpressaoPorDR.TABLE_ALIAS, () => TicketImpressoPor__Ide, () => TicketImpressaoPorDR.Ide,"",null,aliasTicketImpressao);
            
            if (NeedsContato)
                filter += SqlJoin.join<int>(SqlJoin.TIPO_JOIN.LEFT, PessoaContatoDR.TABLE_ALIAS, () => PessoaContato__Ide, () => PessoaContatoDR.Ide);

            if (NeedsConferidoPor)
                filter += SqlJoin.join<int>(SqlJoin.TIPO_JOIN.LEFT, ConferidoPorDR.TABLE_ALIAS, () => ConferidoPor__Ide, () => ConferidoPorDR.Ide,"",null,aliasConferidoPor);

            // OUTER APPLY adds at most one Movimento_Produto row per movement: one whose movement
            // key matches this movement and whose Vendedor__Ide meets the condition built by
            // SqlFilter.equal. Movements with no such item are kept. The subquery names no order,
            // so if several items match, any one may be used. allFieldsForJoinSearch adds no
            // columns from this applied row.
            if (NeedsTecnicoOS)
                filter += $" OUTER APPLY (SELECT TOP 1 * FROM {this.Movimento_ProdutoDR.TABLE_ALIAS} WHERE " +
                                            SqlField.tableAndField(() => this.Movimento_ProdutoDR.Movimento__Ide) + " = " + SqlField.tableAndField(() => Ide) + " AND\r\n " +
                                            SqlFilter.equal(() => this.Movimento_ProdutoDR.Vendedor__Ide) + ") " +
                                            SqlField.onlyTableAlias(() => this.Movimento_ProdutoDR.Movimento__Ide) + " ";

            // Same single-item OUTER APPLY as above, but without the vendor condition, so any one
            // item of the movement is attached. Movements without items stay in the result.
            if (NeedsComplemento)
                filter += "OUTER APPLY (SELECT TOP 1 * FROM " + this.Movimento_ProdutoDR.TABLE_ALIAS + " WHERE " +
                                SqlField.tableAndField(() => this.Movimento_ProdutoDR.Movimento__Ide) + " = " + SqlField.tableAndField(() => Ide) + ") " +
                                SqlField.onlyTableAlias(() => this.Movimento_ProdutoDR.Movimento__Ide);

            return filter;
        }
        #endregion Total Informações DTO (Busca, Resumo, PedidoOC, PedidoCustoLoja, TransferenciaPendente)

        #region LoadDataForAddItemDroid
        /// <summary>
        /// Reads an order header row together with its operation, Cli_For, the two commissioned
        /// clients, the movement's table, the associated table and that table's own table record,
        /// and the branch. Each nested assignment needs its parent object set just before it, so
        /// the order of these lines matters. The reader's row must carry the columns of every
        /// record read here.
        /// </summary>
        public Movimento fillCabecalhoJoinAddItemDroid(System.Data.SqlClient.SqlDataReader dr)
        {
            var eEntidade = this.fill(dr);
            eEntidade.Operacao = this.OperacaoDR.fill(dr);
            eEntidade.Cli_For = this.Cli_ForDR.fill(dr);
            eEntidade.ClienteComissionado1 = this.ClienteComissionado1DR.fill(dr);
            eEntidade.ClienteComissionado2 = this.ClienteComissionado2DR.fill(dr);
            eEntidade.Movimento_Mesa = this.Movimento_MesaDR.fill(dr);
            eEntidade.Movimento_Mesa.Mesa = this.Movimento_MesaDR.MesaDR.fill(dr);
            eEntidade.Movimento_Mesa.Mesa_Associada = this.Movimento_MesaDR.Mesa_AssociadaDR.fill(dr);
            eEntidade.Movimento_Mesa.Mesa_Associada.Mesa = this.Movimento_MesaDR.Mesa_AssociadaDR.MesaDR.fill(dr);
            eEntidade.Filial = this.FilialDR.fill(dr);
            return eEntidade;
        }

        /// <summary>
        /// Reads one item row of the order: the item itself, its vendor, its product and the
        /// product's tax class. The product is filled before its tax class is attached to it. The
        /// same reader row must hold all four column groups.
        /// </summary>
        public Movimento_Produto fillItemJoinAddItemDroid(System.Data.SqlClient.SqlDataReader dr)
        {
            var eEntidade = this.Movimento_ProdutoDR.fill(dr);
            eEntidade.Vendedor = this.Movimento_ProdutoDR.VendedorDR.fill(dr);
            eEntidade.Produto = this.Movimento_ProdutoDR.ProdutoDR.fill(dr);
            eEntidade.Produto.ClasseImposto = this.Movimento_ProdutoDR.ProdutoDR.ClasseImpostoDR.fill(dr);

            return eEntidade;
        }
        #endregion LoadDataForAddItemDroid
    }
}
