using System;
using System.Collections.Specialized;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.IO;

namespace BrireTor.Common.Util
{
    /// <summary>
    /// Synchronous file and folder helpers. The extension filters take a comma-separated list
    /// without dots.
    /// </summary>
    public class FileUtil
    {
        /// <summary>
        /// Copies specified files to the appropriate folder that has the given extension.
        /// </summary>
        /// <param name="Source">Source folder</param>
        /// <param name="Destination">Destination folder</param>
        /// <param name="Extension">File extension filter: either exclude, or include</param>
        /// <param name="Exclude">true: EXCLUDE the specified extensions /false: INCLUDE the specified extensions </param>
        public static void WildCardCopy(string Source, string Destination, string Extension, bool Exclude, bool Differential)
        {
            try
            {
                // Keys are case-insensitive, so a file ending ".TXT" matches the entry "txt". Each
                // entry is trimmed and given a dot: "txt, log" gives ".txt" and ".log". A repeated
                // entry such as "txt,TXT" makes Add throw ArgumentException. An empty or null list
                // yields only ".", which matches no file. With Exclude every file is then copied,
                // and without it none are.
                HybridDictionary _Dictionary = new HybridDictionary(true);
                string[] _ArrayExtensions = Convert.ToString(Extension).Split(',');
                for (int i = 0; i <= _ArrayExtensions.Length - 1; i++)
                {
                    string oExtension = "." + _ArrayExtensions[i].Trim();
                    _Dictionary.Add(oExtension, oExtension);
                }

                DirectoryInfo _DirectoryInfo = new DirectoryInfo(Source);
                // The destination folder is created even when no file in it matches, so the whole
                // folder tree is mirrored.
                EnsureDirectory(Destination);
                foreach (FileInfo _FileInfo in _DirectoryInfo.GetFiles())
                {
                    if (Exclude)
                    {
                        if (!(_Dictionary.Contains(_FileInfo.Extension)))
                        {
                            CopyFile(_FileInfo.FullName, Path.Combine(Destination, _FileInfo.Name), Differential);
                        }
                    }
                    else
                    {
                        if (_Dictionary.Contains(_FileInfo.Extension))
                        {
                            CopyFile(_FileInfo.FullName, Path.Combine(Destination, _FileInfo.Name), Differential);
                        }
                    }
                }
                // Subfolders are copied recursively with the same filter and mode.
                foreach (DirectoryInfo _Info in _DirectoryInfo.GetDirectories())
                {
                    string _DestinationPath = Path.Combine(Destination, _Info.Name);
                    WildCardCopy(_Info.FullName, _DestinationPath, Extension, Exclude, Differential);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Copies a file from the specified Source to a Destination.
        /// </summary>
        /// <param name="Source">Full Source Path</param>
        /// <param name="Destination">Full Destination Path</param>
        /// <param name="Differential">true: Compares the files.  Only copies the files if the destination file has a different last write date. / false: Copies files regardless of last write date </param>
        public static void CopyFile(string Source, string Destination, Boolean Differential)
        {
            try
            {
                //If Differential copy mode is set we first check the modify dates from the Source to the Destination.
                if (Differential)
                {
                    // Only equal write times cause a skip; sizes and content are not compared. A
                    // destination with the same time but different content is left as it is.
                    if (File.Exists(Source) && File.Exists(Destination) && File.GetLastWriteTime(Source) == File.GetLastWriteTime(Destination))
                    {
                        return;
                    }
                }

                bool _IsReadOnlyFiles = false;
                bool _IsSystemFile = false;
                // A read-only destination cannot be overwritten. Its ReadOnly and System flags are
                // cleared here and set again after the copy.
                if (File.Exists(Destination))
                {
                    _IsReadOnlyFiles = ((File.GetAttributes(Destination) & FileAttributes.ReadOnly) == FileAttributes.ReadOnly);

                    _IsSystemFile = ((File.GetAttributes(Destination) & FileAttributes.System) == FileAttributes.System);
                    try
                    {
                        if (_IsReadOnlyFiles)
                        {
                            File.SetAttributes(Destination, File.GetAttributes(Destination) & ~FileAttributes.ReadOnly);
                        }
                        if (_IsSystemFile)
                        {
                            File.SetAttributes(Destination, File.GetAttributes(Destination) & ~FileAttributes.System);
                        }
                    }
                    catch
                    {
                        throw;
                    }
                }

                // The last argument allows an existing destination to be replaced.
                File.Copy(Source, Destination, true);
                try
                {
                    if (_IsReadOnlyFiles)
                    {
                        File.SetAttributes(Destination, File.GetAttributes(Destination) | FileAttributes.ReadOnly);
                    }
                    if (_IsSystemFile)
                    {
                        File.SetAttributes(Destination, File.GetAttributes(Destination) | FileAttributes.System);
                    }
                }
                catch
                {
                    // A failure to restore the flags is ignored. The copy stands, and the file may
                    // be left without them.
                    return;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Copies all files and folders for a given folder to a Destination.
        /// </summary>
        /// <param name="Source">Full Source Directory Path</param>
        /// <param name="Destination">Full Destination Directory Path</param>
        /// <param name="Differential">true: Compares the files.  Only copies the files if the destination file has a different last write date. / false: Copies files regardless of last write date </param>
        public static void CopyDirectory(string Source, string Destination, bool Differential)
        {
            try
            {
                // Unlike WildCardCopy, there is no filter: every file and subfolder is copied.
                DirectoryInfo _Info = new DirectoryInfo(Source);
                EnsureDirectory(Destination);
                foreach (FileInfo _FileInfo in _Info.GetFiles())
                {
                    CopyFile(_FileInfo.FullName, Path.Combine(Destination, _FileInfo.Name), Differential);
                }
                foreach (DirectoryInfo _Dir in _Info.GetDirectories())
                {
                    string _DestinationPath = Path.Combine(Destination, _Dir.Name);
                    CopyDirectory(_Dir.FullName, _DestinationPath, Differential);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Used delete a group of files by extension for a given directory
        /// </summary>
        /// <param name="DirectoryPath">The folder to delete the files from</param>
        /// <param name="Extension">File extension filter: either exclude, or include</param>
        /// <param name="Exclude">true: EXCLUDE the specified extensions /false: INCLUDE the specified extensions </param>
        public static void WildCardDelete(string DirectoryPath, string Extension, bool Exclude)
        {
            try
            {
                HybridDictionary _Dictionary = new HybridDictionary(true);
                string[] _ArrayExtensions = Convert.ToString(Extension).Split(',');
                for (int i = 0; i <= _ArrayExtensions.Length - 1; i++)
                {
                    string oExtension = "." + _ArrayExtensions[i].Trim();
                    _Dictionary.Add(oExtension, oExtension);
                }
                // Only the given folder is searched; subfolders are not touched.
                DirectoryInfo _DirectoryInfo = new DirectoryInfo(DirectoryPath);
                foreach (FileInfo _FileInfo in _DirectoryInfo.GetFiles())
                {
                    if (Exclude)
                    {
                        if (!(_Dictionary.Contains(_FileInfo.Extension)))
                        {
                            DeleteFile(Path.Combine(DirectoryPath, _FileInfo.Name));
                        }
                    }
                    else
                    {
                        if (_Dictionary.Contains(_FileInfo.Extension))
                        {
                            DeleteFile(Path.Combine(DirectoryPath, _FileInfo.Name));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Deletes a specifed file
        /// </summary>
        /// <param name="FilePath">File path to delete</param>
        public static void DeleteFile(string FilePath)
        {
            // A missing file is not an error.
            if (File.Exists(FilePath))
            {
                try
                {
                    if ((File.GetAttributes(FilePath) & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                    {
                        // Normal clears every attribute, not only ReadOnly, since the file is
                        // deleted next.
                        File.SetAttributes(FilePath, FileAttributes.Normal);
                    }
                    File.Delete(FilePath);
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
        }

        /// <summary>
        /// Used to recursively delete a given directory
        /// </summary>
        /// <param name="DirectoryPath">Directory to be DELETED</param>
        public static void DeleteDirectory(string DirectoryPath)
        {
            DirectoryInfo _DirectoryInfo = new DirectoryInfo(DirectoryPath);
            try
            {
                // A missing folder returns quietly. Subfolders are removed first and then files,
                // so the non-recursive Directory.Delete finds the folder empty.
                if (!Directory.Exists(DirectoryPath)) { return; }
                foreach (DirectoryInfo _Info in _DirectoryInfo.GetDirectories())
                {
                    DeleteDirectory(_Info.FullName);
                }
                foreach (FileInfo _FileInfo in _DirectoryInfo.GetFiles())
                {
                    DeleteFile(_FileInfo.FullName);
                }
                Directory.Delete(DirectoryPath);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Gets a file count for a given directory
        /// </summary>
        /// <param name="DirectoryPath">Directory to count files for</param>
        public static int GetDirectoryFileCount(string DirectoryPath)
        {
            DirectoryInfo _DirectoryInfo = new DirectoryInfo(DirectoryPath);
            int _FilesCount = 0;
            try
            {
                // Counts files in the folder and all its subfolders; a missing folder counts as 0.
                if (!Directory.Exists(DirectoryPath)) { return 0; }
                foreach (DirectoryInfo _Info in _DirectoryInfo.GetDirectories())
                {
                    _FilesCount += GetDirectoryFileCount(_Info.FullName);
                }
                _FilesCount += _DirectoryInfo.GetFiles().Length;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return _FilesCount;
        }

        /// <summary>
        /// Gets a directory corrosponding file count for the given extensions (where applicable)
        /// </summary>
        /// <param name="DirectoryPath">Directory to count files for</param>
        /// <param name="Extension">File extension filter: Comma Seperated Extension List</param>
        public static int GetWildCardDirectoryFileCount(string DirectoryPath, string Extension)
        {
            int _FilesCount = 0;

            try
            {
                HybridDictionary _Dictionary = new HybridDictionary(true);
                string[] _ArrayExtensions = Convert.ToString(Extension).Split(',');
                for (int i = 0; i <= _ArrayExtensions.Length - 1; i++)
                {
                    string oExtension = "." + _ArrayExtensions[i].Trim();
                    _Dictionary.Add(oExtension, oExtension);
                }

                DirectoryInfo _DirectoryInfo = new DirectoryInfo(DirectoryPath);
                // Counts matching files in the top folder only, with no exclude mode.
                foreach (FileInfo _FileInfo in _DirectoryInfo.GetFiles())
                {
                    if (_Dictionary.Contains(_FileInfo.Extension))
                    {
                        _FilesCount += 1;
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return _FilesCount;
        }

        /// <summary>
        /// Gets a file count for given Source and Destination directories
        /// </summary>
        /// <param name="SourcePath">Source directory to count files for</param>
        /// <param name="DestinationPath">Destination directory to compare with</param>
        /// <param name="Extension">File extension filter: Comma Seperated Extension List</param>
        public static bool GetWildCardDirectoryFileCount(string SourcePath, string DestinationPath, string Extension, ref int SourceCount, ref int DestCount)
        {
            HybridDictionary _Dictionary = new HybridDictionary(true);
            SourceCount = 0;
            DestCount = 0;
            try
            {
                string[] _ArrayExtensions = Convert.ToString(Extension).Split(',');
                for (int i = 0; i <= _ArrayExtensions.Length - 1; i++)
                {
                    string oExtension = "." + _ArrayExtensions[i].Trim();
                    _Dictionary.Add(oExtension, oExtension);
                }

                // A missing source or destination folder makes GetFiles throw
                // DirectoryNotFoundException.
                DirectoryInfo _SourceDirectory = new DirectoryInfo(SourcePath);
                DirectoryInfo _DestinationDirectory = new DirectoryInfo(DestinationPath);
                // SourceCount counts matching source files. DestCount counts those with a
                // same-named destination file, compared case-sensitively. Extra destination files
                // do not matter. Example: filter "txt", source a.txt, b.txt, c.log, destination
                // a.txt gives counts 2 and 1, so the result is false.
                foreach (FileInfo _SourceFile in _SourceDirectory.GetFiles())
                {
                    if (_Dictionary.Contains(_SourceFile.Extension))
                    {
                        SourceCount = SourceCount + 1;
                        foreach (FileInfo _DestinationFile in _DestinationDirectory.GetFiles())
                        {
                            if (_SourceFile.Name == _DestinationFile.Name)
                            {
                                DestCount = DestCount + 1;
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return (SourceCount == DestCount);
        }

        /// <summary>
        /// Ensures a given directory exists.  If it does not exist create it.
        /// </summary>
        /// <param name="DirectoryPath">Directory to ensure EXISTS</param>
        public static void EnsureDirectory(string DirectoryPath)
        {
            // CreateDirectory also creates any missing parent folders.
            if (!Directory.Exists(DirectoryPath)) { Directory.CreateDirectory(DirectoryPath); }
        }

        /// <summary>
        /// Gets the root directory from a given file path
        /// </summary>
        /// <param name="Path">The file path you are using</param>
        public static string GetRootDirectory(string Path)
        {
            try
            {
                // For a UNC path the search starts past the two leading backslashes, so the end of
                // the server name is found. "\\srv\share\f.txt" gives "\\srv\", without the share.
                // With no further backslash, Substring throws and the result is empty.
                if (Path.Substring(0, 2) == "\\\\")
                {
                    int _Index = Path.IndexOf('\\', 3);
                    return Path.Substring(0, _Index) + "\\";
                }
                else
                {
                    // A drive path "C:\dir\f.txt" gives "C:\". Relative paths give an empty
                    // string, and so do paths too short for Substring.
                    if ((Path.Substring(1, 2) == ":\\"))
                    {
                        return Path.Substring(0, 2) + "\\";
                    }
                }
            }
            catch
            {
                // Any exception, null Path included, ends in the empty result.
                ;
            }
            return string.Empty;
        }

        public static bool FileExists(string FileName)
        {
            return File.Exists(FileName);
        }
    }
}
