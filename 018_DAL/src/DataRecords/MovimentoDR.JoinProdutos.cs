/*
 * Maps one movement row (Movimento) and its related records between SQL text and a SqlDataReader.
 * Each query shape is served by a group of methods. The select and join builders write the SQL. A
 * buildIndex variant, run once per reader, stores each needed column's locator in this record and
 * its child records. A fill variant then reads the current row through those stored locators into
 * a new Movimento. Child records and document aliases (NFe, NFCe, CFe, NFSe, MDFe) must match
 * across a group's select, join, buildIndex and fill, or fill reads the wrong columns or fails to
 * find them.
 */
namespace DAL.DataRecords
{
   using DALCore.DataRecords;
   using DALCore.Databases;
   using DALCore.Databases.SqlRecords;
   using static DALCore.Databases.SqlRecords.SqlJoin;
   using Entity;
   using System.Data.SqlClient;
   using static Util.Extensions.EnumExtension;
   using static Util.Extensions.SqlDataReaderExtension;
   using static Util.Extensions.StringExtension;

   public partial class MovimentoDR : MovimentoCoreDR
   {
      #region JoinProdutos

      /// <summary>
      /// Resolves the locators for every column that selectForJoinProdutos lists, using the same
      /// aliases for the document tables. Only this record's own columns receive the alias
      /// argument.
      /// </summary>
      public void buildIndexJoinProdutos(SqlDataReader dr, string alias = null)
      {
         this.buildIndex(dr, alias);
         OperacaoDR.buildIndex(dr);
         Cli_ForDR.buildIndex(dr);
         NFeDR.buildIndex(dr, aliasNFe);
         CFeDR.buildIndex(dr, aliasCFe);
         NFCeDR.buildIndex(dr, aliasNFCe);

         // A new Movimento_ProdutoDR replaces any earlier instance, so no locator from a previous
         // query is left in the product chain before it is indexed.
         Movimento_ProdutoDR = new Movimento_ProdutoDR();
         Movimento_ProdutoDR.buildIndex(dr);
         Movimento_ProdutoDR.ProdutoDR.buildIndex(dr);
         Movimento_ProdutoDR.ProdutoDR.ProdutoGradeDR.buildIndex(dr);
         Movimento_ProdutoDR.ProdutoDR.ProdutoGradeDR.CorDR.buildIndex(dr);
         Movimento_ProdutoDR.ProdutoDR.ProdutoGradeDR.TamanhoDR.buildIndex(dr);
      }
      /// <summary>
      /// Reads only the header part of the current row: the movement, its operation, its three
      /// fiscal documents and its client or supplier. The product columns indexed by
      /// buildIndexJoinProdutos are left unread. Because products are left-joined, a movement with
      /// three product lines gives three rows, and each call returns a separate header built from
      /// whichever row is current.
      /// </summary>
      public Movimento fillJoinProdutosCabecalho(SqlDataReader dr)
      {
         Movimento mOVIMENTO = this.fill(dr);
         mOVIMENTO.Operacao = OperacaoDR.fill(dr);
         mOVIMENTO.NFe = NFeDR.fill(dr);
         mOVIMENTO.NFCe = NFCeDR.fill(dr);
         mOVIMENTO.CFe = CFeDR.fill(dr);

         mOVIMENTO.Cli_For = Cli_ForDR.fill(dr);

         return mOVIMENTO;
      }
      /// <summary>
      /// The order and aliases of these column groups must match the joins in joinForJoinProdutos
      /// and the indexes set by buildIndexJoinProdutos.
      /// </summary>
      public string selectForJoinProdutos()
      {
         return $@"{allFields()}, 
                                                    {OperacaoDR.allFields()}, 
                                                    {NFCeDR.allFields(aliasNFCe)}, 
                                                    {NFeDR.allFields(aliasNFe)}, 
                                                    {CFeDR.allFields(aliasCFe)}, 
                                                    {Movimento_ProdutoDR.allFields()}, 
                                                    {Movimento_ProdutoDR.ProdutoDR.allFields()}, 
                                                    {Movimento_ProdutoDR.ProdutoGradeDR.allFields()}, 
                                                    {Movimento_ProdutoDR.ProdutoGradeDR.CorDR.allFields()}, 
                                                    {Movimento_ProdutoDR.ProdutoGradeDR.TamanhoDR.allFields()},
                                                    {Cli_ForDR.allFields()}";
      }
      /// <summary>
      /// Operacao is the only inner join, so a movement with no matching operation is dropped from
      /// the result. Every other join is LEFT. A movement with no products therefore still gives
      /// one row, with nulls in the product, grid, colour and size columns.
      /// </summary>
      public string joinForJoinProdutos()
      {
         // NFCe, NFe and CFe are joined under their own aliases, which must match the aliases used
         // in the select and buildIndex methods. The status test is appended straight after the
         // grid join, which places it in that LEFT JOIN's condition. A deleted grid row therefore
         // comes back as nulls instead of removing the product row.
         var result = $@"{SqlJoin.join<int>(TIPO_JOIN.INNER, OperacaoDR.TABLE_ALIAS, () => Operacao__Codigo, () => this.OperacaoDR.Codigo, TABLE_ALIAS)}
                          {SqlJoin.join<int>(TIPO_JOIN.LEFT, Cli_ForDR.TABLE_ALIAS, () => Cli_For__Ide, () => this.Cli_ForDR.Ide, "")}  
                          {SqlJoin.join<int>(TIPO_JOIN.LEFT, NFCeDR.TABLE_ALIAS, () => NFCe_Identificador, () => NFCeDR.Ide, "", null, aliasNFCe)}  
                          {SqlJoin.join<int>(TIPO_JOIN.LEFT, NFeDR.TABLE_ALIAS, () => NFe_Identificador, () => NFeDR.Ide, "", null, aliasNFe)} 
                          {SqlJoin.join<int>(TIPO_JOIN.LEFT, CFeDR.TABLE_ALIAS, () => CFeIdentificador, () => CFeDR.Ide, "", null, aliasCFe)} 
                          {SqlJoin.join<int>(TIPO_JOIN.LEFT, Movimento_ProdutoDR.TABLE_ALIAS, () => Ide, () => this.Movimento_ProdutoDR.Movimento__Ide, "")}
                          {SqlJoin.join<int>(TIPO_JOIN.LEFT, Movimento_ProdutoDR.ProdutoDR.TABLE_ALIAS, () => Movimento_ProdutoDR.Produto__Codigo, () => this.Movimento_ProdutoDR.ProdutoDR.Codigo, "")} 
                          {SqlJoin.join<int>(TIPO_JOIN.LEFT, Movimento_ProdutoDR.ProdutoGradeDR.TABLE_ALIAS, () => Movimento_ProdutoDR.ProdutoGrade__Ide, () => this.Movimento_ProdutoDR.ProdutoGradeDR.Ide, "")} AND {SqlField.tableAndField(() => Movimento_ProdutoDR.ProdutoGradeDR.Status)} <> {Util.Enumerators.Registro.Status.Excluido.toInt()}
                          {SqlJoin.join<int>(TIPO_JOIN.LEFT, Movimento_ProdutoDR.ProdutoGradeDR.CorDR.TABLE_ALIAS, () => Movimento_ProdutoDR.ProdutoGradeDR.Cor__Ide, () => this.Movimento_ProdutoDR.ProdutoGradeDR.CorDR.Ide, "")}
                          {SqlJoin.join<int>(TIPO_JOIN.LEFT, Movimento_ProdutoDR.ProdutoGradeDR.TamanhoDR.TABLE_ALIAS, () => Movimento_ProdutoDR.ProdutoGradeDR.Tamanho__Ide, () => this.Movimento_ProdutoDR.ProdutoGradeDR.TamanhoDR.Ide, "")}";
         return result;
      }

