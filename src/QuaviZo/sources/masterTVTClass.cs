/*
 * Holds one shared instance state for a desktop or ASP.NET host: local folders, the loaded data
 * model in tvt, the database accessor tvtEVW, the message table and the field dictionaries. Its
 * methods fall into groups: file, folder and zip helpers; string compression and XML
 * serialization; loading options and lists through tvtEVW; building and diffing IDRens field
 * records; and room usage statistics. The order of calls matters. tvtEVW and myCompanyID must be
 * set before loadDatas or loadDatas2. loadDatas fills tvt, TVToolsDir and VideosDir, which the
 * search, picture and message helpers then read. Most helpers catch their own exceptions and
 * report them through AjouteDebug instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.IO.Compression;
using System.Windows.Forms;
using System.Web.UI;
using Microsoft.Win32;
using ICSharpCode.SharpZipLib.Zip;
using System.Data;
using System.Security.Principal;
using System.Drawing;
using System.IO.MemoryMappedFiles;
using System.Diagnostics.PerformanceData;

namespace QuaviZo.sources
{
    /// <summary>
    /// Instance members only, so each host creates one object and passes it around. The path fields
    /// start empty until the constructor or loadDatas fills them.
    /// </summary>
    public class masterTVTClass
    {
        /// <summary>
        /// Set by the constructor to the path it is given. It is the fallback TVToolsDir in the
        /// default server mode and the root of the DoSimpleSearch job files.
        /// </summary>
        public string TVToolsLocalDirectory = "";
        /// <summary>
        /// Set to the same path as TVToolsLocalDirectory by the constructor; nothing in this class
        /// reads it afterwards.
        /// </summary>
        public string TVToolsLocalUserDirectory = "";
        /// <summary>
        /// Root of the log file: every log helper builds TVToolsLocalTempDirectory plus
        /// \prive\temp\logTVT.txt from it.
        /// </summary>
        public string TVToolsLocalTempDirectory = "";
        /// <summary>
        /// Data root chosen by loadDatas or loadDatas2 according to the server mode. DoSimpleSearch
        /// searches its IDs subfolder.
        /// </summary>
        public string TVToolsDir = "";
        /// <summary>
        /// Media root chosen together with TVToolsDir; in the default mode it is the chosen data
        /// root plus \videos.
        /// </summary>
        public string VideosDir = "";
        /// <summary>
        /// When true, MetRensListeDansChamps logs how many milliseconds it took.
        /// </summary>
        public bool traceDuration= false;
        public string webServiceTVToolsDir = "";
        public string webServiceVideosDir = "";

        /// <summary>
        /// Company whose options and levels loadDatas asks tvtEVW for; it is copied into
        /// selectedCompaniesLevel during loading.
        /// </summary>
        public int myCompanyID = 0;
        /// <summary>
        /// Company level used for all list queries. loadDatas overwrites it with myCompanyID unless
        /// special is 1, and regardeSiHeadMediaItemsCree stamps it on the root items it creates.
        /// </summary>
        public int selectedCompaniesLevel = 0;
        public int IDMachine;
        /// <summary>
        /// The loaded data model. loadDatas replaces it with a fresh object each time; the
        /// loadASP_* helpers and completeID read it and need it already set.
        /// </summary>
        public tvtClass tvt;
        /// <summary>
        /// Database accessor used for every load. It must be assigned before loadDatas, loadDatas2
        /// or loadASP_Lists, which use it without a null check; only loadASP_Users guards against
        /// null.
        /// </summary>
        public TVToolsLocalDatabase tvtEVW = null;
        /// <summary>
        /// Per-user options object.
        /// </summary>
        public TVTUserOptions userOptions;

        /// <summary>
        /// Message table read by getMessage; chargeMessage replaces it with the deserialized file.
        /// </summary>
        public messageFile msgf = new messageFile();

        /// <summary>
        /// Field definitions keyed by field number. nouvelID and completeID create one IDRensItem
        /// per key and look each item's definition up here.
        /// </summary>
        public Dictionary<int, Champs> ChampsDic;
        /// <summary>
        /// List definitions keyed by list number; MetRensListeDansChamps attaches them to fields
        /// whose type encodes a list number.
        /// </summary>
        public Dictionary<int, RensListeDef> RensListeDic;

        /// <summary>
        /// Holds one of the DB* constants below.
        /// </summary>
        public int typeDB;
        public const int DBCE = 1;                      // SQL Server Compact
        public const int DBSQL = 2;                     // SQL Server
        public const int DATABASE_IS_SQL_CE = DBCE;
        public const int DATABASE_IS_SQL_SERVEUR = DBSQL;

        /// <summary>
        /// Database file extension and SQL fragments kept for the data layer.
        /// </summary>
        public string extDB = "mdb";
		public string sqlOptions = "";
        public string sqlPrefix = "";

        public int modeServer;				// 0 windows 1 P5 windows 2 P4
        /// <summary>
        /// Checked before each zip entry by UnZip and UnZipOnly, so another thread can set it to 1
        /// to stop extraction between entries.
        /// </summary>
        public int cancelOp;              // pour unzip 1 annule 0 tjs actif

        /// <summary>
        /// Overwritten by loadDatas from bit 64 of option bufVX[3]; AjouteDebug itself never reads
        /// it.
        /// </summary>
        public int debugM = 1;          // pour la trace 1 =active le 0 = desactive

        /// <summary>
        /// Data root used when the server mode is 3; TVToolsDir becomes this path and VideosDir
        /// this path plus \videos.
        /// </summary>
        public string dataDirectory = "";

        /// <summary>
        /// Points all three local directory fields at path1. When verifie is true it also trims the
        /// log and creates the prive\temp folder chain. Any exception is swallowed, so the object
        /// is always constructed even if the folders could not be made.
        /// </summary>
        public masterTVTClass(string path1, int modeTemp, bool verifie)
        {
            try
            {
                TVToolsLocalDirectory = path1;
                TVToolsLocalUserDirectory = path1;
                TVToolsLocalTempDirectory = path1;
                if (verifie)
                {
                    // The log size check runs before the folders are created; on a first start the
                    // log is missing, and that exception is caught inside verifieDebug.
                    verifieDebug();
                    // toto.xml is only a final path segment: creeTousDirectory creates every
                    // folder before the last backslash, so this yields path1\prive and
                    // path1\prive\temp without creating any file.
                    creeTousDirectory(TVToolsLocalTempDirectory + "\\prive\\temp\\toto.xml");
                }
            }
            catch
            {
            };
        }

        /// <summary>
        /// fl == 0 deletes the log file; any other value creates an empty log if none exists.
        /// Errors are ignored. AjouteDebug does not look at this setting, so a deleted log is
        /// recreated on its next call.
        /// </summary>
        public void configureDebug(int fl)
        {
            string debugFilename = TVToolsLocalTempDirectory + "\\prive\\temp\\logTVT.txt";
            if (fl == 0)
            {
                try
                {
                    if (isFileExist(debugFilename)) System.IO.File.Delete(debugFilename);
                }
                catch { };
            }
            else
            {
                try
                {
                    if (isFileExist(debugFilename) == false)
                    {
                        // CreateText creates or truncates the file; it is closed immediately
                        // because only its existence is wanted here.
                        StreamWriter sw = System.IO.File.CreateText(debugFilename);
                        sw.Close();
                        sw.Dispose();
                    };
                }
                catch { };
            };
        }

        /// <summary>
        /// Deletes the log once it is larger than 2 * 1024 * 1024 = 2097152 bytes, so the log
        /// restarts empty instead of growing without bound. A missing file makes FileInfo.Length
        /// throw, which the empty catch absorbs.
        /// </summary>
        public void verifieDebug()
        {
            try
            {
                string debugFilename = TVToolsLocalTempDirectory + "\\prive\\temp\\logTVT.txt";

                long size = 0;
                FileInfo fInfo = new FileInfo(debugFilename);
                size = fInfo.Length;
                if (size > 2 * 1024 * 1024)
                {
                    System.IO.File.Delete(debugFilename);
                }
            }
            catch
            {
            };
        }

        /// <summary>
        /// Appends one line made of the local date and time, a colon and the message, creating the
        /// file when missing. The writer is opened and closed on each call, so each line is on disk
        /// before the method returns. Any failure, such as a missing prive\temp folder, is dropped
        /// without a trace.
        /// </summary>
        public void AjouteDebug(String mes)
        {
            try
            {
                StreamWriter sw;

                string debugFilename = TVToolsLocalTempDirectory + "\\prive\\temp\\logTVT.txt";

                if (System.IO.File.Exists(debugFilename))
                {
                    sw = System.IO.File.AppendText(debugFilename);
                }
                else
                {
                    sw = System.IO.File.CreateText(debugFilename);
                }

                sw.WriteLine(DateTime.Now.ToString() + ":" + mes + "");
                sw.Flush();
                sw.Close();
                sw.Dispose();
            }
            catch (Exception e)
            {
                // The exception text is read into a local and not used further; the catch keeps
                // logging failures from reaching callers.
                string sr1 = e.Message;
                sr1 = sr1 ?? "";
            };
        }

        /// <summary>
        /// Returns true without touching the disk for any name starting with "http", so URLs count
        /// as present. Otherwise it checks the local file, and any exception from a malformed path
        /// gives false.
        /// </summary>
        public bool isFileExist(string filename)
        {
            try
            {
                if (filename.StartsWith("http"))
                {
                    return true;
                }
                FileInfo fi = new FileInfo(filename);
                if (fi.Exists == false) return false;
                return true;
            }
            catch
            {
                return false;
            };
        }

        /// <summary>
        /// Creates dir only when missing; a failure is logged with a fixed message that does not
        /// include the path.
        /// </summary>
        public void TVTCreateDirectory(string dir)
        {
            try
            {
                if (Directory.Exists(dir) == false)
                {
                    Directory.CreateDirectory(dir);
                };
            }
            catch
            {
                AjouteDebug("TVTCreateDirectory error");
            };
        }

        /// <summary>
        /// Copies every file of sourceDirName into destDirName, overwriting files with the same
        /// name. With copySubDirs it recurses into each subfolder, building the same tree under
        /// destDirName. Exceptions are not caught here, so they reach the caller.
        /// </summary>
        public void DirectoryCopy(string sourceDirName, string destDirName, bool copySubDirs)
        {
            // Get the subdirectories for the specified directory.
            DirectoryInfo dir = new DirectoryInfo(sourceDirName);
            DirectoryInfo[] dirs = dir.GetDirectories();

            if (!dir.Exists)
            {
                // A missing source is only logged; execution then continues to the file listing.
                AjouteDebug("Source directory does not exist or could not be found: " + sourceDirName);
            }

            // If the destination directory doesn't exist, create it.
            if (!Directory.Exists(destDirName))
            {
                Directory.CreateDirectory(destDirName);
            }

            // Get the files in the directory and copy them to the new location.
            FileInfo[] files = dir.GetFiles();
            foreach (FileInfo file in files)
            {
                string temppath = Path.Combine(destDirName, file.Name);
                // The true argument overwrites an existing file of the same name.
                file.CopyTo(temppath, true);
            }

            // If copying subdirectories, copy them and their contents to new location.
            if (copySubDirs)
            {
                foreach (DirectoryInfo subdir in dirs)
                {
                    string temppath = Path.Combine(destDirName, subdir.Name);
                    // The recursion passes copySubDirs on, so the whole tree below the source is
                    // copied, not just one level.
                    DirectoryCopy(subdir.FullName, temppath, copySubDirs);
                }
            }
        }

        /// <summary>
        /// Recreates only the folder tree of sourceDirName under destDirName, copying no files. A
        /// missing source is logged and ends the call.
        /// </summary>
        public void DirectoryCopyFoldersOnly(string sourceDirName, string destDirName, bool copySubDirs)
        {
            // Get the subdirectories for the specified directory.
            DirectoryInfo dir = new DirectoryInfo(sourceDirName);
            DirectoryInfo[] dirs = dir.GetDirectories();

            if (!dir.Exists)
            {
                AjouteDebug("DirectoryCopyFoldersOnly: Source directory does not exist: " + sourceDirName);
                return;
            }

            // If the destination directory doesn't exist, create it.
            if (!Directory.Exists(destDirName))
            {
                Directory.CreateDirectory(destDirName);
            }

            // If copying subdirectories, copy them and their contents to new location.
            if (copySubDirs)
            {
                foreach (DirectoryInfo subdir in dirs)
                {
                    string temppath = Path.Combine(destDirName, subdir.Name);
                    DirectoryCopyFoldersOnly(subdir.FullName, temppath, copySubDirs);
                }
            }


        }

        /// <summary>
        /// Creates every folder on the path before its last backslash; the last segment is treated
        /// as a file name and never created. Example "C:\a\b\f.xml": the first split gives "C:" and
        /// "a\b\f.xml", the block below creates "C:\a", the loop creates "C:\a\b", then no
        /// backslash is left and "f.xml" is ignored. Pass a dummy file name to create a whole
        /// folder chain.
        /// </summary>
        public void creeTousDirectory(string filename)
        {
            try
            {
                String dirname = filename;
                int n;
                // For a UNC path such as \\server\share\dir\f, the search starts after the two
                // leading backslashes so that the first piece is \\server rather than an empty
                // string.
                if( dirname.StartsWith("\\\\", StringComparison.OrdinalIgnoreCase))
                {
                    n = dirname.IndexOf('\\', 2);
                }
                else
                {
                    n = dirname.IndexOf('\\');
                }
                String dirname1 = dirname.Substring(0, n);
                dirname = dirname.Substring(n + 1);
                // This block joins the first two pieces, so a bare drive such as "C:" or server
                // such as "\\server" is never passed to TVTCreateDirectory on its own.
                if (n != -1)
                {
                    n = dirname.IndexOf('\\');
                    dirname1 = dirname1 + "\\" + dirname.Substring(0, n);
                    dirname = dirname.Substring(n + 1);
                    TVTCreateDirectory(dirname1);
                    n = dirname.IndexOf('\\');
                };
                // Each pass adds one more segment to dirname1 and creates it, stopping when the
                // remainder holds no backslash, that is, when only the file name is left.
                while (n != -1)
                {
                    dirname1 = dirname1 + "\\" + dirname.Substring(0, n);
                    dirname = dirname.Substring(n + 1);
                    TVTCreateDirectory(dirname1);
                    n = dirname.IndexOf('\\');
                };
            }
            catch(Exception e)
            {
                // A path without a backslash, for example, makes the Substring call throw; the
                // error is logged with the filename and nothing is created.
                AjouteDebug("error in creeTousDirectory1: filename=" + filename + " error=" + e.Message);
            };
        }

        /// <summary>
        /// Recursive copy with overwrite. Unlike DirectoryCopy it always descends into subfolders
        /// and uses CreateSubdirectory for each target. The first failure stops the rest of the
        /// copy and is logged once with no path.
        /// </summary>
        public void CopyAll(DirectoryInfo source, DirectoryInfo target)
        {
             try
            {
                if (!Directory.Exists(target.FullName))
                {
                    Directory.CreateDirectory(target.FullName);
                }

                // Copy each file into the new directory.
                foreach (FileInfo fi in source.GetFiles())
                {
                    fi.CopyTo(Path.Combine(target.ToString(), fi.Name), true);
                }

                // Copy each subdirectory using recursion.
                foreach (DirectoryInfo diSourceSubDir in source.GetDirectories())
                {
                    DirectoryInfo nextTargetSubDir =
                        target.CreateSubdirectory(diSourceSubDir.Name);
                    CopyAll(diSourceSubDir, nextTargetSubDir);
                }
            }
            catch
            {
                AjouteDebug("CopyAll error");
            };
        }

        /// <summary>
        /// Extracts every entry of SrcFile under DstFile and returns "" on success or the exception
        /// message. A leading "tvtools" folder is removed from entry names, slashes become
        /// backslashes, and entries resolving outside DstFile are skipped and logged. Each
        /// extracted file gets the entry's timestamp. Setting cancelOp to 1 stops before the next
        /// entry, still returning "".
        /// </summary>
        public String UnZip(string SrcFile, string DstFile, int BufferSize)
        {
            String res = "";

            try
            {
                FileStream fsInStream = new FileStream(SrcFile, System.IO.FileMode.Open, System.IO.FileAccess.Read);
                ZipInputStream zipInStream = new ZipInputStream(fsInStream);
                byte[] dataBuf = new byte[BufferSize];

                ZipEntry entry;
                while ((entry = zipInStream.GetNextEntry()) != null)
                {
                    if (cancelOp == 1) break;
                    String outPutFile;
                    if (entry.Name.StartsWith("tvtools", StringComparison.OrdinalIgnoreCase))
                    {
                        // Substring(8) removes the seven letters of "tvtools" and the separator
                        // after them: "tvtools/videos/a.mp4" becomes DstFile + "\videos/a.mp4".
                        outPutFile = DstFile + "\\" + entry.Name.Substring(8);
                    }
                    else
                    {
                        outPutFile = DstFile + "\\" + entry.Name;
                    }
                    // Only the part after DstFile is converted, so slashes in the entry name
                    // become backslashes while DstFile itself is kept exactly as given.
                    outPutFile = DstFile + outPutFile.Substring(DstFile.Length).Replace('/', '\\');
                    // Uses estDansRepertoire, which resolves ".." segments, so a name such as
                    // "../x" that would land outside DstFile is not written.
                    if (!estDansRepertoire(DstFile, outPutFile))
                    {
                        AjouteDebug("UnZip skipped entry: " + entry.Name);
                        continue;
                    }
                    // Run for directory entries too: their names end with a separator, so the
                    // final segment is empty and the whole folder chain is created before the
                    // continue below.
                    creeTousDirectory(outPutFile);
                    if (entry.IsDirectory) continue;
                    FileStream fsOutPutStream = new FileStream(outPutFile, System.IO.FileMode.Create, System.IO.FileAccess.Write); ;
                    int size;
                    do
                    {
                        // Read returns 0 at the end of the current entry; that last zero-length
                        // write is harmless and ends the loop.
                        size = zipInStream.Read(dataBuf, 0, dataBuf.Length);
                        fsOutPutStream.Write(dataBuf, 0, size);
                    } while (size > 0);

                    fsOutPutStream.Close();
                    FileInfo fi = new FileInfo(outPutFile);
                    // The entry's timestamp is copied onto the file, so extracted files keep their
                    // archived modification times instead of the extraction time.
                    fi.LastWriteTime = entry.DateTime;
                }
                zipInStream.Close();
                fsInStream.Close();
            }
            catch (Exception e)
            {
                res = e.Message.ToString();
            };
            return res;


        }

        /// <summary>
        /// Extracts only the entry whose name, after its leading "tvtools" folder, matches
        /// fileToUnzip ignoring case (for example "videos\a.mp4" for "tvtools/videos/a.mp4").
        /// Returns true when at least one such entry was written. Entries without the prefix are
        /// ignored. There is no catch, so I/O errors reach the caller.
        /// </summary>
        public Boolean UnZipOnly(string SrcFile, string DstFile, int BufferSize, string fileToUnzip)
        {
            Boolean res = false;

            FileStream fsInStream = new FileStream(SrcFile, System.IO.FileMode.Open, System.IO.FileAccess.Read);
            ZipInputStream zipInStream = new ZipInputStream(fsInStream);
            byte[] dataBuf = new byte[BufferSize];

            ZipEntry entry;
            while ((entry = zipInStream.GetNextEntry()) != null)
            {
                if (cancelOp == 1) break;
                if (entry.Name.StartsWith("tvtools", StringComparison.OrdinalIgnoreCase))
                {
                    String outPutFile = entry.Name.Substring(8);
                    outPutFile = outPutFile.Replace('/', '\\');
                    // The comparison is done after converting slashes, so fileToUnzip must use
                    // backslashes.
                    if (string.Compare(outPutFile, fileToUnzip, StringComparison.OrdinalIgnoreCase) == 0
                        && estDansRepertoire(DstFile, DstFile + "\\" + outPutFile))
                    {
                        String outPutFile1 = DstFile + "\\" + outPutFile;
                        creeTousDirectory(outPutFile1);
                        FileStream fsOutPutStream = new FileStream(outPutFile1, System.IO.FileMode.Create, System.IO.FileAccess.Write); ;
                        int size;
                        do
                        {
                            size = zipInStream.Read(dataBuf, 0, dataBuf.Length);
                            fsOutPutStream.Write(dataBuf, 0, size);
                        } while (size > 0);

                        fsOutPutStream.Close();
                        FileInfo fi = new FileInfo(outPutFile1);
                        fi.LastWriteTime = entry.DateTime;
                        res = true;
                    };
                };
            }
            zipInStream.Close();
            fsInStream.Close();
            return res;


        }

        /// <summary>
        /// True when path, fully resolved, lies inside baseDir. A trailing backslash is forced onto
        /// the base so that "C:\out" does not match "C:\outside\x"; the comparison ignores case, as
        /// Windows paths do.
        /// </summary>
        private bool estDansRepertoire(string baseDir, string path)
        {
            string baseFull = Path.GetFullPath(baseDir + "\\");
            if (!baseFull.EndsWith("\\")) baseFull += "\\";
            string full = Path.GetFullPath(path);
            return full.StartsWith(baseFull, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Writes a zip of the files directly in sPath, skipping thumbs.db and leaving subfolders
        /// out. Entries are stored by bare file name with the file's last write time. Each file is
        /// read whole into memory before it is written, so file size is bounded by memory and by
        /// Int32 through Convert.ToInt32. Exceptions are not caught.
        /// </summary>
        public void CompressZipDir(String zipName, String sPath)
        {
            ZipOutputStream sZipOutput = new ZipOutputStream(File.Create(zipName));

            String[] files = Directory.GetFiles(sPath);
            foreach (String filename in files)
            {
                String currentfile = Path.GetFileName(filename);
                if (currentfile.Equals("thumbs.db", StringComparison.InvariantCultureIgnoreCase)) continue;
                FileInfo fi = new FileInfo(filename);
                ZipEntry entry = new ZipEntry(fi.Name);

                FileStream fs = File.OpenRead(filename);
                byte[] buffer = new byte[Convert.ToInt32(fs.Length)];
                fs.Read(buffer, 0, (int) fs.Length);

			    entry.DateTime = fi.LastWriteTime;
			    // The entry size is set before PutNextEntry so that the header written by the zip
			    // library already carries the length.
			    entry.Size = fs.Length;

                fs.Close();
                sZipOutput.PutNextEntry(entry);   
                sZipOutput.Write(buffer, 0, buffer.Length);
            }
                                
            sZipOutput.Finish();
            sZipOutput.Close();
        }

        /// <summary>
        /// Packs a string as Base64 of a 4-byte header plus GZip data, with the header holding the
        /// UTF-8 byte count in BitConverter's machine byte order. Example "abc": 3 UTF-8 bytes, so
        /// on a little-endian machine the header is 03 00 00 00 followed by the gzip bytes.
        /// DecompressString reverses this format.
        /// </summary>
        public string CompressString(string text)
        {
            byte[] buffer = System.Text.Encoding.UTF8.GetBytes(text);
            var memoryStream = new MemoryStream();
            // The true argument leaves memoryStream open after the GZipStream is disposed;
            // disposing is what flushes the gzip trailer, so the data must be read only after this
            // block.
            using (var gZipStream = new GZipStream(memoryStream, System.IO.Compression.CompressionMode.Compress, true))
            {
                gZipStream.Write(buffer, 0, buffer.Length);
            }

            memoryStream.Position = 0;

            var compressedData = new byte[memoryStream.Length];
            memoryStream.Read(compressedData, 0, compressedData.Length);

            var gZipBuffer = new byte[compressedData.Length + 4];
            Buffer.BlockCopy(compressedData, 0, gZipBuffer, 4, compressedData.Length);
            Buffer.BlockCopy(BitConverter.GetBytes(buffer.Length), 0, gZipBuffer, 0, 4);
            return Convert.ToBase64String(gZipBuffer);
        }

        /// <summary>
        /// Reads the 4-byte length written by CompressString, decompresses the rest into a buffer
        /// of exactly that size and decodes it as UTF-8. A string not made by CompressString will
        /// fail Base64 or header decoding and throw to the caller.
        /// </summary>
        public string DecompressString(string compressedText)
        {
            byte[] gZipBuffer = Convert.FromBase64String(compressedText);
            using (var memoryStream = new MemoryStream())
            {
                int dataLength = BitConverter.ToInt32(gZipBuffer, 0);
                memoryStream.Write(gZipBuffer, 4, gZipBuffer.Length - 4);

                var buffer = new byte[dataLength];

                memoryStream.Position = 0;
                using (var gZipStream = new GZipStream(memoryStream, System.IO.Compression.CompressionMode.Decompress))
                {
                    int offset = 0;
                    int lu;
                    // GZipStream may return fewer bytes than asked, so the loop keeps reading
                    // until the buffer is full or the stream returns 0.
                    while (offset < buffer.Length && (lu = gZipStream.Read(buffer, offset, buffer.Length - offset)) > 0)
                    {
                        offset += lu;
                    }
                }

                return System.Text.Encoding.UTF8.GetString(buffer);
            };
        }

        /// <summary>
        /// Returns a 4-byte Int32 length of the UTF-8 bytes written by BinaryWriter, followed by
        /// BZip2 data, all in one MemoryStream. unzipString reads this format back.
        /// </summary>
        public byte[] zipString(String sBuffer)
        {

            MemoryStream ms = new MemoryStream();
            Byte[] baBuffer = System.Text.Encoding.UTF8.GetBytes(sBuffer);
            int iLength = baBuffer.Length;
            BinaryWriter bw = new BinaryWriter(ms, System.Text.Encoding.UTF8);
            bw.Write(iLength);
            ICSharpCode.SharpZipLib.BZip2.BZip2OutputStream zipOutput = new ICSharpCode.SharpZipLib.BZip2.BZip2OutputStream(ms);
            zipOutput.Write(baBuffer, 0, iLength);
            zipOutput.Flush();
            // Closing the BZip2 stream finishes the compressed block; ToArray on a MemoryStream
            // still returns its bytes after the stream is closed.
            zipOutput.Close();
            baBuffer = ms.ToArray();
            return baBuffer;
        }

        /// <summary>
        /// Same layout as zipString but with a GZip body; pair it with unzipString2, not
        /// unzipString.
        /// </summary>
        public byte[] zipString2(String sBuffer)
        {

            MemoryStream ms = new MemoryStream();
            Byte[] baBuffer = System.Text.Encoding.UTF8.GetBytes(sBuffer);
            int iLength = baBuffer.Length;
            BinaryWriter bw = new BinaryWriter(ms, System.Text.Encoding.UTF8);
            bw.Write(iLength);
            ICSharpCode.SharpZipLib.GZip.GZipOutputStream zipOutput = new ICSharpCode.SharpZipLib.GZip.GZipOutputStream(ms);
            zipOutput.Write(baBuffer, 0, iLength);
            zipOutput.Flush();
            zipOutput.Close();
            baBuffer = ms.ToArray();
            return baBuffer;
        }

        /// <summary>
        /// Reads the Int32 length written by zipString, then decompresses BZip2 data into a buffer
        /// of that size and decodes it as UTF-8. The BinaryReader has already moved past the 4
        /// header bytes, so the BZip2 stream starts at the right position.
        /// </summary>
        public string unzipString(byte[] compbytes)
        {
            MemoryStream ms = new MemoryStream(compbytes);
            BinaryReader br = new BinaryReader(ms, System.Text.Encoding.UTF8);
            int bufLength = br.ReadInt32();
            ICSharpCode.SharpZipLib.BZip2.BZip2InputStream bzipinput = new ICSharpCode.SharpZipLib.BZip2.BZip2InputStream(ms);
            byte[] outbyte = new byte[bufLength];
            bzipinput.Read(outbyte, 0, outbyte.Length);
            bzipinput.Close();
            ms.Close();
            string retData = System.Text.Encoding.UTF8.GetString(outbyte,
                        0, outbyte.Length);
            return retData;
        }


        /// <summary>
        /// GZip counterpart of unzipString, for data made by zipString2.
        /// </summary>
        public string unzipString2(byte[] compbytes)
        {
            MemoryStream ms = new MemoryStream(compbytes);
            BinaryReader br = new BinaryReader(ms, System.Text.Encoding.UTF8);
            int bufLength = br.ReadInt32();
            ICSharpCode.SharpZipLib.GZip.GZipInputStream bzipinput = new ICSharpCode.SharpZipLib.GZip.GZipInputStream(ms);
            byte[] outbyte = new byte[bufLength];
            bzipinput.Read(outbyte, 0, outbyte.Length);
            bzipinput.Close();
            ms.Close();
            string retData = System.Text.Encoding.UTF8.GetString(outbyte,
                        0, outbyte.Length);
            return retData;
        }

        /// <summary>
        /// Decodes the whole array as UTF-8.
        /// </summary>
        public String UTF8ByteArrayToString(byte[] characters)
        {
            UTF8Encoding encoding = new UTF8Encoding();
            String strConstructed = encoding.GetString(characters, 0, characters.Length);
            return strConstructed;
        }

        public byte[] StringToUTF8ByteArray(string pXmlString)
        {
            UTF8Encoding encoding = new UTF8Encoding();
            Byte[] byteArray = encoding.GetBytes(pXmlString);
            return byteArray;
        }

        /// <summary>
        /// Reads filename as text and deserializes it as the runtime type of pObject. pObject is
        /// both the type template and the fallback: on any error it is returned unchanged, so it
        /// must not be null.
        /// </summary>
        public object DeserializeObject(string filename, object pObject)
        {
            try
            {
                StreamReader sr = new StreamReader(filename);
                string lue = sr.ReadToEnd();
                sr.Close();
                sr.Dispose();

                XmlSerializer xs = new XmlSerializer(pObject.GetType());
                MemoryStream memoryStream = new MemoryStream(StringToUTF8ByteArray(lue));
                return xs.Deserialize(memoryStream);
            }
            catch (Exception e)
            {
                AjouteDebug("Error in DeserializeObject "+e.Message.ToString());
                return pObject;
            };
        }

        /// <summary>
        /// Writes pObject as indented UTF-8 XML to filename. Serialization and writing are caught
        /// separately and report only to the console, so a failed serialization leaves any existing
        /// file untouched.
        /// </summary>
        public void SerializeObject(object pObject, string filename)
        {
            string XmlizedString = "";

            try
            {
                MemoryStream memoryStream = new MemoryStream();
                XmlSerializer xs = new XmlSerializer(pObject.GetType());

                XmlTextWriter xmlTextWriter = new XmlTextWriter(memoryStream, Encoding.UTF8);
                xmlTextWriter.Formatting = Formatting.Indented;
                xs.Serialize(xmlTextWriter, pObject);

                // BaseStream is the same MemoryStream the writer was built on, so its bytes hold
                // the serialized XML.
                memoryStream = (MemoryStream)xmlTextWriter.BaseStream;
                XmlizedString = UTF8ByteArrayToString(memoryStream.ToArray());
            }
            catch (Exception e )
            {
                Console.WriteLine("error:" + e.Message.ToString());
                return;
            };
            try
            {
                StreamWriter fs = System.IO.File.CreateText(filename);
                fs.Write(XmlizedString);
                fs.Close();
                fs.Dispose();
            }
            catch (Exception e)
            {
                Console.WriteLine("error:" + e.Message.ToString());
            };
        }

        /// <summary>
        /// Returns the indented XML of pObject, or "" if serialization fails; the failure goes to
        /// the log.
        /// </summary>
        public string SerializeObject(object pObject)
        {
            string XmlizedString = "";

            try
            {
                MemoryStream memoryStream = new MemoryStream();
                XmlSerializer xs = new XmlSerializer(pObject.GetType());

                XmlTextWriter xmlTextWriter = new XmlTextWriter(memoryStream, Encoding.UTF8);
                xmlTextWriter.Formatting = Formatting.Indented;
                xs.Serialize(xmlTextWriter, pObject);

                memoryStream = (MemoryStream)xmlTextWriter.BaseStream;
                XmlizedString = UTF8ByteArrayToString(memoryStream.ToArray());
            }
            catch (Exception e)
            {
                AjouteDebug("ERROR2:" + e.Message.ToString());
            };

            return XmlizedString;
        }

        /// <summary>
        /// The filename parameter holds the XML text itself, not a path; it is encoded as UTF-8 and
        /// deserialized as pObject's type. On error pObject is returned as the fallback.
        /// </summary>
        public object DeserializeObjectString(string filename, object pObject)
        {
            try
            {
                XmlSerializer xs = new XmlSerializer(pObject.GetType());
                MemoryStream memoryStream = new MemoryStream(StringToUTF8ByteArray(filename));
                return xs.Deserialize(memoryStream);
            }
            catch (Exception e)
            {
                AjouteDebug("ERROR3:" + e.Message.ToString());
                return pObject;
            };
        }

        // return null if error
        public object DeserializeObjectStringOrNull(string filename, object pObject)
        {
            try
            {
                XmlSerializer xs = new XmlSerializer(pObject.GetType());
                MemoryStream memoryStream = new MemoryStream(StringToUTF8ByteArray(filename));
                return xs.Deserialize(memoryStream);
            }
            catch
            {
                return null;
            };
        }

        /// <summary>
        /// Looks up message param in msgf.mil and returns the text after its first comma:
        /// "12,Hello" gives "Hello", and a line without a comma is returned whole. An index out of
        /// range gives "".
        /// </summary>
        public string getMessage(int param)
        {
            if (msgf == null || msgf.mil == null || msgf.mil.Count == 0) return "messages file not loaded";
            if (param >= 0 && param < msgf.mil.Count)
            {
                string texte = msgf.mil[param];
                int index = texte.IndexOf(',');
                string texte1 = texte.Substring(index + 1);
                return texte1;
            };
            return "";
        }

        /// <summary>
        /// msgf is replaced by an empty messageFile first, so a failed or empty read leaves no
        /// stale messages behind. The XML text is then deserialized through DeserializeObjectString
        /// with that empty object as fallback.
        /// </summary>
        public void chargeMessage(string filename)
        {
            try
            {
                msgf = new messageFile();
                StreamReader sr = new StreamReader(filename);
                string lue = sr.ReadToEnd();
                sr.Close();
                sr.Dispose();
                if (lue != null && lue != "")
                {
                    msgf = (messageFile)DeserializeObjectString(lue, msgf);
                }
            }
            catch(Exception e)
            {
                AjouteDebug(" executeConfig catch error: " + e.Message.ToString());
             }
        }


        /// <summary>
        /// Makes sure tvt.list_mil contains one root item (level 0) for the given type, and creates
        /// and appends it through tvtEVW if none is found. Types 0 to 5 get a display name; any
        /// other type gets an empty name.
        /// </summary>
        void regardeSiHeadMediaItemsCree(int type)
        {
            if (tvt.list_mil == null) tvt.list_mil = new List<MediaItems>();

            bool trouve = false;
            if (tvt.list_mil.Count > 0)
            {
                for (int i = 0; i < tvt.list_mil.Count; i++)
                {
                    if (tvt.list_mil[i].level == 0 && tvt.list_mil[i].type == type)
                    {
                        trouve = true;
                        break;
                    }

                };
            }
            if (trouve == false)
            {
                string tt = "";
                switch (type)
                {
                    case 0: tt = "Designs";
                        break;
                    case 1: tt = "Medias";
                        break;
                    case 2: tt = "Groups";
                        break;
                    case 3: tt = "Commands";
                        break;
                    case 4: tt = "Templates";
                        break;
                    case 5: tt = "Databases";
                        break;
                };

                // The new root is tagged with selectedCompaniesLevel, so it must already hold the
                // chosen company level.
                MediaItems mim = tvtEVW.createMediaItems(0, type, 1, selectedCompaniesLevel, tt, "", 0, 0,"");
                tvt.list_mil.Add(mim);
            };
        }


        /// <summary>
        /// Runs the root check for each of the six types 0 to 5, so list_mil always has a root item
        /// for every type afterwards.
        /// </summary>
        void regardeSiHeadMediaItemsCree()
        {
            for (int i = 0; i < 6; i++)
            {
                regardeSiHeadMediaItemsCree(i);
            }
        }

        /// <summary>
        /// Builds a fresh tvt from the database for myCompanyID and sets the directories and debug
        /// flag. special stops early: 1 after options and folders, 2 after the company levels, any
        /// other value loads every list. There is no catch, so a database or parse error reaches
        /// the caller with tvt partly filled.
        /// </summary>
        public void loadDatas(int mode, int special, TVTUser user)
        {
            modeServer = mode;

            tvt = new tvtClass();
            // When no options are stored, a default TVTOptionsEVW is used so the parsing below
            // always has an object to work on.
            tvt.tvto = tvtEVW.chargeOptions(myCompanyID, false);
            if (tvt.tvto == null)
            {
                tvt.tvto = new TVTOptionsEVW();
            };
            // bufMemo2 packs 90 values: argument positions 1 to 30 go to bufVX1 as integers, 31 to
            // 60 to bufSX1 as strings, and 61 to 90 to bufVX2 as integers. Empty arguments leave
            // the existing slot as it is. A non-numeric value makes Int32.Parse throw out of
            // loadDatas.
            if (tvt.tvto.bufMemo2 != null && tvt.tvto.bufMemo2 != "")
            {
                int i;
                for (i = 0; i < 30; i++)
                {
                    string res = basicParametersClass.getArgument(tvt.tvto.bufMemo2, i + 1);
                    if (res != "")
                    {
                        tvt.tvto.bufVX1[i] = Int32.Parse(res);
                    }
                };
                for (i = 0; i < 30; i++)
                {
                    string res = basicParametersClass.getArgument(tvt.tvto.bufMemo2, i + 31);
                    if (res != "")
                    {
                        tvt.tvto.bufSX1[i] = res;
                    };
                };
                for (i = 0; i < 30; i++)
                {
                    string res = basicParametersClass.getArgument(tvt.tvto.bufMemo2, i + 61);
                    if (res != "")
                    {
                        tvt.tvto.bufVX2[i] = Int32.Parse(res);
                    };
                };
            };
            // bufMemo1 packs 30 strings at argument positions 1 to 30, copied into bufSX2.
            if (tvt.tvto.bufMemo1 != null && tvt.tvto.bufMemo1 != "")
            {
                for (int i = 0; i < 30; i++)
                {
                    string res = basicParametersClass.getArgument(tvt.tvto.bufMemo1, i + 1);
                    if (res != "")
                    {
                        tvt.tvto.bufSX2[i] = res;
                    };
                };
            };

            TVToolsDir = "";
            VideosDir = "";

            // Mode 2 reads folder options 8 and 9, mode 1 options 10 and 11, and mode 3 uses
            // dataDirectory. Any other mode uses the option tvtoolsLocalDir, falling back to the
            // constructor path, with \videos appended for VideosDir. A null option in modes 1 and
            // 2 leaves the matching folder as "".
            switch (modeServer)
            {
                case 2:
                    if (tvt.tvto.bufSX[8] != null)
                    {
                        TVToolsDir = tvt.tvto.bufSX[8];
                    };
                    if (tvt.tvto.bufSX[9] != null)
                    {
                        AjouteDebug("TVT.tvt.tvto.bufSX[9] (P4) = " + tvt.tvto.bufSX[9]);
                        VideosDir = tvt.tvto.bufSX[9];
                    };
                    break;
                case 1:
                    if (tvt.tvto.bufSX[10] != null)
                    {
                        TVToolsDir = tvt.tvto.bufSX[10];
                    };
                    if (tvt.tvto.bufSX[11] != null)
                    {
                        AjouteDebug("TVT.tvt.tvto.bufSX[11] (P5) = " + tvt.tvto.bufSX[11]);
                        VideosDir = tvt.tvto.bufSX[11];
                    };
                    break;
                case 3:             // ASP.NET
                    TVToolsDir = dataDirectory;
                    VideosDir = dataDirectory+"\\videos";
                    break;
                default:
                    string s = tvt.tvto.tvtoolsLocalDir;
                    if (s == null || s == "")
                    {
                        TVToolsDir = TVToolsLocalDirectory;
                    }
                    else
                    {
                        TVToolsDir = s;
                    };
                    string ss = "";
                    if (ss == null || ss == "")
                    {
                        // With an empty tvtoolsLocalDir both folders come from
                        // TVToolsLocalDirectory, for example "D:\tv" and "D:\tv\videos".
                        if (s == null || s == "")
                        {
                            VideosDir = TVToolsLocalDirectory + "\\videos";
                            AjouteDebug("VideosDir (P6) = " + VideosDir);
                        }
                        else
                        {
                            VideosDir = s + "\\videos";
                        };
                    }
                    else
                    {
                        VideosDir = ss;
                        AjouteDebug("VideosDir (P8) = " + VideosDir);
                    };
                    break;
            };

            debugM = 0;
            // Bit 64 of option word 3 switches tracing on; configureDebug then creates the log, or
            // deletes it when the bit is clear.
            if ((tvt.tvto.bufVX[3] & 64) == 64)
            {
                debugM = 1;
            };
            configureDebug(debugM);

            if (special == 1) return;
            tvt.list_cll = tvtEVW.getCompaniesLevelsList(myCompanyID);
            // Set after the levels are loaded and used by every later query in this method.
            selectedCompaniesLevel = myCompanyID;


            if (special == 2) return;
            tvt.list_sll = tvtEVW.getScheduleLevelsList(selectedCompaniesLevel, user);
            tvt.list_sgl = tvtEVW.getScheduleGroupsList(selectedCompaniesLevel);
            tvt.list_mil = tvtEVW.getMediaItemsList(selectedCompaniesLevel, user);
            // Runs after the media list is loaded so that missing root items are added to that
            // list, not to a list about to be replaced.
            regardeSiHeadMediaItemsCree();
            tvt.TVTUserL = tvtEVW.getTVTUserList(selectedCompaniesLevel, false);
            tvt.TVTUserGroupL = tvtEVW.getTVTUserGroupList();
            tvt.m_nomsChamps = tvtEVW.chercheChamps();
            // Option word 28 selects which category set chercheCategory returns.
            tvt.m_rensCategory = tvtEVW.chercheCategory(tvt.tvto.bufVX[28]);
            tvt.m_RensListeDef = tvtEVW.chercheListes();

            tvt.list_tvapl = tvtEVW.getTVTDashboardList(selectedCompaniesLevel);
            tvt.list_tvmpl = tvtEVW.getTVTMessageList(selectedCompaniesLevel);
            tvt.list_langues.ldi = tvtEVW.getTVTLangue();
        }


        // for asynchron load
        public tvtClass loadDatas2(int mode, int special, TVTUser user)
        {
                AjouteDebug("loadDatas P1");
                tvtClass tvt1 = new tvtClass();

                tvt1.tvto = tvtEVW.chargeOptions(myCompanyID, false);
                if (tvt1.tvto == null)
                {
                    tvt1.tvto = new TVTOptionsEVW();
                };
                if (tvt1.tvto.bufMemo2 != null && tvt1.tvto.bufMemo2 != "")
                {
                    int i;
                    for (i = 0; i < 30; i++)
                    {
                        string res = basicParametersClass.getArgument(tvt1.tvto.bufMemo2, i + 1);
                        if (res != "")
                        {
                            tvt1.tvto.bufVX1[i] = Int32.Parse(res);
                        }
                    };
                    for (i = 0; i < 30; i++)
                    {
                        string res = basicParametersClass.getArgument(tvt1.tvto.bufMemo2, i + 31);
                        if (res != "")
                        {
                            tvt1.tvto.bufSX1[i] = res;
                        };
                    };
                    for (i = 0; i < 30; i++)
                    {
                        string res = basicParametersClass.getArgument(tvt1.tvto.bufMemo2, i + 61);
                        if (res != "")
                        {
                            tvt1.tvto.bufVX2[i] = Int32.Parse(res);
                        };
                    };
                };
                if (tvt1.tvto.bufMemo1 != null && tvt1.tvto.bufMemo1 != "")
                {
                    for (int i = 0; i < 30; i++)
                    {
                        string res = basicParametersClass.getArgument(tvt1.tvto.bufMemo1, i + 1);
                        if (res != "")
                        {
                            tvt1.tvto.bufSX2[i] = res;
                        };
                    };
                };
            // The folders are computed into locals first so that the shared fields change only
            // when the value differs, and each change is logged.
            string d1 = "";
            string d2 = "";

                // Same per-mode folder rules as loadDatas, keyed on the mode argument instead of
                // modeServer.
                switch (mode)
                {
                    case 2:
                        if (tvt1.tvto.bufSX[8] != null)
                        {
                            d1 = tvt1.tvto.bufSX[8];
                        };
                        if (tvt1.tvto.bufSX[9] != null)
                        {
                            d2 = tvt1.tvto.bufSX[9];
                        };
                        break;
                    case 1:
                        if (tvt1.tvto.bufSX[10] != null)
                        {
                            d1 = tvt1.tvto.bufSX[10];
                        };
                        if (tvt1.tvto.bufSX[11] != null)
                        {
                            d2 = tvt1.tvto.bufSX[11];
                        };
                        break;
                    case 3:             // ASP.NET
                        d1 = dataDirectory;
                        d2 = dataDirectory + "\\videos";
                        break;
                    default:
                        string s = tvt1.tvto.tvtoolsLocalDir;
                        if (s == null || s == "")
                        {
                            d1 = TVToolsLocalDirectory;
                        }
                        else
                        {
                            d1 = s;
                        };
                        if (s == null || s == "")
                        {
                            d2 = TVToolsLocalDirectory + "\\videos";
                        }
                        else
                        {
                            d2 = s + "\\videos";
                        };
                        break;
                };

                if (TVToolsDir != d1)
                {
                    AjouteDebug("loadDatas2 change TVToolsDir from " + TVToolsDir + " to " + d1);
                    TVToolsDir = d1;
                };
                if (VideosDir != d2)
                {
                    AjouteDebug("loadDatas2 change VideosDir from " + VideosDir + " to " + d2);
                    VideosDir = d2;
                };

                debugM = 0;
                if ((tvt1.tvto.bufVX[3] & 64) == 64)
                {
                    debugM = 1;
                };
                configureDebug(debugM);



                if (special == 1) return tvt1;

                tvt1.list_cll = tvtEVW.getCompaniesLevelsList(myCompanyID);
                selectedCompaniesLevel = myCompanyID;

                if (special == 2) return tvt1;

            AjouteDebug("loadDatas P3");
            tvt1.list_sll = tvtEVW.getScheduleLevelsList(selectedCompaniesLevel, user);
                tvt1.list_sgl = tvtEVW.getScheduleGroupsList(selectedCompaniesLevel);

            AjouteDebug("loadDatas P4");
            tvt1.list_mil = tvtEVW.getMediaItemsList(selectedCompaniesLevel, user);


            AjouteDebug("loadDatas P5");
            tvt1.TVTUserL = tvtEVW.getTVTUserList(selectedCompaniesLevel, false);
                tvt1.TVTUserGroupL = tvtEVW.getTVTUserGroupList();
                tvt1.m_nomsChamps = tvtEVW.chercheChamps();
                tvt1.m_rensCategory = tvtEVW.chercheCategory(tvt1.tvto.bufVX[28]);
                tvt1.m_RensListeDef = tvtEVW.chercheListes();

                AjouteDebug("loadDatas P6");
                tvt1.list_tvapl = tvtEVW.getTVTDashboardList(selectedCompaniesLevel);
                tvt1.list_tvmpl = tvtEVW.getTVTMessageList(selectedCompaniesLevel);
                tvt1.list_langues.ldi = tvtEVW.getTVTLangue();
                AjouteDebug("loadDatas P7");


            return tvt1;
        }

        /// <summary>
        /// Mode 0 takes the default folder branch, and special 2 stops after the company levels,
        /// leaving the other lists to loadASP_Users and loadASP_Lists.
        /// </summary>
        public void loadDatasASP()
        {
            loadDatas(0, 2, null);
        }

        /// <summary>
        /// Refreshes users and user groups in the current tvt. Each query is caught on its own so a
        /// failure in one still lets the other load. tvt must already exist, for example after
        /// loadDatasASP.
        /// </summary>
        public void loadASP_Users()
        {
            if (tvtEVW == null)
            {
                AjouteDebug("loadASP_Users tvtEVW is null!");
                return;
            };
            try
            {
                tvt.TVTUserL = tvtEVW.getTVTUserList(selectedCompaniesLevel, false);
            }
            catch (Exception e)
            {
                AjouteDebug("loadASP_Users error: "+e.Message.ToString());
            };
            try
            {
                tvt.TVTUserGroupL = tvtEVW.getTVTUserGroupList();
            }
            catch (Exception e)
            {
                AjouteDebug("loadASP_Users2 error: " + e.Message.ToString());
            };

        }

        /// <summary>
        /// Reloads the schedule, media, dashboard, message and language lists for
        /// selectedCompaniesLevel with no user filter. Unlike loadDatas it does not add missing
        /// root media items. Exceptions are not caught.
        /// </summary>
        public void loadASP_Lists()
        {
            tvt.list_sll = tvtEVW.getScheduleLevelsList(selectedCompaniesLevel,null);
            tvt.list_sgl = tvtEVW.getScheduleGroupsList(selectedCompaniesLevel);
            tvt.list_mil = tvtEVW.getMediaItemsList(selectedCompaniesLevel,null);
            tvt.list_tvapl = tvtEVW.getTVTDashboardList(selectedCompaniesLevel);
            tvt.list_tvmpl = tvtEVW.getTVTMessageList(selectedCompaniesLevel);
            tvt.list_langues.ldi = tvtEVW.getTVTLangue();
        }





        /// <summary>
        /// Appends one ScheduleLevels entry per *.dst file in TVTDir\prive\Distants to l, named
        /// after the file without its extension. Each entry is placed under the compteur of the
        /// first level-0 entry in l, or 0 if there is none, and filled by PlayerPCLoad. A missing
        /// folder is ignored silently.
        /// </summary>
        public void getPlayerPCList(ref List<ScheduleLevels> l, int companyID, string TVTDir)
        {
            try
            {
                int oldCompteur = 0;

                ScheduleLevels sl;
                for (int i = 0; i < l.Count; i++)
                {
                    sl = l[i];
                    if (sl.level == 0)
                    {
                        oldCompteur = sl.compteur;
                        break;
                    }
                }

                int ctt = 1;

                String filename = TVTDir + "\\prive\\Distants";

                try
                {
                    string[] files = Directory.GetFiles(filename);
                    foreach (string filepath in files)
                    {
                        string f = Path.GetFileName(filepath);
                        int ext = f.LastIndexOf('.');
                        string ext1 = f.Substring(ext + 1);
                        // The extension test is case-sensitive, so "x.DST" is skipped.
                        if (ext1 == "dst")
                        {
                            ext1 = f.Substring(0, ext);

                            sl = new ScheduleLevels();
                            sl.type = 0;
                            sl.name = ext1;
                            sl.company_ID = companyID;
                            sl.level = oldCompteur;
                            // Entries get negative counters -1, -2, … in listing order, kept apart
                            // from the positive counters of entries already in the list.
                            sl.compteur = -(ctt++);
                            PlayerPCLoad(ref sl, TVTDir);
                            l.Add(sl);
                        }
                    }
                }
                catch
                {
                };
            }
            catch (Exception e)
            {
                AjouteDebug("getPlayerPCList error: " + e.Message.ToString());
            };

        }


        /// <summary>
        /// Reads the .dst file named after l.name, in the system default encoding, into two
        /// parallel lists: each line is split at its first comma into a command and a value, for
        /// example "port,8080" gives "port" and "8080". Lines without a comma are skipped. The
        /// lists are replaced before reading, so a failure partway leaves them partly filled.
        /// </summary>
        public void PlayerPCLoad(ref ScheduleLevels l, string dir)
        {
            try
            {
                String filename = Path.Combine(dir + "\\prive\\Distants", l.name + ".dst");
                StreamReader sr = new StreamReader(filename, System.Text.Encoding.Default);
                string lue = sr.ReadToEnd();
                sr.Close();
                sr.Dispose();

                l.playerPCParamsCom = new List<string>();
                l.playerPCParamsVal = new List<string>();

                StringReader txwr = new StringReader(lue);
                for (; ; )
                {
                    string lin = txwr.ReadLine();
                    if (lin == null) break;
                    int index = lin.IndexOf(',');
                    if (index != -1)
                    {
                        l.playerPCParamsCom.Add(lin.Substring(0, index));
                        l.playerPCParamsVal.Add(lin.Substring(index + 1));
                    };
                };
                txwr.Close();
                txwr.Dispose();
            }
            catch (Exception e)
            {
                AjouteDebug("PlayerPCLoad error: " + e.Message.ToString());
            };

        }



        /// <summary>
        /// Creates a blank record numIDRens with one item per field number in ChampsDic, each
        /// linked to its Champs definition and type, then sorts the items with ChampsComparer. Sort
        /// errors are ignored and leave the order unchanged. Any other error is logged and gives
        /// null.
        /// </summary>
        public IDRens nouvelID(int numIDRens)
        {
            try
            {
                IDRens idr = new IDRens();
                idr._numIDRens = numIDRens;

                foreach (int key in ChampsDic.Keys)
                {
                    int trouve = 0;
                    if (idr._lid.Count > 0)
                    {
                        for (int i = 0; i < idr._lid.Count; i++)
                        {
                            IDRensItem idi = idr._lid[i];
                            if (idi._numeroChamp == key)
                            {
                                trouve = 1;
                                break;
                            };
                        };
                    };
                    if (trouve == 0)
                    {
                        IDRensItem newidr = new IDRensItem();
                        newidr._numeroChamp = key;
                        newidr._numIDRens = numIDRens;
                        idr._lid.Add(newidr);
                    };
                };
                if (idr._lid.Count > 0)
                {
                    for (int i = 0; i < idr._lid.Count; i++)
                    {
                        IDRensItem idi = idr._lid[i];
                        idi._champs = ChampsDic[idi._numeroChamp];
                        idi._typeChamp = idi._champs._typeChamp;
                    };
                    ChampsComparer ssr = new ChampsComparer();
                    try
                    {
                        idr._lid.Sort(ssr);
                    }
                    catch { };
                };

                return idr;
            }
            catch (Exception e)
            {
                if (e.Message != null) AjouteDebug("sauveOptions error:" + e.Message);
            };
            return null;
        }

        /// <summary>
        /// Attaches list definitions to list-type fields of tvt.m_nomsChamps. A type of 41 to 79
        /// uses list typeChamp - 40, and 101 to 139 uses typeChamp - 100, so 45 maps to list 5 and
        /// 103 to list 3. A list number missing from RensListeDic sets _listeDef to null and logs
        /// the error; every other field is left unchanged.
        /// </summary>
        public void MetRensListeDansChamps()
        {
            // TickCount is masked to a positive value; the subtraction below gives milliseconds as
            // long as the counter does not wrap between the two readings.
            int time1 = Environment.TickCount & Int32.MaxValue;

            for (int i = 0; i < tvt.m_nomsChamps.Count; i++)
            {
                Champs c = tvt.m_nomsChamps[i];
                if (c._typeChamp > 40 && c._typeChamp < 80)
                {
                    try {
                        c._listeDef = RensListeDic[c._typeChamp - 40];
                    }
                    catch (Exception e)
                    {
                        c._listeDef = null;
                        AjouteDebug("MetRensListeDansChamps ERROR:" + e.Message);
                    };
                }
                else if (c._typeChamp > 100 && c._typeChamp < 140)
                {
                    try {
                        c._listeDef = RensListeDic[c._typeChamp - 100];
                    }
                    catch (Exception e)
                    {
                        c._listeDef = null;
                        AjouteDebug("MetRensListeDansChamps1 ERROR:" + e.Message);
                    };
                };
            };
            if (traceDuration)
            {
                int time2 = Environment.TickCount & Int32.MaxValue;
                int duration = time2 - time1;
                AjouteDebug("MetRensListeDansChamps: duration: "+ duration.ToString()+"ms");
            };
        }


        /// <summary>
        /// Visible unless the field has _forbidOpen set and no rights entry carries this user's
        /// Compteur. A null user, or a user with flag bit 1, sees everything. Errors also give
        /// true.
        /// </summary>
        public bool regardeSiChampVisible(TVTUser myTVTUser, Champs mi)
        {
            bool permission = true;
            if (myTVTUser == null) return true;
            if ((myTVTUser.flag & 1) == 1) return true;
            try
            {
                if (mi._forbidOpen)
                {
                    permission = false;
                    if (mi._slRightL != null && mi._slRightL.Count > 0)
                    {
                        for (int j = 0; j < mi._slRightL.Count; j++)
                        {
                            SElementRights se = mi._slRightL[j];
                            if (se._userID == myTVTUser.Compteur)
                            {
                                permission = true;
                                break;
                            }
                        }
                    };
                    if (permission == false) return false;
                }
            }
            catch (Exception e)
            {
                if (e.Message != null) AjouteDebug("regardeSiChampVisible error:" + e.Message.ToString());
            }
            return true;
        }

        /// <summary>
        /// Like regardeSiChampVisible, but the user's rights entry must also have _right equal to
        /// 0. A matching entry with any other _right leaves permission false, so the field is
        /// read-only for that user. A null user or flag bit 1 allows editing.
        /// </summary>
        public bool regardeSiChampModifiable(TVTUser myTVTUser, Champs mi)
        {
            bool permission = true;
            if (myTVTUser == null) return true;
            if ((myTVTUser.flag & 1) == 1) return true;
            try
            {
                if (mi._forbidOpen)
                {
                    permission = false;
                    if (mi._slRightL != null && mi._slRightL.Count > 0)
                    {
                        for (int j = 0; j < mi._slRightL.Count; j++)
                        {
                            SElementRights se = mi._slRightL[j];
                            if (se._userID == myTVTUser.Compteur)
                            {
                                if (se._right != 0)
                                {
                                    break;
                                }

                                permission = true;
                                break;
                            }
                        }
                    };
                    if (permission == false)
                    {
                        return false;
                    }
                }
            }
            catch (Exception e)
            {
                if (e.Message != null) AjouteDebug("regardeSiChampVisible error:" + e.Message.ToString());
            }
            return true;
        }

        /// <summary>
        /// Brings record idr in line with the current field definitions for media item mi, in two
        /// passes. The first adds visible fields that apply to mi's category (typeCategorieID 0 or
        /// equal to mi._typeIDRens) and removes hidden ones. The second drops items whose field is
        /// gone or belongs to another category, refreshes each kept item's definition, fills
        /// computed values, and sorts the list. Errors are logged, leaving idr partly updated.
        /// </summary>
        public void completeID(TVTUser myTVTUser, IDRens idr, MediaItems mi)
        {
            int i = 0;
            try
            {
                #region -addnewfield
                foreach (int key in ChampsDic.Keys)
                {
                    Champs c = ChampsDic[key];
                    if (c.typeCategorieID == 0 || c.typeCategorieID == mi._typeIDRens)         // add new Field
                    {
                        int trouve = 0;
                        if (idr._lid.Count > 0)
                        {
                            for (i = 0; i < idr._lid.Count; i++)
                            {
                                IDRensItem idi = idr._lid[i];
                                if (idi._numeroChamp == key)
                                {
                                    trouve = 1;
                                    break;
                                };
                            };
                        };
                        // Visibility is checked for every field of the category, including ones
                        // already present, so a field the user may not see is removed even if the
                        // record holds it.
                        bool permission = regardeSiChampVisible(myTVTUser, ChampsDic[key]);
                        if (permission)
                        {
                            if (trouve == 0)
                            {
                                IDRensItem newidr = new IDRensItem();
                                newidr._numeroChamp = key;
                                newidr._numIDRens = idr._numIDRens;
                                idr._lid.Add(newidr);
                            };
                        }
                        else
                        {
                            if (trouve == 1)
                            {
                                // i still points at the matching item because the search loop
                                // broke on it; it is only used when trouve is 1.
                                idr._lid.Remove(idr._lid[i]);
                            };
                        };
                    };
                };
                #endregion
                #region -delNonexistentField
                if (idr._lid.Count > 0)
                {
                    // The loop runs backwards so that removing item i does not shift items that
                    // have yet to be visited.
                    for (i = idr._lid.Count - 1; i >= 0; i--)
                    {
                        IDRensItem idi = idr._lid[i];
                        bool trouve = false;
                        foreach (int key in ChampsDic.Keys)
                        {
                            if (idi._numeroChamp == key)
                            {
                                Champs c = ChampsDic[key];
                                if (c.typeCategorieID != 0 && c.typeCategorieID != mi._typeIDRens)
                                {
                                    break;
                                };
                                trouve = true;
                                break;
                            };
                        };
                        if (trouve == false)
                        {
                            idr._lid.Remove(idr._lid[i]);
                        }
                        else
                        {
                            idi._champs = ChampsDic[idi._numeroChamp];
                            idi._typeChamp = idi._champs._typeChamp;
                            int typeChamp = idi._typeChamp;
                            switch (typeChamp)
                            {
                                // A category item still at 0 takes the _catOrder of the category
                                // whose _catNum equals mi._typeIDRens. The loop does not break, so
                                // the last match wins.
                                case 6:		// categorie
                                    if (idi._rensNum == 0)
                                    {
                                        if (tvt.m_rensCategory != null && tvt.m_rensCategory.Count > 0)
                                        {
                                            for (int j = 0; j < tvt.m_rensCategory.Count; j++)
                                            {
                                                if (tvt.m_rensCategory[j]._catNum == mi._typeIDRens)
                                                {
                                                    idi._rensNum = tvt.m_rensCategory[j]._catOrder;
                                                };
                                            };
                                        };
                                    };
                                    break;
                                // Created and modified values come from the media item, formatted
                                // day first as "dd/MM/yyyy HH:mm" under French culture, whatever
                                // the machine culture is.
                                case 11:		// created
                                    DateTime ddd11 = mi.created;
                                    AjouteDebug("chargeID created: " + mi.created.ToString());
                                    System.Globalization.CultureInfo ci1 = new System.Globalization.CultureInfo("fr-FR");
                                    idi._rensString = mi.created.ToString("dd/MM/yyyy HH:mm", ci1);
                                    break;
                                case 12:		// modified
                                    DateTime ddd12 = mi.lastModified;
                                    AjouteDebug("chargeID lastModified: " + mi.lastModified.ToString());
                                    System.Globalization.CultureInfo ci2 = new System.Globalization.CultureInfo("fr-FR");
                                    idi._rensString = mi.lastModified.ToString("dd/MM/yyyy HH:mm", ci2);
                                    break;
                            };
                        };
                    };
                    ChampsComparer ssr = new ChampsComparer();
                    try
                    {
                        idr._lid.Sort(ssr);
                    }
                    catch { };
                };               
                #endregion
            }
            catch (Exception e)
            {
                if (e.Message != null) AjouteDebug("chargeID error:" + e.Message);
            };
        }

        /// <summary>
        /// Compares newID with oldID field by field and returns the change commands, or null when
        /// nothing changed, newID is empty or its number is 0. oldID._lid must line up with
        /// newID._lid by index, since items are paired by position. Commands are 1 delete, 2 modify
        /// and 3 add; adds record placeDansLID i so effectueModifsIDRetour can find the item again.
        /// Fields the user may not modify are skipped.
        /// </summary>
        public valiseAModifID sauveID(TVTUser myTVTUser, IDRens newID, IDRens oldID)
        {
            valiseAModifIDLigne aID;
            valiseAModifID saaID = null;

            if (newID == null || newID._lid.Count == 0) return null;
            if (newID.numIDRens == 0) return null;

            for (int i = 0; i < newID._lid.Count; i++)
            {
                bool permission = regardeSiChampModifiable(myTVTUser, newID._lid[i]._champs); 
                if (permission == false) continue;

                IDRensItem idiNew = newID._lid[i];
                IDRensItem idiOld = oldID._lid[i];
                int typeChamp = idiNew._champs._typeChamp;
                // Types 101 to 139 are saved through the text path as type 0.
                if (typeChamp > 100 && typeChamp < 140) typeChamp = 0;
                switch (typeChamp)
                {
                    case 11:		// created
                    case 12:		// modified
                        continue;
                    case 0:
                    case 4:
                    // Text types 0, 4 and 8 compare _rensString. The command typeChamp is 3 for
                    // field type 4 and 1 for the other two.
                    case 8: 		// text
                        {
                            if (idiNew._rensString != idiOld._rensString)
                            {
                                if (saaID == null)
                                {
                                    saaID = new valiseAModifID();
                                    saaID.numIDRens = newID._numIDRens;
                                };
                                // Clearing an existing text value becomes a delete, and the item
                                // is marked mode 4 so effectueModifsIDRetour can reset it after
                                // the server replies. A cleared value on an item never saved has
                                // nothing to delete and is only logged.
                                if (idiNew._rensString == null || idiNew._rensString == "")
                                {
                                    if (idiNew._mode == 1)
                                    {              // existant
                                        idiNew._mode = 4;
                                        aID = new valiseAModifIDLigne();
                                        aID.commande = 1;       // del
                                        if (typeChamp == 4)
                                        {
                                            aID.typeChamp = 3;
                                        }
                                        else
                                        {
                                            aID.typeChamp = 1;
                                        };
                                        aID.numIDRensItem = idiNew._numIDRensItem;
                                        saaID.val.Add(aID);
                                    }
                                    else
                                    {
                                        AjouteDebug("Missing Case 1");
                                    };
                                }
                                else
                                {
                                    // Mode 1 marks an item already stored, which gets a modify;
                                    // any other mode gets an add carrying the record number, field
                                    // number and list position.
                                    if (idiNew._mode == 1)
                                    {              // existant
                                        aID = new valiseAModifIDLigne();
                                        aID.commande = 2;       // modif
                                        if (typeChamp == 4)
                                        {
                                            aID.typeChamp = 3;
                                        }
                                        else
                                        {
                                            aID.typeChamp = 1;
                                        };
                                        aID.numIDRensItem = idiNew.numIDRensItem;
                                        aID.str = idiNew._rensString;
                                        saaID.val.Add(aID);
                                    }
                                    else
                                    {
                                        aID = new valiseAModifIDLigne();
                                        aID.commande = 3;       // add
                                        if (typeChamp == 4)
                                        {
                                            aID.typeChamp = 3;
                                        }
                                        else
                                        {
                                            aID.typeChamp = 1;
                                        };
                                        aID.numID = newID.numIDRens;
                                        aID.numeroChamp = idiNew.numeroChamp;

                                        aID.str = idiNew.rensString;
                                        aID.placeDansLID = i;
                                        saaID.val.Add(aID);
                                    };
                                };
                            };
                        }
                        break;
                    // Dates (type 5) skip the switch and are handled after it, because the switch
                    // cannot fall through into the date code.
                    case 5:
                        {
                            break;
                        };
                    default: 		// other
                        // Numeric fields are sent when their number changed or when the item was
                        // never saved (mode 0), so new items are written even with an unchanged
                        // value.
                        if (idiNew._rensNum != idiOld._rensNum || idiNew._mode == 0)
                        {               // a save or new
                            // A list field (41 to 79) still at 0 takes its list's default value
                            // before saving, when that default is non-zero.
                            if ((typeChamp > 40 && typeChamp < 80) && (idiNew._champs.listeDef._defaultValue != 0) && idiNew._rensNum == 0)
                            {
                                idiNew._rensNum = idiNew._champs.listeDef._defaultValue;
                            };

                            if (saaID == null)
                            {
                                saaID = new valiseAModifID();
                                saaID.numIDRens = newID._numIDRens;
                            };
                            if (idiNew._mode == 1)
                            {              // existant
                                aID = new valiseAModifIDLigne();
                                aID.commande = 2;       // modif
                                aID.typeChamp = 2;
                                aID.numIDRensItem = idiNew.numIDRensItem;
                                aID.num = idiNew._rensNum;
                                saaID.val.Add(aID);
                            }
                            else
                            {
                                aID = new valiseAModifIDLigne();
                                aID.commande = 3;       // add
                                aID.typeChamp = 2;
                                aID.numID = newID.numIDRens;
                                aID.numeroChamp = idiNew.numeroChamp;
                                aID.num = idiNew._rensNum;
                                aID.placeDansLID = i;
                                saaID.val.Add(aID);
                            };
                        };
                        break;
                };
                if (typeChamp == 5)
                {
                    if (idiNew._rensDate != idiOld._rensDate)
                    {
                        if (saaID == null)
                        {
                            saaID = new valiseAModifID();
                            saaID.numIDRens = newID._numIDRens;
                        };
                        // The date the code compares against marks an empty date: an existing item
                        // becomes a delete and is marked mode 4, like a cleared text value.
                        if (idiNew._rensDate == new System.DateTime(1900, 1, 1))
                        {
                            if (idiNew._mode == 1)
                            {              // existant
                                idiNew._mode = 4;
                                aID = new valiseAModifIDLigne();
                                aID.commande = 1;       // del
                                aID.typeChamp = typeChamp;
                                aID.numIDRensItem = idiNew._numIDRensItem;
                                saaID.val.Add(aID);
                            }
                            else
                            {
                                AjouteDebug("Missing Case 1");
                            };
                        }
                        else
                        {
                            if (idiNew._mode == 1)
                            {              // existant
                                aID = new valiseAModifIDLigne();
                                aID.commande = 2;       // modif
                                aID.typeChamp = typeChamp;
                                aID.numIDRensItem = idiNew.numIDRensItem;
                                // Only year, month and day are sent; any time of day on the value
                                // is dropped.
                                aID.date = new System.DateTime(idiNew._rensDate.Year, idiNew._rensDate.Month, idiNew._rensDate.Day);
                                saaID.val.Add(aID);
                            }
                            else
                            {
                                aID = new valiseAModifIDLigne();
                                aID.commande = 3;       // add
                                aID.typeChamp = typeChamp;
                                aID.numID = newID.numIDRens;
                                aID.numeroChamp = idiNew.numeroChamp;
                                aID.date = new System.DateTime(idiNew._rensDate.Year, idiNew._rensDate.Month, idiNew._rensDate.Day);
                                aID.placeDansLID = i;
                                saaID.val.Add(aID);
                            };
                        };
                    };
                };
            };
            return saaID;
        }

        /// <summary>
        /// Applies the server reply to newID. Each result line gives the item at its placeDansLID
        /// the new stored counter and mode 1, so the next sauveID issues modifies for it instead of
        /// adds. Items marked mode 4 by a delete go back to mode 0 with empty values. Places beyond
        /// the list are ignored.
        /// </summary>
        public void effectueModifsIDRetour(IDRens newID, valiseAModifRes res)
        {
            if (newID == null || newID._lid.Count == 0 || res == null || res.ligne == null || res.ligne.Count == 0) return;

            for (int i = 0; i < res.ligne.Count; i++)
            {
                int place = res.ligne[i].placeDansLID;
                if (place < newID._lid.Count)
                {
                    IDRensItem newidr = newID._lid[place];
                    newidr._numIDRensItem = res.ligne[i].compteur;
                    newidr._mode = 1;
                }
            };
            for (int i = 0; i < newID._lid.Count; i++)
            {
                IDRensItem newidr = newID._lid[i];
                if (newidr._mode == 4)
                {
                    newidr._mode = 0;
                    // Resetting to the empty-date sentinel and blank values matches what sauveID
                    // treats as "no value".
                    newidr._rensDate = new System.DateTime(1900, 1, 1);
                    newidr._rensNum = 0;
                    newidr._rensString = "";
                };
            };
        }


        /// <summary>
        /// Walks sDir recursively and appends to l the path, relative to Racine, of each picture
        /// file. System files (thumbs.db, desktop.ini, .DS_Store, .index), names starting with "~",
        /// extensions starting with ".cos" and any folder named temp are skipped. Example: Racine
        /// "D:\x\pictures" and file "D:\x\pictures\a\b.jpg" add "a\b.jpg". Errors are logged and
        /// stop the walk of the current folder only.
        /// </summary>
        public void DirSearchPictures(string Racine, string sDir, ref List<string> l)
        {
            try
            {
                foreach (string f in Directory.GetFiles(sDir))
                {
                    bool traite = true;
                    string currentfile = Path.GetFileName(f);
                    if (currentfile.Equals("thumbs.db", StringComparison.InvariantCultureIgnoreCase)) traite = false;
                    if (currentfile.Equals("desktop.ini", StringComparison.InvariantCultureIgnoreCase)) traite = false;
                    if (currentfile.Equals(".DS_Store", StringComparison.InvariantCultureIgnoreCase)) traite = false;
                    if (currentfile.Equals(".index", StringComparison.InvariantCultureIgnoreCase)) traite = false;
                    currentfile = System.IO.Path.GetFileNameWithoutExtension(f);
                    if (currentfile.StartsWith("~")) traite = false;
                    currentfile = System.IO.Path.GetExtension(f);
                    // The extension is taken with its dot here, so ".cos" also matches extensions
                    // such as ".cosx".
                    if (currentfile.StartsWith(".cos", StringComparison.InvariantCultureIgnoreCase)) traite = false;
                    if (currentfile.StartsWith(".")) currentfile = currentfile.Substring(1);
                    if (traite)
                    {
                        List<string> l1 = new List<string>();
                        l1.Add("tga");
                        l1.Add("cr2");
                        l1.Add("tif");
                        l1.Add("jpeg");
                        l1.Add("jpg");
                        l1.Add("png");
                        l1.Add("bmp");
                        l1.Add("gif");
                        l1.Add("tiff");
                        l1.Add("swf");
                        for (int j = 0; j < l1.Count; j++)
                        {
                            if (currentfile.Equals(l1[j], StringComparison.InvariantCultureIgnoreCase)) 
                            {
                                int lum = Racine.Length;
                                // Racine must be a prefix of f without a trailing backslash; the +
                                // 1 drops the separator after it.
                                currentfile = f.Substring(lum + 1);
                                l.Add(currentfile);
                                break;
                            };
                        };
                    };


                }
                foreach (string d in Directory.GetDirectories(sDir))
                {
                    bool traite = true;
                    string currentdir = Path.GetFileName(d);
                    if (currentdir.Equals("temp", StringComparison.InvariantCultureIgnoreCase)) traite = false;
                    if (traite)
                    {
                        DirSearchPictures(Racine, d, ref l);
                    };
                }
            }
            catch (System.Exception excpt)
            {
                AjouteDebug(excpt.Message);
            }
        }


        /// <summary>
        /// Returns the picture paths under source\IDs\{compteur}\pictures, relative to that folder.
        /// The result is null when the folder is missing or holds no pictures, so callers test for
        /// null, not for an empty list.
        /// </summary>
        public List<string> testeSiDirectoryPicturesExiste(int compteur,string source)
        {
            List<string> l = null;
            try {

                string pictDir = source+"\\IDs\\" + compteur.ToString() + "\\pictures";
                if (Directory.Exists(pictDir))
                {
                    l = new List<string>();
                    DirSearchPictures(pictDir, pictDir, ref l);
                    if (l.Count == 0) l = null;
                }

            }
            catch (Exception e)
            {
                AjouteDebug("testeSiDirectoryPicturesExiste error: "+e.Message.ToString());
            };
            return l;
        }

        /// <summary>
        /// Same walk as DirSearchPictures but keeps every file type. It skips system files, "~"
        /// files and fiche.txt, and does not descend into folders named temp or pictures, so
        /// pictures are not listed twice.
        /// </summary>
        public void DirSearchFichiersAttaches(string Racine, string sDir, ref List<string> l)
        {
            try
            {
                AjouteDebug("DirSearchFichiersAttaches Racine= "+Racine+"  sDir= "+sDir);
                foreach (string f in Directory.GetFiles(sDir))
                {
                    bool traite = true;
                    string currentfile = Path.GetFileName(f);
                    if (currentfile.Equals("thumbs.db", StringComparison.InvariantCultureIgnoreCase)) traite = false;
                    if (currentfile.Equals("desktop.ini", StringComparison.InvariantCultureIgnoreCase)) traite = false;
                    if (currentfile.Equals(".DS_Store", StringComparison.InvariantCultureIgnoreCase)) traite = false;
                    if (currentfile.Equals(".index", StringComparison.InvariantCultureIgnoreCase)) traite = false;
                    currentfile = System.IO.Path.GetFileNameWithoutExtension(f);
                    if (currentfile.StartsWith("~")) traite = false;
                    currentfile = Path.GetFileName(f);
                    if (currentfile.Equals("fiche.txt", StringComparison.InvariantCultureIgnoreCase)) traite = false;

                    if (traite)
                    {
                        int lum = Racine.Length;
                        currentfile = f.Substring(lum + 1);
                        l.Add(currentfile);
                    };
                }
                foreach (string d in Directory.GetDirectories(sDir))
                {
                    bool traite = true;
                    string currentdir = Path.GetFileName(d);
                    if (currentdir.Equals("temp", StringComparison.InvariantCultureIgnoreCase)) traite = false;
                    if (currentdir.Equals("pictures", StringComparison.InvariantCultureIgnoreCase)) traite = false;
                    if (traite)
                    {
                        DirSearchFichiersAttaches(Racine, d, ref l);
                    };
                };
            }
            catch (System.Exception excpt)
            {
                AjouteDebug(excpt.Message);
            };
        }


        /// <summary>
        /// Creates dir if missing, then lists the files under dir\{compteur}, relative to that
        /// folder. If the numbered subfolder does not exist, the walk's exception is caught and
        /// logged and the list comes back empty rather than null.
        /// </summary>
        public List<string> chercheListeFichiersAttaches(string dir,int compteur)
        {
            if (Directory.Exists(dir) == false)
            {
                try
                {
                    Directory.CreateDirectory(dir);
                }
                catch
                {
                    AjouteDebug("chercheListeFichiersAttaches error");
                };
            };
            List<string> l = new List<string>();
            string dirname = dir + "\\" + compteur.ToString();
            AjouteDebug("chercheListeFichiersAttaches dirname="+dirname);
            DirSearchFichiersAttaches(dirname, dirname, ref l);
            return l;
        }


        /// <summary>
        /// Classifies a file by extension, ignoring case: 2 for images (this list includes psd,
        /// unlike DirSearchPictures), 3 for audio, 4 for documents and other listed files, and 1
        /// for everything else. For example "a.PNG" gives 2 and "clip.mov" gives 1.
        /// </summary>
        public int retourneTypeMedia(string filename)
        {
            String extension = Path.GetExtension(filename);
            if (extension.StartsWith(".")) extension = extension.Substring(1);
            List<string> l1 = new List<string>();
            l1.Add("tga");
            l1.Add("psd");
            l1.Add("cr2");
            l1.Add("tif");
            l1.Add("jpeg");
            l1.Add("jpg");
            l1.Add("png");
            l1.Add("bmp");
            l1.Add("gif");
            l1.Add("tiff");
            l1.Add("swf");

            for (int j = 0; j < l1.Count; j++)
            {
                if (extension.Equals(l1[j], StringComparison.InvariantCultureIgnoreCase))
                {
                    return 2;
                };
            };

            l1 = new List<string>();
            l1.Add("aif");
            l1.Add("mp3");
            l1.Add("wav");
            l1.Add("wma");

            for (int j = 0; j < l1.Count; j++)
            {
                if (extension.Equals(l1[j], StringComparison.InvariantCultureIgnoreCase))
                {
                    return 3;
                };
            };

            l1 = new List<string>();
            l1.Add("doc");
            l1.Add("docx");
            l1.Add("xls");
            l1.Add("xlsx");
            l1.Add("xlsm");
            l1.Add("xlsmx");
            l1.Add("ppt");
            l1.Add("pptx");
            l1.Add("ppt");
            l1.Add("ppsx");
            l1.Add("pdf");
            l1.Add("txt");
            l1.Add("indd");
            l1.Add("eps");
            l1.Add("ai");
            l1.Add("exe");
            l1.Add("dmg");
            l1.Add("aep");
            l1.Add("prproj");
            l1.Add("etc");
            for (int j = 0; j < l1.Count; j++)
            {
                if (extension.Equals(l1[j], StringComparison.InvariantCultureIgnoreCase))
                {
                    return 4;
                };
            };
            return 1;       // video
        }



        /// <summary>
        /// Deletes dirname recursively and returns "" or the error message. With reCreate an empty
        /// folder is created again even when an IOException stopped the delete. Other exceptions,
        /// such as access denied, skip the re-creation and only set the message.
        /// </summary>
        public string deleteDirectory(string dirname,bool reCreate)
        {
            string res = "";
            try
            {
                if (Directory.Exists(dirname))
                {
                    try
                    {
                        Directory.Delete(dirname, true);
                    }
                    catch (System.IO.IOException ex)
                    {
                        AjouteDebug("deleteDirectory error");
                        if (ex.Message != null) res = ex.Message;
                    };
                    if (reCreate)
                    {
                        Directory.CreateDirectory(dirname);
                    };
                };
            }
            catch (Exception dte)
            {
                if (dte.Message != null) res = dte.Message;
            }
            return res;
        }

        public void renameDirectory(string oldName, string dirname)
        {
            try
            {
                Directory.Move(oldName, dirname);
            }
            catch{ 
                AjouteDebug("renameDirectory error");
            }

        }


        /// <summary>
        /// Empties dirname, keeping the folder itself, or creates it if missing. Each file is
        /// deleted on its own, so one locked file does not stop the rest. The return value holds
        /// the last file error, or else the first subfolder error, or "" when all succeeded.
        /// </summary>
        public string deleteContentDirectory(string dirname)
        {
            string res = "";
            try
            {
                if (Directory.Exists(dirname) == false)
                {
                    Directory.CreateDirectory(dirname);
                    return res;
                };
                foreach (string f in Directory.GetFiles(dirname))
                {
                    try
                    {
                        File.Delete(f);
                    }
                    catch (Exception dte)
                    {
                        if (dte.Message != null) res = dte.Message;
                    }
                };
                foreach (string d in Directory.GetDirectories(dirname))
                {
                    string dre = deleteDirectory(d,false);
                    if (res == "")
                    {
                        res = dre;
                    };
                };
            }
            catch (Exception dte)
            {
                if (dte.Message != null) res = dte.Message;
            }
            return res;
        }


        /// <summary>
        /// Deletes top-level files whose extension equals ext exactly, dot included and
        /// case-sensitive, for example ".tmp". Subfolders are not touched, and a missing folder is
        /// created and left empty.
        /// </summary>
        public string deleteContentDirectoryPattern(string dirname,string ext)
        {
            string res = "";
            try
            {
                if (Directory.Exists(dirname) == false)
                {
                    Directory.CreateDirectory(dirname);
                    return res;
                };
                foreach (string f in Directory.GetFiles(dirname))
                {
                    string dname = Path.GetExtension(f);
                    if (dname == ext)
                    {
                        try {
                            File.Delete(f);
                        }
                        catch (Exception dte)
                        {
                            if (dte.Message != null) res = dte.Message;
                        }
                    };
                };
            }
            catch (Exception dte)
            {
                if (dte.Message != null) res = dte.Message;
            }
            return res;
        }

        /// <summary>
        /// Maps num to a message through getMessage; 1 and 2 share the same message, and any other
        /// value gives "".
        /// </summary>
        public string getCivilite(int num)
        {
            string a = "";
            switch (num)
            {
                case 0: a=getMessage(1753);
                    break;
                case 1: a = getMessage(1754);
                    break;
                case 2: a = getMessage(1754);
                    break;
                case 3: a = getMessage(1913);
                    break;
            };
            return a;
        }


        /// <summary>
        /// Removes only the system files (thumbs.db, desktop.ini, .DS_Store, .index) from dirname
        /// and every subfolder, leaving all other files. All errors are ignored.
        /// </summary>
        public void deleteContentDirectoryDesktopIni(string dirname)
        {
            try
            {
                if (Directory.Exists(dirname) == false)
                {
                    return;
                };
                foreach (string f in Directory.GetFiles(dirname))
                {
                    bool traite = true;
                    string currentfile = Path.GetFileName(f);
                    if (currentfile.Equals("thumbs.db", StringComparison.InvariantCultureIgnoreCase)) traite = false;
                    if (currentfile.Equals("desktop.ini", StringComparison.InvariantCultureIgnoreCase)) traite = false;
                    if (currentfile.Equals(".DS_Store", StringComparison.InvariantCultureIgnoreCase)) traite = false;
                    if (currentfile.Equals(".index", StringComparison.InvariantCultureIgnoreCase)) traite = false;
                    if (traite==false)
                    {
                        try
                        {
                            File.Delete(f);
                        }
                        catch
                        {
                        };
                    };

                }
                foreach (string d in Directory.GetDirectories(dirname))
                {
                    deleteContentDirectoryDesktopIni(d);
                }
            }
            catch
            {
            }
        }


        /// <summary>
        /// Starts a search by writing a job file config_{IDMachine}.xml in the jobs folder under
        /// TVToolsLocalDirectory. Any earlier answer file is deleted first, so DoSimpleSearchRes
        /// cannot pick up an old result. The job asks for text in TVToolsDir\IDs, and bit 1 of var
        /// adds VideosDir as a second place.
        /// </summary>
        public void DoSimpleSearch(int IDMachine, string text,int var)
        {
            AjouteDebug("DoSimpleSearch");
            try
            {
                String inStatusFilename = TVToolsLocalDirectory + "\\prive\\dotNET\\doSimpleSearch\\jobs\\config_" + IDMachine.ToString() + ".xml";
                String outStatusFilename = TVToolsLocalDirectory + "\\prive\\dotNET\\doSimpleSearch\\jobs\\answer_" + IDMachine.ToString() + ".xml";
                if (isFileExist(outStatusFilename)) File.Delete(outStatusFilename);
                GeneralParams gpi = new GeneralParams();
                gpi.com = 1;
                gpi.command1 = TVToolsDir + "\\IDs";
                gpi.command2 = text;
                gpi.var1 = var;
                if ((var & 1) == 1) gpi.command3 = VideosDir;
                AjouteDebug("DoSimpleSearch search in:"+ gpi.command1+" for:"+ text);
                // The job path ends in a file name, so this call creates the jobs folder chain
                // before the write.
                creeTousDirectory(inStatusFilename);
                gpi.write(inStatusFilename);
            }
            catch (Exception e)
            {
                if (e.Message != null)
                {
                    AjouteDebug(e.Message);
                };
            };
            AjouteDebug("DosimpleSearch fin");
        }

        /// <summary>
        /// Reads answer_{IDMachine}.xml when present and returns its listi, deleting the file so
        /// each answer is used once. Returns null while no answer file exists yet, so callers poll
        /// until they get a list.
        /// </summary>
        public List<int> DoSimpleSearchRes(int IDMachine)
        {
            List<int> l = null;
            try
            {
                String filename = TVToolsLocalDirectory + "\\prive\\dotNET\\doSimpleSearch\\jobs\\answer_" + IDMachine.ToString() + ".xml";
                if (isFileExist(filename))
                {
                    AjouteDebug("DoSimpleSearch suite");
                    GeneralParams gpi = new GeneralParams();
                    gpi = gpi.load(filename);
                    if (gpi != null)
                    {
                        AjouteDebug("DoSimpleSearch suite loaded");
                        if (gpi.listi != null)
                        {
                            AjouteDebug("DoSimpleSearch:" + gpi.listi.Count.ToString());
                            l = gpi.listi;
                        };
                    };
                    try
                    {
                        File.Delete(filename);
                    }
                    catch
                    {
                    };
                };
            }
            catch (Exception e)
            {
                if (e.Message != null)
                {
                    AjouteDebug(e.Message);
                };
            };
            return l;
        }

        /// <summary>
        /// Builds a map from compteur to media item for the items user myTVTUser may open, calling
        /// putArgument on each first. The rights rule matches regardeSiChampVisible, except that
        /// flag bit 1 is not checked here. A duplicate compteur makes Add throw, which stops the
        /// loop and returns the items added so far.
        /// </summary>
        public Dictionary<int, MediaItems> getMediaItems(List<MediaItems> l, TVTUser myTVTUser)
        {
            Dictionary<int, MediaItems> d = new Dictionary<int, MediaItems>();
            try {
                if (l != null)
                {
                    int count = l.Count;
                    for (int i = 0; i < count; i++)
                    {
                        MediaItems mi = l[i];
                        mi.putArgument();

                        bool permission = true;
                        if (myTVTUser != null)
                        {
                            if (mi._forbidOpen)
                            {
                                permission = false;
                                if (mi._slRightL != null && mi._slRightL.Count > 0)
                                {
                                    for (int j = 0; j < mi._slRightL.Count; j++)
                                    {
                                        SElementRights se = mi._slRightL[j];
                                        if (se._userID == myTVTUser.Compteur)
                                        {
                                            permission = true;
                                            break;
                                        }
                                    }
                                };
                            };
                        };
                        if (permission)
                        {
                            d.Add(mi.compteur, mi);
                        };

                      };
                };
            }
            catch (Exception e)
            {
                if (e.Message != null)
                {
                    AjouteDebug("getMediaItems error: "+e.Message);
                };
            };
            return d;
        }

        /// <summary>
        /// Moves one file, creating the destination's folders first. A missing source counts as
        /// success (true); an existing destination or any error gives false and is logged.
        /// </summary>
        public bool moveMediaItems(string source, string dest)
        {
            try
            {
                if (File.Exists(source) == false) return true;
                creeTousDirectory(dest);
                if (File.Exists(dest) == true)
                {
                    AjouteDebug("cannot move " + source + " to " + dest + " because dest exist!");
                    return false;
                };
                File.Move(source, dest);
            }
            catch (Exception e)
            {
                if (e.Message != null)
                {
                    AjouteDebug("moveMediaItems from " + source + " to " + dest + " error: " + e.Message);
                };
                return false;
            };
            return true;
        }

        public bool moveDirectoryMediaItems(string source, string dest)
        {
            try
            {
                if (Directory.Exists(source) == false) return true;
                if (Directory.Exists(dest) == true)
                {
                    AjouteDebug("cannot move directory " + source + " to " + dest + " because dest exist!");
                    return false;
                };
                // creeTousDirectory creates folders only up to the last backslash, so adding a
                // dummy file name creates dest's parent but not dest, which Directory.Move
                // requires to be absent.
                string dest1 = dest + ".jpg";
                creeTousDirectory(dest1);
                Directory.Move(source, dest);
            }
            catch (Exception e)
            {
                if (e.Message != null)
                {
                    AjouteDebug("moveDirectoryMediaItems from " + source + " to " + dest + " error: " + e.Message);
                };
                return false;
            };
            return true;
        }

        public void deleteFile(string s)
        {
            try
            {
                File.Delete(s);
            }
            catch (Exception)
            {
            };
        }

        /// <summary>
        /// Returns false instead of throwing when the move fails, for example because ns already
        /// exists.
        /// </summary>
        public bool renameFile(string s, string ns)
        {
            bool ok = false;
            try
            {
                File.Move(s, ns);
                ok = true;
            }
            catch (Exception)
            {
            };
            return ok;
        }

        /// <summary>
        /// File.Copy without overwrite, so an existing ns gives false.
        /// </summary>
        public bool copyFile(string s, string ns)
        {
            bool ok = false;
            try
            {
                File.Copy(s, ns);
                ok = true;
            }
            catch (Exception)
            {
            };
            return ok;
        }

        /// <summary>
        /// Only the path is used; the call removes the system files under s.
        /// </summary>
        public void deleteDesktopIni(string s, int id)
        {
            deleteContentDirectoryDesktopIni(s);
        }


        /// <summary>
        /// Deletes media file s and its companion files in the temp folder next to it, each delete
        /// ignoring errors. For "…\clip.mp4" these include temp\clip_mp4.jpg, clip_mp4_orig.jpg,
        /// clip_mp4.wmv, clip_mp4.mp4, clip_mp4.txt, clip_md5.txt, clip.txt, clip_pdfprop.txt,
        /// clip_mp4_encrypted.txt and clip_original.mp4.
        /// </summary>
        public void deleteVideoFile(string s, int id)
        {
            try
            {
                AjouteDebug("deleteVideoFile: " + s);
                deleteFile(s);
                string dir = Path.GetDirectoryName(s);
                string filenameWithoutExt = Path.GetFileNameWithoutExtension(s);
                string ext = Path.GetExtension(s);
                ext = ext.TrimStart(new Char[] { '.' });
                string case2 = dir + "\\temp\\" + filenameWithoutExt + "_" + ext + ".jpg";
                string compteurCase = dir + "\\IDs\\" + id.ToString();
                string filename1 = dir + "\\temp\\" + Path.GetFileNameWithoutExtension(s) + "_" + ext + "_orig.jpg";
                string filename2 = dir + "\\temp\\" + Path.GetFileNameWithoutExtension(s) + "_" + ext + ".wmv";
                string filename3 = dir + "\\temp\\" + Path.GetFileNameWithoutExtension(s) + "_" + ext + ".mp4";
                string filename4 = dir + "\\temp\\" + Path.GetFileNameWithoutExtension(s) + "_" + ext + ".txt";
                string filename4a = dir + "\\temp\\" + Path.GetFileNameWithoutExtension(s) + "_md5.txt";
                string filename5 = dir + "\\temp\\" + Path.GetFileNameWithoutExtension(s) + ".txt";
                string filename6 = dir + "\\temp\\" + Path.GetFileNameWithoutExtension(s) + "_pdfprop.txt";
                string filename7 = dir + "\\temp\\" + Path.GetFileNameWithoutExtension(s) + "_" + ext + "_encrypted.txt";
                string filename8 = dir + "\\temp\\" + Path.GetFileNameWithoutExtension(s) + "_original." + ext;
                deleteFile(case2);
                deleteFile(filename1);
                deleteFile(filename2);
                deleteFile(filename3);
                deleteFile(filename4);
                deleteFile(filename5);
                deleteFile(filename6);
                deleteFile(filename7);
                deleteFile(filename4a);
                deleteFile(filename8);

                AjouteDebug("fin de deleteVideoFile");
            }
            catch
            {
            };
        }


        /// <summary>
        /// Appends an item whose num is gp.var2 to the message list file File_{numID}.xml under
        /// racine\IPTVMessages\IDs. The file is created when missing, or started afresh when it
        /// cannot be loaded. The list is read and written back each call, so concurrent calls for
        /// one numID can lose an item.
        /// </summary>
        public void gereIPTVMessageListItem(string racine,int numID, GeneralParams gp)
        {
            try
            {
                string file = racine+"\\IPTVMessages\\IDs\\File_"+ numID.ToString()+".xml";
                IPTVML l= new IPTVML();
                if (File.Exists(file))
                {
                    l = l.load(file);
                    if (l == null)
                    {
                        l = new IPTVML();
                    };
                };
                IPTVMLItem li = new IPTVMLItem();

                li.num = gp.var2;

                l.Items.Add(li);
                creeTousDirectory(file);
                l.write(file);

            }
            catch (Exception e)
            {
                if (e.Message != null)
                {
                    AjouteDebug("gereIPTVMessageListItem error:"+e.Message);
                };
            };
        }

        /// <summary>
        /// Replaces every line break with a single "¤". "\r\n" is handled first so the pair becomes
        /// one marker rather than two: "a\r\nb\nc" gives "a¤b¤c". Null or empty input gives "".
        /// </summary>
        public string transformeCRLF(string source)
        {
            string rep = "";
            try
            {
                if (source != null && source != "")
                {
                    rep = source;
                    rep = rep.Replace("\r\n", "¤");
                    rep = rep.Replace("\r", "¤");
                    rep = rep.Replace("\n", "¤");
                };
            }
            catch (Exception e)
            {
                if (e.Message != null)
                {
                    AjouteDebug("transformeCRLF exception error:" + e.Message);
                };
            };

            return rep;
        }

        /// <summary>
        /// Applies gereIPTVMessageListItem once for each number in gp.listi, using the same gp.var2
        /// for every file.
        /// </summary>
        public void gereIPTVMessageList(string racine, GeneralParams gp)
        {
            if (gp == null) return;
            if (gp.listi == null || gp.listi.Count == 0) return;
            for (int i = 0; i < gp.listi.Count; i++)
            {
                gereIPTVMessageListItem(racine, gp.listi[i], gp);
            }
        }


        /// <summary>
        /// Renames media file s to newS in the same folder, then renames its temp companions to
        /// match, using the names listed for deleteVideoFile. Returns -1 if the target exists or
        /// the main rename fails. Companion renames are best effort, so missing ones are simply
        /// skipped, and the method then returns 0.
        /// </summary>
        public int renameVideoFile(string s, string newS)
        {
            int erreur=0;
            try
            {
                string dir = Path.GetDirectoryName(s);
                string fullDest = Path.Combine(dir, newS);
                string filenameWithoutExt1 = Path.GetFileNameWithoutExtension(s);
                string filenameWithoutExt2 = Path.GetFileNameWithoutExtension(fullDest);
                if (File.Exists(fullDest))
                {
                    return -1;
                };
                string ext = Path.GetExtension(s);
                ext = ext.TrimStart(new Char[] { '.' });
                string case2 = dir + "\\temp\\" + filenameWithoutExt1 + "_" + ext + ".jpg";
                string case2a = dir + "\\temp\\" + filenameWithoutExt2 + "_" + ext + ".jpg";
                string filename1 = dir + "\\temp\\" + Path.GetFileNameWithoutExtension(s) + "_" + ext + "_orig.jpg";
                string filename1a = dir + "\\temp\\" + Path.GetFileNameWithoutExtension(fullDest) + "_" + ext + "_orig.jpg";
                string filename2 = dir + "\\temp\\" + Path.GetFileNameWithoutExtension(s) + "_" + ext + ".wmv";
                string filename2a = dir + "\\temp\\" + Path.GetFileNameWithoutExtension(fullDest) + "_" + ext + ".wmv";
                string filename3 = dir + "\\temp\\" + Path.GetFileNameWithoutExtension(s) + "_" + ext + ".mp4";
                string filename3a = dir + "\\temp\\" + Path.GetFileNameWithoutExtension(fullDest) + "_" + ext + ".mp4";
                string filename4 = dir + "\\temp\\" + Path.GetFileNameWithoutExtension(s) + "_" + ext + ".txt";
                string filename4a = dir + "\\temp\\" + Path.GetFileNameWithoutExtension(fullDest) + "_" + ext + ".txt";
                string filename5 = dir + "\\temp\\" + Path.GetFileNameWithoutExtension(s) + ".txt";
                string filename5a = dir + "\\temp\\" + Path.GetFileNameWithoutExtension(fullDest) + ".txt";
                string filename6 = dir + "\\temp\\" + Path.GetFileNameWithoutExtension(s) + "_pdfprop.txt";
                string filename6a = dir + "\\temp\\" + Path.GetFileNameWithoutExtension(fullDest) + "_pdfprop.txt";
                string filename7 = dir + "\\temp\\" + Path.GetFileNameWithoutExtension(s) + "_" + ext + "_encrypted.txt";
                string filename7a = dir + "\\temp\\" + Path.GetFileNameWithoutExtension(fullDest) + "_" + ext + "_encrypted.txt";
                string ra1 = dir + "\\temp\\" + Path.GetFileNameWithoutExtension(s) + "_md5.txt";
                string ra2 = dir + "\\temp\\" + Path.GetFileNameWithoutExtension(fullDest) + "_md5.txt";



                // The main file is renamed first, so a failure leaves every companion file as it
                // was.
                if (renameFile(s, fullDest) == false)
                {
                    return -1;
                };

                renameFile(case2, case2a);
                renameFile(filename1, filename1a);
                renameFile(filename2, filename2a);
                renameFile(filename3, filename3a);
                renameFile(filename4, filename4a);
                renameFile(filename5, filename5a);
                renameFile(filename6, filename6a);
                renameFile(filename7, filename7a);
                renameFile(ra1, ra2);

            }
            catch
            {
            };
            return erreur;
        }


        /// <summary>
        /// Copies media file s to the full path news, possibly in another folder, with its temp
        /// companions copied into news's own temp folder. Returns -1 if news exists or the main
        /// copy fails, otherwise 0. For files under a \designs\ folder it also copies the _vign
        /// thumbnail folder (1.png to 9.png and fontsList.txt) and the sidecar .xml of the same
        /// base name.
        /// </summary>
        public int copyVideoFile(string s, string news)
        {
            int erreur = 0;
            try
            {
                string dir = Path.GetDirectoryName(s);
                string diro = Path.GetDirectoryName(news);
                string filenameWithoutExt1 = Path.GetFileNameWithoutExtension(s);
                string filenameWithoutExt2 = Path.GetFileNameWithoutExtension(news);
                if (File.Exists(news))
                {
                    return -1;
                };
                string ext = Path.GetExtension(s);
                ext = ext.TrimStart(new Char[] { '.' });
                string case2 = dir + "\\temp\\" + filenameWithoutExt1 + "_" + ext + ".jpg";
                string case2a = diro + "\\temp\\" + filenameWithoutExt2 + "_" + ext + ".jpg";
                string filename1 = dir + "\\temp\\" + Path.GetFileNameWithoutExtension(s) + "_" + ext + "_orig.jpg";
                string filename1a = diro + "\\temp\\" + Path.GetFileNameWithoutExtension(news) + "_" + ext + "_orig.jpg";
                string filename2 = dir + "\\temp\\" + Path.GetFileNameWithoutExtension(s) + "_" + ext + ".wmv";
                string filename2a = diro + "\\temp\\" + Path.GetFileNameWithoutExtension(news) + "_" + ext + ".wmv";
                string filename3 = dir + "\\temp\\" + Path.GetFileNameWithoutExtension(s) + "_" + ext + ".mp4";
                string filename3a = diro + "\\temp\\" + Path.GetFileNameWithoutExtension(news) + "_" + ext + ".mp4";
                string filename4 = dir + "\\temp\\" + Path.GetFileNameWithoutExtension(s) + "_" + ext + ".txt";
                string filename4a = diro + "\\temp\\" + Path.GetFileNameWithoutExtension(news) + "_" + ext + ".txt";
                string filename5 = dir + "\\temp\\" + Path.GetFileNameWithoutExtension(s) + ".txt";
                string filename5a = diro + "\\temp\\" + Path.GetFileNameWithoutExtension(news) + ".txt";
                string filename6 = dir + "\\temp\\" + Path.GetFileNameWithoutExtension(s) + "_pdfprop.txt";
                string filename6a = diro + "\\temp\\" + Path.GetFileNameWithoutExtension(news) + "_pdfprop.txt";
                string filename7 = dir + "\\temp\\" + Path.GetFileNameWithoutExtension(s) + "_" + ext + "_encrypted.txt";
                string filename7a = diro + "\\temp\\" + Path.GetFileNameWithoutExtension(news) + "_" + ext + "_encrypted.txt";
                string ra1 = dir + "\\temp\\" + Path.GetFileNameWithoutExtension(s) + "_md5.txt";
                string ra2 = diro + "\\temp\\" + Path.GetFileNameWithoutExtension(news) + "_md5.txt";

                creeTousDirectory(news);
                if (copyFile(s, news) == false)
                {
                    return -1;
                };
                // The target temp folder may not exist yet; creating it lets the companion copies
                // below succeed.
                creeTousDirectory(case2a);
                copyFile(case2, case2a);
                copyFile(filename1, filename1a);
                copyFile(filename2, filename2a);
                copyFile(filename3, filename3a);
                copyFile(filename4, filename4a);
                copyFile(filename5, filename5a);
                copyFile(filename6, filename6a);
                copyFile(filename7, filename7a);
                copyFile(ra1, ra2);

                AjouteDebug("copyVideoFile source=" + s + " dest=" + news);
                if (s.Contains("\\designs\\"))
                {
                    string caseDir1 = Path.GetDirectoryName(s) + "\\temp\\" + Path.GetFileNameWithoutExtension(s) + "_vign";
                    string caseDir2 = Path.GetDirectoryName(news) + "\\temp\\" + Path.GetFileNameWithoutExtension(news) + "_vign";
                    AjouteDebug("copyVideoFile source1=" + caseDir1 + " dest1=" +caseDir2);
                    TVTCreateDirectory(caseDir2);
                    string source, dest;
                    // Thumbnail numbers 1 to 9 are tried; missing ones are skipped and existing
                    // targets are overwritten.
                    for (int i = 1; i < 10; i++)
                    {
                        source = caseDir1 + "\\" + i.ToString() + ".png";
                        if (File.Exists(source))
                        {
                            dest = caseDir2 + "\\" + i.ToString() + ".png";
                            try
                            {
                                File.Copy(source, dest, true);
                            }
                            catch { };
                        };
                    };
                    source = caseDir1 + "\\fontsList.txt";
                    if (File.Exists(source))
                    {
                        dest = caseDir2 + "\\fontsList.txt";
                        try
                        {
                            File.Copy(source, dest, true);
                        }
                        catch { };
                    };
                    string filei = Path.GetDirectoryName(s) + "\\"+Path.GetFileNameWithoutExtension(s) + ".xml";
                    string filed = Path.GetDirectoryName(news) + "\\" + Path.GetFileNameWithoutExtension(news) + ".xml";
                    AjouteDebug("copyVideoFile source2=" + filei + " dest2=" + filed);
                    if (File.Exists(filei))
                    {
                        dest = caseDir2 + "\\fontsList.txt";
                        try
                        {
                            File.Copy(filei, filed, true);
                        }
                        catch { };
                    };

                };
            }
            catch
            {
            };
            return erreur; ;
        }


        /// <summary>
        /// Reads an XMLTV file and returns one XMLTVChannel per channel element that has a
        /// non-empty id attribute and at least one display-name. All display-names are collected in
        /// document order. On a load or parse error the error is logged and the channels read so
        /// far are returned.
        /// </summary>
        public List<XMLTVChannel> loadXMLTV(String name)
        {
            List<XMLTVChannel> l = new List<XMLTVChannel>();
            XmlDocument docu = new XmlDocument();
            // With no resolver, external resources such as a DTD are not fetched while the
            // document loads.
            docu.XmlResolver = null;
            try
            {
                docu.Load(name);

                XmlNodeList xnList = docu.DocumentElement.GetElementsByTagName("channel");
                foreach (XmlNode xn in xnList)
                {
                    string id = "";
                    if (xn.Attributes.Count > 0)
                    {
                        for (int i = 0; i < xn.Attributes.Count; i++)
                        {
                            String s4 = xn.Attributes[i].InnerText;
                            String s5 = xn.Attributes[i].Name;
                            if (s5 == "id")
                            {
                                id = xn.Attributes[i].InnerText;
                            };
                        };
                        if (id != "")
                        {
                            XMLTVChannel xc = new XMLTVChannel();
                            xc.sid = id;
                            foreach (XmlNode xn1 in xn)
                            {
                                String s4 = xn1.Name;
                                if (s4 == "display-name")
                                {
                                    String s5 = xn1.InnerText;
                                    xc.channels.Add(s5);
                                    // A channel is added on its first display-name, so channels
                                    // with none never reach the list; later names still join the
                                    // same object.
                                    if (xc.channels.Count == 1) l.Add(xc);
                                };
                            };
                        };

                    };
                };
            }
            catch (Exception e)
            {
                AjouteDebug(e.Message.ToString());
            }
            return l;
        }


        /// <summary>
        /// Counts the whole days between dtStart and dtEnd (fractions dropped). When rsp.week is
        /// false it subtracts each Saturday and Sunday in that span counted from dtStart. Example:
        /// a Monday start with 7 days gives 7 - 2 = 5.
        /// </summary>
        public int getRoomStatsNbreJours(roomStatsDemand rsd)
        {
            int val = 0;
            try
            {
                roomStatsParam rsp = rsd.rsp;
                val = (int)(rsd.dtEnd - rsd.dtStart).TotalDays;
                if (rsp.week == false)
                {
                    DateTime d = rsd.dtStart;
                    int total = val;
                    for (int i = 0; i < total; i++)
                    {
                        int dw = (int)d.DayOfWeek;
                        if (dw == 0 || dw == 6)
                        {
                            val--;
                        };
                        d = d.AddDays(1);
                    };
                };
            }
            catch (System.Exception excpt)
            {
                AjouteDebug("getRoomStatsNbreJours Exception: " + excpt.Message);
            };
            return val;
        }

        /// <summary>
        /// Available minutes, as counted days times the daily window hfin - hdeb; with 5 days from
        /// 480 to 1080 that is 5 × 600 = 3000.
        /// </summary>
        public int getRoomStatsTotalMinutes(roomStatsDemand rsd)
        {
            int val = getRoomStatsNbreJours(rsd);
            try
            {
                roomStatsParam rsp = rsd.rsp;
                val = val* (rsp.hfin - rsp.hdeb);
            }
            catch (System.Exception excpt)
            {
                AjouteDebug("getRoomStatsTotalMinutes Exception: " + excpt.Message);
            };
            return val;
        }

        /// <summary>
        /// Spreads each booking's minutes over hourly slots of the rsp window, also summing per
        /// weekday and recording one detail per slot touched. Bookings are clipped to [hdeb, hfin].
        /// With week false, days 0 and 6 are skipped and tabj has five slots indexed jour - 1;
        /// otherwise seven indexed by jour. The per-slot totals must add up to the clipped total,
        /// or an error line is added and totalMinutes stays unset.
        /// </summary>
        public roomStatsResult makeRoomStats(roomStatsDemand rsd)
        {
            roomStatsResult rsr = new roomStatsResult();
            try
            {
                roomStatsParam rsp = rsd.rsp;
                int s = 0;
                int s1 = 0;
                // One slot per started hour plus one: a window from 480 to 1080 gives 600 / 60 + 1
                // = 11 slots.
                int taille = (rsp.hfin - rsp.hdeb) / 60 + 1;
                if (taille < 0) taille = 1;
                rsr.tranches = taille;
                if (rsd.rsl != null && rsd.rsl.Count > 0)
                {
                    rsr.tab = new int[taille];
                    if (rsp.week==false)
                    {
                        rsr.tabj = new int[5];
                    }
                    else
                    {
                        rsr.tabj = new int[7];
                    };
                    for (int i = 0; i < rsd.rsl.Count; i++)
                    {
                        bool as2 = true;
                        if (rsp.week == false)
                        {
                            if (rsd.rsl[i].jour == 0 || rsd.rsl[i].jour == 6)
                            {
                                as2 = false;
                            };
                        };
                        if (as2)
                        {
                            int hdeb = rsd.rsl[i].hdeb;
                            if (hdeb < rsp.hdeb) hdeb = rsp.hdeb;
                            if (hdeb < rsp.hfin)
                            {
                                int hfin = rsd.rsl[i].hfin;
                                if (hfin > rsp.hdeb)
                                {
                                    if (hfin > rsp.hfin) hfin = rsp.hfin;
                                    s += hfin - hdeb;

                                    // before is the slot where the clipped booking starts: hdeb
                                    // 500 in a window starting at 480 gives (500 - 480) / 60 = 0.
                                    int before = (hdeb - rsp.hdeb) / 60;
                                    int secs = hfin - hdeb;
                                    if (rsp.week == false)
                                    {
                                        rsr.tabj[rsd.rsl[i].jour-1] += secs;
                                    }
                                    else
                                    {
                                        rsr.tabj[rsd.rsl[i].jour] += secs;
                                    };

                                    // vk is what is left of the first, partial slot: 60 - (500 -
                                    // 480) = 40. It is booked on its own only when the start is
                                    // not on a slot boundary (vk 60) and the booking is at least
                                    // that long.
                                    int vk = 60 - (hdeb - (rsp.hdeb + before * 60));
                                    if (vk != 0 && vk != 60 && vk <= secs)
                                    {
                                        detailRoomStat drs = new detailRoomStat();
                                        drs.id = rsd.idRoom;
                                        drs.dt = rsd.rsl[i].startDate;
                                        drs.Value = vk;
                                        drs.tranche = before;
                                        rsr.drs.Add(drs);
                                        rsr.tab[before++] += vk;
                                        secs -= vk;
                                    };
                                    // Whole 60-unit slots follow. Continuing the example: 130 - 40
                                    // = 90, so slot 1 gets 60, leaving 30.
                                    while (secs > 60 && before < taille)
                                    {
                                        detailRoomStat drs1 = new detailRoomStat();
                                        drs1.id = rsd.idRoom;
                                        drs1.dt = rsd.rsl[i].startDate;
                                        drs1.Value = 60;
                                        drs1.tranche = before;
                                        rsr.drs.Add(drs1);
                                        rsr.tab[before++] += 60;
                                        secs -= 60; ;
                                    };
                                    // The remainder, here 30, goes into the next slot, giving 40 +
                                    // 60 + 30 = 130 in total. A booking starting on a boundary,
                                    // such as 480 to 600, gives 60 in slot 0 and 60 in slot 1.
                                    if (secs >= 0 && before < taille)
                                    {
                                        detailRoomStat drs2 = new detailRoomStat();
                                        drs2.id = rsd.idRoom;
                                        drs2.dt = rsd.rsl[i].startDate;
                                        drs2.Value = secs;
                                        drs2.tranche = before;
                                        rsr.drs.Add(drs2);
                                        rsr.tab[before] += secs;
                                    };

                                };
                            };
                            s1 = 0;
                        };
                    };
                    s1 = 0;
                    for (int i = 0; i < taille; i++)
                    {
                        s1 += rsr.tab[i];
                    };
                    // A mismatch is reported in rsr.error rather than thrown, so callers must
                    // check error before using totalMinutes.
                    if (s != s1)
                    {
                        rsr.error += "!!! testeStats somme des totaux différents! " + s.ToString() + " " + s1.ToString()+ "\r\n";
                    }
                    else
                    {
                        rsr.totalMinutes = s;
                    };
                };
            }
            catch (System.Exception excpt)
            {
                rsr.error += "testeStats Exception: " + excpt.Message+"\r\n";
            };
            return rsr;
        }


    }

}
