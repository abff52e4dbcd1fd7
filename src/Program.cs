/*
 * Captures a rectangle of the screen and writes it as a PNG, either to a file or as base64 text on
 * standard output. Main reads the four edges and an output path from flag pairs, sizes a bitmap
 * from the edge differences, copies that screen area into it, and then chooses the output by
 * whether a path was given.
 */
using System;
using System.Drawing;
using System.IO;

namespace CaptureArea
{
    class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            int top = 0;
            int left = 0;
            // With no flags, the defaults capture a 2x2 area at the screen origin.
            int right = 2;
            int bottom = 2;
            string filePath = "";

            for (int i = 0; i < args.Length; i++)
            {
                string arg = args[i];
                switch (arg)
                {
                    case "-t":
                        // Each flag reads the following argument, so a trailing flag throws
                        // IndexOutOfRangeException and a non-numeric value throws FormatException;
                        // the value itself is visited next and falls to default.
                        top = Int32.Parse(args[i+1]);
                        continue;
                    case "-l":
                        left = Int32.Parse(args[i+1]);
                        continue;
                    case "-r":
                        right = Int32.Parse(args[i+1]);
                        continue;
                    case "-b":
                        bottom = Int32.Parse(args[i+1]);
                        continue;
                    case "-out":
                        filePath = args[i+1];
                        continue;
                    default:
                        continue;
                }
            }
            // Create bitmap
            Bitmap image = new Bitmap(right-left, bottom-top);

            // Get the graphics object of the bitmap
            Graphics g = Graphics.FromImage(image);
            // Size is right minus left by bottom minus top, so -l 10 -r 110 gives width 100.
            Rectangle boundsOfCopy = new Rectangle(left, top, right-left, bottom-top);

            // Copy the screen area into the bitmap
            g.CopyFromScreen(left, top, 0, 0, boundsOfCopy.Size);

            // If there is a specified file save it as a png, otherwise print the base64 encoded string
            if ( filePath.Length > 0)
            {
                image.Save(filePath, System.Drawing.Imaging.ImageFormat.Png);
            } else
            {
                MemoryStream ms = new MemoryStream();
                image.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
                string encodedImage;
                try {
                    // ToArray returns the whole written buffer, whatever the stream's position.
                    encodedImage = Convert.ToBase64String(ms.ToArray(), 0, ms.ToArray().Length);
                } catch (ArgumentNullException) {
                    return;
                }
                // writes base64 encoded png to std out
                Console.WriteLine("{0}", encodedImage);
            }
        }
    }
}
