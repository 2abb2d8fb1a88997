/*
 * Totals tax amounts over the movement's NF-e product lines (single-phase ICMS, CSLL, IRRF, IS,
 * IBS and CBS) and builds display strings and checks for fiscal documents, iFood references and
 * payments. Most totals are LINQ sums over ProdutosForNFe, and an empty list gives 0. Several
 * return zero unless the operation's CalculaIbsCbs or CalculaIs flag is set. The general IBS and
 * CBS totals combine smaller totals with per-item monophase sums and feed getTotalNf.
 * getInformacoesDoFisco turns the stored JSON fiscal notes plus the NF-e return message into text,
 * which InformacoesDoFiscoTicketNfc trims.
 */
using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations;
using System.Data.Common;
using System.Collections.Generic;
using System.Linq;
using Util.Extensions;
using System.Data;
using System.Data.Entity;
using System.Windows;
using System.ComponentModel.Design;
using static Entity.Movimento_Financeiro;
using Entity.Enumerators;
using static Entity.Enumerators.DfeEnumerators;
using Entity.Models.View.InformacoesFiscoViewModels;
using MovimentoEnumerators = Entity.Enumerators.MovimentoEnumerators;

namespace Entity
{
    public partial class Movimento : ICloneable
    {
        #region PROPERTY
        /// <summary>
        /// Only items flagged as ICMS single-phase retention count; the next total uses the same
        /// filter.
        /// </summary>
        public decimal getTotalQuantidadeTributadaMonofasicoProprioRetencao() => ProdutosForNFe.Where(i => i.isIcmsMonofasicoRetencao()).Sum(i => i.getQuantidadeMonofasicoRetencao());
        public decimal getTotalIcmsMonofasicoProprioRetencao() => ProdutosForNFe.Where(i => i.isIcmsMonofasicoRetencao()).Sum(i => i.getValorIcmsMonofasicoRetencao());
        /// <summary>
        /// Previously retained items are chosen by matching the item's CST/CSOSN without origin
        /// against the class list, and their plain Qtde is summed.
        /// </summary>
        public decimal getTotalQuantidadeTributadaMonofasicoProprioRetido() => ProdutosForNFe.Where(i => ClasseImposto.listCstMonofasicoRetidoAnteriormente().Contains(i.getCsosnOrCstSemOrigem())).Sum(i => i.Qtde);
        public decimal getTotalIcmsMonofasicoProprioRetido() => ProdutosForNFe.Where(i => ClasseImposto.listCstMonofasicoRetidoAnteriormente().Contains(i.getCsosnOrCstSemOrigem())).Sum(i => i.getValorIcmsMonofasicoRetido());
        /// <summary>
        /// The CSLL, IRRF and IS totals skip service items.
        /// </summary>
        public decimal getTotalCsll() => ProdutosForNFe.Where(i => i.Produto.isNotServico()).Sum(i => i.CsllValor);
        public decimal getTotalIrrf() => ProdutosForNFe.Where(i => i.Produto.isNotServico()).Sum(i => i.IrrfValor);
        public decimal getTotalIs() => ProdutosForNFe.Where(i => i.Produto.isNotServico()).Sum(i => i.vIs);
        /// <summary>
        /// Zero when the operation does not compute IS; otherwise only non-service items whose
        /// CstIs is exactly three characters add their vBcIs.
        /// </summary>
        public decimal getTotalBaseImpostoIs() => Operacao.CalculaIs ? ProdutosForNFe.Where(i => i.Produto.isNotServico() && i.CstIs.Length.Equals(3)).Sum(i => i.vBcIs) : 0;
        public decimal getTotalDifIbsUf() => ProdutosForNFe.Sum(i => i.vDifIbsUf);
        public decimal getTotalDevTribIbsUf() => ProdutosForNFe.Sum(i => i.vDevTribIbsUf);
        public decimal getTotalvIbsUf() => ProdutosForNFe.Sum(i => i.vIbsUf);
        public decimal getTotalDifIbsMun() => ProdutosForNFe.Sum(i => i.vDifIbsMun);
        public decimal getTotalDevTribIbsMun() => ProdutosForNFe.Sum(i => i.vDevTribIbsMun);
        public decimal getTotalvIbsMun() => ProdutosForNFe.Sum(i => i.vIbsMun);        
        /// <summary>
        /// General IBS is the UF share plus the municipal share plus per-item monophase IBS. For
        /// example, vIbsUf 10, vIbsMun 5 and mono 2 give 17.
        /// </summary>
        public decimal getTotalIbsGeral() => getTotalIbsSemMono() + ProdutosForNFe.Sum(i => i.getTotalIbsMono());
        public decimal getTotalIbsSemMono() => getTotalvIbsUf() + getTotalvIbsMun();
        public decimal getTotalDifCbs() => ProdutosForNFe.Sum(i => i.vDifCbs);
        public decimal getTotalDevTribCbs() => ProdutosForNFe.Sum(i => i.vDevTribCbs);
        /// <summary>
        /// General CBS is the summed vCbs plus per-item monophase CBS, mirroring the IBS total.
        /// </summary>
        public decimal getTotalCbsGeral() => getTotalCbsSemMono() + ProdutosForNFe.Sum(i => i.getTotalCbsMono());
        public decimal getTotalCbsSemMono() => ProdutosForNFe.Sum(i => i.vCbs);
        /// <summary>
        /// Only items whose CstIbsCbs is in the list carrying the IBS/CBS group indicator add their
        /// base; the total is zero when the operation does not compute IBS/CBS.
        /// </summary>
        public decimal getTotalBaseIbsCbs() => Operacao.CalculaIbsCbs ? ProdutosForNFe.Where(i => ClasseImposto.listCstComIndicadorgIbsCbs().Contains(i.CstIbsCbs)).Sum(i => i.vBcIbsCbs) : 0;
        public decimal getTotalBaseMono() => Operacao.CalculaIbsCbs ? ProdutosForNFe.Where(i => ClasseImposto.listCstIbsCbsMonofasico().Contains(i.CstIbsCbs)).Sum(i => i.vBcIbsCbs) : 0;
        /// <summary>
        /// Gated by the same CalculaIbsCbs flag; each item supplies its own monophase total.
        /// </summary>
        public decimal getTotalMonoIbsCbs() => Operacao.CalculaIbsCbs ? ProdutosForNFe.Sum(i => i.getTotalMono()) : 0;
        public decimal getTotalCredPresIbs() => ProdutosForNFe.Sum(i => i.vCredPresIbs);
        public decimal getTotalCredPresCbs() => ProdutosForNFe.Sum(i => i.vCredPresCbs);
        /// <summary>
        /// Unlike the two presumed-credit value totals above, this base is zero when the operation
        /// does not compute IBS/CBS.
        /// </summary>
        public decimal getTotalBaseCredPres() => Operacao.CalculaIbsCbs ? ProdutosForNFe.Sum(i => i.vBcCredPres) : 0;

