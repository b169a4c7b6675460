/*
 * Base of the script functions over one kind of drawing object (Text_*, TL_*): finds, removes and
 * picks the active object of that kind among the indicator's drawing objects.
 */
using BRIRETO.Clients.Charts.Details;

namespace BRIRETO.Clients.Charts.Custom.Utils
{
    public abstract class ELDrawingWrapper<T> where T : DrawingObject
    {
        protected readonly DrawingObjects DrawingObjects;

        internal ELDrawingWrapper(DrawingObjects drawingObjects)
        {
            DrawingObjects = drawingObjects;
        }

        protected T Find(int id) => DrawingObjects.Find<T>(id);

        protected void Remove(T drawingObject) => DrawingObjects.Remove(drawingObject);

        protected T GetActiveObject() => DrawingObjects.GetActive<T>();
    }
}
