using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The Unity stand-in keeps one scene and frame loop for the process: test classes using it must not run in parallel.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GameModel.Tests
{
    public class UnityStandInTests
    {
        [Fact]
        public void InstantiatedPrefabHasItsHierarchyStateAndOwnEvents()
        {
            PlayerLoop.Reset();
            string bundle = Path.Combine(Path.GetTempPath(), "standin-" + Path.GetRandomFileName());
            Directory.CreateDirectory(bundle);
            File.WriteAllLines(Path.Combine(bundle, "TestPanel.prefab"), new[]
            {
                "TestPanel",
                "  root",
                "    \"ok button\": Button, Image",
                "      label: Text \"确定\"",
                "  hidden"
            });
            AssetBundle ab = AssetBundle.LoadFromFile(bundle);
            GameObject template = ab.LoadAsset<GameObject>("TestPanel");
            template.transform.Find("root/ok button").GetComponent<Button>().onClick.AddListener(() => { });
            template.transform.Find("hidden").gameObject.SetActive(false);

            GameObject panel = Object.Instantiate(template);
            int clicks = 0;
            Button button = panel.transform.Find("root/ok button").GetComponent<Button>();
            button.onClick.AddListener(() => clicks++);
            button.onClick.Invoke();
            PlayerLoop.RunFrame(0.03f);

            Assert.Equal(1, clicks);
            Assert.Equal("确定", panel.transform.Find("root/ok button/label").GetComponent<Text>().text);
            Assert.Same(button.gameObject, button.transform.gameObject);
            Assert.IsType<RectTransform>(button.transform);
            Assert.Same(panel.transform.Find("root"), button.transform.parent);
            Assert.False(panel.transform.Find("hidden").gameObject.activeSelf);
            Assert.NotSame(template.transform.Find("root/ok button").GetComponent<Button>().onClick, button.onClick);
            Assert.Null(GameObject.Find("TestPanel"));
            Assert.NotNull(GameObject.Find("TestPanel(Clone)/root/ok button"));
            ab.Unload(true);
            Directory.Delete(bundle, true);
        }
    }
}
