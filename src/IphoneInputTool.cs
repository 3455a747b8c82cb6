/*
 * Ignores both arguments, sets PanelManager.PanelInputType to PanelType.快聊 and shows
 * SimpleInputPanel.
 */
using UnityEngine;
using GameModel;

/// <summary>
/// iphone快聊助手
/// </summary>
public class IphoneInputTool
{
    public static void Input(int a, string oldstr = "")
    {
        GameModel.PanelManager.PanelInputType = PanelManager.PanelType.快聊;
        GameModel.PanelManager.SimpleInputPanel.Show();
    }
}
