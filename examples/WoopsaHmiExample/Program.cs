/*
 * Starts an HMI server that publishes a BenchViewModel on the given port, then blocks until Ctrl+C
 * and disposes the server when the using block ends. BenchViewModel holds a title, a counter that
 * its Increment command raises, a gauge, and the path of a resource page.
 */
using System;
using System.Threading;
using WoopsaHmi;

namespace WoopsaHmiExample
{
    public class GaugeViewModel : WoopsaHmiObject
    {
        public double Value { get; set; } = 1.5;
    }

    // Published with its own members although the bench declares a GaugeViewModel.
    public class DialGaugeViewModel : GaugeViewModel
    {
        public string Dial { get; set; } = "analog";
    }

    public class BenchViewModel : WoopsaHmiObject
    {
        public BenchViewModel()
        {
            // The parameter is cast to string and parsed as an int, so a non-string, null or
            // non-numeric parameter throws; with a parameter of "3", Count goes from 0 to 3.
            Increment = new WoopsaCommand(parameter => Count += int.Parse((string)parameter));
        }

        public string Title { get; set; } = "Bench 1";
        public int Count { get; set; }
        public GaugeViewModel Gauge { get; set; } = new DialGaugeViewModel();
        public string ResourceUrlPage { get; set; } = "/resources/WoopsaHmiExample/index.html";
        public WoopsaCommand Increment { get; }
    }

    public static class Program
    {
        // Arguments: the port (default 8080) and an optional folder served at /files/.
        public static void Main(string[] args)
        {
            // A first argument that is not a whole number makes int.Parse throw before any server
            // is created.
            int port = args.Length > 0 ? int.Parse(args[0]) : 8080;
            string baseFilesDirectory = args.Length > 1 ? args[1] : null;
            using (WoopsaServerHmi server = WoopsaServerHmi.Create(new BenchViewModel(), baseFilesDirectory, port: port))
            {
                ManualResetEvent stop = new ManualResetEvent(false);
                Console.CancelKeyPress += (sender, e) =>
                {
                    // Cancelling the default termination lets Main leave the using block normally,
                    // so the server is disposed before the process ends.
                    e.Cancel = true;
                    stop.Set();
                };
                Console.WriteLine("Serving http://localhost:" + port + "/woopsa/ until Ctrl+C");
                // Blocks the main thread until the Ctrl+C handler sets the event.
                stop.WaitOne();
            }
        }
    }
}
