/*
 * Servidor_Email repository with no members of its own, built only on the generic Repository base
 * and IServidor_Email.
 */
using DAL.Interfaces;
using Entity;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using Util;

namespace DAL.Repositorys
{
    public class Servidor_EmailRepository : Repository<Entity.Servidor_Email>, Interfaces.IServidor_Email
    {
        public Servidor_EmailRepository() { }
    }
}
