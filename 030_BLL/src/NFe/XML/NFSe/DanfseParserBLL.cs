/*
 * Turns the XML of an NFS-e (the issued note wrapping its DPS) into a DanfseViewModel of
 * display-ready strings. Parse finds the infNFSe element under the root and the DPS/infDPS inside
 * it, then hands those nodes or their subtrees to one filler method per section of the view model.
 * Each filler reads values through the small null-propagating lookup helpers at the bottom, so
 * absent elements produce null or a default rather than an exception. Numbers pass through decimal
 * and currency or percent formatting extensions, and coded values through enumerator description
 * lookups. The fillers share no state beyond the view model they write into.
 */
using System;
using System.Xml.Linq;
using Entity.Models.View.DfeViewModels;
using Util.Extensions;
using System.Linq;
using System.Web;
using System.Collections.Generic;
using static Entity.Enumerators.DfeEnumerators;

namespace BLL.NFe.XML.NFSe
{
    public class DanfseParserBLL
    {
        /// <summary>
        /// XDocument.Parse throws on malformed XML, which escapes to the caller. If the root has no
        /// direct infNFSe child, both infNfse and infDps end up null and every section is left
        /// unfilled or given its absent-node flags.
        /// </summary>
        public DanfseViewModel Parse(string xmlContent)
        {
            XDocument doc = XDocument.Parse(xmlContent);
            XElement root = doc.Root; 
            DanfseViewModel viewModel = new DanfseViewModel();

            // infNFSe is looked up only among the root's direct children, by local name, so the
            // namespace prefix does not matter.
            XElement infNfse = GetNode(root, "infNFSe");
            XElement infDps = GetNodeByPath(infNfse, "DPS/infDPS");

            PreencherCabecalho(viewModel.Cabecalho, infNfse, infDps);
            PreencherDadosNfse(viewModel.DadosNfse, infNfse, infDps);
            PreencherPrestador(viewModel.Prestador, GetNode(infDps, "prest"));
            PreencherTomador(viewModel.Tomador, GetNode(infDps, "toma"));
            PreencherDestinatario(viewModel.Destinatario, GetNodeByPath(infDps, "IBSCBS/dest"));
            PreencherIntermediario(viewModel.Intermediario, GetNode(infDps, "interm"));
            PreencherServicoPrestado(viewModel.ServicoPrestado, GetNode(infDps, "serv"), infNfse);
            // Receives the whole view model because it writes three sub-models: municipal, federal
            // and IBS/CBS taxation.
            PreencherTributacao(viewModel, infNfse, infDps);
            PreencherValoresTotais(viewModel.ValoresTotais, infNfse, infDps);
            PreencherInformacoesComplementares(viewModel.InformacoesComplementares, infNfse, infDps);

            return viewModel;
        }

        private void PreencherCabecalho(CabecalhoViewModel model, XElement infNfse, XElement infDps)
        {
            // Only infNfse is checked, but the helpers tolerate a null infDps, so TipoAmbiente
            // simply becomes null in that case.
            if (infNfse == null) return;
            XElement enderNac = GetNodeByPath(infNfse, "emit/enderNac");
            // Missing parts become null, and string concatenation treats null as empty, so the
            // label and separator always appear.
            model.MunicipioUf = "Município: " + GetValue(enderNac, "xLocEmi") + " / " + GetValue(enderNac, "UF");
            model.AmbienteGerador = GetValue(infNfse, "ambGer");
            model.TipoAmbiente = GetValue(infDps, "tpAmb");
        }

