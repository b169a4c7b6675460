using System;

namespace BRIRETO.Clients.Charts.Alerts
{
    /// <summary>
    /// 交易操作
    /// </summary>
    [Flags]
    public enum AlertTradeAction
    {
        /// <summary>
        /// 无操作
        /// </summary>
        None=0,

        /// <summary>
        /// 取消挂单
        /// </summary>
        Cancel=1,

        /// <summary>
        /// 平仓
        /// </summary>
        Exit=2,

        /// <summary>
        /// 反向
        /// </summary>
        Reverse=4,
    }
}
