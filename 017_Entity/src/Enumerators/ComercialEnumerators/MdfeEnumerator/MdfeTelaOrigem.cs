/*
 * Five origin screens numbered 1 to 5, with Saida as a second name for Saidas.
 */
namespace Entity.Enumerators.ComercialEnumerators.MdfeEnumerator;

public enum MdfeTelaOrigem {
    Saidas = 1,
    Transporte = 2,
    Veiculo = 3,
    Funcionario = 4,
    Configuracoes = 5,
    Saida = Saidas
}