      #endregion
      #region CONFIGCFOP

      /// <summary>
      /// Indexes the movement and its product-line columns. fillJoinCfopConfig reads only the
      /// movement part, so the product locators are set here but not read by that fill.
      /// </summary>
      public void buildIndexJoinCfopConfig(SqlDataReader dr, string alias = null)
      {
         this.buildIndex(dr, alias);

         Movimento_ProdutoDR = new Movimento_ProdutoDR();
         Movimento_ProdutoDR.buildIndex(dr);
      }

      public Movimento fillJoinCfopConfig(SqlDataReader dr)
      {
         Movimento mOVIMENTO = this.fill(dr);

         return mOVIMENTO;
      }

      public string selectForJoinCfopConfig()
      {
         return $@"{allFields()}, {Movimento_ProdutoDR.allFields()}";
      }

      public string joinForJoinCfopConfig()
      {
         // One LEFT join from the movement to its product lines, so a movement with no products
         // still appears once.
         var result = $@"{SqlJoin.join<int>(TIPO_JOIN.LEFT, Movimento_ProdutoDR.TABLE_ALIAS, () => Ide, () => this.Movimento_ProdutoDR.Movimento__Ide, TABLE_ALIAS) ?? ""}";
         return result;
      }

      #endregion
      #region Focus Pedidos em espera
      /// <summary>
      /// Indexes the table, delivery, operation and client columns for waiting orders. Delivery
      /// uses its entregador-only index, so fillForPedidosEmEspera must call the matching
      /// fillJoinOnlyEntregador.
      /// </summary>
      public void buildIndexForPedidosEmEspera(SqlDataReader dr, string alias = null)
      {
         this.buildIndex(dr, alias);
         Movimento_MesaDR.buildIndex(dr);
         DeliveryDR.buildIndexJoinOnlyEntregador(dr);
         OperacaoDR.buildIndex(dr);
         Cli_ForDR.buildIndex(dr);
      }
      /// <summary>
      /// The alias parameter is not passed to any fill call here; the locators set by
      /// buildIndexForPedidosEmEspera decide which columns are read.
      /// </summary>
      public Movimento fillForPedidosEmEspera(SqlDataReader dr, string alias = null)
      {
         Movimento mOVIMENTO = this.fill(dr);
         mOVIMENTO.Movimento_Mesa = Movimento_MesaDR.fill(dr);
         mOVIMENTO.Delivery = DeliveryDR.fillJoinOnlyEntregador(dr);
         mOVIMENTO.Operacao = OperacaoDR.fill(dr);
         mOVIMENTO.Cli_For = Cli_ForDR.fill(dr);
         return mOVIMENTO;
      }
      #endregion
      #region Focus Contagem Estoque
      /// <summary>
      /// Vendedor and Funcionario_Efetivacao_Estoque are indexed under separate aliases
      /// (aliasAbertoPor and aliasEfetivadoPor), so their columns stay apart in the reader. The
      /// query must select them under those same aliases.
      /// </summary>
      public void buildIndexJoinContagemEstoque(SqlDataReader dr, string alias = null)
      {
         this.buildIndex(dr, alias);
         VendedorDR.buildIndex(dr, aliasAbertoPor);
         Funcionario_Efetivacao_EstoqueDR.buildIndex(dr, aliasEfetivadoPor);
      }
      public Movimento fillJoinContagemEstoque(SqlDataReader dr)
      {
         Movimento mOVIMENTO = this.fill(dr);
         mOVIMENTO.Vendedor = VendedorDR.fill(dr);
         mOVIMENTO.Funcionario_Efetivacao_Estoque = Funcionario_Efetivacao_EstoqueDR.fill(dr);
         return mOVIMENTO;
      }
      #endregion

