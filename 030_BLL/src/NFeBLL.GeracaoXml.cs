/*
 * Turns one Movimento, with its branch, client, items, financial entries and operation, into the
 * text of an NFe document in a single forward pass of an XmlTextWriter over an in-memory UTF-8
 * string writer. The header groups (ide, emit, dest, entrega, autXML) come first. Then comes one
 * det per item, with its tax subgroups picked by CST lists from ClasseImposto and
 * ClasseImpostoOperacao, followed by total, transp, cobr, pag and the optional trailing groups.
 * Nothing is buffered or reordered, so the order of the calls is the element order of the output,
 * and every opened element must be closed in each branch taken. Chave_Acesso must already be set,
 * since the Id attribute and hashCSRT both read it. Several lookups write their results back onto
 * the Movimento or its children while the text is built.
 */
using Entity;
using Entity.Enumerators;
using static Entity.Enumerators.DfeEnumerators;
using Entity.Models.View.InformacoesFiscoViewModels;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using Util;
using Util.Extensions;
using Util.Exceptions;

namespace BLL
{
    public partial class NFeBLL
    {
        /// <summary>
        /// Builds the whole NFe document for one Movimento as a string. Elements are written in a
        /// fixed sequence, and each optional group is emitted only when its condition holds. Moving
        /// a block changes the element order of the output. Several lookups below also store their
        /// results back on the Movimento and its children, so the object is modified as a side
        /// effect.
        /// </summary>
        public static String getXML(Movimento o)
        {
            try
            {
                // Utf8StringWriter collects the text in memory, and the XmlTextWriter below writes
                // into it. WriteStartDocument is never called, so no XML declaration is produced
                // and the string begins directly with the NFe element. The outer using disposes
                // the string writer only after its text has been read for the return value, so the
                // read always happens on a live writer.
                using (TextWriter tw = new Util.CustomClasses.Utf8StringWriter())
                {
                    // The writer keeps its default formatting, so no indentation or line breaks
                    // are inserted and the output is one continuous run of markup. Each
                    // WriteStartElement must be matched by a WriteEndElement in every branch. One
                    // missing or extra close shifts the nesting of everything written after it,
                    // and the error shows up only in the final text, not here.
                    using (XmlTextWriter writer = new XmlTextWriter(tw))
                    {
                        #region Dados NFe
                        //Cabeçalho
                        writer.WriteStartElement("NFe");
                        // The namespace is declared as a plain xmlns attribute on the root. Every
                        // child below is written without a prefix, so each one belongs to this
                        // namespace by inheritance and no element repeats the declaration.
                        writer.WriteAttributeString("xmlns", "http://www.portalfiscal.inf.br/nfe");
                        // infNFe encloses every group written below it. It is closed just before
                        // the root at the very end, so any group added after the agropecuario
                        // block must still come before those two closing calls.
                        writer.WriteStartElement("infNFe");
                        // The Id attribute is "NFe" followed by the access key. hashCSRT is
                        // derived from the same key.
                        writer.WriteAttributeString("Id", "NFe" + o.Dados_NFe.Chave_Acesso);
                        // The layout version is the fixed literal 4.00 for every model this method
                        // writes. No field of the Movimento or the branch changes it.
                        writer.WriteAttributeString("versao", "4.00");
                        //Identificação da Nota Fiscal
                        writer.WriteStartElement("ide");
                        // cUF comes from the numeric state code on the branch's city record, not
                        // from the branch's UF text. The UF text is used later, upper-cased, for
                        // the emitter address and the export group.
                        writer.WriteStartElement("cUF");
                        writer.WriteString(o.Filial.Cidades.Cod_UF.ToString());
                        writer.WriteEndElement();
                        writer.WriteStartElement("cNF");
                        // cNF joins the system code with the branch code padded to two digits, so
                        // branch 7 contributes "07".
                        writer.WriteString(o.Filial.getCodigo_SistemaNF + o.Filial.Codigo.ToString("00"));
                        writer.WriteEndElement();
                        // natOp is the movement's description after toNFeRemoveEspeciais. It is
                        // written with no emptiness check, so an empty description still produces
                        // the tag.
                        writer.WriteStartElement("natOp");
                        writer.WriteString(o.getDescricao.toNFeRemoveEspeciais());
                        writer.WriteEndElement();
                        // mod is the numeric model from Dados_NFe. The same field later decides
                        // the recipient IE, PISST, COFINSST, the vehicle group and the billing
                        // group, so a change to it changes several groups at once.
                        writer.WriteStartElement("mod");
                        writer.WriteString(o.Dados_NFe.Modelo.ToString());
                        writer.WriteEndElement();
                        writer.WriteStartElement("serie");
                        writer.WriteString(o.Dados_NFe.Serie.ToString());
                        writer.WriteEndElement();
                        // nNF is Numero_Nota on Dados_NFe. The billing group reuses the same
                        // number as nFat, so both always show the same value.
                        writer.WriteStartElement("nNF");
                        writer.WriteString(o.Dados_NFe.Numero_Nota.ToString());
                        writer.WriteEndElement();
                        // The time zone is read from Login.get.Filial, the branch of the current
                        // login, and not from o.Filial. A movement of a different branch is
                        // therefore stamped with the login branch's offset. dhSaiEnt and dhCont
                        // read the same source.
                        writer.WriteStartElement("dhEmi");
                        writer.WriteString(o.Dados_NFe.Data_Emissao.toNFeDateTime(Login.get.Filial.Fuso_Horario));
                        writer.WriteEndElement();
                        // dhSaiEnt is written only for NFe, and only when an exit date has been
                        // set.
                        if (o.Dados_NFe.isNfe() && o.Dados_NFe.Data_Saida.isNotDefaultDate())
                        {
                            writer.WriteStartElement("dhSaiEnt");
                            writer.WriteString(o.Dados_NFe.Data_Saida.toNFeDateTime(Login.get.Filial.Fuso_Horario));
                            writer.WriteEndElement();
                        }
                        // tpNF is Tipo_Documento written as a number. The export group near the
                        // end compares the same field with the outgoing document type.
                        writer.WriteStartElement("tpNF");
                        writer.WriteString(o.Dados_NFe.Tipo_Documento.ToString());
                        writer.WriteEndElement();
                        // getIdDest is evaluated here and again for the export group. That group
                        // is written only when the value is the foreign destination, so a change
                        // in how getIdDest decides affects both places.
                        writer.WriteStartElement("idDest");
                        writer.WriteString(o.getIdDest().ToString());
                        writer.WriteEndElement();
                        // cMunFG is always the branch's own municipality code, whatever the
                        // recipient's or the delivery city is.
                        writer.WriteStartElement("cMunFG");
                        writer.WriteString(o.Filial.Cidades.Cod_Cidade.ToString());
                        writer.WriteEndElement();

                        // cMunFGIBS repeats the branch's municipality for out-of-store sales where
                        // the client's or the delivery address has a street but no district.
                        if (o.getInd_Presencial.Equals((Int32)IndicadorPresencaEnumerator.PresencialForaEstabelecimento) &&
                         (o.Cli_For.EnderecoPrincipal.isLogradouroCompletoAndBairroIsEmpty() || o.EnderecoEntrega.isLogradouroCompletoAndBairroIsEmpty()))
                        {
                            writer.WriteStartElement("cMunFGIBS");
                            writer.WriteString(o.Filial.Cidades.Cod_Cidade.ToString());
                            writer.WriteEndElement();
                        }

                        // tpImp comes from the getter getTipo_Impressao on Dados_NFe rather than
                        // from a stored field.
                        writer.WriteStartElement("tpImp");
                        writer.WriteString(o.Dados_NFe.getTipo_Impressao.ToString());
                        writer.WriteEndElement();
                        // tpEmis is written as stored on Dados_NFe. This method does not compare
                        // it with the access key in Id, so the key must already have been
                        // generated for the same emission type before this runs. The contingency
                        // tags further down depend on the same Dados_NFe flags.
                        writer.WriteStartElement("tpEmis");
                        writer.WriteString(o.Dados_NFe.Tipo_Emissao.ToString());
                        writer.WriteEndElement();
                        // cDV is read from a getter on Dados_NFe rather than computed here from
                        // Chave_Acesso. The key in Id and this check digit therefore both depend
                        // on what Dados_NFe holds when this method runs.
                        writer.WriteStartElement("cDV");
                        writer.WriteString(o.Dados_NFe.getChaveAcessoDigitoVerificador);
                        writer.WriteEndElement();
                        // tpAmb is Tipo_Ambiente. The billing group later compares the same field
                        // with the production value when it decides whether nFat, vOrig and vDesc
                        // are written.
                        writer.WriteStartElement("tpAmb");
                        writer.WriteString(o.Dados_NFe.Tipo_Ambiente.ToString());
                        writer.WriteEndElement();
                        writer.WriteStartElement("finNFe");
                        writer.WriteString(o.Dados_NFe.Finalidade.ToString());
                        writer.WriteEndElement();
                        // indFinal comes from getIndFinal. The FCP rules inside the item taxes
                        // call o.isConsumidorFinal(), a separate member, so this method does not
                        // read the two from the same place.
                        writer.WriteStartElement("indFinal");
                        writer.WriteString(o.getIndFinal.ToString());
                        writer.WriteEndElement();
                        // indPres is getInd_Presencial. The same value decides cMunFGIBS above
                        // and, through IndicadorPresencialParaEntrega, whether the entrega group
                        // is written below.
                        writer.WriteStartElement("indPres");
                        writer.WriteString(o.getInd_Presencial.ToString());
                        writer.WriteEndElement();
                        // indIntermed is the string returned by getIndicadorIntermediador. The
                        // infIntermed group near the end is decided separately by
                        // verificaIntermediador, and this method does not check that the two
                        // agree.
                        writer.WriteStartElement("indIntermed");
                        writer.WriteString(o.getIndicadorIntermediador());
                        writer.WriteEndElement();

                        // procEmi and verProc are fixed literals that never vary with the
                        // movement, the branch or the model.
                        writer.WriteStartElement("procEmi");
                        writer.WriteString("0");
                        writer.WriteEndElement();
                        writer.WriteStartElement("verProc");
                        writer.WriteString("1.0");
                        writer.WriteEndElement();
                        // In contingency, dhCont reuses the emission time, and the justification
                        // is always the same fixed text.
                        if (o.Dados_NFe.isContingencia() || o.Dados_NFe.isSVCAnOuSVCRs || o.Dados_NFe.isTipoEmissaoFSDA)
                        {
                            // dhCont uses the same emission time and the same login-branch time
                            // zone as dhEmi, so in contingency the two tags always show the same
                            // instant.
                            writer.WriteStartElement("dhCont");
                            writer.WriteString(o.Dados_NFe.Data_Emissao.toNFeDateTime(Login.get.Filial.Fuso_Horario));
                            writer.WriteEndElement();
                            writer.WriteStartElement("xJust");
                            writer.WriteString("Problemas tecnicos no contribuinte");
                            writer.WriteEndElement();
                        }

                        // isPrintDocumentoReferenciado gates every NFref written in ide. When it
                        // is false, neither the linked NFCe key nor the listed referenced
                        // documents appear. DFeReferenciado inside each det is decided by its own
                        // flag and can still be written.
                        if (o.isPrintDocumentoReferenciado())
                        {
                            // When the NFe references an NFCe or CFe, the key is taken from
                            // o.NFCe.Chave_Acesso and written as a refNFe. This comes before any
                            // entry from DocumentosReferenciadosOnlyAtivos.
                            if (o.isNfeComNfceOuCfeReferenciada())
                            {
                                writer.WriteStartElement("NFref");
                                writer.WriteStartElement("refNFe");
                                writer.WriteString(o.NFCe.Chave_Acesso);
                                writer.WriteEndElement();
                                writer.WriteEndElement();
                            }
                            // When documents are referenced per item (DFeReferenciado below), none
                            // of them is listed here in NFref.
                            if (!o.DocumentoReferenciadoPorProduto)
                            {
                                foreach (MovimentoDocumentoReferenciado i in o.DocumentosReferenciadosOnlyAtivos.Skip(o.DocumentoReferenciadoPorProduto ? 1 : 0))
                                {
                                    // Each active referenced document gets its own NFref wrapper,
                                    // which is closed after the type-specific content. The type
                                    // checks run in order (model 1A, rural note, fiscal coupon,
                                    // CTe), and a document matching none of them falls through to
                                    // a plain refNFe carrying its key.
                                    writer.WriteStartElement("NFref");
                                    if (i.isModelo1A())
                                    {
                                        // refNF carries state, year and month, issuer document,
                                        // model, series and number. The issuer's tag name comes
                                        // from getTagCpfCnpjXML, while its value always comes from
                                        // getFormatCNPJ.
                                        writer.WriteStartElement("refNF");
                                        writer.WriteStartElement("cUF");
                                        // i.UF must match a member name of the UF enum exactly.
                                        // Enum.Parse throws for any other text, including an empty
                                        // one.
                                        writer.WriteString(EnumExtension.toInt((Util.Enumerators.UF)Enum.Parse(typeof(Util.Enumerators.UF), i.UF)).ToString());
                                        writer.WriteEndElement();
                                        writer.WriteStartElement("AAMM");
                                        // Only the digits of AnoMes are kept, so a value typed
                                        // with a separator still yields a plain digit string.
                                        writer.WriteString(i.AnoMes.filterNumbers().ToString());
                                        writer.WriteEndElement();
                                        writer.WriteStartElement(i.getTagCpfCnpjXML());
                                        writer.WriteString(i.getFormatCNPJ());
                                        writer.WriteEndElement();
                                        writer.WriteStartElement("mod");
                                        writer.WriteString(i.Modelo.ToString());
                                        writer.WriteEndElement();
                                        writer.WriteStartElement("serie");
                                        writer.WriteString(i.Serie.ToString());
                                        writer.WriteEndElement();
                                        writer.WriteStartElement("nNF");
                                        writer.WriteString(i.Numero.ToString());
                                        writer.WriteEndElement();
                                        writer.WriteEndElement();
                                    }
                                    else if (i.isNotaRural())
                                    {
                                        // refNFP has the same shape as refNF and adds the
                                        // producer's IE, from getFormatInscricaoEstadual, between
                                        // the issuer document and the model.
                                        writer.WriteStartElement("refNFP");
                                        writer.WriteStartElement("cUF");
                                        // The same Enum.Parse on i.UF as in refNF applies here,
                                        // and it throws in the same way on text that is not a
                                        // member name of the UF enum.
                                        writer.WriteString(EnumExtension.toInt((Util.Enumerators.UF)Enum.Parse(typeof(Util.Enumerators.UF), i.UF)).ToString());
                                        writer.WriteEndElement();
                                        writer.WriteStartElement("AAMM");
                                        writer.WriteString(i.AnoMes.filterNumbers().ToString());
                                        writer.WriteEndElement();
                                        writer.WriteStartElement(i.getTagCpfCnpjXML());
                                        writer.WriteString(i.getFormatCNPJ());
                                        writer.WriteEndElement();
                                        writer.WriteStartElement("IE");
                                        writer.WriteString(i.getFormatInscricaoEstadual());
                                        writer.WriteEndElement();
                                        writer.WriteStartElement("mod");
                                        writer.WriteString(i.Modelo.ToString());
                                        writer.WriteEndElement();
                                        writer.WriteStartElement("serie");
                                        writer.WriteString(i.Serie.ToString());
                                        writer.WriteEndElement();
                                        writer.WriteStartElement("nNF");
                                        writer.WriteString(i.Numero.ToString());
                                        writer.WriteEndElement();
                                        writer.WriteEndElement();
                                    }
                                    else if (i.isCupomFiscal())
                                    {
                                        // refECF holds only the model, the ECF order number from
                                        // OrdemECF and the COO counter. No key, state or date is
                                        // written for a fiscal coupon.
                                        writer.WriteStartElement("refECF");
                                        writer.WriteStartElement("mod");
                                        writer.WriteString(i.Modelo.ToString());
                                        writer.WriteEndElement();
                                        writer.WriteStartElement("nECF");
                                        writer.WriteString(i.OrdemECF.ToString());
                                        writer.WriteEndElement();
                                        writer.WriteStartElement("nCOO");
                                        writer.WriteString(i.COO.ToString());
                                        writer.WriteEndElement();
                                        writer.WriteEndElement();
                                    }
                                    else if (i.isCTe())
                                    {
                                        // refCTe and the fallback refNFe both write ChaveAcesso as
                                        // stored, with no filtering or formatting.
                                        writer.WriteStartElement("refCTe");
                                        writer.WriteString(i.ChaveAcesso);
                                        writer.WriteEndElement();
                                    }
                                    else
                                    {
                                        writer.WriteStartElement("refNFe");
                                        writer.WriteString(i.ChaveAcesso);
                                        writer.WriteEndElement();
                                    }
                                    writer.WriteEndElement();
                                }
                            }
                        }

                        // gCompraGov appears only for a government buyer, that is, when tpEnteGov
                        // is non-zero.
                        if (o.tpEnteGov.isNotZero())
                        {
                            // gCompraGov is the last child of ide, written just before ide closes.
                            // Its three values come from fields on the Movimento itself.
                            writer.WriteStartElement("gCompraGov");
                            writer.WriteStartElement("tpEnteGov");
                            writer.WriteString(o.tpEnteGov.ToString());
                            writer.WriteEndElement();
                            // pRedutor uses toNFeDecimal with its default precision, unlike
                            // several percentages elsewhere that ask for four decimals.
                            writer.WriteStartElement("pRedutor");
                            writer.WriteString(o.pRedutor.toNFeDecimal());
                            writer.WriteEndElement();
                            writer.WriteStartElement("tpOperGov");
                            writer.WriteString(o.tpOperGov.ToString());
                            writer.WriteEndElement();
                            writer.WriteEndElement();
                        }
                        // Closes ide. Any header tag added later must be written above this call
                        // to stay inside ide. Below it, emit opens as the next sibling.
                        writer.WriteEndElement();
                        writer.WriteStartElement("emit");
                        // The emitter's tag name comes from Filial.getTagCpfCnpjXML and its value
                        // from getFormatCNPJ called with false. The name and the value are
                        // separate getters, so both must describe the same kind of document.
                        writer.WriteStartElement(o.Filial.getTagCpfCnpjXML());
                        writer.WriteString(o.Filial.getFormatCNPJ(false));
                        writer.WriteEndElement();
                        writer.WriteStartElement("xNome");
                        writer.WriteString(o.Filial.Razao.toNFeRemoveEspeciais());
                        writer.WriteEndElement();
                        // xFant is omitted when the branch has no trade name, while xNome always
                        // uses Razao. Both pass through toNFeRemoveEspeciais.
                        if (o.Filial.Fantasia.isNotEmpty())
                        {
                            writer.WriteStartElement("xFant");
                            writer.WriteString(o.Filial.Fantasia.toNFeRemoveEspeciais());
                            writer.WriteEndElement();
                        }
                        // enderEmit is built from branch fields only. Street, number, complement,
                        // district and city name pass through toNFeRemoveEspeciais, while UF is
                        // only upper-cased.
                        writer.WriteStartElement("enderEmit");
                        writer.WriteStartElement("xLgr");
                        writer.WriteString(o.Filial.Endereco.toNFeRemoveEspeciais());
                        writer.WriteEndElement();
                        writer.WriteStartElement("nro");
                        writer.WriteString(o.Filial.Num.toNFeRemoveEspeciais());
                        writer.WriteEndElement();
                        // xCpl is skipped when Comp is null or empty. Unlike the street and
                        // number, the complement is optional here.
                        if (!String.IsNullOrEmpty(o.Filial.Comp))
                        {
                            writer.WriteStartElement("xCpl");
                            writer.WriteString(o.Filial.Comp.toNFeRemoveEspeciais());
                            writer.WriteEndElement();
                        }
                        writer.WriteStartElement("xBairro");
                        writer.WriteString(o.Filial.Bairro.toNFeRemoveEspeciais());
                        writer.WriteEndElement();
                        writer.WriteStartElement("cMun");
                        writer.WriteString(o.Filial.Cidades.Cod_Cidade.ToString());
                        writer.WriteEndElement();
                        writer.WriteStartElement("xMun");
                        writer.WriteString(o.Filial.Cidade.toNFeRemoveEspeciais());
                        writer.WriteEndElement();
                        writer.WriteStartElement("UF");
                        writer.WriteString(o.Filial.UF.ToUpper());
                        writer.WriteEndElement();
                        writer.WriteStartElement("CEP");
                        // The CEP from getFormatCEP has no emptiness check, so an empty result
                        // still writes an empty CEP tag. The recipient and delivery CEPs, by
                        // contrast, are skipped when no digits remain.
                        writer.WriteString(o.Filial.getFormatCEP());
                        writer.WriteEndElement();
                        // The emitter's country code and name are fixed literals, whereas the
                        // recipient and delivery addresses read theirs from Pais through
                        // getCodigoPaisNfe and getNomeNfe.
                        writer.WriteStartElement("cPais");
                        writer.WriteString("1058");
                        writer.WriteEndElement();
                        writer.WriteStartElement("xPais");
                        writer.WriteString("BRASIL");
                        writer.WriteEndElement();
                        // getFormatTelefone is called once for the test and again for the value. A
                        // null or empty result omits fone entirely.
                        if (!string.IsNullOrEmpty(o.Filial.getFormatTelefone()))
                        {
                            writer.WriteStartElement("fone");
                            writer.WriteString(o.Filial.getFormatTelefone());
                            writer.WriteEndElement();
                        }
                        writer.WriteEndElement();
                        // The emitter's IE is always written, from getFormatInscricaoEstadual,
                        // with no emptiness check.
                        writer.WriteStartElement("IE");
                        writer.WriteString(o.Filial.getFormatInscricaoEstadual());
                        writer.WriteEndElement();
                        // The municipal registration is written only when the document has service
                        // items.
                        if (o.ServicosOnlyEntradaSaida.Any())
                        {
                            writer.WriteStartElement("IM");
                            writer.WriteString(o.Filial.getFormatInscricaoMunicipal());
                            writer.WriteEndElement();
                        }
                        // CRT is the branch's RegimeTributario written as a number. It is the last
                        // child before emit closes.
                        writer.WriteStartElement("CRT");
                        writer.WriteString(o.Filial.RegimeTributario.ToString());
                        writer.WriteEndElement();
                        // Closes emit. dest, when required, must follow directly, and after it
                        // entrega and then autXML.
                        writer.WriteEndElement();
                        // The whole dest group depends on nfeExigeDestinatario. When it is false,
                        // no recipient data is written at all, but entrega is tested separately
                        // below and can still appear.
                        if (o.nfeExigeDestinatario())
                        {
                            writer.WriteStartElement("dest");
                            // A passport takes precedence over any CPF or CNPJ. Otherwise "F"
                            // means CPF, and every other value means CNPJ.
                            if (!string.IsNullOrEmpty(o.Cli_For.Passaporte))
                            {
                                // idEstrangeiro is the passport after toNFeRemoveEspeciais. When
                                // it is written, the CPF and CNPJ branches are skipped, whatever
                                // FisicaJuridica holds.
                                writer.WriteStartElement("idEstrangeiro");
                                writer.WriteString(o.Cli_For.Passaporte.toNFeRemoveEspeciais());
                                writer.WriteEndElement();
                            }
                            else if (o.Cli_For.FisicaJuridica.Equals("F"))
                            {
                                writer.WriteStartElement("CPF");
                                // The CPF value comes from getFormatCNPJ, the same getter the CNPJ
                                // branch uses. Only the tag name changes with FisicaJuridica.
                                writer.WriteString(o.Cli_For.getFormatCNPJ);
                                writer.WriteEndElement();
                            }
                            else
                            {
                                writer.WriteStartElement("CNPJ");
                                writer.WriteString(o.Cli_For.getFormatCNPJ);
                                writer.WriteEndElement();
                            }
                            // xNome depends on nfeExigeDestinatarioNome, so a recipient can be
                            // identified by its document alone, without a name.
                            if (o.nfeExigeDestinatarioNome())
                            {
                                writer.WriteStartElement("xNome");
                                writer.WriteString(o.Cli_For.Nome.toNFeRemoveEspeciais());
                                writer.WriteEndElement();
                            }
                            // enderDest depends on nfeExigeEndereco. When it is false, the city
                            // lookup inside is not run and the recipient's Cidades object is left
                            // untouched.
                            if (o.nfeExigeEndereco())
                            {
                                writer.WriteStartElement("enderDest");
                                writer.WriteStartElement("xLgr");
                                // Every address part here comes from Cli_For.EnderecoPrincipal and
                                // never from EnderecoEntrega, which feeds only the entrega group.
                                writer.WriteString(o.Cli_For.EnderecoPrincipal.Logradouro.toNFeRemoveEspeciais());
                                writer.WriteEndElement();
                                writer.WriteStartElement("nro");
                                writer.WriteString(o.Cli_For.EnderecoPrincipal.Numero.toNFeRemoveEspeciais());
                                writer.WriteEndElement();
                                if (o.Cli_For.EnderecoPrincipal.Complemento.isNotEmpty())
                                {
                                    writer.WriteStartElement("xCpl");
                                    writer.WriteString(o.Cli_For.EnderecoPrincipal.Complemento.toNFeRemoveEspeciais());
                                    writer.WriteEndElement();
                                }
                                writer.WriteStartElement("xBairro");
                                writer.WriteString(o.Cli_For.EnderecoPrincipal.Bairro.toNFeRemoveEspeciais());
                                writer.WriteEndElement();
                                // When the recipient's city has no code, it is looked up by state
                                // and city name. The result replaces Cidades on the recipient's
                                // address, so later reads of the same object see the looked-up
                                // city.
                                if (o.Cli_For.EnderecoPrincipal.Cidades.Cod_Cidade.isZero())
                                    o.Cli_For.EnderecoPrincipal.Cidades = CidadesBLL.get(o.Cli_For.EnderecoPrincipal.Uf, o.Cli_For.EnderecoPrincipal.Cidade);
                                // cMun uses getCodCidadeNFe on Cidades, which may be the record
                                // that the lookup just above has put in place.
                                writer.WriteStartElement("cMun");
                                writer.WriteString(o.Cli_For.EnderecoPrincipal.Cidades.getCodCidadeNFe);
                                writer.WriteEndElement();
                                // xMun remains the typed name in EnderecoPrincipal.Cidade and is
                                // not replaced by the name of the looked-up city record. The code
                                // and the name therefore come from different sources.
                                writer.WriteStartElement("xMun");
                                writer.WriteString(o.Cli_For.EnderecoPrincipal.Cidade.toNFeRemoveEspeciais());
                                writer.WriteEndElement();
                                writer.WriteStartElement("UF");
                                writer.WriteString(o.Cli_For.EnderecoPrincipal.Uf.ToUpper());
                                writer.WriteEndElement();
                                // CEP is written only if digits remain after
                                // removeCaracteresExcetoOnlyNumero, and only those digits are
                                // written. For example, "12345-678" becomes "12345678", and a CEP
                                // made only of separators omits the tag.
                                if (o.Cli_For.EnderecoPrincipal.Cep.removeCaracteresExcetoOnlyNumero().isNotEmpty())
                                {
                                    writer.WriteStartElement("CEP");
                                    writer.WriteString(o.Cli_For.EnderecoPrincipal.Cep.removeCaracteresExcetoOnlyNumero());
                                    writer.WriteEndElement();
                                }
                                // cPais and xPais come from the recipient's Pais through
                                // getCodigoPaisNfe and getNomeNfe. The name is also filtered by
                                // toNFeRemoveEspeciais.
                                writer.WriteStartElement("cPais");
                                writer.WriteString(o.Cli_For.EnderecoPrincipal.Pais.getCodigoPaisNfe());
                                writer.WriteEndElement();
                                writer.WriteStartElement("xPais");
                                writer.WriteString(o.Cli_For.EnderecoPrincipal.Pais.getNomeNfe().toNFeRemoveEspeciais());
                                writer.WriteEndElement();
                                if (!string.IsNullOrEmpty(o.Cli_For.Fone1))
                                {
                                    writer.WriteStartElement("fone");
                                    // The phone keeps only the characters that filterChar allows
                                    // and is cut to 14.
                                    writer.WriteString(StringExtension.filterChar(o.Cli_For.getFormatFone1).formatMaxLenght(14));
                                    writer.WriteEndElement();
                                }
                                writer.WriteEndElement();
                            }
                            // indIEDest is always written inside dest, even when the IE tag that
                            // follows is omitted for the model or for an empty registration.
                            writer.WriteStartElement("indIEDest");
                            writer.WriteString(o.getIndIEDest.ToString());
                            writer.WriteEndElement();
                            // The recipient's IE is written only on model 55, and only when it is
                            // non-empty.
                            if (o.Dados_NFe.Modelo.Equals((Int32)Movimento_NFe.MODELO.NFe) && StringExtension.isNotEmpty(o.Cli_For.getFormatInscricaoEstadual))
                            {
                                writer.WriteStartElement("IE");
                                writer.WriteString(o.Cli_For.getFormatInscricaoEstadual);
                                writer.WriteEndElement();
                            }
                            // ISUF needs an NFe and a Suframa value that is still non-empty after
                            // toNFeRemoveEspeciais. The filtered form is what gets written.
                            if (o.Dados_NFe.isNfe() && o.Cli_For.Suframa.toNFeRemoveEspeciais().isNotEmpty())
                            {
                                writer.WriteStartElement("ISUF");
                                writer.WriteString(o.Cli_For.Suframa.toNFeRemoveEspeciais());
                                writer.WriteEndElement();
                            }
                            // The e-mail comes from getEmailNFe on the client, and an empty result
                            // omits the tag. The value is not passed through toNFeRemoveEspeciais.
                            if (o.Cli_For.getEmailNFe.isNotEmpty())
                            {
                                writer.WriteStartElement("email");
                                // The e-mail is cut to 60 characters.
                                writer.WriteString(o.Cli_For.getEmailNFe.formatMaxLenght(60));
                                writer.WriteEndElement();
                            }
                            // Closes dest.
                            writer.WriteEndElement();
                        }
                        // Delivery is written only when a delivery address is set and the presence
                        // indicator is one that allows delivery.
                        if (o.EnderecoEntrega.Ide.isNotEmpty() && (Movimento.IndicadorPresencialParaEntrega().Contains(o.getInd_Presencial)))
                        {
                            // entrega sits after dest and before autXML. It is decided only by the
                            // delivery address and the presence indicator, and does not depend on
                            // nfeExigeDestinatario.
                            writer.WriteStartElement("entrega");
                            // The CNPJ or CPF tag depends on whether the receiver, or failing that
                            // the client, is a legal entity. The same getter supplies the value in
                            // both cases.
                            if (o.isRecebedorOrClienteJuridica())
                            {
                                writer.WriteStartElement("CNPJ");
                                writer.WriteString(o.getRecebedorOrClienteCnpj().removeCaracteresEspeciais());
                                writer.WriteEndElement();
                            }
                            else
                            {
                                writer.WriteStartElement("CPF");
                                writer.WriteString(o.getRecebedorOrClienteCnpj().removeCaracteresEspeciais());
                                writer.WriteEndElement();
                            }
                            // The receiver's name is optional. The CNPJ or CPF above is still
                            // written from getRecebedorOrClienteCnpj even when there is no
                            // receiver name.
                            if (o.Recebedor.Nome.isNotEmpty())
                            {
                                writer.WriteStartElement("xNome");
                                writer.WriteString(o.Recebedor.Nome.toNFeRemoveEspeciais());
                                writer.WriteEndElement();
                            }
                            // Street, number, complement, district and city of entrega all come
                            // from o.EnderecoEntrega, never from the client's main address.
                            writer.WriteStartElement("xLgr");
                            writer.WriteString(o.EnderecoEntrega.Logradouro.toNFeRemoveEspeciais());
                            writer.WriteEndElement();
                            writer.WriteStartElement("nro");
                            writer.WriteString(o.EnderecoEntrega.Numero.toNFeRemoveEspeciais());
                            writer.WriteEndElement();
                            if (o.EnderecoEntrega.Complemento.isNotEmpty())
                            {
                                writer.WriteStartElement("xCpl");
                                writer.WriteString(o.EnderecoEntrega.Complemento.toNFeRemoveEspeciais());
                                writer.WriteEndElement();
                            }
                            writer.WriteStartElement("xBairro");
                            writer.WriteString(o.EnderecoEntrega.Bairro.toNFeRemoveEspeciais());
                            writer.WriteEndElement();
                            // The same lookup as for the recipient is done for the delivery
                            // address. It also overwrites Cidades on o.EnderecoEntrega.
                            if (o.EnderecoEntrega.Cidades.Cod_Cidade.isZero())
                                o.EnderecoEntrega.Cidades = CidadesBLL.get(o.EnderecoEntrega.Uf, o.EnderecoEntrega.Cidade);
                            // cMun reads getCodCidadeNFe from the delivery address's Cidades,
                            // which the lookup just above may have replaced. xMun again keeps the
                            // typed city name.
                            writer.WriteStartElement("cMun");
                            writer.WriteString(o.EnderecoEntrega.Cidades.getCodCidadeNFe);
                            writer.WriteEndElement();
                            writer.WriteStartElement("xMun");
                            writer.WriteString(o.EnderecoEntrega.Cidade.toNFeRemoveEspeciais());
                            writer.WriteEndElement();
                            writer.WriteStartElement("UF");
                            writer.WriteString(o.EnderecoEntrega.Uf.ToUpper());
                            writer.WriteEndElement();
                            if (o.EnderecoEntrega.Cep.removeCaracteresExcetoOnlyNumero().isNotEmpty())
                            {
                                writer.WriteStartElement("CEP");
                                writer.WriteString(o.EnderecoEntrega.Cep.removeCaracteresExcetoOnlyNumero());
                                writer.WriteEndElement();
                            }
                            // Unlike enderDest, the delivery country code also passes through
                            // toNFeRemoveEspeciais before it is written.
                            writer.WriteStartElement("cPais");
                            writer.WriteString(o.EnderecoEntrega.Pais.getCodigoPaisNfe().toNFeRemoveEspeciais());
                            writer.WriteEndElement();
                            writer.WriteStartElement("xPais");
                            writer.WriteString(o.EnderecoEntrega.Pais.getNomeNfe().toNFeRemoveEspeciais());
                            writer.WriteEndElement();
                            // The delivery phone is the receiver's Telefone reduced to digits. It
                            // is omitted when no digits remain, and no maximum length is applied
                            // here.
                            if (o.Recebedor.Telefone.removeCaracteresExcetoOnlyNumero().isNotEmpty())
                            {
                                writer.WriteStartElement("fone");
                                writer.WriteString(o.Recebedor.Telefone.removeCaracteresExcetoOnlyNumero());
                                writer.WriteEndElement();
                            }
                            if (o.Recebedor.Email.toNFeRemoveEspeciais().isNotEmpty())
                            {
                                writer.WriteStartElement("email");
                                // Only the emptiness check uses the filtered e-mail; the e-mail
                                // written is the raw one, cut to 60.
                                writer.WriteString(o.Recebedor.Email.formatMaxLenght(60));
                                writer.WriteEndElement();
                            }
                            // The IE test strips everything but digits, while the value written is
                            // getFormatInscricaoEstadual on the receiver, so the written form can
                            // contain other characters.
                            if (o.Recebedor.InscricaoEstadual.removeCaracteresExcetoOnlyNumero().isNotEmpty())
                            {
                                writer.WriteStartElement("IE");
                                writer.WriteString(o.Recebedor.getFormatInscricaoEstadual());
                                writer.WriteEndElement();
                            }
                            // Closes entrega.
                            writer.WriteEndElement();
                        }
                        // getAllAutorizadoDownloadXmlNfe returns plain strings. They are written
                        // below exactly as returned, with no formatting or filtering.
                        var list_autoriza_download_xml = o.getAllAutorizadoDownloadXmlNfe();
                        // At most ten authorized downloaders are written; any entries after the
                        // tenth are dropped silently. A value of exactly 14 characters is treated
                        // as a CNPJ and any other length as a CPF, so the values are expected to
                        // be digits only.
                        foreach (var i in list_autoriza_download_xml.Take(10))
                        {
                            // Each value gets its own autXML wrapper. For example, a 14-character
                            // value goes under CNPJ, while an 11-character value, or any other
                            // length, goes under CPF.
                            writer.WriteStartElement("autXML");
                            if (i.Length.Equals(14))
                            {
                                writer.WriteStartElement("CNPJ");
                                writer.WriteString(i);
                                writer.WriteEndElement();
                            }
                            else
                            {
                                writer.WriteStartElement("CPF");
                                writer.WriteString(i);
                                writer.WriteEndElement();
                            }
                            writer.WriteEndElement();
                        }
                        #endregion
                        #region Produto NFe
                        // sequencia feeds only the nItem attribute of each det. It is not stored
                        // on the item and is not used for DFeReferenciado, which reads i.Linha
                        // instead.
                        Int32 sequencia = 1;
                        // ProdutosForNFe is enumerated here for the det groups and again in the
                        // totals, for the destination-state sums and the IBS/CBS presence test.
                        // The det groups and those totals therefore rely on the same member.
                        foreach (Movimento_Produto i in o.ProdutosForNFe)
                        {
                            writer.WriteStartElement("det");
                            // nItem starts at 1 and rises by one per product, in the order
                            // ProdutosForNFe yields the products.
                            writer.WriteAttributeString("nItem", sequencia.ToString());
                            sequencia++;
                            // prod holds the commercial and taxable identification, quantities and
                            // values, then the optional fuel, lot and medicine groups. It is
                            // closed before imposto opens as a sibling inside det.
                            writer.WriteStartElement("prod");
                            writer.WriteStartElement("cProd");
                            // cProd is the product's code for the branch, from
                            // getCodigo_PadraoFilial after toNFeRemoveEspeciais.
                            writer.WriteString(i.Produto.getCodigo_PadraoFilial.toNFeRemoveEspeciais());
                            writer.WriteEndElement();
                            writer.WriteStartElement("cEAN");
                            // Any code that ProdutoBLL.isValidEan rejects, including an empty one,
                            // is sent as the literal "SEM GTIN". cEANTrib below applies the same
                            // rule.
                            writer.WriteString(!ProdutoBLL.isValidEan(i.Produto.getCodigo_EAN__NF.toNFeRemoveEspeciais()) ? "SEM GTIN" : i.Produto.getCodigo_EAN__NF.toNFeRemoveEspeciais());
                            writer.WriteEndElement();
                            // cBarra copies Codigo_EAN raw, without the filtering applied to cEAN.
                            // Codigo_EAN must not be null, or reading Length throws.
                            if (i.Produto.Codigo_EAN.Length >= 3)
                            {
                                writer.WriteStartElement("cBarra");
                                writer.WriteString(i.Produto.Codigo_EAN);
                                writer.WriteEndElement();
                            }
                            // xProd uses getNomeNota on the product, filtered by
                            // toNFeRemoveEspeciais.
                            writer.WriteStartElement("xProd");
                            writer.WriteString(i.Produto.getNomeNota.toNFeRemoveEspeciais());
                            writer.WriteEndElement();
                            writer.WriteStartElement("NCM");
                            // Dots and dashes are stripped from the NCM, so "8471.30-12" becomes
                            // "84713012".
                            writer.WriteString(i.Produto.NCM.toNFeRemoveEspeciais().Replace(".", String.Empty).Replace("-", String.Empty));
                            writer.WriteEndElement();
                            // If the product has no CEST of its own, one is looked up by NCM. The
                            // tag is omitted when neither source yields one.
                            Cest localizarCest = i.Produto.CESTobj.Ide.isEmpty() ? CestBLL.getByNCM(i.Produto.NCM) : i.Produto.CESTobj;
                            if (localizarCest.Ide.isNotEmpty())
                            {
                                // CEST writes the Codigo of whichever record was chosen just
                                // above, either the product's own or the one found by NCM.
                                writer.WriteStartElement("CEST");
                                writer.WriteString(localizarCest.Codigo.toNFeRemoveEspeciais());
                                writer.WriteEndElement();
                            }
                            // indEscala is written only for "S" or "N". CNPJFab is written only
                            // inside that case.
                            if (i.Produto.Indicador_Escala.Equals('S'.ToString()) || i.Produto.Indicador_Escala.Equals('N'.ToString()))
                            {
                                writer.WriteStartElement("indEscala");
                                writer.WriteString(i.Produto.Indicador_Escala);
                                writer.WriteEndElement();
                                if (i.Produto.CNPJ_Fabricante.isNotEmpty())
                                {
                                    writer.WriteStartElement("CNPJFab");
                                    writer.WriteString(i.Produto.CNPJ_Fabricante.removeCaracteresEspeciais());
                                    writer.WriteEndElement();
                                }
                            }
                            // cBenef is written exactly as stored in the item's CodigoBenefUf,
                            // without filtering, and is omitted when null or empty.
                            if (!string.IsNullOrEmpty(i.CodigoBenefUf))
                            {
                                writer.WriteStartElement("cBenef");
                                writer.WriteString(i.CodigoBenefUf);
                                writer.WriteEndElement();
                            }
                            if (i.Produto.ExTipi.isNotEmpty())
                            {
                                // EXTIPI is the product's ExTipi, written unfiltered and omitted
                                // when empty.
                                writer.WriteStartElement("EXTIPI");
                                writer.WriteString(i.Produto.ExTipi);
                                writer.WriteEndElement();
                            }
                            // gCred needs both a benefit code and a positive value. A percentage
                            // alone produces nothing.
                            if (i.CreditoPresumidoCodigoBenef.isNotEmpty() && i.CreditoPresumidoValor.isGreaterThanZero())
                            {
                                writer.WriteStartElement("gCred");
                                writer.WriteStartElement("cCredPresumido");
                                writer.WriteString(i.CreditoPresumidoCodigoBenef);
                                writer.WriteEndElement();
                                writer.WriteStartElement("pCredPresumido");
                                writer.WriteString(i.CreditoPresumidoPerc.toNFeDecimal(4));
                                writer.WriteEndElement();
                                writer.WriteStartElement("vCredPresumido");
                                writer.WriteString(i.CreditoPresumidoValor.toNFeDecimal(2));
                                writer.WriteEndElement();
                                writer.WriteEndElement();
                            }

                            // CFOP is the item's own value, so the items of one document can carry
                            // different CFOPs.
                            writer.WriteStartElement("CFOP");
                            writer.WriteString(i.CFOP.ToString());
                            writer.WriteEndElement();
                            // uCom is the product's unit code. uTrib below comes from
                            // getUnidadeVendaOuTributavel__Unidade, so the two units can differ.
                            writer.WriteStartElement("uCom");
                            writer.WriteString(i.Produto.Unidade.Codigo.toNFeRemoveEspeciais());
                            writer.WriteEndElement();
                            // qCom has four decimals and vUnCom ten, while vProd uses the default
                            // precision of toNFeDecimal. The taxable quantity and unit value below
                            // repeat the same four and ten.
                            writer.WriteStartElement("qCom");
                            writer.WriteString(i.Qtde.toNFeDecimal(4));
                            writer.WriteEndElement();
                            writer.WriteStartElement("vUnCom");
                            writer.WriteString(i.Valor_Unit.toNFeDecimal(10));
                            writer.WriteEndElement();
                            writer.WriteStartElement("vProd");
                            writer.WriteString(i.Valor_Total.toNFeDecimal());
                            writer.WriteEndElement();
                            // cEANTrib repeats the cEAN decision on the same product code, so the
                            // two tags always agree, including when both read "SEM GTIN".
                            writer.WriteStartElement("cEANTrib");
                            writer.WriteString(!ProdutoBLL.isValidEan(i.Produto.getCodigo_EAN__NF.toNFeRemoveEspeciais()) ? "SEM GTIN" : i.Produto.getCodigo_EAN__NF.toNFeRemoveEspeciais());
                            writer.WriteEndElement();
                            if (i.Produto.Codigo_EAN.Length >= 3)
                            {
                                writer.WriteStartElement("cBarraTrib");
                                writer.WriteString(i.Produto.Codigo_EAN);
                                writer.WriteEndElement();
                            }
                            // uTrib, qTrib and vUnTrib come from their own getters rather than
                            // from the commercial unit, quantity and unit value, so the taxable
                            // trio can differ from the commercial one. qTrib has four decimals and
                            // vUnTrib ten.
                            writer.WriteStartElement("uTrib");
                            writer.WriteString(i.Produto.getUnidadeVendaOuTributavel__Unidade.toNFeRemoveEspeciais());
                            writer.WriteEndElement();
                            writer.WriteStartElement("qTrib");
                            writer.WriteString(i.getQtdeOuQtdeTributavel.toNFeDecimal(4));
                            writer.WriteEndElement();
                            writer.WriteStartElement("vUnTrib");
                            writer.WriteString(i.getValorUnitOuValorUnitTributavel.toNFeDecimal(10));
                            writer.WriteEndElement();
                            // The freight for the item depends on whether the sale is a delivery
                            // without CPF. The same flag is passed again for vOutro, so both
                            // values come from the same rule.
                            if (i.getValorFreteNfe(o.isDeliverySemCpf()).isNotZero())
                            {
                                // vFrete is omitted when the item's freight is zero. The test and
                                // the value call the same getter with the same delivery flag, so
                                // they cannot disagree.
                                writer.WriteStartElement("vFrete");
                                writer.WriteString(i.getValorFreteNfe(o.isDeliverySemCpf()).toNFeDecimal());
                                writer.WriteEndElement();
                            }
                            // Valor Total do Seguro - Produto
                            if (i.Valor_Seguro.isGreaterThanZero())
                            {
                                writer.WriteStartElement("vSeg");
                                writer.WriteString(i.Valor_Seguro.toNFeDecimal());
                                writer.WriteEndElement();
                            }
                            // Valor Desconto - Produto
                            if (i.getValorDescontoTotal.isGreaterThanZero())
                            {
                                // getValorDescontoTotal is the figure a product item writes here
                                // as vDesc. A service item writes the same getter inside ISSQN as
                                // vDescIncond.
                                writer.WriteStartElement("vDesc");
                                writer.WriteString(i.getValorDescontoTotal.toNFeDecimal());
                                writer.WriteEndElement();
                            }
                            // Outras Despesas Acessórias - Produto
                            if (i.getValorOutroNfe(o.isDeliverySemCpf()).isNotZero())
                            {
                                // vOutro is omitted when zero. For service items, the ISSQN group
                                // has its own vOutro from getValorOutroIssNfe, called with the
                                // same delivery flag.
                                writer.WriteStartElement("vOutro");
                                writer.WriteString(i.getValorOutroNfe(o.isDeliverySemCpf()).toNFeDecimal());
                                writer.WriteEndElement();
                            }
                            // indTot is always 1, so every item's vProd counts toward the total
                            // vProd.
                            writer.WriteStartElement("indTot");
                            writer.WriteString("1");
                            writer.WriteEndElement();
                            // The item's xPed and nItemPed are tested after toNFeRemoveEspeciais
                            // and written in that filtered form. These item-level order references
                            // are separate from the document-level xPed written in compra.
                            if (i.xPed.toNFeRemoveEspeciais().isNotEmpty())
                            {
                                writer.WriteStartElement("xPed");
                                writer.WriteString(i.xPed.toNFeRemoveEspeciais());
                                writer.WriteEndElement();
                            }
                            if (i.nItemPed.toNFeRemoveEspeciais().isNotEmpty())
                            {
                                writer.WriteStartElement("nItemPed");
                                writer.WriteString(i.nItemPed.toNFeRemoveEspeciais());
                                writer.WriteEndElement();
                            }
                            // The fuel group is written only when Produto_Especifico is 1. UFCons
                            // is then mandatory, while the GLP and natural gas percentages appear
                            // only when positive.
                            if (i.Produto.Produto_Especifico == 1)
                            {
                                // cProdANP and descANP are written as stored, with no filtering or
                                // emptiness check, so an empty value still produces the tag.
                                writer.WriteStartElement("comb");
                                writer.WriteStartElement("cProdANP");
                                writer.WriteString(i.Produto.CProdANP);
                                writer.WriteEndElement();
                                writer.WriteStartElement("descANP");
                                writer.WriteString(i.Produto.Desc_ANP);
                                writer.WriteEndElement();
                                if (i.Produto.pGLP > 0)
                                {
                                    writer.WriteStartElement("pGLP");
                                    writer.WriteString(i.Produto.pGLP.toNFeDecimal(4));
                                    writer.WriteEndElement();
                                }
                                if (i.Produto.pGNn > 0)
                                {
                                    writer.WriteStartElement("pGNn");
                                    writer.WriteString(i.Produto.pGNn.toNFeDecimal(4));
                                    writer.WriteEndElement();
                                }
                                if (i.Produto.pGNi > 0)
                                {
                                    writer.WriteStartElement("pGNi");
                                    writer.WriteString(i.Produto.pGNi.toNFeDecimal(4));
                                    writer.WriteEndElement();
                                }
                                // vPart has two decimals, unlike the four used for the GLP and
                                // natural gas percentages above it.
                                if (i.Produto.vPart > 0)
                                {
                                    writer.WriteStartElement("vPart");
                                    writer.WriteString(i.Produto.vPart.toNFeDecimal(2));
                                    writer.WriteEndElement();
                                }
                                // UFCons is written raw with no emptiness check, so every fuel
                                // item carries it.
                                writer.WriteStartElement("UFCons");
                                writer.WriteString(i.Produto.UFCons);
                                writer.WriteEndElement();
                                // pBio uses the default precision of toNFeDecimal and appears only
                                // when the biodiesel percentage is positive.
                                if (i.Produto.PercentualBiodiesel.isGreaterThanZero())
                                {
                                    writer.WriteStartElement("pBio");
                                    writer.WriteString(i.Produto.PercentualBiodiesel.toNFeDecimal());
                                    writer.WriteEndElement();
                                }
                                // origComb needs OrigemCombustivel to be non-empty. The three
                                // values inside come from getters on the product, not from
                                // OrigemCombustivel directly, and pOrig uses the default
                                // precision.
                                if (i.Produto.OrigemCombustivel.isNotEmpty())
                                {
                                    writer.WriteStartElement("origComb");
                                    writer.WriteStartElement("indImport");
                                    writer.WriteString(i.Produto.getIndicadorImportacaoOrigemCombustivel().ToString());
                                    writer.WriteEndElement();
                                    writer.WriteStartElement("cUFOrig");
                                    writer.WriteString(i.Produto.getUfOriginariaCombustivel().ToString());
                                    writer.WriteEndElement();
                                    writer.WriteStartElement("pOrig");
                                    writer.WriteString(i.Produto.getPercentualOriginarioUfOrigemCombustivel().toNFeDecimal());
                                    writer.WriteEndElement();
                                    writer.WriteEndElement();
                                }
                                // Closes comb.
                                writer.WriteEndElement();
                            }
                            // The medicine groups depend on isValidMed on the product. rastro,
                            // when written, comes before med inside prod.
                            if (i.Produto.isValidMed())
                            {
                                // When traceability applies, the lot data is generated rather than
                                // read from stock. The lot number comes from the Movimento, the
                                // quantity is the item quantity with three decimals, fabrication
                                // is one month before the movement date, and validity is the last
                                // day of the month six months after it.
                                if (i.isValidRastreabilidade(o)) //nLote | qLote | dFab | dVal
                                {
                                    // Example: with a movement date of March 15, dFab is February
                                    // 15 of the same year and dVal is September 30, the end of the
                                    // month six months later.
                                    writer.WriteStartElement("rastro");
                                    writer.WriteStartElement("nLote");
                                    writer.WriteString(o.createFakeNumeroLote());
                                    writer.WriteEndElement();
                                    writer.WriteStartElement("qLote");
                                    // qLote is the item quantity with three decimals, not the four
                                    // used for qCom.
                                    writer.WriteString(i.Qtde.toNFeDecimal(3));
                                    writer.WriteEndElement();
                                    writer.WriteStartElement("dFab");
                                    writer.WriteString(o.Data.AddMonths(-1).toNfeDate());
                                    writer.WriteEndElement();
                                    writer.WriteStartElement("dVal");
                                    writer.WriteString(o.Data.AddMonths(6).endOfMonth().toNfeDate());
                                    writer.WriteEndElement();
                                    writer.WriteEndElement();
                                }

                                // med always carries the ANVISA code and vPMC. Only the exemption
                                // reason between them is optional.
                                writer.WriteStartElement("med");
                                writer.WriteStartElement("cProdANVISA");
                                writer.WriteString(i.Produto.MedCodigoAnvisa);
                                writer.WriteEndElement();
                                // xMotivoIsencao is written only when the ANVISA code is exactly
                                // "ISENTO", with that casing.
                                if (i.Produto.MedCodigoAnvisa.Equals("ISENTO"))
                                {
                                    writer.WriteStartElement("xMotivoIsencao");
                                    writer.WriteString(i.Produto.MotivoIsencaoAnvisa);
                                    writer.WriteEndElement();
                                }
                                // vPMC is the product's maximum consumer price with the default
                                // precision.
                                writer.WriteStartElement("vPMC");
                                writer.WriteString(i.Produto.MedPrecoMaximoConsumidor.toNFeDecimal());
                                writer.WriteEndElement();
                                writer.WriteEndElement();
                            }
                            // Closes prod. imposto opens next as a sibling inside det.
                            writer.WriteEndElement();
                            writer.WriteStartElement("imposto");
                            writer.WriteStartElement("vTotTrib"); // 02/09/19 - Este grupo de tag eram obrigatórias nas versões 3.x. Na versão 4.0 não é obrigatório mais ficou por causa da legislação
                            // The item's vTotTrib comes from Valor_Aprox_Trib on the item. The
                            // document total later uses the Movimento's own Valor_Aprox_Trib, not
                            // a sum computed here.
                            writer.WriteString(i.Valor_Aprox_Trib.toNFeDecimal());
                            writer.WriteEndElement();
                            // ICMS or ISSQN, IPI, PIS, COFINS, the interstate share and IS are
                            // written only when the document is not exclusively IBS/CBS. The
                            // IBSCBS group below is decided independently.
                            if (o.isNotExclusivoIbsCbs())
                            {
                                //ICMS
                                if (i.Produto.isNotServico())
                                {
                                    //ICMS
                                    writer.WriteStartElement("ICMS");
                                    // The ICMS subgroup tag name depends on the model and on
                                    // whether interstate sharing applies. The CST branch chosen
                                    // below must fill the fields that this tag expects.
                                    writer.WriteStartElement(i.getICMS_CST_Tag_Grupo(o.Dados_NFe.Modelo, o.checkExigePartilhaICMS()));
                                    // orig is the first child of every ICMS subgroup and comes
                                    // before the CST or CSOSN tag.
                                    writer.WriteStartElement("orig");
                                    writer.WriteString(i.Origem_Mercadoria.ToString());
                                    writer.WriteEndElement();

                                    // When ICMS_CST is filled, it is written as CST even if CSOSN
                                    // is also filled. CSOSN is written only when ICMS_CST is
                                    // empty.
                                    if (i.ICMS_CST.isNotEmpty())
                                    {
                                        //só acontece para NFe
                                        writer.WriteStartElement("CST");
                                        writer.WriteString(i.ICMS_CST.ToString());
                                        writer.WriteEndElement();
                                    }
                                    else
                                    {
                                        // A CSOSN field holding a single-phase (monofásico) code
                                        // is written under the tag CST, not CSOSN.
                                        writer.WriteStartElement(ClasseImposto.listAllCstMonofasico().Contains(i.CSOSN) ? "CST" : "CSOSN");
                                        writer.WriteString(i.CSOSN.ToString());
                                        writer.WriteEndElement();
                                    }

                                    //ICMS00
                                    var cst = String.IsNullOrEmpty(i.CSOSN) ? i.ICMS_CST : i.CSOSN;
                                    // A Simples Nacional code that grants credit writes only the
                                    // credit percentage and the credit value.
                                    if (ClasseImposto.listCSOSN_Normal.Contains(cst) && ClasseImposto.listCST_Perc_Cred.Contains(cst))
                                    {
                                        //CredIcms SN PERCENTUAL
                                        writer.WriteStartElement("pCredSN");
                                        // In this credit branch, the CSOSN lists decide alone.
                                        // Only the credit percentage and value are written, with
                                        // no base, rate or ICMS value.
                                        writer.WriteString(i.Perc_Cred_ICMS.toNFeDecimal());
                                        writer.WriteEndElement();
                                        writer.WriteStartElement("vCredICMSSN"); //aliquota efetiva a ser informada
                                        writer.WriteString(i.Valor_Cred_ICMS.toNFeDecimal());
                                        writer.WriteEndElement();
                                    }
                                    else if (ClasseImposto.listCST_Normal.Contains(cst))
                                    {
                                        //ICMS Normal
                                        writer.WriteStartElement("modBC");
                                        // This branch and those after it are tried in order, and
                                        // only the first list holding cst is used. cst is CSOSN
                                        // when that is filled and ICMS_CST otherwise. A code found
                                        // in none of the lists leaves the subgroup with just orig
                                        // and the code tag.
                                        writer.WriteString(i.modBC.ToString());
                                        writer.WriteEndElement();
                                        writer.WriteStartElement("vBC");
                                        writer.WriteString(i.Base_ICMS.toNFeDecimal());
                                        writer.WriteEndElement();
                                        writer.WriteStartElement("pICMS");
                                        writer.WriteString(i.ICMS_Perc.toNFeDecimal());
                                        writer.WriteEndElement();
                                        writer.WriteStartElement("vICMS");
                                        writer.WriteString(i.Valor_ICMS.toNFeDecimal());
                                        writer.WriteEndElement();
                                        // pFCP and vFCP are written as a pair, keyed on the
                                        // percentage alone. A positive value with a zero
                                        // percentage writes neither.
                                        if (i.pFCP.isGreaterThanZero())
                                        {
                                            writer.WriteStartElement("pFCP");
                                            writer.WriteString(i.pFCP.toNFeDecimal());
                                            writer.WriteEndElement();
                                            writer.WriteStartElement("vFCP");
                                            writer.WriteString(i.vFCP.toNFeDecimal());
                                            writer.WriteEndElement();
                                        }
                                    }
                                    else if (ClasseImposto.listCST_ST.Contains(cst))
                                    {
                                        // The ST branch has no own-ICMS fields. modBCST comes
                                        // first, then the optional MVA and base reduction, then
                                        // the ST base, rate and value.
                                        writer.WriteStartElement("modBCST");
                                        writer.WriteString(i.modBCST.ToString());
                                        writer.WriteEndElement();
                                        if (i.ICMS_BCST_MVA.isGreaterThanZero())
                                        {
                                            writer.WriteStartElement("pMVAST");
                                            writer.WriteString(i.ICMS_BCST_MVA.toNFeDecimal());
                                            writer.WriteEndElement();
                                        }
                                        if (i.pRedBCST.isGreaterThanZero())
                                        {
                                            writer.WriteStartElement("pRedBCST");
                                            writer.WriteString(i.pRedBCST.toNFeDecimal());
                                            writer.WriteEndElement();
                                        }
                                        // vBCST, pICMSST and vICMSST are always written in this
                                        // branch, even when they are zero.
                                        writer.WriteStartElement("vBCST");
                                        writer.WriteString(i.Base_ICMS_ST.toNFeDecimal());
                                        writer.WriteEndElement();
                                        writer.WriteStartElement("pICMSST");
                                        writer.WriteString(i.ICMS_Perc_ST.toNFeDecimal());
                                        writer.WriteEndElement();
                                        writer.WriteStartElement("vICMSST");
                                        writer.WriteString(i.Valor_ICMS_ST.toNFeDecimal());
                                        writer.WriteEndElement();

                                        #region "Fundo pobreza"
                                        // The ST poverty-fund fields are considered for a final
                                        // consumer, or when both the value and the percentage are
                                        // positive. Each field is then still written only if it is
                                        // positive.
                                        if (o.isConsumidorFinal() || (i.vFCPST.isGreaterThanZero() && i.pFCPST.isGreaterThanZero()))
                                        {
                                            if (i.vBCFCPST.isGreaterThanZero())
                                            {
                                                writer.WriteStartElement("vBCFCPST");
                                                writer.WriteString(i.vBCFCPST.toNFeDecimal());
                                                writer.WriteEndElement();
                                            }

                                            if (i.pFCPST.isGreaterThanZero())
                                            {
                                                writer.WriteStartElement("pFCPST");
                                                writer.WriteString(i.pFCPST.toNFeDecimal());
                                                writer.WriteEndElement();
                                            }

                                            if (i.vFCPST.isGreaterThanZero())
                                            {
                                                writer.WriteStartElement("vFCPST");
                                                writer.WriteString(i.vFCPST.toNFeDecimal());
                                                writer.WriteEndElement();
                                            }
                                        }
                                        #endregion

                                        // This test uses the CSOSN directly, not cst. A normal CST
                                        // with an empty CSOSN therefore never writes credit fields
                                        // here.
                                        if (ClasseImposto.listCST_Perc_Cred.Contains(i.CSOSN))
                                        {
                                            //CredIcms SN PERCENTUAL
                                            writer.WriteStartElement("pCredSN");
                                            writer.WriteString(i.Perc_Cred_ICMS.toNFeDecimal());
                                            writer.WriteEndElement();
                                            writer.WriteStartElement("vCredICMSSN"); //aliquota efetiva a ser informada
                                            writer.WriteString(i.Valor_Cred_ICMS.toNFeDecimal());
                                            writer.WriteEndElement();
                                        }
                                    }
                                    else if (ClasseImposto.listCST_10.Contains(cst))
                                    {
                                        //ICMS parcialmente 
                                        writer.WriteStartElement("modBC");
                                        // The CST 10 branch writes, in this order, the own ICMS,
                                        // its FCP, the ST part, the ST FCP, the sharing fields and
                                        // the ST relief.
                                        writer.WriteString(i.modBC.ToString());
                                        writer.WriteEndElement();
                                        writer.WriteStartElement("vBC");
                                        writer.WriteString(i.Base_ICMS.toNFeDecimal());
                                        writer.WriteEndElement();

                                        // pRedBC is written only when interstate sharing applies
                                        // to the item and the reduction is positive.
                                        if (i.checkExigeGrupoPartilhaICMS(o.checkExigePartilhaICMS(), o.Dados_NFe.Modelo) && i.pRedBC.isGreaterThanZero())
                                        {
                                            // Example: with sharing in effect and a pRedBC of 20,
                                            // pRedBC is written between vBC and pICMS. Without
                                            // sharing, the same 20 is left out.
                                            writer.WriteStartElement("pRedBC");
                                            writer.WriteString(i.pRedBC.toNFeDecimal());
                                            writer.WriteEndElement();
                                        }

                                        writer.WriteStartElement("pICMS");
                                        writer.WriteString(i.ICMS_Perc.toNFeDecimal());
                                        writer.WriteEndElement();
                                        writer.WriteStartElement("vICMS");
                                        writer.WriteString(i.Valor_ICMS.toNFeDecimal());
                                        writer.WriteEndElement();

                                        #region "Fundo pobreza"
                                        // Without sharing, a positive FCP percentage is enough for
                                        // a final consumer. Otherwise both the value and the
                                        // percentage must be positive.
                                        if ((i.pFCP.isGreaterThanZero() && o.isConsumidorFinal() && !i.checkExigeGrupoPartilhaICMS(o.checkExigePartilhaICMS(), o.Dados_NFe.Modelo)) ||
                                            ((i.vFCP > 0) && (i.pFCP > 0)))
                                        {
                                            // The three FCP fields are written together once the
                                            // condition holds. vBCFCP has no test of its own and
                                            // can be written as zero.
                                            writer.WriteStartElement("vBCFCP");
                                            writer.WriteString(i.vBCFCP.toNFeDecimal());
                                            writer.WriteEndElement();
                                            writer.WriteStartElement("pFCP");
                                            writer.WriteString(i.pFCP.toNFeDecimal());
                                            writer.WriteEndElement();
                                            writer.WriteStartElement("vFCP");
                                            writer.WriteString(i.vFCP.toNFeDecimal());
                                            writer.WriteEndElement();
                                        }
                                        #endregion

                                        writer.WriteStartElement("modBCST");
                                        writer.WriteString(i.modBCST.ToString());
                                        writer.WriteEndElement();
                                        if (i.ICMS_BCST_MVA > 0)
                                        {
                                            writer.WriteStartElement("pMVAST");
                                            writer.WriteString(i.ICMS_BCST_MVA.toNFeDecimal());
                                            writer.WriteEndElement();
                                        }
                                        if (i.pRedBCST > 0)
                                        {
                                            writer.WriteStartElement("pRedBCST");
                                            writer.WriteString(i.pRedBCST.toNFeDecimal());
                                            writer.WriteEndElement();
                                        }
                                        writer.WriteStartElement("vBCST");
                                        writer.WriteString(i.Base_ICMS_ST.toNFeDecimal());
                                        writer.WriteEndElement();
                                        writer.WriteStartElement("pICMSST");
                                        writer.WriteString(i.ICMS_Perc_ST.toNFeDecimal());
                                        writer.WriteEndElement();
                                        writer.WriteStartElement("vICMSST");
                                        writer.WriteString(i.Valor_ICMS_ST.toNFeDecimal());
                                        writer.WriteEndElement();

                                        #region "Fundo pobreza ST"
                                        // ST FCP follows the same pattern as FCP above: either the
                                        // final-consumer shortcut, which sharing blocks, or both
                                        // ST values positive.
                                        if ((i.pFCPST.isGreaterThanZero() && o.isConsumidorFinal() && !i.checkExigeGrupoPartilhaICMS(o.checkExigePartilhaICMS(), o.Dados_NFe.Modelo)) ||
                                            ((i.pFCPST > 0) && (i.vFCPST > 0)))
                                        {
                                            writer.WriteStartElement("vBCFCPST");
                                            writer.WriteString(i.vBCFCPST.toNFeDecimal());
                                            writer.WriteEndElement();
                                            writer.WriteStartElement("pFCPST");
                                            writer.WriteString(i.pFCPST.toNFeDecimal());
                                            writer.WriteEndElement();
                                            writer.WriteStartElement("vFCPST");
                                            writer.WriteString(i.vFCPST.toNFeDecimal());
                                            writer.WriteEndElement();
                                        }
                                        #endregion

                                        // With interstate sharing, pBCOp takes the recipient-state
                                        // ICMS percentage, and UFST takes the client's state in
                                        // upper case.
                                        if (i.checkExigeGrupoPartilhaICMS(o.checkExigePartilhaICMS(), o.Dados_NFe.Modelo))
                                        {
                                            // pBCOp is omitted when pICMSUFDest is zero, but UFST
                                            // is always written once sharing applies.
                                            if (i.pICMSUFDest > 0)
                                            {
                                                writer.WriteStartElement("pBCOp");
                                                writer.WriteString(i.pICMSUFDest.toNFeDecimal());
                                                writer.WriteEndElement();
                                            }
                                            writer.WriteStartElement("UFST");
                                            writer.WriteString(o.Cli_For.UF.ToUpper());
                                            writer.WriteEndElement();
                                        }

                                        #region "ICMSDesonerado"
                                        // The ST relief pair needs both a positive value and a
                                        // non-zero reason.
                                        if (i.ValorIcmsStDesonerado.isGreaterThanZero() && i.MotDesIcmsSt.isNotZero())
                                        {
                                            writer.WriteStartElement("vICMSSTDeson");
                                            writer.WriteString(i.ValorIcmsStDesonerado.toNFeDecimal());
                                            writer.WriteEndElement();
                                            writer.WriteStartElement("motDesICMSST");
                                            writer.WriteString(i.MotDesIcmsSt.ToString());
                                            writer.WriteEndElement();
                                        }
                                        #endregion
                                    }
                                    else if (ClasseImposto.listCST_Red.Contains(cst))
                                    {
                                        //ICMS Red BC
                                        writer.WriteStartElement("modBC");
                                        // In the reduced-base branch, pRedBC is always written,
                                        // even when zero, and comes before vBC.
                                        writer.WriteString(i.modBC.ToString());
                                        writer.WriteEndElement();
                                        writer.WriteStartElement("pRedBC");
                                        writer.WriteString(i.pRedBC.toNFeDecimal());
                                        writer.WriteEndElement();
                                        writer.WriteStartElement("vBC");
                                        writer.WriteString(i.Base_ICMS.toNFeDecimal());
                                        writer.WriteEndElement();
                                        writer.WriteStartElement("pICMS");
                                        writer.WriteString(i.ICMS_Perc.toNFeDecimal());
                                        writer.WriteEndElement();
                                        writer.WriteStartElement("vICMS");
                                        writer.WriteString(i.Valor_ICMS.toNFeDecimal());
                                        writer.WriteEndElement();

                                        #region "Fundo pobreza"
                                        // Here, unlike CST 10, sharing does not block the
                                        // final-consumer shortcut. A positive pFCP for a final
                                        // consumer is enough.
                                        if ((i.pFCP.isGreaterThanZero() && o.isConsumidorFinal()) ||
                                         ((i.vFCP > 0) && (i.pFCP > 0)))
                                        {
                                            writer.WriteStartElement("vBCFCP");
                                            writer.WriteString(i.vBCFCP.toNFeDecimal());
                                            writer.WriteEndElement();
                                            writer.WriteStartElement("pFCP");
                                            writer.WriteString(i.pFCP.toNFeDecimal());
                                            writer.WriteEndElement();
                                            writer.WriteStartElement("vFCP");
                                            writer.WriteString(i.vFCP.toNFeDecimal());
                                            writer.WriteEndElement();
                                        }
                                        #endregion

                                        #region "ICMSDesonerado" //https://www.nfe.fazenda.gov.br/portal/exibirArquivo.aspx?conteudo=oi67BWkME5s=
                                        // Either a relief value or a reason alone emits the whole
                                        // relief group. A reason with a zero value is written with
                                        // 0.00.
                                        if (i.vICMSDeson.isGreaterThanZero() || i.motDesICMS.isGreaterThanZero())
                                        {
                                            writer.WriteStartElement("vICMSDeson");
                                            writer.WriteString(i.vICMSDeson.toNFeDecimal());
                                            writer.WriteEndElement();
                                            writer.WriteStartElement("motDesICMS");
                                            writer.WriteString(i.motDesICMS.ToString());
                                            writer.WriteEndElement();
                                            // indDeduzDeson comes from getIndDeduzDesonNfe and is
                                            // written whenever the relief group is.
                                            writer.WriteStartElement("indDeduzDeson");
                                            writer.WriteString(i.getIndDeduzDesonNfe());
                                            writer.WriteEndElement();
                                        }
                                        #endregion
                                    }
                                    else if (ClasseImposto.listCST_Isenta_Com_ST.Contains(cst))
                                    {
                                        // This branch writes only ST fields, their FCP and the
                                        // relief group. There is no own-ICMS base, rate or value.
                                        writer.WriteStartElement("modBCST");
                                        writer.WriteString(i.modBCST.ToString());
                                        writer.WriteEndElement();
                                        if (i.ICMS_BCST_MVA > 0)
                                        {
                                            writer.WriteStartElement("pMVAST");
                                            writer.WriteString(i.ICMS_BCST_MVA.toNFeDecimal());
                                            writer.WriteEndElement();
                                        }
                                        if (i.pRedBCST > 0)
                                        {
                                            writer.WriteStartElement("pRedBCST");
                                            writer.WriteString(i.pRedBCST.toNFeDecimal());
                                            writer.WriteEndElement();
                                        }
                                        writer.WriteStartElement("vBCST");
                                        writer.WriteString(i.Base_ICMS_ST.toNFeDecimal());
                                        writer.WriteEndElement();
                                        writer.WriteStartElement("pICMSST");
                                        writer.WriteString(i.ICMS_Perc_ST.toNFeDecimal());
                                        writer.WriteEndElement();
                                        writer.WriteStartElement("vICMSST");
                                        writer.WriteString(i.Valor_ICMS_ST.toNFeDecimal());
                                        writer.WriteEndElement();

                                        #region "Fundo pobreza ST"
                                        if ((i.pFCPST.isGreaterThanZero() && o.isConsumidorFinal()) ||
                                         ((i.vFCPST > 0) && (i.pFCPST > 0)))
                                        {
                                            writer.WriteStartElement("vBCFCPST");
                                            writer.WriteString(i.vBCFCPST.toNFeDecimal());
                                            writer.WriteEndElement();
                                            writer.WriteStartElement("pFCPST");
                                            writer.WriteString(i.pFCPST.toNFeDecimal());
                                            writer.WriteEndElement();
                                            writer.WriteStartElement("vFCPST");
                                            writer.WriteString(i.vFCPST.toNFeDecimal());
                                            writer.WriteEndElement();
                                        }
                                        #endregion

                                        #region "ICMSDesonerado"
                                        if (i.vICMSDeson.isGreaterThanZero() || i.motDesICMS.isGreaterThanZero())
                                        {
                                            writer.WriteStartElement("vICMSDeson");
                                            writer.WriteString(i.vICMSDeson.toNFeDecimal());
                                            writer.WriteEndElement();
                                            writer.WriteStartElement("motDesICMS");
                                            writer.WriteString(i.motDesICMS.ToString());
                                            writer.WriteEndElement();
                                            writer.WriteStartElement("indDeduzDeson");
                                            writer.WriteString(i.getIndDeduzDesonNfe());
                                            writer.WriteEndElement();
                                        }
                                        #endregion
                                    }
                                    else if (ClasseImposto.listCST_ST_Ret.Contains(cst))
                                    {
                                        // The ST retention group varies by model. The repasse form
                                        // carries the destination-state base and value, while the
                                        // other form carries the ST rate, the substitute's ICMS,
                                        // and the optional FCP and effective fields.
                                        if (i.checkExigeGrupoRepasseST(o.Dados_NFe.Modelo))
                                        {
                                            // In the repasse form, all four amounts are always
                                            // written, even when zero, in the order retained base,
                                            // retained value, destination base, destination value.
                                            writer.WriteStartElement("vBCSTRet");
                                            writer.WriteString(i.Base_ICMS_ST_Ret.toNFeDecimal());
                                            writer.WriteEndElement();

                                            writer.WriteStartElement("vICMSSTRet");
                                            writer.WriteString(i.Valor_ICMS_ST_Ret.toNFeDecimal());
                                            writer.WriteEndElement();

                                            writer.WriteStartElement("vBCSTDest");
                                            writer.WriteString(i.Base_ICMS_ST_Ret_UF_Dest.toNFeDecimal());
                                            writer.WriteEndElement();

                                            writer.WriteStartElement("vICMSSTDest");
                                            writer.WriteString(i.Valor_ICMS_ST_Ret_UF_Dest.toNFeDecimal());
                                            writer.WriteEndElement();
                                        }
                                        else
                                        {
                                            writer.WriteStartElement("vBCSTRet");
                                            writer.WriteString(i.Base_ICMS_ST_Ret.toNFeDecimal());
                                            writer.WriteEndElement();


                                            // pST comes from the getPst getter rather than a
                                            // stored field. vICMSSubstituto follows it and comes
                                            // before vICMSSTRet.
                                            writer.WriteStartElement("pST");
                                            writer.WriteString(i.getPst.toNFeDecimal());
                                            writer.WriteEndElement();

                                            writer.WriteStartElement("vICMSSubstituto");
                                            writer.WriteString(i.ValorIcmsSubstituto.toNFeDecimal());
                                            writer.WriteEndElement();

                                            writer.WriteStartElement("vICMSSTRet");
                                            writer.WriteString(i.Valor_ICMS_ST_Ret.toNFeDecimal());
                                            writer.WriteEndElement();

                                            // The retained FCP fields appear only when the
                                            // retained FCP percentage is non-zero.
                                            if (i.pFCPSTRet.isNotZero())
                                            {
                                                writer.WriteStartElement("vBCFCPSTRet");
                                                writer.WriteString(i.vBCFCPSTRet.toNFeDecimal());
                                                writer.WriteEndElement();


                                                writer.WriteStartElement("pFCPSTRet");
                                                writer.WriteString(i.pFCPSTRet.toNFeDecimal());
                                                writer.WriteEndElement();


                                                writer.WriteStartElement("vFCPSTRet");
                                                writer.WriteString(i.vFCPSTRet.toNFeDecimal());
                                                writer.WriteEndElement();
                                            }

                                            // The effective ICMS group is keyed on the effective
                                            // base alone. Its percentages are written with four
                                            // decimals.
                                            if (i.IcmsEfetivoBc.isGreaterThanZero())
                                            {
                                                // Example: an IcmsEfetivoBc of 0 with an
                                                // IcmsEfetivoPerc of 12 writes no effective group at
                                                // all, since only the base is tested.
                                                writer.WriteStartElement("pRedBCEfet");
                                                writer.WriteString(i.IcmsEfetivoPercRedBc.toNFeDecimal(4));
                                                writer.WriteEndElement();
                                                writer.WriteStartElement("vBCEfet");
                                                writer.WriteString(i.IcmsEfetivoBc.toNFeDecimal());
                                                writer.WriteEndElement();
                                                writer.WriteStartElement("pICMSEfet");
                                                writer.WriteString(i.IcmsEfetivoPerc.toNFeDecimal(4));
                                                writer.WriteEndElement();
                                                writer.WriteStartElement("vICMSEfet");
                                                writer.WriteString(i.IcmsEfetivoValor.toNFeDecimal());
                                                writer.WriteEndElement();
                                            }
                                        }
                                    }
                                    else if (ClasseImposto.listCST_Isento.Contains(cst))
                                    {
                                        #region "ICMSDesonerado"
                                        // For exempt CSTs, only the relief group can appear.
                                        // Without a relief value or reason, the subgroup holds
                                        // just orig and the code.
                                        if (i.vICMSDeson.isGreaterThanZero() || i.motDesICMS.isGreaterThanZero())
                                        {
                                            writer.WriteStartElement("vICMSDeson");
                                            writer.WriteString(i.vICMSDeson.toNFeDecimal());
                                            writer.WriteEndElement();
                                            writer.WriteStartElement("motDesICMS");
                                            writer.WriteString(i.motDesICMS.ToString());
                                            writer.WriteEndElement();
                                            writer.WriteStartElement("indDeduzDeson");
                                            writer.WriteString(i.getIndDeduzDesonNfe());
                                            writer.WriteEndElement();
                                        }
                                        #endregion
                                    }
                                    else if (ClasseImposto.listCST_Diferido.Contains(cst))
                                    {
                                        // Example: pDif 0, pRedBC 0 and a Base_ICMS of 100 write
                                        // vBC but omit pRedBC. With pDif 33.33, the same item also
                                        // writes pRedBC as zero, together with pICMS, vICMSOp,
                                        // vICMSDif and vICMS even where they are zero.
                                        writer.WriteStartElement("modBC");
                                        writer.WriteString(i.modBC.ToString());
                                        writer.WriteEndElement();
                                        // In deferral, a non-zero pDif forces pRedBC, vBC, pICMS,
                                        // vICMSOp, vICMSDif and vICMS to be written, even when
                                        // they are zero. Without deferral, each is written only
                                        // when it is non-zero.
                                        if (i.pRedBC.isNotZero() || i.pDif.isNotZero())
                                        {
                                            writer.WriteStartElement("pRedBC");
                                            writer.WriteString(i.pRedBC.toNFeDecimal());
                                            writer.WriteEndElement();
                                        }
                                        // cBenefRBC is written only when a base reduction is
                                        // actually present.
                                        if (i.CodigoBenefRbc.isNotEmpty() && i.pRedBC.isNotZero())
                                        {
                                            // cBenefRBC follows pRedBC in the output. It is
                                            // skipped when pRedBC is zero, even if a code is set,
                                            // and also when pDif alone has forced pRedBC to be
                                            // written.
                                            writer.WriteStartElement("cBenefRBC");
                                            writer.WriteString(i.CodigoBenefRbc);
                                            writer.WriteEndElement();
                                        }
                                        if (i.Base_ICMS.isNotZero() || i.pDif.isNotZero())
                                        {
                                            writer.WriteStartElement("vBC");
                                            writer.WriteString(i.Base_ICMS.toNFeDecimal());
                                            writer.WriteEndElement();
                                        }
                                        if (i.ICMS_Perc.isNotZero() || i.pDif.isNotZero())
                                        {
                                            writer.WriteStartElement("pICMS");
                                            writer.WriteString(i.ICMS_Perc.toNFeDecimal());
                                            writer.WriteEndElement();
                                        }

                                        if (i.vICMSOp.isNotZero() || i.pDif.isNotZero())
                                        {
                                            writer.WriteStartElement("vICMSOp");
                                            writer.WriteString(i.vICMSOp.toNFeDecimal());
                                            writer.WriteEndElement();
                                        }

                                        if (i.pDif.isNotZero())
                                        {
                                            // pDif appears only when it is non-zero. The fields
                                            // around it can still appear without it when their own
                                            // value is non-zero.
                                            writer.WriteStartElement("pDif");
                                            writer.WriteString(i.pDif.toNFeDecimal());
                                            writer.WriteEndElement();
                                        }

                                        if (i.vICMSDif.isNotZero() || i.pDif.isNotZero())
                                        {
                                            writer.WriteStartElement("vICMSDif");
                                            writer.WriteString(i.vICMSDif.toNFeDecimal());
                                            writer.WriteEndElement();
                                        }

                                        if (i.Valor_ICMS.isNotZero() || i.pDif.isNotZero())
                                        {
                                            writer.WriteStartElement("vICMS");
                                            writer.WriteString(i.Valor_ICMS.toNFeDecimal());
                                            writer.WriteEndElement();
                                        }
                                        #region "Fundo pobreza"
                                        if ((i.pFCP.isGreaterThanZero() && o.isConsumidorFinal()) ||
                                         ((i.vFCP > 0) && (i.pFCP > 0)))
                                        {
                                            writer.WriteStartElement("vBCFCP");
                                            writer.WriteString(i.vBCFCP.toNFeDecimal());
                                            writer.WriteEndElement();
                                            writer.WriteStartElement("pFCP");
                                            writer.WriteString(i.pFCP.toNFeDecimal());
                                            writer.WriteEndElement();
                                            writer.WriteStartElement("vFCP");
                                            writer.WriteString(i.vFCP.toNFeDecimal());
                                            writer.WriteEndElement();
                                        }
                                        #endregion

                                        // The deferred FCP group needs both a positive percentage
                                        // and a positive value. vFCPEfet then follows regardless
                                        // of its own value.
                                        if (i.PercFcpDif.isGreaterThanZero() && i.ValorFcpDif.isGreaterThanZero())
                                        {
                                            // pFCPDif, vFCPDif and vFCPEfet are written in that
                                            // order as one block after the regular FCP fields.
                                            writer.WriteStartElement("pFCPDif");

                                            writer.WriteString(i.PercFcpDif.toNFeDecimal());

                                            writer.WriteEndElement();
                                            writer.WriteStartElement("vFCPDif");

                                            writer.WriteString(i.ValorFcpDif.toNFeDecimal());

                                            writer.WriteEndElement();
                                            writer.WriteStartElement("vFCPEfet");

                                            writer.WriteString(i.ValorFcpEfet.toNFeDecimal());

                                            writer.WriteEndElement();
                                        }
                                    }
                                    else if (ClasseImposto.listCST_70.Contains(cst))
                                    {
                                        // CST 70 always writes pRedBC, like the reduced-base
                                        // branch. It then writes the FCP, the ST part, the ST FCP
                                        // and both relief groups.
                                        writer.WriteStartElement("modBC");
                                        writer.WriteString(i.modBC.ToString());
                                        writer.WriteEndElement();
                                        writer.WriteStartElement("pRedBC");
                                        writer.WriteString(i.pRedBC.toNFeDecimal());
                                        writer.WriteEndElement();
                                        writer.WriteStartElement("vBC");
                                        writer.WriteString(i.Base_ICMS.toNFeDecimal());
                                        writer.WriteEndElement();
                                        writer.WriteStartElement("pICMS");
                                        writer.WriteString(i.ICMS_Perc.toNFeDecimal());
                                        writer.WriteEndElement();
                                        writer.WriteStartElement("vICMS");
                                        writer.WriteString(i.Valor_ICMS.toNFeDecimal());
                                        writer.WriteEndElement();

                                        #region "Fundo pobreza"
                                        if ((i.pFCP.isGreaterThanZero() && o.isConsumidorFinal()) ||
                                         ((i.vFCP > 0) && (i.pFCP > 0)))
                                        {
                                            writer.WriteStartElement("vBCFCP");
                                            writer.WriteString(i.vBCFCP.toNFeDecimal());
                                            writer.WriteEndElement();
                                            writer.WriteStartElement("pFCP");
                                            writer.WriteString(i.pFCP.toNFeDecimal());
                                            writer.WriteEndElement();
                                            writer.WriteStartElement("vFCP");
                                            writer.WriteString(i.vFCP.toNFeDecimal());
                                            writer.WriteEndElement();
                                        }
                                        #endregion

                                        // The ST fields here follow the same pattern as in CST 10,
                                        // but this branch has no pBCOp or UFST and sharing never
                                        // blocks its FCP shortcuts.
                                        writer.WriteStartElement("modBCST");
                                        writer.WriteString(i.modBCST.ToString());
                                        writer.WriteEndElement();
                                        if (i.ICMS_BCST_MVA > 0)
                                        {
                                            writer.WriteStartElement("pMVAST");
                                            writer.WriteString(i.ICMS_BCST_MVA.toNFeDecimal());
                                            writer.WriteEndElement();
                                        }
                                        if (i.pRedBCST > 0)
                                        {
                                            writer.WriteStartElement("pRedBCST");
                                            writer.WriteString(i.pRedBCST.toNFeDecimal());
                                            writer.WriteEndElement();
                                        }
                                        writer.WriteStartElement("vBCST");
                                        writer.WriteString(i.Base_ICMS_ST.toNFeDecimal());
                                        writer.WriteEndElement();
                                        writer.WriteStartElement("pICMSST");
                                        writer.WriteString(i.ICMS_Perc_ST.toNFeDecimal());
                                        writer.WriteEndElement();
                                        writer.WriteStartElement("vICMSST");
                                        writer.WriteString(i.Valor_ICMS_ST.toNFeDecimal());
                                        writer.WriteEndElement();


                                        #region "Fundo pobreza ST"
                                        if ((i.pFCPST.isGreaterThanZero() && o.isConsumidorFinal()) ||
                                         ((i.vFCPST > 0) && (i.pFCPST > 0)))
                                        {
                                            writer.WriteStartElement("vBCFCPST");
                                            writer.WriteString(i.vBCFCPST.toNFeDecimal());
                                            writer.WriteEndElement();
                                            writer.WriteStartElement("pFCPST");
                                            writer.WriteString(i.pFCPST.toNFeDecimal());
                                            writer.WriteEndElement();
                                            writer.WriteStartElement("vFCPST");
                                            writer.WriteString(i.vFCPST.toNFeDecimal());
                                            writer.WriteEndElement();
                                        }
                                        #endregion

                                        #region "ICMSDesonerado"
                                        if (i.vICMSDeson.isGreaterThanZero() || i.motDesICMS.isGreaterThanZero())
                                        {
                                            writer.WriteStartElement("vICMSDeson");
                                            writer.WriteString(i.vICMSDeson.toNFeDecimal());
                                            writer.WriteEndElement();
                                            writer.WriteStartElement("motDesICMS");
                                            writer.WriteString(i.motDesICMS.ToString());
                                            writer.WriteEndElement();
                                            writer.WriteStartElement("indDeduzDeson");
                                            writer.WriteString(i.getIndDeduzDesonNfe());
                                            writer.WriteEndElement();
                                        }
                                        #endregion

                                        #region "ICMSDesonerado"
                                        // Unlike the CST 10 branch, either a value or a reason
                                        // alone emits the ST relief pair.
                                        if (i.ValorIcmsStDesonerado.isGreaterThanZero() || i.MotDesIcmsSt.isGreaterThanZero())
                                        {
                                            writer.WriteStartElement("vICMSSTDeson");
                                            writer.WriteString(i.ValorIcmsStDesonerado.toNFeDecimal());
                                            writer.WriteEndElement();
                                            writer.WriteStartElement("motDesICMSST");
                                            writer.WriteString(i.MotDesIcmsSt.ToString());
                                            writer.WriteEndElement();
                                        }
                                        #endregion
                                    }
                                    else if (ClasseImposto.listCST_ICMS_10_And_Outros.Contains(cst))
                                    {
                                        // For the remaining CSTs, the own-ICMS block is skipped
                                        // when every value is zero, unless interstate sharing
                                        // applies. modBC and vBC always appear together in this
                                        // block.
                                        if (i.Base_ICMS.isNotZero() || i.pRedBC.isNotZero() || i.ICMS_Perc.isNotZero() || i.Valor_ICMS.isNotZero() ||
                                            i.checkExigeGrupoPartilhaICMS(o.checkExigePartilhaICMS(), o.Dados_NFe.Modelo))
                                        {
                                            // Example: with all four own values zero and no
                                            // sharing, no modBC, vBC, pICMS or vICMS is written.
                                            // An ICMS_Perc of 18 alone writes all four, with vBC
                                            // and vICMS as zero and pRedBC omitted.
                                            writer.WriteStartElement("modBC");
                                            writer.WriteString(i.modBC.ToString());
                                            writer.WriteEndElement();
                                            writer.WriteStartElement("vBC");
                                            writer.WriteString(i.Base_ICMS.toNFeDecimal());
                                            writer.WriteEndElement();


                                            if (i.pRedBC > 0)
                                            {
                                                writer.WriteStartElement("pRedBC");
                                                writer.WriteString(i.pRedBC.toNFeDecimal());
                                                writer.WriteEndElement();
                                            }
                                            writer.WriteStartElement("pICMS");
                                            writer.WriteString(i.ICMS_Perc.toNFeDecimal());
                                            writer.WriteEndElement();
                                            writer.WriteStartElement("vICMS");
                                            writer.WriteString(i.Valor_ICMS.toNFeDecimal());
                                            writer.WriteEndElement();
                                        }
                                        #region "Fundo pobreza"
                                        // FCP here follows the CST 10 rule, so the final-consumer
                                        // shortcut does not apply when sharing is in effect.
                                        if ((i.pFCP.isGreaterThanZero() && o.isConsumidorFinal() && !i.checkExigeGrupoPartilhaICMS(o.checkExigePartilhaICMS(), o.Dados_NFe.Modelo)) ||
                                            ((i.vFCP > 0) && (i.pFCP > 0)))
                                        {
                                            writer.WriteStartElement("vBCFCP");
                                            writer.WriteString(i.vBCFCP.toNFeDecimal());
                                            writer.WriteEndElement();
                                            writer.WriteStartElement("pFCP");
                                            writer.WriteString(i.pFCP.toNFeDecimal());
                                            writer.WriteEndElement();
                                            writer.WriteStartElement("vFCP");
                                            writer.WriteString(i.vFCP.toNFeDecimal());
                                            writer.WriteEndElement();
                                        }
                                        #endregion

                                        // The ST block follows the same rule: it appears if any ST
                                        // value is non-zero or if sharing applies.
                                        if (i.ICMS_BCST_MVA.isNotZero() || i.pRedBCST.isNotZero() || i.Base_ICMS_ST.isNotZero() || i.ICMS_Perc_ST.isNotZero() || i.Valor_ICMS_ST.isNotZero() ||
                                            i.checkExigeGrupoPartilhaICMS(o.checkExigePartilhaICMS(), o.Dados_NFe.Modelo))
                                        {
                                            // Example: with all ST values zero and no sharing,
                                            // everything from modBCST through vICMSST is skipped.
                                            // The ST FCP block below is still tested on its own.
                                            writer.WriteStartElement("modBCST");
                                            writer.WriteString(i.modBCST.ToString());
                                            writer.WriteEndElement();

                                            if (i.ICMS_BCST_MVA > 0)
                                            {
                                                writer.WriteStartElement("pMVAST");
                                                writer.WriteString(i.ICMS_BCST_MVA.toNFeDecimal());
                                                writer.WriteEndElement();
                                            }
                                            if (i.pRedBCST > 0)
                                            {
                                                writer.WriteStartElement("pRedBCST");
                                                writer.WriteString(i.pRedBCST.toNFeDecimal());
                                                writer.WriteEndElement();
                                            }
                                            writer.WriteStartElement("vBCST");
                                            writer.WriteString(i.Base_ICMS_ST.toNFeDecimal());
                                            writer.WriteEndElement();
                                            writer.WriteStartElement("pICMSST");
                                            writer.WriteString(i.ICMS_Perc_ST.toNFeDecimal());
                                            writer.WriteEndElement();
                                            writer.WriteStartElement("vICMSST");
                                            writer.WriteString(i.Valor_ICMS_ST.toNFeDecimal());
                                            writer.WriteEndElement();
                                        }


                                        #region "Fundo pobreza ST"
                                        if ((i.pFCPST.isGreaterThanZero() && o.isConsumidorFinal() && !i.checkExigeGrupoPartilhaICMS(o.checkExigePartilhaICMS(), o.Dados_NFe.Modelo)) ||
                                            ((i.vFCPST > 0) && (i.pFCPST > 0)))
                                        {
                                            writer.WriteStartElement("vBCFCPST");
                                            writer.WriteString(i.vBCFCPST.toNFeDecimal());
                                            writer.WriteEndElement();
                                            writer.WriteStartElement("pFCPST");
                                            writer.WriteString(i.pFCPST.toNFeDecimal());
                                            writer.WriteEndElement();
                                            writer.WriteStartElement("vFCPST");
                                            writer.WriteString(i.vFCPST.toNFeDecimal());
                                            writer.WriteEndElement();
                                        }
                                        #endregion

                                        // The sharing fields come after the own, FCP and ST
                                        // blocks, as in CST 10. UFST is the client's UF,
                                        // upper-cased.
                                        if (i.checkExigeGrupoPartilhaICMS(o.checkExigePartilhaICMS(), o.Dados_NFe.Modelo))
                                        {
                                            if (i.pICMSUFDest > 0)
                                            {
                                                writer.WriteStartElement("pBCOp");
                                                writer.WriteString(i.pICMSUFDest.toNFeDecimal());
                                                writer.WriteEndElement();
                                            }
                                            writer.WriteStartElement("UFST");
                                            writer.WriteString(o.Cli_For.UF.ToUpper());
                                            writer.WriteEndElement();
                                        }
                                        #region "ICMSDesonerado"
                                        // The relief groups are never written for the CST that
                                        // isNotIcms900 excludes.
                                        if (ClasseImposto.isNotIcms900(cst) && (i.vICMSDeson.isGreaterThanZero() || i.motDesICMS.isGreaterThanZero()))
                                        {
                                            writer.WriteStartElement("vICMSDeson");
                                            writer.WriteString(i.vICMSDeson.toNFeDecimal());
                                            writer.WriteEndElement();
                                            writer.WriteStartElement("motDesICMS");
                                            writer.WriteString(i.motDesICMS.ToString());
                                            writer.WriteEndElement();
                                            writer.WriteStartElement("indDeduzDeson");
                                            writer.WriteString(i.getIndDeduzDesonNfe());
                                            writer.WriteEndElement();
                                        }
                                        #endregion

                                        if (ClasseImposto.isNotIcms900(cst) && (i.ValorIcmsStDesonerado.isGreaterThanZero() || i.MotDesIcmsSt > 0))
                                        {
                                            writer.WriteStartElement("vICMSSTDeson");
                                            writer.WriteString(i.ValorIcmsStDesonerado.toNFeDecimal());
                                            writer.WriteEndElement();
                                            writer.WriteStartElement("motDesICMSST");
                                            writer.WriteString(i.MotDesIcmsSt.ToString());
                                            writer.WriteEndElement();
                                        }
                                        // The credit percentage and credit value are each written
                                        // on their own, each only when it is positive.
                                        if (i.Perc_Cred_ICMS > 0)
                                        {
                                            // Unlike the credit branch at the top of the chain,
                                            // pCredSN can appear here without vCredICMSSN, and the
                                            // other way round.
                                            writer.WriteStartElement("pCredSN");
                                            writer.WriteString(i.Perc_Cred_ICMS.toNFeDecimal());
                                            writer.WriteEndElement();
                                        }
                                        if (i.Valor_Cred_ICMS > 0)
                                        {
                                            writer.WriteStartElement("vCredICMSSN");
                                            writer.WriteString(i.Valor_Cred_ICMS.toNFeDecimal());
                                            writer.WriteEndElement();
                                        }
                                    }
                                    else if (ClasseImposto.listAllCstMonofasicoExcetoRetido().Contains(cst))
                                    {
                                        //qBCMono
                                        writer.WriteStartElement("qBCMono");
                                        // qBCMono comes from getQuantidadeMonofasicoTributavel and
                                        // adRemICMS from getAdRemIcmsMonofasico, both with four
                                        // decimals.
                                        writer.WriteString(i.getQuantidadeMonofasicoTributavel.toNFeDecimal(4));
                                        writer.WriteEndElement();

                                        //adRemICMS
                                        writer.WriteStartElement("adRemICMS");
                                        writer.WriteString(i.getAdRemIcmsMonofasico.toNFeDecimal(4));
                                        writer.WriteEndElement();

                                        // The deferral trio appears only when
                                        // PercentualDiferimentoMonofasico is positive. It sits
                                        // between adRemICMS and vICMSMono, and pDif there has four
                                        // decimals.
                                        if (i.PercentualDiferimentoMonofasico.isGreaterThanZero())
                                        {
                                            //vICMSMonoOp
                                            writer.WriteStartElement("vICMSMonoOp");
                                            writer.WriteString(i.getValorIcmsMonofasicoOperacao().toNFeDecimal());
                                            writer.WriteEndElement();

                                            //pDif
                                            writer.WriteStartElement("pDif");
                                            writer.WriteString(i.PercentualDiferimentoMonofasico.toNFeDecimal(4));
                                            writer.WriteEndElement();

                                            //vICMSMonoDif
                                            writer.WriteStartElement("vICMSMonoDif");
                                            writer.WriteString(i.getValorIcmsMonofasicoDiferido().toNFeDecimal());
                                            writer.WriteEndElement();
                                        }

                                        //vICMSMono
                                        writer.WriteStartElement("vICMSMono");
                                        // vICMSMono is always written in this branch, whether or
                                        // not there is deferral.
                                        writer.WriteString(i.getValorIcmsMonofasico.toNFeDecimal());
                                        writer.WriteEndElement();

                                        //Monofásico com antecipação
                                        if (i.PercentualDestinoAdRemIcmsMonofasicoRetencao.isGreaterThanZero())
                                        {
                                            //qBCMonoReten
                                            writer.WriteStartElement("qBCMonoReten");
                                            // The retention trio depends on
                                            // PercentualDestinoAdRemIcmsMonofasicoRetencao. The
                                            // quantity, the rate and the value each come from
                                            // their own getter.
                                            writer.WriteString(i.getQuantidadeMonofasicoRetencao().toNFeDecimal(4));
                                            writer.WriteEndElement();

                                            //adRemICMSReten
                                            writer.WriteStartElement("adRemICMSReten");
                                            writer.WriteString(i.getAdRemIcmsMonofasicoRetencao().toNFeDecimal(4));
                                            writer.WriteEndElement();

                                            //vICMSMonoReten
                                            writer.WriteStartElement("vICMSMonoReten");
                                            writer.WriteString(i.getValorIcmsMonofasicoRetencao().toNFeDecimal());
                                            writer.WriteEndElement();
                                            if (i.AdRemIcmsMonofasicoReducao.isGreaterThanZero())
                                            {
                                                //pRedAdRem
                                                writer.WriteStartElement("pRedAdRem");
                                                writer.WriteString(i.AdRemIcmsMonofasicoReducao.toNFeDecimal());
                                                writer.WriteEndElement();

                                                //motRedAdRem
                                                writer.WriteStartElement("motRedAdRem");
                                                // motRedAdRem is always the OutrosCasos member of
                                                // MotivoReducaoAdRemEnumerator whenever a reduction
                                                // is written, and no item field selects another
                                                // reason.
                                                writer.WriteString(((Int32)MotivoReducaoAdRemEnumerator.OutrosCasos).ToString());
                                                writer.WriteEndElement();
                                            }
                                        }
                                    }
                                    else if (ClasseImposto.listCstMonofasicoRetidoAnteriormente().Contains(cst))
                                    {
                                        //qBCMonoRet
                                        writer.WriteStartElement("qBCMonoRet");
                                        // The previously retained form uses the raw item quantity,
                                        // not getQuantidadeMonofasicoTributavel as qBCMono does
                                        // above.
                                        writer.WriteString(i.Qtde.toNFeDecimal(4));
                                        writer.WriteEndElement();

                                        //adRemICMSRet
                                        writer.WriteStartElement("adRemICMSRet");
                                        writer.WriteString(i.AdRemIcmsMonofasicoRetido.toNFeDecimal(4));
                                        writer.WriteEndElement();

                                        //vICMSMonoRet
                                        writer.WriteStartElement("vICMSMonoRet");
                                        writer.WriteString(i.getValorIcmsMonofasicoRetido().toNFeDecimal());
                                        writer.WriteEndElement();
                                    }
                                    // Closes the CST-specific subgroup opened with the tag from
                                    // getICMS_CST_Tag_Grupo.
                                    writer.WriteEndElement();
                                    // Closes ICMS.
                                    writer.WriteEndElement();
                                }
                                else
                                {
                                    //ISSQN
                                    writer.WriteStartElement("ISSQN");
                                    // ISSQN replaces ICMS for service items, so an item gets one
                                    // or the other, never both. vBC is TotalBaseImposto.
                                    writer.WriteStartElement("vBC");
                                    writer.WriteString(i.TotalBaseImposto.toNFeDecimal());
                                    writer.WriteEndElement();
                                    // vAliq is IssPerc with the default precision.
                                    writer.WriteStartElement("vAliq");
                                    writer.WriteString(i.IssPerc.toNFeDecimal());
                                    writer.WriteEndElement();
                                    writer.WriteStartElement("vISSQN");
                                    // When ISS is retained, vISSQN is written as zero and the
                                    // retained amount goes to vISSRet further down.
                                    writer.WriteString((i.IssRetido ? 0 : i.IssValor).toNFeDecimal());
                                    writer.WriteEndElement();
                                    // cMunFG inside ISSQN comes from getMunicipioServico, which is
                                    // called again for cMun and for the foreign test below.
                                    writer.WriteStartElement("cMunFG");
                                    writer.WriteString(getMunicipioServico(o, i));
                                    writer.WriteEndElement();
                                    writer.WriteStartElement("cListServ");
                                    #region "string"
                                    // The service code must have exactly four characters; a dot is
                                    // inserted after the first two, so "1401" becomes "14.01". Any
                                    // other length throws and no XML is returned.
                                    if (i.Produto.CodigoServico.Length.Equals(4))
                                        writer.WriteString(i.Produto.CodigoServico.Substring(0, 2) + "." + i.Produto.CodigoServico.Substring(2));
                                    else
                                        throw new Util.Exceptions.ExceptionFP("Código do serviço inválido");
                                    #endregion
                                    writer.WriteEndElement();
                                    // vOutro for services uses getValorOutroIssNfe with the same
                                    // delivery flag as the product fields, and appears only when
                                    // positive.
                                    if (i.getValorOutroIssNfe(o.isDeliverySemCpf()).isGreaterThanZero())
                                    {
                                        writer.WriteStartElement("vOutro");
                                        writer.WriteString(i.getValorOutroIssNfe(o.isDeliverySemCpf()).toNFeDecimal());
                                        writer.WriteEndElement();
                                    }
                                    if (i.getValorDescontoTotal.isGreaterThanZero())
                                    {
                                        writer.WriteStartElement("vDescIncond");
                                        writer.WriteString(i.getValorDescontoTotal.toNFeDecimal());
                                        writer.WriteEndElement();
                                    }
                                    if (i.IssRetido)
                                    {
                                        // vISSRet is written only for retained ISS, from
                                        // getIssRetidoValor rather than IssValor.
                                        writer.WriteStartElement("vISSRet");
                                        writer.WriteString(i.getIssRetidoValor().toNFeDecimal());
                                        writer.WriteEndElement();
                                    }
                                    // indISS is IssExigibilidade written as a number and is always
                                    // present.
                                    writer.WriteStartElement("indISS");
                                    writer.WriteString(i.IssExigibilidade.ToString());
                                    writer.WriteEndElement();
                                    if (i.Produto.IssCodTributacao.isNotEmpty())
                                    {
                                        // cServico is the product's IssCodTributacao, written raw
                                        // and omitted when empty.
                                        writer.WriteStartElement("cServico");
                                        writer.WriteString(i.Produto.IssCodTributacao);
                                        writer.WriteEndElement();
                                    }
                                    writer.WriteStartElement("cMun");
                                    writer.WriteString(getMunicipioServico(o, i));
                                    writer.WriteEndElement();

                                    // getMunicipioServico is evaluated again here, once for each
                                    // use. The country code is added only when it returns the
                                    // "9999999" marker.
                                    if (getMunicipioServico(o, i).Equals("9999999"))
                                    {
                                        // The country code for a service abroad comes from the
                                        // client's Pais.Codigo__Pais, not from any address.
                                        writer.WriteStartElement("cPais");
                                        writer.WriteString(o.Cli_For.Pais.Codigo__Pais);
                                        writer.WriteEndElement();
                                    }
                                    // nProcesso is written only when a suspension process number
                                    // is set, and it is written raw.
                                    if (i.IssProcessoSuspensao.isNotEmpty())
                                    {
                                        writer.WriteStartElement("nProcesso");
                                        writer.WriteString(i.IssProcessoSuspensao);
                                        writer.WriteEndElement();
                                    }

                                    writer.WriteStartElement("indIncentivo");
                                    // indIncentivo is always written as the Nao member of SimNao.
                                    // No item data affects it.
                                    writer.WriteString(((Int32)Util.Enumerators.SimNao.Nao).toString());
                                    writer.WriteEndElement();

                                    // Closes ISSQN.
                                    writer.WriteEndElement();
                                }

                                //IPI
                                if (!o.checkExigeImpostoDevol())
                                { // imposto devolvido não pode informar os campos de IPI, pIS E cofins
                                    // IPI is written only for goods with an IPI CST on NFe or
                                    // NFCe. cEnq is padded to three digits, so 99 becomes "099".
                                    if ((o.Dados_NFe.isNfe() || o.Dados_NFe.isNfce()) && i.IPI_CST.isNotEmpty() && i.Produto.isNotServico())
                                    {
                                        // Example: a product item on NFCe with IPI_CST set and no
                                        // returned-tax data writes IPI. A service item, or an
                                        // empty IPI_CST, writes no IPI group.
                                        writer.WriteStartElement("IPI");
                                        writer.WriteStartElement("cEnq");
                                        writer.WriteString(i.CodEnqIPI.ToString("000"));
                                        writer.WriteEndElement();
                                        writer.WriteStartElement(i.getGrupo_IPI_Tipo);//IPITrib
                                        writer.WriteStartElement("CST");
                                        writer.WriteString(i.IPI_CST);
                                        writer.WriteEndElement();
                                        // Base, rate and value are written only for a taxed IPI
                                        // CST. Other CSTs carry just the code.
                                        if (ClasseImpostoOperacao.isCstIpiTributado(i.IPI_CST))
                                        {
                                            writer.WriteStartElement("vBC");
                                            writer.WriteString(i.Base_IPI.toNFeDecimal());
                                            writer.WriteEndElement();
                                            writer.WriteStartElement("pIPI");
                                            writer.WriteString(i.Perc_IPI.toNFeDecimal());
                                            writer.WriteEndElement();
                                            writer.WriteStartElement("vIPI");
                                            writer.WriteString(i.Valor_IPI.toNFeDecimal());
                                            writer.WriteEndElement();
                                        }
                                        // Closes the IPI subgroup and then IPI.
                                        writer.WriteEndElement();
                                        writer.WriteEndElement();
                                    }
                                }

                                //PIS
                                if (i.PIS_CST.isNotEmpty())
                                {
                                    // PIS does not depend on the ICMS or ISSQN choice. Product and
                                    // service items both get it whenever PIS_CST is set.
                                    writer.WriteStartElement("PIS");
                                    // The subgroup tag comes from getGrupo_PIS_Tipo. A CST in
                                    // neither the OUTROS nor the Trib list gets only the CST
                                    // inside it.
                                    writer.WriteStartElement(i.getGrupo_PIS_Tipo);
                                    writer.WriteStartElement("CST");
                                    writer.WriteString(i.PIS_CST);
                                    writer.WriteEndElement();

                                    if (ClasseImpostoOperacao.cstPISCOFINSOUTROS.Any(i2 => i2.Equals(i.PIS_CST)) ||
                                     ClasseImpostoOperacao.cstPISCOFINSTrib.Any(i2 => i2.Equals(i.PIS_CST)))
                                    {
                                        // A zero rate on a quantity-based or "other" PIS CST is
                                        // written as a zero quantity and a zero unit rate instead
                                        // of base and percentage. vPIS follows in both cases.
                                        if (i.PIS_Perc.isZero() && (ClasseImpostoOperacao.cstPISCOFINSQtde.Any(i2 => i2.Equals(i.PIS_CST)) ||
                                         ClasseImpostoOperacao.cstPISCOFINSOUTROS.Any(i2 => i2.Equals(i.PIS_CST))))
                                        {
                                            // Example: a PIS_CST in the OUTROS list with PIS_Perc
                                            // 0 writes qBCProd and vAliqProd as zero. With a
                                            // PIS_Perc of 1.65, it writes vBC and pPIS instead.
                                            writer.WriteStartElement("qBCProd");
                                            writer.WriteString(0M.toNFeDecimal());
                                            writer.WriteEndElement();

                                            writer.WriteStartElement("vAliqProd");
                                            writer.WriteString(0M.toNFeDecimal());
                                            writer.WriteEndElement();
                                        }
                                        else
                                        {
                                            writer.WriteStartElement("vBC");
                                            writer.WriteString(i.Base_PIS.toNFeDecimal());
                                            writer.WriteEndElement();

                                            writer.WriteStartElement("pPIS");
                                            writer.WriteString(i.PIS_Perc.toNFeDecimal());
                                            writer.WriteEndElement();
                                        }
                                        // vPIS is written after either pair.
                                        writer.WriteStartElement("vPIS");
                                        writer.WriteString(i.Valor_PIS.toNFeDecimal());
                                        writer.WriteEndElement();
                                    }
                                    writer.WriteEndElement();
                                    writer.WriteEndElement();
                                }

                                //PISST
                                if (i.isPisCofinsCstSt() && o.Dados_NFe.Modelo.Equals((int)Movimento_NFe.MODELO.NFe))
                                {
                                    // PISST needs an ST CST from isPisCofinsCstSt and model 55.
                                    // All four fields are then always written, even when zero.
                                    writer.WriteStartElement("PISST");
                                    writer.WriteStartElement("vBC");
                                    writer.WriteString(i.BasePisSt.toNFeDecimal());
                                    writer.WriteEndElement();

                                    writer.WriteStartElement("pPIS");
                                    writer.WriteString(i.PisPercSt.toNFeDecimal());
                                    writer.WriteEndElement();

                                    writer.WriteStartElement("vPIS");
                                    writer.WriteString(i.ValorPisSt.toNFeDecimal());
                                    writer.WriteEndElement();

                                    writer.WriteStartElement("indSomaPISST");
                                    // The booleans become "1" or "0", telling whether the ST
                                    // amount adds to the total.
                                    writer.WriteString(i.SomaPisSt ? "1" : "0");
                                    writer.WriteEndElement();

                                    writer.WriteEndElement();
                                }

                                //COFINS
                                if (i.COFINS_CST.isNotEmpty())
                                {
                                    // COFINS has the same shape as PIS, with its own CST, subgroup
                                    // tag, rate and values.
                                    writer.WriteStartElement("COFINS");
                                    writer.WriteStartElement(i.getGrupo_COFINS_Tipo);
                                    writer.WriteStartElement("CST");
                                    writer.WriteString(i.COFINS_CST);
                                    writer.WriteEndElement();

                                    if (ClasseImpostoOperacao.cstPISCOFINSOUTROS.Any(i2 => i2.Equals(i.COFINS_CST)) ||
                                     ClasseImpostoOperacao.cstPISCOFINSTrib.Any(i2 => i2.Equals(i.COFINS_CST)))
                                    {
                                        // Same zero-rate rule as PIS, applied to the COFINS CST.
                                        if (i.COFINS_Perc.isZero() && (ClasseImpostoOperacao.cstPISCOFINSQtde.Any(i2 => i2.Equals(i.COFINS_CST)) ||
                                         ClasseImpostoOperacao.cstPISCOFINSOUTROS.Any(i2 => i2.Equals(i.COFINS_CST))))
                                        {
                                            writer.WriteStartElement("qBCProd");
                                            writer.WriteString(0M.toNFeDecimal());
                                            writer.WriteEndElement();

                                            writer.WriteStartElement("vAliqProd");
                                            writer.WriteString(0M.toNFeDecimal());
                                            writer.WriteEndElement();
                                        }
                                        else
                                        {
                                            writer.WriteStartElement("vBC");
                                            writer.WriteString(i.Base_COFINS.toNFeDecimal());
                                            writer.WriteEndElement();

                                            writer.WriteStartElement("pCOFINS");
                                            writer.WriteString(i.COFINS_Perc.toNFeDecimal());
                                            writer.WriteEndElement();
                                        }
                                        writer.WriteStartElement("vCOFINS");
                                        writer.WriteString(i.Valor_COFINS.toNFeDecimal());
                                        writer.WriteEndElement();
                                    }
                                    writer.WriteEndElement();
                                    writer.WriteEndElement();
                                }

                                //COFINSST
                                if (i.isPisCofinsCstSt() && o.Dados_NFe.Modelo.Equals((int)Movimento_NFe.MODELO.NFe))
                                {
                                    // COFINSST uses the same test as PISST, so the two groups
                                    // always appear together.
                                    writer.WriteStartElement("COFINSST");
                                    writer.WriteStartElement("vBC");
                                    writer.WriteString(i.BaseCofinsSt.toNFeDecimal());
                                    writer.WriteEndElement();

                                    writer.WriteStartElement("pCOFINS");
                                    writer.WriteString(i.CofinsPercSt.toNFeDecimal());
                                    writer.WriteEndElement();

                                    writer.WriteStartElement("vCOFINS");
                                    writer.WriteString(i.ValorCofinsSt.toNFeDecimal());
                                    writer.WriteEndElement();

                                    writer.WriteStartElement("indSomaCOFINSST");
                                    writer.WriteString(i.SomaCofinsSt ? "1" : "0");
                                    writer.WriteEndElement();

                                    writer.WriteEndElement();
                                }
                                // The destination-state share group is decided per item by
                                // checkExigeICMSUFDest. The totals below use the document-level
                                // check instead.
                                if (i.checkExigeICMSUFDest(o))
                                {
                                    // Once this group appears, all nine fields are written, even
                                    // when zero, in a fixed order ending with vICMSUFRemet.
                                    writer.WriteStartElement("ICMSUFDest");
                                    writer.WriteStartElement("vBCUFDest");
                                    writer.WriteString(i.vBCUFDest.toNFeDecimal());
                                    writer.WriteEndElement();
                                    writer.WriteStartElement("vBCFCPUFDest");
                                    writer.WriteString(i.vBCFCPUFDest.toNFeDecimal());
                                    writer.WriteEndElement();
                                    writer.WriteStartElement("pFCPUFDest");
                                    writer.WriteString(i.pFCPUFDest.toNFeDecimal());
                                    writer.WriteEndElement();
                                    writer.WriteStartElement("pICMSUFDest");
                                    writer.WriteString(i.pICMSUFDest.toNFeDecimal());
                                    writer.WriteEndElement();
                                    writer.WriteStartElement("pICMSInter");
                                    writer.WriteString(i.pICMSInter.toNFeDecimal());
                                    writer.WriteEndElement();
                                    writer.WriteStartElement("pICMSInterPart");
                                    writer.WriteString(i.pICMSInterPart.toNFeDecimal());
                                    writer.WriteEndElement();
                                    writer.WriteStartElement("vFCPUFDest");
                                    writer.WriteString(i.vFCPUFDest.toNFeDecimal());
                                    writer.WriteEndElement();
                                    writer.WriteStartElement("vICMSUFDest");
                                    writer.WriteString(i.vICMSUFDest.toNFeDecimal());
                                    writer.WriteEndElement();
                                    writer.WriteStartElement("vICMSUFRemet");
                                    writer.WriteString(i.vICMSUFRemet.toNFeDecimal());
                                    writer.WriteEndElement();
                                    writer.WriteEndElement();
                                }

                                //IS
                                if (i.CstIs.isNotEmpty() && o.Operacao.CalculaIs)
                                {
                                    // IS needs both a CST on the item and CalculaIs on the
                                    // operation. CSTIS and cClassTribIS are then always written.
                                    writer.WriteStartElement("IS");
                                    writer.WriteStartElement("CSTIS");
                                    writer.WriteString(i.CstIs);
                                    writer.WriteEndElement();
                                    writer.WriteStartElement("cClassTribIS");
                                    writer.WriteString(i.cClassTribIs);
                                    writer.WriteEndElement();
                                    // Example: a vBcIs of 100 with a pIs of 0 writes only CSTIS
                                    // and cClassTribIS.
                                    if (i.vBcIs.isNotZero() && i.pIs.isNotZero())
                                    {
                                        writer.WriteStartElement("vBCIS");
                                        writer.WriteString(i.vBcIs.toNFeDecimal());
                                        writer.WriteEndElement();
                                        writer.WriteStartElement("pIS");
                                        writer.WriteString(i.pIs.toNFeDecimal());
                                        writer.WriteEndElement();
                                        if (i.pIsEspec.isNotZero())
                                        {
                                            writer.WriteStartElement("pISEspec");
                                            writer.WriteString(i.pIsEspec.toNFeDecimal());
                                            writer.WriteEndElement();
                                        }
                                        // uTrib and qTrib inside IS read the same getters as the
                                        // taxable fields in prod, so they carry the same values.
                                        writer.WriteStartElement("uTrib");
                                        writer.WriteString(i.Produto.getUnidadeVendaOuTributavel__Unidade.toNFeRemoveEspeciais());
                                        writer.WriteEndElement();
                                        writer.WriteStartElement("qTrib");
                                        writer.WriteString(i.getQtdeOuQtdeTributavel.toNFeDecimal(4));
                                        writer.WriteEndElement();
                                        writer.WriteStartElement("vIS");
                                        writer.WriteString(i.vIs.toNFeDecimal());
                                        writer.WriteEndElement();
                                    }
                                    // Closes IS, the last group skipped for documents that are
                                    // exclusively IBS/CBS.
                                    writer.WriteEndElement();
                                }
                            }
                            //IBSCBS
                            if (o.Operacao.CalculaIbsCbs && i.CstIbsCbs.isNotEmpty())
                            {
                                //grupo de tag
                                writer.WriteStartElement("IBSCBS");
                                // IBSCBS needs CalculaIbsCbs and a CST on the item. It is written
                                // regardless of isNotExclusivoIbsCbs.
                                writer.WriteStartElement("CST");
                                writer.WriteString(i.CstIbsCbs);
                                writer.WriteEndElement();
                                // cClassTrib decides which single-phase subgroups and the presumed
                                // credit group are written below.
                                writer.WriteStartElement("cClassTrib");
                                writer.WriteString(i.cClassTribIbsCbs);
                                writer.WriteEndElement();
                                // indDoacao is "1" for both donation operation types. Otherwise
                                // the tag is omitted.
                                if (o.Operacao.Tipo.Equals(Operacao.TIPO.doacao.toStringDescription()) || o.Operacao.Tipo.Equals(Operacao.TIPO.doacaoConsumidor.toStringDescription()))
                                {
                                    writer.WriteStartElement("indDoacao");
                                    writer.WriteString("1");
                                    writer.WriteEndElement();
                                }
                                // CSTs with the full gIBSCBS group and single-phase CSTs are
                                // exclusive branches. The presumed credit group further down is
                                // checked separately and can accompany either.
                                if (ClasseImposto.listCstComIndicadorgIbsCbs().Contains(i.CstIbsCbs))
                                {
                                    //gIBSCBS
                                    writer.WriteStartElement("gIBSCBS");
                                    // vBC comes from vBcIbsCbs and leads gIBSCBS, ahead of the
                                    // state, municipal and CBS subgroups.
                                    writer.WriteStartElement("vBC");
                                    writer.WriteString(i.vBcIbsCbs.toNFeDecimal());
                                    writer.WriteEndElement();

                                    //gIBSUF
                                    writer.WriteStartElement("gIBSUF");
                                    writer.WriteStartElement("pIBSUF");
                                    writer.WriteString(i.pIbsUf.toNFeDecimal());
                                    writer.WriteEndElement();

                                    // The deferral, return and reduction subgroups are repeated
                                    // for IBS UF, IBS municipal and CBS. Each uses the same CST
                                    // lists, so one CST always produces the same subgroups in all
                                    // three.
                                    if (ClasseImposto.listCstIbsCbsDiferimento().Contains(i.CstIbsCbs))
                                    {
                                        writer.WriteStartElement("gDif");
                                        writer.WriteStartElement("pDif");
                                        writer.WriteString(i.pDifIbsUf.toNFeDecimal());
                                        writer.WriteEndElement();
                                        writer.WriteStartElement("vDif");
                                        writer.WriteString(i.vDifIbsUf.toNFeDecimal());
                                        writer.WriteEndElement();
                                        writer.WriteEndElement();//gDif
                                    }

                                    // gDevTrib is written only when the returned amount is
                                    // positive. It can be absent at one of the three levels and
                                    // present at another.
                                    if (i.vDevTribIbsUf.isGreaterThanZero())
                                    {
                                        writer.WriteStartElement("gDevTrib");
                                        writer.WriteStartElement("vDevTrib");
                                        writer.WriteString(i.vDevTribIbsUf.toNFeDecimal());
                                        writer.WriteEndElement();
                                        writer.WriteEndElement();//gDevTrib
                                    }

                                    if (ClasseImposto.listCstIbsCbsReducaoAliquota().Contains(i.CstIbsCbs))
                                    {
                                        writer.WriteStartElement("gRed");
                                        writer.WriteStartElement("pRedAliq");
                                        writer.WriteString(i.pRedAliqIbsUf.toNFeDecimal());
                                        writer.WriteEndElement();
                                        writer.WriteStartElement("pAliqEfet");
                                        // The effective rate uses four decimals, while the
                                        // reduction percentage uses the default precision.
                                        writer.WriteString(i.pAliqEfetIbsUf.toNFeDecimal(4));
                                        writer.WriteEndElement();
                                        writer.WriteEndElement(); //gRed
                                    }

                                    // vIBSUF closes the state subgroup after the optional gDif,
                                    // gDevTrib and gRed.
                                    writer.WriteStartElement("vIBSUF");
                                    writer.WriteString(i.vIbsUf.toNFeDecimal());
                                    writer.WriteEndElement();
                                    writer.WriteEndElement();

                                    //gIBSMun 
                                    writer.WriteStartElement("gIBSMun");
                                    writer.WriteStartElement("pIBSMun");
                                    writer.WriteString(i.pIbsMun.toNFeDecimal());
                                    writer.WriteEndElement();

                                    if (ClasseImposto.listCstIbsCbsDiferimento().Contains(i.CstIbsCbs))
                                    {
                                        writer.WriteStartElement("gDif");
                                        writer.WriteStartElement("pDif");
                                        writer.WriteString(i.pDifIbsMun.toNFeDecimal());
                                        writer.WriteEndElement();
                                        writer.WriteStartElement("vDif");
                                        writer.WriteString(i.vDifIbsMun.toNFeDecimal());
                                        writer.WriteEndElement();
                                        writer.WriteEndElement();//gDif
                                    }

                                    if (i.vDevTribIbsMun.isGreaterThanZero())
                                    {
                                        writer.WriteStartElement("gDevTrib");
                                        writer.WriteStartElement("vDevTrib");
                                        writer.WriteString(i.vDevTribIbsMun.toNFeDecimal());
                                        writer.WriteEndElement();
                                        writer.WriteEndElement();//gDevTrib
                                    }

                                    if (ClasseImposto.listCstIbsCbsReducaoAliquota().Contains(i.CstIbsCbs))
                                    {
                                        writer.WriteStartElement("gRed");
                                        writer.WriteStartElement("pRedAliq");
                                        writer.WriteString(i.pRedAliqIbsMun.toNFeDecimal());
                                        writer.WriteEndElement();
                                        writer.WriteStartElement("pAliqEfet");
                                        writer.WriteString(i.pAliqEfetIbsMun.toNFeDecimal(4));
                                        writer.WriteEndElement();
                                        writer.WriteEndElement(); //gRed
                                    }

                                    writer.WriteStartElement("vIBSMun");
                                    writer.WriteString(i.vIbsMun.toNFeDecimal());
                                    writer.WriteEndElement();
                                    writer.WriteEndElement();

                                    //Tributação IBS
                                    writer.WriteStartElement("vIBS");
                                    writer.WriteString(i.getValorTotalIbs.toNFeDecimal());
                                    writer.WriteEndElement();

                                    //gCBS
                                    writer.WriteStartElement("gCBS");
                                    writer.WriteStartElement("pCBS");
                                    writer.WriteString(i.pCbs.toNFeDecimal());
                                    writer.WriteEndElement();

                                    if (ClasseImposto.listCstIbsCbsDiferimento().Contains(i.CstIbsCbs))
                                    {
                                        writer.WriteStartElement("gDif");
                                        writer.WriteStartElement("pDif");
                                        writer.WriteString(i.pDifCbs.toNFeDecimal());
                                        writer.WriteEndElement();
                                        writer.WriteStartElement("vDif");
                                        writer.WriteString(i.vDifCbs.toNFeDecimal());
                                        writer.WriteEndElement();
                                        writer.WriteEndElement();//gDif
                                    }

                                    if (i.vDevTribCbs.isGreaterThanZero())
                                    {
                                        writer.WriteStartElement("gDevTrib");
                                        writer.WriteStartElement("vDevTrib");
                                        writer.WriteString(i.vDevTribCbs.toNFeDecimal());
                                        writer.WriteEndElement();
                                        writer.WriteEndElement();//gDevTrib
                                    }

                                    if (ClasseImposto.listCstIbsCbsReducaoAliquota().Contains(i.CstIbsCbs))
                                    {
                                        writer.WriteStartElement("gRed");
                                        writer.WriteStartElement("pRedAliq");
                                        writer.WriteString(i.pRedAliqCbs.toNFeDecimal());
                                        writer.WriteEndElement();
                                        writer.WriteStartElement("pAliqEfet");
                                        writer.WriteString(i.pAliqEfetCbs.toNFeDecimal(4));
                                        writer.WriteEndElement();
                                        writer.WriteEndElement(); //gRed
                                    }

                                    // vCBS ends gCBS, after its optional subgroups.
                                    writer.WriteStartElement("vCBS");
                                    writer.WriteString(i.vCbs.toNFeDecimal());
                                    writer.WriteEndElement();
                                    writer.WriteEndElement(); //gCBS

                                    // The government purchase group per item depends on the same
                                    // tpEnteGov test as gCompraGov in ide, so the two always
                                    // appear together.
                                    if (o.tpEnteGov.isNotZero())
                                    {
                                        // Each field of gTribCompraGov uses the default precision
                                        // and comes from its own item field.
                                        writer.WriteStartElement("gTribCompraGov");
                                        writer.WriteStartElement("pAliqIBSUF");
                                        writer.WriteString(i.pAliqIbsUf.toNFeDecimal());
                                        writer.WriteEndElement();
                                        writer.WriteStartElement("vTribIBSUF");
                                        writer.WriteString(i.vTribIbsUf.toNFeDecimal());
                                        writer.WriteEndElement();
                                        writer.WriteStartElement("pAliqIBSMun");
                                        writer.WriteString(i.pAliqIbsMun.toNFeDecimal());
                                        writer.WriteEndElement();
                                        writer.WriteStartElement("vTribIBSMun");
                                        writer.WriteString(i.vTribIbsMun.toNFeDecimal());
                                        writer.WriteEndElement();
                                        writer.WriteStartElement("pAliqCBS");
                                        writer.WriteString(i.pAliqCbs.toNFeDecimal());
                                        writer.WriteEndElement();
                                        writer.WriteStartElement("vTribCBS");
                                        writer.WriteString(i.vTribCbs.toNFeDecimal());
                                        writer.WriteEndElement();
                                        writer.WriteEndElement();
                                    }
                                    // Closes gIBSCBS.
                                    writer.WriteEndElement();
                                }
                                else if (ClasseImposto.listCstIbsCbsMonofasico().Contains(i.CstIbsCbs) && o.Operacao.CalculaIbsCbs)
                                {
                                    writer.WriteStartElement("gIBSCBSMono");
                                    // A cClassTrib can belong to several single-phase lists. Each
                                    // matching subgroup is written, always in the order standard,
                                    // retention, retained, deferred.
                                    if (ClasseImposto.listcClassTribComgMonoPadrao().Contains(i.cClassTribIbsCbs))
                                    {
                                        //gMonoPadrao
                                        writer.WriteStartElement("gMonoPadrao");

                                        // qBCMono here is the raw item quantity with four
                                        // decimals. adRemIBS and adRemCBS use the default
                                        // precision, unlike the ICMS ad rem rates, which use four.
                                        writer.WriteStartElement("qBCMono");
                                        writer.WriteString(i.Qtde.toNFeDecimal(4));
                                        writer.WriteEndElement();

                                        writer.WriteStartElement("adRemIBS");
                                        writer.WriteString(i.adRemIbs.toNFeDecimal());
                                        writer.WriteEndElement();

                                        writer.WriteStartElement("adRemCBS");
                                        writer.WriteString(i.adRemCbs.toNFeDecimal());
                                        writer.WriteEndElement();

                                        writer.WriteStartElement("vIBSMono");
                                        writer.WriteString(i.vIbsMono.toNFeDecimal());
                                        writer.WriteEndElement();

                                        writer.WriteStartElement("vCBSMono");
                                        writer.WriteString(i.vCbsMono.toNFeDecimal());
                                        writer.WriteEndElement();

                                        writer.WriteEndElement();
                                    }
                                    if (ClasseImposto.listcClassTribComgMonoReten().Contains(i.cClassTribIbsCbs))
                                    {                                        //gMonoReten
                                        writer.WriteStartElement("gMonoReten");

                                        // The retention subgroup also takes the raw item quantity
                                        // as its base.
                                        writer.WriteStartElement("qBCMonoReten");
                                        writer.WriteString(i.Qtde.toNFeDecimal(4));
                                        writer.WriteEndElement();

                                        writer.WriteStartElement("adRemIBSReten");
                                        writer.WriteString(i.adRemIbsReten.toNFeDecimal());
                                        writer.WriteEndElement();

                                        writer.WriteStartElement("vIBSMonoReten");
                                        writer.WriteString(i.vIbsMonoReten.toNFeDecimal());
                                        writer.WriteEndElement();

                                        writer.WriteStartElement("adRemCBSReten");
                                        writer.WriteString(i.adRemCbsReten.toNFeDecimal());
                                        writer.WriteEndElement();

                                        writer.WriteStartElement("vCBSMonoReten");
                                        writer.WriteString(i.vCbsMonoReten.toNFeDecimal());
                                        writer.WriteEndElement();

                                        writer.WriteEndElement();
                                    }
                                    if (ClasseImposto.listcClassTribComgMonoRet().Contains(i.cClassTribIbsCbs))
                                    {                                        //gMonoRet
                                        writer.WriteStartElement("gMonoRet");

                                        writer.WriteStartElement("qBCMonoRet");
                                        writer.WriteString(i.Qtde.toNFeDecimal(4));
                                        writer.WriteEndElement();

                                        writer.WriteStartElement("adRemIBSRet");
                                        writer.WriteString(i.adRemIbsRet.toNFeDecimal());
                                        writer.WriteEndElement();

                                        writer.WriteStartElement("vIBSMonoRet");
                                        writer.WriteString(i.vIbsMonoRet.toNFeDecimal());
                                        writer.WriteEndElement();

                                        writer.WriteStartElement("adRemCBSRet");
                                        writer.WriteString(i.adRemCbsRet.toNFeDecimal());
                                        writer.WriteEndElement();

                                        writer.WriteStartElement("vCBSMonoRet");
                                        writer.WriteString(i.vCbsMonoRet.toNFeDecimal());
                                        writer.WriteEndElement();

                                        writer.WriteEndElement();
                                    }
                                    if (ClasseImposto.listcClassTribComgMonoDif().Contains(i.cClassTribIbsCbs))
                                    {                                        //gMonoDif
                                        writer.WriteStartElement("gMonoDif");
                                        // gMonoDif holds only percentages and values, with no
                                        // quantity.
                                        writer.WriteStartElement("pDifIBS");
                                        writer.WriteString(i.pDifMonoIbs.toNFeDecimal());
                                        writer.WriteEndElement();

                                        writer.WriteStartElement("vIBSMonoDif");
                                        writer.WriteString(i.vIbsMonoDif.toNFeDecimal());
                                        writer.WriteEndElement();

                                        writer.WriteStartElement("pDifCBS");
                                        writer.WriteString(i.pDifMonoCbs.toNFeDecimal());
                                        writer.WriteEndElement();

                                        writer.WriteStartElement("vCBSMonoDif");
                                        writer.WriteString(i.vCbsMonoDif.toNFeDecimal());
                                        writer.WriteEndElement();

                                        writer.WriteEndElement();
                                    }

                                    // Both item totals are always written inside gIBSCBSMono, even
                                    // when no subgroup matched the cClassTrib.
                                    writer.WriteStartElement("vTotIBSMonoItem");
                                    writer.WriteString(i.getTotalIbsMono().toNFeDecimal());
                                    writer.WriteEndElement();

                                    writer.WriteStartElement("vTotCBSMonoItem");
                                    writer.WriteString(i.getTotalCbsMono().toNFeDecimal());
                                    writer.WriteEndElement();

                                    writer.WriteEndElement();
                                }
                                // Which of gIBSCredPres and gCBSCredPres appear depends on the
                                // credit code. A code in both lists yields both.
                                if (ClasseImposto.listcClassTribComgCredPresOper().Contains(i.cClassTribIbsCbs))
                                {
                                    //gCredPresOper
                                    writer.WriteStartElement("gCredPresOper");
                                    // gCredPresOper carries the base and the code first. The IBS
                                    // and CBS credit subgroups follow, depending on the code.
                                    writer.WriteStartElement("vBCCredPres");
                                    writer.WriteString(i.vBcCredPres.toNFeDecimal());
                                    writer.WriteEndElement();
                                    writer.WriteStartElement("cCredPres");
                                    writer.WriteString(i.cCredPres);
                                    writer.WriteEndElement();

                                    if (ClasseImposto.listcCredPresIbs().Contains(i.cCredPres))
                                    {
                                        writer.WriteStartElement("gIBSCredPres");
                                        writer.WriteStartElement("pCredPres");
                                        writer.WriteString(i.pCredPresIbs.toNFeDecimal());
                                        writer.WriteEndElement();
                                        writer.WriteStartElement("vCredPres");
                                        writer.WriteString(i.vCredPresIbs.toNFeDecimal());
                                        writer.WriteEndElement();
                                        writer.WriteEndElement();
                                    }
                                    if (ClasseImposto.listcCredPresCbs().Contains(i.cCredPres))
                                    {
                                        writer.WriteStartElement("gCBSCredPres");
                                        writer.WriteStartElement("pCredPres");
                                        writer.WriteString(i.pCredPresCbs.toNFeDecimal());
                                        writer.WriteEndElement();
                                        writer.WriteStartElement("vCredPres");
                                        writer.WriteString(i.vCredPresCbs.toNFeDecimal());
                                        writer.WriteEndElement();
                                        writer.WriteEndElement();
                                    }
                                    writer.WriteEndElement();
                                }
                                // Closes IBSCBS.
                                writer.WriteEndElement();
                            }

                            // Closes imposto. impostoDevol, infAdProd and DFeReferenciado follow
                            // it inside det, in that order.
                            writer.WriteEndElement();

                            // Returned-tax data always declares a 100.00 return percentage and
                            // carries only the returned IPI.
                            if (o.checkExigeImpostoDevol())
                            {
                                writer.WriteStartElement("impostoDevol");
                                writer.WriteStartElement("pDevol");
                                // pDevol is a fixed literal that does not depend on the quantity
                                // returned.
                                writer.WriteString("100.00");
                                writer.WriteEndElement();
                                writer.WriteStartElement("IPI");
                                writer.WriteStartElement("vIPIDevol");
                                // The item's vIPIDevol uses getIPIDevol. The document total
                                // vIPIDevol later uses getTotalIPIDevol on the Movimento.
                                writer.WriteString(i.getIPIDevol.toNFeDecimal());
                                writer.WriteEndElement();
                                writer.WriteEndElement();
                                writer.WriteEndElement();
                            }

                            if (!string.IsNullOrEmpty(i.getInfAdProd))
                            {
                                writer.WriteStartElement("infAdProd");
                                // The text is cut to 500 characters before special characters and
                                // line breaks are removed, so the result can end up shorter than
                                // 500.
                                writer.WriteString(i.getInfAdProd.formatMaxLenght(500).toNFeRemoveEspeciais().removeQuebraLinhas());
                                writer.WriteEndElement();
                            }

                            if (o.DocumentoReferenciadoPorProduto)
                            {
                                writer.WriteStartElement("DFeReferenciado");
                                // Every item points to the first active referenced document,
                                // paired with its own line number. This requires at least one
                                // active referenced document whenever
                                // DocumentoReferenciadoPorProduto is set.
                                writer.WriteElementString("chaveAcesso", o.DocumentosReferenciadosOnlyAtivos.FirstOrDefault().ChaveAcesso);
                                // nItem here is i.Linha, not the sequencia counter used for the
                                // det attribute. Nothing in this method ties the two together.
                                writer.WriteElementString("nItem", i.Linha.ToString());
                                writer.WriteEndElement();
                            }
                            // Closes det.
                            writer.WriteEndElement();
                        }
                        #endregion
                        #region Total Nota
                        //Inicio Tag
                        writer.WriteStartElement("total");
                        // ICMSTot is always written, even when every item is a service.
                        writer.WriteStartElement("ICMSTot");
                        //totais de ICMS
                        writer.WriteStartElement("vBC");
                        // This method does not add up the det values itself. Apart from the three
                        // destination-state sums, each total comes from a field or getter on the
                        // Movimento.
                        writer.WriteString(o.Base_ICMS.toNFeDecimal());
                        writer.WriteEndElement();
                        writer.WriteStartElement("vICMS");
                        writer.WriteString(o.Valor_ICMS.toNFeDecimal());
                        writer.WriteEndElement();
                        // vICMSDeson uses getTotalIcmsDesonProdutosNfe and is written even when
                        // zero.
                        writer.WriteStartElement("vICMSDeson");
                        writer.WriteString(o.getTotalIcmsDesonProdutosNfe.toNFeDecimal());
                        writer.WriteEndElement();

                        // The totals for the destination-state share are written only when the
                        // document requires it. They sum every product, not just the items whose
                        // group was written.
                        if (o.checkExigeICMSUFDest())
                        {
                            writer.WriteStartElement("vFCPUFDest");
                            writer.WriteString(o.ProdutosForNFe.Sum(i => i.vFCPUFDest).toNFeDecimal());
                            writer.WriteEndElement();
                            writer.WriteStartElement("vICMSUFDest");
                            writer.WriteString(o.ProdutosForNFe.Sum(i => i.vICMSUFDest).toNFeDecimal());
                            writer.WriteEndElement();
                            writer.WriteStartElement("vICMSUFRemet");
                            writer.WriteString(o.ProdutosForNFe.Sum(i => i.vICMSUFRemet).toNFeDecimal());
                            writer.WriteEndElement();
                        }

                        // vFCP comes from getValorFcp on the Movimento and is always written.
                        writer.WriteStartElement("vFCP");
                        writer.WriteString(o.getValorFcp().toNFeDecimal());
                        writer.WriteEndElement();
                        // vBCST and vST are the Movimento's Base_ICMS_ST and Valor_ICMS_ST.
                        writer.WriteStartElement("vBCST");
                        writer.WriteString(o.Base_ICMS_ST.toNFeDecimal());
                        writer.WriteEndElement();
                        writer.WriteStartElement("vST");
                        writer.WriteString(o.Valor_ICMS_ST.toNFeDecimal());
                        writer.WriteEndElement();
                        writer.WriteStartElement("vFCPST");
                        // vFCPST and vFCPSTRet are forced to 0.00 unless the sale is to a final
                        // consumer or the amount is positive.
                        writer.WriteString(o.isConsumidorFinal() || o.vFCPST > 0 ? o.vFCPST.toNFeDecimal() : 0M.toNFeDecimal());
                        writer.WriteEndElement();
                        writer.WriteStartElement("vFCPSTRet");
                        writer.WriteString(o.isConsumidorFinal() || o.vFCPSTRet > 0 ? o.vFCPSTRet.toNFeDecimal() : 0M.toNFeDecimal());
                        writer.WriteEndElement();

                        // Each single-phase total appears only when it is positive. A zero total
                        // omits the tag rather than writing 0.00.
                        if (o.getTotalQuantidadeTributadaMonofasicoProprio.isGreaterThanZero())
                        {
                            // qBCMono
                            writer.WriteStartElement("qBCMono");
                            writer.WriteString(o.getTotalQuantidadeTributadaMonofasicoProprio.toNFeDecimal());
                            writer.WriteEndElement();
                        }

                        if (o.getTotalIcmsMonofasicoProprio.isGreaterThanZero())
                        {
                            // vICMSMono
                            writer.WriteStartElement("vICMSMono");
                            writer.WriteString(o.getTotalIcmsMonofasicoProprio.toNFeDecimal());
                            writer.WriteEndElement();
                        }
                        if (o.getTotalQuantidadeTributadaMonofasicoProprioRetencao().isGreaterThanZero())
                        {
                            // qBCMonoReten
                            writer.WriteStartElement("qBCMonoReten");
                            writer.WriteString(o.getTotalQuantidadeTributadaMonofasicoProprioRetencao().toNFeDecimal());
                            writer.WriteEndElement();
                        }

                        if (o.getTotalIcmsMonofasicoProprioRetencao().isGreaterThanZero())
                        {
                            // vICMSMonoReten
                            writer.WriteStartElement("vICMSMonoReten");
                            writer.WriteString(o.getTotalIcmsMonofasicoProprioRetencao().toNFeDecimal());
                            writer.WriteEndElement();
                        }
                        if (o.getTotalQuantidadeTributadaMonofasicoProprioRetido().isGreaterThanZero())
                        {
                            // qBCMonoRet
                            writer.WriteStartElement("qBCMonoRet");
                            writer.WriteString(o.getTotalQuantidadeTributadaMonofasicoProprioRetido().toNFeDecimal());
                            writer.WriteEndElement();
                        }

                        if (o.getTotalIcmsMonofasicoProprioRetido().isGreaterThanZero())
                        {
                            // vICMSMonoRet
                            writer.WriteStartElement("vICMSMonoRet");
                            writer.WriteString(o.getTotalIcmsMonofasicoProprioRetido().toNFeDecimal());
                            writer.WriteEndElement();
                        }



                        // getTotalProdutosMenosServicoMenosComissao leaves services and commission
                        // out of vProd. Services are totalled in ISSQNtot instead.
                        writer.WriteStartElement("vProd");
                        writer.WriteString(o.getTotalProdutosMenosServicoMenosComissao.toNFeDecimal());
                        writer.WriteEndElement();
                        // vFrete and vSeg are written even when zero.
                        writer.WriteStartElement("vFrete");
                        writer.WriteString(o.getValorFreteNfe.toNFeDecimal());
                        writer.WriteEndElement();
                        writer.WriteStartElement("vSeg");
                        writer.WriteString(o.Valor_Seguro.toNFeDecimal());
                        writer.WriteEndElement();
                        // vDesc comes from getTotalDescontoAndPromocao.
                        writer.WriteStartElement("vDesc");
                        writer.WriteString(o.getTotalDescontoAndPromocao.toNFeDecimal());
                        writer.WriteEndElement();
                        writer.WriteStartElement("vII");
                        // vII is always 0.00; no import tax is ever totalled here.
                        writer.WriteString("0.00");
                        writer.WriteEndElement();
                        // vIPI comes from getValor_IPINFe, and vIPIDevol from getTotalIPIDevol.
                        writer.WriteStartElement("vIPI");
                        writer.WriteString(o.getValor_IPINFe.toNFeDecimal());
                        writer.WriteEndElement();
                        writer.WriteStartElement("vIPIDevol");
                        writer.WriteString(o.getTotalIPIDevol.toNFeDecimal());
                        writer.WriteEndElement();
                        // vPIS and vCOFINS here use the product totals. Service amounts go to
                        // ISSQNtot.
                        writer.WriteStartElement("vPIS");
                        writer.WriteString(o.getTotalPisProdutosNfe().toNFeDecimal());
                        writer.WriteEndElement();
                        writer.WriteStartElement("vCOFINS");
                        writer.WriteString(o.getTotalCofinsProdutosNfe().toNFeDecimal());
                        writer.WriteEndElement();
                        // vOutro is getTotalOutrosNfe and is written even when zero.
                        writer.WriteStartElement("vOutro");
                        writer.WriteString(o.getTotalOutrosNfe().toNFeDecimal());
                        writer.WriteEndElement();
                        // vNF is Total_Final, the same amount written as the single tPag 01 line
                        // when the operation issues without receipt.
                        writer.WriteStartElement("vNF");
                        writer.WriteString(o.Total_Final.toNFeDecimal());
                        writer.WriteEndElement();
                        writer.WriteStartElement("vTotTrib");
                        writer.WriteString(o.Valor_Aprox_Trib.toNFeDecimal());
                        writer.WriteEndElement();
                        // Closes ICMSTot.
                        writer.WriteEndElement();
                        // ISSQNtot is written only when the document has service items. Each
                        // amount inside appears only when its sum is positive, while dCompet
                        // always takes the movement date.
                        if (o.ServicosOnlyEntradaSaida.Any())
                        {
                            // Inside total, ISSQNtot sits between ICMSTot and retTrib.
                            writer.WriteStartElement("ISSQNtot");
                            if (o.ServicosOnlyEntradaSaida.Sum(i => i.Valor_Total).isGreaterThanZero())
                            {
                                writer.WriteStartElement("vServ");
                                writer.WriteString(o.ServicosOnlyEntradaSaida.Sum(i => i.Valor_Total).toNFeDecimal());
                                writer.WriteEndElement();
                            }
                            if (o.ServicosOnlyEntradaSaida.Sum(i => i.Valor_Final).isGreaterThanZero())
                            {
                                writer.WriteStartElement("vBC");
                                writer.WriteString(o.ServicosOnlyEntradaSaida.Sum(i => i.TotalBaseImposto).toNFeDecimal());
                                writer.WriteEndElement();
                            }
                            // vISS leaves out retained ISS, the same rule that sets the item's
                            // vISSQN to zero.
                            if (o.ServicosOnlyEntradaSaida.Sum(i => i.IssRetido ? 0 : i.IssValor).isGreaterThanZero())
                            {
                                writer.WriteStartElement("vISS");
                                writer.WriteString(o.ServicosOnlyEntradaSaida.Sum(i => i.IssRetido ? 0 : i.IssValor).toNFeDecimal());
                                writer.WriteEndElement();
                            }
                            if (o.ServicosOnlyEntradaSaida.Sum(i => i.Valor_PIS).isGreaterThanZero())
                            {
                                writer.WriteStartElement("vPIS");
                                writer.WriteString(o.getTotalPisServicosNfe().toNFeDecimal());
                                writer.WriteEndElement();
                            }
                            if (o.ServicosOnlyEntradaSaida.Sum(i => i.Valor_COFINS).isGreaterThanZero())
                            {
                                writer.WriteStartElement("vCOFINS");
                                writer.WriteString(o.getTotalCofinsServicosNfe().toNFeDecimal());
                                writer.WriteEndElement();
                            }
                            // dCompet is always written inside ISSQNtot, from the movement date,
                            // even when every amount tag is omitted.
                            writer.WriteStartElement("dCompet");
                            writer.WriteString(o.Data.toNfeDate());
                            writer.WriteEndElement();
                            if (o.getTotalOutrosServicosNfe().isGreaterThanZero())
                            {
                                writer.WriteStartElement("vOutro");
                                writer.WriteString(o.getTotalOutrosServicosNfe().toNFeDecimal());
                                writer.WriteEndElement();
                            }

                            if (o.ServicosOnlyEntradaSaida.Sum(i => i.getValorDescontoTotal).isGreaterThanZero())
                            {
                                writer.WriteStartElement("vDescIncond");
                                writer.WriteString(o.ServicosOnlyEntradaSaida.Sum(i => i.getValorDescontoTotal).toNFeDecimal());
                                writer.WriteEndElement();
                            }
                            // vISSRet sums getIssRetidoValor over the services and appears only
                            // when that sum is positive.
                            if (o.ServicosOnlyEntradaSaida.Sum(i => i.getIssRetidoValor()).isGreaterThanZero())
                            {
                                writer.WriteStartElement("vISSRet");
                                writer.WriteString(o.ServicosOnlyEntradaSaida.Sum(i => i.getIssRetidoValor()).toNFeDecimal());
                                writer.WriteEndElement();
                            }
                            writer.WriteEndElement();
                        }
                        // retTrib appears when CSLL or IRRF is positive. The IRRF base is written
                        // only together with the IRRF value.
                        if (o.getTotalCsll().isGreaterThanZero() || o.getTotalIrrf().isGreaterThanZero())
                        {
                            writer.WriteStartElement("retTrib");
                            if (o.getTotalCsll().isGreaterThanZero())
                            {
                                writer.WriteStartElement("vRetCSLL");
                                writer.WriteString(o.getTotalCsll().toNFeDecimal());
                                writer.WriteEndElement();
                            }
                            if (o.getTotalIrrf().isGreaterThanZero())
                            {
                                // vBCIRRF comes from getTotalBaseImpostoOnlyProdutoLight and not
                                // from the IRRF value.
                                writer.WriteStartElement("vBCIRRF");
                                writer.WriteString(o.getTotalBaseImpostoOnlyProdutoLight().toNFeDecimal());
                                writer.WriteEndElement();
                                writer.WriteStartElement("vIRRF");
                                writer.WriteString(o.getTotalIrrf().toNFeDecimal());
                                writer.WriteEndElement();
                            }
                            writer.WriteEndElement();
                        }

                        if (o.getTotalBaseImpostoIs().isGreaterThanZero())
                        {
                            // ISTot
                            writer.WriteStartElement("ISTot");
                            // The group is gated on getTotalBaseImpostoIs, while vIS comes from
                            // getTotalIs.
                            writer.WriteStartElement("vIS");
                            writer.WriteString(o.getTotalIs().toNFeDecimal());
                            writer.WriteEndElement();
                            writer.WriteEndElement();
                        }

                        // IBSCBSTot appears if any item has an IBS/CBS CST, even when the
                        // operation did not compute IBS/CBS. The credit under suspensive condition
                        // is always 0.00.
                        if (o.ProdutosForNFe.Any(i => i.CstIbsCbs.isNotEmpty()))
                        {
                            // IBSCBSTot
                            writer.WriteStartElement("IBSCBSTot");
                            // vBCIBSCBS is always written inside IBSCBSTot, even when zero.
                            writer.WriteStartElement("vBCIBSCBS");
                            writer.WriteString(o.getTotalBaseIbsCbs().toNFeDecimal());
                            writer.WriteEndElement();

                            // gIBS and gCBS appear when either the IBS/CBS base or the presumed
                            // credit base is positive. When both are zero, the group holds only
                            // vBCIBSCBS and, if its base is positive, gMono.
                            if (o.getTotalBaseIbsCbs().isGreaterThanZero() || o.getTotalBaseCredPres().isGreaterThanZero())
                            {
                                //gIBS
                                writer.WriteStartElement("gIBS");
                                writer.WriteStartElement("gIBSUF");
                                writer.WriteStartElement("vDif");
                                writer.WriteString(o.getTotalDifIbsUf().toNFeDecimal());
                                writer.WriteEndElement();
                                writer.WriteStartElement("vDevTrib");
                                writer.WriteString(o.getTotalDevTribIbsUf().toNFeDecimal());
                                writer.WriteEndElement();
                                writer.WriteStartElement("vIBSUF");
                                writer.WriteString(o.getTotalvIbsUf().toNFeDecimal());
                                writer.WriteEndElement();
                                writer.WriteEndElement();

                                writer.WriteStartElement("gIBSMun");
                                writer.WriteStartElement("vDif");
                                writer.WriteString(o.getTotalDifIbsMun().toNFeDecimal());
                                writer.WriteEndElement();
                                writer.WriteStartElement("vDevTrib");
                                writer.WriteString(o.getTotalDevTribIbsMun().toNFeDecimal());
                                writer.WriteEndElement();
                                writer.WriteStartElement("vIBSMun");
                                writer.WriteString(o.getTotalvIbsMun().toNFeDecimal());
                                writer.WriteEndElement();
                                writer.WriteEndElement();

                                // vIBS uses getTotalIbsSemMono, which leaves out the single-phase
                                // amounts that gMono totals.
                                writer.WriteStartElement("vIBS");
                                writer.WriteString(o.getTotalIbsSemMono().toNFeDecimal());
                                writer.WriteEndElement();

                                writer.WriteStartElement("vCredPres");
                                writer.WriteString(o.getTotalCredPresIbs().toNFeDecimal());
                                writer.WriteEndElement();
                                writer.WriteStartElement("vCredPresCondSus");
                                writer.WriteString(0.0M.toNFeDecimal());
                                writer.WriteEndElement();


                                writer.WriteEndElement();
                                //gCBS
                                writer.WriteStartElement("gCBS");
                                writer.WriteStartElement("vDif");
                                writer.WriteString(o.getTotalDifCbs().toNFeDecimal());
                                writer.WriteEndElement();
                                writer.WriteStartElement("vDevTrib");
                                writer.WriteString(o.getTotalDevTribCbs().toNFeDecimal());
                                writer.WriteEndElement();
                                writer.WriteStartElement("vCBS");
                                writer.WriteString(o.getTotalCbsSemMono().toNFeDecimal());
                                writer.WriteEndElement();

                                writer.WriteStartElement("vCredPres");
                                writer.WriteString(o.getTotalCredPresCbs().toNFeDecimal());
                                writer.WriteEndElement();
                                writer.WriteStartElement("vCredPresCondSus");
                                writer.WriteString(0.0M.toNFeDecimal());
                                writer.WriteEndElement();
                                writer.WriteEndElement();
                            }

                            // gMono is gated on getTotalBaseMono. All six amounts are then
                            // written, zero or not.
                            if (o.getTotalBaseMono().isGreaterThanZero())
                            {
                                //gMono
                                writer.WriteStartElement("gMono");
                                writer.WriteStartElement("vIBSMono");
                                writer.WriteString(o.getTotalMonoPadraoIbs().toNFeDecimal());
                                writer.WriteEndElement();
                                writer.WriteStartElement("vCBSMono");
                                writer.WriteString(o.getTotalMonoPadraoCbs().toNFeDecimal());
                                writer.WriteEndElement();
                                writer.WriteStartElement("vIBSMonoReten");
                                writer.WriteString(o.getTotalMonoRetenIbs().toNFeDecimal());
                                writer.WriteEndElement();
                                writer.WriteStartElement("vCBSMonoReten");
                                writer.WriteString(o.getTotalMonoRetenCbs().toNFeDecimal());
                                writer.WriteEndElement();
                                writer.WriteStartElement("vIBSMonoRet");
                                writer.WriteString(o.getTotalMonoRetIbs().toNFeDecimal());
                                writer.WriteEndElement();
                                writer.WriteStartElement("vCBSMonoRet");
                                writer.WriteString(o.getTotalMonoRetCbs().toNFeDecimal());
                                writer.WriteEndElement();
                                writer.WriteEndElement();
                            }

                            // Closes IBSCBSTot.
                            writer.WriteEndElement();
                        }

                        // vNFTot is omitted when the total is zero.
                        if (o.getTotalNf().isNotZero())
                        {
                            writer.WriteStartElement("vNFTot");
                            writer.WriteString(o.getTotalNf().toNFeDecimal());
                            writer.WriteEndElement();
                        }

                        // Closes total.
                        writer.WriteEndElement();
                        #endregion
                        #region TransportadoraNF
                        //Inicio Tag Transporte
                        writer.WriteStartElement("transp");
                        // modFrete is always written, even when the carrier group is not.
                        writer.WriteStartElement("modFrete");
                        writer.WriteString(o.getFrete_TipoNF.ToString());
                        writer.WriteEndElement();
                        // The carrier is written only when a name is set, the freight type is not
                        // "no carrier", and the sale is not a delivery without CPF.
                        if (!String.IsNullOrEmpty(o.Transp_Por) && o.getFrete_TipoNF != Entity.Enumerators.MovimentoEnumerators.TipoFreteEnumerator.SemTransportador.toInt() &&
                         o.isNotDeliverySemCpf())
                        {
                            writer.WriteStartElement("transporta");
                            // The carrier's document is written only when Transp_CNPJ is set. "F"
                            // gives CPF and any other value gives CNPJ, both from
                            // getFormatTransp_CNPJ.
                            if (!String.IsNullOrEmpty(o.Transp_CNPJ))
                            {
                                if (o.Transp_Fisica_Juridica.Equals("F"))
                                {
                                    writer.WriteStartElement("CPF");
                                    writer.WriteString(o.getFormatTransp_CNPJ);
                                    writer.WriteEndElement();
                                }
                                else
                                {
                                    writer.WriteStartElement("CNPJ");
                                    writer.WriteString(o.getFormatTransp_CNPJ);
                                    writer.WriteEndElement();
                                }
                            }
                            if (!String.IsNullOrEmpty(o.Transp_Nome))
                            {
                                writer.WriteStartElement("xNome");
                                writer.WriteString(o.Transp_Nome.toNFeRemoveEspeciais());
                                writer.WriteEndElement();
                            }
                            if (!String.IsNullOrEmpty(o.Transp_IE))
                            {
                                // The carrier's IE is written only for legal entities. An IE on a
                                // natural person is dropped.
                                if (o.Transp_Fisica_Juridica.Equals("J"))
                                {
                                    writer.WriteStartElement("IE");
                                    writer.WriteString(o.Transp_IE.formatInscricaoEstadual());
                                    writer.WriteEndElement();
                                }
                            }
                            // The test reads Transp_Endereco, but the value written is
                            // getTransp_Endereco_Completo.
                            if (!String.IsNullOrEmpty(o.Transp_Endereco))
                            {
                                writer.WriteStartElement("xEnder");
                                // The full address is cut to 60 characters before special
                                // characters are removed.
                                writer.WriteString(o.getTransp_Endereco_Completo.formatMaxLenght(60).toNFeRemoveEspeciais());
                                writer.WriteEndElement();
                            }
                            if (!String.IsNullOrEmpty(o.Transp_Cidade))
                            {
                                writer.WriteStartElement("xMun");
                                writer.WriteString(o.Transp_Cidade.toNFeRemoveEspeciais());
                                writer.WriteEndElement();
                            }
                            if (!String.IsNullOrEmpty(o.Transp_UF))
                            {
                                // The carrier's UF is only upper-cased.
                                writer.WriteStartElement("UF");
                                writer.WriteString(o.Transp_UF.ToUpper());
                                writer.WriteEndElement();
                            }
                            writer.WriteEndElement();
                        }
                        //Inicio - Veiculo Placa
                        if (!String.IsNullOrEmpty(o.Transp_Placa) && o.Dados_NFe.Modelo.Equals((Int32)Entity.Movimento_NFe.MODELO.NFe))
                        {
                            // veicTransp needs a plate and model 55. The plate is upper-cased and
                            // passed through removeCaracteresEspeciaisExcetoPonto, while its UF is
                            // only upper-cased.
                            writer.WriteStartElement("veicTransp");
                            writer.WriteStartElement("placa");
                            writer.WriteString(o.Transp_Placa.ToUpper().removeCaracteresEspeciaisExcetoPonto());
                            writer.WriteEndElement();
                            writer.WriteStartElement("UF");
                            writer.WriteString(o.Transp_Placa_UF.ToUpper());
                            writer.WriteEndElement();
                            if (!String.IsNullOrEmpty(o.Transp_RNTC))
                            {
                                writer.WriteStartElement("RNTC");
                                writer.WriteString(o.Transp_RNTC.toNFeRemoveEspeciais());
                                writer.WriteEndElement();
                            }
                            writer.WriteEndElement();
                        }

                        //Volume Informações
                        if (o.criarTagVolXmlNfe())
                        {
                            // criarTagVolXmlNfe decides whether vol is written. Every child inside
                            // is optional.
                            writer.WriteStartElement("vol");
                            if (o.Transp_Qtde.isNotEmpty())
                            {
                                writer.WriteStartElement("qVol");
                                // qVol is written raw, with no filtering.
                                writer.WriteString(o.Transp_Qtde);
                                writer.WriteEndElement();
                            }
                            if (o.Transp_Especie.isNotEmpty())
                            {
                                writer.WriteStartElement("esp");
                                writer.WriteString(o.Transp_Especie.toNFeRemoveEspeciais());
                                writer.WriteEndElement();
                            }
                            if (o.Transp_Marca.isNotEmpty())
                            {
                                writer.WriteStartElement("marca");
                                writer.WriteString(o.Transp_Marca.toNFeRemoveEspeciais());
                                writer.WriteEndElement();
                            }
                            if (o.Transp_Numeracao.isNotEmpty())
                            {
                                writer.WriteStartElement("nVol");
                                writer.WriteString(o.Transp_Numeracao.toNFeRemoveEspeciais());
                                writer.WriteEndElement();
                            }
                            if (o.Peso_Liquido.isGreaterThanZero())
                            {
                                // Both weights use three decimals.
                                writer.WriteStartElement("pesoL");
                                writer.WriteString(o.Peso_Liquido.toNFeDecimal(3));
                                writer.WriteEndElement();
                            }
                            if (o.Peso_Bruto.isGreaterThanZero())
                            {
                                writer.WriteStartElement("pesoB");
                                writer.WriteString(o.Peso_Bruto.toNFeDecimal(3));
                                writer.WriteEndElement();
                            }
                            writer.WriteEndElement();
                        }

                        // Closes transp.
                        writer.WriteEndElement();
                        #endregion
                        #region Fatura - Cobr
                        // Billing is written only on model 55 when there is at least one active
                        // installment entry of type "P".
                        if (o.FinanceiroOnlyAtivos.Count(i => i.Tipo.Equals('P'.ToString())) > 0 && o.Dados_NFe.Modelo == 55)
                        {
                            // The fat group is always written within cobr, even when nFat and
                            // vOrig are skipped.
                            writer.WriteStartElement("cobr");
                            //04/10/2016: Foi sugerido enviar a tag fatura em todas as situações
                            //para evitar problemas na 420. O solicitado é para enviar a tag fatura
                            //somente quando houver número da fatura e valor original para desconto.
                            writer.WriteStartElement("fat");

                            // nFat, vOrig and vDesc are written outside production, from a fixed
                            // cut-off date on, or always for branches in MA or GO. vDesc is fixed
                            // at 0.00, so vOrig equals vLiq.
                            if ((o.Dados_NFe.Tipo_Ambiente != (Int32)Movimento_NFe.AMBIENTE.PRODUCAO) || (DateTime.Now.Date >= new DateTime(2018, 9, 3))
                                || o.Filial.UF.Equals("MA") || o.Filial.UF.Equals("GO"))
                            {
                                // Example: three type P entries of 100 each, with a
                                // Recebido_Parcelamento of 300, give vOrig 300, vDesc zero and
                                // vLiq 300, with dup numbers 001, 002 and 003.
                                writer.WriteStartElement("nFat");
                                writer.WriteString(o.Dados_NFe.Numero_Nota.ToString());
                                writer.WriteEndElement();
                                writer.WriteStartElement("vOrig");
                                writer.WriteString(o.Recebido_Parcelamento.toNFeDecimal());
                                writer.WriteEndElement();
                                writer.WriteStartElement("vDesc");
                                writer.WriteString(((decimal)0.0).toNFeDecimal());
                                writer.WriteEndElement();
                            }
                            // vLiq is always written from Recebido_Parcelamento, not from the sum
                            // of the duplicate values.
                            writer.WriteStartElement("vLiq");
                            writer.WriteString(o.Recebido_Parcelamento.toNFeDecimal());
                            writer.WriteEndElement();
                            writer.WriteEndElement();
                            // numeroDuplicata is pre-incremented, so the first dup gets 001.
                            Int32 numeroDuplicata = 0;
                            foreach (Movimento_Financeiro i in o.FinanceiroOnlyAtivos.Where(i => i.Tipo.Equals('P'.ToString())))
                            {
                                writer.WriteStartElement("dup");
                                writer.WriteStartElement("nDup");
                                // Installments are numbered from 001 in enumeration order.
                                writer.WriteString((++numeroDuplicata).ToString("000"));
                                writer.WriteEndElement();
                                writer.WriteStartElement("dVenc");
                                // The due date uses the fixed yyyy-MM-dd format, independent of
                                // the culture.
                                writer.WriteString(i.Vencimento.ToString("yyyy-MM-dd"));
                                writer.WriteEndElement();
                                writer.WriteStartElement("vDup");
                                // vDup is each entry's own Valor.
                                writer.WriteString(i.Valor.toNFeDecimal());
                                writer.WriteEndElement();
                                writer.WriteEndElement();
                            }
                            // Closes cobr.
                            writer.WriteEndElement();
                        }
                        #endregion
                        #region Pagamento
                        //Sempre incluir a tag de pagamento no xml
                        //Compras notas de notas são isentas dessa obrigação
                        writer.WriteStartElement("pag");
                        // Returns, adjustments, entries, and operations with neither financial
                        // movement nor issuing without receipt get a single "without payment" line
                        // (tPag 90) of 0.00.
                        if (o.Operacao.isDevolucaoFornecedor() || o.Operacao.isNfeAjusteEntrada() || o.Operacao.isNfeAjusteSaida() || o.Operacao.isEntrada() ||
                            (!o.Operacao.Financeiro && !o.Operacao.Emitir_NF_Sem_Receb))
                        {
                            // The branches are tested in order and the first match wins. For
                            // example, an entry operation that also has Emitir_NF_Sem_Receb gets
                            // tPag 90, not 01.
                            writer.WriteStartElement("detPag");
                            writer.WriteElementString("tPag", "90");
                            writer.WriteElementString("vPag", 0.0M.toNFeDecimal());
                            writer.WriteEndElement();
                        }
                        else if (o.Operacao.Emitir_NF_Sem_Receb)
                        {
                            // Issuing without receipt writes a single tPag 01 line, the code the
                            // Recebido_Dinheiro line also uses, carrying Total_Final, the same
                            // value as vNF.
                            writer.WriteStartElement("detPag");
                            writer.WriteElementString("tPag", "01");
                            writer.WriteElementString("vPag", o.Total_Final.toNFeDecimal());
                            writer.WriteEndElement();
                        }
                        else
                        {
                            // Otherwise, one detPag is written per payment kind with a positive
                            // amount. Cards and Pix get one detPag per active financial entry.
                            if (o.Recebido_Dinheiro > 0)
                            {
                                writer.WriteStartElement("detPag");
                                writer.WriteElementString("tPag", "01");
                                writer.WriteElementString("vPag", o.Recebido_Dinheiro.toNFeDecimal());
                                writer.WriteEndElement();
                            }
                            if (o.Recebido_Cheques > 0)
                            {
                                writer.WriteStartElement("detPag");
                                writer.WriteElementString("tPag", "02");
                                writer.WriteElementString("vPag", o.Recebido_Cheques.toNFeDecimal());
                                writer.WriteEndElement();
                            }
                            if (o.Recebido_Parcelamento > 0)
                            {
                                // The tPag 15 line uses Recebido_Parcelamento, the same amount
                                // that fills vOrig and vLiq in cobr.
                                writer.WriteStartElement("detPag");
                                writer.WriteElementString("tPag", "15");
                                writer.WriteElementString("vPag", o.Recebido_Parcelamento.toNFeDecimal());
                                writer.WriteEndElement();
                            }
                            if (o.Recebido_CartaoCredito > 0)
                            {
                                // The gate is the credit-card total, but each line's amount is the
                                // entry's own Valor, so the lines match the total only if the
                                // entries add up to it.
                                foreach (Movimento_Financeiro i in o.FinanceiroOnlyAtivos.Where(i => i.isCartaoCredito()).ToList())
                                {
                                    writer.WriteStartElement("detPag");
                                    writer.WriteElementString("tPag", "03");
                                    writer.WriteElementString("vPag", i.Valor.toNFeDecimal());
                                    writer.WriteStartElement("card");
                                    // tpIntegra comes from getNfTipoIntegracaoCartao on the entry
                                    // and is always written inside card.
                                    writer.WriteElementString("tpIntegra", i.getNfTipoIntegracaoCartao());
                                    if (i.AdministradoraCartao.Cli_For.Ide.isNotEmpty())
                                    {
                                        // An administrator loaded without its code is reloaded by
                                        // Ide and stored back on the financial entry. The CNPJ
                                        // read below, and any later use of this entry, then sees
                                        // the full record.
                                        if (i.AdministradoraCartao.Cli_For.Codigo.isZero())
                                            i.AdministradoraCartao.Cli_For = Cli_ForBLL.getLight(i.AdministradoraCartao.Cli_For.Ide, false);

                                        if (i.AdministradoraCartao.Cli_For.getFormatCNPJ.isNotEmpty())
                                        {
                                            writer.WriteStartElement("CNPJ");
                                            writer.WriteString(i.AdministradoraCartao.Cli_For.getFormatCNPJ);
                                            writer.WriteEndElement();
                                        }
                                    }

                                    if (i.AdministradoraCartao.BandeiraCartao.Codigo.isNotZero())
                                    {
                                        // The card brand is validated before tBand is written.
                                        // tBand has two digits, so brand code 3 becomes "03".
                                        BandeiraCartaoBLL.isValidForNfe(i.AdministradoraCartao.BandeiraCartao);
                                        writer.WriteStartElement("tBand");
                                        writer.WriteString(i.AdministradoraCartao.BandeiraCartao.Codigo.ToString("D2"));
                                        writer.WriteEndElement();
                                    }

                                    // cAut is written only when getCodigoAutorizacao returns a
                                    // non-empty value.
                                    if (i.getCodigoAutorizacao().isNotEmpty())
                                    {
                                        writer.WriteStartElement("cAut");
                                        writer.WriteString(i.getCodigoAutorizacao());
                                        writer.WriteEndElement();
                                    }

                                    // Closes card and then detPag.
                                    writer.WriteEndElement();
                                    writer.WriteEndElement();
                                }
                            }
                            if (o.Recebido_CartaoDebito > 0)
                            {
                                // Debit lines use the same layout as credit lines, with tPag 04.
                                foreach (Movimento_Financeiro i in o.FinanceiroOnlyAtivos.Where(i => i.isCartaoDebito()).ToList())
                                {
                                    writer.WriteStartElement("detPag");
                                    writer.WriteElementString("tPag", "04");
                                    writer.WriteElementString("vPag", i.Valor.toNFeDecimal());
                                    writer.WriteStartElement("card");
                                    writer.WriteElementString("tpIntegra", i.getNfTipoIntegracaoCartao());
                                    if (i.AdministradoraCartao.Cli_For.Ide.isNotEmpty())
                                    {
                                        // Same reload as for credit cards, applied to debit
                                        // entries.
                                        if (i.AdministradoraCartao.Cli_For.Codigo.isZero())
                                            i.AdministradoraCartao.Cli_For = Cli_ForBLL.getLight(i.AdministradoraCartao.Cli_For.Ide, false);

                                        if (i.AdministradoraCartao.Cli_For.getFormatCNPJ.isNotEmpty())
                                        {
                                            writer.WriteStartElement("CNPJ");
                                            writer.WriteString(i.AdministradoraCartao.Cli_For.getFormatCNPJ);
                                            writer.WriteEndElement();
                                        }
                                    }

                                    // For debit cards, tBand is also skipped for brand codes of 99
                                    // and above.
                                    if (i.AdministradoraCartao.BandeiraCartao.Codigo.isNotZero() &&
                                     i.AdministradoraCartao.BandeiraCartao.Codigo < 99)
                                    {
                                        BandeiraCartaoBLL.isValidForNfe(i.AdministradoraCartao.BandeiraCartao);
                                        writer.WriteStartElement("tBand");
                                        writer.WriteString(i.AdministradoraCartao.BandeiraCartao.Codigo.ToString("D2"));
                                        writer.WriteEndElement();
                                    }

                                    if (i.getCodigoAutorizacao().isNotEmpty())
                                    {
                                        writer.WriteStartElement("cAut");
                                        writer.WriteString(i.getCodigoAutorizacao());
                                        writer.WriteEndElement();
                                    }

                                    writer.WriteEndElement();
                                    writer.WriteEndElement();
                                }
                            }
                            if (o.RecebidoPix.isGreaterThanZero())
                            {
                                foreach (Movimento_Financeiro i in o.FinanceiroOnlyAtivos.Where(i => i.isPix()).ToList())
                                {
                                    writer.WriteStartElement("detPag");
                                    // Pix with a TEF authorization code is tPag 17 and carries a
                                    // card group. Without one it is tPag 20 with no card group.
                                    writer.WriteElementString("tPag", i.Movimento_TEF.Codigo_Autorizacao.isNotEmpty() ? "17" : "20");
                                    writer.WriteElementString("vPag", i.Valor.toNFeDecimal());
                                    if (i.Movimento_TEF.Codigo_Autorizacao.isNotEmpty())
                                    {
                                        writer.WriteStartElement("card");
                                        // The Pix card group carries tpIntegra, the
                                        // administrator's CNPJ, the brand and cAut under the same
                                        // rules as credit cards. As with credit, no upper limit is
                                        // placed on the brand code.
                                        writer.WriteElementString("tpIntegra", i.getNfTipoIntegracaoCartao());
                                        if (i.AdministradoraCartao.Cli_For.Ide.isNotEmpty())
                                        {
                                            // Same reload as for credit cards, applied to Pix
                                            // entries that carry a TEF authorization.
                                            if (i.AdministradoraCartao.Cli_For.Codigo.isZero())
                                                i.AdministradoraCartao.Cli_For = Cli_ForBLL.getLight(i.AdministradoraCartao.Cli_For.Ide, false);

                                            if (i.AdministradoraCartao.Cli_For.getFormatCNPJ.isNotEmpty())
                                            {
                                                writer.WriteStartElement("CNPJ");
                                                writer.WriteString(i.AdministradoraCartao.Cli_For.getFormatCNPJ);
                                                writer.WriteEndElement();
                                            }
                                        }

                                        if (i.AdministradoraCartao.BandeiraCartao.Codigo.isNotZero())
                                        {
                                            BandeiraCartaoBLL.isValidForNfe(i.AdministradoraCartao.BandeiraCartao);
                                            writer.WriteStartElement("tBand");
                                            writer.WriteString(i.AdministradoraCartao.BandeiraCartao.Codigo.ToString("D2"));
                                            writer.WriteEndElement();
                                        }
                                        if (i.getCodigoAutorizacao().isNotEmpty())
                                        {
                                            writer.WriteStartElement("cAut");
                                            writer.WriteString(i.getCodigoAutorizacao());
                                            writer.WriteEndElement();
                                        }

                                        writer.WriteEndElement();
                                    }
                                    writer.WriteEndElement();
                                }
                            }
                            if (o.Recebido_Outro_NFe.isGreaterThanZero())
                            {
                                writer.WriteStartElement("detPag");
                                // For other means of payment, tPag is the description of
                                // MeioPagamentoNf.Outros and xPag is a fixed text.
                                writer.WriteElementString("tPag", MeioPagamentoNf.Outros.toStringDescription());
                                writer.WriteElementString("xPag", "Conta bancaria ou credito cliente");
                                writer.WriteElementString("vPag", o.Recebido_Outro_NFe.toNFeDecimal());
                                writer.WriteEndElement();
                            }
                            // vTroco goes inside pag after all detPag entries, and only when
                            // change is positive.
                            if (o.Recebido_TrocoNFe > 0)
                                writer.WriteElementString("vTroco", o.Recebido_TrocoNFe.toNFeDecimal());
                        }
                        // Closes pag.
                        writer.WriteEndElement();
                        #endregion
                        #region infIntermed
                        // The intermediary's CNPJ and marketplace id both come from the same
                        // financial entry returned by getFinanceiroIntermediador.
                        if (o.verificaIntermediador())
                        {
                            // getFinanceiroIntermediador is called once for the CNPJ and again for
                            // the marketplace code.
                            writer.WriteStartElement("infIntermed");
                            writer.WriteStartElement("CNPJ");
                            writer.WriteString(o.getFinanceiroIntermediador().AdministradoraCartao.Cli_For.getFormatCNPJ);
                            writer.WriteEndElement();
                            writer.WriteStartElement("idCadIntTran");
                            writer.WriteString(o.getFinanceiroIntermediador().AdministradoraCartao.CodigoMarketPlace);
                            writer.WriteEndElement();
                            writer.WriteEndElement();
                          
                        }
                        #endregion
                        #region Informações Adicionais
                        // verificaInformacoesAdicionais decides whether infAdic is written. Each
                        // child inside is still optional, so the group can be written with no
                        // children.
                        if (o.verificaInformacoesAdicionais())
                        {
                            writer.WriteStartElement("infAdic");

                            InformacaoFiscoViewModel model = new InformacaoFiscoViewModel();

                            // When InformacoesFisco is empty, the default model is kept, so
                            // infAdFisco and listObsFisco fall back to their default values.
                            // Invalid JSON makes the deserializer throw, and that aborts the whole
                            // build.
                            if (o.InformacoesFisco.isNotEmpty())
                                model = JsonConvert.DeserializeObject<InformacaoFiscoViewModel>(o.InformacoesFisco);

                            // infAdFisco is passed through toNFeRemoveEspeciais before it is
                            // written.
                            if (model.infAdFisco.isNotEmpty())
                            {
                                writer.WriteStartElement("infAdFisco");
                                writer.WriteString(model.infAdFisco.toNFeRemoveEspeciais());
                                writer.WriteEndElement();
                            }

                            if (o.Informacoes_Complementares.toNFeRemoveEspeciais().isNotEmpty())
                            {
                                // infCpl is tested and written after toNFeRemoveEspeciais.
                                writer.WriteStartElement("infCpl");
                                writer.WriteString(o.Informacoes_Complementares.toNFeRemoveEspeciais());
                                writer.WriteEndElement();
                            }

                            // For an NFCe receipt operation paid by Pix, a tPix observation is
                            // added with the PixCobranca value.
                            if (o.Operacao.isNfceRecebimento() && o.RecebidoPix.isGreaterThanZero())
                            {
                                // obsCont carries the xCampo attribute tPix, with the PixCobranca
                                // member of TipoPagamentoPixEnumerator as a number.
                                writer.WriteStartElement("obsCont");
                                writer.WriteAttributeString("xCampo", "tPix");
                                writer.WriteStartElement("xTexto");
                                writer.WriteString(((Int32)TipoPagamentoPixEnumerator.PixCobranca).ToString());
                                writer.WriteEndElement();
                                writer.WriteEndElement();
                            }

                            if (model.listObsFisco.isNotEmpty())
                            {
                                // Each fisco observation is written with Campo as xCampo and Valor
                                // as xTexto, both unfiltered.
                                foreach (var i in model.listObsFisco)
                                {
                                    writer.WriteStartElement("obsFisco");
                                    writer.WriteAttributeString("xCampo", i.Campo);
                                    writer.WriteStartElement("xTexto");
                                    writer.WriteString(i.Valor);
                                    writer.WriteEndElement();
                                    writer.WriteEndElement();
                                }
                            }

                            writer.WriteEndElement();
                        }
                        #endregion
                        #region Exportacao
                        // The export group is written only for an outgoing document whose
                        // destination is abroad. The branch's state and city serve as exit point
                        // and dispatch place.
                        if (o.Dados_NFe.Tipo_Documento.Equals((Int32)Movimento_NFe.TIPO_DOCUMENTO.SAIDA) && o.getIdDest().Equals((int)IdentificadorLocalDestinoEnumerator.Exterior))
                        {
                            writer.WriteStartElement("exporta");
                            writer.WriteStartElement("UFSaidaPais");
                            // UFSaidaPais is the branch's UF. Both place names are the branch's
                            // city, upper-cased but not filtered.
                            writer.WriteString(o.Filial.UF.ToUpper());
                            writer.WriteEndElement();
                            writer.WriteStartElement("xLocExporta");
                            writer.WriteString(o.Filial.Cidade.ToUpper());
                            writer.WriteEndElement();
                            writer.WriteStartElement("xLocDespacho");
                            writer.WriteString(o.Filial.Cidade.ToUpper());
                            writer.WriteEndElement();
                            writer.WriteEndElement();
                        }
                        #endregion
                        #region Compra
                        //Inicio Tag Compras
                        if (o.xNEmp.toNFeRemoveEspeciais().isNotEmpty() || o.xPed.toNFeRemoveEspeciais().isNotEmpty() || o.xCont.toNFeRemoveEspeciais().isNotEmpty())
                        {
                            // compra appears when any of xNEmp, xPed or xCont is still non-empty
                            // after toNFeRemoveEspeciais. Each child is tested in the same way.
                            writer.WriteStartElement("compra");
                            if (o.xNEmp.toNFeRemoveEspeciais().isNotEmpty())
                            {
                                writer.WriteStartElement("xNEmp");
                                writer.WriteString(o.xNEmp.toNFeRemoveEspeciais());
                                writer.WriteEndElement();
                            }
                            if (o.xPed.toNFeRemoveEspeciais().isNotEmpty())
                            {
                                writer.WriteStartElement("xPed");
                                writer.WriteString(o.xPed.toNFeRemoveEspeciais());
                                writer.WriteEndElement();
                            }
                            if (o.xCont.toNFeRemoveEspeciais().isNotEmpty())
                            {
                                writer.WriteStartElement("xCont");
                                writer.WriteString(o.xCont.toNFeRemoveEspeciais());
                                writer.WriteEndElement();
                            }
                            writer.WriteEndElement();
                        }
                        #endregion
                        #region infRespTec
                        if (o.Filial.isResponsavelTecnico)
                        {
                            // When the branch is flagged with a technical responsible, CNPJ,
                            // xContato, email and fone are always written. Only idCSRT and
                            // hashCSRT are optional.
                            writer.WriteStartElement("infRespTec");
                            writer.WriteStartElement("CNPJ");
                            writer.WriteString(o.Filial.ResponsavelCnpj.removeCaracteresEspeciais());
                            writer.WriteEndElement();
                            writer.WriteStartElement("xContato");
                            writer.WriteString(o.Filial.ResponsavelNome.toNFeRemoveEspeciais());
                            writer.WriteEndElement();
                            writer.WriteStartElement("email");
                            // The responsible's e-mail is written raw, without filtering.
                            writer.WriteString(o.Filial.ResponsavelEmail);
                            writer.WriteEndElement();
                            writer.WriteStartElement("fone");
                            // The responsible's phone is filtered and has its spaces removed.
                            writer.WriteString(o.Filial.ResponsavelFone.toNFeRemoveEspeciais().Replace(" ", String.Empty));
                            writer.WriteEndElement();
                            if (o.Filial.ResponsavelIdCsrt.isNotZero())
                            {
                                writer.WriteStartElement("idCSRT");
                                // idCSRT is padded to two digits, so 1 becomes "01".
                                writer.WriteString(o.Filial.ResponsavelIdCsrt.ToString().PadLeft(2, '0'));
                                writer.WriteEndElement();
                            }
                            if (!String.IsNullOrEmpty(o.Filial.ResponsavelCsrt))
                            {
                                writer.WriteStartElement("hashCSRT");
                                // hashCSRT is derived from the access key and the branch's CSRT.
                                // It must be computed with the same key that is written in the Id
                                // attribute.
                                writer.WriteString(NFe.XML.NfBLL.createHashCsrt(o.Dados_NFe.Chave_Acesso, o.Filial.ResponsavelCsrt));
                                writer.WriteEndElement();
                            }
                            writer.WriteEndElement();
                        }
                        #endregion
                        #region agropecuario
                        if (o.DefensivosAgricolas.isNotEmpty() || o.NumeroGuia.isNotEmpty())
                        {
                            // agropecuario holds the pesticide list, the transit guide, or both.
                            writer.WriteStartElement("agropecuario");
                            if (o.DefensivosAgricolas.isNotEmpty())
                            {
                                // Deserializing the JSON also assigns the parsed list to
                                // o.listDefensivosAgricolas. Callers will see it populated after
                                // this method runs.
                                o.listDefensivosAgricolas = Newtonsoft.Json.JsonConvert.DeserializeObject<List<DefensivosAgricolas>>(o.DefensivosAgricolas);
                                foreach (var i in o.listDefensivosAgricolas)
                                {
                                    // Each defensivo writes nReceituario and CPFRespTec with
                                    // special characters removed.
                                    writer.WriteStartElement("defensivo");
                                    writer.WriteStartElement("nReceituario");
                                    writer.WriteString(i.nReceituario.removeCaracteresEspeciais());
                                    writer.WriteEndElement();
                                    writer.WriteStartElement("CPFRespTec");
                                    writer.WriteString(i.CpfResponsavelTecnico.removeCaracteresEspeciais());
                                    writer.WriteEndElement();
                                    writer.WriteEndElement();
                                }
                            }
                            if (o.NumeroGuia.isNotEmpty())
                            {
                                // guiaTransito needs NumeroGuia. tpGuia and UFGuia are written
                                // without an emptiness check, and serieGuia only when it is set.
                                writer.WriteStartElement("guiaTransito");
                                writer.WriteStartElement("tpGuia");
                                writer.WriteString(o.tpGuia.toString());
                                writer.WriteEndElement();
                                writer.WriteStartElement("UFGuia");
                                writer.WriteString(o.UfGuia);
                                writer.WriteEndElement();
                                if (o.SerieGuia.isNotEmpty())
                                {
                                    writer.WriteStartElement("serieGuia");
                                    writer.WriteString(o.SerieGuia);
                                    writer.WriteEndElement();
                                }
                                writer.WriteStartElement("nGuia");
                                writer.WriteString(o.NumeroGuia);
                                writer.WriteEndElement();
                                writer.WriteEndElement();
                            }
                            writer.WriteEndElement();
                        }
                        #endregion
                        // Closes infNFe.
                        writer.WriteEndElement();
                        // Closes NFe, the root.
                        writer.WriteEndElement();
                        // The writer must be closed before the text is read below; otherwise
                        // buffered output may still be missing from the returned string.
                        writer.Close();
                    }
                    // The finished document is returned as a string. Nothing is written to disk
                    // here, and this method does not send it anywhere.
                    return tw.ToString();
                }
            }
            catch
            {
                // A bare rethrow keeps the original stack trace. Any exception from the writer, a
                // lookup or a deserialization reaches the caller unchanged.
                throw;
            }
        }
    }
}