        private void PreencherDadosNfse(DadosNfseViewModel model, XElement infNfse, XElement infDps)
        {
            if (infNfse == null) return;
            // ?. keeps a missing value null instead of throwing; Replace strips every occurrence
            // of "NFS", not just a leading one.
            model.ChaveAcesso = GetValue(infNfse, "Id")?.Replace("NFS", "");
            model.NumeroNfse = GetValue(infNfse, "nNFSe");
            model.Competencia = GetValue(infDps, "dCompet").toDateTime().toStringDateOrEmpty();
            model.DataHoraEmissaoNfse = GetValue(infNfse, "dhProc").toDateTime().toStringDataHora();
            model.NumeroDps = GetValue(infDps, "nDPS");
            model.SerieDps = GetValue(infDps, "serie");
            model.DataHoraEmissaoDps = GetValue(infDps, "dhEmi").toDateTime().toStringDataHora();
            // The pattern used for coded fields: the raw text is converted with toInt, its
            // description is looked up on the given enumerator, and removeCodesFromEnum
            // post-processes that text.
            model.Emitente = GetValue(infDps, "tpEmit").toInt().toStringDescriptionByEnumerator<TpEmitNfseEnumerator>().removeCodesFromEnum();
            model.Situacao = GetValue(infNfse, "cStat").toInt().toStringDescriptionByEnumerator<CstatNfseEnumerator>();
            // finNFSe sits under the optional IBSCBS group, so GetValueByPath is used with "-" as
            // the fallback when the path or value is absent.
            model.Finalidade = GetValueByPath(infDps, "IBSCBS/finNFSe", "-").toInt().toStringDescriptionByEnumerator<FinNfseEnumerator>().removeCodesFromEnum();
        }

        private void PreencherPrestador(PrestadorViewModel model, XElement node)
        {
            if (node == null) return;
            // The ?? chain picks the first identifier element that exists. GetValue returns ""
            // rather than null for an empty element, so an empty CNPJ element stops the chain and
            // does not fall through to CPF.
            model.CnpjCpfNif = GetValue(node, "CNPJ") ?? GetValue(node, "CPF") ?? GetValue(node, "NIF");
            model.IndicadorMunicipal = GetValue(node, "IM");
            model.Telefone = GetValue(node, "fone");
            model.NomeEmpresarial = GetValue(node, "xNome");

            XElement end = GetNode(node, "end");
            // GetNode accepts a null parent, so a missing end element leaves endNac null without
            // throwing.
            XElement endNac = GetNode(end, "endNac");
            model.MunicipioUf = GetValue(endNac, "cMun") + " / " + GetValue(endNac, "UF");
            // concatStrings drops empty parts, so a missing CEP gives just the municipality code
            // with no trailing separator.
            model.CodigoIbgeCep = concatStrings(", ", GetValue(endNac, "cMun"), GetValue(endNac, "CEP"));
            model.EnderecoCompleto = concatStrings(", ", GetValue(endNac, "xLgr"), GetValue(endNac, "nro"), GetValue(endNac, "xCpl"), GetValue(endNac, "xBairro"));
            model.Email = GetValue(node, "email");

            XElement regTrib = GetNode(node, "regTrib");
            // regTrib may be null; the lookups then yield null and the enum conversion chain runs
            // on that.
            model.SimplesNacionalCompetencia = GetValue(regTrib, "opSimpNac").toInt().toStringDescriptionByEnumerator<SituacaoSimplesNacionalEnumerator>().removeCodesFromEnum();
            model.RegimeApuracaoSn = GetValue(regTrib, "regApTribSN").toInt().toStringDescriptionByEnumerator<RegimeApuracaoSimplesNacional>().removeCodesFromEnum();
        }
        private void PreencherTomador(TomadorViewModel model, XElement node)
        {
            // An absent toma group is flagged through Identificado so the view can show the party
            // as not identified; every other field stays untouched.
            if (node == null)
            {
                model.Identificado = false;
                return;
            }

            model.CnpjCpfNif = GetValue(node, "CNPJ") ?? GetValue(node, "CPF") ?? GetValue(node, "NIF");
            model.IndicadorMunicipal = GetValue(node, "IM");
            model.Telefone = GetValue(node, "fone");
            model.NomeEmpresarial = GetValue(node, "xNome");

            XElement end = GetNode(node, "end");
            XElement endNac = GetNode(end, "endNac");

            // Address fields are only written when a national address exists, so they keep the
            // model's defaults otherwise.
            if (endNac != null)
            {
                model.MunicipioUf = GetValue(endNac, "cMun") + " / " + GetValue(endNac, "UF");
                // Unlike the provider section, this uses plain " / " concatenation, so the
                // separator stays even when a part is missing.
                model.CodigoIbgeCep = GetValue(endNac, "cMun") + " / " + GetValue(endNac, "CEP");
                model.EnderecoCompleto = concatStrings(", ", GetValue(endNac, "xLgr"), GetValue(endNac, "nro"), GetValue(endNac, "xCpl"), GetValue(endNac, "xBairro"));
            }

            model.Email = GetValue(node, "email");
        }

