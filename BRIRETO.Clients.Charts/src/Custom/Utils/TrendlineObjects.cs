using BRIRETO.Clients.Charts.TimeSeries;
using BRIRETO.Clients.Charts.Custom.Colors;
using BRIRETO.Clients.Charts.Custom.EL.Runtime;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using BRIRETO.Clients.Charts.Profiles;
using BRIRETO.Clients.Charts.Utils;
using BRIRETO.Clients.Charts.Details.Lines;
using BRIRETO.Clients.Charts.Details;

namespace BRIRETO.Clients.Charts.Custom.Utils
{
	/// <summary>
	/// Installs support for graphical trendlines in the EasyLanguage scripting language
	/// </summary>
	public class TrendlineObjects : ELDrawingWrapper<BRIRETO.Clients.Charts.Details.Lines.Line>
    {

		/// <summary>
		/// Internal constructor
		/// </summary>
		internal TrendlineObjects(DrawingObjects DrawingObjects)
			: base(DrawingObjects)
		{
		}


		//
		// Wrapped functions
		//

		/// <summary>
		/// Creates a new trendline extending from a starting point to an ending point
		/// </summary>
		/// <param name="startDate">starting date of the trendline</param>
		/// <param name="startTime">starting time of the trendline</param>
		/// <param name="startPrice">starting price of the trendline</param>
		/// <param name="endDate">ending date of the trendline</param>
		/// <param name="endTime">ending time of the trendline</param>
		/// <param name="endPrice">ending price of the trendline</param>
		/// <returns>ID of the trendline, or a negative number in case the operation failed</returns>
		[ELSynonym("TL_New")]
        public int New(double startDate, double startTime, double startPrice, double endDate, double endTime, double endPrice)
        {
            try
            {
                Line OT = DrawingObjects.Create<Line>((int)startDate, (int)startTime, startPrice, (int)endDate, (int)endTime, endPrice);
                OT.LineMode = LineMode.Finite;
                return OT.ID;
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
		/// Sets the style of a trendline
		/// </summary>
		/// <param name="LineID">An identifier of the trendline</param>
		/// <param name="Style">Specifies the dash style (1 to 5)</param>
		/// <returns>0: no error<br/>- 2: trendline not found<br/>- 4: invalid argument<br/></returns>
		[ELSynonym("TL_SetStyle")]
        public int SetStyle(int LineID, int Style)
        {
            var o = Find(LineID);
            if (o != null)
            {
                switch (Style)
                {
                    case 1:
                        o.Style = DashStyle.Solid;
                        break;
                    case 2:
                        o.Style = DashStyle.Dash;
                            break;
                    case 3:
                        o.Style = DashStyle.Dot;
                        break;
                    case 4:
                        o.Style = DashStyle.DashDot;
                        break;
                    case 5:
                        o.Style = DashStyle.DashDotDot;
                        break;
                    default: return -4;
                }
                return 0;
            }
            return -2;
        }

		/// <summary>
		/// Sets the color of a trendline
		/// </summary>
		/// <param name="LineID">An identifier of the trendline</param>
		/// <param name="color">Specifies the color</param>
		/// <returns>0: no error<br/>- 2: trendline not found<br/></returns>
		[ELSynonym("TL_SetColor")]
        public int SetColor(int LineID, Custom.Colors.StoredColor color)
        {
            var o = Find(LineID);
            if (o != null)
            {
                o.Color = color;
                return 0;
            }
            return -2;
        }

        /// <summary>
        /// Sets the line-size of a trendline
        /// </summary>
        /// <param name="LineID">An identifier of the trendline</param>
        /// <param name="Size">Specifies the line width</param>
        /// <returns>0: no error<br/>- 2: trendline not found<br/></returns>
        [ELSynonym("TL_SetSize")]
        public int SetColor(int LineID, int Size)
        {
            var o = Find(LineID);
            if (o != null)
            {
                o.Width = Size;
                return 0;
            }
            return -2;
        }

		/// <summary>
		/// Sets the starting point of a trendline
		/// </summary>
		/// <param name="LineID">An identifier of the trendline</param>
		/// <param name="Date">the new date of the trendline</param>
		/// <param name="Time">the new time of the trendline</param>
		/// <param name="Price">the new price of the trendline</param>
		/// <returns>0: no error<br/>- 1: trendline not found<br/>- 4: invalid argument<br/></returns>
		[ELSynonym("TL_SetBegin")]
        public int SetBegin(int LineID, double Date, double Time, double Price)
        {
            var o = Find(LineID);
            if (o != null)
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
                o.Corner1.Timestamp = a;
                o.Corner1.Y = Price;
                return 0;
            }
            return -1;
        }

		/// <summary>
		/// Sets the ending point of a trendline
		/// </summary>
		/// <param name="LineID">An identifier of the trendline</param>
		/// <param name="Date">the new date of the trendline</param>
		/// <param name="Time">the new time of the trendline</param>
		/// <param name="Price">the new price of the trendline</param>
		/// <returns>0: no error<br/>- 1: trendline not found<br/>- 4: invalid argument<br/></returns>
		[ELSynonym("TL_SetEnd")]
        public int SetEnd(int LineID, double Date, double Time, double Price)
        {
            var o = Find(LineID);
            if (o != null)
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
                o.Corner2.Timestamp = a;
                o.Corner2.Y = Price;
                return 0;
            }
            return -1;
        }

