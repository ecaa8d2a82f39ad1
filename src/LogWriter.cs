/*
 * Process-wide logging: init opens the file and sets the debug flags, log writes every line to the
 * file and to Userdiagnostics, and Close releases the file. log and logDEBUG depend on init having
 * set the file name and the list.
 */
using System.Collections.Generic;
using System.IO;


namespace SettingsConverter
{
    public static class LogWriter
    {

        static StreamWriter theWriter;
        static string theFile;
        static bool debug;
        static bool debug_message;

        public static List<string> Userdiagnostics;


        public static void init(string file, bool _debug, bool _debug_message)
        {
            debug = _debug;
            debug_message = _debug_message;
            // Opened without append, so each init truncates the existing file.
            theWriter = new StreamWriter(file);
            theFile = file;
            Userdiagnostics = new List<string>();
        }

        public static void logDEBUG(string txt)
        {
            if (debug)
            {
                theWriter = theWriter ?? new StreamWriter(theFile, true);
                theWriter.WriteLine("DEBUG: " + txt);
                // Flushing after every line keeps the file complete even if Close is never called.
                theWriter.Flush();
            }
        }

        public static void log(string txt)
        {
            // After Close the file is opened again and appended to.
            theWriter = theWriter ?? new StreamWriter(theFile, true);
            theWriter.WriteLine(txt);
            theWriter.Flush();
            // Userdiagnostics keeps growing across Close; only init replaces it.
            Userdiagnostics.Add(txt);
        }

        public static void messageDEBUG(string txt)
        {
            if (debug_message)
            {
                System.Windows.Forms.MessageBox.Show(txt);
            }
        }

        public static void Close()
        {
            if (theWriter != null)
            {
                theWriter.Close();
            }
            // Setting the writer to null is what makes the next log reopen the file in append
            // mode.
            theWriter = null;
        }
    }
}
