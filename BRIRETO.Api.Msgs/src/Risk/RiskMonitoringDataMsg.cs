/*
 * Bundles monitoring rules and signals with a rule id to remove, a signal status change and a
 * failed-operation record.
 */
using System.Collections.Generic;
using BRIRETO.Api.Msgs.Monitoring;

namespace BRIRETO.Api.Msgs.Risk
{
	public class RiskMonitoringDataMsg
	{
		[BRIRETO.ProtoSharp.Tags.Tag(1)] public List<MonitoringRuleMsg> Rules;
		[BRIRETO.ProtoSharp.Tags.Tag(2)] public List<SignalMsg> Signals;
		[BRIRETO.ProtoSharp.Tags.Tag(3)] public int RemoveRuleID;
		[BRIRETO.ProtoSharp.Tags.Tag(4)] public SignalStatusChangeMsg SignalStatusChange;
		[BRIRETO.ProtoSharp.Tags.Tag(5)] public FailedOperationMsg FailedOperation;
	}
}
