/*
 * Defines two data-only types for monitoring: rule definitions, and signals that point back to a
 * rule through SignalMsg.RuleID. Both classes expose public fields marked with Tag numbers from
 * BRIRETO.ProtoSharp, and their enum types come from BRIRETO.Api.Values.Monitoring.
 */
using System;
using BRIRETO.Api.Values.Monitoring;
using BRIRETO.ProtoSharp.Tags;

namespace BRIRETO.Api.Msgs.Monitoring
{
	/// <summary>
	/// Monitoring rule object.
	/// </summary>
	public class MonitoringRuleMsg
	{
		[Tag(1)]
		public int ID;
		[Tag(2)]
		public string Name;
		[Tag(3)]
		public bool Enabled;
		[Tag(4)]
		public bool Exemption;
		/// <summary>
		/// Tags 5 and 6 are not used in this class, so numbering continues at 7.
		/// </summary>
		[Tag(7)]
		public bool Personal;
		[Tag(8)]
		public MonitoringRuleScope Scope;
		[Tag(9)]
		public string PreFilterAccount;
		[Tag(10)]
		public string PreFilterTrader;
		[Tag(11)]
		public string SelectedAccounts;
		[Tag(12)]
		public ExitMethod ExitMethod;
		[Tag(13)]
		public bool StepByStep;
		[Tag(14)]
		public string StrategyName;
		[Tag(15)]
		public string StrategyParameters;
		[Tag(16)]
		public string WarningCondition;
		[Tag(17)]
		public string LiquidationOnlyCondition;
		[Tag(18)]
		public string AutoLiquidationCondition;
		/// <summary>
		/// GUID is held as a plain string, and nothing in this class checks its format.
		/// </summary>
		[Tag(19)]
		public string GUID;
		[Tag(20)]
		public bool Automatic;
		[Tag(21)]
		public bool AutomaticClear;
	}

	/// <summary>
	/// Signal object.
	/// </summary>
	public class SignalMsg
	{
		[Tag(1)]
		public int ID;
		[Tag(2)]
		public int RuleID;
		[Tag(3)]
		public Level Level;
		[Tag(4)]
		public string BalanceGroup;
		[Tag(5)]
		public string Reason;
		[Tag(6)]
		public string Comment;
		[Tag(7)]
		public SignalStatus Status;
		[Tag(8)]
		public DateTime CreationTimestamp;
		[Tag(9)]
		public DateTime StatusChangeTimestamp;
		[Tag(10)]
		public string Owner;
	}
}
