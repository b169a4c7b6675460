namespace BRIRETO.Common.Items
{
    /// <summary> How a list of items is shown (mirrors the list view display modes) </summary>
    public enum ListStyle
    {
        LargeIcon,
        Details,
        SmallIcon,
        List,
        Tile
    }
}
