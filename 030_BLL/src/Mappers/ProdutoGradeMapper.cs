/*
 * Configures AutoMapper between the ProdutoGrade entity and its web models, from the entity to the
 * input model and from the view model to the entity, pairing the audit members whose word order
 * differs.
 */
using ApiGalnoVia.InputModel;
using ApiGalnoVia.ViewModel;
using AutoMapper;
using Entity;

namespace BLL.Mappers
{
    public class ProdutoGradeMapper : AutoMapper.Profile
    {
        #region Public Constructors

        public ProdutoGradeMapper()
        {
            // The entity puts Alteracao first (AlteracaoData, AlteracaoFuncionario__Ide) while the
            // web models put it last, so these pairs are mapped by hand.
            CreateMap<Entity.ProdutoGrade, ProdutoGradeWebInputModel>()
                .ForMember(produtoGradeInputModel => produtoGradeInputModel.DataAlteracao, mapper => mapper.MapFrom(produtoGrade => produtoGrade.AlteracaoData))
                .ForMember(produtoGradeInputModel => produtoGradeInputModel.FuncionarioAlteracao__Ide, mapper => mapper.MapFrom(produtoGrade => produtoGrade.AlteracaoFuncionario__Ide))
                ;

            CreateMap<ProdutoGradeWebViewModel, ProdutoGrade>()
                .ForMember(produtoGrade => produtoGrade.AlteracaoData, mapper => mapper.MapFrom(produtoGradeViewModel => produtoGradeViewModel.DataAlteracao))
                .ForMember(produtoGrade => produtoGrade.AlteracaoFuncionario__Ide, mapper => mapper.MapFrom(produtoGradeViewModel => produtoGradeViewModel.FuncionarioAlteracao__Ide))
                ;
        }

        #endregion Public Constructors
    }
}
