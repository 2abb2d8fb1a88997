using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using DAL;
using DALCore.Databases;
using DALCore.Databases.SqlRecords;
using Entity;
using Entity.Configs;
using Entity.Models.View.IfoodViewModels;
using Util;
using Util.Enumerators;
using Util.Exceptions;
using Util.Extensions;
using static Entity.Movimento;

namespace BLL
{
    /// <summary>
    /// Writing movements: the whole movement with what hangs on it, the light save of one
    /// item, the fiscal-document save, and the single-field updates (delivery, route, print
    /// marks, weights).
    /// </summary>
    public partial class MovimentoBLL
    {
        #region Liberação

        /// <summary>
        /// Whether a save may overwrite the stored record. A local save always may; one coming
        /// from the Bridge server may not overwrite a record still locked here for a pending
        /// change (BLOQUEADO), unless it releases or cancels that lock.
        /// </summary>
        public static bool checkLiberacaoMovimento(int liberarNovo, int liberarAtual, bool fromServerBridge)
        {
            if (!fromServerBridge) return true;
            if (liberarAtual != LIBERAR_MOVIMENTO.BLOQUEADO.toInt()) return true;
            return liberarNovo == LIBERAR_MOVIMENTO.LIBERADO.toInt() || liberarNovo == LIBERAR_MOVIMENTO.CANCELADO_LIBERACAO.toInt();
        }

        #endregion

        #region Gravação do movimento

        private static Movimento getOnlyMovimento(Guid ide)
        {
            var db = new MovimentoDAL();
            db.where = SqlFilter.equal(() => db.tbl.Ide);
            db.param = new List<SqlParameter> { SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, ide) };
            return db.get();
        }

        /// <summary>
        /// Writes the header: a new movement gets its Ide and (redefinirNumero) the branch's next
        /// sequence; a stored one is updated unless the release lock forbids it.
        /// </summary>
        private static void saveCabecalho(Movimento movimento, LIBERAR_MOVIMENTO liberarMovimento, bool validarLiberacao, bool fromServerBridge, bool redefinirNumero)
        {
            bool novo = movimento.Ide.isEmpty();
            movimento.Ide = movimento.Ide.genGuidIfEmpty();
            if (movimento.Data.isDefaultDate()) movimento.Data = DateTime.Now;
            if (!liberarMovimento.Equals(default(LIBERAR_MOVIMENTO))) movimento.Liberar_Movimento = liberarMovimento.toInt();
            movimento.setSaveProperties();

            var db = new MovimentoDAL();
            var atual = novo ? new Movimento() : getOnlyMovimento(movimento.Ide);
            if (atual.Ide.isEmpty())
            {
                if (redefinirNumero && movimento.Sequencia.isZero())
                    movimento.Sequencia = FilialBLL.upLastSequencia(movimento.Filial__Codigo);
                db.insert(movimento);
            }
            else if (!validarLiberacao || checkLiberacaoMovimento(movimento.Liberar_Movimento, atual.Liberar_Movimento, fromServerBridge))
                db.update(movimento);
        }

