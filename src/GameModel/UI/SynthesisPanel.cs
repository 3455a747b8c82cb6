/*
 * Presents the synthesis hub: three buttons lead to the map, random-synthesis and furniture-smelt
 * screens, with a return button and live coin, dollar and diamond counters. Initialize fills the
 * counters from GameMain.Character.Data and subscribes to the character's change events so they
 * stay current. Hide unsubscribes the same three handlers, so Initialize and Hide stay paired: a
 * second Initialize without a Hide would add each handler again.
 */
using GameModel.Control;

using Proto.GameModel;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
namespace GameModel.UI
{
    public class SynthesisPanel : PanelBase
    {
        private Button ShowSyntheticMapPanelButton;
        private Button ShowStochasticSynthesisPanelButton;
        private Button ShowFurnitureSmeltPanelButton;

        private Button GoMainPanel;

        private GameObject MoneyRoot;
        private TextMeshProUGUI Coin;
        private TextMeshProUGUI Dollar;
        private TextMeshProUGUI Diamond;

        public override string AssetName
        {
            get
            {
                return "SyntheticPanel";
            }
        }
        public override string BundleName
        {
            get
            {
                return "ui/syntheticpanel";
            }
        }

        protected override void Initialize(GameObject go)
        {
            ShowSyntheticMapPanelButton = Extentions.FindChildByName(go, "ShowSyntheticMapPanelButton").GetComponent<Button>();
            ShowStochasticSynthesisPanelButton = Extentions.FindChildByName(go, "ShowStochasticSynthesisPanelButton").GetComponent<Button>();
            ShowFurnitureSmeltPanelButton = Extentions.FindChildByName(go, "ShowFurnitureSmeltPanelButton").GetComponent<Button>();

            ShowSyntheticMapPanelButton.onClick.AddListener(ShowSyntheticMapPanel);
            ShowStochasticSynthesisPanelButton.onClick.AddListener(ShowStochasticSynthesisPanel);
            ShowFurnitureSmeltPanelButton.onClick.AddListener(ShowFurnitureSmeltPanel);



            GoMainPanel = Extentions.FindChildByName(go, "GoMainPanel").GetComponent<Button>();
            
            GoMainPanel.onClick.AddListener(GoMain);

            MoneyRoot = Extentions.FindChildByName(go, "MoneyRoot");

            // The currency labels are looked up under MoneyRoot rather than the panel root.
            Coin = Extentions.FindChildByName(MoneyRoot, "Coin").GetComponent<TextMeshProUGUI>();
            Coin.text = GameMain.Character.Data.Coin.ToString();
            Dollar = Extentions.FindChildByName(MoneyRoot, "Dollar").GetComponent<TextMeshProUGUI>();
            Dollar.text = GameMain.Character.Data.Dollar.ToString();
            Diamond = Extentions.FindChildByName(MoneyRoot, "Diamond").GetComponent<TextMeshProUGUI>();
            Diamond.text = GameMain.Character.Data.Diamond.ToString();

            // Handlers are added after the labels are filled, so the first values come from
            // Character.Data and later ones from the events.
            GameMain.Character.OnCoinChanged += OnCoinChanged;
            GameMain.Character.OnDollarChanged += OnDollarChanged;
            GameMain.Character.OnDiamondChanged += OnDiamondChanged;
        }

        public override void Hide()
        {
            base.Hide();
            GameMain.Character.OnCoinChanged -= OnCoinChanged;
            GameMain.Character.OnDollarChanged -= OnDollarChanged;
            GameMain.Character.OnDiamondChanged -= OnDiamondChanged;
        }

        private void ShowSyntheticMapPanel()
        {
            PanelManager.SyntheticMapPanel.Show();
        }

        private void ShowStochasticSynthesisPanel()
        {
            // Unlike the other two buttons, this one does not open a panel itself. It only
            // requests GetSyntheticGameData from the server, with no payload.
            CommandHandle.Send(ServiceMethod.GetSyntheticGameData, null);
        }
        private void ShowFurnitureSmeltPanel()
        {
            PanelManager.FurnitureSmeltPanel.Show();
        }
        public void GoMain()
        {
            // Goes back through PanelManager.ReturnMainPanel rather than showing a specific panel.
            PanelManager.ReturnMainPanel();
        }

        private void OnCoinChanged(long coin ,int add)
        {
            // The add argument is ignored; the label shows the new total passed in coin.
            Coin.text = coin.ToString();
        }

        /// <summary>
        /// The dollar and diamond handlers take a single int, while the coin handler takes a long
        /// total plus an int.
        /// </summary>
        private void OnDollarChanged(int dollar)
        {
            Dollar.text = dollar.ToString();
        }
       
        private void OnDiamondChanged(int diamond)
        {
            Diamond.text = diamond.ToString();
        }
    }

    }
