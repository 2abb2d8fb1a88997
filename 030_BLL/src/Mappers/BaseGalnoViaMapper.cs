/*
 * Builds a single AutoMapper IMapper, shared through a static field, from one configuration that
 * registers the mapping profiles and applies two global rules. Initialize must run before any code
 * reads mappers, which stays null until then. A later call finds the field set and returns without
 * rebuilding. The global rules decide which properties take part and skip null source values, and
 * they apply to the maps of every profile added here.
 */
using AutoMapper;

namespace BLL.Mappers
{
    static class BaseGalnoViaMapper
    {
        /// <summary>
        /// Holds the shared mapper instance. It is null until Initialize has built it, and after
        /// that callers reuse the same object.
        /// </summary>
        public static IMapper mappers;
        /// <summary>
        /// Must run before mappers is used. Once the field is set, a further call does nothing.
        /// </summary>
        public static void Initialize()
        {
            if (mappers == null)
            {
                // The lambda receives the configuration expression. Global settings made in it
                // apply to the maps of all profiles added below.
                MapperConfiguration config = new MapperConfiguration(i =>
                {
                    // The entities carry display getters (getSexo, getPreco1...) beside the
                    // values they show; left to AutoMapper's Get prefix they would stand in for
                    // the value of the same name (Sexo <- getSexo), so they are not mapped.
                    i.ShouldMapProperty = property => property.GetGetMethod() != null && !property.Name.StartsWith("get");

                    // For every member of every map, the Condition receives the resolved source
                    // value as its third argument, and returning false when it is null leaves the
                    // destination member as it was. For example, mapping a view model whose
                    // DataAlteracao is null onto an existing Area_Impressao with Map(source,
                    // destination) keeps the entity's Data_Alteracao instead of clearing it.
                    i.ForAllMaps((obj, configuration) => configuration.ForAllMembers(opts => opts.Condition((objSource, objDest, property) =>
                    {
                        return property != null;
                    })));

                    // Each AddProfile creates the profile and runs its constructor, whose
                    // CreateMap calls supply the maps. A profile missing from this list adds no
                    // maps to the shared mapper, so each new mapper class has to be added here.
                    i.AddProfile<FilialMapper>();
                    i.AddProfile<FuncionarioMapper>();
                    i.AddProfile<UnidadeMedidaMapper>();
                    i.AddProfile<CestMapper>();
                    i.AddProfile<TabelaPrecoMapper>();
                    i.AddProfile<ProdutoPrecoMapper>();
                    i.AddProfile<ProdutoMapper>();
                    i.AddProfile<EstoqueAtualMapper>();
                    i.AddProfile<ClasseImpostoMapper>();
                    i.AddProfile<ConfiguracaoMapper>();
                    i.AddProfile<CliForMapper>();
                    i.AddProfile<PaisMapper>();
                    i.AddProfile<CidadesMapper>();
                    i.AddProfile<ClasseImpostoOperacaoMapper>();
                    i.AddProfile<ClasseImpostoOperacaoUfMapper>();
                    i.AddProfile<OperacaoMapper>();
                    i.AddProfile<MovimentoMapper>();
                    i.AddProfile<MovimentoProdutoMapper>();
                    i.AddProfile<ProdutoComissaoMapper>();
                    i.AddProfile<ProdutoPromocaoMapper>();
                    i.AddProfile<CargaTributariaMapper>();
                    i.AddProfile<UpdateTableMapper>();
                    i.AddProfile<ClasseMapper>();
                    i.AddProfile<SubclasseMapper>();
                    i.AddProfile<FamiliaMapper>();
                    i.AddProfile<GrupoMapper>();
                    i.AddProfile<AdministradoraCartaoMapper>();
                    i.AddProfile<MovimentoFinanceiroMapper>();
                    i.AddProfile<CaixaMapper>();
                    i.AddProfile<ContaBancariaMapper>();
                    i.AddProfile<ContaBancariaMovMapper>();
                    i.AddProfile<FinanceiroContaMapper>();
                    i.AddProfile<FinanceiroCaixaMapper>();
                    i.AddProfile<FinanceiroCaixaMovMapper>();
                    i.AddProfile<FinanceiroCaixaLinkMapper>();
                    i.AddProfile<MovimentoNfeMapper>();
                    i.AddProfile<NfeWebServiceMapper>();
                    i.AddProfile<PermissaoMapper>();
                    i.AddProfile<PermissaoGrupoMapper>();
                    i.AddProfile<MarcaMapper>();
                    i.AddProfile<BandeiraCartaoMapper>();
                    i.AddProfile<PlanoContaMapper>();
                    i.AddProfile<BancoMapper>();
                    i.AddProfile<AdministradoraCartaoParcelaMapper>();
                    i.AddProfile<CentroCustoMapper>();
                    i.AddProfile<ClassificacaoMercadologicaMapper>();
                    i.AddProfile<MovimentoMesaMapper>();
                    i.AddProfile<ContaBancariaCarteiraMapper>();
                    i.AddProfile<SetorMapper>();
                    i.AddProfile<FormaPagamentoMapper>();
                    i.AddProfile<FormaPagamentoParcelaMapper>();
                    i.AddProfile<PartnerMapper>();
                    i.AddProfile<KeysMapper>();
                    i.AddProfile<CfopMapper>();
                    i.AddProfile<NcmMapper>();
                    i.AddProfile<ProdutoComposicaoMapper>();
                    i.AddProfile<ProdutoInsumoMapper>();
                    i.AddProfile<MovimentoDocumentoReferenciadoMapper>();
                    i.AddProfile<VeiculoMapper>();
                    i.AddProfile<AreaImpressaoMapper>();
                    i.AddProfile<MesaMapper>();
                    i.AddProfile<IcmsUfsMapper>();
                    i.AddProfile<OsTipoMapper>();
                    i.AddProfile<OsSituacaoMapper>();
                    i.AddProfile<MovimentoOsMapper>();
                    i.AddProfile<AdicionalMapper>();
                    i.AddProfile<ProdutoFornecedoresMapper>();
                    i.AddProfile<ManifestoDestinatarioMapper>();
                    i.AddProfile<MovimentoNfeEventoMapper>();
                    i.AddProfile<CstMapper>();
                    i.AddProfile<PermissaoGrupoFilialMapper>();
                    i.AddProfile<TransferenciaMapper>();
                    i.AddProfile<TransferenciaProdutoMapper>();
                    i.AddProfile<RelVendasProdutosMapper>();
                    i.AddProfile<FotoMapper>();
                    i.AddProfile<FilialFotoMapper>();
                    i.AddProfile<CorMapper>();
                    i.AddProfile<TamanhoMapper>();
                    i.AddProfile<ProdutoGradeMapper>();
                    i.AddProfile<FeriadoMapper>();
                    i.AddProfile<FinanceiroContaContratoMapper>();
                    i.AddProfile<RelComissaoResumoPorVendedorMapper>();
                    i.AddProfile<RelVendasPorRecebimentoMapper>();
                    i.AddProfile<RelVendasPorClienteMapper>();
                    i.AddProfile<ProducaoMapper>();
                    i.AddProfile<ProducaoProdutoMapper>();
                    i.AddProfile<ManifestoDestinatarioEventoMapper>();
                    i.AddProfile<AreaEntregaMapper>();
                    i.AddProfile<FavoritoProdutoMapper>();
                    i.AddProfile<ResumoFinanceiroMapper>();
                    i.AddProfile<ResumoVendasMapper>();
                    i.AddProfile<ServidorEmailMapper>();
                });

                // The field is assigned only after the configuration is complete. If building the
                // configuration throws, mappers stays null and the next Initialize call tries
                // again.
                mappers = new Mapper(config);
            }
        }
    }
}
