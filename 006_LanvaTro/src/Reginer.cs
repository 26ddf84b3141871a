/*
 * Keeps a single text value in a fixed file under the Windows system32 folder. CreateFile makes
 * the file empty if it is missing, FileStreamWriter overwrites it, and ReaderFile reads back its
 * first line. ReaderFileRow reads any given file line by line, and GenerateKey turns a random DES
 * key into text.
 */
namespace LanvaTro
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Security.Cryptography;
    using System.Text;

    public class Reginer
    {
        /// <summary>
        /// If windir is unset, the null concatenates as empty and the path becomes
        /// \system32\WMValues.bmp on the current drive.
        /// </summary>
        public string TryBillValuesFile = Environment.GetEnvironmentVariable("windir") + "\\system32\\WMValues.bmp";

        /// <summary>
        /// Each call makes a new random 8-byte DES key, and ASCII decoding turns bytes above 127
        /// into '?'.
        /// </summary>
        public string GenerateKey()
        {
            DESCryptoServiceProvider provider = (DESCryptoServiceProvider) DES.Create();
            return Encoding.ASCII.GetString(provider.Key);
        }

        public string ReaderFile()
        {
            StreamReader reader = null;
            string str = "";
            try
            {
                // The byte-order mark that FileStreamWriter's UTF-16 encoding writes is detected
                // first, so Encoding.Default applies only when no mark is present.
                reader = new StreamReader(this.TryBillValuesFile, Encoding.Default);
                // An empty file makes ReadLine return null, so Trim throws and the catch returns
                // ''.
                str = reader.ReadLine().Trim();
                reader.Close();
            }
            catch
            {
                if (reader != null)
                {
                    reader.Close();
                }
                str = "";
            }
            return str.Trim();
        }

        public List<string> ReaderFileRow(string BelratorAPPPathFile)
        {
            List<string> list = new List<string>();
            // Throws if the file is missing, since nothing here catches. Disposing the reader also
            // closes this stream.
            FileStream stream = File.Open(BelratorAPPPathFile, FileMode.Open);
            using (StreamReader reader = new StreamReader(stream))
            {
                while (!reader.EndOfStream)
                {
                    list.Add(reader.ReadLine());
                }
            }
            return list;
        }

        public bool FileStreamWriter(string WriterValue)
        {
            try
            {
                StreamWriter writer = new StreamWriter(this.TryBillValuesFile, false, new UnicodeEncoding());
                writer.Write(WriterValue);
                writer.Flush();
                writer.Close();
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Returns "0" when the file already exists or was created empty, and "2" when creation
        /// fails.
        /// </summary>
        public string CreateFile()
        {
            try
            {
                if (!File.Exists(this.TryBillValuesFile))
                {
                    new FileStream(this.TryBillValuesFile, FileMode.Create).Close();
                }
            }
            catch
            {
                return "2";
            }
            return "0";
        }
    }
}
