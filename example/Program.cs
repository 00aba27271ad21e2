using System;
using System.Collections.Generic;
using soldier;

namespace example
{
    /// <summary>
    /// Prints the texts of a menu file (*.MNU) or of a world message file, one per line with its index.
    /// </summary>
    public class Program
    {
        public static int Main(string[] p_args)
        {
            if (p_args.Length != 1)
            {
                Console.WriteLine("usage: example.exe <menu file .MNU | world message file>");
                return 1;
            }
            string _path = p_args[0];
            List<string> _texts;
            // A .MNU name is a menu file, anything else a world message file.
            if (_path.EndsWith(".MNU", StringComparison.OrdinalIgnoreCase))
                _texts = new CMenuManager().LoadFile(_path);
            else
                _texts = new CWorldManager().GetMessages(_path);
            for (int i = 0; i < _texts.Count; i++)
                Console.WriteLine(i + ": " + _texts[i]);
            return 0;
        }
    }
}
