/*
 * Attaches an iFood customer to a sale and saves the customer together with a delivery address.
 * The client is looked up by iFood id and document number, and is created in memory when the
 * lookup returns no Ide. Either way its document number and change date are refreshed. The
 * delivery address is then built from the order and handed to the sale's address logic, and the
 * client is saved.
 */
using ApiIfood.Responses.Order;
using Entity;
using System;
using Util.Extensions;
using static Util.Tool;

namespace BLL.Ifood.Order
{
    public class CustomerIfoodBLL
    {
        public static void parseCustomerToCliForTransaction(Movimento movimento, OrderCustomer customer, OrderAddress deliveryAddress)
        {
            movimento.Cli_For = Cli_ForBLL.getClientIfood(customer.id, customer.documentNumber);

            if (movimento.Cli_For.Ide.isEmpty())
            {
                // Outside bridge mode a new client takes the next sequential code; in bridge mode
                // it gets 0.
                movimento.Cli_For = new Cli_For()
                {
                    Ide = Guid.NewGuid(),
                    Codigo = Login.get.isNotModoBridge ? Cli_ForBLL.nextCodigo() : 0,
                    Nome = customer.name.formatMaxLenght(60),
                    IdIfood = customer.id,
                    Fone2 = customer.phone.number.formatMaxLenght(30),
                    ClienteFilialCodigo = 0.ToString(),
                    DataAlteracao = DateTime.Now,
                };
            }

            // The document is kept only when it validates as a CPF or CNPJ; otherwise it is
            // cleared.
            movimento.Cli_For.CNPJ = valCPF_CNPJ(customer.documentNumber) ? customer.documentNumber : string.Empty;
            movimento.Cli_For.DataAlteracao = DateTime.Now;

            //Formata o cep, caso ele não esteja formatado.
            var cepFormatted = deliveryAddress.postalCode.Length.Equals(8) ?
                                $"{deliveryAddress.postalCode.toInt():00000-000}"
                                :
                                deliveryAddress.postalCode;

            // Address fields are cut to column sizes. An 8-character postal code was formatted
            // above: 01310100 parses to 1310100 and prints as 01310-100, while other lengths pass
            // unchanged. A missing city falls back to the branch's city.
            var enderecoPessoa = new EnderecoPessoa
            {
                Cep = cepFormatted,
                Logradouro = deliveryAddress.streetName.formatMaxLenght(255),
                Bairro = deliveryAddress.neighborhood.formatMaxLenght(60),
                Numero = deliveryAddress.streetNumber.formatMaxLenght(60),
                Cidade = deliveryAddress.city.isNotEmpty() ? deliveryAddress.city.formatMaxLenght(60) : Login.get.Filial.Cidade,
                Complemento = deliveryAddress.complement.formatMaxLenght(60),
                PontoReferencia = deliveryAddress.reference.formatMaxLenght(60),
                DataAlteracao = DateTime.Now
            };
            enderecoPessoa.Ide = enderecoPessoa.Ide.genGuidIfEmpty();

            // The branch's UF is used only for store pickup; a delivery without a state leaves Uf
            // unset.
            if (deliveryAddress.state.isNotEmpty())
                enderecoPessoa.Uf = deliveryAddress.state.formatMaxLenght(2);
            else if (movimento.RetiradaLoja)
                enderecoPessoa.Uf = Login.get.Filial.UF;


            enderecoPessoa.Descricao = EnderecoPessoa.TIPO_ENDERECO.ENTREGA.toStringDescription();
            enderecoPessoa.Pessoa__Ide = movimento.Cli_For.Ide;

            //Adiciona endereço a lista, se ela estiver nova e marca endereço de entrega pelo codigo de retorno
            BLL.EnderecoPessoaBLL.addEnderecoPrincipalOrConfiguraEnderecoEntrega(movimento, enderecoPessoa);

            Cli_ForBLL.saveTransaction(movimento.Cli_For, Cli_For.VALIDACAO_CADASTRO_CLIENTE.IFood, Login.get.isNotModoBridge);
        }
    }
}