        /// <summary>
        /// Saves the movement and, as asked, its items, payments, fiscal documents, table and
        /// the rest of what hangs on it, recomputing its totals first (the stock check is the
        /// transaction's: saveTransaction); validMesa checks its table is still open; a movement
        /// needs an item unless permiteMovimentoSemProduto. Returns the movement.
        /// </summary>
        public static Movimento save(Movimento movimento, bool saveProdutos = true, bool validarLiberacao = false, bool saveFinanceiro = true,
            LIBERAR_MOVIMENTO liberarMovimento = default(LIBERAR_MOVIMENTO), bool verificarEstoque = true, bool permitirEstoqueNegativo = false,
            bool calcularTotais = true, bool saveDfe = true, bool saveMesa = true, bool saveDocumentos = true, bool validMesa = false,
            bool permiteMovimentoSemProduto = true, bool allowEstoqueNegativo = false, bool redefinirNumero = true, bool gerarOrcamento = false,
            bool permiteBridgeSalvar = true, bool visualizaTelaParcela = false, bool habilitaValidacaoMovimento = true,
            bool abreCadMovimento = false, bool ignoreExceptionEmProdutoController = false, bool saveUnlibere = false, bool fromServerBridge = false)
        {
            if (!permiteBridgeSalvar && Login.get.ModoBridge)
                throw new ExceptionFP("Não é permitido salvar este movimento no modo Bridge.");
            if (habilitaValidacaoMovimento)
                isValid(movimento, !permiteMovimentoSemProduto, false, true, true, false);
            if (validMesa && movimento.Movimento_Mesa.Mesa.Ide.isNotEmpty())
                validMesaEmAberto(movimento.Movimento_Mesa.Mesa, movimento);

            if (calcularTotais) movimento.calcTotais();
            if (saveUnlibere) movimento.Liberar_Movimento = LIBERAR_MOVIMENTO.INATIVO.toInt();

            // A service order's record (with its checks while the movement is open) gets its Ide
            // and number before the header that points at it.
            if (movimento.isOrdemServico() || movimento.Movimento_OS.Ide.isNotEmpty())
                Movimento_OSBLL.save(movimento.Movimento_OS, movimento.isOrdemServico() && movimento.isNotEfetivado());
            saveCabecalho(movimento, liberarMovimento, validarLiberacao, fromServerBridge, redefinirNumero);
            // A fuelling sold by this movement leaves the PDV's list of fuellings to sell.
            if (movimento.Abastecimento__Ide.isNotEmpty() && !movimento.Abastecimento.Efetivado)
                Fuel_AbastecimentoBLL.efetivar(movimento.Abastecimento);

            if (saveProdutos)
                foreach (var item in movimento.Produtos)
                {
                    item.Movimento__Ide = movimento.Ide;
                    item.Liberar_Movimento = movimento.Liberar_Movimento;
                    Movimento_ProdutoBLL.save(item, false, validarLiberacao, fromServerBridge);
                }
            // The sale's exchange (the PDV's exchange mode) is saved as the light save saves it.
            if (saveProdutos && movimento.Troca__Ide.isNotEmpty() && movimento.Troca != null)
                foreach (var item in movimento.Troca.Produtos) saveLight(movimento.Troca, item);

            if (saveFinanceiro)
                foreach (var financeiro in movimento.Financeiro)
                {
                    financeiro.Movimento__Ide = movimento.Ide;
                    Movimento_FinanceiroBLL.save(financeiro, validarLiberacao, fromServerBridge);
                }

            if (saveDfe)
                foreach (var dfe in new[] { movimento.NFe, movimento.NFCe, movimento.MDFe, movimento.CFe, movimento.NFSe }.Where(i => i != null && i.Ide.isNotEmpty()))
                {
                    dfe.Movimento__Ide = movimento.Ide;
                    Movimento_NFeBLL.save(dfe);
                }

            if (saveMesa && movimento.Movimento_Mesa.Ide.isNotEmpty())
                Movimento_MesaBLL.save(movimento.Movimento_Mesa, validarLiberacao, fromServerBridge, validMesa);

            if (saveDocumentos)
                foreach (var documento in movimento.DocumentosReferenciados)
                {
                    documento.Movimento__Ide = movimento.Ide;
                    MovimentoDocumentoReferenciadoBLL.save(documento);
                }

            return movimento;
        }