      /// <summary>
      /// Takes no alias, so the movement and delivery columns must appear without a prefix in the
      /// reader.
      /// </summary>
      public void buildIndexForDelivery(SqlDataReader dr)
      {
         this.buildIndex(dr);
         DeliveryDR.buildIndex(dr);
      }
      public Movimento fillForDelivery(SqlDataReader dr)
      {
         Movimento mOVIMENTO = this.fill(dr);
         mOVIMENTO.Delivery = DeliveryDR.fill(dr);
         return mOVIMENTO;
      }
      /// <summary>
      /// Stores locators for only three columns instead of calling the full buildIndex. It must run
      /// before fillOnlyDataAlteracao or fillDataAlteracaoAndTotal, because both read through these
      /// fields.
      /// </summary>
      public void buildIndexDataAlteracaoAndTotal(SqlDataReader dr, string alias = null)
      {
         this.Data_Alteracao = SqlFunction.getIndex(() => this.Data_Alteracao, dr, alias);
         this.Total_Final = SqlFunction.getIndex(() => this.Total_Final, dr, alias);
         this.Observacao = SqlFunction.getIndex(() => this.Observacao, dr, alias);
      }

      /// <summary>
      /// Builds a new Movimento rather than calling fill, so only Data_Alteracao is set. Every
      /// other property keeps its default value.
      /// </summary>
      public Movimento fillOnlyDataAlteracao(SqlDataReader dr)
      {
         Movimento movimento = new Movimento();
         movimento.Data_Alteracao = dr.toDateTime(Data_Alteracao);
         return movimento;
      }

