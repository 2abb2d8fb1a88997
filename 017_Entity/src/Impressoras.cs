/*
 * Keeps this machine's printer, cash-drawer and scale settings in a plain text file that holds one
 * value per line at fixed positions. savePrints rewrites the whole file in one pass. Each static
 * getter resolves the path through getPathConfig, creates the file if it is missing
 * (checkArquivo), rereads every line and returns its own line, or a fallback when that line is
 * absent or not a number. The path depends on Login.get.isWebService, so the Login singleton must
 * be reachable before any setting is read. nomeImpressora picks a printer by kind, and
 * gavetaPrint_Modelo derives a drawer model from the drawer printer's name.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.IO;
using System.ComponentModel;
using Util.CustomClasses;
using Util.Extensions;

namespace Entity
{
    [Serializable]
    public class Impressoras
    {
        /// <summary>
        /// File name shared by all three candidate paths below, so every location must use the same
        /// name.
        /// </summary>
        private static string printsConfigFileName = "Prints.txt";
        /// <summary>
        /// Default location next to the running executable; getPathConfig keeps it whenever the
        /// process is not running as a web service.
        /// </summary>
        private static string pathPrintsConfig = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, printsConfigFileName));
        
        //Caso não exista, buscar um diretório acima, quando utilizado por instância WebService.
        private static string alternativePathPrintsConfig = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", printsConfigFileName));

        //Caso alternativePathPrintsConfig também não exista, entao busca no diretório bin.
        //Utilizado para rodar o código na máquina do desenvolvedor
        private static string devPathPrintsConfig = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "bin", printsConfigFileName)); 

        /// <summary>
        /// Built fresh from the system's installed printers on every read, with the printer name as
        /// both the shown text and the value; an empty list means no printers are installed.
        /// </summary>
        public static List<ItemCombobox> listImpressorasInstaladas
        {
           get {
                List<ItemCombobox> lista = new List<ItemCombobox>();
                foreach (String printer in PrinterSettings.InstalledPrinters)
                {
                    lista.Add(new ItemCombobox { Text = printer, Value = printer });
                }
                return lista;
            }
            private set
            {

            }
        }
        
        /// <summary>
        /// Creates an empty file at the path getPathConfig resolves to, so readers there find it.
        /// </summary>
        public static void checkArquivo()
        {
            // Uses the same resolved path that the getters and savePrints use, so the file created
            // here is the one they read and write.
            string path = getPathConfig();
            if (!File.Exists(path))
                File.Create(path).Dispose();
        }
        /// <summary>
        /// The printer configured on this machine for a kind of print.
        /// </summary>
        public static string nomeImpressora(Login.NomeImpressoraConfig tipo)
        {
            // TICKET has no case of its own and falls to the default, as does any value outside
            // the enum.
            switch (tipo)
            {
                case Login.NomeImpressoraConfig.NFCE: return printNFCe;
                case Login.NomeImpressoraConfig.CFE: return printCfe;
                case Login.NomeImpressoraConfig.ETIQUETA: return printLabel;
                case Login.NomeImpressoraConfig.FECHAMENTO_CAIXA: return printFechamentoCaixa;
                case Login.NomeImpressoraConfig.CARNE: return printCarne;
                case Login.NomeImpressoraConfig.GAVETA: return gavetaPrint;
                default: return printTicket;
            }
        }

        /// <summary>
        /// Reads line index 0 of the file; a freshly created empty file gives an empty string.
        /// </summary>
        public static String printTicket {
            get
            {
                // Every property read repeats this create-then-read pair, so the file is reopened
                // on each access and a value saved by savePrints is seen on the next read without
                // any cache.
                checkArquivo();
                String[] lines = File.ReadAllLines(getPathConfig());
                if (lines.Length != 0)
                    return lines[0].ToString();
                else
                    return String.Empty;

            }
            private set{

            }
        }

        public static string printNFCe
        {
            get {

                checkArquivo();
                String[] lines = File.ReadAllLines(getPathConfig());
                // Index 1 needs at least two lines, hence the check is against 1 rather than 0.
                if (lines.Length > 1)
                    return lines[1].ToString();
                else
                    return String.Empty;
            }
            private set
            {

            }
        }

        public static string printLabel {
            get {

                checkArquivo();
                String[] lines = File.ReadAllLines(getPathConfig());
                // Reads index 3; index 2 is the blank line that savePrints writes between the
                // NFC-e printer and the label printer.
                if (lines.Length > 3)
                    return lines[3].ToString();
                else
                    return String.Empty;
            }
            private set
            {

            }
        }

        /// <summary>
        /// Ticket width from index 4, in characters. For example, "48" gives 48, while "abc", a
        /// blank line or a file shorter than five lines gives 40.
        /// </summary>
        public static int widthTicket
        {
            get
            {
                checkArquivo();
                String[] lines = File.ReadAllLines(getPathConfig());
                if (lines.Length > 4)
                {
                    int w;
                    if (Int32.TryParse(lines[4].ToString(), out w))
                        return w;
                    else
                        return 40;
                }
                else
                    return 40;
            }
            private set{

            }
        }

        /// <summary>
        /// Scale brand code from index 5. -1 is returned when the line is missing or not a number,
        /// and -1 matches no BALANCA_MARCA member, whose values run from 0 to 3.
        /// </summary>
        public static int balancaMarca
        {
            get
            {
                checkArquivo();
                String[] lines = File.ReadAllLines(getPathConfig());
                if (lines.Length > 5)
                {
                    int w;
                    if (Int32.TryParse(lines[5].ToString(), out w))
                        return w;
                    else
                        return -1;
                }
                else
                    return -1;
            }
            private set{

            }
        }
        /// <summary>
        /// Scale serial port number from index 6; a missing or non-numeric line gives 0.
        /// </summary>
        public static int balancaPorta
        {
            get
            {
                checkArquivo();
                String[] lines = File.ReadAllLines(getPathConfig());
                if (lines.Length > 6)
                {
                    int w;
                    if (Int32.TryParse(lines[6].ToString(), out w))
                        return w;
                    else
                        return 0;
                }
                else
                    return 0;
            }
            private set
            {

            }
        }

        /// <summary>
        /// Baud rate from index 7, with the same fallback of 0 as the other scale settings.
        /// </summary>
        public static int balancaBaundRate
        {
            get
            {
                checkArquivo();
                String[] lines = File.ReadAllLines(getPathConfig());
                if (lines.Length > 7)
                {
                    int w;
                    if (Int32.TryParse(lines[7].ToString(), out w))
                        return w;
                    else
                        return 0;
                }
                else
                    return 0;
            }
            private set
            {

            }
        }

        public static int balancaDataBits
        {
            get
            {
                checkArquivo();
                String[] lines = File.ReadAllLines(getPathConfig());
                if (lines.Length > 8)
                {
                    int w;
                    if (Int32.TryParse(lines[8].ToString(), out w))
                        return w;
                    else
                        return 0;
                }
                else
                    return 0;
            }
            private set
            {

            }
        }
        /// <summary>
        /// Parity code from index 9, kept as the raw number read from the file.
        /// </summary>
        public static int balancaParidade
        {
            get
            {
                checkArquivo();
                String[] lines = File.ReadAllLines(getPathConfig());
                if (lines.Length > 9)
                {
                    int w;
                    if (Int32.TryParse(lines[9].ToString(), out w))
                        return w;
                    else
                        return 0;
                }
                else
                    return 0;
            }
            private set
            {

            }
        }

        /// <summary>
        /// Drawer printer name from index 10; gavetaPrint_Modelo classifies this text.
        /// </summary>
        public static string gavetaPrint {
            get
            {
                checkArquivo();
                String[] lines = File.ReadAllLines(getPathConfig());
                if (lines.Length > 10)
                    return lines[10].ToString();
                else
                    return String.Empty;
            }
            private set{

            }
        }

        /// <summary>
        /// Line 12. Blank or any other non-numeric text gives 0.
        /// </summary>
        public static int linhasPorPagina {
            get
            {
                checkArquivo();
                String[] lines = File.ReadAllLines(getPathConfig());
                if (lines.Length > 12)
                {
                    if (String.IsNullOrWhiteSpace(lines[12].ToString()))
                        return 0;
                    else
                    {
                        int n;
                        return int.TryParse(lines[12].ToString(), out n) ? n : 0;
                    }
                }
                else
                    return 0;
            }
            private set{

            }
        }

        /// <summary>
        /// Index 13, written after linhasPorPagina by savePrints.
        /// </summary>
        public static string printCfe
        {
            get
            {
                checkArquivo();
                String[] lines = File.ReadAllLines(getPathConfig());
                if (lines.Length > 13)
                    return lines[13].ToString();
                else
                    return String.Empty;
            }
            private set
            {

            }
        }

        public static string printFechamentoCaixa
        {
            get
            {
                checkArquivo();
                String[] lines = File.ReadAllLines(getPathConfig());
                if (lines.Length > 14)
                    return lines[14].ToString();
                else
                    return String.Empty;
            }
            private set
            {

            }
        }

        /// <summary>
        /// Last line written by savePrints (index 15), so a file saved with fewer lines gives an
        /// empty name here.
        /// </summary>
        public static string printCarne
        {
            get
            {
                checkArquivo();
                String[] lines = File.ReadAllLines(getPathConfig());
                if (lines.Length > 15)
                    return lines[15].ToString();
                else
                    return String.Empty;
            }
            private set
            {

            }
        }



        /// <summary>
        /// Função que retorna o modelo da Gaveta
        /// </summary>
        /// <returns></returns>
        public static Impressoras.MODELOS gavetaPrint_Modelo {
            get
            {
                // Reads gavetaPrint, so it also creates the file when missing; an empty name
                // matches no test and gives AUTO.
                String model = gavetaPrint;
                // The tests run in order and the first substring found wins. For example, a name
                // containing "MP" anywhere returns the first model before any later test is tried.
                // Short tokens such as "MP", "DR" or "POS" can also match inside longer, unrelated
                // names.
                if (model.ToUpper().IndexOf("BEMATECH") >= 0 || model.ToUpper().IndexOf("MP") >= 0)
                    return Impressoras.MODELOS.BEMATECH;
                else if (model.ToUpper().IndexOf("DARUMA") >= 0 || model.ToUpper().IndexOf("DR") >= 0)
                    return Impressoras.MODELOS.DARUMA;
                else if (model.ToUpper().IndexOf("EPSON") >= 0 || model.ToUpper().IndexOf("POS") >= 0)
                    return Impressoras.MODELOS.EPSON;
                else if (model.ToUpper().IndexOf("ELGIN") >= 0 || model.ToUpper().IndexOf("I9") >= 0 || model.ToUpper().IndexOf("VOX") >= 0)
                    return Impressoras.MODELOS.ELGIN;
                else if (model.ToUpper().IndexOf("G250") >= 0)
                    return Impressoras.MODELOS.Gertec;
                else
                    return Impressoras.MODELOS.AUTO;
            }
            
        }
        /// <summary>
        /// Drawer port from index 11, which savePrints writes right after the drawer printer.
        /// </summary>
        public static string gavetaPorta{
            get
            {
                checkArquivo();
                String[] lines = File.ReadAllLines(getPathConfig());
                if (lines.Length > 11)
                    return lines[11].ToString();
                else
                    return String.Empty;
            }
            private set{

            }
        }


        /// <summary>
        /// Salava as configurações de impressão
        /// </summary>
        /// <param name="ticket">Impressora VENDA</param>
        /// <param name="nfce">Impressora NFCE</param>
        /// <param name="label">Impressora de ETIQUETA</param>
        /// <param name="widthticket">Largura do Ticket</param>
        /// <param name="balancaMarca">Marca da balança</param>
        /// <param name="balancaPorta">Porta da balança</param>
        /// <param name="balancaBaundRate">Baund rate da balança</param>
        /// <param name="balancaDatabits">Data Bits da balança</param>
        /// <param name="balancaParidade">Paridade da balança</param>
        /// <param name="gavetaprint">Impressora da gaveta</param>
        /// <param name="gavetaporta">Porta da impressora</param>
        /// <param name="linhasPorPagina">Linhas por página em relatórios</param>
        /// <param name="cfe">Nome da impressora de Cfe</param>
        /// <param name="fechamentoCaixa">Fechamento de caixa Cupom</param>
        public static void savePrints(string ticket, string nfce, string label, string widthticket, string balancaMarca, string balancaPorta, string balancaBaundRate, string balancaDatabits, string balancaParidade, string gavetaprint, string gavetaporta, string linhasPorPagina
            , string cfe, string fechamentoCaixa, string carne)
        {
            // Opened with append false, so the file is overwritten. The sixteen WriteLine calls
            // fix the line positions that every getter depends on, so adding or reordering a
            // setting means changing the getter indexes too.
            StreamWriter file = new StreamWriter(getPathConfig(), false);
            file.WriteLine(ticket);
            file.WriteLine(nfce);
            // Placeholder at index 2 that keeps the label printer at index 3 and every later
            // setting at the index its getter reads.
            file.WriteLine(String.Empty);
            file.WriteLine(label);
            // Width and the scale values are stored as given, and their getters fall back to
            // defaults when the text does not parse as a number.
            file.WriteLine(widthticket);
            file.WriteLine(balancaMarca);
            file.WriteLine(balancaPorta);
            file.WriteLine(balancaBaundRate);
            file.WriteLine(balancaDatabits);
            file.WriteLine(balancaParidade);
            file.WriteLine(gavetaprint);
            file.WriteLine(gavetaporta);
            file.WriteLine(linhasPorPagina);
            file.WriteLine(cfe);
            file.WriteLine(fechamentoCaixa);
            file.WriteLine(carne);
            // The writer is closed only on this path, after all sixteen lines have been written.
            file.Close();
        }

        /// <summary>
        /// Scale brands whose numbers (0 to 3) are the ones stored at index 5; each Description
        /// gives the brand's display text.
        /// </summary>
        public enum BALANCA_MARCA
        {
            [Description("Toledo")]
            TOLEDO,//0
            [Description("Urano")]
            URANO,//1
            [Description("Magna")]
            MAGNA,//2
            [Description("Uran12")]
            URAN12, //3
        }

        /// <summary>
        /// True when the file is absent or has zero length, so getPathConfig treats an empty file
        /// the same as a missing one.
        /// </summary>
        private static Boolean validNotExistsFileTxt(String caminho) => !File.Exists(caminho) || new FileInfo(caminho).Length.Equals(0);

        /// <summary>
        /// Obter Caminho de arquivo de configuração.
        /// Devido a algumas execuções que entram com isWebService = false, o arquivo de configuração não é encontrado
        /// de forma correta.
        /// Essa função é um "tira-remendo" que checa os diretorios em busca do arquivo
        /// </summary>
        /// <returns></returns>
        private static string getPathConfig()
        {
            // For a process that is not a web service, this base-directory path is returned
            // unchanged, even when the file does not exist there.
            String path = pathPrintsConfig;
            if (Login.get.isWebService)
            {
                path = alternativePathPrintsConfig;
            }

            // For a web service, the parent directory is tried first, then the bin folder. If both
            // are missing or empty, the parent path is returned and checkArquivo creates the file
            // there.
            if(Login.get.isWebService && validNotExistsFileTxt(path))
            {
                path = devPathPrintsConfig;
                if(validNotExistsFileTxt(path))
                {
                    return alternativePathPrintsConfig;
                }
            }

            return path;
        }
        /// <summary>
        /// AUTO is set to 6 explicitly; the other four members plus Gertec take 0 to 4 in
        /// declaration order.
        /// </summary>
        public enum MODELOS
        {
            BEMATECH,
            DARUMA,
            EPSON,
            ELGIN,
            Gertec,
            AUTO = 6
        }
    }
}