		/// <summary>
		/// Sets whether the trendline will be infinite to the left
		/// </summary>
		/// <param name="LineID">An identifier of the trendline</param>
		/// <param name="bFlag">the new flag of the trendline</param>
		/// <returns>0: no error<br/>- 1: trendline not found<br/></returns>
		[ELSynonym("TL_SetExtLeft")]
        public int SetExtLeft(int LineID, bool bFlag)
        {
            var o = Find(LineID);
            if (o != null)
            {
                if (bFlag)
                    o.LineMode = LineMode.Infinite;
                else
					o.LineMode = LineMode.Finite;
                return 0;
            }
            return -1;
        }

		/// <summary>
		/// Sets whether the trendline will be infinite to the right
		/// </summary>
		/// <param name="LineID">An identifier of the trendline</param>
		/// <param name="bFlag">the new flag of the trendline</param>
		/// <returns>0: no error<br/>- 1: trendline not found<br/></returns>
		[ELSynonym("TL_SetExtRight")]
        public int SetExtRight(int LineID, bool bFlag)
        {
            var o = Find(LineID);
            if (o != null)
            {
                if (bFlag)
                    o.LineMode = LineMode.Ray;
                else
                    o.LineMode = LineMode.Finite;
                return 0;
            }
            return -1;
        }

		/// <summary>
		/// Deletes a trendline
		/// </summary>
		/// <param name="LineID">An identifier of the trendline</param>
		/// <returns>0: no error<br/>- 2: trendline not found<br/></returns>
		[ELSynonym("TL_Delete")]
        public int Delete(int LineID)
        {
            return DrawingObjects.DeleteByID<Line>(LineID);
        }

		/// <summary>
		/// Checks for the existence of a trendline
		/// </summary>
		/// <param name="LineID">An identifier of the trendline</param>
		/// <returns>0: trendline does not exist<br/>- 1: trendline exists</returns>
		[ELSynonym("TL_Exist")]
        public bool Exist(int LineID)
        {
            return Find(LineID) != null;
        }

		/// <summary>
		/// Gets the active (last selected) trendline
		/// </summary>
		/// <returns>an identifier of the last the selected Trendline or -2 where there are no (more) trendlines</returns>
		[ELSynonym("TL_GetActive")]
        public int GetActive()
        {
            var o = GetActiveObject();
            if (o != null)
            {
                return o.ID;
            }
            return -2;
        }

        /// <summary>
        /// Gets the color of a trendline
        /// </summary>
        /// <param name="TextID">An identifier of the trendline</param>
        /// <returns>the color of a trendline, or -2 if the trendline is not found</returns>
        [ELSynonym("TL_GetColor")]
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
        /// Gets the date of a starting point of a trendline
        /// </summary>
        /// <param name="TextID">An identifier of the trendline</param>
        /// <returns>the date, or -2 if the trendline is not found</returns>
        [ELSynonym("TL_GetBeginDate")]
        public int GetBeginDate(int TextID)
        {
            var t = Find(TextID);
            if (t != null)
            {
                return DateTimeEL.ToYMD(t.Corner1.Timestamp);
            }
            return -2;
        }

        /// <summary>
        /// Gets the date of a ending point of a trendline
        /// </summary>
        /// <param name="TextID">An identifier of the trendline</param>
        /// <returns>the date, or -2 if the trendline is not found</returns>
        [ELSynonym("TL_GetEndDate")]
        public int GetEndDate(int TextID)
        {
            var t = Find(TextID);
            if (t != null)
            {
                return DateTimeEL.ToYMD(t.Corner2.Timestamp);
            }
            return -2;
        }

