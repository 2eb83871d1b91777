// Stand-in for Unity's UIElements: a tree of elements and text labels.
using System.Collections.Generic;

namespace UnityEngine.UIElements
{
    public class VisualElement
    {
        readonly List<VisualElement> children = new List<VisualElement>();
        public void Add(VisualElement child) => children.Add(child);
        public IEnumerable<VisualElement> Children() => children;
    }

    public class Label : VisualElement
    {
        public string text;
        public Label(string text) { this.text = text; }
    }
}
