/*
 * Request bodies for the tax query, in a version 2 shape (header, states, products) and a version
 * 3 shape (issuer, profile, products). The outer classes create their nested objects and lists in
 * their constructors, so a caller can fill them in right after new. Plain fields such as cnpj,
 * cfop or ncm stay null or zero until set.
 */
using System.Collections.Generic;

namespace ApiImendes.Requests.Tributos
{
    /// <summary>
    /// Version 2 tax query: who asks (cabecalho), for which states and which products.
    /// </summary>
    public class TributosRequest
    {
        public CabecalhoRequest cabecalho { get; set; }
        public List<string> Uf { get; set; }
        public List<ProdutosRequest> produto { get; set; }

        /// <summary>
        /// Creates the header and both lists, so cabecalho.cnpj or Uf.Add can be used right after
        /// construction without a null check.
        /// </summary>
        public TributosRequest()
        {
            cabecalho = new CabecalhoRequest();
            Uf = new List<string>();
            produto = new List<ProdutosRequest>();
        }
    }

    /// <summary>
    /// Has no constructor: its strings stay null and its ints 0 until assigned.
    /// </summary>
    public class CabecalhoRequest
    {
        public string cnpj { get; set; }
        public string cnae { get; set; }
        public int crt { get; set; }
        public string regimeEspecial { get; set; }
        public int codFaixa { get; set; }
        public string regimeTrib { get; set; }
        public int amb { get; set; }
        public int contribuinte { get; set; }
    }

    /// <summary>
    /// A product by EAN (tipoCodigo 0), own code (1) or service code (2, codIMendes).
    /// </summary>
    public class ProdutosRequest
    {
        public string codigo { get; set; }
        public int tipoCodigo { get; set; }
        /// <summary>
        /// Nullable, so it stays null when the product is identified by codigo alone.
        /// </summary>
        public int? codIMendes { get; set; }
        public string descricao { get; set; }
        public string nCM { get; set; }
        public string refeicao { get; set; }

        public ProdutosRequest()
        {
            // Only codigo and descricao start as empty strings; nCM and refeicao stay null.
            codigo = descricao = string.Empty;
        }
    }

    /// <summary>
    /// Version 3 tax query: the issuer (emit), the operation profile (perfil) and the products.
    /// </summary>
    public class TributosRequestV30
    {
        public EmitRequestV30 emit { get; set; }
        public PerfilRequestV30 perfil { get; set; }
        public List<ProdutosRequestV30> produtos { get; set; }

        /// <summary>
        /// Creates emit, perfil and the product list, but not the lists inside perfil.
        /// </summary>
        public TributosRequestV30()
        {
            emit = new EmitRequestV30();
            perfil = new PerfilRequestV30();
            produtos = new List<ProdutosRequestV30>();
        }
    }

    public class EmitRequestV30
    {
        public int amb { get; set; }
        public string cnpj { get; set; }
        public int crt { get; set; }
        public string regimeTrib { get; set; }
        public string uf { get; set; }
        public int municipio { get; set; }
        public string cnae { get; set; }
        public string regimeEspecial { get; set; }
    }

    public class PerfilRequestV30
    {
        /// <summary>
        /// Unlike the other lists in this file, uf and caracTrib are created by no constructor, so
        /// they are null until assigned.
        /// </summary>
        public List<string> uf { get; set; }
        public string cfop { get; set; }
        public List<int> caracTrib { get; set; }
        public int finalidade { get; set; }
        public int origem { get; set; }
        public bool fabricacaoPropria { get; set; }
    }

    /// <summary>
    /// A product by EAN (codInterno N) or own code (S).
    /// </summary>
    public class ProdutosRequestV30
    {
        public string codigo { get; set; }
        public string codInterno { get; set; }
        public int? codIMendes { get; set; }
        public string descricao { get; set; }
        public string ncm { get; set; }

        public ProdutosRequestV30()
        {
            // Only codigo and descricao start empty; codInterno and ncm stay null.
            codigo = descricao = string.Empty;
        }
    }
}
