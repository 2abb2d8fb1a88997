/*
 * Describes a stored file by byte size and extension: fromFileAsXml records an XML file, and
 * changeToZip overwrites both fields once the content is zipped.
 */
using Util.Extensions;

namespace Entity.Models.Input.BotXmlInputModels
{
    public class MelleviaStorageInputModel
    {
        public int size { get; set; }
        public string extension { get; set; }

        public void changeToZip(byte[] fileAsBytes)
        {
            size = fileAsBytes.Length;
            extension = ".zip";
        }

        public static MelleviaStorageInputModel fromFileAsXml(byte[] fileAsBytes)
        {
            return new MelleviaStorageInputModel() { size = fileAsBytes.Length, extension = ".xml" };
        }
    }
}
