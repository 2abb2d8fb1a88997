/*
 * Generates the SPED tax files for the logged-in branch. It checks the branch's accountant data,
 * then loads the period's movements and paid payables, plus an inventory list when one is needed.
 * It passes them to the ICMS/IPI generator, the Contribuições generator or both, as chosen by a
 * bit mask. Progress text and errors build up in static fields shared by every call: step,
 * strHistory and errorHistory. A BackgroundWorker reports progress. Helpers map NF-e data to
 * document situation codes and load card payment data in batches.
 */
using BLL.Configs;
using BLL.Sped.EFD_Contribuicoes;
using BLL.Sped.EFD_ICMS_IPI;
using Entity;
using Entity.Enumerators;
using Entity.Sped;
using Entity.Sped.ViewModel;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Util.Collections;
using Util.Extensions;

namespace BLL.Sped
{
    public class SpedBLL
    {
        public static List<String> logHistory = new List<String>();
        public static List<String> errorHistory = new List<String>(); //Erros em execução do SPED
        public static String strHistory; //Log de execução do Sped na tela de processamento
        public static String strError;

        public static int totalReg = 0;
        /// <summary>
        /// Message counter shared with criaMensagemUsuario; gerarSPED sets it to zero at the start
        /// of each run, but strHistory and errorHistory are not cleared there, so text from earlier
        /// runs stays in them.
        /// </summary>
        public static int step = 0;
        public static int TAKE = 1000;

        /// <summary>
        /// Values 1 and 2 are separate bits, so gerarSPED's modelosSPED can combine them; a mask of
        /// 3 asks for both files.
        /// </summary>
        public enum MODELO_SPED
        {
            [Description("Escrituração Fiscal Digital - ICMS E IPI")]
            EFD_ICMS_IPI = 1,
            [Description("Escrituração Fiscal Digital - CONTRIBUIÇÕES - PIS E COFINS")]
            EFD_CONTRIBUICOES = 2,
            // The names the SPED program uses for the same values.
            [Description("Escrituração Fiscal Digital - ICMS E IPI")]
            Icms_Ipi = EFD_ICMS_IPI,
            [Description("Escrituração Fiscal Digital - CONTRIBUIÇÕES - PIS E COFINS")]
            Pis_Cofins = EFD_CONTRIBUICOES
        }

        public enum IND_MOV
        {
            [Description("Com movimentação física do produto")]
            SIM,
            [Description("Sem movimentação física do produto")]
            NAO
        }

        public enum IND_APUR
        {
            [Description("Uma vez ao mês")]
            MENSAL,
            [Description("A cada dez dias")]
            DECENDIAL
        }

        public const string PERIODO_SEM_MOVIMENTACAO = "Não há dados para emissão do SPED no período informado";
        public const string SERIAL_NAO_ENCONTRADO = "Não foi encontrado serial para o módulo do SPED, verifique!";

        /// <summary>
        /// Throws on the first missing accountant field of the branch, so the user sees one problem
        /// at a time; either the CNPJ or the CPF is enough.
        /// </summary>
        static void validGerarSPED()
        {
            if (String.IsNullOrEmpty(Login.get.Filial.Nome_Contador)) throw new Exception("Preencha o nome do contador no cadastro da filial");
            if (String.IsNullOrEmpty(Login.get.Filial.CNPJ_Contador) && String.IsNullOrEmpty(Login.get.Filial.CPF_Contador)) throw new Exception("Preencha o CPF ou CNPJ do contador no cadastro da filial");
            if (String.IsNullOrEmpty(Login.get.Filial.CRC_Contador)) throw new Exception("Preencha o CRC do contador no cadastro da filial");
            if (String.IsNullOrEmpty(Login.get.Filial.Cidade_Contador)) throw new Exception("Preencha a cidade do contador no cadastro da filial");
            if (String.IsNullOrEmpty(Login.get.Filial.UF_Contador)) throw new Exception("Preencha a UF do contador no cadastro da filial");
            if (String.IsNullOrEmpty(Login.get.Filial.Email_Contador)) throw new Exception("Preencha o email do contador no cadastro da filial");
        }

