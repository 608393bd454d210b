/*
 * Abstract base for saving uploaded form files into a folder; subclasses implement Save, and
 * CreateFolder makes the target directory when it is missing.
 */
using System.Collections.Generic;
using System.Configuration.Provider;
using System.IO;
using Formsy.Common;

namespace Formsy.Providers.FileSystem
{
    public abstract class FileSystemProvider : ProviderBase
    {
        #region Public Methods

        public abstract List<FormsyFile> Save(string formName, int entryId, List<FormsyFile> files, string folderPath);

        /// <summary>
        /// An existing directory is left alone; DirectoryInfo.Create also makes any missing parent
        /// folders.
        /// </summary>
        public virtual void CreateFolder(string folderPath)
        {
            var path = new DirectoryInfo(folderPath);

            if (path.Exists == false)
                path.Create();
        }

        #endregion
    }
}
