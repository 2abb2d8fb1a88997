/*
 * AutoMapper profile mapping current-stock entities to the input model, renaming the underscored
 * columns, and mapping view models back to entities.
 */
using ApiGalnoVia.InputModel;
using ApiGalnoVia.ViewModel;
using AutoMapper;
using Entity;
namespace BLL.Mappers
{
  public class EstoqueAtualMapper : Profile
  {
    public EstoqueAtualMapper()
    {
      CreateMap<Estoque_Atual, EstoqueAtualWebInputModel>()
      .ForMember(estoqueAtualInputModel => estoqueAtualInputModel.DataAlteracao, mapper => mapper.MapFrom(estoqueAtual => estoqueAtual.Data_Alteracao))
      .ForMember(estoqueAtualInputModel => estoqueAtualInputModel.EstoqueMinimo, mapper => mapper.MapFrom(estoqueAtual => estoqueAtual.Estoque_Minimo))
      .ForMember(estoqueAtualInputModel => estoqueAtualInputModel.EstoqueIdeal, mapper => mapper.MapFrom(estoqueAtual => estoqueAtual.Estoque_Ideal));
      // No renames here, so Data_Alteracao, Estoque_Minimo and Estoque_Ideal are set only if the
      // view model uses those exact names.
      CreateMap<EstoqueAtualWebViewModel, Estoque_Atual>();
    }
  }
}
