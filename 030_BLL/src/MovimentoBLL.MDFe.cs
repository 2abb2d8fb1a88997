using System;
using DAL;
using DALCore.Databases;
using Entity;
using Util.Extensions;

namespace BLL
{
    public partial class MovimentoBLL
    {
        /// <summary>
        /// Saves an MDF-e movement: its header (a new one takes the branch's next sequence) and
        /// every row of its trip (cities, routes, notes, drivers, ANTT data), in one transaction.
        /// </summary>
        public static Movimento saveMDFeTransaction(Movimento movimento)
        {
            try
            {
                DbHelper.instance.BeginTransaction();
                saveOnlyMovimentoWithGenSeq(movimento, movimento.Sequencia.isZero());
                saveMDFeLinhas(movimento, movimento.MovMDFe);
                DbHelper.instance.Commit();
                return movimento;
            }
            catch
            {
                DbHelper.instance.Rollback();
                throw;
            }
        }

        /// <summary>
        /// Saves the header and the drivers of an MDF-e, as after its authorization or a driver's
        /// inclusion event marks them no longer pending.
        /// </summary>
        public static Movimento saveMDFeCondutoresTransaction(Movimento movimento)
        {
            try
            {
                DbHelper.instance.BeginTransaction();
                saveOnlyMovimentoWithGenSeq(movimento, false);
                saveMDFeLinhas(movimento, movimento.MDFeCondutor);
                DbHelper.instance.Commit();
                return movimento;
            }
            catch
            {
                DbHelper.instance.Rollback();
                throw;
            }
        }

        private static void saveMDFeLinhas(Movimento movimento, System.Collections.Generic.List<MovimentoMDFe> linhas)
        {
            var repository = new MovimentoMDFeDAL();
            foreach (MovimentoMDFe linha in linhas)
            {
                linha.Ide = linha.Ide.genGuidIfEmpty();
                linha.Movimento__Ide = movimento.Ide;
                repository.save(linha);
            }
        }
    }
}
