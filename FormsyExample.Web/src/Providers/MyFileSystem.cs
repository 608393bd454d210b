using System.Collections.Generic;

namespace FormsyExample.Web.Providers
{
    // Save an uploaded file in your own way
    public class MyFileSystem : Formsy.Providers.FileSystem.FileSystemProvider
    {
        public override List<Formsy.Common.FormsyFile> Save(string formName, int entryId, List<Formsy.Common.FormsyFile> files, string folderPath)
        {
            // create a new formsy file based on our thumbnail criteria
            var thumbs = new List<Formsy.Common.FormsyFile>();
            foreach (Formsy.Common.FormsyFile file in files)
            {
                // Names combine entry id, field name and extension. Entry 42, field "photo" and
                // extension "jpg" give "42_photo.jpg" and "42_photo_thumb.jpg".
                var filename = entryId + "_" + file.FieldName + "." + file.Extension;
                var thumbName = entryId + "_" + file.FieldName + "_thumb." + file.Extension;
                Obvevia.Library.FileSystemLibrary.SaveImage(folderPath, filename, file.Bytes); // save full sized
                // The thumbnail is written at 100 by 100 from the same bytes as the full image.
                Obvevia.Library.FileSystemLibrary.SaveThumbnailImage(folderPath, thumbName, file.Bytes, 100, 100); // save the thumb sized
                
                // update the filename
                file.Filename = filename;

                // create our new formsyfile
                var newFile = new Formsy.Common.FormsyFile(file.FieldName, null, file.Extension);
                newFile.Filename = thumbName;
                // The suffix keeps the thumbnail's field name apart from the original's field
                // name.
                newFile.FieldName += "_thumb";

                thumbs.Add(newFile);
            }

            // every file we look at will have an filename assigned to it otherwise we throw errors on the formsy engine in the code
            files.AddRange(thumbs);
            // The returned list holds the originals followed by one thumbnail each, so it is twice
            // the input length.
            return files;
        }
    }
}
