/*
 * Serializes a sales movement into an indented UTF-8 NFS-e DPS document and builds the matching
 * cancellation event request, returning each as a string. Both public methods open an XmlWriter
 * over a Utf8StringWriter and write elements in a fixed nested order. The DPS writer takes
 * per-item tax data from the first service line of the movement only, while totals, taker and
 * issuer data come from the movement and its branch. Private predicates decide which optional
 * groups appear. No state is kept between calls, but the global Login.get session supplies the
 * application version and the branch time zone.
 */
using System.IO;
using System.Linq;
using System.Xml;
using Entity;
using Entity.Enumerators;
using Util.CustomClasses;
using Util.Extensions;

namespace BLL.NFe.XML.NFSe
{
    /// <summary>
    /// Stateless helper: every call builds a fresh writer and string, so calls do not affect each
    /// other.
    /// </summary>
    public static class NfseWriter
    {

        /// <summary>
        /// Precondition: ServicosOnlyEntradaSaida must hold at least one item, since First throws
        /// on an empty sequence. Only that first line feeds the service codes, discount, ISS,
        /// federal and IBS/CBS fields, even when the movement has several services. Elements are
        /// written in the nesting order shown, so moving a call changes the document structure.
        /// </summary>
        public static string EscreverXmlNFSe(Entity.Movimento movimento)
        {
            Movimento_Produto dadosServico = movimento.ServicosOnlyEntradaSaida.First();
            // The XML declaration is written because OmitXmlDeclaration is false, and its encoding
            // attribute comes from the TextWriter passed to XmlWriter.Create.
            var settings = new XmlWriterSettings() { Indent = true, Encoding = System.Text.Encoding.UTF8, OmitXmlDeclaration = false };
            using (Utf8StringWriter sw = new Utf8StringWriter())
            {
                using (XmlWriter l_xmlWriter = XmlWriter.Create(sw, settings))
                {
                    l_xmlWriter.WriteStartElement("DPS", "http://www.sped.fazenda.gov.br/nfse");//INICIO DPS
                    l_xmlWriter.WriteAttributeString("versao", "1.01");
                    l_xmlWriter.WriteStartElement("infDPS"); //INICIO infDPS
                    // The Id attribute is "DPS" followed by the key from genChaveAcessoDps, so the
                    // key has to be computable before any element is written.
                    l_xmlWriter.WriteAttributeString("Id", "DPS" + movimento.genChaveAcessoDps());
                    l_xmlWriter.WriteElementString("tpAmb", movimento.Dados_NFe.Tipo_Ambiente.ToString());
                    // The emission time is formatted with the logged-in branch's Fuso_Horario,
                    // unlike the cancellation event, which passes a fixed -3.
                    l_xmlWriter.WriteElementString("dhEmi", movimento.Dados_NFe.Data_Emissao.toNFeDateTime(Login.get.Filial.Fuso_Horario));
                    l_xmlWriter.WriteElementString("verAplic", Login.get.AppVersion);
                    l_xmlWriter.WriteElementString("serie", movimento.Dados_NFe.Serie.ToString());
                    l_xmlWriter.WriteElementString("nDPS", movimento.Dados_NFe.NfseDps.ToString());
                    l_xmlWriter.WriteElementString("dCompet", movimento.Data.toNfeDate());
                    l_xmlWriter.WriteElementString("tpEmit", "1");
                    // The issuing place and, further down, cLocPrestacao both use the branch's
                    // city code, so the service is always declared as provided in the issuer's
                    // municipality.
                    l_xmlWriter.WriteElementString("cLocEmi", movimento.Filial.Cidades.Cod_Cidade.ToString());
                    l_xmlWriter.WriteStartElement("prest");// prest
                    // The tag name (CNPJ or CPF) comes from getTagCpfCnpjXML, and the value from
                    // getFormatCNPJ(false); the cancellation event calls it with true.
                    l_xmlWriter.WriteElementString(movimento.Filial.getTagCpfCnpjXML(), movimento.Filial.getFormatCNPJ(false));
                    if (movimento.Filial.getFormatInscricaoMunicipal().isNotEmpty())
                        l_xmlWriter.WriteElementString("IM", movimento.Filial.getFormatInscricaoMunicipal());

                    l_xmlWriter.WriteStartElement("regTrib");// regTrib
                    l_xmlWriter.WriteElementString("opSimpNac", movimento.Filial.getOpSimpNac());
                    // regApTribSN is written only for positive values, while regEspTrib is always
                    // written, even when it is 0.
                    if (movimento.Filial.RegApTribSN.isGreaterThanZero())
                        l_xmlWriter.WriteElementString("regApTribSN", movimento.Filial.RegApTribSN.ToString());
                    l_xmlWriter.WriteElementString("regEspTrib", movimento.Filial.RegEspTrib.ToString());
                    l_xmlWriter.WriteEndElement();// fim regTrib
                    l_xmlWriter.WriteEndElement(); //FIM prest

                    // The taker block is written only when the movement has a client identifier;
                    // otherwise the DPS carries no toma at all.
                    if (movimento.Cli_For__Ide.isNotEmpty())
                    {
                        l_xmlWriter.WriteStartElement("toma");// toma
                        // Both branches write the same formatted document value and differ only in
                        // the tag name chosen by isPessoaJuridica.
                        if (movimento.Cli_For.isPessoaJuridica()) l_xmlWriter.WriteElementString("CNPJ", movimento.Cli_For.getFormatCNPJ);
                        else l_xmlWriter.WriteElementString("CPF", movimento.Cli_For.getFormatCNPJ);

                        if (movimento.Cli_For.getFormatInscricaoMunicipal().isNotEmpty())
                            l_xmlWriter.WriteElementString("IM", movimento.Cli_For.getFormatInscricaoMunicipal());

                        l_xmlWriter.WriteElementString("xNome", movimento.Cli_For.Nome);

                        // endNac is closed before the street fields, so xLgr, nro, xCpl and
                        // xBairro are siblings of endNac inside end.
                        l_xmlWriter.WriteStartElement("end");// inicio endereco
                        l_xmlWriter.WriteStartElement("endNac");// endnac
                        l_xmlWriter.WriteElementString("cMun", movimento.Cli_For.Cidades.Cod_Cidade.ToString());
                        l_xmlWriter.WriteElementString("CEP", movimento.Cli_For.getFormatCEP);
                        l_xmlWriter.WriteEndElement(); // fim endnac
                        l_xmlWriter.WriteElementString("xLgr", movimento.Cli_For.Endereco);
                        l_xmlWriter.WriteElementString("nro", movimento.Cli_For.Numero);
                        if (movimento.Cli_For.Complemento.isNotEmpty())
                            l_xmlWriter.WriteElementString("xCpl", movimento.Cli_For.Complemento);
                        l_xmlWriter.WriteElementString("xBairro", movimento.Cli_For.Bairro);

                        l_xmlWriter.WriteEndElement();// fim endereco
                        l_xmlWriter.WriteEndElement();// FIM toma
                    }

                    l_xmlWriter.WriteStartElement("serv");// serv => inicio
                    l_xmlWriter.WriteStartElement("locPrest");// locPrest
                    l_xmlWriter.WriteElementString("cLocPrestacao", movimento.Filial.Cidades.Cod_Cidade.ToString());
                    l_xmlWriter.WriteEndElement();// fim locPrest

                    l_xmlWriter.WriteStartElement("cServ");// serv => cServ
                    l_xmlWriter.WriteElementString("cTribNac", dadosServico.Produto.CodigoServico);
                    if (dadosServico.Produto.IssCodTributacao.isNotEmpty())
                        l_xmlWriter.WriteElementString("cTribMun", dadosServico.Produto.IssCodTributacao);

                    // Special characters are removed before cutting to 2000 characters, so the
                    // limit applies to the text as it is actually written.
                    l_xmlWriter.WriteElementString("xDescServ", movimento.getDescricaoServicos().toNFeRemoveEspeciais().left(2000));
                    if (dadosServico.Produto.CodigoNbs.isNotEmpty())
                        l_xmlWriter.WriteElementString("cNBS", dadosServico.Produto.CodigoNbs);

                    l_xmlWriter.WriteEndElement();// fim cserv

                    // The check runs on the cleaned text, so an observation made only of removed
                    // characters produces no infoCompl group.
                    if (movimento.Observacao.toNFeRemoveEspeciais().isNotEmpty())
                    {
                        l_xmlWriter.WriteStartElement("infoCompl");
                        l_xmlWriter.WriteElementString("xInfComp", movimento.Observacao.toNFeRemoveEspeciais().left(2000));
                        l_xmlWriter.WriteEndElement();
                    }


                    l_xmlWriter.WriteEndElement();// serv => fim


                    l_xmlWriter.WriteStartElement("valores");// valores
                    l_xmlWriter.WriteStartElement("vServPrest");// vServPrest
                    // The service value is the movement's Total_Final, while the unconditional
                    // discount below comes from the first service line only.
                    l_xmlWriter.WriteElementString("vServ", movimento.Total_Final.toNFeDecimal());
                    l_xmlWriter.WriteEndElement();// fim vServPrest

                    if (dadosServico.Desc_Valor.isGreaterThanZero())
                    {
                        l_xmlWriter.WriteStartElement("vDescCondIncond");
                        l_xmlWriter.WriteElementString("vDescIncond", dadosServico.Desc_Valor.toNFeDecimal());
                        l_xmlWriter.WriteEndElement();
                    }


                    l_xmlWriter.WriteStartElement("trib"); //trib => inicio
                    l_xmlWriter.WriteStartElement("tribMun");//tribMun => inicio
                    l_xmlWriter.WriteElementString("tribISSQN", dadosServico.TribIssqn.ToString());
                    // tpImunidade is written only when TribIssqn is TributadoIsenta and a positive
                    // immunity type is set.
                    if (dadosServico.TribIssqn.Equals(DfeEnumerators.TipoIssqnMunicipalEnumerator.TributadoIsenta.toInt()) &&
                        dadosServico.TpImunidade.isGreaterThanZero())
                        l_xmlWriter.WriteElementString("tpImunidade", dadosServico.TpImunidade.ToString());

                    // exigSusp needs TribIssqn equal to ExigibilidadeSuspensa and a positive
                    // tpSusp; nProcesso is then written even if IssProcessoSuspensao is empty.
                    if (dadosServico.TribIssqn.Equals(DfeEnumerators.TipoIssqnMunicipalEnumerator.ExigibilidadeSuspensa.toInt()) &&
                        dadosServico.tpSusp.isGreaterThanZero())
                    {
                        l_xmlWriter.WriteStartElement("exigSusp");
                        l_xmlWriter.WriteElementString("tpSusp", dadosServico.tpSusp.ToString());
                        l_xmlWriter.WriteElementString("nProcesso", dadosServico.IssProcessoSuspensao);
                        l_xmlWriter.WriteEndElement();
                    }

                    if (dadosServico.nBM.isNotEmpty())
                    {
                        l_xmlWriter.WriteStartElement("BM");
                        l_xmlWriter.WriteElementString("nBM", dadosServico.nBM);
                        // Both reduction fields depend on pRedBCBM being positive, and vRedBCBM
                        // also needs its own positive value. For example, pRedBCBM 0 with vRedBCBM
                        // 50 writes only nBM.
                        if (dadosServico.pRedBCBM.isGreaterThanZero())
                        {
                            if (dadosServico.vRedBCBM.isGreaterThanZero())
                                l_xmlWriter.WriteElementString("vRedBCBM", dadosServico.vRedBCBM.toNFeDecimal());
                            if (dadosServico.pRedBCBM.isGreaterThanZero())
                                l_xmlWriter.WriteElementString("pRedBCBM", dadosServico.pRedBCBM.toNFeDecimal());
                        }
                        l_xmlWriter.WriteEndElement();
                    }

                    // tpRetISSQN is always written; pAliq only when the ISS rate is above zero.
                    l_xmlWriter.WriteElementString("tpRetISSQN", dadosServico.TpRetIssqn.ToString());
                    if (dadosServico.IssPerc.isGreaterThanZero())
                        l_xmlWriter.WriteElementString("pAliq", dadosServico.IssPerc.toNFeDecimal());
                    l_xmlWriter.WriteEndElement();//tribMun => FIM

                    // Federal taxes are written for individuals and for companies that are not
                    // MEI, so only MEI companies skip tribFed.
                    if (!movimento.Filial.isPessoaJuridica() || movimento.Filial.isNotMei())
                    {
                        l_xmlWriter.WriteStartElement("tribFed");//tribFed => inicio
                        // The group is keyed on PIS_CST, and the same code is written as the
                        // shared PIS/COFINS CST. The base written is Base_COFINS.
                        if (dadosServico.PIS_CST.isNotEmpty())
                        {
                            l_xmlWriter.WriteStartElement("piscofins");
                            l_xmlWriter.WriteElementString("CST", dadosServico.PIS_CST);
                            l_xmlWriter.WriteElementString("vBCPisCofins", dadosServico.Base_COFINS.toNFeDecimal());
                            l_xmlWriter.WriteElementString("pAliqPis", dadosServico.PIS_Perc.toNFeDecimal());
                            l_xmlWriter.WriteElementString("pAliqCofins", dadosServico.COFINS_Perc.toNFeDecimal());
                            l_xmlWriter.WriteElementString("vPis", dadosServico.Valor_PIS.toNFeDecimal());
                            l_xmlWriter.WriteElementString("vCofins", dadosServico.Valor_COFINS.toNFeDecimal());
                            // Whether tpRetPisCofins appears depends on the COFINS CST (see
                            // showTpRetPisCofins), not on PIS_CST.
                            if (showTpRetPisCofins(dadosServico))
                                l_xmlWriter.WriteElementString("tpRetPisCofins", getTpRetPisCofins(dadosServico).ToString());
                            l_xmlWriter.WriteEndElement();
                        }

                        // Each retained amount is computed by its own getter on the service line
                        // and written only when the matching percentage is positive.
                        if (dadosServico.IssCppPerc.isGreaterThanZero())
                            l_xmlWriter.WriteElementString("vRetCP", dadosServico.getCppRetidoValor().toNFeDecimal());

                        if (dadosServico.IssIrPerc.isGreaterThanZero())
                            l_xmlWriter.WriteElementString("vRetIRRF", dadosServico.getIrRetidoValor().toNFeDecimal());

                        if (dadosServico.IssCsllPerc.isGreaterThanZero())
                            l_xmlWriter.WriteElementString("vRetCSLL", dadosServico.getCsllRetidoValor().toNFeDecimal());

                        l_xmlWriter.WriteEndElement();//tribFed => FIM
                    }


                    // When the group is written, exactly one child follows, by precedence. For a
                    // Simples non-MEI branch, pTotTribSN wins even if approximate tax values
                    // exist. For a non-Simples non-MEI branch, vTotTrib is written when any
                    // approximation is positive. For MEI, indTotTrib is written. A non-Simples
                    // non-MEI branch with all approximations at zero gets no totTrib.
                    if (includeTagtotTrib(movimento, dadosServico))
                    {
                        l_xmlWriter.WriteStartElement("totTrib");//totTrib => inicio

                        if (includeTagpTotTribSN(movimento, dadosServico))
                            l_xmlWriter.WriteElementString("pTotTribSN", dadosServico.IssPerc.toNFeDecimal());
                        else if (includeTagvTotTrib(movimento))
                        {
                            l_xmlWriter.WriteStartElement("vTotTrib");
                            l_xmlWriter.WriteElementString("vTotTribFed", movimento.Valor_Aprox_Trib.toNFeDecimal());
                            l_xmlWriter.WriteElementString("vTotTribEst", movimento.ValorAproximadoTributosEstadual.toNFeDecimal());
                            l_xmlWriter.WriteElementString("vTotTribMun", movimento.ValorAproximadoTributosMunicipal.toNFeDecimal());
                            l_xmlWriter.WriteEndElement();
                        }
                        else if (includeTagindTotTrib(movimento))
                            l_xmlWriter.WriteElementString("indTotTrib", "0");

                        l_xmlWriter.WriteEndElement();//totTrib => FIM

                    }

                    l_xmlWriter.WriteEndElement();// FIM trib

                    // The outer valores is closed here, so the valores/trib pair opened inside
                    // IBSCBS below is a separate group.
                    l_xmlWriter.WriteEndElement(); // FIM VALORES

                    // IBS/CBS data is added only for non-MEI branches whose service line has both
                    // a classification code and an operation indicator.
                    if (movimento.Filial.isNotMei() && dadosServico.cClassTribIbsCbs.isNotEmpty() && dadosServico.cIndOpIss.isNotEmpty())
                    {
                        //NT = 2025.002 - RTC
                        l_xmlWriter.WriteStartElement("IBSCBS");//UNICO DO "IF"
                        // finNFSe and indDest are always written as "0"; only cIndOp, CST,
                        // cClassTrib and an optional cCredPres come from the service line.
                        l_xmlWriter.WriteElementString("finNFSe", "0");//valor de momento fixo

                        l_xmlWriter.WriteElementString("cIndOp", dadosServico.cIndOpIss);
                        l_xmlWriter.WriteElementString("indDest", "0");

                        l_xmlWriter.WriteStartElement("valores");//inicio valores
                        l_xmlWriter.WriteStartElement("trib");//inicio trib
                        l_xmlWriter.WriteStartElement("gIBSCBS");//inicio gIBSCBS

                        l_xmlWriter.WriteElementString("CST", dadosServico.CstIbsCbs);
                        l_xmlWriter.WriteElementString("cClassTrib", dadosServico.cClassTribIbsCbs);

                        if (dadosServico.cCredPres.isNotEmpty())
                            l_xmlWriter.WriteElementString("cCredPres", dadosServico.cCredPres);

                        l_xmlWriter.WriteEndElement();//FIM gIBSCBS
                        l_xmlWriter.WriteEndElement();//FIM trib
                        l_xmlWriter.WriteEndElement();//FIM valores

                        l_xmlWriter.WriteEndElement();//FIM IBSCBS
                    }

                    l_xmlWriter.WriteEndElement();//FIM INFDPS
                    l_xmlWriter.WriteEndElement();//FIM DPS
                }
                // The string is read after the inner using has disposed the XmlWriter, which
                // flushes the closing tags into sw; reading it inside that block could return
                // incomplete XML.
                return sw.ToString();
            }
        }