        private void PreencherDestinatario(DestinatarioViewModel model, XElement node)
        {
            // The recipient comes from IBSCBS/dest, so a DPS without the IBSCBS group reports the
            // recipient as not identified.
            if (node == null)
            {
                model.Identificado = false;
                return;
            }

            model.CnpjCpfNif = GetValue(node, "CNPJ") ?? GetValue(node, "CPF") ?? GetValue(node, "NIF");
            model.NomeEmpresarial = GetValue(node, "xNome");
            model.Telefone = GetValue(node, "fone");
            model.Email = GetValue(node, "email");

            XElement end = GetNode(node, "end");
            XElement endNac = GetNode(end, "endNac");

            if (endNac != null)
            {
                model.MunicipioUf = GetValue(endNac, "cMun") + " / " + GetValue(endNac, "UF");
                model.CodigoIbgeCep = GetValue(endNac, "cMun") + " / " + GetValue(endNac, "CEP");
                model.EnderecoCompleto = concatStrings(", ", GetValue(endNac, "xLgr"), GetValue(endNac, "nro"), GetValue(endNac, "xCpl"), GetValue(endNac, "xBairro"));
            }
        }

        private void PreencherIntermediario(IntermediarioViewModel model, XElement node)
        {
            // Intermediary data is limited to identification, registration, name and phone; no
            // address is read.
            if (node == null)
            {
                model.Identificado = false;
                return;
            }

            model.CnpjCpfNif = GetValue(node, "CNPJ") ?? GetValue(node, "CPF") ?? GetValue(node, "NIF");
            model.IndicadorMunicipal = GetValue(node, "IM");
            model.NomeEmpresarial = GetValue(node, "xNome");
            model.Telefone = GetValue(node, "fone");
        }

        private void PreencherServicoPrestado(ServicoPrestadoViewModel model, XElement node, XElement nodeNfse)
        {
            if (node == null) return;

            XElement cServ = GetNode(node, "cServ");
            // cTribNac is read from the DPS, while cTribMun prefers the NFS-e value and falls back
            // to the DPS one. For example cTribNac "010701" becomes "01.07.01", and the municipal
            // code, if any, follows after " / ".
            model.CodigoTributacaoNacMun = concatStrings(" / ",  formatcTribNac(GetValue(cServ, "cTribNac")), formatcTribMun(GetValue(nodeNfse, "cTribMun") ?? GetValue(cServ, "cTribMun")));
            model.CodigoNbs = formatcNbs(GetValue(cServ, "cNBS"));

            model.DescricaoCodigoTributacao = concatStrings(" / ", GetValue(cServ, "xTribNac") ?? GetValue(nodeNfse, "xTribNac"), GetValue(nodeNfse, "xTribMun"));
            model.DescricaoServico = GetValue(cServ, "xDescServ");

            XElement locPrest = GetNode(node, "locPrest");
            // Plain concatenation keeps both separators even when locPrest is missing, giving " /
            // / ".
            model.LocalPrestacaoUfPais = GetValue(locPrest, "xLocPrestacao") + " / " + GetValue(locPrest, "UF") + " / " + GetValue(locPrest, "cPaisPrestacao");
        }