		/// <summary>
		/// Gets the time of a starting point of a trendline
		/// </summary>
		/// <param name="TextID">An identifier of the trendline</param>
		/// <returns>the time, or -2 if the trendline is not found</returns>
		[ELSynonym("TL_GetBeginTime")]
        public int GetBeginTime(int TextID)
        {
            var t = Find(TextID);
            if (t != null)
            {
                return DateTimeEL.ToHM(t.Corner1.Timestamp);
            }
            return -2;
        }

        /// <summary>
        /// Gets the time of a ending point of a trendline
        /// </summary>
        /// <param name="TextID">An identifier of the trendline</param>
        /// <returns>the time, or -2 if the trendline is not found</returns>
        [ELSynonym("TL_GetEndTime")]
        public int GetEndTime(int TextID)
        {
            var t = Find(TextID);
            if (t != null)
            {
                return DateTimeEL.ToHM(t.Corner2.Timestamp);
            }
            return -2;
        }

        /// <summary>
        /// Gets the value of a starting point of a trendline
        /// </summary>
        /// <param name="TextID">An identifier of the trendline</param>
        /// <returns>the value, or -2 if the trendline is not found</returns>
        [ELSynonym("TL_GetBeginVal")]
        public double GetBeginVal(int TextID)
        {
            var t = Find(TextID);
            if (t != null)
            {
                return t.Corner1.Y;
            }
            return -2;
        }

        /// <summary>
        /// Gets the value of a ending point of a trendline
        /// </summary>
        /// <param name="TextID">An identifier of the trendline</param>
        /// <returns>the value, or -2 if the trendline is not found</returns>
        [ELSynonym("TL_GetEndVal")]
        public double GetEndVal(int TextID)
        {
            var t = Find(TextID);
            if (t != null)
            {
                return t.Corner2.Y;
            }
            return -2;
        }

        /// <summary>
        /// Gets the value at a specified time(!)
        /// </summary>
        /// <param name="TextID">An identifier of the trendline</param>
        /// <returns>the value of a trendline at that location, or -2 if the trendline is not found</returns>
        [ELSynonym("TL_GetValue")]
        public BRIRETO.Clients.Charts.TimeSeries.Series GetValue(int TextID, BRIRETO.Clients.Charts.TimeSeries.Series date, BRIRETO.Clients.Charts.TimeSeries.Series time)
        {
            var t = Find(TextID);
            if (t != null)
            {
                return new BRIRETO.Clients.Charts.TimeSeries.Functionals.FunctionalSeries(date, time, (d, tm) =>
                {
                    DateTime a = DateTimeEL.ToDateTime(d, tm);
                    int ndx = DrawingObjects.OriginalIndicator.MasterSeries.Find(a);
                    return BRIRETO.Clients.Charts.Expressions.LineReference.Approximate(t.GetLine(0), ndx);
                }, "TL(" + TextID.ToString() + ")");
            }
            return (BRIRETO.Clients.Charts.TimeSeries.Series)(-2);
        }

        /// <summary>
        /// Reserved; has no effect
        /// </summary>
        [ELSynonym("TL_SetAlert")]
        public void SetAlert(int TLID, double alertValue)
        {
        }

        /// <summary>
        /// Reserved; always returns 0
        /// </summary>
        /// <returns>0</returns>
        [ELSynonym("TL_GetAlert")]
        public double GetAlert(int TLID)
        {
            return 0;
        }

        /// <summary>
        /// Gets the first trendline in the list
        /// </summary>
        /// <param name="Mode">Filter mode</param>
        /// <returns>the id of the first trendline in the scene, or -2 if the list is empty</returns>
		[ELSynonym("TL_GetFirst")]
		public int GetFirst(int Mode)
		{
			var Text = DrawingObjects.GetFirst<BRIRETO.Clients.Charts.Details.Lines.Line>((DrawingObjects.EnumerationMode)Mode);
			if (Text != null)
			{
				return Text.ID;
			}
			return -2;
		}

		/// <summary>
		/// Gets the next trendline in the list
		/// </summary>
		/// <param name="TextID">An identifier of the trendline</param>
		/// <param name="Mode">Filter mode</param>
		/// <returns>the id of the next trendline in the scene, or -2 if there are no more trendlines</returns>
		[ELSynonym("TL_GetNext")]
		public int GetNext(int TextID, int Mode)
		{
			var t = DrawingObjects.GetNext<BRIRETO.Clients.Charts.Details.Lines.Line>(TextID, (DrawingObjects.EnumerationMode)Mode);
			if (t != null)
			{
				return t.ID;
			}
			return -2;
		}

	}
}
