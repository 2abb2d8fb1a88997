/*
 * Builds the road-mode MDF-e XML for a Movimento, sends it to the state web service for
 * authorization and copies the reply into the movement's Dados_NFe. getXMLAutorizacao writes the
 * infMDFe tree, embeds the modal fragment from getXMLModal as raw text and adds the QR code URL
 * from getQrCodeUrlMdfe. MDFeEnviarAutorizacaoSincrona does not call the builder. It posts the XML
 * already held in Dados_NFe.XML_Documento together with its Lote, so both must be filled first. On
 * acceptance it stores the protocol, wrapped by getXMLAutorizacaoFormat. Several values, and the
 * sending certificate, come from the logged-in branch in Login.get rather than from the movement.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Xml;
using Util.CustomClasses;
using Util.Extensions;
using Entity;
using Newtonsoft.Json;
using Entity.Models.View.MdfeViewModels;
using BLL.NFe.SOAP;

namespace BLL.NFe.XML.MDFe
{
    /// <summary>
    /// A set of static methods that keeps no state between calls, so each call reads the movement,
    /// the branch and the session data again.
    /// </summary>
    public class MdfeAutorizacaoBLL
    {
        /// <summary>
        /// Returns the MDFe element as a string with no XML declaration, since WriteStartDocument
        /// is never called, and with no signature element. The writer emits elements in the order
        /// of the calls, so moving a block changes the element order in the document.
        /// </summary>
        public static string getXMLAutorizacao(Movimento o)
        {
            try
            {
                using (TextWriter sw = new Utf8StringWriter())
                {
                    using (XmlTextWriter xw = new XmlTextWriter(sw))
                    {
                        xw.WriteStartElement("MDFe");
                        // Every child inherits the default namespace set here. This includes the
                        // raw modal fragment, which is written without an xmlns of its own and so
                        // also falls in this namespace.
                        xw.WriteAttributeString("xmlns", "http://www.portalfiscal.inf.br/mdfe");
                        xw.WriteStartElement("infMDFe");
                        // Id is "MDFe" followed by the full access key. cDV and the QR URL reuse
                        // the same Chave_Acesso, so all three change together.
                        xw.WriteAttributeString("Id", "MDFe" + o.Dados_NFe.Chave_Acesso);
                        xw.WriteAttributeString("versao", "3.00");

                        //Grupo de Identificação do MDF-e (tag: ide)
                        xw.WriteStartElement("ide");
                        // cUF comes from the movement's branch city. tpEmit, tpTransp and the time
                        // zone come from the logged-in branch in Login.get, so if the two branches
                        // differ the header mixes values from both.
                        xw.WriteElementString("cUF", o.Filial.Cidades.Cod_UF.ToString());
                        xw.WriteElementString("tpAmb", o.Dados_NFe.Tipo_Ambiente.ToString());
                        xw.WriteElementString("tpEmit", Login.get.Filial.TipoEmitente.ToString());
                        // tpTransp is written only for transporter types 1 and 3. Any other value,
                        // including 0, leaves the element out.
                        if (Login.get.Filial.TipoTransportador.Equals(1) || Login.get.Filial.TipoTransportador.Equals(3))
                            xw.WriteElementString("tpTransp", Login.get.Filial.TipoTransportador.ToString());
                        xw.WriteElementString("mod", o.Dados_NFe.Modelo.ToString());
                        xw.WriteElementString("serie", o.Dados_NFe.Serie.ToString());
                        xw.WriteElementString("nMDF", o.Dados_NFe.Numero_Nota.ToString());
                        // cMDF joins getCodigo_SistemaNF with the branch Codigo padded to two
                        // digits. For example, Codigo 7 appends "07", while a Codigo of 100 or
                        // more appends three digits.
                        xw.WriteElementString("cMDF", o.Filial.getCodigo_SistemaNF + o.Filial.Codigo.ToString("00"));
                        // cDV is the last character of the access key. An empty key makes
                        // Substring throw ArgumentOutOfRangeException.
                        xw.WriteElementString("cDV", o.Dados_NFe.Chave_Acesso.Substring(o.Dados_NFe.Chave_Acesso.Length - 1, 1));
                        xw.WriteElementString("modal", o.Veiculo.Modalidade.ToString());

                        // dhEmi is formatted by toNFeDateTime with the logged-in branch's
                        // Fuso_Horario, not the time zone of the movement's branch.
                        xw.WriteElementString("dhEmi", o.Dados_NFe.Data_Emissao.toNFeDateTime(Login.get.Filial.Fuso_Horario));
                        xw.WriteElementString("tpEmis", o.Dados_NFe.Tipo_Emissao.ToString());
                        xw.WriteElementString("procEmi", "0");
                        xw.WriteElementString("verProc", "1.0");
                        xw.WriteElementString("UFIni", o.UFIniMDFe);
                        xw.WriteElementString("UFFim", o.UFFimMDFe);

                        // Writes one infMunCarrega per loading entry, in collection order. An
                        // empty collection writes none.
                        foreach (var carre in o.MDFeOnlyAtivosCarregamentos)
                        {
                            xw.WriteStartElement("infMunCarrega");
                            xw.WriteElementString("cMunCarrega", carre.CidadeCarregamento.Cod_Cidade.ToString());
                            xw.WriteElementString("xMunCarrega", carre.CidadeCarregamento.Cidade);
                            xw.WriteEndElement();
                        }

                        // Writes one infPercurso per route entry, each holding only the UF
                        // returned by getUFPercurso.
                        foreach (MovimentoMDFe item in o.MDFeOnlyAtivosPercursos)
                        {
                            xw.WriteStartElement("infPercurso");
                            xw.WriteElementString("UFPer", item.getUFPercurso.ToString());
                            xw.WriteEndElement();
                        }
                        xw.WriteEndElement();

                        //Grupo de Identificação do Emitente do MDF-e (tag: emit)
                        xw.WriteStartElement("emit");
                        // The tag name itself comes from getTagCpfCnpjXML, so this one call can
                        // write either a CPF or a CNPJ element. getFormatCNPJ(false) supplies its
                        // value.
                        xw.WriteElementString(o.Filial.getTagCpfCnpjXML(), o.Filial.getFormatCNPJ(false));
                        xw.WriteElementString("IE", o.Filial.getFormatInscricaoEstadual());
                        xw.WriteElementString("xNome", o.Filial.Razao.toNFeRemoveEspeciais());
                        xw.WriteElementString("xFant", o.Filial.Nome.toNFeRemoveEspeciais());
                        xw.WriteStartElement("enderEmit");
                        xw.WriteElementString("xLgr", o.Filial.Endereco.toNFeRemoveEspeciais());
                        xw.WriteElementString("nro", o.Filial.Num.toNFeRemoveEspeciais());
                        // xCpl is skipped when the complement is null or empty. The other address
                        // fields are written even when they are empty.
                        if (!string.IsNullOrEmpty(o.Filial.Comp))
                            xw.WriteElementString("xCpl", o.Filial.Comp.toNFeRemoveEspeciais());
                        xw.WriteElementString("xBairro", o.Filial.Bairro.toNFeRemoveEspeciais());
                        xw.WriteElementString("cMun", o.Filial.Cidades.Cod_Cidade.ToString());
                        xw.WriteElementString("xMun", o.Filial.Cidade.toNFeRemoveEspeciais());
                        xw.WriteElementString("CEP", o.Filial.getFormatCEP());
                        xw.WriteElementString("UF", o.Filial.UF);
                        // getFormatTelefone is called twice, once to test and once to write. fone
                        // is left out when it returns null or empty.
                        if (!string.IsNullOrEmpty(o.Filial.getFormatTelefone()))
                            xw.WriteElementString("fone", o.Filial.getFormatTelefone());
                        xw.WriteEndElement();
                        xw.WriteEndElement();

                        xw.WriteStartElement("infModal");
                        xw.WriteAttributeString("versaoModal", "3.00");
                        // WriteRaw inserts the fragment text without escaping or checking it, so
                        // getXMLModal has to return well-formed XML with no declaration.
                        xw.WriteRaw(getXMLModal(o));
                        xw.WriteEndElement();

                        // infDoc holds one infMunDescarga per unloading entry, each followed by
                        // the notes assigned to that city.
                        xw.WriteStartElement("infDoc");
                        foreach (var descar in o.MDFeOnlyAtivosDescarregamentos)
                        {
                            xw.WriteStartElement("infMunDescarga");
                            xw.WriteElementString("cMunDescarga", descar.CidadeDescarregamento.Cod_Cidade.ToString());
                            xw.WriteElementString("xMunDescarga", descar.CidadeDescarregamento.Cidade);

                            // Notes are matched on both UF and city name, using IgnoreCase and
                            // IgnoreNonSpace under the current culture, so "São Paulo" matches
                            // "SAO PAULO". A note that matches several unloading entries is listed
                            // under each of them, and a note that matches none is not listed.
                            foreach (MovimentoMDFe item in o.MDFeOnlyAtivosNotas.Where(i =>
                                string.Compare(i.UFDescarregamento, descar.UFDescarregamento, System.Globalization.CultureInfo.CurrentCulture, System.Globalization.CompareOptions.IgnoreCase | System.Globalization.CompareOptions.IgnoreNonSpace) == 0
                                     && string.Compare(i.CidadeNomeDescarregamento, descar.CidadeNomeDescarregamento, System.Globalization.CultureInfo.CurrentCulture, System.Globalization.CompareOptions.IgnoreCase | System.Globalization.CompareOptions.IgnoreNonSpace) == 0))
                            {
                                xw.WriteStartElement("infNFe");
                                xw.WriteStartElement("chNFe");
                                // Notes of type NOTA_FISCAL_MOVIMENTO_RELACIONADO take their key
                                // from the related movement's NFe__Chave_Acesso. All other types
                                // use the ChaveNFe stored on the row.
                                if (item.Tipo.Equals(EnumExtension.toInt(MovimentoMDFe.TIPO.NOTA_FISCAL_MOVIMENTO_RELACIONADO)))
                                    xw.WriteString(item.MovimentoRelacionado.NFe__Chave_Acesso);
                                else
                                    xw.WriteString(item.ChaveNFe);
                                xw.WriteEndElement();
                                xw.WriteEndElement();
                            }

                            xw.WriteEndElement();
                        }
                        xw.WriteEndElement();

                        xw.WriteStartElement("tot");
                        // qCTe and qMDFe are fixed at "0". qNFe comes from QuantNotasMDFe, not
                        // from a count of the infNFe elements written above.
                        xw.WriteElementString("qCTe", "0");
                        xw.WriteElementString("qNFe", o.QuantNotasMDFe.ToString());
                        xw.WriteElementString("qMDFe", "0");
                        xw.WriteElementString("vCarga", o.getTotalValorCargaMDFe.toNFeDecimal());
                        // cUnid is the unit code padded to two digits, so 1 becomes "01". qCarga
                        // is written with four decimals, and vCarga uses toNFeDecimal's default.
                        xw.WriteElementString("cUnid", o.CodUnidMedidaCargaMDFe.ToString("00"));
                        xw.WriteElementString("qCarga", o.getTotalPesoCargaMDFe.toNFeDecimal(4));

                        xw.WriteEndElement();

                        // The accountant's CNPJ and CPF are tested separately after punctuation is
                        // removed. Either autXML group, both, or neither can appear.
                        if (!string.IsNullOrEmpty(o.Filial.CNPJ_Contador.removeCaracteresEspeciais()))
                        {
                            xw.WriteStartElement("autXML");
                            xw.WriteElementString("CNPJ", o.Filial.CNPJ_Contador.removeCaracteresEspeciais());
                            xw.WriteEndElement();
                        }

                        if (!string.IsNullOrEmpty(o.Filial.CPF_Contador.removeCaracteresEspeciais()))
                        {
                            xw.WriteStartElement("autXML");
                            xw.WriteElementString("CPF", o.Filial.CPF_Contador.removeCaracteresEspeciais());
                            xw.WriteEndElement();
                        }

                        // infAdic is written only when the complementary text is still non-empty
                        // after toNFeRemoveEspeciais has run.
                        if (o.Informacoes_Complementares.toNFeRemoveEspeciais().isNotEmpty())
                        {
                            xw.WriteStartElement("infAdic");
                            xw.WriteElementString("infCpl", o.Informacoes_Complementares.toNFeRemoveEspeciais());
                            xw.WriteEndElement();
                        }

                        // infRespTec appears only when isResponsavelTecnico is set. CNPJ,
                        // xContato, email and fone are then always written. email is the one value
                        // passed without toNFeRemoveEspeciais.
                        if (o.Filial.isResponsavelTecnico)
                        {
                            xw.WriteStartElement("infRespTec");
                            xw.WriteStartElement("CNPJ");
                            xw.WriteString(o.Filial.ResponsavelCnpj.toNFeRemoveEspeciais());
                            xw.WriteEndElement();
                            xw.WriteStartElement("xContato");
                            xw.WriteString(o.Filial.ResponsavelNome.toNFeRemoveEspeciais());
                            xw.WriteEndElement();
                            xw.WriteStartElement("email");
                            xw.WriteString(o.Filial.ResponsavelEmail);
                            xw.WriteEndElement();
                            xw.WriteStartElement("fone");
                            // Spaces are removed from the phone after toNFeRemoveEspeciais has
                            // run.
                            xw.WriteString(o.Filial.ResponsavelFone.toNFeRemoveEspeciais().Replace(" ", string.Empty));
                            xw.WriteEndElement();
                            // idCSRT is left out when the id is 0. Otherwise it is padded to two
                            // digits, so 1 becomes "01" and 12 stays "12".
                            if (!o.Filial.ResponsavelIdCsrt.Equals(0))
                            {
                                xw.WriteStartElement("idCSRT");
                                xw.WriteString(o.Filial.ResponsavelIdCsrt.ToString().PadLeft(2, '0'));
                                xw.WriteEndElement();
                            }
                            // hashCSRT is derived by NfBLL.createHashCsrt from the access key and
                            // the stored CSRT, so it changes whenever either of them changes. It
                            // is left out when no CSRT is stored.
                            if (!string.IsNullOrEmpty(o.Filial.ResponsavelCsrt))
                            {
                                xw.WriteStartElement("hashCSRT");
                                xw.WriteString(NfBLL.createHashCsrt(o.Dados_NFe.Chave_Acesso, o.Filial.ResponsavelCsrt));
                                xw.WriteEndElement();
                            }
                            xw.WriteEndElement();
                        }

                        // Closes infMDFe. infMDFeSupl is written as a sibling of infMDFe inside
                        // MDFe, not as a child of it.
                        xw.WriteEndElement();

                        xw.WriteStartElement("infMDFeSupl");
                        xw.WriteStartElement("qrCodMDFe");
                        // The URL goes into a raw CDATA section so that the "&" between query
                        // parameters is not escaped to "&amp;".
                        xw.WriteRaw("<![CDATA[" + getQrCodeUrlMdfe(o) + "]]>");
                        xw.WriteEndElement();
                        xw.WriteEndElement();

                        xw.WriteEndElement();
                    }
                    // sw.ToString() runs after the XmlTextWriter has been disposed, which flushes
                    // its buffered output. A StringWriter still returns its text after being
                    // closed.
                    return sw.ToString();
                }
            }
            catch
            {
                // Rethrows the exception unchanged, keeping the original stack trace.
                throw;
            }
        }

        /// <summary>
        /// Builds the rodo fragment that getXMLAutorizacao embeds raw under infModal. The fragment
        /// declares no namespace. Inside infANTT, four optional blocks (CIOT, toll voucher,
        /// contractor, freight payment) are each driven by MovMDFe rows of one type whose infANTT
        /// field holds a JSON list. The tractor and trailer vehicles follow after infANTT closes.
        /// </summary>
        private static string getXMLModal(Movimento o)
        {
            try
            {
                using (TextWriter sw = new Utf8StringWriter())
                {
                    using (XmlTextWriter xw = new XmlTextWriter(sw))
                    {
                        xw.WriteStartElement("rodo");

                        xw.WriteStartElement("infANTT");
                        // RNTRC is left-padded with zeros to eight characters, so "1234567"
                        // becomes "01234567". Longer values are not cut, and a null RNTC throws
                        // NullReferenceException.
                        xw.WriteElementString("RNTRC", o.Veiculo.RNTC.PadLeft(8, '0'));
                        // The block runs when any CIOT row has a non-empty infANTT. The JSON list
                        // itself is read from the first CIOT row in MovMDFe order.
                        if (o.MovMDFe.Where(i => i.Tipo.Equals(MovimentoMDFe.TIPO.NOTA_FISCAL_CIOT.toInt())).Any(i => i.infANTT.isNotEmpty()))
                        {
                            var infAnt = JsonConvert.DeserializeObject<List<CiotViewModel>>(o.MovMDFe.Where(i => i.Tipo.Equals(MovimentoMDFe.TIPO.NOTA_FISCAL_CIOT.toInt())).FirstOrDefault().infANTT);
                            foreach (var item in infAnt)
                            {
                                xw.WriteStartElement("infCIOT");
                                xw.WriteStartElement("CIOT");
                                xw.WriteString(item.Ciot.ToString());
                                xw.WriteEndElement();

                                // The length is tested on the raw text, before punctuation is
                                // removed. A 14-character value, such as a punctuated CPF like
                                // 123.456.789-01, is written as CPF, and an 18-character value as
                                // CNPJ. Any other length writes neither element.
                                if (item.CnpjCpfCiot.Length.Equals(14))
                                {
                                    xw.WriteStartElement("CPF");
                                    xw.WriteString(item.CnpjCpfCiot.removeCaracteresEspeciais());
                                    xw.WriteEndElement();
                                }
                                else if (item.CnpjCpfCiot.Length.Equals(18))
                                {
                                    xw.WriteStartElement("CNPJ");
                                    xw.WriteString(item.CnpjCpfCiot.removeCaracteresEspeciais());
                                    xw.WriteEndElement();
                                }
                                xw.WriteEndElement();
                            }
                        }

                        // valePed holds one disp per JSON entry, followed by a single
                        // categCombVeic taken from the first entry only.
                        if (o.MovMDFe.Where(i => i.Tipo.Equals(MovimentoMDFe.TIPO.NOTA_FISCAL_VALE_PEDAGIO.toInt())).Any(i => i.infANTT.isNotEmpty()))
                        {
                            xw.WriteStartElement("valePed");
                            var infAnt = JsonConvert.DeserializeObject<List<ValePedagioViewModel>>(o.MovMDFe.Where(i => i.Tipo.Equals(MovimentoMDFe.TIPO.NOTA_FISCAL_VALE_PEDAGIO.toInt())).FirstOrDefault().infANTT);

                            foreach (var item in infAnt)
                            {
                                xw.WriteStartElement("disp");
                                xw.WriteStartElement("CNPJForn");
                                xw.WriteString(item.CnpjFornecedor.removeCaracteresEspeciais());
                                xw.WriteEndElement();

                                // Here the length of getFormatCnpjCpf itself picks the tag: 14
                                // writes CNPJPg, 11 writes CPFPg, and any other length writes no
                                // payer id.
                                if (item.getFormatCnpjCpf.Length.Equals(14))
                                {
                                    xw.WriteStartElement("CNPJPg");
                                    xw.WriteString(item.getFormatCnpjCpf);
                                    xw.WriteEndElement();
                                }
                                else if (item.getFormatCnpjCpf.Length.Equals(11))
                                {
                                    xw.WriteStartElement("CPFPg");
                                    xw.WriteString(item.getFormatCnpjCpf);
                                    xw.WriteEndElement();
                                }
                                xw.WriteStartElement("nCompra");
                                xw.WriteString(item.NumeroComprovante.ToString());
                                xw.WriteEndElement();

                                xw.WriteStartElement("vValePed");
                                xw.WriteString(item.ValorPedagio.toNFeDecimal());
                                xw.WriteEndElement();

                                xw.WriteStartElement("tpValePed");
                                xw.WriteString(item.TipoValePedagio.ToString().formatString(2, '0', false, true));
                                xw.WriteEndElement();
                                xw.WriteEndElement();
                            }

                            xw.WriteStartElement("categCombVeic");
                            xw.WriteString(infAnt.FirstOrDefault().CategoriaVeicular.ToString().formatString(2, '0', false, true));
                            xw.WriteEndElement();
                            xw.WriteEndElement();
                        }

                        if (o.MovMDFe.Where(i => i.Tipo.Equals(MovimentoMDFe.TIPO.NOTA_FISCAL_INFORMACAO_CONTRATANTE.toInt())).Any(i => i.infANTT.isNotEmpty()))
                        {
                            var infAnt = JsonConvert.DeserializeObject<List<InformacaoContratoViewModel>>(o.MovMDFe.Where(i => i.Tipo.Equals(MovimentoMDFe.TIPO.NOTA_FISCAL_INFORMACAO_CONTRATANTE.toInt())).FirstOrDefault().infANTT);

                            foreach (var item in infAnt)
                            {
                                xw.WriteStartElement("infContratante");
                                xw.WriteStartElement("xNome");
                                xw.WriteString(item.NomeContratante.ToString());
                                xw.WriteEndElement();

                                // A value of 11 characters is written as CPF and 14 as CNPJ. Any
                                // other length, including empty, falls through to idEstrangeiro.
                                if (item.getFormatCpfCnpj.Length.Equals(11))
                                {
                                    xw.WriteStartElement("CPF");
                                    xw.WriteString(item.getFormatCpfCnpj);
                                    xw.WriteEndElement();
                                }
                                else if (item.getFormatCpfCnpj.Length.Equals(14))
                                {
                                    xw.WriteStartElement("CNPJ");
                                    xw.WriteString(item.getFormatCpfCnpj);
                                    xw.WriteEndElement();
                                }
                                else
                                {
                                    xw.WriteStartElement("idEstrangeiro");
                                    xw.WriteString(item.getFormatCpfCnpj);
                                    xw.WriteEndElement();
                                }

                                // infContrato, with the contract number and global value, is added
                                // only when NumeroContrato is non-empty.
                                if (item.NumeroContrato.isNotEmpty())
                                {

                                    xw.WriteStartElement("infContrato");
                                    xw.WriteStartElement("NroContrato");
                                    xw.WriteString(item.NumeroContrato.ToString());
                                    xw.WriteEndElement();
                                    xw.WriteStartElement("vContratoGlobal");
                                    xw.WriteString(item.ValorContrato.toNFeDecimal());
                                    xw.WriteEndElement();
                                    xw.WriteEndElement();
                                }
                                xw.WriteEndElement();
                            }
                        }

                        if (o.MovMDFe.Where(i => i.Tipo.Equals(MovimentoMDFe.TIPO.NOTA_FISCAL_INFORMACAO_PAGAMENTO.toInt())).Any(i => i.infANTT.isNotEmpty()))
                        {
                            var infAnt = JsonConvert.DeserializeObject<List<InformacaoPagamentoFreteViewModel>>(o.MovMDFe.Where(i => i.Tipo.Equals(MovimentoMDFe.TIPO.NOTA_FISCAL_INFORMACAO_PAGAMENTO.toInt())).FirstOrDefault().infANTT);
                            foreach (var item in infAnt)
                            {
                                // Each payment entry triggers a Cli_ForBLL.getLight lookup by
                                // IdeResponsavelPagamento. The name and CPF/CNPJ written come from
                                // that record, not from the JSON.
                                var cliFor = Cli_ForBLL.getLight(item.IdeResponsavelPagamento, false);
                                xw.WriteStartElement("infPag");
                                xw.WriteStartElement("xNome");
                                xw.WriteString(cliFor.Nome.ToString());
                                xw.WriteEndElement();

                                // After punctuation is removed, 11 digits give CPF and 14 give
                                // CNPJ. Any other count writes neither element.
                                if (cliFor.CNPJ.removeCaracteresEspeciais().Length.Equals(11))
                                {
                                    xw.WriteStartElement("CPF");
                                    xw.WriteString(cliFor.CNPJ.removeCaracteresEspeciais());
                                    xw.WriteEndElement();
                                }
                                else if (cliFor.CNPJ.removeCaracteresEspeciais().Length.Equals(14))
                                {
                                    xw.WriteStartElement("CNPJ");
                                    xw.WriteString(cliFor.CNPJ.removeCaracteresEspeciais());
                                    xw.WriteEndElement();
                                }

                                // Writes one Comp per component. Each Comp holds tpComp and vComp,
                                // and xComp only when a description exists.
                                foreach (var componentes in item.ListComponentes)
                                {
                                    xw.WriteStartElement("Comp");
                                    xw.WriteStartElement("tpComp");
                                    xw.WriteString(componentes.TipoComponente.ToString().formatString(2, '0', false, true));
                                    xw.WriteEndElement();
                                    xw.WriteStartElement("vComp");
                                    xw.WriteString(componentes.ValorComponente.toNFeDecimal());
                                    xw.WriteEndElement();

                                    if (componentes.DescricaoComponente.isNotEmpty())
                                    {
                                        xw.WriteStartElement("xComp");
                                        xw.WriteString(componentes.DescricaoComponente.ToString());
                                        xw.WriteEndElement();
                                    }

                                    xw.WriteEndElement();
                                }

                                xw.WriteStartElement("vContrato");
                                xw.WriteString(item.ValorContrato.toNFeDecimal());
                                xw.WriteEndElement();

                                // indAltoDesemp is written only as "1" and is left out when the
                                // flag is false.
                                if (item.IndicadorAltoDesempenho)
                                {
                                    xw.WriteStartElement("indAltoDesemp");
                                    xw.WriteString("1");
                                    xw.WriteEndElement();
                                }

                                // indPag is "1" when IndicadorFormaPagamento is true and "0"
                                // otherwise. Only the "1" case goes on to write vAdiant,
                                // indAntecipaAdiant, infPrazo and tpAntecip.
                                xw.WriteStartElement("indPag");
                                xw.WriteString(item.IndicadorFormaPagamento ? "1" : "0");
                                xw.WriteEndElement();

                                if (item.IndicadorFormaPagamento)
                                {
                                    xw.WriteStartElement("vAdiant");
                                    xw.WriteString(item.ValorAdiantamento.toNFeDecimal());
                                    xw.WriteEndElement();

                                    if (item.IndicadorDeConcordancia)
                                    {
                                        xw.WriteStartElement("indAntecipaAdiant");
                                        xw.WriteString("1");
                                        xw.WriteEndElement();
                                    }

                                    // Writes one infPrazo per installment, in list order, each
                                    // with the installment number, due date and value.
                                    foreach (var prazo in item.ListPrazo)
                                    {
                                        xw.WriteStartElement("infPrazo");
                                        xw.WriteStartElement("nParcela");
                                        xw.WriteString(prazo.NumeroParcela.ToString());
                                        xw.WriteEndElement();
                                        xw.WriteStartElement("dVenc");
                                        // The due date and installment value are formatted with the
                                        // invariant culture, so their text does not follow the
                                        // current culture.
                                        xw.WriteString(prazo.DataVencimento.ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture));
                                        xw.WriteEndElement();
                                        xw.WriteStartElement("vParcela");
                                        xw.WriteString(prazo.ValorParcela.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture));
                                        xw.WriteEndElement();
                                        xw.WriteEndElement();
                                    }
                                    xw.WriteStartElement("tpAntecip");
                                    xw.WriteString(item.TipoPermissaoAntecipacao.ToString());
                                    xw.WriteEndElement();
                                }

                                // infBanc holds exactly one choice. PIX is used when a key exists,
                                // otherwise CNPJIPEF when an institution CNPJ exists, otherwise
                                // the bank and agency codes. With none of these filled, it still
                                // takes the bank branch and writes whatever NumeroBanco and
                                // NumeroAgencia hold.
                                xw.WriteStartElement("infBanc");
                                if (item.ChavePix.isNotEmpty())
                                {
                                    xw.WriteStartElement("PIX");
                                    xw.WriteString(item.ChavePix.ToString());
                                    xw.WriteEndElement();
                                }
                                else if (item.CnpjInstituicao.isNotEmpty())
                                {
                                    xw.WriteStartElement("CNPJIPEF");
                                    xw.WriteString(item.CnpjInstituicao.removeCaracteresEspeciais());
                                    xw.WriteEndElement();
                                }
                                else
                                {
                                    xw.WriteStartElement("codBanco");
                                    xw.WriteString(item.NumeroBanco.ToString().formatString(3, '0', false, true));
                                    xw.WriteEndElement();
                                    xw.WriteStartElement("codAgencia");
                                    xw.WriteString(item.NumeroAgencia.ToString());
                                    xw.WriteEndElement();
                                }

                                xw.WriteEndElement();
                                xw.WriteEndElement();
                            }
                        }
                        // Closes infANTT; the vehicle groups follow.
                        xw.WriteEndElement();

                        xw.WriteStartElement("veicTracao");
                        // cInt and RENAVAM are optional. placa, tara, capKG and capM3 are always
                        // written for the tractor. Hyphens are removed from the plate, so
                        // "ABC-1234" becomes "ABC1234", and the three measures go through
                        // toNFeDecimal(0).
                        if (!string.IsNullOrEmpty(o.Veiculo.CodigoInternoVeiculo))
                            xw.WriteElementString("cInt", o.Veiculo.CodigoInternoVeiculo);
                        xw.WriteElementString("placa", o.Veiculo.Placa.Replace("-", ""));
                        if (!string.IsNullOrEmpty(o.Veiculo.Renavam))
                            xw.WriteElementString("RENAVAM", o.Veiculo.Renavam);
                        xw.WriteElementString("tara", o.Veiculo.Tara.toNFeDecimal(0));
                        xw.WriteElementString("capKG", o.Veiculo.CapacidadeKG.toNFeDecimal(0));
                        xw.WriteElementString("capM3", o.Veiculo.CapacidadeM3.toNFeDecimal(0));

                        // Writes one condutor element per driver row, with the name and CPF passed
                        // through toNFeRemoveEspeciais.
                        foreach (var item in o.MDFeOnlyAtivosCondutor)
                        {
                            xw.WriteStartElement("condutor");
                            xw.WriteElementString("xNome", item.CondutorNome.toNFeRemoveEspeciais());
                            xw.WriteElementString("CPF", item.getFormatCondutorCPF.toNFeRemoveEspeciais());
                            xw.WriteEndElement();
                        }

                        // tpRod and tpCar are padded to two digits, so 2 becomes "02". UF is the
                        // plate's state.
                        xw.WriteElementString("tpRod", o.Veiculo.TipoRodado.ToString("00"));
                        xw.WriteElementString("tpCar", o.Veiculo.TipoCarroceria.ToString("00"));
                        xw.WriteElementString("UF", o.Veiculo.Placa_UF);
                        xw.WriteEndElement();

                        // ReboquesRelacionados is a JSON list of vehicle Guids. Each one is loaded
                        // with VeiculoBLL.get and written as a veicReboque, in list order. Unlike
                        // the tractor, a trailer leaves out capM3 when it is zero and UF when it
                        // is empty.
                        if (o.Veiculo.ReboquesRelacionados.isNotEmpty())
                        {
                            // The instance created here is replaced on every iteration by the
                            // result of VeiculoBLL.get.
                            Entity.Veiculo veiculoReboque = new Entity.Veiculo();
                            foreach (var item in JsonConvert.DeserializeObject<List<Guid>>(o.Veiculo.ReboquesRelacionados))
                            {
                                veiculoReboque = VeiculoBLL.get(item);
                                xw.WriteStartElement("veicReboque");
                                if (veiculoReboque.CodigoInternoVeiculo.isNotEmpty())
                                {
                                    xw.WriteStartElement("cInt");
                                    xw.WriteString(veiculoReboque.CodigoInternoVeiculo);
                                    xw.WriteEndElement();
                                }

                                xw.WriteStartElement("placa");
                                xw.WriteString(veiculoReboque.Placa.Replace("-", ""));
                                xw.WriteEndElement();

                                if (veiculoReboque.Renavam.isNotEmpty())
                                {
                                    xw.WriteStartElement("RENAVAM");
                                    xw.WriteString(veiculoReboque.Renavam);
                                    xw.WriteEndElement();
                                }

                                xw.WriteStartElement("tara");
                                xw.WriteString(veiculoReboque.Tara.toNFeDecimal(0));
                                xw.WriteEndElement();
                                xw.WriteStartElement("capKG");
                                xw.WriteString(veiculoReboque.CapacidadeKG.toNFeDecimal(0));
                                xw.WriteEndElement();

                                if (veiculoReboque.CapacidadeM3.isNotZero())
                                {
                                    xw.WriteStartElement("capM3");
                                    xw.WriteString(veiculoReboque.CapacidadeM3.toNFeDecimal(0));
                                    xw.WriteEndElement();
                                }

                                xw.WriteStartElement("tpCar");
                                xw.WriteString(veiculoReboque.TipoCarroceria.ToString("00"));
                                xw.WriteEndElement();

                                if (veiculoReboque.Placa_UF.isNotEmpty())
                                {
                                    xw.WriteStartElement("UF");
                                    xw.WriteString(veiculoReboque.Placa_UF);
                                    xw.WriteEndElement();
                                }

                                xw.WriteEndElement();
                            }
                        }

                        xw.WriteEndElement();
                    }
                    return sw.ToString();
                }
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Sends the authorization synchronously and writes the results into selObj.Dados_NFe;
        /// nothing is returned. The emitter is a copy of the logged-in branch from
        /// Login.get.copyFilial. It supplies the client certificate, the UF and the environment
        /// used to look up the AutorizacaoMDFE URL. Any failure surfaces as an exception.
        /// </summary>
        public static void MDFeEnviarAutorizacaoSincrona(Movimento selObj)
        {
            try
            {
                Filial emissor = (Filial)Login.get.copyFilial;

                X509Certificate2 certificado = emissor.getCertificado();

                Entity.NFe_WebService.Servico_ID servico_ID = Entity.NFe_WebService.Servico_ID.AutorizacaoMDFE;
                string url = NfeWebServiceBLL.get(emissor.UF, emissor.getNFe_Ambiente(selObj.Dados_NFe.getModelo), servico_ID).URL;
                string xmlRetorno = string.Empty;

                // The SOAP envelope wraps the document stored in XML_Documento together with the
                // batch number in Lote. This method never rebuilds that XML, so it sends whatever
                // was saved there.
                string soap = SoapAutorizacaoBLL.soapXmlAutorizacao(selObj, emissor.Cidades.Cod_UF, selObj.Dados_NFe.XML_Documento, selObj.Dados_NFe.Lote, emissor.getNFe_Ambiente(selObj.Dados_NFe.getModelo), "1");

                HttpWebRequest req = (HttpWebRequest)WebRequest.Create(new Uri(url));
                // Timeout is in milliseconds, so the request waits just under ten seconds before a
                // WebException is thrown.
                req.Timeout = 9999;
                // ContentLength is the UTF-8 byte count, not the character count; for example, "ã"
                // counts as 2. The StreamWriter below writes UTF-8 without a byte-order mark by
                // default, so the bytes sent match this length.
                req.ContentLength = Encoding.UTF8.GetBytes(soap).Length;
                req.ClientCertificates.Add(certificado);
                // The SOAP action in the content type is the service URL itself.
                req.ContentType = "application/soap+xml; charset=utf-8; action=\"" + url + "\"";
                req.Method = "POST";

                // The request stream is closed before GetResponse is called, which completes the
                // upload.
                using (StreamWriter stmw = new StreamWriter(req.GetRequestStream()))
                {
                    stmw.Write(soap);
                }

                using (HttpWebResponse res = (HttpWebResponse)req.GetResponse())
                {
                    using (StreamReader stmr = new StreamReader(res.GetResponseStream()))
                    {
                        xmlRetorno = stmr.ReadToEnd();
                    }
                }

                XmlDocument xml = new XmlDocument() { PreserveWhitespace = false };
                xml.LoadXml(xmlRetorno);

                // A reply with no cStat throws here. The catch below rethrows that exception
                // unchanged, because its message differs from the TLS text.
                if (xml.GetElementsByTagName("cStat").Count.Equals(0))
                    throw new Exception("Erro ao recuperar dados, não foi encontrado Tag de Status no XML de retorno!");

                // The first cStat and xMotivo in document order are stored. When that code is 100,
                // the second cStat/xMotivo pair replaces them. Any other first code is kept as it
                // is.
                selObj.Dados_NFe.Codigo_Status = int.Parse(xml.GetElementsByTagName("cStat").Item(0).InnerText);
                selObj.Dados_NFe.Descricao_Status = xml.GetElementsByTagName("xMotivo").Item(0).InnerText;

                if (selObj.Dados_NFe.Codigo_Status.Equals(100))
                {
                    selObj.Dados_NFe.Codigo_Status = int.Parse(xml.GetElementsByTagName("cStat").Item(1).InnerText);
                    selObj.Dados_NFe.Descricao_Status = xml.GetElementsByTagName("xMotivo").Item(1).InnerText;

                    // Only codes 100 and 150 lead to storing the receipt time, digest,
                    // environment, protocol number and protocol XML. Other codes leave those
                    // fields as they were.
                    if (new int[] { 100, 150 }.Contains(selObj.Dados_NFe.Codigo_Status))
                    {
                        selObj.Dados_NFe.Data_Hora_Recebimento = xml.GetElementsByTagName("dhRecbto").Item(0).InnerText;
                        selObj.Dados_NFe.Digest_Value = xml.GetElementsByTagName("digVal").Item(0).InnerText;
                        selObj.Dados_NFe.Tipo_Ambiente = int.Parse(xml.GetElementsByTagName("tpAmb").Item(0).InnerText);
                        selObj.Dados_NFe.Protocolo_Autorizacao = xml.GetElementsByTagName("nProt").Item(0).InnerText;
                        // The inner XML of protMDFe is rewrapped by getXMLAutorizacaoFormat. The
                        // stored element therefore carries versao 3.00 and loses any other
                        // attributes of the received element.
                        selObj.Dados_NFe.XML_Autorizacao = getXMLAutorizacaoFormat(xml.GetElementsByTagName("protMDFe").Item(0).InnerXml);
                        // Data_Autorizacao is cut from fixed positions of dhRecbto, read as
                        // yyyy-MM-ddTHH:mm:ss: year at 0, month at 5, day at 8, hour at 11, minute
                        // at 14 and second at 17. Any time-zone suffix is ignored, so the value
                        // keeps the clock time as sent.
                        selObj.Dados_NFe.Data_Autorizacao = new DateTime(int.Parse(selObj.Dados_NFe.Data_Hora_Recebimento.Substring(0, 4)), int.Parse(selObj.Dados_NFe.Data_Hora_Recebimento.Substring(5, 2)), int.Parse(selObj.Dados_NFe.Data_Hora_Recebimento.Substring(8, 2)), int.Parse(selObj.Dados_NFe.Data_Hora_Recebimento.Substring(11, 2)), int.Parse(selObj.Dados_NFe.Data_Hora_Recebimento.Substring(14, 2)), int.Parse(selObj.Dados_NFe.Data_Hora_Recebimento.Substring(17, 2)));
                    }
                }
            }
            catch (Exception ex)
            {
                // Only this exact English message is turned into the certificate error. Any other
                // exception, including the missing-cStat one above, is rethrown as is.
                if (ex.Message.Equals("The request was aborted: Could not create SSL/TLS secure channel."))
                    throw new Exception("Não foi encontrado um certificado válido!");
                else
                    throw;
            }
        }

        /// <summary>
        /// Wraps the inner XML of a protocol in a new protMDFe element with versao "3.00" and
        /// returns it as text. The input is written raw, so it has to be well-formed already. No
        /// namespace is declared on the wrapper.
        /// </summary>
        public static string getXMLAutorizacaoFormat(string xml)
        {
            string xmlOutput = string.Empty;
            using (TextWriter sw = new Utf8StringWriter())
            {
                using (XmlTextWriter xw = new XmlTextWriter(sw))
                {
                    xw.WriteStartElement("protMDFe");
                    xw.WriteAttributeString("versao", "3.00");
                    xw.WriteRaw(xml);
                    xw.WriteEndElement();
                    xw.Close();
                }
                xmlOutput = sw.ToString();
            }
            return xmlOutput;
        }

        /// <summary>
        /// Builds a consReciMDFe element in the MDF-e namespace that carries the given environment
        /// and the receipt number nRec. It returns the element as text with no XML declaration.
        /// </summary>
        private static string getXmlRetMDFe(int uf, string nRec, int ambiente)
        {
            string cabecalho = string.Empty;
            System.IO.MemoryStream ms = new System.IO.MemoryStream();
            using (TextWriter sw = new Utf8StringWriter())
            {
                using (XmlTextWriter xw = new XmlTextWriter(sw))
                {
                    xw.WriteStartElement("consReciMDFe");
                    xw.WriteAttributeString("xmlns", "http://www.portalfiscal.inf.br/mdfe");
                    xw.WriteAttributeString("versao", "3.00");
                    xw.WriteElementString("tpAmb", ambiente.ToString());
                    xw.WriteElementString("nRec", nRec);
                    xw.WriteEndElement();
                    xw.Close();
                }
                cabecalho = sw.ToString();
            }
            return cabecalho;
        }

        /// <summary>
        /// Builds the QR code link from the QRCodeMdfe service URL for the branch UF and
        /// environment, adding chMDFe with the access key and tpAmb with the environment. For
        /// environment 2 the link ends in "&amp;tpAmb=2". Both environment lookups use the MDFE
        /// model, so the URL and tpAmb agree. getXMLAutorizacao writes this link inside CDATA.
        /// </summary>
        public static string getQrCodeUrlMdfe(Entity.Movimento obj)
        {
            return string.Format("{0}?chMDFe={1}&tpAmb={2}", NfeWebServiceBLL.get(obj.Filial.UF, obj.Filial.getNFe_Ambiente(Movimento_NFe.MODELO.MDFE), Entity.NFe_WebService.Servico_ID.QRCodeMdfe).URL, obj.Dados_NFe.Chave_Acesso, obj.Filial.getNFe_Ambiente(Movimento_NFe.MODELO.MDFE));

        }
    }
}
