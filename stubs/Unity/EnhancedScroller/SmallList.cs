// Stand-in for EnhancedScroller's SmallList<T>: the plain growing list the scripts keep their cell data in.
using System.Collections.Generic;

// Declared in EnhancedUI.EnhancedScroller (not EnhancedUI) so that TTips_Items_Image, which imports only that
// namespace, sees it too; every script that names SmallList imports EnhancedUI.EnhancedScroller, and
// `using EnhancedUI;` stays valid because EnhancedUI is the parent namespace.
namespace EnhancedUI.EnhancedScroller
{
    public class SmallList<T>
    {
        readonly List<T> FItems = new List<T>();

        public int Count { get { return FItems.Count; } }
        public T this[int index] { get { return FItems[index]; } }
        public void Add(T item) { FItems.Add(item); }
        public void Clear() { FItems.Clear(); }
    }
}
