/*
 * Builds the bodies for the exchange calls and for the version 3 login. Each public fill method
 * sets its own fields and then calls fill, which stamps nomeServico and cnpj and returns the same
 * object. A request can therefore be built and passed on in one expression.
 */
using System.Collections.Generic;

namespace ApiImendes.Requests
{
    /// <summary>
    /// The service's exchange calls, told apart by nomeServico: access history, changed
    /// products, search by description and removal of given-back products.
    /// </summary>
    public class EnviaRecebeDadosRequest
    {
        public string nomeServico { get; set; }
        public string cnpj { get; set; }
        public string uf { get; set; }
        /// <summary>
        /// Nullable: Api serializes with null values ignored, so a null limite, descricao or ids is
        /// left out of the JSON.
        /// </summary>
        public int? limite { get; set; }
        public string descricao { get; set; }
        public List<string> ids { get; set; }

        /// <summary>
        /// The fill methods only set fields, so reusing one object keeps the earlier call's other
        /// fields; for example, descricao stays set after fillAlterados.
        /// </summary>
        public EnviaRecebeDadosRequest fillHistoricoAcesso(string cnpj) => fill("HISTORICO", cnpj);

        public EnviaRecebeDadosRequest fillAlterados(string cnpj, string uf, int? limite)
        {
            this.uf = uf;
            this.limite = limite;
            return fill("ALTERADOS", cnpj);
        }

        public EnviaRecebeDadosRequest fillDescrProdutos(string cnpj, string descricao)
        {
            this.descricao = descricao;
            return fill("DESCRPRODUTOS", cnpj);
        }

        public EnviaRecebeDadosRequest fillRemoveDevolvidos(string cnpj, List<string> ids)
        {
            this.ids = ids;
            return fill("REMOVEDEVOLVIDOS", cnpj);
        }

        EnviaRecebeDadosRequest fill(string servico, string cnpj)
        {
            nomeServico = servico;
            this.cnpj = cnpj;
            return this;
        }
    }

    /// <summary>
    /// Version 3 login of the branch (its CNPJ).
    /// </summary>
    public class LoginRequestV30
    {
        public string login { get; set; }

        public LoginRequestV30()
        {
            // Reads the logged-in branch's CNPJ as digits only when the object is created:
            // 12.345.678/0001-90 becomes 12345678000190.
            login = Api.cnpjFilial;
        }
    }
}
