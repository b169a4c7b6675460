namespace BRIRETO.Clients.WinForms.Properties {
    using System;
    
    
    /// <summary>
    ///   Класс ресурса со строгой типизацией для поиска локализованных строк и т.д.
    /// </summary>
    // Этот класс создан автоматически классом StronglyTypedResourceBuilder
    // с помощью такого средства, как ResGen или Visual Studio.
    // Чтобы добавить или удалить член, измените файл .ResX и снова запустите ResGen
    // с параметром /str или перестройте свой проект VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Strings {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Strings() {
        }
        
        /// <summary>
        ///   Возвращает кэшированный экземпляр ResourceManager, использованный этим классом.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("BRIRETO.Clients.WinForms.Properties.Strings", typeof(Strings).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Перезаписывает свойство CurrentUICulture текущего потока для всех
        ///   обращений к ресурсу с помощью этого класса ресурса со строгой типизацией.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [#].
        /// </summary>
        public static string ___ {
            get {
                return ResourceManager.GetString("[#]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [ &amp;&amp; Cxl].
        /// </summary>
        public static string _____Cxl_ {
            get {
                return ResourceManager.GetString("[ && Cxl]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [  Fut P/L].
        /// </summary>
        public static string ___Fut_P_L_ {
            get {
                return ResourceManager.GetString("[  Fut P/L]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [  Opt P/L].
        /// </summary>
        public static string ___Opt_P_L_ {
            get {
                return ResourceManager.GetString("[  Opt P/L]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [. Starting on {0}].
        /// </summary>
        public static string ___Starting_on__0__ {
            get {
                return ResourceManager.GetString("[. Starting on {0}]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [{0} downloaded].
        /// </summary>
        public static string __0__downloaded_ {
            get {
                return ResourceManager.GetString("[{0} downloaded]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [{0} mail notification].
        /// </summary>
        public static string __0__mail_notification_ {
            get {
                return ResourceManager.GetString("[{0} mail notification]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [{0} pts].
        /// </summary>
        public static string __0__pts_ {
            get {
                return ResourceManager.GetString("[{0} pts]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [{0} ticks].
        /// </summary>
        public static string __0__ticks_ {
            get {
                return ResourceManager.GetString("[{0} ticks]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [ and cancel working orders].
        /// </summary>
        public static string __and_cancel_working_orders_ {
            get {
                return ResourceManager.GetString("[ and cancel working orders]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [ at {0}].
        /// </summary>
        public static string __at__0__ {
            get {
                return ResourceManager.GetString("[ at {0}]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [#Bought].
        /// </summary>
        public static string __Bought_ {
            get {
                return ResourceManager.GetString("[#Bought]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [(Monitoring Disabled)].
        /// </summary>
        public static string __Monitoring_Disabled__ {
            get {
                return ResourceManager.GetString("[(Monitoring Disabled)]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [(Monitoring Enabled)].
        /// </summary>
        public static string __Monitoring_Enabled__ {
            get {
                return ResourceManager.GetString("[(Monitoring Enabled)]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [\n\nExit P/L: ].
        /// </summary>
        public static string __n_nExit_P_L___ {
            get {
                return ResourceManager.GetString("[\\n\\nExit P/L: ]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [\n\nExit P/L: enter order qty].
        /// </summary>
        public static string __n_nExit_P_L__enter_order_qty_ {
            get {
                return ResourceManager.GetString("[\\n\\nExit P/L: enter order qty]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [\nRight Click: Remove Alert].
        /// </summary>
        public static string __nRight_Click__Remove_Alert_ {
            get {
                return ResourceManager.GetString("[\\nRight Click: Remove Alert]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [\nTradingTime: {0:00}:{1:00}-{2:00}:{3:00}].
        /// </summary>
        public static string __nTradingTime___0_00___1_00___2_00___3_00__ {
            get {
                return ResourceManager.GetString("[\\nTradingTime: {0:00}:{1:00}-{2:00}:{3:00}]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [#Prev].
        /// </summary>
        public static string __Prev_ {
            get {
                return ResourceManager.GetString("[#Prev]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [#Sold].
        /// </summary>
        public static string __Sold_ {
            get {
                return ResourceManager.GetString("[#Sold]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [ Total].
        /// </summary>
        public static string __Total_ {
            get {
                return ResourceManager.GetString("[ Total]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [A. Initial].
        /// </summary>
        public static string _A__Initial_ {
            get {
                return ResourceManager.GetString("[A. Initial]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [a\nb].
        /// </summary>
        public static string _a_nb_ {
            get {
                return ResourceManager.GetString("[a\\nb]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Account].
        /// </summary>
        public static string _Account_ {
            get {
                return ResourceManager.GetString("[Account]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Account: {0}].
        /// </summary>
        public static string _Account___0__ {
            get {
                return ResourceManager.GetString("[Account: {0}]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Account: {0}. Rule: {1}. Action performed: {2}.].
        /// </summary>
        public static string _Account___0___Rule___1___Action_performed___2___ {
            get {
                return ResourceManager.GetString("[Account: {0}. Rule: {1}. Action performed: {2}.]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Account {0} exceeds the Rule: {1}. Action performed: {2}.].
        /// </summary>
        public static string _Account__0__exceeds_the_Rule___1___Action_performed___2___ {
            get {
                return ResourceManager.GetString("[Account {0} exceeds the Rule: {1}. Action performed: {2}.]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Account Name].
        /// </summary>
        public static string _Account_Name_ {
            get {
                return ResourceManager.GetString("[Account Name]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Account Summary].
        /// </summary>
        public static string _Account_Summary_ {
            get {
                return ResourceManager.GetString("[Account Summary]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Action].
        /// </summary>
        public static string _Action_ {
            get {
                return ResourceManager.GetString("[Action]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Activate view].
        /// </summary>
        public static string _Activate_view_ {
            get {
                return ResourceManager.GetString("[Activate view]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Active Orders].
        /// </summary>
        public static string _Active_Orders_ {
            get {
                return ResourceManager.GetString("[Active Orders]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Add a new folder].
        /// </summary>
        public static string _Add_a_new_folder_ {
            get {
                return ResourceManager.GetString("[Add a new folder]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Add Price Alert].
        /// </summary>
        public static string _Add_Price_Alert_ {
            get {
                return ResourceManager.GetString("[Add Price Alert]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Additional].
        /// </summary>
        public static string _Additional_ {
            get {
                return ResourceManager.GetString("[Additional]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Additional info can be entered here].
        /// </summary>
        public static string _Additional_info_can_be_entered_here_ {
            get {
                return ResourceManager.GetString("[Additional info can be entered here]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Aggregated Fills].
        /// </summary>
        public static string _Aggregated_Fills_ {
            get {
                return ResourceManager.GetString("[Aggregated Fills]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Alert].
        /// </summary>
        public static string _Alert_ {
            get {
                return ResourceManager.GetString("[Alert]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Alert is signaled: {0}].
        /// </summary>
        public static string _Alert_is_signaled___0__ {
            get {
                return ResourceManager.GetString("[Alert is signaled: {0}]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Algo Order].
        /// </summary>
        public static string _Algo_Order_ {
            get {
                return ResourceManager.GetString("[Algo Order]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [All].
        /// </summary>
        public static string _All_ {
            get {
                return ResourceManager.GetString("[All]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Alloc.Block: {0}].
        /// </summary>
        public static string _Alloc_Block___0__ {
            get {
                return ResourceManager.GetString("[Alloc.Block: {0}]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Allocation block {0} contains {1} account(s). Revise?].
        /// </summary>
        public static string _Allocation_block__0__contains__1__account_s___Revise__ {
            get {
                return ResourceManager.GetString("[Allocation block {0} contains {1} account(s). Revise?]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Allocation Name].
        /// </summary>
        public static string _Allocation_Name_ {
            get {
                return ResourceManager.GetString("[Allocation Name]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [already exists, overwrite?].
        /// </summary>
        public static string _already_exists__overwrite__ {
            get {
                return ResourceManager.GetString("[already exists, overwrite?]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Amount].
        /// </summary>
        public static string _Amount_ {
            get {
                return ResourceManager.GetString("[Amount]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [An error occurred. Please contact support with following information:\r\n\r\n{0}, {1} Ver:{2}, User:{3}, OS: {4}, Culture: {5}\r\n{6}{7}\r\n\r\n{8}].
        /// </summary>
        public static string _An_error_occurred__Please_contact_support_with_following_information__r_n_r_n_0____1__Ver__2___User__3___OS___4___Culture___5__r_n_6__7__r_n_r_n_8__ {
            get {
                return ResourceManager.GetString("[An error occurred. Please contact support with following information:\\r\\n\\r\\n{0}, {1} Ver:{2}, User:{3}, OS: {4}, Culture: {5}\\r\\n{6}{7}\\r\\n\\r\\n{8}]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Angle of arrows].
        /// </summary>
        public static string _Angle_of_arrows_ {
            get {
                return ResourceManager.GetString("[Angle of arrows]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Appearance].
        /// </summary>
        public static string _Appearance_ {
            get {
                return ResourceManager.GetString("[Appearance]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Are you sure want to exit at market].
        /// </summary>
        public static string _Are_you_sure_want_to_exit_at_market_ {
            get {
                return ResourceManager.GetString("[Are you sure want to exit at market]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Are you sure you want to cancel {0} orders?].
        /// </summary>
        public static string _Are_you_sure_you_want_to_cancel__0__orders__ {
            get {
                return ResourceManager.GetString("[Are you sure you want to cancel {0} orders?]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Are you sure you want to modify {0} order(s) to {1}?].
        /// </summary>
        public static string _Are_you_sure_you_want_to_modify__0__order_s__to__1___ {
            get {
                return ResourceManager.GetString("[Are you sure you want to modify {0} order(s) to {1}?]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Are you sure you want to modify quantity to {0}?].
        /// </summary>
        public static string _Are_you_sure_you_want_to_modify_quantity_to__0___ {
            get {
                return ResourceManager.GetString("[Are you sure you want to modify quantity to {0}?]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Are you sure you want to remove all markets?].
        /// </summary>
        public static string _Are_you_sure_you_want_to_remove_all_markets__ {
            get {
                return ResourceManager.GetString("[Are you sure you want to remove all markets?]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Are your sure you want to delete {0} ?].
        /// </summary>
        public static string _Are_your_sure_you_want_to_delete__0____ {
            get {
                return ResourceManager.GetString("[Are your sure you want to delete {0} ?]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Arrow AutoSize].
        /// </summary>
        public static string _Arrow_AutoSize_ {
            get {
                return ResourceManager.GetString("[Arrow AutoSize]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Ask].
        /// </summary>
        public static string _Ask_ {
            get {
                return ResourceManager.GetString("[Ask]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [AskSize].
        /// </summary>
        public static string _AskSize_ {
            get {
                return ResourceManager.GetString("[AskSize]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [at:].
        /// </summary>
        public static string _at__ {
            get {
                return ResourceManager.GetString("[at:]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [at exact time\nclick for time interval].
        /// </summary>
        public static string _at_exact_time_nclick_for_time_interval_ {
            get {
                return ResourceManager.GetString("[at exact time\\nclick for time interval]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [At least one Notification Type should be checked].
        /// </summary>
        public static string _At_least_one_Notification_Type_should_be_checked_ {
            get {
                return ResourceManager.GetString("[At least one Notification Type should be checked]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Auto Liquidation Execution].
        /// </summary>
        public static string _Auto_Liquidation_Execution_ {
            get {
                return ResourceManager.GetString("[Auto Liquidation Execution]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Auto Liquidation Warning].
        /// </summary>
        public static string _Auto_Liquidation_Warning_ {
            get {
                return ResourceManager.GetString("[Auto Liquidation Warning]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Auto-Zoom Orders on the Chart].
        /// </summary>
        public static string _Auto_Zoom_Orders_on_the_Chart_ {
            get {
                return ResourceManager.GetString("[Auto-Zoom Orders on the Chart]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Average Positions].
        /// </summary>
        public static string _Average_Positions_ {
            get {
                return ResourceManager.GetString("[Average Positions]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Avg. Buy Price].
        /// </summary>
        public static string _Avg__Buy_Price_ {
            get {
                return ResourceManager.GetString("[Avg. Buy Price]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Avg. Position].
        /// </summary>
        public static string _Avg__Position_ {
            get {
                return ResourceManager.GetString("[Avg. Position]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Avg. Sell Price].
        /// </summary>
        public static string _Avg__Sell_Price_ {
            get {
                return ResourceManager.GetString("[Avg. Sell Price]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Avg.Price].
        /// </summary>
        public static string _Avg_Price_ {
            get {
                return ResourceManager.GetString("[Avg.Price]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [B. Level I].
        /// </summary>
        public static string _B__Level_I_ {
            get {
                return ResourceManager.GetString("[B. Level I]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Back of Buy Order].
        /// </summary>
        public static string _Back_of_Buy_Order_ {
            get {
                return ResourceManager.GetString("[Back of Buy Order]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Back of Sell Order].
        /// </summary>
        public static string _Back_of_Sell_Order_ {
            get {
                return ResourceManager.GetString("[Back of Sell Order]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Background].
        /// </summary>
        public static string _Background_ {
            get {
                return ResourceManager.GetString("[Background]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Background color of buy orders].
        /// </summary>
        public static string _Background_color_of_buy_orders_ {
            get {
                return ResourceManager.GetString("[Background color of buy orders]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Background color of sell orders].
        /// </summary>
        public static string _Background_color_of_sell_orders_ {
            get {
                return ResourceManager.GetString("[Background color of sell orders]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Bad Fill Price].
        /// </summary>
        public static string _Bad_Fill_Price_ {
            get {
                return ResourceManager.GetString("[Bad Fill Price]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Balance].
        /// </summary>
        public static string _Balance_ {
            get {
                return ResourceManager.GetString("[Balance]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Base].
        /// </summary>
        public static string _Base_ {
            get {
                return ResourceManager.GetString("[Base]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Base Contract].
        /// </summary>
        public static string _Base_Contract_ {
            get {
                return ResourceManager.GetString("[Base Contract]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Base Symbol].
        /// </summary>
        public static string _Base_Symbol_ {
            get {
                return ResourceManager.GetString("[Base Symbol]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [BaseContract].
        /// </summary>
        public static string _BaseContract_ {
            get {
                return ResourceManager.GetString("[BaseContract]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Begin Day Net Liq].
        /// </summary>
        public static string _Begin_Day_Net_Liq_ {
            get {
                return ResourceManager.GetString("[Begin Day Net Liq]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Bid].
        /// </summary>
        public static string _Bid_ {
            get {
                return ResourceManager.GetString("[Bid]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [BidSize].
        /// </summary>
        public static string _BidSize_ {
            get {
                return ResourceManager.GetString("[BidSize]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Brackets].
        /// </summary>
        public static string _Brackets_ {
            get {
                return ResourceManager.GetString("[Brackets]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Breakeven factor:].
        /// </summary>
        public static string _Breakeven_factor__ {
            get {
                return ResourceManager.GetString("[Breakeven factor:]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Buy].
        /// </summary>
        public static string _Buy_ {
            get {
                return ResourceManager.GetString("[Buy]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Buy Bracket].
        /// </summary>
        public static string _Buy_Bracket_ {
            get {
                return ResourceManager.GetString("[Buy Bracket]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Buy Color].
        /// </summary>
        public static string _Buy_Color_ {
            get {
                return ResourceManager.GetString("[Buy Color]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Buy Factor:].
        /// </summary>
        public static string _Buy_Factor__ {
            get {
                return ResourceManager.GetString("[Buy Factor:]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Buy Price:].
        /// </summary>
        public static string _Buy_Price__ {
            get {
                return ResourceManager.GetString("[Buy Price:]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Buy Stop].
        /// </summary>
        public static string _Buy_Stop_ {
            get {
                return ResourceManager.GetString("[Buy Stop]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Buying Power].
        /// </summary>
        public static string _Buying_Power_ {
            get {
                return ResourceManager.GetString("[Buying Power]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [C. Level II].
        /// </summary>
        public static string _C__Level_II_ {
            get {
                return ResourceManager.GetString("[C. Level II]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [CallPrice].
        /// </summary>
        public static string _CallPrice_ {
            get {
                return ResourceManager.GetString("[CallPrice]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Calls].
        /// </summary>
        public static string _Calls_ {
            get {
                return ResourceManager.GetString("[Calls]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Calls &amp; Puts].
        /// </summary>
        public static string _Calls___Puts_ {
            get {
                return ResourceManager.GetString("[Calls & Puts]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Cancel].
        /// </summary>
        public static string _Cancel_ {
            get {
                return ResourceManager.GetString("[Cancel]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Cancel Command].
        /// </summary>
        public static string _Cancel_Command_ {
            get {
                return ResourceManager.GetString("[Cancel Command]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Cancel Failed].
        /// </summary>
        public static string _Cancel_Failed_ {
            get {
                return ResourceManager.GetString("[Cancel Failed]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Canceled].
        /// </summary>
        public static string _Canceled_ {
            get {
                return ResourceManager.GetString("[Canceled]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Cancelled Orders].
        /// </summary>
        public static string _Cancelled_Orders_ {
            get {
                return ResourceManager.GetString("[Cancelled Orders]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Cannot modify order: {0}].
        /// </summary>
        public static string _Cannot_modify_order___0__ {
            get {
                return ResourceManager.GetString("[Cannot modify order: {0}]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Cannot open file: {0}].
        /// </summary>
        public static string _Cannot_open_file___0__ {
            get {
                return ResourceManager.GetString("[Cannot open file: {0}]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Cannot save  file: {0}].
        /// </summary>
        public static string _Cannot_save__file___0__ {
            get {
                return ResourceManager.GetString("[Cannot save  file: {0}]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Cannot send emails. Please check Mail Settings].
        /// </summary>
        public static string _Cannot_send_emails__Please_check_Mail_Settings_ {
            get {
                return ResourceManager.GetString("[Cannot send emails. Please check Mail Settings]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Cash].
        /// </summary>
        public static string _Cash_ {
            get {
                return ResourceManager.GetString("[Cash]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Category].
        /// </summary>
        public static string _Category_ {
            get {
                return ResourceManager.GetString("[Category]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [CH].
        /// </summary>
        public static string _CH_ {
            get {
                return ResourceManager.GetString("[CH]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Chat].
        /// </summary>
        public static string _Chat_ {
            get {
                return ResourceManager.GetString("[Chat]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Chat - {0} {0:message} unreaded.].
        /// </summary>
        public static string _Chat____0___0_message__unreaded__ {
            get {
                return ResourceManager.GetString("[Chat - {0} {0:message} unreaded.]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Chat History].
        /// </summary>
        public static string _Chat_History_ {
            get {
                return ResourceManager.GetString("[Chat History]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Chat Window].
        /// </summary>
        public static string _Chat_Window_ {
            get {
                return ResourceManager.GetString("[Chat Window]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Chg].
        /// </summary>
        public static string _Chg_ {
            get {
                return ResourceManager.GetString("[Chg]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Chg%].
        /// </summary>
        public static string _Chg__ {
            get {
                return ResourceManager.GetString("[Chg%]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [CIRef].
        /// </summary>
        public static string _CIRef_ {
            get {
                return ResourceManager.GetString("[CIRef]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Client Alert].
        /// </summary>
        public static string _Client_Alert_ {
            get {
                return ResourceManager.GetString("[Client Alert]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Close].
        /// </summary>
        public static string _Close_ {
            get {
                return ResourceManager.GetString("[Close]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Color].
        /// </summary>
        public static string _Color_ {
            get {
                return ResourceManager.GetString("[Color]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Color of buy orders].
        /// </summary>
        public static string _Color_of_buy_orders_ {
            get {
                return ResourceManager.GetString("[Color of buy orders]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Color of Fills].
        /// </summary>
        public static string _Color_of_Fills_ {
            get {
                return ResourceManager.GetString("[Color of Fills]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Color of sell orders].
        /// </summary>
        public static string _Color_of_sell_orders_ {
            get {
                return ResourceManager.GetString("[Color of sell orders]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Color of Text].
        /// </summary>
        public static string _Color_of_Text_ {
            get {
                return ResourceManager.GetString("[Color of Text]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Color of trade line].
        /// </summary>
        public static string _Color_of_trade_line_ {
            get {
                return ResourceManager.GetString("[Color of trade line]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Command Timeout].
        /// </summary>
        public static string _Command_Timeout_ {
            get {
                return ResourceManager.GetString("[Command Timeout]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Comments].
        /// </summary>
        public static string _Comments_ {
            get {
                return ResourceManager.GetString("[Comments]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Commodity Preferences].
        /// </summary>
        public static string _Commodity_Preferences_ {
            get {
                return ResourceManager.GetString("[Commodity Preferences]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Communications].
        /// </summary>
        public static string _Communications_ {
            get {
                return ResourceManager.GetString("[Communications]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Completed].
        /// </summary>
        public static string _Completed_ {
            get {
                return ResourceManager.GetString("[Completed]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Condition].
        /// </summary>
        public static string _Condition_ {
            get {
                return ResourceManager.GetString("[Condition]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Configure...].
        /// </summary>
        public static string _Configure____ {
            get {
                return ResourceManager.GetString("[Configure...]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Confirmation].
        /// </summary>
        public static string _Confirmation_ {
            get {
                return ResourceManager.GetString("[Confirmation]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Connect to TORLAFEN Server failed. Please check your internet connection.\nReason: {0}.].
        /// </summary>
        public static string _Connect_to_TORLAFEN_Server_failed__Please_check_your_internet_connection__nReason___0___ {
            get {
                return ResourceManager.GetString("[Connect to TORLAFEN Server failed. Please check your internet connection.\\nReason: {0}.]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Connected].
        /// </summary>
        public static string _Connected_ {
            get {
                return ResourceManager.GetString("[Connected]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Connected icon].
        /// </summary>
        public static string _Connected_icon_ {
            get {
                return ResourceManager.GetString("[Connected icon]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Connecting...].
        /// </summary>
        public static string _Connecting____ {
            get {
                return ResourceManager.GetString("[Connecting...]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Contract].
        /// </summary>
        public static string _Contract_ {
            get {
                return ResourceManager.GetString("[Contract]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Contract {0} cannot be executed for {1}].
        /// </summary>
        public static string _Contract__0__cannot_be_executed_for__1__ {
            get {
                return ResourceManager.GetString("[Contract {0} cannot be executed for {1}]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Contract Currency].
        /// </summary>
        public static string _Contract_Currency_ {
            get {
                return ResourceManager.GetString("[Contract Currency]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Contract Description].
        /// </summary>
        public static string _Contract_Description_ {
            get {
                return ResourceManager.GetString("[Contract Description]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Contract Exchange].
        /// </summary>
        public static string _Contract_Exchange_ {
            get {
                return ResourceManager.GetString("[Contract Exchange]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Contract Expiration Date].
        /// </summary>
        public static string _Contract_Expiration_Date_ {
            get {
                return ResourceManager.GetString("[Contract Expiration Date]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Contract Expiration Month].
        /// </summary>
        public static string _Contract_Expiration_Month_ {
            get {
                return ResourceManager.GetString("[Contract Expiration Month]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Contract Group].
        /// </summary>
        public static string _Contract_Group_ {
            get {
                return ResourceManager.GetString("[Contract Group]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Contract Price Format].
        /// </summary>
        public static string _Contract_Price_Format_ {
            get {
                return ResourceManager.GetString("[Contract Price Format]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Contract Size].
        /// </summary>
        public static string _Contract_Size_ {
            get {
                return ResourceManager.GetString("[Contract Size]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Contract Start Time].
        /// </summary>
        public static string _Contract_Start_Time_ {
            get {
                return ResourceManager.GetString("[Contract Start Time]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Contract Stop Time].
        /// </summary>
        public static string _Contract_Stop_Time_ {
            get {
                return ResourceManager.GetString("[Contract Stop Time]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Contract Strike].
        /// </summary>
        public static string _Contract_Strike_ {
            get {
                return ResourceManager.GetString("[Contract Strike]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Contract Symbol].
        /// </summary>
        public static string _Contract_Symbol_ {
            get {
                return ResourceManager.GetString("[Contract Symbol]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Contract Tick Size].
        /// </summary>
        public static string _Contract_Tick_Size_ {
            get {
                return ResourceManager.GetString("[Contract Tick Size]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Contract Type].
        /// </summary>
        public static string _Contract_Type_ {
            get {
                return ResourceManager.GetString("[Contract Type]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Contracts].
        /// </summary>
        public static string _Contracts_ {
            get {
                return ResourceManager.GetString("[Contracts]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Controls the maximum of price modifications that can be performed by Traced Orders tool without confirmation].
        /// </summary>
        public static string _Controls_the_maximum_of_price_modifications_that_can_be_performed_by_Traced_Orders_tool_without_confirmation_ {
            get {
                return ResourceManager.GetString("[Controls the maximum of price modifications that can be performed by Traced Orders tool without confirmation]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Controls when to show Trade Mode orders].
        /// </summary>
        public static string _Controls_when_to_show_Trade_Mode_orders_ {
            get {
                return ResourceManager.GetString("[Controls when to show Trade Mode orders]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Count].
        /// </summary>
        public static string _Count_ {
            get {
                return ResourceManager.GetString("[Count]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Create].
        /// </summary>
        public static string _Create_ {
            get {
                return ResourceManager.GetString("[Create]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Currency].
        /// </summary>
        public static string _Currency_ {
            get {
                return ResourceManager.GetString("[Currency]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Custom name of Quotes panel].
        /// </summary>
        public static string _Custom_name_of_Quotes_panel_ {
            get {
                return ResourceManager.GetString("[Custom name of Quotes panel]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Custom Statistics].
        /// </summary>
        public static string _Custom_Statistics_ {
            get {
                return ResourceManager.GetString("[Custom Statistics]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Daily Activity].
        /// </summary>
        public static string _Daily_Activity_ {
            get {
                return ResourceManager.GetString("[Daily Activity]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Daily Fills].
        /// </summary>
        public static string _Daily_Fills_ {
            get {
                return ResourceManager.GetString("[Daily Fills]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Daily Losses].
        /// </summary>
        public static string _Daily_Losses_ {
            get {
                return ResourceManager.GetString("[Daily Losses]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Daily Losses, %].
        /// </summary>
        public static string _Daily_Losses____ {
            get {
                return ResourceManager.GetString("[Daily Losses, %]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Daily Positions].
        /// </summary>
        public static string _Daily_Positions_ {
            get {
                return ResourceManager.GetString("[Daily Positions]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [DAY].
        /// </summary>
        public static string _DAY_ {
            get {
                return ResourceManager.GetString("[DAY]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Deal Manager].
        /// </summary>
        public static string _Deal_Manager_ {
            get {
                return ResourceManager.GetString("[Deal Manager]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Deal Pair].
        /// </summary>
        public static string _Deal_Pair_ {
            get {
                return ResourceManager.GetString("[Deal Pair]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Def.Qty].
        /// </summary>
        public static string _Def_Qty_ {
            get {
                return ResourceManager.GetString("[Def.Qty]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Default Quantity].
        /// </summary>
        public static string _Default_Quantity_ {
            get {
                return ResourceManager.GetString("[Default Quantity]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Depth of Market].
        /// </summary>
        public static string _Depth_of_Market_ {
            get {
                return ResourceManager.GetString("[Depth of Market]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Depth Of Market Order Entry].
        /// </summary>
        public static string _Depth_Of_Market_Order_Entry_ {
            get {
                return ResourceManager.GetString("[Depth Of Market Order Entry]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Describes a sensitivity of STOP order placement: STOP order will be able for placement, if its price is more/less than the Last price on a selected number of ticks].
        /// </summary>
        public static string _Describes_a_sensitivity_of_STOP_order_placement__STOP_order_will_be_able_for_placement__if_its_price_is_more_less_than_the_Last_price_on_a_selected_number_of_ticks_ {
            get {
                return ResourceManager.GetString("[Describes a sensitivity of STOP order placement: STOP order will be able for placement, if its price is more/less than the Last price on a selected number of ticks]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Description].
        /// </summary>
        public static string _Description_ {
            get {
                return ResourceManager.GetString("[Description]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Desk Connected].
        /// </summary>
        public static string _Desk_Connected_ {
            get {
                return ResourceManager.GetString("[Desk Connected]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Desk Disconnected].
        /// </summary>
        public static string _Desk_Disconnected_ {
            get {
                return ResourceManager.GetString("[Desk Disconnected]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Desk Message].
        /// </summary>
        public static string _Desk_Message_ {
            get {
                return ResourceManager.GetString("[Desk Message]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Detailed Positions].
        /// </summary>
        public static string _Detailed_Positions_ {
            get {
                return ResourceManager.GetString("[Detailed Positions]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Disconnected].
        /// </summary>
        public static string _Disconnected_ {
            get {
                return ResourceManager.GetString("[Disconnected]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Disconnected icon].
        /// </summary>
        public static string _Disconnected_icon_ {
            get {
                return ResourceManager.GetString("[Disconnected icon]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Display price as].
        /// </summary>
        public static string _Display_price_as_ {
            get {
                return ResourceManager.GetString("[Display price as]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [DisplayMessage].
        /// </summary>
        public static string _DisplayMessage_ {
            get {
                return ResourceManager.GetString("[DisplayMessage]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Do not ask this again].
        /// </summary>
        public static string _Do_not_ask_this_again_ {
            get {
                return ResourceManager.GetString("[Do not ask this again]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Do you want apply font settings to all same views?].
        /// </summary>
        public static string _Do_you_want_apply_font_settings_to_all_same_views__ {
            get {
                return ResourceManager.GetString("[Do you want apply font settings to all same views?]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Do you want to rename {0} to {1}?].
        /// </summary>
        public static string _Do_you_want_to_rename__0__to__1___ {
            get {
                return ResourceManager.GetString("[Do you want to rename {0} to {1}?]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Dock in Deal Manager].
        /// </summary>
        public static string _Dock_in_Deal_Manager_ {
            get {
                return ResourceManager.GetString("[Dock in Deal Manager]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [doesn&apos;t match].
        /// </summary>
        public static string _doesn_t_match_ {
            get {
                return ResourceManager.GetString("[doesn't match]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [DOM].
        /// </summary>
        public static string _DOM_ {
            get {
                return ResourceManager.GetString("[DOM]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Download].
        /// </summary>
        public static string _Download_ {
            get {
                return ResourceManager.GetString("[Download]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Downloading...].
        /// </summary>
        public static string _Downloading____ {
            get {
                return ResourceManager.GetString("[Downloading...]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Edit folder].
        /// </summary>
        public static string _Edit_folder_ {
            get {
                return ResourceManager.GetString("[Edit folder]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Edit message template].
        /// </summary>
        public static string _Edit_message_template_ {
            get {
                return ResourceManager.GetString("[Edit message template]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Email].
        /// </summary>
        public static string _Email_ {
            get {
                return ResourceManager.GetString("[Email]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Emergency].
        /// </summary>
        public static string _Emergency_ {
            get {
                return ResourceManager.GetString("[Emergency]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Enabled].
        /// </summary>
        public static string _Enabled_ {
            get {
                return ResourceManager.GetString("[Enabled]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [End Value].
        /// </summary>
        public static string _End_Value_ {
            get {
                return ResourceManager.GetString("[End Value]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Enter order quantity].
        /// </summary>
        public static string _Enter_order_quantity_ {
            get {
                return ResourceManager.GetString("[Enter order quantity]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Enter template name:].
        /// </summary>
        public static string _Enter_template_name__ {
            get {
                return ResourceManager.GetString("[Enter template name:]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Equity].
        /// </summary>
        public static string _Equity_ {
            get {
                return ResourceManager.GetString("[Equity]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Equity Options].
        /// </summary>
        public static string _Equity_Options_ {
            get {
                return ResourceManager.GetString("[Equity Options]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Error].
        /// </summary>
        public static string _Error_ {
            get {
                return ResourceManager.GetString("[Error]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Error: {1}].
        /// </summary>
        public static string _Error___1__ {
            get {
                return ResourceManager.GetString("[Error: {1}]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Event List].
        /// </summary>
        public static string _Event_List_ {
            get {
                return ResourceManager.GetString("[Event List]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [EventType].
        /// </summary>
        public static string _EventType_ {
            get {
                return ResourceManager.GetString("[EventType]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Exact Price].
        /// </summary>
        public static string _Exact_Price_ {
            get {
                return ResourceManager.GetString("[Exact Price]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Exchange].
        /// </summary>
        public static string _Exchange_ {
            get {
                return ResourceManager.GetString("[Exchange]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Exit at Mkt].
        /// </summary>
        public static string _Exit_at_Mkt_ {
            get {
                return ResourceManager.GetString("[Exit at Mkt]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Exp.Date].
        /// </summary>
        public static string _Exp_Date_ {
            get {
                return ResourceManager.GetString("[Exp.Date]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Exp.Month].
        /// </summary>
        public static string _Exp_Month_ {
            get {
                return ResourceManager.GetString("[Exp.Month]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Expiration].
        /// </summary>
        public static string _Expiration_ {
            get {
                return ResourceManager.GetString("[Expiration]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Expiration Date].
        /// </summary>
        public static string _Expiration_Date_ {
            get {
                return ResourceManager.GetString("[Expiration Date]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Expiration Month].
        /// </summary>
        public static string _Expiration_Month_ {
            get {
                return ResourceManager.GetString("[Expiration Month]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Expires].
        /// </summary>
        public static string _Expires_ {
            get {
                return ResourceManager.GetString("[Expires]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Extra Activity].
        /// </summary>
        public static string _Extra_Activity_ {
            get {
                return ResourceManager.GetString("[Extra Activity]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [F/O].
        /// </summary>
        public static string _F_O_ {
            get {
                return ResourceManager.GetString("[F/O]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [F/O/S].
        /// </summary>
        public static string _F_O_S_ {
            get {
                return ResourceManager.GetString("[F/O/S]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Factor].
        /// </summary>
        public static string _Factor_ {
            get {
                return ResourceManager.GetString("[Factor]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Factor:].
        /// </summary>
        public static string _Factor__ {
            get {
                return ResourceManager.GetString("[Factor:]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Factor In Currency].
        /// </summary>
        public static string _Factor_In_Currency_ {
            get {
                return ResourceManager.GetString("[Factor In Currency]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Factor In Points].
        /// </summary>
        public static string _Factor_In_Points_ {
            get {
                return ResourceManager.GetString("[Factor In Points]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Factor In Ticks].
        /// </summary>
        public static string _Factor_In_Ticks_ {
            get {
                return ResourceManager.GetString("[Factor In Ticks]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Failed to download ({0})].
        /// </summary>
        public static string _Failed_to_download___0___ {
            get {
                return ResourceManager.GetString("[Failed to download ({0})]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Failed to run ({0})].
        /// </summary>
        public static string _Failed_to_run___0___ {
            get {
                return ResourceManager.GetString("[Failed to run ({0})]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Field Filter].
        /// </summary>
        public static string _Field_Filter_ {
            get {
                return ResourceManager.GetString("[Field Filter]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [File {0} does not exist].
        /// </summary>
        public static string _File__0__does_not_exist_ {
            get {
                return ResourceManager.GetString("[File {0} does not exist]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Fill].
        /// </summary>
        public static string _Fill_ {
            get {
                return ResourceManager.GetString("[Fill]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Fill Received].
        /// </summary>
        public static string _Fill_Received_ {
            get {
                return ResourceManager.GetString("[Fill Received]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Filled Orders].
        /// </summary>
        public static string _Filled_Orders_ {
            get {
                return ResourceManager.GetString("[Filled Orders]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Fills].
        /// </summary>
        public static string _Fills_ {
            get {
                return ResourceManager.GetString("[Fills]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Fills as Triangle].
        /// </summary>
        public static string _Fills_as_Triangle_ {
            get {
                return ResourceManager.GetString("[Fills as Triangle]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Filter].
        /// </summary>
        public static string _Filter_ {
            get {
                return ResourceManager.GetString("[Filter]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Filter Based].
        /// </summary>
        public static string _Filter_Based_ {
            get {
                return ResourceManager.GetString("[Filter Based]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Filter could not be applied : no items checked.].
        /// </summary>
        public static string _Filter_could_not_be_applied___no_items_checked__ {
            get {
                return ResourceManager.GetString("[Filter could not be applied : no items checked.]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Financial News].
        /// </summary>
        public static string _Financial_News_ {
            get {
                return ResourceManager.GetString("[Financial News]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Financial News Browser].
        /// </summary>
        public static string _Financial_News_Browser_ {
            get {
                return ResourceManager.GetString("[Financial News Browser]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Find Order].
        /// </summary>
        public static string _Find_Order_ {
            get {
                return ResourceManager.GetString("[Find Order]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Flags].
        /// </summary>
        public static string _Flags_ {
            get {
                return ResourceManager.GetString("[Flags]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Folder name].
        /// </summary>
        public static string _Folder_name_ {
            get {
                return ResourceManager.GetString("[Folder name]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Font].
        /// </summary>
        public static string _Font_ {
            get {
                return ResourceManager.GetString("[Font]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Font of order hints].
        /// </summary>
        public static string _Font_of_order_hints_ {
            get {
                return ResourceManager.GetString("[Font of order hints]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Font of orders].
        /// </summary>
        public static string _Font_of_orders_ {
            get {
                return ResourceManager.GetString("[Font of orders]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Forex].
        /// </summary>
        public static string _Forex_ {
            get {
                return ResourceManager.GetString("[Forex]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Forex Reports].
        /// </summary>
        public static string _Forex_Reports_ {
            get {
                return ResourceManager.GetString("[Forex Reports]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Format].
        /// </summary>
        public static string _Format_ {
            get {
                return ResourceManager.GetString("[Format]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [From {0} {1} to {2} {3}].
        /// </summary>
        public static string _From__0___1__to__2___3__ {
            get {
                return ResourceManager.GetString("[From {0} {1} to {2} {3}]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Full Format].
        /// </summary>
        public static string _Full_Format_ {
            get {
                return ResourceManager.GetString("[Full Format]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Fut P/L].
        /// </summary>
        public static string _Fut_P_L_ {
            get {
                return ResourceManager.GetString("[Fut P/L]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Futures].
        /// </summary>
        public static string _Futures_ {
            get {
                return ResourceManager.GetString("[Futures]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [FX and Futures contracts cannot be commingled in OCO].
        /// </summary>
        public static string _FX_and_Futures_contracts_cannot_be_commingled_in_OCO_ {
            get {
                return ResourceManager.GetString("[FX and Futures contracts cannot be commingled in OCO]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [get/set max price value].
        /// </summary>
        public static string _get_set_max_price_value_ {
            get {
                return ResourceManager.GetString("[get/set max price value]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [get/set min price value].
        /// </summary>
        public static string _get_set_min_price_value_ {
            get {
                return ResourceManager.GetString("[get/set min price value]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [get/set price value].
        /// </summary>
        public static string _get_set_price_value_ {
            get {
                return ResourceManager.GetString("[get/set price value]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Gross P/L Summary].
        /// </summary>
        public static string _Gross_P_L_Summary_ {
            get {
                return ResourceManager.GetString("[Gross P/L Summary]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Group].
        /// </summary>
        public static string _Group_ {
            get {
                return ResourceManager.GetString("[Group]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Group: {0}\nExchange: {3}\nType: {7}\nCurrency: {2}\nTickSize: {4}\nPriceMask: {5}\nPerPoint: {1}\nAvailable Months: {6}].
        /// </summary>
        public static string _Group___0__nExchange___3__nType___7__nCurrency___2__nTickSize___4__nPriceMask___5__nPerPoint___1__nAvailable_Months___6__ {
            get {
                return ResourceManager.GetString("[Group: {0}\\nExchange: {3}\\nType: {7}\\nCurrency: {2}\\nTickSize: {4}\\nPriceMask: {5}\\nPerPoint: {1}\\nAvailable Months: {6}]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [h].
        /// </summary>
        public static string _h_ {
            get {
                return ResourceManager.GetString("[h]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Hide].
        /// </summary>
        public static string _Hide_ {
            get {
                return ResourceManager.GetString("[Hide]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Hide Crosshair].
        /// </summary>
        public static string _Hide_Crosshair_ {
            get {
                return ResourceManager.GetString("[Hide Crosshair]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Hide Crosshair on switching to Trade Mode].
        /// </summary>
        public static string _Hide_Crosshair_on_switching_to_Trade_Mode_ {
            get {
                return ResourceManager.GetString("[Hide Crosshair on switching to Trade Mode]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [High].
        /// </summary>
        public static string _High_ {
            get {
                return ResourceManager.GetString("[High]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [High: {0}].
        /// </summary>
        public static string _High___0__ {
            get {
                return ResourceManager.GetString("[High: {0}]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [ID].
        /// </summary>
        public static string _ID_ {
            get {
                return ResourceManager.GetString("[ID]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [in:].
        /// </summary>
        public static string _in__ {
            get {
                return ResourceManager.GetString("[in:]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [In the money].
        /// </summary>
        public static string _In_the_money_ {
            get {
                return ResourceManager.GetString("[In the money]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [in time interval\nclick for exact time].
        /// </summary>
        public static string _in_time_interval_nclick_for_exact_time_ {
            get {
                return ResourceManager.GetString("[in time interval\\nclick for exact time]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Incorrect schedule. Look at: {0}].
        /// </summary>
        public static string _Incorrect_schedule__Look_at___0__ {
            get {
                return ResourceManager.GetString("[Incorrect schedule. Look at: {0}]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Indicates whether arrows of orders has automatically calculated size].
        /// </summary>
        public static string _Indicates_whether_arrows_of_orders_has_automatically_calculated_size_ {
            get {
                return ResourceManager.GetString("[Indicates whether arrows of orders has automatically calculated size]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Indicates whether order arrows are anchored to High/Low prices of corresponding bars].
        /// </summary>
        public static string _Indicates_whether_order_arrows_are_anchored_to_High_Low_prices_of_corresponding_bars_ {
            get {
                return ResourceManager.GetString("[Indicates whether order arrows are anchored to High/Low prices of corresponding bars]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Indicates whether the Average Position line is displayed on the chart].
        /// </summary>
        public static string _Indicates_whether_the_Average_Position_line_is_displayed_on_the_chart_ {
            get {
                return ResourceManager.GetString("[Indicates whether the Average Position line is displayed on the chart]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Initial Margin].
        /// </summary>
        public static string _Initial_Margin_ {
            get {
                return ResourceManager.GetString("[Initial Margin]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Installed Version].
        /// </summary>
        public static string _Installed_Version_ {
            get {
                return ResourceManager.GetString("[Installed Version]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Installing...].
        /// </summary>
        public static string _Installing____ {
            get {
                return ResourceManager.GetString("[Installing...]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Intermediate icon].
        /// </summary>
        public static string _Intermediate_icon_ {
            get {
                return ResourceManager.GetString("[Intermediate icon]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Invalid Hot Key: {0}].
        /// </summary>
        public static string _Invalid_Hot_Key___0__ {
            get {
                return ResourceManager.GetString("[Invalid Hot Key: {0}]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Invalid order parameters: {0}].
        /// </summary>
        public static string _Invalid_order_parameters___0__ {
            get {
                return ResourceManager.GetString("[Invalid order parameters: {0}]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Invalid Price].
        /// </summary>
        public static string _Invalid_Price_ {
            get {
                return ResourceManager.GetString("[Invalid Price]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Last].
        /// </summary>
        public static string _Last_ {
            get {
                return ResourceManager.GetString("[Last]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Last.Cmd].
        /// </summary>
        public static string _Last_Cmd_ {
            get {
                return ResourceManager.GetString("[Last.Cmd]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Last Mail Status].
        /// </summary>
        public static string _Last_Mail_Status_ {
            get {
                return ResourceManager.GetString("[Last Mail Status]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [LastVol].
        /// </summary>
        public static string _LastVol_ {
            get {
                return ResourceManager.GetString("[LastVol]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Left Click: ].
        /// </summary>
        public static string _Left_Click___ {
            get {
                return ResourceManager.GetString("[Left Click: ]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Left Click: Create Alert].
        /// </summary>
        public static string _Left_Click__Create_Alert_ {
            get {
                return ResourceManager.GetString("[Left Click: Create Alert]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Left Click: Modify Alert].
        /// </summary>
        public static string _Left_Click__Modify_Alert_ {
            get {
                return ResourceManager.GetString("[Left Click: Modify Alert]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Left Click: Modify Qty\nRight Click: Cancel\nDrag: Modify Price].
        /// </summary>
        public static string _Left_Click__Modify_Qty_nRight_Click__Cancel_nDrag__Modify_Price_ {
            get {
                return ResourceManager.GetString("[Left Click: Modify Qty\\nRight Click: Cancel\\nDrag: Modify Price]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Level].
        /// </summary>
        public static string _Level_ {
            get {
                return ResourceManager.GetString("[Level]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Limit Factor].
        /// </summary>
        public static string _Limit_Factor_ {
            get {
                return ResourceManager.GetString("[Limit Factor]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Limits Qty].
        /// </summary>
        public static string _Limits_Qty_ {
            get {
                return ResourceManager.GetString("[Limits Qty]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Line style of STOP orders].
        /// </summary>
        public static string _Line_style_of_STOP_orders_ {
            get {
                return ResourceManager.GetString("[Line style of STOP orders]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Liquidation Only Mode].
        /// </summary>
        public static string _Liquidation_Only_Mode_ {
            get {
                return ResourceManager.GetString("[Liquidation Only Mode]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [List already contains task with this symbol and schedule].
        /// </summary>
        public static string _List_already_contains_task_with_this_symbol_and_schedule_ {
            get {
                return ResourceManager.GetString("[List already contains task with this symbol and schedule]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Login failed. Account disabled.].
        /// </summary>
        public static string _Login_failed__Account_disabled__ {
            get {
                return ResourceManager.GetString("[Login failed. Account disabled.]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Login failed. Account expired.].
        /// </summary>
        public static string _Login_failed__Account_expired__ {
            get {
                return ResourceManager.GetString("[Login failed. Account expired.]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Login failed. Invalid client version.].
        /// </summary>
        public static string _Login_failed__Invalid_client_version__ {
            get {
                return ResourceManager.GetString("[Login failed. Invalid client version.]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Login failed. Please call support.].
        /// </summary>
        public static string _Login_failed__Please_call_support__ {
            get {
                return ResourceManager.GetString("[Login failed. Please call support.]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Login failed. Too many login attempts.].
        /// </summary>
        public static string _Login_failed__Too_many_login_attempts__ {
            get {
                return ResourceManager.GetString("[Login failed. Too many login attempts.]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Login failed. User is connected from another location.].
        /// </summary>
        public static string _Login_failed__User_is_connected_from_another_location__ {
            get {
                return ResourceManager.GetString("[Login failed. User is connected from another location.]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Login failed. User name or password is wrong.].
        /// </summary>
        public static string _Login_failed__User_name_or_password_is_wrong__ {
            get {
                return ResourceManager.GetString("[Login failed. User name or password is wrong.]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Lots].
        /// </summary>
        public static string _Lots_ {
            get {
                return ResourceManager.GetString("[Lots]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Low].
        /// </summary>
        public static string _Low_ {
            get {
                return ResourceManager.GetString("[Low]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Low: {0}].
        /// </summary>
        public static string _Low___0__ {
            get {
                return ResourceManager.GetString("[Low: {0}]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [m].
        /// </summary>
        public static string _m_ {
            get {
                return ResourceManager.GetString("[m]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Mail].
        /// </summary>
        public static string _Mail_ {
            get {
                return ResourceManager.GetString("[Mail]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Mail Group should be selected].
        /// </summary>
        public static string _Mail_Group_should_be_selected_ {
            get {
                return ResourceManager.GetString("[Mail Group should be selected]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Maintenance Margin].
        /// </summary>
        public static string _Maintenance_Margin_ {
            get {
                return ResourceManager.GetString("[Maintenance Margin]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Mandatory Update!].
        /// </summary>
        public static string _Mandatory_Update__ {
            get {
                return ResourceManager.GetString("[Mandatory Update!]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Market].
        /// </summary>
        public static string _Market_ {
            get {
                return ResourceManager.GetString("[Market]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Market {0} reached price level of {1}].
        /// </summary>
        public static string _Market__0__reached_price_level_of__1__ {
            get {
                return ResourceManager.GetString("[Market {0} reached price level of {1}]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [matches].
        /// </summary>
        public static string _matches_ {
            get {
                return ResourceManager.GetString("[matches]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Modify Command].
        /// </summary>
        public static string _Modify_Command_ {
            get {
                return ResourceManager.GetString("[Modify Command]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Modify Commands].
        /// </summary>
        public static string _Modify_Commands_ {
            get {
                return ResourceManager.GetString("[Modify Commands]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Modify Failed].
        /// </summary>
        public static string _Modify_Failed_ {
            get {
                return ResourceManager.GetString("[Modify Failed]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Modifying #{0}].
        /// </summary>
        public static string _Modifying___0__ {
            get {
                return ResourceManager.GetString("[Modifying #{0}]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Modifying #{0} {1}].
        /// </summary>
        public static string _Modifying___0___1__ {
            get {
                return ResourceManager.GetString("[Modifying #{0} {1}]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Monitoring: Exit &amp; Lock].
        /// </summary>
        public static string _Monitoring__Exit___Lock_ {
            get {
                return ResourceManager.GetString("[Monitoring: Exit & Lock]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Monitoring: Liquidation Only].
        /// </summary>
        public static string _Monitoring__Liquidation_Only_ {
            get {
                return ResourceManager.GetString("[Monitoring: Liquidation Only]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Monitoring: Warning].
        /// </summary>
        public static string _Monitoring__Warning_ {
            get {
                return ResourceManager.GetString("[Monitoring: Warning]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Months].
        /// </summary>
        public static string _Months_ {
            get {
                return ResourceManager.GetString("[Months]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Mutual Funds].
        /// </summary>
        public static string _Mutual_Funds_ {
            get {
                return ResourceManager.GetString("[Mutual Funds]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [My message templates].
        /// </summary>
        public static string _My_message_templates_ {
            get {
                return ResourceManager.GetString("[My message templates]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [N/A].
        /// </summary>
        public static string _N_A_ {
            get {
                return ResourceManager.GetString("[N/A]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Name].
        /// </summary>
        public static string _Name_ {
            get {
                return ResourceManager.GetString("[Name]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Name {0} already in use.].
        /// </summary>
        public static string _Name__0__already_in_use__ {
            get {
                return ResourceManager.GetString("[Name {0} already in use.]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Near].
        /// </summary>
        public static string _Near_ {
            get {
                return ResourceManager.GetString("[Near]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Need restart].
        /// </summary>
        public static string _Need_restart_ {
            get {
                return ResourceManager.GetString("[Need restart]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Net].
        /// </summary>
        public static string _Net_ {
            get {
                return ResourceManager.GetString("[Net]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Net Liq].
        /// </summary>
        public static string _Net_Liq_ {
            get {
                return ResourceManager.GetString("[Net Liq]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Net Pos].
        /// </summary>
        public static string _Net_Pos_ {
            get {
                return ResourceManager.GetString("[Net Pos]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Net Pos. Price].
        /// </summary>
        public static string _Net_Pos__Price_ {
            get {
                return ResourceManager.GetString("[Net Pos. Price]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [New Contract].
        /// </summary>
        public static string _New_Contract_ {
            get {
                return ResourceManager.GetString("[New Contract]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [New folder name].
        /// </summary>
        public static string _New_folder_name_ {
            get {
                return ResourceManager.GetString("[New folder name]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [New message template].
        /// </summary>
        public static string _New_message_template_ {
            get {
                return ResourceManager.GetString("[New message template]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [New Version].
        /// </summary>
        public static string _New_Version_ {
            get {
                return ResourceManager.GetString("[New Version]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [New View].
        /// </summary>
        public static string _New_View_ {
            get {
                return ResourceManager.GetString("[New View]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [NewOrderDraft].
        /// </summary>
        public static string _NewOrderDraft_ {
            get {
                return ResourceManager.GetString("[NewOrderDraft]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [News History].
        /// </summary>
        public static string _News_History_ {
            get {
                return ResourceManager.GetString("[News History]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Next Execution Time].
        /// </summary>
        public static string _Next_Execution_Time_ {
            get {
                return ResourceManager.GetString("[Next Execution Time]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Next Run Time].
        /// </summary>
        public static string _Next_Run_Time_ {
            get {
                return ResourceManager.GetString("[Next Run Time]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [No unread messages].
        /// </summary>
        public static string _No_unread_messages_ {
            get {
                return ResourceManager.GetString("[No unread messages]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [None].
        /// </summary>
        public static string _None_ {
            get {
                return ResourceManager.GetString("[None]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Normal Order].
        /// </summary>
        public static string _Normal_Order_ {
            get {
                return ResourceManager.GetString("[Normal Order]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Not sent].
        /// </summary>
        public static string _Not_sent_ {
            get {
                return ResourceManager.GetString("[Not sent]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [NotificationTypes].
        /// </summary>
        public static string _NotificationTypes_ {
            get {
                return ResourceManager.GetString("[NotificationTypes]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [OCO].
        /// </summary>
        public static string _OCO_ {
            get {
                return ResourceManager.GetString("[OCO]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [OCO Order Entry].
        /// </summary>
        public static string _OCO_Order_Entry_ {
            get {
                return ResourceManager.GetString("[OCO Order Entry]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [On/Off].
        /// </summary>
        public static string _On_Off_ {
            get {
                return ResourceManager.GetString("[On/Off]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Once at {0}].
        /// </summary>
        public static string _Once_at__0__ {
            get {
                return ResourceManager.GetString("[Once at {0}]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Only Selected Account].
        /// </summary>
        public static string _Only_Selected_Account_ {
            get {
                return ResourceManager.GetString("[Only Selected Account]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Opacity of Held Orders, 0..100].
        /// </summary>
        public static string _Opacity_of_Held_Orders__0__100_ {
            get {
                return ResourceManager.GetString("[Opacity of Held Orders, 0..100]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Open].
        /// </summary>
        public static string _Open_ {
            get {
                return ResourceManager.GetString("[Open]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Open P/L].
        /// </summary>
        public static string _Open_P_L_ {
            get {
                return ResourceManager.GetString("[Open P/L]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Opt P/L].
        /// </summary>
        public static string _Opt_P_L_ {
            get {
                return ResourceManager.GetString("[Opt P/L]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Options].
        /// </summary>
        public static string _Options_ {
            get {
                return ResourceManager.GetString("[Options]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Options Chain].
        /// </summary>
        public static string _Options_Chain_ {
            get {
                return ResourceManager.GetString("[Options Chain]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Order].
        /// </summary>
        public static string _Order_ {
            get {
                return ResourceManager.GetString("[Order]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Order #].
        /// </summary>
        public static string _Order___ {
            get {
                return ResourceManager.GetString("[Order #]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Order Accepted].
        /// </summary>
        public static string _Order_Accepted_ {
            get {
                return ResourceManager.GetString("[Order Accepted]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Order Activated].
        /// </summary>
        public static string _Order_Activated_ {
            get {
                return ResourceManager.GetString("[Order Activated]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Order Cancelled].
        /// </summary>
        public static string _Order_Cancelled_ {
            get {
                return ResourceManager.GetString("[Order Cancelled]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Order Completed].
        /// </summary>
        public static string _Order_Completed_ {
            get {
                return ResourceManager.GetString("[Order Completed]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Order Details].
        /// </summary>
        public static string _Order_Details_ {
            get {
                return ResourceManager.GetString("[Order Details]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Order Exceed Qty].
        /// </summary>
        public static string _Order_Exceed_Qty_ {
            get {
                return ResourceManager.GetString("[Order Exceed Qty]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Order Filled].
        /// </summary>
        public static string _Order_Filled_ {
            get {
                return ResourceManager.GetString("[Order Filled]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Order Font].
        /// </summary>
        public static string _Order_Font_ {
            get {
                return ResourceManager.GetString("[Order Font]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Order Hint Font].
        /// </summary>
        public static string _Order_Hint_Font_ {
            get {
                return ResourceManager.GetString("[Order Hint Font]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Order ID].
        /// </summary>
        public static string _Order_ID_ {
            get {
                return ResourceManager.GetString("[Order ID]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Order Issued].
        /// </summary>
        public static string _Order_Issued_ {
            get {
                return ResourceManager.GetString("[Order Issued]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Order Modified].
        /// </summary>
        public static string _Order_Modified_ {
            get {
                return ResourceManager.GetString("[Order Modified]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Order Not Filled].
        /// </summary>
        public static string _Order_Not_Filled_ {
            get {
                return ResourceManager.GetString("[Order Not Filled]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Order Overfilled].
        /// </summary>
        public static string _Order_Overfilled_ {
            get {
                return ResourceManager.GetString("[Order Overfilled]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Order Rejected].
        /// </summary>
        public static string _Order_Rejected_ {
            get {
                return ResourceManager.GetString("[Order Rejected]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Order Statistics].
        /// </summary>
        public static string _Order_Statistics_ {
            get {
                return ResourceManager.GetString("[Order Statistics]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Order Ticket Statistics].
        /// </summary>
        public static string _Order_Ticket_Statistics_ {
            get {
                return ResourceManager.GetString("[Order Ticket Statistics]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Order Timeout].
        /// </summary>
        public static string _Order_Timeout_ {
            get {
                return ResourceManager.GetString("[Order Timeout]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Orders].
        /// </summary>
        public static string _Orders_ {
            get {
                return ResourceManager.GetString("[Orders]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [OSO].
        /// </summary>
        public static string _OSO_ {
            get {
                return ResourceManager.GetString("[OSO]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [OSO Order Entry].
        /// </summary>
        public static string _OSO_Order_Entry_ {
            get {
                return ResourceManager.GetString("[OSO Order Entry]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [OTE].
        /// </summary>
        public static string _OTE_ {
            get {
                return ResourceManager.GetString("[OTE]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Out of the money].
        /// </summary>
        public static string _Out_of_the_money_ {
            get {
                return ResourceManager.GetString("[Out of the money]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Parameter].
        /// </summary>
        public static string _Parameter_ {
            get {
                return ResourceManager.GetString("[Parameter]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Pattern is invalid].
        /// </summary>
        public static string _Pattern_is_invalid_ {
            get {
                return ResourceManager.GetString("[Pattern is invalid]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Per Point].
        /// </summary>
        public static string _Per_Point_ {
            get {
                return ResourceManager.GetString("[Per Point]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Percentage].
        /// </summary>
        public static string _Percentage_ {
            get {
                return ResourceManager.GetString("[Percentage]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Place to High/Low].
        /// </summary>
        public static string _Place_to_High_Low_ {
            get {
                return ResourceManager.GetString("[Place to High/Low]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Please enter comments:].
        /// </summary>
        public static string _Please_enter_comments__ {
            get {
                return ResourceManager.GetString("[Please enter comments:]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Please enter new name:].
        /// </summary>
        public static string _Please_enter_new_name__ {
            get {
                return ResourceManager.GetString("[Please enter new name:]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Please enter Order ID:].
        /// </summary>
        public static string _Please_enter_Order_ID__ {
            get {
                return ResourceManager.GetString("[Please enter Order ID:]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Please login to TORLAFEN].
        /// </summary>
        public static string _Please_login_to_TORLAFEN_ {
            get {
                return ResourceManager.GetString("[Please login to TORLAFEN]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Plural_One:message].
        /// </summary>
        public static string _Plural_One_message_ {
            get {
                return ResourceManager.GetString("[Plural_One:message]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Plural_Other:message].
        /// </summary>
        public static string _Plural_Other_message_ {
            get {
                return ResourceManager.GetString("[Plural_Other:message]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Plural_Other:New].
        /// </summary>
        public static string _Plural_Other_New_ {
            get {
                return ResourceManager.GetString("[Plural_Other:New]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Points].
        /// </summary>
        public static string _Points_ {
            get {
                return ResourceManager.GetString("[Points]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Popup Message].
        /// </summary>
        public static string _Popup_Message_ {
            get {
                return ResourceManager.GetString("[Popup Message]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Position Error].
        /// </summary>
        public static string _Position_Error_ {
            get {
                return ResourceManager.GetString("[Position Error]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Position Exceed Limit].
        /// </summary>
        public static string _Position_Exceed_Limit_ {
            get {
                return ResourceManager.GetString("[Position Exceed Limit]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Positions].
        /// </summary>
        public static string _Positions_ {
            get {
                return ResourceManager.GetString("[Positions]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [PrefContract].
        /// </summary>
        public static string _PrefContract_ {
            get {
                return ResourceManager.GetString("[PrefContract]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Press the &apos;Reset&apos; button in Risk Monitor to reset the alert for this condition].
        /// </summary>
        public static string _Press_the__Reset__button_in_Risk_Monitor_to_reset_the_alert_for_this_condition_ {
            get {
                return ResourceManager.GetString("[Press the \'Reset\' button in Risk Monitor to reset the alert for this condition]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Prev.Price].
        /// </summary>
        public static string _Prev_Price_ {
            get {
                return ResourceManager.GetString("[Prev.Price]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Price].
        /// </summary>
        public static string _Price_ {
            get {
                return ResourceManager.GetString("[Price]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Price Alert].
        /// </summary>
        public static string _Price_Alert_ {
            get {
                return ResourceManager.GetString("[Price Alert]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Price Alerts].
        /// </summary>
        public static string _Price_Alerts_ {
            get {
                return ResourceManager.GetString("[Price Alerts]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Price Format].
        /// </summary>
        public static string _Price_Format_ {
            get {
                return ResourceManager.GetString("[Price Format]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Price Lag].
        /// </summary>
        public static string _Price_Lag_ {
            get {
                return ResourceManager.GetString("[Price Lag]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Price2].
        /// </summary>
        public static string _Price2_ {
            get {
                return ResourceManager.GetString("[Price2]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Profit/Loss].
        /// </summary>
        public static string _Profit_Loss_ {
            get {
                return ResourceManager.GetString("[Profit/Loss]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Progress].
        /// </summary>
        public static string _Progress_ {
            get {
                return ResourceManager.GetString("[Progress]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Put/Call].
        /// </summary>
        public static string _Put_Call_ {
            get {
                return ResourceManager.GetString("[Put/Call]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Put or Call Contract].
        /// </summary>
        public static string _Put_or_Call_Contract_ {
            get {
                return ResourceManager.GetString("[Put or Call Contract]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [PutPrice].
        /// </summary>
        public static string _PutPrice_ {
            get {
                return ResourceManager.GetString("[PutPrice]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Puts].
        /// </summary>
        public static string _Puts_ {
            get {
                return ResourceManager.GetString("[Puts]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Qty].
        /// </summary>
        public static string _Qty_ {
            get {
                return ResourceManager.GetString("[Qty]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Quantity].
        /// </summary>
        public static string _Quantity_ {
            get {
                return ResourceManager.GetString("[Quantity]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Quotes].
        /// </summary>
        public static string _Quotes_ {
            get {
                return ResourceManager.GetString("[Quotes]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Rapid Order Entry].
        /// </summary>
        public static string _Rapid_Order_Entry_ {
            get {
                return ResourceManager.GetString("[Rapid Order Entry]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Rate].
        /// </summary>
        public static string _Rate_ {
            get {
                return ResourceManager.GetString("[Rate]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Realized P/L].
        /// </summary>
        public static string _Realized_P_L_ {
            get {
                return ResourceManager.GetString("[Realized P/L]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Reason: {0}.].
        /// </summary>
        public static string _Reason___0___ {
            get {
                return ResourceManager.GetString("[Reason: {0}.]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Receiver].
        /// </summary>
        public static string _Receiver_ {
            get {
                return ResourceManager.GetString("[Receiver]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Reject Command].
        /// </summary>
        public static string _Reject_Command_ {
            get {
                return ResourceManager.GetString("[Reject Command]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Reject Order].
        /// </summary>
        public static string _Reject_Order_ {
            get {
                return ResourceManager.GetString("[Reject Order]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Rejected Orders].
        /// </summary>
        public static string _Rejected_Orders_ {
            get {
                return ResourceManager.GetString("[Rejected Orders]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Release].
        /// </summary>
        public static string _Release_ {
            get {
                return ResourceManager.GetString("[Release]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Remove Template].
        /// </summary>
        public static string _Remove_Template_ {
            get {
                return ResourceManager.GetString("[Remove Template]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Research].
        /// </summary>
        public static string _Research_ {
            get {
                return ResourceManager.GetString("[Research]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Research - {0} {0:message} unreaded.].
        /// </summary>
        public static string _Research____0___0_message__unreaded__ {
            get {
                return ResourceManager.GetString("[Research - {0} {0:message} unreaded.]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Reset ({0})].
        /// </summary>
        public static string _Reset___0___ {
            get {
                return ResourceManager.GetString("[Reset ({0})]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Reverse].
        /// </summary>
        public static string _Reverse_ {
            get {
                return ResourceManager.GetString("[Reverse]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Right Click: ].
        /// </summary>
        public static string _Right_Click___ {
            get {
                return ResourceManager.GetString("[Right Click: ]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Risk monitor condition for liquidation only mode reached.].
        /// </summary>
        public static string _Risk_monitor_condition_for_liquidation_only_mode_reached__ {
            get {
                return ResourceManager.GetString("[Risk monitor condition for liquidation only mode reached.]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Risk Violation].
        /// </summary>
        public static string _Risk_Violation_ {
            get {
                return ResourceManager.GetString("[Risk Violation]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Row setup...].
        /// </summary>
        public static string _Row_setup____ {
            get {
                return ResourceManager.GetString("[Row setup...]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [RTS Balance].
        /// </summary>
        public static string _RTS_Balance_ {
            get {
                return ResourceManager.GetString("[RTS Balance]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [s].
        /// </summary>
        public static string _s_ {
            get {
                return ResourceManager.GetString("[s]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Safe Traced Modify, ticks].
        /// </summary>
        public static string _Safe_Traced_Modify__ticks_ {
            get {
                return ResourceManager.GetString("[Safe Traced Modify, ticks]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Save Template].
        /// </summary>
        public static string _Save_Template_ {
            get {
                return ResourceManager.GetString("[Save Template]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Scale quantity should not be more than the open position. Please correct it.].
        /// </summary>
        public static string _Scale_quantity_should_not_be_more_than_the_open_position__Please_correct_it__ {
            get {
                return ResourceManager.GetString("[Scale quantity should not be more than the open position. Please correct it.]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Schedule].
        /// </summary>
        public static string _Schedule_ {
            get {
                return ResourceManager.GetString("[Schedule]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Schedule is not valid].
        /// </summary>
        public static string _Schedule_is_not_valid_ {
            get {
                return ResourceManager.GetString("[Schedule is not valid]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Scheduler].
        /// </summary>
        public static string _Scheduler_ {
            get {
                return ResourceManager.GetString("[Scheduler]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Select or enter template name:].
        /// </summary>
        public static string _Select_or_enter_template_name__ {
            get {
                return ResourceManager.GetString("[Select or enter template name:]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Select template:].
        /// </summary>
        public static string _Select_template__ {
            get {
                return ResourceManager.GetString("[Select template:]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Sell].
        /// </summary>
        public static string _Sell_ {
            get {
                return ResourceManager.GetString("[Sell]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Sell Bracket].
        /// </summary>
        public static string _Sell_Bracket_ {
            get {
                return ResourceManager.GetString("[Sell Bracket]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Sell Color].
        /// </summary>
        public static string _Sell_Color_ {
            get {
                return ResourceManager.GetString("[Sell Color]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Sell Factor:].
        /// </summary>
        public static string _Sell_Factor__ {
            get {
                return ResourceManager.GetString("[Sell Factor:]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Sell Price:].
        /// </summary>
        public static string _Sell_Price__ {
            get {
                return ResourceManager.GetString("[Sell Price:]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Sell Stop].
        /// </summary>
        public static string _Sell_Stop_ {
            get {
                return ResourceManager.GetString("[Sell Stop]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Send failed ({0}). Error: {1}].
        /// </summary>
        public static string _Send_failed___0____Error___1__ {
            get {
                return ResourceManager.GetString("[Send failed ({0}). Error: {1}]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Sending... ({0})].
        /// </summary>
        public static string _Sending______0___ {
            get {
                return ResourceManager.GetString("[Sending... ({0})]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Sending failed ({0})].
        /// </summary>
        public static string _Sending_failed___0___ {
            get {
                return ResourceManager.GetString("[Sending failed ({0})]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Sent successful ({0})].
        /// </summary>
        public static string _Sent_successful___0___ {
            get {
                return ResourceManager.GetString("[Sent successful ({0})]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Server Error].
        /// </summary>
        public static string _Server_Error_ {
            get {
                return ResourceManager.GetString("[Server Error]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Server Overloaded].
        /// </summary>
        public static string _Server_Overloaded_ {
            get {
                return ResourceManager.GetString("[Server Overloaded]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Settle].
        /// </summary>
        public static string _Settle_ {
            get {
                return ResourceManager.GetString("[Settle]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Settle P/L].
        /// </summary>
        public static string _Settle_P_L_ {
            get {
                return ResourceManager.GetString("[Settle P/L]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Show Orders].
        /// </summary>
        public static string _Show_Orders_ {
            get {
                return ResourceManager.GetString("[Show Orders]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Shows a description of order in annotation].
        /// </summary>
        public static string _Shows_a_description_of_order_in_annotation_ {
            get {
                return ResourceManager.GetString("[Shows a description of order in annotation]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Shows a quantity in annotation].
        /// </summary>
        public static string _Shows_a_quantity_in_annotation_ {
            get {
                return ResourceManager.GetString("[Shows a quantity in annotation]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Shows a summary fill among all fills with identical side that relate to the same bar].
        /// </summary>
        public static string _Shows_a_summary_fill_among_all_fills_with_identical_side_that_relate_to_the_same_bar_ {
            get {
                return ResourceManager.GetString("[Shows a summary fill among all fills with identical side that relate to the same bar]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Shows a ticket number in annotation].
        /// </summary>
        public static string _Shows_a_ticket_number_in_annotation_ {
            get {
                return ResourceManager.GetString("[Shows a ticket number in annotation]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Shows an order ID in command annotations].
        /// </summary>
        public static string _Shows_an_order_ID_in_command_annotations_ {
            get {
                return ResourceManager.GetString("[Shows an order ID in command annotations]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Shows an order price in annotation].
        /// </summary>
        public static string _Shows_an_order_price_in_annotation_ {
            get {
                return ResourceManager.GetString("[Shows an order price in annotation]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Shows an order type in annotation].
        /// </summary>
        public static string _Shows_an_order_type_in_annotation_ {
            get {
                return ResourceManager.GetString("[Shows an order type in annotation]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Shows fill annotations as triangles against arrows].
        /// </summary>
        public static string _Shows_fill_annotations_as_triangles_against_arrows_ {
            get {
                return ResourceManager.GetString("[Shows fill annotations as triangles against arrows]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Shows/hides cancelled orders].
        /// </summary>
        public static string _Shows_hides_cancelled_orders_ {
            get {
                return ResourceManager.GetString("[Shows/hides cancelled orders]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Shows/hides filled orders].
        /// </summary>
        public static string _Shows_hides_filled_orders_ {
            get {
                return ResourceManager.GetString("[Shows/hides filled orders]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Shows/hides fills].
        /// </summary>
        public static string _Shows_hides_fills_ {
            get {
                return ResourceManager.GetString("[Shows/hides fills]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Shows/hides modify commands].
        /// </summary>
        public static string _Shows_hides_modify_commands_ {
            get {
                return ResourceManager.GetString("[Shows/hides modify commands]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Shows/hides order annotations].
        /// </summary>
        public static string _Shows_hides_order_annotations_ {
            get {
                return ResourceManager.GetString("[Shows/hides order annotations]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Shows/hides rejected orders].
        /// </summary>
        public static string _Shows_hides_rejected_orders_ {
            get {
                return ResourceManager.GetString("[Shows/hides rejected orders]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Shows/hides working orders].
        /// </summary>
        public static string _Shows_hides_working_orders_ {
            get {
                return ResourceManager.GetString("[Shows/hides working orders]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Shows orders/fills of selected account only].
        /// </summary>
        public static string _Shows_orders_fills_of_selected_account_only_ {
            get {
                return ResourceManager.GetString("[Shows orders/fills of selected account only]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Side].
        /// </summary>
        public static string _Side_ {
            get {
                return ResourceManager.GetString("[Side]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Sound].
        /// </summary>
        public static string _Sound_ {
            get {
                return ResourceManager.GetString("[Sound]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Sound Only].
        /// </summary>
        public static string _Sound_Only_ {
            get {
                return ResourceManager.GetString("[Sound Only]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Standalone Alert Box].
        /// </summary>
        public static string _Standalone_Alert_Box_ {
            get {
                return ResourceManager.GetString("[Standalone Alert Box]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Standard].
        /// </summary>
        public static string _Standard_ {
            get {
                return ResourceManager.GetString("[Standard]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Standard Order Entry].
        /// </summary>
        public static string _Standard_Order_Entry_ {
            get {
                return ResourceManager.GetString("[Standard Order Entry]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Start Time].
        /// </summary>
        public static string _Start_Time_ {
            get {
                return ResourceManager.GetString("[Start Time]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Start Value].
        /// </summary>
        public static string _Start_Value_ {
            get {
                return ResourceManager.GetString("[Start Value]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [State].
        /// </summary>
        public static string _State_ {
            get {
                return ResourceManager.GetString("[State]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Statistics].
        /// </summary>
        public static string _Statistics_ {
            get {
                return ResourceManager.GetString("[Statistics]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Step Value].
        /// </summary>
        public static string _Step_Value_ {
            get {
                return ResourceManager.GetString("[Step Value]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Stop].
        /// </summary>
        public static string _Stop_ {
            get {
                return ResourceManager.GetString("[Stop]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Stop Line Style].
        /// </summary>
        public static string _Stop_Line_Style_ {
            get {
                return ResourceManager.GetString("[Stop Line Style]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Stop Offset, ticks].
        /// </summary>
        public static string _Stop_Offset__ticks_ {
            get {
                return ResourceManager.GetString("[Stop Offset, ticks]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Stop Time].
        /// </summary>
        public static string _Stop_Time_ {
            get {
                return ResourceManager.GetString("[Stop Time]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Stops Qty].
        /// </summary>
        public static string _Stops_Qty_ {
            get {
                return ResourceManager.GetString("[Stops Qty]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Strategies].
        /// </summary>
        public static string _Strategies_ {
            get {
                return ResourceManager.GetString("[Strategies]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Strategy Order Entry].
        /// </summary>
        public static string _Strategy_Order_Entry_ {
            get {
                return ResourceManager.GetString("[Strategy Order Entry]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Strategy Qty].
        /// </summary>
        public static string _Strategy_Qty_ {
            get {
                return ResourceManager.GetString("[Strategy Qty]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Strategy Type].
        /// </summary>
        public static string _Strategy_Type_ {
            get {
                return ResourceManager.GetString("[Strategy Type]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Strike].
        /// </summary>
        public static string _Strike_ {
            get {
                return ResourceManager.GetString("[Strike]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Style of Average Position line].
        /// </summary>
        public static string _Style_of_Average_Position_line_ {
            get {
                return ResourceManager.GetString("[Style of Average Position line]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Symbol].
        /// </summary>
        public static string _Symbol_ {
            get {
                return ResourceManager.GetString("[Symbol]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Symbols].
        /// </summary>
        public static string _Symbols_ {
            get {
                return ResourceManager.GetString("[Symbols]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Template ].
        /// </summary>
        public static string _Template__ {
            get {
                return ResourceManager.GetString("[Template ]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Test string {0} the pattern].
        /// </summary>
        public static string _Test_string__0__the_pattern_ {
            get {
                return ResourceManager.GetString("[Test string {0} the pattern]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Text color of cancel commands].
        /// </summary>
        public static string _Text_color_of_cancel_commands_ {
            get {
                return ResourceManager.GetString("[Text color of cancel commands]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Text color of fills].
        /// </summary>
        public static string _Text_color_of_fills_ {
            get {
                return ResourceManager.GetString("[Text color of fills]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Text color of modify commands].
        /// </summary>
        public static string _Text_color_of_modify_commands_ {
            get {
                return ResourceManager.GetString("[Text color of modify commands]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Text color of ordinary orders].
        /// </summary>
        public static string _Text_color_of_ordinary_orders_ {
            get {
                return ResourceManager.GetString("[Text color of ordinary orders]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [There is no active Deal Manager on screen].
        /// </summary>
        public static string _There_is_no_active_Deal_Manager_on_screen_ {
            get {
                return ResourceManager.GetString("[There is no active Deal Manager on screen]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Tick Size].
        /// </summary>
        public static string _Tick_Size_ {
            get {
                return ResourceManager.GetString("[Tick Size]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Ticket #].
        /// </summary>
        public static string _Ticket___ {
            get {
                return ResourceManager.GetString("[Ticket #]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Ticks].
        /// </summary>
        public static string _Ticks_ {
            get {
                return ResourceManager.GetString("[Ticks]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Time].
        /// </summary>
        public static string _Time_ {
            get {
                return ResourceManager.GetString("[Time]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Time Range].
        /// </summary>
        public static string _Time_Range_ {
            get {
                return ResourceManager.GetString("[Time Range]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Title].
        /// </summary>
        public static string _Title_ {
            get {
                return ResourceManager.GetString("[Title]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [to &lt;Current Price&gt;].
        /// </summary>
        public static string _to__ {
            get {
                return ResourceManager.GetString("[to ]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [ToolStripItem to update].
        /// </summary>
        public static string _ToolStripItem_to_update_ {
            get {
                return ResourceManager.GetString("[ToolStripItem to update]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Total].
        /// </summary>
        public static string _Total_ {
            get {
                return ResourceManager.GetString("[Total]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Total Lots: {0}].
        /// </summary>
        public static string _Total_Lots___0__ {
            get {
                return ResourceManager.GetString("[Total Lots: {0}]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Total Overnight Margin, %].
        /// </summary>
        public static string _Total_Overnight_Margin____ {
            get {
                return ResourceManager.GetString("[Total Overnight Margin, %]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Total P/L].
        /// </summary>
        public static string _Total_P_L_ {
            get {
                return ResourceManager.GetString("[Total P/L]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Total P/L:].
        /// </summary>
        public static string _Total_P_L__ {
            get {
                return ResourceManager.GetString("[Total P/L:]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Total P/L Points].
        /// </summary>
        public static string _Total_P_L_Points_ {
            get {
                return ResourceManager.GetString("[Total P/L Points]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Total P/L Ticks].
        /// </summary>
        public static string _Total_P_L_Ticks_ {
            get {
                return ResourceManager.GetString("[Total P/L Ticks]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [TotalBalance].
        /// </summary>
        public static string _TotalBalance_ {
            get {
                return ResourceManager.GetString("[TotalBalance]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [TotalVol].
        /// </summary>
        public static string _TotalVol_ {
            get {
                return ResourceManager.GetString("[TotalVol]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Trade line].
        /// </summary>
        public static string _Trade_line_ {
            get {
                return ResourceManager.GetString("[Trade line]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Trade Log].
        /// </summary>
        public static string _Trade_Log_ {
            get {
                return ResourceManager.GetString("[Trade Log]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Trade Mode Setup].
        /// </summary>
        public static string _Trade_Mode_Setup_ {
            get {
                return ResourceManager.GetString("[Trade Mode Setup]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Trailing Stop Factor].
        /// </summary>
        public static string _Trailing_Stop_Factor_ {
            get {
                return ResourceManager.GetString("[Trailing Stop Factor]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Turbo Order Entry].
        /// </summary>
        public static string _Turbo_Order_Entry_ {
            get {
                return ResourceManager.GetString("[Turbo Order Entry]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [TurboOrder].
        /// </summary>
        public static string _TurboOrder_ {
            get {
                return ResourceManager.GetString("[TurboOrder]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Turns arrows around].
        /// </summary>
        public static string _Turns_arrows_around_ {
            get {
                return ResourceManager.GetString("[Turns arrows around]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Type].
        /// </summary>
        public static string _Type_ {
            get {
                return ResourceManager.GetString("[Type]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Underlying].
        /// </summary>
        public static string _Underlying_ {
            get {
                return ResourceManager.GetString("[Underlying]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Underlying Contract].
        /// </summary>
        public static string _Underlying_Contract_ {
            get {
                return ResourceManager.GetString("[Underlying Contract]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Unknown].
        /// </summary>
        public static string _Unknown_ {
            get {
                return ResourceManager.GetString("[Unknown]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Updated].
        /// </summary>
        public static string _Updated_ {
            get {
                return ResourceManager.GetString("[Updated]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [USD Pip Value].
        /// </summary>
        public static string _USD_Pip_Value_ {
            get {
                return ResourceManager.GetString("[USD Pip Value]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Use Tracing Feature].
        /// </summary>
        public static string _Use_Tracing_Feature_ {
            get {
                return ResourceManager.GetString("[Use Tracing Feature]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [User Message].
        /// </summary>
        public static string _User_Message_ {
            get {
                return ResourceManager.GetString("[User Message]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Vol].
        /// </summary>
        public static string _Vol_ {
            get {
                return ResourceManager.GetString("[Vol]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Volume: {0}].
        /// </summary>
        public static string _Volume___0__ {
            get {
                return ResourceManager.GetString("[Volume: {0}]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Volume Stop Factor].
        /// </summary>
        public static string _Volume_Stop_Factor_ {
            get {
                return ResourceManager.GetString("[Volume Stop Factor]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Warning].
        /// </summary>
        public static string _Warning_ {
            get {
                return ResourceManager.GetString("[Warning]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Warning!].
        /// </summary>
        public static string _Warning__ {
            get {
                return ResourceManager.GetString("[Warning!]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Warning! Wait for the balance recalculation before setting the Risk Monitor filter].
        /// </summary>
        public static string _Warning__Wait_for_the_balance_recalculation_before_setting_the_Risk_Monitor_filter_ {
            get {
                return ResourceManager.GetString("[Warning! Wait for the balance recalculation before setting the Risk Monitor filter]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Working Orders].
        /// </summary>
        public static string _Working_Orders_ {
            get {
                return ResourceManager.GetString("[Working Orders]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [You could not open more than {0} DOM windows. Please close another DOM window and try again].
        /// </summary>
        public static string _You_could_not_open_more_than__0__DOM_windows__Please_close_another_DOM_window_and_try_again_ {
            get {
                return ResourceManager.GetString("[You could not open more than {0} DOM windows. Please close another DOM window and try again]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [You have already added all your accounts in this allocation block!].
        /// </summary>
        public static string _You_have_already_added_all_your_accounts_in_this_allocation_block__ {
            get {
                return ResourceManager.GetString("[You have already added all your accounts in this allocation block!]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [You have no contracts selected. Do you want to reset to default settings?].
        /// </summary>
        public static string _You_have_no_contracts_selected__Do_you_want_to_reset_to_default_settings__ {
            get {
                return ResourceManager.GetString("[You have no contracts selected. Do you want to reset to default settings?]", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на [Your account settings are configured incorrectly. Please call support.].
        /// </summary>
        public static string _Your_account_settings_are_configured_incorrectly__Please_call_support__ {
            get {
                return ResourceManager.GetString("[Your account settings are configured incorrectly. Please call support.]", resourceCulture);
            }
        }
    }
}