        /// <summary>
        /// These per-kind monophase totals sum raw item fields and check no operation flag.
        /// </summary>
        public decimal getTotalMonoPadraoIbs() => ProdutosForNFe.Sum(i => i.vIbsMono);
        public decimal getTotalMonoPadraoCbs() => ProdutosForNFe.Sum(i => i.vCbsMono);
        public decimal getTotalMonoRetenIbs() => ProdutosForNFe.Sum(i => i.vIbsMonoReten);
        public decimal getTotalMonoRetenCbs() => ProdutosForNFe.Sum(i => i.vCbsMonoReten);
        public decimal getTotalMonoRetIbs() => ProdutosForNFe.Sum(i => i.vIbsMonoRet);
        public decimal getTotalMonoRetCbs() => ProdutosForNFe.Sum(i => i.vCbsMonoRet);
        /// <summary>
        /// From the year in the condition onward, general CBS, general IBS and IS are added on top
        /// of the NF-e final total; earlier dates get the final total alone. For example, final
        /// 100, CBS 9, IBS 17 and IS 0 give 126.
        /// </summary>
        public decimal getTotalNf() => getTotalFinalByNfe + (Data.Year >= 2027 ? getTotalCbsGeral() + getTotalIbsGeral() + getTotalIs() : 0);

