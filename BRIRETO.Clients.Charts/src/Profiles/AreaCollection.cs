/*
 * Keeps a chart profile's areas in a list and reports each addition and removal back to that
 * profile. The first area in the list acts as the master area. CreateNew builds an area for a
 * scale, seeds dashed gray reference levels chosen by that scale, appends it and gives it a share
 * of the height.
 */
using BRIRETO.Clients.Charts.Utils;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using BRIRETO.Clients.Charts.Details;

// ReSharper disable PossibleMultipleEnumeration

namespace BRIRETO.Clients.Charts.Profiles
{

	#region Classes
	public class AreaCollection : List<AreaProfile>
	{
		private readonly ChartProfile _profile;
		private int area_counter = 1;

		internal AreaCollection(ChartProfile profile) { _profile = profile; }

		/// <summary>
		/// This hides List.Add, so the owning profile is stamped only when the call goes through an
		/// AreaCollection reference.
		/// </summary>
		public new void Add(AreaProfile areaProfile)
		{
			areaProfile.Profile = _profile;
			base.Add(areaProfile);
		}

		public AreaProfile MasterArea => this.FirstOrDefault();	
		public IEnumerable<AreaProfile> GetAreas(AreaScale Scale)
		{
			return from a in this where a.Scale == Scale
					select a;
		}

		public AreaProfile Find(AreaScale scale, AreaProfile masterArea)
		{
			// Matches an area of the given scale that is either the master itself or whose own
			// master area is it, and returns null if there is none.
			return this.FirstOrDefault(a => (a.Scale == scale) && (ReferenceEquals(a, masterArea) || ReferenceEquals(a.MasterArea, masterArea)));
		}

		public AreaProfile CreateNew(AreaScale scale)
		{
			var ap = new AreaProfile(_profile, scale);
			if (scale == AreaScale.Free)
			{
				ap.CustomLevels.Add(new CustomLevel(0, Color.Gray, 1, System.Drawing.Drawing2D.DashStyle.DashDot));
			}
			else if (scale == AreaScale.Percent)
			{
				ap.CustomLevels.Add(new CustomLevel(20, Color.Gray, 1, System.Drawing.Drawing2D.DashStyle.DashDot));
				ap.CustomLevels.Add(new CustomLevel(50, Color.Gray, 1, System.Drawing.Drawing2D.DashStyle.DashDot));
				ap.CustomLevels.Add(new CustomLevel(80, Color.Gray, 1, System.Drawing.Drawing2D.DashStyle.DashDot));
				ap.CustomLevels.Add(new CustomLevel(-20, Color.Gray, 1, System.Drawing.Drawing2D.DashStyle.DashDot));
				ap.CustomLevels.Add(new CustomLevel(-50, Color.Gray, 1, System.Drawing.Drawing2D.DashStyle.DashDot));
				ap.CustomLevels.Add(new CustomLevel(-80, Color.Gray, 1, System.Drawing.Drawing2D.DashStyle.DashDot));
			}
			Add(ap);
			// The height uses the count after adding, so a third area gets 100 / 3 ≈ 33.3; the
			// heights of existing areas are not changed here.
			ap.Height = 100.0 / this.Count;
			_profile.OnAreaAdded(ap);
			++area_counter;
			return ap;
		}

		/// <summary>
		/// OnAreaRemoved is raised even when the area was not in the list.
		/// </summary>
		public new void Remove(AreaProfile area)
		{
			base.Remove(area);
			_profile.OnAreaRemoved(area);
		}
	}
	#endregion
}
