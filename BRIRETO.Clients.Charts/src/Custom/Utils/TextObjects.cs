using BRIRETO.Clients.Charts.TimeSeries;
using BRIRETO.Clients.Charts.Custom.Colors;
using BRIRETO.Clients.Charts.Custom.EL.Runtime;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using BRIRETO.Clients.Charts.Profiles;
using BRIRETO.Clients.Charts.Utils;
using BRIRETO.Clients.Charts.Details;
using BRIRETO.Clients.Charts.Details.Lines;
using numeric = BRIRETO.Clients.Charts.Custom.EL.Runtime.numeric;
using VerticalAlignment = System.Windows.Forms.VisualStyles.VerticalAlignment;
using System.Windows.Forms;

namespace BRIRETO.Clients.Charts.Custom.Utils
{
	/// <summary>
	/// Installs support for graphical texts in the EasyLanguage scripting language
	/// </summary>
	public class TextObjects : ELDrawingWrapper<Details.CAText>
	{
		/// <summary>
		/// Internal constructor
		/// </summary>
		internal TextObjects(DrawingObjects DrawingObjects)
			: base(DrawingObjects)
		{
		}

		//
		// Wrapped functions
		//

		/// <summary>
		/// Creates a new text
		/// </summary>
		/// <param name="Date">date of the text</param>
		/// <param name="Time">time of the text</param>
		/// <param name="Price">price of the text</param>
		/// <param name="Text">text-string</param>
		/// <returns>ID of the text, or a negative number in case the operation failed</returns>
		[ELSynonym("Text_New")]
		public int New(double Date, double Time, double Price, string Text)
		{
			try
			{
				TextObject O = DrawingObjects.Create<TextObject>((int)Date, (int)Time, Price);
				O.Text = Text;
				return O.ID;
			}
			catch (OutOfMemoryException)
			{
				return -12;
			}
			catch
			{
				return -7;
			}
		}

		/// <summary>
		/// Creates a new text
		/// </summary>
		/// <param name="position">position of the text</param>
		/// <param name="price">price of the text</param>
		/// <param name="text">text-string</param>
		/// <returns>ID of the text, or a negative number in case the operation failed</returns>
		public int New(DateTime position, double price, string text)
		{
			return New(position, price, text, null);
		}

		/// <summary>
		/// Creates a new text
		/// </summary>
		/// <param name="position">position of the text</param>
		/// <param name="price">price of the text</param>
		/// <param name="text">text-string</param>
		/// <param name="font">font of the text-string</param>
		/// <returns>ID of the text, or a negative number in case the operation failed</returns>
		public int New(DateTime position, double price, string text, Font font)
		{
			try
			{
				var o = DrawingObjects.Create<TextObject>(position, price);
				o.Text = text;
				if (font != null)
				{
					o.Font = font;
				}
				return o.ID;
			}
			catch (OutOfMemoryException)
			{
				return -12;
			}
			catch
			{
				return -7;
			}
		}

		/// <summary>
		/// Sets the style of a text
		/// </summary>
		/// <param name="TextID">An identifier of the text</param>
		/// <param name="Horiz">Specifies the style of a text</param>
		/// <param name="Vert">Specifies the style of a text</param>
		/// <returns>0: no error<br/>- 2: text not found<br/>- 4: invalid argument<br/></returns>
		[ELSynonym("Text_SetStyle")]
		public int SetStyle(int TextID, int Horiz, int Vert)
		{
			var o = DrawingObjects.Find<CAText>(TextID);
			if (o != null)
			{
				switch (Horiz)
				{
					case 0: o.HorizontalAlignment = HorizontalAlignment.Right; break;
					case 1: o.HorizontalAlignment = HorizontalAlignment.Left; break;
					case 2: o.HorizontalAlignment = HorizontalAlignment.Center; break;
					default: return -4;
				}
				switch (Vert)
				{
					case 0: o.VerticalAlignment = VerticalAlignment.Bottom; break;
					case 1: o.VerticalAlignment = VerticalAlignment.Top; break;
					case 2: o.VerticalAlignment = VerticalAlignment.Center; break;
					default: return -4;
				}
				return 0;
			}
			return -2;
		}

		/// <summary>
		/// Sets the style of a text
		/// </summary>
		/// <param name="textID">An identifier of the text</param>
		/// <param name="alignment">Specifies the style of a text</param>
		/// <returns>0: no error<br/>- 2: text not found<br/>- 4: invalid argument<br/></returns>
		public int SetStyle(int textID, StringAlignment alignment)
		{
			var o = DrawingObjects.Find<CAText>(textID);
			if (o == null)
			{
				return -2;
			}
			switch (alignment)
			{
				case StringAlignment.Near: o.HorizontalAlignment = HorizontalAlignment.Left; break;
				case StringAlignment.Far: o.HorizontalAlignment = HorizontalAlignment.Right; break;
				case StringAlignment.Center: o.HorizontalAlignment = HorizontalAlignment.Center; break;
				default: return -4;
			}
			return 0;
		}

