/*
 * Static utilities that parse integers written in decimal or with a 0x hex prefix, turn dotted
 * command numbers into one integer, and locate the running assembly. The overload with a default
 * wraps the one with the ref flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.IO;


namespace SettingsConverter
{
    public static class Helpers
    {
        public static int GetINT(string TheString, int Default)
        {
            bool ok = true;
            var value = GetINT(TheString, ref ok);
            if (ok == false)
            {
                return Default;
            }
            else
            {
                return value;
            }
        }


        public static int GetINT(string TheString, ref bool ok)
        {
            // ok is changed to false in the case of conversion errors

            ok = true;
            try
            {
                // Padding with two spaces lets Substring(0, 2) work on strings shorter than two
                // characters, so "" or "5" reaches the decimal branch instead of throwing.
                if ((TheString + "  ").Substring(0, 2) == "0x")
                {
                    return int.Parse(TheString.Remove(0, 2), System.Globalization.NumberStyles.HexNumber);
                }
                else
                {
                    return int.Parse(TheString);
                }
            }
            catch (Exception)
            {
                ok = false;
                // Every parse failure ends here, including overflow and null input; 0 is also a
                // valid result, so callers must check ok.
                return 0;   // dummy
            }
        }



        public static int convertManagerCommands(string command)
        {
            // check for internal or external
            // check for point

            string[] parts = command.Split('.');

            if (parts.Count() == 2)
            {
                // interpret, it must be only numbers
                int a = Helpers.GetINT(parts[0], 0);
                // A one-digit minor is a command number, so "3.5" is 3.05.
                if (parts[1].Length == 1)
                {
                    // add 0 to the front
                    parts[1] = "0" + parts[1];
                }
                int b = Helpers.GetINT(parts[1], 0);
                // Example: "3.5" becomes "3" and "05", giving 3*100+5 = 305, while "3.12" gives
                // 312; an unparsable part counts as 0.
                return a * 100 + b;
            }

            // A string without exactly one dot is parsed whole, so "1.2.3" fails and yields 0.
            return Helpers.GetINT(command, 0);
        }


        public static string AssemblyDirectory
        {
            get
            {
                string codeBase = Assembly.GetExecutingAssembly().CodeBase;
                UriBuilder uri = new UriBuilder(codeBase);
                // CodeBase is a file URI, so escapes such as %20 are turned back into characters
                // before the directory is taken.
                string path = Uri.UnescapeDataString(uri.Path);
                return Path.GetDirectoryName(path).Trim();
            }
        }

        public static string AssemblyName
        {
            get
            {
                string codeBase = Assembly.GetExecutingAssembly().CodeBase;
                UriBuilder uri = new UriBuilder(codeBase);
                string path = Uri.UnescapeDataString(uri.Path);
                return Path.GetFileNameWithoutExtension(path).Trim();
            }
        }

        public static string DoubleDot(string name)
        {
            return name.Replace(".", "..");
        }

    }
}
