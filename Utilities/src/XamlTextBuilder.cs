/*
 * Turns an XML document into a flat list of WPF inlines that show it as indented, colored markup
 * text. LoadTag walks the elements depth first. For each element it writes the opening tag with
 * its attributes, then a LineBreak and the recursive output for each child. It writes a closing
 * tag only when the element has child elements. Each bracket, slash, prefix, name and attribute
 * part is a separate Run so it can carry its own brush. MatchWrapper pairs a regex Match with a
 * brush and reads position, length and value from the match.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;
using System.Windows.Documents;
using System.Windows.Media;

namespace Utilities
{
    public class XamlTextBuilder
    {
        /// <summary>
        /// Recursion starts at the root with depth 0, so the root line gets no indentation run.
        /// </summary>
        public List<Inline> LoadFromXml(XDocument document)
        {
            List<Inline> rtnInlines = new List<Inline>();
            XElement root = document.Root;
            LoadTag(rtnInlines, root, 0);

            return rtnInlines;
        }

        /// <summary>
        /// Parses the stream through an XmlReader into an XDocument, then hands off to the
        /// XDocument overload.
        /// </summary>
        public List<Inline> LoadFromXml(Stream stream)
        {
            XDocument doc = XDocument.Load(System.Xml.XmlReader.Create(stream));
            return LoadFromXml(doc);
        }

        /// <summary>
        /// A break goes before each child rather than after it, and the closing tag adds its own
        /// break. For example, &lt;a&gt;&lt;b/&gt;&lt;/a&gt; yields "&lt;a&gt;", break, " &lt;b
        /// /&gt;", break, "&lt;/a&gt;".
        /// </summary>
        private void LoadTag(List<Inline> inlines, XElement element, int depth)
        {
            AddOpeningTag(inlines, element, depth);

            foreach (XElement child in element.Elements())
            {
                inlines.Add(new LineBreak());

                LoadTag(inlines, child, depth + 1);
            }
            // Leaf elements were already self-closed with " />" in AddOpeningTag, so this test
            // must match the HasElements check there.
            if (element.HasElements) AddClosingTag(inlines, element, depth);
        }

        /// <summary>
        /// Starts on a new line at the same indentation as the matching opening tag.
        /// </summary>
        private void AddClosingTag(List<Inline> inlines, XElement element, int depth)
        {
            inlines.Add(new LineBreak());
            AddDepthSpaces(inlines, depth);
            Run elementRun = new Run();
            Run slashRun = new Run();
            Run openBrace = new Run();
            Run closeBrace = new Run();

            openBrace.Text = "<";
            openBrace.Foreground = _brushBlue;
            closeBrace.Text = ">";
            closeBrace.Foreground = _brushBlue;
            
            slashRun.Text = "/";
            slashRun.Foreground = _brushBlue;

            elementRun.Text = element.Name.LocalName;
            elementRun.Foreground = _brushBrown;

            inlines.Add(openBrace);
            inlines.Add(slashRun);
            // A null prefix covers both a namespace with no prefix in scope and the default
            // namespace, so the name is written unqualified.
            string prefix = element.GetPrefixOfNamespace(element.Name.Namespace);
            if (prefix != null)
            {
                Run pRun = new Run();
                pRun.Text = prefix;
                pRun.Foreground = _brushBrown;

                Run prefixDivid = new Run();
                prefixDivid.Text = ":";
                prefixDivid.Foreground = _brushBlue;

                inlines.Add(pRun);
                inlines.Add(prefixDivid);
            }
            inlines.Add(elementRun);
            inlines.Add(closeBrace);
        }

        private void AddOpeningTag(List<Inline> inlines, XElement element, int depth)
        {

            AddDepthSpaces(inlines, depth);
            Run elementRun = new Run();
            Run openBrace = new Run();
            Run closeBrace = new Run();
            

            openBrace.Text = "<";
            openBrace.Foreground = _brushBlue;
            
            elementRun.Text = element.Name.LocalName;
            elementRun.Foreground = _brushBrown;
            

            inlines.Add(openBrace);

            string prefix = element.GetPrefixOfNamespace(element.Name.Namespace);
            if (prefix != null)
            {
                Run pRun = new Run();
                pRun.Text = prefix;
                pRun.Foreground = _brushBrown;

                Run prefixDivid = new Run();
                prefixDivid.Text = ":";
                prefixDivid.Foreground = _brushBlue;

                inlines.Add(pRun);
                inlines.Add(prefixDivid);
            }

            inlines.Add(elementRun);

            LoadAttributes(inlines, element, depth + 1);

            // Elements with no child elements close themselves here, and AddClosingTag is skipped
            // for them.
            if (!element.HasElements)
            {
                inlines.Add(new Run() { Text = " />", Foreground = _brushBlue});
            }
            else
            {
                inlines.Add(new Run() { Text = ">", Foreground = _brushBlue});
            }
        }

        /// <summary>
        /// Adds one space per nesting level, so depth 2 gives "  ". Depth 0 adds no run at all.
        /// </summary>
        private void AddDepthSpaces(List<Inline> inlines, int depth)
        {
            if (depth > 0)
            {
                string spaces = "";
                for (int i = 0; i < depth; i++)
                {
                    spaces += " ";
                }

                inlines.Add(new Run() { Text = spaces });
            }
        }

        private void LoadAttributes(List<Inline> inlines, XElement element, int depth)
        {
            if (!element.HasAttributes) return;

            foreach (XAttribute att in element.Attributes())
            {
                AddAttribute(inlines, element, att, depth);
            }
        }

        /// <summary>
        /// The leading space that separates this attribute from the text before it goes on the
        /// first run written. For x:Name="a" the runs are " x" in red, ":" in blue, "Name" in red
        /// and "=\"a\"" in blue.
        /// </summary>
        private void AddAttribute(List<Inline> inlines, XElement element, XAttribute att, int depth)
        {
            Run attRun = new Run();
            attRun.Foreground = _brushRed;

            // The prefix is resolved in the element's scope for the attribute's namespace.
            string prefix = element.GetPrefixOfNamespace(att.Name.Namespace);
            if (prefix != null)
            {
                Run pRun = new Run();
                pRun.Text = " " + prefix;
                pRun.Foreground = _brushRed;

                Run prefixDivid = new Run();
                prefixDivid.Text = ":";
                prefixDivid.Foreground = _brushBlue;

                inlines.Add(pRun);
                inlines.Add(prefixDivid);
                attRun.Text = att.Name.LocalName;
            }
            else attRun.Text = " " + att.Name.LocalName;

            Run valueRun = new Run();
            // XAttribute.Value is the unescaped text, and it is placed between quotes as it
            // stands.
            valueRun.Text = "=\"" + att.Value + "\"";
            valueRun.Foreground = _brushBlue;

            inlines.Add(attRun);
            inlines.Add(valueRun);
        }

        /// <summary>
        /// Every run built by this instance shares these three brushes.
        /// </summary>
        private Brush _brushRed = new SolidColorBrush(Colors.Red);
        private Brush _brushBlue = new SolidColorBrush(Colors.Blue);
        private Brush _brushBrown = new SolidColorBrush(Colors.Brown);
    }

    /// <summary>
    /// Pairs a regex match with the brush to paint it with. Index, Length and Value read straight
    /// through to the wrapped match.
    /// </summary>
    public class MatchWrapper
    {
        System.Text.RegularExpressions.Match _match;
        System.Windows.Media.Brush _brush;

        public MatchWrapper(System.Text.RegularExpressions.Match match, System.Windows.Media.Brush brush)
        {
            _match = match;
            _brush = brush;
        }

        public System.Windows.Media.Brush Brush
        {
            get { return _brush; }
        }

        public int Index
        {
            get { return _match.Index; }
        }

        public int Length
        {
            get { return _match.Length; }
        }

        public string Value
        {
            get { return _match.Value; }
        }
    }
}