        /// <summary>
        /// Runs the steps in order: message, validation, shared data loading, then each selected
        /// generator. Every generator gets the same movement list, so it is loaded only once. Any
        /// exception is added to errorHistory and thrown again to the caller.
        /// </summary>
        public static void gerarSPED(String caminho, DateRangeVr periodo, int modelosSPED, bool gerarInventario, DateTime dataInventario, int motivoInventario, System.ComponentModel.BackgroundWorker worker, bool gerarBlocoK)
        {
            try
            {
                step = 0;
                DateTime InicioGeracaoSped = DateTime.Now;
                List<ProdutoSpedViewModel> estoque = new List<ProdutoSpedViewModel>();

                criaMensagemUsuario(worker, "Carregando dados para a geração do SPED");

                // Validation comes after the first message, so step 1 is already in strHistory
                // when it fails.
                validGerarSPED();

                List<MovimentoSpedViewModel> movimentos = MovimentoBLL.listForSpedAndSintegra(Login.get.Filial.Codigo, periodo);
                List<Financeiro_Conta> CPsPagas = Financeiro_ContaBLL.listContaPagaForSintegra(periodo);

                // When neither the inventory nor block K is requested, the generator gets an empty
                // list instead of a database query.
                if (gerarInventario || gerarBlocoK)
                {
                    estoque = ProdutoBLL.listInventarioForSpedAndSintegra(Tabela_Preco_ConfigBLL.get().Tabela_Padrao_Custo, Login.get.Filial, dataInventario, periodo.EndDate, gerarBlocoK);
                }

                // For a modelosSPED of 1 only this block runs, for 2 only the next one, and for 3
                // both run in this order.
                if (modelosSPED.containsBitwise((int)MODELO_SPED.EFD_ICMS_IPI))
                {
                    criaMensagemUsuario(worker, "Carregando formas de pagamento");
                    // Payment data is used only by the ICMS/IPI file, so it is loaded only inside
                    // this branch.
                    List<MovimentoFinanceiroSpedViewModel> finAtivos = listPagamentosForSped(movimentos);

                    criaMensagemUsuario(worker, "Gerando SPED ICMS/IPI");
                    Sped_Icms_IpiBLL.gerarSPED(movimentos, caminho, periodo, estoque, dataInventario, motivoInventario, CPsPagas, finAtivos, worker, gerarBlocoK, gerarInventario);
                }

                if (modelosSPED.containsBitwise((int)MODELO_SPED.EFD_CONTRIBUICOES))
                {
                    criaMensagemUsuario(worker, "Gerando SPED PIS/COFINS");
                    Sped_ContribuicoesBLL.gerarSPED(movimentos, caminho, periodo, worker);
                }

                criaMensagemUsuario(worker, "SPED gerado com sucesso. Tempo: " + (DateTime.Now - InicioGeracaoSped), true);
                // Adds a blank line after the final timing message and moves the counter past it.
                step++; strHistory += Environment.NewLine;
                worker.ReportProgress(100);
            }
            catch (Exception ex)
            {
                errorHistory.Add(ex.getExceptionMessage());
                throw ex;
            }
        }

        /// <summary>
        /// Increments step even when showStep is false. With step 3 and msg "Gerando SPED
        /// PIS/COFINS", strHistory gets "3&gt; Gerando SPED PIS/COFINS...". Progress is always
        /// reported as 15 percent.
        /// </summary>
        public static void criaMensagemUsuario(BackgroundWorker worker, String msg, bool showStep = true)
        {
            step++;
            msg = showStep ? string.Format("{0}> {1}...", step, msg) : msg;
            strHistory += msg + Environment.NewLine;
            worker.ReportProgress(15);
        }

        /// <summary>
        /// Records the error with the object's type name in front, without throwing, so the caller
        /// can carry on.
        /// </summary>
        public static void customException(Object o, String msg, Exception ex)
        {
            String fullmsg = o.getObjectTypeName() + ": " + msg + " " + ex.getExceptionMessage();
            errorHistory.Add(fullmsg);
        }

        public static void customException(Object o, Exception ex)
        {
            String fullmsg = o.getObjectTypeName() + ": " + ex.getExceptionMessage();
            errorHistory.Add(fullmsg);
        }

