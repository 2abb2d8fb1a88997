/*
 * One request shape reused for several client operations: search by name, link a client to a
 * document or a comanda, register, and fetch by Guid. Each static factory fills only the fields
 * its operation needs and leaves the rest at their defaults (Guid.Empty, 0 or null).
 * fillCadastrarCliente copies a CliForDroid field by field and converts its address through
 * EnderecoRequest.fillForCadastrarCliente, so the client's Endereco must be non-null there.
 */
using EntityDroid;
using System;

namespace ApiDroid.Requests
{
    public class ClienteRequest : BaseEntity
    {
        public Guid Ide { get; set; }
        public string Nome { get; set; }
        /// <summary>
        /// Numeric client code, separate from the Guid Ide. The document-link and comanda-link
        /// factories identify the client by this code, not by Ide.
        /// </summary>
        public long ClienteCodigo { get; set; }
        /// <summary>
        /// Id of the movement (document) the client is linked to. Only fillClienteMovimento sets
        /// it.
        /// </summary>
        public Guid IdeMovimento { get; set; }
        public string CNPJ { get; set; }
        public string FisicaJuridica { get; set; }
        public string Inscricao { get; set; }
        public string TipoIe { get; set; }
        public string Telefone { get; set; }
        public string Nascimento { get; set; }
        /// <summary>
        /// Nested address. Only fillCadastrarCliente fills it, and every other factory leaves it
        /// null.
        /// </summary>
        public EnderecoRequest Endereco { get; set; }
        /// <summary>
        /// Table number and seller id. They are set together, and only by fillAtrelaClienteComanda.
        /// </summary>
        public int NumeroMesa { get; set; }
        public Guid IdeVendedor { get; set; }
        
        /// <summary>
        /// Utilizado na chamada da funcao ListCliente
        /// </summary>
        /// <param name="nome"></param>
        /// <returns></returns>
        public static ClienteRequest fillForListCliente(string nome) => new ClienteRequest() { Nome = nome };


        /// <summary>
        /// Utilizado quando clicado em vincular Cliente ao Documento
        /// </summary>
        /// <param name="clienteCodigo"></param>
        /// <param name="ideMovimento"></param>
        /// <returns></returns>
        public static ClienteRequest fillClienteMovimento(long clienteCodigo, Guid ideMovimento) => new ClienteRequest()
        {
            ClienteCodigo = clienteCodigo,
            IdeMovimento = ideMovimento
        };

        /// <summary>
        /// Utilizado na chamada da funcao CadastrarCliente
        /// </summary>
        /// <param name="cliente"></param>
        /// <returns></returns>
        public static ClienteRequest fillCadastrarCliente(CliForDroid cliente) => new ClienteRequest()
        {
            Ide = cliente.Ide,
            Nome = cliente.Nome,
            ClienteCodigo = cliente.ClienteCodigo,
            CNPJ = cliente.CNPJ,
            FisicaJuridica = cliente.FisicaJuridica,
            Inscricao = cliente.Inscricao,
            TipoIe = cliente.TipoIe,
            Telefone = cliente.Telefone,
            Nascimento = cliente.Nascimento,
            Endereco = EnderecoRequest.fillForCadastrarCliente(cliente.Endereco),
        };

        /// <summary>
        /// Builds a lookup keyed only on the client's Guid. Nome, ClienteCodigo and the other
        /// fields stay at their defaults.
        /// </summary>
        public static ClienteRequest fillGetCliente(Guid ide) => new ClienteRequest()
        {
            Ide = ide
        };



        /// <summary>
        /// Utilizado na chamada da funcao AtrelaClienteComanda
        /// </summary>
        /// <param name="clienteCodigo"></param>
        /// <param name="numeroMesa"></param>
        /// <param name="ideVendedor"></param>
        /// <returns></returns>
        public static ClienteRequest fillAtrelaClienteComanda(long clienteCodigo, int numeroMesa, Guid ideVendedor) => new ClienteRequest()
        {
            ClienteCodigo = clienteCodigo,
            NumeroMesa = numeroMesa,
            IdeVendedor = ideVendedor
        };
    }
}
