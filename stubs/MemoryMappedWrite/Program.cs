// Stand-in for the program that writes the region "test" that 001_Chapter4MemoryMappedRead reads.
// Mono's named memory maps are seen only inside one process, so this writer runs the unchanged
// MemoryMappedRead.exe in its own process (AppDomain.CurrentDomain.ExecuteAssembly) while it holds
// the region.
using System;
using System.IO;
using System.IO.MemoryMappedFiles;
using System.Text;

namespace Chapter4.MemoryMappedWrite
{
    class Program
    {
        static void Main(string[] args)
        {
            string text = string.Join(" ", args);
            // BinaryWriter.Write(string) puts a length prefix of at most 5 bytes before the text.
            using (MemoryMappedFile mmFile = MemoryMappedFile.CreateNew("test", Encoding.UTF8.GetByteCount(text) + 5))
            {
                using (MemoryMappedViewStream vs = mmFile.CreateViewStream())
                {
                    new BinaryWriter(vs).Write(text);
                }
                AppDomain.CurrentDomain.ExecuteAssembly(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "MemoryMappedRead.exe"));
            }
        }
    }
}
