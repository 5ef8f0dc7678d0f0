/*
 * Static file helpers built on System.IO: existence checks, MD5 digests, whole-file byte reads and
 * writes, text and size queries, directory creation, deletion, and loading an AssetBundle from a
 * file's bytes. The methods share no state. IsExist, which accepts either a file or a directory
 * path, is the guard the other helpers use before touching the disk.
 */
using UnityEngine;
using System;
using System.Text;
using System.Security.Cryptography;
using System.IO;

namespace Outset
{
    /// <summary>
    /// 文件帮助类
    /// </summary>
    public class FileUtil
    {
        public FileUtil()
        {
        }

        /// <summary>
        /// 判断文件或者文件目录是否存在
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public static bool IsExist(string path)
        {
            // Returns true for a directory as well as a file, so a caller expecting a file can get
            // true for a folder path.
            return Directory.Exists(path) || File.Exists(path);
        }

        /// <summary>
        /// 获取文件的MD5值
        /// </summary>
        /// <returns>The M d5 string.</returns>
        /// <param name="path">Path.</param>
        public static string GetMD5(string path) {
            // A missing path yields an empty string instead of a digest.
            if (!IsExist(path))
            {
                return string.Empty;
            }
            MD5CryptoServiceProvider md5CSP = new MD5CryptoServiceProvider();
            // The file is hashed by streaming it through an 8 KB buffer rather than loading it
            // whole.
            FileStream file = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.Read, 8192);
            md5CSP.ComputeHash(file);
            file.Close();
            byte[] by = md5CSP.Hash;
            StringBuilder str = new StringBuilder();
            // Each hash byte becomes two lowercase hex digits, so the 16-byte MD5 yields a
            // 32-character string; for example, byte 0x0A becomes "0a".
            foreach (byte i in by) {
                str.Append(String.Format("{0:x2}", i));
            }
            return str.ToString();
        }

        public static void WriteFile(string file, byte[] bytes)
        {
            // FileMode.Create truncates any existing file, so afterwards the file holds exactly
            // the given bytes.
            FileStream stream = new FileStream(file, FileMode.Create);
            stream.Write(bytes, 0, bytes.Length);
            stream.Flush();
            stream.Close();
        }

        public static byte[] ReadFile(string file)
        {
            // Returns null rather than an empty array when the path is missing; otherwise it reads
            // the whole file into an array sized to its length.
            if (FileUtil.IsExist(file))
            {
                FileStream stream = File.OpenRead(file);
                byte[] bytes = new byte[stream.Length];
                stream.Read(bytes, 0, bytes.Length);
                stream.Close();
                return bytes;
            }
            return null;
        }

        public static string GetContent(string file)
        {
            return File.ReadAllText(file);
        }

        public static int GetSize(string file)
        {
            FileInfo info = new FileInfo(file);
            return (int)info.Length;
        }

        public static bool CreateDir(string path)
        {
            // Returns true without creating anything if the path already exists, whether as a file
            // or a directory.
            if (!FileUtil.IsExist(path))
            {
                return Directory.CreateDirectory(path) != null;
            }
            return true;
        }

        public static bool DelFile(string file)
        {
            if (FileUtil.IsExist(file))
            {
                File.Delete(file);
            }
            return false;
        }


        /// <summary>
        /// 从文件创建AssetBundle
        /// </summary>
        /// <returns>The asset bundle from file.</returns>
        /// <param name="path">Path.</param>
        public static UnityEngine.AssetBundle CreateAssetBundleFromFile(string path) {
            
            // Reads the whole file into memory, then builds the bundle from those bytes with
            // AssetBundle.LoadFromMemory.
            FileStream file111 = File.OpenRead(path);
            byte[] text111 = new byte[file111.Length];
            file111.Read(text111, 0, text111.Length);
            file111.Close();
            AssetBundle bundle = AssetBundle.LoadFromMemory(text111);
            return bundle;
        }
    }
}
