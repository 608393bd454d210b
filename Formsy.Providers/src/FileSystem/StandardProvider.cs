/*
 * Default file provider: writes each uploaded file's bytes into folderPath as
 * entryId_FieldName.Extension, stores the full path in the file's Filename, and returns the same
 * list.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using Obvevia.Library;
using Formsy.Common;

namespace Formsy.Providers.FileSystem
{
    public class StandardProvider : FileSystemProvider
    {
        #region ProviderBase Overrides

        public override void Initialize(string name, System.Collections.Specialized.NameValueCollection config)
        {
            base.Initialize(name, config);
        }

        #endregion

        #region File System Provider Overrides
        
        public override List<FormsyFile> Save(
            string formName, 
            int entryId, 
            List<FormsyFile> files, 
            string folderPath)
        {
            foreach (FormsyFile f in files)
            {
                // E.g. entry 7, field Cv and extension pdf give 7_Cv.pdf.
                var filename = entryId + "_" + f.FieldName + "." + f.Extension;
                // folderPath is concatenated directly, so it must end with a separator for
                // Filename to be a valid path, e.g. C:\Uploads\ plus 7_Cv.pdf.
                f.Filename = folderPath + filename;//include the folder path here because it is needed when rendering the success input control
                FileSystemLibrary.SaveFile(folderPath, filename, f.Bytes);
            }

            return files;
        }

        #endregion
    }
}
