// Stand-in for the EnhancedScroller plug-in (EnhancedUI): a list driver that builds every cell through its delegate.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace EnhancedUI.EnhancedScroller
{
    public delegate void CellViewVisibilityChangedDelegate(EnhancedScrollerCellView cellView);
    public delegate void ScrollerScrolledDelegate(EnhancedScroller scroller, Vector2 val, float scrollPosition);

    // The owner of a scroller: says how many cells there are, how tall each is, and makes (or recycles) the views.
    public interface IEnhancedScrollerDelegate
    {
        int GetNumberOfCells(EnhancedScroller scroller);
        float GetCellViewSize(EnhancedScroller scroller, int dataIndex);
        EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex);
    }

    // Base of every cell view. Cells set cellIdentifier in their own Awake; the scroller sets the rest.
    public class EnhancedScrollerCellView : MonoBehaviour
    {
        public string cellIdentifier;
        public bool active;

        public virtual void RefreshCellView() { }
    }

    // A vertical list. On a console every cell is visible: ReloadData builds a view for each data index under the
    // "Container" child, in order. Views taken off the list wait, inactive, under "Recycled Cells" for GetCellView.
    // ScrollPosition is in pixels from the top, within [0, content height - viewport height], where the content is
    // the cell sizes plus `spacing` between them and the viewport is this object's RectTransform height.
    public class EnhancedScroller : MonoBehaviour
    {
        public enum TweenType { immediate }

        public IEnhancedScrollerDelegate Delegate { get; set; }
        public CellViewVisibilityChangedDelegate cellViewVisibilityChanged;
        public ScrollerScrolledDelegate scrollerScrolled;
        public float spacing;

        readonly List<EnhancedScrollerCellView> FActive = new List<EnhancedScrollerCellView>();
        readonly List<EnhancedScrollerCellView> FRecycled = new List<EnhancedScrollerCellView>();
        readonly List<float> FSizes = new List<float>();
        // Identifier of a prefab whose own field is empty (an asset's Awake never runs): the one its first copy took.
        readonly Dictionary<EnhancedScrollerCellView, string> FPrefab_Ids = new Dictionary<EnhancedScrollerCellView, string>();
        Transform FContainer, FRecycled_Root;
        float FScrollPosition, FReported;

        void Awake() { Build(); }

        // Finds the "Container" child (anywhere below, as the scripts look it up) or makes one, with its layout group.
        void Build()
        {
            if (FContainer != null) return;
            FContainer = FindBelow(transform, "Container");
            if (FContainer == null)
            {
                GameObject container = new GameObject("Container");
                container.transform.SetParent(transform, false);
                FContainer = container.transform;
            }
            if (FContainer.GetComponent<VerticalLayoutGroup>() == null) FContainer.gameObject.AddComponent<VerticalLayoutGroup>();
            GameObject recycled = new GameObject("Recycled Cells");
            recycled.transform.SetParent(transform, false);
            recycled.SetActive(false);
            FRecycled_Root = recycled.transform;
        }

        static Transform FindBelow(Transform parent, string name)
        {
            for (int i = 0; i < parent.childCount; i++)
            {
                Transform child = parent.GetChild(i);
                if (child.name == name) return child;
                Transform found = FindBelow(child, name);
                if (found != null) return found;
            }
            return null;
        }

        // Recycles the shown cells, asks the delegate for the cells again and shows them all.
        // The position starts at scrollPositionFactor of the scrollable range; it is reported in LateUpdate if it moved.
        public void ReloadData(float scrollPositionFactor = 0)
        {
            Build();
            foreach (EnhancedScrollerCellView view in FActive.ToArray()) Recycle(view);
            FActive.Clear();
            FSizes.Clear();
            int count = Delegate == null ? 0 : Delegate.GetNumberOfCells(this);
            for (int i = 0; i < count; i++) FSizes.Add(Delegate.GetCellViewSize(this, i));
            FScrollPosition = Mathf.Clamp(scrollPositionFactor * ScrollSize, 0, ScrollSize);
            for (int i = 0; i < count; i++)
            {
                EnhancedScrollerCellView view = Delegate.GetCellView(this, i, i);
                if (view == null) throw new InvalidOperationException("EnhancedScroller " + name + ": the delegate gave no cell view for data index " + i);
                view.transform.SetParent(FContainer, false);
                view.transform.SetAsLastSibling();
                view.gameObject.SetActive(true);
                if (view.transform is RectTransform rt) rt.sizeDelta = new Vector2(rt.sizeDelta.x, FSizes[i]);
                view.active = true;
                FActive.Add(view);
                cellViewVisibilityChanged?.Invoke(view);
            }
        }

        void Recycle(EnhancedScrollerCellView view)
        {
            if (view == null) return;
            view.active = false;
            view.transform.SetParent(FRecycled_Root, false);
            FRecycled.Add(view);
            cellViewVisibilityChanged?.Invoke(view);
        }

        // A recycled view with the prefab's cellIdentifier, else a new copy of the prefab; either is put in the Container.
        public EnhancedScrollerCellView GetCellView(EnhancedScrollerCellView cellPrefab)
        {
            Build();
            string id = !string.IsNullOrEmpty(cellPrefab.cellIdentifier) ? cellPrefab.cellIdentifier
                : FPrefab_Ids.TryGetValue(cellPrefab, out string learned) ? learned : null;
            FRecycled.RemoveAll(v => v == null);
            EnhancedScrollerCellView view = id == null ? null : FRecycled.Find(v => v.cellIdentifier == id);
            bool made = view == null;
            if (made) view = Instantiate(cellPrefab); else FRecycled.Remove(view);
            view.transform.SetParent(FContainer, false);
            view.transform.SetAsLastSibling();
            view.gameObject.SetActive(true);
            if (made && string.IsNullOrEmpty(cellPrefab.cellIdentifier) && !FPrefab_Ids.ContainsKey(cellPrefab)) FPrefab_Ids[cellPrefab] = view.cellIdentifier;
            return view;
        }

        public void RefreshActiveCellViews()
        {
            foreach (EnhancedScrollerCellView view in FActive.ToArray())
                if (view != null && view.active) view.RefreshCellView();
        }

        float ViewportSize { get { return transform is RectTransform rt ? rt.rect.height : 0f; } }
        float ContentSize
        {
            get
            {
                float size = 0;
                foreach (float s in FSizes) size += s;
                return FSizes.Count == 0 ? 0 : size + spacing * (FSizes.Count - 1);
            }
        }
        float ScrollSize { get { return Mathf.Max(0, ContentSize - ViewportSize); } }

        public float ScrollPosition
        {
            get { return FScrollPosition; }
            set { FScrollPosition = Mathf.Clamp(value, 0, ScrollSize); Report(); }
        }

        // Scrolls so that the cell of dataIndex is at the top (moved by scrollerOffset viewports up and cellOffset cells
        // down, a cell counting its spacing when useSpacing). Only immediate jumps are asked for, so tweenTime is unused.
        public void JumpToDataIndex(int dataIndex, float scrollerOffset = 0, float cellOffset = 0, bool useSpacing = true,
            TweenType tweenType = TweenType.immediate, float tweenTime = 0f, Action jumpComplete = null)
        {
            float position = 0;
            if (FSizes.Count > 0)
            {
                int index = Mathf.Clamp(dataIndex, 0, FSizes.Count - 1);
                for (int i = 0; i < index; i++) position += FSizes[i] + spacing;
                position += cellOffset * (FSizes[index] + (useSpacing ? spacing : 0)) - scrollerOffset * ViewportSize;
            }
            ScrollPosition = position;
            jumpComplete?.Invoke();
        }

        // A position changed without the setter (ReloadData) is reported once the frame's scripts have run,
        // so a script that restores its saved position right after ReloadData does not lose it.
        void LateUpdate()
        {
            if (FScrollPosition != FReported) Report();
        }

        void Report()
        {
            FReported = FScrollPosition;
            float size = ScrollSize;
            scrollerScrolled?.Invoke(this, new Vector2(0, size > 0 ? 1f - FScrollPosition / size : 1f), FScrollPosition);
        }
    }
}
