/*
 * Each test starts a fresh Form1 through Ui.Start, drives it by menu clicks, key presses and typed
 * addresses, then checks the title, menus, panels and the one visible tab. Pages come from the
 * local server in Ui, and the tests lean on its per-path hit counts, its 1.5 s delay under /slow/
 * and its unclosed title under /open/. Ui.Answer is set up before the click that opens a dialog,
 * so that its timer, ticking while the dialog is up, can find and end it. Tests share the registry
 * Favorites value, the cache folder and the server, and run one at a time.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using OpenNETCF.WindowsCE;
using Xunit;
using static IExploser.Tests.Ui;

namespace IExploser.Tests
{
    /// <summary>One test a job of the program, through Form1 as a user reaches it.</summary>
    public class JobTests
    {
        static string MessageText(Form box)
        {
            // The message box is itself a Form, and its text is read from its private msgbox_text
            // field. Closing it lets the job carry on.
            string text = (string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box);
            box.Close();
            return text;
        }

        [Fact]
        public void Start()
        {
            using (Form1 f = Ui.Start())
            {
                // The title is "IExploSer - " followed by the page's title or address, about:blank
                // at start.
                Assert.Equal("IExploSer - about:blank", f.Text);
                Assert.Equal(new[] { "Favoris", "Menu" }, f.Menu.MenuItems.Cast<MenuItem>().Select(i => i.Text));
                Assert.True(Find<TextBox>(f, "tbUrl").Visible);
                // Browser gives the single visible tab, which is the current one.
                Assert.Equal("about:blank", Browser(f).Url.AbsoluteUri);
                Assert.Single(Ui.Tabs(f));
            }
        }

        [Fact]
        public void GoToAddress()
        {
            using (Form1 f = Ui.Start())
            {
                Type(f, Site + "A.html");
                // Type does not wait, so the loading panel and the first menu turning into Annuler
                // can be seen mid-load.
                Assert.True(Find<Panel>(f, "panelLoad").Visible);
                Assert.Equal("Annuler", f.Menu.MenuItems[0].Text);
                Wait(f);
                // The server titles each page with its path, so the finished load shows "/A.html".
                Assert.Equal("IExploSer - /A.html", f.Text);
                Assert.Equal(Site + "A.html", Find<TextBox>(f, "tbUrl").Text);
                Assert.False(Find<Panel>(f, "panelLoad").Visible);

                // nowhere.html is not an absolute address: Aller must report a message mentioning
                // URI and leave the tab on A.html. Pump(1000) gives the 300 ms timer time to
                // answer.
                Func<string> message = Answer(MessageText);
                Find<TextBox>(f, "tbUrl").Text = "nowhere.html";
                Click(f, "Menu", "Navigation", "Aller");
                Pump(1000);
                Assert.Contains("URI", message());
                Assert.Equal(Site + "A.html", Browser(f).Url.AbsoluteUri);
                // Under /open/ the title tag never closes, and the title falls back to the full
                // address.
                Go(f, Site + "open/t.html");
                Assert.Equal("IExploSer - " + Site + "open/t.html", f.Text);
            }
        }

        [Fact]
        public void BackForwardHomeRefresh()
        {
            using (Form1 f = Ui.Start())
            {
                Go(f, Site + "A.html");
                Go(f, Site + "B.html");
                MenuItem forward = Menu(f, "Menu", "Navigation", "Suivante");
                // After two fresh loads nothing lies ahead, so Suivante is disabled.
                Assert.False(forward.Enabled);
                Key(f, Keys.D1);
                Wait(f);
                Assert.Equal(Site + "A.html", Browser(f).Url.AbsoluteUri);
                // Suivante turns enabled only if the engine reports the history change after a
                // load; the engine here raises OnCanGoForwardChanged from Finish.
                Assert.True(forward.Enabled);
                Click(f, "Menu", "Navigation", "Suivante");
                Wait(f);
                Assert.Equal(Site + "B.html", Browser(f).Url.AbsoluteUri);

                // Hits counts server requests per path. Actualiser must fetch B.html again,
                // raising its count by exactly one.
                int hits = Hits["/B.html"];
                Click(f, "Menu", "Navigation", "Actualiser");
                Wait(f);
                Assert.Equal(hits + 1, Hits["/B.html"]);
                Assert.Equal(Site + "B.html", Browser(f).Url.AbsoluteUri);

                // D2 goes home, which is about:blank.
                Key(f, Keys.D2);
                Wait(f);
                Assert.Equal("about:blank", Browser(f).Url.AbsoluteUri);
            }
        }

        [Fact]
        public void StopLoad()
        {
            using (Form1 f = Ui.Start())
            {
                Go(f, Site + "A.html");
                Type(f, Site + "slow/stop.html");
                Click(f, "Annuler");
                // The pump outlasts the server's 1.5 s delay. Stop clears the pending load id, so
                // the late finish is dropped and the tab keeps A.html and its title.
                Pump(2500);
                Assert.Equal("IExploSer - /A.html", f.Text);
                Assert.Equal(Site + "A.html", Browser(f).Url.AbsoluteUri);
            }
        }

        [Fact]
        public void Favourites()
        {
            string folder = Ui.Temp();
            Directory.CreateDirectory(Path.Combine(folder, "Sub"));
            // The registry value points Favoris at this folder, and the shortcut sits in the
            // subfolder Sub.
            File.WriteAllText(Path.Combine(folder, "Sub", "Fav.url"), "[InternetShortcut]\r\nURL=" + Site + "Sub/Cap.html\r\n");
            Microsoft.Win32.Registry.SetValue("HKEY_LOCAL_MACHINE\\System\\Explorer\\Shell Folders", "Favorites", folder);
            using (Form1 f = Ui.Start())
            {
                Answer(d =>
                {
                    TreeView tree = Find<TreeView>(d, "treeView1");
                    // Nodes[0] is the Sub folder and its first child is the Fav shortcut.
                    tree.SelectedNode = tree.Nodes[0].Nodes[0];
                    Click(d, "Ok");
                    return 0;
                });
                Click(f, "Favoris");
                Wait(f);
                Assert.Equal(Site + "Sub/Cap.html", Browser(f).Url.AbsoluteUri);
            }
        }

        [Fact]
        public void PageSource()
        {
            using (Form1 f = Ui.Start())
            {
                Go(f, Site + "A.html");
                Func<string> source = Answer(d =>
                {
                    string[] lines = Find<HTMLViewer>(d, "htmlViewer1").Lines;
                    Click(d, "OK");
                    return string.Join("\n", lines);
                });
                Click(f, "Menu", "Source");
                // The server's title for A.html must appear in the lines the source viewer loaded.
                Assert.Contains("<title>/A.html</title>", source());
            }
        }

        [Fact]
        public void PageLinks()
        {
            using (Form1 f = Ui.Start())
            {
                Func<string> message = Answer(MessageText);
                Click(f, "Menu", "Infos", "Liens");
                // At start the tab holds about:blank, which the engine never stores in the cache,
                // so Liens reports a cache miss.
                Assert.StartsWith("URL non trouvée dans le cache", message());

                Go(f, Site + "links/A.html");
                Answer(d =>
                {
                    // Index 1 is "two", whose x2.html resolves against links/A.html to
                    // links/x2.html.
                    Find<ListBox>(d, "listBox1").SelectedIndex = 1;
                    Click(d, "Ok");
                    return 0;
                });
                Click(f, "Menu", "Infos", "Liens");
                Wait(f);
                Assert.Equal(Site + "links/x2.html", Browser(f).Url.AbsoluteUri);
            }
        }

        [Fact]
        public void TabsOpenSwitchAndClose()
        {
            using (Form1 f = Ui.Start())
            {
                Type(f, Site + "slow/one.html");
                // D7 opens a second tab while the first still loads. Waiting plus two seconds
                // outlasts the delay, so the first tab finishes in the background, as its title in
                // the list shows, while the window keeps the new tab's title.
                Key(f, Keys.D7);
                Wait(f);
                Pump(2000);
                Assert.Equal("IExploSer - about:blank", f.Text);
                Click(f, "Menu", "Onglets", "Nouvel onglet");
                Wait(f);
                Go(f, Site + "three.html");
                Assert.Equal(3, Ui.Tabs(f).Length);
                Assert.True(Find<Panel>(f, "panelTab").Visible);
                MenuItem[] list = Menu(f, "Menu", "Onglets", "Liste").MenuItems.Cast<MenuItem>().ToArray();
                Assert.Equal(new[] { "/slow/one.html", "about:blank", "/three.html" }, list.Select(i => i.Text));
                // Only the current tab, the third, is checked in the list.
                Assert.Equal(new[] { false, false, true }, list.Select(i => i.Checked));

                list[0].PerformClick();
                Assert.Same(Ui.Tabs(f)[0], Browser(f));
                // From the first tab F8 wraps round to the last. Suivant and Précédent wrap the
                // same way at either end.
                Key(f, Keys.F8);
                Assert.Same(Ui.Tabs(f)[2], Browser(f));
                Click(f, "Menu", "Onglets", "Suivant");
                Assert.Same(Ui.Tabs(f)[0], Browser(f));
                Click(f, "Menu", "Onglets", "Précédent");
                Assert.Same(Ui.Tabs(f)[2], Browser(f));

                WebBrowser closed = Browser(f);
                // D8 disposes the current, last tab, and the new last tab becomes current.
                Key(f, Keys.D8);
                Assert.True(closed.IsDisposed);
                Assert.Equal(2, Ui.Tabs(f).Length);
                Assert.Same(Ui.Tabs(f)[1], Browser(f));
                WebBrowser[] all = Ui.Tabs(f);
                // The menu text carries its shortcut after a tab character, and Menu matches by
                // prefix. Closing all disposes every earlier tab and leaves one fresh blank tab
                // with the tab panel hidden.
                Click(f, "Menu", "Onglets", "Fermer", "Tous\t9");
                Wait(f);
                Assert.All(all, w => Assert.True(w.IsDisposed));
                Assert.Single(Ui.Tabs(f));
                Assert.Equal("about:blank", Browser(f).Url.AbsoluteUri);
                Assert.False(Find<Panel>(f, "panelTab").Visible);
            }
        }

        [Fact]
        public void ReopenInNewTab()
        {
            using (Form1 f = Ui.Start())
            {
                Type(f, Site + "slow/reopen.html");
                Key(f, Keys.Return);
                // These keys are pressed while the slow page still loads, when the committed
                // address is still about:blank. The second tab must end on the typed address.
                Key(f, Keys.F8);
                Key(f, Keys.F9);
                Wait(f);
                Assert.Equal(2, Ui.Tabs(f).Length);
                Assert.Same(Ui.Tabs(f)[1], Browser(f));
                Assert.Equal(Site + "slow/reopen.html", Browser(f).Url.AbsoluteUri);
            }
        }

        [Fact]
        public void AddressBarAndFullScreen()
        {
            using (Form1 f = Ui.Start())
            {
                MenuItem bar = Menu(f, "Menu", "Affichage", "Barre d'adresse");
                MenuItem full = Menu(f, "Menu", "Affichage", "Plein écran");
                // D4 hides the address bar, which Start showed visible, and its menu check follows
                // it.
                Key(f, Keys.D4);
                Assert.False(Find<Panel>(f, "panel1").Visible);
                Assert.False(bar.Checked);
                bar.PerformClick();
                Assert.True(Find<Panel>(f, "panel1").Visible);
                Assert.True(bar.Checked);

                // D0 toggles full screen, removing the menu and control box, and a second D0
                // restores both.
                Key(f, Keys.D0);
                Assert.Null(f.Menu);
                Assert.False(f.ControlBox);
                Assert.True(full.Checked);
                Key(f, Keys.D0);
                Assert.NotNull(f.Menu);
                Assert.True(f.ControlBox);
                Assert.False(full.Checked);
            }
        }

        [Fact]
        public void About()
        {
            using (Form1 f = Ui.Start())
            {
                Answer(d =>
                {
                    LinkLabel link = Find<LinkLabel>(d, "linkLabel1");
                    // OnLinkClicked is invoked by reflection to raise LinkClicked as a real click
                    // would, so About returns OK and Form1 opens the link's text in a new tab.
                    typeof(LinkLabel).GetMethod("OnLinkClicked", BindingFlags.NonPublic | BindingFlags.Instance)
                        .Invoke(link, new object[] { new LinkLabelLinkClickedEventArgs(link.Links[0]) });
                    return 0;
                });
                Click(f, "Menu", "A propos");
                Wait(f);
                Assert.Equal(2, Ui.Tabs(f).Length);
                Assert.Equal(new Uri(new About().linkLabel1.Text), Browser(f).Url);
            }
        }

        [Fact]
        public void CacheApi()
        {
            using (Form1 f = Ui.Start())
            {
                // Each load makes the engine store the page in the WININET_CACHE folder that Ui
                // set. The Cache calls then read that folder after the form is gone.
                foreach (string page in new[] { "c1.html", "c2.html", "c3.html" })
                    Go(f, Site + "cache/" + page);
            }
            Cache cache = new Cache();
            var found = new System.Collections.Generic.List<string>();
            for (Cache.InternetCacheEntryInfo i = cache.FindFirstUrlCacheEntry(Site + "cache/"); i != null; i = cache.FindNextUrlCacheEntry())
            {
                found.Add(i.SourceUrlName);
                Assert.Contains("/cache/c", File.ReadAllText(i.LocalFileName));
                Assert.Equal(new FileInfo(i.LocalFileName).Length, i.Size);
                // The entry's time is compared with the file's write time to within one second.
                Assert.Equal(File.GetLastWriteTimeUtc(i.LocalFileName), i.LastModifiedTime, TimeSpan.FromSeconds(1));
            }
            cache.Close();
            // Enumeration order is not part of the rule, so the found addresses are sorted first.
            Assert.Equal(new[] { "c1.html", "c2.html", "c3.html" }.Select(p => Site + "cache/" + p), found.OrderBy(s => s));
            // An address never fetched has no file, no entry and no cache group.
            Assert.Null(cache.RetrieveUrlCacheEntryFile(Site + "never.html"));
            Assert.Null(cache.FindFirstUrlCacheEntry(Site + "never.html"));
            Assert.False(cache.FindFirstUrlCacheGroup());
        }

        [Fact]
        public void Quit()
        {
            Form1 f = Ui.Start();
            Click(f, "Menu", "Quitter");
            Pump(300);
            // Quitter may either dispose or hide the form, and both count.
            Assert.True(f.IsDisposed || !f.Visible);
        }
    }
}
