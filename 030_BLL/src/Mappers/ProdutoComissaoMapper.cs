/*
 * Configures AutoMapper to copy product commission data between the Produto_Comissao entity and
 * its web models, one direction per map: the entity to ProdutoComissaoWebInputModel, and
 * ProdutoComissaoWebViewModel to the entity. The entity spells its date, margin and commission
 * members with underscores, while the web models use joined names, so each such pair is wired by
 * hand with ForMember. No map is declared from the input model back to the entity, or from the
 * entity to the view model.
 */
using ApiGalnoVia.InputModel;
using ApiGalnoVia.ViewModel;
using AutoMapper;
using Entity;

namespace BLL.Mappers
{
    public class ProdutoComissaoMapper : AutoMapper.Profile
    {
        #region Public Constructors

        public ProdutoComissaoMapper()
        {
            // Outbound map. For example, an entity with Margem_Inicial 10 and Comissao_Perc 5
            // yields an input model with MargemInicial 10 and ComissaoPerc 5, and other members
            // with the same name are copied by convention.
            CreateMap<Entity.Produto_Comissao, ProdutoComissaoWebInputModel>()
                .ForMember(produtoComissaoViewModel => produtoComissaoViewModel.DataAlteracao, mapper => mapper.MapFrom(produtoComissao => produtoComissao.Data_Alteracao))
                .ForMember(produtoComissaoViewModel => produtoComissaoViewModel.MargemInicial, mapper => mapper.MapFrom(produtoComissao => produtoComissao.Margem_Inicial))
                .ForMember(produtoComissaoViewModel => produtoComissaoViewModel.MargemFinal, mapper => mapper.MapFrom(produtoComissao => produtoComissao.Margem_Final))
                .ForMember(produtoComissaoViewModel => produtoComissaoViewModel.ComissaoPerc, mapper => mapper.MapFrom(produtoComissao => produtoComissao.Comissao_Perc))
                .ForMember(produtoComissaoViewModel => produtoComissaoViewModel.ComissaoValor, mapper => mapper.MapFrom(produtoComissao => produtoComissao.Comissao_Valor))
                ;
            // The reverse map pairs the differently named members explicitly as well; the rest
            // are filled on the entity by AutoMapper convention.
            CreateMap<ProdutoComissaoWebViewModel, Produto_Comissao>()
                .ForMember(produtoComissao => produtoComissao.Data_Alteracao, mapper => mapper.MapFrom(produtoComissaoViewModel => produtoComissaoViewModel.DataAlteracao))
                .ForMember(produtoComissao => produtoComissao.Margem_Inicial, mapper => mapper.MapFrom(produtoComissaoViewModel => produtoComissaoViewModel.MargemInicial))
                .ForMember(produtoComissao => produtoComissao.Margem_Final, mapper => mapper.MapFrom(produtoComissaoViewModel => produtoComissaoViewModel.MargemFinal))
                .ForMember(produtoComissao => produtoComissao.Comissao_Perc, mapper => mapper.MapFrom(produtoComissaoViewModel => produtoComissaoViewModel.ComissaoPerc))
                .ForMember(produtoComissao => produtoComissao.Comissao_Valor, mapper => mapper.MapFrom(produtoComissaoViewModel => produtoComissaoViewModel.ComissaoValor))
                ;
        }

        #endregion Public Constructors
    }
}
