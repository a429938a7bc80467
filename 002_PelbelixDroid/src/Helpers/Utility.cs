using System;
using System.IO;

namespace Pelbelix.Droid.Helpers
{
    public static class Utility
    {
        /// <summary>
        /// Returns the full path of a file in the app's documents folder
        /// </summary>
        /// <param name="fileName">File name</param>
        /// <returns>Full Path</returns>
        public static string GetFilePath(string fileName)
        {
            //Gets the documents folder
            string folder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments);
            //Builds the file path
            return Path.Combine(folder, fileName);
        }

    }
}