        public string getNotaEntrada
        {
            get
            {
                // Formats as series, hyphen, number; empty when the number is not positive.
                return Nota_Entrada.isGreaterThanZero() ? $"{Nota_Entrada_Serie}-{Nota_Entrada}" : string.Empty;
            }
        }
        public string getNfeEntrada
        {
            get
            {
                // Same series-number format, taken from the NFe document.
                return NFe.Numero_Nota.isGreaterThanZero() ? $"{NFe.Serie}-{NFe.Numero_Nota}" : string.Empty;
            }
        }

        public string getFormaPagamentoDescricao { get; set; } 

        /// <summary>
        /// True when the complementary info still has text after special characters are removed, or
        /// for an NFC-e receipt operation with a positive Pix amount.
        /// </summary>
        public bool verificaInformacoesAdicionais() => Informacoes_Complementares.toNFeRemoveEspeciais().isNotEmpty() || (Operacao.isNfceRecebimento() && RecebidoPix.isGreaterThanZero());

        public List<Foto> FotosMovimento { get; set; }

        /// <summary>
        /// True if any of the five document identifiers is filled.
        /// </summary>
        public bool existeDfe() { return NFe_Identificador.isNotEmpty() || NFCe_Identificador.isNotEmpty() || CFeIdentificador.isNotEmpty() || NFSeIdentificador.isNotEmpty() || MDFeIdentificador.isNotEmpty(); }

        /// <summary>
        /// Points the model at a fiscal document the movement holds: the current model's when it
        /// holds that one, else the first held of NF-e, NFC-e, MDF-e, CF-e and NFS-e; with none
        /// the model stays.
        /// </summary>
        public void setTipoDfeExistente()
        {
            var dfe = new[] { NFe, NFCe, MDFe, CFe, NFSe }.FirstOrDefault(i => i.Ide.isNotEmpty());
            if (Dados_NFe.Ide.isEmpty() && dfe != null) setTipo_NFe_Emissao = dfe.getModelo;
        }

        public string getSerieAndNumeroNotaOrSequencia()
        {
            // Falls back to Sequencia when the current document's number is zero, so a movement
            // with no number still shows an identifier.
            return Dados_NFe.Numero_Nota.isZero() ? Sequencia.ToString() : Dados_NFe.getSerieAndNumeroNota();
        }

        public bool isClienteSenhaOnMovimentoNaoEfetivado(Cli_For cliente)
        {
            // Needs a non-null cliente; true only for a client with a sale password on a movement
            // not yet completed.
            return cliente.SenhaVenda.isNotEmpty() && isNotEfetivado();
        }

        public bool hasCartaoSemAdministradoraOuTefSemProcessamento()
        {
            // Only active financial entries are checked, so with none this is false.
            return FinanceiroOnlyAtivos.Any(i => i.hasCartaoSemAdministradoraOuTefSemProcessamento());
        }

        public bool hasNotCartaoSemAdministradoraOuTefSemProcessamento()
        {
            return !hasCartaoSemAdministradoraOuTefSemProcessamento();
        }

        public DateTime getDataCompetenciaNotaEntrada()
        {
            // Uses today's date, without the time, when the entry emission date is the default
            // value.
            return Nota_Entrada_Emissao.isNotDefaultDate() ? Nota_Entrada_Emissao : DateTime.Now.Date;
        }

        /// <summary>
        /// "I" marks a movement with a recorded last imported movement.
        /// </summary>
        public String situacaoImportMovimento { get { return UltimoMovimentoImportado__Ide.isNotEmpty() ? "I" : string.Empty; } }

        public bool isMesmoReferenceIfood(string referenceIfoodNovo)
        {
            // Both references must be non-empty, so two empty references never match; the
            // comparison is ordinal and case-sensitive.
            return referenceIfoodNovo.isNotEmpty() && ReferenceIfood.isNotEmpty() && referenceIfoodNovo.Equals(ReferenceIfood);
        }