        private void PreencherTributacao(DanfseViewModel model, XElement infNfse, XElement infDps)
        {
            // Each of the three blocks below is filled only when its source group exists, so
            // sections absent from the XML keep the model's defaults.
            XElement valoresDps = GetNode(infDps, "valores");
            XElement tribMun = GetNodeByPath(valoresDps, "trib/tribMun");
            XElement tribFed = GetNodeByPath(valoresDps, "trib/tribFed");
            XElement ibsCbs = GetNode(infNfse, "IBSCBS");

            if (tribMun != null)
            {
                model.TributacaoMunicipal.TipoTributacao = GetValue(tribMun, "tribISSQN").toInt().toStringDescriptionByEnumerator<TipoIssqnMunicipalEnumerator>().removeCodesFromEnum();
                model.TributacaoMunicipal.MunicipioIncidenciaUfPais = GetValue(tribMun, "xLocIncid") + " / " + GetValue(tribMun, "cPaisResult");
                // The special regime is read from the provider's regTrib in the DPS, not from
                // tribMun.
                model.TributacaoMunicipal.RegimeEspecialTributacao = GetValueByPath(infDps, "prest/regTrib/regEspTrib", "-").toInt().toStringDescriptionByEnumerator<RegimeEspecialMunicipalEnumerator>().removeCodesFromEnum();

                model.TributacaoMunicipal.TipoImunidade = GetValue(tribMun, "tpImunidade").toInt().toStringDescriptionByEnumerator<TipoImunidadeIssqnEnumerator>().removeCodesFromEnum();
                XElement exigSusp = GetNode(tribMun, "exigSusp");
                model.TributacaoMunicipal.SuspensaoExigibilidade = GetValue(exigSusp, "tpSusp").toInt().toStringDescriptionByEnumerator<TpSuspEnumerator>().removeCodesFromEnum();
                model.TributacaoMunicipal.NumeroProcessoSuspensao = GetValue(exigSusp, "nProcesso");

                // Benefit values come from the NFS-e totals, not from the DPS.
                model.TributacaoMunicipal.BeneficioMunicipal = GetValueByPath(infNfse, "valores/tpBM", "-");
                model.TributacaoMunicipal.CalculoBm = GetValueByPath(infNfse, "valores/vCalcBM", "-").toDecimalUs().toCurrencyStringOrDefault("-");
                // When the NFS-e has no usable vCalcBM the formatted result is "-", and the
                // reduction value declared in the DPS under tribMun/BM is used instead.
                if (model.TributacaoMunicipal.CalculoBm == "-") 
                    model.TributacaoMunicipal.CalculoBm = GetValueByPath(tribMun, "BM/vRedBCBM", "-").toDecimalUs().toCurrencyStringOrDefault("-");

                XElement vDedRed = GetNode(valoresDps, "vDedRed");
                // The first of vDR, vCalcDR and vDed that is present is formatted; if none exists,
                // the chain passes null to toDecimalUs.
                model.TributacaoMunicipal.TotalDeducoesReducoes = (GetValue(vDedRed, "vDR") ?? GetValue(vDedRed, "vCalcDR") ?? GetValue(vDedRed, "vDed")).toDecimalUs().toCurrencyStringOrDefault("-");
                model.TributacaoMunicipal.DescontoIncondicionado = GetValueByPath(valoresDps, "vDescCondIncond/vDescIncond", "-").toDecimalUs().toCurrencyStringOrDefault("-");

                model.TributacaoMunicipal.RetencaoIssqn = GetValue(tribMun, "tpRetISSQN").toInt().toStringDescriptionByEnumerator<TipoRetencaoIssqnEnumerator>().removeCodesFromEnum();
                // ISSQN amount, base and rate all come from the NFS-e values group, since those
                // are the figures computed by the issuer.
                model.TributacaoMunicipal.IssqnApurado = GetValueByPath(infNfse, "valores/vISSQN", "-").toDecimalUs().toCurrencyStringOrDefault("-");
                model.TributacaoMunicipal.BcIssqn = GetValueByPath(infNfse, "valores/vBC", "-").toDecimalUs().toCurrencyStringOrDefault("-");
                model.TributacaoMunicipal.AliquotaAplicada = GetValueByPath(infNfse, "valores/pAliqAplic", "-").toDecimalUs().toPercentStringOrDefault("-");
            }

            if (tribFed != null)
            {
                model.TributacaoFederal.Irrf = GetValue(tribFed, "vRetIRRF").toDecimalUs().toCurrencyStringOrDefault("-");
                model.TributacaoFederal.ContribuicaoPrevidenciaria = GetValue(tribFed, "vRetCP").toDecimalUs().toCurrencyStringOrDefault("-");
                model.TributacaoFederal.ContribuicoesSociaisRetidas = GetValue(tribFed, "vRetCSLL").toDecimalUs().toCurrencyStringOrDefault("-");

                XElement piscofins = GetNode(tribFed, "piscofins");
                model.TributacaoFederal.PisDebitoProprio = GetValue(piscofins, "vPis").toDecimalUs().toCurrencyStringOrDefault("-");
                model.TributacaoFederal.CofinsDebitoProprio = GetValue(piscofins, "vCofins").toDecimalUs().toCurrencyStringOrDefault("-");
                model.TributacaoFederal.DescricaoContribuicoesSociais = GetValue(piscofins, "tpRetPisCofins").toInt().toStringDescriptionByEnumerator<TipoRetencaoPisCofinsEnumerator>().removeCodesFromEnum();
            }

            if (ibsCbs != null)
            {
                XElement valoresIbsCbs = GetNode(ibsCbs, "valores");
                XElement totCIBS = GetNode(ibsCbs, "totCIBS");
                XElement ibsCbsDps = GetNodeByPath(infDps, "IBSCBS");
                XElement gIbsCbs = GetNodeByPath(ibsCbsDps, "valores/trib/gIBSCBS");

                // With no gIBSCBS group both lookups are null and the field becomes " / ".
                model.TributacaoIbsCbs.CstCClassTrib = GetValue(gIbsCbs, "CST") + " / " + GetValue(gIbsCbs, "cClassTrib");
                model.TributacaoIbsCbs.IndicadorOperacaoIbgeMunicipioUf = GetValue(ibsCbsDps, "cIndOp") + " / " + GetValue(ibsCbs, "cLocalidadeIncid") + " / " + GetValue(ibsCbs, "xLocalidadeIncid");

                // Sums five exclusions from different sources: the unconditional discount, PIS and
                // COFINS from the DPS, vCalcReeRepRes from the NFS-e IBS/CBS values and the ISSQN
                // from the NFS-e totals. For example 10.00 + 0.00 + 5.00 + 0.65 + 3.00 gives
                // 18.65. Missing ones arrive as "-" and rely on toDecimalUs for their conversion.
                decimal exclusoes = GetValueByPath(valoresDps, "vDescCondIncond/vDescIncond", "-").toDecimalUs() + GetValueByPath(valoresIbsCbs, "vCalcReeRepRes", "-").toDecimalUs() + GetValueByPath(infNfse, "valores/vISSQN", "-").toDecimalUs() + GetValueByPath(valoresDps, "trib/tribFed/piscofins/vPis", "-").toDecimalUs() + GetValueByPath(valoresDps, "trib/tribFed/piscofins/vCofins", "-").toDecimalUs();
                model.TributacaoIbsCbs.ExclusoesReducoes = exclusoes.toCurrencyStringOrDefault("-");
                model.TributacaoIbsCbs.BaseCalculoAposExclusoes = GetValue(valoresIbsCbs, "vBC").toDecimalUs().toCurrencyStringOrDefault("-");

                // uf, mun and fed hold the state IBS, municipal IBS and federal CBS rates; any can
                // be missing, and its lookups then yield null.
                XElement ibsUf = GetNode(valoresIbsCbs, "uf");
                XElement ibsMun = GetNode(valoresIbsCbs, "mun");
                XElement cbsFed = GetNode(valoresIbsCbs, "fed");

                model.TributacaoIbsCbs.AliquotaCbs = GetValue(cbsFed, "pCBS").toDecimalUs().toPercentStringOrDefault("-");
                model.TributacaoIbsCbs.ValorTotalApuradoIbs = GetValue(totCIBS, "vIBSTot").toDecimalUs().toCurrencyStringOrDefault("-");
                model.TributacaoIbsCbs.ValorTotalApuradoCbs = GetValueByPath(totCIBS, "gCBS/vCBS", "-").toDecimalUs().toCurrencyStringOrDefault("-");
                // State, municipal and CBS rate reductions are shown together in that order, each
                // formatted on its own, so one missing value does not hide the others.
                model.TributacaoIbsCbs.ReducaoAliquotaIbsCbs = GetValue(ibsUf, "pRedAliqUF").toDecimalUs().toPercentStringOrDefault("-") + " / " + GetValue(ibsMun, "pRedAliqMun").toDecimalUs().toPercentStringOrDefault("-") + " / " + GetValue(cbsFed, "pRedAliqCBS").toDecimalUs().toPercentStringOrDefault("-");

                model.TributacaoIbsCbs.AliquotaIbsUfMun = GetValue(ibsUf, "pIBSUF").toDecimalUs().toPercentStringOrDefault("-") + " / " + GetValue(ibsMun, "pIBSMun").toDecimalUs().toPercentStringOrDefault("-");
                model.TributacaoIbsCbs.AliqEfetivaMunIbs = GetValue(ibsMun, "pAliqEfetMun").toDecimalUs().toPercentStringOrDefault("-");
                model.TributacaoIbsCbs.ValorApuradoMunIbs = GetValueByPath(totCIBS, "gIBS/gIBSMunTot/vIBSMun", "-").toDecimalUs().toCurrencyStringOrDefault("-");
                model.TributacaoIbsCbs.AliqEfetivaEstIbs = GetValue(ibsUf, "pAliqEfetUF").toDecimalUs().toPercentStringOrDefault("-");
                model.TributacaoIbsCbs.ValorApuradoEstIbs = GetValueByPath(totCIBS, "gIBS/gIBSUFTot/vIBSUF", "-").toDecimalUs().toCurrencyStringOrDefault("-");
                model.TributacaoIbsCbs.AliquotaEfetivaCbs = GetValue(cbsFed, "pAliqEfetCBS").toDecimalUs().toPercentStringOrDefault("-");
            }
        }

