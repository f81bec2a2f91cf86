using System;
using System.Runtime.InteropServices;

namespace Tests
{
    /// <summary>
    /// The test program's entry point: xunit's console runner, then an immediate exit, since
    /// Mono's runtime shutdown aborts the threads Windows Forms left behind and at times crashes.
    /// </summary>
    static class Program
    {
        [DllImport("libc")]
        static extern void _exit(int status);

        static int Main(string[] args)
        {
            int result = Xunit.Runner.InProc.SystemConsole.ConsoleRunner.Run(args).GetAwaiter().GetResult();
            Console.Out.Flush();
            _exit(result);
            return result;
        }
    }
}
