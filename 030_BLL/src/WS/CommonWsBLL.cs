/*
 * Maps entities to droid view models through the shared BaseGourmetDroidMapper, which is
 * initialized before each mapping so that callers do not have to set it up in advance.
 */
using ApiWs.Responses;
using BLL.Mappers.GourmetDroid;
using DAL;
using Entity;
using Entity.Enumerators;
using Entity.Models.Input.DroidInputModels;
using Entity.Models.View.DroidViewModels;
using Util;
using Util.Collections;
using Util.Exceptions;
using Util.Extensions;
using static Entity.Cli_For;

using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace BLL.WS
{
    public class CommonWsBLL
    {
        public static List<T> useMapperForViewModel<T, K>(List<K> value)
        {
            BaseGourmetDroidMapper.Initialize();
            List<T> response = new List<T>();
            response = BaseGourmetDroidMapper.mappers.Map<List<K>, List<T>>(value, response);

            return response;
        }

        /// <summary>
        /// The single-object form creates a new T as the mapping destination, which is why T needs
        /// a public parameterless constructor.
        /// </summary>
        public static T useMapperForViewModel<T, K>(K value) where T : class, new()
        {
            BaseGourmetDroidMapper.Initialize();
            T response = new T();
            response = BaseGourmetDroidMapper.mappers.Map<K, T>(value, response);

            return response;
        }
    }
}
