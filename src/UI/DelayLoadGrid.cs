/*
 * Keeps the grid's children in step with a list of GridItem entries. InitializeItems builds
 * missing instances at once when a template exists, and again on a later frame from Update. Each
 * build creates instances through the item's callbacks, then puts the children in list order.
 * Items leaving the list go to OnHide and removed ones go to OnDispose; otherwise they are
 * destroyed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 延迟加载的列表: 面板给出GridItem, 列表在下一帧用它们的回调从模板创建实例并填充
/// </summary>
public class DelayLoadGrid : MonoBehaviour
{
    /// <summary>
    /// 列表中的一项; 实例由OnCreateInstance创建, OnShow填充, 移出时由OnHide/OnDispose收回
    /// </summary>
    public class GridItem
    {
        public string Name;
        public Func<GameObject, GameObject> OnCreateInstance;
        public Action<GameObject> OnShow;
        public Action OnHide;
        public Action OnDispose;

        /// <summary>
        /// 当前显示的实例, 未显示时为null
        /// </summary>
        internal GameObject instance;
    }

    /// <summary>
    /// 项的模板; 未指定时取Awake时的第一个子物体
    /// </summary>
    public GameObject itemPrefab;

    private List<GridItem> items = new List<GridItem>();
    private bool dirty;
    private int loadFrame;

    void Awake()
    {
        if (itemPrefab == null && transform.childCount > 0)
        {
            // 模板移到列表外, 面板清空列表的子物体时不会删掉它
            itemPrefab = transform.GetChild(0).gameObject;
            itemPrefab.SetActive(false);
            itemPrefab.transform.SetParent(transform.parent, false);
        }
    }

    /// <summary>
    /// 在末尾加一项, 调用InitializeItems()后显示
    /// </summary>
    public GridItem AddItem()
    {
        var item = new GridItem();
        items.Add(item);
        return item;
    }

    /// <summary>
    /// 移出一项, 它的实例交给OnDispose, 没有时销毁
    /// </summary>
    public void RemoveItem(GridItem item)
    {
        items.Remove(item);
        if (item.instance != null)
        {
            if (item.OnDispose != null)
                item.OnDispose();
            else
                Destroy(item.instance);
        }
        item.instance = null;
    }

    /// <summary>
    /// 换成新的项列表; 不在新列表中的项被隐藏
    /// </summary>
    public void InitializeItems(List<GridItem> list)
    {
        foreach (var item in items)
        {
            if (!list.Contains(item))
            {
                Hide(item);
            }
        }
        // Hiding runs before the swap, so items that are in both lists keep their instances and
        // are only reordered.
        items = new List<GridItem>(list);
        InitializeItems();
    }

    /// <summary>
    /// 立即显示还没有实例的项(面板随后就点第一项); 下一帧再补建本帧被销毁的实例
    /// </summary>
    public void InitializeItems()
    {
        if (itemPrefab != null)
        {
            Build();
        }
        dirty = true;
        loadFrame = Time.frameCount;
    }

    void Update()
    {
        // Skipping the frame that set the flag means the rebuild runs after that frame's Destroy
        // calls take effect, when destroyed instances compare equal to null.
        if (!dirty || Time.frameCount <= loadFrame)
        {
            return;
        }
        dirty = false;
        Build();
    }

    private void Build()
    {
        for (int i = 0; i < items.Count; i++)
        {
            var item = items[i];
            if (item.instance == null)
            {
                // Build calls OnCreateInstance and OnShow without null checks, so every item needs
                // both; the created object is reparented, named and activated before OnShow fills
                // it.
                var go = item.OnCreateInstance(itemPrefab);
                go.transform.SetParent(transform, false);
                if (item.Name != null)
                {
                    go.name = item.Name;
                }
                go.SetActive(true);
                item.instance = go;
                item.OnShow(go);
            }
            // Sibling order is reset for all items on each build, so children follow list order;
            // for example, a list reordered from [a,b] to [b,a] swaps them.
            item.instance.transform.SetSiblingIndex(i);
        }
    }

    private void Hide(GridItem item)
    {
        if (item.instance != null)
        {
            if (item.OnHide != null)
                item.OnHide();
            else
                Destroy(item.instance);
        }
        item.instance = null;
    }
}
