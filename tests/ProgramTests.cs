/*
 * Each test runs the program's entry point with command-line flags and captures what it prints by
 * redirecting Console.Out, then decodes the PNG it produces and checks its size and that every
 * pixel is white.
 */
using System;
using System.Drawing;
using System.IO;
using Xunit;

namespace CaptureArea.Tests
{
    // Runs the program's entry point as a user would; the screen is Xvfb started with -wr (white).
    public class ProgramTests
    {
        static string Run(params string[] args)
        {
            var output = new StringWriter();
            Console.SetOut(output);
            // Runs in this process, so the SetOut above captures whatever the program prints.
            AppDomain.CurrentDomain.ExecuteAssembly("CaptureArea.exe", args);
            return output.ToString();
        }

        static void AssertWhite(Bitmap image, int width, int height)
        {
            Assert.Equal(new Size(width, height), image.Size);
            for (int x = 0; x < width; x++)
                for (int y = 0; y < height; y++)
                    Assert.Equal(Color.White.ToArgb(), image.GetPixel(x, y).ToArgb());
        }

        [Fact]
        public void OutWritesPngFileOfTheArea()
        {
            string path = Path.GetTempFileName();
            // Left 3 to right 10 gives width 7; top 4 to bottom 9 gives height 5.
            Run("-l", "3", "-t", "4", "-r", "10", "-b", "9", "-out", path);
            using (var image = new Bitmap(path))
                AssertWhite(image, 7, 5);
            File.Delete(path);
        }

        [Fact]
        public void WithoutOutPrintsBase64PngOfTwoByTwoAtOrigin()
        {
            // Trim drops any trailing whitespace, such as a newline, that Base64 decoding would
            // reject.
            byte[] png = Convert.FromBase64String(Run().Trim());
            using (var image = new Bitmap(new MemoryStream(png)))
                AssertWhite(image, 2, 2);
        }

        [Fact]
        public void EmptyAreaIsRejected()
        {
            // Left equal to right gives an area of zero width.
            Assert.Throws<ArgumentException>(() => Run("-l", "5", "-r", "5"));
        }
    }
}
