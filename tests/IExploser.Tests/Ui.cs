using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace IExploser.Tests
{
    /// <summary>
    /// Drives Form1 as a user would, and serves pages on 127.0.0.1: every path gives a page
    /// titled with that path, with the links "one" (x1.html) and "two" (x2.html); a path under
    /// /slow/ answers after 1.5 s, and one under /open/ never closes its title.
    /// </summary>
    static class Ui
    {
        public static readonly Dictionary<string, int> Hits = new Dictionary<string, int>();
        public static readonly string Site = Serve();

        static string Serve()
        {
            Environment.SetEnvironmentVariable("WININET_CACHE", Temp());
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            string site = "http://127.0.0.1:" + ((IPEndPoint)free.LocalEndpoint).Port + "/";
            free.Stop();
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(site);
            listener.Start();
            new Thread(() =>
            {
                while (true)
                {
                    HttpListenerContext c = listener.GetContext();
                    string path = c.Request.Url.AbsolutePath;
                    lock (Hits) Hits[path] = Hits.TryGetValue(path, out int n) ? n + 1 : 1;
                    if (path.StartsWith("/slow/")) Thread.Sleep(1500);
                    byte[] page = Encoding.UTF8.GetBytes("<html><head><title>" + path + (path.StartsWith("/open/") ? "" : "</title>") + "</head><body>" +
                        "<a href=\"x1.html\">one</a> <a href=\"x2.html\">two</a></body></html>");
                    c.Response.OutputStream.Write(page, 0, page.Length);
                    c.Response.Close();
                }
            }) { IsBackground = true }.Start();
            return site;
        }

        public static string Temp()
        {
            string dir = Path.Combine(Path.GetTempPath(), "iexploser-" + Guid.NewGuid());
            Directory.CreateDirectory(dir);
            return dir;
        }

        public static Form1 Start()
        {
            Form1 f = new Form1();
            f.Show();
            Wait(f);
            return f;
        }

        public static T Find<T>(Control c, string name) where T : Control
        {
            return (T)c.Controls.Find(name, true)[0];
        }

        public static WebBrowser[] Tabs(Form1 f)
        {
            return Find<Panel>(f, "panelWeb").Controls.Cast<WebBrowser>().ToArray();
        }

        public static WebBrowser Browser(Form1 f)
        {
            return Tabs(f).Single(w => w.Visible);
        }

        public static void Pump(int ms)
        {
            DateTime end = DateTime.Now.AddMilliseconds(ms);
            while (DateTime.Now < end) { Application.DoEvents(); Thread.Sleep(10); }
        }

        /// <summary>Pumps until the current tab is no longer busy, 10 s at most.</summary>
        public static void Wait(Form1 f)
        {
            DateTime end = DateTime.Now.AddSeconds(10);
            do { Application.DoEvents(); Thread.Sleep(10); } while (Browser(f).IsBusy && DateTime.Now < end);
        }

        public static MenuItem Menu(Form form, params string[] path)
        {
            Menu m = form.Menu;
            foreach (string text in path)
                m = m.MenuItems.Cast<MenuItem>().First(i => i.Text.StartsWith(text));
            return (MenuItem)m;
        }

        public static void Click(Form form, params string[] path)
        {
            Menu(form, path).PerformClick();
        }

        public static void Key(Control c, Keys key)
        {
            typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(c, new object[] { new KeyEventArgs(key) });
        }

        /// <summary>Types an address in the bar and presses Enter, without waiting.</summary>
        public static void Type(Form1 f, string address)
        {
            TextBox bar = Find<TextBox>(f, "tbUrl");
            bar.Text = address;
            Key(bar, Keys.Return);
        }

        public static void Go(Form1 f, string address)
        {
            Type(f, address);
            Wait(f);
        }

        /// <summary>
        /// Runs act on the next dialog that opens (found in Application.OpenForms) and gives back
        /// a function returning what act returned.
        /// </summary>
        public static Func<T> Answer<T>(Func<Form, T> act)
        {
            T result = default(T);
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 300 };
            timer.Tick += delegate
            {
                Form dialog = Application.OpenForms.Cast<Form>().LastOrDefault(d => !(d is Form1) && d.Visible);
                if (dialog == null) return;
                timer.Stop();
                result = act(dialog);
                // A dialog that act left open is ended, so that a broken job fails, not hangs.
                if (dialog.DialogResult == DialogResult.None) dialog.DialogResult = DialogResult.Abort;
            };
            timer.Start();
            return () => { timer.Dispose(); return result; };
        }
    }
}
