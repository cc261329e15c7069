using System;
using System.Collections.Generic;
using System.IO;

namespace ImageOverlayUtility.Helpers
{
    /// <summary>
    /// A later launch hands its arguments to the running copy through a file, space-joined.
    /// </summary>
    public static class CommandLineArguments
    {
        public static readonly string commandLineArgsFilePath = Path.Combine(Path.GetTempPath(), "ImageOverlayUtility.CommandLineArgs.txt");

        /// <summary>
        /// The running copy has another working directory, so relative paths are made absolute first.
        /// </summary>
        public static string[] getFullyQualified(string[] args)
        {
            return Array.ConvertAll(args, Path.GetFullPath);
        }

        /// <summary>
        /// Splits the joined text back into paths: a new path begins at each word that is an
        /// absolute path, so "C:\My Pictures\a.png" stays whole.
        /// </summary>
        public static string[] parse(string commandLineText)
        {
            List<string> paths = new List<string>();
            foreach (string word in commandLineText.Trim().Split(' '))
            {
                if (paths.Count == 0 || Path.IsPathRooted(word))
                    paths.Add(word);
                else
                    paths[paths.Count - 1] += " " + word;
            }
            return paths.ToArray();
        }
    }
}