        /// <summary>
        /// True only for branches under Simples Nacional that are not MEI; this takes precedence
        /// over the other totTrib options.
        /// </summary>
        private static bool includeTagpTotTribSN(Entity.Movimento movimento, Movimento_Produto servico)
        {
            return movimento.Filial.isRegimeSimples() && movimento.Filial.isNotMei();
        }

        /// <summary>
        /// True unless the COFINS CST is "00", "08" or "09"; a null CST is not in the array, so it
        /// also returns true.
        /// </summary>
        private static bool showTpRetPisCofins(Movimento_Produto servico)
        {
            return !new[] { "00", "08", "09" }.Contains(servico.COFINS_CST);
        }

        /// <summary>
        /// Maps the ISS-side PIS and COFINS retention rates to a retention type. If both are zero,
        /// it returns PisCofinsRetidoSemCodigo. If both are positive, it returns
        /// PisCofinsRetidoComCodigo. If only COFINS is positive, it returns
        /// ApenasCofinsRetidoComCodigo. Any other case falls to the last branch; for example,
        /// IssPisPerc 0.65 with IssCofinsPerc 0 returns ApenasCofinsRetidoSemCodigo.
        /// </summary>
        private static int getTpRetPisCofins(Movimento_Produto servico)
        {
            if (servico.IssCofinsPerc.isZero() && servico.IssPisPerc.isZero())
                return DfeEnumerators.TipoRetencaoPisCofinsEnumerator.PisCofinsRetidoSemCodigo.toInt();
            else if (servico.IssCofinsPerc.isGreaterThanZero() && servico.IssPisPerc.isGreaterThanZero())
                return DfeEnumerators.TipoRetencaoPisCofinsEnumerator.PisCofinsRetidoComCodigo.toInt();
            else if (servico.IssCofinsPerc.isGreaterThanZero())
                return DfeEnumerators.TipoRetencaoPisCofinsEnumerator.ApenasCofinsRetidoComCodigo.toInt();
            else
                return DfeEnumerators.TipoRetencaoPisCofinsEnumerator.ApenasCofinsRetidoSemCodigo.toInt();
        }

