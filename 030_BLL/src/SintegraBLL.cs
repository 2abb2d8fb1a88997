/*
 * Builds a Sintegra fixed-width fiscal text file for the logged-in branch over a date range, and
 * can email the last file built. gerarSintegra loads the configuration into the static config
 * field, validates the request, fetches movements and optionally an inventory, then loadRegistros
 * fills one Sintegra object record type by record type. writeSintegra then prints that object line
 * by line to a timestamped file whose path is kept in nomeArquivo. Branch data comes from
 * Login.get.Filial throughout, loadRegistro90 runs last because it counts the lists already built,
 * and enviarEmailEmissao relies on the path that a prior gerarSintegra stored.
 */
using DAL;
using BLL;
using BLL.Configs;
using Entity;
using Entity.Configs;
using Entity.Sintegra;
using Entity.Sped.ViewModel;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using Util.Collections;
using Util.Enumerators;
using Util.Exceptions;
using Util.Extensions;
using Util;

namespace BLL {
    /// <summary>
    /// All state and members are static, so the configuration, progress counter and text histories
    /// are shared by every caller in the process and carry over from one run to the next unless
    /// reset.
    /// </summary>
    public class SintegraBLL {
        /// <summary>
        /// Replaced by Sintegra_ConfigBLL.get() at the start of each gerarSintegra run; validForm,
        /// loadRegistros, loadRegistro10 and loadRegistro75 read it afterwards, so calling the
        /// public loaders directly uses whatever configuration the last run loaded.
        /// </summary>
        private static Sintegra_Config config = new Sintegra_Config();
        public static List<string> logHistory = new List<string>(), errorHistory = new List<string>();
        /// <summary>
        /// Situations accepted for NFCe notes and for exit NFe notes in getMovimentosByModeloNota:
        /// authorized, cancelled and inutilizada, compared by their description strings.
        /// </summary>
        public static List<string> situacoesNfe = new List<string> { Movimento_NFe.SITUACAO.AUTORIZADA.toStringDescription(), Movimento_NFe.SITUACAO.CANCELADA.toStringDescription(), Movimento_NFe.SITUACAO.INUTILIZADA.toStringDescription() };
        /// <summary>
        /// strHistory gathers the progress text shown to the user; gerarSintegra resets step but
        /// only appends to strHistory, so text from earlier runs stays. nomeArquivo holds the full
        /// path of the last file written and is what enviarEmailEmissao attaches.
        /// </summary>
        public static string strHistory, strError, nomeArquivo = string.Empty;
        public static int totalReg = 0;
        /// <summary>
        /// Counter for the numbered progress messages; criaMensagemUsuario increments it before
        /// formatting each message.
        /// </summary>
        public static int step = 0;

        #region Validacoes
        /// <summary>
        /// Checks, in order, the saved configuration, the inventory option, the date range and the
        /// branch's IBGE city code; the first failing check throws and stops the run before any
        /// data is loaded.
        /// </summary>
        private static void validForm(DateRangeVr dateRange, bool gerarInventario) {
            Sintegra_ConfigBLL.isValid(config);
            // Inventory records are allowed only when the nature of operations is Todas; any other
            // nature combined with gerarInventario is rejected.
            if (!config.NaturezaOperacao.Equals(Sintegra.TIPO_NATUREZA_OPERACAO.Todas.toInt()) && gerarInventario)
                throw new ExceptionFP("O registro de inventário não pode ser gerado para operações de natureza interestaduais.");
            dateRange.isValid();
            // A zero Cod_Cidade from the lookup by the branch's UF and city is treated as a city
            // missing from the IBGE table.
            if (CidadesBLL.get(Login.get.Filial.UF, Login.get.Filial.Cidade).Cod_Cidade.isZero())
                throw new ExceptionFP("Cidade da filial não encontrada na tabela IBGE.");
        }

