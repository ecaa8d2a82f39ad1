using System;
using System.Linq;


namespace SettingsConverter
{
    /// <summary>
    /// Holds a 14-byte analog manager record parsed from backslash-separated number text.
    /// </summary>
    class AnalogManager
    {
        int[] bytes;
        public AnalogManager(string rawbytes)
        {
            // try to make myself from this

            // get all 
            // Empty entries are dropped, so a leading or doubled backslash does not shift the
            // fields.
            var allmembers = rawbytes.Split(new char[] { '\\' }, StringSplitOptions.RemoveEmptyEntries);

            this.bytes = new int[14];

            // Any count other than exactly 14 fields falls through to the defaults below.
            if (allmembers.Count() == this.bytes.Length)
            {

                // get this
                bool deok = true;
                for (int ii = 0; ii < this.bytes.Length; ii++)
                {
                    // The leading "0" makes an empty or "x.." field still parse: "x1F" becomes
                    // "0x1F" and is read as hex, "12" stays decimal.
                    var val = Helpers.GetINT("0" + allmembers[ii], ref deok);
                    if (deok == false)
                    {
                        // error abort
                        break;
                    }

                    this.bytes[ii] = val;
                }

                // if deok true -> everything worked, jump out
                if (deok)
                {
                    // A partly parsed record is never kept; one bad field replaces all 14 bytes
                    // with the defaults.
                    return;
                }

            }

            // no return was taken, so use some default
            LogWriter.logDEBUG("ERROR: wrong Analogmanager value format <" + rawbytes + ">");
            this.bytes = new int[] { 0x03, 0xE9, 0x03, 0xE9, 0x00, 0xC9, 0x00, 0xC9, 0x00, 0x00, 0x00, 0x00,  0x05, 0x00 };


        }


        public uint Analog_index1()
        {
            // Two bytes form a big-endian 16-bit value, e.g. 0x03, 0xE9 gives 1001.
            return (uint)( 256*this.bytes[0] + this.bytes[1]);
        }

        public uint Analog_index2()
        {
            return (uint)(256 * this.bytes[2] + this.bytes[3]);
        }

        public uint Logic_index1()
        {

            // se PEC Manual 3.5 Table28 Page80 & 81
            return (uint)(256 * this.bytes[4] + this.bytes[5]);
        }

        public uint Logic_index2()
        {
            return (uint)(256 * this.bytes[6] + this.bytes[7]);
        }


        /// <summary>
        /// Bytes are passed in stored order to BitConverter, which uses machine byte order
        /// (little-endian on usual Windows hosts).
        /// </summary>
        public float Analog_factor()
        {
            // concat 4 bytes and make float
            byte[] val32 = new byte[4];
            {
                val32[0] = (byte)this.bytes[8];
                val32[1] = (byte)this.bytes[9];
                val32[2] = (byte)this.bytes[10];
                val32[3] = (byte)this.bytes[11];
            }

            var output = BitConverter.ToSingle(val32, 0);
            return output;
        }

        public int Operators()
        {
            return this.bytes[12];
        }

        public int Function()
        {
            return this.bytes[13];
        }

    }
}