        /// <summary>
        /// True only when TribIssqn is neither TributadoIsenta nor ImuneDeIss and the product's
        /// municipal tax code is not "990101".
        /// </summary>
        private static bool includeLocIncid(Movimento_Produto servico)
        {
            return !servico.TribIssqn.Equals(DfeEnumerators.TipoIssqnMunicipalEnumerator.TributadoIsenta.toInt()) &&
                   !servico.TribIssqn.Equals(DfeEnumerators.TipoIssqnMunicipalEnumerator.ImuneDeIss.toInt()) &&
                   !servico.Produto.IssCodTributacao.Equals("990101");
        }

        /// <summary>
        /// Builds the cancellation event for an already authorized note, identified by its stored
        /// access key. The Id attribute is "PRE" + key + "101101", and the same event code names
        /// the e101101 element.
        /// </summary>
        public static string getXmlCancelamento(Entity.Movimento movimento, int codigoMotivo, string motivoCancelamento)
        {
            Entity.Filial filial = movimento.Filial;
            var settings = new XmlWriterSettings() { Indent = true, Encoding = System.Text.Encoding.UTF8, OmitXmlDeclaration = false };
            using (Utf8StringWriter sw = new Utf8StringWriter())
            {
                using (XmlWriter l_xmlWriter = XmlWriter.Create(sw, settings))
                {
                    l_xmlWriter.WriteStartElement("pedRegEvento", "http://www.sped.fazenda.gov.br/nfse");//INICIO PEDREGEVENTO
                    l_xmlWriter.WriteAttributeString("versao", "1.00");
                    l_xmlWriter.WriteStartElement("infPedReg"); //INICIO infpedreg
                    l_xmlWriter.WriteAttributeString("Id", "PRE" + movimento.Dados_NFe.Chave_Acesso + "101101");
                    l_xmlWriter.WriteElementString("tpAmb", movimento.Dados_NFe.Tipo_Ambiente.ToString());
                    l_xmlWriter.WriteElementString("verAplic", Login.get.AppVersion);
                    // The event time is the note's emission date, formatted with a fixed -3 where
                    // the DPS passes the branch's Fuso_Horario.
                    l_xmlWriter.WriteElementString("dhEvento", movimento.Dados_NFe.Data_Emissao.toNFeDateTime(-3));

                    // The author tag follows isPessoaJuridica, and the value uses
                    // getFormatCNPJ(true), unlike the false used for the DPS issuer.
                    if (filial.isPessoaJuridica())
                        l_xmlWriter.WriteElementString("CNPJAutor", filial.getFormatCNPJ(true));
                    else
                        l_xmlWriter.WriteElementString("CPFAutor", filial.getFormatCNPJ(true));

                    l_xmlWriter.WriteElementString("chNFSe", movimento.Dados_NFe.Chave_Acesso);

                    l_xmlWriter.WriteStartElement("e101101");
                    l_xmlWriter.WriteElementString("xDesc", "Cancelamento de NFS-e");
                    l_xmlWriter.WriteElementString("cMotivo", codigoMotivo.ToString());
                    // The reason text is cleaned of special characters but not truncated, and
                    // codigoMotivo is written without any range check.
                    l_xmlWriter.WriteElementString("xMotivo", motivoCancelamento.toNFeRemoveEspeciais());
                    l_xmlWriter.WriteEndElement();

                    l_xmlWriter.WriteEndElement(); //FIM infpedreg
                    l_xmlWriter.WriteEndElement();//FIM PEDREGEVENTO
                }

                return sw.ToString();
            }
        }

        /// <summary>
        /// True for non-MEI branches where at least one of the federal, state or municipal
        /// approximations is above zero.
        /// </summary>
        private static bool includeTagvTotTrib(Entity.Movimento movimento)
        {
            return movimento.Filial.isNotMei() && (movimento.Valor_Aprox_Trib.isGreaterThanZero() || movimento.ValorAproximadoTributosEstadual.isGreaterThanZero() ||
                movimento.ValorAproximadoTributosMunicipal.isGreaterThanZero());
        }

        /// <summary>
        /// MEI branches always qualify, regardless of tax values, and are the only case that writes
        /// indTotTrib.
        /// </summary>
        private static bool includeTagindTotTrib(Entity.Movimento movimento)
        {
            return movimento.Filial.isMei();
        }

        /// <summary>
        /// Union of the three child predicates, so totTrib is opened only when one of its children
        /// will be written and is never left empty.
        /// </summary>
        private static bool includeTagtotTrib(Entity.Movimento movimento, Movimento_Produto servico)
        {
            return includeTagvTotTrib(movimento) || includeTagindTotTrib(movimento) || includeTagpTotTribSN(movimento, servico);
        }
    }
}
