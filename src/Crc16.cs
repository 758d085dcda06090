using System;
using System.Text;

namespace SysaVan
{
  public class Crc16
  {
    private readonly ushort[] table = new ushort[256];
    
    /// <summary>
    /// Computes the checksum given the actual message string
    /// </summary>
    /// <param name="s">Checked Message</param>
    /// <returns>CRC16 sum</returns>
    public static ushort ChecksumFromString(string s)
    {
      ushort val;
      Crc16 crc = new Crc16();
      // Non-ASCII characters are replaced during encoding, so different strings can give the same
      // checksum.
      byte[] bmessage = Encoding.ASCII.GetBytes(s);
      val = crc.Csum(bmessage);
      return val;
    }
    
    
    /// <summary>
    /// Finds a byte array's checksum
    /// </summary>
    /// <param name="bytes">Byte Array</param>
    /// <returns>Value of the byte array</returns>
    private ushort Csum(byte[] bytes)
    {
      ushort csum = 0;

      for (int i = 0; i < bytes.Length; i++)
      {
        // Low byte of the running sum XOR the next byte selects the table entry; the sum starts at
        // 0.
        byte b = (byte)(csum ^ bytes[i]);
        csum = (ushort)((csum >> 8) ^ table[b]);
      }

      return csum;
    }
    
    
    /// <summary>
    /// The table is rebuilt for every ChecksumFromString call because each call creates a new
    /// instance.
    /// </summary>
    private Crc16()
    {
      ushort value, temp, x;
      byte i;

      for (x = 0; x < table.Length; x++)
      {
        value = 0;
        temp = x;

        for (i = 0; i < 8; i++)
        {
          // Reflected form: bits are processed low-first, so 0xA001 is the bit-reversed polynomial
          // and shifts go right.
          if (((value ^ temp) & 0x0001) != 0)
          {
            value = (ushort)((value >> 1) ^ 0xA001);
          }
          else
          {
            value >>= 1;
          }

          temp >>= 1;
        }

        table[x] = value;
      }
    }
    
  }
}
