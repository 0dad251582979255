// Stand-in for the page renderer. Mono's System.Windows.Forms.WebBrowser hands its work to this
// engine when MONO_BROWSER_ENGINE=webkit and this assembly (mono-webkit) is beside the exe or on
// MONO_PATH. It keeps the tab's history, fetches each page (http, https, file; about:blank has no
// content) and stores it in the cache folder that the wininet stand-in reads (WININET_CACHE,
// default: wininet-cache in the temporary folder). Nothing is drawn.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Text;
using System.Threading;
using Mono.WebBrowser;
using Mono.WebBrowser.DOM;

#pragma warning disable 67

namespace Mono.WebKit
{
	public class WebBrowser : IWebBrowser, INavigation
	{
		private List<string> history = new List<string>();
		private int current = -1;
		private string loaded;
		private int loads;
		private int pending;
		private IDocument document;
		private System.Windows.Forms.Control control;

		public WebBrowser()
		{
			document = (IDocument)new DocumentProxy(this).GetTransparentProxy();
		}

		public bool Load(IntPtr handle, int width, int height)
		{
			control = System.Windows.Forms.Control.FromHandle(handle);
			return true;
		}
		public void Shutdown() { }
		public void FocusIn(FocusOption focus) { }
		public void FocusOut() { }
		public void Activate() { }
		public void Deactivate() { }
		public void Resize(int width, int height) { }
		public void Render(byte[] content) { }
		public void Render(string html) { }
		public void Render(string html, string uri, string contentType) { }
		public void ExecuteScript(string script) { }
		public bool Initialized { get { return true; } }
		public IWindow Window { get { return null; } }
		public IDocument Document { get { return document; } }
		public bool Offline { get; set; }
		public INavigation Navigation { get { return this; } }

		public event NodeEventHandler KeyDown, KeyPress, KeyUp, MouseClick, MouseDoubleClick, MouseDown,
			MouseEnter, MouseLeave, MouseMove, MouseUp;
		public event EventHandler Focus;
		public event CreateNewWindowEventHandler CreateNewWindow;
		public event AlertEventHandler Alert;
		public event LoadStartedEventHandler LoadStarted;
		public event LoadCommitedEventHandler LoadCommited;
		public event ProgressChangedEventHandler ProgressChanged;
		public event LoadFinishedEventHandler LoadFinished;
		public event StatusChangedEventHandler StatusChanged;
		public event SecurityChangedEventHandler SecurityChanged;
		public event ContextMenuEventHandler ContextMenuShown;
		public event NavigationRequestedEventHandler NavigationRequested;

		public bool CanGoBack { get { return current > 0; } }
		public bool CanGoForward { get { return current < history.Count - 1; } }
		public int HistoryCount { get { return history.Count; } }

		public bool Back()
		{
			if (!CanGoBack)
				return false;
			Go(-1, true);
			return true;
		}

		public bool Forward()
		{
			if (!CanGoForward)
				return false;
			Go(1, true);
			return true;
		}

		public void Home() { Go("about:blank"); }
		public void Reload() { Reload(ReloadOption.None); }
		public void Reload(ReloadOption option) { Start(); }
		public void Go(int index) { Go(index, false); }
		public void Go(string url, LoadFlags flags) { Go(url); }

		public void Go(int index, bool relative)
		{
			int target = relative ? current + index : index;
			if (target >= 0 && target < history.Count)
			{
				current = target;
				Start();
			}
		}

		public void Go(string url)
		{
			// A new address drops the forward entries.
			history.RemoveRange(current + 1, history.Count - current - 1);
			history.Add(new Uri(url).AbsoluteUri);
			current++;
			Start();
		}

		public void Stop()
		{
			pending = 0;
		}

		private void Start()
		{
			string address = history[current];
			int id = ++loads;
			pending = id;
			SynchronizationContext context = SynchronizationContext.Current;
			if (LoadStarted != null)
				LoadStarted(this, new LoadStartedEventArgs(address, null));
			ThreadPool.QueueUserWorkItem(delegate
			{
				Fetch(address);
				context.Post(delegate { Finish(id, address); }, null);
			});
		}

		private void Finish(int id, string address)
		{
			if (id != pending)
				return;
			pending = 0;
			loaded = address;
			if (LoadCommited != null)
				LoadCommited(this, new LoadCommitedEventArgs(address));
			if (LoadFinished != null)
				LoadFinished(this, new LoadFinishedEventArgs(address));
			// Mono's control never raises these itself; a real engine has them raised after a load.
			foreach (string name in new[] { "OnCanGoBackChanged", "OnCanGoForwardChanged" })
				control.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { EventArgs.Empty });
		}

		/// <summary>
		/// Stores the page in the cache folder, one file per address, named by the address with
		/// each byte outside A-Z a-z 0-9 . _ - written as %XX. A failed fetch stores nothing.
		/// </summary>
		private static void Fetch(string address)
		{
			try
			{
				Uri uri = new Uri(address);
				byte[] content;
				if (uri.IsFile)
					content = File.ReadAllBytes(uri.LocalPath);
				else if (uri.Scheme == "http" || uri.Scheme == "https")
				{
					using (WebResponse response = WebRequest.Create(uri).GetResponse())
					using (MemoryStream memory = new MemoryStream())
					{
						response.GetResponseStream().CopyTo(memory);
						content = memory.ToArray();
					}
				}
				else
					return;

				string folder = Environment.GetEnvironmentVariable("WININET_CACHE");
				if (string.IsNullOrEmpty(folder))
					folder = Path.Combine(Path.GetTempPath(), "wininet-cache");
				Directory.CreateDirectory(folder);
				StringBuilder name = new StringBuilder();
				foreach (byte b in Encoding.UTF8.GetBytes(address))
				{
					char c = (char)b;
					if ((c >= 'A' && c <= 'Z') || (c >= 'a' && c <= 'z') || (c >= '0' && c <= '9') || c == '.' || c == '_' || c == '-')
						name.Append(c);
					else
						name.Append('%').Append(b.ToString("X2"));
				}
				File.WriteAllBytes(Path.Combine(folder, name.ToString()), content);
			}
			catch
			{
			}
		}

		/// <summary>
		/// The page as Mono's WebBrowser reads it: only Url answers, every other member is default.
		/// </summary>
		private class DocumentProxy : RealProxy
		{
			private WebBrowser owner;

			public DocumentProxy(WebBrowser owner) : base(typeof(IDocument))
			{
				this.owner = owner;
			}

			public override IMessage Invoke(IMessage msg)
			{
				IMethodCallMessage call = (IMethodCallMessage)msg;
				Type type = ((MethodInfo)call.MethodBase).ReturnType;
				object result = null;
				if (call.MethodName == "get_Url")
					result = owner.loaded;
				else if (type.IsValueType && type != typeof(void))
					result = Activator.CreateInstance(type);
				return new ReturnMessage(result, null, 0, call.LogicalCallContext, call);
			}
		}
	}
}
