/*
 * An ellipse shape whose title is the localized word for ellipse, with " #" and the ID appended
 * once the ID is positive.
 */
namespace BRIRETO.Clients.Charts.Details.Shapes
{
    using BRIRETO.WinForms.Classes;

    public class DTEllipse : DTShape
    {
        public DTEllipse() : base(ShapeType.Ellipse) {}

        public override string Title
        {
            get
            {
                string title = Resources.Localize("Ellipse");
                if (ID > 0)
                    title += " #" + ID;

                return title;
            }
        }
    }

}