		/// <summary>
		/// Sets the color of a text
		/// </summary>
		/// <param name="TextID">An identifier of the text</param>
		/// <param name="color">Specifies the color</param>
		/// <returns>0: no error<br/>- 2: Text not found<br/></returns>
		[ELSynonym("Text_SetColor")]
		public int SetColor(int TextID, Custom.Colors.StoredColor color)
		{
			CAText t = Find(TextID);
			if (t != null)
			{
				t.Color = color;
				return 0;
			}
			return -2;

		}

		/// <summary>
		/// Sets the contents of a text
		/// </summary>
		/// <param name="TextID">An identifier of the text</param>
		/// <param name="Text">Specifies the new text</param>
		/// <returns>0: no error<br/>- 2: Text not found<br/></returns>
		[ELSynonym("Text_SetString")]
		public int SetString(int TextID, string Text)
		{
			var t = Find(TextID);
			if (t != null)
			{
				t.Text = Text;
				return 0;
			}
			return -2;
		}

		/// <summary>
		/// Set the location of a text
		/// </summary>
		/// <param name="TextID">An identifier of the text</param>
		/// <param name="Date">New date</param>
		/// <param name="Time">New time</param>
		/// <param name="Price">New price</param>
		/// <returns>0: no error<br/>- 1: Text not found<br/>- 4: invalid argument<br/></returns>
		[ELSynonym("Text_SetLocation")]
		public int SetLocation(int TextID, double Date, double Time, double Price)
		{
			var t = Find(TextID);
			if (t != null)
			{
				if (Double.IsNaN(Price) || Double.IsInfinity(Price))
				{
					return -4;
				}
				DateTime a = DateTimeEL.ToDateTime(Date, Time);
				if ((a - DateTime.Now).TotalDays > 365)
				{
					return -4;
				}
				t.Corner1.Timestamp = a;
				t.Corner1.Y = Price;
				return 0;
			}
			return -1;
		}

		/// <summary>
		/// Deletes a text
		/// </summary>
		/// <param name="TextID">An identifier of the text</param>
		/// <returns>0: no error<br/>- 2: Text not found<br/></returns>
		[ELSynonym("Text_Delete")]
		public int Delete(int TextID)
		{
			CAText t = Find(TextID);
			if (t != null)
			{
				Remove(t);
				return 0;
			}
			return -2;
		}

		/// <summary>
		/// Deletes a text
		/// </summary>
		/// <param name="num">A variable whose previous value identifies the text</param>
		/// <returns>0: no error<br/>- 2: Text not found<br/></returns>
		[ELSynonym("Text_DeletePrevious")]
		public int Delete(numeric num)
		{
			var t = Find((int)num.PreviousValue);
			if (t != null)
			{
				Remove(t);
				return 0;
			}
			return -2;
		}

		/// <summary>
		/// Checks for the existence of a text
		/// </summary>
		/// <param name="TextID">An identifier of the text</param>
		/// <returns>0: text does not exist<br/>- 1: text exists<br/></returns>
		[ELSynonym("Text_Exist")]
		public bool Exist(int TextID)
		{
			return Find(TextID) != null;
		}

		/// <summary>
		/// Gets the active (last selected) text
		/// </summary>
		/// <returns>an identifier of the last the selected Text or -2 where there are no (more) texts</returns>
		[ELSynonym("Text_GetActive")]
		public int GetActive()
		{
			var t = GetActiveObject();
			if (t != null)
			{
				return t.ID;
			}
			return -2;
		}

		/// <summary>
		/// Gets the color of a text
		/// </summary>
		/// <param name="TextID">An identifier of the text</param>
		/// <returns>the color of a text, or -2 if the text is not found</returns>
		[ELSynonym("Text_GetColor")]
		public Custom.Colors.StoredColor GetColor(int TextID)
		{
			var t = Find(TextID);
			if (t != null)
			{
				return t.Color;
			}
			return (Custom.Colors.StoredColor)(-2);
		}

		/// <summary>
		/// Gets the date of a text
		/// </summary>
		/// <param name="TextID">An identifier of the text</param>
		/// <returns>the date of a text, or -2 if the text is not found</returns>
		[ELSynonym("Text_GetDate")]
		public int GetDate(int TextID)
		{
			var t = Find(TextID);
			if (t != null)
			{
				return DateTimeEL.ToYMD(t.Corner1.Timestamp);
			}
			return -2;
		}

