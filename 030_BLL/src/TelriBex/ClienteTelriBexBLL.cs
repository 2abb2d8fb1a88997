/*
 * Attaches a local customer to an online order's movement and saves it. The customer is taken from
 * the given list by the order's customer code, or built anew. Phone, CPF and a delivery address
 * are then copied from the order, with each text cut to a column length. The address goes to
 * EnderecoPessoaBLL before Cli_ForBLL.save stores the customer. The clientes list is only
 * searched, so a customer created here is not added to it.
 */
using ApiTelriBex.Entities;
using Entity;
using System.Collections.Generic;
using System.Linq;
using Util.Extensions;
using MovimentoEnumerators = Entity.Enumerators.MovimentoEnumerators;

namespace BLL.TelriBex
{
    public class ClienteTelriBexBLL
    {
        /// <summary>
        /// Finds the local customer of an online order by its code on the ordering platform, or
        /// creates it, takes the order's phone, CPF and address, and saves it.
        /// </summary>
        public static void convertClienteTelriBexToCliFor(Movimento movimento, Pedido pedido, List<Cli_For> clientes)
        {
            // The order's code is converted with toInt before comparing, and with no match the
            // empty Cli_For makes the check below build a new customer.
            movimento.Cli_For = clientes.FirstOrDefault(i => i.CodigoTelriBex.Equals(pedido.cliente.codigo.toInt())) ?? new Cli_For();

            if (movimento.Cli_For.Ide.isEmpty())
            {
                // A new customer takes the next code only outside bridge mode and gets 0 inside
                // it, and the same flag is passed to save at the end.
                movimento.Cli_For = new Cli_For
                {
                    Ide = System.Guid.NewGuid(),
                    Codigo = Login.get.isNotModoBridge ? Cli_ForBLL.nextCodigo() : 0,
                    Nome = pedido.cliente.nome.formatMaxLenght(60),
                    CodigoTelriBex = pedido.cliente.codigo.toInt(),
                    Fone1 = pedido.cliente.telefone.formatMaxLenght(30),
                    Email = pedido.cliente.email,
                    CNPJ = pedido.PedidoCPF.formatMaxLenght(30),
                    ClienteFilialCodigo = 0.ToString()
                };
            }

            // These run for existing customers too, so a non-null phone or CPF on the order
            // replaces the stored one.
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

            // A counter pickup without a city or state takes the logged-in branch's.
            bool retiraBalcao = pedido.retira.Equals(MovimentoEnumerators.RetiradaLojaEnumerator.Balcao.toInt().ToString());
            // City and state use isNotEmpty, unlike the other fields, so an empty string also
            // falls back to the branch's value on a counter pickup, while for any other order they
            // stay unset.
            if (pedido.endereco.cidade.isNotEmpty())
                enderecoPessoa.Cidade = pedido.endereco.cidade.formatMaxLenght(50);
            else if (retiraBalcao)
                enderecoPessoa.Cidade = Login.get.Filial.Cidade.formatMaxLenght(50);

            if (pedido.endereco.estado.isNotEmpty())
                enderecoPessoa.Uf = pedido.endereco.estado.formatMaxLenght(2);
            else if (retiraBalcao)
                enderecoPessoa.Uf = Login.get.Filial.UF;
            if (pedido.endereco.cep.isNotNull())
                enderecoPessoa.Cep = pedido.endereco.cep.formatMaxLenght(10);
            if (pedido.endereco.referencia.isNotNull())
                enderecoPessoa.PontoReferencia = pedido.endereco.referencia.formatMaxLenght(50);

            enderecoPessoa.Descricao = EnderecoPessoa.TIPO_ENDERECO.ENTREGA.toStringDescription();
            enderecoPessoa.Pessoa__Ide = movimento.Cli_For.Ide;

            EnderecoPessoaBLL.addEnderecoPrincipalOrConfiguraEnderecoEntrega(movimento, enderecoPessoa);
            Cli_ForBLL.save(movimento.Cli_For, default(Cli_For.VALIDACAO_CADASTRO_CLIENTE), Login.get.isNotModoBridge, false);
        }
    }
}
