/*
 * Reads version numbers from the file version resource of MibeVio.exe in the application's base
 * directory. Every method calls fileMibeVio anew, and it throws ExceptionFP when the file is
 * missing. The private part is read as the build number and the build part as the database
 * version.
 */
using System;
using System.Diagnostics;
using System.IO;
using Util.Exceptions;

namespace Util
{
    public class VersionMibeVio
    {
        private static FileVersionInfo fileMibeVio()
        {
            String caminhoComNomeExecutavel = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "MibeVio.exe");

            if (File.Exists(caminhoComNomeExecutavel))
                return FileVersionInfo.GetVersionInfo(caminhoComNomeExecutavel);
            else
                throw new ExceptionFP("Não foi possível localizar o executável do MibeVio, entre em contato com o suporte");
        }

        public static string version()
        {
            FileVersionInfo file = fileMibeVio();
            // FileBuildPart is left out here because versionDb reads it as the database version.
            return file.FileMajorPart + "." + file.FileMinorPart + "." + file.FilePrivatePart;
        }

        public static int MajorVersion()
        {
            return fileMibeVio().FileMajorPart;
        }

        public static int MinorVersion()
        {
            return fileMibeVio().FileMinorPart;
        }

        public static int BuildVersion()
        {
            return fileMibeVio().FilePrivatePart;
        }

        public static string versionAndCodeName()
        {
            FileVersionInfo file = fileMibeVio();
            // The file's Comments field is appended in brackets after the version.
            return version() + " [" + file.Comments + "]";
        }

        public static int versionDb()
        {
            FileVersionInfo file = fileMibeVio();
            return file.FileBuildPart;
        }

        public static string versionComplete()
        {
            FileVersionInfo file = fileMibeVio();
            // Order is major.minor.private.build, matching MibeVioVersionDb in VersionManager.
            return file.FileMajorPart + "." + file.FileMinorPart + "." + file.FilePrivatePart + "." + file.FileBuildPart;
        }
    }
}
