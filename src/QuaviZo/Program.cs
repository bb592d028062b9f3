using System;

namespace QuaviZo
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            Console.WriteLine("usage: QuaviZo.exe <data directory>");
            return 1;
        }
    }
}
