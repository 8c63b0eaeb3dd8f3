/*
 * Opens the existing memory-mapped file named "test", reads one length-prefixed string from its
 * start, prints it, then waits for a key.
 */
using System;
using System.IO;
using System.IO.MemoryMappedFiles;

namespace Chapter4.MemoryMappedRead
{
    class Program
    {
        static void Main(string[] args)
        {
            // OpenExisting throws unless another process has already created the "test" map and
            // still holds it open.
            using (MemoryMappedFile mmFile = MemoryMappedFile.OpenExisting("test"))
            {
                using (MemoryMappedViewStream vs = mmFile.CreateViewStream())
                {
                    BinaryReader reader = new BinaryReader(vs);
                    Console.WriteLine(reader.ReadString());
                }
                Console.ReadKey();
            }
        }
    }
}
