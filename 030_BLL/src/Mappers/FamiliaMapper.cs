/*
 * Non-public AutoMapper profile mapping family entities to the input model, and view models back,
 * by member name.
 */
using ApiGalnoVia.InputModel;
using ApiGalnoVia.ViewModel;
using AutoMapper;
using Entity;
namespace BLL.Mappers
{
  class FamiliaMapper : Profile
  {
    public FamiliaMapper()
    {
      CreateMap<Familia, FamiliaWebInputModel>();
      CreateMap<FamiliaWebViewModel, Familia>();
    }
  }
}
