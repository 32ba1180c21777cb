// The host: plays Unity's part for the scripts (see README).
using System;

namespace MobileSnapSHOT.Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            Console.WriteLine("MobileSnapSHOT host");
            return 0;
        }
    }
}
