/*
 * Maps each Brazilian state to the web address of its SINTEGRA lookup page, which sits in the
 * member's Description, not in its name or value. Members are named by state abbreviation and
 * carry fixed numeric codes. A cast of the stored number or an Enum.Parse of the abbreviation
 * picks the member, and a reflection read of DescriptionAttribute then gives the address.
 */
using System.ComponentModel;

namespace Entity.Enumerators
{
    public enum SintegraUrl
    {
        /// <summary>
        /// Values are neither in declaration order nor contiguous: the 27 members range from RO =
        /// 11 to DF = 53. So (SintegraUrl)35 gives SP, while a number between them such as 18 gives
        /// an unnamed value, for which Enum.IsDefined returns false and no Description exists.
        /// </summary>
        [Description("http://sefaznet.ac.gov.br/sefazonline/servlet/hpfsincon")]
        AC = 12, //Acre
        [Description("http://www.sefaz.al.gov.br/asp/sintegra/sintegra.asp?estado=AL")]
        AL = 27, //Alagoas
        [Description("http://www.sefaz.am.gov.br/sintegra/sintegra0.asp")]
        AM = 13, //Amazonas
        [Description("http://www.sefaz.ap.gov.br/sate/seg/SEGf_AcessarFuncao.jsp?cdFuncao=CAD_011")]
        AP = 16, //Amapá
        [Description("http://www.sefaz.ba.gov.br/Sintegra/sintegra.asp?estado=BA")]
        BA = 29, //Bahia
        [Description("https://servicos.sefaz.ce.gov.br/internet/Sintegra/Sintegra.Asp?estado=CE")]
        CE = 23, //Ceará
        [Description("http://www.fazenda.df.gov.br/area.cfm?id_area=110")]
        DF = 53, //Distrito Federal
        [Description("http://www.sintegra.es.gov.br/")]
        ES = 32, //Espirito Santo
        [Description("http://appasp.sefaz.go.gov.br/Sintegra/Consulta/default.asp?")]
        GO = 52, //Goiás
        [Description("http://aplicacoes.ma.gov.br/sintegra/jsp/consultaSintegra/consultaSintegraFiltro.jsf")]
        MA = 21, //Maranhão
        [Description("http://consultasintegra.fazenda.mg.gov.br/")]
        MG = 31, //Minas Gerais
        [Description("http://www1.sefaz.ms.gov.br/Cadastro/sintegra/cadastromsCCI.asp")]
        MS = 50, //Mato Grosso do Sul
        [Description("https://www.sefaz.mt.gov.br/cadastro/emissaocartao/emissaocartaocontribuinteacessodireto")]
        MT = 51, //Mato Grosso
        [Description("http://app.sefa.pa.gov.br/Sintegra/")]
        PA = 15, //Pará
        [Description("https://www4.receita.pb.gov.br/sintegra")]
        PB = 25, //Paraiba
        [Description("http://www.sintegra.sefaz.pe.gov.br/")]
        PE = 26, //Pernambuco
        [Description("http://web.sintegra.sefaz.pi.gov.br/")]
        PI = 22, //Piauí
        [Description("http://www.sintegra.fazenda.pr.gov.br/sintegra/")]
        PR = 41, //Paraná
        [Description("https://sucief-sincad-web.fazenda.rj.gov.br/sincad-web/index.jsf")]
        RJ = 33, //Rio de Janeiro
        [Description("http://www.set.rn.gov.br/uvt/consultacontribuinte.aspx")]
        RN = 24, //Rio Grande do Norte
        [Description("http://www.sefin.ro.gov.br/sint_consul.asp")]
        RO = 11, //Rondônia
        [Description("https://portalapp.sefaz.rr.gov.br/siate/servlet/wp_siate_consultasintegra")]
        RR = 14, //Roraima
        [Description("https://www.sefaz.rs.gov.br/consultas/contribuinte")]
        RS = 43, //Rio Grande do Sul
        [Description("http://sistemas3.sef.sc.gov.br/sintegra/consulta_empresa_pesquisa.aspx")]
        SC = 42, //Santa Catarina
        [Description("http://www.sefaz.se.gov.br/sintegra")]
        SE = 28, //Sergipe
        [Description("https://www.cadesp.fazenda.sp.gov.br/Pages/Cadastro/Consultas/ConsultaPublica/ConsultaPublica.aspx")]
        SP = 35, //São Paulo
        /// <summary>
        /// TO, 17, is declared last but sits among the lowest values, 11 to 17, when sorted by
        /// number.
        /// </summary>
        [Description("http://sintegra.sefaz.to.gov.br/")]
        TO = 17
    }
}
