/*
 * Static table translating old indexes to new ones: init resets it to identity, map overrides
 * single entries, and getMappedIndex reads them back.
 */
namespace SettingsConverter
{
    public static class AM_mapper
    {


        static int[] theMap = new int[10000];

        public static void init()
        {
            // all values must be initialized as 0..9999
            for (int ii = 0; ii < theMap.Length; ii++)
            {
                theMap[ii] = ii;
            }
        }

        public static void map(int oldindex, int newindex)
        {
            // Indexes outside 0..9999 throw IndexOutOfRangeException; mapping the same old index
            // again overwrites the earlier target.
            theMap[oldindex]  = newindex;
        }

        public static int getMappedIndex(int oldindex)
        {
            return theMap[oldindex];
        }

    }
}
