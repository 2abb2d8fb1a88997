/*
 * Name-matched maps: Cfop entity to web input model, and web view model to entity.
 */
using ApiGalnoVia.InputModel;
using ApiGalnoVia.ViewModel;
using AutoMapper;
using Entity;

namespace BLL.Mappers
{
	class CfopMapper : Profile
	{
		public CfopMapper()
		{
			CreateMap<Cfop, CfopWebInputModel>();
			CreateMap<CfopWebViewModel, Cfop>();
		}
	}
}
