/*
 * Runs a sweep of daily-loss rules over a test balance. Each enabled parameter is bound to one
 * numeric field of a TotalBalance column and walks from Start to End by Step. The suite advances
 * all parameters like an odometer, one combination per UI idle cycle, and tests every enabled rule
 * against the test balance at each combination. Each rule match becomes an AutoLiqResult that
 * records the current parameter values. The results view shows those values with one column per
 * parameter, in Params order. Parameter ranges are read from and written back to the global config
 * list by name.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using BRIRETO.WinForms.ExtList.Formats;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.Filtering;
using BRIRETO.Filtering.Fields;
using BRIRETO.WinForms.ExtList;
using BRIRETO.WinForms.ExtListView;
using BRIRETO.WinForms.ExtList.Styles;
using System.Xml.Serialization;
using BRIRETO.WinForms.Controls;
using BRIRETO.Filtering.Filters;
using BRIRETO.Clients.WinForms.Classes.Columns;
using BRIRETO.WinForms.ExtList.Columns;
using BRIRETO.WinForms.ExtList.Views;
using BRIRETO.Filtering.FilterDescriptions;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.Dialogs.Messages;
using BRIRETO.WinForms.Dialogs;
using BRIRETO.WinForms.Classes.Mail;
using BRIRETO.Clients.WinForms.Classes.Global;
using System.Collections;
using BRIRETO.Api.Values;

namespace BRIRETO.Clients.WinForms.Dialogs.DailyLossLimit
{
	public struct FilterDescription
	{
		public Filter<TotalBalance> Filter;
		public string Level;
		
		public FilterDescription(Filter<TotalBalance> filter, string level)
		{
			this.Filter = filter;
			this.Level = level;
		}
	}
	
	/// <summary>
	/// Binds one TotalBalance column's double or int field to a sweep range. Value reads and writes
	/// that field on the balance given to Init, so Init must run before Value or DoStep is used.
	/// </summary>
	public class AutoLiqParam : IComparable<AutoLiqParam>
	{
		readonly Field<TotalBalance, double> Field;
		readonly Field<TotalBalance, int> FieldInt;
		readonly IColumn<TotalBalance> Column;
		TotalBalance _balance;

		public double Value
		{
			get
			{
				if (Field != null)
					return Field.Get(_balance);
				else if (FieldInt != null)
					return FieldInt.Get(_balance);
				else
					return 0;
			}
			set
			{
				if (Field != null)
					Field.Set(_balance, value);
				if (FieldInt != null)
					FieldInt.Set(_balance, (int) value);
			}
		}

		[XmlSerializable]
		public string Name;

		[XmlSerializable]
		public double Start;

		[XmlSerializable]
		public double End;

		[XmlSerializable]
		public double Step;

		[XmlSerializable]
		public bool Enabled;
		
		public AutoLiqParam() {}

		public AutoLiqParam(IColumn<TotalBalance> column)
		{
			this.Column = column;
			
			Name = column.FullTitle;

			Field = column.GetField<double>();
			if (Field == null) 
			{
				FieldInt = column.GetField<int>();
				if (FieldInt == null)
					throw new NotSupportedException();
			}
		}

		public int Init(TotalBalance balance)
		{
			_balance = balance;
			this.Value = this.Start;
			// Counts the values in the range, Start included. For example, Start 0, End 100 and
			// Step 25 give 100/25 = 4, plus 1, so 5 values (0, 25, 50, 75, 100).
			return (int)Math.Truncate((this.End - this.Start) / this.Step) + 1;
		}

		public bool DoStep()
		{
			this.Value += this.Step;
			// The signs match only once Value has passed both Start and End on the same side. The
			// value then wraps to Start and the method reports a carry. In the example above, 125
			// gives +1 and +1 and wraps, while 100 gives +1 and 0 and stays. A descending range
			// with a negative Step behaves the same way.
			if (Math.Sign(this.Value - this.Start) == Math.Sign(this.Value - this.End))
			{
				this.Value = this.Start;
				return true;
			}
			return false;
		}

		public int CompareTo(AutoLiqParam other)
		{
			return Name.CompareTo(other.Name);
		}
	}

	public class AutoLiqParamExtList : ExtList<AutoLiqParam>
	{
		public AutoLiqParamExtList()
		{
			foreach (var column in new TotalBalanceView().Columns)
			{
				var p = new AutoLiqParam(column);
				// Saved settings are matched by display name. The old config entry is replaced by
				// the live object, so the global config holds the edits made in this list.
				var config = Global.GlobalConfig.AutoLiqParams.Find(conf => conf.Name == p.Name);
				if (config != null)
				{
					p.Start = config.Start;
					p.End = config.End;
					p.Step = config.Step;
					p.Enabled = config.Enabled;

					Global.GlobalConfig.AutoLiqParams.Remove(config);
				}
				Add(p);
				Global.GlobalConfig.AutoLiqParams.Add(p);
			}
		}
	}

	public class AutoLiqTestParamsListView : EditableListView<AutoLiqParam, AutoLiqParamExtList, AutoLiqParamExtView>
	{
		protected override System.Windows.Forms.ListViewItem CreateItem(int index)
		{
			// Keeps the check box in step with Enabled when a row is built. OnItemCheck writes the
			// user's changes back.
			CheckObject(List[index], List[index].Enabled);
			return base.CreateItem(index);
		}

		protected override void OnItemCheck(ItemCheckEventArgs ice)
		{
			List[ice.Index].Enabled = (ice.NewValue == CheckState.Checked);
			base.OnItemCheck(ice);
		}
	}

	public class AutoLiqParamExtView : ExtView<AutoLiqParam>
	{
        static string GetString(double arg)
        {
            return arg.ToString("#,0");
        }

		public AutoLiqParamExtView()
			: base(ThisColumn,
				new ColumnBuilder<AutoLiqParam, string>("Name")
					.Read(p => p.Name)
					.Build(),
				new ColumnBuilder<AutoLiqParam, double>("Start Value")
					.Read(p => p.Start)
					.Format(GetString)
					.Build(),
				new ColumnBuilder<AutoLiqParam, double>("End Value")
					.Read(p => p.End)
					.Format(GetString)
					.Build(),
				new ColumnBuilder<AutoLiqParam, double>("Step Value")
					.Read(p => p.Step)
					.Format(GetString)
					.Build()
			)
		{}
	}

	public class AutoLiqTestSuite
	{
		public readonly List<AutoLiqParam> Params = new List<AutoLiqParam>();
		public readonly int Steps;
		public bool Running;
		readonly IEnumerable<DailyLossRule> _rules;
		readonly TestTotalBalance _testBalance = new TestTotalBalance();
		
		public AutoLiqTestSuite(IEnumerable<AutoLiqParam> pars, IEnumerable<DailyLossRule> rules)
		{
			_rules = rules;
			// Steps is the product of each included parameter's value count, so 5 and 3 values
			// give 15 combinations. A parameter whose count is not positive is left out.
			Steps = 1;
			foreach (var param in pars)
			{
				if (param.Enabled)
				{
					var steps = param.Init(_testBalance);
					if (steps > 0)
					{
						Steps *= steps;
						Params.Add(param);
					}
				}
			}
		}

		public void Run()
		{
			if(Params.Count > 0)
			{
				Running = true;
				// Work proceeds one step per idle event. RaiseFinished unhooks this handler.
				Application.Idle += Application_Idle;
			}
			else RaiseFinished();
		}

		void Application_Idle(object sender, EventArgs e)
		{
			// Posts DoStep through the shared InvokeControl rather than running it inside the idle
			// handler.
			Singleton<InvokeControl>.Instance.BeginInvoke(new Action(DoStep));
		}

		bool IsNoFilter(Filter<TotalBalance> filter)
		{
			return filter.ToString() == "(*)";
		}

		void DoStep()
		{
			// Rules are tested against the current combination before it is advanced, so the first
			// combination (every parameter at Start) is tested too.
			foreach (var rule in _rules)
			{
				if (rule.Enabled && rule.Condition.CreateFilter().Test(_testBalance))
				{
					RaiseTriggered(new AutoLiqResult(this, Singleton<CamelFormatter<DailyLossAction>>.Instance.Format(rule.Action)));
				}
			}
			int i;
			// Advances the last parameter, and a wrap carries to the one before it. If the first
			// parameter also wraps, every combination has been tested, i ends at -1 and the run
			// finishes.
			for (i = Params.Count - 1; i >= 0; i--)
			{
				if (Params[i].DoStep())
					continue;
				RaiseStepped();
				break;
			}
			if (i == -1)
				RaiseFinished();
		}

		void RaiseTriggered(AutoLiqResult result)
		{
			TriggerHandler handler = this.Triggered;
			if (handler != null)
				handler(this, result);
		}

		void RaiseStepped()
		{
			EventHandler handler = this.Stepped;
			if (handler != null)
				handler(this, null);
		}

		void RaiseFinished()
		{
			Application.Idle -= Application_Idle;
			this.Running = false;
			EventHandler handler = this.Finished;
			if (handler != null)
				handler(this, null);
		}

		public event EventHandler Stepped;
		public event EventHandler Finished;
		public event TriggerHandler Triggered;

		internal void Stop()
		{
			RaiseFinished();
		}
	}

	/// <summary>
	/// Records one rule match. Level is the formatted rule action and Data holds the parameter
	/// values at that moment, in Params order. The static counter orders results by creation.
	/// </summary>
	public class AutoLiqResult : IComparable<AutoLiqResult>
	{
		static int counter;
		readonly int _id = counter++;

		public readonly string Level;
		public readonly object[] Data;

		public AutoLiqResult(AutoLiqTestSuite suite, string level)
		{
			this.Level = level;
			this.Data = new object[suite.Params.Count];
			int i = 0;
			foreach (var param in suite.Params)
			{
				this.Data[i++] = param.Value;
			}
		}

		public int CompareTo(AutoLiqResult other)
		{
			return _id.CompareTo(other._id);
		}
	}

	public class AutoLiqTestResultsListView : ExtListView<AutoLiqResult, AutoLiqResultExtList, AutoLiqResultExtView>
	{
		/// <summary>
		/// Rebuilds the columns for a new suite: the Level column first, then one column per
		/// parameter. Each parameter column's index matches its slot in AutoLiqResult.Data.
		/// </summary>
		internal void CreateColumns(AutoLiqTestSuite suite)
		{
			this.ColumnStates.Clear();
			ColumnView.ConstColumns();
			for (int i = 0; i < suite.Params.Count; i++)
			{
				var title = suite.Params[i].Name;
				ColumnView.AddColumns(new AutoLiqResultExtView.ParamColumn(title, i));
			}
			ResetView();
		}
	}

	public class AutoLiqResultExtList : ExtList<AutoLiqResult>
	{ }

	public class AutoLiqResultExtView : ExtView<AutoLiqResult> 
	{
		internal void ConstColumns()
		{
			Columns.Clear();
			AddColumns(
				new LevelColumn()
			);
		}
		public AutoLiqResultExtView()
		{
			ConstColumns();
		}

		class LevelColumn : Column<string>
		{
			public LevelColumn()
				: base("Level", r => r.Level)
			{ }
		}

		public class ParamColumn : Column<object>
		{
			readonly int _index;

			public ParamColumn(string name, int index)
				: base(name, Singleton<Formatter<object>>.Instance, new BRIRETO.Filtering.Fields.DelegateField<AutoLiqResult, object>(r => r.Data[index]))
			{
				_index = index;
			}

			public override object Get(AutoLiqResult item)
			{
				return item.Data[_index];
			}
		}
	}
}