        private void PreencherValoresTotais(ValoresTotaisViewModel model, XElement infNfse, XElement infDps)
        {
            // Operation value and discounts come from the DPS, while retentions and net value come
            // from the NFS-e.
            XElement valoresDps = GetNode(infDps, "valores");
            XElement valoresNfse = GetNode(infNfse, "valores");

            model.ValorOperacao = GetValueByPath(valoresDps, "vServPrest/vServ", "-").toDecimalUs().toCurrencyStringOrDefault("-");
            model.DescontoIncondicionado = GetValueByPath(valoresDps, "vDescCondIncond/vDescIncond", "-").toDecimalUs().toCurrencyStringOrDefault("-");
            model.DescontoCondicionado = GetValueByPath(valoresDps, "vDescCondIncond/vDescCond", "-").toDecimalUs().toCurrencyStringOrDefault("-");
            model.TotalRetencoes = GetValue(valoresNfse, "vTotalRet").toDecimalUs().toCurrencyStringOrDefault("-");
            model.ValorLiquidoNfse = GetValue(valoresNfse, "vLiq").toDecimalUs().toCurrencyStringOrDefault("-");

            // With no IBSCBS/totCIBS in the NFS-e, totCIBS is null and both IBS/CBS totals go
            // through the conversion with null or "-".
            XElement totCIBS = GetNodeByPath(infNfse, "IBSCBS/totCIBS");
            model.ValorLiquidoNfseIbsCbs = GetValue(totCIBS, "vTotNF").toDecimalUs().toCurrencyStringOrDefault("-");

            decimal val1 = GetValue(totCIBS, "vIBSTot").toDecimalUs();
            decimal val2 = GetValueByPath(totCIBS, "gCBS/vCBS", "-").toDecimalUs();
            // The IBS total and the CBS value are added before formatting; for example 12.50 +
            // 8.30 is shown as the currency text for 20.80.
            model.TotalIbsCbs = (val1 + val2).toCurrencyStringOrDefault("-");
        }

