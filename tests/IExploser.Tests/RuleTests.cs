/*
 * Checks the rules behind the jobs on the dialogs and the viewer directly, without Form1. It
 * covers how ViewInfos resolves and filters links, that Ok in ViewInfos and Favoris does nothing
 * without a usable selection, and how Favoris lists the Favorites folder. It also checks how
 * HTMLViewer scrolls, read from its private fields by reflection.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;
using static IExploser.Tests.Ui;

namespace IExploser.Tests
{
    /// <summary>The rules that the jobs rest on, in the dialogs and the viewer.</summary>
    public class RuleTests
    {
        /// <summary>Each link of the page as ViewInfos lists it, and the address that choosing it gives.</summary>
        static string[] Links(string html)
        {
            using (ViewInfos vi = new ViewInfos(html, new Uri("http://host/dir/page.html")))
            {
                ListBox list = Find<ListBox>(vi, "listBox1");
                // Each index is selected in turn and Ok clicked, which copies that link's address
                // into URL.
                return Enumerable.Range(0, list.Items.Count).Select(i =>
                {
                    list.SelectedIndex = i;
                    Click(vi, "Ok");
                    return list.Items[i] + " " + vi.URL.AbsoluteUri;
                }).ToArray();
            }
        }

        [Fact]
        public void LinksOfAPage()
        {
            Assert.Equal(new[] { "Q http://host/dir/q.html", "U http://other/u.html", "Bad about:blank",
                "R http://host/r.html", "M mailto:m@host" },
                Links("<A HREF=\"q.html\" class=\"c\">Q</a> <a href=#>H</a> <a href=\"\">E</a> " +
                      "<a href=http://other/u.html>U</a> <a href=\"http://[x\">Bad</a> <a href=\"/r.html\">R</a> <a href=mailto:m@host>M</a>"));
        }

        [Fact]
        public void ViewInfosOkNeedsASelection()
        {
            using (ViewInfos vi = new ViewInfos("<a href=\"q.html\">Q</a>", new Uri("http://host/")))
            {
                // With no selection Ok leaves DialogResult at None and URL null.
                Click(vi, "Ok");
                Assert.Equal(DialogResult.None, vi.DialogResult);
                Assert.Null(vi.URL);
                Click(vi, "Menu", "Annuler");
                Assert.Equal(DialogResult.Cancel, vi.DialogResult);
            }
        }

        [Fact]
        public void FavorisFoldersAndButtons()
        {
            string folder = Ui.Temp();
            foreach (string dir in new[] { "Plain", ".Hidden", "ReadOnly" })
            {
                Directory.CreateDirectory(Path.Combine(folder, dir));
                File.WriteAllText(Path.Combine(folder, dir, "f.url"), "URL=about:blank");
            }
            // The folders differ only in a leading dot and the read-only attribute, and none of
            // these hides them.
            new DirectoryInfo(Path.Combine(folder, "ReadOnly")).Attributes |= FileAttributes.ReadOnly;
            File.WriteAllText(Path.Combine(folder, "noext"), "");
            Microsoft.Win32.Registry.SetValue("HKEY_LOCAL_MACHINE\\System\\Explorer\\Shell Folders", "Favorites", folder);
            using (Favoris f = new Favoris())
            {
                TreeView tree = Find<TreeView>(f, "treeView1");
                // Every folder and the extensionless file appear at the top level, each folder
                // with its shortcut as child. Tree order is not tested, so names are sorted
                // ordinally.
                Assert.Equal(new[] { ".Hidden f", "Plain f", "ReadOnly f", "noext " }, tree.Nodes.Cast<TreeNode>()
                    .Select(n => n.Text + " " + string.Join(",", n.Nodes.Cast<TreeNode>().Select(c => c.Text))).OrderBy(t => t, StringComparer.Ordinal));
                // A folder node is not a shortcut: Ok keeps the dialog open and URL stays an empty
                // string.
                tree.SelectedNode = tree.Nodes[0];
                Click(f, "Ok");
                Assert.Equal(DialogResult.None, f.DialogResult);
                Assert.Equal("", f.URL);
                Click(f, "Menu", "Annuler");
                Assert.Equal(DialogResult.Cancel, f.DialogResult);
            }
        }

        static object Field(object o, string name)
        {
            // Reads a private instance field by name, used here for HTMLViewer's scroll state.
            return o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }

        static Bitmap Shot(Control c)
        {
            // Renders the control into a bitmap of its own size for a pixel compare.
            Bitmap b = new Bitmap(c.Width, c.Height);
            c.DrawToBitmap(b, new Rectangle(0, 0, c.Width, c.Height));
            return b;
        }

        static HTMLViewer Viewer(Form host, string[] lines)
        {
            string path = Path.GetTempFileName();
            // Lines are joined with \n. The 100x100 viewer is added to the host before FilePath is
            // set.
            File.WriteAllText(path, string.Join("\n", lines));
            HTMLViewer v = new HTMLViewer { Size = new Size(100, 100) };
            host.Controls.Add(v);
            v.FilePath = path;
            return v;
        }

        [Fact]
        public void ViewerScrolls()
        {
            using (Form host = new Form())
            {
                host.Show();
                // Line i carries 2i extra x characters, so the later lines are wider than the
                // viewer and horizontal scrolling has room.
                string[] lines = Enumerable.Range(0, 40).Select(i => "line " + i + new string('x', i * 2)).ToArray();
                HTMLViewer v = Viewer(host, lines);
                // IsInputKey must accept the arrows so that they reach the viewer instead of
                // moving focus.
                Assert.All(new[] { Keys.Down, Keys.Up, Keys.Left, Keys.Right }, k => Assert.True(
                    (bool)typeof(HTMLViewer).GetMethod("IsInputKey", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(v, new object[] { k })));

                Key(v, Keys.Down);
                Assert.Equal(3, Field(v, "_StartIndex"));
                HTMLViewer moved = Viewer(host, lines.Skip(3).ToArray());
                Bitmap a = Shot(v), b = Shot(moved);
                Assert.True(Enumerable.Range(0, 100).All(y => Enumerable.Range(0, 100).All(x => a.GetPixel(x, y) == b.GetPixel(x, y))));

                // From 3 the first Up reaches 0, and the second is clamped there.
                Key(v, Keys.Up);
                Key(v, Keys.Up);
                Assert.Equal(0, Field(v, "_StartIndex"));
                for (int i = 0; i < 20; i++) Key(v, Keys.Down);
                // Twenty Downs would reach 60, but the start stops where the last line is still
                // drawn: 40 minus the lines that fit.
                Assert.Equal(40 - (int)Field(v, "_LineToDrawCount"), Field(v, "_StartIndex"));

                Key(v, Keys.Right);
                // Right moves 50 pixels. It stops at the bitmap width minus the client width, and
                // Left stops at 0.
                Assert.Equal(50, Field(v, "_x"));
                for (int i = 0; i < 20; i++) Key(v, Keys.Right);
                Assert.Equal(((Bitmap)Field(v, "b")).Width - v.ClientSize.Width, Field(v, "_x"));
                for (int i = 0; i < 20; i++) Key(v, Keys.Left);
                Assert.Equal(0, Field(v, "_x"));
            }
        }
    }
}
