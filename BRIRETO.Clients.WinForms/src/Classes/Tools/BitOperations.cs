/*
 * Copies an int into a BitArray and back, with bit i of the array holding bit i of the int, lowest
 * bit first.
 */
using System.Collections;

namespace BRIRETO.Clients.WinForms.Classes.Tools
{
    public class BitOperations
    {
        public static void SetIntToBitArray(BitArray t, int value)
        {
            for (byte i = 0; i < t.Count; i++)
            {
                // With a 4-bit array, 5 gives true, false, true, false.
                t[i] = ((value >> i) & 1) == 1;
            }
        }

        public static int GetIntFromBitArray(BitArray t)
        {
            int nRet = 0;
            for (byte i = 0; i < t.Count; i++)
            {
                nRet |= t[i] ? 1 << i : 0;
            }
            return nRet;
        }
    }
}
