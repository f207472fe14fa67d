using System;
using System.Threading.Tasks;

/// <summary>
/// Converts each file named on the command line and prints the image paths, "" on failure.
/// </summary>
class Program
{
    static async Task Main(string[] args)
    {
        foreach (string path in args)
        {
            Console.WriteLine(await new FileConvert.FileConvert().convert(path));
        }
    }
}
