/*
 * Starts a pyftpdlib FTP server as a child Python process on a free loopback port, serving a fresh
 * temp folder with write access. It waits until the server accepts connections, then points the
 * static FTPFacade settings and logging at it. Those settings are process-wide static state, so
 * the assembly turns off xUnit test parallelization: each test's server and configuration stay in
 * place until its Dispose logs out, kills the process and deletes both temp folders. The static
 * helpers create temp folders and files, and drive WinForms forms from a background thread.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using Xunit;

using AllaDex.Soft.Development.dream_tools.Dream.FTP;
using AllaDex.Soft.Development.dream_tools.Dream.Log;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace AllaDex.Soft.Development.dream_tools.Tests
{
    /// <summary>
    /// テスト用に127.0.0.1の空きポートで起動するpyftpdlibのFTPサーバ(一時フォルダを公開)
    /// FTPFacadeの設定もこのサーバに向ける
    /// </summary>
    public sealed class FtpServer : IDisposable
    {
        public const string User = "dream";
        public const string Password = "tools";

        /// <summary>サーバが公開するフォルダ</summary>
        public readonly string Root = NewTempDir();
        /// <summary>ローカルの作業フォルダ</summary>
        public readonly string Local = NewTempDir();
        public readonly int Port;
        private readonly Process process;

        public FtpServer()
        {
            // Binding to port 0 makes the operating system pick an unused port. The listener is
            // stopped at once so the Python server can bind that same number.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            ProcessStartInfo psi = new ProcessStartInfo("/usr/bin/python3",
                "-m pyftpdlib -i 127.0.0.1 -p " + Port + " -w -d \"" + Root + "\" -u " + User + " -P " + Password);
            psi.UseShellExecute = false;
            psi.RedirectStandardOutput = true;
            psi.RedirectStandardError = true;
            process = Process.Start(psi);
            // Redirected output has to be read, or the child can block once a pipe buffer fills,
            // so both streams are drained asynchronously into empty handlers.
            process.OutputDataReceived += delegate { };
            process.ErrorDataReceived += delegate { };
            process.BeginOutputReadLine();
            process.BeginErrorReadLine();

            // Polls by opening and closing a TCP connection every 100 ms. After about a hundred
            // failed attempts, roughly ten seconds, the last SocketException is rethrown.
            for (int i = 0; ; i++)
            {
                try
                {
                    using (new TcpClient("127.0.0.1", Port)) { }
                    break;
                }
                catch (SocketException)
                {
                    if (i > 100) throw;
                    Thread.Sleep(100);
                }
            }

            FTPInfo info = new FTPInfo();
            info.HostNameOrIp = "127.0.0.1";
            info.ServerPort = Port;
            info.UserName = User;
            info.Password = Password;
            info.ServerWorkDirectoryPath = "/";
            info.LocalWorkDirectoryPath = Local;
            // The facade gets these settings before any test logs in, and console logging is
            // switched off to keep test output quiet.
            FTPFacade.FtpInfo(info);
            LogInfo log = new LogInfo();
            log.IsConsoleWrite = false;
            FTPFacade.LogInfo(log);
        }

        public static string NewTempDir()
        {
            string path = Path.Combine(Path.GetTempPath(), "dream_tools_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(path);
            return path;
        }

        /// <summary>ファイルを作る(フォルダも)</summary>
        public static string Write(string dir, string relative, string text)
        {
            string path = Path.Combine(dir, relative);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text);
            return path;
        }

        /// <summary>表示されたフォームを待ち、Loadが終わってから(アイドル時に)そのスレッドで操作する</summary>
        public static Thread OnForm<T>(Action<T> action) where T : Form
        {
            // Polls every 50 ms, up to 200 tries (about ten seconds), for a visible form of type
            // T. It then marshals onto that form's UI thread and waits for the next
            // Application.Idle, so the action runs once, after Load has finished. The handler
            // removes itself before acting, so it cannot fire twice.
            Thread th = new Thread(delegate()
            {
                T form = null;
                for (int i = 0; form == null && i < 200; i++)
                {
                    Thread.Sleep(50);
                    form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
                }
                //MonoではLoad中からVisibleになり、InvokeもLoad中に走りうる
                form.Invoke(new MethodInvoker(delegate
                {
                    EventHandler idle = null;
                    idle = delegate
                    {
                        Application.Idle -= idle;
                        action(form);
                    };
                    Application.Idle += idle;
                }));
            });
            th.Start();
            return th;
        }

        public static Control Find(Control form, string name)
        {
            // Searches child controls recursively; indexing the first result throws when no
            // control has that name.
            return form.Controls.Find(name, true)[0];
        }

        public void Dispose()
        {
            FTPFacade.Logout();
            // Logs the facade out before the server goes away. Kill on an already exited process
            // throws InvalidOperationException, which is ignored here.
            try { process.Kill(); process.WaitForExit(5000); } catch (InvalidOperationException) { }
            Directory.Delete(Root, true);
            Directory.Delete(Local, true);
        }
    }
}
