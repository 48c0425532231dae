using System.IO;
using System.Linq;
using System.Threading;

// Stand-in for the setup's self-extracting archive, run as SoltaTix runs it ("-d<folder> -s"):
// it takes a second, unpacks an MSI file into the folder and ends with exit code 0.
class ArchiveStandIn
{
    static int Main(string[] args)
    {
        string folder = args.First(a => a.StartsWith("-d")).Substring(2);
        Thread.Sleep(1000);
        File.WriteAllText(Path.Combine(folder, "Setup_Tormera.msi"), "msi");
        return 0;
    }
}
