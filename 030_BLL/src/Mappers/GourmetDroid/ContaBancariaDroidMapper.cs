/*
 * AutoMapper profile that creates ContaBancaria from ContaBancariaDroidViewModel, with no custom
 * member rules, so only same-named members are copied.
 */
using AutoMapper;
using BLL.Mappers.GourmetDroid;
using Entity;
using Entity.Models.View.DroidViewModels;
using Util;

namespace BLL.Mappers.GourmetDroid
{
    public class ContaBancariaDroidMapper : Profile
    {
        public ContaBancariaDroidMapper()
        {
            CreateMap<ContaBancariaDroidViewModel, ContaBancaria>();
        }
    }
}
