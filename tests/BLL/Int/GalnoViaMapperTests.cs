using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using BLL.GalnoVia;
using BLL.Mappers;
using Xunit;

namespace Tests.BLL.Int
{
    /// <summary>
    /// AutoMapper only finds a missing map when the sync runs: every cloud sync table needs the
    /// entity → input model map when it uploads and the view model → entity map when it
    /// downloads, and those maps must map a record.
    /// </summary>
    public class GalnoViaMapperTests
    {
        /// <summary>
        /// The methods a method calls directly (call and callvirt with a method token).
        /// </summary>
        static IEnumerable<MethodBase> chamadas(MethodInfo metodo)
        {
            var il = metodo.GetMethodBody().GetILAsByteArray();
            for (int i = 0; i + 4 < il.Length; i++)
            {
                if (il[i] != 0x28 && il[i] != 0x6F) continue;
                MethodBase chamado = null;
                try { chamado = metodo.Module.ResolveMethod(BitConverter.ToInt32(il, i + 1), metodo.DeclaringType.GetGenericArguments(), null); } catch { }
                if (chamado != null) yield return chamado;
            }
        }

        [Fact]
        public void every_cloud_sync_table_has_the_maps_of_the_directions_it_syncs()
        {
            // The sync runs after the login, whose branch the settings records take.
            global::Entity.Login.get.Filial = new global::Entity.Filial { Codigo = 1 };
            BaseGalnoViaMapper.Initialize();
            var configuracao = BaseGalnoViaMapper.mappers.ConfigurationProvider;
            var faltam = new List<string>();

            var syncs = typeof(GalnoViaBLL).Assembly.GetTypes()
                .Where(t => !t.IsAbstract && t.BaseType != null && t.BaseType.IsGenericType && t.BaseType.GetGenericTypeDefinition() == typeof(WebTemplate<,,>))
                .ToList();
            Assert.True(syncs.Count > 80);

            foreach (var sync in syncs)
            {
                var tipos = sync.BaseType.GetGenericArguments();
                Type entidade = tipos[0], inputModel = tipos[1], viewModel = tipos[2];
                var usa = chamadas(sync.GetMethod("downloadUploadSync", BindingFlags.Instance | BindingFlags.NonPublic)).Select(i => i.Name).ToList();

                void confere(Type origem, Type destino)
                {
                    if (configuracao.FindTypeMapFor(origem, destino) == null)
                    {
                        faltam.Add($"{sync.Name}: {origem.Name} -> {destino.Name}");
                        return;
                    }
                    object registro;
                    try { registro = Activator.CreateInstance(origem); } catch { return; }
                    try { BaseGalnoViaMapper.mappers.Map(registro, origem, destino); }
                    catch (Exception ex) { faltam.Add($"{sync.Name}: {origem.Name} -> {destino.Name}: {ex.GetBaseException().Message}"); }
                }

                if (usa.Contains("upload"))
                    confere(entidade, inputModel);
                if (usa.Any(i => i.StartsWith("download")))
                    confere(viewModel, entidade);
            }

            Assert.True(faltam.Count == 0, string.Join("\n", faltam));
        }
    }
}
