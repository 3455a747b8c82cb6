using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace GameModel.Tests
{
    public class UnityUiStandInTests
    {
        static void Click(Component c)
        {
            ExecuteEvents.Execute(c.gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
        }

        static Toggle Tab(GameObject tabs, string name)
        {
            var go = new GameObject(name);
            go.transform.SetParent(tabs.transform, false);
            return go.AddComponent<Toggle>();
        }

        // Tab toggles under a ToggleGroup: clicking a tab turns the others off (their handlers see false);
        // clicking the tab that is on leaves it on.
        [Fact]
        public void ToggleGroupKeepsOneTabOn()
        {
            PlayerLoop.Reset();
            var tabs = new GameObject("tabs");
            tabs.AddComponent<ToggleGroup>();
            var a = Tab(tabs, "a");
            var b = Tab(tabs, "b");
            PlayerLoop.RunFrame(0.03f);
            var seen = new List<string>();
            a.onValueChanged.AddListener(on => seen.Add("a" + on));
            b.onValueChanged.AddListener(on => seen.Add("b" + on));

            Click(a);
            Click(b);
            Click(b);

            Assert.Equal(new[] { "aTrue", "aFalse", "bTrue" }, seen);
            Assert.False(a.isOn);
            Assert.True(b.isOn);
        }
    }
}