        /// <summary>
        /// Validates a destination folder: empty input throws, and otherwise the folder must exist.
        /// </summary>
        public static void valCaminhoDestino(string strCaminho) {
            if (strCaminho.isEmpty())
                throw new ExceptionFP("Caminho inválido.");

            // The trailing backslash is added to the local copy only for the Directory.Exists
            // check; the caller's string is unchanged, since a string argument is passed by value.
            if (!strCaminho.Substring((strCaminho.Length - 1)).Equals(@"\"))
                strCaminho += @"\";

            if (!Directory.Exists(strCaminho))
                throw new ExceptionFP("Caminho inválido.");
        }
        #endregion

        /// <summary>
        /// Runs one full generation on a BackgroundWorker: reset the step counter, load and
        /// validate the configuration, fetch movements and optional inventory, build the records,
        /// write the file and report completion. The inventory list stays empty unless
        /// gerarInventario is true, and loadRegistros takes its product pool from it when it has
        /// entries. Any exception has its message added to errorHistory and is rethrown to the
        /// caller.
        /// </summary>
        public static void gerarSintegra(DateRangeVr dateRange, BackgroundWorker worker, bool gerarInventario, DateTime dataInventario, bool gerarRegistroIpi, int codigoFinalidade, bool naoDestacarIcms) {
            try {
                // Restarts message numbering at 1 for this run.
                step = 0;
                DateTime start = DateTime.Now;
                // Must precede validForm and loadRegistros, which both read the static config.
                config = Sintegra_ConfigBLL.get();

                // Throws before any movement is loaded if the configuration, options, period or
                // branch city fail.
                validForm(dateRange, gerarInventario);

                var lProdutosInventario = new List<ProdutoSpedViewModel>();
                criaMensagemUsuario(worker, "Carregando dados para a geração do Sintegra", true);
                // The date-filter choices for entries and exits are copied from the configuration
                // onto the shared Login object before the movements are listed.
                Login.get.FiltroEntradasSpedSintegra = (Movimento.FiltroDataEntradaSpedSintegraEnumerator)config.FiltroDataEntrada;
                Login.get.FiltroSaidasSpedSintegra = (Entity.Enumerators.SintegraSpedEnumerators.FiltroDataSaidaSpedSintegraEnumerator)config.FiltroDataSaida;
                // The last argument is true only when the configured nature is Entrada.
                var listMovimentos = MovimentoBLL.listForSpedAndSintegra(Login.get.Filial.Codigo, dateRange, config.NaturezaOperacao.Equals(Sintegra.TIPO_NATUREZA_OPERACAO.Entrada.toInt()));

                // Uses the default cost table from the price-table configuration, the branch,
                // dataInventario and the period end.
                if (gerarInventario)
                    lProdutosInventario = ProdutoBLL.listInventarioForSpedAndSintegra(Tabela_Preco_ConfigBLL.get().Tabela_Padrao_Custo, Login.get.Filial, dataInventario, dateRange.EndDate, false);

                criaMensagemUsuario(worker, "Gerando Sintegra", true);
                // Builds every record list in memory; nothing reaches disk until writeSintegra
                // below.
                var sintegra = loadRegistros(listMovimentos, dateRange, lProdutosInventario, gerarInventario, dataInventario, gerarRegistroIpi, codigoFinalidade, naoDestacarIcms);
                // The returned path is kept in the static nomeArquivo for a later
                // enviarEmailEmissao.
                nomeArquivo = writeSintegra(config.CaminhoPadrao, sintegra);
                // The elapsed time is the TimeSpan since start, in its default text form.
                criaMensagemUsuario(worker, ("Sintegra gerado com sucesso. Tempo: " + (DateTime.Now - start)), true);
                // The extra step increment and blank line close this run's block in strHistory.
                step++; strHistory += Environment.NewLine;
                // Progress goes to 100 only here; every message before it reports a fixed 15.
                worker.ReportProgress(100);
            } catch (Exception ex) { errorHistory.Add(ex.getExceptionMessage()); throw ex; }
        }

        /// <summary>
        /// Appends a progress line to strHistory and reports progress. With showStep true the
        /// message is numbered and given an ellipsis: after the reset in gerarSintegra the first
        /// call yields "1&gt; Carregando dados para a geração do Sintegra...". The step counter is
        /// incremented even when showStep is false.
        /// </summary>
        public static void criaMensagemUsuario(BackgroundWorker worker, string msg, bool showStep = true) {
            step++;
            msg = showStep ? string.Format("{0}> {1}...", step, msg) : msg;
            // The reported percentage is fixed at 15 whatever the step.
            strHistory += msg + Environment.NewLine; worker.ReportProgress(15);
        }

        /// <summary>
        /// Emails the content that Tool.genMemoryStream builds from nomeArquivo, the path stored by
        /// the last gerarSintegra run, so it must follow a generation. dateRange only fills the
        /// subject.
        /// </summary>
        public static void enviarEmailEmissao(string path, string email, Servidor_Email servidorEmail, DateRangeVr dateRange) {
            // Only checks that the folder exists; the file sent is the one named in nomeArquivo.
            valCaminhoDestino(path);

            var ms = Tool.genMemoryStream(nomeArquivo, false);
            // Timestamp to the second in yyMMddHHmmss form, used only to name the attachment.
            var moment = DateTime.Now.ToString("yyMMddHHmmss");

            // Subject carries the period bounds and the branch's corporate name; it also opens the
            // HTML body.
            var assunto = $"Arquivo Sintegra - {dateRange.StartDate.toStringFormat()} até {dateRange.EndDate.toStringFormat()} - {Login.get.Filial.Razao}";
            // HTML body; the trade name falls back to the corporate name when empty, unlike the
            // plain-text version below.
            var body = $@"{assunto} <br>
                             Segue em anexo copia do arquivo Sintegra. <br>
                             Razão Social: {Login.get.Filial.Razao}. <br>
                             Fantasia: {(Login.get.Filial.Fantasia.isEmpty() ? Login.get.Filial.Razao : Login.get.Filial.Fantasia)}. <br>
                             CNPJ: {Login.get.Filial.CNPJ}. <br><br>
                             ps.E-mail enviado automaticamente pelo sistema, favor nao responder.";

            // Plain-text version, passed only to the default-server send.
            var mensagem = $@"Segue em anexo copia do arquivo Sintegra {Environment.NewLine}
                                 Razão Social: {Login.get.Filial.Razao}. {Environment.NewLine}
                                 Fantasia: {Login.get.Filial.Fantasia}. {Environment.NewLine}
                                 CNPJ: {Login.get.Filial.CNPJ}. {Environment.NewLine}
                                 {Environment.NewLine}{Environment.NewLine}
                                 ps.E-mail enviado automaticamente pelo sistema, favor nao responder.{Environment.NewLine}";

            List<System.Net.Mail.Attachment> la = new List<System.Net.Mail.Attachment>();
            {
                // The attachment gets its own MemoryStream copied from ms.ToArray(), named
                // SintegraNotaEmitida plus the timestamp, as text/plain.
                la.Add(new System.Net.Mail.Attachment(new MemoryStream(ms.ToArray()), string.Format("SintegraNotaEmitida{0}.txt", moment), "text/plain"));
            }

            // A server Codigo of zero selects the default server, which receives the HTML body,
            // the plain message and the branch; otherwise the given server is used with the HTML
            // body only.
            if (servidorEmail.Codigo.isZero())
                Servidor_EmailBLL.sendMailServidorPadrao(body, mensagem, assunto, email, Login.get.Filial, la);
            else Servidor_EmailBLL.sendMailServidorProprio(servidorEmail, body, assunto, email, la);
        }

        #region  Loads Registros

        /// <summary>
        /// Fills records 50, 51 (only when gerarRegistroIpi), 53 and 54 from the NFe movement list.
        /// Record 50 receives the whole list and applies its own period check, while 51, 53 and 54
        /// receive a narrower list built here.
        /// </summary>
        private static Entity.Sintegra.Sintegra loadRegistrosGrupoNfe(Entity.Sintegra.Sintegra sintegra, DateRangeVr periodo, List<MovimentoSpedViewModel> listMovimentos, List<Financeiro_Conta> lfc, bool gerarRegistroIpi, bool naoDestacarIcmsEntrada) {
            // Record 50 takes the unfiltered list, so cancelled and inutilizada notes, which the
            // filter below drops unless they are typed-in entries, still reach it.
            sintegra.ListRegistro50 = loadRegistro50(periodo, listMovimentos, lfc, naoDestacarIcmsEntrada);

            // Keeps a movement when its NFe is authorized, or when it is a typed-in entry of an
            // NFe model with a non-zero NotaEntrada, and in both cases only if its Sintegra date
            // lies inside the period, bounds included. && binds tighter than ||, so the entry test
            // is one alternative and the date test applies to both.
            var nfe = listMovimentos.Where(i => (i.NFe.NFe_Situacao.Equals(Movimento_NFe.SITUACAO.AUTORIZADA.toStringDescription()) || new[] {
            Movimento_NFe.MODELO.NFe.toInt(),  Entity.Enumerators.EstoqueEnumerators.EntradaEnumerators.ModeloNotaEntradaEnumerator.NFe.toInt()
            }.Contains(i.NotaEntradaModelo) && i.NotaEntrada.isNotZero()) && (i.getDataForSintegraOrSped >= periodo.StartDate && i.getDataForSintegraOrSped <= periodo.EndDate)).ToList();
            // When gerarRegistroIpi is false, ListRegistro51 keeps whatever the Sintegra object
            // was created with.
            if (gerarRegistroIpi) sintegra.ListRegistro51 = loadRegistro51(nfe);
            sintegra.ListRegistro53 = loadRegistro53(nfe);
            sintegra.ListRegistro54 = loadRegistro54(nfe, naoDestacarIcmsEntrada);

            return sintegra;
        }

        /// <summary>
        /// Fills records 61 and 61R from the NFCe movements, using dataEmissao as the date stamped
        /// on every 61R summary.
        /// </summary>
        private static Entity.Sintegra.Sintegra loadRegistrosGrupoNfce(Entity.Sintegra.Sintegra sintegra, DateRangeVr periodo, List<MovimentoSpedViewModel> listMovimentos, DateTime dataEmissao) {
            // Every movement in the list gets the NFCe model set before the period filter reads
            // getDataForSintegraOrSped.
            listMovimentos.ForEach(i => i.setTipo_NFe_Emissao = Movimento_NFe.MODELO.NFCe);
            // Period bounds are inclusive.
            var nfce = listMovimentos.Where(i => (i.getDataForSintegraOrSped >= periodo.StartDate && i.getDataForSintegraOrSped <= periodo.EndDate)).ToList();
            sintegra.ListRegistro61 = loadRegistro61(nfce);
            sintegra.ListRegistro61R = loadRegistro61R(nfce, dataEmissao);

            return sintegra;
        }

        /// <summary>
        /// Distinct products from the movements' items, one per Sintegra product code; when several
        /// items share a code, the product of the first one wins.
        /// </summary>
        private static List<ProdutoSpedViewModel> getListProdutosFromMovimentos(List<MovimentoSpedViewModel> movimentos) {
            return movimentos
               .SelectMany(i => i.ProdutosOnlyEntradaSaida)
               .GroupBy(i => i.Produto.getCodigoForSintegra).Select(i => i.FirstOrDefault())
               .Select(i => i.Produto).ToList();
        }

        /// <summary>
        /// Selects movements for the given note model. For NFCe: an NFCe identifier with a
        /// situation in situacoesNfe, or a typed-in entry of that model with a non-zero
        /// NotaEntrada. For NFe: an NFe identifier with either an exit in situacoesNfe or an
        /// authorized entry, or a typed-in entry of that model with a non-zero NotaEntrada. A
        /// movement passing both models' tests lands in both lists.
        /// </summary>
        private static List<MovimentoSpedViewModel> getMovimentosByModeloNota(List<MovimentoSpedViewModel> movimentos, int modelo) {
            var movimentoCliente = new List<MovimentoSpedViewModel>();
            if (modelo.Equals(Movimento_NFe.MODELO.NFCe.toInt()))
                movimentoCliente = movimentos.Where(i => (i.NFCeIdentificador.isNotEmpty() && situacoesNfe.Contains(i.NFCe.NFe_Situacao)) || i.NotaEntradaModelo.Equals(modelo.toInt()) && i.NotaEntrada.isNotZero()).ToList();
            else
                movimentoCliente = movimentos.Where(i => i.NFeIdentificador.isNotEmpty() && ((i.Tipo.Equals(Movimento.TIPO_MOVIMENTO.SAIDA.toStringDescription()) && situacoesNfe.Contains(i.NFe.NFe_Situacao)) || (i.Tipo.Equals(Movimento.TIPO_MOVIMENTO.ENTRADA.toStringDescription()) && i.NFe.NFe_Situacao.Equals(Movimento_NFe.SITUACAO.AUTORIZADA.toStringDescription())))
                 || i.NotaEntradaModelo.Equals(modelo) && i.NotaEntrada.isNotZero()).ToList();

            return movimentoCliente;
        }

        /// <summary>
        /// Builds the whole Sintegra object. Movements are filtered and adjusted first; records 10
        /// and 11 and the NFe and NFCe groups come next; then the payment-based records, inventory,
        /// product table and 88 subtypes. Record 90 comes last because it counts the lists already
        /// filled, and the product table must follow 54, 61R and 74 to know which codes were used.
        /// </summary>
        private static Entity.Sintegra.Sintegra loadRegistros(List<MovimentoSpedViewModel> listMovimentos, DateRangeVr dateRange, List<ProdutoSpedViewModel> listProdutosInventario, bool gerarInventario, DateTime dataInventario, bool gerarRegistroIpi, int codigoFinalidade, bool naoDestacarIcmsEntrada) {
            // For any nature other than Todas, only interstate movements remain: a movement is
            // kept when its counterparty's UF differs, ignoring case, from the branch's UF.
            if (!config.NaturezaOperacao.Equals(Sintegra.TIPO_NATUREZA_OPERACAO.Todas.toInt())) {
                listMovimentos = listMovimentos
                    .Where(i => !i.CliFor.Uf.ToUpper().Equals(Login.get.Filial.UF.ToUpper())).ToList();

                // For Entrada, a movement must also have at least one item whose CST or CSOSN is
                // in the substitution list.
                if (config.NaturezaOperacao.Equals(Sintegra.TIPO_NATUREZA_OPERACAO.Entrada.toInt()))
                    listMovimentos = listMovimentos.Where(i => i.ProdutosOnlyEntradaSaida.Any(j => ClasseImposto.listCstStForSintegra.Contains(j.getCstOrCsosnForSintegra))).ToList();
            }

            // Zeroes the header ICMS value and base of every entry movement. Records 50 and 54 sum
            // item values, not these header fields, which is why they repeat the
            // naoDestacarIcmsEntrada check themselves.
            if (naoDestacarIcmsEntrada)
                foreach (var i in listMovimentos.Where(i => i.isEntrada())) {
                    // Changes the movement objects themselves, so any later reader of these header
                    // fields sees zero too.
                    i.Valor_ICMS = 0;
                    i.Base_ICMS = 0;
                }

            // Paid accounts for the period; they feed record 50 (DFe models), 55 (those with GNRE
            // data) and 70 (CTe).
            var lfc = Financeiro_ContaBLL.listContaPagaForSintegra(dateRange);
            // Records 10 and 11 come from branch data and need only the period and the purpose
            // code.
            Entity.Sintegra.Sintegra sintegra = new Entity.Sintegra.Sintegra {
                Registro10 = loadRegistro10(dateRange, codigoFinalidade),
                Registro11 = loadRegistro11()
            };

            // nfe is handed to the NFe group and later extended with the NFCe movements; that
            // AddRange comes after both groups are built, so their records are unaffected.
            var nfe = getMovimentosByModeloNota(listMovimentos, Movimento_NFe.MODELO.NFe.toInt());
            sintegra = loadRegistrosGrupoNfe(sintegra, dateRange, nfe, lfc, gerarRegistroIpi, naoDestacarIcmsEntrada);

            // The NFCe selection runs on the same filtered list, so a movement can feed both
            // groups.
            var nfce = getMovimentosByModeloNota(listMovimentos, Movimento_NFe.MODELO.NFCe.toInt());
            sintegra = loadRegistrosGrupoNfce(sintegra, dateRange, nfce, dateRange.EndDate);

            // Only accounts whose DadosGnre is non-empty reach loadRegistro55, which deserializes
            // that text.
            sintegra.ListRegistro55 = loadRegistro55(lfc.Where(i => i.DadosGnre.isNotEmpty()).ToList());
            sintegra.ListRegistro70 = loadRegistro70(lfc);
            // The inventory list is empty unless gerarInventario was set, which leaves record 74
            // empty too.
            sintegra.ListRegistro74 = loadRegistro74(listProdutosInventario, dataInventario);

            nfe.AddRange(nfce);
            // With an inventory, the product pool is the inventory list; otherwise it is the
            // distinct products of all NFe and NFCe movements.
            var lproduto = listProdutosInventario.Any() ? listProdutosInventario : getListProdutosFromMovimentos(nfe);
            // Codes from records 54, 61R and 74; the product table below keeps only pool products
            // whose code appears here.
            var prodUtilizados = produtosUtilizados(sintegra);

            // Example: if the pool holds products A, B and C and only A and C appear in 54, 61R or
            // 74, record 75 lists A and C.
            sintegra.ListRegistro75 = loadRegistro75(lproduto.Where(i => prodUtilizados.Contains(i.getCodigoForSintegra)).ToList(), dateRange);

            // Outside ES the 88 SME, SMS and EAN records are built; for ES branches they are left
            // as the Sintegra object holds them.
            if (Login.get.Filial.UF.isNotEquals(UF.ES.toStringDescription())) {
                // SME is added only when no movement of entry type has any item; SMS likewise for
                // exits.
                if (!listMovimentos.Any(i => i.Tipo.Equals(Entity.Enumerators.ConfiguracaoEnumerators.OperacaoEnumerators.OperacaoTipoEntradaSaidaEnumerator.Entrada.toString()) && i.ProdutosOnlyEntradaSaida.Any()))
                    sintegra.Registro88Sme = loadRegistro88SME();
                if (!listMovimentos.Any(i => i.Tipo.Equals(Entity.Enumerators.ConfiguracaoEnumerators.OperacaoEnumerators.OperacaoTipoEntradaSaidaEnumerator.Saida.toString()) && i.ProdutosOnlyEntradaSaida.Any()))
                    sintegra.Registro88Sms = loadRegistro88SMS();
                // EAN records come from the whole product pool, not only from the codes used.
                sintegra.ListRegistro88Ean = loadRegistro88Ean(lproduto);
            }

            // Items of every remaining movement are passed; loadRegistro88Stes keeps those with
            // substitution CSTs.
            sintegra.ListRegistro88Stes = loadRegistro88Stes(listMovimentos.SelectMany(i => i.ProdutosOnlyEntradaSaida).ToList(), dataInventario);
            // Only movements with a typed-in entry note number.
            sintegra.ListRegistro88Stitnf = loadRegistro88Stitnf(listMovimentos.Where(i => i.NotaEntrada.isNotZero()).ToList(), dataInventario);
            // Must remain the last loader, since it counts every record list and the 88 SME and
            // SMS records set above.
            sintegra.ListRegistro90 = loadRegistro90(sintegra);
            return sintegra;
        }

        /// <summary>
        /// The CNPJ is padded to 14 digits and the fax to the 10 digits of its field. EstruturaArquivo is fixed at
        /// 3.
        /// </summary>
        public static Registro10 loadRegistro10(DateRangeVr dateRange, int codigoFinalidade) {
            // Record 10 identifies the branch and the period; FinalidadeArquivo comes from the
            // caller and NaturezaOperacoes from the static config, so config must already be
            // loaded.
            Registro10 r = new Registro10();
            r.Tipo = 10;
            r.Cnpj = Login.get.Filial.CNPJ.removeCaracteresEspeciais().formatString(14, '0', false);
            r.InscricaoEstadual = Login.get.Filial.Inscricao_Estadual.filterChar();
            r.NomeContribuinete = Login.get.Filial.Razao;
            r.Municipio = Login.get.Filial.Cidade;
            r.UnidadeFederacao = Login.get.Filial.UF.ToUpper();
            // The branch phone number fills the fax field.
            r.Fax = Login.get.Filial.Telefone.filterChar().formatString(10, '0', false);
            r.DataInicial = dateRange.StartDate;
            r.DataFinal = dateRange.EndDate;

            r.EstruturaArquivo = 3;
            r.FinalidadeArquivo = codigoFinalidade;
            r.NaturezaOperacoes = config.NaturezaOperacao;

            return r;
        }

        public static Registro11 loadRegistro11() {
            Registro11 r = new Registro11();

            r.Tipo = 11;
            r.Logradouro = Login.get.Filial.Endereco;
            // Num is converted to an integer for the 5-column number field.
            r.Numero = Login.get.Filial.Num.toInt();
            r.Complemento = Login.get.Filial.Comp;
            r.Bairro = Login.get.Filial.Bairro;
            r.Cep = Login.get.Filial.CEP.filterChar();
            r.NomeDoContato = Login.get.Filial.Contato;
            // The same branch phone used as fax in record 10, padded to 12 here instead of 10.
            r.Telefone = Login.get.Filial.Telefone.filterChar().formatString(12, '0', false);

            return r;
        }

        /// <summary>
        /// Builds record 50, one line per note per CFOP and ICMS rate, plus one per DFe account.
        /// Cancelled and inutilizada notes get a single record carrying only identification; other
        /// notes are grouped by corrected CFOP and ICMS rate and their item values summed.
        /// </summary>
        public static List<Registro50> loadRegistro50(DateRangeVr periodo, List<MovimentoSpedViewModel> lo, List<Financeiro_Conta> lfc, bool naoDestacarIcmsEntrada) {
            List<Registro50> lr = new List<Registro50>();
            // Situations whose records carry no values.
            var tiposNotasVazias = new List<string>() {
             Sintegra.SITUACAO_DOC_FISCAL.DANFE_Inutilizada.toStringDescription(), Sintegra.SITUACAO_DOC_FISCAL.xmlCancelado.toStringDescription()
            };
            foreach (var movimento in lo) {
                // Sets the NFe model on the movement before its date and note data are read.
                movimento.setTipo_NFe_Emissao = Movimento_NFe.MODELO.NFe;
                // Bounds are inclusive; a movement dated outside the period adds no record at all,
                // not even for a cancelled note.
                if (movimento.getDataForSintegraOrSped < periodo.StartDate || movimento.getDataForSintegraOrSped > periodo.EndDate) continue;
                else if (!tiposNotasVazias.Contains(movimento.DadosNFe.getNFeSituacaoForSintegra)) {
                    // Example: a note with two 5102 items at 18% and one 5102 item at 12% yields
                    // two records, the first summing the two 18% items.
                    var lr50 = movimento.ProdutosOnlyEntradaSaida
                       .GroupBy(mp => new { mp.getCfopCorrigido, mp.ICMS_Perc }, mp => new { mp })
                       .Select(gp => {
                           Registro50 r = new Registro50 { Tipo = 50 };
                           // A foreign counterparty (UF EX) contributes an empty CNPJ, formatted
                           // to 14 like the rest.
                           r.Cnpj = (movimento.CliFor.getUfForSintegra.Equals(UF.EX.toStringDescription()) ? string.Empty : movimento.CliFor.Cnpj.removeCaracteresEspeciais()).formatString(14, '0', false);
                           r.InscricaoEstadual = movimento.CliFor.getInscricaoEstadualForSintegra;
                           r.DataEmissaoOrRecebimento = movimento.getDataForSintegraOrSped;
                           r.Uf = movimento.CliFor.getUfForSintegra;
                           // For entries, the typed-in model, series and number are used when
                           // non-zero, falling back to the NFe data; exits use the NFe data. The
                           // series and number below, and the same fields in the later loaders,
                           // follow this rule.
                           r.Modelo = movimento.Tipo.Equals(Movimento.TIPO_MOVIMENTO.ENTRADA.toStringDescription()) ? (movimento.NotaEntradaModelo.isZero() ? movimento.DadosNFe.Modelo : movimento.NotaEntradaModelo) : movimento.DadosNFe.Modelo;
                           r.Serie = (movimento.Tipo.Equals(Movimento.TIPO_MOVIMENTO.ENTRADA.toStringDescription()) ? (movimento.NotaEntradaSerie.isZero() ? movimento.DadosNFe.Serie : movimento.NotaEntradaSerie) : movimento.DadosNFe.Serie).ToString();
                           r.Numero = movimento.Tipo.Equals(Movimento.TIPO_MOVIMENTO.ENTRADA.toStringDescription()) ? (movimento.NotaEntrada.isZero() ? movimento.DadosNFe.NumeroNota : movimento.NotaEntrada) : movimento.DadosNFe.NumeroNota;
                           r.Cfop = gp.Key.getCfopCorrigido;
                           // Own-issued notes are marked Proprio, any other emission type
                           // Terceiros.
                           r.Emitente = movimento.getTipoEmissaoSintegra.Equals(Movimento.TIPO_EMISSAO.Propria) ? Registro50.TIPO_EMITENTE.Proprio.toStringDescription() : Registro50.TIPO_EMITENTE.Terceiros.toStringDescription();
                           r.ValorTotal = gp.Sum(i => i.mp.Valor_Final);
                           // With naoDestacarIcmsEntrada, entry notes report zero ICMS base and
                           // value; the total, exempt and other amounts are kept.
                           r.BaseIcms = naoDestacarIcmsEntrada && movimento.isEntrada() ? 0 : gp.Sum(i => i.mp.Base_ICMS);
                           r.ValorIcms = naoDestacarIcmsEntrada && movimento.isEntrada() ? 0 : gp.Sum(i => i.mp.Valor_ICMS);
                           // Exempt and other amounts come from per-item getters and are summed
                           // over the group like the ICMS values.
                           r.ValorIsencao = gp.Sum(i => i.mp.getValorIsencaoSintegra);
                           r.ValorOutras = gp.Sum(i => i.mp.getValorOutrasSintegra);
                           r.AliquotaIcms = gp.Key.ICMS_Perc;
                           // A note issued by the branch itself is always reported as Emitida,
                           // whatever its NFe status; third-party notes keep their own status,
                           // and one typed in with no NF-e status of its own is Emitida too.
                           r.SituacaoNota = movimento.getTipoEmissaoSintegra.Equals(Movimento.TIPO_EMISSAO.Propria) || movimento.DadosNFe.getNFeSituacaoForSintegra.isEmpty() ? Sintegra.SITUACAO_DOC_FISCAL.Emitida.toStringDescription() : movimento.DadosNFe.getNFeSituacaoForSintegra;
                           return r;
                       }).ToList();
                    lr.AddRange(lr50);
                } else if (tiposNotasVazias.Contains(movimento.DadosNFe.getNFeSituacaoForSintegra)) {
                    // Identification only: zero CNPJ, no state registration, UF, CFOP or values,
                    // and the situation copied from the note.
                    lr.Add(new Registro50() {
                        Tipo = 50, Cnpj = new string('0', 14), DataEmissaoOrRecebimento = movimento.getDataForSintegraOrSped,
                        Modelo = movimento.Tipo.Equals(Movimento.TIPO_MOVIMENTO.ENTRADA.toStringDescription()) ? (movimento.NotaEntradaModelo.isZero() ? movimento.DadosNFe.Modelo : movimento.NotaEntradaModelo) : movimento.DadosNFe.Modelo,
                        Serie = (movimento.Tipo.Equals(Movimento.TIPO_MOVIMENTO.ENTRADA.toStringDescription()) ? (movimento.NotaEntradaSerie.isZero() ? movimento.DadosNFe.Serie : movimento.NotaEntradaSerie) : movimento.DadosNFe.Serie).ToString(),
                        Numero = movimento.Tipo.Equals(Movimento.TIPO_MOVIMENTO.ENTRADA.toStringDescription()) ? (movimento.NotaEntrada.isZero() ? movimento.DadosNFe.NumeroNota : movimento.NotaEntrada) : movimento.DadosNFe.NumeroNota,
                        Emitente = movimento.getTipoEmissaoSintegra.Equals(Movimento.TIPO_EMISSAO.Propria) ? Registro50.TIPO_EMITENTE.Proprio.toStringDescription() : Registro50.TIPO_EMITENTE.Terceiros.toStringDescription(),
                        SituacaoNota = movimento.DadosNFe.getNFeSituacaoForSintegra
                    });
                }
            }

            // DFe models from accounts that become record 50 lines: NFe/NFCe, electricity,
            // communication and telecommunication.
            var modelosDfe = new int[] { Financeiro_Conta.MODELO_DFE.NFe_NFCe.toInt(), Financeiro_Conta.MODELO_DFE.EnergiaEletrica.toInt(), Financeiro_Conta.MODELO_DFE.Comunicacao.toInt(), Financeiro_Conta.MODELO_DFE.Telecomunicacao.toInt() };

            // Each such account adds one record from its own DFe fields, marked Proprio and
            // Emitida.
            foreach (var fc in lfc.Where(i => modelosDfe.Contains(i.ModeloDfe)))
                lr.Add(new Registro50() {
                    Tipo = 50, Cnpj = (fc.Cliente.getUfForSintegra.Equals(UF.EX.toStringDescription()) ? string.Empty : fc.Cliente.CNPJ.removeCaracteresEspeciais()).formatString(14, '0', false), InscricaoEstadual = fc.Cliente.getInscricaoEstadualForSintegra,
                    DataEmissaoOrRecebimento = fc.DataHoraEntradaDfe, Uf = fc.Cliente.getUfForSintegra, Modelo = fc.ModeloDfe, Serie = fc.SerieDfe, Numero = fc.NotaEntrada, Cfop = fc.CfopDfe, Emitente = Registro50.TIPO_EMITENTE.Proprio.toStringDescription(),
                    ValorTotal = fc.ValorTotalDfe, BaseIcms = fc.BcIcmsDfe, ValorIcms = fc.ValorIcmsDfe, ValorIsencao = fc.ValorIsencaoDfe, ValorOutras = fc.ValorOutrosDfe, AliquotaIcms = fc.IcmsPercDfe, SituacaoNota = Sintegra.SITUACAO_DOC_FISCAL.Emitida.toStringDescription()
                });

            return lr;
        }

        /// <summary>
        /// Builds record 51 (IPI) for the NFe movements, one record per note per corrected CFOP and
        /// IPI CST; a note with no IPI CST on any item adds nothing.
        /// </summary>
        public static List<Registro51> loadRegistro51(List<MovimentoSpedViewModel> lo) {
            List<Registro51> lr = new List<Registro51>();
            foreach (var movimento in lo) {
                movimento.setTipo_NFe_Emissao = Movimento_NFe.MODELO.NFe;
                // Items with an empty IPI CST are left out before grouping.
                lr.AddRange(movimento.ProdutosOnlyEntradaSaida.Where(mp => mp.IPI_CST.isNotEmpty())
                   .GroupBy(mp => new { mp.getCfopCorrigido, mp.IPI_CST }, mp => new { mp })
                   .Select(gp => {
                       Registro51 r = new Registro51 { Tipo = 51 };
                       r.Cnpj = (movimento.CliFor.getUfForSintegra.Equals(UF.EX.toStringDescription()) ? string.Empty : movimento.CliFor.Cnpj.removeCaracteresEspeciais()).formatString(14, '0', false);
                       r.InscricaoEstadual = movimento.CliFor.getInscricaoEstadualForSintegra;
                       r.DataEmissaoOrRecebimento = movimento.getDataForSintegraOrSped;
                       r.Uf = movimento.CliFor.getUfForSintegra;
                       r.Serie = (movimento.Tipo.Equals(Movimento.TIPO_MOVIMENTO.ENTRADA.toStringDescription()) ? (movimento.NotaEntradaSerie.isZero() ? movimento.DadosNFe.Serie : movimento.NotaEntradaSerie) : movimento.DadosNFe.Serie).ToString();
                       r.Numero = movimento.Tipo.Equals(Movimento.TIPO_MOVIMENTO.ENTRADA.toStringDescription()) ? (movimento.NotaEntrada.isZero() ? movimento.DadosNFe.NumeroNota : movimento.NotaEntrada) : movimento.DadosNFe.NumeroNota;
                       r.Cfop = gp.Key.getCfopCorrigido;
                       // Example: items of 100.00 with 10.00 IPI and 50.00 with no IPI give
                       // ValorTotal 150.00, ValorIpi 10.00 and ValorIsencao 50.00.
                       r.ValorTotal = gp.Sum(i => i.mp.ValorTotal);
                       r.ValorIpi = gp.Sum(i => i.mp.Valor_IPI);
                       // The IPI-exempt value: the items that bear no IPI.
                       r.ValorIsencao = gp.Where(i => i.mp.Valor_IPI.isZero()).Sum(i => i.mp.ValorTotal);
                       r.ValorOutras = gp.Sum(i => i.mp.ValorOutro);
                       r.SituacaoNota = movimento.getTipoEmissaoSintegra.Equals(Movimento.TIPO_EMISSAO.Propria) || movimento.DadosNFe.getNFeSituacaoForSintegra.isEmpty() ? Sintegra.SITUACAO_DOC_FISCAL.Emitida.toStringDescription() : movimento.DadosNFe.getNFeSituacaoForSintegra;
                       return r;
                   }).ToList());
            }
            return lr;
        }

        /// <summary>
        /// Builds record 53 (substitution) from items whose CST or CSOSN is in the substitution
        /// list, one record per note per corrected CFOP and ICMS CST; DespesasAcessorias is zero.
        /// </summary>
        public static List<Registro53> loadRegistro53(List<MovimentoSpedViewModel> lo) {
            List<Registro53> lr = new List<Registro53>();
            foreach (var movimento in lo) {
                movimento.setTipo_NFe_Emissao = Movimento_NFe.MODELO.NFe;
                // The header ST test is on the movement, so a note with zero header ST adds
                // nothing even when its items carry ST.
                lr.AddRange(movimento.ProdutosOnlyEntradaSaida.Where(mps => movimento.Valor_ICMS_ST.isNotZero() && ClasseImposto.listCstStForSintegra.Contains(mps.getCstOrCsosn))
                   .GroupBy(mps => new { mps.getCfopCorrigido, mps.IcmsCst }, mps => new { mps })
                   .Select(gp => {
                       Registro53 r = new Registro53 { Tipo = 53 };
                       r.Cnpj = (movimento.CliFor.getUfForSintegra.Equals(UF.EX.toStringDescription()) ? string.Empty : movimento.CliFor.Cnpj.removeCaracteresEspeciais()).formatString(14, '0', false);
                       r.InscricaoEstadual = movimento.CliFor.getInscricaoEstadualForSintegra;
                       r.DataEmissaoOrRecebimento = movimento.getDataForSintegraOrSped;
                       r.Uf = movimento.CliFor.getUfForSintegra;
                       r.Modelo = movimento.Tipo.Equals(Movimento.TIPO_MOVIMENTO.ENTRADA.toStringDescription()) ? (movimento.NotaEntradaModelo.isZero() ? movimento.DadosNFe.Modelo : movimento.NotaEntradaModelo) : movimento.DadosNFe.Modelo;
                       r.Serie = (movimento.Tipo.Equals(Movimento.TIPO_MOVIMENTO.ENTRADA.toStringDescription()) ? (movimento.NotaEntradaSerie.isZero() ? movimento.DadosNFe.Serie : movimento.NotaEntradaSerie) : movimento.DadosNFe.Serie).ToString();
                       r.Numero = movimento.Tipo.Equals(Movimento.TIPO_MOVIMENTO.ENTRADA.toStringDescription()) ? (movimento.NotaEntrada.isZero() ? movimento.DadosNFe.NumeroNota : movimento.NotaEntrada) : movimento.DadosNFe.NumeroNota;
                       r.Cfop = gp.Key.getCfopCorrigido;
                       r.Emitente = movimento.getTipoEmissaoSintegra.Equals(Movimento.TIPO_EMISSAO.Propria) ? Registro50.TIPO_EMITENTE.Proprio.toStringDescription() : Registro50.TIPO_EMITENTE.Terceiros.toStringDescription();
                       r.BaseIcmsSt = gp.Sum(i => i.mps.Base_ICMS_ST);
                       // Per item the retained ST value wins when non-zero, otherwise the ST
                       // value: items (retained 0, ST 5.00) and (retained 3.00, ST 7.00) give 5.00
                       // + 3.00 = 8.00.
                       r.IcmsRetido = gp.Sum(i => i.mps.ValorIcmsStRet.isZero() ? i.mps.Valor_ICMS_ST : i.mps.ValorIcmsStRet);
                       r.DespesasAcessorias = 0;
                       r.SituacaoNota = movimento.getTipoEmissaoSintegra.Equals(Movimento.TIPO_EMISSAO.Propria) || movimento.DadosNFe.getNFeSituacaoForSintegra.isEmpty() ? Sintegra.SITUACAO_DOC_FISCAL.Emitida.toStringDescription() : movimento.DadosNFe.getNFeSituacaoForSintegra;
                       r.Brancos = string.Empty;
                       return r;
                   }).ToList());
            }
            return lr;
        }

        /// <summary>
        /// Builds record 54, one line per item of every note not cancelled or inutilizada, plus a
        /// line numbered 991 for freight and one numbered 999 for other expenses when those are
        /// positive.
        /// </summary>
        public static List<Registro54> loadRegistro54(List<MovimentoSpedViewModel> lo, bool naoDestacarIcmsEntrada) {
            List<Registro54> lr = new List<Registro54>();
            var tiposNotasVazias = new List<string>() {
             Sintegra.SITUACAO_DOC_FISCAL.DANFE_Inutilizada.toStringDescription(),
             Sintegra.SITUACAO_DOC_FISCAL.xmlCancelado.toStringDescription()
            };

            // Cancelled and inutilizada notes are filtered out here by their NFe situation, so
            // record 50 keeps a line for them while record 54 has none.
            foreach (var movimento in lo.Where(i => !tiposNotasVazias.Contains(i.NFe.getNFeSituacaoForSintegra))) {
                movimento.setTipo_NFe_Emissao = Movimento_NFe.MODELO.NFe;
                lr.AddRange(movimento.ProdutosOnlyEntradaSaida.Select(mp => {
                    Registro54 r = new Registro54 { Tipo = 54 };
                    r.Cnpj = (movimento.CliFor.getUfForSintegra.Equals(UF.EX.toStringDescription()) ? string.Empty : movimento.CliFor.Cnpj.removeCaracteresEspeciais()).formatString(14, '0', false);
                    r.Modelo = movimento.Tipo.Equals(Movimento.TIPO_MOVIMENTO.ENTRADA.toStringDescription()) ? (movimento.NotaEntradaModelo.isZero() ? movimento.DadosNFe.Modelo : movimento.NotaEntradaModelo) : movimento.DadosNFe.Modelo;
                    r.Serie = (movimento.Tipo.Equals(Movimento.TIPO_MOVIMENTO.ENTRADA.toStringDescription()) ? (movimento.NotaEntradaSerie.isZero() ? movimento.DadosNFe.Serie : movimento.NotaEntradaSerie) : movimento.DadosNFe.Serie).ToString();
                    r.Numero = movimento.Tipo.Equals(Movimento.TIPO_MOVIMENTO.ENTRADA.toStringDescription()) ? (movimento.NotaEntrada.isZero() ? movimento.DadosNFe.NumeroNota : movimento.NotaEntrada) : movimento.DadosNFe.NumeroNota;
                    r.Cfop = mp.getCfopCorrigido;
                    r.Cst = mp.getCstOrCsosnForSintegra;
                    // The item number is the item's line in the note.
                    r.NumeroItem = mp.Linha;
                    r.CodigoProduto = mp.Produto.getCodigoForSintegra;
                    r.Quantidade = mp.Qtde;
                    r.ValorProduto = mp.ValorTotal;
                    r.ValorDesconto = mp.DescValor;
                    // Base ICMS is zeroed for entries under naoDestacarIcmsEntrada, while the ST
                    // base, IPI and rate are kept.
                    r.BaseIcms = naoDestacarIcmsEntrada && movimento.isEntrada() ? 0 : mp.Base_ICMS;
                    r.BaseIcmsSt = mp.Base_ICMS_ST;
                    r.ValorIpi = mp.Valor_IPI;
                    r.AliquotaIcms = mp.ICMS_Perc;
                    return r;
                }).ToList());

                // The freight pseudo-item has no product, quantity or value; the freight amount
                // goes in ValorDesconto and the CFOP is taken from the note's first item.
                if (movimento.getValorFreteNfe.isGreaterThanZero()) {
                    lr.Add(new Registro54() {
                        Tipo = 54,
                        Cnpj = (movimento.CliFor.getUfForSintegra.Equals(UF.EX.toStringDescription()) ? string.Empty : movimento.CliFor.Cnpj.removeCaracteresEspeciais()).formatString(14, '0', false),
                        Modelo = movimento.Tipo.Equals(Movimento.TIPO_MOVIMENTO.ENTRADA.toStringDescription()) ? (movimento.NotaEntradaModelo.isZero() ? movimento.DadosNFe.Modelo : movimento.NotaEntradaModelo) : movimento.DadosNFe.Modelo,
                        Serie = (movimento.Tipo.Equals(Movimento.TIPO_MOVIMENTO.ENTRADA.toStringDescription()) ? (movimento.NotaEntradaSerie.isZero() ? movimento.DadosNFe.Serie : movimento.NotaEntradaSerie) : movimento.DadosNFe.Serie).ToString(),
                        Numero = movimento.Tipo.Equals(Movimento.TIPO_MOVIMENTO.ENTRADA.toStringDescription()) ? (movimento.NotaEntrada.isZero() ? movimento.DadosNFe.NumeroNota : movimento.NotaEntrada) : movimento.DadosNFe.NumeroNota,
                        Cfop = movimento.ProdutosOnlyEntradaSaida[0].getCfopCorrigido,
                        Cst = string.Empty,
                        NumeroItem = 991,
                        CodigoProduto = string.Empty,
                        Quantidade = 0,
                        ValorProduto = 0,
                        ValorDesconto = movimento.getValorFreteNfe,
                        BaseIcms = 0,
                        BaseIcmsSt = 0,
                        ValorIpi = 0,
                        AliquotaIcms = 0
                    });
                }

                // Same layout for other expenses under item 999, with ValorOutro in ValorDesconto.
                if (movimento.ValorOutro.isGreaterThanZero()) {
                    lr.Add(new Registro54() {
                        Tipo = 54,
                        Cnpj = (movimento.CliFor.getUfForSintegra.Equals(UF.EX.toStringDescription()) ? string.Empty : movimento.CliFor.Cnpj.removeCaracteresEspeciais()).formatString(14, '0', false),
                        Modelo = movimento.Tipo.Equals(Movimento.TIPO_MOVIMENTO.ENTRADA.toStringDescription()) ? (movimento.NotaEntradaModelo.isZero() ? movimento.DadosNFe.Modelo : movimento.NotaEntradaModelo) : movimento.DadosNFe.Modelo,
                        Serie = (movimento.Tipo.Equals(Movimento.TIPO_MOVIMENTO.ENTRADA.toStringDescription()) ? (movimento.NotaEntradaSerie.isZero() ? movimento.DadosNFe.Serie : movimento.NotaEntradaSerie) : movimento.DadosNFe.Serie).ToString(),
                        Numero = movimento.Tipo.Equals(Movimento.TIPO_MOVIMENTO.ENTRADA.toStringDescription()) ? (movimento.NotaEntrada.isZero() ? movimento.DadosNFe.NumeroNota : movimento.NotaEntrada) : movimento.DadosNFe.NumeroNota,
                        Cfop = movimento.ProdutosOnlyEntradaSaida[0].getCfopCorrigido,
                        Cst = string.Empty,
                        NumeroItem = 999,
                        CodigoProduto = string.Empty,
                        Quantidade = 0,
                        ValorProduto = 0,
                        ValorDesconto = movimento.ValorOutro,
                        BaseIcms = 0,
                        BaseIcmsSt = 0,
                        ValorIpi = 0,
                        AliquotaIcms = 0
                    });
                }
            }

            return lr;
        }

        /// <summary>
        /// Builds record 55 (GNRE), one per account; bank, agency, number, collection date,
        /// reference and agreement come from the JSON, amount and due date from the account.
        /// </summary>
        public static List<Registro55> loadRegistro55(List<Financeiro_Conta> lo) {
            List<Registro55> lr = new List<Registro55>();

            foreach (var fc in lo) {
                // DadosGnre is JSON in the GnreViewModel shape; text that does not parse makes
                // JsonConvert throw, which aborts the run.
                var gnre = JsonConvert.DeserializeObject<Entity.Models.View.FinanceiroContaViewModels.GnreViewModel>(fc.DadosGnre);
                // A client with no state registration is reported as INEXISTENTE; the substitute
                // UF is the branch's and the favoured UF the client's. MesAnoReferencia joins
                // month and year as text before toInt, so a leading zero on the month appears only
                // if the month text has one.
                lr.Add(new Registro55() {
                    Cnpj = Login.get.Filial.CNPJ.removeCaracteresEspeciais(),
                    InscricaoEstadual = fc.Cliente.Inscricao.isEmpty() ? "INEXISTENTE" : fc.Cliente.Inscricao,
                    DataArrecadacao = gnre.DataArrecadacao,
                    UfSubstituto = Login.get.Filial.UF,
                    UfFavorecida = fc.Cliente.UF,
                    Banco = gnre.Banco,
                    Agencia = gnre.Agencia,
                    NumeroGnre = gnre.NumeroGnre,
                    Valor = fc.Valor,
                    DataVencimento = fc.Vencimento,
                    MesAnoReferencia = string.Format("{0}{1}", gnre.MesReferencia, gnre.AnoReferencia).toInt(),
                    NumeroConvenio = gnre.NumeroConvenio
                });
            }

            return lr;
        }

        /// <summary>
        /// Builds record 61 for NFCe exits: for each distinct ICMS rate, the exit movements are
        /// grouped by day and NFCe series, giving one record per rate, day and series with the
        /// lowest and highest note numbers and the sums of that rate's items. The day is the
        /// Sintegra date, or the movement's Data when that is the default date.
        /// </summary>
        public static List<Registro61> loadRegistro61(List<MovimentoSpedViewModel> listMovimentos) {
            List<Registro61> lr = new List<Registro61>();
            // Distinct rates over all items of the list, exits or not, each taken once.
            var codigosAliq = listMovimentos.SelectMany(i => i.ProdutosOnlyEntradaSaida)
                .Select(i => i.ICMS_Perc).GroupBy(i => i).Select(i => i.FirstOrDefault()).ToList();

            // Cancelled or inutilizada notes add zero to every amount yet still widen the number
            // range, and a group with no items at the rate still yields a record of zeros.
            // Example: rates 18 and 0 on one day and series give two records with the same range,
            // each summing only its own rate's items. Records are sorted by date within each rate,
            // so the list runs rate by rate.
            foreach (decimal aliq in codigosAliq)
                lr.AddRange(listMovimentos.Where(i => i.Tipo.Equals(Movimento.TIPO_MOVIMENTO.SAIDA.toStringDescription()))
                   .GroupBy(m => new { Date = m.getDataForSintegraOrSped.isNotDefaultDate() ? m.getDataForSintegraOrSped.Date : m.Data.Date, m.NFCe.Serie }, m => new { m })
                   .Select(gp => new Registro61 {
                       Tipo = 61,
                       DataEmissao = gp.Key.Date,
                       Modelo = Movimento_NFe.MODELO.NFCe.toInt(),
                       Serie = gp.Key.Serie.ToString(),
                       NumeroNotaInicial = gp.Min(i => i.m.NFCe.NumeroNota),
                       NumeroNotaFinal = gp.Max(i => i.m.NFCe.NumeroNota),
                       ValorTotal = gp.Sum(i => i.m.NFCe.Cancelado || i.m.NFCe.Inutilizada ? 0 : i.m.ProdutosOnlyEntradaSaida.Where(j => j.ICMS_Perc.Equals(aliq)).Sum(j => j.Valor_Final)),
                       BaseCalculoIcms = gp.Sum(i => i.m.NFCe.Cancelado || i.m.NFCe.Inutilizada ? 0 : i.m.ProdutosOnlyEntradaSaida.Where(j => j.ICMS_Perc.Equals(aliq)).Sum(j => j.Base_ICMS)),
                       ValorIcms = gp.Sum(i => i.m.NFCe.Cancelado || i.m.NFCe.Inutilizada ? 0 : i.m.ProdutosOnlyEntradaSaida.Where(j => j.ICMS_Perc.Equals(aliq)).Sum(j => j.Valor_ICMS)),
                       ValorIsencao = gp.Sum(i => i.m.NFCe.Cancelado || i.m.NFCe.Inutilizada ? 0 : i.m.ProdutosOnlyEntradaSaida.Where(j => j.ICMS_Perc.Equals(aliq)).Sum(j => j.getValorIsencaoSintegra)),
                       ValorOutras = gp.Sum(i => i.m.NFCe.Cancelado || i.m.NFCe.Inutilizada ? 0 : i.m.ProdutosOnlyEntradaSaida.Where(j => j.ICMS_Perc.Equals(aliq)).Sum(j => j.getValorOutrasSintegra)),
                       AliquotaIcms = aliq
                   }).OrderBy(i => i.DataEmissao).ToList<Registro61>());

            return lr;
        }

        /// <summary>
        /// Builds record 61R, one summary per product code and ICMS rate over all items of the
        /// list, with no exit, cancel or inutilizada filter; dataEmissao is stamped on each.
        /// </summary>
        public static List<Registro61R> loadRegistro61R(List<MovimentoSpedViewModel> listMovimentos, DateTime dataEmissao) {
            var lr = new List<Registro61R>();

            // Items of all movements are flattened before grouping, so one product sold at two
            // rates gives two summaries.
            lr.AddRange(listMovimentos
               .SelectMany(i => i.ProdutosOnlyEntradaSaida)
               .GroupBy(mp => new { mp.Produto.getCodigoForSintegra, mp.ICMS_Perc }, mp => new { mp })
               .Select(gp => new Registro61R {
                   Tipo = 61,
                   Resumo = "R",
                   DataEmissao = dataEmissao,
                   CodigoProduto = gp.Key.getCodigoForSintegra,
                   Quantidade = gp.Sum(i => i.mp.Qtde),
                   ValorBruto = gp.Sum(i => i.mp.Valor_Final),
                   BaseCalculoIcms = gp.Sum(i => i.mp.Base_ICMS),
                   AliquotaIcms = gp.Key.ICMS_Perc
               }).ToList());

            return lr;
        }

        /// <summary>
        /// Builds record 70 from accounts of the CTe model; a SemFrete modality is written as 0,
        /// any other modality as stored, and the situation is Emitida.
        /// </summary>
        public static List<Registro70> loadRegistro70(List<Financeiro_Conta> listMovimentos) {
            List<Registro70> lr = new List<Registro70>();
            foreach (var fc in listMovimentos.Where(i => i.ModeloDfe.Equals(Financeiro_Conta.MODELO_DFE.CTeCTeOS.toInt())))
                lr.Add(new Registro70 {
                    Tipo = 70,
                    Cnpj = (fc.Cliente.getUfForSintegra.Equals(UF.EX.toStringDescription()) ? string.Empty : fc.Cliente.CNPJ.removeCaracteresEspeciais()).formatString(14, '0', false),
                    InscricaoEstadual = fc.Cliente.getInscricaoEstadualForSintegra,
                    DataEmissao = fc.DataHoraEntradaDfe,
                    Uf = fc.Cliente.getUfForSintegra,
                    Modelo = fc.ModeloDfe,
                    Serie = fc.SerieDfe,
                    Subserie = fc.SubserieDfe,
                    Numero = fc.NotaEntrada,
                    Cfop = fc.CfopDfe,
                    ValorTotal = fc.ValorTotalDfe,
                    BaseCalculoIcms = fc.BcIcmsDfe,
                    ValorIcms = fc.ValorIcmsDfe,
                    ValorIsencao = fc.ValorIsencaoDfe,
                    Outras = fc.ValorOutrosDfe,
                    ModalidadeDoFrete = fc.ModalidadeFreteDfe.Equals(Financeiro_Conta.MODALIDADE_FRETE.SemFrete.toInt()) ? 0 : fc.ModalidadeFreteDfe,
                    Situação = Sintegra.SITUACAO_DOC_FISCAL.Emitida.toStringDescription()
                });

            return lr;
        }

        /// <summary>
        /// Builds record 74 for products with positive stock; the value is stock times Custo1, so 4
        /// units at 2.50 give 10.00. The branch's CNPJ and UF are used, state registration is blank
        /// and possession is Outros.
        /// </summary>
        public static List<Registro74> loadRegistro74(List<ProdutoSpedViewModel> listMovimentos, DateTime dataInventario) {
            List<Registro74> lr = new List<Registro74>();
            lr.AddRange(listMovimentos.Where(i => i.EstoqueAtual.isGreaterThanZero())
               .Select(p => new Registro74 {
                   Tipo = 74,
                   DataInventario = dataInventario,
                   CodigoProduto = p.getCodigoForSintegra,
                   Quantidade = p.EstoqueAtual,
                   ValorProduto = p.EstoqueAtual > 0 ? (p.Custo1 * p.EstoqueAtual) : 0,
                   CodigoPosseMercadoria = ((int)Registro74.POSSE_MERCADORIAS_INVENTARIADAS.Outros),
                   Cnpj = Login.get.Filial.CNPJ.removeCaracteresEspeciais().formatString(14, '0', false),
                   Inscricao = string.Empty,
                   Uf = Login.get.Filial.UF.ToUpper()
               }).ToList());

            return lr;
        }

        /// <summary>
        /// Builds record 75, one per product given. Each distinct tax class is looked up once for
        /// the configured default operation and the branch's UF; a product whose class has no
        /// operation found gets a new ClasseImpostoOperacaoSpedViewModel, so its rates are that
        /// type's defaults.
        /// </summary>
        public static List<Registro75> loadRegistro75(List<ProdutoSpedViewModel> listProdutos, DateRangeVr dateRange) {
            List<Registro75> lr = new List<Registro75>();
            var lcio = new List<ClasseImpostoOperacaoSpedViewModel>();
            // One lookup per distinct tax class Ide rather than per product.
            foreach (var classeImposto in listProdutos.Select(i => i.ClasseImposto).GroupBy(i => i.Ide).Select(i => i.FirstOrDefault()).ToList()) {
                var classeImpostoOperacao = ClasseImpostoOperacaoBLL.get(classeImposto.Ide, config.OperacaoPadrao, Login.get.Filial.UF.ToUpper());
                // A lookup with an empty Ide counts as not found and is left out.
                if (classeImpostoOperacao.Ide.isNotEmpty()) lcio.Add(new ClasseImpostoOperacaoSpedViewModel().convertClasseImpostoOperacaoForSped(classeImpostoOperacao));
            }

            // Each product is matched to its class operation by class Ide; the first match wins.
            lr.AddRange(listProdutos.Select(produto => new { produto, classeImpostoOperacao = (lcio.Where(i => i.ClasseImposto__Ide.Equals(produto.ClasseImposto.Ide)).FirstOrDefault()) ?? new ClasseImpostoOperacaoSpedViewModel() })
               .Select(a => new Registro75 {
                   Tipo = 75,
                   DataInicial = dateRange.StartDate,
                   DataFinal = dateRange.EndDate,
                   CodigoProduto = a.produto.getCodigoForSintegra,
                   Ncm = a.produto.Ncm,
                   Descricao = a.produto.Nome.Trim(),
                   UnidadeComercializacao = a.produto.Unidade.Codigo,
                   AliquotaIpi = a.classeImpostoOperacao.IpiPerc,
                   AliquotaIcms = a.classeImpostoOperacao.IcmsPerc,
                   ReducaoBaseCalculoIcms = a.classeImpostoOperacao.IcmsPercRedBc,
                   BaseCalculoIcmsST = a.classeImpostoOperacao.getBaseIcmsSt()
               }).ToList());

            return lr;
        }

        /// <summary>
        /// SME record, declaring no entry movement; built only when loadRegistros finds none.
        /// </summary>
        public static Registro88Sme loadRegistro88SME() {
            return new Registro88Sme {
                Tipo = 88,
                Subtipo = "SME",
                Cnpj = Login.get.Filial.CNPJ.removeCaracteresEspeciais().formatString(14, '0', false),
                Mensagem = "Sem Movimento de Entradas"
            };
        }

        /// <summary>
        /// SMS counterpart for exits.
        /// </summary>
        public static Registro88Sms loadRegistro88SMS() {
            return new Registro88Sms {
                Tipo = 88,
                Subtipo = "SMS",
                Cnpj = Login.get.Filial.CNPJ.removeCaracteresEspeciais().formatString(14, '0', false),
                Mensagem = "Sem Movimento de Saídas"
            };
        }

        /// <summary>
        /// One EAN record per product with a non-empty code; VersaoCodigoEan is the code's length,
        /// so a 13-digit code gives 13.
        /// </summary>
        public static List<Registro88Ean> loadRegistro88Ean(List<ProdutoSpedViewModel> lp) {
            return lp.Where(i => i.CodigoEan.isNotEmpty()).Select(produto => new Registro88Ean {
                Tipo = 88,
                Subtipo = "EAN",
                VersaoCodigoEan = produto.CodigoEan.Length,
                CodigoProduto = produto.getCodigoForSintegra,
                DescricaoProduto = produto.Nome.Trim(),
                UnidadeComercializacao = produto.Unidade.Codigo,
                CodigoBarra = produto.CodigoEan
            }).ToList();
        }

        /// <summary>
        /// Builds record 88 STES from items with a substitution CST or CSOSN, one per product code;
        /// Quantidade sums the product's current stock once per item in the group, and the ST and
        /// own-operation credit values are summed over the items.
        /// </summary>
        public static List<Registro88Stes> loadRegistro88Stes(List<MovimentoProdutoSpedViewModel> listMovimentoProdutos, DateTime dataInventario) {
            // Grouping is by product code only, so items of the same product with different CSTs
            // join one record.
            return listMovimentoProdutos.Where(mps => ClasseImposto.listCstStForSintegra.Contains(mps.getCstOrCsosn)).GroupBy(mps => new { mps.Produto.getCodigoForSintegra }, mps => new { mps })
               .Select(gp => new Registro88Stes {
                   Tipo = 88,
                   Subtipo = "STES",
                   Cnpj = Login.get.Filial.CNPJ.removeCaracteresEspeciais().formatString(14, '0', false),
                   DataInventario = dataInventario,
                   CodigoProduto = gp.Key.getCodigoForSintegra,
                   Quantidade = gp.Sum(i => i.mps.Produto.EstoqueAtual),
                   ValorIcmsST = gp.Sum(i => i.mps.Valor_ICMS_ST),
                   ValorIcmsOperacoesProprias = gp.Sum(i => i.mps.getValorCreditoIcmsForSintegra),
                   Brancos = String.Empty
               }).ToList();
        }

        /// <summary>
        /// Builds record 88 STITNF, one per substitution item of each typed-in entry, identified by
        /// the entry's model, series, number and access key; Quantidade is the product's current
        /// stock, and the operation base and rate come from the retained-ST fields.
        /// </summary>
        public static List<Registro88Stitnf> loadRegistro88Stitnf(List<MovimentoSpedViewModel> listMovimentos, DateTime dataInventario) {
            List<Registro88Stitnf> lr = new List<Registro88Stitnf>();
            // Items whose CST or CSOSN is outside the substitution list add nothing.
            foreach (var movimento in listMovimentos)
                lr.AddRange(movimento.ProdutosOnlyEntradaSaida.Where(movimentoProduto => ClasseImposto.listCstStForSintegra.Contains(movimentoProduto.getCstOrCsosnForSintegra))
                   .Select(movimentoProduto => new Registro88Stitnf {
                       Tipo = 88,
                       Subtipo = "STITNF",
                       Cnpj = Login.get.Filial.CNPJ.removeCaracteresEspeciais().formatString(14, '0', false),
                       Modelo = movimento.NotaEntradaModelo,
                       Serie = movimento.NotaEntradaSerie.ToString(),
                       Numero = movimento.NotaEntrada,
                       NumeroDeItem = movimentoProduto.Linha,
                       DataEntrada = movimento.getDataForSintegraOrSped,
                       CodigoProduto = movimentoProduto.Produto.getCodigoForSintegra,
                       Cfop = movimentoProduto.getCfopCorrigido,
                       Cst = movimentoProduto.getCstOrCsosnForSintegra,
                       Quantidade = movimentoProduto.Produto.EstoqueAtual,
                       ValorProduto = movimentoProduto.ValorTotal,
                       ValorDesconto = movimentoProduto.getValorDescontoTotal,
                       BaseCalculoIcmsOp = movimentoProduto.BaseIcmsStRet,
                       BaseCalculoIcmsSt = movimentoProduto.Base_ICMS_ST,
                       AliquotaIcmsOp = movimentoProduto.IcmsPercStRet,
                       AliquotaIcmsSt = movimentoProduto.ICMS_Perc_ST,
                       ValorIpi = movimentoProduto.Valor_IPI,
                       ChaveNfe = movimento.NotaEntradaChaveAcesso
                   }).ToList());
            return lr;
        }

        /// <summary>
        /// Packs the 10-character totals into strings of at most 95 characters, the width of record
        /// 90's totals field; since nine entries take 90 and ten take 100, each string holds up to
        /// nine. Entries taken are removed from the input list and the rest go through a recursive
        /// call. Example: ten record types give one string of nine entries and one of one.
        /// </summary>
        private static List<string> getTotalizadoresConcatenados(List<string> ltr) {
            var str = string.Empty;
            var lstr = new List<string>();

            // Iterates a copy, so removing from ltr inside the loop is allowed; the first entry
            // that would pass 95 stops the pass, leaving it and the rest for the next call.
            foreach (var i in ltr.ToList())
                if ((str + i).Length > 95) break;
                else { ltr.Remove(i); str += i; }

            // An empty input still returns one empty string, so one record 90 is produced.
            lstr.Add(str);

            // Recursion ends once every entry has been taken.
            if (ltr.Any()) lstr.AddRange(getTotalizadoresConcatenados(ltr));
            return lstr;
        }

        /// <summary>
        /// Lists "type + count padded to 8" for each non-empty record list in file order, then the
        /// combined 88 count, and packs them with getTotalizadoresConcatenados. A type with no
        /// records is left out.
        /// </summary>
        private static List<string> createRegistrosTotalizados(Entity.Sintegra.Sintegra sintegra) {
            var lstr = new List<string>();
            var lcat = new List<string>();

            // Example: 12 records of type 50 give "5000000012".
            if (sintegra.ListRegistro50.Any()) lstr.Add("50" + (sintegra.ListRegistro50.Count).ToString().PadLeft(8, '0'));
            if (sintegra.ListRegistro51.Any()) lstr.Add("51" + (sintegra.ListRegistro51.Count).ToString().PadLeft(8, '0'));
            if (sintegra.ListRegistro53.Any()) lstr.Add("53" + (sintegra.ListRegistro53.Count).ToString().PadLeft(8, '0'));
            if (sintegra.ListRegistro54.Any()) lstr.Add("54" + (sintegra.ListRegistro54.Count).ToString().PadLeft(8, '0'));
            if (sintegra.ListRegistro55.Any()) lstr.Add("55" + (sintegra.ListRegistro55.Count).ToString().PadLeft(8, '0'));
            // The 61 total counts 61 and 61R together, e.g. 3 + 5 gives "6100000008", and appears
            // only when ListRegistro61 has records.
            if (sintegra.ListRegistro61.Any()) lstr.Add("61" + (sintegra.ListRegistro61.Count + sintegra.ListRegistro61R.Count).ToString().PadLeft(8, '0'));
            if (sintegra.ListRegistro70.Any()) lstr.Add("70" + (sintegra.ListRegistro70.Count).ToString().PadLeft(8, '0'));
            if (sintegra.ListRegistro74.Any()) lstr.Add("74" + (sintegra.ListRegistro74.Count).ToString().PadLeft(8, '0'));
            if (sintegra.ListRegistro75.Any()) lstr.Add("75" + (sintegra.ListRegistro75).Count.ToString().PadLeft(8, '0'));

            // All 88 subtypes share one total; SME and SMS add their QuantRegistro.
            var totalRegistros88 = (sintegra.Registro88Sme.QuantRegistro + sintegra.Registro88Sms.QuantRegistro + sintegra.ListRegistro88Ean.Count + sintegra.ListRegistro88Stes.Count + sintegra.ListRegistro88Stitnf.Count);
            if (totalRegistros88 > 0) lstr.Add("88" + (totalRegistros88.ToString()).PadLeft(8, '0'));

            // The packing consumes lstr, emptying it.
            lcat = getTotalizadoresConcatenados(lstr);

            return lcat;
        }

        /// <summary>
        /// Builds one record 90 per packed totals string; each carries the branch CNPJ and state
        /// registration and the number of 90 records, so every one holds the same count.
        /// </summary>
        public static List<Registro90> loadRegistro90(Entity.Sintegra.Sintegra sintegra) {
            List<Registro90> lr = new List<Registro90>();
            List<string> lcat = createRegistrosTotalizados(sintegra);

            foreach (var concat in lcat) {
                lr.Add(new Registro90 {
                    Tipo = 90,
                    Cnpj = Login.get.Filial.CNPJ.removeCaracteresEspeciais().formatString(14, '0', false),
                    InscricaoEstadual = Login.get.Filial.Inscricao_Estadual.filterChar(),
                    RegistrosTotalizados = concat,
                    NumeroRegistrosTipo90 = lcat.Count
                });
            }

            return lr;
        }
        #endregion

        #region Listar Registros Utilizados
        /// <summary>
        /// Product codes used by records 54, 61R and 74; duplicates are kept, and the 991 and 999
        /// pseudo-items add empty codes. The list is only searched with Contains, so duplicates do
        /// not change the result.
        /// </summary>
        public static List<string> produtosUtilizados(Entity.Sintegra.Sintegra sintegra) {
            var lstr = sintegra.ListRegistro54.Select(i => i.CodigoProduto).ToList<string>();
            lstr.AddRange(sintegra.ListRegistro61R.Select(i => i.CodigoProduto).ToList<string>());
            lstr.AddRange(sintegra.ListRegistro74.Select(i => i.CodigoProduto).ToList<string>());

            return lstr;
        }
        #endregion
        #region Writes Registros
        /// <summary>
        /// The file name carries a timestamp to the second, so two runs in the same second reuse
        /// the file, which is then truncated and written anew.
        /// The writer uses the system ANSI code page and is not closed if a write throws.
        /// </summary>
        private static string writeSintegra(string caminho, Entity.Sintegra.Sintegra sintegra) {
            // Lines are written in record-type order, 10 and 11 first and 90 last, since the last
            // record 90 carries the grand total.
            try {
                Tool.createDirectory(caminho);
                // The name is the folder plus \SINTEGRA_ and a yyMMddHHmmss timestamp.
                string caminhoSintegra = caminho + "\\SINTEGRA_" + DateTime.Now.ToString("yyMMddHHmmss") + ".txt";
                StreamWriter file = new StreamWriter(new FileStream(caminhoSintegra, FileMode.Create, FileAccess.ReadWrite), Encoding.Default);

                writeRegistro10(file, sintegra.Registro10);
                writeRegistro11(file, sintegra.Registro11);
                writeRegistro50(file, sintegra.ListRegistro50);
                writeRegistro51(file, sintegra.ListRegistro51);
                writeRegistro53(file, sintegra.ListRegistro53);
                writeRegistro54(file, sintegra.ListRegistro54);
                writeRegistro55(file, sintegra.ListRegistro55);
                writeRegistro61(file, sintegra.ListRegistro61);
                writeRegistro61R(file, sintegra.ListRegistro61R);
                writeRegistro70(file, sintegra.ListRegistro70);
                writeRegistro74(file, sintegra.ListRegistro74);
                writeRegistro75(file, sintegra.ListRegistro75);
                writeRegistro88Sme(file, sintegra.Registro88Sme);
                writeRegistro88Sms(file, sintegra.Registro88Sms);
                writeRegistro88Stes(file, sintegra.ListRegistro88Stes);
                writeRegistro88Stitnf(file, sintegra.ListRegistro88Stitnf);
                writeRegistro88Ean(file, sintegra.ListRegistro88Ean);
                // Takes the whole object, since the last 90 line also needs QuantRegistros.
                writeRegistro90(file, sintegra);

                // Closing flushes the writer; the returned path becomes nomeArquivo.
                file.Close();
                return caminhoSintegra;
            } catch (Exception ex) { throw ex; }
        }

        /// <summary>
        /// Each writer starts from 126 spaces and stamps every field between its first and last
        /// column counted from 1, so the CNPJ fills columns 3 to 16, fourteen characters. For
        /// numbers the extra argument gives the decimal places, and dates take a format string. The
        /// write methods below all follow this pattern.
        /// </summary>
        public static void writeRegistro10(StreamWriter file, Registro10 r) {
            try {
                String line = new string(' ', 126);
                line = line.inserirString(1, 2, r.Tipo);
                line = line.inserirString(3, 16, r.Cnpj);
                line = line.inserirString(17, 30, r.InscricaoEstadual);
                line = line.inserirString(31, 65, r.NomeContribuinete);
                line = line.inserirString(66, 95, r.Municipio);
                line = line.inserirString(96, 97, r.UnidadeFederacao);
                line = line.inserirString(98, 107, r.Fax);
                line = line.inserirString(108, 115, r.DataInicial, "yyyyMMdd");
                line = line.inserirString(116, 123, r.DataFinal, "yyyyMMdd");
                // Columns 124 to 126 take single-character codes: structure, nature of operations
                // and purpose.
                line = line.inserirString(124, 124, r.EstruturaArquivo);
                line = line.inserirString(125, 125, r.NaturezaOperacoes);
                line = line.inserirString(126, 126, r.FinalidadeArquivo);
                file.WriteLine(line);
            } catch { throw; }
        }

        /// <summary>
        /// Address record, with fields covering columns 3 to 126 without gaps.
        /// </summary>
        private static void writeRegistro11(StreamWriter file, Registro11 r) {
            try {
                String line = new string(' ', 126);
                line = line.inserirString(1, 2, r.Tipo);
                line = line.inserirString(3, 36, r.Logradouro);
                line = line.inserirString(37, 41, r.Numero);
                line = line.inserirString(42, 63, r.Complemento);
                line = line.inserirString(64, 78, r.Bairro);
                line = line.inserirString(79, 86, r.Cep);
                line = line.inserirString(87, 114, r.NomeDoContato);
                line = line.inserirString(115, 126, r.Telefone);
                file.WriteLine(line);
            } catch { throw; }
        }

        /// <summary>
        /// One line per record 50; amounts take 13 columns with 2 decimals and the rate 4 columns
        /// with 2.
        /// </summary>
        private static void writeRegistro50(StreamWriter file, List<Registro50> lr) {
            try {
                foreach (Registro50 r in lr) {
                    String line = new string(' ', 126);
                    line = line.inserirString(1, 2, r.Tipo);
                    line = line.inserirString(3, 16, r.Cnpj);
                    line = line.inserirString(17, 30, r.InscricaoEstadual);
                    line = line.inserirString(31, 38, r.DataEmissaoOrRecebimento, "yyyyMMdd");
                    line = line.inserirString(39, 40, r.Uf);
                    line = line.inserirString(41, 42, r.Modelo);
                    line = line.inserirString(43, 45, r.Serie);
                    line = line.inserirString(46, 51, r.Numero);
                    line = line.inserirString(52, 55, r.Cfop);
                    line = line.inserirString(56, 56, r.Emitente);
                    line = line.inserirString(57, 69, r.ValorTotal, 2);
                    line = line.inserirString(70, 82, r.BaseIcms, 2);
                    line = line.inserirString(83, 95, r.ValorIcms, 2);
                    line = line.inserirString(96, 108, r.ValorIsencao, 2);
                    line = line.inserirString(109, 121, r.ValorOutras, 2);
                    line = line.inserirString(122, 125, r.AliquotaIcms, 2);
                    line = line.inserirString(126, 126, r.SituacaoNota);
                    file.WriteLine(line);
                }
            } catch { throw; }
        }

        /// <summary>
        /// Record 51 has no model field, so the series starts at column 41; columns 106 to 125 take
        /// Brancos.
        /// </summary>
        private static void writeRegistro51(StreamWriter file, List<Registro51> lr) {
            try {
                foreach (Registro51 r in lr) {
                    String line = new string(' ', 126);
                    line = line.inserirString(1, 2, r.Tipo);
                    line = line.inserirString(3, 16, r.Cnpj);
                    line = line.inserirString(17, 30, r.InscricaoEstadual);
                    line = line.inserirString(31, 38, r.DataEmissaoOrRecebimento, "yyyyMMdd");
                    line = line.inserirString(39, 40, r.Uf);
                    line = line.inserirString(41, 43, r.Serie);
                    line = line.inserirString(44, 49, r.Numero);
                    line = line.inserirString(50, 53, r.Cfop);
                    line = line.inserirString(54, 66, r.ValorTotal, 2);
                    line = line.inserirString(67, 79, r.ValorIpi, 2);
                    line = line.inserirString(80, 92, r.ValorIsencao, 2);
                    line = line.inserirString(93, 105, r.ValorOutras, 2);
                    line = line.inserirString(106, 125, r.Brancos);
                    line = line.inserirString(126, 126, r.SituacaoNota);
                    file.WriteLine(line);
                }
            } catch { throw; }
        }

        /// <summary>
        /// Record 53 puts the situation at column 96 and fills 97 to 126 with Brancos.
        /// </summary>
        private static void writeRegistro53(StreamWriter file, List<Registro53> lr) {
            try {
                foreach (Registro53 r in lr) {
                    String line = new string(' ', 126);
                    line = line.inserirString(1, 2, r.Tipo);
                    line = line.inserirString(3, 16, r.Cnpj);
                    line = line.inserirString(17, 30, r.InscricaoEstadual);
                    line = line.inserirString(31, 38, r.DataEmissaoOrRecebimento, "yyyyMMdd");
                    line = line.inserirString(39, 40, r.Uf);
                    line = line.inserirString(41, 42, r.Modelo);
                    line = line.inserirString(43, 45, r.Serie);
                    line = line.inserirString(46, 51, r.Numero);
                    line = line.inserirString(52, 55, r.Cfop);
                    line = line.inserirString(56, 56, r.Emitente);
                    line = line.inserirString(57, 69, r.BaseIcmsSt, 2);
                    line = line.inserirString(70, 82, r.IcmsRetido, 2);
                    line = line.inserirString(83, 95, r.DespesasAcessorias, 2);
                    line = line.inserirString(96, 96, r.SituacaoNota);
                    line = line.inserirString(97, 126, r.Brancos);
                    file.WriteLine(line);
                }
            } catch { throw; }
        }

        /// <summary>
        /// Record 54; amounts take 12 columns, quantity 11 with 3 decimals.
        /// </summary>
        private static void writeRegistro54(StreamWriter file, List<Registro54> lr) {
            try {
                foreach (Registro54 r in lr) {
                    String line = new string(' ', 126);
                    line = line.inserirString(1, 2, r.Tipo);
                    line = line.inserirString(3, 16, r.Cnpj);
                    line = line.inserirString(17, 18, r.Modelo);
                    line = line.inserirString(19, 21, r.Serie);
                    line = line.inserirString(22, 27, r.Numero);
                    line = line.inserirString(28, 31, r.Cfop);
                    // The CST text is converted to an integer and written with no decimals in 3
                    // columns.
                    line = line.inserirString(32, 34, r.Cst.toInt(), 0);
                    line = line.inserirString(35, 37, r.NumeroItem);
                    line = line.inserirString(38, 51, r.CodigoProduto);
                    line = line.inserirString(52, 62, r.Quantidade, 3);
                    line = line.inserirString(63, 74, r.ValorProduto, 2);
                    line = line.inserirString(75, 86, r.ValorDesconto, 2);
                    line = line.inserirString(87, 98, r.BaseIcms, 2);
                    line = line.inserirString(99, 110, r.BaseIcmsSt, 2);
                    line = line.inserirString(111, 122, r.ValorIpi, 2);
                    line = line.inserirString(123, 126, r.AliquotaIcms, 2);
                    file.WriteLine(line);
                }
            } catch { throw; }
        }

        /// <summary>
        /// Record 55; the reference month and year take columns 91 to 96 and the agreement number
        /// the rest of the line.
        /// </summary>
        private static void writeRegistro55(StreamWriter file, List<Registro55> listRegistro55) {
            try {
                foreach (Registro55 r in listRegistro55) {
                    String line = new string(' ', 126);
                    line = line.inserirString(1, 2, r.Tipo);
                    line = line.inserirString(3, 16, r.Cnpj);
                    line = line.inserirString(17, 30, r.InscricaoEstadual);
                    line = line.inserirString(31, 38, r.DataArrecadacao, "yyyyMMdd");
                    line = line.inserirString(39, 40, r.UfSubstituto);
                    line = line.inserirString(41, 42, r.UfFavorecida);
                    line = line.inserirString(43, 45, r.Banco);
                    line = line.inserirString(46, 49, r.Agencia);
                    line = line.inserirString(50, 69, r.NumeroGnre);
                    line = line.inserirString(70, 82, r.Valor, 2);
                    line = line.inserirString(83, 90, r.DataVencimento, "yyyyMMdd");
                    line = line.inserirString(91, 96, r.MesAnoReferencia);
                    line = line.inserirString(97, 126, r.NumeroConvenio);
                    file.WriteLine(line);
                }
            } catch { throw; }
        }

        /// <summary>
        /// Record 61; columns 3 to 30 take the two blank fields, and the ICMS value takes 12
        /// columns against 13 for the other amounts.
        /// </summary>
        private static void writeRegistro61(StreamWriter file, List<Registro61> lr) {
            try {
                foreach (Registro61 r in lr) {
                    String line = new string(' ', 126);
                    line = line.inserirString(1, 2, r.Tipo);
                    line = line.inserirString(3, 16, r.BrancoUm);
                    line = line.inserirString(17, 30, r.BrancoDois);
                    line = line.inserirString(31, 38, r.DataEmissao, "yyyyMMdd");
                    line = line.inserirString(39, 40, r.Modelo);
                    line = line.inserirString(41, 43, r.Serie);
                    line = line.inserirString(44, 45, r.SubSerie);
                    line = line.inserirString(46, 51, r.NumeroNotaInicial);
                    line = line.inserirString(52, 57, r.NumeroNotaFinal);
                    line = line.inserirString(58, 70, r.ValorTotal, 2);
                    line = line.inserirString(71, 83, r.BaseCalculoIcms, 2);
                    line = line.inserirString(84, 95, r.ValorIcms, 2);
                    line = line.inserirString(96, 108, r.ValorIsencao, 2);
                    line = line.inserirString(109, 121, r.ValorOutras, 2);
                    line = line.inserirString(122, 125, r.AliquotaIcms, 2);
                    line = line.inserirString(126, 126, r.BrancoTres);
                    file.WriteLine(line);
                }
            } catch { throw; }
        }

        /// <summary>
        /// Record 61R, the summary line marked R.
        /// </summary>
        private static void writeRegistro61R(StreamWriter file, List<Registro61R> lr) {
            try {
                foreach (Registro61R r in lr) {
                    String line = new string(' ', 126);
                    line = line.inserirString(1, 2, r.Tipo);
                    line = line.inserirString(3, 3, r.Resumo);
                    // Only month and year are written, so any day of the month gives the same
                    // line.
                    line = line.inserirString(4, 9, r.DataEmissao, "MMyyyy");
                    line = line.inserirString(10, 23, r.CodigoProduto);
                    line = line.inserirString(24, 36, r.Quantidade, 3);
                    line = line.inserirString(37, 52, r.ValorBruto, 2);
                    line = line.inserirString(53, 68, r.BaseCalculoIcms, 2);
                    line = line.inserirString(69, 72, r.AliquotaIcms, 2);
                    line = line.inserirString(73, 126, r.Brancos);
                    file.WriteLine(line);
                }
            } catch { throw; }
        }

        /// <summary>
        /// Record 70; base, ICMS, exempt and other amounts take 14 columns each, the total 13.
        /// </summary>
        private static void writeRegistro70(StreamWriter file, List<Registro70> lr) {
            try {
                foreach (Registro70 r in lr) {
                    String line = new string(' ', 126);
                    line = line.inserirString(1, 2, r.Tipo);
                    line = line.inserirString(3, 16, r.Cnpj);
                    line = line.inserirString(17, 30, r.InscricaoEstadual);
                    line = line.inserirString(31, 38, r.DataEmissao, "yyyyMMdd");
                    line = line.inserirString(39, 40, r.Uf);
                    line = line.inserirString(41, 42, r.Modelo);
                    line = line.inserirString(43, 43, r.Serie);
                    line = line.inserirString(44, 45, r.Subserie);
                    line = line.inserirString(46, 51, r.Numero);
                    line = line.inserirString(52, 55, r.Cfop);
                    line = line.inserirString(56, 68, r.ValorTotal, 2);
                    line = line.inserirString(69, 82, r.BaseCalculoIcms, 2);
                    line = line.inserirString(83, 96, r.ValorIcms, 2);
                    line = line.inserirString(97, 110, r.ValorIsencao, 2);
                    line = line.inserirString(111, 124, r.Outras, 2);
                    line = line.inserirString(125, 125, r.ModalidadeDoFrete);
                    line = line.inserirString(126, 126, r.Situação);
                    file.WriteLine(line);
                }
            } catch { throw; }
        }

        /// <summary>
        /// Record 74; the branch CNPJ, blank registration and UF follow the possession code.
        /// </summary>
        private static void writeRegistro74(StreamWriter file, List<Registro74> lr) {
            try {
                foreach (Registro74 r in lr) {
                    String line = new string(' ', 126);
                    line = line.inserirString(1, 2, r.Tipo);
                    line = line.inserirString(3, 10, r.DataInventario, "yyyyMMdd");
                    line = line.inserirString(11, 24, r.CodigoProduto);
                    line = line.inserirString(25, 37, r.Quantidade, 3);
                    line = line.inserirString(38, 50, r.ValorProduto, 2);
                    line = line.inserirString(51, 51, r.CodigoPosseMercadoria);
                    line = line.inserirString(52, 65, r.Cnpj);
                    line = line.inserirString(66, 79, r.Inscricao);
                    line = line.inserirString(80, 81, r.Uf);
                    line = line.inserirString(82, 126, r.Brancos);
                    file.WriteLine(line);
                }
            } catch { throw; }
        }

        /// <summary>
        /// Record 75; description takes 53 columns, unit 6.
        /// </summary>
        private static void writeRegistro75(StreamWriter file, List<Registro75> lr) {
            try {
                foreach (Registro75 r in lr) {
                    String line = new string(' ', 126);
                    line = line.inserirString(1, 2, r.Tipo);
                    line = line.inserirString(3, 10, r.DataInicial, "yyyyMMdd");
                    line = line.inserirString(11, 18, r.DataFinal, "yyyyMMdd");
                    line = line.inserirString(19, 32, r.CodigoProduto);
                    line = line.inserirString(33, 40, r.Ncm);
                    line = line.inserirString(41, 93, r.Descricao);
                    line = line.inserirString(94, 99, r.UnidadeComercializacao);
                    line = line.inserirString(100, 104, r.AliquotaIpi, 2);
                    line = line.inserirString(105, 108, r.AliquotaIcms, 2);
                    line = line.inserirString(109, 113, r.ReducaoBaseCalculoIcms, 2);
                    line = line.inserirString(114, 126, r.BaseCalculoIcmsST, 2);
                    file.WriteLine(line);
                }
            } catch { throw; }
        }

        private static void writeRegistro88Sme(StreamWriter file, Registro88Sme r) {
            try {
                // Written only when Tipo is non-zero; loadRegistro88SME sets it to 88.
                if (r.Tipo.isNotZero()) {
                    String line = new string(' ', 126);
                    line = line.inserirString(1, 2, r.Tipo);
                    line = line.inserirString(3, 5, r.Subtipo);
                    line = line.inserirString(6, 19, r.Cnpj);
                    line = line.inserirString(20, 53, r.Mensagem);
                    line = line.inserirString(54, 126, r.Brancos);
                    file.WriteLine(line);
                }
            } catch { throw; }
        }

        /// <summary>
        /// Record 88 SMS, under the same non-zero Tipo rule, which loadRegistro88SMS meets by
        /// setting 88.
        /// </summary>
        private static void writeRegistro88Sms(StreamWriter file, Registro88Sms r) {
            try {
                if (r.Tipo.isNotZero()) {
                    String line = new string(' ', 126);
                    line = line.inserirString(1, 2, r.Tipo);
                    line = line.inserirString(3, 5, r.Subtipo);
                    line = line.inserirString(6, 19, r.Cnpj);
                    line = line.inserirString(20, 53, r.Mensagem);
                    line = line.inserirString(54, 126, r.Brancos);
                    file.WriteLine(line);
                }
            } catch { throw; }
        }

        /// <summary>
        /// Record 88 STES; the product code gets 60 columns here against 14 in records 54, 74 and
        /// 75.
        /// </summary>
        private static void writeRegistro88Stes(StreamWriter file, List<Registro88Stes> lr) {
            try {
                foreach (Registro88Stes r in lr) {
                    String line = new string(' ', 126);
                    line = line.inserirString(1, 2, r.Tipo);
                    line = line.inserirString(3, 6, r.Subtipo);
                    line = line.inserirString(7, 20, r.Cnpj);
                    line = line.inserirString(21, 28, r.DataInventario, "yyyyMMdd");
                    line = line.inserirString(29, 88, r.CodigoProduto);
                    line = line.inserirString(89, 101, r.Quantidade, 3);
                    line = line.inserirString(102, 113, r.ValorIcmsST, 2);
                    line = line.inserirString(114, 125, r.ValorIcmsOperacoesProprias, 2);
                    line = line.inserirString(126, 126, r.Brancos);
                    file.WriteLine(line);
                }
            } catch { throw; }
        }

        private static void writeRegistro88Stitnf(StreamWriter file, List<Registro88Stitnf> lr) {
            try {
                foreach (Registro88Stitnf r in lr) {
                    // The only line type built on 237 columns instead of 126, ending with the 44
                    // columns of the access key.
                    String line = new string(' ', 237);
                    line = line.inserirString(1, 2, r.Tipo);
                    line = line.inserirString(3, 8, r.Subtipo);
                    line = line.inserirString(9, 22, r.Cnpj);
                    line = line.inserirString(23, 24, r.Modelo);
                    line = line.inserirString(25, 27, r.Serie);
                    line = line.inserirString(28, 36, r.Numero);
                    line = line.inserirString(37, 40, r.Cfop);
                    line = line.inserirString(41, 43, r.Cst);
                    line = line.inserirString(44, 46, r.NumeroDeItem);
                    line = line.inserirString(47, 54, r.DataEntrada, "yyyyMMdd");
                    line = line.inserirString(55, 114, r.CodigoProduto);
                    line = line.inserirString(115, 125, r.Quantidade, 3);
                    line = line.inserirString(126, 137, r.ValorProduto, 2);
                    line = line.inserirString(138, 149, r.ValorDesconto, 2);
                    line = line.inserirString(150, 161, r.BaseCalculoIcmsOp, 2);
                    line = line.inserirString(162, 173, r.BaseCalculoIcmsSt, 2);
                    line = line.inserirString(174, 177, r.AliquotaIcmsSt, 2);
                    line = line.inserirString(178, 181, r.AliquotaIcmsOp, 2);
                    line = line.inserirString(178, 181, r.AliquotaIcmsOp, 2);
                    line = line.inserirString(182, 193, r.ValorIpi, 2);
                    line = line.inserirString(194, 237, r.ChaveNfe);
                    file.WriteLine(line);
                }
            } catch { throw; }
        }

        /// <summary>
        /// Record 88 EAN; the EAN version occupies two columns.
        /// </summary>
        private static void writeRegistro88Ean(StreamWriter file, List<Registro88Ean> lr) {
            try {
                foreach (Registro88Ean r in lr) {
                    String line = new string(' ', 126);
                    line = line.inserirString(1, 2, r.Tipo);
                    line = line.inserirString(3, 5, r.Subtipo);
                    line = line.inserirString(6, 7, r.VersaoCodigoEan);
                    line = line.inserirString(8, 21, r.CodigoProduto);
                    line = line.inserirString(22, 74, r.DescricaoProduto);
                    line = line.inserirString(75, 80, r.UnidadeComercializacao);
                    line = line.inserirString(81, 94, r.CodigoBarra);
                    line = line.inserirString(95, 126, r.Brancos);
                    file.WriteLine(line);
                }
            } catch { throw; }
        }

        private static void writeRegistro90(StreamWriter file, Entity.Sintegra.Sintegra sintegra) {
            try {
                String line = new string(' ', 126);
                // The last record 90 is found by Equals and receives "99" plus the file's grand
                // total padded to 8 digits after its own totals.
                var registroFinal = sintegra.ListRegistro90.Last();

                foreach (Registro90 r in sintegra.ListRegistro90) {
                    line = line.inserirString(1, 2, r.Tipo);
                    line = line.inserirString(3, 16, r.Cnpj);
                    line = line.inserirString(17, 30, r.InscricaoEstadual);

                    if (r.Equals(registroFinal)) line = line.inserirString(31, 125, r.RegistrosTotalizados + "99" + sintegra.QuantRegistros.ToString().PadLeft(8, '0'));
                    else line = line.inserirString(31, 125, r.RegistrosTotalizados);

                    // Column 126 holds how many 90 lines there are, read from the list's Count.
                    line = line.inserirString(126, 126, sintegra.ListRegistro90.Count);
                    file.WriteLine(line);
                }
            } catch { throw; }
        }
        #endregion
    }
}
