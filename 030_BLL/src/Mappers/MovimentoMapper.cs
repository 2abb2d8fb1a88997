/*
 * Registers two AutoMapper conversions between the Movimento entity and its web models, so the
 * rest of the program can convert between them with a single mapper call instead of copying each
 * field by hand. One map reads a Movimento and fills a MovimentoWebInputModel. The other reads a
 * MovimentoWebViewModel and fills a Movimento. Most rules only pair a member whose name uses
 * underscores on the entity side with the same member without underscores on the web side. Members
 * with no rule here fall back to AutoMapper's name-matching conventions.
 */
using ApiGalnoVia.InputModel;
using ApiGalnoVia.ViewModel;
using AutoMapper;
using Entity;

namespace BLL.Mappers
{
    /// <summary>
    /// An AutoMapper Profile does nothing by itself. Its rules apply only once the profile is added
    /// to a mapper configuration, either directly or by scanning its assembly. After that, any
    /// IMapper built from that configuration can run both maps. Only two directions are defined:
    /// Movimento to MovimentoWebInputModel, and MovimentoWebViewModel to Movimento. Mapping
    /// Movimento to MovimentoWebViewModel, or MovimentoWebInputModel to Movimento, uses no rule
    /// from this profile.
    /// </summary>
    public class MovimentoMapper : Profile
    {
        /// <summary>
        /// All configuration runs inside the constructor, because AutoMapper builds a profile's
        /// maps when it creates the profile instance. Adding or changing a member pairing means
        /// adding or editing a ForMember call in the matching chain below. Each chain ends with a
        /// semicolon on its last ForMember, so a new rule has to go before that semicolon to belong
        /// to the chain.
        /// </summary>
        public MovimentoMapper()
        {
            // In every ForMember here, the first lambda picks the member to write on
            // MovimentoWebInputModel, and the MapFrom lambda reads from the Movimento being
            // converted. This holds even though the parameters are named movimento and
            // movimentoViewModel. For example, a Movimento with Cli_For__Codigo 15 yields an input
            // model with Pessoa__Codigo 15. DataAlteracao has two rules, both reading
            // Data_Alteracao, so it gets the same value whichever rule applies. Where a source and
            // destination member differ in type, AutoMapper must be able to convert between them,
            // or the map call fails for that member.
            CreateMap<Movimento, MovimentoWebInputModel>()
                .ForMember(movimentoInputModel => movimentoInputModel.EfetivadoData, mapper => mapper.MapFrom(movimento => movimento.Efetivado_Data))
                .ForMember(movimentoInputModel => movimentoInputModel.DataAlteracao, mapper => mapper.MapFrom(movimento => movimento.Data_Alteracao))
                .ForMember(movimento => movimento.Pessoa__Codigo, mapper => mapper.MapFrom(movimentoViewModel => movimentoViewModel.Cli_For__Codigo))
                .ForMember(movimento => movimento.Pessoa__Ide, mapper => mapper.MapFrom(movimentoViewModel => movimentoViewModel.Cli_For__Ide))
                .ForMember(movimento => movimento.TipoOperacao, mapper => mapper.MapFrom(movimentoViewModel => movimentoViewModel.Tipo_Operacao))
                .ForMember(movimento => movimento.TabelaPreco__Nome, mapper => mapper.MapFrom(movimentoViewModel => movimentoViewModel.Tabela_Preco))
                .ForMember(movimento => movimento.DataAlteracao, mapper => mapper.MapFrom(movimentoViewModel => movimentoViewModel.Data_Alteracao))
                .ForMember(movimento => movimento.TotalProdutos, mapper => mapper.MapFrom(movimentoViewModel => movimentoViewModel.Total_Produtos))
                .ForMember(movimento => movimento.TotalDesconto, mapper => mapper.MapFrom(movimentoViewModel => movimentoViewModel.Total_Desconto))
                .ForMember(movimento => movimento.TotalFinal, mapper => mapper.MapFrom(movimentoViewModel => movimentoViewModel.Total_Final))
                .ForMember(movimento => movimento.BaseIcms, mapper => mapper.MapFrom(movimentoViewModel => movimentoViewModel.Base_ICMS))
                .ForMember(movimento => movimento.ValorIcms, mapper => mapper.MapFrom(movimentoViewModel => movimentoViewModel.Valor_ICMS))
                .ForMember(movimento => movimento.BaseIcmsSt, mapper => mapper.MapFrom(movimentoViewModel => movimentoViewModel.Base_ICMS_ST))
                .ForMember(movimento => movimento.ValorIcmsSt, mapper => mapper.MapFrom(movimentoViewModel => movimentoViewModel.Valor_ICMS_ST))
                .ForMember(movimento => movimento.ValorPis, mapper => mapper.MapFrom(movimentoViewModel => movimentoViewModel.Valor_PIS))
                .ForMember(movimento => movimento.ValorCofins, mapper => mapper.MapFrom(movimentoViewModel => movimentoViewModel.Valor_COFINS))
                .ForMember(movimento => movimento.ValorAproxTrib, mapper => mapper.MapFrom(movimentoViewModel => movimentoViewModel.Valor_Aprox_Trib))
                .ForMember(movimento => movimento.ValorIcmsDesonerado, mapper => mapper.MapFrom(movimentoViewModel => movimentoViewModel.Valor_ICMS_Desonerado))
                .ForMember(movimento => movimento.ValorSeguro, mapper => mapper.MapFrom(movimentoViewModel => movimentoViewModel.Valor_Seguro))
                .ForMember(movimento => movimento.ValorOutro, mapper => mapper.MapFrom(movimentoViewModel => movimentoViewModel.Valor_Outro))
                .ForMember(movimento => movimento.BaseIpi, mapper => mapper.MapFrom(movimentoViewModel => movimentoViewModel.Base_IPI))
                .ForMember(movimento => movimento.ValorIpi, mapper => mapper.MapFrom(movimentoViewModel => movimentoViewModel.Valor_IPI))
                .ForMember(movimento => movimento.BasePis, mapper => mapper.MapFrom(movimentoViewModel => movimentoViewModel.Base_PIS))
                .ForMember(movimento => movimento.BaseCofins, mapper => mapper.MapFrom(movimentoViewModel => movimentoViewModel.Base_COFINS))
                .ForMember(movimento => movimento.MachineNameAlteracao, mapper => mapper.MapFrom(movimentoViewModel => movimentoViewModel.Machine_Name_Alteracao))
                .ForMember(movimento => movimento.SaveMachineName, mapper => mapper.MapFrom(movimentoViewModel => movimentoViewModel.Save_Machine_Name))
                .ForMember(movimento => movimento.SaveVersao, mapper => mapper.MapFrom(movimentoViewModel => movimentoViewModel.Save_Versao))
                .ForMember(movimento => movimento.TotalComissao, mapper => mapper.MapFrom(movimentoViewModel => movimentoViewModel.Total_Comissao))
                .ForMember(movimento => movimento.LiberarMovimento, mapper => mapper.MapFrom(movimentoViewModel => movimentoViewModel.Liberar_Movimento))
                .ForMember(movimento => movimento.TotalPromocao, mapper => mapper.MapFrom(movimentoViewModel => movimentoViewModel.Total_Promocao))
                .ForMember(movimento => movimento.ReferenciaInterna, mapper => mapper.MapFrom(movimentoViewModel => movimentoViewModel.Ref_Interna))
                .ForMember(movimento => movimento.CaixaMov__Ide, mapper => mapper.MapFrom(movimentoViewModel => movimentoViewModel.Caixa_MovIde))
                .ForMember(movimento => movimento.EfetivadoMachineName, mapper => mapper.MapFrom(movimentoViewModel => movimentoViewModel.Efetivado_Machine_Name))
                .ForMember(movimento => movimento.EfetivadoVersao, mapper => mapper.MapFrom(movimentoViewModel => movimentoViewModel.Efetivado_Versao))
                .ForMember(movimento => movimento.EfetivadoPor__Ide, mapper => mapper.MapFrom(movimentoViewModel => movimentoViewModel.Efetivado_Por__Ide))
                .ForMember(movimento => movimento.EfetivadoEstoquePor__Ide, mapper => mapper.MapFrom(movimentoViewModel => movimentoViewModel.Efetivado_Estoque_Por__Ide))
                .ForMember(movimento => movimento.EfetivadoFinanceiroPor__Ide, mapper => mapper.MapFrom(movimentoViewModel => movimentoViewModel.Efetivado_Financeiro_Por__Ide))
                .ForMember(movimento => movimento.NFCeIdentificador, mapper => mapper.MapFrom(movimentoViewModel => movimentoViewModel.NFCe_Identificador))
                .ForMember(movimento => movimento.NFeIdentificador, mapper => mapper.MapFrom(movimentoViewModel => movimentoViewModel.NFe_Identificador))
                .ForMember(movimento => movimento.FreteTipo, mapper => mapper.MapFrom(movimentoViewModel => movimentoViewModel.Frete_Tipo))
                .ForMember(movimento => movimento.ValorFrete, mapper => mapper.MapFrom(movimentoViewModel => movimentoViewModel.Valor_Frete))
                .ForMember(movimento => movimento.TransportadoraId, mapper => mapper.MapFrom(movimentoViewModel => movimentoViewModel.Transportadora_ID))
                .ForMember(movimento => movimento.TransportadoraPor, mapper => mapper.MapFrom(movimentoViewModel => movimentoViewModel.Transp_Por))
                .ForMember(movimento => movimento.TransportadoraFisicaJuridica, mapper => mapper.MapFrom(movimentoViewModel => movimentoViewModel.Transp_Fisica_Juridica))
                .ForMember(movimento => movimento.TransportadoraCnpj, mapper => mapper.MapFrom(movimentoViewModel => movimentoViewModel.Transp_CNPJ))
                .ForMember(movimento => movimento.TransportadoraNome, mapper => mapper.MapFrom(movimentoViewModel => movimentoViewModel.Transp_Nome))
                .ForMember(movimento => movimento.TransportadoraTipoIe, mapper => mapper.MapFrom(movimentoViewModel => movimentoViewModel.Transp_Tipo_IE))
                .ForMember(movimento => movimento.TransportadoraIe, mapper => mapper.MapFrom(movimentoViewModel => movimentoViewModel.Transp_IE))
                .ForMember(movimento => movimento.TransportadoraEndereco, mapper => mapper.MapFrom(movimentoViewModel => movimentoViewModel.Transp_Endereco))
                .ForMember(movimento => movimento.TransportadoraNumero, mapper => mapper.MapFrom(movimentoViewModel => movimentoViewModel.Transp_Numero))
                .ForMember(movimento => movimento.TransportadoraComplemento, mapper => mapper.MapFrom(movimentoViewModel => movimentoViewModel.Transp_Complemento))
                .ForMember(movimento => movimento.TransportadoraBairro, mapper => mapper.MapFrom(movimentoViewModel => movimentoViewModel.Transp_Bairro))
                .ForMember(movimento => movimento.TransportadoraCidade, mapper => mapper.MapFrom(movimentoViewModel => movimentoViewModel.Transp_Cidade))
                .ForMember(movimento => movimento.TransportadoraUf, mapper => mapper.MapFrom(movimentoViewModel => movimentoViewModel.Transp_UF))
                .ForMember(movimento => movimento.TransportadoraPlaca, mapper => mapper.MapFrom(movimentoViewModel => movimentoViewModel.Transp_Placa))
                .ForMember(movimento => movimento.TransportadoraPlacaUf, mapper => mapper.MapFrom(movimentoViewModel => movimentoViewModel.Transp_Placa_UF))
                .ForMember(movimento => movimento.TransportadoraRntc, mapper => mapper.MapFrom(movimentoViewModel => movimentoViewModel.Transp_RNTC))
                .ForMember(movimento => movimento.TransportadoraQtde, mapper => mapper.MapFrom(movimentoViewModel => movimentoViewModel.Transp_Qtde))
                .ForMember(movimento => movimento.TransportadoraEspecie, mapper => mapper.MapFrom(movimentoViewModel => movimentoViewModel.Transp_Especie))
                .ForMember(movimento => movimento.TransportadoraMarca, mapper => mapper.MapFrom(movimentoViewModel => movimentoViewModel.Transp_Marca))
                .ForMember(movimento => movimento.TransportadoraNumeracao, mapper => mapper.MapFrom(movimentoViewModel => movimentoViewModel.Transp_Numeracao))
                .ForMember(movimento => movimento.PesoLiquido, mapper => mapper.MapFrom(movimentoViewModel => movimentoViewModel.Peso_Liquido))
                .ForMember(movimento => movimento.PesoBruto, mapper => mapper.MapFrom(movimentoViewModel => movimentoViewModel.Peso_Bruto))
                .ForMember(movimento => movimento.PagamentoFrete, mapper => mapper.MapFrom(movimentoViewModel => movimentoViewModel.Pagamento_Frete))
                .ForMember(movimento => movimento.DataSaida, mapper => mapper.MapFrom(movimentoViewModel => movimentoViewModel.Data_Saida))
                .ForMember(movimento => movimento.MovimentoOs__Ide, mapper => mapper.MapFrom(movimentoViewModel => movimentoViewModel.Movimento_OS__Ide))
                .ForMember(movimento => movimento.ContagemComportamento, mapper => mapper.MapFrom(movimentoViewModel => movimentoViewModel.Contagem_Comportamento))
                .ForMember(movimento => movimento.NotaEntradaModelo, mapper => mapper.MapFrom(movimentoViewModel => movimentoViewModel.Nota_Entrada_Modelo))
                .ForMember(movimento => movimento.NotaEntradaSerie, mapper => mapper.MapFrom(movimentoViewModel => movimentoViewModel.Nota_Entrada_Serie))
                .ForMember(movimento => movimento.NotaEntrada, mapper => mapper.MapFrom(movimentoViewModel => movimentoViewModel.Nota_Entrada))
                .ForMember(movimento => movimento.NotaEntradaChaveAcesso, mapper => mapper.MapFrom(movimentoViewModel => movimentoViewModel.Nota_Entrada_Chave_Acesso))
                .ForMember(movimento => movimento.NotaEntradaEmissao, mapper => mapper.MapFrom(movimentoViewModel => movimentoViewModel.Nota_Entrada_Emissao))
                .ForMember(movimento => movimento.MovimentoMesa__Ide, mapper => mapper.MapFrom(movimentoViewModel => movimentoViewModel.Movimento_Mesa__Ide));

            // This chain runs the other way: the first lambda selects the underscored member on
            // Movimento, and MapFrom reads the matching member from MovimentoWebViewModel. Unlike
            // the first map, it has no rule for Efetivado_Data. That entity member is filled only
            // if AutoMapper's conventions find a same-named source member. Any Movimento member
            // not listed and not matched by convention keeps the value it had on the destination
            // object. That is its default on a new instance, or its previous value when mapping
            // onto an existing entity.
            CreateMap<MovimentoWebViewModel, Movimento>()
                .ForMember(movimento => movimento.Cli_For__Codigo, mapper => mapper.MapFrom(movimentoViewModel => movimentoViewModel.Pessoa__Codigo))
                .ForMember(movimento => movimento.Cli_For__Ide, mapper => mapper.MapFrom(movimentoViewModel => movimentoViewModel.Pessoa__Ide))
                .ForMember(movimento => movimento.Tipo_Operacao, mapper => mapper.MapFrom(movimentoViewModel => movimentoViewModel.TipoOperacao))
                .ForMember(movimento => movimento.Tabela_Preco, mapper => mapper.MapFrom(movimentoViewModel => movimentoViewModel.TabelaPreco__Nome))
                .ForMember(movimento => movimento.Data_Alteracao, mapper => mapper.MapFrom(movimentoViewModel => movimentoViewModel.DataAlteracao))
                .ForMember(movimento => movimento.Total_Produtos, mapper => mapper.MapFrom(movimentoViewModel => movimentoViewModel.TotalProdutos))
                .ForMember(movimento => movimento.Total_Desconto, mapper => mapper.MapFrom(movimentoViewModel => movimentoViewModel.TotalDesconto))
                .ForMember(movimento => movimento.Total_Final, mapper => mapper.MapFrom(movimentoViewModel => movimentoViewModel.TotalFinal))
                .ForMember(movimento => movimento.Base_ICMS, mapper => mapper.MapFrom(movimentoViewModel => movimentoViewModel.BaseIcms))
                .ForMember(movimento => movimento.Valor_ICMS, mapper => mapper.MapFrom(movimentoViewModel => movimentoViewModel.ValorIcms))
                .ForMember(movimento => movimento.Base_ICMS_ST, mapper => mapper.MapFrom(movimentoViewModel => movimentoViewModel.BaseIcmsSt))
                .ForMember(movimento => movimento.Valor_ICMS_ST, mapper => mapper.MapFrom(movimentoViewModel => movimentoViewModel.ValorIcmsSt))
                .ForMember(movimento => movimento.Valor_PIS, mapper => mapper.MapFrom(movimentoViewModel => movimentoViewModel.ValorPis))
                .ForMember(movimento => movimento.Valor_COFINS, mapper => mapper.MapFrom(movimentoViewModel => movimentoViewModel.ValorCofins))
                .ForMember(movimento => movimento.Valor_Aprox_Trib, mapper => mapper.MapFrom(movimentoViewModel => movimentoViewModel.ValorAproxTrib))
                .ForMember(movimento => movimento.Valor_ICMS_Desonerado, mapper => mapper.MapFrom(movimentoViewModel => movimentoViewModel.ValorIcmsDesonerado))
                .ForMember(movimento => movimento.Valor_Seguro, mapper => mapper.MapFrom(movimentoViewModel => movimentoViewModel.ValorSeguro))
                .ForMember(movimento => movimento.Valor_Outro, mapper => mapper.MapFrom(movimentoViewModel => movimentoViewModel.ValorOutro))
                .ForMember(movimento => movimento.Base_IPI, mapper => mapper.MapFrom(movimentoViewModel => movimentoViewModel.BaseIpi))
                .ForMember(movimento => movimento.Valor_IPI, mapper => mapper.MapFrom(movimentoViewModel => movimentoViewModel.ValorIpi))
                .ForMember(movimento => movimento.Base_PIS, mapper => mapper.MapFrom(movimentoViewModel => movimentoViewModel.BasePis))
                .ForMember(movimento => movimento.Base_COFINS, mapper => mapper.MapFrom(movimentoViewModel => movimentoViewModel.BaseCofins))
                .ForMember(movimento => movimento.Machine_Name_Alteracao, mapper => mapper.MapFrom(movimentoViewModel => movimentoViewModel.MachineNameAlteracao))
                .ForMember(movimento => movimento.Save_Machine_Name, mapper => mapper.MapFrom(movimentoViewModel => movimentoViewModel.SaveMachineName))
                .ForMember(movimento => movimento.Save_Versao, mapper => mapper.MapFrom(movimentoViewModel => movimentoViewModel.SaveVersao))
                .ForMember(movimento => movimento.Total_Comissao, mapper => mapper.MapFrom(movimentoViewModel => movimentoViewModel.TotalComissao))
                .ForMember(movimento => movimento.Liberar_Movimento, mapper => mapper.MapFrom(movimentoViewModel => movimentoViewModel.LiberarMovimento))
                .ForMember(movimento => movimento.Total_Promocao, mapper => mapper.MapFrom(movimentoViewModel => movimentoViewModel.TotalPromocao))
                .ForMember(movimento => movimento.Ref_Interna, mapper => mapper.MapFrom(movimentoViewModel => movimentoViewModel.ReferenciaInterna))
                .ForMember(movimento => movimento.Caixa_MovIde, mapper => mapper.MapFrom(movimentoViewModel => movimentoViewModel.CaixaMov__Ide))
                .ForMember(movimento => movimento.Efetivado_Machine_Name, mapper => mapper.MapFrom(movimentoViewModel => movimentoViewModel.EfetivadoMachineName))
                .ForMember(movimento => movimento.Efetivado_Versao, mapper => mapper.MapFrom(movimentoViewModel => movimentoViewModel.EfetivadoVersao))
                .ForMember(movimento => movimento.Efetivado_Por__Ide, mapper => mapper.MapFrom(movimentoViewModel => movimentoViewModel.EfetivadoPor__Ide))
                .ForMember(movimento => movimento.Efetivado_Estoque_Por__Ide, mapper => mapper.MapFrom(movimentoViewModel => movimentoViewModel.EfetivadoEstoquePor__Ide))
                .ForMember(movimento => movimento.Efetivado_Financeiro_Por__Ide, mapper => mapper.MapFrom(movimentoViewModel => movimentoViewModel.EfetivadoFinanceiroPor__Ide))
                .ForMember(movimento => movimento.NFCe_Identificador, mapper => mapper.MapFrom(movimentoViewModel => movimentoViewModel.NFCeIdentificador))
                .ForMember(movimento => movimento.NFe_Identificador, mapper => mapper.MapFrom(movimentoViewModel => movimentoViewModel.NFeIdentificador))
                .ForMember(movimento => movimento.Frete_Tipo, mapper => mapper.MapFrom(movimentoViewModel => movimentoViewModel.FreteTipo))
                .ForMember(movimento => movimento.Valor_Frete, mapper => mapper.MapFrom(movimentoViewModel => movimentoViewModel.ValorFrete))
                .ForMember(movimento => movimento.Transportadora_ID, mapper => mapper.MapFrom(movimentoViewModel => movimentoViewModel.TransportadoraId))
                .ForMember(movimento => movimento.Transp_Por, mapper => mapper.MapFrom(movimentoViewModel => movimentoViewModel.TransportadoraPor))
                .ForMember(movimento => movimento.Transp_Fisica_Juridica, mapper => mapper.MapFrom(movimentoViewModel => movimentoViewModel.TransportadoraFisicaJuridica))
                .ForMember(movimento => movimento.Transp_CNPJ, mapper => mapper.MapFrom(movimentoViewModel => movimentoViewModel.TransportadoraCnpj))
                .ForMember(movimento => movimento.Transp_Nome, mapper => mapper.MapFrom(movimentoViewModel => movimentoViewModel.TransportadoraNome))
                .ForMember(movimento => movimento.Transp_Tipo_IE, mapper => mapper.MapFrom(movimentoViewModel => movimentoViewModel.TransportadoraTipoIe))
                .ForMember(movimento => movimento.Transp_IE, mapper => mapper.MapFrom(movimentoViewModel => movimentoViewModel.TransportadoraIe))
                .ForMember(movimento => movimento.Transp_Endereco, mapper => mapper.MapFrom(movimentoViewModel => movimentoViewModel.TransportadoraEndereco))
                .ForMember(movimento => movimento.Transp_Numero, mapper => mapper.MapFrom(movimentoViewModel => movimentoViewModel.TransportadoraNumero))
                .ForMember(movimento => movimento.Transp_Complemento, mapper => mapper.MapFrom(movimentoViewModel => movimentoViewModel.TransportadoraComplemento))
                .ForMember(movimento => movimento.Transp_Bairro, mapper => mapper.MapFrom(movimentoViewModel => movimentoViewModel.TransportadoraBairro))
                .ForMember(movimento => movimento.Transp_Cidade, mapper => mapper.MapFrom(movimentoViewModel => movimentoViewModel.TransportadoraCidade))
                .ForMember(movimento => movimento.Transp_UF, mapper => mapper.MapFrom(movimentoViewModel => movimentoViewModel.TransportadoraUf))
                .ForMember(movimento => movimento.Transp_Placa, mapper => mapper.MapFrom(movimentoViewModel => movimentoViewModel.TransportadoraPlaca))
                .ForMember(movimento => movimento.Transp_Placa_UF, mapper => mapper.MapFrom(movimentoViewModel => movimentoViewModel.TransportadoraPlacaUf))
                .ForMember(movimento => movimento.Transp_RNTC, mapper => mapper.MapFrom(movimentoViewModel => movimentoViewModel.TransportadoraRntc))
                .ForMember(movimento => movimento.Transp_Qtde, mapper => mapper.MapFrom(movimentoViewModel => movimentoViewModel.TransportadoraQtde))
                .ForMember(movimento => movimento.Transp_Especie, mapper => mapper.MapFrom(movimentoViewModel => movimentoViewModel.TransportadoraEspecie))
                .ForMember(movimento => movimento.Transp_Marca, mapper => mapper.MapFrom(movimentoViewModel => movimentoViewModel.TransportadoraMarca))
                .ForMember(movimento => movimento.Transp_Numeracao, mapper => mapper.MapFrom(movimentoViewModel => movimentoViewModel.TransportadoraNumeracao))
                .ForMember(movimento => movimento.Peso_Liquido, mapper => mapper.MapFrom(movimentoViewModel => movimentoViewModel.PesoLiquido))
                .ForMember(movimento => movimento.Peso_Bruto, mapper => mapper.MapFrom(movimentoViewModel => movimentoViewModel.PesoBruto))
                .ForMember(movimento => movimento.Pagamento_Frete, mapper => mapper.MapFrom(movimentoViewModel => movimentoViewModel.PagamentoFrete))
                .ForMember(movimento => movimento.Data_Saida, mapper => mapper.MapFrom(movimentoViewModel => movimentoViewModel.DataSaida))
                .ForMember(movimento => movimento.Movimento_OS__Ide, mapper => mapper.MapFrom(movimentoViewModel => movimentoViewModel.MovimentoOs__Ide))
                .ForMember(movimento => movimento.Contagem_Comportamento, mapper => mapper.MapFrom(movimentoViewModel => movimentoViewModel.ContagemComportamento))
                .ForMember(movimento => movimento.Nota_Entrada_Modelo, mapper => mapper.MapFrom(movimentoViewModel => movimentoViewModel.NotaEntradaModelo))
                .ForMember(movimento => movimento.Nota_Entrada_Serie, mapper => mapper.MapFrom(movimentoViewModel => movimentoViewModel.NotaEntradaSerie))
                .ForMember(movimento => movimento.Nota_Entrada, mapper => mapper.MapFrom(movimentoViewModel => movimentoViewModel.NotaEntrada))
                .ForMember(movimento => movimento.Nota_Entrada_Chave_Acesso, mapper => mapper.MapFrom(movimentoViewModel => movimentoViewModel.NotaEntradaChaveAcesso))
                .ForMember(movimento => movimento.Nota_Entrada_Emissao, mapper => mapper.MapFrom(movimentoViewModel => movimentoViewModel.NotaEntradaEmissao))
                .ForMember(movimento => movimento.Movimento_Mesa__Ide, mapper => mapper.MapFrom(movimentoViewModel => movimentoViewModel.MovimentoMesa__Ide));

        }
    }
}
