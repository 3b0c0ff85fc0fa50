/*
 * Buffers text lines in memory and writes the whole buffer to a file, replacing the file's
 * contents each time. Write appends to the buffer and, when autoCompile is on, immediately
 * rewrites the file through CompileToFile. With the default settings every call therefore costs a
 * full rewrite. Read, WriteNew and the properties all act on the same buffer, target path and
 * encoder.
 */
namespace JALTANIA.Utility
{
    using System.Collections.Generic;
    using System.IO;
    using System.Text;
    using System;

    public class Log
    {
        public enum encodingMode
        {
            Unicode,
            ASCII,
            BigEndianUnicode,
            Default,

            UTF32,
            UTF7,
            UTF8,
        }

        private FileInfo myFile;
        private bool autoCompile;
        private Encoding encoder;
        private encodingMode mode;

        /// <summary>
        /// Defaults chain through the constructors: path Log/log.txt, autoCompile on, Unicode
        /// encoding.
        /// </summary>
        public Log() : this("Log/log.txt") { }
        public Log(string file) : this(file, true) { }
        public Log(string file, bool useAutoCompile) : this(file, useAutoCompile, encodingMode.Unicode) { }
        private readonly List<string> logText = new List<string>();
        public Log(string file, bool useAutoCompile, encodingMode EncodingMode)
        {
            this.myFile = new FileInfo(file);
            this.autoCompile = useAutoCompile;
            this.encoder = GetEncoding(this.mode = EncodingMode);
        }

        public bool Read(string file)
        {
            try
            {
                // myFile is replaced before the read, so it keeps the new path even when reading
                // fails and false comes back. The lines read replace the buffer, and with
                // autoCompile on they are written straight back to that file.
                this.myFile = new FileInfo(file);
                string[] myLines = File.ReadAllLines(this.myFile.FullName);
                this.Reset();
                this.Write(myLines);
                return true;
            }
            catch
            {
                return false;
            }
        }
        public string[] ReadAllLines(string file)
        {
            try
            {
                return File.ReadAllLines(file);
            }
            catch
            {
                // Any failure, such as a missing file, yields null rather than an exception, so
                // callers must check for it.
                return null;
            }
        }
        public string ReadAllText(string file)
        {
            try
            {
                return File.ReadAllText(file);
            }
            catch
            {
                return null;
            }
        }
        public void Write(string text)
        {
            this.logText.Add(text);
            if (this.autoCompile)
            {
                this.CompileToFile();
            }
        }
        public void Write(string[] textArray)
        {
            // Lines are all added first and the file is written once at the end, not once per
            // line.
            for (int i = 0; i < textArray.Length; i++)
            {
                this.logText.Add(textArray[i]);
            }
            if (this.autoCompile)
            {
                this.CompileToFile();
            }
        }
        public void WriteNew(string[] textArray, encodingMode mode)
        {
            // Clears the buffer, so the file ends up holding only textArray.
            this.Reset();
            this.Write(textArray);
            this.encoder = GetEncoding(this.mode = mode);
            this.CompileToFile();
        }

        public void Reset()
        {
            this.logText.Clear();
        }
        public bool CompileToFile()
        {
            // Both short overloads write with the encoding chosen last.
            return this.CompileToFile(this.myFile.FullName, this.mode);
        }
        public bool CompileToFile(string file)
        {
            return this.CompileToFile(file, this.mode);
        }
        public bool CompileToFile(string file, encodingMode encoding)
        {
            try
            {
                FileInfo myFile = new FileInfo(file);
                // Missing parent folders are created first; Directory is null when the path has no
                // parent.
                if (myFile.Directory != null && !myFile.Directory.Exists)
                {
                    Directory.CreateDirectory(myFile.Directory.FullName);
                }
                this.encoder = GetEncoding(this.mode = encoding);
                // WriteAllLines overwrites any existing file. A null encoder, from a mode outside
                // the enum, makes it throw, and like any IO error that is caught and reported as
                // false.
                File.WriteAllLines(myFile.FullName, this.logText.ToArray(), this.encoder);
                return true;
            }
            catch
            {
                return false;
            }
        }
        private Encoding GetEncoding(encodingMode encodingEnum)
        {
            switch (encodingEnum)
            {
                case encodingMode.ASCII:
                    return Encoding.ASCII;
                case encodingMode.BigEndianUnicode:
                    return Encoding.BigEndianUnicode;
                case encodingMode.Default:
                    return Encoding.Default;
                case encodingMode.Unicode:
                    return Encoding.Unicode;
                case encodingMode.UTF32:
                    return Encoding.UTF32;
                case encodingMode.UTF7:
                    return Encoding.UTF7;
                case encodingMode.UTF8:
                    return Encoding.UTF8;
            }
            // Reached only for values outside the enum, for example a cast integer.
            return null;
        }

        #region --------Property--------
        public bool AutoCompile
        {
            get { return this.autoCompile; }
            set { this.autoCompile = value; }
        }
        public string LogPath
        {
            get { return this.myFile.FullName; }
            set { this.myFile = new FileInfo(value); }
        }
        public string LogText
        {
            // Lines are joined with no separator, so the line breaks the file gets are absent
            // here.
            get { return string.Concat(this.logText.ToArray()); }
        }
        public encodingMode EncodingMode
        {
            get { return this.mode; }
        }
        public int LogTextCount
        {
            get { return this.logText.Count; }
        }
        #endregion
    }
}