        private void PreencherInformacoesComplementares(InformacoesComplementaresViewModel model, XElement infNfse, XElement infDps)
        {
            XElement servDps = GetNode(infDps, "serv");
            XElement infoCompl = GetNode(servDps, "infoCompl");
            XElement ibsCbsDps = GetNodeByPath(infDps, "IBSCBS");

            // Collects only the items that exist, each with a short label, and joins them at the
            // end so absent data leaves no empty labels.
            List<string> textoInfo = new List<string>();

            if (infoCompl != null) { var infComp = GetValue(infoCompl, "xInfComp"); if (infComp != null) textoInfo.Add("Inf. Cont.: " + infComp); }

            // null is passed as the default so a missing or blank value gives null and the != null
            // test can skip the item. chSubstda is tried first, then chSubstd.
            var nfseSubst = GetValueByPath(infDps, "subst/chSubstda", null) ?? GetValueByPath(infDps, "subst/chSubstd", null);
            if (nfseSubst != null) textoInfo.Add("NFS-e Subst.: " + nfseSubst);

            var docRef = GetValueByPath(servDps, "infoCompl/docRef", null);
            if (docRef != null) textoInfo.Add("Doc. Ref.: " + docRef);

            var codObra = GetValueByPath(infDps, "serv/obra/cObra", null);
            if (codObra != null) textoInfo.Add("Cod. Obra: " + codObra);

            var inscImob = GetValueByPath(infDps, "IBSCBS/imovel/inscImobFisc", null);
            if (inscImob != null) textoInfo.Add("Insc. Imob.: " + inscImob);

            var codEvt = GetValueByPath(infDps, "serv/atvEvento/idAtvEvt", null);
            if (codEvt != null) textoInfo.Add("Cod. Evt.: " + codEvt);

            var numPed = GetValueByPath(servDps, "infoCompl/xPed", null);
            if (numPed != null) textoInfo.Add("Núm. Ped.: " + numPed);

            var itemPed = GetValueByPath(servDps, "infoCompl/gItemPed/xItemPed", null);
            if (itemPed != null) textoInfo.Add("Item Ped.: " + itemPed);

            var infoAtmun = GetValueByPath(servDps, "infoCompl/xOutInf", null);
            if (infoAtmun != null) textoInfo.Add("Inf. A. T. Mun.: " + infoAtmun);

            // Tax totals from the DPS win; the NFS-e ones are used only when the DPS has none.
            XElement totTrib = GetNodeByPath(infDps, "valores/trib/totTrib") ?? GetNodeByPath(infNfse, "valores/trib/totTrib");
            if (totTrib != null)
            {
                // The three totals are inserted as raw XML text, without currency formatting; any
                // missing one leaves an empty amount after "R$ ".
                textoInfo.Add("Totais Aproximados dos Tributos cfe. Lei nº 12.741/2012: Federais R$ " + GetValue(totTrib, "vTotTribFed") + "; Estaduais: R$ " + GetValue(totTrib, "vTotTribEst") + "; Municipais: R$ " + GetValue(totTrib, "vTotTribMun"));
            }

            // An empty list joins to "", so no text at all is shown when nothing was found.
            model.TextoCompleto = string.Join(" | ", textoInfo);
        }

