/*
 * Runs the plug-in from the command line as the host would. It reads key=value lines into the
 * in-memory source settings, checks that the plug-in accepts the given source specification,
 * converts, then prints the messages, the notes and every target setting. It returns 0 after a
 * conversion and 1 on wrong arguments or a refused specification.
 */
using System;
using System.IO;
using Obtanix.SettingsConversion;
using SettingsConverter;

namespace Example
{
    /// <summary>
    /// Does the settings tool's part: loads a source settings file, asks the plug-in whether it
    /// converts from the given specification, runs the conversion and prints what came of it.
    /// </summary>
    static class Program
    {
        static int Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.WriteLine("usage: Example.exe <source specification> <source settings file>");
                return 1;
            }

            var settingsAccess = new SettingsAccess();
            foreach (var line in File.ReadAllLines(args[1]))
            {
                if (line.Trim() == "")
                {
                    continue;
                }
                // Splits at the first '=' only, so a value may itself hold '='; "A = x=y" gives
                // key "A" and value "x=y".
                var parts = line.Split(new[] { '=' }, 2);
                var value = parts[1].Trim();
                // Only the exact texts true and false become bools, as Copy.Flag is in the tests;
                // any other value, numbers included, stays a string.
                settingsAccess.Source[parts[0].Trim()] = value == "true" ? true : value == "false" ? false : (object)value;
            }

            var library = new SampleISettingsConversionLibrary2();
            Console.WriteLine("target specification: " + library.Specification);
            if (!library.CanConvertFrom(args[0]))
            {
                Console.WriteLine("cannot convert from <" + args[0] + ">");
                return 1;
            }

            var userMessages = new UserMessages();
            library.Convert(args[0], settingsAccess, userMessages);

            // Messages print grouped by kind, errors first, not in the order the plug-in added
            // them.
            userMessages.Errors.ForEach(text => Console.WriteLine("error: " + text));
            userMessages.Warnings.ForEach(text => Console.WriteLine("warning: " + text));
            userMessages.Informations.ForEach(text => Console.WriteLine("info: " + text));
            Console.WriteLine("notes: " + settingsAccess.Notes);
            foreach (var setting in settingsAccess.Target)
            {
                Console.WriteLine(setting.Key + "=" + setting.Value);
            }
            return 0;
        }
    }
}
