/*
 * Wraps a single IContract in read-only properties with ComponentModel attributes (Description,
 * DisplayName, Browsable, TypeConverter, Editor) that TypeDescriptor-based browsers such as a
 * PropertyGrid read. The abstract base exposes the fields every contract has and formats them as
 * display text on each read, so values follow the contract and the current account selection. Each
 * subclass, one per contract kind, adds properties or hides base ones by overriding them with
 * Browsable(false). The option list is shown expanded through StringsExpandableObjectConverter,
 * which yields one IndexedCollectionElementTypeDescriptor per string, while NoEditor removes its
 * edit button.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Linq;
using System.Windows;
using BRIRETO.Api;
using BRIRETO.Api.Contracts;
using BRIRETO.Clients.WinForms.Classes;
using static BRIRETO.Clients.WinForms.Classes.Hub;
using BRIRETO.Clients.WinForms.Classes.Global;
using BRIRETO.WinForms.Classes;
using BRIRETO.WinForms.ExtList.Columns;
using BRIRETO.WinForms.ExtList.Formats;
using Math = System.Math;
using BRIRETO.Api.Orders;
using BRIRETO.Api.Accounts;
using BRIRETO.Clients.WinForms.Classes.AllocationBlocks;
using LanguageExt;
using LanguageExt.UnsafeValueAccess;
using static LanguageExt.Prelude;
using BRIRETO.Clients.WinForms.Classes.AccountOrBlocks;
using static BRIRETO.Clients.WinForms.Classes.AssetClassConditions;

namespace BRIRETO.Clients.WinForms.Dialogs.SymbolLookup
{
    /// <summary>
    /// Nothing is cached: every getter reads _contract when called, so a browser that refreshes the
    /// object sees current contract and margin data.
    /// </summary>
    public abstract class BrowsableContract
    {
        /// <summary>
        /// Assigned once by the constructor and read by subclasses; it is not checked for null, so
        /// with a null contract every getter throws a NullReferenceException.
        /// </summary>
        protected IContract _contract;

        [Description("Contract Id")]
        public int Id
        {
            get { return _contract.ID.Value; }
        }

        [Description("Contract Symbol")]
        public string Symbol
        {
            get { return _contract.Symbol; }
        }

        [Description("Contract Description")]
        public virtual string Description
        {
            get { return _contract.Description; }
        }

        [Description("Contract Group")]
        public string Group
        {
            get { return Tools.ExpandCamelCasing(_contract.ContractGroup.ToString()); }
        }

        [Description("Contract Size"), DisplayName("Per Point")]
        public double Size
        {
            // Rounds to six decimals for display, e.g. 12.50000000012 becomes 12.5, so
            // floating-point residue does not show in the per-point value.
            get { return Math.Round(_contract.ContractSize, 6); }
        }

        [Description("Contract Tick Size"), DisplayName("Tick Size")]
        public string TickSize
        {
            // Uses the contract's own PriceToString rather than double.ToString, so the tick size
            // is written in the same notation as the contract's prices.
            get { return _contract.PriceToString(_contract.TickSize); }
        }

        /// <summary>
        /// Resolves the account used for margin figures. Optional turns a null multi-asset
        /// selection into None, Bind asks the selection for the account-or-block that matches this
        /// contract's asset class, and Map takes its Account. ValueUnsafe then yields that account,
        /// or null when nothing is selected or no block exists for the asset class. The selection
        /// is read again on every call.
        /// </summary>
        protected IAccount GetSelectedAccount()
        {
            Option<IMultiAssetAccountOrBlock> selectedMultiAssetAccountOrBlock = Optional(Accounts.SelectedMultiAssetAob.Value);
            Option<IAccountOrBlock> selectedAccountOrBlock = selectedMultiAssetAccountOrBlock.Bind(maAob => maAob.GetAob(_contract.GetAssetClass()));
            return selectedAccountOrBlock.Map(aob => aob.Account).ValueUnsafe();
        }

        [Description("Initial Margin"), DisplayName("Initial Margin")]
        public virtual string InitialMargin
        {
            get
            {
                // The account, possibly null, goes straight to GetInitialMargin. A NaN result
                // means the margin is unavailable and shows as "N/A". Otherwise "#,0.00" groups
                // thousands and keeps two decimals, e.g. 1234.5 becomes "1,234.50" under a culture
                // that uses comma grouping.
                var margin = _contract.GetInitialMargin(GetSelectedAccount());
                return !double.IsNaN(margin) ? margin.ToString("#,0.00") : "N/A";
            }
        }

        [Description("Maintenance Margin"), DisplayName("Maintenance Margin")]
        public virtual string MaintenanceMargin
        {
            get
            {
                // Same NaN-to-"N/A" rule and number format as InitialMargin, applied to the
                // maintenance margin for the same selected account.
                var margin = _contract.GetMaintenanceMargin(GetSelectedAccount());
                return !double.IsNaN(margin) ? margin.ToString("#,0.00") : "N/A";
            }
        }

        [Description("Contract Currency")]
        public virtual string Currency
        {
            get { return _contract.Currency.ToString(); }
        }

        [Description("Contract Exchange")]
        public virtual string Exchange
        {
            get { return _contract.Exchange.ToString(); }
        }

        [Description("Contract Expiration Date"), DisplayName("Expiration Date")]
        public virtual string ExpirationDate
        {
            // ToShortDateString follows the current culture's short date pattern, so this text
            // differs between machines.
            get { return _contract.ExpirationDate.ToShortDateString(); }
        }

        [Description("Contract Expiration Month"), DisplayName("Expiration Month")]
        public virtual string ExpirationMonth
        {
            get { return Singleton<ExpirationMonthFormatter>.Instance.Format(_contract.ExpirationMonth); }
        }

        [Description("Contract Price Format"), DisplayName("Price Format")]
        public string PriceFormat
        {
            // The mask is built by the client string helper from both the contract's price format
            // and its tick size.
            get { return Global.Client.Strings.GetPriceMask(_contract.PriceFormat, _contract.TickSize); }
        }

        [Description("Contract Start Time"), DisplayName("Start Time")]
        public string StartTime
        {
            get { return Singleton<TimespanFormatter>.Instance.Format(_contract.StartTime); }
        }

        [Description("Contract Stop Time"), DisplayName("Stop Time")]
        public string StopTime
        {
            get { return Singleton<TimespanFormatter>.Instance.Format(_contract.StopTime); }
        }

        [DisplayName("Contract Type")]
        public string Kind
        {
            get
            {
                // The checks run in order. An option reports "Option" even if IsCompound is also
                // set, a compound that is not an option reports "Strategy", and only after both is
                // the base contract's ContractKind used.
                if (_contract.IsOption)
                    return "Option";
                return _contract.IsCompound ? "Strategy" : _contract.BaseContract.ContractKind.ToString();
            }
        }

        [DisplayName("Front Month")]
        public string FrontMonth
        {
            get { return _contract.IsFrontMonth ? "Yes" : "No"; }
        }

        protected BrowsableContract(IContract contract)
        {
            _contract = contract;
        }
    }


    /// <summary>
    /// Keeps every base property visible and adds the contract's Type enum as text.
    /// </summary>
    public class BrowsableFuturesContract : BrowsableContract
    {
        public BrowsableFuturesContract(IContract contract)
            : base(contract)
        { }

        [Description("Contract Type")]
        public virtual string Type
        {
            get { return _contract.Type.ToString(); }
        }
    }


    /// <summary>
    /// The two overrides exist to carry Browsable(false), which hides the expiration fields from
    /// browsers. They also return empty text, so code that reads them directly gets no date.
    /// </summary>
    public class BrowsableContinuousContract : BrowsableContract
    {
        public BrowsableContinuousContract(IContract contract)
            : base(contract)
        { }

        [Browsable(false)]
        public override string ExpirationDate
        {
            get { return string.Empty; }
        }

        [Browsable(false)]
        public override string ExpirationMonth
        {
            get { return string.Empty; }
        }
    }


    /// <summary>
    /// Hides the expiration date and month exactly as BrowsableContinuousContract does, returning
    /// empty text for both.
    /// </summary>
    public class BrowsableIndexContract : BrowsableContract
    {
        public BrowsableIndexContract(IContract contract)
            : base(contract)
        { }

        [Browsable(false)]
        public override string ExpirationDate
        {
            get { return string.Empty; }
        }

        [Browsable(false)]
        public override string ExpirationMonth
        {
            get { return string.Empty; }
        }
    }


    /// <summary>
    /// Hides the description, currency, exchange and both expiration fields from browsers. Unlike
    /// the continuous and index wrappers, each override still returns the base value, so code that
    /// reads them directly sees real data.
    /// </summary>
    public class BrowsableForexContract : BrowsableContract
    {
        public BrowsableForexContract(IContract contract)
            : base(contract)
        { }

        [Browsable(false)]
        public override string Description
        {
            get { return base.Description; }
        }

        [Browsable(false)]
        public override string Currency
        {
            get { return base.Currency; }
        }

        [Browsable(false)]
        public override string Exchange
        {
            get { return base.Exchange; }
        }

        [Browsable(false)]
        public override string ExpirationMonth
        {
            get { return base.ExpirationMonth; }
        }

        [Browsable(false)]
        public override string ExpirationDate
        {
            get { return base.ExpirationDate; }
        }
    }


    public class BrowsableOptionContract : BrowsableContract
    {
        public BrowsableOptionContract(IContract contract)
            : base(contract)
        { }

        [Description("Underlying Contract"), DisplayName("Underlying")]
        public string Parent
        {
            // A contract without a parent shows "N/A" instead of throwing.
            get { return _contract.ParentContract == null ? "N/A" : _contract.ParentContract.Symbol; }
        }

        [Description("Contract Strike")]
        public string Strike
        {
            // The raw strike is multiplied by the base contract's StrikeDisplayFactor, e.g. a
            // strike of 25 with a factor of 100 shows "2500". The result uses the default double
            // ToString, not the contract's price mask.
            get { return (_contract.Strike * _contract.BaseContract.StrikeDisplayFactor).ToString(); }
        }

        [Description("Put or Call Contract"), DisplayName("Put/Call")]
        public string Put
        {
            // Any contract that is not a put is reported as "Call".
            get { return _contract.IsPut ? "Put" : "Call"; }
        }
    }


    public class BrowsableOptionWithContractsContract : BrowsableOptionContract
    {
        public BrowsableOptionWithContractsContract(IContract contract)
            : base(contract)
        { }

        /// <summary>
        /// The attributes make the list a read-only expandable row. The converter gives it a blank
        /// summary and one child row per entry, ReadOnly blocks changes, and NoEditor removes the
        /// collection editor button.
        /// </summary>
        [Description("Options")]
        [TypeConverter(typeof(StringsExpandableObjectConverter))]
        [ReadOnly(true)]
        [Editor(typeof(NoEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public List<string> Options
        {
            // Builds a new list on every read, with one "Symbol Description" string per option, so
            // changes to the returned list never reach the contract.
            get { return _contract.Options.Select(option => option.Symbol + " " + option.Description).ToList(); }
        }
    }


    public class BrowsableCompoundContract : BrowsableContract
    {
        public BrowsableCompoundContract(IContract contract)
            : base(contract)
        { }

        /// <summary>
        /// The "Strategies" category makes a categorized browser group this property apart from the
        /// base properties, which carry no category.
        /// </summary>
        [Description("Strategy Type"), DisplayName("Strategy Type"),Category("Strategies")]
        public string CompoundType
        {
            get { return Domain.Common.Tools.ExpandCamelCasing(_contract.CompoundType.ToString()); }
        }
    }


    /// <summary>
    /// Returning UITypeEditorEditStyle.None tells the property browser to show neither a drop-down
    /// nor a modal button for the value.
    /// </summary>
    public class NoEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.None;
        }
    }


    /// <summary>
    /// Turns a List&lt;string&gt; into an expandable property value. The collapsed row shows
    /// nothing, whatever destination type is asked for, and each element becomes a child row.
    /// </summary>
    class StringsExpandableObjectConverter : LocalizedTypeConverter
    {

        #region Public Methods

        /// <summary>
        /// Converts the given value object to the specified type.
        /// </summary>
        /// <param name="context">An <see cref="System.ComponentModel.ITypeDescriptorContext">ITypeDescriptorContext</see> that provides a format context.</param>
        /// <param name="culture">A <see cref="CultureInfo">CultureInfo</see>. If null is passed, the current culture is assumed.</param>
        /// <param name="value">The <see cref="Object">Object</see> to convert.</param>
        /// <param name="destinationType">The <see cref="Type">Type</see> to convert the <paramref name="value">value</paramref> parameter to.</param>
        /// <returns>
        /// Always returns string.Empty
        /// </returns>
        public override object ConvertTo(System.ComponentModel.ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            return string.Empty;
        }

        /// <summary>
        /// Gets a value indicating whether this object supports properties.
        /// </summary>
        /// <param name="context">An <see cref="System.ComponentModel.ITypeDescriptorContext">ITypeDescriptorContext</see> that provides a format context.</param>
        /// <returns>
        /// true because <see cref="System.ComponentModel.TypeConverter.GetProperties(System.ComponentModel.ITypeDescriptorContext,System.Object)">GetProperties</see> should be called to find the properties of this object.
        /// </returns>
        public override bool GetPropertiesSupported(System.ComponentModel.ITypeDescriptorContext context)
        {
            return true;
        }
        
        /// <summary>
        /// Gets a property descriptor for each element of the list.
        /// </summary>
        /// <param name="context">An <see cref="System.ComponentModel.ITypeDescriptorContext">ITypeDescriptorContext</see> that provides a format context.</param>
        /// <param name="value">An <see cref="Object">Object</see> that specifies the type of array for which to get properties.</param>
        /// <param name="attributes">An array of <see cref="Attribute">Attribute</see> objects that will be used as a filter.</param>
        /// <returns>
        /// A <see cref="System.ComponentModel.PropertyDescriptorCollection">PropertyDescriptorCollection</see> with one descriptor per list element, or the base converter's properties if the value is not a list of strings.
        /// </returns>
        public override PropertyDescriptorCollection GetProperties(System.ComponentModel.ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            // Only a List<string> gets per-element rows; any other value falls back to the base
            // converter's properties.
            var ilist = value as List<string>;
            if (ilist == null) return base.GetProperties(context, value, attributes);
            var pdc = new PropertyDescriptorCollection(null);
            for (int i = 0; i < ilist.Count; i++)
            {
                // Because isDisplayIndex is false, these rows have empty labels. Their Names keep
                // them distinct, e.g. a three-item list yields "#0", "#1" and "#2".
                var pd = new IndexedCollectionElementTypeDescriptor(i, false);
                pdc.Add(pd);
            }
            return pdc;
        }
        #endregion
    }

    /// <summary>
    /// A read-only descriptor for one position in an IList. GetValue reads element idx from
    /// whatever list it is given, and SetValue and ResetValue change nothing.
    /// </summary>
    public class IndexedCollectionElementTypeDescriptor : PropertyDescriptor
    {
        readonly int idx;
        readonly bool isDisplayIndex;

        public IndexedCollectionElementTypeDescriptor(int idx, bool isDisplayIndex)
            : base("#" + idx, null)
        {
            this.idx = idx;
            this.isDisplayIndex = isDisplayIndex;
        }

        public override AttributeCollection Attributes => new AttributeCollection(null);

        public override bool CanResetValue(object component)
        {
            return true;
        }

        public override Type ComponentType
        {
            get { return typeof(System.Collections.IList); }
        }

        public override string DisplayName
        {
            // When isDisplayIndex is true the label is the bracketed index, e.g. "[2]" for idx 2;
            // Description repeats the same text.
            get { return isDisplayIndex ? $"[{idx}]" : string.Empty; }
        }

        public override string Description => DisplayName;

        public override object GetValue(object component)
        {
            // Any IList is accepted, and any other component type throws. An idx past the end of
            // the list fails in the list's own indexer, which can happen if the list shrank after
            // the descriptors were built.
            if (component is System.Collections.IList)
                return ((System.Collections.IList)component)[idx];
            throw new Exception("Value is not indexed");
        }

        public override bool IsReadOnly
        {
            get { return true; }
        }

        public override string Name
        {
            get { return "#" + idx; }
        }

        public override Type PropertyType
        {
            get { return typeof(object); }
        }

        public override void ResetValue(object component) { }

        public override bool ShouldSerializeValue(object component)
        {
            return true;
        }

        public override void SetValue(object component, object value) { }
    }
}
