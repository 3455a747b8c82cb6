/*
 * Identifies UI panels by numeric code, with None as the zero default and a single panel at 101.
 */
namespace Proto.GameModel
{
    public enum PanelCode
    {
        None = 0,
        SceneListPanel = 101,
    }
}