      /// <summary>
      /// Reads the three columns indexed by buildIndexDataAlteracaoAndTotal. Other properties of
      /// the returned Movimento are left at their defaults.
      /// </summary>
      public Movimento fillDataAlteracaoAndTotal(SqlDataReader dr)
      {
         Movimento movimento = new Movimento();
         movimento.Data_Alteracao = dr.toDateTime(Data_Alteracao);
         movimento.Total_Final = dr.toDecimal(Total_Final);
         movimento.Observacao = dr.toString(Observacao);
         return movimento;
      }

      /// <summary>
      /// Only the join text is built here: four fiscal-document joins, each under its own alias,
      /// plus the branch (Filial). All are LEFT, so a movement without a document or branch still
      /// returns one row.
      /// </summary>
      public string joinDfeAndFilial()
      {
         var result = $@"{SqlJoin.join<int>(TIPO_JOIN.LEFT, NFeDR.TABLE_ALIAS, () => NFe_Identificador, () => this.NFeDR.Ide, TABLE_ALIAS, null, aliasNFe)}
                                               {SqlJoin.join<int>(TIPO_JOIN.LEFT, NFCeDR.TABLE_ALIAS, () => NFCe_Identificador, () => NFCeDR.Ide, "", null, aliasNFCe)}
                                               {SqlJoin.join<int>(TIPO_JOIN.LEFT, MDFeDR.TABLE_ALIAS, () => MDFeIdentificador, () => MDFeDR.Ide, "", null, aliasMDFe)}
                                               {SqlJoin.join<int>(TIPO_JOIN.LEFT, CFeDR.TABLE_ALIAS, () => CFeIdentificador, () => CFeDR.Ide, "", null, aliasCFe)}
                                               {SqlJoin.join<int>(TIPO_JOIN.LEFT, FilialDR.TABLE_ALIAS, () => Filial__Codigo, () => this.FilialDR.Codigo, "")}
                                              ";
         return result;
      }

      #region ForDeliveryGourmet
      /// <summary>
      /// Unlike the other groups, the same alias is passed to the client, operation and delivery
      /// records as well as to this one. The query must prefix all four column sets the same way.
      /// </summary>
      public void buildIndexJoinForDeliveryGourmet(SqlDataReader dr, string alias = null)
      {
         this.buildIndex(dr, alias);
         Cli_ForDR.buildIndex(dr, alias);
         OperacaoDR.buildIndex(dr, alias);
         DeliveryDR.buildIndexJoin(dr, alias);
      }
      public Movimento fillJoinForDeliveryGourmet(SqlDataReader dr)
      {
         Movimento mOVIMENTO = this.fill(dr);
         mOVIMENTO.Cli_For = Cli_ForDR.fill(dr);
         mOVIMENTO.Operacao = OperacaoDR.fill(dr);
         mOVIMENTO.Delivery = DeliveryDR.fillJoin(dr);
         return mOVIMENTO;
      }
      #endregion

