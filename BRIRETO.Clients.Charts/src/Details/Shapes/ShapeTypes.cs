namespace BRIRETO.Clients.Charts.Details.Shapes
{
    public enum ShapeType
    {
        Rectangle,
        Ellipse
    }

    /// <summary>The axis along which a rectangle reaches when its line mode is not finite.</summary>
    public enum ShapeDirection
    {
        Horizontal,
        Vertical
    }
}