        /// <summary>
        /// Checks run in order and the first match wins, so a canceled return note gets the
        /// canceled code, not the return code. The inutilizada or missing-protocol case applies
        /// only to models other than NFe.
        /// </summary>
        public static int sitNFe(MovimentoNFeSpedViewModel dadosNF)
        {
            if (dadosNF.NFe_Situacao.Equals(Movimento_NFe.SITUACAO.AUTORIZADA.toStringDescription()))
                return (int)CodigoSituacaoDfe.NFeAutorizada;
            else
                if (dadosNF.NFe_Situacao.Equals(Movimento_NFe.SITUACAO.CANCELADA.toStringDescription()))
                return (int)CodigoSituacaoDfe.NFeRegularCancelada;
            else
                    if ((dadosNF.NFe_Situacao.Equals(Movimento_NFe.SITUACAO.INUTILIZADA.toStringDescription()) || dadosNF.ProtocoloAutorizacao.isEmpty()) && dadosNF.Modelo.isNotEquals((int)Movimento_NFe.MODELO.NFe))
                return (int)CodigoSituacaoDfe.NFeInutilizacao;
            else
                        if (dadosNF.Finalidade.isEquals((int)Movimento_NFe.FINALIDADE.DEVOLUCAO))
                return (int)CodigoSituacaoDfe.NFeFinalidadeDevolucao;
            else
                return (int)CodigoSituacaoDfe.NFeRegular;
        }

        /// <summary>
        /// Returns the goods-not-received code when the issuer in a third party's access key is not
        /// the partner on the movement.
        /// </summary>
        public static int sitNFeTerceiros(MovimentoSpedViewModel movimento)
        {
            //Chave com tamanho diferente de 44 não gera situação de documento
            if (movimento.NotaEntradaChaveAcesso.Length.isNotEquals(44))
                return (int)CodigoSituacaoDfe.NFeRegular;

            // In a 44-character NF-e access key, the 14 characters from index 6 are the issuer's
            // CNPJ. It is compared with the partner's CNPJ after special characters are removed.
            string cnpj = movimento.NotaEntradaChaveAcesso.Substring(6, 14);
            if (cnpj.isNotEmpty() && !cnpj.Equals(movimento.CliFor.Cnpj.removeCaracteresEspeciais()))
                return (int)CodigoSituacaoDfe.NFeMercadoriasNaoRecebida;
            else
                return (int)CodigoSituacaoDfe.NFeRegular;
        }

        /// <summary>
        /// Returns the payments of the given movements with their card administrator's partner
        /// attached. An empty movement list returns an empty list without any query.
        /// </summary>
        public static List<MovimentoFinanceiroSpedViewModel> listPagamentosForSped(List<MovimentoSpedViewModel> movimentos)
        {
            // Only financial records of these two types are requested.
            List<string> tipos = new List<string>() { Financeiro_Conta.TIPO.APAGAR.toStringDescription() , Financeiro_Conta.TIPO.ABATEBAIXA_DIG_INFORMACAO.toStringDescription() };

            List<MovimentoFinanceiroSpedViewModel> ListAllFin = new List<MovimentoFinanceiroSpedViewModel>();
            if (movimentos.Any())
            {
                int cont = 0;
                // Queries in batches of 5000 movement ids. With 12000 movements, cont takes the
                // values 0, 5000 and 10000, so there are three calls.
                do
                {
                    List<MovimentoFinanceiroSpedViewModel> ListFin =
                        Movimento_FinanceiroBLL.listByMovimentoFinanceiroForSped(movimentos
                            .Skip(cont)
                            .Take(5000)
                            .Select(j => j.Ide).ToList(), true, tipos);

                    ListAllFin.AddRange(ListFin);
                    cont += 5000;
                } while (cont < movimentos.Count);

                // Loads all distinct administrator partners in one call, not one call per payment.
                List<CliForSpedViewModel> cliFors = Cli_ForBLL.listWithPaisCidadeForSped(ListAllFin.Select(i => i.AdministradoraCartao.CliFor__Ide).Distinct().ToList(), true);
                foreach (var fin in ListAllFin)
                {
                    // A payment whose partner is not found gets an empty view model, so code that
                    // reads CliFor does not get null.
                    fin.AdministradoraCartao.CliFor = cliFors.Where(i => i.Ide.Equals(fin.AdministradoraCartao.CliFor__Ide)).FirstOrDefault() ?? new CliForSpedViewModel();
                }
            }

            return ListAllFin;
        }
    }
}
