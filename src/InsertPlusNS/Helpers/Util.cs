/*
 * Converts between "#RRGGBB" hex text and WPF colours: parsing always sets alpha to 255, and
 * formatting drops alpha.
 */
using Microsoft.ApplicationInsights;
using System;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace InsertPlusNS.Helpers
{
    class Util
    {
        public static SolidColorBrush GetColorFromHexa(string hexaColor)
        {
            try
            {
                // Every "#" is removed, then the first six characters are read as red, green and
                // blue pairs, and any characters after them are ignored.
                string hexColor = hexaColor.Replace("#", string.Empty);

                byte r = (byte)(Convert.ToUInt32(hexColor.Substring(0, 2), 16));
                byte g = (byte)(Convert.ToUInt32(hexColor.Substring(2, 2), 16));
                byte b = (byte)(Convert.ToUInt32(hexColor.Substring(4, 2), 16));

                return new SolidColorBrush(Color.FromArgb(255, r, g, b));
            }
            catch (ArgumentOutOfRangeException ex)
            {
                // Input shorter than six hex digits ends here with a default brush instead of an
                // exception.
                return new SolidColorBrush();
            }
            catch (Exception e)
            {
                // Null input or non-hex digits also give a default brush.
                return new SolidColorBrush();
            }


        }

        public static string GetHexaFromColor(Color color)
        {
            char[] nibbleHex = { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9', 'A', 'B', 'C', 'D', 'E', 'F' };

            byte[] rgb = new byte[] { color.R, color.G, color.B };
            char[] hexDigits = new char[rgb.Length * 2];
            for (int i = 0; i < rgb.Length; i++)
            {
                int value = rgb[i];
                // Each byte splits into a high nibble (value >> 4) and a low nibble (value & 15);
                // 200 gives 12 and 8, written "C8".
                hexDigits[i * 2] = nibbleHex[value >> 4];
                hexDigits[(i * 2) + 1] = nibbleHex[value & 15];
            }

            // The result is always "#" followed by six uppercase hex digits.
            return string.Format("#{0}", new string(hexDigits));
        }
    }
}
