/*
 * Checks that DelayLoadGrid shows one labelled clone per GridItem after one frame and drops a
 * removed item's clone after the next. The grid gets a child template holding a TextMeshProUGUI
 * label; each item's OnCreateInstance instantiates whatever it is handed, and its OnShow writes
 * the row letter into the label.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

namespace GameModel.Tests
{
    [Collection("PlayerLoop")]
    public class DelayLoadGridTests
    {
        /// <summary>
        /// Reads the label text of the grid's children in sibling order, leaving out any child that
        /// is not activeSelf, so only shown items count.
        /// </summary>
        static string[] Labels(GameObject grid)
        {
            return Enumerable.Range(0, grid.transform.childCount)
                .Select(i => grid.transform.GetChild(i))
                .Where(t => t.gameObject.activeSelf)
                .Select(t => t.Find("label").GetComponent<TextMeshProUGUI>().text)
                .ToArray();
        }

        [Fact]
        public void ThreeRowsShowThreeFilledItemsAndRemoveItemLeavesTwo()
        {
            // Clears the shared frame loop so nothing queued by another test runs here; the
            // Collection attribute keeps tests sharing PlayerLoop from running in parallel.
            PlayerLoop.Reset();
            var grid = new GameObject("grid");
            var template = new GameObject("itemPrefab");
            template.transform.SetParent(grid.transform, false);
            new GameObject("label").AddComponent<TextMeshProUGUI>().transform.SetParent(template.transform, false);
            var dlg = grid.AddComponent<DelayLoadGrid>();

            var items = new List<DelayLoadGrid.GridItem>();
            foreach (var row in new[] { "a", "b", "c" })
            {
                var item = new DelayLoadGrid.GridItem { Name = "item" + row };
                item.OnCreateInstance = prefab => Object.Instantiate(prefab);
                // row is the foreach variable, so each closure keeps its own letter.
                item.OnShow = go => go.transform.Find("label").GetComponent<TextMeshProUGUI>().text = row;
                items.Add(item);
            }
            dlg.InitializeItems(items);
            PlayerLoop.RunFrame(0.03f);
            Assert.Equal(new[] { "a", "b", "c" }, Labels(grid));

            // Removing the middle item must leave the other two in their order.
            dlg.RemoveItem(items[1]);
            PlayerLoop.RunFrame(0.03f);
            Assert.Equal(new[] { "a", "c" }, Labels(grid));
        }
    }
}
