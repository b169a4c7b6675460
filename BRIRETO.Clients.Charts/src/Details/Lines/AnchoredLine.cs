/*
 * A line type that always requires anchors and otherwise drags exactly as its base line does.
 */
namespace BRIRETO.Clients.Charts.Details.Lines
{
    public class AnchoredLine : Line
    {
        protected internal override bool AnchorsRequired => true;

        protected internal override void Drag(float deltaX, float deltaY, int _TouchedObjectCorner)
        {
            base.Drag(deltaX, deltaY, _TouchedObjectCorner);
        }
    }
}
