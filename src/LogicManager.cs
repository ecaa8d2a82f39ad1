/*
 * Decodes a backslash-separated list of 14 numbers into two 16-bit delays, operator nibbles and
 * three 16-bit input selectors, each value built from the first byte as the high byte. A wrong
 * field count or any parse failure replaces all bytes with a fixed default set.
 */
using System;
using System.Linq;


namespace SettingsConverter
{
    public class LogicManager
    {
        int[] bytes;
        public LogicManager(string rawbytes)
        {
            // try to make myself from this

            // get all
            var allmembers = rawbytes.Split(new char[] { '\\' }, StringSplitOptions.RemoveEmptyEntries);

            this.bytes = new int[14];

            if (allmembers.Count() == this.bytes.Length)
            {

                // get this
                bool deok = true;
                for (int ii = 0; ii < this.bytes.Length; ii++)
                {
                    // The leading "0" turns a field written as "x12" into "0x12", which parses as
                    // hex to 18, while a plain decimal field only gains a harmless leading zero.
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
                    return;
                }

            }

            // no return was taken, so use some default
            LogWriter.logDEBUG("ERROR: wrong logicmanager value format <" + rawbytes + ">");
            // The default replaces the whole array, including entries already parsed before a
            // failure.
            this.bytes = new int[] { 0x00, 0x00, 0x00, 0x00, 0x12, 0x10, 0x20, 0x00, 0x00, 0xC9, 0x00, 0xeb, 0x00, 0xC9 };

        }


        public uint DelayOn()
        {
            // The first byte is the high byte, so 0x01 and 0x2C give 256 + 44 = 300.
            return (uint)(256 * this.bytes[0] + this.bytes[1]);
        }

        public uint DelayOff()
        {
            return (uint)(256 * this.bytes[2] + this.bytes[3]);
        }

        public int UnaryOperator1()
        {

            // This is the high nibble of byte 4: with the default 0x12 it is 1, while
            // BinaryOperator1 takes the low nibble, 2.
            return (this.bytes[4] >> 4)  & 0xF ;
        }

        public int UnaryOperator2()
        {
            return (this.bytes[5] >> 4) & 0xF;
        }

        public int UnaryOperator3()
        {

            return (this.bytes[6] >> 4) & 0xF;
        }

        public int BinaryOperator1()
        {
            return this.bytes[4] & 0xF;
        }

        public int BinaryOperator2()
        {
            return this.bytes[5] & 0xF;
        }

        public int InputSelector1()
        {
            return 256 * this.bytes[8] + this.bytes[9]; 
        }

        public int InputSelector2()
        {
            return 256 * this.bytes[10] + this.bytes[11]; 
        }

        public int InputSelector3()
        {
            return 256 * this.bytes[12] + this.bytes[13]; 
        }

    }
}
