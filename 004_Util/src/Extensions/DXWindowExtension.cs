/*
 * Invokes a public method on a DevExpress window by its name at runtime through reflection,
 * passing either no argument or one argument.
 */
using DevExpress.Xpf.Core;

using Microsoft.Win32;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using System;
using System.Collections.Concurrent;
using System.IO.Compression;
using System.Linq.Expressions;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization.Json;
using System.Security.Principal;
using System.ServiceProcess;
using System.Windows;
using System.Xml.Serialization;

namespace Util.Extensions
{
public static class DXWindowExtension
    {
         /// <summary>
         /// GetMethod finds only public methods, so an unknown name returns null and the call
         /// throws NullReferenceException. The method's return value is discarded.
         /// </summary>
         public static void call(this DXWindow window, string methodName) => window.GetType().GetMethod(methodName).Invoke(window, new Object[0]);
         /// <summary>
         /// The target method must take exactly one parameter that is compatible with the argument,
         /// or Invoke throws.
         /// </summary>
         public static void callWithParameter(this DXWindow window, string methodName,object parameter) => window.GetType().GetMethod(methodName).Invoke(window, new Object[] { parameter });
         /// <summary>
         /// This is the same lookup, for ThemedWindow.
         /// </summary>
         public static void callWithParameter(this ThemedWindow window, string methodName, object parameter) => window.GetType().GetMethod(methodName).Invoke(window, new Object[] { parameter });
    }
}