        private XElement GetNode(XElement parent, string nodeName)
        {
            // Matches only direct children by local name, so namespaces are ignored and deeper
            // elements with the same name are not found. The first match wins, and a null parent
            // gives null.
            return parent?.Elements().FirstOrDefault(e => e.Name.LocalName == nodeName);
        }

        private XElement GetNodeByPath(XElement parent, string path)
        {
            // An empty path returns the parent itself; a null parent returns null.
            if (parent == null || string.IsNullOrEmpty(path)) return parent;
            var parts = path.Split('/');
            // Walks one segment at a time. Once a segment is missing, current stays null for the
            // rest of the walk because GetNode tolerates a null parent. For "DPS/infDPS" it finds
            // DPS under the parent, then infDPS under DPS.
            return parts.Aggregate(parent, (current, part) => GetNode(current, part));
        }

        private string GetValue(XElement parent, string nodeName)
        {
            // Value is the concatenated text of the element and its descendants; a missing element
            // gives null, an empty one gives "".
            return GetNode(parent, nodeName)?.Value;
        }

        private string GetValueByPath(XElement parent, string path, string defaultValue = "-")
        {
            var node = GetNodeByPath(parent, path);
            // Unlike GetValue, a blank or whitespace-only value is treated like a missing one and
            // replaced by defaultValue, which is "-" unless a caller passes something else.
            return string.IsNullOrWhiteSpace(node?.Value) ? defaultValue : node.Value;
        }

        private string concatStrings(string separator, params string[] args)
        {
            // Parts for which isNotEmpty is false are dropped before joining, so the separator
            // only appears between kept values; ", " over "Rua A", null, "Centro" gives "Rua A,
            // Centro".
            return string.Join(separator, args.ToList().Where(i => i.isNotEmpty()));
        }

        private string formatcTribNac(string value)
        {
            if (value.isEmpty()) return "";
            // Inserts a dot after the first two characters and again after the next two: "010701"
            // becomes "01.0701" and then "01.07.01". The second Insert needs the raw code to have
            // at least four characters, or it throws ArgumentOutOfRangeException.
            return value.Insert(2, ".").Insert(5, ".");
        }

        private string formatcTribMun(string value)
        {
            if (value.isEmpty()) return "";
            // Non-empty codes are passed to formatString with 3 and '0'; empty ones give "" so
            // concatStrings drops them.
            return value.formatString(3, '0', false, true);
        }

        private string formatcNbs(string value)
        {
            if (value.isEmpty()) return "";
            // Dots go after the first character and then at positions counted on the
            // already-dotted string: "123456789" becomes "1.23456789", then "1.2345.6789", then
            // "1.2345.67.89". The code must have at least seven characters for the last Insert not
            // to throw.
            return value.Insert(1, ".").Insert(6, ".").Insert(9, ".");
        }
    }
}
