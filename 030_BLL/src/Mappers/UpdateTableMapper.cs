/*
 * One-way AutoMapper map between two web models, UpdateTableWebViewModel to
 * UpdateTableWebInputModel, with no entity involved.
 */
using ApiGalnoVia.Model;
using AutoMapper;

namespace BLL.Mappers
{
    public class UpdateTableMapper : Profile
    {
        public UpdateTableMapper()
        {
            CreateMap<UpdateTableWebViewModel, UpdateTableWebInputModel>(); 
        }
    }
}
