/*
 * Signals a ticket-gate reader about a comanda's state by dropping a one-line .pak file into the
 * folder given by Login.get.getCaminhoArquivoCatraca. The two public create methods map a Mesa to
 * a state and share createFile, which writes a temp file and renames it into place. Any failure is
 * passed to saveLogTicketGate, which appends to a daily log only in verbose mode and otherwise
 * does nothing.
 */
using System;
using System.IO;
using System.Linq;
using DAL;
using DALCore.Databases;
using System.Data.SqlClient;
using Entity;
using Util.Collections;
using Util.Extensions;
using Entity.Enumerators.CatracaEnumerators.SolidTicketGate;
using System.Windows;
using Util;

namespace BLL.Catraca.SolidTicketGate
{
    public class SolidTicketGateBLL
    {
        public static void createFileComandaComConsumo(Mesa comanda) => createFile(comanda.Numero, EstadoComandaEnumerator.ComandaComConsumo);
        
        public static void createFileComandaLiberada(Mesa comanda) => createFile(comanda.Numero, EstadoComandaEnumerator.ComandaLivre);

        private static void createFile(int numeroComanda, EstadoComandaEnumerator estadoComanda)
        {
            try
            {
                // Writing first under a .tmp name means the final .pak only appears once complete;
                // for comanda 12 the final name is 12_ followed by the state's description and
                // .pak.
                string filePathTemp = Path.Combine(Login.get.getCaminhoArquivoCatraca(), string.Format("Temp{0}_{1}.tmp", numeroComanda, estadoComanda.toStringDescription()));
                string filePath = Path.Combine(Login.get.getCaminhoArquivoCatraca(), string.Format("{0}_{1}.pak", numeroComanda, estadoComanda.toStringDescription()));

                using (StreamWriter streamWriter = File.CreateText(filePathTemp))
                {
                    // Six fields are joined with ]: the fixed FSI+STG tag, the number, the state
                    // description, M, the enum's default as an int, and an empty last field, so
                    // the line ends with ].
                    streamWriter.WriteLine(new[] { 
                                                        "FSI+STG", 
                                                        numeroComanda.toString(), 
                                                        estadoComanda.toStringDescription(), 
                                                        "M", 
                                                        default(ComportamentoComandaAposRecolhimentoEnumerator).toInt().toString(), 
                                                        string.Empty 
                        }.join("]"));
                    streamWriter.Close();
                }

                // File.Delete does nothing when the file is absent, and File.Move throws if the
                // target exists, hence the delete first.
                File.Delete(filePath);
                File.Move(filePathTemp,filePath);
            }
            catch (Exception error)
            {
                saveLogTicketGate(error.getCompleteExceptionMessage());
            }
        }

        public static void saveLogTicketGate(string erro)
        {
            if (!Login.get.VerboseMode)
                return;

            try
            {
                string path = AppDomain.CurrentDomain.BaseDirectory + "\\log\\TicketGate";
                Tool.createDirectory(path);
                // FileMode.Append creates the day's yyyyMMdd.txt if needed and adds to its end;
                // any logging error is swallowed by the empty catch.
                using (FileStream fs = File.Open(path + @"\" + DateTime.Now.Date.ToString("yyyyMMdd") + ".txt", FileMode.Append))
                {
                    using (StreamWriter sw = new StreamWriter(fs))
                    {
                        sw.WriteLine(string.Format("DATA: {0}{1}Erro: {2}{3}", DateTime.Now, Environment.NewLine, erro, Environment.NewLine));
                    }
                }
            }
            catch
            {
            }          
        }
    }
}
