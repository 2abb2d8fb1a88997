/*
 * Runs WebPrinter as a single instance. The first process to take a machine-wide named mutex
 * starts a named-pipe listener, opens the main window and handles its own command-line arguments.
 * Any later process sends its arguments through the pipe and shuts down. handleArguments serves
 * both paths: it reads a JSON config, refills the global Login session, and for a TelriBex config
 * queues a TefUI window on the UI thread, built from the query string of a "webprinter" argument.
 * Errors go to date-named files under log/erro, and logWebPrinter appends step traces to a per-day
 * file under log/WebPrinter.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Pipes;
using System.Linq;
using System.Security.AccessControl;
using System.Threading;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using BLL;
using BLL.Configs;
using Entity;
using MibeVio.Interfaces;
using Newtonsoft.Json;
using Util;
using Util.Exceptions;
using Util.Extensions;
using WpfKb.Controls;
using Button = System.Windows.Controls.Button;

namespace WebPrinter
{
    public partial class App : Application
    {
        // Configuração de caminhos
        internal static readonly string configFilePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "WebPrinterConfig.txt");
        /// <summary>
        /// The Global prefix puts the mutex in the machine-wide namespace, so processes in
        /// different sessions share one object.
        /// </summary>
        private const string MutexName = @"Global\WebPrinterApp";
        /// <summary>
        /// StartPipeServer and SendArgsToExistingInstance must use the same name, or forwarded
        /// arguments never arrive.
        /// </summary>
        private const string PipeName = "WebPrinterApp_NamedPipe";
        /// <summary>
        /// If the mutex does not exist yet, the thread running this initializer becomes its owner.
        /// Otherwise the process only opens the existing mutex, and the WaitOne in
        /// Application_Startup decides which role it takes.
        /// </summary>
        public static Mutex mutex = new Mutex(true, MutexName);
        internal static readonly string folderErro = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "log", "erro");
        internal static readonly string folderWebPrinterLog = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "log", "WebPrinter");
        /// <summary>
        /// Makes appends to the WebPrinter log file from different threads of this process happen
        /// one at a time.
        /// </summary>
        private static readonly object webPrinterLogLock = new object();

        [STAThread]
        void Application_Startup(object sender, StartupEventArgs e)
        {
            try
            {
                // This is registered first, so failures in the later steps and on other threads
                // reach the error log.
                AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;

                // The owning thread of a mutex can wait on it again at once, so the first instance
                // passes. In a second process the first instance holds the mutex, so the wait
                // times out after 50 ms and the process acts as a pipe client.
                if (mutex.WaitOne(TimeSpan.FromMilliseconds(50)))
                {
                    // The listener starts before local arguments are handled, so forwarded
                    // requests are accepted as soon as this instance exists.
                    StartPipeServer();
                    // A "-d" anywhere in the arguments turns on debug mode.
                    Login.get.DebugMode = e.Args.Contains("-d");
                    Login.get.VerboseMode = true;
                    // This window is created first, so it becomes Current.MainWindow, which the
                    // callback queued by handleArguments relies on. It starts minimized when the
                    // process gets any argument.
                    new Principal() { WindowState = e.Args.Length.isGreaterThanZero() ? WindowState.Minimized : WindowState.Normal }.Show();
                    handleArguments(e.Args);
                }
                else
                {
                    // Client path. If no server answers within the connect timeout, the exception
                    // reaches the catch below, which shows it, logs it and shuts down.
                    SendArgsToExistingInstance(e.Args);
                    Current.Shutdown();
                }
            }
            catch (Exception ex)
            {
                // The full exception text, message and stack are shown before logging, then the
                // process exits because startup did not finish.
                MessageBox.Show(ex.ToString() + System.Environment.NewLine + ex.getExceptionMessage() + System.Environment.NewLine + ex.StackTrace, "ERRO", MessageBoxButton.OK, MessageBoxImage.Error);
                logError(ex);
                Current.Shutdown();
            }
        }

        /// <summary>
        /// Returns false only when there are no arguments. Otherwise it returns true, even when the
        /// config is not TelriBex or no argument starts with "webprinter"; then only the session is
        /// refilled. It throws ExceptionFP if the config file is missing. It is called from the UI
        /// thread at startup and from the pipe thread, which is why the window work goes through
        /// the Dispatcher.
        /// </summary>
        static bool handleArguments(string[] args)
        {
            if (args.Length.isZero()) return false;

            if (!File.Exists(configFilePath))
                throw new ExceptionFP("Arquivo de configuração WebPrinter.txt não encontrado");

            // The file content is parsed as JSON despite the .txt extension.
            Entity.Configs.WebPrinterConfig config = JsonConvert.DeserializeObject<Entity.Configs.WebPrinterConfig>(File.ReadAllText(configFilePath));
            // The session is rebuilt on every call, so each forwarded request reloads branch,
            // bridge and price-table config. User is reset to an empty Funcionario, which TefUI
            // later replaces with the TelriBex seller.
            Login.get.Filial = FilialBLL.get(config.Filial);
            Login.get.Bridge = Bridge_ConfigBLL.get();
            Login.get.User = new Funcionario();
            Login.get.TabelaPrecoConfig = Tabela_Preco_ConfigBLL.get();
            Login.get.VerboseMode = true;
            Login.get.Machine_Name = Environment.MachineName.ToString().Trim();
            Login.get.Machine_Mac = Tool.getMACAdderess().ToUpper();
            Login.get.AppVersion = VersionMibeVio.version();
            if (config.isTelriBex())
            {
                // Matching is by prefix. For example, an argument
                // "webprinter:?valor=1500&parcela=1" qualifies.
                if (args.Any(i => i.StartsWith("webprinter")))
                {
                    // Chama a função usando Dispatcher para garantir execução no thread da UI
                    Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        try
                        {
                            // The main window is hidden while TefUI is created with it as Owner,
                            // then minimized if needed and made visible again.
                            Current.MainWindow.Visibility = Visibility.Hidden;
                            // Only the first argument with the prefix is parsed.
                            new TefUI(ParseQueryString(args.FirstOrDefault(i => i.StartsWith("webprinter"))), config) { Owner = Current.MainWindow }
                                .Show();

                            if (Current.MainWindow.WindowState != WindowState.Minimized)
                            {
                                Current.MainWindow.WindowState = WindowState.Minimized;
                            }
                            Current.MainWindow.Visibility = Visibility.Visible;
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show(ex.getExceptionMessage());
                            logError(ex);
                        }
                    }));
                }
            }

            return true;
        }

        /// <summary>
        /// Takes the text after the first '?'. With no '?', IndexOf gives -1 and Substring(0) keeps
        /// the whole string. It splits on '&amp;' and splits each part only at its first '=', so
        /// values may contain '='. Parts without '=' are dropped, a later duplicate key overwrites
        /// an earlier one, and keys match ignoring case. Nothing is URL-decoded. Example:
        /// "x?valor=1500&amp;Parcela=2&amp;flag" gives valor→1500 and Parcela→2.
        /// </summary>
        public static Dictionary<string, string> ParseQueryString(string input)
        {
            var dict = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            string[] parts = input.Substring(input.IndexOf('?') + 1).Split('&');

            foreach (string part in parts)
            {
                string[] kv = part.Split(new[] { '=' }, 2);
                if (kv.Length.Equals(2))
                {
                    dict[kv[0]] = kv[1];
                }
            }
            return dict;
        }
        /// <summary>
        /// Wraps an IBuildable control in a new window owned by owner, copying its placement,
        /// style, resize mode, title and size. The caller decides whether to Show or ShowDialog it.
        /// </summary>
        public static Window criaWindow(IBuildable userControl, Window owner)
        {
            Window win = new Window
            {
                Content = userControl,
                Owner = owner,
                WindowStartupLocation = userControl.WindowStartupLocation,
                WindowStyle = userControl.WindowStyle,
                ResizeMode = userControl.ResizeMode,
                Title = userControl.Title,
                Width = userControl.WindowWidth,
                Height = userControl.WindowHeight
            };
            return win;
        }
        /// <summary>
        /// Uses the logged user's background color string, or the fixed fallback when there is no
        /// user or no color.
        /// </summary>
        public static Color getBackgroundColorOnly { get => (Color)ColorConverter.ConvertFromString(Login.get.User?.getBackgroundColor ?? "#FFeeedf2"); }
        /// <summary>
        /// A background thread that serves one connection per loop pass, forever, and turns each
        /// received line into a handleArguments call.
        /// </summary>
        private static void StartPipeServer()
        {
            Thread serverThread = new Thread(() =>
            {
                while (true) // Loop infinito para manter o servidor ativo
                {
                    // The only allow rule is read/write for the account running this process, so
                    // clients under other accounts are refused.
                    PipeSecurity pipeSecurity = new PipeSecurity();
                    pipeSecurity.AddAccessRule(new PipeAccessRule(
                        System.Security.Principal.WindowsIdentity.GetCurrent().User,
                        PipeAccessRights.ReadWrite,
                        AccessControlType.Allow
                    ));

                    // A fresh server instance is created on each pass, with at most two instances
                    // of this name.
                    using (NamedPipeServerStream server = new NamedPipeServerStream(
                        PipeName,
                        PipeDirection.InOut,
                        2,
                        PipeTransmissionMode.Byte,
                        PipeOptions.Asynchronous,
                        0, // inBufferSize
                        0, // outBufferSize
                        pipeSecurity,
                        System.IO.HandleInheritability.Inheritable,
                        PipeAccessRights.ChangePermissions))
                    {
                        // Blocks this thread until a client connects.
                        server.WaitForConnection(); // Aguarda conexão

                        using (StreamReader reader = new StreamReader(server))
                        using (StreamWriter writer = new StreamWriter(server) { AutoFlush = true })
                        {
                            // One line is read per connection. Arguments are split on single
                            // spaces, matching how SendArgsToExistingInstance joins them.
                            string receivedArgs = reader.ReadLine();
                            if (!string.IsNullOrEmpty(receivedArgs))
                            {
                                try
                                {
                                    handleArguments(receivedArgs.Split(' '));
                                }
                                catch (Exception ex)
                                {
                                    // Failures are only logged, so the loop keeps serving later
                                    // requests.
                                    logError(ex);
                                }
                            }
                        }
                    }
                }
            });

            // As a background thread it does not keep the process alive once the UI exits.
            serverThread.IsBackground = true; // Finaliza com o processo principal
            serverThread.Start();
        }

        private static void SendArgsToExistingInstance(string[] args)
        {
            // Joined with single spaces into the one line the server reads.
            string argsString = string.Join(" ", args);

            using (NamedPipeClientStream client = new NamedPipeClientStream(
                ".",
                PipeName,
                PipeDirection.InOut,
                PipeOptions.None,
                System.Security.Principal.TokenImpersonationLevel.Anonymous))
            {
                // Throws a TimeoutException if no server instance accepts within 200 ms.
                client.Connect(200); // Timeout de 200ms
                using (StreamWriter writer = new StreamWriter(client) { AutoFlush = true })
                using (StreamReader reader = new StreamReader(client))
                {
                    // AutoFlush sends the line at once. Disposing the streams and client then
                    // closes the pipe on this side.
                    writer.WriteLine(argsString);
                }
            }
        }

        /// <summary>
        /// Last-chance handler. Exception objects go through logError; any other thrown object is
        /// written as text to a date-named file.
        /// </summary>
        private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            Tool.createDirectory(folderErro);
            Exception exp = e.ExceptionObject as Exception;
            if (exp != null)
            {
                MessageBox.Show(exp.getExceptionMessage());
                logError(exp);
            }
            else
            {
                MessageBox.Show("Erro:" + e.ExceptionObject.ToString());
                // WriteAllText replaces a file of the same name, unlike logError, which appends.
                File.WriteAllText(Path.Combine(folderErro, DateTime.Now.toStringDataWithoutDivisor() + ".txt"), e.ExceptionObject.ToString());
            }
        }

        /// <summary>
        /// Creates the folder if needed and appends the timestamp, message and stack trace to a
        /// file named from the current date.
        /// </summary>
        internal static void logError(Exception ex)
        {
            Tool.createDirectory(folderErro);
            string texto = $"{DateTime.Now}: {ex.getExceptionMessage()} {Environment.NewLine} {ex.StackTrace} {Environment.NewLine}";
            File.AppendAllText(Path.Combine(folderErro, DateTime.Now.toStringDataWithoutDivisor() + ".txt"), texto);
        }

        /// <summary>
        /// Writes one line: timestamp to the millisecond, then correlation id, level and step, plus
        /// " - details" when details is not empty, to a file named yyyyMMdd.txt. Any failure is
        /// swallowed so the calling flow goes on.
        /// </summary>
        internal static void logWebPrinter(string correlationId, string level, string step, string details = "")
        {
            try
            {
                Tool.createDirectory(folderWebPrinterLog);
                string texto = $"{DateTime.Now:yyyy-MM-dd HH:mm:ss.fff} [{correlationId}] [{level}] {step}";
                if (details.isNotEmpty()) texto += " - " + details;
                lock (webPrinterLogLock)
                {
                    File.AppendAllText(Path.Combine(folderWebPrinterLog, $"{DateTime.Now:yyyyMMdd}.txt"), texto + Environment.NewLine);
                }
            }
            catch
            {
                // Falha no log da integração não pode interromper o fluxo.
            }
        }
    }
}
