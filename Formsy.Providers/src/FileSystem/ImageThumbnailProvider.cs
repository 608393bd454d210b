/*
 * File provider that saves each uploaded image together with a thumbnail copy, naming both from
 * the entry id and the field name. Save writes both files through FileSystemLibrary, sets each
 * original's Filename, and appends one thumbnail record per image to the same list it returns.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using Obvevia.Library;
using Formsy.Common;
using System.Web.UI.WebControls;

namespace Formsy.Providers.FileSystem
{
    public class ImageThumbnailProvider : FileSystemProvider
    {
        #region ProviderBase Overrides

        public override void Initialize(string name, System.Collections.Specialized.NameValueCollection config)
        {
            base.Initialize(name, config);
        }

        #endregion

        #region File System Provider Overrides

        public override List<FormsyFile> Save(string formName, int entryId, List<FormsyFile> files, string folderPath)
        {
            // Thumbnails are gathered separately because adding to files while the foreach
            // enumerates it would throw InvalidOperationException.
            List<FormsyFile> thumbnailFiles = new List<FormsyFile>();

            //Assumption: One form = one entry id, formName to is not used in this context
            foreach (FormsyFile f in files)
            {
                // E.g. entry 42, field Photo and extension jpg give 42_Photo.jpg and
                // 42_Photo_thumb.jpg; an extension that already starts with a dot would produce a
                // double dot.
                string image = entryId + "_" + f.FieldName + "." + f.Extension;
                string thumbnail = entryId + "_" + f.FieldName + "_thumb." + f.Extension;
                FileSystemLibrary.SaveImage(folderPath, image, f.Bytes);
                FileSystemLibrary.SaveThumbnailImage(folderPath, thumbnail, f.Bytes, 100, 100);
                // Only the bare file name is stored, whereas the standard provider prefixes the
                // folder path.
                f.Filename = image;
                var tempFile = new FormsyFile(f.FieldName, null, f.Extension);
                tempFile.Filename = thumbnail;
                // The suffix keeps thumbnail records apart from the originals, e.g. Photo becomes
                // Photo_thumb.
                tempFile.FieldName = tempFile.FieldName + "_thumb";
                thumbnailFiles.Add(tempFile);
            }

            // The caller's list is changed in place; with n images it ends with 2n records,
            // originals first.
            files.AddRange(thumbnailFiles);

            return files;
        }

        #endregion
    }
}
