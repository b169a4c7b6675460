/*
 * Holds the options chain view settings as a serializable object whose setters raise
 * PropertyChanged only when a value actually changes. Every reported change passes through
 * OnPropertyChanged. When the global configuration asks for the last settings to become the
 * default, OnPropertyChanged copies all seven values into the shared default instance before
 * notifying listeners. Clone returns a shallow copy of the whole object.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using BRIRETO.Clients.WinForms.Controls.OptionsChain;
using BRIRETO.Clients.WinForms.Classes.Global;

namespace BRIRETO.Clients.WinForms.Classes
{
    [XmlSerializable]
    public class OptionsChainSettings : ICloneable, INotifyPropertyChanged
    {
        private int _quantity = 0;
        private OptionChainRange _range = OptionChainRange.Near;
        private int _noOfStrikes = 3;
        private OptionChainType _type = OptionChainType.CallsPuts;
        private string _expiration = null;
        private int _showBy = 0;
        private bool _greeks = false;

        public OptionsChainSettings()
        {
        }

        public int Quantity
        {
            get { return _quantity; }
            set
            {
                // The guard keeps repeated assignments of the same value silent, with no event and
                // no default copy; for example, setting Quantity to 0 on a new instance does
                // nothing.
                if (_quantity != value)
                {
                    _quantity = value;
                    OnPropertyChanged("Quantity");
                }
            }
        }

        public OptionChainRange Range
        {
            get { return _range; }
            set
            {
                if (_range != value)
                {
                    _range = value;
                    OnPropertyChanged("Range");
                }
            }
        }

        public int NoOfStrikes
        {
            get { return _noOfStrikes; }
            set
            {
                if (_noOfStrikes != value)
                {
                    _noOfStrikes = value;
                    OnPropertyChanged("NoOfStrikes");
                }
            }
        }

        public OptionChainType Type
        {
            get { return _type; }
            set
            {
                if (_type != value)
                {
                    _type = value;
                    OnPropertyChanged("Type");
                }
            }
        }

        public string Expiration
        {
            get { return _expiration; }
            set
            {
                // String inequality compares contents, so assigning an equal string held in a
                // different instance raises nothing.
                if (_expiration != value)
                {
                    _expiration = value;
                    OnPropertyChanged("Expiration");
                }
            }
        }

        public int ShowBy
        {
            get { return _showBy; }
            set
            {
                if (_showBy != value)
                {
                    _showBy = value;
                    OnPropertyChanged("ShowBy");
                }
            }
        }

        public bool Greeks
        {
            get { return _greeks; }
            set
            {
                if (_greeks != value)
                {
                    _greeks = value;
                    OnPropertyChanged("Greeks");
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        #region ICloneable Members

        public object Clone()
        {
            // MemberwiseClone copies every field, including the PropertyChanged delegate field, so
            // the copy starts with the same subscribers as the original.
            return MemberwiseClone();
        }

        #endregion

        protected virtual void OnPropertyChanged(string propertyName)
        {
            // The defaults are refreshed before handlers run, so a handler already sees the
            // updated defaults; all values are copied, not only the changed property.
            if (Global.Global.GlobalConfig.UseLastOptionsChainSettingsAsDefault) StoreAsDefault();
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private void StoreAsDefault()
        {
            // Each assignment goes through the default instance's own setters, so only values that
            // differ raise its PropertyChanged. If this instance is itself the default, copying
            // onto itself changes nothing and no further events follow.
            OptionsChainSettings def = Global.Global.GlobalConfig.DefaultOptionsChainSettings;
            def.Quantity = Quantity;
            def.Range = Range;
            def.NoOfStrikes = NoOfStrikes;
            def.Type = Type;
            def.Expiration = Expiration;
            def.ShowBy = ShowBy;
            def.Greeks = Greeks;
        }
    }
}
