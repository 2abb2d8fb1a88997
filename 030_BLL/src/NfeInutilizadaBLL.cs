/*
 * Saves an NfeInutilizada record through its DAL, assigning a Guid when Ide is empty and stamping
 * DataAlteracao every time.
 */
using DAL;
using Entity;
using System;
using Util.Exceptions;
using Util.Extensions;

namespace BLL
{
    public class NfeInutilizadaBLL
    {
        public static void save(NfeInutilizada obj)
        {
            var db = new NfeInutilizadaDAL();
            obj.Ide = obj.Ide.genGuidIfEmpty();
            obj.DataAlteracao = DateTime.Now;
            db.save(obj);
        }
    }
}