        /// <summary>
        /// The same save inside one transaction (listMovimentosImportados: the orders imported into
        /// it, kept as imported); validarEstoque refuses a sale not posted whose items lack stock
        /// unless negative stock is allowed (permitirEstoqueNegativo).
        /// </summary>
        public static Movimento saveTransaction(Movimento movimento, bool saveProdutos = true, bool validarLiberacao = false, bool saveFinanceiro = true,
            LIBERAR_MOVIMENTO liberarMovimento = default(LIBERAR_MOVIMENTO), bool validarEstoque = false, bool permitirEstoqueNegativo = false,
            bool calcularTotais = true, List<Guid> listMovimentosImportados = null)
        {
            try
            {
                DbHelper.instance.BeginTransaction();
                if (validarEstoque && !permitirEstoqueNegativo && movimento.isSaida() && movimento.isNotEfetivado())
                    checkEstoque(movimento);
                save(movimento, saveProdutos, validarLiberacao, saveFinanceiro, liberarMovimento, validarEstoque, permitirEstoqueNegativo, calcularTotais);
                marcaMovimentosImportados(movimento, listMovimentosImportados);
                DbHelper.instance.Commit();
                return movimento;
            }
            catch
            {
                DbHelper.instance.Rollback();
                throw;
            }
        }

