// Stand-in for Obvevia.Library, which can't be had here: saving uploads, images and thumbnails (System.Drawing).
using System.Drawing;
using System.IO;

namespace Obvevia.Library
{
    public static class FileSystemLibrary
    {
        public static void SaveFile(string folder, string name, byte[] bytes)
        {
            Directory.CreateDirectory(folder);
            File.WriteAllBytes(Path.Combine(folder, name), bytes);
        }

        /// <summary>
        /// Saves the bytes only when they are an image; anything else throws.
        /// </summary>
        public static void SaveImage(string folder, string name, byte[] bytes)
        {
            using (var image = Image.FromStream(new MemoryStream(bytes)))
                SaveFile(folder, name, bytes);
        }

        public static void SaveThumbnailImage(string folder, string name, byte[] bytes, int width, int height)
        {
            Directory.CreateDirectory(folder);
            using (var image = Image.FromStream(new MemoryStream(bytes)))
            using (var thumbnail = new Bitmap(image, width, height))
                thumbnail.Save(Path.Combine(folder, name), image.RawFormat);
        }
    }
}
