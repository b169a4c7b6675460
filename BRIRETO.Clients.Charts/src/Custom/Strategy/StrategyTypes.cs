/*
 * The contract between trading strategies and the runners that drive them (IStrategy, IRunner),
 * the states and modes they share, the list of a chart's strategies and the chart's strategy
 * settings (StrategyHostConfig), which is kept in the chart's storage: the settings as plain XML,
 * the strategies each as the XML of its own type.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using BRIRETO.Clients.Charts.Composition;
using BRIRETO.Clients.Charts.Custom.Strategy.Stats;
using BRIRETO.Clients.Charts.Profiles;
using BRIRETO.Clients.Charts.TimeSeries;
using BRIRETO.Clients.Charts.Utils;
using BRIRETO.WinForms.ExtList;
using BRIRETO.WinForms.Storage;

namespace BRIRETO.Clients.Charts.Custom.Strategy
{
    /// <summary>A trading strategy run bar by bar (or tick by tick when intrabar) by a runner.</summary>
    public interface IStrategy
    {
        string Name { get; }
        int ID { get; }
        bool Running { get; set; }
        bool Intrabar { get; }
        IntrabarMode IntrabarEntryMode { get; }
        void Pre(IRunner runner);
        void Process(Completeness completeness);
        void Post();
    }

    public delegate void StrategyEventDelegate(IRunner runner, IStrategy strategy);

    /// <summary>Drives strategies over a master series, live or in a back test.</summary>
    public interface IRunner
    {
        event StrategyEventDelegate StrategyChanged;
        HistoryTimeSeries MasterSeries { get; }
        StockArray History { get; }
        TradeEngine TradeEngine { get; }
        Statistics Statistics { get; }
        RunnerState State { get; }
        DateTime CurrentTime { get; }
        int CurrentBar { get; }
        double ContractSize { get; }
        SessionTime Session { get; }
        Timeframe Timeframe { get; }
        string Title { get; }
        bool Licensed { get; }
        bool IsRealTime { get; }
        bool ReadyToExecution { get; }
        void Run();
        void Stop();
    }

    /// <summary>How far the bar a strategy is processed on is built.</summary>
    public enum Completeness
    {
        /// <summary>The bar is still building (intrabar update).</summary>
        Incomplete,

        /// <summary>The bar is complete and no new bar has started yet.</summary>
        CompleteSoft,

        /// <summary>The bar was completed by the first tick of a new bar.</summary>
        CompleteWithNewBar,

        /// <summary>A new bar started.</summary>
        NewBar,

        /// <summary>A whole historical bar (back test).</summary>
        WholeBar,

        /// <summary>One tick inside a historical bar (intrabar back test).</summary>
        Tick
    }

    /// <summary>How often an intrabar strategy may enter within one bar.</summary>
    public enum IntrabarMode
    {
        NoLimits,
        SameSignalOnce,
        AllSignalOnce
    }

    public enum RunnerState
    {
        Stopped,
        Running
    }

    /// <summary>Where a strategy's orders go: nowhere, to the simulator or to the trading server.</summary>
    public enum ExecutionMode
    {
        None,
        Simulation,
        Server
    }

    /// <summary>How a strategy is back tested on the chart's bars.</summary>
    public enum BackTestMode
    {
        BarByBar,
        Intrabar
    }

    public enum BackTestPeriodUnit
    {
        Bar,
        Day,
        Week
    }

    /// <summary>Whether entries may add to a position.</summary>
    public enum Pyramiding
    {
        Single,
        ByOrderName,
        NoLimits
    }

    public class StrategyExtList : ExtList<IStrategy>
    {
        /// <summary>Runs an action on each strategy; with copy, over a copy of the list, so the action may change it.</summary>
        public void ForEach(bool copy, Action<IStrategy> action)
        {
            foreach (var strategy in copy ? this.ToList() : (IEnumerable<IStrategy>)this)
                action(strategy);
        }
    }

    /// <summary>A chart's strategies and how they are run, traded and back tested.</summary>
    [XmlSerializable]
    public class StrategyHostConfig
    {
        public bool AskConfirmations = true;

        [XmlIgnore]
        public StrategyExtList Strategies { get; set; } = new StrategyExtList();

        /// <summary>The strategies as saved: each as the XML of its type.</summary>
        [XmlElement("Strategies")]
        public StrategyListXml StrategiesXml
        {
            get { return new StrategyListXml { Items = Strategies.ToList() }; }
            set
            {
                Strategies = new StrategyExtList();
                if (value?.Items != null)
                    Strategies.Load(value.Items);
            }
        }

        public ExecutionMode ExecutionMode { get; set; } = ExecutionMode.Simulation;
        public string ExecutionAccount { get; set; } = string.Empty;
        public Pyramiding Pyramiding { get; set; } = Pyramiding.Single;
        public int TradeSize { get; set; } = 1;
        public bool IntrabarBackTest { get; set; }
        public int IntrabarBackTestResolution { get; set; } = 1;
        public bool IntrabarBackTestResolutionTicks { get; set; }
        public bool RealisticLimits { get; set; }
        public int BackTestPeriod { get; set; } = 10;
        public BackTestPeriodUnit BackTestPeriodUnit { get; set; } = BackTestPeriodUnit.Day;
        public bool CustomCommission { get; set; }
        public double CustomCommissionRate { get; set; }
        public double Slippage { get; set; }
        public double InitialNetLiq { get; set; } = 100000;
        public bool SyncCheckBackTestData { get; set; } = true;
        public bool SyncCheckPosition { get; set; } = true;
        public bool SyncCheckWorkingOrders { get; set; } = true;
        public bool SyncAutoSwitch { get; set; }
        public bool ConfirmationsWithSound { get; set; }

        public string ToXML()
        {
            using (var writer = new StringWriter())
            {
                Serializer.Get(typeof(StrategyHostConfig)).Serialize(writer, this, Serializer.Namespaces);
                return writer.ToString();
            }
        }

        public StrategyHostConfig Clone()
        {
            using (var reader = new StringReader(ToXML()))
                return (StrategyHostConfig)Serializer.Get(typeof(StrategyHostConfig)).Deserialize(reader);
        }
    }

    /// <summary>Reads and writes a list of strategies, each under the element of its type.</summary>
    public class StrategyListXml : IXmlSerializable
    {
        public List<IStrategy> Items = new List<IStrategy>();

        public XmlSchema GetSchema() => null;

        public void ReadXml(XmlReader reader)
        {
            Items = StaticAccess.ReadStrategyXml.Read(reader).ToList();
        }

        public void WriteXml(XmlWriter writer)
        {
            StaticAccess.WriteStrategyXml.Write(writer, Items);
        }
    }

    internal interface IReadStrategyXml
    {
        IReadOnlyList<IStrategy> Read(XmlReader reader);
    }

    internal interface IWriteStrategyXml
    {
        void Write(XmlWriter writer, IEnumerable<IStrategy> strategies);
    }

    /// <summary>Writes each strategy with the serializer of its own type, its element named after the type.</summary>
    internal class WriteStrategyXml : IWriteStrategyXml
    {
        public void Write(XmlWriter writer, IEnumerable<IStrategy> strategies)
        {
            foreach (var strategy in strategies)
                Serializer.Get(strategy.GetType()).Serialize(writer, strategy, Serializer.Namespaces);
        }
    }

    internal interface IRegisterStrategy
    {
        void Register(TimeSeriesContext timeSeriesContext);
    }

    internal interface IGetStrategyNames
    {
        IReadOnlyList<string> Get();
    }

    internal interface IIsStrategyAvailable
    {
        bool Get(string strategyName);
    }

    internal interface IGetStrategyContext
    {
        LanguageExt.Option<TimeSeriesContext> GetByTypeName(string typeName);
        LanguageExt.Option<TimeSeriesContext> GetByStrategyName(string strategyName);
        LanguageExt.Option<TimeSeriesContext> Get(IStrategy strategy);
    }

    internal interface IGetStrategyCiRef
    {
        LanguageExt.Option<Ref.CIRef> Get(string strategyName);
    }

    internal delegate void StrategyRebuiltDelegate(TimeSeriesContext oldContext, TimeSeriesContext newContext);

    internal interface IStrategyRebuiltEvent
    {
        event StrategyRebuiltDelegate StrategyRebuilt;
    }

    internal interface IRaiseStrategyRebuiltEvent
    {
        void Raise(TimeSeriesContext oldContext, TimeSeriesContext newContext);
    }

    /// <summary>Tells the charts' strategy hosts that a strategy's assembly was built again.</summary>
    internal class StrategyRebuiltEventStore : IStrategyRebuiltEvent, IRaiseStrategyRebuiltEvent
    {
        public event StrategyRebuiltDelegate StrategyRebuilt;

        public void Raise(TimeSeriesContext oldContext, TimeSeriesContext newContext)
        {
            StrategyRebuilt?.Invoke(oldContext, newContext);
        }
    }
}