        /// <summary>Marks the movement with the last of the movements imported into it (UltimoMovimentoImportado__Ide, which its screen opens).</summary>
        private static void marcaMovimentosImportados(Movimento movimento, List<Guid> listMovimentosImportados)
        {
            if (listMovimentosImportados == null || !listMovimentosImportados.Any()) return;
            movimento.UltimoMovimentoImportado__Ide = listMovimentosImportados.Last();
            var db = new MovimentoDAL();
            db.field = SqlFilter.equalOnlyField(() => db.tbl.UltimoMovimentoImportado__Ide);
            db.where = SqlFilter.equalOnlyField(() => db.tbl.Ide);
            db.param = new List<SqlParameter>
            {
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.UltimoMovimentoImportado__Ide), SqlDbType.UniqueIdentifier, movimento.UltimoMovimentoImportado__Ide),
                SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, movimento.Ide)
            };
            db.updateField();
        }

        /// <summary>
        /// Saves the header (totals recomputed) and one item with the lines hanging on it at every
        /// level (a cancel's add-ons' add-ons); validarValor first checks the
        /// movement's values (isValid's total rule) as a full save does. An item of the sale's
        /// exchange (the PDV's exchange mode) is saved on the exchange.
        /// </summary>
        public static Movimento saveLight(Movimento movimento, Movimento_Produto item, bool validarValor = false)
        {
            movimento.calcTotais();
            if (validarValor) isValid(movimento, false, false, false, true);
            saveCabecalho(movimento, default(LIBERAR_MOVIMENTO), false, false, true);
            if (movimento.Troca?.Produtos.Contains(item) == true)
            {
                saveLight(movimento.Troca, item);
                return movimento;
            }
            var linhas = new List<Movimento_Produto> { item };
            for (int n = 0; n < linhas.Count; n++)
            {
                linhas[n].Movimento__Ide = movimento.Ide;
                Movimento_ProdutoBLL.save(linhas[n], false);
                linhas.AddRange(movimento.Produtos.Where(i => i.Relacionado__Ide.Equals(linhas[n].Ide) && !linhas.Contains(i)));
            }
            if (movimento.Movimento_Mesa.Ide.isNotEmpty()) Movimento_MesaBLL.saveLight(movimento.Movimento_Mesa);
            return movimento;
        }

        /// <summary>
        /// The light save inside one transaction, with the release state given; a purchase
        /// quotation (cotacao) is saved with it, and imported orders are marked.
        /// </summary>
        public static Movimento saveLightTransaction(Movimento movimento, Movimento_Produto item, bool verificarEstoque = false,
            LIBERAR_MOVIMENTO liberarMovimento = default(LIBERAR_MOVIMENTO), Funcionario vendedor = null, bool validarLiberacao = false,
            Entity.ClubCotacao cotacao = null, Movimento_Produto itemAnterior = null, List<Guid> listMovimentosImportados = null)
        {
            try
            {
                DbHelper.instance.BeginTransaction();
                if (vendedor != null) item.Vendedor = vendedor;
                if (!liberarMovimento.Equals(default(LIBERAR_MOVIMENTO))) movimento.Liberar_Movimento = liberarMovimento.toInt();
                saveLight(movimento, item);
                if (itemAnterior != null && itemAnterior.Ide.isNotEmpty() && itemAnterior.Ide.isNotEquals(item.Ide)) Movimento_ProdutoBLL.save(itemAnterior, false, validarLiberacao);
                if (cotacao != null)
                {
                    cotacao.Movimento__Ide = movimento.Ide;
                    BLL.ClubCotacao.ClubCotacaoBLL.save(cotacao);
                }
                marcaMovimentosImportados(movimento, listMovimentosImportados);
                DbHelper.instance.Commit();
                return movimento;
            }
            catch
            {
                DbHelper.instance.Rollback();
                throw;
            }
        }

        /// <summary>
        /// Saves the movement's fiscal document (and the header's document marks) in one
        /// transaction; saveMovimento also saves the header.
        /// </summary>
        public static Movimento saveNfeTransaction(Movimento movimento, bool saveMovimento = true)
        {
            try
            {
                DbHelper.instance.BeginTransaction();
                var dfe = movimento.Dados_NFe;
                // A new document takes its branch's next number for its model (a SAT coupon gets
                // its number from the device, an NFS-e from its service); the movement points at it.
                if (dfe.Ide.isEmpty() && !movimento.isCfe() && !movimento.isNFSe())
                    dfe.Numero_Nota = FilialBLL.upLastNumeroDfe(movimento.Filial, movimento.setTipo_NFe_Emissao);
                // An NFS-e of a branch on the municipal web service takes its next RPS number and lot.
                if (movimento.isNFSe() && movimento.Filial.isNfseWebService() && dfe.RpsNumero.isZero())
                {
                    dfe.RpsNumero = FilialBLL.upLastNfseRpsNumero(movimento.Filial.Codigo);
                    dfe.RpsLote = FilialBLL.upLastNfseRpsLote(movimento.Filial.Codigo);
                    dfe.RpsSerie = movimento.Filial.NfseRpsSerie;
                    dfe.RpsTipo = Movimento_NFe.TIPO_RPS.RPS.toStringDescription();
                }
                dfe.Ide = dfe.Ide.genGuidIfEmpty();
                dfe.Filial = movimento.Filial.Codigo;
                dfe.Sequencia = movimento.Sequencia;
                dfe.Movimento__Ide = movimento.Ide;
                dfe.setSaveProperties();
                Movimento_NFeBLL.save(dfe);
                movimento.Dados_NFe = dfe;
                if (movimento.isNfce()) movimento.NFCe_Identificador = dfe.Ide;
                else if (movimento.isMdfe()) movimento.MDFeIdentificador = dfe.Ide;
                else if (movimento.isCfe()) movimento.CFeIdentificador = dfe.Ide;
                else if (movimento.isNFSe()) movimento.NFSeIdentificador = dfe.Ide;
                else movimento.NFe_Identificador = dfe.Ide;
                updateCamposNfe(movimento);
                if (saveMovimento) saveCabecalho(movimento, default(LIBERAR_MOVIMENTO), false, false, false);
                DbHelper.instance.Commit();
                return movimento;
            }
            catch
            {
                DbHelper.instance.Rollback();
                throw;
            }
        }

        /// <summary>After a failed document save, puts back the document as stored (or empty when none is).</summary>
        public static void revertDadosDfe(Movimento movimento)
        {
            var dfe = movimento.Dados_NFe;
            if (dfe == null || dfe.Ide.isEmpty()) return;
            var salvo = Movimento_NFeBLL.get(dfe.Ide);
            movimento.Dados_NFe = salvo.Ide.isEmpty() ? new Movimento_NFe() : salvo;
        }

        /// <summary>
        /// Saves only the header; genSeq gives a new movement the branch's next sequence,
        /// validar checks it first and the release state is set when given.
        /// </summary>
        public static Movimento saveOnlyMovimentoWithGenSeq(Movimento movimento, bool genSeq = true, bool validar = false,
            LIBERAR_MOVIMENTO liberarMovimento = default(LIBERAR_MOVIMENTO), bool calcularTotais = false)
        {
            if (validar) isValid(movimento, false, false, true, true, false);
            if (calcularTotais) movimento.calcTotais();
            saveCabecalho(movimento, liberarMovimento, false, false, genSeq);
            return movimento;
        }

        /// <summary>
        /// Saves an entry (production by-products) and posts its stock, updating the products'
        /// costs (those of other operations only when atualizaCustosOutrasOperacoes). An exit (a
        /// loan settlement's sale) is posted with its lines taken out already (the goods left with
        /// the loan): it moves no stock, and its reversal gives them back.
        /// </summary>
        public static Movimento saveEntrada(Movimento movimento, bool atualizaCustosOutrasOperacoes)
        {
            if (movimento.isSaida()) movimento.ProdutosOnlyEntradaSaida.ForEach(i => Movimento_ProdutoBLL.setaDadosDeEfetivacao(i, true, false));
            save(movimento, verificarEstoque: false);
            if (movimento.isNotEfetivado())
                efetivarEntrada(movimento, atualizaCustosOutrasOperacoes: atualizaCustosOutrasOperacoes);
            return movimento;
        }

        public static Movimento saveEntradaTransaction(Movimento movimento, bool atualizaCustosOutrasOperacoes)
        {
            try
            {
                DbHelper.instance.BeginTransaction();
                saveEntrada(movimento, atualizaCustosOutrasOperacoes);
                DbHelper.instance.Commit();
                return movimento;
            }
            catch
            {
                DbHelper.instance.Rollback();
                throw;
            }
        }

        /// <summary>
        /// Saves a movement received through the Bridge/web sync with the items whose stock
        /// marks arrived with it; their stock is applied here (once) before they are written, as
        /// the item sync applies it (the items are its page, where a part finds its main line and a
        /// manufactured line its input lines).
        /// </summary>
        public static Movimento saveToBridge(Movimento movimento, List<Movimento_Produto> itens, bool validarLiberacao, bool fromServerBridge, bool saveProdutos)
        {
            saveCabecalho(movimento, default(LIBERAR_MOVIMENTO), validarLiberacao, fromServerBridge, false);
            var pagina = itens.Select(i => new ApiGalnoVia.ViewModel.MovimentoProdutoWebViewModel { Ide = i.Ide, Tipo = i.Tipo, Qtde = i.Qtde, Produto__Ide = i.Produto__Ide, Relacionado__Ide = i.Relacionado__Ide }).ToList();
            foreach (var item in itens)
            {
                Movimento_ProdutoBLL.ajusteEstoqueProdutoForWeb(item, pagina);
                Movimento_ProdutoBLL.save(item, false, validarLiberacao, fromServerBridge, autoSave: false);
            }
            if (saveProdutos)
                foreach (var item in movimento.Produtos.Where(i => !itens.Any(j => j.Ide.Equals(i.Ide))))
                    Movimento_ProdutoBLL.save(item, false, validarLiberacao, fromServerBridge, autoSave: false);
            return movimento;
        }

        #endregion

        #region Atualização de campos

        private static void updateCampos(Guid ideMovimento, Action<MovimentoDAL> campos)
        {
            var db = new MovimentoDAL();
            db.param = new List<SqlParameter>();
            campos(db);
            db.field += $", {SqlFilter.equalOnlyField(() => db.tbl.Data_Alteracao)}";
            db.where = SqlFilter.equalOnlyField(() => db.tbl.Ide);
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Data_Alteracao), SqlDbType.DateTime, DateTime.Now));
            db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Ide), SqlDbType.UniqueIdentifier, ideMovimento));
            db.updateField();
        }

        /// <summary>Puts the movement on a delivery route (romaneio), or takes it off (empty Ide).</summary>
        public static void saveRomaneio(Guid ideMovimento, Guid ideRomaneio)
        {
            updateCampos(ideMovimento, db =>
            {
                db.field = SqlFilter.equalOnlyField(() => db.tbl.Romaneio__Ide);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Romaneio__Ide), SqlDbType.UniqueIdentifier, ideRomaneio));
            });
        }

        public static void updateRomaneioAssociado(List<Guid> idesMovimento, Guid ideRomaneio) => idesMovimento.ForEach(i => saveRomaneio(i, ideRomaneio));

        /// <summary>Writes the movement's delivery (route of a courier).</summary>
        public static void updateDeliveryIde(Movimento movimento)
        {
            updateCampos(movimento.Ide, db =>
            {
                db.field = SqlFilter.equalOnlyField(() => db.tbl.Delivery__Ide);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Delivery__Ide), SqlDbType.UniqueIdentifier, movimento.Delivery__Ide));
            });
        }

        /// <summary>Writes the delivery address.</summary>
        public static void updateEnderecoEntregaIde(Movimento movimento)
        {
            updateCampos(movimento.Ide, db =>
            {
                db.field = SqlFilter.equalOnlyField(() => db.tbl.EntregaEndereco__Ide);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.EntregaEndereco__Ide), SqlDbType.UniqueIdentifier, movimento.EntregaEndereco__Ide));
            });
        }

        /// <summary>Records the reason iFood is told for cancelling the order.</summary>
        public static void updateMotivoCancelamentoIfood(Movimento movimento, CancellationViewModel motivo)
        {
            movimento.MotivoCancelamento__Codigo = motivo.cancelCodeId.toInt();
            updateCampos(movimento.Ide, db =>
            {
                db.field = SqlFilter.equalOnlyField(() => db.tbl.MotivoCancelamento__Codigo);
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.MotivoCancelamento__Codigo), SqlDbType.Int, movimento.MotivoCancelamento__Codigo));
            });
        }

        /// <summary>Writes the net and gross weight of the items (product weight x quantity).</summary>
        public static void updatePesoLiquidoBruto(Movimento movimento)
        {
            movimento.Peso_Liquido = movimento.getTotalPesoLiquido;
            movimento.Peso_Bruto = movimento.getTotalPesoBruto;
            updateCampos(movimento.Ide, db =>
            {
                db.field = $"{SqlFilter.equalOnlyField(() => db.tbl.Peso_Liquido)}, {SqlFilter.equalOnlyField(() => db.tbl.Peso_Bruto)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Peso_Liquido), SqlDbType.Decimal, movimento.Peso_Liquido));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Peso_Bruto), SqlDbType.Decimal, movimento.Peso_Bruto));
            });
        }

        /// <summary>
        /// Moves an order's delivery to this status: writes it, records it in the order's
        /// status history (gerarHistorico) and, for an iFood order with updateInIfood, marks
        /// the change to be sent to iFood.
        /// </summary>
        public static void updateDeliveryStatus(Movimento movimento, Movimento_Delivery_Status.DELIVERY_STATUS status, bool gerarHistorico = true, bool updateInIfood = false, bool setUpDate = false)
        {
            movimento.Delivery_Status = status.toInt();
            updateCampos(movimento.Ide, db =>
            {
                db.field = $"{SqlFilter.equalOnlyField(() => db.tbl.Delivery_Status)}, {SqlFilter.equalOnlyField(() => db.tbl.Delivery__Ide)}";
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Delivery_Status), SqlDbType.Int, movimento.Delivery_Status));
                db.param.Add(SqlDbParameter.create(SqlFilter.get(() => db.tbl.Delivery__Ide), SqlDbType.UniqueIdentifier, movimento.Delivery__Ide));
            });
            if (gerarHistorico || setUpDate)
                Movimento_Delivery_StatusBLL.genNewDeliveryStatus(movimento.Ide, status, updateInIfood && (movimento.isIfood() || movimento.isDeliveryIfood()));
        }

        /// <summary>Takes the order off its courier's batch, keeping (or setting) its delivery status.</summary>
        public static void desassociarPedidoDoLote(Movimento movimento, Movimento_Delivery_Status.DELIVERY_STATUS status)
        {
            movimento.Delivery__Ide = Guid.Empty;
            updateDeliveryIde(movimento);
            updateDeliveryStatus(movimento, status);
        }

        /// <summary>Whether none of the delivery's other orders (not these) is still open: not delivered, not cancelled.</summary>
        public static bool checkNotExistMovimentoInDelivery(Delivery delivery, List<Guid> idesMovimento) =>
            !listMovimentosByDelivery(new List<Guid> { delivery.Ide }).Any(i => !idesMovimento.Contains(i.Ide) && !i.isBaixado() && !i.isCancelado());

        /// <summary>Marks the ticket as printed now, by the logged-in user.</summary>
        public static void setImpressaoData(Movimento movimento)
        {
            movimento.TicketImpresso = true;
            movimento.TicketImpressoData = DateTime.Now;
            movimento.TicketImpressoPor__Ide = Login.get.User.Ide;
            updateDadosImpressao(movimento);
        }

        /// <summary>Marks the pre-sale document (DAV) as printed now.</summary>
        public static void setImpressaoDavData(Movimento movimento)
        {
            movimento.DavImpressoData = DateTime.Now;
            updateDadosImpressaoDav(movimento);
        }

        /// <summary>
        /// Puts the table of the order into (or out of) the bill check (conferência), by the
        /// employee, and saves the order's totals.
        /// </summary>
        public static void setaMesaEmConferencia(Movimento movimento, Funcionario funcionario, bool conferencia = true)
        {
            if (movimento.Movimento_Mesa.Ide.isEmpty()) throw new ExceptionFP("O movimento não está em uma mesa.");
            Movimento_MesaBLL.setaMesaEmConferenciaTansaction(movimento.Movimento_Mesa, funcionario, conferencia);
        }

        /// <summary>
        /// Charges the delivery fee as the order's freight (by the way the branch charges it; a fee
        /// is the issuer's freight, as the Gourmet's freight is) and saves the order.
        /// </summary>
        public static Movimento setTaxaDeliveryAndSaveMovimento(Movimento movimento, Gourmet_Config.COBRANCA_TAXA_ENTREGA cobranca, decimal valorDelivery)
        {
            if (valorDelivery.isNotZero()) movimento.Frete_Tipo = Entity.Enumerators.MovimentoEnumerators.TipoFreteEnumerator.Emitente.toInt();
            movimento.Valor_Frete = valorDelivery.toPositiveValue();
            calcFreteItens(movimento, true);
            return save(movimento, verificarEstoque: false);
        }

        /// <summary>Points the movements of one employee (seller, operator, who posted) at another.</summary>
        public static void updateForeignKeysFuncionario(Guid ideAntigo, Guid ideNovo)
        {
            var campos = new List<System.Linq.Expressions.Expression<Func<int>>>();
            var tbl = new DAL.DataRecords.MovimentoDR();
            foreach (var campo in new List<System.Linq.Expressions.Expression<Func<int>>> { () => tbl.Vendedor__Ide, () => tbl.Vendedor2__Ide, () => tbl.Operador__Ide, () => tbl.Efetivado_Por__Ide, () => tbl.Desefetivado_Por__Ide, () => tbl.TicketImpressoPor__Ide })
            {
                var db = new MovimentoDAL();
                db.field = SqlFilter.equalOnlyField(campo, "NOVO");
                db.where = SqlFilter.equalOnlyField(campo);
                db.param = new List<SqlParameter>
                {
                    SqlDbParameter.create(SqlFilter.get(campo, "NOVO"), SqlDbType.UniqueIdentifier, ideNovo),
                    SqlDbParameter.create(SqlFilter.get(campo), SqlDbType.UniqueIdentifier, ideAntigo)
                };
                db.updateField();
            }
        }

        #endregion
    }
}
