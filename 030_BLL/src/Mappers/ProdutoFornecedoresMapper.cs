/*
 * Configures AutoMapper for product supplier links, mapping the Produto_Fornecedores entity to
 * ProdutoFornecedoresWebInputModel and ProdutoFornecedoresWebViewModel back to the entity. Members
 * whose names are spelled differently are paired explicitly in both directions, and every other
 * member is matched by name convention.
 */
using ApiGalnoVia.InputModel;
using ApiGalnoVia.ViewModel;
using AutoMapper;
using Entity;

namespace BLL.Mappers
{
    public class ProdutoFornecedoresMapper : AutoMapper.Profile
    {
        #region Public Constructors

        public ProdutoFornecedoresMapper()
        {
            // Besides the underscore differences, the supplier key changes name outright: the
            // entity's Cli_For__Ide becomes Pessoa__Ide on the web side, so renaming either member
            // means updating this line.
            CreateMap<Entity.Produto_Fornecedores, ProdutoFornecedoresWebInputModel>()
                .ForMember(produtoFornecedoresInputModel => produtoFornecedoresInputModel.DataAlteracao, mapper => mapper.MapFrom(produtoFornecedor => produtoFornecedor.Data_Alteracao))
                .ForMember(produtoFornecedoresInputModel => produtoFornecedoresInputModel.Pessoa__Ide, mapper => mapper.MapFrom(produtoFornecedor => produtoFornecedor.Cli_For__Ide))
                .ForMember(produtoFornecedoresInputModel => produtoFornecedoresInputModel.CodigoFornecedor, mapper => mapper.MapFrom(produtoFornecedor => produtoFornecedor.Codigo_Fornecedor))
                .ForMember(produtoFornecedoresInputModel => produtoFornecedoresInputModel.CaixaCom, mapper => mapper.MapFrom(produtoFornecedor => produtoFornecedor.Caixa_Com))
                ;

            // Mirrors the outbound map. The web model's Pessoa__Ide lands in Cli_For__Ide, so a
            // view model carrying Pessoa__Ide 42 yields an entity with Cli_For__Ide 42.
            CreateMap<ProdutoFornecedoresWebViewModel, Produto_Fornecedores>()
                .ForMember(produtoFornecedores => produtoFornecedores.Data_Alteracao, mapper => mapper.MapFrom(produtoFornecedoresViewModel => produtoFornecedoresViewModel.DataAlteracao))
                .ForMember(produtoFornecedores => produtoFornecedores.Cli_For__Ide, mapper => mapper.MapFrom(produtoFornecedoresViewModel => produtoFornecedoresViewModel.Pessoa__Ide))
                .ForMember(produtoFornecedores => produtoFornecedores.Codigo_Fornecedor, mapper => mapper.MapFrom(produtoFornecedoresViewModel => produtoFornecedoresViewModel.CodigoFornecedor))
                .ForMember(produtoFornecedores => produtoFornecedores.Caixa_Com, mapper => mapper.MapFrom(produtoFornecedoresViewModel => produtoFornecedoresViewModel.CaixaCom))
                ;
        }

        #endregion Public Constructors
    }
}
