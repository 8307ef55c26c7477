using System.IO;

namespace XBSystems
{
    /// <summary>
    /// fichier texte écrit ou lu ligne par ligne
    /// </summary>
    public class MyFile
    {
        private string _path;
        private StreamReader _reader;
        //la ligne lue
        private string _str;

        public MyFile(string lpath)
        {
            _path = lpath;
        }

        public bool exist()
        {
            return File.Exists(_path);
        }

        /// <summary>
        /// écrire le texte en une ligne, à la suite ou à la place du contenu ; crée les dossiers
        /// </summary>
        public void write(string ltext, bool lappend)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(_path)));
            if (lappend)
                File.AppendAllText(_path, ltext + "\n");
            else
                File.WriteAllText(_path, ltext + "\n");
        }

        /// <summary>
        /// lire la ligne suivante : sa longueur, -1 à la fin
        /// </summary>
        public int read()
        {
            if (_reader == null)
                _reader = new StreamReader(_path);
            _str = _reader.ReadLine();
            if (_str == null)
            {
                _reader.Close();
                _reader = null;
                return -1;
            }
            return _str.Length;
        }

        public string getStr()
        {
            return _str;
        }

        public string readAll()
        {
            return File.ReadAllText(_path);
        }
    }
}
