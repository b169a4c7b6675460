namespace LantaNo
{
    using System;
    using System.Collections.Generic;
    using System.Reflection;
    using GarvaNor;
    using static LantaNo.SSEnums;
    using static LantaNo.Vendors.IVendorInterface;
    using LantaNo.Vendors.IG;
    using LantaNo.Vendors.MatrixEx;
    using LantaNo.Vendors.TDAmeritrade;
    using LantaNo.Vendors.TransAct;
    using LantaNo.Vendors.TraderBytes;
    using LantaNo.Vendors.UK;
#if GAIN
    using LantaNo.Vendors.Gain;
#endif
    using LantaNo.Vendors.Cannon;
    using LantaNo.Vendors;
    using LantaNo.Vendors.Tradovate;
    using LantaNo.Vendors.Polygon;
    using LantaNo.Vendors.Tradier;

    public class SSFeedCollection
    {
        public List<LantaNo.Vendors.IVendorInterface> ActiveVendors = new List<LantaNo.Vendors.IVendorInterface>();

        public SSFeedCollection()
        {

        }
        private SSEnums.Vendors GetVendorEnum(string AVendorName)
        {
            SSEnums.Vendors R = SSEnums.Vendors.None;

            string VendorName = AVendorName.Trim().ToUpper();
            switch (VendorName)
            {
                case "IG": { R = SSEnums.Vendors.IG; } break;
                case "UK": { R = SSEnums.Vendors.UK; } break;
                case "GAIN": { R = SSEnums.Vendors.Gain; } break;
                case "SCHWAB": { R = SSEnums.Vendors.Schwab; } break;
                case "MATRIX": { R = SSEnums.Vendors.Matrix; } break;
                case "CANNON": { R = SSEnums.Vendors.Cannon; } break;
                case "TRADIER": { R = SSEnums.Vendors.Tradier; } break;
                case "POLYGON": { R = SSEnums.Vendors.Polygon; } break;
                case "IRONBEAM": { R = SSEnums.Vendors.Ironbeam; } break;
                case "TRANSACT": { R = SSEnums.Vendors.TransAct; } break;
                case "TRADOVATE": { R = SSEnums.Vendors.Tradovate; } break;
                case "TRADERBYTES": { R = SSEnums.Vendors.TraderBytes; } break;
                case "AMERITRADE": { R = SSEnums.Vendors.Ameritrade; } break;
                case "TDAMERITRADE": { R = SSEnums.Vendors.Ameritrade; } break;
                case "TD AMERITRADE": { R = SSEnums.Vendors.Ameritrade; } break;
                case "TALVAREX": { R = SSEnums.Vendors.TalvaRex; } break;
            }

            return R;
        }
        private LantaNo.Vendors.IVendorInterface GetVendorInterface(SSEnums.Vendors AVendor)
        {
            LantaNo.Vendors.IVendorInterface R = null;
            try
            {
                foreach (LantaNo.Vendors.IVendorInterface iface in ActiveVendors)
                {
                    if (iface.Vendor == AVendor)
                    {
                        R = iface;
                        break;
                    }
                }
            }
            catch(Exception e)
            {
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), e, "");
            }
            return R;
        }
        public void Connect(string[] AList)
        {
            try
            {
                string FeedName = SSLibrary.GetValue("feed", AList).Trim().ToUpper();
                SSEnums.Vendors V = GetVendorEnum(FeedName);
                LantaNo.Vendors.IVendorInterface FeedInterface = GetVendorInterface(V);

                if(FeedInterface != null)
                {
                    MainForm.Log.Info(MethodBase.GetCurrentMethod(), "Already Connected. Not doing anything.", "");
                    return;
                }
                
                switch (V)
                {
                    case SSEnums.Vendors.Cannon: { FeedInterface = new SSCannonClass(SSEnums.Vendors.Cannon); ActiveVendors.Add(FeedInterface); } break;
#if GAIN
                    case SSEnums.Vendors.Gain: { FeedInterface = new SSGainClass(); ActiveVendors.Add(FeedInterface); } break;
#endif
                    case SSEnums.Vendors.IG: { FeedInterface = new SSIGClass(); ActiveVendors.Add(FeedInterface); } break;
                    case SSEnums.Vendors.Schwab: { FeedInterface = new SSSchwabClass(); ActiveVendors.Add(FeedInterface); } break;
                    case SSEnums.Vendors.Matrix: { FeedInterface = new SSMatrixExClass(); ActiveVendors.Add(FeedInterface); } break;
                    case SSEnums.Vendors.Ameritrade: { FeedInterface = new SSTDAmeritradeClass(); ActiveVendors.Add(FeedInterface); } break;
                    case SSEnums.Vendors.TransAct: { FeedInterface = new SSTransActClass(); ActiveVendors.Add(FeedInterface); } break;
                    case SSEnums.Vendors.UK: { FeedInterface = new SSUKClass(); ActiveVendors.Add(FeedInterface); } break;
                    case SSEnums.Vendors.TraderBytes: { FeedInterface = new SSTraderBytesClass(); ActiveVendors.Add(FeedInterface); } break;
                    case SSEnums.Vendors.Tradovate: { FeedInterface = new SSTradovateClass(); ActiveVendors.Add(FeedInterface); } break;
                    case SSEnums.Vendors.Ironbeam: { FeedInterface = new SSCannonClass(SSEnums.Vendors.Ironbeam); ActiveVendors.Add(FeedInterface); } break;
                    case SSEnums.Vendors.Polygon: { FeedInterface = new SSPolygonClass(); ActiveVendors.Add(FeedInterface); } break;
                    case SSEnums.Vendors.Tradier: { FeedInterface = new SSTradierClass(); ActiveVendors.Add(FeedInterface); } break;
                    case SSEnums.Vendors.TalvaRex: { FeedInterface = new LantaNo.Vendors.TalvaRex.SSTalvaRex(); ActiveVendors.Add(FeedInterface); } break;
                }

                if (FeedInterface != null)
                {
                    FeedInterface.Connect(AList);
                }
            }
            catch (Exception e)
            {
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), e, "");
            }
        }
        public void Disconnect(string[] AList)
        {
            string FeedName = SSLibrary.GetValue("feed", AList).Trim().ToUpper();
            SSEnums.Vendors V = GetVendorEnum(FeedName);
            LantaNo.Vendors.IVendorInterface FeedInterface = GetVendorInterface(V);

            if (FeedInterface == null)
            {
                MainForm.Log.Info(MethodBase.GetCurrentMethod(), "Already Disconnected. Not doing anything.", "");
                return;
            }
            FeedInterface.Disconnect();
            ActiveVendors.Remove(FeedInterface);
            FeedInterface.Dispose();
            FeedInterface = null;
        }
        public void GetQuotes(string[] AList)
        {            
            string FeedName = SSLibrary.GetValue("feed", AList).Trim().ToUpper();
            SSEnums.Vendors V = GetVendorEnum(FeedName);
            LantaNo.Vendors.IVendorInterface FeedInterface = GetVendorInterface(V);

            if (FeedInterface == null) { return; }
            FeedInterface.GetQuotes();
        }
        public void Subscribe(string[] AList)
        {
            string FeedName = SSLibrary.GetValue("feed", AList).Trim().ToUpper();
            SSEnums.Vendors V = GetVendorEnum(FeedName);
            LantaNo.Vendors.IVendorInterface FeedInterface = GetVendorInterface(V);
            string Symbol = SSLibrary.GetValue("symbol", AList);

            if (FeedInterface == null) { return; }
            FeedInterface.Subscribe(Symbol);
        }
        public void Unsubscribe(string[] AList)
        {
            string FeedName = SSLibrary.GetValue("feed", AList).Trim().ToUpper();
            SSEnums.Vendors V = GetVendorEnum(FeedName);
            LantaNo.Vendors.IVendorInterface FeedInterface = GetVendorInterface(V);
            string Symbol = SSLibrary.GetValue("symbol", AList);

            if (FeedInterface == null) { return; }
            FeedInterface.Unsubscribe(Symbol);
        }
        public void History(string[] AList)
        {
            string FeedName = SSLibrary.GetValue("feed", AList);
            SSEnums.Vendors V = GetVendorEnum(FeedName);
            LantaNo.Vendors.IVendorInterface FeedInterface = GetVendorInterface(V);

            if (FeedInterface == null) { return; }
            FeedInterface.RequestHistory(AList);
        }
        public string GetStatus(SSEnums.Vendors AVendor)
        {
            string R = "Not Initialized";

            LantaNo.Vendors.IVendorInterface FeedInterface = GetVendorInterface(AVendor);
            if (FeedInterface != null)
            {
                R = FeedInterface.Status();
            }
            else
            {
                R = "Not Initialized";
            }
            return R;
        }
        public void Login(string[] AList)
        {
            string FeedName = SSLibrary.GetValue("feed", AList).Trim().ToUpper();
            SSEnums.Vendors V = GetVendorEnum(FeedName);
            LantaNo.Vendors.IVendorInterface FeedInterface = GetVendorInterface(V);

            if (FeedInterface == null) { return; }
            FeedInterface.Login(AList);
        }
        public void Save(string[] AList)
        {
            string FeedName = SSLibrary.GetValue("feed", AList).Trim().ToUpper();
            SSEnums.Vendors V = GetVendorEnum(FeedName);
            LantaNo.Vendors.IVendorInterface FeedInterface = GetVendorInterface(V);

            if (FeedInterface == null) { return; }
            FeedInterface.Save(AList);            
        }
        public void TimerUpdate()
        {
            try
            {
                foreach (LantaNo.Vendors.IVendorInterface iface in ActiveVendors)
                {
                    iface.TimerUpdate();
                }
            }
            catch(Exception e)
            {
                MainForm.Log.Exception(MethodBase.GetCurrentMethod(), e, "");
            }

        }
        public void DisconnectAll()
        {
            lock (ActiveVendors)
            {
                foreach (LantaNo.Vendors.IVendorInterface iface in ActiveVendors)
                {
                    if (iface == null) { continue; }
                    iface.Disconnect();
                    iface.Dispose();
                }

                ActiveVendors.Clear();
            }
        }
    }
}
