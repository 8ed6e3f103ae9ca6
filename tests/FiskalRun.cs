using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Fiskal.Tests
{
    /// <summary>
    /// Fiskal.exe copied to a folder of its own with a Fiskal.exe.config that points CisDemoUrl at
    /// the CIS stand-in, started under mono on a free local port, and a demo certificate made by the script
    /// in stubs/. No licence file is ever made.
    /// </summary>
    public sealed class FiskalRun : IDisposable
    {
        public const string Password = "tajna";
        readonly Process stub;
        readonly string exe;
        readonly string root = Path.Combine(Path.GetTempPath(), "fiskal-tests-" + Guid.NewGuid().ToString("N"));

        public string Certificate { get; }

        public FiskalRun()
        {
            string bin = AppDomain.CurrentDomain.BaseDirectory;
            var free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            stub = Process.Start(new ProcessStartInfo("mono", Quote(Path.Combine(bin, "CisStub.exe")) + " " + port) { UseShellExecute = false, RedirectStandardOutput = true });
            stub.StandardOutput.ReadLine();

            Directory.CreateDirectory(root);
            exe = Path.Combine(root, "Fiskal.exe");
            File.Copy(Path.Combine(bin, "Fiskal.exe"), exe);
            File.WriteAllText(exe + ".config", File.ReadAllText(Path.Combine(bin, "Fiskal.exe.config"))
                .Replace("https://cistest.apis-it.hr:8449/", "http://127.0.0.1:" + port + "/"));
            Certificate = Path.Combine(root, "demo.p12");
            Assert.Equal(0, Start("bash", Quote(Path.Combine(bin, "make-demo-cert.sh")) + " " + Quote(Certificate) + " " + Password, root, null).ExitCode);
        }

        /// <summary>
        /// Runs `mono Fiskal.exe args` in a new folder holding the given files, with HOME set when
        /// home is given; returns that folder.
        /// </summary>
        public string Run(string args, string home, out int exitCode, params string[] nameThenContent)
        {
            string work = Path.Combine(root, Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(work);
            for (int i = 0; i < nameThenContent.Length; i += 2)
                File.WriteAllText(Path.Combine(work, nameThenContent[i]), nameThenContent[i + 1]);
            exitCode = Start("mono", Quote(exe) + " " + args, work, home).ExitCode;
            return work;
        }

        public static Process Start(string file, string args, string dir, string home)
        {
            var info = new ProcessStartInfo(file, args) { WorkingDirectory = dir, UseShellExecute = false, RedirectStandardOutput = true };
            if (home != null)
                info.EnvironmentVariables["HOME"] = home;
            var process = Process.Start(info);
            process.StandardOutput.ReadToEnd();
            Assert.True(process.WaitForExit(120000), file + " " + args);
            return process;
        }

        public static string Quote(string path)
        {
            return "\"" + path + "\"";
        }

        public void Dispose()
        {
            stub.Kill();
            Directory.Delete(root, true);
        }
    }

    [CollectionDefinition("Fiskal.exe")]
    public class FiskalRunCollection : ICollectionFixture<FiskalRun>
    {
    }
}