		/// <summary>
		/// Gets the time of a text
		/// </summary>
		/// <param name="TextID">An identifier of the text</param>
		/// <returns>the time of a text, or -2 if the text is not found</returns>
		[ELSynonym("Text_GetTime")]
		public int GetTime(int TextID)
		{
			var a = Find(TextID);
			if (a != null)
			{
				return DateTimeEL.ToHM(a.Corner1.Timestamp);
			}
			return -2;
		}

		/// <summary>
		/// Gets the style of a text
		/// </summary>
		/// <param name="TextID">An identifier of the text</param>
		/// <returns>the horizontal style of a text, or -2 if the text is not found</returns>
		[ELSynonym("Text_GetHStyle")]
		public int GetHStyle(int TextID)
		{
			var o = Find(TextID);
			if (o != null)
			{
				switch (o.HorizontalAlignment)
				{
					case HorizontalAlignment.Right: return 0;
					case HorizontalAlignment.Left: return 1;
					case HorizontalAlignment.Center: return 2;
					default: return -4;
				}
			}
			return -2;
		}

		/// <summary>
		/// Gets the style of a text
		/// </summary>
		/// <param name="TextID">An identifier of the text</param>
		/// <returns>the vertical style of a text, or -2 if the text is not found</returns>
		[ELSynonym("Text_GetVStyle")]
		public int GetVStyle(int TextID)
		{
			var o = Find(TextID);
			if (o != null)
			{
				switch (o.VerticalAlignment)
				{
					case VerticalAlignment.Bottom: return 0;
					case VerticalAlignment.Top: return 1;
					case VerticalAlignment.Center: return 2;
					default: return -4;
				}
			}
			return -2;
		}

		/// <summary>
		/// Gets the contents of a text
		/// </summary>
		/// <param name="TextID">An identifier of the text</param>
		/// <returns>the contents of a text, or "-2" if the text is not found</returns>
		[ELSynonym("Text_GetString")]
		public string GetString(int TextID)
		{
			var t = Find(TextID);
			if (t != null)
			{
				return t.Text;
			}
			return (-2).ToString();
		}

		/// <summary>
		/// Gets the value of a text
		/// </summary>
		/// <param name="TextID">An identifier of the text</param>
		/// <returns>the value of a text, or -2 if the text is not found</returns>
		[ELSynonym("Text_GetValue")]
		public double GetValue(int TextID)
		{
			var t = Find(TextID);
			if (t != null)
			{
				return t.Corner1.Y;
			}
			return -2;
		}

		/// <summary>
		/// Gets the first text in the list
		/// </summary>
		/// <param name="Mode">Filter mode</param>
		/// <returns>the id of the first text in the scene, or -2 if the list is empty</returns>
		[ELSynonym("Text_GetFirst")]
		public int GetFirst(int Mode)
		{
			var Text = DrawingObjects.GetFirst<CAText>((DrawingObjects.EnumerationMode)Mode);
			if (Text != null)
			{
				return Text.ID;
			}
			return -2;
		}

		/// <summary>
		/// Gets the next text in the list
		/// </summary>
		/// <param name="TextID">An identifier of the text</param>
		/// <param name="Mode">Filter mode</param>
		/// <returns>the id of the next text in the scene, or -2 if there are no more texts</returns>
		[ELSynonym("Text_GetNext")]
		public int GetNext(int TextID, int Mode)
		{
			var t = DrawingObjects.GetNext<CAText>(TextID, (DrawingObjects.EnumerationMode)Mode);
			if (t != null)
			{
				return t.ID;
			}
			return -2;
		}
	}

	/// <summary>
	/// A text object in a chart
	/// </summary>
	class TextObject : CAText
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public TextObject()
		{
            AutoZoom = false;
		}

        protected override CornerType Corners
        {
			get { return CornerType.Point; }
        }

        protected internal override string Tooltip
        {
        	get
        	{
        		return Text;
        	}
        	set
        	{
        	}
        }


        protected override RectangleF TextRect(Graphics g)
        {
            SizeF sz = g.MeasureString(Text, Font);
            RectangleF r = new RectangleF(One.X, One.Y, sz.Width, sz.Height);
            switch (HorizontalAlignment)
            {
                case HorizontalAlignment.Left: break;
                case HorizontalAlignment.Right: r.X -= sz.Width; break;
                case HorizontalAlignment.Center: r.X -= sz.Width / 2; break;
            }
            switch (VerticalAlignment)
            {
                case VerticalAlignment.Top: r.Y -= sz.Height; break;
                case VerticalAlignment.Bottom: break;
                case VerticalAlignment.Center: r.Y -= sz.Height / 2; break;
            }
            return r;
        }
    }
}
