/*
 * Adds no members; Setor data access comes entirely from Repository<Setor>, exposed as
 * Interfaces.ISetor.
 */
using DALCore;
using Entity;

namespace DAL.Repositorys
{
    public class SetorRepository : Repository<Setor>, Interfaces.ISetor
    {
        public SetorRepository() : base() { }
    }
}
