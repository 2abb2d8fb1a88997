/*
 * Holds Portuguese message constants for tables and comandas: lookup failures, conference state,
 * table-comanda associations, seat and value limits, delivery-person tables, opening and closing
 * without products, and inactivation. Each is a const string read through the class name, so its
 * text is compiled into every caller.
 */
namespace ConstantManager.Exceptions
{
    public class MesaExceptionConstant
    {
        public const string MESA_NAO_ENCONTRADA = "Não foi possível identificar a mesa/comanda selecionada.";
        /// <summary>
        /// This message, MesaEmConferencia, ImpossivelJuntarMesaDestinoEmConferencia and
        /// mesaDestinoEmConferencia all refer to a table in conference, each worded for a different
        /// action: selecting, moving items, joining and associating.
        /// </summary>
        public const string MESA_EM_CONFERENCIA = "A mesa selecionada se encontra em conferência.";
        public const string COMANDA_ASSOCIADA_NAO_ENCONTRADA = "Não foram encontradas comandas associadas";
        public const string MESA_COM_COMANDAS_ASSOCIADAS = "A mesa selecionada possui comandas associadas.";
        public const string MESA_EM_ABERTO_NAO_ENCONTRADAS = "Não foram encontradas mesas/comandas pendentes.";
        /// <summary>
        /// Delivery-person tables are also blocked by OperacaoBloqueadaParaEntregadores,
        /// IMPOSSIVEL_ABRIR_ENTREGADOR and MesaDestinoConfiguradaComoEntregador, and
        /// FUNCIONARIO_OBRIGATORIO_ENTREGADOR requires an employee on them.
        /// </summary>
        public const string OPERACAO_BLOQUEADA_PARA_ENTREGADORES_OU_MESA_ASSOCIADA = "Operação inválida para entregadores ou mesas com associação.";
        public const string IMPOSSIVEL_ASSOCIAR_MESA = "Não é possível associar uma mesa.";
        public const string IMPOSSIVEL_ASSOCIAR_COMANDA = "Não é possivel associar à uma comanda.";
        public const string MESA_JA_ADICIONADA = "A mesa informada já foi adicionada.";
        public const string MESA_ORIGEM_E_DESTINO_IGUAIS = "As mesas de origem e destino são as mesmas.";
        /// <summary>
        /// Refers to a party larger than the table's seat limit, e.g. 6 people at a table with 4
        /// seats.
        /// </summary>
        public const string QUANTIDADE_LUGARES_EXCEDIDO = "O número de pessoas excede o limite de lugares da mesa.";
        public const string IMPOSSIVEL_ABRIR_ENTREGADOR = "Não é possível abrir mesas do tipo entregador";
        public const string NUMERO_OBRIGATORIO = "Número é obrigatório.";
        public const string FUNCIONARIO_OBRIGATORIO_ENTREGADOR = "Obrigatório o preenchimento do funcionário em mesas do tipo Entregador.";
        public const string ENTREGADOR_JA_VINCULADO_OUTRA_MESA = "Entregador já cadastrado em outra mesa.";
        public const string COMANDA_NO_PEDIDO = "Necessário inserir uma comanda no pedido";
        public const string LIMITE_VALOR_EXCEDIDO = "Limite de valor da mesa/comanda excedido.";
        public const string ImpossivelExcluirVendasRelacionadas = "Não é possível excluir esta mesa pois existem vendas relacionadas.";
        public const string MesaEmConferencia = "Não é possível mover itens para uma mesa em conferência";
        public const string NaoPermiteAbrirTelaDeMesaComComandaAssociada = "Não permite abrir essa tela com comanda associada";
        /// <summary>
        /// The text ends with a colon and a space, so whatever follows it in a displayed message is
        /// already separated from the label.
        /// </summary>
        public const string CodigoCatracaJaCadastrado = "Código de catraca já cadastrado na comanda: ";
        /// <summary>
        /// The text requires the final table code to exceed the initial one, e.g. initial 10 and
        /// final 5 is refused, and by this wording equal codes are refused too.
        /// </summary>
        public const string CodigoMesaInicialMaiorQueCodigoFinal = "Código final da mesa deve ser maior que o código inicial";
        public const string MesaDestinoConfiguradaComoEntregador = "Não é possível juntar com mesa do tipo 'Entregador'";
        public const string ComandaJaAbertaSemProduto = "Comanda já está aberta";
        public const string AberturaSemProdutosApenasComanda = "Opção disponível apenas para comanda";
        public const string ComandaFechada = "Comanda sem produtos já fechada";
        public const string ImpossivelFecharComandaComProduto = "Não é possível abrir ou fechar comanda por este botão";
        public const string MesaJaExiste = "Mesa já está configurada para esta filial";
        public const string OperacaoBloqueadaParaEntregadores = "Operação inválida para entregadores";
        public const string MesaComProdutos = "A mesa selecionada possui produtos";
        public const string MesaInvalida = "Mesa inválida";
        public const string ImpossivelJuntarMesaDestinoEmConferencia = "Não é possível juntar as mesas. A mesa destino está em conferência";
        /// <summary>
        /// These two constants start with a lower-case letter, and since C# is case-sensitive,
        /// references must match that spelling exactly.
        /// </summary>
        public const string mesaDestinoComMovimentoAberto = "A mesa associada não pode ter movimento em aberto.";
        public const string mesaDestinoEmConferencia = "A mesa associada não pode estar em conferência.";
        /// <summary>
        /// Covers inactivating a table or comanda that is in use, while MesaComandaInativa covers
        /// one that is already inactive.
        /// </summary>
        public const string MesaComandaAberta = "Mesa ou comanda está em uso e não pode ser inativada.";
        public const string MesaComandaInativa = "Mesa ou comanda está inativa";
    }
}
