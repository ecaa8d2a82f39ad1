/*
 * Holds named float values in one static dictionary that lasts for the whole process; store
 * inserts or overwrites a value, and get reads it back.
 */
using Obtanix.SettingsConversion;
using System.Collections.Generic;



// local storage
namespace SettingsConverter
{
    public static class GeneralStorage
    {

        static Dictionary<string, float> Mainlist = new Dictionary<string, float>();

        public static void store(string name, float value)
        {
            if (Mainlist.ContainsKey(name))
            {
                Mainlist[name] = value;
            }
            else
            {
                Mainlist.Add(name, value);
            }
        }

        public static float get(string name)
        {
            float output;

            if(Mainlist.TryGetValue(name, out output) == false)
            {
                // An unknown name reads as 0, so a value that was never stored looks the same as a
                // stored 0.
                output = 0.0f;
            }

            return output;
        }


    }
}
