/*
 * Base for synchronizing one local table with a web service, typed by the local entity, the
 * outgoing input model and the incoming view model. sync checks whether the table may sync, pushes
 * any pending field updates through ajusteCriacaoCamposAntesUpdateTable, then runs the subclass's
 * downloadUploadSync, which can build on upload, download or downloadPagination. These share
 * paging and reporting state through static members of GalnoViaBLL: Skip and Take drive paging,
 * logHistory and errorHistory collect text, and progress receives reports. Posts are retried after
 * a five-second pause and, once retries are exhausted, the method logs an error and returns early.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using ApiGalnoVia.InputModel;
using ApiGalnoVia.ViewModel;
using BLL.Mappers;
using Entity;
using Entity.Enumerators.BridgeEnumerators.GalnoViaEnumerators;
using Util;
using Util.Collections;
using Util.Exceptions;
using Util.Extensions;
using ApiGalnoVia.Provider;
using ApiGalnoVia.Model;

namespace BLL.GalnoVia
{
    internal abstract class WebTemplate<Entitade, InputModel, ViewModel>
        where Entitade : class, new()
        where InputModel : BaseWebInputModel, new()
        where ViewModel : BaseWebViewModel
    {
        /// <summary>
        /// Identifies the table: it drives the permission check, the pending-update lookup by
        /// description, and every log line.
        /// </summary>
        protected readonly TabelaSyncGalnoVia TabelaCydaro;

        protected WebTemplate(TabelaSyncGalnoVia tabelaCydaro)
        {
            TabelaCydaro = tabelaCydaro;
        }

        protected abstract List<Entitade> listRegistrosForUpload();
        protected abstract BaseWebViewModel postWeb(List<InputModel> registrosPost);
        protected abstract List<ViewModel> getWeb();
        protected abstract List<Entitade> listRegistrosLocal(List<ViewModel> registrosWeb);
        /// <summary>
        /// Chooses which downloaded records get saved, given the local records found for them.
        /// </summary>
        protected abstract IEnumerable<ViewModel> filterRegistrosWebModified(List<ViewModel> registrosWeb, List<Entitade> registrosLocal);
        /// <summary>
        /// Returns the local instance that the web record is mapped onto before saving.
        /// </summary>
        protected abstract Entitade getRegistroForSave(List<Entitade> registrosLocal, ViewModel registroResponse);
        protected abstract void saveLastModified(Entitade registroParaSalvar);
        protected abstract void downloadUploadSync();
        protected abstract int getCountRegistrosToSync(DateRangeVr periodo);
        protected abstract List<UpdateTableWebViewModel> filterListTableUpdateToSync(List<UpdateTableWebViewModel> listTableUpdate);
        protected abstract List<Util.CustomClasses.GenericDataForUpdateTableWeb> getListValuesUpdateTableLocal(UpdateTableWebInputModel updateTableViewModel);

        /// <summary>
        /// Any exception is caught and recorded in logHistory and errorHistory rather than
        /// rethrown, so one table's failure never escapes sync; progress is still reported in
        /// finally even when the table is not allowed to sync.
        /// </summary>
        internal virtual void sync()
        {
            try
            {
                if (!Login.get.Bridge.BridgeConfigGalnoVia.isNotAllowSync(TabelaCydaro))
                {
                    GalnoViaBLL.logHistory += String.Format("{0}> --- Início    Sync {1}{2}", GalnoViaBLL.step, TabelaCydaro.toStringDescription(), Environment.NewLine);
                    GalnoViaBLL.progress.Report(10);
                    if (GalnoViaBLL.hasTablePendente(TabelaCydaro.toStringDescription()))
                        ajusteCriacaoCamposAntesUpdateTable();

                    this.downloadUploadSync();
                    GalnoViaBLL.logHistory += String.Format("{0}> --- Término   Sync {1}{2}", GalnoViaBLL.step, TabelaCydaro.toStringDescription(), Environment.NewLine);
                    GalnoViaBLL.progress.Report(10);
                }
            }
            catch (Exception ex)
            {
                GalnoViaBLL.logHistory += String.Format("{0}>------ Erro: {1} {2}", GalnoViaBLL.step, ex.getExceptionMessage(), Environment.NewLine);
                GalnoViaBLL.errorHistory += "Erro: " + ex.getExceptionMessage() + " " + Environment.NewLine;
            }
            finally
            {
                GalnoViaBLL.progress.Report(10);
            }
        }

        /// <summary>
        /// Nothing is sent or logged when the count is zero; otherwise the count is split into
        /// pages of Take and posted one page at a time.
        /// </summary>
        protected virtual void upload()
        {
            int quantidade = this.getCountRegistrosToSync(GalnoViaBLL.DateRangeToSync);
            if (!quantidade.isZero())
            {
                // Paging state is reset first so Skip starts from the value set by
                // resetValuesTakeSkip, which subclasses can override.
                resetValuesTakeSkip();

                // Ceiling division: 250 records with Take 100 give 2 full pages plus 1 for the
                // remainder, so 3 iterations.
                int IteracoesTake = ((quantidade % GalnoViaBLL.Take).isZero() ? quantidade / GalnoViaBLL.Take : quantidade / GalnoViaBLL.Take + 1);

                int erroCount = 0;
                bool estourouTentativas = false;
                List<Entitade> listRegistrosForUpload = new List<Entitade>();
                List<InputModel> listRegistrosForUploadInputModel = new List<InputModel>();

                for (int i = 0; i < IteracoesTake; i++)
                {
                    try
                    {
                        // After a failed post the same batch is resent without fetching a new page or
                        // advancing Skip, so a retry never skips records.
                        if (!estourouTentativas)
                        {
                            // Cleared before fetching so that, if fetching or mapping throws, the
                            // catch sees null and the next attempt fetches the page again instead
                            // of resending a stale batch.
                            listRegistrosForUploadInputModel = null;
                            listRegistrosForUpload = this.listRegistrosForUpload();
                            listRegistrosForUploadInputModel = BLL.Mappers.BaseGalnoViaMapper.mappers.Map<List<InputModel>>(listRegistrosForUpload);
                            // Skip advances as soon as a page is fetched, before it is posted; a
                            // retried batch does not advance it again.
                            GalnoViaBLL.Skip += GalnoViaBLL.Take;
                        }

                        BaseWebViewModel retornoPostWeb = this.postWeb(listRegistrosForUploadInputModel);
                        if (retornoPostWeb.Error == true)
                            throw new ExceptionFP("Falha ao tentar cadastrar " + this.TabelaCydaro.toStringDescription() + " na Web: " + retornoPostWeb.Message);

                        estourouTentativas = false;
                        erroCount = 0;
                    }
                    catch (Exception ex)
                    {
                        // erroCount 0, 1 and 2 allow three retries, so a batch gets four attempts;
                        // i-- repeats the same iteration, and a success resets the counter. After
                        // the fourth failure the rest of the pages are abandoned and no "Enviado"
                        // line is written.
                        if (erroCount < 3)
                        {
                            Thread.Sleep(5000);
                            i--;
                            erroCount++;
                            estourouTentativas = listRegistrosForUploadInputModel != null;
                        }
                        else
                        {
                            GalnoViaBLL.errorHistory += string.Format("{0}> --- Erro ao enviar, tenta mais tarde, Sync {1} - Total: {2}{3} - {4}", GalnoViaBLL.step, this.TabelaCydaro.toStringDescription(), quantidade, Environment.NewLine, ex.getCompleteExceptionMessage());
                            GalnoViaBLL.progress.Report(10);
                            return;
                        }
                    }
                }

                GalnoViaBLL.logHistory += String.Format("{0}> --- Enviado   Sync {1} - Total: {2}{3}", GalnoViaBLL.step, this.TabelaCydaro.toStringDescription(), quantidade, Environment.NewLine);
                GalnoViaBLL.progress.Report(10);
            }
        }

        /// <summary>
        /// For each pending field update of this table, sends the field's values for all records
        /// from the default date until now in pages, then asks the web to remove the pending entry.
        /// </summary>
        protected virtual void ajusteCriacaoCamposAntesUpdateTable()
        {
            List<UpdateTableWebViewModel> listTablesUpdateToSync = this.filterListTableUpdateToSync(GalnoViaBLL.listUpdateTable);

            foreach (UpdateTableWebViewModel fieldTableToSync in listTablesUpdateToSync)
            {
                DateRangeVr periodoTodoOsTempos = new DateRangeVr(Tool.getDefaultDateTime(), DateTime.Now);
                // The count is taken anew for each field, over the whole date range rather than
                // GalnoViaBLL.DateRangeToSync.
                int quantidade = this.getCountRegistrosToSync(periodoTodoOsTempos);

                // Resets paging before each field so every field starts from the first page.
                GalnoViaBLL.resetValuesForUpdateTable();
                int IteracoesTake = ((quantidade % GalnoViaBLL.Take).isZero() ? quantidade / GalnoViaBLL.Take : quantidade / GalnoViaBLL.Take + 1);

                int erroCount = 0;
                bool estourouTentativas = false;
                // Mapped once before the loop so that with zero pages the removal request below
                // still has a model to build from.
                UpdateTableWebInputModel listRegistrosForUploadInputModel = BLL.Mappers.BaseGalnoViaMapper.mappers.Map<UpdateTableWebInputModel>(fieldTableToSync);

                BaseWebViewModel retornoPostUpdateFieldWeb = new BaseWebViewModel();
                BaseWebViewModel retornoRemoveUpdateFieldWeb = new BaseWebViewModel();
                
                for (int i = 0; i < IteracoesTake; i++)
                {
                    try
                    {
                        if (!estourouTentativas)
                        {
                            listRegistrosForUploadInputModel = BLL.Mappers.BaseGalnoViaMapper.mappers.Map<UpdateTableWebInputModel>(fieldTableToSync);
                            listRegistrosForUploadInputModel.ListValuesUpdateTable = this.getListValuesUpdateTableLocal(listRegistrosForUploadInputModel);
                            GalnoViaBLL.Skip += GalnoViaBLL.Take;
                        }

                        retornoPostUpdateFieldWeb = new ProviderUpdateTable(Login.get.Bridge.BridgeConfigGalnoVia.HostGalnoVia, Login.get.Bridge.BridgeConfigGalnoVia.PublicTokenGalnoVia).postUpdateTableGeneric(listRegistrosForUploadInputModel);
                        if (retornoPostUpdateFieldWeb.Error == true)                        
                            throw new ExceptionFP("Falha ao tentar cadastrar campo " + fieldTableToSync.FieldLocal + " - " + this.TabelaCydaro.toStringDescription() + " na Web: " + retornoPostUpdateFieldWeb.Message);
                        
                        estourouTentativas = false;
                        erroCount = 0;
                    }
                    catch (Exception)
                    {
                        if (erroCount < 3)
                        {
                            Thread.Sleep(5000);
                            i--;
                            erroCount++;
                            // The built batch is kept for retry only if its values were loaded;
                            // otherwise the next attempt rebuilds it and advances Skip.
                            estourouTentativas = listRegistrosForUploadInputModel.ListValuesUpdateTable != null;
                        }
                        else
                        {
                            GalnoViaBLL.errorHistory += string.Format("{0}> --- Erro ao enviar campo: {1}, tenta mais tarde, Sync {2} - Total: {3}{4}", GalnoViaBLL.step, fieldTableToSync.FieldLocal, this.TabelaCydaro.toStringDescription(), quantidade, Environment.NewLine);
                            GalnoViaBLL.progress.Report(10);
                            return;
                        }
                    }
                }

                // Reached only after every page was posted, because exhausted retries return
                // earlier; with zero pages the removal still runs.
                if (retornoPostUpdateFieldWeb.Error != true || IteracoesTake.isZero())                
                    retornoRemoveUpdateFieldWeb = new ProviderUpdateTable(Login.get.Bridge.BridgeConfigGalnoVia.HostGalnoVia, Login.get.Bridge.BridgeConfigGalnoVia.PublicTokenGalnoVia).removeUpdateTableGeneric(
                                                        new UpdateTableWebInputModel().createRequestForRemoveTableUpdate(listRegistrosForUploadInputModel));

                // A failed removal throws out of this method into sync's catch, so
                // downloadUploadSync does not run for this table.
                if (retornoRemoveUpdateFieldWeb.Error == true)                
                    throw new ExceptionFP("Falha ao tentar remover pendência do campo " + fieldTableToSync.FieldLocal + " - " + this.TabelaCydaro.toStringDescription() + " na Web: " + retornoRemoveUpdateFieldWeb.Message);
                
                GalnoViaBLL.logHistory += string.Format("{0}> --- Enviado   Sync {1} - Campo: {2} Total: {3}{4}", GalnoViaBLL.step, this.TabelaCydaro.toStringDescription(), fieldTableToSync.FieldLocal, quantidade, Environment.NewLine);
                GalnoViaBLL.progress.Report(10);
            }
        }

        /// <summary>
        /// Single request: an empty response ends the method without any log line.
        /// </summary>
        protected virtual void download()
        {
            GalnoViaBLL.resetValues();

            List<ViewModel> listRegistrosDaWeb = this.getWeb();
            if (listRegistrosDaWeb.isEmpty())
                return;

            GalnoViaBLL.logHistory += String.Format("{0}> --- Recebido  Sync {1} - Total: {2}{3}", GalnoViaBLL.step, this.TabelaCydaro.toStringDescription(), listRegistrosDaWeb.Count, Environment.NewLine);
            GalnoViaBLL.progress.Report(10);

            List<Entitade> listRegistrosLocal = this.listRegistrosLocal(listRegistrosDaWeb);
            // The web records are mapped to entities and handed to valExistsConflict; the default
            // returns an empty list, so only overrides supply records to
            // ajustaCodigoDuplicadoParaWeb.
            List<Entitade> listRegistrosModificados = this.valExistsConflict(BLL.Mappers.BaseGalnoViaMapper.mappers.Map<List<Entitade>>(listRegistrosDaWeb));

            foreach (ViewModel registroResponse in this.filterRegistrosWebModified(listRegistrosDaWeb, listRegistrosLocal))
            {
                Entitade registroParaSalvar = getRegistroForSave(listRegistrosLocal, registroResponse);
                // Maps the web record onto the instance returned by getRegistroForSave, and the
                // returned instance is what gets adjusted and saved.
                registroParaSalvar = BLL.Mappers.BaseGalnoViaMapper.mappers.Map<ViewModel, Entitade>(registroResponse, registroParaSalvar);

                this.ajustaCodigoDuplicadoParaWeb(registroParaSalvar, listRegistrosModificados);
                this.saveLastModified(registroParaSalvar);
            }
        }

        /// <summary>
        /// Repeats the download step page by page: a page of exactly Take records triggers another
        /// request, and a shorter page ends the loop. With Take 100, pages of 100, 100 and 40 mean
        /// three requests; exactly 200 records mean a third request that comes back empty and
        /// returns.
        /// </summary>
        protected virtual void downloadPagination()
        {
            GalnoViaBLL.resetValues();

            List<ViewModel> listRegistrosDaWeb = new List<ViewModel>();
            do
            {
                listRegistrosDaWeb = this.getWeb();
                if (listRegistrosDaWeb.isEmpty())
                    return;

                GalnoViaBLL.logHistory += String.Format("{0}> --- Recebido  Sync {1} - Total: {2}{3}", GalnoViaBLL.step, this.TabelaCydaro.toStringDescription(), listRegistrosDaWeb.Count, Environment.NewLine);
                GalnoViaBLL.progress.Report(10);

                List<Entitade> listRegistrosLocal = this.listRegistrosLocal(listRegistrosDaWeb);
                List<Entitade> listRegistrosModificados = this.valExistsConflict(BLL.Mappers.BaseGalnoViaMapper.mappers.Map<List<Entitade>>(listRegistrosDaWeb));

                foreach (ViewModel registroResponse in this.filterRegistrosWebModified(listRegistrosDaWeb, listRegistrosLocal))
                {
                    Entitade registroParaSalvar = getRegistroForSave(listRegistrosLocal, registroResponse);
                    registroParaSalvar = BLL.Mappers.BaseGalnoViaMapper.mappers.Map<ViewModel, Entitade>(registroResponse, registroParaSalvar);

                    this.ajustaCodigoDuplicadoParaWeb(registroParaSalvar, listRegistrosModificados);
                    this.saveLastModified(registroParaSalvar);
                }

                // Skip advances only after the page's records have been saved.
                GalnoViaBLL.Skip += GalnoViaBLL.Take;

            } while (listRegistrosDaWeb.Count.Equals(GalnoViaBLL.Take));
        }

        /// <summary>
        /// Default hook: reports no conflicting records.
        /// </summary>
        protected virtual List<Entitade> valExistsConflict(List<Entitade> list) 
        {
            return new List<Entitade>();
        }
        /// <summary>
        /// Default hook: reports no duplicate.
        /// </summary>
        protected virtual Entitade valExistsCodigoDuplicado(Entitade registroParaSalvar, List<Entitade> listCodigoDuplicados)
        {
            return null;
        }

        /// <summary>
        /// Default hook does nothing; overrides adjust the entity before it is saved.
        /// </summary>
        protected virtual void ajustaCodigoDuplicadoParaWeb(Entitade entidade, List<Entitade> listCodigoDuplicados) {}
        /// <summary>
        /// Default reset used by upload; an override changes where upload paging starts.
        /// </summary>
        protected virtual void resetValuesTakeSkip() => GalnoViaBLL.resetValues();
    }
}
