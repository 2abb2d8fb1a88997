/*
 * Two AutoMapper maps for products are defined here: one copies the Produto entity into
 * ProdutoWebInputModel, and the other copies ProdutoWebViewModel back into a Produto. The two maps
 * use different web types, so neither is the inverse of the other, and each has its own member
 * list. Each ForMember pairs a destination member whose name differs from its source, mostly
 * snake_case entity names against PascalCase web names. AutoMapper still matches any member not
 * listed here by its name. The maps take effect only once this profile is added to a mapper
 * configuration, and the configuration then runs them on every Map call between these types.
 */
using ApiGalnoVia.InputModel;
using ApiGalnoVia.ViewModel;
using AutoMapper;
using Entity;


namespace BLL.Mappers
{
    /// <summary>
    /// A Profile subclass is how AutoMapper groups map definitions. When a configuration scans or
    /// adds this class, it creates an instance and keeps every CreateMap issued in its constructor.
    /// The class holds no state of its own, so one instance is enough for a whole configuration.
    /// </summary>
    public class ProdutoMapper: Profile
    {
        /// <summary>
        /// All maps are declared in the constructor because AutoMapper reads a profile's maps at
        /// the moment the configuration builds it. Calls made later on an instance would not reach
        /// a configuration that has already been built. The two CreateMap chains do not depend on
        /// each other, so their order can change.
        /// </summary>
        public ProdutoMapper()
        {
            // Entity to input model. Each line takes the entity's underscore name and fills the
            // matching web name. For example, a Produto with Peso_Bruto 1.5 gives a PesoBruto of
            // 1.5. A few pairs also change the meaning the name suggests: CEST fills Cest__Ide,
            // Marca fills Marca__Ide and Relacionado_Ide fills Relacionado__Ide. If the Marca line
            // were removed, convention would look for a destination member named Marca instead of
            // filling Marca__Ide. Obs and ExibirObsVenda have the same name on both sides, so
            // their lines here match what name convention would do anyway.
            CreateMap<Produto, ProdutoWebInputModel>()
                .ForMember(produtoInputModel => produtoInputModel.DataAlteracao,
                    mapper => mapper.MapFrom(produto => produto.Ultima_Alteracao))
                .ForMember(produtoInputModel => produtoInputModel.CodigoFabricante1,
                    mapper => mapper.MapFrom(produto => produto.Codigo_Fabricante1))
                .ForMember(produtoInputModel => produtoInputModel.CodigoFabricante2,
                    mapper => mapper.MapFrom(produto => produto.Codigo_Fabricante2))
                .ForMember(produtoInputModel => produtoInputModel.CodigoEan,
                    mapper => mapper.MapFrom(produto => produto.Codigo_EAN))
                .ForMember(produtoInputModel => produtoInputModel.UnidadeVenda__Ide,
                    mapper => mapper.MapFrom(produto => produto.Unidade_Venda__Ide))
                .ForMember(produtoInputModel => produtoInputModel.Cest__Ide,
                    mapper => mapper.MapFrom(produto => produto.CEST))
                .ForMember(produtoInputModel => produtoInputModel.QtdeDecimal,
                    mapper => mapper.MapFrom(produto => produto.Qtde_Decimal))
                .ForMember(produtoInputModel => produtoInputModel.PrecoDecimal,
                    mapper => mapper.MapFrom(produto => produto.Preco_Decimal))
                .ForMember(produtoInputModel => produtoInputModel.ComissaoPerc,
                    mapper => mapper.MapFrom(produto => produto.Comissao_Perc))
                .ForMember(produtoInputModel => produtoInputModel.ComissaoValor,
                    mapper => mapper.MapFrom(produto => produto.Comissao_Valor))
                .ForMember(produtoInputModel => produtoInputModel.TipoComissao,
                    mapper => mapper.MapFrom(produto => produto.Tipo_Comissao))
                .ForMember(produtoInputModel => produtoInputModel.DescontoMaximoPerc,
                    mapper => mapper.MapFrom(produto => produto.Desconto_Maximo_Perc))
                .ForMember(produtoInputModel => produtoInputModel.TipoPromocao,
                    mapper => mapper.MapFrom(produto => produto.Tipo_Promocao))
                .ForMember(produtoInputModel => produtoInputModel.ExportarBalanca,
                    mapper => mapper.MapFrom(produto => produto.Exportar_Balanca))
                .ForMember(produtoInputModel => produtoInputModel.VendaPorPreco,
                    mapper => mapper.MapFrom(produto => produto.Venda_Por_Preco))
                .ForMember(produtoInputModel => produtoInputModel.Relacionado__Ide,
                    mapper => mapper.MapFrom(produto => produto.Relacionado_Ide))
                .ForMember(produtoInputModel => produtoInputModel.ControlarEstoque,
                    mapper => mapper.MapFrom(produto => produto.Controlar_Estoque))
                .ForMember(produtoInputModel => produtoInputModel.Marca__Ide,
                    mapper => mapper.MapFrom(produto => produto.Marca))
                .ForMember(produtoInputModel => produtoInputModel.PesoBruto,
                    mapper => mapper.MapFrom(produto => produto.Peso_Bruto))
                .ForMember(produtoInputModel => produtoInputModel.PesoLiquido,
                    mapper => mapper.MapFrom(produto => produto.Peso_Liquido))
                .ForMember(produtoInputModel => produtoInputModel.ClassificacaoMercadologica__Ide,
                    mapper => mapper.MapFrom(produto => produto.Classificacao_Mercadologica__Ide))
                .ForMember(produtoInputModel => produtoInputModel.UtilizaMaisDe2CasasDecimais,
                    mapper => mapper.MapFrom(produto => produto.Utiliza_Mais_De_2_Casas_Decimais))
                .ForMember(produtoInputModel => produtoInputModel.OrigemMercadoria,
                    mapper => mapper.MapFrom(produto => produto.Origem_Mercadoria))
                .ForMember(produtoInputModel => produtoInputModel.CompraPorPreco,
                    mapper => mapper.MapFrom(produto => produto.Compra_Por_Preco))
                .ForMember(produtoInputModel => produtoInputModel.Obs,
                    mapper => mapper.MapFrom(produto => produto.Obs))
                .ForMember(produtoInputModel => produtoInputModel.ExibirObsVenda,
                    mapper => mapper.MapFrom(produto => produto.ExibirObsVenda))
                .ForMember(produtoInputModel => produtoInputModel.ProdutoCouvert,
                    mapper => mapper.MapFrom(produto => produto.Produto_Couvert))
                .ForMember(produtoInputModel => produtoInputModel.AdicionalMax,
                    mapper => mapper.MapFrom(produto => produto.Adicional_Max))
                .ForMember(produtoInputModel => produtoInputModel.CombinadoQtdeMaxima,
                    mapper => mapper.MapFrom(produto => produto.Combinado_Qtde_Maxima))
                .ForMember(produtoInputModel => produtoInputModel.CombinadoClassificacao__Ide,
                    mapper => mapper.MapFrom(produto => produto.Combinado_Classificacao__Ide));

            // View model to entity. The word Marca means something different on each side. The
            // view model's Marca object goes to objMarca, and its Marca__Ide goes to the entity's
            // Marca. Without these two lines, convention would try to copy the view model's Marca
            // straight into the entity's Marca. In the same way, Classe, Subclasse, Familia and
            // Grupo fill the entity's obj-prefixed members. If the source and destination types of
            // any of these pairs differ, the same configuration needs a type map for that pair, or
            // the Map call fails at runtime. Entity members that are neither listed here nor
            // matched by name keep their default values.
            CreateMap<ProdutoWebViewModel, Produto>()
                .ForMember(produto => produto.Ultima_Alteracao,
                               mapper => mapper.MapFrom(produtoWebViewModel => produtoWebViewModel.DataAlteracao))
                .ForMember(produto => produto.Codigo_Fabricante1,
                               mapper => mapper.MapFrom(produtoWebViewModel => produtoWebViewModel.CodigoFabricante1))
                .ForMember(produto => produto.Codigo_Fabricante2,
                               mapper => mapper.MapFrom(produtoWebViewModel => produtoWebViewModel.CodigoFabricante2))
                .ForMember(produto => produto.Codigo_EAN,
                               mapper => mapper.MapFrom(produtoWebViewModel => produtoWebViewModel.CodigoEan))
                .ForMember(produto => produto.Unidade_Venda__Ide,
                               mapper => mapper.MapFrom(produtoWebViewModel => produtoWebViewModel.UnidadeVenda__Ide))
                .ForMember(produto => produto.CEST,
                               mapper => mapper.MapFrom(produtoWebViewModel => produtoWebViewModel.Cest__Ide))
                .ForMember(produto => produto.objClasse,
                               mapper => mapper.MapFrom(produtoWebViewModel => produtoWebViewModel.Classe))
                .ForMember(produto => produto.objSubclasse,
                               mapper => mapper.MapFrom(produtoWebViewModel => produtoWebViewModel.Subclasse))
                .ForMember(produto => produto.objFamilia,
                               mapper => mapper.MapFrom(produtoWebViewModel => produtoWebViewModel.Familia))
                .ForMember(produto => produto.objGrupo,
                               mapper => mapper.MapFrom(produtoWebViewModel => produtoWebViewModel.Grupo))
                .ForMember(produto => produto.objMarca,
                               mapper => mapper.MapFrom(produtoWebViewModel => produtoWebViewModel.Marca))
                .ForMember(produto => produto.Marca,
                               mapper => mapper.MapFrom(produtoWebViewModel => produtoWebViewModel.Marca__Ide))
                .ForMember(produto => produto.Classificacao_Mercadologica__Ide,
                               mapper => mapper.MapFrom(produtoWebViewModel => produtoWebViewModel.ClassificacaoMercadologica__Ide))
                .ForMember(produto => produto.Controlar_Estoque,
                               mapper => mapper.MapFrom(produtoWebViewModel => produtoWebViewModel.ControlarEstoque))
                .ForMember(produto => produto.Qtde_Decimal,
                               mapper => mapper.MapFrom(produtoWebViewModel => produtoWebViewModel.QtdeDecimal))
                .ForMember(produto => produto.Preco_Decimal,
                               mapper => mapper.MapFrom(produtoWebViewModel => produtoWebViewModel.PrecoDecimal))
                .ForMember(produto => produto.Venda_Por_Preco,
                               mapper => mapper.MapFrom(produtoWebViewModel => produtoWebViewModel.VendaPorPreco))
                .ForMember(produto => produto.Peso_Liquido,
                               mapper => mapper.MapFrom(produtoWebViewModel => produtoWebViewModel.PesoLiquido))
                .ForMember(produto => produto.Peso_Bruto,
                               mapper => mapper.MapFrom(produtoWebViewModel => produtoWebViewModel.PesoBruto))
                .ForMember(produto => produto.Utiliza_Mais_De_2_Casas_Decimais,
                               mapper => mapper.MapFrom(produtoWebViewModel => produtoWebViewModel.UtilizaMaisDe2CasasDecimais))
                .ForMember(produto => produto.Origem_Mercadoria,
                               mapper => mapper.MapFrom(produtoWebViewModel => produtoWebViewModel.OrigemMercadoria))
                .ForMember(produto => produto.Compra_Por_Preco,
                               mapper => mapper.MapFrom(produtoWebViewModel => produtoWebViewModel.CompraPorPreco))
                .ForMember(produto => produto.Obs,
                               mapper => mapper.MapFrom(ProdutoWebViewModel => ProdutoWebViewModel.Obs))
                .ForMember(produto => produto.ExibirObsVenda,
                               mapper => mapper.MapFrom(ProdutoWebViewModel => ProdutoWebViewModel.ExibirObsVenda))
                .ForMember(produto => produto.Produto_Couvert,
                               mapper => mapper.MapFrom(produtoWebViewModel => produtoWebViewModel.ProdutoCouvert))
                .ForMember(produto => produto.Adicional_Max,
                               mapper => mapper.MapFrom(produtoWebViewModel => produtoWebViewModel.AdicionalMax))
                .ForMember(produto => produto.Combinado_Qtde_Maxima,
                               mapper => mapper.MapFrom(produtoWebViewModel => produtoWebViewModel.CombinadoQtdeMaxima))
                .ForMember(produto => produto.Combinado_Classificacao__Ide,
                               mapper => mapper.MapFrom(produtoWebViewModel => produtoWebViewModel.CombinadoClassificacao__Ide));
        }
    }
}