      #region forScanntech
      /// <summary>
      /// Selects the movement and its NFe, NFCe and CFe columns under the aliases that
      /// joinForScanntech and buildIndexJoinForScanntech also use.
      /// </summary>
      public string selectForScanntech()
      {
         return $@"{allFields()}, 
                    {NFeDR.allFields(aliasNFe)}, 
                    {NFCeDR.allFields(aliasNFCe)}, 
                    {CFeDR.allFields(aliasCFe)}";
      }

      /// <summary>
      /// All three document joins are LEFT, so a movement with no fiscal document keeps its row and
      /// gets null document columns.
      /// </summary>
      public string joinForScanntech()
      {
         var result = $@"{SqlJoin.join<int>(TIPO_JOIN.LEFT, NFeDR.TABLE_ALIAS, () => NFe_Identificador, () => this.NFeDR.Ide, TABLE_ALIAS, null, aliasNFe)}
                      {SqlJoin.join<int>(TIPO_JOIN.LEFT, NFCeDR.TABLE_ALIAS, () => NFCe_Identificador, () => NFCeDR.Ide, "", null, aliasNFCe)}
                      {SqlJoin.join<int>(TIPO_JOIN.LEFT, CFeDR.TABLE_ALIAS, () => CFeIdentificador, () => CFeDR.Ide, "", null, aliasCFe)}";
         return result;
      }

      /// <summary>
      /// Uses the same aliases as selectForScanntech. Changing an alias in one method but not the
      /// others leaves the document locators pointing at missing columns.
      /// </summary>
      public void buildIndexJoinForScanntech(SqlDataReader dr, string alias = null)
      {
         this.buildIndex(dr, alias);
         NFeDR.buildIndex(dr, aliasNFe);
         NFCeDR.buildIndex(dr, aliasNFCe);
         CFeDR.buildIndex(dr, aliasCFe);
      }

      /// <summary>
      /// The alias parameter is unused. The document records read through the locators set by
      /// buildIndexJoinForScanntech.
      /// </summary>
      public Movimento fillJoinForScanntech(SqlDataReader dr, string alias = null)
      {
         Movimento MOVIMENTO = this.fill(dr);
         MOVIMENTO.NFe = NFeDR.fill(dr);
         MOVIMENTO.NFCe = NFCeDR.fill(dr);
         MOVIMENTO.CFe = CFeDR.fill(dr);
         return MOVIMENTO;
      }
      #endregion

      #region forMovimentosRelacionadosView

      /// <summary>
      /// Adds the operation and NFSe columns to the three documents used elsewhere. This select
      /// must stay in step with joinForMovimentosRelacionados.
      /// </summary>
      public string selectForMovimentosRelacionados()
      {
         return $@"{allFields()},
               {OperacaoDR.allFields()}, 
               {NFeDR.allFields(aliasNFe)}, 
               {NFCeDR.allFields(aliasNFCe)}, 
               {CFeDR.allFields(aliasCFe)},
               {NFSeDR.allFields(aliasNFSe)}";
      }

      /// <summary>
      /// The inner join on Operacao drops any movement without a matching operation. The four
      /// document joins are LEFT and keep it.
      /// </summary>
      public string joinForMovimentosRelacionados()
      {
         var result = $@"{SqlJoin.join<int>(TIPO_JOIN.INNER, OperacaoDR.TABLE_ALIAS, () => Operacao__Codigo, () => this.OperacaoDR.Codigo, TABLE_ALIAS)}
               {SqlJoin.join<int>(TIPO_JOIN.LEFT, NFeDR.TABLE_ALIAS, () => NFe_Identificador, () => NFeDR.Ide, "", null, aliasNFe)} 
               {SqlJoin.join<int>(TIPO_JOIN.LEFT, NFCeDR.TABLE_ALIAS, () => NFCe_Identificador, () => NFCeDR.Ide, "", null, aliasNFCe)}  
               {SqlJoin.join<int>(TIPO_JOIN.LEFT, CFeDR.TABLE_ALIAS, () => CFeIdentificador, () => CFeDR.Ide, "", null, aliasCFe)}
               {SqlJoin.join<int>(TIPO_JOIN.LEFT, NFSeDR.TABLE_ALIAS, () => NFSeIdentificador, () => NFSeDR.Ide, "", null, aliasNFSe)}";
         return result;
      }

