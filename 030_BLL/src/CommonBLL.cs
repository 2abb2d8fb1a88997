/*
 * Static helpers for a WPF desktop client: file and folder dialogs, command-line handling,
 * launching executables that sit beside the application, DevExpress grid display and server-side
 * sort/filter translation, a single-instance check, tray-window toggling, JSON list files and
 * verbose logging. The only shared state is the session object Entity.Login.get. handleArguments
 * sets its DebugMode, VerboseMode and MarcaBuscaPreco flags, and may start a login. saveLog and
 * verifBlockedByModoBridge read that session, so saveLog writes nothing unforced until the -v flag
 * has been processed. openProgramExterno passes a "filial|funcionario" pair that handleArguments
 * splits on '|' when it follows -l, which is what happens when argType is "-l".
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Markup;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Entity;
using Entity.Models.Input.GridFilterInputModels;
using Entity.Reports;
using Entity.Reports.Enums;
using Util;
using Util.CustomClasses;
using Util.Exceptions;
using Util.Extensions;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.WindowsUI;
using Entity.Enumerators;
using DevExpress.Xpf.Data;
using DevExpress.Data.Filtering;
using BLL.CustomClasses;
using System.Threading;
using PermissionValidatorEnumerators = Entity.Enumerators.PermissionValidatorEnumerators;

namespace BLL
{
    /// <summary>
    /// Holds only static members and keeps no state of its own; everything stateful goes through
    /// Entity.Login.get, the file system or UI objects passed in.
    /// </summary>
    public class CommonBLL
    {
        /// <summary>
        /// Busca a versão do arquivo retornada pelo FileVersionInfo
        /// </summary>
        /// <param name="caminho">caminho do arquivo</param>
        private static string getVersionInFile(string caminho)
        {
            FileVersionInfo versionInfo = System.Diagnostics.FileVersionInfo.GetVersionInfo(caminho);
            string version = (versionInfo.FileMajorPart.ToString() + "." + versionInfo.FileMinorPart.ToString() + "." + versionInfo.FileBuildPart.ToString());
            return version;
        }
        /// <summary>
        /// Retorna a versão que será utilizada pelo Droid em caso de atualização.
        /// </summary>
        public static string getMibeVioVersionToDroid()
        {
            // The parent folder is checked first, then the bin subfolder. An exception is thrown
            // only when neither holds MibeVio.exe.
            string caminho = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "MibeVio.exe"));
            if (File.Exists(caminho))
            {
                return getVersionInFile(caminho);
            }
            else
            {
                caminho = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "bin", "MibeVio.exe"));
                if (File.Exists(caminho))
                {
                    return getVersionInFile(caminho);
                }
                else
                {
                    throw new ExceptionFP("Não foi possível localizar o executável do MibeVio, entre em contato com o suporte");
                }
            }
        }
        /// <summary>
        /// Throws only when the session is in Bridge mode and is not a sync bridge; with either
        /// flag in the other state the call returns without effect.
        /// </summary>
        public static void verifBlockedByModoBridge()
        {
            if (Entity.Login.get.ModoBridge && !Entity.Login.get.IsSyncBridge)
            {
                throw new ExceptionFP("Operação bloqueada no modo Bridge.");
            }
        }

        /// <summary>
        /// Builds a LIKE pattern: "*abc" becomes "%abc%" and "abc" becomes "abc%", so the match is
        /// by prefix unless the leading asterisk asks for contains. The value must have at least
        /// one character, because Substring(0, 1) throws on an empty string.
        /// </summary>
        public static string formatForSearch(string value)
        {
            var like = value.Substring(0, 1);

            if (like.Equals("*"))
                value = "%" + value.Substring(1, value.Length - 1);

            value = value + "%";

            return value;
        }

        public static string formatDecimalForNFe(Decimal valor)
        {
            // The "n" format follows the current culture, with two decimals and group separators.
            // The replacements give a dot-decimal number without grouping only when the culture
            // groups with '.' and separates decimals with ','; for example 1234.5 becomes
            // "1.234,50", then "1234,50", then "1234.50".
            var val = valor.ToString("n");

            return val.Replace(".", string.Empty).Replace(",", ".");
        }

        public static string formatDecimalForNFe(Decimal valor, int qtde_decimais)
        {
            // For qtde_decimais 3 the format is "0.000", so 1234.5678 is rounded to "1234,568"
            // under a comma-decimal culture and returned as "1234.568". A negative count makes the
            // String constructor throw.
            string decimais = new String('0', qtde_decimais);
            var val = valor.ToString("0." + decimais);

            return val.Replace(".", string.Empty).Replace(",", ".");
        }

        public static string formatGetDateTime(DateTime data)
        {
            // Any date on or before 1900-01-01, including default(DateTime), is shown as empty
            // text instead of a placeholder date.
            return (data > new DateTime(1900, 1, 1)) ? data.ToShortDateString() : string.Empty;
        }

        public static string formatGetDateEdit(DateTime data)
        {
            // In a custom format the '/' is replaced by the current culture's date separator, so
            // the slashes appear only under cultures that use them.
            return (data > new DateTime(1900, 1, 1)) ? data.ToString("MM/dd/yyyy") : string.Empty;
        }

        public static List<ItemCombobox> convertMenuReportItensToItemCombobox(MenuModuloSub menuModuloSub)
        {
            List<ItemCombobox> itens = new List<ItemCombobox>();

            // Each report item of the submodule becomes one entry, with Nome as the visible text
            // and Codigo as a string value.
            foreach (var item in MenuReportItem.getBySubModulo(menuModuloSub))
                itens.Add(new ItemCombobox() { Text = item.Nome, Value = item.Codigo.ToString() });

            return itens;
        }

        public static string searchFile(string extension)
        {
            try
            {
                OpenFileDialog openFile = new OpenFileDialog();
                openFile.Multiselect = false;
                openFile.DefaultExt = "." + extension;
                // The extension is given without a dot; "xml" yields the filter "xml
                // files(*.xml)|*.xml". Cancelling returns an empty string.
                openFile.Filter = extension + " files(*." + extension + ")|*." + extension;
                openFile.CheckFileExists = true;
                openFile.CheckPathExists = true;

                string file = string.Empty;

                var showDialog = openFile.ShowDialog();

                if (showDialog == System.Windows.Forms.DialogResult.OK)
                    file = openFile.FileName;

                return file;
            }
            catch (System.Exception)
            {
                throw;
            }
        }

        public static List<string> searchFiles(string extension)
        {
            OpenFileDialog openFile = new OpenFileDialog();
            openFile.DefaultExt = "." + extension;
            openFile.Filter = extension + " files(*." + extension + ")|*." + extension;
            openFile.CheckFileExists = openFile.CheckPathExists = openFile.Multiselect = true;

            var showDialog = openFile.ShowDialog();

            // Returns an empty list, never null, when the dialog is not confirmed.
            return showDialog.Equals(DialogResult.OK) ? openFile.FileNames.ToList() : new List<string>();
        }

        public static string saveFileDialog(string fileName, string extension)
        {
            using (SaveFileDialog sfd = new SaveFileDialog())
            {
                sfd.Filter = extension + " files (*." + extension + ")|*." + extension;

                // A timestamp suffix in the form _yyyy_MM_dd_HH_mm_ss is added to the suggested
                // name, so repeated exports do not default to the same name.
                sfd.FileName = fileName + "_" + DateTime.Now.ToString("yyyy_MM_dd_HH_mm_ss");

                // RestoreDirectory resets the process current directory after the dialog closes,
                // so later relative paths are unaffected by where the user browsed.
                sfd.RestoreDirectory = true;

                return sfd.ShowDialog().Equals(DialogResult.OK) ? sfd.FileName : string.Empty;
            }
        }

        public static void handleArguments(string[] args, string version = "")
        {
            // Contains without a comparer is case-sensitive, so only lowercase -d and -v are
            // recognised, whereas -m and -t match in any case.
            Entity.Login.get.DebugMode = args.Contains("-d");
            Entity.Login.get.VerboseMode = args.Contains("-v");
            if (args.Contains("-l"))
            {
                int index = Array.IndexOf(args, "-l");
                // The argument after -l is split on '|'. If -l is the last argument, the list is
                // empty and startLoginOnExternalApp throws.
                var infosLogin = (args.Length > (index + 1)) ? args[index + 1].Split('|').ToList() : new List<string>();

                startLoginOnExternalApp(infosLogin, version);
            }
            if (args.Contains("-m", StringComparer.OrdinalIgnoreCase))
            {
                int index = Array.FindIndex(args, a => string.Equals(a, "-m", StringComparison.OrdinalIgnoreCase));
                string modoVm = (args.Length > (index + 1)) ? args[index + 1] : string.Empty;

                // The value is compared against each brand's description, ignoring case and
                // accents. A value matching neither leaves MarcaBuscaPreco as it was.
                if (modoVm.equalsIgnoreCaseAccents(MarcaBuscaPreco.Muxx.toStringDescription()))
                    Entity.Login.get.MarcaBuscaPreco = MarcaBuscaPreco.Muxx.toInt();
                else if (modoVm.equalsIgnoreCaseAccents(MarcaBuscaPreco.Tiggo.toStringDescription()))
                    Entity.Login.get.MarcaBuscaPreco = MarcaBuscaPreco.Tiggo.toInt();

                // -t is honoured only together with -m. It is read as seconds, so "-t 5" blocks
                // the calling thread for 5000 ms, and a missing value sleeps 0 ms.
                if (args.Contains("-t", StringComparer.OrdinalIgnoreCase))
                {
                    index = Array.FindIndex(args, a => string.Equals(a, "-t", StringComparison.OrdinalIgnoreCase));
                    var sleepTimer = (args.Length > (index + 1)) ? args[index + 1].toInt() * 1000 : 0;
                    System.Threading.Thread.Sleep(sleepTimer);
                }
            }
        }

        public static void startLoginOnExternalApp(List<string> infosLogin, string version)
        {
            // Exactly two parts are required. A part that fails to parse still reaches the login
            // as 0 or Guid.Empty rather than throwing here. The employee is the one MibeVio hands on
            // (openProgramExterno), whose password MibeVio's login checked, so none is asked again.
            if (infosLogin.Count.Equals(2))
            {
                int.TryParse(infosLogin[0], out int filial);
                Guid.TryParse(infosLogin[1], out Guid funcionario);

                FuncionarioBLL.startLogin(FilialBLL.get(filial, false), FuncionarioBLL.getComPermissao(funcionario), version, exceptionPassword: true);
            }
            else
            {
                throw new ExceptionFP("Não foram encontradas as informações de login.");
            }
        }

        public static void openProgramExterno(string file, int filial = 0, Guid funcionario = default, string argType = "")
        {
            // file is a name without extension, relative to the application folder, so "Relatorio"
            // resolves to BaseDirectory + "Relatorio.exe".
            if (System.IO.File.Exists(AppDomain.CurrentDomain.BaseDirectory + file + ".exe"))
            {
                // Three argument shapes are used. When both branch and employee are set, argType 3
                // and a Guid produce "argType 3|guid". When only the branch is set, it produces
                // "3". Otherwise no arguments are passed. An employee given without a branch is
                // dropped, and an empty argType leaves a leading space.
                var startProcess = new Process
                {
                    StartInfo = filial.isGreaterThanZero() && funcionario.isNotEmpty() ? new ProcessStartInfo(AppDomain.CurrentDomain.BaseDirectory + file + ".exe", String.Format("{0} {1}|{2}", argType, filial, funcionario)) :
                                filial.isGreaterThanZero() ? new ProcessStartInfo(AppDomain.CurrentDomain.BaseDirectory + file + ".exe", filial.ToString()) : new ProcessStartInfo(AppDomain.CurrentDomain.BaseDirectory + file + ".exe")
                };
                startProcess.Start();
            }
            else
            {
                throw new ExceptionFP("Não foi possível localizar o " + file + ". Entre em contato com o suporte");
            }
        }

        public static void formatGridValues(object sender, CustomColumnDisplayTextEventArgs e)
        {
            // Blanks a cell when its display text is "0", when its value parses as an int equal to
            // zero, or when it is the default date and its string equals
            // Tool.getDefaultDateTime().ToString(). A value such as "0.5" fails int parsing and
            // stays visible unless its display text is "0".
            if (e.DisplayText.Equals("0") ||
                ((e.Value != null &&
                  (DateTime.TryParse(e.Value.ToString(), out DateTime result) &&
                   result.isDefaultDate() &&
                   e.Value.ToString().Equals(Tool.getDefaultDateTime().ToString()))) ||
                 (e.Value != null &&
                  (int.TryParse(e.Value.ToString(), out int resultInt) && resultInt.isZero()))))
            {
                e.DisplayText = string.Empty;
            }
        }
        public static string searchFileCsvOrTxt()
        {
            OpenFileDialog openFile = new OpenFileDialog();
            openFile.Multiselect = false;
            openFile.DefaultExt = ".csv";
            // CSV is the default and the first filter, and TXT is offered as the second choice.
            openFile.Filter = "csv files(*.csv)|*.csv|txt files(*.txt)|*.txt";
            openFile.CheckFileExists = true;
            openFile.CheckPathExists = true;

            string file = string.Empty;

            var showDialog = openFile.ShowDialog();

            if (showDialog == System.Windows.Forms.DialogResult.OK)
                file = openFile.FileName;

            return file;
        }

        public static void openLinkBrowser(string link)
        {
            System.Diagnostics.Process.Start(link);
        }

        public static void turnOffMachine()
        {
            var procStartInfo = new System.Diagnostics.ProcessStartInfo("shutdown", "/s /t 0");
            procStartInfo.CreateNoWindow = true;
            // CreateNoWindow only takes effect with UseShellExecute false. "/s /t 0" powers the
            // machine off with no countdown.
            procStartInfo.UseShellExecute = false;
            System.Diagnostics.Process.Start(procStartInfo);
        }

        public static bool callMessageBox(DependencyObject ui, string header, string body)
        {
            // Only Yes returns true; closing the box or choosing No gives false. The owner window
            // is the one containing ui.
            var result = WinUIMessageBox.Show(Window.GetWindow(ui), body, header, MessageBoxButton.YesNo);
            return result == MessageBoxResult.Yes;
        }

        public static void checkMultiplasInstancias(bool permiteMultiplasInstancias, Mutex mutex, string pathIco)
        {
            if (!permiteMultiplasInstancias)
            {
                // Waits up to two seconds for the named mutex. If it is not acquired, another
                // process is taken to hold it, and this process shows a tray balloon and exits
                // with code 0. On success the calling thread owns the mutex and nothing here
                // releases it.
                if (!mutex.WaitOne(TimeSpan.FromSeconds(2), true))
                {
                    System.Windows.Forms.NotifyIcon notify = new System.Windows.Forms.NotifyIcon();
                    var processName = Process.GetCurrentProcess().ProcessName;
                    // pathIco must be an absolute resource URI that Application.GetResourceStream
                    // can resolve, because new Uri rejects relative strings.
                    var icoStream = System.Windows.Application.GetResourceStream(new Uri(pathIco));
                    notify.Icon = new System.Drawing.Icon(icoStream.Stream);
                    notify.Visible = true;
                    notify.ShowBalloonTip(3000, "Atenção", "Uma instância do " + processName + " já está em execução no momento.", System.Windows.Forms.ToolTipIcon.Info);
                    // The sleep keeps the tray icon alive while the balloon shows; disposing it
                    // earlier would remove the icon and its balloon before the user sees them.
                    System.Threading.Thread.Sleep(3000);
                    notify.Dispose();

                    System.Environment.Exit(0);
                }
            }
        }
        public static void hideWindowInBackground(System.Windows.Forms.NotifyIcon notifyIcon, Window window)
        {
            // Minimizing and removing the taskbar button leave the tray icon as the only way back.
            // showWindowInBackground undoes these steps.
            window.WindowState = WindowState.Minimized;
            window.ShowInTaskbar = false;
            notifyIcon.Visible = true;
            // Shows the balloon title and text that the caller has already set on the icon.
            notifyIcon.ShowBalloonTip(2);
        }
        public static void showWindowInBackground(System.Windows.Forms.NotifyIcon notifyIcon, Window window)
        {
            // Acts only on a minimized window, so calling it on a visible window changes nothing.
            // Topmost stays true after the restore.
            if (System.Windows.WindowState.Minimized.Equals(window.WindowState))
            {
                window.WindowState = WindowState.Normal;
                window.Show();
                window.Topmost = true;
                notifyIcon.Visible = false;
                window.ShowInTaskbar = true;
            }
        }

        public static void enviarClipboard(string valor)
        {
            System.Windows.Forms.Clipboard.Clear();
            // copy=true keeps the text on the clipboard after the application exits. While the
            // clipboard is busy the call retries 5 times, 50 ms apart.
            System.Windows.Forms.Clipboard.SetDataObject(valor, true, 5, 50);
        }

        public static void setThemeGridColumn(GridColumn col, string xamlTemplate)
        {
            if (xamlTemplate.isNotEmpty())
            {
                ParserContext parser = new ParserContext();
                // Mapping the empty prefix to the WPF presentation namespace lets template strings
                // omit the default xmlns. Other prefixes such as x: still have to be declared in
                // the string itself.
                parser.XmlnsDictionary.Add("", "http://schemas.microsoft.com/winfx/2006/xaml/presentation");

                // The cast throws unless the parsed root is a DataTemplate. An empty template
                // string leaves the column's existing template in place.
                col.CellTemplate = (System.Windows.DataTemplate)XamlReader.Parse(xamlTemplate, parser);
            }
        }

        public static void openGaveta(Funcionario funcionario)
        {
            // The permission log entry is written before the drawer is triggered, so it is
            // recorded even if the driver call then fails.
            LogBLL.save(PermissionValidatorEnumerators.TipoPermissionEnumerator.Permitir, "Gaveta Aberta.", Tela.Permite_Abrir_Gaveta_PDV, funcionario);
            WinSpool.Driver.AcionaGavetaNF();
        }

        public static string customOrderBy(FetchRowsEventArgs e, Func<string, string> customOrderByFunction)
        {
            var ordenacao = string.Empty;

            if (e.SortOrder.Length > 0)
            {
                foreach (SortDefinition sortDefinition in e.SortOrder)
                {
                    // The mapping function turns grid property names into column expressions that
                    // are concatenated into SQL text. Sorting Name ascending and then Data
                    // descending might give "nome ASC, data DESC".
                    var fieldName = customOrderByFunction(sortDefinition.PropertyName);

                    var divisor = string.IsNullOrEmpty(ordenacao) ? string.Empty : ", ";

                    ordenacao += (sortDefinition.Direction.Equals(System.ComponentModel.ListSortDirection.Ascending)) ? divisor + fieldName + " ASC" : divisor + fieldName + " DESC";
                }
            }

            // Returns an empty string when the grid has no sort, so callers must supply their own
            // default order.
            return ordenacao;
        }
        public static GridFilterFieldInputModel customFilterField<T>(System.Linq.Expressions.Expression<Func<T>> memberExpression, System.Data.SqlDbType sqlDbType, string alias = null)
        {
            if (memberExpression == null) throw new ArgumentNullException("memberExpression");

            // Only memberExpression is required; alias may stay null and is stored as given.
            return new GridFilterFieldInputModel()
            {
                MemberExpression = memberExpression,
                Alias = alias,
                SqlDbType = sqlDbType
            };
        }
        public static GridFilterResultInputModel customFilter(FetchRowsEventArgs e, Func<string, GridFilterFieldInputModel> customFilterFunction)
        {
            if (e == null) throw new ArgumentNullException("e");
            return customFilter(e.Filter, customFilterFunction);
        }

        public static GridFilterResultInputModel customFilter(CriteriaOperator filter, Func<string, GridFilterFieldInputModel> customFilterFunction)
        {
            if (customFilterFunction == null) throw new ArgumentNullException("customFilterFunction");

            // No grid filter yields an empty result model rather than null, so callers can use the
            // result without checking.
            if (filter == null)
                return new GridFilterResultInputModel();

            // GridFilterCompiler walks the criteria tree and asks customFilterFunction for the
            // field definition of each property name it meets.
            return new GridFilterCompiler(customFilterFunction).compile(filter);
        }

        public static string callLocalizarCaminhoPasta()
        {
            FolderBrowserDialog folderDialog = new FolderBrowserDialog();

            if (folderDialog.ShowDialog().Equals(System.Windows.Forms.DialogResult.OK))
                return folderDialog.SelectedPath;
            else
                return string.Empty;
        }

        public static void saveToJsonArray<T>(T obj, string path, string fileName = "") where T : class
            => System.IO.File.WriteAllText(path + (fileName.isNotEmpty() ? "/" + fileName : string.Empty) + ".txt", "[" + JsonConvert.SerializeObject(obj) + "]");

        public static void saveToJsonArray<T>(List<T> objs, string path, string fileName = "") where T : class
            => System.IO.File.WriteAllText(path + (fileName.isNotEmpty() ? "/" + fileName : string.Empty) + ".txt", JsonConvert.SerializeObject(objs));

        public static List<T> getObjectFromJson<T>(string path) where T : class
            => JsonConvert.DeserializeObject<List<T>>(System.IO.File.ReadAllText(path));

        public static List<T> listObjectFromJson<T>(List<string> filePaths) where T : class
        {
            var listObjs = new List<T>();

            // Lists are appended in the order of filePaths. An exception from any file stops the
            // loop, and the items read so far are not returned.
            filePaths.ForEach(i => listObjs.AddRange(JsonConvert.DeserializeObject<List<T>>(System.IO.File.ReadAllText(i))));

            return listObjs;
        }

        public static void saveLog(string pasta, string log, bool forceSave = false)
        {
            // Verifica se o modo Verbose está ligado antes de executar o que está abaixo.
            if (!Login.get.VerboseMode && !forceSave) return;

            try
            {
                // Logs go to log\pasta under the application folder, with one file per day named
                // yyyyMMdd.txt. Each call appends a timestamp line, the text and a blank line.
                string caminho = AppDomain.CurrentDomain.BaseDirectory + "\\log\\" + pasta;

                Tool.createDirectory(caminho);

                using (var arquivo = File.Open(caminho + "\\" + DateTime.Now.Date.ToString("yyyyMMdd") + ".txt", FileMode.Append))
                using (StreamWriter TextFile = new StreamWriter(arquivo))
                {
                    TextFile.WriteLine($"{ DateTime.Now }{ Environment.NewLine }{ log }{ Environment.NewLine }{ Environment.NewLine }");
                }
            }
            catch { }
        }
    }
}
