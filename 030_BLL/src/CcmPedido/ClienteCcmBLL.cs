/*
 * Turns the customer and address data of an incoming order into a Cli_For and an address on the
 * movement, then saves the customer. An existing customer is matched by its Ccm code; otherwise a
 * new one is built with a fresh Guid. Phone and CPF from the order overwrite stored values even
 * for an existing customer. Address text is truncated to column sizes. City and state fall back to
 * the logged-in branch when the order is a pickup.
 */
using ApiCcmPedido.Entities;
using Entity;
using System.Collections.Generic;
using System.Linq;
using Util.Extensions;

namespace BLL.CcmPedido
{
    public class ClienteCcmBLL
    {
        public static void convertClienteCcmToCliForTransaction(Movimento movimento, Pedido pedido, List<Cli_For> clientes)
        {
            // With no match, a new Cli_For is used, so the Ide check below covers both an unknown
            // customer and a match that lacks an Ide.
            movimento.Cli_For = clientes.FirstOrDefault(i => i.CodigoCcmPedido.Equals(pedido.cliente.codigo.toInt())) ?? new Cli_For();

            if (movimento.Cli_For.Ide.isEmpty())
            {
                movimento.Cli_For = new Cli_For
                {
                    Ide = System.Guid.NewGuid(),
                    Codigo = Login.get.isNotModoBridge ? Cli_ForBLL.nextCodigo() : 0,
                    Nome = pedido.cliente.nome.formatMaxLenght(60),
                    CodigoCcmPedido = pedido.cliente.codigo.toInt(),
                    Fone1 = pedido.cliente.telefone.formatMaxLenght(30),
                    Email = pedido.cliente.email,
                    CNPJ = pedido.PedidoCPF.formatMaxLenght(30),
                    ClienteFilialCodigo = 0.ToString()
                };
            }

            if (pedido.cliente.telefone.isNotNull())
                movimento.Cli_For.Fone1 = pedido.cliente.telefone.formatMaxLenght(30);

            if (pedido.PedidoCPF.isNotNull())
                movimento.Cli_For.CNPJ = pedido.PedidoCPF.formatMaxLenght(30);

            EnderecoPessoa enderecoPessoa = new EnderecoPessoa();
            if (pedido.endereco.rua.isNotNull())
                enderecoPessoa.Logradouro = pedido.endereco.rua.formatMaxLenght(50);
            if (pedido.endereco.numero.isNotNull())
                enderecoPessoa.Numero = pedido.endereco.numero.formatMaxLenght(10);
            if (pedido.endereco.complemento.isNotNull())
                enderecoPessoa.Complemento = pedido.endereco.complemento.formatMaxLenght(30);
            if (pedido.endereco.bairro.isNotNull())
                enderecoPessoa.Bairro = pedido.endereco.bairro.formatMaxLenght(50);

            // City and state use isNotEmpty rather than isNotNull, so an empty string also falls
            // back to the branch's values on pickup orders.
            if (pedido.endereco.cidade.isNotEmpty())
                enderecoPessoa.Cidade = pedido.endereco.cidade.formatMaxLenght(50);
            else if (pedido.retira.Equals(Pedido.RETIRAR_TIPO.YES.toInt().ToString()))
                enderecoPessoa.Cidade = Login.get.Filial.Cidade.formatMaxLenght(50);

            if (pedido.endereco.estado.isNotEmpty())
                enderecoPessoa.Uf = pedido.endereco.estado.formatMaxLenght(2);
            else if (pedido.retira.Equals(Pedido.RETIRAR_TIPO.YES.toInt().ToString()))
                enderecoPessoa.Uf = Login.get.Filial.UF;
            if (pedido.endereco.cep.isNotNull())
                enderecoPessoa.Cep = pedido.endereco.cep.formatMaxLenght(10);
            if (pedido.endereco.referencia.isNotNull())
                enderecoPessoa.PontoReferencia = pedido.endereco.referencia.formatMaxLenght(50);

            enderecoPessoa.Descricao = EnderecoPessoa.TIPO_ENDERECO.CLIENTE_ENDERECO_CCM_PEDIDO.toStringDescription();
            enderecoPessoa.Pessoa__Ide = movimento.Cli_For.Ide;

            // The address is attached before the save, and it is linked to the customer's Ide,
            // which exists by this point.
            EnderecoPessoaBLL.addEnderecoPrincipalOrConfiguraEnderecoEntrega(movimento, enderecoPessoa);
            Cli_ForBLL.saveTransaction(movimento.Cli_For, default(Cli_For.VALIDACAO_CADASTRO_CLIENTE), Login.get.isNotModoBridge, false);
        }
    }
}
