using System;
using System.Collections;
using System.Windows.Forms;

namespace IExploser
{
    /// <summary>
    /// Parses the HTML held in Text into a list of HTMLInfoLink values, each with an absolute URL
    /// and its link text.
    /// </summary>
    internal class HTMLInfos : Control
    {
        public class HTMLInfoLink
        {
            public Uri URL;
            public String Text;
        }
        private Uri _url;

        private String StartUrl;

        private ArrayList _Links;
        public ArrayList Links
        {
            get { return _Links; }
        } // Links

        public HTMLInfos(String Text, Uri url)
        {
            _Links = new ArrayList();

            this.Text = Text;
            _url = url;
            StartUrl = _url.AbsoluteUri;

            if (StartUrl.EndsWith("/") == false)
            {
                int endIndex = StartUrl.LastIndexOf("/");
                StartUrl = StartUrl.Substring(0, endIndex + 1);
            }


            AnalyseText();
        }

        private void AnalyseText()
        {
            int index = 0;
            String lowerText = "";

            // Matching is done on a lowercased copy, but substrings are cut from Text, so both
            // strings must stay the same length.
            lowerText = Text.ToLower();

            index = lowerText.IndexOf("<a href=");

            while (index != -1)
            {
                // 8 is the length of "<a href=", so index now points at the attribute value.
                index += 8;

                // HTMLInfoLink erstellen
                HTMLInfoLink newLink = new HTMLInfoLink();



                // Link speichern
                // A tag that the text never closes ends the parsing.
                int tagEnd = lowerText.IndexOf('>', index);
                if (tagEnd == -1)
                {
                    break;
                }
                String LinkText = Text.Substring(index, tagEnd - index);

                if (LinkText.StartsWith("\""))
                {
                    LinkText = LinkText.Remove(0, 1); // '"' entfernen
                    // A quoted value is cut at its closing quote, which drops any further
                    // attributes.
                    LinkText = LinkText.Substring(0, LinkText.IndexOf('"'));
                }
                if (LinkText != "" && LinkText != "#" && LinkText.EndsWith("//#") == false)
                {
                    try
                    {
                        if (LinkText.StartsWith("http"))
                        {
                            newLink.URL = new Uri(LinkText);
                        }
                        else
                        {
                            // Resolved against the page's folder: a path from the root or an
                            // address with another scheme stays as it is meant.
                            newLink.URL = new Uri(new Uri(StartUrl), LinkText);
                        }
                    }
                    catch (System.UriFormatException)
                    {
                        // Unparsable addresses are still listed, as about:blank.
                        newLink.URL = new Uri("about:blank");
                    }

                    // Text speichern
                    int textStart = tagEnd + 1;
                    // The link text runs from the tag's '>' to the next '<', or to the end of the
                    // text, so nested markup ends it early.
                    int textEnd = lowerText.IndexOf('<', textStart);
                    if (textEnd == -1)
                    {
                        textEnd = Text.Length;
                    }
                    newLink.Text = Text.Substring(textStart, textEnd - textStart);


                    Links.Add(newLink);
                }

                // index neu setzen
                index = lowerText.IndexOf("<a href=", index);
            }

        }


    } // HTMLInfos
}
