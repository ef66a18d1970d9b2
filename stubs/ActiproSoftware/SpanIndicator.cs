// Stand-in for the WinForms syntax editor (version 4 API): span indicators, marks over ranges of the document (such as
// the wave line under a script error), kept in layers; the editor draws them as underlined coloured text.
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace ActiproSoftware.SyntaxEditor
{
    public abstract class SpanIndicator
    {
        protected SpanIndicator(string name, Color color)
        {
            Name = name;
            Color = color;
        }

        public string Name { get; }
        internal Color Color { get; }
    }

    public class WaveLineSpanIndicator : SpanIndicator
    {
        public WaveLineSpanIndicator(Color color) : base("Wave line", color) { }
    }

    public class SpanIndicatorLayer
    {
        internal readonly List<KeyValuePair<SpanIndicator, TextRange>> Indicators = new List<KeyValuePair<SpanIndicator, TextRange>>();
        internal Document Document;

        public SpanIndicatorLayer(string key, int displayPriority)
        {
            Key = key;
            DisplayPriority = displayPriority;
        }

        internal string Key { get; }
        internal int DisplayPriority { get; }

        public bool OverlapsWith(TextRange range) => Indicators.Any(i => i.Value.OverlapsWith(range));

        public void Add(SpanIndicator indicator, TextRange range)
        {
            Indicators.Add(new KeyValuePair<SpanIndicator, TextRange>(indicator, range));
            Document?.OnStateChanged();
        }
    }

    public class SpanIndicatorLayerCollection
    {
        private readonly Document document;
        internal readonly List<SpanIndicatorLayer> Layers = new List<SpanIndicatorLayer>();

        internal SpanIndicatorLayerCollection(Document document)
        {
            this.document = document;
        }

        /// <summary>The layer with the key, or null.</summary>
        public SpanIndicatorLayer this[string key] => Layers.FirstOrDefault(l => l.Key == key);

        public void Add(SpanIndicatorLayer layer)
        {
            layer.Document = document;
            Layers.Add(layer);
            document.OnStateChanged();
        }

        public void Clear()
        {
            Layers.Clear();
            document.OnStateChanged();
        }
    }
}
