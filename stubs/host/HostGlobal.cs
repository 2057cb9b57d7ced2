// Stand-in for the host application's global object that BorrowEngine calls: the host shows its
// messages in a message box and writes a log file; here the message goes to standard output and
// the exception to standard error.
using System;

namespace Common
{
    public class GALVAZOGlobal
    {
        public static GALVAZOGlobal Instance { get; } = new GALVAZOGlobal();

        public HostMessageBox MessageBox { get; } = new HostMessageBox();

        public HostLogFile LogFile { get; } = new HostLogFile();
    }

    public class HostMessageBox
    {
        public void Show(string text)
        {
            Console.WriteLine(text);
        }
    }

    public class HostLogFile
    {
        public void AddToLog(Exception exception)
        {
            Console.Error.WriteLine(exception);
        }
    }
}