      /// <summary>
      /// Mirrors selectForMovimentosRelacionados: the operation without an alias, and each of the
      /// four documents under its own alias.
      /// </summary>
      public void buildIndexMovimentosRelacionados(SqlDataReader dr, string alias = null)
      {
         this.buildIndex(dr, alias);
         OperacaoDR.buildIndex(dr);
         NFeDR.buildIndex(dr, aliasNFe);
         NFCeDR.buildIndex(dr, aliasNFCe);
         CFeDR.buildIndex(dr, aliasCFe);
         NFSeDR.buildIndex(dr, aliasNFSe);
      }

      public Movimento fillMovimentosRelacionados(SqlDataReader dr, string alias = null)
      {
         Movimento movimento = this.fill(dr);
         movimento.Operacao = OperacaoDR.fill(dr);
         movimento.NFe = NFeDR.fill(dr);
         movimento.NFCe = NFCeDR.fill(dr);
         movimento.CFe = CFeDR.fill(dr);
         movimento.NFSe = NFSeDR.fill(dr);
         return movimento;
      }
      #endregion

      #region For Movimentos With Comandas
      /// <summary>
      /// The alias parameter is not used, and this record is indexed without one. For the client,
      /// only the Nome column is indexed, so the query needs to select that single client column
      /// rather than the whole record.
      /// </summary>
      public void buildIndexMovimentosWithComandas(SqlDataReader dr, string alias = null)
      {
         this.buildIndex(dr);
         Movimento_MesaDR.buildIndex(dr);
         Movimento_MesaDR.MesaDR.buildIndex(dr);

         Cli_ForDR.Nome = SqlFunction.getIndex(() => Cli_ForDR.Nome, dr);
      }

      public Movimento fillMovimentosWithComandas(SqlDataReader dr)
      {
         Movimento movimento = new Movimento();
         movimento = this.fill(dr);
         movimento.Movimento_Mesa = Movimento_MesaDR.fill(dr);
         movimento.Movimento_Mesa.Mesa = Movimento_MesaDR.MesaDR.fill(dr);
         // Writes into movement.Cli_For, which comes from fill. If fill leaves Cli_For null, this
         // assignment throws a NullReferenceException.
         movimento.Cli_For.Nome = dr.toString(Cli_ForDR.Nome);
         return movimento;
      }
      #endregion

      #region For Cancelamento Do/Dos Movimento/Movimentos
      /// <summary>
      /// Indexes only the five fiscal-document identifier columns, with no other movement column.
      /// This lets a query that returns only those identifiers be read by fillIdentificadoresDfe.
      /// </summary>
      public void buildIndexIdentificadoresDfe(SqlDataReader dr, string alias = null)
      {
         this.NFe_Identificador = SqlFunction.getIndex(() => NFe_Identificador, dr, alias);
         this.NFCe_Identificador = SqlFunction.getIndex(() => NFCe_Identificador, dr, alias);
         this.MDFeIdentificador = SqlFunction.getIndex(() => MDFeIdentificador, dr, alias);
         this.CFeIdentificador = SqlFunction.getIndex(() => CFeIdentificador, dr, alias);
         this.NFSeIdentificador = SqlFunction.getIndex(() => NFSeIdentificador, dr, alias);
      }

      /// <summary>
      /// Returns a new Movimento holding only the five document identifiers, each read as a Guid.
      /// Every other property keeps its default value.
      /// </summary>
      public Movimento fillIdentificadoresDfe(SqlDataReader dr)
      {
         Movimento movimento = new Movimento();
         movimento.NFe_Identificador = dr.toGuid(NFe_Identificador);
         movimento.NFCe_Identificador = dr.toGuid(NFCe_Identificador);
         movimento.MDFeIdentificador = dr.toGuid(MDFeIdentificador);
         movimento.CFeIdentificador = dr.toGuid(CFeIdentificador);
         movimento.NFSeIdentificador = dr.toGuid(NFSeIdentificador);
         return movimento;
      }
      #endregion
   }
}