        public bool isMesmoReferenceIfoodInDelivery(Guid idIfoodSolicitacaoEntregador)
        {
            // Same rule for the courier request Guid: Guid.Empty on either side never matches.
            return idIfoodSolicitacaoEntregador.isNotEmpty() && Delivery.IdIfoodSolicitacaoEntregador.isNotEmpty() && idIfoodSolicitacaoEntregador.Equals(Delivery.IdIfoodSolicitacaoEntregador);
        }

        public bool hasReferenceIfood(Movimento movimento)
        {
            // Matches on either the order reference or the delivery courier request id; both
            // movements need a non-null Delivery.
            return isMesmoReferenceIfood(movimento.ReferenceIfood) || isMesmoReferenceIfoodInDelivery(movimento.Delivery.IdIfoodSolicitacaoEntregador);
        }    
        /// <summary>
        /// "D" when any entry or exit product points to a returned movement.
        /// </summary>
        public string getProdutoDevolvidoNoMovimento { get { return ProdutosOnlyEntradaSaida.Where(i => i.MovimentoDevolvido__Ide.isNotEmpty()).ToList().isEmpty() ? string.Empty : "D"; } }
        /// <summary>
        /// Non-MEI branches always include service values; MEI branches include them only when the
        /// service's TribIssqn is one of the listed codes.
        /// </summary>
        public bool includeValoresServico(Movimento_Produto servico) { return Filial.isNotMei() || new int[] { 2, 3, 4 }.Contains(servico.TribIssqn); }
        /// <summary>
        /// The Balcao description is used for store pickup and the Delivery description otherwise.
        /// </summary>
        public string RetiradaLojaDescricao { get { return RetiradaLoja ? MovimentoEnumerators.RetiradaLojaEnumerator.Balcao.toStringDescription() : MovimentoEnumerators.RetiradaLojaEnumerator.Delivery.toStringDescription(); } }
        public bool isNotExclusivoIbsCbs()
        {
            // False for government-entity receipt operations and for documents with debit or
            // credit finality.
            return !tpOperGov.Equals(TipoOperacaoEnteGovernamentalEnumerator.Recebimento.toInt()) && !Dados_NFe.Finalidade.Equals(Movimento_NFe.FINALIDADE.Debito.toInt()) && !Dados_NFe.Finalidade.Equals(Movimento_NFe.FINALIDADE.Credito.toInt());
        }
        public int MyProperty { get; set; }
        public string getInformacoesDoFisco
        {
            get
            {
                // Text is built in order: infAdFisco ending in a period, then the observations as
                // comma-joined "campo - X, texto - Y" pairs, then the NF-e xMsg.
                var result = string.Empty;
                if (InformacoesFisco.isNotEmpty())
                {
                    var informacoesFisco = JsonConvert.DeserializeObject<InformacaoFiscoViewModel>(InformacoesFisco);
                    if (informacoesFisco.infAdFisco.isNotEmpty())
                        result += $"{informacoesFisco.infAdFisco}.";
                    if (informacoesFisco.listObsFisco.isNotEmpty())
                    {
                        string listaObs = string.Join(", ", informacoesFisco.listObsFisco.Select(obsFisco =>
                            "campo - " + obsFisco.Campo + ", texto - " + obsFisco.Valor
                        ));

                        // A line break is added only when earlier text exists, so the result never
                        // starts with a blank line.
                        result = result + (result.isNotEmpty() ? Environment.NewLine : string.Empty) + $" Observações do fisco: {listaObs}.";
                    }
                }
                if (Dados_NFe.xMsg.isNotEmpty())
                    result += (result.isNotEmpty() ? Environment.NewLine : string.Empty) + Dados_NFe.xMsg.Replace("| ", "\n");

                return result;
            }

        }

        public List<DefensivosAgricolas> listDefensivosAgricolas { get; set; }

        public string InformacoesDoFiscoTicketNfc
        {
            // Trim drops the leading space of the observations prefix when no earlier text comes
            // before it.
            get { return this.getInformacoesDoFisco.Trim(); }
        }

        #endregion

    }

}
