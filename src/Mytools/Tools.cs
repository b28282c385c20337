/*
 * A small logger: Log makes the folder through CreateAllDirectory, writes a header row when the
 * file is new, appends one timestamped CSV line per call, and renames files over 2 MiB so the next
 * call starts a fresh file.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.IO;

namespace Mytools
{
    public class Tools
    {
        /// <summary>
        /// A dot in the last segment marks it as a file name, which is dropped: "C:\a\b.csv"
        /// creates C:\a, while "C:\a\b" creates C:\a\b; a path without a backslash does nothing,
        /// and any exception is caught and discarded.
        /// </summary>
        public void CreateAllDirectory(string strPath)
        {
            try
            {
                string strPathx;
                int nIndex = strPath.LastIndexOf(@"\");

                if (nIndex > -1)
                {
                    if (strPath.Substring(nIndex + 1).LastIndexOf(".") > -1)
                    {
                        strPathx = strPath.Substring(0, nIndex);
                    }
                    else
                    {
                        strPathx = strPath;
                    }

                    if (!Directory.Exists(strPathx))
                    {
                        Directory.CreateDirectory(strPathx);
                    }
                }
            }
            catch (Exception)
            {
            }
        }
        public string GetDirectory()
        {
            return Application.StartupPath;
        }

        /// <summary>
        /// Fields run from year down to millisecond, so the strings sort in time order and can be
        /// used inside file names.
        /// </summary>
        public string GetCurrentTimeAsString()
        {
            return DateTime.Now.ToString("yyyy_MM_dd_HH_mm_ss_fff");
        }


        public void Log(string strPath, string strText, string strTitle)
        {
            // The header is written only when the file does not exist, so each file started after
            // a rotation gets its own header on the next call.
            if (!File.Exists(strPath))
            {
                FileInfo fi = new FileInfo(strPath);
                CreateAllDirectory(fi.DirectoryName);
                using (StreamWriter swy = new StreamWriter(strPath, true))
                {
                    StringBuilder sbt = new StringBuilder();
                    sbt.Append("时间,").Append(strTitle);
                    swy.WriteLine(sbt);
                    swy.Flush();
                    swy.Close();
                }
            }

            using (StreamWriter sw = new StreamWriter(strPath, true))
            {
                StringBuilder sb = new StringBuilder();
                sb.Append(GetCurrentTimeAsString()).Append(",").Append(strText);
                sw.WriteLine(sb);
                sw.Flush();
                sw.Close();
            }


            FileInfo fiStream = new FileInfo(strPath);
            // The size is checked after appending: past 2,097,152 bytes, "x\Err.csv" is renamed
            // "x\Err_<timestamp>.csv", with the stamp inserted before the file name's extension.
            if (fiStream.Exists && fiStream.Length > (2048 * 1024))
            {
                string strPathTar;   //新文件名
                int nIndex = strPath.Length - Path.GetExtension(strPath).Length;
                strPathTar = strPath.Substring(0, nIndex) + "_" + GetCurrentTimeAsString() + strPath.Substring(nIndex);
                fiStream.MoveTo(strPathTar);
            }

        }


        public void ErrorLog(string str)
        {
            // The path is resolved against the process current directory, not against
            // GetDirectory.
            Log(Directory.GetCurrentDirectory() + "\\Log\\MorphologicalErrorLog.csv", str, "描述");
        }

    }
}
